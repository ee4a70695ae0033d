using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// World map and single stage play, driven through the program as a player does.
// A new player has cleared nothing (last stage 0): only stage 1 opens; the gate (6 stars) and the hidden
// stage (30 keys) ask for what clears bring, so those tests clear stages in runs on one server they hold.
// Selling a scroll has no test: nothing calls MakeStage.OnSellScrollPrev or sets the scroll it reads
// (ManageInformation.sellScrollPrev).
public class StageTests
{
    const string ToWorldMap = "tap worldMap\nwait 4\n";
    const string ToGame = "tap Stage 1\nwait 2\ntap Start\nwait 2\ntap Party/Start\nwait 6\n";
    const string SkipGameTutorial = "tap Skip\nwait 1\ntap Yes\nwait 2\n";
    const string Leave = "tap Pause\nwait 1\ntap Bottom\nwait 1\ntap Yes\nwait 5\n";
    const string Login = "wait 7\ntap Login\nwait 5\n";   // the data folder's account, on the test's server
    const string ToGate = "drag 360 1000 360 300\nrelease\nwait 1\ntap Gate 1\nwait 1\n";

    static string NewData() { return Path.Combine(Path.GetTempPath(), "stage-tests-" + Guid.NewGuid().ToString("N")); }

    // Taps on the cells of the 5x5 board that the show printed.
    static string Solve(string show)
    {
        return string.Concat(Play.Filled(show).Select(c => "tap Nemo/Puzzle " + c.x + " " + c.y + "\nwait 0.3\n"));
    }

    // One run of the program (a new guest the first time, then the data folder's account) that clears a stage,
    // with the boost booster picked in the stage popup, or not; for 2 stars empty cells are broken first until
    // a third of the HP is left (the Guard skill may block one at random).
    static void Clear(string data, string stage, bool first, bool boost = true, int stars = 3)
    {
        using (var s = new Play.Session("--no-server", "--data", data))
        {
            string g = Play.LastShow(s.Send((first ? Play.ToHomeAfterTutorials : Login) + ToWorldMap + "tap " + stage + "\nwait 2\n"
                + (boost ? "tap Quick Shop item : 2\n" : "") + "tap Start\nwait 2\ntap Party/Start\nwait 6\n" + (first ? Play.StageTutorial : "") + "show"));
            while (g.Contains("TutorialObj/")) g = Play.LastShow(s.Send("tap TutorialObj\nwait 1\nshow"));
            if (stars == 2)
                foreach (var c in Enumerable.Range(0, 25).Select(i => (x: i % 5, y: i / 5)).Except(Play.Filled(g)))
                    if (Play.LastShow(s.Send("tap Nemo/Puzzle " + c.x + " " + c.y + "\nwait 3\nshow")).Contains("my/hp/label  \"1000\"")) break;
            Assert.Contains("getStar/GetStar  [reward_star_0" + stars + "]", Play.LastShow(s.Send(Solve(g) + "wait 8\nshow")));
        }
    }

    [Fact]
    public void WorldMapShowsSectorsStagesGateAndHidden()
    {
        string map = Play.LastShow(Play.Run(Play.ToHomeAfterTutorials + ToWorldMap + "show"));
        Assert.Contains("scene: worldMap", map);
        Assert.Contains("WorldMap_1/Stage 1 Number  \"Stage 1\"", map.Replace("Stage 1/", ""));
        Assert.Contains("WorldMap_1/Hidden 1", map);
        Assert.Contains("Gate 1 Number  \"0% of the stars\"", map);
        Assert.Contains("WorldMap_2/Stage 8", map);
    }

    // The gate and the lock by the last stage: the gate tells the stars it asks and holds, but opens (with stars
    // or medals) only right after the last cleared stage; stage 2 and the hidden stage stay shut, stage 1 opens.
    [Fact]
    public void GateAndLaterStagesStayShutForANewPlayer()
    {
        string o = Play.Run(Play.ToHomeAfterTutorials + ToWorldMap + ToGate + "show\ntap Close\nwait 1\n"
            + "drag 360 300 360 1100\nrelease\nwait 1\ntap Stage 2\nwait 2\ntap Hidden 1\nwait 2\nshow\ntap Stage 1\nwait 2\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("GateInfo/MinStarLabel  \"Stars needed: 6\"", shows[^3]);
        Assert.Contains("GateInfo/GetStarLabel  \"Stars collected: 0\"", shows[^3]);
        Assert.Contains("GateInfo/Open  (button, disabled)", shows[^3]);
        Assert.Contains("GateInfo/CashOpen  (button, disabled)", shows[^3]);
        Assert.DoesNotContain("StagePopUp", shows[^2]);
        Assert.DoesNotContain("TopPopUp", shows[^2]);
        Assert.Contains("StagePopUp/Stage Label  \"Stage 1\"", shows[^1]);
    }

    // The hidden stage, the gate and the stage popup's quick shop, each run a new start on one server the test holds: with stage 1 cleared at
    // 3 stars and stage 2 at 2 (25 keys) the hidden stage is next and asks for 30 keys; with stage 3 cleared too its
    // keys open it (228), then its stage popup, and it plays to a 3-star win that the map shows; with stage 4 cleared
    // the gate (its stars shown as a share of the 6 it asks) opens with stars (medals not offered), its effect plays
    // and the next sector's first stage opens; its boost booster, all three used up, is bought there for gold
    // (SendBuyItem).
    [Fact]
    public void ClearedStagesReachTheHiddenStageAndOpenTheGate()
    {
        string data = NewData();
        GameServer.Server.Start();
        try
        {
            Clear(data, "Stage 1", true);
            Clear(data, "Stage 2", false, stars: 2);
            string keys = Play.LastShow(Play.Run(Login + ToWorldMap + "tap Hidden 1\nwait 2\nshow", "--no-server", "--data", data));
            Assert.Contains("TopPopUpframe Label  \"x25 Not enough keys\"", keys);
            Assert.Contains("TopPopUpframe description Label  \"x25 keys held\\nCollect 30 keys to open the hidden stage.\"", keys);
            Clear(data, "Stage 3", false);
            string[] hidden = Play.Run(Login + ToWorldMap + "tap Hidden 1\nwait 2\nshow\ntap Ok button\nwait 1\ntap Hidden 1\nwait 2\nshow", "--no-server", "--data", data).Split("> show");
            Assert.Contains("TopPopUpframe description Label  \"A new area is open.\"", hidden[^2]);   // TopPopUpHiddenOpen after 228
            Assert.DoesNotContain("StagePopUp", hidden[^2]);
            Assert.Contains("StagePopUp/Stage Label", hidden[^1]);
            Clear(data, "Hidden 1", false, false);
            Clear(data, "Stage 4", false, false);
            string[] shows = Play.Run(Login + ToWorldMap + ToGate + "show\ntap Open\nwait 6\nshow\ntap Quick Shop item : 2\nwait 1\ntap Ok button\nwait 2\nshow",
                "--no-server", "--data", data).Split("> show");
            Assert.Contains("Gate 1 Number  \"233% of the stars\"", shows[^3]);
            Assert.Contains("GateInfo/GetStarLabel  \"Stars collected: 14\"", shows[^3]);
            Assert.Contains("Hidden 1 Star  [stage_star_3]", shows[^3]);
            Assert.Contains("GateInfo/Open  (button)\n", shows[^3]);
            Assert.Contains("GateInfo/CashOpen  (button, disabled)", shows[^3]);
            Assert.DoesNotContain("GateInfo", shows[^2]);
            Assert.Contains("StagePopUp/Stage Label  \"Stage 5\"", shows[^2]);
            Assert.Contains("Quick Shop item count Label : 2  \"0\"", shows[^2]);
            Assert.Contains("Quick Shop item count Label : 2  \"1\"", shows[^1]);
            Func<string, int> gold = show => int.Parse(Regex.Match(show, "\"Gold (\\d+)\"").Groups[1].Value);
            Assert.Equal(gold(shows[^2]) - 500, gold(shows[^1]));   // Shop.xml row 32
        }
        finally { GameServer.Server.Stop(); }
    }

    // The stage popup shows the board size, the stamina cost and the boosters; a tap picks a booster. A start
    // with both spends one of each (the next popup shows the server's counts), a start with none sweeps no line.
    [Fact]
    public void StagePopupShowsCostAndPicksABooster()
    {
        string o = Play.Run(Play.ToHomeAfterTutorials + ToWorldMap + "tap Stage 1\nwait 2\nshow\ntap Quick Shop item : 1\nwait 1\nshow\ntap Quick Shop item : 2\n"
            + ToGame.Substring(ToGame.IndexOf("tap Start")) + Play.StageTutorial + SkipGameTutorial + Leave + "tap Stage 1\nwait 2\nshow\ntap Start\nwait 2\ntap Party/Start\nwait 6\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("StagePopUp/puzzle Count  \"5 x 5\"", shows[^4]);
        Assert.Contains("\"Stamina cost 1\"", shows[^4]);
        Assert.Contains("Quick Shop item count Label : 1  \"3\"", shows[^4]);
        Assert.Contains("Quick Shop item count Label : 1  \"2\"", shows[^3]);
        Assert.Contains("Quick Shop item count Label : 2  \"3\"", shows[^3]);
        Assert.Contains("Quick Shop item count Label : 1  \"2\"", shows[^2]);
        Assert.Contains("Quick Shop item count Label : 2  \"2\"", shows[^2]);
        Assert.Contains("scene: game", shows[^1]);
        Assert.DoesNotContain("Line Clear Choice", shows[^1]);
    }

    // Start opens the party choice with the stamina it costs; its Start sends the single start and the
    // server's answer (stamina spent) leads into the game.
    [Fact]
    public void PartyStartEntersTheStage()
    {
        string o = Play.Run(Play.ToHomeAfterTutorials + ToWorldMap + "tap Stage 1\nwait 2\ntap Start\nwait 2\nshow\ntap Party/Start\nwait 6\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("Party/Scroll/Grid/1/character1set/character1Name  \"Rin\"", shows[^2]);
        Assert.Contains("Party/Start/NormalLabel/APUse  \"1\"", shows[^2]);
        Assert.Contains("Party/AP/HaveAP  \"Stamina 6 / 6\"", shows[^2]);
        Assert.Contains("scene: game", shows[^1]);
        Assert.Contains("Object/UI/Stage  \"STAGE 1\"", shows[^1]);
        Assert.Contains("\"Stamina 5 / 6\"", shows[^1]);
        Assert.Contains("Tutorial/Comment Parent/Comment Label  \"Break the blocks to attack.\"", shows[^1]);   // MainStage.xml tutorial 4
    }

    // With the stamina spent (six starts left at once), Start opens the ticket
    // popup instead of the party choice, and its OK the stamina shop (which asks a new player's birth date first).
    [Fact]
    public void StartWithoutStaminaOpensTheTicketShop()
    {
        var c = new StringBuilder(Play.ToHomeAfterTutorials + ToWorldMap + ToGame + Play.StageTutorial + SkipGameTutorial + Leave);
        for (int i = 0; i < 5; i++) c.Append(ToGame + Leave);
        string o = Play.Run(c + "tap Stage 1\nwait 2\ntap Start\nwait 2\nshow\ntap Ok button\nwait 2\nshow");
        string[] shows = o.Split("> show");
        Assert.Contains("\"Stamina 0 / 6\"", shows[^2]);
        Assert.Contains("TopPopUpframe Label  \"Not enough stamina\"", shows[^2]);
        Assert.Contains("TopPopUpframe description Label  \"Stamina is empty. Buy stamina?\\nGo to the medal shop?\"", shows[^2]);
        Assert.DoesNotContain("Popup_Party", shows[^2]);
        Assert.Contains("Popup_BirthDate_Parent/BirthDate/Yes", shows[^1]);   // the shop asks the birth date first
    }

    // A stage left mid-way (the program closed in the game) is offered again at the next start, here
    // when the daily calendar (Option > Daily) closes; Yes goes back into it with the broken block kept, and the
    // marks a drag took off again off. Both runs talk to one server the test holds.
    [Fact]
    public void InterruptedPlayContinuesAtTheNextStart()
    {
        string data = NewData();
        GameServer.Server.Start();
        try
        {
            string first = Play.LastShow(Play.Run(Play.ToHomeAfterTutorials + ToWorldMap + ToGame + Play.StageTutorial + SkipGameTutorial + "tap Nemo/Puzzle 0 0\nwait 1\n"
                + "tap Paint\nwait 1\ntap Nemo/Puzzle 0 4\nwait 1\ntap Nemo/Puzzle 1 4\nwait 1\ndrag 244 382 340 382\nrelease\nwait 1\nshow", "--no-server", "--data", data));
            string cell = first.Substring(first.IndexOf("Nemo/Puzzle 0 0"), 30);
            Assert.DoesNotContain("block_sample_3", cell);
            Assert.Contains("Nemo/Puzzle 1 4  [block_sample_3]", first);
            string o = Play.Run("wait 7\ntap Login\nwait 5\ntap Option\nwait 1\ntap Daily\nwait 2\ntap OkButton\nwait 2\nshow\ntap Ok button\nwait 6\nshow",
                "--no-server", "--data", data);
            string[] shows = o.Split("> show");
            Assert.Contains("TopPopUpframe description Label  \"Continue the stage you were playing?\"", shows[^2]);
            Assert.Contains("scene: game", shows[^1]);
            Assert.Contains(cell, shows[^1]);
            Assert.Contains("Nemo/Puzzle 1 4  [block_sample_3]", shows[^1]);
        }
        finally { GameServer.Server.Stop(); }
    }

    // A staff account (the server's "resident-tester", account level 2) taps the hidden test key at the
    // map's top; the key it types goes to the server, whose OK makes the game save and quit.
    [Fact]
    public void TestKeyIsSentAndTheGameQuits()
    {
        string data = NewData();
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "GUEST_LOGIN_ID\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes("resident-tester")) + "\n");
        string o = Play.Run(Play.ToHomeAfterTutorials + ToWorldMap + "drag 360 200 360 1100\nrelease\nwait 2\ntap CheatKey\nwait 1\nshow\n"
            + "type Input Back ABC\ntap Ok button\nwait 2\nscene", "--data", data);
        Assert.Contains("TopPopUpframe description Label  \"CKCK Bang\"", Play.LastShow(o));
        Assert.Contains("> tap Ok button", o);
        Assert.DoesNotContain("> scene", o.Substring(o.LastIndexOf("> show")));
    }
}
