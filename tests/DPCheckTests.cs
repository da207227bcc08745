using Xunit;

/// <summary>
/// The DP integration check: menu 9 of the web menu (ODIN users) and product 10 of the allied menu (sign-ins
/// through ODIN) for users whose DP hold status is true.
/// </summary>
public class DPCheckTests
{
    private static bool SeesMenu9(Site site, int userId, int groupId, bool allied) =>
        (allied ? site.SignIn(userId, groupId, true).Open("?Allied=1") : site.SignIn(userId, groupId).Open()).Menus(1).Contains(9);

    [Fact]
    public void MappedDPBanksOnShowThemOnlyWhenTheUsersDPMapsToAnAllowedActiveBank()
    {
        foreach (bool allied in new[] { false, true })
        {
            Assert.True(SeesMenu9(Site.Configured, 1001, 1, allied));
            Assert.False(SeesMenu9(Site.Configured, 1004, 2, allied));
            Assert.False(SeesMenu9(Site.Configured, 1005, 2, allied));
            // A check that fails (1006's OM database is down) shows them.
            Assert.True(SeesMenu9(Site.Configured, 1006, 2, allied));
        }
        // The web menu checks ODIN users alone.
        Assert.True(SeesMenu9(Site.Configured, 1003, 2, false));
        Assert.False(SeesMenu9(Site.Configured, 1003, 2, true));
    }

    [Fact]
    public void MappedDPBanksOffShowThemToAll()
    {
        foreach (bool allied in new[] { false, true })
        {
            Assert.True(SeesMenu9(Site.Flipped, 1004, 2, allied));
            Assert.True(SeesMenu9(Site.Flipped, 1005, 2, allied));
        }
    }

    [Fact]
    [Trait("Category", "Restart")]
    public void NoAllowedDPBanksHideThemFromAll()
    {
        Assert.False(SeesMenu9(Site.Flipped, 1001, 1, false));
        Assert.False(SeesMenu9(Site.Flipped, 1001, 1, true));
    }
}
