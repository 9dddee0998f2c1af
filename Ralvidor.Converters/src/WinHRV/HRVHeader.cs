using System;
using System.Runtime.InteropServices;
using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.Converters.WinHRV
{
	/// <summary>
	/// Заголовок фала WinHRV
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 4, Size = 0x80)]
	public unsafe struct HRVHeader
	{
		[FieldOffset(0)]
		public Int16 s1;
		/// <summary>
		/// Количество каналов
		/// </summary>
		[FieldOffset(2)]
		public Int16 ChannelsNumber;
		/// <summary>
		/// Частота дискретизации
		/// </summary>
		[FieldOffset(4)]
		public Int16 SamplingFrequency;
		/// <summary>
		/// Количество фрагментов
		/// </summary>
		[FieldOffset(6)]
		public Int16 FragmentsCount;
		/// <summary>
		/// Длина итогового протокола
		/// </summary>
		[FieldOffset(8)]
		public Int16 FinalReportLength;
		/// <summary>
		/// Байт в отсчете
		/// </summary> 
		[FieldOffset(10)]
		public Int16 BytesPerSample;
		/// <summary>
		/// Бит в отсчете
		/// </summary> 
		[FieldOffset(12)]
		public Int16 BitsPerSample;
		/// <summary>
		/// Количество меток
		/// </summary> 
		[FieldOffset(14)]
		public Int16 MarksNumber;
		/// <summary>
		/// Количество отсчетов
		/// </summary>
		[FieldOffset(16)]
		public Int32 TicksNumber;
		/// <summary>
		/// Смещение паспорта обследования
		/// </summary>			
		[FieldOffset(20)]
		public Int32 ExaminationInfoOffset;
		/// <summary>
		/// Смещение информации о каналах
		/// </summary>			
		[FieldOffset(24)]
		public Int32 BioChannelInfoOffset;
		/// <summary>
		/// Смещение данных
		/// </summary>		
		[FieldOffset(28)]
		public Int32 DataOffset;
		/// <summary>
		/// Смещение информации о фрагментах
		/// </summary>		
		[FieldOffset(32)]
		public Int32 FragmentsOffset;
		/// <summary>
		/// Смещение меток
		/// </summary>
		[FieldOffset(36)]
		public Int32 MarkOffset;
		/// <summary>
		/// Смещение итогового протокола
		/// </summary>	
		[FieldOffset(40)]
		public Int32 FinalRepOffset;
		/// <summary>
		/// Длина описания эпизодов стимуляции
		/// </summary>	
		[FieldOffset(44)]
		public UInt16 ExtLen;
		/// <summary>
		/// Смещение описания эпизодов стимуляции
		/// </summary>
		[FieldOffset(46)]
		public Int32 ExtOffset;
		/// <summary>
		/// Количество эпизодов стимуляции
		/// </summary>	
		[FieldOffset(50)]
		public Int16 StimNmb;
		/// <summary>
		/// Смещение информации об эпизодах стимуляции
		/// </summary>	
		[FieldOffset(52)]
		public Int32 StimOffset;
		/// <summary>
		/// Длина итогового протокола при выводе на печать
		/// </summary>		
		[FieldOffset(56)]
		public Int16 FinalRepLinNmb;
		/// <summary>
		/// Смещение информации о комплексах (структур HRViewComposite)
		/// </summary>
		[FieldOffset(58)]
		public Int32 ViewCompositeInfoOffset;
		/// <summary>
		/// Версия формата заголовка
		/// </summary>	
		[FieldOffset(62)]
		public Int16 ResourceVersion;
		/// <summary>
		/// Offsets 64 to 79 are padding and reserved fields; the layout needs them so that Zero3
		/// ends exactly at 128.
		/// </summary>
		[FieldOffset(64)]
		public fixed byte Zero2[8];
		/// <summary>
		/// Признак синхронизации DC
		/// </summary>	
		[FieldOffset(72)]
		public Int16 IsDCDevice;
		/// <summary>
		/// Смещение информации о фрагментах
		/// </summary>	
		[FieldOffset(74)]
		public Int32 FragmentsInfoOffset;
		/// <summary>
		/// ExtOffset at 46 and similar Int32 fields sit on offsets that are not multiples of 4;
		/// explicit offsets pin this packed layout whatever Pack says.
		/// </summary>
		[FieldOffset(78)]
		public Int16 Reserved;
		[FieldOffset(80)]
		public fixed byte Zero3[48];
		
		
		/// <summary>
		/// Конструктор заголовка
		/// </summary>
		public HRVHeader(Int16 SamplingFrequency)
		{
			// Starting from the zeroed struct leaves every field and fixed buffer not set below at
			// zero, so the counts, lengths and both Zero buffers are written as zeros.
			this = new HRVHeader();
			// The first two bytes always carry this fixed value; the constructor never lets a
			// caller change it.
			this.s1 = 0xA0C;
			this.ChannelsNumber = 1;
			this.SamplingFrequency = SamplingFrequency;
			// The examination block starts right after the 128-byte header, so this offset must
			// match the struct Size of 0x80.
			this.ExaminationInfoOffset = 128;
			// 128 + 1024 = 1152: channel info follows a 1024-byte region reserved after the
			// header.
			this.BioChannelInfoOffset = 128 + 1024;
			// 1152 + 64 = 1216: room for exactly one 64-byte ECGChannel, which fits ChannelsNumber
			// = 1; more channels would need this offset moved.
			this.DataOffset = 128 + 1024 + 64;
			// 128 + 512 = 640: one 512-byte HRViewComposite sits inside the 1024-byte region after
			// the header, ending at 1152 where channel info begins.
			this.ViewCompositeInfoOffset = 128 + 512;
		}
	}
}
