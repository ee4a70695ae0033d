/*
 * Decodes binary packets into argument arrays, driven by a format string with one type code per
 * value. The reader uses BinaryReader, which reads little-endian integers; with Encoding.Unicode
 * each character of a string code is read as UTF-16 until a null terminator. Both readers return
 * the byte offset just past the last field read, so a caller can continue decoding from there. The
 * file also holds the server-selection enum and the handler delegate used for packet dispatch.
 */
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using System.Security.Cryptography;

using nsNetwork;

namespace nsNetwork
{
    public partial class Connector
    {

        /// <summary>
        /// Fills args in order from offset. Codes: b = byte, w = Int16, D or d = Int32, I = Int64,
        /// s = null-terminated string, a space is skipped and '\0' stops. args must have a slot for
        /// each value; reading past the packet end throws.
        /// </summary>
        public int ReadPacket(byte[] packet, int offset, string format, ref object[] args)
        {
            #region ReadPacket
            MemoryStream memoryStream = new MemoryStream(packet);
            BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.Unicode);

            if (offset != 0)
            {
                // The reader starts at the caller's offset, so consecutive calls can walk one
                // packet.
                binaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
            }

            int nStrSize = 0;
            // Scratch buffer for a string's characters. It is reallocated to SEND_BUFFER_SIZE
            // after each string so its size does not carry over.
            char[] arrData = new char[SEND_BUFFER_SIZE];
            string str = null;
            int argCount = 0;

            foreach (char c in format)
            {
                if (c.Equals('b') || c.Equals('B'))
                {
                    args[argCount++] = binaryReader.ReadByte();
                    offset++;
                }
                else if (c.Equals('w') || c.Equals('W'))
                {
                    args[argCount++] = binaryReader.ReadInt16();
                    offset += 2;
                }
                else if (c.Equals('D') || c.Equals('d'))
                {
                    args[argCount++] = binaryReader.ReadInt32();
                    offset += 4;
                }
                else if (c.Equals('I'))
                {
                    args[argCount++] = binaryReader.ReadInt64();
                    offset += 8;
                }
                else if (c.Equals('s') || c.Equals('S'))
                {
                    nStrSize = 0;

                    // Reads characters until '\0' and doubles the buffer whenever it is full, so a
                    // string may be longer than the initial capacity.
                    while (true)
                    {
                        if (nStrSize >= arrData.Length)
                        {
                            Array.Resize(ref arrData, Math.Max(1, arrData.Length * 2));
                        }

                        arrData[nStrSize] = binaryReader.ReadChar();

                        if (arrData[nStrSize].Equals('\0'))
                        {
                            str = new string(arrData, 0, nStrSize);
                            args[argCount++] = str;
                            str = null;
                            arrData = new char[SEND_BUFFER_SIZE];
                            break;
                        }

                        ++nStrSize;
                    }

                    // Each character takes two bytes, plus two for the terminator: "AB" gives
                    // nStrSize 2 and advances 6. With format "bDs" from offset 0 the result is 1 +
                    // 4 + 6 = 11. The seek resynchronises the stream to that offset.
                    offset += nStrSize * sizeof(Char) + sizeof(Char);
                    binaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
                }
                else if (c.Equals('m') || c.Equals('M'))
                {
                    args[argCount++] = binaryReader.ReadBytes((int)args[argCount++]);
                    offset += (int)args[argCount - 1];
                }
                else if (c.Equals(' '))
                {
                    // Spaces only separate codes and consume no bytes.
                    continue;
                }
                else if (c.Equals('\0'))
                {
                    break;
                }
                else
                {
                    // An unknown code logs, closes the reader and returns 0 instead of an offset.
                    MyDebug.Log (string.Format ("Error.ReadPacket: Abnormal Type({0})", c));
                    binaryReader.Close();
                    memoryStream.Close();
                    return 0;
                }
            }

            binaryReader.Close();
            memoryStream.Close();
            return offset;
            #endregion
        }

        /// <summary>
        /// Same decoding as ReadPacket; the only difference is a fixed 1024-character starting
        /// string buffer.
        /// </summary>
        public int ReadBigPacket(byte[] packet, int offset, string format, ref object[] args)
        {
            #region ReadBigPacket
            MemoryStream memoryStream = new MemoryStream(packet);
            BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.Unicode);

            if (offset != 0)
            {
                binaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
            }

            int nStrSize = 0;
            char[] arrData = new char[1024];
            string str = null;
            int argCount = 0;

            foreach (char c in format)
            {
                if (c.Equals('b') || c.Equals('B'))
                {
                    args[argCount++] = binaryReader.ReadByte();
                    offset++;
                }
                else if (c.Equals('w') || c.Equals('W'))
                {
                    args[argCount++] = binaryReader.ReadInt16();
                    offset += 2;
                }
                else if (c.Equals('D') || c.Equals('d'))
                {
                    args[argCount++] = binaryReader.ReadInt32();
                    offset += 4;
                }
                else if (c.Equals('I'))
                {
                    args[argCount++] = binaryReader.ReadInt64();
                    offset += 8;
                }
                else if (c.Equals('s') || c.Equals('S'))
                {
                    nStrSize = 0;

                    while (true)
                    {
                        if (nStrSize >= arrData.Length)
                        {
                            Array.Resize(ref arrData, Math.Max(1, arrData.Length * 2));
                        }

                        arrData[nStrSize] = binaryReader.ReadChar();

                        if (arrData[nStrSize].Equals('\0'))
                        {
                            str = new string(arrData, 0, nStrSize);
                            args[argCount++] = str;
                            str = null;
                            arrData = new char[1024];
                            break;
                        }

                        ++nStrSize;
                    }

                    offset += nStrSize * sizeof(Char) + sizeof(Char);
                    binaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
                }
                else if (c.Equals('m') || c.Equals('M'))
                {
                    args[argCount++] = binaryReader.ReadBytes((int)args[argCount++]);
                    offset += (int)args[argCount - 1];
                }
                else if (c.Equals(' '))
                {
                    continue;
                }
                else if (c.Equals('\0'))
                {
                    break;
                }
                else
                {
                    MyDebug.Log (string.Format ("Error.ReadPacket: Abnormal Type({0})", c));
                    binaryReader.Close();
                    memoryStream.Close();
                    return 0;
                }
            }

            binaryReader.Close();
            memoryStream.Close();
            return offset;
            #endregion
        }

        /// <summary>
        /// Numbers the four servers from 0 to 3; connect_size equals the server count, 4.
        /// </summary>
        public enum ConnectServer
        {
            connect_gameServer,
            connect_rankServer,
            connect_authServer,
            connect_pvpServer,
            connect_size,
            Static = connect_gameServer, MatchServer = connect_gameServer, LoginRankServer = connect_rankServer, // game server's PvP numbers; rank server's
        }

        /// <summary>
        /// Handler that receives a message's payload bytes, the same call shape popQueue uses on
        /// each RecvProcs entry.
        /// </summary>
        public delegate void ProcessCommand(byte[] packetData);
    }
}
