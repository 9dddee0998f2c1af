/*
 * Holds the measure set for calculations; the set is not serialized. When the set is missing or
 * empty, Validate supplies a default of nine spectrum measures, each created with true. Clone
 * deep-copies the set.
 */
using System;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class MeasureCalcParameters : CalcParametersBase
	{
		[XmlIgnore]
		public MeasureSet Set;
		public MeasureCalcParameters () { }

		public override void SetDefaults()
		{
		}
		public override void Validate()
		{
			base.Validate();

			Boolean RecalculateNeeded = false;
			// An empty set counts as missing, so Validate never leaves Set null or empty. A
			// non-empty set is kept unchanged, whatever it contains.
			if (Set == null)
				RecalculateNeeded = true;
			else if (Set.Count == 0)
				RecalculateNeeded = true;

			if (RecalculateNeeded)
			{
				Set = new MeasureSet();
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Log_Mean_low, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Log_Mean_middle, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Log_Mean_hight, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Log_Mean, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Log_Max, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Log_StdDev, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Log_Quantile, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_Quantile, true));
				Set.items.Add(new MeasureItem(MeasureID.Spectrum_RPower, true));
			}
		}
		public override Object Clone()
		{
			// When Set is null, the copy's Set is null as well.
			MeasureCalcParameters R = (MeasureCalcParameters)base.Clone();
			if (Set != null)
				R.Set = (MeasureSet)Set.Clone();
			else
				R.Set = null;
			return R;
		}
	}
}
