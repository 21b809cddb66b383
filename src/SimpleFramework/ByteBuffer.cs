/*
 * Packs and unpacks one binary message over a single MemoryStream. The empty constructor makes a
 * write-only buffer and the byte-array constructor a read-only one, so each buffer works in one
 * direction. Reads must mirror the writes in type and order, since the bytes carry no field
 * markers.
 */
using System.IO;
using System.Text;

namespace SimpleFramework
{
    /// <summary>
    /// Binary message buffer, little-endian throughout (as BinaryWriter/BinaryReader and the
    /// BitConverter length prefix of UDPClient). Strings are a ushort byte count then UTF-8;
    /// byte arrays are an int count then the bytes. Built empty for writing, or from bytes for
    /// reading.
    /// </summary>
    public class ByteBuffer
    {
        private MemoryStream stream;
        private BinaryWriter writer;
        private BinaryReader reader;

        public ByteBuffer()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
        }

        public ByteBuffer(byte[] data)
        {
            // A null array gives an empty stream, so the first read throws EndOfStreamException.
            stream = data != null ? new MemoryStream(data) : new MemoryStream();
            reader = new BinaryReader(stream);
        }

        public void Close()
        {
            if (writer != null) writer.Close();
            if (reader != null) reader.Close();
            stream.Close();
            writer = null;
            reader = null;
        }

        public void WriteByte(byte v) { writer.Write(v); }
        public void WriteInt(int v) { writer.Write(v); }
        public void WriteShort(short v) { writer.Write(v); }
        public void WriteLong(long v) { writer.Write(v); }
        public void WriteFloat(float v) { writer.Write(v); }
        public void WriteDouble(double v) { writer.Write(v); }

        public void WriteString(string v)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(v ?? string.Empty);
            // The count fits at most 65535, so a string must stay within that many UTF-8 bytes;
            // for example "é" is written as 02 00 C3 A9.
            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
        }

        public void WriteBytes(byte[] v)
        {
            if (v == null) v = new byte[0];
            writer.Write(v.Length);
            writer.Write(v);
        }

        public byte ReadByte() { return reader.ReadByte(); }
        public int ReadInt() { return reader.ReadInt32(); }
        public short ReadShort() { return reader.ReadInt16(); }
        public long ReadLong() { return reader.ReadInt64(); }
        public float ReadFloat() { return reader.ReadSingle(); }
        public double ReadDouble() { return reader.ReadDouble(); }

        public string ReadString()
        {
            int len = reader.ReadUInt16();
            return Encoding.UTF8.GetString(ReadExactly(len));
        }

        public byte[] ReadBytes()
        {
            return ReadExactly(reader.ReadInt32());
        }

        private byte[] ReadExactly(int len)
        {
            // This check runs before reading because BinaryReader.ReadBytes would return a short
            // array at the end of the stream. For example, an int count of 10 with 3 bytes left
            // throws EndOfStreamException, and so does a negative count.
            if (len < 0 || len > stream.Length - stream.Position) throw new EndOfStreamException();
            return reader.ReadBytes(len);
        }

        /// <summary>
        /// Everything written (or the bytes it was built from).
        /// </summary>
        public byte[] ToBytes()
        {
            // Flush moves the writer's pending bytes into the stream. ToArray copies the whole
            // stream whatever its position, so a read buffer returns all its original bytes even
            // after reads.
            if (writer != null) writer.Flush();
            return stream.ToArray();
        }
    }
}
