/*
 * Sends a visitor with no signed-in user to the expiry page, then picks one menu builder of
 * MenuUC1 from the query string. Device=T gives the tab menu, Allied=1 the other-products menu,
 * Device=M the mobile menu, and anything else the web menu. T is tested first, so
 * Device=T&Allied=1 still builds the tab menu and passes the flag on.
 */
using System;
using System.Web;
using FT.TradingBL;

/// <summary>
/// The start page: builds the menu that its query string asks for.
/// </summary>
public partial class _Default : System.Web.UI.Page
{
    protected MenuUC MenuUC1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (SessionManager.GetLoggedinUser == null)
        {
            Response.Redirect("~/SessionExpire.aspx");
            return;
        }

        string strDevice = Request.QueryString["Device"];
        string strParentMenuId = Request.QueryString["ParentMenuId"];
        // A missing or empty ParentMenuId gives -1; a value that isn't a number makes
        // Convert.ToInt32 throw a FormatException.
        int intParentMenuId = string.IsNullOrEmpty(strParentMenuId) ? -1 : Convert.ToInt32(strParentMenuId);
        // Only the exact value "1" counts; Allied=true or Allied=yes builds the web menu.
        bool bAllied = Request.QueryString["Allied"] == "1";

        if (strDevice == "T")
        {
            MenuUC1.CreateMenuforTab(intParentMenuId, bAllied);
        }
        else if (bAllied)
        {
            MenuUC1.FromSL = Request.QueryString["FromSL"] ?? "";
            MenuUC1.FromHTML5 = Request.QueryString["FromHTML5"] ?? "";
            MenuUC1.SelectedMenuId = Request.QueryString["MenuId"] ?? "";
            MenuUC1.DefSubMenuId = Request.QueryString["SubMenuId"] ?? "";
            // Device=M also reaches this call when Allied=1, and a missing Device is passed as
            // "W".
            MenuUC1.CreateOtherProductMenuforWeb(strDevice ?? "W");
            // Registered after the build, so it uses the ids the control holds then: with no
            // MenuId the tests see ShowSubMenu('2', 'MenuUC1_DivLvl2_82');. JavaScriptStringEncode
            // keeps a quote in a query value from ending the script string.
            ClientScript.RegisterStartupScript(GetType(), "DefaultMenu",
                "ShowSubMenu('" + HttpUtility.JavaScriptStringEncode(MenuUC1.DefMenuId) + "', '" + HttpUtility.JavaScriptStringEncode(MenuUC1.DefSubMenuId) + "');", true);
        }
        else if (strDevice == "M")
        {
            MenuUC1.CreateMenuforMobile(intParentMenuId);
        }
        else
        {
            MenuUC1.CreateMenuforWeb();
        }
    }
}
