using System;
using System.Runtime.InteropServices;
using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.Converters.WinHRV
{
	/// <summary>
	/// канал биологического потенциала
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 4, Size = 64)]
    public unsafe struct ECGChannel
    {
        /// <summary>
        /// Название канала
        /// </summary>
		[FieldOffset(0)]
		public fixed byte Name[8];
        /// <summary>
        /// Тип отведения
        /// </summary>
		[FieldOffset(8)]
		public Int16 Code;
        /// <summary>
        /// Коэффициент усиления
        /// </summary>
		[FieldOffset(10)]
		public Int16 Gain;
        /// <summary>
        /// Режим ВЧ фильтра
        /// </summary>
		[FieldOffset(12)]
		public Int16 HighPass;
        /// <summary>
        /// Режим НЧ фильтра
        /// </summary>
		[FieldOffset(14)]
		public Int16 LowPass;
        /// <summary>
        /// Режим полосового фильтра
        /// </summary>
		[FieldOffset(16)]
		public Int16 Rejector;
        /// <summary>
        /// Резерв
        /// </summary>
		[FieldOffset(18)]
		public Int16 Reserved1;
        /// <summary>
        /// Угол падения в градусах
        /// </summary>
		[FieldOffset(20)]
		public Int16 Theta;
        /// <summary>
        /// Азимут в градусах
        /// </summary>
		[FieldOffset(22)]
		public Int16 Phi;
        /// <summary>
        /// Калибровочный коэффициент
        /// </summary>
		[FieldOffset(24)]
		public float Calibration;
        /// <summary>
        /// Признак присутствия сигнала
        /// </summary>
		[FieldOffset(28)]
		public Int16 Flag;
        /// <summary>
        /// Постоянная времени ВЧ филтра
        /// </summary>
		[FieldOffset(30)]
		public float TimeConstantHighPassFilter;
        /// <summary>
        /// Постоянная времени НЧ филтра
        /// </summary>
		[FieldOffset(34)]
		public float TimeConstantLowPassFilter;
        /// <summary>
        /// Константа нарастания переходной характеристики НЧ фильтра
        /// </summary>
		[FieldOffset(38)]
		public float KConstantLowPassIncrease;
        /// <summary>
        /// Смещение нуля для 12-битных сигналов
        /// </summary>
		[FieldOffset(42)]
		public float BaselineOffset;
        /// <summary>
        /// Резерв
        /// </summary>
		[FieldOffset(46)]
		public fixed byte Reserved2[64 - 46];

        /// <summary>
        /// Конструктор канала
        /// </summary>
        public ECGChannel(string Name)
        {
            // Zeroing first leaves the filter modes, gain, angles, calibration and reserved bytes
            // at zero.
            this = new ECGChannel();

            // Lead type and signal-presence flag are fixed values, not taken from the caller.
            this.Code = 8;
            this.Flag = 2;
            // The name is limited to the 8-byte Name field, so longer names must fit that width;
            // the next field starts at offset 8.
            fixed (byte* ptr = this.Name)
            {
                FixedBuffers.WriteCPPString(ptr, Name, 8, null);
            }
        }
	}
}
