using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using Xunit;

/// <summary>
/// A builder that finds no menu (the database stopped after the sign-in, the cache empty) signs the user out. run.sh
/// runs it on the restarted second site, with the commands that stop and start the database.
/// </summary>
public class ExpiredMenuTests
{
    private static void Run(string variable)
    {
        string command = Environment.GetEnvironmentVariable(variable);
        Assert.False(string.IsNullOrEmpty(command), variable + " is not set");
        Process.Start("/bin/sh", new[] { "-c", command }).WaitForExit();
    }

    [Fact]
    [Trait("Category", "Restart")]
    public void ExpiredMenuCacheSignsTheUserOutAndShowsTheExpiryPage()
    {
        Browser browser = Site.Flipped.SignIn(1002, 1);
        Run("STOP_DATABASE");
        try
        {
            Assert.Contains("Your session has expired.", browser.Open().Html);
            HttpResponseMessage again = browser.Send("");
            Assert.Equal(HttpStatusCode.Found, again.StatusCode);
            Assert.EndsWith("/SessionExpire.aspx", again.Headers.Location.ToString());
        }
        finally
        {
            Run("START_DATABASE");
        }
    }
}
