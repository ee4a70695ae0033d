// Boot, login, account, home and the global menu, each run from the start with typed commands.
using System;
using System.IO;
using System.Text;
using Xunit;

public class StartTests
{
    const string ToTitle = "wait 7\n";
    const string LoginAgree = ToTitle + "tap Login\nwait 1\ntap Agree\nwait 3\n";
    const string Nickname = "type Input Back Kumo\ntap Ok button\nwait 2\n";

    static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // PlayerPrefs file of the Unity stand-in: key, tab, base64 value.
    static string Prefs(params string[] keyValues)
    {
        string dir = TempDir();
        var sb = new StringBuilder();
        for (int i = 0; i < keyValues.Length; i += 2)
            sb.Append(keyValues[i]).Append('\t').Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(keyValues[i + 1]))).Append('\n');
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), sb.ToString());
        return dir;
    }

    // A copy of the game's data with one environment row changed (the program's --resources).
    static string Resources(string row, string changed)
    {
        string from = Path.Combine(AppContext.BaseDirectory, "Resources"), res = TempDir();
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(res, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        string env = Path.Combine(res, "XML", "Environment.xml");
        File.WriteAllText(env, File.ReadAllText(env).Replace(row, changed));
        return res;
    }

    // Two devices against one server: the test holds the stand-in server, the runs leave theirs out.
    static T WithServer<T>(Func<T> body)
    {
        GameServer.Server.Start();
        try { return body(); }
        finally { GameServer.Server.Stop(); }
    }

    // The splash scene, then the loading fade, then the opening.
    [Fact]
    public void SplashLeadsToOpening()
    {
        string o = Play.Run("wait 1\nscene\nwait 1.5\nscene\nwait 1\nscene");
        Assert.Contains("> scene\nempty\n> wait 1.5\n> scene\nloading\n> wait 1\n> scene\nopenning", o.Replace("\r", ""));
    }

    // The opening checks the (local) patch data and goes on to the title.
    [Fact]
    public void OpeningChecksPatchThenTitle()
    {
        string o = Play.Run("wait 3.5\nshow\nwait 4\nshow");
        Assert.Contains("Patch/PatchState  \"Checking data\"", o);
        string title = Play.LastShow(o);
        Assert.Contains("scene: title", title);
        Assert.Contains("TitleScene/Login  (button)", title);
    }

    // A client older than the environment's CLIENT_FORCED_VERSION stops at the update notice.
    [Fact]
    public void ForcedVersionStopsAtUpdateNotice()
    {
        string res = Resources("key=\"CLIENT_FORCED_VERSION\" value=\"1\"", "key=\"CLIENT_FORCED_VERSION\" value=\"99\"");
        string o = Play.Run("wait 8\nshow\nscene", "--resources", res);
        Assert.Contains("\"A new version is out. Please update.\"", o);
        Assert.DoesNotContain("title", o);
    }

    // A server flag at 0 in the environment shows the maintenance notice; its button quits.
    [Fact]
    public void MaintenanceNoticeQuits()
    {
        string res = Resources("key=\"PATCH_SERVER_ENABLE\" value=\"1\"", "key=\"PATCH_SERVER_ENABLE\" value=\"0\"");
        string o = Play.Run(ToTitle + "wait 1\nshow\ntap Yes\nwait 1\nscene", "--resources", res);
        Assert.Contains("\"The servers are under maintenance.\\n\\nPlease try again later.\"", o);
        Assert.Contains("(the game quit)", o);
        Assert.DoesNotContain("> scene", o);
    }

    // The terms popup shows the terms; cancel gets the game's refusal box, whose OK reopens the terms;
    // Agree is stored, so the next start logs in without asking, until a newer terms version asks again.
    [Fact]
    public void PolicyCancelThenAgreeIsStored()
    {
        string data = TempDir();
        string o = Play.Run(ToTitle + "tap Login\nwait 1\nshow\ntap Cancel\nwait 1\nshow\ntap Yes\nwait 1\nshow\ntap Agree\nwait 3", "--data", data);
        string[] shows = o.Split("> show");
        Assert.Contains("Scroll/Desc  \"Terms of service:\\nThese terms cover", shows[1]);
        Assert.Contains("\"You must agree to use the game.\"", shows[2]);
        Assert.Contains("Policy/Agree  (button)", shows[3]);
        Assert.Contains("SERVICE_POLICY\t", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
        string again = Play.LastShow(Play.Run(ToTitle + "tap Login\nwait 3\nshow", "--data", data));
        Assert.DoesNotContain("Policy/Agree", again);
        Assert.Contains("\"Nickname\"", again);
        string newer = Resources("key=\"SERVICE_POLICY_VERSION\" value=\"1\"", "key=\"SERVICE_POLICY_VERSION\" value=\"2\"");
        Assert.Contains("Policy/Agree  (button)", Play.Run(ToTitle + "tap Login\nwait 1\nshow\ntap Agree\nwait 3", "--data", data, "--resources", newer));
        Assert.Contains("SERVICE_POLICY\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes("2")), File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
    }

    // The guest login keeps its guest id; the same device logs in to the same account next time
    // (no nickname asked again, the account's data loads).
    [Fact]
    public void GuestLoginKeepsItsAccount()
    {
        string data = TempDir();
        string second = WithServer(() =>
        {
            string first = Play.Run(LoginAgree + Nickname + "show", "--no-server", "--data", data);
            Assert.Contains("\"Your nickname is registered.\"", first);
            return Play.LastShow(Play.Run(ToTitle + "tap Login\nwait 5\nshow", "--no-server", "--data", data));
        });
        Assert.Contains("GUEST_LOGIN_ID\t", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
        Assert.DoesNotContain("\"Nickname\"", second);
        Assert.Contains("\"Play the tutorial stage now?\"", second);
    }

    // An empty nickname gets the game's error popup, a prohibited one
    // its own popup, both lead back to the entry; a good one is registered.
    [Fact]
    public void NicknameMistakesThenGoodName()
    {
        string o = Play.Run(LoginAgree + "tap Ok button\nwait 2\nshow\ntap Ok button\nwait 2\ntype Input Back admin1\ntap Ok button\nwait 2\nshow\ntap Ok button\nwait 2\n" + Nickname + "show");
        string[] shows = o.Split("> show");
        Assert.Contains("\"Name not allowed\"", shows[1]);
        Assert.Contains("\"Use 2 to 8 characters without spaces.\"", shows[1]);
        Assert.DoesNotContain("(input)", shows[1]);
        Assert.Contains("\"This name has a word that is not allowed.\"", shows[2]);
        Assert.Contains("\"Your nickname is registered.\"", shows[3]);
    }

    // After the nickname the load chain runs to its end (the tutorial offer), then home holds the
    // server's data: three party characters, user level; no friend request badge for the request that came
    // before the player looked (the first look at home counts from now).
    [Fact]
    public void InitialLoadFillsHome()
    {
        string o = Play.Run(Play.ToHome);
        Assert.Contains("\"Play the tutorial stage now?\"", o);
        string home = Play.LastShow(o);
        Assert.Contains("Home/Character/Char3  <c3>", home);
        Assert.DoesNotContain("GlobalMenu/HomeMenu/Friend/NewIcon", home);
        Assert.Contains("\"EXP 0 / 100\"", home);
    }

    // One device registers a transfer password (Option, device change), another takes the account over
    // with the shown id and that password from the title, and logs in as that player.
    [Fact]
    public void DataTransferMovesAccount()
    {
        string o = WithServer(() =>
        {
            string first = Play.Run(Play.ToHomeAfterTutorials + "tap Option\nwait 1\ntap DeviceChange\nwait 1\ntap dataSet\nwait 1\nshow\ntype id/label pass1234\ntype pw/label pass1234\ntap ok\nwait 2\nshow", "--no-server");
            Assert.Contains("\"Data transfer registered.\"", Play.LastShow(first));
            string id = System.Text.RegularExpressions.Regex.Match(first, "\"Your ID: ([A-X]{8})\"").Groups[1].Value;
            Assert.NotEqual("", id);
            return Play.Run(ToTitle + "tap Transfer\nwait 2\ntype id/label " + id.ToLowerInvariant() + "\ntype pw/label pass9999\ntap ok\nwait 2\nshow\ntap Yes\nwait 1\n"
                + "type pw/label pass1234\ntap ok\nwait 2\nshow\ntap Yes\nwait 8\nscene\ntap Login\nwait 1\ntap Agree\nwait 4\nshow", "--no-server");
        });
        string[] shows = o.Split("> show");
        Assert.Contains("Msg  \"Check the ID and password.\"", shows[1]);   // a wrong password
        Assert.Contains("\"Your data was moved to another device.\"", shows[2]);
        Assert.Contains("scene: home", shows[3]);
        Assert.Contains("\"Player Haru\"", shows[3]);
    }

    // An account the server knows as left asks at login; OK cancels the leave and the login goes on.
    [Fact]
    public void LeftAccountCancelsLeave()
    {
        string data = Prefs("GUEST_LOGIN_ID", "resident-left", "SERVICE_POLICY", "1");
        string o = Play.Run(ToTitle + "tap Login\nwait 3\nshow\ntap Ok button\nwait 3\nshow", "--data", data);
        string[] shows = o.Split("> show");
        Assert.Contains("\"Your account is set to be deleted. Cancel the deletion?\"", shows[1]);
        Assert.Contains("\"Nickname\"", shows[2]);
    }

    // The home carousel turns through the three party characters and shows the front one's info.
    [Fact]
    public void HomeCarouselSwipes()
    {
        string o = Play.Run(Play.ToHome + "\ndrag 500 640 100 640\nrelease\nwait 1\nshow\ndrag 100 640 500 640\nrelease\nwait 1\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("\"Character Rin\"", shows[shows.Length - 3]);
        Assert.Contains("\"Character Tsuchi\"", shows[shows.Length - 2]);
        Assert.Contains("\"Character Rin\"", shows[shows.Length - 1]);
        Assert.Contains("\"Tap Gacha.\"", shows[shows.Length - 1]);
    }

    // Home shows the server's banners (images from this machine); the gold one opens the gold shop
    // (after the birth date it asks first), the page one, out of reach until two swipes bring it in, a web page, the
    // gacha one the gacha.
    [Fact]
    public void HomeBannersOpenShopPageAndGacha()
    {
        string o = Play.Run(Play.ToHomeAfterTutorials + "show\ntap Home/BannerScroll/Grid/0\nwait 2\ntap Yes\nwait 2\nshow\ntap quitButton\nwait 1\n"
            + "tap Home/BannerScroll/Grid/3\ndrag 360 190 160 190\nrelease\ndrag 360 190 100 190\nrelease\nwait 1\ntap Home/BannerScroll/Grid/3\nwait 1\nshow\n"
            + "tap WebView/Close\nwait 1\ntap Home/BannerScroll/Grid/1\nwait 4\nscene");
        string[] shows = o.Split("> show");
        Assert.Contains("Home/BannerScroll/Grid/0/Texture  <banner1>", shows[^3]);
        Assert.Contains("Home/BannerScroll/Grid/3/Texture  <banner4>", shows[^3]);
        Assert.Contains("PopupRoot/Popup_Shop_Parent", shows[^2]);
        Assert.Contains("tap: Home/BannerScroll/Grid/3 is covered", shows[^2]);
        Assert.Contains("web page: http://127.0.0.1/event", shows[^1]);
        Assert.Contains("> scene\ngacha", o.Replace("\r", ""));
    }

    // The server's boost event (stage exp x1.5, gold x2) shows its two buttons on home.
    [Fact]
    public void HomeShowsTheRunningBoost()
    {
        string home = Play.LastShow(Play.Run(Play.ToHomeAfterTutorials + "show"));
        Assert.Contains("Home/EventBoost/BoostSet/Exp/label  \"EXP boost event\"", home);
        Assert.Contains("Home/EventBoost/BoostSet/Gold/label  \"Gold boost event\"", home);
    }

    // Each menu button leads to its scene (collection's button shows on the world map only; the character
    // screen has no menu). The PvP lobby's first-visit tutorial lies over the menu until tapped away; the tower
    // lobby's, until its first floor is played, so the tower ends a walk.
    [Fact]
    public void GlobalMenuReachesEachScene()
    {
        Walk("worldMap", "multiplay", "gacha", "home", "tower");
        Walk("worldMap", "collection");
        Walk("character");
    }

    static void Walk(params string[] scenes)
    {
        var cmds = new StringBuilder(Play.ToHomeAfterTutorials);
        foreach (string s in scenes)
            cmds.Append("tap ").Append(s).Append("\nwait 4\nscene\n").Append(s == "multiplay" ? "tap TutorialObj\nwait 1\n" : "");
        string o = Play.Run(cmds.ToString()).Replace("\r", "");
        foreach (string s in scenes)
            Assert.Contains("> tap " + s + "\n> wait 4\n> scene\n" + s + "\n", o);
    }
}
