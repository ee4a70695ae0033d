using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// In-game items, the active-skill check and pause / leave on the stage-1 board,
// each run from the start. A new guest holds 3 of each item (potion, hint, bomb) and 100 medals.
public class ItemTests
{
    static readonly string ToStage = "\ntap worldMap\nwait 4\ntap Stage 1\nwait 2\ntap Start\nwait 2\ntap Party/Start\nwait 6\n" + Play.StageTutorial + "tap TutorialObj\nwait 1\n";
    const string UsePotion = "tap Potion\nwait 1\ntap item Use button\nwait 1\n";

    static int Count(string text, string what) { return Regex.Matches(text, Regex.Escape(what)).Count; }

    // Each item's Use (270 answered with the count left), the bomb breaking the cell it is dropped
    // on, the hint revealing one more block to break.
    [Fact]
    public void PotionBombAndHintAreUsedUp()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + ToStage + UsePotion + "tap Bomb\nwait 1\ntap item Use button\nwait 1\ntap Puzzle 2 2\nwait 2\nshow\n"
            + "tap Vision\nwait 1\ntap item Use button\nwait 2\nshow", "--log");
        string hint = Play.LastShow(output), bomb = Play.LastShow(output.Substring(0, output.Length - hint.Length));
        Assert.Matches("Puzzle 2 2  \\[(crash|shield)_block\\]", bomb);
        Assert.Equal(Count(bomb, "[crash_block]") + 1, Count(hint, "[crash_block]"));
        foreach (string item in new[] { "Potion", "Bomb", "Vision" }) Assert.Contains(item + " Count Label  \"x2\"", hint);
        foreach (int id in new[] { 11, 13, 12 }) Assert.Contains("ItemID : " + id + " , itemCount : 2", output);
    }

    // A bomb armed, pressed beside the board (its row hints) and let go over a cell is used there and sent as used.
    [Fact]
    public void BombReleasedOverTheBoardIsSentAsUsed()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + ToStage + "tap Bomb\nwait 1\ntap item Use button\nwait 1\n"
            + "touch 100 574\nwait 0.2\ndrag 100 574 436 574\nwait 0.2\nrelease\nwait 2\nshow", "--log");
        Assert.Matches("Puzzle 2 2  \\[(crash|shield)_block\\]", Play.LastShow(output));
        Assert.Contains("ItemID : 13 , itemCount : 2", output);
    }

    // The quick shop (271): three potions for 8 medals; the count on the HUD is the server's.
    [Fact]
    public void QuickShopBuysPotionsWithMedals()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + ToStage + "tap Potion\nwait 1\ntap item Buy button\nwait 1\ntap Quick Shop item : 2\nwait 1\nshow\n"
            + "tap Ok button\nwait 2\nshow");
        string done = Play.LastShow(output);
        Assert.Contains("description Label  \"Potion x3\\nCost 8 medals\"", output.Substring(0, output.Length - done.Length));
        Assert.Contains("description Label  \"Potion purchase complete.\"", done);
        Assert.Contains("Medal/Count  \"Medals 92\"", done);
        Assert.Contains("Potion Count Label  \"x6\"", done);
    }

    // The line clear: the booster chosen in the stage popup sweeps the hint lines once play begins; a tap
    // stops the sweep and breaks the blocks of the line it stopped on.
    [Fact]
    public void LineClearBoosterBreaksTheChosenLine()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + ToStage.Replace("tap Start\n", "tap Quick Shop item : 1\nwait 1\ntap Start\n") + "show\ntap Line Clear Choice\nwait 4\nshow");
        string after = Play.LastShow(output);
        Assert.Contains("UI/Line Clear Choice  (button)", Play.LastShow(output.Substring(0, output.Length - after.Length)));
        Assert.DoesNotContain("Line Clear Choice", after);
        Assert.Matches("Nemo/Puzzle \\d \\d(/crashing)?  \\[crash(ing)?_block\\]", after);
    }

    // With no potion left, the tooltip's Use is greyed and does nothing.
    [Fact]
    public void NoPotionLeftCannotBeUsed()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + ToStage + UsePotion + UsePotion + UsePotion + "tap Potion\nwait 1\nshow\ntap item Use button\nwait 1\nshow", "--log");
        Assert.Contains("ToolTip/item Use button  [pz_item_button_01]\n", Play.LastShow(output).Replace("\r", ""));
        Assert.Contains("Potion Count Label  \"x0\"", Play.LastShow(output));
        Assert.Equal(3, Count(output, "ItemID : 11 ,"));
    }

    // Six breaks in a row on the stage-1 board reached by the walk; what shows once the combo has ended.
    static string SixBreaks(string walk, string leader, out string log)
    {
        var s = new Play.Session("--log");
        string board;
        using (s)
        {
            board = Play.LastShow(s.Send(Play.ToHomeAfterTutorials + walk + ToStage + "show"));
            Assert.Contains("My Character  [" + leader + "]", board);
            board = Play.LastShow(s.Send(string.Join("\n", Play.Filled(board).Take(6).Select(c => "tap Puzzle " + c.x + " " + c.y)) + "\nwait 4\nshow"));
            // The log up to a second after the server's answer, before the quit closes the connections.
            for (int i = 0; i < 30 && !s.Log.Contains(">>> [RecvSkillValidation]"); i++) s.Send("wait 1");
            s.Send("wait 1");
            log = s.Log;
        }
        return board;
    }

    // Tsuchi (active skill "row breaker", every 6 combo at level 1) leads party 1; six breaks in a row
    // end in a skill block, checked by the server (355: 0, play goes on).
    [Fact]
    public void ActiveSkillComboMakesASkillBlock()
    {
        const string Cell = "tap inventory/list/grid/inventoryItem/item";
        string shown = SixBreaks("tap character\nwait 3\n" + Cell + "1/1\nwait 1\ntap change\nwait 1\ntap party3rd\nwait 1\n"
            + Cell + "3/3\nwait 1\ntap change\nwait 1\ntap party1st\nwait 1\ntap quitButton\nwait 3", "c3", out string log);
        Assert.Contains("SkillBlock/Skill  [skill_103]", shown);
        Assert.Contains("scene: game", shown);
        Assert.DoesNotContain("MsgBox", shown);
        string answer = log.Substring(log.IndexOf(">>> [RecvSkillValidation]"));   // throws if no answer came
        Assert.DoesNotContain("fnDisconnect() - connect_gameServer", answer);
    }

    // Pause, resume (Top), the hint page (Center), leave (Bottom, then Yes) to the world map.
    [Fact]
    public void PauseResumesShowsHintAndLeaves()
    {
        string output = Play.Run(Play.ToHomeAfterTutorials + ToStage + "tap Pause\nwait 1\nshow\ntap Top\nwait 1\nshow\ntap Pause\nwait 1\ntap Center\nwait 1\nshow\n"
            + "tap WebView/Close\nwait 1\ntap Bottom\nwait 1\nshow\ntap Yes\nwait 5\nshow");
        string[] shows = output.Split("> show").Skip(output.Split("> show").Length - 5).ToArray();
        Assert.Contains("Stop/Bottom/Label  \"Leave\"", shows[0]);
        Assert.DoesNotContain("Stop/", shows[1]);
        Assert.Contains("web page: http://127.0.0.1/hint", shows[2]);
        Assert.Contains("\"Leave this stage?\"", shows[3]);
        Assert.Contains("scene: worldMap", shows[4]);
    }
}
