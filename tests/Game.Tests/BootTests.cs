/*
 * Plays the scripted boot up to the home scene and checks that the last screen shown lists the
 * player name, gold and stamina.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void GuestReachesHomeWithServerState()
    {
        string home = Play.LastShow(Play.Run(Play.ToHome));
        Assert.Contains("scene: home", home);
        Assert.Contains("\"Player Haru\"", home);
        Assert.Contains("\"Gold 1000\"", home);
        Assert.Contains("\"Stamina 6 / 6\"", home);
    }
}
