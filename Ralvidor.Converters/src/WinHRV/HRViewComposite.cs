using System;
using System.Runtime.InteropServices;
using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.Converters.WinHRV
{
    /// <summary>
    /// Описание монтажа одного графика биопотенциалов
    /// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 4, Size = 512)]
    public unsafe struct HRViewComposite 
    {
        /// <summary>
        /// Стиль регистрации первого графика
        /// </summary>
		[FieldOffset(0)]
		public Int16 GridStyle;
        /// <summary>
        /// Скорость развертки графика
        /// </summary>
		[FieldOffset(2)]
		public Int16 SpeedCode;
        /// <summary>
        /// Количество каналов
        /// </summary>
		[FieldOffset(4)]
		public Int16 ChannelsCount;
        /// <summary>
        /// Имя активного электрода
        /// </summary>
		[FieldOffset(6)]
        public fixed byte ActiveElectrode[32];

        /// <summary>
        /// Имя референтного электрода
        /// </summary>
		[FieldOffset(38)]
		public fixed byte Referent[32];

        /// <summary>
        /// Имя обще-мозгового электрода
        /// </summary>
		[FieldOffset(70)]
        public fixed byte AverageReferent[32];

        /// <summary>
        /// Имя электрода, усредняющего потенциалы от левого уха
        /// относительно Электрода Среднего Уха
        /// </summary>
		[FieldOffset(102)]
        public fixed byte AverageLeftReferent[32];

        /// <summary>
        /// Имя электрода, усредняющего потенциалы от правого уха
        /// относительно Электрода Среднего Уха
        /// </summary>
		[FieldOffset(134)]
        public fixed byte AverageRightReferent[32];

        /// <summary>
        /// Коэффициент усиления канала
        /// </summary>
		[FieldOffset(166)]
        public fixed byte Gain[32];

        /// <summary>
        /// ВЧ фильтр
        /// </summary>
		[FieldOffset(198)]
        public fixed byte HighPassFilter[32];

        /// <summary>
        /// НЧ фильтр
        /// </summary>
		[FieldOffset(230)]
        public fixed byte LowPassFilter[32];

        /// <summary>
        /// Режекторный фильтр
        /// </summary>
		[FieldOffset(262)]
        public fixed byte Rejector[32];

        /// <summary>
        /// Признак если 1 - канал отображается
        /// </summary>
		[FieldOffset(294)]
        public fixed byte IsDisplayed[32];

        /// <summary>
        /// Признак если 1 - вывод на график полученного расчетным путем сигнала, 0 - вывод исходного сигнала
        /// </summary>
		[FieldOffset(326)]
        public fixed byte IsGroup[32];

        /// <summary>
        /// Признак если 1 - вывод на график исходного сигнала после расчетной обработки, 0 - не выводить
        /// </summary>
		[FieldOffset(358)]
        public fixed byte IsProc[32];

        /// <summary>
        /// Если 1 - показывать коэффициент усиления канала
        /// </summary>
		[FieldOffset(390)]
        public Int16 ShowGain;

        /// <summary>
        /// Содержимое строки
        /// </summary>
		[FieldOffset(392)]
        public fixed byte MontageName[32];

        /// <summary>
        /// Цвет вывода графика на экран
        /// </summary>
		[FieldOffset(424)]
        public fixed byte Color[32];

        /// <summary>
        /// Смещение нуля
        /// </summary>
		[FieldOffset(456)]
        public fixed byte Baseline[32];

        /// <summary>
        /// Новая скорость развертки графика
        /// </summary>
		[FieldOffset(488)]
        public Int16 NewSpeedCode;

        /// <summary>
        /// Резерв
        /// </summary>
        [FieldOffset(490)]
		public fixed byte Reserved[20];

        /// <summary>
        /// 0 - не инвертировать амплитуду данных, 1 - инвертировать
        /// </summary>
		[FieldOffset(510)]
		public Int16 InvertChannel;

		/// <summary>
		/// Конструктор монтажа линии
		/// </summary>
		public HRViewComposite(string MontageName)
        {
			// Zeroing first leaves every field and buffer that is not written below at zero, so
			// those come out empty in the record.
			this = new HRViewComposite();
			
			// These fixed values describe a montage of a single channel, matching the one channel
			// the header declares.
			this.GridStyle = 2;
			this.ChannelsCount = 1;
            this.NewSpeedCode = 1;
            this.InvertChannel = 1;

            // Each 32-byte array holds one byte per channel slot; WriteCPPChar is called with the
            // value to write and the length 32.
            fixed (byte* ptr = this.ActiveElectrode)
            {
                // The active electrode array gets 8 and the referent array gets 32, passed as
                // values to WriteCPPChar.
                FixedBuffers.WriteCPPChar(ptr, 8, 32);
            }
            fixed (byte* ptr = this.Referent)
            {
                FixedBuffers.WriteCPPChar(ptr, 32, 32);
            }
            // The displayed, group and processed arrays are all written with 1 through the same
            // call.
            fixed (byte* ptr = this.IsDisplayed)
            {
                FixedBuffers.WriteCPPChar(ptr, 1, 32);
            }
            fixed (byte* ptr = this.IsGroup)
            {
                FixedBuffers.WriteCPPChar(ptr, 1, 32);
            }
            fixed (byte* ptr = this.IsProc)
            {
                FixedBuffers.WriteCPPChar(ptr, 1, 32);
            }
            fixed (byte* ptr = this.MontageName)
            {
                // The montage name is written into at most 32 bytes; a null encoding argument
                // leaves the choice to WriteCPPString.
                FixedBuffers.WriteCPPString(ptr, MontageName, 32, null);
            }
        }
    }
}
