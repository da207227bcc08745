/*
 * Builds the navigation menu as server controls inside MainDiv, in three layouts: two-level web
 * menus, flat mobile link lists, and nested ul/li tab menus. Each builder reads the menu DataSet
 * from NetNetMenu.GetMenuFromCache and narrows Tables[0] to the logged-in user's products through
 * GetUserAllowedProducts. It then applies DataView RowFilter strings built from configuration
 * switches, the user's login mode and vendor, and properties the caller sets (SelectedMenuId,
 * FromSL, FromHTML5, DefSubMenuId). The web builders also call
 * CheckDPBankListAndClientBeneficiaryIds, which joins three database lookups, to decide whether
 * menu 9 or product 10 rows are offered. The builders log and swallow their exceptions, so any
 * controls added before a failure stay on the page.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections;
using FT;
using FT.GenericBL;
using FT.TradingBL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;

public partial class MenuUC : FT.BaseUC
{
    protected System.Web.UI.WebControls.ImageButton Image1;
    /// <summary>
    /// Hidden through the DisplayQuote setter; nothing in this class makes it visible again once it
    /// has been hidden.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl divQuote;
    /// <summary>
    /// Container that every builder appends to. Web levels, mobile rows and the tab list all land
    /// here in the order they are built, so calling two builders on one request stacks both menus.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl MainDiv;

    /// <summary>
    /// For getting profile information.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            // The cast gives code in this control the typed profile; the new modifier hides the
            // inherited member of the same name. An InvalidCastException follows if the context
            // holds a profile of another type.
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            // Same pattern as Profile: the context's application instance is cast to the generated
            // global_asax type, and a different type would make the cast throw.
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Refreshed from ConfigManager.MENU_TYPE by Page_Load and again at the start of both web
    /// builders. The values "0" and "1" select different CSS classes, link placement and close
    /// links.
    /// </summary>
    private string strMenuType = string.Empty;
    /// <summary>
    /// Set by CreateOtherProductMenuforWeb to the first shown level-1 menu id, which overwrites any
    /// value the caller gave through DefMenuId.
    /// </summary>
    private string strDefMenuId = string.Empty;
    /// <summary>
    /// Filled by CreateOtherProductMenuforWeb only while it is blank, so a value set through
    /// DefSubMenuId before the build is kept.
    /// </summary>
    private string strDefSubMenuId = string.Empty;
    /// <summary>
    /// Raw id passed to SelectedMenuId. When it is non-empty, CreateOtherProductMenuforWeb
    /// restricts rows to intSelectedProductId and also uses this raw id for the 101/201 exclusion.
    /// </summary>
    private string strSelectedMenuId = string.Empty;
    /// <summary>
    /// FromSL and FromHTML5 are compared only with "1", and only in CreateOtherProductMenuforWeb,
    /// where each removes extra menu ids before filtering.
    /// </summary>
    private string strFromSL = string.Empty;
    private string strFromHTML5 = string.Empty;
    /// <summary>
    /// Loaded lazily from SessionManager.GetLoggedinUser by whichever method needs it first, then
    /// reused for the rest of this control instance's life.
    /// </summary>
    private FT.TradingBL.User user;
    private bool bOtherProductsMenu;
    /// <summary>
    /// Derived in the SelectedMenuId setter; it stays 0 until that setter runs with a non-empty
    /// value.
    /// </summary>
    private int intSelectedProductId;

    public bool DisplayQuote
    {
        set
        {
            // Only false has an effect. Setting true leaves divQuote as it already is, so a quote
            // area that was hidden stays hidden.
            if (false == value)
            {
                divQuote.Visible = false;
            }
        }
    }

    public bool OtherProductsMenu
    {
        set
        {
            bOtherProductsMenu = value;
        }
    }

    public string DefMenuId
    {
        get
        {
            return strDefMenuId;
        }
        set
        {
            strDefMenuId = value;
        }
    }

    public string DefSubMenuId
    {
        get
        {
            return strDefSubMenuId;
        }
        set
        {
            strDefSubMenuId = value;
        }
    }

    public string FromSL
    {
        get
        {
            return strFromSL;
        }
        set
        {
            strFromSL = value;
        }
    }

    public string FromHTML5
    {
        get
        {
            return strFromHTML5;
        }
        set
        {
            strFromHTML5 = value;
        }
    }

    public string SelectedMenuId
    {
        set
        {
            // An empty value is ignored, so the previous selection and product id stay in place.
            if (value.Length > 0)
            {
                strSelectedMenuId = value;
                // Maps a menu id to the product id used in the nProductId filter, and ids not
                // listed map to 0. For example, "604" gives 6, "101" gives 2 and "9" gives 10. An
                // id such as "5" gives 0, which later matches only rows whose nProductId is 0.
                string strSelectedProductId = "0";

                if (strSelectedMenuId == "4" || strSelectedMenuId == "604")
                {
                    strSelectedProductId = "6";
                }
                else if (strSelectedMenuId == "6" || strSelectedMenuId == "101")
                {
                    strSelectedProductId = "2";
                }
                else if (strSelectedMenuId == "7" || strSelectedMenuId == "201")
                {
                    strSelectedProductId = "3";
                }
                else if (strSelectedMenuId == "8")
                {
                    strSelectedProductId = "4";
                }
                else if (strSelectedMenuId == "9")
                {
                    strSelectedProductId = "10";
                }

                // The string only ever holds one of the fixed numeric literals above, so this
                // conversion does not fail.
                intSelectedProductId = Convert.ToInt32(strSelectedProductId);
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both web builders read this value again themselves, so they do not depend on Page_Load
        // having run first.
        strMenuType = ConfigManager.MENU_TYPE;
    }

    /// <summary>
    /// Creating menu for web.
    /// </summary>
    public void CreateMenuforWeb()
    {
        // Builds the two-level web menu. Each level becomes a Panel "DivLvl1" or "DivLvl2" added
        // to MainDiv. Within a level, rows are grouped by parent into Panels "DivLvl{level}_{n}",
        // numbered 1, 2 and so on in sort order. An exception is logged, and the levels already
        // added to MainDiv stay on the page.
        try
        {
            strMenuType = ConfigManager.MENU_TYPE;
            // True is a no-op in the setter, so type "0" keeps the quote div as declared. Every
            // other type hides it, and type "1" instead appends its own quote box to level 1
            // through CreateQuoteDiv.
            if (strMenuType == "0")
            {
                DisplayQuote = true;
            }
            else
            {
                DisplayQuote = false;
            }

            // A null DataSet is treated as an expired session: the final else logs the user out
            // and transfers to SessionExpire.aspx. Tables[1] serves only as a non-empty check, and
            // menu rows come from Tables[0]. An empty Tables[1] renders nothing and does not
            // redirect.
            DataSet dsMenu = NetNetMenu.GetMenuFromCache();

            if (dsMenu != null)
            {
                if (dsMenu.Tables[1].Rows.Count > 0)
                {
                    int intCurLevel;
                    // Only levels 1 and 2 are rendered, because the level filter below never
                    // selects a deeper nLevel.
                    intCurLevel = 2;
                    DataTable dstTemp, dstVendorProducts;
                    if (dsMenu.Tables[0] != null && dsMenu.Tables[0].Rows.Count > 0)
                    {
                        if (this.user == null)
                        {
                            this.user = SessionManager.GetLoggedinUser;
                        }
                        // For users with OdinUser set, menu 201 is dropped when menu 801 exists
                        // and menu 101 is dropped when menu 802 exists. The DP check below can
                        // then also drop menu 9, and only after that is the product filter
                        // applied.
                        if (user.OdinUser == true)       //For ODIN User, 2 menu hyperlinks are shown instead of 1 link item. for a given product.   
                        {
                            dstVendorProducts = dsMenu.Tables[0];
                            DataView dataViewVendorProds = dstVendorProducts.DefaultView;
                            dataViewVendorProds.RowFilter = "nMenuId <> 0";
                            // This variable and dataViewVendorProds refer to the same DefaultView
                            // object. This filter therefore replaces the "nMenuId <> 0" set just
                            // above, and ToTable returns only rows with nMenuId 801.
                            DataView dataViewHTICOdin = dstVendorProducts.DefaultView;
                            dataViewHTICOdin.RowFilter = "nMenuId = 801";
                            DataTable dstHTICodin = dataViewHTICOdin.ToTable();
                            if (dstHTICodin != null && dstHTICodin.Rows.Count > 0)
                            {
                                // The chosen filter stays on dsMenu.Tables[0].DefaultView after
                                // this method. ToTable below copies the matching rows into a new
                                // table, and the later steps work only on that copy.
                                dataViewVendorProds.RowFilter = "nMenuId not in (201)";
                            }
                            else
                            {
                                dataViewVendorProds.RowFilter = "nMenuId <> 0";
                            }
                            dstVendorProducts = dataViewVendorProds.ToTable();
                            dataViewVendorProds = dstVendorProducts.DefaultView;
                            dataViewVendorProds.RowFilter = "nMenuId <> 0";
                            // Same shared-view pattern on the copy: the two variables are one
                            // view, and the 802 test decides whether menu 101 is removed.
                            DataView dataViewNCPODIN = dstVendorProducts.DefaultView;
                            dataViewNCPODIN.RowFilter = "nMenuId = 802";
                            DataTable dstNCODIN = dataViewNCPODIN.ToTable();
                            if (dstNCODIN != null && dstNCODIN.Rows.Count > 0)
                            {
                                dataViewVendorProds.RowFilter = "nMenuId not in (101)";
                            }
                            else
                            {
                                dataViewVendorProds.RowFilter = "nMenuId <> 0";
                            }
                            dstVendorProducts = dataViewVendorProds.ToTable();
                            // To Check Full DP Integration Flow
                            bool isFullDPIntegrationStatus;
                            // True when the user has no DP hold status; otherwise it is the
                            // negation of the DP match check. Example: with bDPHoldStatus true and
                            // a match found, the check returns true, so this is false and menu 9
                            // stays. With bDPHoldStatus false, this is true, and menu 9 is removed
                            // when DISPLAY_MAPPED_DP_BANK is "ON".
                            isFullDPIntegrationStatus = SessionManager.GetLoggedinUser.UserInfo.bDPHoldStatus == true ? !CheckDPBankListAndClientBeneficiaryIds() : true;
                            if (GenericConfigManager.DISPLAY_MAPPED_DP_BANK == "ON")
                            {
                                if (isFullDPIntegrationStatus)
                                {
                                    DataView dataViewDTrans = dstVendorProducts.DefaultView;
                                    dataViewDTrans.RowFilter = "nMenuId <> 9";
                                    dstVendorProducts = dataViewDTrans.ToTable();
                                }
                            }
                            // Product filtering runs last, on the reduced copy. Users without
                            // OdinUser skip the id exclusions and filter the full Tables[0].
                            dstTemp = GetUserAllowedProducts(dstVendorProducts);
                        }
                        else
                        {
                            // for other user
                            // getting user allowed products
                            dstTemp = GetUserAllowedProducts(dsMenu.Tables[0]);
                        }

                        if (this.user == null)
                        {
                            this.user = SessionManager.GetLoggedinUser;
                        }

                        // LoginMode 1 admits rows whose cAppMode is B or R; any other mode admits
                        // B or S.
                        int dealMode = user.LoginMode;

                        for (int intLevel = 1; intLevel <= intCurLevel; intLevel++)
                        {
                            // The filter is rebuilt for each level, and each appended " and ..."
                            // clause narrows it further, so later clauses can only remove rows.
                            string strfilter = "nLevel = " + intLevel.ToString() + "and cDevice = 'W'";

                            if (dealMode == 1)
                            {
                                strfilter += " and (cAppMode='B' or cAppMode='R') ";
                            }
                            else
                            {
                                strfilter += " and (cAppMode='B' or cAppMode='S') ";
                            }

                            // Users without OdinUser lose every row of product 1 or with parent 1,
                            // plus menus 16, 36 and 37. Users with OdinUser keep those rows and
                            // lose menu 72 instead.
                            if (!user.OdinUser)
                            {
                                strfilter += " and nProductId <> 1 and nParentId <> 1 and nMenuId not in (16, 36, 37)";
                            }
                            else
                            {
                                strfilter += " and nMenuId not in (72)";
                            }

                            // Menu 539 survives only when second-level authorisation is "ON" and
                            // the user's VendorId is "3". If the vendor list also contains "9",
                            // 539 is hidden unless the first PTN type row has nPTNTypeId "1". An
                            // empty PTN table, or a list without "9", leaves 539 in. The PTN
                            // lookup is repeated for each level.
                            if (ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS == "ON")
                            {
                                if (user.VendorId != "3")
                                { strfilter += " and nMenuId not in (539)"; }
                                else
                                {
                                    if (SessionManager.GetLoggedinUser.VendorId == "3" && ConfigManager.SEONDLEVELAUTH_VENDOR_LIST.Contains("9"))
                                    {
                                        // To exclude in case of PTN - DailyStockist and NBFC 
                                        DataTable dtPTNType = User.GetUserPTNType();
                                        if (dtPTNType != null && dtPTNType.Rows.Count > 0)
                                        {
                                            if (dtPTNType.Rows[0]["nPTNTypeId"].ToString() != "1") // Vendor 1(Business Partner) PTN Type 1(DailyStockist)
                                            {
                                                strfilter += " and nMenuId not in (539)";
                                            }
                                        }
                                    } 
                                }
                                
                            }
                            else
                            {
                                strfilter += " and nMenuId not in (539)";
                            }

                            // Menu 82 stays only when news is "ON" and the user's NewsVendorId is
                            // not blank after trimming.
                            if (ConfigManager.CONST_NEWS_ALLOWED == "ON")
                            {
                                // to remove news menu in case of empty value for news vendor
                                if (user.NewsVendorId.Trim() == string.Empty)
                                { strfilter += " and nMenuId not in (82)"; }
                            }
                            else
                            { strfilter += " and nMenuId not in (82)"; }

                            // Menu 80 stays only when user.ManagerVersion is a key of
                            // MANAGER_VERSION_INTEGRATED_10X_LIST.
                            if (!GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(user.ManagerVersion))
                            { strfilter += " and nMenuId not in (80)"; }

                            // Each switch below removes its listed menu ids only when it equals
                            // "OFF"; any other value keeps them.
                            if (ConfigManager.QUICKINFOPAGE_VIEW == "OFF")
                            { strfilter += " and nMenuId not in (83)"; }

                            if (ConfigManager.BULK_ORDERENTRY_STATUS == "OFF")
                            { strfilter += " and nMenuId not in (84)"; }

                            if (ConfigManager.MAILBOX_STATUS == "OFF")
                            { strfilter += " and nMenuId not in (116)"; }
                            if (ConfigManager.CONST_ALERT_ALLOWED == "OFF")
                            { strfilter += " and nMenuId not in (79,81)"; }

                            if (IPOConfigManager.IPO_MIS_REPORTS_STATUS == "OFF")
                            { strfilter += " and nMenuId not in (207,208,209,210)"; }

                            if (ConfigManager.LICENSING_BACKOFFICE_STATUS == "OFF")
                            { strfilter += " and nMenuId not in (45,71)"; }

                            // The link count is compared as a string. "0" removes menus 686 and
                            // 687, "1" removes only 687, and any other value keeps both.
                            if (ConfigManager.NO_OF_DYNAMIC_SSOLINKS == "0")
                            { strfilter += " and nMenuId not in (686,687)"; }

                            if (ConfigManager.NO_OF_DYNAMIC_SSOLINKS == "1")
                            { strfilter += " and nMenuId not in (687)"; }

                            // dstTemp's DefaultView is reused on every level, so this level's
                            // filter and sort replace the previous level's.
                            DataView dvTemp = dstTemp.DefaultView;
                            dvTemp.RowFilter = strfilter;
                            dvTemp.Sort = "nParentId, nSequence asc";
                            // Copying the view's rows into a schema-only clone fixes their
                            // filtered and sorted order, so the loop can read them by index n-1.
                            DataTable dtResult = dstTemp.Clone();
                            IEnumerator i = dvTemp.GetEnumerator();
                            DataRowView dtrowTemp;
                            while (i.MoveNext())
                            {
                                dtrowTemp = ((DataRowView)i.Current);
                                dtResult.Rows.Add(dtrowTemp.Row.ItemArray);
                            }

                            Panel MainPanel;
                            //main panel below which all menus would be displayed
                            MainPanel = new Panel();
                            // The level number in the ID is the prefix that the group panels and
                            // link IDs extend.
                            MainPanel.ID = "DivLvl" + intLevel.ToString();

                            // Type "0" gives the level-2 container the submenu classes and leaves
                            // level 1 unclassed. Other types class only level 1, with "fltfx".
                            if (strMenuType == "0")
                            {
                                if (intLevel == 1)
                                {
                                    MainPanel.CssClass = "";
                                }
                                else
                                {
                                    MainPanel.CssClass = "submenu submenu-web";
                                }
                            }
                            else
                            {
                                if (intLevel == 1)
                                {
                                    MainPanel.CssClass = "fltfx";
                                }
                            }

                            // Counter numbers the parent groups on this level, and strRefParentId
                            // holds the parent of the group being filled. The value "-1" marks
                            // that no group exists yet, so the first shown row always opens one.
                            int Counter = 1;
                            string strRefParentId = "-1";
                            Panel PanelSubMenu = null;

                            //loop to display cureent level menus
                            for (int rows = dtResult.Rows.Count, n = 1; n <= rows; n++)
                            {
                                string strMenuId;
                                string strParentid;
                                string strProductId;
                                string strMode;
                                strMenuId = dtResult.Rows[n - 1]["nMenuId"].ToString().Trim();
                                strParentid = dtResult.Rows[n - 1]["nParentId"].ToString().Trim();
                                strProductId = dtResult.Rows[n - 1]["nProductId"].ToString().Trim();
                                strMode = dtResult.Rows[n - 1]["cAppMode"].ToString().Trim();

                                Panel SubPanelDivIndex = new Panel();

                                // A row matched by one of these empty branches renders nothing.
                                // Because it skips the grouping code, it also leaves Counter and
                                // the current group unchanged. isBondAllowed is called only for
                                // menus 554 and 555, since the id test runs first.
                                if ((strMenuId == "554" || strMenuId == "555") && !isBondAllowed())
                                {
                                }
                                else if ((strMenuId == "77" || strMenuId == "78") && ConfigManager.CONST_SOR_ALLOWED == "OFF")
                                {
                                }
                                else if (strMenuId == "551" && MFConfigManager.MF_INDEXTRIGGER == "OFF")
                                {
                                }
                                else if (strMenuId == "551" && (MFConfigManager.MF_EXCHNSE == "OFF" && MFConfigManager.MF_EXCHBSE == "OFF"))
                                {
                                }
                                else if ((strMenuId == "550" || strMenuId == "551" || strMenuId == "552") && MFConfigManager.MF_TRIGGER == "OFF")
                                {
                                }
                                else if ((strMenuId == "691") && (MFConfigManager.MF_BSE_STARMF_ONLINE_MODE == "OFF") && (MFConfigManager.MF_BSE_OFFLINE_MODE_STATUS == "OFF"))
                                {
                                }
                                else if ((strMenuId == "692") && (MFConfigManager.MF_BSE_STARMF_ONLINE_MODE == "OFF") && (MFConfigManager.MF_BSE_OFFLINE_MODE_STATUS == "OFF"))
                                {
                                }
                                else
                                {
                                    // Rows are sorted by nParentId, so a change of parent starts a
                                    // new group. With type "1" below level 1, the finished group
                                    // first gets an "X" link that hides it. Example: level-2
                                    // parents 10, 10, 20. The first two rows fill DivLvl2_1. On
                                    // the third, HideSubMenu('DivLvl2_1') is added, then DivLvl2_2
                                    // opens and Counter becomes 3.
                                    if (strRefParentId != strParentid)
                                    {
                                        if (strMenuType == "1" && intLevel != 1 && strRefParentId !=  "-1")
                                        {
                                            FTWebControl.FTWebHyperLink LinkCloseSubMenu = new FTWebControl.FTWebHyperLink();
                                            LinkCloseSubMenu.Style.Add("cursor", "pointer");

                                            SubPanelDivIndex.CssClass = "submenuText";
                                            LinkCloseSubMenu.Text = "X";
                                            LinkCloseSubMenu.NavigateUrl = "#";
                                            LinkCloseSubMenu.Attributes.Add("class", "submenuText");

                                            string strJScriptClose;
                                            // Counter - 1 is the number of the group that is still
                                            // current here, because Counter is increased only
                                            // after a new group is opened.
                                            strJScriptClose = "javascript:return HideSubMenu('DivLvl" + intLevel.ToString() + "_" + (Counter - 1).ToString() + "', true);";
                                            LinkCloseSubMenu.Attributes.Add("onclick", strJScriptClose);

                                            PanelSubMenu.Controls.Add(LinkCloseSubMenu);

                                            MainPanel.Controls.Add(PanelSubMenu);
                                        }


                                        //nested panel to make panel visible or invisible
                                        PanelSubMenu = new Panel();
                                        PanelSubMenu.ID = "DivLvl" + intLevel.ToString() + "_" + Counter.ToString();
                                        // Rendered as an HTML attribute holding the nParentId
                                        // shared by every row in this group.
                                        PanelSubMenu.Attributes.Add("ParentId", strParentid);
                                        if (strMenuType == "0")
                                        {
                                            if (intLevel > 1)
                                            {
                                                // Groups below level 1 start hidden with
                                                // display:none, in both menu types.
                                                PanelSubMenu.Style.Add("display", "none");
                                            }
                                        }
                                        else
                                        {
                                            // Only type "1" gives level-1 groups their navigation
                                            // classes. Its sub-level groups also get the submenuC
                                            // classes along with the hidden style.
                                            if (intLevel == 1)
                                            {
                                                PanelSubMenu.CssClass = "navigation flLt";
                                            }
                                            if (intLevel > 1)
                                            {
                                                PanelSubMenu.Style.Add("display", "none");
                                                PanelSubMenu.CssClass = "submenuC pT2 pB2";
                                            }
                                        }
                                        Counter++;
                                        strRefParentId = strParentid;
                                    }
                                    if (intLevel > 1)
                                    {
                                        SubPanelDivIndex.Style.Add("float", "left");
                                    }

                                    //to create hyperlink
                                    FTWebControl.FTWebHyperLink LinkMenu = new FTWebControl.FTWebHyperLink();
                                    LinkMenu.Style.Add("cursor", "pointer");
                                    // These attributes render the row's menu id, parent, level,
                                    // product and mode onto the link's HTML.
                                    LinkMenu.Attributes.Add("MenuId", strMenuId);
                                    LinkMenu.Attributes.Add("ParentId", strParentid);
                                    LinkMenu.Attributes.Add("Level", intLevel.ToString());
                                    LinkMenu.Attributes.Add("ProductId", strProductId);
                                    LinkMenu.Attributes.Add("Mode", strMode);

                                    // Example: level 2 and menu 539 give the ID "DivLvl2_539". The
                                    // ID depends only on level and menu id.
                                    LinkMenu.ID = "DivLvl" + intLevel.ToString() + "_" + strMenuId;

                                    if (intLevel == 1)
                                    {
                                        // displaying main menu navigation

                                        if (strMenuType == "0")
                                        {
                                            SubPanelDivIndex.CssClass = "navTxt";
                                            FTWebControl.FTWebLabel LabelTitle;
                                            LabelTitle = new FTWebControl.FTWebLabel();
                                            LabelTitle.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();
                                            LinkMenu.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();

                                            // For menu 83 only the label text becomes
                                            // QUICKINFO_MENU; the link's own Text keeps
                                            // sDisplayName.
                                            if (strMenuId == "83")
                                            { LabelTitle.Text = ConfigManager.QUICKINFO_MENU; }

                                            LinkMenu.NavigateUrl = "#";
                                            LinkMenu.Attributes.Add("class", "navBg navTxt");

                                            SubPanelDivIndex.Controls.Add(LabelTitle);
                                            LinkMenu.Controls.Add(SubPanelDivIndex);
                                        }
                                        else
                                        {
                                            SubPanelDivIndex.CssClass = "link";
                                            FTWebControl.FTWebLabel LabelTitle;
                                            LabelTitle = new FTWebControl.FTWebLabel();
                                            LabelTitle.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();
                                            LinkMenu.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();

                                            if (strMenuId == "83")
                                            { LabelTitle.Text = ConfigManager.QUICKINFO_MENU; }

                                            LinkMenu.NavigateUrl = "#";
                                            LinkMenu.Attributes.Add("class", "navTxtC");
                                            
                                            SubPanelDivIndex.Controls.Add(LinkMenu);

                                            string strJScriptIndex;
                                            strJScriptIndex = dtResult.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                                            // An empty sJScriptFunct falls back to
                                            // "javascript:return false", so the "#" link does not
                                            // navigate.
                                            if (strJScriptIndex == "")
                                            {
                                                strJScriptIndex = "javascript:return false";
                                            }

                                            LinkMenu.Attributes.Add("onclick", strJScriptIndex);

                                            PanelSubMenu.Controls.Add(SubPanelDivIndex);
                                        }
                                    }
                                    else
                                    {
                                        //displaying sub menus
                                        SubPanelDivIndex.CssClass = "submenuText";
                                        LinkMenu.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();
                                        LinkMenu.NavigateUrl = "#";
                                        LinkMenu.Attributes.Add("class", "submenuText");
                                        // Type "1" adds sub-menu links straight to the group
                                        // panel. Type "0" adds them in the shared block below,
                                        // which also sets their click script.
                                        if (strMenuType == "1")
                                        {
                                            string strJScriptSubMenu;
                                            strJScriptSubMenu = dtResult.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                                            if (strJScriptSubMenu == "")
                                            {
                                                strJScriptSubMenu = "javascript:return false";
                                            }
                                            LinkMenu.Attributes.Add("onclick", strJScriptSubMenu);
                                            PanelSubMenu.Controls.Add(LinkMenu);
                                        }
                                    }

                                    if (strMenuType == "0")
                                    {
                                        //adding menu link( menu hyperlink to nested panel
                                        string strJScriptSubMenu;
                                        // For type "0" every level takes its click script from
                                        // sJScriptFunct, with the same return-false fallback when
                                        // it is empty.
                                        strJScriptSubMenu = dtResult.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                                        if (strJScriptSubMenu == "")
                                        {
                                            strJScriptSubMenu = "javascript:return false";
                                        }
                                        LinkMenu.Attributes.Add("onclick", strJScriptSubMenu);
                                        PanelSubMenu.Controls.Add(LinkMenu);
                                    }
                                    
                                    // display close link
                                    if (strMenuType == "1" && intLevel != 1 && n == rows)
                                    {
                                        FTWebControl.FTWebHyperLink LinkCloseSubMenuD = new FTWebControl.FTWebHyperLink();
                                        LinkCloseSubMenuD.Style.Add("cursor", "pointer");

                                        SubPanelDivIndex.CssClass = "submenuText";
                                        LinkCloseSubMenuD.Text = "X";
                                        LinkCloseSubMenuD.NavigateUrl = "#";
                                        LinkCloseSubMenuD.Attributes.Add("class", "submenuText");

                                        string strJScriptClose;
                                        strJScriptClose = "javascript:return HideSubMenu('DivLvl" + intLevel.ToString() + "_" + (Counter - 1).ToString() + "', true);";
                                        LinkCloseSubMenuD.Attributes.Add("onclick", strJScriptClose);

                                        PanelSubMenu.Controls.Add(LinkCloseSubMenuD);
                                    }
                                    MainPanel.Controls.Add(PanelSubMenu);
                                }
                            }
                            // The quote box is appended after the level-1 groups, only for type
                            // "1".
                            if (strMenuType == "1" && intLevel == 1)
                            {
                                MainPanel.Controls.Add(CreateQuoteDiv());
                            }
                            // Level 1 is added to MainDiv before level 2 is built, so a failure on
                            // level 2 still leaves level 1 on the page.
                            MainDiv.Controls.Add(MainPanel);
                        }
                    }
                }
            }
            else
            {
                if (this.user == null)
                {
                    this.user = SessionManager.GetLoggedinUser;
                }
                // The session user is loaded, if needed, so the logout request can be sent before
                // transferring to the expiry page.
                user.SendLogoutRequest();
                Server.Transfer("~/SessionExpire.aspx?SessionExpired=1");
            }
        }
        catch (Exception ex)
        {
            // Logged and swallowed; the caller gets no signal that the menu is partial or empty.
            ErrorLog.WriteLog("MenuUC.ascx", "CreateMenuforWeb", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Constructs a new User from the session user's UserId and GroupId on every call, rather than
    /// using this.user, and returns that object's allowed-products value.
    /// </summary>
    private int GetProductAllowed()
    {
        FT.TradingBL.User tempuser = new FT.TradingBL.User(SessionManager.GetLoggedinUser.UserId, SessionManager.GetLoggedinUser.GroupId, false, true, "", "");
        return tempuser.GetProductAllowed();
    }

    /// <summary>
    /// True only when BOND_ACTIVE_STATUS is true and bit 3 (value 8) of the allowed-products value
    /// is set. Example: 12 (binary 1100) &amp; 8 = 8 gives true; 4 &amp; 8 = 0 gives false. Each
    /// call builds a new User through GetProductAllowed.
    /// </summary>
    private bool isBondAllowed()
    {
        int ProductAllowed = GetProductAllowed();
        bool isBondAllowed = false;
        if ((GenericConfigManager.BOND_ACTIVE_STATUS == true) && ((ProductAllowed & (1 << 3)) == (1 << 3)))
        {
            isBondAllowed = true;
        }
        return isBondAllowed;
    }

    /// <summary>
    /// Builds the same two-level web layout as CreateMenuforWeb, with different filtering. It
    /// honours SelectedMenuId, FromSL and FromHTML5, removes product 1 for every user, and hides
    /// product 10 rather than menu 9. It also records the default menu and sub-menu ids. Type "1"
    /// gets no quote box and no level-1 classes here, and sub-menu clicks use sAlliedJScriptFunct.
    /// strDevice "M" only removes extra ids, because rows are still filtered to cDevice 'W'.
    /// </summary>
    public void CreateOtherProductMenuforWeb(string strDevice)
    {
        try
        {
            // Kept across level iterations: if neither session nor query string supplies a
            // product, the value from the previous level remains.
            string strFromDiv = "";

            strMenuType = ConfigManager.MENU_TYPE;
            // The quote area is always hidden in this layout, whatever the menu type.
            DisplayQuote = false;
            DataSet dsMenu = NetNetMenu.GetMenuFromCache();

            if (dsMenu != null)
            {
                if (dsMenu.Tables[1].Rows.Count > 0)
                {
                    int intCurLevel;
                    intCurLevel = 2;
                    DataTable dstTemp;
                    if (dsMenu.Tables[0] != null && dsMenu.Tables[0].Rows.Count > 0)
                    {
                        //getting user allowed Products
                        dstTemp = GetUserAllowedProducts(dsMenu.Tables[0]);

                        //excluding certain menus which are not required
                        if (FromSL == "1")
                        {
                            // Removes menus 43, 44 and 116. CopyToDataTable throws when no rows
                            // remain, which sends control to the catch and renders no menu.
                            dstTemp = dstTemp.Copy().AsEnumerable().Where(a => (Convert.ToInt32(a["nMenuId"]) != 43) && (Convert.ToInt32(a["nMenuId"]) != 44) && (Convert.ToInt32(a["nMenuId"]) != 116)).CopyToDataTable();
                        }
                        if (FromHTML5 == "1")
                        {
                            // Compares the query string with the same "MenuUC1_DivLvl2_{id}" form
                            // in which strDefSubMenuId is built, here for menu 539. That case
                            // removes five ids; otherwise only 565 is removed. Both branches share
                            // the empty-result exception noted above.
                            if (Request.QueryString["SubMenuId"] == "MenuUC1_DivLvl2_539" && Request.QueryString["FromHTML5"] == "1")
                            {
                                dstTemp = dstTemp.Copy().AsEnumerable().Where(a => (Convert.ToInt32(a["nMenuId"]) != 565) && (Convert.ToInt32(a["nMenuId"]) != 685) && (Convert.ToInt32(a["nMenuId"]) != 38) && (Convert.ToInt32(a["nMenuId"]) != 115) && (Convert.ToInt32(a["nMenuId"]) != 560)).CopyToDataTable();
                            }
                            else
                            {
                                dstTemp = dstTemp.Copy().AsEnumerable().Where(a => (Convert.ToInt32(a["nMenuId"]) != 565)).CopyToDataTable();
                            }
                        }
                        if (this.user == null)
                        {
                            this.user = SessionManager.GetLoggedinUser;
                        }

                        // if odin user and HTIC or NCP is selected then switch of selection (fromed right side)
                        bool isHTIC_NCP_Available = false;
                        // For users with OdinUser set, this records whether menu 801 or 802
                        // survived product filtering. The view is dstTemp's DefaultView, and its
                        // filter is replaced before the view is read again on each level.
                        if (user.OdinUser == true)
                        {
                            DataView dataView;
                            dataView = dstTemp.DefaultView;
                            dataView.RowFilter = "nMenuId in(801,802)";
                            if (dataView.ToTable() != null && dataView.ToTable().Rows.Count > 0)
                            {
                                isHTIC_NCP_Available = true;
                            }
                        }
                        int dealMode = user.LoginMode;

                        
                        for (int intLevel = 1; intLevel <= intCurLevel; intLevel++)
                        {
                            string strfilter = "nLevel = " + intLevel.ToString() + "and cDevice = 'W'";

                           
                            // Unlike CreateMenuforWeb, both branches remove product 1 and parent 1
                            // rows; they differ only in the extra menu ids.
                            if (!user.OdinUser)
                            {
                                strfilter += " and nProductId <> 1 and nParentId <> 1 and nMenuId not in (16, 36, 37)";
                            }
                            else
                            {
                                strfilter += " and nProductId <> 1 and nParentId <> 1 and nMenuId not in (72)";
                            }
                            // Same menu 539 rule as in CreateMenuforWeb, including a PTN lookup on
                            // each level when the vendor conditions hold.
                            if (ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS == "ON")
                            {
                                if (user.VendorId != "3")
                                    { strfilter += " and nMenuId not in (539)"; }
                                else
                                {
                                    if (SessionManager.GetLoggedinUser.VendorId == "3" && ConfigManager.SEONDLEVELAUTH_VENDOR_LIST.Contains("9"))
                                    {
                                        // To exclude in case of PTN - DailyStockist and NBFC 
                                        DataTable dtPTNType = User.GetUserPTNType();
                                        if (dtPTNType != null && dtPTNType.Rows.Count > 0)
                                        {
                                            if (dtPTNType.Rows[0]["nPTNTypeId"].ToString() != "1") // Vendor 1(Business Partner) PTN Type 1(DailyStockist)
                                            {
                                                strfilter += " and nMenuId not in (539)";
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                strfilter += " and nMenuId not in (539)";
                            }
                            // Session["Product"] takes precedence over the Product query-string
                            // value.
                            if (Session["Product"] != null)
                            {
                                strFromDiv = Convert.ToString(Session["Product"]);
                            }
                            else if (Request.QueryString["Product"] != null)
                            {
                                strFromDiv = Request.QueryString["Product"];
                            }

                            // Product 10 rows are removed when LoginThroughOdin is false.
                            // Otherwise they are removed when the product source is "SSO", in any
                            // letter case, or when the DP check below asks for it. Both conditions
                            // may append the same clause, which the filter tolerates.
                            if (user.LoginThroughOdin == false)
                            {
                                strfilter += " and nProductId <> 10";
                            }
                            else
                            {
                                if(!string.IsNullOrEmpty(strFromDiv))
                                    {
                                        // Full DP Integration - if menu clicked from DPlus then the TW menu will be hiden     
                                        if (strFromDiv.ToUpper() == "SSO")
                                        {
                                            strfilter += " and nProductId <> 10";
                                        }
                                    }

                                // To Check Full DP Integration Flow
                                bool isFullDPIntegrationStatus;
                                // Unlike CreateMenuforWeb, this check runs once per level, which
                                // means three database queries per level. If the check fails with
                                // an exception it returns true, which makes this false when
                                // bDPHoldStatus is true, so product 10 stays.
                                isFullDPIntegrationStatus = SessionManager.GetLoggedinUser.UserInfo.bDPHoldStatus == true ? !CheckDPBankListAndClientBeneficiaryIds() : true;
                                if (GenericConfigManager.DISPLAY_MAPPED_DP_BANK == "ON")
                                {
                                    if (isFullDPIntegrationStatus)
                                    {
                                        strfilter += " and nProductId <> 10";
                                    }
                                }
                            }

                            // Example: SelectedMenuId "101" restricts both levels to nProductId 2.
                            // An unmapped id restricts them to product 0.
                            if (strSelectedMenuId.Length > 0)
                            {
                                strfilter += " and nProductId = " + intSelectedProductId;
                            }

                            if (user.OdinUser)
                            {
                                // When 801 or 802 exists, menus 101 and 201 are removed unless one
                                // of them is the selected menu itself.
                                if (isHTIC_NCP_Available == true && strSelectedMenuId != "101" && strSelectedMenuId != "201") 
                                {
                                    strfilter += " and nMenuId not in(101,201) ";
                                }
                            }

                            if (strDevice == "M")
                            { strfilter += " and nMenuId not in(35,36,37,74,558) "; }

                            DataView dvTemp = dstTemp.DefaultView;
                            dvTemp.RowFilter = strfilter;
                            dvTemp.Sort = "nParentId, nSequence asc";
                            // The view rows are copied into a schema-only clone in filtered,
                            // sorted order, so the loop below can index them by n-1.
                            DataTable dtResult = dstTemp.Clone();
                            IEnumerator i = dvTemp.GetEnumerator();
                            DataRowView dtrowTemp;
                            while (i.MoveNext())
                            {
                                dtrowTemp = ((DataRowView)i.Current);
                                dtResult.Rows.Add(dtrowTemp.Row.ItemArray);
                            }

                            Panel MainPanel;
                            //main panel below which all menus would be displayed
                            MainPanel = new Panel();
                            MainPanel.ID = "DivLvl" + intLevel.ToString();

                            // Only type "0" sets level classes here; with type "1", MainPanel
                            // keeps no class at either level.
                            if (strMenuType == "0")
                            {
                                if (intLevel == 1)
                                {
                                    MainPanel.CssClass = "";
                                }
                                else
                                {
                                    MainPanel.CssClass = "submenu submenu-web";
                                }
                            }

                            int Counter = 1;
                            string strRefParentId = "-1";
                            Panel PanelSubMenu = null;

                            //loop to display cureent level menus
                            for (int rows = dtResult.Rows.Count, n = 1; n <= rows; n++)
                            {
                                string strMenuId;
                                string strParentid;
                                string strProductId;
                                string strMode;
                                strMenuId = dtResult.Rows[n - 1]["nMenuId"].ToString().Trim();
                                strParentid = dtResult.Rows[n - 1]["nParentId"].ToString().Trim();
                                strProductId = dtResult.Rows[n - 1]["nProductId"].ToString().Trim();
                                strMode = dtResult.Rows[n - 1]["cAppMode"].ToString().Trim();

                                // Same skip rules as CreateMenuforWeb, plus IPO reports 207 to 210
                                // when IPO_MIS_REPORTS_STATUS is "OFF". Skipped rows leave Counter
                                // and the current group unchanged.
                                if ((strMenuId == "554" || strMenuId == "555") && !isBondAllowed())
                                {
                                }
                                else if ((strMenuId == "77" || strMenuId == "78") && ConfigManager.CONST_SOR_ALLOWED == "OFF")
                                {
                                }
                                else if (strMenuId == "551" && MFConfigManager.MF_INDEXTRIGGER == "OFF")
                                {
                                }
                                else if (strMenuId == "551" && (MFConfigManager.MF_EXCHNSE == "OFF" && MFConfigManager.MF_EXCHBSE == "OFF"))
                                {
                                }
                                else if ((strMenuId == "550" || strMenuId == "551" || strMenuId == "552") && MFConfigManager.MF_TRIGGER == "OFF")
                                {
                                }
                                else if ((IPOConfigManager.IPO_MIS_REPORTS_STATUS == "OFF") && (strMenuId == "207" || strMenuId == "208" || strMenuId == "209" || strMenuId == "210"))
                                {
                                }
                                else if ((strMenuId == "691") && (MFConfigManager.MF_BSE_STARMF_ONLINE_MODE == "OFF") && (MFConfigManager.MF_BSE_OFFLINE_MODE_STATUS == "OFF"))
                                {
                                }
                                else if ((strMenuId == "692") && (MFConfigManager.MF_BSE_STARMF_ONLINE_MODE == "OFF") && (MFConfigManager.MF_BSE_OFFLINE_MODE_STATUS == "OFF"))
                                {
                                }
                                else
                                {
                                    //acquire default menu id
                                    if (intLevel == 1 && n == 1)
                                    {
                                        // Only row 1 of level 1 is considered. If that row is
                                        // skipped by the checks above, strDefMenuId keeps whatever
                                        // it held before.
                                        strDefMenuId = strMenuId;
                                    }

                                    // Example: the first level-1 row is 5 and the first level-2
                                    // row under parent 5 is 42, giving "MenuUC1_DivLvl2_42". Later
                                    // matches do not replace it, because the value is no longer
                                    // blank.
                                    if (intLevel == 2 && strDefMenuId == strParentid && strDefSubMenuId.Trim() == "")
                                    {
                                        strDefSubMenuId = "MenuUC1_DivLvl" + intLevel.ToString() + "_" + strMenuId;
                                    }

                                    Panel SubPanelDivIndex = new Panel();
                                    if (strRefParentId != strParentid)
                                    {
                                        // Unlike CreateMenuforWeb, there is no level test here, so
                                        // type "1" also closes groups with an "X" on level 1
                                        // whenever the parent changes.
                                        if (strMenuType == "1" && strRefParentId != "-1")
                                        {
                                            FTWebControl.FTWebHyperLink LinkCloseSubMenu = new FTWebControl.FTWebHyperLink();
                                            LinkCloseSubMenu.Style.Add("cursor", "pointer");

                                            SubPanelDivIndex.CssClass = "submenuText";
                                            LinkCloseSubMenu.Text = "X";
                                            LinkCloseSubMenu.NavigateUrl = "#";
                                            LinkCloseSubMenu.Attributes.Add("class", "submenuText");

                                            string strJScriptClose;
                                            // Counter has not yet been increased for the next
                                            // group, so Counter - 1 names the group being closed.
                                            strJScriptClose = "javascript:return HideSubMenu('DivLvl" + intLevel.ToString() + "_" + (Counter - 1).ToString() + "', true);";
                                            LinkCloseSubMenu.Attributes.Add("onclick", strJScriptClose);

                                            PanelSubMenu.Controls.Add(LinkCloseSubMenu);

                                            MainPanel.Controls.Add(PanelSubMenu);
                                        }

                                        //nested panel to make panel visible or invisible
                                        PanelSubMenu = new Panel();
                                        PanelSubMenu.ID = "DivLvl" + intLevel.ToString() + "_" + Counter.ToString();
                                        PanelSubMenu.Attributes.Add("ParentId", strParentid);
                                        // Both types hide sub-level groups. Only type "1" adds the
                                        // submenuC classes; level-1 groups get no class in this
                                        // method.
                                        if (strMenuType == "0")
                                        {
                                            if (intLevel > 1)
                                            {
                                                PanelSubMenu.Style.Add("display", "none");
                                            }
                                        }
                                        else
                                        {
                                            if (intLevel > 1)
                                            {
                                                PanelSubMenu.Style.Add("display", "none");
                                                PanelSubMenu.CssClass = "submenuC pT2 pB2";
                                            }
                                        }
                                        Counter++;
                                        strRefParentId = strParentid;
                                    }
                                    if (intLevel > 1)
                                    {
                                        SubPanelDivIndex.Style.Add("float", "left");
                                    }

                                    //to create hyperlink
                                    FTWebControl.FTWebHyperLink LinkMenu = new FTWebControl.FTWebHyperLink();
                                    LinkMenu.Style.Add("cursor", "pointer");
                                    LinkMenu.Attributes.Add("MenuId", strMenuId);
                                    LinkMenu.Attributes.Add("ParentId", strParentid);
                                    LinkMenu.Attributes.Add("Level", intLevel.ToString());
                                    LinkMenu.Attributes.Add("ProductId", strProductId);
                                    LinkMenu.Attributes.Add("Mode", strMode);

                                    // Same ID pattern as the web builder, and the source of the
                                    // "MenuUC1_DivLvl2_..." strings compared elsewhere in this
                                    // method.
                                    LinkMenu.ID = "DivLvl" + intLevel.ToString() + "_" + strMenuId;

                                    if (intLevel == 1)
                                    {
                                        // displaying main menu navigation
                                        if (strMenuType == "0")
                                        {
                                            SubPanelDivIndex.CssClass = "navTxt";
                                            FTWebControl.FTWebLabel LabelTitle;
                                            LabelTitle = new FTWebControl.FTWebLabel();
                                            LabelTitle.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();
                                            LinkMenu.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();

                                            LinkMenu.NavigateUrl = "#";
                                            LinkMenu.Attributes.Add("class", "navBg navTxt");

                                            SubPanelDivIndex.Controls.Add(LabelTitle);
                                            LinkMenu.Controls.Add(SubPanelDivIndex);
                                        }
                                        else
                                        {
                                            SubPanelDivIndex.CssClass = "link";
                                            FTWebControl.FTWebLabel LabelTitle;
                                            LabelTitle = new FTWebControl.FTWebLabel();
                                            LabelTitle.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();
                                            LinkMenu.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();

                                            LinkMenu.NavigateUrl = "#";
                                            LinkMenu.Attributes.Add("class", "navTxtC");

                                            SubPanelDivIndex.Controls.Add(LinkMenu);

                                            string strJScriptIndex;
                                            strJScriptIndex = dtResult.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                                            if (strJScriptIndex == "")
                                            {
                                                strJScriptIndex = "javascript:return false";
                                            }

                                            LinkMenu.Attributes.Add("onclick", strJScriptIndex);

                                            PanelSubMenu.Controls.Add(SubPanelDivIndex);
                                        }
                                    }
                                    else
                                    {
                                        //displaying sub menus
                                        SubPanelDivIndex.CssClass = "submenuText";
                                        LinkMenu.Text = dtResult.Rows[n - 1]["sDisplayName"].ToString().Trim();
                                        LinkMenu.NavigateUrl = "#";
                                        LinkMenu.Attributes.Add("class", "submenuText");
                                        // Type "1" sub-menu links take their click script from
                                        // sAlliedJScriptFunct, falling back to return false when
                                        // it is empty.
                                        if (strMenuType == "1")
                                        {
                                            string strJScriptSubMenu;
                                            strJScriptSubMenu = dtResult.Rows[n - 1]["sAlliedJScriptFunct"].ToString().Trim();
                                            if (strJScriptSubMenu == "")
                                            {
                                                strJScriptSubMenu = "javascript:return false";
                                            }
                                            LinkMenu.Attributes.Add("onclick", strJScriptSubMenu);
                                            PanelSubMenu.Controls.Add(LinkMenu);
                                        }
                                    }

                                    if (strMenuType == "0")
                                    {
                                        //adding menu link( menu hyperlink to nested panel
                                        string strJScriptSubMenu;
                                        strJScriptSubMenu = "";

                                        // Type "0" level-1 links use sJScriptFunct. Sub-menu links
                                        // use sAlliedJScriptFunct, except menu 539, which keeps
                                        // sJScriptFunct.
                                        if (intLevel == 1)
                                        {
                                            strJScriptSubMenu = dtResult.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                                        }
                                        else
                                        {
                                            if (strMenuId == "539")
                                            {
                                                strJScriptSubMenu = dtResult.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                                            }
                                            else
                                            {
                                                strJScriptSubMenu = dtResult.Rows[n - 1]["sAlliedJScriptFunct"].ToString().Trim();
                                            }
                                        }

                                        if (strJScriptSubMenu == "")
                                        {
                                            strJScriptSubMenu = "javascript:return false";
                                        }
                                        LinkMenu.Attributes.Add("onclick", strJScriptSubMenu);
                                        PanelSubMenu.Controls.Add(LinkMenu);
                                    }

                                    // display close link
                                    if (strMenuType == "1" && intLevel > 1 && n == rows)
                                    {
                                        FTWebControl.FTWebHyperLink LinkCloseSubMenuD = new FTWebControl.FTWebHyperLink();
                                        LinkCloseSubMenuD.Style.Add("cursor", "pointer");

                                        SubPanelDivIndex.CssClass = "submenuText";
                                        LinkCloseSubMenuD.Text = "X";
                                        LinkCloseSubMenuD.NavigateUrl = "#";
                                        LinkCloseSubMenuD.Attributes.Add("class", "submenuText");

                                        string strJScriptClose;
                                        strJScriptClose = "javascript:return HideSubMenu('DivLvl" + intLevel.ToString() + "_" + (Counter - 1).ToString() + "', true);";
                                        LinkCloseSubMenuD.Attributes.Add("onclick", strJScriptClose);

                                        PanelSubMenu.Controls.Add(LinkCloseSubMenuD);
                                    }
                                    MainPanel.Controls.Add(PanelSubMenu);
                                }
                            }
                            // Each level is attached as soon as it is built, so an exception on
                            // level 2 leaves level 1 rendered.
                            MainDiv.Controls.Add(MainPanel);
                        }
                    }
                }
            }
            else
            {
                if (this.user == null)
                {
                    this.user = SessionManager.GetLoggedinUser;
                }
                user.SendLogoutRequest();
                Server.Transfer("~/SessionExpire.aspx?SessionExpired=1");
            }
        }
        catch (Exception ex)
        {
            // Logged and swallowed, so a failed build leaves the default-id fields with whatever
            // values they reached.
            ErrorLog.WriteLog("MenuUC.ascx", "CreateMenuforWeb", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Returns a right-floated panel holding a 30-character upper-case text box and an image
    /// button, each wired to client-side script functions. An exception is logged, and the panel is
    /// still returned with whatever controls were already added.
    /// </summary>
    private Panel CreateQuoteDiv()
    {
        Panel Qpanel;
        Qpanel = new Panel();

        try
        {
            Qpanel.CssClass = "quoteC flRt";

            TextBox txtQuote;
            txtQuote = new TextBox();
            // A fixed ID, so calling this twice in one naming container would give two controls
            // the same ID.
            txtQuote.ID = "txtQuotes";
            txtQuote.MaxLength = 30;
            txtQuote.Attributes.Add("name", "qoute_name");
            txtQuote.Style.Add("text-transform", "uppercase");
            txtQuote.CssClass = "quoteName mT4";
            txtQuote.Attributes.Add("onkeydown", "javascript:return ValidQuoteKeyPress(event);");
            Qpanel.Controls.Add(txtQuote);

            // This local variable hides the Image1 field, so the button is reachable only through
            // Qpanel's controls.
            System.Web.UI.WebControls.ImageButton Image1;
            Image1 = new System.Web.UI.WebControls.ImageButton();
            Image1.ImageAlign = ImageAlign.AbsMiddle;
            Image1.ImageUrl = "~/images/btn_quote.jpg";
            Image1.AlternateText = "Find Quote";
            Image1.ToolTip = "Find Quote";
            Image1.CssClass = "quoteBtn mT4";
            Image1.OnClientClick = "javascript:return SubmitQuotes();";
            Qpanel.Controls.Add(Image1);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "CreateQuoteDiv", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return Qpanel;
    }

    /// <summary>
    /// Renders a flat mobile list: with -1 it shows top-level rows; otherwise it shows the children
    /// of intParentMenuId, with that parent's name as an optional title. Each row becomes its own
    /// Panel holding one anchor whose href is "~/" followed by sJScriptFunct. Unlike the web
    /// builders, it neither checks Tables[1] nor redirects when the DataSet is null; an empty
    /// result simply renders nothing.
    /// </summary>
    public void CreateMenuforMobile(int intParentMenuId)
    {
        try
        {
            DataSet dsMenu = NetNetMenu.GetMenuFromCache();
            string strParentFilter = string.Empty;
            string strfilter = string.Empty;
            string strMenuTitle = string.Empty;

            if (dsMenu != null && dsMenu.Tables[0].Rows.Count > 0)
            {
                DataView dvMenu;
                // get user allowed products                
                DataTable dtTemp = GetUserAllowedProducts(dsMenu.Tables[0]);

                DataTable dtParentMenu = null;
                // The view belongs to the filtered product table and is used twice: first to find
                // the parent row, then with its filter replaced for the child rows.
                dvMenu = dtTemp.DefaultView;

                if (intParentMenuId == -1)
                {
                    strfilter = "nLevel = 1 and cDevice = 'M'";

                }
                else
                {
                    // Example: intParentMenuId 567 selects mobile rows with nParentId 567 and
                    // looks up menu 567 itself for the title.
                    strfilter = "nParentId =" + intParentMenuId + " and cDevice = 'M'";
                    strParentFilter = "nMenuId =" + intParentMenuId + " and cDevice = 'M'";

                    dvMenu.RowFilter = strParentFilter;

                    dtParentMenu = dvMenu.ToTable();
                    // Rows[0] throws when the parent is not among the user's allowed mobile rows;
                    // the catch logs it and nothing is rendered.
                    strMenuTitle = dtParentMenu.Rows[0]["sDisplayName"].ToString();
                }

                // Same rule as the web builders' menu 539, applied to menu 541 and read from the
                // session user directly rather than this.user.
                if (ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS == "ON")
                {
                    if (SessionManager.GetLoggedinUser.VendorId != "3")
                    { strfilter += " and nMenuId not in (541)"; }
                    else
                    {
                        if (SessionManager.GetLoggedinUser.VendorId == "3" && ConfigManager.SEONDLEVELAUTH_VENDOR_LIST.Contains("9"))
                        {
                            // To exclude in case of PTN - DailyStockist and NBFC 
                            DataTable dtPTNType = User.GetUserPTNType();
                            if (dtPTNType != null && dtPTNType.Rows.Count > 0)
                            {
                                if (dtPTNType.Rows[0]["nPTNTypeId"].ToString() != "1") // Vendor 1(Business Partner) PTN Type 1(DailyStockist)
                                {
                                    strfilter += " and nMenuId not in (541)";
                                }
                            }
                        }
                    }                   
                }
                else
                {
                    strfilter += " and nMenuId not in (541)";
                }
                // Menu 511 is always removed from the mobile list.
                strfilter += " and nMenuId not in (511)";


                dvMenu = dtTemp.DefaultView;
                dvMenu.RowFilter = strfilter;
                dvMenu.Sort = "nParentId, nSequence asc";
                // dtTemp is itself a clone of Tables[0], so this clone has the same columns for
                // the copied rows.
                DataTable dstTemp = dsMenu.Tables[0].Clone();

                IEnumerator i = dvMenu.GetEnumerator();
                DataRowView dtrowTemp;
                while (i.MoveNext())
                {
                    dtrowTemp = ((DataRowView)i.Current);
                    dstTemp.Rows.Add(dtrowTemp.Row.ItemArray);
                }
                int rows = dstTemp.Rows.Count;

                Panel PanelSubMenu = null;
                Label LabelTitle = null;
                //only for mobile
                if (ConfigManager.CONST_LBS_MENUS_ALLOWED == "ON")
                {
                    if (strMenuTitle != "")
                    {
                        LabelTitle = new Label();
                        LabelTitle.Text = strMenuTitle;
                        LabelTitle.Attributes.Add("class", "lnkTxt pA2");

                        PanelSubMenu = new Panel();
                        PanelSubMenu.Controls.Add(LabelTitle);
                        MainDiv.Controls.Add(PanelSubMenu);
                    }              

                }
                
                for (int n = 1; n <= rows; n++)  //for mobile
                {
                    string strJScript = dstTemp.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                    string strTitle = dstTemp.Rows[n - 1]["sDisplayName"].ToString().Trim();
                    string strParentid = dstTemp.Rows[n - 1]["nParentId"].ToString().Trim();
                    string strindent = dstTemp.Rows[n - 1]["sIndentFlag"].ToString().Trim();

                    PanelSubMenu = new Panel();
                    HtmlAnchor LinkManage = new HtmlAnchor();
                    // Rows flagged "Y" are shown indented with a "- " prefix and the submenuText
                    // class; all other rows use lnkTxt.
                    if (strindent == "Y")
                    {
                        LinkManage.InnerText = "- " + strTitle;
                        // sJScriptFunct holds a path here, turned into an application-relative URL
                        // by the "~/" prefix.
                        LinkManage.HRef = "~/" + strJScript;
                        LinkManage.Attributes.Add("class", "submenuText pA2");

                    }
                    else
                    {
                        LinkManage.InnerText = strTitle;
                        LinkManage.HRef = "~/" + strJScript;
                        LinkManage.Attributes.Add("class", "lnkTxt pA2");
                    }

                    // Session values are written once for every listed row under parent 567 and
                    // before the page renders, so the linked pages can read them.
                    if (strParentid == "567")
                    { SetSessionParams(); }

                    PanelSubMenu.Controls.Add(LinkManage);
                    MainDiv.Controls.Add(PanelSubMenu);


                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "CreateMenuforMobile", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Renders the tab menu as nested ul/li elements. Level-1 tab rows become list items, each with
    /// a nested "sub-menu" list of its level-2 children. Parent 608 instead takes the flat,
    /// mobile-style branch. bFromAllied selects which script column the child links run.
    /// </summary>
    public void CreateMenuforTab(int intParentMenuId, Boolean bFromAllied)
    {
        try
        {
            DataSet dsMenu = NetNetMenu.GetMenuFromCache();
            string strfilter = string.Empty;
            string strMenuTitle = string.Empty;

            if (dsMenu != null && dsMenu.Tables[0].Rows.Count > 0)
            {
                DataView dvMenu;
                // get user allowed products
                DataTable dtTemp = GetUserAllowedProducts(dsMenu.Tables[0]);

                DataTable dtSubMenu = null;
                dvMenu = dtTemp.DefaultView;

                // -1 selects every level-1 tab row; any other id selects only the level-1 row with
                // that id, so a level-2 id yields nothing.
                if (intParentMenuId == -1)
                {
                    strfilter = "nLevel = 1 and cDevice = 'T'";
                }
                else
                {
                    strfilter = "nLevel = 1 and nMenuId=" + intParentMenuId + " and cDevice = 'T'";
                }

                dvMenu = dtTemp.DefaultView;
                dvMenu.RowFilter = strfilter;
                dvMenu.Sort = "nParentId, nSequence asc";

                DataTable dstTemp = dsMenu.Tables[0].Clone();

                IEnumerator i = dvMenu.GetEnumerator();
                DataRowView dtrowTemp;
                while (i.MoveNext())
                {
                    dtrowTemp = ((DataRowView)i.Current);
                    dstTemp.Rows.Add(dtrowTemp.Row.ItemArray);
                }

                // For parent 608 the flat branch below is used; every other value builds the
                // nested list.
                if (intParentMenuId != 608)
                {
                    int rows = dstTemp.Rows.Count;

                    HtmlGenericControl ul = new HtmlGenericControl("ul");
                    ul.ID = "menu";
                    ul.Attributes.Add("class", "sf-menu clearfix");

                    HtmlGenericControl PanelSubMenu = null;

                    for (int n = 1; n <= rows; n++)  //for tab
                    {
                        string strMenuId = dstTemp.Rows[n - 1]["nMenuId"].ToString().Trim();
                        string strJScript = dstTemp.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                        string strTitle = dstTemp.Rows[n - 1]["sDisplayName"].ToString().Trim();
                        string strParentid = dstTemp.Rows[n - 1]["nParentId"].ToString().Trim();
                        string strindent = dstTemp.Rows[n - 1]["sIndentFlag"].ToString().Trim();
                        string strProductId = dstTemp.Rows[n - 1]["nProductId"].ToString().Trim();
                        string strMode = dstTemp.Rows[n - 1]["cAppMode"].ToString().Trim();
                        string strLevel = dstTemp.Rows[n - 1]["nLevel"].ToString().Trim();                        

                        Panel SubPanelDivIndex = new Panel();
                        PanelSubMenu = new HtmlGenericControl("li");
                        HtmlAnchor LinkManage = new HtmlAnchor();
                        // Indented top-level rows get a plain link with no onclick and no id
                        // attributes; other rows get the attributes used by the sub-menu links.
                        if (strindent == "Y")
                        {
                            LinkManage.InnerText = "- " + strTitle;
                            LinkManage.HRef = "~/" + strJScript;
                            LinkManage.Attributes.Add("class", "submenuText pA2");
                        }
                        else
                        {
                            LinkManage.InnerText = strTitle;

                            // Menu 604 gets "#" as its href; other top-level rows link to "~/"
                            // plus sJScriptFunct.
                            if (strMenuId == "604") //ODIN ICAP
                            {
                                LinkManage.HRef = "#";
                            }
                            else
                            {
                                LinkManage.HRef = "~/" + strJScript;
                            }
                            // The return-false click handler keeps top-level items from navigating
                            // when clicked.
                            LinkManage.Attributes.Add("onclick", "javascript:return false;");
                            LinkManage.Attributes.Add("class", "");
                            LinkManage.Attributes.Add("MenuId", strMenuId);
                            LinkManage.Attributes.Add("ParentId", strParentid);
                            LinkManage.Attributes.Add("Level", strLevel);
                            LinkManage.Attributes.Add("ProductId", strProductId);
                            LinkManage.Attributes.Add("Mode", strMode);

                        }

                        PanelSubMenu.Controls.Add(LinkManage);

                        // Each top-level row filters a fresh copy of the product table, so this
                        // per-row filter does not disturb the top-level view.
                        DataTable tempDtMenu = dtTemp.Copy();
                        // Example: top-level menu 604 selects level-2 tab rows with nParentId 604,
                        // sorted by nSequence.
                        strfilter = "nLevel = 2 and nParentId =" + strMenuId + " and cDevice = 'T'";
                        dvMenu = tempDtMenu.DefaultView;
                        dvMenu.RowFilter = strfilter;
                        dvMenu.Sort = "nParentId, nSequence asc";

                        dtSubMenu = dvMenu.ToTable();

                        int rows1 = dtSubMenu.Rows.Count;

                        if (rows1 > 0)
                        {
                            HtmlGenericControl ul_s = new HtmlGenericControl("ul");
                            ul_s.Attributes.Add("class", "sub-menu");

                            HtmlGenericControl PanelSubMenu_s = null;

                            for (int i_s = 1; i_s <= rows1; i_s++)
                            {
                                // bFromAllied true runs sAlliedJScriptFunct; false runs
                                // sJScriptFunct. An empty value is assigned as-is, without the
                                // return-false fallback used elsewhere.
                                if (bFromAllied == false)
                                {
                                    strJScript = dtSubMenu.Rows[i_s - 1]["sJScriptFunct"].ToString().Trim();
                                }
                                else
                                {
                                    strJScript = dtSubMenu.Rows[i_s - 1]["sAlliedJScriptFunct"].ToString().Trim();
                                }

                                string strMenuId_s = dtSubMenu.Rows[i_s - 1]["nMenuId"].ToString().Trim();
                                strTitle = dtSubMenu.Rows[i_s - 1]["sDisplayName"].ToString().Trim();
                                strParentid = dtSubMenu.Rows[i_s - 1]["nParentId"].ToString().Trim();
                                strindent = dtSubMenu.Rows[i_s - 1]["sIndentFlag"].ToString().Trim();
                                strProductId = dtSubMenu.Rows[i_s - 1]["nProductId"].ToString().Trim();
                                strMode = dtSubMenu.Rows[i_s - 1]["cAppMode"].ToString().Trim();
                                strLevel = dtSubMenu.Rows[i_s - 1]["nLevel"].ToString().Trim();

                                PanelSubMenu_s = new HtmlGenericControl("li");
                                PanelSubMenu_s.Attributes.Add("class", "sub-menu");

                                HtmlAnchor LinkManage_s = new HtmlAnchor();
                                LinkManage_s.InnerText = strTitle;

                                LinkManage_s.Style.Add("cursor", "pointer");
                                LinkManage_s.HRef = "#";
                                LinkManage_s.Attributes.Add("onclick", strJScript);
                                LinkManage_s.Attributes.Add("class", "sub-menu");
                                // The MenuId attribute carries the top-level row's id, while the
                                // child's own id appears only in the control ID.
                                LinkManage_s.Attributes.Add("MenuId", strMenuId);
                                LinkManage_s.Attributes.Add("ParentId", strParentid);
                                LinkManage_s.Attributes.Add("Level", strLevel);
                                LinkManage_s.Attributes.Add("ProductId", strProductId);
                                LinkManage_s.Attributes.Add("Mode", strMode);
                                // Example: a level-2 child with id 42 gets the ID "DivLvl2_42".
                                LinkManage_s.ID = "DivLvl" + strLevel + "_" + strMenuId_s;
                                PanelSubMenu_s.Controls.Add(LinkManage_s);


                                ul_s.Controls.Add(PanelSubMenu_s);
                            }
                            PanelSubMenu.Controls.Add(ul_s);
                        }
                        ul.Controls.Add(PanelSubMenu);
                    }
                    // MainDiv's class is set only in this branch; the 608 branch leaves it
                    // unchanged.
                    MainDiv.Attributes.Add("class", "menu clearfix");
                    MainDiv.Controls.Add(ul);

                }
                else //for mobile sub menu level1
                {
                    // Renders the selected level-1 row or rows as a flat list, the same way
                    // CreateMenuforMobile renders its rows, without parent lookup or session
                    // setup.
                    int rows = dstTemp.Rows.Count;
                    Panel PanelSubMenu = null;
                    Label LabelTitle = null;
                    //only for mobile
                    if (ConfigManager.CONST_LBS_MENUS_ALLOWED == "ON")
                    {
                        if (strMenuTitle != "")
                        {
                            LabelTitle = new Label();
                            LabelTitle.Text = strMenuTitle;
                            LabelTitle.Attributes.Add("class", "lnkTxt pA2");

                            PanelSubMenu = new Panel();
                            PanelSubMenu.Controls.Add(LabelTitle);
                            MainDiv.Controls.Add(PanelSubMenu);
                        }

                    }
                    for (int n = 1; n <= rows; n++)  //for tab
                    {
                        string strMenuId = dstTemp.Rows[n - 1]["nMenuId"].ToString().Trim();
                        string strJScript = dstTemp.Rows[n - 1]["sJScriptFunct"].ToString().Trim();
                        string strTitle = dstTemp.Rows[n - 1]["sDisplayName"].ToString().Trim();
                        string strParentid = dstTemp.Rows[n - 1]["nParentId"].ToString().Trim();
                        string strindent = dstTemp.Rows[n - 1]["sIndentFlag"].ToString().Trim();

                        PanelSubMenu = new Panel();
                        HtmlAnchor LinkManage = new HtmlAnchor();
                        if (strindent == "Y")
                        {
                            LinkManage.InnerText = "- " + strTitle;
                            LinkManage.HRef = "~/" + strJScript;
                            LinkManage.Attributes.Add("class", "submenuText pA2");

                        }
                        else
                        {
                            LinkManage.InnerText = strTitle;
                            LinkManage.HRef = "~/" + strJScript;
                            LinkManage.Attributes.Add("class", "lnkTxt pA2");
                        }
                        PanelSubMenu.Controls.Add(LinkManage);
                        MainDiv.Controls.Add(PanelSubMenu);
                    }
                }
            }

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "CreateMenuforTab", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Returns a copy of ProductList containing only rows whose nProductId the session user may
    /// see. The filter lists the keys of user.ProductsAllowed, then always 6, 10 and 0, and adds 4
    /// when both LoginThroughOdin and OdinUser are set. Example: keys 2 and 3 for a user without
    /// OdinUser build "nProductId in (2,3,6, 10,0)". Exceptions are logged, and the result may then
    /// be null or partly filled.
    /// </summary>
    private DataTable GetUserAllowedProducts(DataTable ProductList)
    {
        DataTable ProductAllowedList = null;
        try
        {
            if (this.user == null)
            {
                this.user = SessionManager.GetLoggedinUser;
            }
            StringBuilder sbProducts = new StringBuilder();
            if (this.user != null)
            {
                if (user.ProductsAllowed.Count > 0)
                {
                    IEnumerator i = user.ProductsAllowed.Keys.GetEnumerator();
                    while (i.MoveNext())
                    {
                        sbProducts.Append(i.Current.ToString() + ",");
                    }
                }

                // Products 6 and 10 are added for every user; 4 only for users with both flags.
                // Repeating an id already in the keys does no harm in an IN list.
                if (user.LoginThroughOdin == true && user.OdinUser == true)
                {
                    sbProducts.Append("6, 10,4,");
                }
                else
                {
                    sbProducts.Append("6, 10,");
                }

                // The closing "0)" both ends the list after the trailing comma and admits rows
                // with product 0.
                sbProducts.Append("0)");
                sbProducts.Insert(0, "nProductId in (");
            }

            // The clone keeps the schema only, so a source without rows still returns an empty
            // table with the right columns.
            ProductAllowedList = ProductList.Clone();

            if (ProductList.Rows.Count > 0)
            {
                // Select returns copies in no sorted order; the builders apply their own sort
                // afterwards.
                IEnumerator enumerator = ProductList.Select(sbProducts.ToString()).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DataRow drProduct = (DataRow)enumerator.Current;
                    ProductAllowedList.Rows.Add(drProduct.ItemArray);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "CreateMenuforMobile", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return ProductAllowedList;
    }
    /// <summary>
    /// Copies the session user's identifiers, tokens and group details into named Session keys. It
    /// also obtains a new session id through CommonMethods.GetSessionId.
    /// </summary>
    private void SetSessionParams()
    {
        string strLoginCategory = string.Empty;
        FT.TradingBL.User TempUser = SessionManager.GetLoggedinUser;

        this.Session["UserID"] = TempUser.UserId;
        this.Session["UserCode"] = TempUser.UserCode;
        this.Session["GroupId"] = TempUser.GroupId;

        // A missing or empty Product entry becomes "NetNet"; any existing value, such as one set
        // by another page, is kept.
        if (Convert.ToString(Session["Product"]) == "")
        { this.Session["Product"] = "NetNet"; }

        this.Session["SessionID"] = FT.iNetNet.CommonMethods.GetSessionId(TempUser.UserId, TempUser.GroupId, 0);
        this.Session["OCTokenID"] = TempUser.OCToken;
        this.Session["DealerCode"] = TempUser.UserCode;
        this.Session["GroupCode"] = TempUser.GroupCode;
        this.Session["ManagerId"] = TempUser.UserInfo.OMIP;
    }
    /// <summary>
    /// For ODIN integrated user only, get DP Details and Beneficiaries from OM database
    /// </summary>
    private DataTable GetODINDPDetails()
    {
        // Returns the first table of the stored procedure's result for the current user and group.
        // The caller maps each row's sDPId to a bank id. Failures are logged and rethrown, not
        // swallowed.
        DataTable dtODINDetail = new DataTable();

        try
        {
            if (this.user == null)
            {
                this.user = SessionManager.GetLoggedinUser;
            }

            // The connection string comes from the user's own UserInfo, not from configuration.
            Database objDatabase = DatabaseFactory.CreateDatabase(user.UserInfo.OMConString, true);

            // Parameters are positional: an empty string first, then the user id and group id.
            dtODINDetail = objDatabase.ExecuteDataSet("stp_GetODINDPGatewayDetails", "", user.UserId, user.GroupId).Tables[0];
            
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "GetODINDPDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            throw;
        }
        return dtODINDetail;
    }
    /// <summary>
    /// To Fill the DP Table based on the DP Status Flag
    /// </summary>
    /// <returns></returns>
    private DataTable FillActiveDPDetails()
    {
        // Returns the active DP rows, limited to the banks listed in DP_ALLOWEDBANKS. A blank
        // setting yields an empty table, so the later match finds nothing. Failures are logged and
        // rethrown.
        DataTable dtDPDetails = new DataTable();
        try
        {
            Database objDatabase = DatabaseFactory.CreateDatabase(GenericConfigManager.DPGATEWAY_CONN_STRING, true);
            dtDPDetails = objDatabase.ExecuteDataSet("stp_GetActiveDPDetails").Tables[0];
      
            if (dtDPDetails != null && dtDPDetails.Rows.Count > 0)
            {
                    // The setting is turned into an IN list by FormatStringinInQueryFormat and
                    // matched against sDPBankId; ToTable then yields a new table with only those
                    // rows.
                    if(ConfigManager.DP_ALLOWEDBANKS.Trim().Length >0)
                    {
                        DataView dvDPBanks = dtDPDetails.DefaultView;
                        dvDPBanks.RowFilter = "sDPBankId in (" + GenericMethods.FormatStringinInQueryFormat(ConfigManager.DP_ALLOWEDBANKS) + ")";
                        dtDPDetails = dvDPBanks.ToTable();
                    }
                    else // if no rows found in DP_ALLOWEDBANKS then remove the rows
                    {
                        // With no allowed banks configured, every row is cleared; the columns
                        // remain, so callers can still clone the table.
                        dtDPDetails.Rows.Clear();
                    }

            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "FillActiveDPDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            throw;
        }

        return dtDPDetails;
    }
    /// <summary>
    /// To fill the DP Details from WA
    /// </summary>
    /// <returns></returns>
    public DataTable GetMappedDPBankNames()
    {
        // Returns the mapped DP list from the web-admin database; the caller reads its "DP Id" and
        // "DP Bank Id" columns. Failures are logged and rethrown.
        DataTable dtMappedDpBankDetails = new DataTable();
        try
        {
            int intCompany = 0;
            // The company argument is 1 when XPLAZA_ACTIVE_STATUS is "ON", otherwise 0.
            if (ConfigManager.XPLAZA_ACTIVE_STATUS == "ON") { intCompany = 1; }
            Database objDatabase = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING, true);
            dtMappedDpBankDetails = objDatabase.ExecuteDataSet("stp_WAGetDPList", "", "", "", 1, "", "", intCompany, "", "-1").Tables[0];   //pager not required means pagerefcursor will be 1
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "GetMappedDPBankNames", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            throw;
        }
        return dtMappedDpBankDetails;
    }
    /// <summary>
    /// To Check the full DP Integration
    /// </summary>
    /// <returns></returns>
    private bool CheckDPBankListAndClientBeneficiaryIds()
    {
        // Returns true only when at least one of the user's DP ids maps to a bank that is also
        // among the active allowed banks. Any exception, including the ones the helpers rethrow,
        // is logged, and the initial true is returned.
        bool isdpTransferForBankSelectedFlow = true;
        try
        {
            DataTable dtODINDPDetails = GetODINDPDetails();
            DataTable dtODIN = dtODINDPDetails.Clone();

            DataTable dtActiveDPDetails = FillActiveDPDetails();
            DataTable dtMatchedBankDetails = dtActiveDPDetails.Clone();

            DataTable dtMappedDpBankDetails = GetMappedDPBankNames();
            string strBankId = string.Empty;
            // Step one: each of the user's DP rows whose sDPId, upper-cased and trimmed, equals a
            // mapped "DP Id" gets that bank id and is kept in dtODIN. Unmatched rows are dropped.
            foreach (DataRow dr in dtODINDPDetails.Rows)
            { 
                strBankId = dtMappedDpBankDetails.AsEnumerable().Where(dp => dp.Field<string>("DP Id")== Convert.ToString(dr["sDPId"]).ToUpper().Trim()).Select(dp => dp.Field<string>("DP Bank Id")).FirstOrDefault();
                if (strBankId != null)
                {
                    // The bank id is written into the source row before it is imported, so the
                    // copy in dtODIN carries it.
                    dr["sDPBankId"] = strBankId;
                    dtODIN.ImportRow(dr);
                }
            }

            string strDPBankIds = string.Empty;
            // Step two: an active bank row is kept when dtODIN has the same sDPBankId. Example:
            // the user's DP maps to bank B1; if B1 is an active allowed bank, one row matches and
            // the result stays true.
            foreach (DataRow drBank in dtActiveDPDetails.Rows)
            {
                strDPBankIds = dtODIN.AsEnumerable().Where(dp => dp.Field<string>("sDPBankId") == Convert.ToString(drBank["sDPBankId"]).ToUpper().Trim()).Select(dp => dp.Field<string>("sDPBankId")).FirstOrDefault();
                if (strDPBankIds != null)
                {
                    // get the dp details of which DPBankId corresponds to the DPId from DP table
                    dtMatchedBankDetails.ImportRow(drBank);
                }
            }
            // to check if dp details exist or note
            if (dtODIN.Rows.Count == 0 || dtMatchedBankDetails.Rows.Count == 0)
            {
                // Either list being empty means no usable DP link, so the caller keeps menu 9 and
                // product 10 hidden.
                isdpTransferForBankSelectedFlow = false;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("MenuUC.ascx", "CheckDPBankListAndClientBeneficiaryIds", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return (isdpTransferForBankSelectedFlow);
    }
}
