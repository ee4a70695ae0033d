namespace nsNetwork
{
    // The request number as the Send methods of Connector.PvpRequests pass it, (short)SEND_TYPE.X; the first-commit
    // WritePacket / WriteReceiptPacket take a UInt16.
    public partial class Connector
    {
        public int WritePacket(byte[] packet, int offset, short type, string format, params object[] args) { return WritePacket(packet, offset, (ushort)type, format, args); }
        public int WriteReceiptPacket(byte[] packet, int offset, short type, string format, params object[] args) { return WriteReceiptPacket(packet, offset, (ushort)type, format, args); }
    }
}
