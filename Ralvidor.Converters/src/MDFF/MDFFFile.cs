/*
 * Reads a chunked MDFF stream. LoadHeader reads the fixed file header and records its version.
 * LoadChunks starts right after the header and reads ChunksCount chunk headers, creating a chunk
 * object for each signature and stepping forward by each chunk's size. ReadHeaderChunks then has
 * each chunk load its contents and passes this file in. GetDataBlock returns raw byte ranges. The
 * calls must run in that order: chunk class choice depends on the version, and ReadHeaderChunks
 * needs the chunk list. MDFFStim pairs a stimulator type with its offset.
 */
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Представляет информацию об истимуляторах.
    /// </summary>
    class MDFFStim
    {
        /// <summary>
        /// Смещение от начала блока после заголовка фрагмента.
        /// </summary>
        public Int64 Offset;
        /// <summary>
        /// Стимулятор
        /// </summary>
        public Int16 StimType;
        
        /// <summary>
        /// Создает стимулятор
        /// </summary>
        /// <param name="Offset"></param>
        /// <param name="StimType"></param>
        public MDFFStim(Int64 Offset, Int16 StimType)
        {
            this.Offset = Offset;
            this.StimType = StimType;
        }
    }

    class MDFFFile
    {
        /// <summary>
        /// This field is static, so one switch covers all instances. When it is set, LoadHeader,
        /// LoadChunks and ReadHeaderChunks write their progress and the header fields to the
        /// console.
        /// </summary>
        public static bool ConvertDebugMode; // для отладки

        #region MDFF структуры (из файла)

        /// <summary>
        /// With Pack = 1 and explicit offsets, the header spans 14 bytes, since ChunksCount ends at
        /// 12 + 2. LoadChunks uses that size as the position of the first chunk.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public unsafe struct MDFF_FileHeader
        {
            [FieldOffset(0)]
            fixed byte _signature[4];
            [FieldOffset(4)]
            fixed byte _dataType[4];
            [FieldOffset(8)]
            public Int16 DataTypeCode;
            [FieldOffset(10)]
            public Int16 Version;
            [FieldOffset(12)]
            public Int16 ChunksCount;

            /// <summary>
            /// The fixed statement pins the inline buffer so its address can go to BytesToString,
            /// which reads exactly four bytes.
            /// </summary>
            internal string Signature { get { fixed (byte* c = _signature) { return BytesToString(c); } } }
            internal string DataType { get { fixed (byte* c = _dataType) { return BytesToString(c); } } }

            /// <summary>
            /// Each byte becomes one char with no encoding, so a byte of 0 stays in the string as a
            /// char 0. A null pointer gives "". The fields are four bytes, held as fixed buffers so that
            /// the structures load in a 64-bit process.
            /// </summary>
            public static string BytesToString(byte* c)
            {
                if (c == null) return "";
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < 4; i++)
                {
                    builder.Append((char)c[i]);
                }
                return builder.ToString();
            }
        }
        
        /// <summary>
        /// The chunk header as stored in the stream: four signature bytes, an Int32 size that
        /// LoadChunks uses to step to the next chunk, a fragment count and a reserved field.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public unsafe struct MDFF_FileChunkHeader
        {
            [FieldOffset(0)]
            fixed byte _signature[4];

            [FieldOffset(4)]
            public Int32 Size;
            [FieldOffset(8)]
            public Int16 FragmentsCount;
            [FieldOffset(10)]
            public Int16 Reserved;

            internal string Signature { get { fixed (byte* c = _signature) { return MDFF_FileHeader.BytesToString(c); } } }

            /// <summary>
            /// The comparison is exact and case-sensitive over all four chars. "DATA" gives Data,
            /// but "data", or a signature padded with char 0, gives Unknown.
            /// </summary>
            public static MDFFChunkType SignatureToChunkType(string signature)
            {
                if (signature == "MNTG")
                    return MDFFChunkType.Montage;
                else if (signature == "INVW")
                    return MDFFChunkType.InputAndView;
                else if (signature == "INPT")
                    return MDFFChunkType.Input;
                else if (signature == "DATA")
                    return MDFFChunkType.Data;
                else if (signature == "USEL")
                    return MDFFChunkType.Labels;
                else if (signature == "NAME")
                    return MDFFChunkType.Patient;
                else
                    return MDFFChunkType.Unknown;
            }
        }
        #endregion MDFF структуры (из файла)

        /// <summary>
        /// LoadHeader fills this field, and LoadChunks reads its ChunksCount and size. The chunks
        /// list is null until LoadChunks runs, so calling ReadHeaderChunks first throws
        /// NullReferenceException.
        /// </summary>
        MDFF_FileHeader header;
        List<MDFFChunkBase> chunks;

        /// <summary>
        /// LoadChunkHeader and GetDataBlock set Position before each read. LoadHeader reads from
        /// wherever the stream currently is, yet LoadChunks assumes the header began at offset 0.
        /// </summary>
        System.IO.Stream FileStream;
        public string MontageName = "";
        /// <summary>
        /// Информация о стандартных входных каналах
        /// </summary>
        public List<MDFFInputChannelData> InputChannels;
        /// <summary>
        /// Информация о представленных каналах.
        /// </summary>
        public List<MDFFViewChannelData> ViewChannels;
        /// <summary>
        /// Список ярлыков событий.
        /// </summary>
        public List<MDFFLabel> Labels;
        /// <summary>
        /// Информация об обследованном
        /// </summary>
        public MDFFPatientData PatData;
        /// <summary>
        /// Список фрагментов
        /// </summary>
        public List<MDFFFragment> Fragments;
        /// <summary>
        /// Количество дополнительных каналов
        /// </summary>
        public int ExtendChannelCount;
        /// <summary>
        /// Код скорости обработки
        /// </summary>
        public int SpeedCode_;
        /// <summary>
        /// Версия. Используется для мелких оптимизаций
        /// </summary>
        private int FileVersion;
        /// <summary>
        /// The constructor only stores the stream. Nothing is read until LoadHeader runs.
        /// </summary>
        internal MDFFFile(System.IO.Stream FileStream)
        {
            this.FileStream = FileStream;
        }

        /// <summary>
        /// Chooses between the current and the Old chunk classes for Data, Patient and Labels
        /// chunks. Version 107 gives true and 106 gives false. FileVersion stays 0 until LoadHeader
        /// runs, so this is false before then.
        /// </summary>
        public bool MDFF7Mode
        {
            get { return FileVersion >= 107; }
        }

        /// <summary>
        /// Читает заголовок файла
        /// </summary>
        /// <returns>Если чтение закончилось неудачей, возвращает false.</returns>
        internal bool LoadHeader()
        {
            header = BinarySerializer.ReadStruct<MDFF_FileHeader>(FileStream);
            if (ConvertDebugMode)
            {
                Console.WriteLine("header.Sign = " + header.Signature);
                Console.WriteLine("header.ChunksCount = " + header.ChunksCount.ToString());
                Console.WriteLine("header.DataType = " + header.DataType);
                Console.WriteLine("header.DataTypeCode = " + header.DataTypeCode.ToString());
                Console.WriteLine("header.Version = " + header.Version.ToString());
            }
            // Stored so that MDFF7Mode can pick chunk classes when LoadChunks runs.
            FileVersion = header.Version;
            // No header field is checked, so this returns true whenever ReadStruct returns.
            return true;
        }


        /// <summary>
        /// Создает объект в соответствии с сигнатурой чанка
        /// </summary>
        /// <param name="FileStream">Поток, из которого читается чанк</param>
        /// <param name="Position">Позиция чанка в файле</param>
        /// <returns>Объект, соответствующий чанку или null</returns>
        private MDFFChunkBase LoadChunkHeader(System.IO.Stream FileStream, int Position)
        {
            Int64 position = Position;
            // The seek is needed because earlier chunks are skipped over by their size, not read
            // through.
            FileStream.Position = position;
            MDFF_FileChunkHeader chunkHeader = BinarySerializer.ReadStruct<MDFF_FileChunkHeader>(FileStream);
            MDFFChunkType type = MDFF_FileChunkHeader.SignatureToChunkType(chunkHeader.Signature);
            
            MDFFChunkBase result = null;
            switch (type)
            {
                case MDFFChunkType.InputAndView:
                    result = new MDFFInputAndViewChunk();
                    break;
                case MDFFChunkType.Montage:
                    result = new MDFFViewChunk();
                    break;
                case MDFFChunkType.Input:
                    result = new MDFFInputChunk();
                    break;
                case MDFFChunkType.Data:
                    if (MDFF7Mode)
                        result = new MDFFDataChunk();
                    else
                        result = new MDFFDataChunkOld();
                    break;
                case MDFFChunkType.Patient:
                    if (MDFF7Mode)
                        result = new MDFFPatientChunk();
                    else
                        result = new MDFFPatientChunkOld();
                    break;
                case MDFFChunkType.Labels:
                    if (MDFF7Mode)
                        result = new MDFFLabelsChunk();
                    else
                        result = new MDFFLabelsChunkOld();
                    break;
                default:
                    // An unrecognized signature is reported here. If the call returns, the chunk
                    // becomes an MDFFUnknownChunk, which makes ReadHeaderChunks return false.
                    CommonData.CommonProc.RaiseEncodedException(838874114u, "Data chunk unknown (" + chunkHeader.Signature + ")", null);
                    result = new MDFFUnknownChunk();
                    break;
            }
            if (result != null)
            {
                // The position passed in is the start of the chunk header, not the start of the
                // data after it.
                result.SetParameters(type, chunkHeader.Signature, position, chunkHeader.Size, FileStream);
            }
            return result;
        }

        /// <summary>
        /// Загружает заголовки чанков.
        /// </summary>
        /// <returns></returns>
        internal bool LoadChunks()
        {
            chunks = new List<MDFFChunkBase>();
            // The first chunk starts right after the file header, at byte 14.
            int position = Marshal.SizeOf(header);
            for (int ii = 0; ii < header.ChunksCount; ii++)
            {
                MDFFChunkBase chunk = LoadChunkHeader(FileStream, position);
                if (ConvertDebugMode)
                    Console.WriteLine("loaded " + chunk.ToString());
                chunks.Add(chunk);
                // Size counts from the chunk's own start, so adding it lands on the next chunk
                // header. For example, position 14 plus a Size of 200 gives 214.
                position += (int)chunk.Size;
            }
            return true;
        }

        /// <summary>
        /// Stops at the first chunk whose LoadChunkData returns false and returns false, so the
        /// chunks after it are not loaded. Passing this lets each chunk reach the file's public
        /// lists and GetDataBlock.
        /// </summary>
        internal bool ReadHeaderChunks()
        {
            if (ConvertDebugMode)
                Console.WriteLine("reading headers");
            foreach (MDFFChunkBase chunk in chunks)
            {
                if (!chunk.LoadChunkData(this))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Читает кусок данных из DataChunk
        /// </summary>
        /// <param name="Position"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        internal byte[] GetDataBlock(int Position, uint Length)
        {
            byte[] result = null;
            try
            {
                // The cast to long keeps the sum from wrapping. Position 100 and Length 50 on a
                // 120-byte stream give 150 > 120, so the exception is thrown and no bytes are
                // read.
                if (Position < 0 || (long)Position + Length > FileStream.Length)
                    throw new System.IO.EndOfStreamException();
                result = new byte[Length];
                FileStream.Position = Position;
                FileStream.Read(result, 0, result.Length);
            }
            catch (Exception )
            {
                // Any failure, including the bounds check, the seek or the read, is reported
                // through RaiseEncodedException. If that call returns, the caller receives null
                // and must check for it.
                result = null;
                CommonData.CommonProc.RaiseEncodedException(838874114u, "Data read error", null);
            }
            return result;
        }
    }
}
