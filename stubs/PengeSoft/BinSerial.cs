// Stand-in for the maker's framework (PengeSoft.Data), which can't be had: rebuilt from what the
// project's files call. Positional binary serialisation: no names or markers in the stream, only
// values in the order written. Strings carry their UTF-8 length (-1 for null).
using System;
using System.IO;
using System.Text;

namespace PengeSoft.Data
{
    public static class BinSerial
    {
        private static void Write(Stream s, byte[] data)
        {
            s.Write(data, 0, data.Length);
        }

        private static byte[] Read(Stream s, int count)
        {
            byte[] data = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = s.Read(data, done, count - done);
                if (n <= 0) throw new EndOfStreamException();
                done += n;
            }
            return data;
        }

        public static void WriteToStream(Stream s, string v)
        {
            if (v == null)
            {
                WriteToStream(s, -1);
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(v);
            WriteToStream(s, data.Length);
            Write(s, data);
        }

        public static void WriteToStream(Stream s, int v)
        {
            Write(s, BitConverter.GetBytes(v));
        }

        public static void WriteToStream(Stream s, double v)
        {
            Write(s, BitConverter.GetBytes(v));
        }

        public static void WriteToStream(Stream s, bool v)
        {
            s.WriteByte(v ? (byte)1 : (byte)0);
        }

        public static void WriteToStream(Stream s, DateTime v)
        {
            Write(s, BitConverter.GetBytes(v.ToBinary()));
        }

        public static void WriteToStream(Stream s, DataPacket v)
        {
            v.SaveToStream(s);
        }

        /// <summary>Loads into the existing packet.</summary>
        public static void ReadFromStream(Stream s, DataPacket v)
        {
            v.LoadFromStream(s);
        }

        /// <summary>Reads a string, int, double, bool or DateTime, by the variable's type.</summary>
        public static void ReadFromStream<T>(Stream s, ref T v)
        {
            object o;
            if (typeof(T) == typeof(string)) o = ReadString(s);
            else if (typeof(T) == typeof(int)) o = BitConverter.ToInt32(Read(s, 4), 0);
            else if (typeof(T) == typeof(double)) o = BitConverter.ToDouble(Read(s, 8), 0);
            else if (typeof(T) == typeof(bool)) o = Read(s, 1)[0] != 0;
            else if (typeof(T) == typeof(DateTime)) o = DateTime.FromBinary(BitConverter.ToInt64(Read(s, 8), 0));
            else throw new NotSupportedException(typeof(T).FullName);
            v = (T)o;
        }

        public static void ReadFromStream(Stream s, out string v)
        {
            v = ReadString(s);
        }

        public static void ReadFromStream(Stream s, out int v)
        {
            v = 0;
            ReadFromStream(s, ref v);
        }

        public static void ReadFromStream(Stream s, out double v)
        {
            v = 0;
            ReadFromStream(s, ref v);
        }

        public static void ReadFromStream(Stream s, out bool v)
        {
            v = false;
            ReadFromStream(s, ref v);
        }

        private static string ReadString(Stream s)
        {
            int len = BitConverter.ToInt32(Read(s, 4), 0);
            return len < 0 ? null : Encoding.UTF8.GetString(Read(s, len));
        }
    }
}
