// Replacement for the SmartFox client: the wire codec shared with the stand-in server, and a namespace the client imports without using its types.
using System;
using System.IO;
using System.Text;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
    // Each message is a 4-byte big-endian length followed by an SFSObject as UTF-8 JSON (SFSObject.ToWire).
    public static class WireCodec
    {
        public static void Write(Stream s, SFSObject msg, object writeLock)
        {
            byte[] body = Encoding.UTF8.GetBytes(msg.ToWire());
            byte[] frame = new byte[body.Length + 4];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Array.Copy(body, 0, frame, 4, body.Length);
            lock (writeLock)
            {
                s.Write(frame, 0, frame.Length);
                s.Flush();
            }
        }

        // Returns null when the stream ends.
        public static SFSObject Read(Stream s)
        {
            byte[] head = ReadExactly(s, 4);
            if (head == null)
            {
                return null;
            }
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            byte[] body = ReadExactly(s, length);
            if (body == null)
            {
                return null;
            }
            return SFSObject.FromWire(Encoding.UTF8.GetString(body));
        }

        static byte[] ReadExactly(Stream s, int count)
        {
            byte[] buf = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = s.Read(buf, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buf;
        }
    }
}

namespace Sfs2X.Logging
{
    internal class Logger
    {
    }
}
