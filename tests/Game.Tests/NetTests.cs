using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The client's framing (WritePacket/ReadPacket) with the XOR step as DoSend and the receive loop apply it,
// and what an error answer does to the connection.
public class NetTests
{
    [Fact]
    public void FramedPacketReadsBackAfterTheXorStep()
    {
        nsNetwork.Connector net = new nsNetwork.Connector();
        byte[] packet = new byte[128];
        int count = net.WritePacket(packet, 0, 124, "bwdIs", (byte)3, (short)-2, 70000, 5000000000L, "Haru") + 1;
        // A field appended to the packet so far, from the last call's result, follows it whole.
        count = net.WritePacket(packet, count - 1, 124, "d", 7) + 1;
        Crypto.XOR.Encrypt(packet, 4);

        ushort size = BitConverter.ToUInt16(packet, 0);
        Assert.Equal(count, size);
        Assert.Equal(124, BitConverter.ToUInt16(packet, 2));
        byte[] payload = new byte[size - 4];
        Array.Copy(packet, 4, payload, 0, payload.Length);
        Crypto.XOR.Encrypt(payload, 0);

        object[] args = new object[6];
        net.ReadPacket(payload, 0, "bwdIsd", ref args);
        Assert.Equal(new object[] { (byte)3, (short)-2, 70000, 5000000000L, "Haru", 7 }, args);
    }

    // An error answer code records its reason and drops the game connection, which then reconnects and
    // reloads. Here the client's data is older than the server's: stage 1 costs 1 stamina on the client
    // but 9 on the server, so the server refuses the start of a player holding 6 (ANS_ERR_SINGLE_NOT_START);
    // the player stays on the world map with nothing spent.
    [Fact]
    public void RefusedStageStartDisconnectsWithItsReasonAndReconnects()
    {
        string res = Path.Combine(Path.GetTempPath(), "net-res-" + Guid.NewGuid().ToString("N"));
        string from = Path.Combine(AppContext.BaseDirectory, "Resources");
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(res, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        string stages = Path.Combine(res, "XML", "MainStage.xml");
        string text = File.ReadAllText(stages), changed = new Regex("(<Row id=\"1\" [^>]*stamina=\")1\"").Replace(text, "${1}9\"", 1);
        Assert.NotEqual(text, changed);
        File.WriteAllText(stages, changed);
        string output;
        GameServer.Server.Start(Path.Combine(res, "XML", "GameConfig.xml"));
        try { output = Play.Run(Play.ToHomeAfterTutorials + "tap worldMap\nwait 4\ntap Stage 1\nwait 2\ntap Start\nwait 2\ntap Party/Start\nwait 6\nshow", "--no-server", "--log"); }
        finally { GameServer.Server.Stop(); Directory.Delete(res, true); }
        string refused = "RecvSingleStart Error : " + (int)nsNetwork.ANSWER.ANS_ERR_SINGLE_NOT_START;
        Assert.Contains(refused, output);
        string after = output.Substring(output.IndexOf("SendSingleStart"));
        Assert.Contains("fnDisconnect() - connect_gameServer", after);
        Assert.Contains(">>> [RecvConnect]", after.Substring(after.IndexOf(refused)));
        string show = Play.LastShow(output);
        Assert.Contains("scene: worldMap", show);
        Assert.Contains("\"Stamina 6 / 6\"", show);
    }
}
