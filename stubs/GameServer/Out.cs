// Stand-in for the game's servers: an answer being put together (format letters and their values), sent as
// one frame through Conn.Send.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    sealed class Out
    {
        readonly StringBuilder format = new StringBuilder();
        readonly List<object> args = new List<object>();

        public Out(params object[] first) { if (first.Length > 0) Add("d", first); }

        public Out Add(string letters, params object[] values)
        {
            format.Append(letters);
            args.AddRange(values);
            return this;
        }

        public void Send(Conn c, int type) { c.Send(type, format.ToString(), args.ToArray()); }

        // Fixed-size records ("m" fields) as the client's BinaryReader reads them.
        public static byte[] Record(params object[] fields)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            foreach (object f in fields)
            {
                if (f is long) w.Write((long)f);
                else if (f is int) w.Write((int)f);
                else if (f is short) w.Write((short)f);
                else if (f is byte) w.Write((byte)f);
                else if (f is byte[]) w.Write((byte[])f);
            }
            return ms.ToArray();
        }

        // A UTF-16 string in a NUL-padded block of the given byte size.
        public static byte[] Text(string s, int size)
        {
            byte[] b = new byte[size];
            byte[] t = Encoding.Unicode.GetBytes(s ?? "");
            System.Array.Copy(t, b, System.Math.Min(t.Length, size - 2));
            return b;
        }
    }
}
