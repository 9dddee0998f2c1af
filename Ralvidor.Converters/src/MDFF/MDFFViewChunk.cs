/*
 * Loads the montage chunk. After the chunk header and 4 further bytes it checks the montage size
 * and skips 4 bytes. The inherited ExtractInputChunkData then reads the input channels, and
 * ExtractViewChunkData reads the view header and one record per channel. Each view record begins
 * with its size and a type byte. Abstract records are stepped over, while EEG and BIO records
 * become MDFFViewChannelData entries in file.ViewChannels, with IDs passed through IDToUID.
 * ConvertSpeedCode turns a 16-bit value from the view header into the SpeedCode field, which
 * LoadChunkData copies to the file after the view data is parsed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;
using System.Drawing;
using Ralvidor.Converters.MDFF;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Реализация загрузки каналов
    /// </summary>
    unsafe  class MDFFViewChunk : MDFFInputChunk
    {
        /// <summary>
        /// Byte lengths of the fixed name buffers, also passed to DecodeString when names are
        /// decoded.
        /// </summary>
        const int STRING_LENGTH_32 = 32;
        const int STRING_LENGTH_16 = 16;

        #region Вложенные типы
        /// <summary>
        /// Абстрактный канал
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public unsafe struct MDFF7ViewAbstractChannel
        {
            /// <summary>
            /// Record length in bytes; ExtractViewChunkData advances pos by this value after
            /// requiring the same short to equal the struct size, 98 bytes for this layout.
            /// </summary>
            [FieldOffset(0)]
            public short sSize;
                    
            /// <summary>
            /// Types 1 and 2 select this layout in ExtractViewChunkData.
            /// </summary>
            [FieldOffset(2)]
            public byte ucType;

            /// <summary>
            /// sID starts at offset 3; explicit offsets with Pack = 1 keep the record unaligned
            /// exactly as stored.
            /// </summary>
            [FieldOffset(3)]
            public short sID;

            [FieldOffset(5)]
            fixed byte cName[STRING_LENGTH_32];
                    
            [FieldOffset(37)]
            public byte bIsDisplayed;

            [FieldOffset(38)]
            public short sScaleY;

            [FieldOffset(40)]
            public int iZoom;

            /// <summary>
            /// Цвет канала
            /// </summary>
            [FieldOffset(44)]
            public uint ulChannelColor;

            /// <summary>
            /// Сдвиг канала в относительных единицах (0…1) Задается как extended real
            /// </summary>
            [FieldOffset(48)]
            fixed byte _ChannelShift[10];
                    
            /// <summary>
            /// Fills the record out to 98 bytes, the size required for types 1 and 2.
            /// </summary>
            [FieldOffset(58)]
            fixed byte Reserved[40];

            /// <summary>
            /// fixed pins the 32-byte buffer so its address can go to DecodeString.
            /// </summary>
            public string Name
            {
                get
                {
                    fixed (byte* name = cName)
                    {
                        return StringOperations.DecodeString(name, STRING_LENGTH_32);
                    }
                }//get
            }//Name

            /// <summary>
            /// Сдвиг канала в относительных единицах (0…1) Задается как extended real
            /// </summary>
            public double Shift
            {
                // ExtendedFloatConverter.Convert turns the 10 stored bytes into a double.
                get
                {
                    fixed (byte* data = _ChannelShift)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//Shift

            /// <summary>
            /// Short debug text with size, type and ID only.
            /// </summary>
            public override string ToString()
            {
                var b = new System.Text.StringBuilder();
                b.Append(" S=");
                b.Append(sSize);
                b.Append(" T=");
                b.Append(ucType);
                b.Append(" ID=");
                b.Append(sID);
                return b.ToString();
            }//ToString


        }//struct MDFF7ViewAbstractChannel

        /// <summary>
        /// Электроэнцефалография
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public unsafe struct MDFF7ViewEegChannel
        {
            /// <summary>
            /// Type 3 records must be exactly 116 bytes, the size of this struct.
            /// </summary>
            [FieldOffset(0)]
            public short sSize;
            
            /// <summary>
            /// ChannelType_EEG
            /// </summary>
            [FieldOffset(2)]
            public byte ucType;

            /// <summary>
            /// Идентификатор канала сигнала
            /// </summary>
            [FieldOffset(3)]
            public short sID;

            /// <summary>
            /// The first 48 bytes share offsets with the abstract record, so the common fields are
            /// read the same way in all three layouts.
            /// </summary>
            [FieldOffset(5)]
            fixed byte cName[STRING_LENGTH_32];
            
            /// <summary>
            /// Признак того, что канал отображается
            /// </summary>
            [FieldOffset(37)]
            public byte bIsDisplayed;

            /// <summary>
            /// Множитель, определяющий амплитуду канала. В случае искусст-венных каналов = 1. Массив заполнен, начиная с первого элемента
            /// </summary>
            [FieldOffset(38)]
            public short sScaleY;

            /// <summary>
            /// Отображаемый интервал времени (задается в тиках)
            /// </summary>
            [FieldOffset(40)] 
            public int iZoom;

            /// <summary>
            /// Цвет канала
            /// </summary>
            [FieldOffset(44)] 
            public uint ulChannelColor;

            /// <summary>
            /// Сдвиг канала в относительных единицах (0…1) Задается как extended real
            /// </summary>
            [FieldOffset(48)] 
            fixed byte _ChannelShift[10];

            /// <summary>
            /// Верхняя граница фильтра. Задается как extended real
            /// </summary>
            [FieldOffset(58)] 
            fixed byte exHiFreq[10];

            /// <summary>
            /// Нижняя граница фильтра. Задается как extended real
            /// </summary>
            [FieldOffset(68)] 
            fixed byte exLowFreq[10];

            /// <summary>
            /// Notch-фильтрации 1-го диапазона. Задается как extended real
            /// </summary>
            [FieldOffset(78)] 
            fixed byte exNotchFreq[10];

            /// <summary>
            /// Copied unchanged into ViewChannel.Flags.
            /// </summary>
            [FieldOffset(88)] 
            public byte bFlags; // битовая маска

            //2.7.1 С И Т У А Ц И О Н Н Ы Е   К А Н А Л Ы

            /// <summary>
            /// Идентификатор канала сигнала-ссылки
            /// </summary>
            [FieldOffset(89)] 
            public short sRefID;

            /// <summary>
            /// ChannelType_EEG_Mask
            /// </summary>
            [FieldOffset(91)] 
            public byte cEegSubType;

            /// <summary>
            /// An 8-byte field from offset 92 to 99; the 16-byte mask name after it brings the
            /// record to 116 bytes.
            /// </summary>
            [FieldOffset(92)]
            public Int64 RefMask; // битовое поле. Бит установлен в 1, если соответствующий электрод входит в маску

            /// <summary>
            /// Наименование маски
            /// </summary>
            [FieldOffset(100)] 
            fixed byte cMaskName[STRING_LENGTH_16]; // строка, оканчивающаяся нулем

            public string Name
            {
                get
                {
                    fixed (byte* name = cName)
                    {
                        return StringOperations.DecodeString(name, STRING_LENGTH_32);
                    }
                }//get
            }//Name

            /// <summary>
            /// Сдвиг канала в относительных единицах (0…1) Задается как extended real
            /// </summary>
            public double Shift
            {
                get
                {
                    fixed (byte* data = _ChannelShift)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//Shift

            /// <summary>
            /// Верхняя граница фильтра.
            /// </summary>
            public double HiFreq
            {
                get
                {
                    // Each filter getter converts its own 10-byte buffer in the same way as Shift.
                    fixed (byte* data = exHiFreq)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//HiFreq

            /// <summary>
            /// Нижняя граница фильтра.
            /// </summary>
            public double LowFreq
            {
                get
                {
                    fixed (byte* data = exLowFreq)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//LowFreq

            /// <summary>
            /// Notch-фильтрации 1-го диапазона. Задается как extended real
            /// </summary>
            public double NotchFreq
            {
                get
                {
                    fixed (byte* data = exNotchFreq)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//NotchFreq

            /// <summary>
            /// Наименование маски
            /// </summary>
            public string MaskName
            {
                get
                {
                    // Decoded with the 16-byte length of cMaskName.
                    fixed (byte* name = cMaskName)
                    {
                        return StringOperations.DecodeString(name, STRING_LENGTH_16);
                    }
                }//get
            }//MaskName

            /// <summary>
            /// Builds a debug line that includes the decoded name and all four converted extended
            /// values, so each call runs four conversions.
            /// </summary>
            public override string ToString()
            {
                var b = new System.Text.StringBuilder();
                b.Append(" S=");
                b.Append(sSize);
                b.Append(" T=");
                b.Append(ucType);
                b.Append(" ID=");
                b.Append(sID);
                b.Append(" REF=");
                b.Append(sRefID);
                b.Append(" name=");
                b.Append(Name);
                b.Append(" disp=");
                b.Append(bIsDisplayed);
                b.Append(" scale=");
                b.Append(sScaleY);
                b.Append(" Zoom=");
                b.Append(iZoom);
                b.Append(" color=");
                b.Append(ulChannelColor);
                b.Append(" shift=");
                b.Append(Shift);
                b.Append(" hi=");
                b.Append(HiFreq);
                b.Append(" low=");
                b.Append(LowFreq);
                b.Append(" notch=");
                b.Append(NotchFreq);
                b.Append(" flags=");
                b.Append(bFlags);
                return b.ToString();
            }//ToString
        }//struct MDFF7ViewEegChannel

        /// <summary>
        /// Биодатчики канала
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public unsafe struct MDFF7ViewBioChannel
        {
            /// <summary>
            /// Type 4 records must be exactly 90 bytes, ending with cBioSubType at offset 89.
            /// </summary>
            [FieldOffset(0)]
            public short sSize;
                    
            [FieldOffset(2)]
            public byte ucType;

            [FieldOffset(3)]
            public short sID;

            [FieldOffset(5)] 
            fixed byte cName[STRING_LENGTH_32];
                    
            [FieldOffset(37)]
            public byte bIsDisplayed;

            [FieldOffset(38)]
            public short sScaleY;

            [FieldOffset(40)]
            public int iZoom;

            [FieldOffset(44)]
            public uint ulChannelColor;

            /// <summary>
            /// Сдвиг канала в относительных единицах (0…1) Задается как extended real
            /// </summary>
            [FieldOffset(48)] 
            fixed byte _ChannelShift[10];

            /// <summary>
            /// Верхняя граница фильтра. Задается как extended real
            /// </summary>
            [FieldOffset(58)] 
            fixed byte exHiFreq[10];

            /// <summary>
            /// Нижняя граница фильтра. Задается как extended real
            /// </summary>
            [FieldOffset(68)] 
            fixed byte exLowFreq[10];

            /// <summary>
            /// Notch-фильтрации 1-го диапазона. Задается как extended real
            /// </summary>
            [FieldOffset(78)] 
            fixed byte exNotchFreq[10];

            [FieldOffset(88)] 
            public byte bFlags;//битовая маска

            /// <summary>
            /// ChannelType_BIO
            /// </summary>
            [FieldOffset(89)] 
            public byte cBioSubType;

            public string Name
            {
                get
                {
                    fixed (byte* name = cName)
                    {
                        return StringOperations.DecodeString(name, STRING_LENGTH_32);
                    }
                }//get
            }//Name


            /// <summary>
            /// Сдвиг канала в относительных единицах (0…1) Задается как extended real
            /// </summary>
            public double Shift
            {
                get
                {
                    fixed (byte* data = _ChannelShift)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//Shift

            /// <summary>
            /// Верхняя граница фильтра.
            /// </summary>
            public double HiFreq
            {
                get
                {
                    fixed (byte* data = exHiFreq)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//HiFreq

            /// <summary>
            /// Нижняя граница фильтра.
            /// </summary>
            public double LowFreq
            {
                get
                {
                    fixed (byte* data = exLowFreq)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//LowFreq

            /// <summary>
            /// Notch-фильтрации 1-го диапазона. Задается как extended real
            /// </summary>
            public double NotchFreq
            {
                get
                {
                    fixed (byte* data = exNotchFreq)
                    {
                        return ExtendedFloatConverter.Convert(data);
                    }
                }//get
            }//NotchFreq

            /// <summary>
            /// Same text as the EEG record, minus reference ID, flags and mask.
            /// </summary>
            public override string ToString()
            {
                var b = new System.Text.StringBuilder();
                b.Append(" S=");
                b.Append(sSize);
                b.Append(" T=");
                b.Append(ucType);
                b.Append(" ID=");
                b.Append(sID);
                b.Append(" name=");
                b.Append(Name);
                b.Append(" disp=");
                b.Append(bIsDisplayed);
                b.Append(" scale=");
                b.Append(sScaleY);
                b.Append(" Zoom=");
                b.Append(iZoom);
                b.Append(" color=");
                b.Append(ulChannelColor);
                b.Append(" shift=");
                b.Append(Shift);
                b.Append(" hi=");
                b.Append(HiFreq);
                b.Append(" low=");
                b.Append(LowFreq);
                b.Append(" notch=");
                b.Append(NotchFreq);
                return b.ToString();
            }//ToString
        }//struct MDFF7ViewBioChannel
        #endregion Вложенные типы

        #region Поля
        /// <summary>
        /// Код ошибки разбора структуры
        /// </summary>
        const uint StructureErrorCode = 0x32003402;

        /// <summary>
        /// Set by ExtractViewChunkData from the view header and read by LoadChunkData afterwards;
        /// it holds the result of the most recent extraction.
        /// </summary>
        int SpeedCode;
        #endregion Поля

        #region Методы
        /// <summary>
        /// Извлекает блок точек отображения каналов из файла
        /// </summary>
        /// <param name="ViewChannels">Точки отображения каналов</param>
        /// <param name="buff">Байты файла</param>
        /// <param name="pos">Позиция начала извлечения</param>
        /// <returns>Позиция окончания извлечения</returns>
        protected int ExtractViewChunkData(System.Collections.Generic.List<MDFFViewChannelData> ViewChannels, byte[] buff, int pos)
        {
            // ViewChunkSize is counted from pos, the start of its own 4-byte field; the check
            // compares only the block end against the buffer length.
            int ViewChunkSize = MDFFChunkBase.GetInt(buff, pos);
            if (pos + ViewChunkSize > buff.Length)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "View structure size overrun", null);
            }
            pos += 4;

            // Number of channel records after the header; zero or a negative value skips the loop.
            int ChannelsCount = MDFFChunkBase.GetInt(buff, pos);
            pos += 4;

            // This 16-bit value feeds SpeedCode through ConvertSpeedCode; for example, 16 gives 3.
            int SampFreq = MDFFChunkBase.GetShort(buff, pos);
            pos += 2;
            SpeedCode = ConvertSpeedCode(SampFreq);

            // A 4-byte field is stepped over; only pos moves.
            MDFFChunkBase.GetInt(buff, pos);
            pos += 4;

            int PageSpeed = MDFFChunkBase.GetInt(buff, pos);
            pos += 4;

            // Eight 8-byte fields are stepped over in turn, 64 bytes in all.
            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            MDFFChunkBase.GetLong(buff, pos);
            pos += 8;

            // Channel records begin 82 bytes after the start of the view header (4+4+2+4+4+64).
            // Each record starts with a short size and has its type byte at offset 2.
            for (int c = 0; c < ChannelsCount; c++)
            {
                short ChanSize = MDFFChunkBase.GetShort(buff, pos);
                // The record end is compared with the buffer before its type is dispatched.
                if (pos + ChanSize > buff.Length)
                {
                    CommonProc.RaiseEncodedException(StructureErrorCode, "View channel structure size overrun", null);
                }

                byte ChanType = buff[pos + 2];
                MDFFViewChannelData ViewChannel = null;
                switch (ChanType)
                {
                    // Types 1 and 2 move pos but add no entry, because ViewChannel stays null.
                    case 1:
                    case 2:
                        {
                            int size = Marshal.SizeOf(typeof(MDFF7ViewAbstractChannel));
                            // The stored size must match the struct exactly: 98 bytes for the
                            // abstract layout.
                            if (ChanSize != size)
                            {
                                CommonProc.RaiseEncodedException(StructureErrorCode, "View Abstract channel structure size error", null);
                            }

                            MDFF7ViewAbstractChannel abs = BinarySerializer.ReadStruct<MDFF7ViewAbstractChannel>(buff, pos);
                            // pos moves by the record's own sSize, the same short that was read as
                            // ChanSize.
                            pos += abs.sSize;
                        }//case abstract
                        break;

                    case 3:
                        {
                            int size = Marshal.SizeOf(typeof(MDFF7ViewEegChannel));
                            if (ChanSize != size)
                            {
                                CommonProc.RaiseEncodedException(StructureErrorCode, "View EEG channel structure size error", null);
                            }

                            MDFF7ViewEegChannel eeg = BinarySerializer.ReadStruct<MDFF7ViewEegChannel>(buff, pos);
                            ViewChannel = new MDFFViewChannelData();
                            // ID and reference ID both go through IDToUID, which this class
                            // overrides as a plain cast.
                            ViewChannel.ID = IDToUID(eeg.sID);
                            ViewChannel.REF_ID = IDToUID(eeg.sRefID);
                            ViewChannel.Displayed = eeg.bIsDisplayed;
                            ViewChannel.Name = eeg.Name;
                            // A stored color equal to this fixed value becomes 0; any other value
                            // gets its top byte set to 0xFF, so 0x00123456 becomes 0xFF123456.
                            if (eeg.ulChannelColor == 0x08080808)
                            {
                                ViewChannel.Color = 0; //То какой ставим цвет по умолчанию
                            }
                            else
                            {
                                ViewChannel.Color = eeg.ulChannelColor | 0xff000000;
                            }

                            ViewChannel.GShift = eeg.Shift;
                            // The raw sScaleY is stored unchanged as GainIndex.
                            ViewChannel.GainIndex = eeg.sScaleY;
                            ViewChannel.High = eeg.HiFreq;
                            ViewChannel.Low = eeg.LowFreq;
                            ViewChannel.Notch = eeg.NotchFreq;
                            ViewChannel.Flags = eeg.bFlags;

                            pos += eeg.sSize;
                        }//case EEG
                        break;

                    case 4:
                        {
                            int size = Marshal.SizeOf(typeof(MDFF7ViewBioChannel));
                            if (ChanSize != size)
                            {
                                CommonProc.RaiseEncodedException(StructureErrorCode, "View BIO channel structure size error", null);
                            }

                            // BIO records fill the same fields as EEG ones except REF_ID and
                            // Flags, and must be 90 bytes.
                            MDFF7ViewBioChannel bio = BinarySerializer.ReadStruct<MDFF7ViewBioChannel>(buff, pos);
                            ViewChannel = new MDFFViewChannelData();
                            ViewChannel.ID = IDToUID(bio.sID);
                            ViewChannel.Displayed = bio.bIsDisplayed;
                            ViewChannel.Name = bio.Name;
                            if (bio.ulChannelColor == 0x08080808)
                            {
                                ViewChannel.Color = 0; //То какой ставим цвет по умолчанию
                            }
                            else
                            {
                                ViewChannel.Color = bio.ulChannelColor | 0xff000000;
                            }

                            ViewChannel.GShift = bio.Shift;
                            ViewChannel.GainIndex = bio.sScaleY;
                            ViewChannel.High = bio.HiFreq;
                            ViewChannel.Low = bio.LowFreq;
                            ViewChannel.Notch = bio.NotchFreq;
                            pos += bio.sSize;
                        }//case BIO
                        break;

                    default:
                        // Any other type byte is reported through RaiseEncodedException with the
                        // structure error code.
                        CommonProc.RaiseEncodedException(StructureErrorCode, "View channel type unknown", null);
                        break;
                }//switch channel type

                // Only EEG and BIO records reach the list, in file order.
                if (ViewChannel != null)
                {
                    ViewChannels.Add(ViewChannel);
                }
            }//for c in MDFF_ChannelsCount

            // The returned position lies just after the last channel record.
            return pos;
        }//ExtractViewChunkData


        /// <summary>
        /// Reads the whole chunk from Position into memory and parses it with one running offset;
        /// returns true once parsing is finished.
        /// </summary>
        internal override bool LoadChunkData(MDFFFile file)
        {
            int FileChunkHeaderSize = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));
            byte[] buff = new byte[this.Size];
            stream.Position = this.Position;
            stream.Read(buff, 0, buff.Length);
            // Montage data begins after the chunk header and 4 further bytes.
            int pos = FileChunkHeaderSize + 4;


            int MontageSize = MDFFChunkBase.GetShort(buff, pos);
            // MontageSize counts from its own 2-byte field to the end of the chunk, so pos +
            // MontageSize must equal the buffer length exactly.
            if (pos + MontageSize != buff.Length)
            {
                CommonProc.RaiseEncodedException(StructureErrorCode, "Montage structure size error", null);
            }
            pos += 2;

            // A 4-byte field is stepped over before the input channel block.
            MDFFChunkBase.GetInt(buff, pos);
            pos += 4;

            //закончен разбор MONTAGE_STRUCT_V2

            //Разбор MONTAGE_INPUT_V2STRUCT:
            var InputChannels = new List<MDFFInputChannelData>();
            // The returned pos marks the start of the view block.
            pos = ExtractInputChunkData(InputChannels, buff, pos);
            //закончен разбор MONTAGE_INPUT_V2STRUCT

            //pos - на начало Блока информации о точках отображения
            file.ViewChannels = new System.Collections.Generic.List<MDFFViewChannelData>();
            // Fills the new list just assigned to file.ViewChannels and sets the SpeedCode field
            // as a side effect.
            pos = ExtractViewChunkData(file.ViewChannels, buff, pos);

            // Must follow ExtractViewChunkData, which is what sets SpeedCode.
            file.SpeedCode_ = SpeedCode;
            return true;
        }//LoadChunkData

        /// <summary>
        /// Преобразование кода из старого формата записи. Спидкод задается как степень числа 2
        /// </summary>
        /// <param name="SpeedCode">Спидкод (для старых файлов)</param>
        /// <returns>Спидкод (последнего формата)</returns>
        int ConvertSpeedCode(int SpeedCode)
        {
            // Powers of two from 1 to 128 map to 7 down to 0, that is 7 minus the exponent: 1
            // gives 7, 8 gives 4, 128 gives 0. Any other value, such as 0 or 3, falls to default
            // and gives 4, the same as 8.
            switch (SpeedCode)
            {
                case 1:
                    {
                        return 7;
                    }

                case 2:
                    {
                        return 6;
                    }

                case 4:
                    {
                        return 5;
                    }

                case 8:
                default:
                    {
                        return 4;
                    }

                case 16:
                    {
                        return 3;
                    }

                case 32:
                    {
                        return 2;
                    }

                case 64:
                    {
                        return 1;
                    }

                case 128:
                    {
                        return 0;
                    }
            }//switch SpeedCode
        }//ConvertSpeedCode


        /// <summary>
        /// Casts the 16-bit IDs from the view records, widened to int, directly to UID.
        /// </summary>
        public override UID IDToUID(int id)
        {
            return (UID)id;
        }//IDToUID
        #endregion Методы
    }//class MDFFViewChunk : MDFFInputChunk
}//namespace Ralvidor.Converters.MDFF
