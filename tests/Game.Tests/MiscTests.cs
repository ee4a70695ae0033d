// The day-event calendar, web pages, the first-run tutorial, options, quit and
// connection loss, each run from the start through the home screen's option popup.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class MiscTests
{
    static string Home(string more, params string[] args) { return Play.Run(Play.ToHomeAfterTutorials + more, args); }

    // Option > Daily shows the 25-day calendar with today's stamp; OK goes back to the options.
    [Fact]
    public void DailyCalendarShowsRewardsAndTodaysStamp()
    {
        string outp = Home("tap Option\nwait 1\ntap Daily\nwait 2\nshow\ntap OkButton\nwait 2\nshow");
        string calendar = Play.LastShow(outp.Substring(0, outp.LastIndexOf("> tap OkButton")));
        Assert.Contains("DayEventPopUp/Item 7 Label  \"Medal x30\"", calendar);
        Assert.Contains("DayEventPopUp/Check Item 1  [stamp_01]", calendar);
        Assert.DoesNotContain("Check Item 2", calendar);
        string after = Play.LastShow(outp);
        Assert.DoesNotContain("DayEventPopUp", after);
        Assert.Contains("Option/Daily", after);
    }

    // Help opens the web view on HELP_URL; Cafe hands NAVER_CAFE to the system browser.
    [Fact]
    public void HelpAndCafeOpenTheirPages()
    {
        string outp = Home("tap Option\nwait 1\ntap Help\nwait 1\nshow\ntap Close\nwait 1\ntap Cafe\nwait 1");
        Assert.Contains("web page: http://127.0.0.1/help", outp);
        Assert.Contains("(opened http://127.0.0.1/cafe)", outp);
    }

    // Option > Tutorial replays the tutorial stage; a player who has done it skips straight home.
    [Fact]
    public void TutorialFromOptionsSkipsBackHome()
    {
        string outp = Home("tap Option\nwait 1\ntap Tutorial\nwait 6\nscene\ntap Skip\nwait 1\ntap Yes\nwait 6\nscene", "--log");
        Assert.Contains("> scene\ntutorial", outp.Replace("\r", ""));
        Assert.Equal("home", LastScene(outp));
    }

    // A new player goes through the whole tutorial stage; its end clears it (bits 0 and 1 sent)
    // and leads home.
    [Fact]
    public void TutorialStageClearedLeadsHome()
    {
        string toStage = Play.ToHome.Substring(0, Play.ToHome.IndexOf("tap Skip"));
        string taps = string.Concat(System.Linq.Enumerable.Repeat("tap TutorialObj\nwait 3\nshow\n", 33));
        string outp = Play.Run(toStage + "show\n" + taps + "scene", "--log");
        Assert.Contains("CommentLabel  \"Look: a whole line breaks together.\"", outp);
        Assert.Contains("CommentLabel  \"That is all. Good luck!\"", outp);
        Assert.Contains("SendMyTutorial", outp);
        Assert.Equal("home", LastScene(outp));
    }

    // From home the guided tutorials follow one another as the game leads: Gacha (a free draw), Home2,
    // Character (at its drag step the new character, first in the inventory at screen 160,340, is held and dragged
    // onto the leader's set at 160,940, which changes the party), Enchant (one material), HomeWebView (the quit
    // button), then home shows the tutorial's end page. Each step's text is a design row.
    const string ThroughTutorials = "tap gacha\nwait 3\ntap TutorialObj\nwait 3\ntap TutorialObj\nwait 1\n"
        + "tap TutorialObj/TutorialObject/Item0\nwait 1\ntap TutorialObj/TutorialObject/Buy\nwait 5\nshow\n"
        + "tap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\ntap TutorialObj/TutorialObject/Close\nwait 2\ntap TutorialObj\nwait 1\n"
        + "tap TutorialObj/TutorialObject/home\nwait 3\ntap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\n"
        + "tap TutorialObj/TutorialObject/character\nwait 3\n" + Taps7 + "show\ntouch 160 340\nwait 5\ndrag 160 340 160 940\nrelease\nwait 2\nshow\n"
        + "tap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\ntap partySlot/Scroll/Grid/1/character1Set\nwait 1\n"
        + "tap TutorialObj\nwait 1\ntap TutorialObj/TutorialObject/enchant\nwait 1\ntap TutorialObj\nwait 1\n"
        + "tap inventory/list/grid/inventoryItem/item1/1\nwait 1\n" + Taps4 + "tap TutorialObj/TutorialObject/enchant\nwait 5\nshow\n"
        + "tap TouchClose\nwait 2\ntap TutorialObj\nwait 1\ntap TutorialObj/TutorialObject/Close\nwait 2\ntap TutorialObj\nwait 1\n"
        + "tap TutorialObj/TutorialObject/quitButton\nwait 4\n";
    const string Taps4 = "tap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\n";
    const string Taps7 = Taps4 + "tap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\n";

    [Fact]
    public void GuidedTutorialsRunFromHomeToTheEndPage()
    {
        string[] shows = Play.Run(Play.ToHome + "\n" + ThroughTutorials + "show").Split("> show");
        Assert.Contains("CommentLabel  \"A new character joined you!\"", shows[^5]);
        Assert.Contains("GachaResult/Info/Name", shows[^5]);
        Assert.Contains("CommentLabel  \"Drag the new character onto the leader.\"", shows[^4]);
        Assert.Contains("Grid/1/character1Set/character1Name  \"Rin\"", shows[^4]);
        Assert.Contains("Grid/1/character1Set/character1Name  \"Rai\"", shows[^3]);
        Assert.Contains("CommentLabel  \"Enchant a character with others.\"", shows[^3]);
        Assert.Contains("EnchantResult/Info/SkillSet/SkillLevel", shows[^2]);
        Assert.Contains("web page: http://127.0.0.1/tutorial_end", shows[^1]);
        Assert.Contains("Home/CharacterInfo/Level  \"Lv.5\"", shows[^1]);
        Assert.DoesNotContain("TutorialObj", shows[^1]);
    }

    // The collection lists the design's puzzle groups; with no fixed puzzle cleared each is shut
    // ("Close n", no picture to tap for a reward); its button leads back to the world map.
    [Fact]
    public void CollectionListsShutGroupsAndLeadsBack()
    {
        string outp = Home("tap worldMap\nwait 4\ntap collection\nwait 3\nshow\ntap Button\nwait 4\nscene");
        string list = Play.LastShow(outp);
        Assert.Contains("Object/List/Close 1  [collection_clear_slot_03]", list);
        Assert.Contains("Object/List/Close 2  [collection_clear_slot_03]", list);
        Assert.DoesNotContain("Image 1", list);
        Assert.Equal("worldMap", LastScene(outp));
    }

    // The four stages of group 1, each won on a fixed puzzle not yet cleared (solved from its hints),
    // complete the group: the collection shows it open with its picture and "new" badge; a tap on the picture
    // takes the group's reward (SendCollectionReward 388; Collection.xml reward 12 = 60 x item 1003).
    [Fact]
    public void ClearingGroupOneOpensItAndTakesItsReward()
    {
        using (var game = new Play.Session())
        {
            string board = Play.LastShow(game.Send(Play.ToHomeAfterTutorials + PuzzleTests.ToGame));
            for (int stage = 1; stage <= 4; stage++)
            {
                foreach (var c in PuzzleTests.Cells(PuzzleTests.Solve(board), true)) game.Send("tap Puzzle " + c.x + " " + c.y + "\nwait 0.3");
                game.Send("wait 8\ntap rewardBackGround\nwait 4");   // the map offers the next stage (hidden stage skipped)
                if (stage < 4) board = Play.LastShow(game.Send("tap Start\nwait 2\ntap Party/Start\nwait 6\nshow"));
            }
            string list = Play.LastShow(game.Send("tap Close\nwait 1\ntap collection\nwait 3\nshow"));   // the gate's popup, offered next, closed
            Assert.Contains("Object/List/Open 1/Image 1/New 1  [new_icon]", list);
            Assert.Contains("Object/List/Close 2  [collection_clear_slot_03]", list);
            string taken = Play.LastShow(game.Send("tap Image 1\nwait 4\nshow"));
            Assert.Contains("item Desc Label  \"You got Tsuchi (character) x60.\"", taken);
            Assert.DoesNotContain("New 1", taken);
        }
    }

    static string LastScene(string outp)
    {
        string s = outp.Replace("\r", "");
        int i = s.LastIndexOf("> scene\n") + "> scene\n".Length;
        return s.Substring(i, s.IndexOf('\n', i) - i);
    }

    // Turning BGM and Push off; Close sends the push setting (111) and saves the options.
    [Fact]
    public void OptionTogglesAreSentAndShown()
    {
        string outp = Home("tap Option\nwait 1\ntap BGM\ntap Push\ntap Close\nwait 1\ntap Option\nwait 1\nshow", "--log");
        Assert.Contains("SendMyOptionChange", outp);
        string show = Play.LastShow(outp);
        Assert.Contains("Toggle/BGM  (off)", show);
        Assert.Contains("Toggle/SE  (on)", show);
        Assert.Contains("Toggle/Push  (off)", show);
    }

    // Rule: the options are saved with the player's preferences and loaded at the next start.
    [Fact]
    public void OptionsSurviveARestart()
    {
        string data = Path.Combine(Path.GetTempPath(), "misc2-" + Guid.NewGuid().ToString("N"));
        try
        {
            Home("tap Option\nwait 1\ntap SE\ntap Close\nwait 1", "--data", data);
            string show = Play.LastShow(Home("tap Option\nwait 1\nshow", "--data", data));
            Assert.Contains("Toggle/SE  (off)", show);
            Assert.Contains("Toggle/BGM  (on)", show);
        }
        finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
    }

    // A tap lands on the collider on top at its point: with the options open, the menu's Option under them is covered
    // and opens no second options popup.
    [Fact]
    public void MenuUnderTheOptionsIsCovered()
    {
        string outp = Home("tap Option\nwait 1\ntap GlobalMenu/Option\nwait 1\nshow");
        Assert.Contains("tap: GlobalMenu/Option is covered", outp);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Play.LastShow(outp), "Option/Close  "));
    }

    // Push switched off and on again before Close sends nothing.
    [Fact]
    public void PushToggledBackSendsNothing()
    {
        string outp = Home("tap Option\nwait 1\ntap Push\ntap Push\ntap Close\nwait 1", "--log");
        Assert.Contains("> tap Close", outp);
        Assert.DoesNotContain("SendMyOptionChange", outp);
    }

    // Rule: the tutorial bit masks (skip = bit 1, clear = bits 0 and 1, guided groups by their number).
    [Fact]
    public void TutorialBitMasks()
    {
        int skip = ManageScript.getBitToInt(1), clear = ManageScript.getBitToInt(0) | ManageScript.getBitToInt(1);
        Assert.Equal(2, skip);
        Assert.Equal(3, clear);
        Assert.False(ManageScript.getIntToBit(skip, 0));
        Assert.True(ManageScript.getIntToBit(clear, 0));
        int home = ManageScript.getBitToInt((int)designData.stDesignTutorial.TutorialGroup.Home);
        Assert.True(ManageScript.getIntToBit(clear | home, 12));
        Assert.False(ManageScript.getIntToBit(clear | home, 13));
    }

    // No server at login: the connection box (6061), then the title again with Login enabled.
    [Fact]
    public void LoginWithoutServerShowsConnectionBox()
    {
        string outp = Play.Run("wait 3\nwait 4\ntap Login\nwait 1\ntap Agree\nwait 3\nshow\ntap Yes\nwait 8\nshow", "--no-server");
        string box = Play.LastShow(outp.Substring(0, outp.LastIndexOf("> tap Yes")));
        Assert.Contains("Msg  \"Connection lost. Reconnect?\"", box);
        string after = Play.LastShow(outp);
        Assert.Contains("TitleScene/Login  (button)", after);
        Assert.DoesNotContain("MsgBox", after);
    }

    // The server goes away while the player is at home: the connection box (6061); after OK the
    // game retries every 5 s and, once a server listens again, reconnects and carries on at home.
    [Fact]
    public void ServerLostAtHomeAndReconnect()
    {
        string outp = RunWithServerDrop(Play.ToHome, "wait 12\nshow\ntap Yes\nwait 1", "wait 10\nshow");
        string down = Play.LastShow(outp.Substring(0, outp.LastIndexOf("> tap Yes")));
        Assert.Contains("Msg  \"Connection lost. Reconnect?\"", down);
        string after = Play.LastShow(outp);
        Assert.Contains("scene: home", after);
        Assert.DoesNotContain("MsgBox", after);
    }

    // The Android back key asks to quit (6343); No goes on at home, Yes ends the game (its process is gone,
    // so nothing after the tap runs). The box's message label finds its language line (the log says no other).
    [Fact]
    public void BackKeyAsksToQuit()
    {
        string outp = Home("key escape\nwait 1\nshow\ntap No\nwait 1\nshow\nkey escape\nwait 1\ntap Yes\nwait 1\nscene", "--log");
        string box = Play.LastShow(outp.Substring(0, outp.IndexOf("> tap No")));
        Assert.Contains("Msg  \"Quit the game?\"", box);
        Assert.DoesNotContain("objectName : Msg", outp);
        string after = Play.LastShow(outp.Substring(0, outp.LastIndexOf("> key escape")));
        Assert.Contains("scene: home", after);
        Assert.DoesNotContain("MsgBox", after);
        Assert.Contains("> tap Yes", outp);
        Assert.DoesNotContain("> scene", outp.Substring(outp.LastIndexOf("> tap Yes")));
    }

    // The resend: the server goes down while stage 1's win effect plays after its last cell, so the stage
    // end goes out on a closed connection and is kept (SAVE_*, isSendSingleEnd); once the server is back with its
    // players, the game reconnects and its load chain sends the end again from the game scene; the answer shows the result.
    [Fact]
    public void StageEndIsResentAfterTheReconnect()
    {
        GameServer.Server.Start();
        try
        {
            string after;
            var s = new Play.Session("--no-server", "--log");
            using (s)
            {
                string g = Play.LastShow(s.Send(Play.ToHomeAfterTutorials + "tap worldMap\nwait 4\ntap Stage 1\nwait 2\ntap Start\nwait 2\ntap Party/Start\nwait 6\n" + Play.StageTutorial + "tap Skip\nwait 1\ntap Yes\nwait 2\nshow"));
                var cells = Play.Filled(g).Select(c => "tap Nemo/Puzzle " + c.x + " " + c.y + "\nwait 0.3\n").ToArray();
                s.Send(string.Concat(cells.SkipLast(1)));
                Assert.DoesNotContain("Popup_IAP_Parent", Play.LastShow(s.Send(cells[^1] + "wait 0.1\nshow")));   // its win effect still plays
                GameServer.Server.Stop();
                System.Threading.Thread.Sleep(500);   // the program, idle between batches, sees its connection closed
                string down = Play.LastShow(s.Send("wait 8\nshow"));
                Assert.Contains("Popup_IAP_Parent", down);   // the end was sent, and waits for its answer
                Assert.DoesNotContain("rewardMainFrame", down);
                GameServer.Server.Start(keepWorld: true);
                after = Play.LastShow(s.Send("wait 12\nshow"));
            }
            Assert.Contains("rewardMainFrame/playPlayRewardFrame/PlayRewardAmount  \"Gold +40\"", after);   // x2 under the server's gold boost
            Assert.Equal(2, s.Log.Split("SendSingleEnd\n").Length - 1);
        }
        finally { GameServer.Server.Stop(); }
    }

    // Runs start --no-server against a server this process starts, and stops the server once the
    // first commands have run.
    static string RunWithServerDrop(string before, string down, string after)
    {
        GameServer.Server.Start();
        try { return Drive(before, down, after); }
        finally { GameServer.Server.Stop(); }
    }

    static string Drive(string before, string down, string after)
    {
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "start.dll"));
        psi.ArgumentList.Add("--no-server");
        using (Process p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            var sb = new System.Text.StringBuilder();
            p.StandardInput.Write(before + "\nscene\n");
            p.StandardInput.Flush();
            string marker = "> scene", line;
            int expect = 1;
            foreach (string l in before.Split('\n')) if (l.Trim() == "scene") expect++;
            while (expect > 0 && (line = p.StandardOutput.ReadLine()) != null)
            {
                sb.AppendLine(line);
                if (line == marker) expect--;
            }
            sb.AppendLine(p.StandardOutput.ReadLine());
            GameServer.Server.Stop();
            p.StandardInput.Write(down + "\nscene\n");
            p.StandardInput.Flush();
            while ((line = p.StandardOutput.ReadLine()) != null && line != marker) sb.AppendLine(line);
            sb.AppendLine(line).AppendLine(p.StandardOutput.ReadLine());
            GameServer.Server.Start();
            p.StandardInput.Write(after + "\nquit\n");
            p.StandardInput.Close();
            sb.Append(p.StandardOutput.ReadToEnd());
            if (!p.WaitForExit(300000)) p.Kill(true);
            return sb + err.Result;
        }
    }
}
