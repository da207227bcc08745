using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// The menu table is cached and shared by the site's requests; the tests ask one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A site that ./run.sh test started: SITE1 as configured (menu type 1, switches ON), SITE2 from the copy with menu
/// type 0 and the switches flipped.
/// </summary>
public sealed class Site
{
    public static readonly Site Configured = new Site("SITE1");
    public static readonly Site Flipped = new Site("SITE2");

    public readonly string Url;
    public readonly string Dir;

    private Site(string name)
    {
        Url = Environment.GetEnvironmentVariable(name + "_URL");
        Dir = Environment.GetEnvironmentVariable(name + "_DIR");
    }

    /// <summary>Signs in through SignIn.axd in a new browser.</summary>
    public Browser SignIn(int userId, int groupId, bool throughOdin = false)
    {
        Browser browser = new Browser(Url);
        HttpResponseMessage response = browser.Send($"SignIn.axd?UserId={userId}&GroupId={groupId}&LoginThroughOdin={(throughOdin ? 1 : 0)}");
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        return browser;
    }
}

public sealed class Browser
{
    private readonly HttpClient client;

    public Browser(string url)
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
        {
            BaseAddress = new Uri(url + "/")
        };
    }

    public HttpResponseMessage Send(string pathAndQuery) => client.GetAsync(pathAndQuery).Result;

    /// <summary>Posts a form to the start page.</summary>
    public Page Post(Dictionary<string, string> form)
    {
        HttpResponseMessage response = client.PostAsync("Default.aspx", new FormUrlEncodedContent(form)).Result;
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return new Page(response.Content.ReadAsStringAsync().Result);
    }

    /// <summary>The start page with the query given.</summary>
    public Page Open(string query = "")
    {
        HttpResponseMessage response = Send(query);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return new Page(response.Content.ReadAsStringAsync().Result);
    }
}

public sealed class Page
{
    public readonly string Html;

    public Page(string html)
    {
        Html = html;
    }

    /// <summary>The menu ids of the level's links that carry ids (web, other-products and tab sub-menus).</summary>
    public HashSet<int> Menus(int level) =>
        Regex.Matches(Html, $"<a id=\"MenuUC1_DivLvl{level}_(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToHashSet();

    /// <summary>The onclick script of a menu link.</summary>
    public string Script(int level, int menuId) =>
        WebUtility.HtmlDecode(Regex.Match(Html, $"<a id=\"MenuUC1_DivLvl{level}_{menuId}\"[^>]*onclick=\"([^\"]*)\"").Groups[1].Value);

    /// <summary>The plain links (mobile menu, tab tabs) as "text|href|class".</summary>
    public List<string> Links() =>
        Regex.Matches(Html, "<a href=\"([^\"]*)\" class=\"([^\"]*)\">([^<]*)</a>")
            .Select(m => WebUtility.HtmlDecode($"{m.Groups[3].Value}|{m.Groups[1].Value}|{m.Groups[2].Value}")).ToList();
}
