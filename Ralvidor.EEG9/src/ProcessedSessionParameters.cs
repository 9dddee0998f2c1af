using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The recording parameters a processing ran with: montage, speed, gain and filters of the
	/// master lead group, and the band filter.
	/// </summary>
	public class ProcessedSessionParameters
	{
		public uint MontageConrolSum;
		public string MontageCompactFileName;
		public SpeedCode SpeedCode;
		public GainCode Gain;
		public SoftFilter HighCut;
		public SoftFilter LowCut;
		public SoftFilter Notch;
		public FirSpecification FirSpec;
	}
}
