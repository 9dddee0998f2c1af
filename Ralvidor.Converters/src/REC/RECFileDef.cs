/*
 * Reads a REC file from a stream: first the header struct, then as many channel structs as
 * ReadEDFInt parses from the header's ChannelsCount bytes.
 */
using System.IO;
using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.Converters.REC
{
    class RECFileDef
    {
        internal RECHeader Header;
        internal RECChannel[] Channels;

        internal unsafe void ReadFile(Stream RECFileStream)
        {
            // Читаем header
            Header = BinarySerializer.ReadStruct<RECHeader>(RECFileStream);

            // Читаем кол-во Channels
            int ChannelsCount;
            fixed (byte* ChannelsCountPtr = Header.ChannelsCount)
            {
                // If parsing fails, Channels keeps its previous value (null on a new object), and
                // the stream stays just past the header.
                if (FixedBuffers.ReadEDFInt(ChannelsCountPtr, out ChannelsCount, 4))
                {
                    // Читаем Channels
                    this.Channels = new RECChannel[ChannelsCount];
                    for (int chCount = 0; chCount < Channels.Length; chCount++)
                    {
                        this.Channels[chCount] = BinarySerializer.ReadStruct<RECChannel>(RECFileStream);
                    }
                }
            }
        }
    }
}
