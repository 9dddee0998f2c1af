using System.Runtime.InteropServices;
using Ralvidor.Essentials;


namespace Ralvidor.ObsaNor
{
	/// <summary>
	/// Pack = 4 fixes field alignment at up to 4 bytes, so the memory layout depends on field order
	/// and Pack.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	struct Transcode_InputData
	{
		internal UID uid;
		internal int StraightIndex;
		internal bool CalibrationEnabled;
		internal float CalGain;
		internal float CalOffset;
		internal float UnitsPerSample;
		internal float GainCorrectionFactor;
		internal int SpacialAffectionLineState;
	}

	/// <summary>Матрица данных данного поставщика.</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	struct Transcode_MatrixData
	{
		/// <summary>Ссылка на перекодируемую структуру.</summary>
		internal CommonData.AverageMatrix Matrix_Link;
		/// <summary>Усредняющая свёртка, сипользующая в декодере в канале "N".</summary>
		internal int AverageN;
		/// <summary>Усредняющая свёртка, сипользующая в декодере в канале "L".</summary>
		internal int AverageNL;
		/// <summary>Усредняющая свёртка, сипользующая в декодере в канале "R".</summary>
		internal int AverageNR;
		/// <summary>Идексы рассчитанных усреднений в буфере данных.</summary>
		internal int[] AvIndex;
	}

	/// <summary>
	/// The array fields are references, so copying this struct shares the arrays and does not copy
	/// them.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	struct Transcode_TicData
	{
		public float[] CalibratedInputValues;
		public bool[] AverageCalculated;
		public float[] AverageValue;
	}

	/// <summary>
	/// ProcessMode uses ViewDataProcessMode, where None is 0, so a default struct starts as None.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	struct Transcode_ViewData
	{
		internal UID uid;
		internal int DataIndex;
		internal int InputDataIndex;
		internal int InputDataIndex2;
		internal int MatrixIndex;
		internal int OwnIndexLineOffset;
		internal float AAInvolveFactor;
		internal float AAInvolveResultFactor;
		internal float A1InvolveFactor;
		internal float A2InvolveFactor;
		internal ViewDataProcessMode ProcessMode;
	}

	/// <summary>
	/// This holds the first three fields of Transcode_ViewData in the same order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	struct TransferViewData
	{
		public UID uid;
		public int DataIndex;
		public int InputDataIndex;
	}
}
