using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Single play of stage 1 from the start and the board rules of MakePuzzle, played
// by taps on the board's cells; the board is read from its printed hints.
public class PuzzleTests
{
    internal static readonly string ToGame = "\ntap worldMap\nwait 4\ntap Stage 1\nwait 2\ntap Start\nwait 2\ntap Party/Start\nwait 6\n" + Play.StageTutorial + "tap TutorialObj\nwait 1\nshow";

    static readonly designData Design = DesignTests.Load();

    static designData.stDesignStage Stage1 { get { return Design.m_dicDesignMainStage[1].m_dicDesignStage[1]; } }

    // A line's hint: the lengths of its runs of cells to break ("0" for none).
    static string Runs(Func<int, bool> filled, string separator)
    {
        string line = new string(Enumerable.Range(0, 5).Select(i => filled(i) ? '1' : '0').ToArray());
        string[] runs = Regex.Matches(line, "1+").Select(m => m.Length.ToString()).ToArray();
        return runs.Length == 0 ? "0" : string.Join(separator, runs);
    }

    // The fixed puzzle of stage 1's design group whose column and row hints the board shows.
    internal static designData.stDesignFixedPuzzle Solve(string board)
    {
        foreach (short index in Design.m_dicDesignStageFixedPuzzleIndex[Stage1.m_tPuzzleGroup])
        {
            designData.stDesignFixedPuzzle p = Design.m_dicDesignFixedPuzzle[index];
            if (Enumerable.Range(0, 5).All(i =>
                board.Contains("Puzzle Hint X Label " + i + "  \"" + Runs(y => p.isCrash(i, y), "\\n") + "\"")
                && board.Contains("Puzzle Hint Y Label " + i + "  \"" + Runs(x => p.isCrash(x, i), " ") + "\"")))
                return p;
        }
        throw new Exception("the board's hints match no fixed puzzle of stage 1:\n" + board);
    }

    internal static (int x, int y)[] Cells(designData.stDesignFixedPuzzle p, bool filled)
    {
        return Enumerable.Range(0, 25).Select(i => (x: i % 5, y: i / 5)).Where(c => p.isCrash(c.x, c.y) == filled).ToArray();
    }

    static int Hp(string show, string side)
    {
        return int.Parse(Regex.Match(show, "stat/" + side + "/hp/label  \"(?:HP )?(\\d+)\"").Groups[1].Value);
    }

    internal static string Tap((int x, int y) c, double wait) { return "tap Puzzle " + c.x + " " + c.y + "\nwait " + wait + "\nshow"; }

    // Breaks empty cells one by one until the player's HP reaches 0 and the revive offer opens.
    static string Lose(Play.Session game, designData.stDesignFixedPuzzle p)
    {
        foreach (var c in Cells(p, false))
        {
            string shown = Play.LastShow(game.Send(Tap(c, 1.5)));
            if (shown.Contains("TopPopUp")) return shown;
        }
        throw new Exception("HP never reached 0:\n" + game.Output);
    }

    // The hints are those of a stage-1 puzzle; breaking a filled cell hurts the
    // monster, breaking it again changes nothing, and breaking an empty cell costs
    // the stage's wrong damage (MainStage.xml, as BattleCalculation.getWrongDamage reads it for a normal stage).
    [Fact]
    public void BoardHintsCrashAndWrongCrash()
    {
        using (var game = new Play.Session())
        {
            string board = Play.LastShow(game.Send(Play.ToHomeAfterTutorials + ToGame));
            Assert.Contains("Object/UI/Puzzle Size  \"5 x 5\"", board);
            designData.stDesignFixedPuzzle p = Solve(board);
            var right = Cells(p, true)[0];
            string hit = Play.LastShow(game.Send(Tap(right, 2)));
            Assert.Contains("Puzzle " + right.x + " " + right.y + "  [crash_block]", hit);
            Assert.True(Hp(hit, "other") < Hp(board, "other"));
            Assert.Equal(Hp(hit, "other"), Hp(Play.LastShow(game.Send(Tap(right, 2))), "other"));

            string miss = hit;
            foreach (var c in Cells(p, false))   // the Guard skill may block one at random
            {
                miss = Play.LastShow(game.Send(Tap(c, 2)));
                Assert.Contains("Puzzle " + c.x + " " + c.y + "  [fail_block]", miss);
                if (Hp(miss, "my") != 3000) break;
            }
            Assert.Equal(3000 - Stage1.m_tWrongDamage, Hp(miss, "my"));
            // A potion heals what the wrong cell cost (Item.xml row 11's functionValue).
            Assert.Equal(3000, Hp(Play.LastShow(game.Send("tap Potion\nwait 1\ntap item Use button\nwait 2\nshow")), "my"));
        }
    }

    // Cell centres on the 720x1280 screen: 96-pixel cells from the board box's top-left (MakePuzzle.MakeLayout).
    static string Point((int x, int y) c) { return (244 + 96 * c.x) + " " + (766 - 96 * c.y); }

    // The win and the board rules: a line dragged and a tap right after count a combo; breaking every
    // filled cell clears the board, the stage is won and SendSingleEnd's answer fills the result popup; its
    // tap leads to the world map with the next stage.
    [Fact]
    public void ClearingTheBoardWinsWithRewards()
    {
        using (var game = new Play.Session())
        {
            designData.stDesignFixedPuzzle p = Solve(Play.LastShow(game.Send(Play.ToHomeAfterTutorials + ToGame)));
            var cells = Cells(p, true);
            var line = Enumerable.Range(0, 10).Select(l => Enumerable.Range(0, 5).Select(i => l < 5 ? (x: i, y: l) : (x: l - 5, y: i)).ToArray())
                .First(l => l.All(c => p.isCrash(c.x, c.y)));   // every stage-1 puzzle has a full row or column
            game.Send("drag " + Point(line[0]) + " " + Point(line[4]) + "\nrelease\nwait 0.5");
            string combo = Play.LastShow(game.Send(Tap(cells.Except(line).First(), 1.5)));
            Assert.Contains("Object/UI/Combo Number  \"2\"", combo);
            Assert.Contains("Object/UI/Score  \"610\"", combo);   // 5 x 100, then 110 for the combo's second step
            foreach (var c in cells.Except(line).Skip(1)) game.Send(Tap(c, 0.3));
            string result = Play.LastShow(game.Send("wait 8\nshow"));
            Assert.Contains("WinLoseFrame/ScoreLabel  \"Total score\"", result);
            Assert.Contains("PlayRecord CrashBlockCount  \"" + cells.Length + "\"", result);
            Assert.Matches("PlayRewardAmount  \"Gold \\+[1-9]", result);
            string stars = Regex.Match(result, "getStar/GetStar  \\[reward_star_0(\\d)\\]").Groups[1].Value;
            // A tap once the effects (the reward star's among them) have ended: the world map, stage 1
            // with its stars, stage 2 unlocked (lastStage 1) and its popup offered (isNextSingleStage).
            string map = Play.LastShow(game.Send("tap rewardBackGround\nwait 4\nshow"));
            Assert.Contains("Stage 1/Stage 1 Star  [stage_star_" + stars + "]", map);
            Assert.Contains("WorldMap_1/Stage 2  [stage_icon_01]", map);
            Assert.Contains("StagePopUp/Stage Label  \"Stage 2\"", map);
        }
    }

    // At HP 0 the revive is offered for the medal price of the game config; taking it (SendSingleRetry,
    // answered by the stand-in server) spends the medals and restores full HP, and play goes on: once the monster's
    // finishing blow has played out, a filled cell breaks again.
    [Fact]
    public void ReviveForMedalsRestoresHp()
    {
        using (var game = new Play.Session())
        {
            designData.stDesignFixedPuzzle p = Solve(Play.LastShow(game.Send(Play.ToHomeAfterTutorials + ToGame)));
            string offer = Lose(game, p);
            Assert.Contains("item Desc Label  \"Continue for " + Design.getGameConfig("RETRY_SINGLE_MEDAL_PRICE") + " medals?\"", offer);
            string revived = Play.LastShow(game.Send("tap Ok button\nwait 2\nshow"));
            Assert.Contains("Medal/Count  \"Medals 95\"", revived);
            Assert.Equal(3000, Hp(revived, "my"));
            Assert.DoesNotContain("TopPopUp", revived);
            var cell = Cells(p, true)[0];
            Assert.Contains("Puzzle " + cell.x + " " + cell.y + "  [crash_block]", Play.LastShow(game.Send(Tap(cell, 2))));
        }
    }

    // Declining the revive ends the stage lost; the result popup shows the lose rewards. The
    // offer is declined as built again after a look at its hint page.
    [Fact]
    public void DecliningTheReviveEndsTheStageLost()
    {
        using (var game = new Play.Session())
        {
            designData.stDesignFixedPuzzle p = Solve(Play.LastShow(game.Send(Play.ToHomeAfterTutorials + ToGame)));
            Lose(game, p);
            string result = Play.LastShow(game.Send("tap Ok button3\nwait 2\ntap Close\nwait 2\ntap Ok button2\nwait 6\nshow"));
            Assert.Contains("Medal/Count  \"Medals 100\"", result);
            Assert.Contains("WinLoseFrame/TotalScore  \"0\"", result);
            Assert.Contains("PlayRecord CrashBlockCount  \"0\"", result);
            Assert.Matches("PlayRewardAmount  \"Gold \\+[1-9]", result);
        }
    }
}
