using System;
using Xunit;

// The client's framing (WritePacket/ReadPacket) with the XOR step as DoSend and the receive loop apply it.
public class NetTests
{
    [Fact]
    public void FramedPacketReadsBackAfterTheXorStep()
    {
        nsNetwork.Connector net = new nsNetwork.Connector();
        byte[] packet = new byte[128];
        int count = net.WritePacket(packet, 0, 124, "bwdIs", (byte)3, (short)-2, 70000, 5000000000L, "Haru") + 1;
        Crypto.XOR.Encrypt(packet, 4);

        ushort size = BitConverter.ToUInt16(packet, 0);
        Assert.Equal(count, size);
        Assert.Equal(124, BitConverter.ToUInt16(packet, 2));
        byte[] payload = new byte[size - 4];
        Array.Copy(packet, 4, payload, 0, payload.Length);
        Crypto.XOR.Encrypt(payload, 0);

        object[] args = new object[5];
        net.ReadPacket(payload, 0, "bwdIs", ref args);
        Assert.Equal(new object[] { (byte)3, (short)-2, 70000, 5000000000L, "Haru" }, args);
    }
}
