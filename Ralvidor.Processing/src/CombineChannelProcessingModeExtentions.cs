/*
 * Packs a CombineChannelProcessingMode into a per-channel byte and tests modes and bytes with
 * fixed masks: 15 for measures, 48 for spectrum, 128 for topo.
 */
namespace Ralvidor.Processing
{
	public static class CombineChannelProcessingModeExtentions
	{
		/// <summary>
		/// The measure part gives 2 when it equals MeasuresAll, 1 for the active channel, or
		/// nothing otherwise. The spectrum part gives 32 or 16 the same way, and topo adds 128 only
		/// for displayed channels. For example, under a mode whose spectrum part is SpectrumAll,
		/// with no measure or TopoAll bits, any channel gets 32.
		/// </summary>
		public static byte GetActiveFlags(this CombineChannelProcessingMode mode, bool IsActive, bool IsDisplayed)
		{
			byte flags = (byte)0;
			if ((mode & CombineChannelProcessingMode.MeasureMask) != 0)
			{
				flags |= (byte)(((mode & CombineChannelProcessingMode.MeasureMask) == CombineChannelProcessingMode.MeasuresAll ? 2 : (IsActive ? 1 : 0)));
			}
			if ((mode & CombineChannelProcessingMode.SpectrumMask) != 0)
			{
				flags |= (byte)(((mode & CombineChannelProcessingMode.SpectrumMask) == CombineChannelProcessingMode.SpectrumAll ? 32 : (IsActive ? 16 : 0)));
			}
			if ((mode & CombineChannelProcessingMode.TopoAll) != 0)
			{
				if (IsDisplayed) flags |= 128;
			}
			return flags;
		}

		public static bool MeasuresInvolved(this CombineChannelProcessingMode mode)
		{
			return ((byte)mode & 15) > 0;
		}

		public static bool SpectrumInvolved(this CombineChannelProcessingMode mode)
		{
			return ((byte)mode & 48) > 0;
		}

		public static bool TopoInvolved(this CombineChannelProcessingMode mode)
		{
			return ((byte)mode & 128) > 0;
		}

		#region by flags:

		public static bool ActiveAnywhere(byte activeFlags)
		{
			return (activeFlags & 255) > 0;
		}

		public static bool ActiveInMeasures(byte activeFlags)
		{
			return (activeFlags & 15) > 0;
		}

		public static bool ActiveInSpectrum(this byte activeFlags)
		{
			return (activeFlags & 48) > 0;
		}

		public static bool ActiveInTopos(this byte activeFlags)
		{
			return (activeFlags & 128) > 0;
		}
		#endregion
	}
}
