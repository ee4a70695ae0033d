// Runs the program as the README starts it (start, fed typed commands on standard input, with its stand-in
// server) and returns what it printed, so each test drives the game the way a player does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // The README's example: a new guest player from the start to the home screen.
    public static readonly string ToHome = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "walk-home.txt"));

    // On from there the short way through the guided tutorials (the gacha's free draw, Home2, character and enchant
    // skipped, the guide page closed) back to home, with no tutorial left and the day's login reward and calendar
    // closed, so nothing lies over the home screen.
    public static readonly string ToHomeAfterTutorials = ToHome + "\ntap gacha\nwait 3\ntap TutorialObj\nwait 3\ntap TutorialObj\nwait 1\n"
        + "tap TutorialObj/TutorialObject/Item0\nwait 1\ntap TutorialObj/TutorialObject/Buy\nwait 5\ntap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\n"
        + "tap TutorialObj/TutorialObject/Close\nwait 2\ntap TutorialObj\nwait 1\ntap TutorialObj/TutorialObject/home\nwait 3\n"
        + "tap TutorialObj\nwait 1\ntap TutorialObj\nwait 1\ntap TutorialObj/TutorialObject/character\nwait 3\n"
        + "tap Skip\nwait 1\ntap Yes\nwait 1\ntap Skip\nwait 1\ntap Yes\nwait 1\ntap TutorialObj/TutorialObject/quitButton\nwait 4\ntap WebView/Close\nwait 1\n"
        + "tap Ok button\nwait 2\ntap OkButton\nwait 2\n";

    // The stage tutorial a new player meets on stage 1 (MainStage.xml tutorial 4): nine taps on its touch plane,
    // each once the step's hold time has passed; then the stage's ready-go and its guide (TutorialObj) follow.
    public static readonly string StageTutorial = string.Concat(Enumerable.Repeat("tap Touch Plane\nwait 2.5\n", 9));

    public static string Run(string commands, params string[] args)
    {
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "start.dll"));
        foreach (string a in args) psi.ArgumentList.Add(a);
        using (Process p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(300000)) p.Kill(true);
            return output + err.Result;
        }
    }

    // What the last `show` printed.
    public static string LastShow(string output)
    {
        int i = output.LastIndexOf("> show");
        return i < 0 ? "" : output.Substring(i);
    }

    // The filled cells of the board whose hints are shown (column hints X, row hints Y): each row's pattern among
    // those its hint allows, such that the columns' runs so far begin their hints (and match them at the end).
    static int[] Runs(IEnumerable<bool> line)
    {
        return string.Concat(line.Select(b => b ? '1' : '0')).Split('0', StringSplitOptions.RemoveEmptyEntries).Select(r => r.Length).ToArray();
    }

    public static (int x, int y)[] Filled(string show)
    {
        int[] Hint(string axis, int i) => Regex.Match(show, "Hint " + axis + " Label " + i + "  \"([^\"]*)\"").Groups[1].Value
            .Split(new[] { ' ', '\\', 'n' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).Where(n => n > 0).ToArray();
        int nx = Regex.Matches(show, "Hint X Label \\d+  ").Count, ny = Regex.Matches(show, "Hint Y Label \\d+  ").Count;
        int[][] hx = Enumerable.Range(0, nx).Select(x => Hint("X", x)).ToArray(), hy = Enumerable.Range(0, ny).Select(y => Hint("Y", y)).ToArray();
        // A cell already broken is filled, a cell already missed (a board with more than one answer) is empty.
        bool Shown(int x, int y, string sprite) => show.Contains("/Puzzle " + x + " " + y + "  [" + sprite + "]");
        int[][] options = hy.Select((h, y) => Enumerable.Range(0, 1 << nx).Where(b => Runs(Enumerable.Range(0, nx).Select(x => (b >> x & 1) == 1)).SequenceEqual(h)
            && Enumerable.Range(0, nx).All(x => !Shown(x, y, (b >> x & 1) == 1 ? "fail_block" : "crash_block"))).ToArray()).ToArray();
        int[] rows = new int[ny];
        bool Fits(int y) => Enumerable.Range(0, nx).All(x =>
        {
            int[] got = Runs(Enumerable.Range(0, y + 1).Select(r => (rows[r] >> x & 1) == 1));
            bool open = y + 1 < ny && (rows[y] >> x & 1) == 1;
            return y + 1 == ny ? got.SequenceEqual(hx[x])
                : got.Length <= hx[x].Length && got.Select((g, i) => open && i == got.Length - 1 ? g <= hx[x][i] : g == hx[x][i]).All(ok => ok);
        });
        bool Search(int y) => y == ny || options[y].Any(b => { rows[y] = b; return Fits(y) && Search(y + 1); });
        Assert.True(Search(0), show);
        return Enumerable.Range(0, nx * ny).Select(i => (x: i % nx, y: i / nx)).Where(c => (rows[c.y] >> c.x & 1) == 1).ToArray();
    }

    // The program as Run starts it, fed a batch of commands at a time, so a test can read the screen
    // (a board's hints, a server's state) before its next move; Send returns once the batch has run.
    public sealed class Session : IDisposable
    {
        readonly Process p;
        readonly StringBuilder output = new StringBuilder();
        public string Output { get { return output.ToString(); } }
        readonly StringBuilder log = new StringBuilder();
        // What the program wrote to standard error (the game's log with --log), whole once disposed.
        public string Log { get { lock (log) return log.ToString(); } }

        public Session(params string[] args)
        {
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "start.dll"));
            foreach (string a in args) psi.ArgumentList.Add(a);
            p = Process.Start(psi);
            p.ErrorDataReceived += (o, e) => { lock (log) log.AppendLine(e.Data); };
            p.BeginErrorReadLine();
        }

        // Runs the commands; returns what they printed.
        public string Send(string commands)
        {
            int from = output.Length;
            p.StandardInput.Write(commands + "\ntap __end_of_batch__\n");
            p.StandardInput.Flush();
            string line;
            while ((line = p.StandardOutput.ReadLine()) != null)
            {
                output.AppendLine(line);
                if (line == "> tap __end_of_batch__") { output.AppendLine(p.StandardOutput.ReadLine()); break; }
            }
            return output.ToString(from, output.Length - from);
        }

        public void Dispose()
        {
            try { p.StandardInput.Write("quit\n"); p.StandardInput.Close(); } catch (IOException) { }
            if (!p.WaitForExit(60000)) p.Kill(true);
            else p.WaitForExit();
            p.Dispose();
        }
    }
}
