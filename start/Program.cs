// start: boots the game as the Unity player would and reads the host's typed commands from standard input.
//   start [--no-server] [--data DIR] [--resources DIR] [--log]
// --no-server leaves the stand-in game server out (connect to one started elsewhere), --data keeps the
// player's saved preferences in DIR (default: a fresh folder per run), --resources loads the game's data
// (design tables, environment, game config) from DIR instead of the shipped copy, --log prints the
// game's debug log to standard error.
using System;
using System.IO;

static class Program
{
    static int Main(string[] args)
    {
        bool server = true, log = false;
        string data = null, resources = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--no-server") server = false;
            else if (args[i] == "--log") log = true;
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--resources" && i + 1 < args.Length) resources = args[++i];
            else
            {
                Console.Error.WriteLine("usage: start [--no-server] [--data DIR] [--resources DIR] [--log]");
                return 2;
            }
        }
        string temp = null;
        if (data == null)
        {
            temp = Path.Combine(Path.GetTempPath(), "nemo-start-" + Guid.NewGuid().ToString("N"));
            data = temp;
        }
        try
        {
            Host.Boot(server, data, log, resources);
            string line;
            while ((line = Console.In.ReadLine()) != null)
                if (!Host.Run(line)) break;
        }
        finally
        {
            Host.Shutdown();
            if (temp != null && Directory.Exists(temp)) Directory.Delete(temp, true);
        }
        return 0;
    }
}
