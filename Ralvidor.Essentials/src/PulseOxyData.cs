/*
 * Holds pulse-oximetry working state: one bunch buffer for saturation, one for CHR values, and
 * five 16-bit values assembled from byte pairs. The buffers are null until ResetShort runs. Until
 * then, both Get accessors return null because the as-cast yields null.
 */
namespace Ralvidor.Essentials
{
	public class PulseOxyData
	{
		private BunchValueBase VSat_;
		

		private BunchValueBase VCHR_;

		public HalfSplitValue HR;
		public HalfSplitValue HR_D;
		public HalfSplitValue E_HR;
		public HalfSplitValue E_HR_D;

		public HalfSplitValue TMR;

		public BunchValue<short, BunchOperations_short> GetCHRBunchValueShort()
		{
			return VCHR_ as BunchValue<short, BunchOperations_short>;
		}

		public BunchValue<short, BunchOperations_short> GetSatBunchValueShort()
		{
			return VSat_ as BunchValue<short, BunchOperations_short>;
		}

		public void ResetShort(int SatValuesCount, int CHRValuesCount, int ValuesInterval)
		{
			// Each buffer is prefilled through SetEntireValues with four copies of its default, 90
			// for saturation and 60 for CHR.
			this.VSat_ = new BunchValue<short, BunchOperations_short>(SatValuesCount, ValuesInterval, 0);
			(this.VSat_ as BunchValue<short, BunchOperations_short>).SetEntireValues(new short[] { SatDefault, SatDefault, SatDefault, SatDefault });
			this.VCHR_ = new BunchValue<short, BunchOperations_short>(CHRValuesCount, ValuesInterval, 0);
			(this.VCHR_ as BunchValue<short, BunchOperations_short>).SetEntireValues(new short[] { CHRDefault, CHRDefault, CHRDefault, CHRDefault });
			// The five split values are cleared as well, so a pair interrupted halfway does not
			// leak into the next session.
			this.HR.Reset();
			this.HR_D.Reset();
			this.E_HR.Reset();
			this.E_HR_D.Reset();
			this.TMR.Reset();
		}

		public const short SatDefault = 90;

		public const short CHRDefault = 60;

		public const short SatMin = 10;

		public const short SatMax = 100;

		public const short CHRMin = 1;

		public const short CHRMax = 500;

		
		public int BunchValueIndex = 1;

		public int BunchEValueIndex = 2;

		public int BunchDValueIndex = 3;

		public int BunchEDValueIndex = 4;
	}
}
