/*
 * Base type for chunk objects. MDFFFile creates a subclass that matches the chunk signature, calls
 * SetParameters with the chunk's type, signature, start position, size and the shared stream, and
 * later calls LoadChunkData. Static helpers build a 64-, 32- or 16-bit integer from consecutive
 * buffer bytes. GetMDFXUID turns a channel code stored in the file into a UID.
 */
using Ralvidor.Essentials;
using System;

namespace Ralvidor.Converters.MDFF
{
    class MDFFChunkBase
    {
        /// <summary>
        /// This is the same stream object that MDFFFile reads from, so moving its Position here
        /// also moves it for the file.
        /// </summary>
        protected System.IO.Stream stream;
        /// <summary>
        /// MDFFFile.LoadChunkHeader calls this right after constructing the chunk. Until it runs,
        /// Signature is null, Position and Size are 0, and stream is null.
        /// </summary>
        public void SetParameters(MDFFChunkType Type, string Signature, Int64 Position, Int64 Size, System.IO.Stream stream)
        {
            this.Type = Type;
            this.Signature = Signature;
            this.Position = Position;
            this.Size = Size;
            this.stream = stream;
        }
        public string Signature
        {
            get;
            private set;
        }
        public MDFFChunkType Type { get; private set; }
        public long Position { get; private set; }
        public long Size { get; private set; }

        /// <summary>
        /// The base version returns false, and that ends MDFFFile.ReadHeaderChunks with false.
        /// Subclasses override it to read their own data.
        /// </summary>
        virtual internal bool LoadChunkData(MDFFFile file)
        {
            return false;
        }

        /// <summary>
        /// Copies buf[Start] through buf[Start + 7] into a UnionArray and reads them back as one
        /// Int64. Array indexing throws if fewer than 8 bytes remain after Start.
        /// </summary>
        static public Int64 GetLong(byte[] buf, int Start)
        {
            UnionArray value64 = new UnionArray();
            value64.SetLength(8);
            for (int ii = 0; ii < 8; ii++)
            {
                value64.data_byte[ii] = buf[Start + ii];
            }
            return value64.data_long[0];
        }

        /// <summary>
        /// Works the same way as GetLong, but over 4 bytes read back as one int.
        /// </summary>
        static public int GetInt(byte[] buf, int Start)
        {
            UnionArray value64 = new UnionArray();
            value64.SetLength(4);
            for (int ii = 0; ii < 4; ii++)
            {
                value64.data_byte[ii] = buf[Start + ii];
            }
            return value64.data_int[0];
        }
        
        /// <summary>
        /// Works the same way as GetLong, but over 2 bytes read back as one Int16.
        /// </summary>
        static public Int16 GetShort(byte[] buf, int Start)
        {
            UnionArray value64 = new UnionArray();
            value64.SetLength(2);
            for (int ii = 0; ii < 2; ii++)
            {
                value64.data_byte[ii] = buf[Start + ii];
            }
            return value64.data_short[0];
        }

        /// <summary>
        /// The base version maps every id to UID._GraphicsChannel and ignores the argument.
        /// </summary>
        virtual public UID IDToUID(int id)
        {
            return UID._GraphicsChannel;
        }
        /// <summary>
        /// Преобразует UID из MDFF файла в стандартный GARLARA UID
        /// </summary>
        /// <param name="MDFFUID">Искодный UID</param>
        /// <returns>преобразованный UID</returns>
        protected UID GetMDFXUID(Int16 MDFFUID)
        {
            // Codes 0 through 21 and 31 have their own UIDs. For example, code 4 gives
            // ECGGraphics. Codes 22 through 30, negative codes and any larger code fall to
            // GrafChannelError.
            switch (MDFFUID)
            {
                case 0: return UID.EncephalogrammGraphics;
                case 1: return UID.LeftHandGraphics;
                case 2: return UID.IncomeControlGraphics;
                case 3: return UID.RightHandGraphics;
                case 4: return UID.ECGGraphics;
                case 5: return UID.LightInt1Graphics;
                case 6: return UID.LightsICM1Graphics;
                case 7: return UID.LightsICM2Graphics;
                case 8: return UID.LightsICM3Graphics;
                case 9: return UID.LightsICM4Graphics;
                case 10: return UID.ReferenceSoundGraphics;
                case 11: return UID.Int2IntGraphics;
                case 12: return UID.ReactionGraphics;
                case 13: return UID.MarkerGraphics;
                case 14: return UID.SoundGraphics;
                case 15: return UID.LightIntGraphics;
                case 16: return UID.ChannelError2Graphics;
                case 17: return UID.NoIsSoundGraphics;
                case 18: return UID.RespAllControlGraphics;
                case 19: return UID.InputChannelGroup;
                case 20: return UID.IntInt1Graphics;
                case 21: return UID.IntInt2Graphics;
                case 31: return UID.StimulationGraphics;   // типа стимул
                default:
                    {
                        return UID.GrafChannelError;
                    }
            }
        }
    }
}
