using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class PvpTests
{
    // Home → the PvP lobby (its first-visit tutorial tapped away).
    static readonly string ToLobby = Play.ToHomeAfterTutorials + "tap multiplay\nwait 3\ntap TutorialObj\nwait 1\n";

    // A random match from the lobby: party popup, Start, matching (nobody else waiting at the second ask: the AI plays).
    const string RandomMatch = "tap MultiPlay\nwait 2\ntap PopupRoot/Popup_Party_Parent/Party/Start\nwait 7\n";

    // Waiting lets the AI take both rounds; the friend offer is declined and the result left for the lobby.
    const string LoseMatch = RandomMatch + "wait 170\ntap No\nwait 1\ntap rewardBackGround\nwait 3\n";

    // Resident "Rion" (user id 1003) as the 8-letter ID the ID match takes.
    const string RionId = "QWIPUCAA";

    [Fact]
    public void LobbyShowsGradeRankAndGauge()
    {
        string lobby = Play.LastShow(Play.Run(ToLobby + "show"));
        Assert.Contains("scene: multiplay", lobby);
        Assert.Contains("Multi/Info/RankGrade  [Bronze]", lobby);
        Assert.Contains("Multi/Info/Rank  \"Rank 7\"", lobby);
        Assert.Contains("Multi/Info/HighPoint  \"Next grade at 100 points\"", lobby);
        // GradeInfo lists the grades, highest first, with the points each needs.
        string grades = Play.LastShow(Play.Run(ToLobby + "tap GradeInfo\nwait 2\nshow"));
        Assert.True(grades.IndexOf("RankIcon  [Master]") < grades.IndexOf("RankIcon  [Bronze]"), "highest grade first");
        Assert.Contains("Point  \"600 points\"", grades);
    }

    [Fact]
    public void RandomMatchIsPlayedToTheResult()
    {
        string output = Play.Run(ToLobby + RandomMatch + "scene\nwait 5\nshow\nwait 125\nshow");
        Assert.Contains("> scene\ngame", output.Replace("\r", ""));
        // The opponent's first hits (PvP damage) lower the player's HP from its full 3000.
        string battle = output.Substring(output.IndexOf("> show"), output.LastIndexOf("> show") - output.IndexOf("> show"));
        Assert.Contains("Object/UI/stat/other/hp/label  \"HP ", battle);
        Assert.DoesNotContain("Object/UI/stat/my/hp/label  \"3000\"", battle);
        // Two rounds lost: the match ends with no round won.
        string result = Play.LastShow(output);
        Assert.Contains("TotalScore  \"0 wins", result);
    }

    // The board of a random (AI) match is picked as a stage board is (a board of eleven or twelve
    // cells a side shows whole). A round's board solved before the AI solves its own is the round's finishing blow; two
    // rounds won win the match, and the result shows them and the ladder points, then leads back to the lobby.
    [Fact]
    public void RandomMatchIsWonBySolvingTheBoards()
    {
        using (var game = new Play.Session())
        {
            string shown = Play.LastShow(game.Send(ToLobby + RandomMatch + "show"));
            for (int i = 0; i < 60 && !shown.Contains("WinLoseFrame/TotalScore"); i++)
            {
                var left = shown.Contains("Puzzle Hint X Label") ? Play.Filled(shown).Where(c => !shown.Contains("/Puzzle " + c.x + " " + c.y + "  [crash_block]")) : new (int x, int y)[0];
                shown = Play.LastShow(game.Send(string.Concat(left.Select(c => "tap Puzzle " + c.x + " " + c.y + "\n")) + "wait 2\nshow"));
            }
            shown = Play.LastShow(game.Send("wait 3\nshow"));
            Assert.Contains("WinLoseFrame/TotalScore  \"2 wins", shown);
            Assert.Contains("PlayRewardGetMultiLadder  \"Ladder points 20 (+20)\"", shown);
            Assert.Contains("scene: multiplay", Play.LastShow(game.Send("tap No\nwait 1\ntap rewardBackGround\nwait 3\nshow")));
        }
    }

    [Fact]
    public void IdMatchStartsTheBattle()
    {
        string output = Play.Run(ToLobby + "tap IDMatch\nwait 1\ntype UserInput " + RionId + "\ntap Match\nwait 3\nscene\nshow");
        Assert.Contains("scene: game", Play.LastShow(output));
        Assert.Contains("Object/UI/stat/other/hp/label", Play.LastShow(output));
    }

    // Friend match with the resident friend Piku; at its end (its length depends on the random board) Piku asks
    // for a rematch, which is accepted.
    [Fact]
    public void FriendMatchEndsWithARematchRequest()
    {
        using (var game = new Play.Session())
        {
            Assert.Contains("\"Ask Piku for a match?\"", game.Send(ToLobby + "tap FriendMatch\nwait 2\ntap Match\nwait 1\nshow\ntap Yes\nwait 3"));
            string request = "";
            for (int i = 0; i < 40 && !request.Contains("IDMatchRecive/Desc"); i++) request = Play.LastShow(game.Send("wait 5\nshow"));
            Assert.Contains("IDMatchRecive/Desc  \"Match request from Piku\"", request);
            string rematch = Play.LastShow(game.Send("tap Accept\nwait 5\nshow"));
            Assert.Contains("scene: game", rematch);
            Assert.DoesNotContain("IDMatchRecive", rematch);
            Assert.Contains("Object/UI/stat/my/hp/label  \"3000\"", rematch);
        }
    }

    [Fact]
    public void IdOfWrongLengthIsNotFound()
    {
        string shown = Play.LastShow(Play.Run(ToLobby + "tap IDMatch\nwait 1\ntype UserInput Rion\ntap Match\nwait 1\nshow"));
        Assert.Contains("\"The player was not found.\"", shown);
        Assert.Contains("scene: multiplay", shown);
    }

    // The reject types are one choice: ALL after ReciveReject turns it off, and is kept. A blocked ID is listed, Close
    // (beside the list) leaves the options, and the row's button unblocks it.
    [Fact]
    public void IdMatchOptionsKeepOneRejectTypeAndTheBanList()
    {
        string output = Play.Run(ToLobby + "tap IDMatch\nwait 1\ntap Option\nwait 1\ntap ReciveReject\ntap ALL\ntap Plus\nwait 1\ntype Input Back " + RionId +
            "\ntap Ok button\nwait 2\ntap Close\nwait 1\ntap Option\nwait 1\nshow\ntap 0\nwait 2\nshow");
        string added = output.Substring(0, output.LastIndexOf("> show"));
        Assert.Contains("Toggle/ALL  (on)", added);
        Assert.Contains("Toggle/ReciveReject  (off)", added);
        Assert.Contains("\"Blocked 1 / 10\"", added);
        Assert.Contains("\"Blocked player " + RionId + "\"", added);
        string removed = Play.LastShow(output);
        Assert.Contains("\"Blocked 0 / 10\"", removed);
        Assert.DoesNotContain(RionId, removed);
    }

    // The accumulated list comes in pages of 5: dragging it past its end loads rank 6; the weekly tab's reward button
    // opens the rank rewards.
    [Fact]
    public void RankingsPageAndShowRewards()
    {
        string output = Play.Run(ToLobby + "tap RankInfo\nwait 1\nshow\ndrag 360 250 360 1270\nrelease\nwait 2\nshow\ntap WeekRanking\nwait 1\ntap RewardInfo\nwait 2\nshow");
        string[] shows = output.Split("> show");
        string first = shows[shows.Length - 3], paged = shows[shows.Length - 2], rewards = shows[shows.Length - 1];
        Assert.Contains("Ranking/List/ScrollView/grid/item/User NameLabel  \"Player Nemo\"", first);
        Assert.Contains("User RankPoint  \"600 points\"", first);
        Assert.DoesNotContain("\"Rank 6\"", first);
        Assert.Contains("User RankNumber  \"Rank 6\"", paged);
        Assert.Contains("User NameLabel  \"Player Momo\"", paged);
        Assert.Contains("RankRewardPvp Title Label  \"Season reward\"", rewards);
        Assert.Contains("RankRewardPvp RewardName  \"Medal x30\"", rewards);
    }

    // Three matches lost in a row: in the next one the AI holds (never attacks), so the player's HP stays full.
    [Fact]
    public void AiHoldsAfterThreeLosses()
    {
        string output = Play.Run(ToLobby + LoseMatch + LoseMatch + LoseMatch + RandomMatch + "wait 20\nshow");
        string shown = Play.LastShow(output);
        Assert.Contains("scene: game", shown);
        Assert.Contains("Object/UI/stat/my/hp/label  \"3000\"", shown);
    }

    // Two programs on the stand-in server started on its own (README): both ask for a random match and are paired.
    // Each sees the other's name; Kumo taps cells blindly until the match ends, so its wrong cells cost it its HP
    // while the cells it breaks cost Haru some, and Haru takes both rounds: Haru wins (ladder +20), Kumo loses.
    [Fact]
    public void TwoPlayersPlayALiveRandomMatch()
    {
        TwoPlayers((haru, kumo) =>
        {
            string taps = string.Concat(Enumerable.Range(0, 100).Select(i => "tap Nemo/Puzzle " + i % 10 + " " + i / 10 + "\nwait 0.3\n"));
            string[] start = Both(haru, RandomMatch + "wait 6\nshow", kumo, RandomMatch + "wait 6\nshow");
            Assert.Contains("Object/UI/Other Name Text  \"Kumo\"", Play.LastShow(start[0]));
            Assert.Contains("Object/UI/Other Name Text  \"Haru\"", Play.LastShow(start[1]));
            for (int i = 0; i < 4 && !kumo.Output.Contains("TotalScore"); i++) Both(haru, "wait 60", kumo, taps + "wait 10\nshow");
            string[] end = Both(haru, "wait 10\nshow", kumo, "wait 1\nshow");
            Assert.Contains("TotalScore  \"2 wins", Play.LastShow(end[0]));
            Assert.Contains("PlayRewardGetMultiLadder  \"Ladder points 20 (+20)\"", Play.LastShow(end[0]));
            Assert.DoesNotContain("Object/UI/stat/my/hp/label  \"2800\"", Play.LastShow(end[0]));
            Assert.Contains("TotalScore  \"0 wins", Play.LastShow(end[1]));
            Assert.Contains("Object/UI/stat/my/hp/label  \"0\"", Play.LastShow(end[1]));
        });
    }

    // The ID Haru's options show is the one Kumo types to ask Haru for a match.
    [Fact]
    public void IdTheOptionsShowTakesAMatchRequest()
    {
        TwoPlayers((haru, kumo) =>
        {
            string id = Regex.Match(haru.Send("tap GlobalMenu/Option\nwait 1\nshow\ntap Option/Close\nwait 1"), "\"ID ([A-X]{8}) ").Groups[1].Value;
            kumo.Send("tap IDMatch\nwait 1\ntype UserInput " + id + "\ntap Match\nwait 3");
            Assert.Contains("IDMatchRecive/Desc  \"Kumo wants a match.\"", Play.LastShow(haru.Send("wait 2\nshow")));
        });
    }

    // The stand-in server on its own and two programs, Haru and Kumo, each in the PvP lobby.
    static void TwoPlayers(Action<Play.Session, Play.Session> body)
    {
        var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll")) { RedirectStandardOutput = true };
        using (Process server = Process.Start(psi))
        {
            server.StandardOutput.ReadLine();
            try
            {
                using (var haru = new Play.Session("--no-server", "--data", Path.Combine(Path.GetTempPath(), "pvp-" + Guid.NewGuid().ToString("N"))))
                using (var kumo = new Play.Session("--no-server", "--data", Path.Combine(Path.GetTempPath(), "pvp-" + Guid.NewGuid().ToString("N"))))
                {
                    Both(haru, ToLobby, kumo, ToLobby.Replace("Back Haru", "Back Kumo"));
                    body(haru, kumo);
                }
            }
            finally { server.Kill(); }
        }
    }

    static string[] Both(Play.Session a, string forA, Play.Session b, string forB)
    {
        return Task.WhenAll(Task.Run(() => a.Send(forA)), Task.Run(() => b.Send(forB))).Result;
    }
}
