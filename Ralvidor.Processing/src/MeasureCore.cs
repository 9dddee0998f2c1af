/*
 * Accumulates amplitude statistics per channel across segments and derives summary values at the
 * end. Init builds one MeasureSet per wrapper, keyed by the channel's DataIndex, each holding
 * copies of the master set's items and its own frequency tracker. Measure routes a segment's
 * samples to the matching set, where MeasureArray folds minimum, maximum, sums, sample count and
 * inflection counts into the items. Finalize then computes differences, the mean, the standard
 * deviation and other derived items from them. Calls go Init, then Measure once per segment, then
 * Finalize.
 */
namespace Ralvidor.Processing
{
	using Ralvidor.CommonData;
	using Ralvidor.Essentials;
	using Ralvidor.ObsaNor;
	using System;
	using System.Collections.Generic;

	#region Class MeasureCore
	public class MeasureCore
	{
		public MeasureSet MasterMsrSet;
		public MeasureSet[] ActiveMsrSet;
		int SamplingFrequency;

		#region Auxilliary public

		/// <summary>
		/// Linear search that returns the first set with this DataIndex, or null; a later set
		/// sharing that index never receives data. Init must have filled ActiveMsrSet first.
		/// </summary>
		public MeasureSet GetActiveMeasureSetByDataIndex(int DataIndex)
		{
			MeasureSet MsrSet = null;
			foreach (MeasureSet ms in ActiveMsrSet)
			{
				if (ms.DataIndex == DataIndex)
				{
					MsrSet = ms;
					break;
				}
			}
			return MsrSet;
		}
		#endregion

		#region Init, destroy
		/// <summary>
		/// SetDefaults runs right after Spread. Each active set then gets new items built from the
		/// master's ID, units override, value and visibility, plus its own
		/// FrequencyMeasureParameters, so inflection tracking is kept per channel.
		/// </summary>
		public void Init(List<Wrapper> wrapperList, MeasureSet Set_, int SamplingFrequency)
		{
			this.SamplingFrequency = SamplingFrequency;
			//create active msr sets:
			ActiveMsrSet = new MeasureSet[wrapperList.Count];
			for (int i = 0; i < ActiveMsrSet.Length; i++)
			{
				CompositeChannel ch = wrapperList[i].channel_;
				ActiveMsrSet[i] = new MeasureSet();
				ActiveMsrSet[i].DataIndex = ch.DataIndex;
			}
			MasterMsrSet = new MeasureSet();
			MasterMsrSet.Spread(Set_, this.SamplingFrequency);

			// or overwrite all set measure items parameters
			{
				MasterMsrSet.SetDefaults();
			}

			// initialize others as masters clones
			for (int i = 0; i < ActiveMsrSet.Length; i++)
			{
				foreach (MeasureItem item in MasterMsrSet.items)
				{
					ActiveMsrSet[i].AddItem(item.ID, item.UnitsOverride, item.Value, item.Visible);
				}
				ActiveMsrSet[i].FreqPars = new FrequencyMeasureParameters();
			}
		}
		public void Destroy()
		{
		}
		#endregion


		/// <summary>
		/// Returns false when no set has this DataIndex; CombineCalculator does not check the
		/// result.
		/// </summary>
		public bool Measure(int DataIndex, float[] data, TickInterval interval)
		{
			MeasureSet TargetMsrSet = GetActiveMeasureSetByDataIndex(DataIndex);
			if (TargetMsrSet == null) return false;


			MeasureArray(TargetMsrSet, data, interval);
			return true;
		}

		/// <summary>
		/// Does nothing before Init, while ActiveMsrSet is null. Finalizing overwrites only derived
		/// items, so repeating it gives the same values.
		/// </summary>
		public bool Finalize()
		{
			if (ActiveMsrSet != null)
			{
				for (int i = 0; i < ActiveMsrSet.Length; i++)
				{
					FinalizeMeasureSet(ActiveMsrSet[i]);
				}
			}
			return true;
		}



		#region General measure routine


		public static void MeasureArray(MeasureSet TargetMsrSet, float[] data, TickInterval interval)
		{
			//measure start:
			float MinAmpl = float.MaxValue;
			float MaxAmpl = float.MinValue;
			float SumAmpl = 0.0F;
			float SumAbsAmpl = 0.0F;
			float SumAmpl2 = 0.0F;

			if (data == null)
				return;
			// Stops at the shorter of the interval and the buffer: an interval of 1000 with a
			// buffer of 800 measures 800 samples.
			long rdlen = Math.Min(interval.Length, data.Length);
			// A segment with no samples to measure is skipped, leaving the set as it was.
			if (rdlen <= 0)
				return;
			float val = 0.0F;
			double tmpDbl;

			long j;
			for (j = 0; j < rdlen; j++)
			{
				val = data[j];
				if (val < MinAmpl) MinAmpl = val;
				if (val > MaxAmpl) MaxAmpl = val;
				SumAmpl += val;
				SumAbsAmpl += Math.Abs(val);
				SumAmpl2 += val * val;
			}

			// declare counters
			int ZeroCount = 0;
			int FreqCount = 0;

			// calculate tune param
			tmpDbl = 2.0;
			// Threshold handed to LocateInflection: a tenth of the segment's range when the range
			// exceeds 2, otherwise 0.01. Min -40 and max 60 give a range of 100 and a threshold of
			// 10.
			double rngDbl = (MaxAmpl - MinAmpl);
			if (rngDbl > 2.0)
			{
				tmpDbl = rngDbl / 10.0;
			}
			else
			{
				tmpDbl = 0.01F; // tune MaxAmpl and MinAmpl for min freq search
			}


			#region measure freq
			if (rdlen > 0)
			{
				FrequencyMeasureParameters freqPars = TargetMsrSet.FreqPars;

				if (freqPars != null)
				{
					// Each call of this handler from LocateInflection adds one to ZeroCount and
					// adds the truncated GetRecentDistance to FreqCount. Without FreqPars, both
					// counts stay 0.
					Action handler = () =>
					{
						FreqCount += (int)freqPars.GetRecentDistance();
						//counters
						ZeroCount++;
					};
					freqPars.LocateInflection(interval, data, tmpDbl, handler);
				}
			}
			else
			{
				FreqCount = 0;
				ZeroCount = 0;
			}
#endregion measure freq

			// Counts and sums are added to earlier segments' values, while Poslednij is
			// overwritten each time. Items whose ID has no case here are left as they are.
			foreach (MeasureItem it in TargetMsrSet.items)
			{
				switch (it.ID)
				{
					case MeasureID.Kolichestvo: // 1
						if (!(TargetMsrSet.Initialized))
						{
							// The first sample is stored only on the first segment measured.
							it.Value = data[0];
						}

						break;
					case MeasureID.Poslednij: // 2
						long rdlen1 = rdlen - 1;
						if (rdlen1 < 0)
						{
							rdlen1 = 0;
						}
						// Takes the last measured sample.
						it.Value = data[rdlen1];
						break;
					case MeasureID.Minimum: // 65539
						// Minimum and Maximum start from the value each item was given in Init and
						// only move outward from there.
						if (MinAmpl < it.Value)
						{
							it.Value = MinAmpl;
						}
						break;
					case MeasureID.Maximum: // 65540
						if (MaxAmpl > it.Value)
						{
							it.Value = MaxAmpl;
						}
						break;
					case MeasureID.Summa: // 65538
						it.Value += SumAmpl;
						break;
					case MeasureID.SummaPloshadj: // 131074
						it.Value += SumAbsAmpl;
						break;
					case MeasureID.SummaKvadratov: // 131075
						it.Value += SumAmpl2;
						break;
					case MeasureID.ChastotaPoNulju: // 262145
						it.Value += ZeroCount;
						break;
					case MeasureID.ChastotaPoPilu: // 262146
						it.Value += FreqCount;
						break;
					case MeasureID.Schitano: // 65537
						it.Value += rdlen;
						break;
				}
			}
			// From now on, Kolichestvo keeps its first-segment value.
			TargetMsrSet.Initialized = true;
			//measure end
		}

		#endregion General measure routine

		#region Postprocessing (finalize)************

		/// <summary>
		/// postprocessing: derive counters
		/// </summary>
		public static void FinalizeMeasureSet(MeasureSet MsrSet)
		{
			// Each derived item reads only source items that this switch never writes, so item
			// order does not matter. A missing source index gives 0, or that source is read as 0.
			foreach (MeasureItem it in MsrSet.items)
			{
				switch (it.ID)
				{
					case (MeasureID.Dissipaciya): // 3
						{
							int firstIdx = MsrSet.GetMeasureItemIndex(MeasureID.Kolichestvo);
							int lastIdx = MsrSet.GetMeasureItemIndex(MeasureID.Poslednij);

							if (firstIdx != -1 && lastIdx != -1)
							{
								// Last stored sample minus the first one: a first of 5 and a last
								// of 12 give 7.
								it.Value = MsrSet.items[lastIdx].Value - MsrSet.items[firstIdx].Value;
							}
							else
							{
								it.Value = 0.0F;
							}
							break;
						}
					case MeasureID.Razmah: // 65542
						{
							int minIdx = MsrSet.GetMeasureItemIndex(MeasureID.Minimum);
							int maxIdx = MsrSet.GetMeasureItemIndex(MeasureID.Maximum);

							if (minIdx != -1 && maxIdx != -1)
							{
								it.Value = MsrSet.items[maxIdx].Value - MsrSet.items[minIdx].Value;
							}
							else
							{
								it.Value = 0.0F;
							}
							break;
						}
					case MeasureID.ModulAmplitudy: // 327700
						{
							int minIdx = MsrSet.GetMeasureItemIndex(MeasureID.Minimum);
							int maxIdx = MsrSet.GetMeasureItemIndex(MeasureID.Maximum);

							if (minIdx != -1 && maxIdx != -1)
							{
								// Keeps whichever extreme has the larger magnitude, sign included:
								// min -80 and max 50 give -80. Equal magnitudes pick the maximum.
								if (Math.Abs(MsrSet.items[minIdx].Value) > Math.Abs(MsrSet.items[maxIdx].Value))
								{
									it.Value = MsrSet.items[minIdx].Value;
								}
								else
								{
									it.Value = MsrSet.items[maxIdx].Value;
								}
							}
							else
							{
								it.Value = 0.0F;
							}
							break;
						}
					case MeasureID.Srednee: // 65543
						{
							int numIdx = MsrSet.GetMeasureItemIndex(MeasureID.Schitano);
							int sumIdx = MsrSet.GetMeasureItemIndex(MeasureID.Summa);
							if (numIdx != -1 && sumIdx != -1)
							{
								float num = MsrSet.items[numIdx].Value;
								if (num > 0)
								{
									it.Value = MsrSet.items[sumIdx].Value / num;
								}
								else it.Value = 0.0F;
							}
							else
							{
								it.Value = 0.0F;
							}
							break;
						}
					case MeasureID.StandartnoeOtklonenie: // 131076
						{
							int numIdx = MsrSet.GetMeasureItemIndex(MeasureID.Schitano);
							int sumKvIdx = MsrSet.GetMeasureItemIndex(MeasureID.SummaKvadratov);
							int sumIdx = MsrSet.GetMeasureItemIndex(MeasureID.Summa);

							double num = 0;
							if (numIdx != -1)
							{
								num = MsrSet.items[numIdx].Value;
							}
							double sumKv = 0;
							if (sumKvIdx != -1)
							{
								sumKv = MsrSet.items[sumKvIdx].Value;
							}
							double sum2 = 0;
							if (sumIdx != -1)
							{
								sum2 = MsrSet.items[sumIdx].Value * MsrSet.items[sumIdx].Value;
							}

							if (num > 1.0)
							{
								// Sample standard deviation from running sums. Values 1, 2, 3 give
								// sum 6, squares 14 and n 3, so (14 - 36/3) / 2 = 1 and the result
								// is 1. Math.Abs keeps a slightly negative radicand from giving
								// NaN.
								it.Value = (float)Math.Sqrt(Math.Abs(sumKv - sum2 / num) / (num - 1.0));
							}
							else
							{
								it.Value = 0.0F;
							}
							break;
						}
					case MeasureID.UsrednOtklonOdnofaz: // 262147
						{
							int numIdx = MsrSet.GetMeasureItemIndex(MeasureID.ChastotaPoNulju);
							int numfIdx = MsrSet.GetMeasureItemIndex(MeasureID.ChastotaPoPilu);
							int numf1Idx = MsrSet.GetMeasureItemIndex(MeasureID.Vychislennyj);

							double num = 0;
							if (numIdx != -1)
							{
								num = MsrSet.items[numIdx].Value;
							}
							double numf = 0;
							if (numfIdx != -1)
							{
								numf = MsrSet.items[numfIdx].Value;
							}
							double numf1=0;
							if (numf1Idx != -1)
							{
								numf1 = MsrSet.items[numf1Idx].Value;
							}

							if (numf > 1 && num > 0 && numf1 > 0)
							{
								// Needs ChastotaPoPilu above 1 and positive ChastotaPoNulju and
								// Vychislennyj. For example, ChastotaPoNulju 11, Vychislennyj 500
								// and ChastotaPoPilu 250 give 10 · 500 / 500 = 10. MeasureArray
								// does not fill Vychislennyj, so its value comes from Init.
								it.Value = (float)((num - 1) * numf1 / (2.0 * numf));
							}
							else
							{
								it.Value = 0.0F;
							}
							break;
						}
					default:
						break;
				}
			}
		}

		#endregion Postprocessing (finalize)************
	}
	#endregion
}
