// Stand-in for Lidgren.Network.NetBuffer: a message body written and read in order.
using System.IO;
using System.Text;

namespace Lidgren.Network
{
    public class NetBuffer
    {
        /// <summary>
        /// Writes and reads share this one stream's position, so a read starts where the last write
        /// or read ended, unlike Lidgren, which keeps a separate read position.
        /// </summary>
        private readonly MemoryStream stream;
        private readonly BinaryWriter writer;
        private readonly BinaryReader reader;

        public NetBuffer() : this(new byte[0])
        {
        }

        internal NetBuffer(byte[] data)
        {
            stream = new MemoryStream();
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
            writer = new BinaryWriter(stream, Encoding.UTF8);
            reader = new BinaryReader(stream, Encoding.UTF8);
        }

        public int LengthBytes
        {
            get { return (int)stream.Length; }
        }

        internal byte[] Data
        {
            get { return stream.ToArray(); }
        }

        public void Write(byte value) { writer.Write(value); }
        public void Write(int value) { writer.Write(value); }
        public void Write(double value) { writer.Write(value); }
        public void Write(string value) { writer.Write(value ?? ""); }
        public void Write(byte[] value) { writer.Write(value); }

        public byte ReadByte() { return reader.ReadByte(); }
        public int ReadInt32() { return reader.ReadInt32(); }
        public double ReadDouble() { return reader.ReadDouble(); }
        public string ReadString() { return reader.ReadString(); }
        public byte[] ReadBytes(int numberOfBytes) { return reader.ReadBytes(numberOfBytes); }

        public bool ReadInt32(out int result)
        {
            result = 0;
            if (stream.Length - stream.Position < 4)
                return false;
            result = reader.ReadInt32();
            return true;
        }
    }

    public class NetOutgoingMessage : NetBuffer
    {
    }

    public class NetIncomingMessage : NetBuffer
    {
        internal NetIncomingMessage(NetIncomingMessageType type, NetConnection sender, byte[] data) : base(data)
        {
            MessageType = type;
            SenderConnection = sender;
        }

        public NetIncomingMessageType MessageType { get; private set; }

        public NetConnection SenderConnection { get; private set; }

        public System.Net.IPEndPoint SenderEndPoint
        {
            get { return SenderConnection == null ? null : SenderConnection.RemoteEndPoint; }
        }
    }
}
