/*
 * Checks the mobile menu (Device=M) and the tab menu (Device=T) by plain requests to the test
 * sites. Page.Links gives each plain link as text|href|class, so each expected string names the
 * text, the target and the CSS class. Menus and Script read the id-carrying links of the tab
 * sub-menus.
 */
using System.IO;
using Xunit;

/// <summary>The mobile menu (CreateMenuforMobile, Device=M) and the tab menu (CreateMenuforTab, Device=T).</summary>
public class MobileTabMenuTests
{
    [Fact]
    public void TheMobileMenuListsTheLevel1RowsAsLinksToTheirChildren()
    {
        Page page = Site.Configured.SignIn(1002, 1).Open("?Device=M");

        // Each level-1 row links back to the start page with its own id as ParentMenuId, in the
        // rows' order.
        Assert.Equal(new[]
        {
            "Trade|Default.aspx?Device=M&ParentMenuId=500|lnkTxt pA2",
            "Account|Default.aspx?Device=M&ParentMenuId=567|lnkTxt pA2",
            "Equity|Default.aspx?Device=M&ParentMenuId=520|lnkTxt pA2"
        }, page.Links());
        // User 1003 gets no Equity row.
        Assert.DoesNotContain("Equity", string.Join(",", Site.Configured.SignIn(1003, 2).Open("?Device=M").Links()));
    }

    [Fact]
    public void AParentShowsItsTitleAndChildrenWith541ByTheAuthRuleAnd511Never()
    {
        Page page = Site.Configured.SignIn(1001, 1).Open("?Device=M&ParentMenuId=500");
        Assert.Contains("<span class=\"lnkTxt pA2\">Trade</span>", page.Html);
        // A "- " prefix with the submenuText class marks a child of a child; 541 follows the
        // second-level auth rule, and 511 never shows.
        Assert.Equal(new[]
        {
            "Order Entry|Default.aspx?Device=M&ParentMenuId=501|lnkTxt pA2",
            "- Order Book|Default.aspx?Device=M&ParentMenuId=502|submenuText pA2",
            "Two-Factor Setup|Default.aspx?Device=M&ParentMenuId=541|lnkTxt pA2"
        }, page.Links());

        // User 1002 gets two links here, so 541 shows for 1001 alone on this site.
        Assert.Equal(2, Site.Configured.SignIn(1002, 1).Open("?Device=M&ParentMenuId=500").Links().Count);
        // On the flipped site, the parent's title span is gone and 541 is hidden.
        Page off = Site.Flipped.SignIn(1001, 1).Open("?Device=M&ParentMenuId=500");
        Assert.DoesNotContain("<span", off.Html);
        Assert.Equal(2, off.Links().Count);
    }

    [Fact]
    public void AParentIdOfNoRowRendersNothingAndLogsTheError()
    {
        string log = Path.Combine(Site.Configured.Dir, "App_Data", "ErrorLog.txt");
        // The log is shared by every test, so only bytes written after this length are read back.
        long before = File.Exists(log) ? new FileInfo(log).Length : 0;

        Page page = Site.Configured.SignIn(1001, 1).Open("?Device=M&ParentMenuId=9999");

        // A ParentMenuId with no row leaves MainDiv empty instead of failing the page.
        Assert.Contains("<div id=\"MenuUC1_MainDiv\"></div>", page.Html);
        using FileStream stream = File.Open(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        stream.Seek(before, SeekOrigin.Begin);
        Assert.Contains("CreateMenuforMobile: System.IndexOutOfRangeException", new StreamReader(stream).ReadToEnd());
    }

    [Fact]
    public void TheRowsUnder567SetTheSessionValues()
    {
        Browser browser = Site.Configured.SignIn(1001, 1, true);
        // Opening the rows under 567 stores the session values that the next request reads, so
        // both requests must share one browser and come in this order.
        Assert.Equal(2, browser.Open("?Device=M&ParentMenuId=567").Links().Count);
        // The session's product, now NetNet, comes before the query string's SSO in the allied menu.
        Assert.Contains(9, browser.Open("?Allied=1&Product=SSO").Menus(1));
    }

    [Fact]
    public void TheTabMenuShowsEachTabWithItsSubMenu()
    {
        Page page = Site.Configured.SignIn(1002, 1).Open("?Device=T");

        // Each tab's href carries its ParentMenuId, but its onclick cancels the click.
        Assert.Contains("<div id=\"MenuUC1_MainDiv\" class=\"menu clearfix\"><ul id=\"MenuUC1_menu\" class=\"sf-menu clearfix\"><li><a href=\"Default.aspx?Device=T&amp;ParentMenuId=600\" onclick=\"javascript:return false;\"", page.Html);
        Assert.Contains("<ul class=\"sub-menu\"><li class=\"sub-menu\"><a id=\"MenuUC1_DivLvl2_601\" href=\"#\"", page.Html);
        Assert.Equal(new[] { 601, 602, 605, 609 }, page.Menus(2));
        // Menu 604 renders as a plain item with its attributes and no id, so Menus skips it.
        Assert.Contains("<li><a href=\"#\" onclick=\"javascript:return false;\" ProductId=\"6\" ParentId=\"0\" Mode=\"B\" MenuId=\"604\"", page.Html);
        Assert.Equal("javascript:location.href='Default.aspx?Device=T&ParentMenuId=600';return false;", page.Script(2, 601));

        Page allied = Site.Configured.SignIn(1002, 1).Open("?Device=T&Allied=1");
        // The Allied flag is carried into the sub-menu script ahead of ParentMenuId.
        Assert.Equal("javascript:location.href='Default.aspx?Device=T&Allied=1&ParentMenuId=600';return false;", allied.Script(2, 601));
    }

    [Fact]
    public void Tab608IsAFlatList()
    {
        // Tab 608 is a flat list: no nested ul, just one plain link.
        Page page = Site.Configured.SignIn(1002, 1).Open("?Device=T&ParentMenuId=608");
        Assert.DoesNotContain("<ul", page.Html);
        Assert.Equal(new[] { "Quick Links|Default.aspx?Device=T&ParentMenuId=608|lnkTxt pA2" }, page.Links());
    }
}
