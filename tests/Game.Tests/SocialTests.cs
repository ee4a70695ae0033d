// Friends, the gift box, coupons, notices and the friend-request badge, driven through the start program.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class SocialTests
{
    // The walk to home up to the tutorial stage's skip (the move home follows).
    static string ToLeaveTutorial { get { return Play.ToHome.Substring(0, Play.ToHome.IndexOf("tap Yes\n") + 8); } }

    // A copy of the game's data with one line of one table changed, for --resources.
    static string ResourcesWith(string file, string from, string to)
    {
        string dir = Path.Combine(Path.GetTempPath(), "social-res-" + Guid.NewGuid().ToString("N"));
        foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*", SearchOption.AllDirectories))
        {
            string to2 = Path.Combine(dir, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Resources"), f));
            Directory.CreateDirectory(Path.GetDirectoryName(to2));
            File.Copy(f, to2);
        }
        string path = Path.Combine(dir, "XML", file);
        string text = File.ReadAllText(path);
        Assert.Contains(from, text);
        File.WriteAllText(path, text.Replace(from, to));
        return dir;
    }

    // The server's notice list: the login notice (3) on the title, the home notice (408) on arriving home.
    [Fact]
    public void NoticesShowInTheTicker()
    {
        string output = Play.Run(ToLeaveTutorial + "\nwait 2\nshow");
        Assert.Contains("ShowNotification  \"Welcome to Nemo!\"", output);
        Assert.Contains("ShowNotification  \"Daily gifts wait in your mailbox.\"", Play.LastShow(output));
    }

    // A second login of the same player (same saved guest key) ends the first session: message, OK quits.
    [Fact]
    public async Task DuplicateLoginEndsTheFirstSession()
    {
        string data = Path.Combine(Path.GetTempPath(), "social-dup-" + Guid.NewGuid().ToString("N"));
        Task<string> first = Task.Run(() => Play.Run(Play.ToHome + "\nwait 150\nshow\ntap Yes\nwait 1\nshow", "--data", data));
        string prefs = Path.Combine(data, "PlayerPrefs.txt");
        for (int i = 0; i < 300 && !(File.Exists(prefs) && File.ReadAllText(prefs).Contains("GUEST_LOGIN_ID")); i++) Thread.Sleep(100);
        Thread.Sleep(4000);
        Play.Run("wait 3\nwait 4\ntap Login\nwait 4", "--no-server", "--data", data);
        string output = await first;
        Directory.Delete(data, true);
        Assert.Contains("Msg  \"Logged in on another device.\"", Play.LastShow(output));
        Assert.EndsWith("> tap Yes", output.TrimEnd());
    }

    // A coupon code puts its reward in the gift box; the same code again is refused.
    [Fact]
    public void CouponGivesAGiftOnce()
    {
        string coupon = "\ntap Coupon\nwait 1\ntype Input Back welcome\ntap Ok button\nwait 1";
        string output = Play.Run(Play.ToHomeAfterTutorials + coupon + "\nshow" + coupon + "\nshow\ntap Ok button\nwait 1\ntap Mail\nwait 2\nshow");
        Assert.Contains("description Label  \"This coupon was already used.\"", output);
        Assert.Contains("User NameLabel  \"Medal\"", Play.LastShow(output));
    }

    // OK on an empty coupon code sends nothing and says so; its OK opens the input again.
    [Fact]
    public void EmptyCouponAsksAgain()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + "tap Coupon\nwait 1\ntap Ok button\nwait 1\nshow\ntap Ok button\nwait 1\nshow");
        Assert.Contains("description Label  \"This coupon is not valid.\"", output);
        Assert.Contains("description Label  \"Enter a coupon code.\"", Play.LastShow(output));
    }

    // The gift box (the daily gold and a coupon's medals): receive one gift, the friend's stamina
    // (receive, reply), receive all.
    [Fact]
    public void GiftBoxReceivesGiftsAndStamina()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + "tap Coupon\nwait 1\ntype Input Back welcome\ntap Ok button\nwait 1\ntap Mail\nwait 2\ntap User Action\nwait 2\nshow"
            + "\ntap Ok button\nwait 1\ntap NormalStorage\nwait 1\nshow\ntap User Action\nwait 2\ntap User Action\nwait 2\nshow\ntap GiftStorage\nwait 1\ntap bottom btn\nwait 3\nshow");
        string[] shows = output.Split("> show");
        Assert.Contains("description Label  \"You received ", shows[shows.Length - 4]);
        Assert.Contains("User NameLabel  \"From Piku\"", shows[shows.Length - 3]);
        Assert.Contains("User NameLabel  \"Reply to Piku\"", shows[shows.Length - 3]);
        Assert.Contains("\"Stamina 7 / 6\"", shows[shows.Length - 2]);
        Assert.Contains("DataNotExists Label  \"No stamina gifts\"", shows[shows.Length - 2]);
        Assert.Contains("Msg  \"2 gifts received.\"", shows[shows.Length - 1]);
    }

    // Rule: gifts past PRESENT_EXPIRYDATE (here 0 minutes) are skipped by receive-all.
    [Fact]
    public void ExpiredGiftsAreNotReceived()
    {
        string res = ResourcesWith("GameConfig.xml", "key=\"PRESENT_EXPIRYDATE\" value=\"10080\"", "key=\"PRESENT_EXPIRYDATE\" value=\"0\"");
        string output = Play.Run(Play.ToHomeAfterTutorials + "tap Mail\nwait 2\ntap bottom btn\nwait 3\nshow", "--resources", res);
        Directory.Delete(res, true);
        Assert.Contains("Msg  \"No gifts to receive.\"", Play.LastShow(output));
    }

    // Friends: the list, accept a request, sort, delete, request a recommended player, search by nickname.
    [Fact]
    public void FriendsListRequestsAndSearch()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + "tap Friend\nwait 2\nshow\ntap FriendRequest\nwait 1\ntap Accept\nwait 1\nshow\ntap Yes\nwait 1\ntap FriendList\nwait 1"
            + "\ntap SortLevel\nwait 1\nshow\ntap Delete\nwait 1\ntap Yes\nwait 1\nshow\ntap FriendRecommend\nwait 1\ntap SendFriendRequest\nwait 1\nshow"
            + "\ntap Yes\nwait 1\ntap FriendSearch\nwait 1\ntype Input mo\ntap Search\nwait 1\nshow");
        string[] shows = output.Split("> show");
        Assert.Contains("Name  \"Piku\"", shows[shows.Length - 6]);
        Assert.Contains("Msg  \"Nemo is now your friend.\"", shows[shows.Length - 5]);
        string sorted = shows[shows.Length - 4];
        Assert.Contains("\"Friends 2 / 22\"", sorted);
        Assert.True(sorted.IndexOf("\"Lv.2\"") < sorted.IndexOf("\"Lv.3\""), "ascending by level");
        Assert.Contains("\"Friends 1 / 22\"", shows[shows.Length - 3]);
        Assert.Contains("Msg  \"Friend request sent.\"", shows[shows.Length - 2]);
        string found = shows[shows.Length - 1];
        Assert.Contains("Name  \"Momo\"", found);
        Assert.Contains("Name  \"Nemo\"", found);
        Assert.DoesNotContain("Name  \"Rion\"", found);
    }

    // Rule: friend lists come in pages of 10; a full page makes the client ask for the next one. Nine more players
    // (new guests on this server, named Mo1-9) and the residents Nemo and Momo match "mo": 11 players.
    [Fact]
    public void SearchListLoadsItsSecondPage()
    {
        using (var s = new Play.Session())
        {
            s.Send(Play.ToHomeAfterTutorials);
            for (int i = 1; i <= 9; i++)
            {
                string data = Path.Combine(Path.GetTempPath(), "social-mo-" + Guid.NewGuid().ToString("N"));
                Play.Run("wait 3\nwait 4\ntap Login\nwait 1\ntap Agree\nwait 3\ntype Input Back Mo" + i + "\ntap Ok button\nwait 2", "--no-server", "--data", data);
                Directory.Delete(data, true);
            }
            string found = Play.LastShow(s.Send("tap Friend\nwait 2\ntap FriendSearch\nwait 1\ntype Input mo\ntap Search\nwait 2\nshow"));
            Assert.Contains("Name  \"Mo8\"", found);
            Assert.Contains("Name  \"Mo9\"", found);
            Assert.Contains("Name  \"Momo\"", found);
        }
    }

    // Rule: a full friend list (here a maximum of 1 at level 1) refuses to accept a request.
    [Fact]
    public void FullFriendListRefusesARequest()
    {
        string res = ResourcesWith("UserLevel.xml", "<Row level=\"1\" stamina=\"6\" friend=\"22\"", "<Row level=\"1\" stamina=\"6\" friend=\"1\"");
        string output = Play.Run(Play.ToHomeAfterTutorials + "tap Friend\nwait 2\ntap FriendRequest\nwait 1\ntap Accept\nwait 1\nshow", "--resources", res);
        Directory.Delete(res, true);
        string shown = Play.LastShow(output);
        Assert.Contains("Msg  \"Your friend list is full.\"", shown);
        Assert.Contains("Name  \"Nemo\"", shown);
    }

    // Home shows the friend-request badge for a request that came after the player last looked (the first
    // look at home counts from then): Kumo's request to Haru puts it on; Haru sees the request list, no badge.
    [Fact]
    public void FriendRequestBadgeOnHome()
    {
        string badge = "GlobalMenu/HomeMenu/Friend/NewIcon  [icon_new]";
        GameServer.Server.Start();
        try
        {
            using (var haru = new Play.Session("--no-server"))
            {
                Assert.DoesNotContain(badge, Play.LastShow(haru.Send(Play.ToHomeAfterTutorials + "show")));
                Play.Run(Play.ToHomeAfterTutorials.Replace("Back Haru", "Back Kumo") + "tap Friend\nwait 2\ntap FriendSearch\nwait 1\ntype Input Haru\ntap Search\nwait 2\ntap SendFriendRequest\nwait 2", "--no-server");
                Assert.Contains(badge, Play.LastShow(haru.Send("tap worldMap\nwait 4\ntap home\nwait 4\nshow")));
            }
        }
        finally { GameServer.Server.Stop(); }
    }

    // A gift landing while the player is online (the server's system gift, 30 s after it starts) is pushed
    // (250) into the open gift box.
    [Fact]
    public void SystemGiftIsPushedIntoTheOpenBox()
    {
        using (var s = new Play.Session())
        {
            string box = Play.LastShow(s.Send(Play.ToHomeAfterTutorials + "tap Mail\nwait 2\nshow"));
            Assert.Contains("GiftStorageLabel  \"2\"", box);
            for (int i = 0; i < 60 && box.Contains("GiftStorageLabel  \"2\""); i++)
            {
                System.Threading.Thread.Sleep(1000);
                box = Play.LastShow(s.Send("wait 1\nshow"));
            }
            Assert.Contains("GiftStorageLabel  \"3\"", box);
            Assert.Contains("User NameLabel  \"Gold\"", box);
        }
    }
}
