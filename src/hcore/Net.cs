/*
 * Binary reading and writing over in-memory byte arrays for the network code. NetInStream and
 * NetOutStream are a BinaryReader and a BinaryWriter over a MemoryStream; they add ushort counts,
 * an end check, and a copy of everything written. NetBuffer wraps a byte array, and its
 * parameterless constructor gives an empty array rather than null.
 */
using System.IO;

namespace hcore
{
    /// <summary>A block of bytes carried as one value (a message, an attribute packet, extra data).</summary>
    public class NetBuffer
    {
        public byte[] Data;

        public NetBuffer()
        {
            Data = new byte[0];
        }

        public NetBuffer(byte[] data)
        {
            Data = data;
        }
    }

    public class NetInStream : BinaryReader
    {
        public NetInStream(byte[] data) : base(new MemoryStream(data))
        {
        }

        public NetInStream(NetBuffer buffer) : this(buffer.Data)
        {
        }

        public ushort ReadCount()
        {
            return ReadUInt16();
        }

        public bool AtEnd()
        {
            return BaseStream.Position >= BaseStream.Length;
        }
    }

    public class NetOutStream : BinaryWriter
    {
        public NetOutStream() : base(new MemoryStream())
        {
        }

        public void WriteCount(int count)
        {
            // The count is cast to ushort, so it must lie between 0 and 65535 to read back
            // unchanged.
            Write((ushort)count);
        }

        public byte[] ToArray()
        {
            return ((MemoryStream)BaseStream).ToArray();
        }
    }
}
