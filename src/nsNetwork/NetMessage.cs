/*
 * Holds a network message as a packet type plus a fixed byte buffer. The buffer is 1024 bytes, or
 * 61440 when isHuge is set.
 */
using UnityEngine;

namespace nsNetwork
{
    public class NetMessage
    {
        public ushort packetType;

        public byte[] packetData;

        public NetMessage(bool isHuge = false)
        {
            if (isHuge)
            {
                packetData = new byte[61440];
            }
            else
            {
                packetData = new byte[1024];
            }
            Init();
        }

        public void Init()
        {
            this.packetType = 0;
            // Init zeros the type and the whole buffer, so a reused message holds no earlier
            // bytes.
            System.Array.Clear(packetData, 0, packetData.Length);
        }
    }
}
