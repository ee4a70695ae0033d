// The tower: the lobby, a floor played to its end, the rankings; and the start of a floor
// without stamina (the shop is offered). A floor's board is drawn at
// random, so the floor tests talk to the program as a player does: they read the hints it shows, solve
// them, then tap the cells.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class TowerTests
{
    const string ToLobby = "tap tower\nwait 4\n";
    const string LobbyTutorial = "tap Touch Plane\nwait 1\ntap Touch Plane\nwait 1\n";
    const string ToFloor1 = "tap quickStart\nwait 2\ntap TowerEnter\nwait 2\ntap Party/Start\nwait 6\ntap TutorialObj\nwait 3\n";
    // Leaving a floor through the pause popup; after the tutorial floor the lobby has no tutorial.
    const string Leave = "tap Pause\nwait 1\ntap Bottom\nwait 1\ntap Yes\nwait 6\n";
    const string TutorialDone = ToLobby + LobbyTutorial + ToFloor1 + Leave;

    [Fact]
    public void LobbyShowsFloorsTutorialAndFloorOwner()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + ToLobby + "show\n" + LobbyTutorial + "tap quickStart\nwait 2\nshow");
        string lobby = output.Substring(output.LastIndexOf("> tap tower"));
        Assert.Contains("scene: tower", lobby);
        Assert.Contains("\"Floor 1\"", lobby);
        Assert.Contains("\"Floor 5\"", lobby);
        Assert.Contains("\"Tower tutorial\"", lobby);
        // The floor popup: its size from Tower.xml, its owner from the rank connection.
        string popup = Play.LastShow(output);
        Assert.Contains("\"1F explored\"", popup);
        Assert.Contains("\"5 x 5\"", popup);
        Assert.Contains("\"Owner Nemo\"", popup);
    }

    [Fact]
    public void FloorClearedMakesThePlayerItsOwner()
    {
        Play.Session s = new Play.Session("--log");
        using (s)
        {
            s.Send(Play.ToHomeAfterTutorials + ToLobby + LobbyTutorial + ToFloor1 + "show");
            string game = Play.LastShow(s.Output);
            Assert.Contains("scene: game", game);
            Assert.Contains("[m_01]", game);          // the floor's first monster (Tower.xml 11,111)
            s.Send(Solve(game) + "wait 3\nshow");   // the floor cleared: the second tower tutorial
            Assert.Contains("Comment 2 Label  \"Own a floor with a high score.\"", Play.LastShow(s.Output));
            s.Send("tap Touch Plane\nwait 1\ntap Touch Plane\nwait 1\n" + Solve(game) + "wait 14\nshow");
            Assert.Contains("\"Tower clear\"", Play.LastShow(s.Output));
            s.Send("tap rewardBackGround\nwait 2\nshow");
            string owner = Play.LastShow(s.Output);
            Assert.Contains("\"New owner\"", owner);
            Assert.Contains("\"Owner Haru\"", owner);
            // Back in the lobby the player's climb ranks 6th of the 7 climbers.
            s.Send("tap getTowerBack\nwait 4\ntap getAdditionRewardBack\nwait 4\ntap quit button\nwait 1\ntap towerRankingButton\nwait 2\nshow");
            Assert.Contains("myRankPercentLabel  \"Top 86%\"", Play.LastShow(s.Output));
        }
        Assert.DoesNotContain("Exception", s.Log);
    }

    // The quick shop, once the tower tutorial is done: a tap picks the line clear booster (one less shown).
    [Fact]
    public void QuickShopPicksABooster()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + TutorialDone + "tap quickStart\nwait 2\ntap Quick Shop item : 1\nwait 1\nshow");
        string popup = Play.LastShow(output);
        Assert.Contains("Quick Shop item Label : 1  \"Line clear\"", popup);
        Assert.Contains("Quick Shop item Label : 2  \"Boost\"", popup);
        Assert.Contains("Quick Shop item count Label : 1  \"2\"", popup);
        Assert.Contains("Quick Shop item count Label : 2  \"3\"", popup);
    }

    [Fact]
    public void RankingListsClimbersAndOwnersAndRewards()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + TutorialDone + "tap towerRankingButton\nwait 2\nshow\ntap Rank2\nwait 1\nshow\ntap rewardButton\nwait 3\nshow");
        string[] shows = output.Split("> show");
        // Best floors from the rank connection, highest first.
        string climbers = shows[shows.Length - 3];
        Assert.Matches("NameLabel  \"Nemo\"(\\n[^\\n]*){1,3}RankNumber  \"Rank 1\"", climbers);
        Assert.Contains("\"Best floor 6\"", climbers);
        Assert.Contains("\"Piku\"", climbers);
        // Floors owned (Nemo, Piku and Rion hold floors 1-3; the player none).
        string owners = shows[shows.Length - 2];
        Assert.Contains("\"Floors owned 1\"", owners);
        Assert.Contains("\"Floors owned 0\"", owners);
        Assert.DoesNotContain("Best floor", owners);
        // The reward popup: rank tiers and their rewards.
        string rewards = shows[shows.Length - 1];
        Assert.Contains("\"Tower ranking reward\"", rewards);
        Assert.Contains("RankLabel  \"1st\"", rewards);
    }

    // The climbers come in pages of 5 (the player added): a drag up past the list's end asks page 2, whose rows are added.
    [Fact]
    public void RankingDragLoadsTheNextPage()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + TutorialDone + "tap towerRankingButton\nwait 2\nshow\ndrag 360 400 360 1270\nrelease\nwait 2\nshow");
        string[] shows = output.Split("> show");
        Assert.DoesNotContain("\"Momo\"", shows[shows.Length - 2]);
        string paged = shows[shows.Length - 1];
        Assert.Matches("NameLabel  \"Momo\"(\\n[^\\n]*){1,3}RankNumber  \"Rank 6\"", paged);
        Assert.Contains("\"Best floor 1\"", paged);
    }

    [Fact]
    public void FloorWithoutStaminaOffersTheShop()
    {
        var spend = new StringBuilder();
        for (int i = 0; i < 6; i++) spend.Append("tap quickStart\nwait 2\ntap TowerEnter\nwait 2\ntap Party/Start\nwait 6\n" + Leave);
        string output = Play.Run(Play.ToHomeAfterTutorials + TutorialDone + spend + "tap quickStart\nwait 2\ntap TowerEnter\nwait 2\nshow\ntap Ok button\nwait 2\nshow");
        string[] shows = output.Split("> show");
        string refused = shows[shows.Length - 2];
        Assert.Contains("\"Stamina 0 / 6\"", refused);
        Assert.Contains("\"Not enough stamina\"", refused);
        Assert.Contains("scene: tower", refused);
        // OK opens the stamina shop, which first asks a new player's birth date.
        Assert.Contains("Popup_BirthDate_Parent/BirthDate/Yes", shows[shows.Length - 1]);
    }

    // Taps of every cell to break, found from the row and column hints the show printed (cells that
    // every solution fills first, then the rest of one solution).
    static string Solve(string show)
    {
        var cols = new Dictionary<int, int[]>();
        var rows = new Dictionary<int, int[]>();
        foreach (Match m in Regex.Matches(show, "Puzzle Hint (X|Y) Label (\\d+)  \"([^\"]*)\""))
        {
            var runs = new List<int>();
            foreach (string v in m.Groups[3].Value.Split(new[] { "\\n", " " }, StringSplitOptions.RemoveEmptyEntries))
                if (v != "0") runs.Add(int.Parse(v));
            (m.Groups[1].Value == "X" ? cols : rows)[int.Parse(m.Groups[2].Value)] = runs.ToArray();
        }
        int w = cols.Count, h = rows.Count;
        var solutions = new List<bool[,]>();
        Search(new bool[w, h], 0, cols, rows, solutions);
        Assert.NotEmpty(solutions);
        var taps = new StringBuilder();
        foreach (bool common in new[] { true, false })
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    bool all = solutions.TrueForAll(sol => sol[x, y]);
                    if (solutions[0][x, y] && all == common) taps.Append("tap Nemo/Puzzle " + x + " " + y + "\n");
                }
        return taps.ToString();
    }

    static void Search(bool[,] grid, int y, Dictionary<int, int[]> cols, Dictionary<int, int[]> rows, List<bool[,]> found)
    {
        int w = grid.GetLength(0), h = grid.GetLength(1);
        if (found.Count > 20) return;
        if (y == h)
        {
            for (int x = 0; x < w; x++)
            {
                var col = new bool[h];
                for (int i = 0; i < h; i++) col[i] = grid[x, i];
                if (!Same(Runs(col), cols[x])) return;
            }
            found.Add((bool[,])grid.Clone());
            return;
        }
        for (int bits = 0; bits < 1 << w; bits++)
        {
            var row = new bool[w];
            for (int x = 0; x < w; x++) row[x] = (bits >> x & 1) != 0;
            if (!Same(Runs(row), rows[y])) continue;
            for (int x = 0; x < w; x++) grid[x, y] = row[x];
            Search(grid, y + 1, cols, rows, found);
        }
    }

    static List<int> Runs(bool[] line)
    {
        var runs = new List<int>();
        int n = 0;
        foreach (bool b in line)
        {
            if (b) n++;
            else if (n > 0) { runs.Add(n); n = 0; }
        }
        if (n > 0) runs.Add(n);
        return runs;
    }

    static bool Same(List<int> a, int[] b)
    {
        if (a.Count != b.Length) return false;
        for (int i = 0; i < b.Length; i++) if (a[i] != b[i]) return false;
        return true;
    }

    // The period and daily towers (the lobby's side buttons) show their name, time and floors; a daily floor starts.
    [Fact]
    public void EventTowersShowTheirFloorsAndStart()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + TutorialDone + "tap rightQuickStart\nwait 3\nshow\ntap leftQuickStart\nwait 3\nshow\n"
            + "tap quickStart\nwait 2\ntap TowerEnter\nwait 2\ntap Party/Start\nwait 6\nshow");
        string[] shows = output.Split("> show");
        Assert.Contains("TowerName  \"Event tower Period tower\"", shows[^3]);
        Assert.Matches("TowerTime  \"\\d+/\\d+ \\d+:\\d\\d - \\d+/\\d+ \\d+:\\d\\d\"", shows[^3]);
        Assert.Contains("List Item Label  \"Floor 3\"", shows[^3]);
        Assert.Contains("TowerName  \"Event tower Daily tower\"", shows[^2]);
        Assert.Contains("scene: game", shows[^1]);
        Assert.Contains("[m_boss_01]", shows[^1]);
    }

    // A resident who ranked first last season is told so once in each lobby (PvP, then tower
    // and, from its OK, networkMain.OnRankTowerOwnerOk's floor owner reward); the running events show: the PvP
    // event's points and the daily and period towers' quick buttons.
    [Fact]
    public void LobbiesTellLastSeasonAndRunningEvents()
    {
        string data = Path.Combine(Path.GetTempPath(), "tower-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "GUEST_LOGIN_ID\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes("resident-0")) + "\n");
        string o = Play.Run(Play.ToHomeAfterTutorials + "tap Ok button\nwait 1\ntap multiplay\nwait 4\nshow\ntap Ok button\nwait 1\n"
            + ToLobby + "show\ntap Ok button\nwait 1\nshow", "--data", data);
        string[] shows = o.Split("> show");
        Assert.Contains("\"PvP ranking reward received.\"", shows[^3]);
        Assert.Contains("Event/Point/Label  \"Event points 0\"", shows[^3]);
        Assert.Contains("\"Tower ranking reward received.\"", shows[^2]);
        Assert.Contains("leftQuickStart/dailyQuickStart Label  \"Daily tower\"", shows[^2]);
        Assert.Contains("rightQuickStart/periodQuickStart Label  \"Period tower\"", shows[^2]);
        Assert.Contains("\"Floor owner reward received.\"", shows[^1]);
    }
}
