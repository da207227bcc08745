/*
 * Checks the other-products menu that the start page builds with Allied=1, on Site.Configured
 * (menu type 1) and Site.Flipped (menu type 0, switches flipped). Each test signs a seeded user in
 * with a fresh browser, then reads the link ids of one level with Page.Menus and a link's onclick
 * with Page.Script. The expected ids follow from the seeded menu, product and user rows.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The other-products (allied) menu: CreateOtherProductMenuforWeb, from the start page with Allied=1.</summary>
public class AlliedMenuTests
{
    /// <summary>
    /// Extra parameters are appended after "?Allied=1", so each must begin with "&amp;".
    /// </summary>
    private static Page Allied(Site site, int userId, int groupId, string query = "", bool throughOdin = false) =>
        site.SignIn(userId, groupId, throughOdin).Open("?Allied=1" + query);

    [Fact]
    public void MenuType1ShowsThePanelsWithCloseLinksAndOpensTheDefaultMenu()
    {
        Page page = Allied(Site.Configured, 1002, 1);

        // Menus returns a HashSet, so it is sorted before comparing with the ordered array.
        Assert.Equal(new[] { 2, 5, 15, 72, 83, 101 }, page.Menus(1).OrderBy(id => id));
        Assert.Contains(102, page.Menus(2));
        int panels = Regex.Matches(page.Html, "<div id=\"MenuUC1_DivLvl2_\\d+\" class=\"submenuC pT2 pB2\"").Count;
        // In menu type 1, each level-2 panel carries exactly one close link, so the two counts
        // match.
        Assert.Equal(panels, Regex.Matches(page.Html, ">X</a>").Count);
        Assert.DoesNotContain("txtQuotes", page.Html);
        Assert.Contains("ShowSubMenu('2', 'MenuUC1_DivLvl2_82');", page.Html);
    }

    [Fact]
    public void MenuType0ShowsThePanelsWithoutCloseLinks()
    {
        Page page = Allied(Site.Flipped, 1002, 1);

        Assert.Equal(new[] { 2, 5, 15, 72, 83, 101 }, page.Menus(1).OrderBy(id => id));
        Assert.Contains("<div id=\"MenuUC1_DivLvl2\" class=\"submenu submenu-web\">", page.Html);
        Assert.DoesNotContain(">X</a>", page.Html);
        Assert.Contains("ShowSubMenu('2', 'MenuUC1_DivLvl2_82');", page.Html);
    }

    [Fact]
    public void ASelectedMenuShowsOnlyTheRowsOfItsMappedProduct()
    {
        Page equity = Allied(Site.Configured, 1002, 1, "&MenuId=101");
        // MenuId=101 narrows level 1 to that menu alone, and the default becomes 101 with panel
        // 102.
        Assert.Equal(new[] { 101 }, equity.Menus(1));
        Assert.Contains(102, equity.Menus(2));
        Assert.Contains("ShowSubMenu('101', 'MenuUC1_DivLvl2_102');", equity.Html);

        Page unmapped = Allied(Site.Configured, 1002, 1, "&MenuId=55");
        // An id with no mapped product leaves the full list except 101.
        Assert.Equal(new[] { 2, 5, 15, 72, 83 }, unmapped.Menus(1).OrderBy(id => id));
    }

    [Fact]
    public void FromSLAndFromHTML5HideTheirMenus()
    {
        Page sl = Allied(Site.Configured, 1001, 1, "&FromSL=1");
        Assert.Empty(sl.Menus(2).Intersect(new[] { 43, 44, 116 }));
        // Without FromSL the same user sees 43, 44 and 116, so the first page's gap comes from the
        // flag.
        Assert.Superset(new[] { 43, 44, 116, 565 }.ToHashSet(), Allied(Site.Configured, 1001, 1).Menus(2));

        Page html5 = Allied(Site.Configured, 1001, 1, "&FromHTML5=1");
        Assert.DoesNotContain(565, html5.Menus(2));
        Assert.Superset(new[] { 685, 38, 115, 560 }.ToHashSet(), html5.Menus(2));

        // A FromHTML5 request opened at panel 539 also drops 565, 685, 38, 115 and 560, and opens
        // 539 under menu 2.
        Page from539 = Allied(Site.Configured, 1001, 1, "&FromHTML5=1&SubMenuId=MenuUC1_DivLvl2_539");
        Assert.Empty(from539.Menus(2).Intersect(new[] { 565, 685, 38, 115, 560 }));
        Assert.Contains("ShowSubMenu('2', 'MenuUC1_DivLvl2_539');", from539.Html);
    }

    [Fact]
    public void DeviceMHidesItsMenus()
    {
        int[] hidden = { 35, 36, 37, 74, 558 };
        Assert.Superset(hidden.ToHashSet(), Allied(Site.Configured, 1004, 2).Menus(2));
        // User 1004 sees these five without Device and loses all of them with Device=M.
        Assert.Empty(Allied(Site.Configured, 1004, 2, "&Device=M").Menus(2).Intersect(hidden));
    }

    [Fact]
    public void Product10ShowsThroughOdinUnlessTheProductIsSso()
    {
        // Menu 9 needs a sign-in through ODIN, and Product=SSO hides it even then.
        Assert.Contains(9, Allied(Site.Configured, 1001, 1, "", true).Menus(1));
        Assert.DoesNotContain(9, Allied(Site.Configured, 1001, 1).Menus(1));
        Assert.DoesNotContain(9, Allied(Site.Configured, 1001, 1, "&Product=SSO", true).Menus(1));
    }

    [Fact]
    public void OdinUsersWith801Or802Lose101And201UnlessSelected()
    {
        // A sign-in through ODIN that shows 801 and 802 drops 101 and 201; MenuId=101 brings 101
        // back, and without ODIN both stay.
        Page through = Allied(Site.Configured, 1001, 1, "", true);
        Assert.Superset(new[] { 801, 802 }.ToHashSet(), through.Menus(1));
        Assert.Empty(through.Menus(1).Intersect(new[] { 101, 201 }));

        Assert.Contains(101, Allied(Site.Configured, 1001, 1, "&MenuId=101", true).Menus(1));
        Assert.Superset(new[] { 101, 201 }.ToHashSet(), Allied(Site.Configured, 1001, 1).Menus(1));
    }

    [Fact]
    public void Level1LinksTakeTheScriptAndLevel2TheAlliedScript()
    {
        Page page = Allied(Site.Configured, 1001, 1);
        Assert.Equal("javascript:return ShowSubMenu('101');", page.Script(1, 101));
        Assert.Equal("javascript:location.href='Default.aspx';return false;", page.Script(2, 102));
        Assert.Equal("javascript:location.href='Default.aspx?Allied=1&MenuId=101&SubMenuId=MenuUC1_DivLvl2_539';return false;", page.Script(2, 539));
        // Panel 82 opens nothing, so its link only cancels the click.
        Assert.Equal("javascript:return false", page.Script(2, 82));

        Page type0 = Allied(Site.Flipped, 1001, 1);
        Assert.Equal("javascript:return ShowSubMenu('101');", type0.Script(1, 101));
        Assert.Equal("javascript:location.href='Default.aspx';return false;", type0.Script(2, 102));
    }

    /// <summary>
    /// The Restart trait groups it with the tests that run.sh runs on the restarted second site.
    /// </summary>
    [Fact]
    [Trait("Category", "Restart")]
    public void MenuType0GivesMenu539ItsOwnScript()
    {
        Page page = Allied(Site.Flipped, 1001, 1);
        // Under menu type 0, 539 links with FromHTML5=1 rather than with a MenuId.
        Assert.Equal("javascript:location.href='Default.aspx?Allied=1&FromHTML5=1&SubMenuId=MenuUC1_DivLvl2_539';return false;", page.Script(2, 539));
    }
}
