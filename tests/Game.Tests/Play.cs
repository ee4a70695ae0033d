// Runs the program as the README starts it (start, fed typed commands on standard input, with its stand-in
// server) and returns what it printed, so each test drives the game the way a player does.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // The README's example: a new guest player from the start to the home screen.
    public static readonly string ToHome = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "walk-home.txt"));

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
}
