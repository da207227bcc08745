/*
 * Checks the menu that the web start page renders for different users on two site setups,
 * Site.Configured and Site.Flipped. Each test signs a user in, opens the start page through the
 * Web helper, and checks one of three things: the menu ids that Page.Menus reports for a level,
 * raw HTML fragments, or the click script of one menu. One test instead posts the page's hidden
 * inputs back with a quote value filled in. Each test builds its own pages from the static site
 * objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The web menu: CreateMenuforWeb, from the start page without a Device.</summary>
public class WebMenuTests
{
    /// <summary>
    /// Signs in and opens the start page in one call. Because throughOdin defaults to false, only
    /// tests that pass true sign in through Odin.
    /// </summary>
    private static Page Web(Site site, int userId, int groupId, bool throughOdin = false) =>
        site.SignIn(userId, groupId, throughOdin).Open();

    [Fact]
    public void MenuType1ShowsThePanelsWithCloseLinksAndTheBuiltQuoteBox()
    {
        Page page = Web(Site.Configured, 1002, 1);

        // Sorting first makes the check ignore the order in which Menus returns ids. Assert.Equal
        // then demands exactly these six level-1 ids, no more and no fewer.
        Assert.Equal(new[] { 2, 9, 15, 72, 83, 101 }, page.Menus(1).OrderBy(id => id));
        Assert.Contains("<div id=\"MenuUC1_DivLvl1\" class=\"fltfx\">", page.Html);
        Assert.Contains("<div id=\"MenuUC1_DivLvl1_1\" class=\"navigation flLt\" ParentId=\"0\">", page.Html);
        // Counts the hidden second-level panels by their exact markup. The attribute order and
        // class text must match literally, so any change in rendering drops the count to 0 and
        // fails the next assert.
        int panels = Regex.Matches(page.Html, "<div id=\"MenuUC1_DivLvl2_\\d+\" class=\"submenuC pT2 pB2\" ParentId=\"\\d+\" style=\"display:none;\">").Count;
        Assert.Equal(6, panels);
        // Panels are numbered from 1, so with 6 panels the loop looks for close links DivLvl2_1
        // through DivLvl2_6. The sequence &#39; is the HTML-encoded single quote around each panel
        // id.
        for (int panel = 1; panel <= panels; panel++)
        {
            Assert.Contains($"HideSubMenu(&#39;DivLvl2_{panel}&#39;, true);\" href=\"#\" style=\"cursor:pointer;\">X</a>", page.Html);
        }
        Assert.Contains("id=\"MenuUC1_txtQuotes\"", page.Html);
        Assert.Contains("src=\"images/btn_quote.jpg\"", page.Html);
        // Confirms that the built quote box replaces the markup box rather than appearing beside
        // it.
        Assert.DoesNotContain("id=\"txtQuotes\"", page.Html);
    }

    [Fact]
    public void TheBuiltQuoteBoxPostsBackToTheMenu()
    {
        Browser browser = Site.Configured.SignIn(1001, 1);
        // Collects every hidden input as a name-to-value pair so the postback carries the page
        // state. The pattern matches only inputs whose attributes come in the order type, name,
        // id, value, and ToDictionary throws if two inputs share a name.
        Dictionary<string, string> form = Regex.Matches(browser.Open().Html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // The key is the control's form name, which uses $ where the rendered id uses _.
        form["MenuUC1$txtQuotes"] = "ABC";

        Page posted = browser.Post(form);

        Assert.Contains(2, posted.Menus(1));
    }

    [Fact]
    public void MenuType0ShowsThePanelsWithoutCloseLinksAndTheMarkupQuoteBox()
    {
        Page page = Web(Site.Flipped, 1002, 1);

        // This is the Configured page's level-1 set with 83 missing.
        Assert.Equal(new[] { 2, 9, 15, 72, 101 }, page.Menus(1).OrderBy(id => id));
        Assert.Contains("<div id=\"MenuUC1_DivLvl2\" class=\"submenu submenu-web\">", page.Html);
        Assert.Contains("<div id=\"MenuUC1_DivLvl2_1\" ParentId=\"2\" style=\"display:none;\">", page.Html);
        // Script(1, 101) reads the client script of menu 101 on level 1.
        Assert.Equal("javascript:return ShowSubMenu('101');", page.Script(1, 101));
        Assert.DoesNotContain(">X</a>", page.Html);
        Assert.DoesNotContain("MenuUC1_txtQuotes", page.Html);
        Assert.Contains("id=\"txtQuotes\"", page.Html);
    }

    [Fact]
    public void OdinUsersSeeTheTerminalRowsAndNotMenu72AndTheOtherUsersTheReverse()
    {
        Page odin = Web(Site.Configured, 1001, 1, true);
        // In Assert.Superset the first set lists ids that must all be present, and the page may
        // show more.
        Assert.Superset(new[] { 11, 16, 801, 802 }.ToHashSet(), odin.Menus(1));
        Assert.Superset(new[] { 113, 114, 36, 37 }.ToHashSet(), odin.Menus(2));
        // 801 and 802 are in the menu table, so 201 and 101 give way to them.
        Assert.Empty(odin.Menus(1).Intersect(new[] { 72, 101, 201 }));

        // A group-2 user who did not sign in through Odin, which checks the reverse case.
        Page other = Web(Site.Configured, 1003, 2);
        Assert.Contains(72, other.Menus(1));
        Assert.Empty(other.Menus(1).Intersect(new[] { 11, 16 }));
        Assert.Empty(other.Menus(2).Intersect(new[] { 113, 114, 36, 37 }));
    }

    [Fact]
    public void TheLoginModeChoosesTheRowsOfModeROrS()
    {
        Page mode1 = Web(Site.Configured, 1001, 1);
        Assert.Contains(5, mode1.Menus(1));
        Assert.DoesNotContain(15, mode1.Menus(1));

        Page mode2 = Web(Site.Configured, 1002, 1);
        Assert.Contains(15, mode2.Menus(1));
        Assert.DoesNotContain(5, mode2.Menus(1));
    }

    [Fact]
    public void OnlyTheProductsAllowedShowWithProducts6And10AndProduct4ThroughOdin()
    {
        Page equity = Web(Site.Configured, 1002, 1);
        Assert.Contains(101, equity.Menus(1));
        Assert.Contains(9, equity.Menus(1));
        Assert.DoesNotContain(201, equity.Menus(1));
        Assert.DoesNotContain(35, equity.Menus(2));

        Page none = Web(Site.Configured, 1003, 2);
        Assert.Empty(none.Menus(1).Intersect(new[] { 101, 201 }));

        // The same user with and without Odin isolates the Odin condition for menu 801.
        Assert.Contains(801, Web(Site.Configured, 1001, 1, true).Menus(1));
        Assert.DoesNotContain(801, Web(Site.Configured, 1001, 1, false).Menus(1));
    }

    [Fact]
    public void Menu539NeedsSecondLevelAuthVendor3AndPtnType1OrNone()
    {
        // Each line changes one input against the test name's conditions: users 1001 and 1004
        // pass, while 1002, 1005 and the Flipped site fail.
        Assert.Contains(539, Web(Site.Configured, 1001, 1).Menus(2));
        Assert.DoesNotContain(539, Web(Site.Configured, 1002, 1).Menus(2));
        Assert.Contains(539, Web(Site.Configured, 1004, 2).Menus(2));
        Assert.DoesNotContain(539, Web(Site.Configured, 1005, 2).Menus(2));
        Assert.DoesNotContain(539, Web(Site.Flipped, 1001, 1).Menus(2));
    }

    [Fact]
    public void NewsMenu82NeedsNewsOnAndANewsVendorAndMenu80AnIntegratedManagerVersion()
    {
        Page user = Web(Site.Configured, 1001, 1);
        Assert.Contains(82, user.Menus(2));
        Assert.Contains(80, user.Menus(2));

        Page noVendor = Web(Site.Configured, 1004, 2);
        Assert.DoesNotContain(82, noVendor.Menus(2));
        Assert.DoesNotContain(80, noVendor.Menus(2));

        Assert.DoesNotContain(82, Web(Site.Flipped, 1001, 1).Menus(2));
    }

    [Fact]
    public void TheSwitchesShowTheirMenusWhenOnAndTheLicenceMenusNever()
    {
        // On the Configured site every one of these ids must appear across the two levels, and on
        // the Flipped site none may.
        int[] switched = { 83, 84, 116, 79, 81, 207, 208, 209, 210, 77, 78, 550, 551, 552, 691, 692 };

        Page on = Web(Site.Configured, 1001, 1);
        Assert.Superset(switched.ToHashSet(), on.Menus(1).Union(on.Menus(2)).ToHashSet());
        // Menus 45 and 71 stay hidden even with every switch on.
        Assert.Empty(on.Menus(2).Intersect(new[] { 45, 71 }));

        Page off = Web(Site.Flipped, 1001, 1);
        Assert.Empty(off.Menus(1).Union(off.Menus(2)).Intersect(switched.Concat(new[] { 45, 71 })));
    }

    [Fact]
    public void TheDynamicSsoLinkCountHidesMenu687ForOneLink()
    {
        // The Configured site shows both SSO menus, while the Flipped site has a single link,
        // which keeps 686 and hides 687.
        Assert.Superset(new[] { 686, 687 }.ToHashSet(), Web(Site.Configured, 1001, 1).Menus(2));

        Page one = Web(Site.Flipped, 1001, 1);
        Assert.Contains(686, one.Menus(2));
        Assert.DoesNotContain(687, one.Menus(2));
    }

    [Fact]
    public void BondsNeedTheBondSwitchAndBit3OfTheProductMask()
    {
        Assert.Superset(new[] { 554, 555 }.ToHashSet(), Web(Site.Configured, 1001, 1).Menus(2));
        // User 1002 fails the product-mask condition and the Flipped site fails the bond switch,
        // so neither shows 554 or 555.
        Assert.Empty(Web(Site.Configured, 1002, 1).Menus(2).Intersect(new[] { 554, 555 }));
        Assert.Empty(Web(Site.Flipped, 1001, 1).Menus(2).Intersect(new[] { 554, 555 }));
    }
}
