namespace Crypto
{
    // The packet XOR step: bytes from offset to the end of the array are XORed in place
    // with a repeating key whose index counts from offset, so the step is payload-relative and is its own
    // inverse. The key is the project's own; the stand-in server uses the same one.
    public static class XOR
    {
        public static readonly byte[] Key = System.Text.Encoding.ASCII.GetBytes("NemoNemo-loopback-packet-key");

        public static void Encrypt(byte[] data, int offset)
        {
            for (int i = offset; i < data.Length; i++)
                data[i] ^= Key[(i - offset) % Key.Length];
        }
    }
}
