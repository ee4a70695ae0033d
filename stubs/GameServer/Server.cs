// Stand-in for the game's servers (game, auth, rank, pvp): one process listening on 127.0.0.1 on the four
// ports of the shipped game config, with the client's framing (u16 length, u16 type, payload) and the game's
// own Crypto.XOR step and packet field encoding, one player's state in memory per user key, answering each
// request with the answer its Connector.Recv... handler reads. Start/Stop serve an in-process host or test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static partial class Server
    {
        internal static readonly object Gate = new object();
        static readonly List<TcpListener> listeners = new List<TcpListener>();
        static readonly List<Conn> conns = new List<Conn>();
        static readonly nsNetwork.Connector codec = new nsNetwork.Connector();
        static bool running;

        public static int Main(string[] args)
        {
            string config = null;
            for (int i = 0; i < args.Length; i++)
            {
                if ((args[i] == "--config" || args[i] == "-c") && i + 1 < args.Length) config = args[++i];
            }
            Start(config);
            Console.WriteLine("GameServer listening on 127.0.0.1 ports " + string.Join(", ", Ports) + " (Ctrl+C stops)");
            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.WaitOne();
            Stop();
            return 0;
        }

        public static IEnumerable<int> Ports { get { return Config.Ports.Values; } }

        // configPath: the game's GameConfig XML; null looks for the shipped one (output folder, then the source tree).
        // keepWorld: back up after a Stop with the players it had (a server that went down and came back).
        public static void Start(string configPath = null, bool keepWorld = false)
        {
            lock (Gate)
            {
                if (running) return;
                Config.Load(configPath);
                Design.Load(Config.ResourceDir);
                if (!keepWorld) World.Reset();
                try
                {
                    foreach (int port in new HashSet<int>(Config.Ports.Values))
                    {
                        TcpListener l = new TcpListener(IPAddress.Loopback, port);
                        l.Start();
                        listeners.Add(l);
                    }
                }
                catch
                {
                    foreach (TcpListener l in listeners) l.Stop();
                    listeners.Clear();
                    throw;
                }
                foreach (TcpListener l in listeners)
                {
                    TcpListener listener = l;
                    int port = ((IPEndPoint)l.LocalEndpoint).Port;
                    new Thread(() => AcceptLoop(listener, port)) { IsBackground = true, Name = "GameServer:" + port }.Start();
                }
                running = true;
                new Thread(TickLoop) { IsBackground = true, Name = "GameServer:tick" }.Start();
            }
        }

        public static void Stop()
        {
            List<Conn> open;
            lock (Gate)
            {
                if (!running) return;
                running = false;
                foreach (TcpListener l in listeners) l.Stop();
                listeners.Clear();
                open = new List<Conn>(conns);
                conns.Clear();
            }
            foreach (Conn c in open) c.Close();
        }

        // Once a second: what changes without a request is pushed to the players online, once their gift box is
        // loaded (104): a stamina point refilled (248 single, 106 PvP), a gift landing in the box (250: the day's
        // reward when the day turns, the system gifts when their time comes); the daily tower turns with the day.
        static void TickLoop()
        {
            while (true)
            {
                Thread.Sleep(1000);
                lock (Gate)
                {
                    if (!running) return;
                    World.NextDay();
                    foreach (World.SystemGift sg in World.SystemGifts)
                    {
                        if (sg.Sent || sg.Time > World.LocalNow) continue;
                        sg.Sent = true;
                        foreach (Player pl in World.ById.Values)
                            if (!World.IsResident(pl)) PushGift(pl, World.AddGift(pl, 0, 0, sg.Reward, 1));
                    }
                    foreach (Conn c in conns.ToArray())
                    {
                        Player pl = c.Player;
                        if (c.Kind != "game" || !c.GiftsLoaded || pl == null) continue;
                        int single = pl.ApSingle, multi = pl.ApMulti;
                        pl.Refill();
                        if (pl.ApSingle != single) c.Send(248, "wwI", (short)eItemType.item_type_single_ticket, pl.ApSingle, pl.ApSingleUpdate);
                        if (pl.ApMulti != multi)
                        {
                            Conn pvp = conns.Find(o => o.Player == pl && o.Kind == "pvp") ?? c;
                            pvp.Send(106, "wI", pl.ApMulti, pl.ApMultiUpdate);
                        }
                        Gift daily = DailyCheck(pl);
                        if (daily != null) PushGift(pl, daily);
                    }
                }
            }
        }

        static void PushGift(Player pl, Gift g)
        {
            if (g == null) return;
            foreach (Conn c in conns)
                if (c.Player == pl && c.Kind == "game" && c.GiftsLoaded) new Out(0).Add("b", 1).Add("IdwwdI", GiftFields(g)).Send(c, 250);
        }

        static void AcceptLoop(TcpListener l, int port)
        {
            while (true)
            {
                TcpClient client;
                try { client = l.AcceptTcpClient(); }
                catch { return; }
                client.NoDelay = true;
                Conn c = new Conn(client, Config.KindOf(port));
                lock (Gate) conns.Add(c);
                Thread t = new Thread(() => ReadLoop(c)) { IsBackground = true, Name = "GameServer:" + c.Kind };
                t.Start();
            }
        }

        static void ReadLoop(Conn c)
        {
            byte[] head = new byte[4];
            try
            {
                while (ReadFull(c.Stream, head, 4))
                {
                    int len = BitConverter.ToUInt16(head, 0);
                    ushort type = BitConverter.ToUInt16(head, 2);
                    if (len < 4) break;
                    byte[] payload = new byte[len - 4];
                    if (!ReadFull(c.Stream, payload, payload.Length)) break;
                    Crypto.XOR.Encrypt(payload, 0);
                    lock (Gate)
                    {
                        try { Handle(c, type, payload); }
                        catch (Exception e) { Console.Error.WriteLine("GameServer: request " + type + " failed: " + e.Message); }
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (Gate)
            {
                conns.Remove(c);
                if (c.Player != null && c.Kind == "game" && !conns.Exists(o => o.Player == c.Player && o.Kind == "game"))
                {
                    c.Player.Online = false;
                    c.Player.LogoutTime = DateTime.UtcNow;
                }
            }
            c.Close();
        }

        // A second login of the same player on the same server ends the first session: 6 "d" 1 (duplicate login)
        // tells that client, which then closes its connection.
        internal static void CloseOtherSessions(Conn c)
        {
            foreach (Conn o in conns.ToArray())
            {
                if (o == c || o.Player != c.Player || o.Kind != c.Kind) continue;
                o.Send(6, "d", 1);
            }
        }

        static bool ReadFull(Stream s, byte[] buf, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = s.Read(buf, got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        // Reads the request fields with the game's own ReadPacket (same letters as the client's WritePacket).
        internal static object[] Read(byte[] payload, string format)
        {
            int n = 0;
            foreach (char ch in format) if (ch != ' ') n++;
            object[] args = new object[n];
            codec.ReadPacket(payload, 0, format, ref args);
            return args;
        }

        // Writes one answer frame with the game's own WriteReceiptPacket, coercing each argument to the type
        // its letter needs, then applies the XOR step to the payload as the client's DoSend does.
        internal static byte[] Frame(ushort type, string format, object[] args)
        {
            object[] a = new object[args.Length];
            int i = 0;
            foreach (char ch in format)
            {
                switch (ch)
                {
                    case 'b': case 'B': a[i] = Convert.ToByte(args[i]); i++; break;
                    case 'w': case 'W': a[i] = Convert.ToInt16(args[i]); i++; break;
                    case 'd': case 'D': a[i] = Convert.ToInt32(args[i]); i++; break;
                    case 'I': a[i] = Convert.ToInt64(args[i]); i++; break;
                    case 's': case 'S': a[i] = (string)args[i] ?? ""; i++; break;
                    case 'm': case 'M': a[i] = (byte[])args[i]; i++; break;
                }
            }
            byte[] buf = new byte[1024];
            int len = codec.WriteReceiptPacket(buf, 0, type, format, a) + 1;
            byte[] frame = new byte[len];
            Array.Copy(buf, frame, len);
            Crypto.XOR.Encrypt(frame, 4);
            return frame;
        }
    }

    sealed class Conn
    {
        public readonly TcpClient Client;
        public readonly NetworkStream Stream;
        public readonly string Kind;
        public Player Player;
        public bool GiftsLoaded;   // the client holds the gift box (asked 104): gifts landing later are pushed (250)

        public Conn(TcpClient client, string kind)
        {
            Client = client;
            Stream = client.GetStream();
            Kind = kind;
        }

        public void Send(int type, string format, params object[] args)
        {
            byte[] frame = Server.Frame((ushort)type, format, args);
            try { lock (this) Stream.Write(frame, 0, frame.Length); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Close()
        {
            try { Client.Close(); } catch { }
        }
    }
}
