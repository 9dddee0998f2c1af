using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.Converters.WinEEG
{
    /// <summary>
    /// Артефакт
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 32, Pack = 4)]
    public unsafe struct EEGArtifact
    {
        /// <summary>
        /// Тип артефакта
        /// </summary>
        [FieldOffset(0)]
        public Int16 Type;
        /// <summary>
        /// Стартовое время артефакта
        /// </summary>
        [FieldOffset(2)]
        public Int32 StartTime;
        /// <summary>
        /// Длительность артефакта
        /// </summary>
        [FieldOffset(6)]
        public Int32 Duration;
        /// <summary>
        /// The constructor sets this to a fixed value. The field is otherwise unnamed.
        /// </summary>
        [FieldOffset(10)]
        public Int32 Unknown;
        /// <summary>
        /// 18 bytes, which with the 14 bytes before it fills the 32-byte Size.
        /// </summary>
        [FieldOffset(14)]
        public ReservedBuffer Reserved;

        /// <summary>
        /// Calling this() first zeroes every field, including Type, Duration and Reserved.
        /// </summary>
        public EEGArtifact(Int32 StartTime):this()
        {
            this.StartTime = StartTime;
            this.Unknown = 0x0005024E;
        }

        /// <summary>
        /// Placeholder 18 bytes long. Only the first byte has a name, and the rest is reached
        /// through a fixed pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size=18)]
        [UnsafeValueType]
        public struct ReservedBuffer
        {
            public byte FixedElementField;
        }
    }

    /// <summary>
    /// Канальная информация
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 64, Pack = 4)]
    public unsafe struct EEGChannel
    {
        /// <summary>The length of Name, in bytes (Code follows at 8).</summary>
        public const int NameArrayLength = 8;

        /// <summary>
        /// имя канала
        /// </summary>
        [FieldOffset(0)]
        public fixed byte Name[NameArrayLength];
        /// <summary>
        /// Код канала
        /// </summary>
        [FieldOffset(8)]
        public Int16 Code;
        /// <summary>
        /// Усиление
        /// </summary>
        [FieldOffset(10)]
        public Int16 Gain;
        /// <summary>
        /// Filter settings kept as codes from the file, not as frequencies.
        /// </summary>
        [FieldOffset(12)]
        public Int16 HighPass;
        [FieldOffset(14)]
        public Int16 LowPass;
        [FieldOffset(16)]
        public Int16 Rejector;
        [FieldOffset(18)]
        public Int16 Reserved1;
        /// <summary>
        /// Угол между проекциями на плоскость головы и на нижнюю горизонталь
        /// </summary>
        [FieldOffset(20)]
        public Int16 Theta;
        /// <summary>
        /// Угол проекций на плоскости головы с нижней горизонталью
        /// </summary>
        [FieldOffset(22)]
        public Int16 Phi;
        /// <summary>
        /// Калибровочный коэфициент.
        /// Количество микровольт, приходящихся на 1 отсчет входного канала при усилении 500
        /// </summary>
        [FieldOffset(24)]
        public float Calibration;
        /// <summary>
        /// Флаг канала
        /// </summary>
        /// <remarks>
        /// Флаги
        /// 0-ой бит: канал используется
        /// 1-ый бит: биополярный канал
        /// 2-ой бит: 50 Гц отключен
        /// 3-ий бит: DC канал
        /// остальные биты не используются
        /// </remarks>
        [FieldOffset(28)]
        public Int16 Flag;
        /// <summary>
        /// Pack has no effect under LayoutKind.Explicit, so these floats sit at unaligned offsets
        /// 30, 34, 38 and 42 exactly as the file has them.
        /// </summary>
        [FieldOffset(30)]
        public float TimeConstantHighPassFilter;
        [FieldOffset(34)]
        public float TimeConstantLowPassFilter;
        [FieldOffset(38)]
        public float KConstantLowPassIncrease;
        /// <summary>
        /// Смеичение постоянной составляющей в отсчетах
        /// </summary>
        [FieldOffset(42)]
        public float BaselineOffset;
        /// <summary>
        /// 0x12 = 18 bytes at offset 46, which ends the struct at exactly 64.
        /// </summary>
        [FieldOffset(46)]
        public Reserved2Buffer Reserved2;

        public string ChannelName
        {
            get
            {
                // Pins the 8-byte name so it can be decoded in place. Reading it needs an unsafe
                // context.
                fixed (byte* name = this.Name)
                {
                    return Essentials.StringOperations.DecodeString(name, 8);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( this.ChannelName + " Code:" + this.Code.ToString()+ " Flag:" + this.Flag.ToString()
                + "  res "+ this.Reserved1.ToString()  + " " + this.Calibration.ToString()
            + " " + this.BaselineOffset.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Buffer8
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [UnsafeValueType]
        public struct _Name
        {
            /// <summary>
            /// Only the first byte has a name. The other 7 bytes of the name are reached through a
            /// pointer.
            /// </summary>
            public byte FixedElementField;
        }

        /// <summary>
        /// Buffer0x12
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 0x12)]
        [UnsafeValueType]
        public struct Reserved2Buffer
        {
            public byte FixedElementField;
        }
    }

    /// <summary>
    /// Заголовок EEG файла
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 128, Pack = 4)]
    public unsafe struct EEGHeader
    {
        /// <summary>
        /// Сигнатура файла. Всегда должна быть 3854
        /// </summary>
        [FieldOffset(0)] public Int16 FileSignature;
        /// <summary>
        /// Количество стандартных входных каналов.
        /// Необходимо для определения размера структуры EEGChannel в файле. 
        /// </summary> 
        [FieldOffset(2)] public Int16 ChannelsCount;
        /// <summary>
        /// Частота записи (в герцах).
        /// 250 - оптимальная частота для ЭЭГ файлов, немного большее значение снижает размер файла.
        /// 500 - более точное представление медленных колебаний. Без необходимости использовать не рекомендуется. 
        /// </summary>
        [FieldOffset(4)] public Int16 SamplingFrequency;
        /// <summary>
        /// Количество фрагментов в файле.
        /// Необходимо для определения размера структуры FragmentInfo
        /// В данный момент программа работы с файлами ЭЭГ не поддерживает более 1 фрагмента.
        /// Этот фактор необходимо учитывать при расчете продолжительности записи. 
        /// </summary>
        [FieldOffset(6)] public Int16 FragmentsCount;
        /// <summary>
        /// Зарезервированное на будущее поле
        /// </summary>
        [FieldOffset(8)] public Int16 FinalReportLength;
        /// <summary>
        /// Битность. Возможные значения: 
        /// 0 – 4 бита; 1 – 8 бит; 2 – 16 бит; 3 – 24 бита 
        /// В данный момент используется только 16 бит. 
        /// </summary>
        [FieldOffset(10)] public Int16 BytesPerSample;
        /// <summary>
        /// Пока не используется
        /// </summary>
        [FieldOffset(12)] public Int16 BitsPerSample;
        /// <summary>
        /// Пока не используется
        /// </summary>
        [FieldOffset(14)] public Int16 LabelsCount;
        /// <summary>
        /// Длинна записи.
        /// Считается как продолжительность записи * 1000
        /// </summary>
        [FieldOffset(16)] public Int32 TicksCount;
        /// <summary>
        /// Смещение от начала файла до блока информации об обследованном
        /// При записи значения всегда должно быть равно размеру заголовка
        /// 128 байт.
        /// При сохранении его программой записи второе обследование будет записано всегда после первого.
        /// </summary>
        [FieldOffset(20)] public Int32 ExaminationInfoOffset;
        /// <summary>
        /// Смещение от начала файла до блока информации о каналах.
        /// При записи данное значение не изменяется и равняется 1152   
        /// </summary>
        [FieldOffset(24)] public Int32 ChannelsInfoOffset;
        /// <summary>
        /// Offset of the sample data from the start of the file.
        /// </summary>
        [FieldOffset(28)] public Int32 DataOffset;
        /// <summary>
        /// Смещение от начала файла до блока информации о фрагментах 
        /// </summary>
        [FieldOffset(32)] public Int32 FragmentsDataOffset;
        [FieldOffset(36)] public Int32 LabelsInfoOffset;
        [FieldOffset(40)] public Int32 FinalReportOffset;
        [FieldOffset(44)] public UInt16 ExtensionLength;
        /// <summary>
        /// This 4-byte field follows the 2-byte ExtensionLength at offset 44.
        /// </summary>
        [FieldOffset(46)] public Int32 ExtensionOffset;
        /// <summary>
        /// Together with ExtensionOffset, this fixes the tight 2-byte steps up to offset 56. The
        /// layout must not be changed to make it align.
        /// </summary>
        [FieldOffset(50)] public Int16 StimulatorsCount;
        [FieldOffset(52)] public Int32 StimulatorsOffset;
        /// <summary>
        /// Зарезервированное на будущее поле. Сейчас не используется. 
        /// </summary>
        [FieldOffset(56)] public Int16 FinalReportLinesCount;
        /// <summary> 
        /// Смещение от начала файла до блока информации о копмоновке. 
        /// При записи данное значение не изменяется и равняется 640   
        /// </summary>
        [FieldOffset(58)] public Int32 ViewCompositeInfoOffset;
        /// <summary>
        /// Зарезервированное на будущее поле. Сейчас не используется. 
        /// </summary>
        [FieldOffset(62)] public Int16 ResourceVersion;
        [FieldOffset(64)] public Int32 ResultDescriptionOffset;
        /// <summary>
        /// В данный момент поддержка МОНТАЖа CROSSED отсутствует, а значит биполярность равняется -1  
        /// </summary>
        [FieldOffset(68)] public Int16 IsBipolar;
        [FieldOffset(70)] public Int16 ResultFlags;
        /// <summary>
        /// Данное поле используется только для хранения одноименной информации об усиления 500 мкВ
        /// смещений постоянных составляющих тех файлов ЭЭГ, в которых таковая имелась
        /// Для всех прочих файлов не заполняется 
        /// </summary>
        [FieldOffset(72)] public Int16 IsDCDevice;
        /// <summary>
        /// Смещение от начала файла до блока информации о фрагментах. 
        /// </summary>
        [FieldOffset(74)] public Int32 FragmentsInfoOffset;
        [FieldOffset(78)] public Int16 BlockLength;
        [FieldOffset(80)] public Int16 TrialsCount;
        [FieldOffset(82)] public Int16 TrialTypesCount;
        [FieldOffset(84)] public Int32 TrialsOffset;
        [FieldOffset(88)] public Int32 TrialTypesOffset;
        [FieldOffset(92)] public Int32 ChannelTransformationTableOffset;
        [FieldOffset(96)] public Int32 VideoBlockOffset;
        [FieldOffset(100)] public Int16 VideoBlocksCount;
        [FieldOffset(102)] public Int16 HasArtifactsCorrectionTable;
        /// <summary>
        /// Смещение относительно начала файла. Таблица, по имеющийся у каждого канала указателю
        /// отмечается место в файле данных, где необходимо прибавить или вычесть сигнал 
        /// (длина прибавляемого/вычитаемого сигнала хранится также в таблице). Данный функционал был
        /// разработан для исправления артефактов. 
        /// </summary>
        [FieldOffset(104)] public Int32 ArtifactsCorrectionOffset;
        /// <summary>
        /// Количество представленных файлов. Необходимо для определения размера набора структур FragViewInfo
        /// </summary>
        [FieldOffset(108)] public Int16 FragViewCount;
        [FieldOffset(110)] public Int32 FragViewOffset;
        /// <summary>
        /// Количество пиков. 
        /// SpikesInfoOffset - Смещение относительно начала файла. Необходимо для определения местоположения пиков.
        /// </summary>
        [FieldOffset(114)] public Int16 SpikesCount;
        [FieldOffset(116)] public Int32 SpikesInfoOffset;
        /// <summary>
        /// Оффсет от начала файла до таблицы с информацией о канале и информацией о соответствующих
        /// усилениях для различных канальных представлений (out).
        /// </summary>
        [FieldOffset(120)] public Int32 HeaderExtensionOffset;
        /// <summary>
        /// длина таблицы отображений HeaderExtensionOffset
        /// </summary>
        [FieldOffset(124)] public UInt16 HeaderExtensionLength;
        [FieldOffset(126)] public Int16 Reserved;

        /// <summary>
        /// Starts from a zeroed header and then fills in the fixed values. Because the block
        /// offsets are fixed, examination info takes bytes 128 to 639 and the view block takes
        /// bytes 640 to 1151, before the channels at 1152.
        /// </summary>
        public EEGHeader(Int16 ChannelsCount)
        {
            this = new EEGHeader();
            this.ChannelsCount = ChannelsCount;
            FileSignature = 3854;
            ExaminationInfoOffset = 128;
            ViewCompositeInfoOffset = 640;
            ChannelsInfoOffset = 1152;
        }
    }

    /// <summary>
    /// Расширение заголовка EEG файла
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 512 * 64, Pack = 4)]
    public unsafe struct EEGHeaderExtentions
    {
        [FieldOffset(0)]
        public fixed byte Dump[0x8000];

        /// <summary>
        /// These single bytes overlap the start of Dump. They cover the first 8 bytes by name.
        /// </summary>
        [FieldOffset(0)]
        public byte Reserved0_;

        [FieldOffset(1)]
        public byte Reserved1_;

        [FieldOffset(2)]
        public byte Reserved2_;

        [FieldOffset(3)]
        public byte Reserved3_;

        [FieldOffset(4)]
        public byte Reserved4_;

        [FieldOffset(5)]
        public byte Reserved5_;

        [FieldOffset(6)]
        public byte Reserved6_;

        [FieldOffset(7)]
        public byte Reserved7_;

        [FieldOffset(8)]
        public Int16 Reserved_;

        /// <summary>
        /// Номер формуляра ЭЭГ
        /// </summary>
        [FieldOffset(10)]
        public Int16 GridStyle;

        /// <summary>
        /// Код скорости обработки ЭЭГ
        /// </summary>
        [FieldOffset(12)]
        public Int16 SpeedCode;

        /// <summary>
        /// Количество каналов в файле
        /// </summary>
        [FieldOffset(14)]
        public Int16 ChannelsCount;

        /// <summary>
        /// 16 * 32 = 512 bytes, from 0x10 to 0x210, which is where Referent starts.
        /// </summary>
        [FieldOffset(0x10)]
        public fixed Int16 ActiveElectrode[0x100];

        /// <summary>
        /// Массив индексов входных каналов, задействованных в подсчете усредненного референта для представления
        /// индекс элемента массива соотвествует индексу отображаемого канала
        /// </summary>
        [FieldOffset(0x210)]
        public fixed Int16 Referent[0x100];

        /// <summary>
        /// Массив Allow_AV - флагов выключенности выходного канала из расчета усредненного референта
        /// </summary>
        [FieldOffset(0x410)]
        public fixed byte AverageReferent[0x100];

        [FieldOffset(0x510)]
        public fixed byte Reserved1[0x100];

        [FieldOffset(0x610)]
        public fixed byte Reserved2[0x100];

        /// <summary>
        /// Each of these per-channel tables is 0x100 = 256 one-byte entries. They lie back to back,
        /// 0x100 apart.
        /// </summary>
        [FieldOffset(0x710)]
        public fixed byte Gain[0x100];

        [FieldOffset(0x810)]
        public fixed byte HighPassFilter[0x100];
        [FieldOffset(0x910)]
        public fixed byte LowPassFilter[0x100];
        [FieldOffset(0xA10)]
        public fixed byte Rejector[0x100];

        [FieldOffset(0xB10)]
        public fixed byte IsDisplayed[0x100];
        [FieldOffset(0xC10)]
        public fixed byte IsGroup[0x100];
        [FieldOffset(0xD10)]
        public fixed byte IsProc[0x100];

        /// <summary>
        /// должно ли отображаться значение коэфициента усиления входа
        /// </summary>
        [FieldOffset(3600)]
        public Int16 ShowGain;

        /// <summary>
        /// Название монтажа
        /// </summary>
        [FieldOffset(3602)]
        public fixed byte MontageName[32];  //string[32]

        /// <summary>
        /// Color is 256 bytes starting at 3634 = 0xE32, so it ends at 0xF32, where OffsetCode
        /// begins.
        /// </summary>
        [FieldOffset(3634)]
        public fixed byte Color[0x100];

        /// <summary>
        /// к какому смещению надо привести канал
        /// </summary>
        [FieldOffset(0xF32)]
        public fixed byte OffsetCode[0x100];

        /// <summary>
        /// Режим расчета референта: 0-фиксированный референт, 1-усредненный референт
        /// </summary>
        [FieldOffset(0x1032)]
        public Int32 RefMode;

        /// <summary>
        /// код новой скорости обработки
        /// </summary>
        [FieldOffset(0x1036)]
        public Int16 NewSpeedCode;

        [FieldOffset(0x1038)]
        public Int16 InputReferent;

        /// <summary>
        /// 0xE2A bytes from 0x103A end exactly at 0x1E64. The remaining bytes up to 0x8000 are
        /// reachable only through Dump.
        /// </summary>
        [FieldOffset(0x103A)]
        public fixed byte Reserved[0xe2a];

        /// <summary>
        /// Empty. Calling it does nothing.
        /// </summary>
        public void WriteDump()
        {
        }

        /// <summary>
        /// ChannelsCount = -1 marks the structure as not filled from a file, and Valid reports
        /// false for it.
        /// </summary>
        public EEGHeaderExtentions(string Name)
            : this()
        {
            this.Reserved_ = 1;
            this.GridStyle = 2;
            this.SpeedCode = 0;
            this.ChannelsCount = -1;
            // The name is written as a C string into the 32-byte buffer. A name longer than the
            // buffer depends on how WriteCPPString handles it.
            fixed (byte* str = MontageName)
            {
                CommonData.BinarySerialization.FixedBuffers.WriteCPPString(str, Name, 32, null);
            }
        }

        /// <summary>
        /// Действительные ли данные в структуре, или был заполнен нулями
        /// </summary>
        public bool Valid { get { return this.ChannelsCount != -1; } }
    }

}
