/*
 * Turns an integer channel into biofeedback data elements and per-stage averages. In that channel,
 * a sample with the top bit set marks an edge, and the next two samples carry the raw and
 * processed values. SetCalculationParameters builds the local tracking parameter list, picks the
 * statistic index and sets the first stage's end offset, and UpdateBanks sizes each new bank to
 * that list. ProcessSegment decodes each edge using the raw and processed values read after the
 * previous edge, and writes an element whenever any parameter moves by more than the sensitivity.
 * CheckStageStats averages the processed value over each stage. PostProcessData closes the last
 * stage and extends each bank's elements to the end of the data.
 */
using System;
using System.Collections.Generic;

using Ralvidor.Essentials;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;

using Ralvidor.Parameters;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
	public class TrendShardBioFeedBack : TrendShardChaser
	{
		/// <summary>
		/// The index of the Stat-type parameter, or of the main parameter when there is none, or
		/// -1. It is passed to every AddDataElement call.
		/// </summary>
		int StatValueIndex = -1;
		/// <summary>
		/// The offset at which the current stage ends. CheckStageStats closes the stage once an
		/// edge offset reaches it.
		/// </summary>
		long TargetStopOffset = -1;

		List<BFBTrackingParam> localTrackingParamList = null;
		List<BiofeedbackStage> StageList = null;
		int ParamCount;

		public TrendShardBioFeedBack(
			TrendShardArrayCalculator TrendCalc,
			TrendKind Kind
		) : base(
			TrendCalc,
			Kind
		)
		{
		}

		public override void Destroy()
		{
			localTrackingParamList = null;
			StageList = null;
		}

		/// <summary>
		/// Running count and sum of the processed values at valid edges in the current stage. If a
		/// stage closes with a count of zero, 0.0/0 makes its average NaN.
		/// </summary>
		int StageTickCount;
		double StageSum;

		public override void SetCalculationParameters(
			TrendCalculationParameters CalcParams
		)
		{
			TrendBFBCalculationParameters pars = CalcParams as TrendBFBCalculationParameters;
			if(pars == null)
				return;

			ZeroValueMode = pars.ZeroValueMode;

			SignalChangeSensitivity = pars.Sensitivity;
			SignalChangeSensitivity = 0.01f;

			// The break length is derived from the sampling frequency; the flag passed is true in
			// any mode other than the default one.
			ChaseBreakerTicks = pars.GetChaseBreakerTicks_(
				TrendCalc.SamplingFrequency, (default(GlobalTrendCalculatorMode) != TrendCalc.GlobalMode)
			);

			TrendArrayCalcParameters tap = TrendCalc.ActiveParams as TrendArrayCalcParameters;
			if(tap != null)
			{
				// A list from the active array parameters replaces the one in pars and is written
				// back into pars.
				if(tap.BioFeedPars != null)
					pars.TrackingParamList_ = tap.BioFeedPars.GetTrackingParamList(TrendCalc.TestMode);
			}

			// The fallback is a single main, enabled BinTag parameter, so the later code always
			// sees at least one entry.
			if(pars.TrackingParamList_ == null || pars.TrackingParamList_.Count == 0)
			{
                pars.TrackingParamList_ = new List<BFBTrackingParam>();
                BFBTrackingParam pm = new BFBTrackingParam(
					BFBTrackingType.BFBT_BinTag,
					BFBTrackingParamFlags.MainFlag |
					BFBTrackingParamFlags.EnableFlag
				);
				pars.TrackingParamList_.Add(pm);
			}

			BiofeedbackParametersData bpd = TrendCalc.session.BFBParameters;
			if(bpd != null)
			{
				StageList = bpd.StageList;

                long fragEnd = TrendCalc.session.Parameters.TotalCollapsedSampleCountMax;
				TargetStopOffset = fragEnd;

				// The stage end defaults to the end of the data, and the first stage's probe
				// offset replaces it when stage data exists.
				if(StageList != null)
				{
                    BiofeedbackStage bfs = bpd.GetNextStage(0);
					if(bfs != null)
						TargetStopOffset = bfs.NextProbeOffset;
				}
			}

			localTrackingParamList = BioFeedbackCalcParameters.GetClonedParamList(
				pars.TrackingParamList_, TrendCalc.TestMode
			);

			int MainParamIndex = -1, StatParamIndex = -1;
			if(localTrackingParamList != null)
			{
				// If there are several Stat or main entries, the last one of each kind wins.
				for(int i = 0; i < localTrackingParamList.Count; ++i)
				{
					if(BFBTrackingType.BFBT_Stat == localTrackingParamList[i].ParamType)
						StatParamIndex = i;
					if(localTrackingParamList[i].Main)
						MainParamIndex = i;
				}
			}

			StatValueIndex = StatParamIndex;
			if(StatValueIndex == -1)
				StatValueIndex = MainParamIndex;

			ParamCount = localTrackingParamList.Count;

			// While this stays false, ProcessSegment never takes the ExtendTracer branch.
			PartialRepeaterEnabled = false;
			DelayLineLength = 1000;
		}

		public override void UpdateBanks(
			TrendSlotLayout SlotLayout,
			List<Wrapper> WrappersList
		)
		{
			if(TrendCalc.Banks == null)
				return;

			DataBankBioFeedback bank = GetExistingDataBank(SlotLayout, WrappersList) as DataBankBioFeedback;
			if(bank == null)
			{
				// There is no bank with the right properties, hence we'll look
				// for it been there with the older kind (if exists)
				bank = GetExistingFromOldDataBanks(
					SlotLayout.Kind, SlotLayout, WrappersList
				) as DataBankBioFeedback;
			}

			if(bank == null)
			{
				if(SlotLayout.RequiresRecalculation)
				{
					// The new bank shares the local parameter list, and its array length equals
					// the parameter count, so each element holds one value per parameter.
					bank = new DataBankBioFeedback(SlotLayout.Kind);
					bank.TrackingParamList = localTrackingParamList;
					int ArrayLength = localTrackingParamList.Count;
					bank.SetArrayLength(ArrayLength);

					TrendCalc.Banks.AddValueBank(bank);
				}

				if(bank != null)
				{
					SetupDataBank(
						SlotLayout,
						bank,
						WrappersList
					);
				}
			}
		}

		/// <summary>
		/// The chaser gets its own cloned parameter list, set up with the sampling frequency.
		/// ProcessSegment finds it through the bank's BankFillerIndex.
		/// </summary>
		protected override void AddChaserParameters()
		{
			ChaserParametersBiofeedback pars = new ChaserParametersBiofeedback(
				DelayLineLength,
				TrendCalc.SamplingFrequency,
				localTrackingParamList,
				TrendCalc.TestMode
			);

			ChaserList.Add(pars);
		}

		/// <summary>
		/// Returns the first chaser's parameter list, or null when ChaserList is null or empty.
		/// </summary>
		public List<BFBTrackingParam> GetActiveTrackingParamList()
		{
			if(ChaserList != null)
			{
				foreach(ChaserParametersBase chb in ChaserList)
					return ((ChaserParametersBiofeedback)chb)._ParamList;
			}
			return null;

		}
		/// <summary>
		/// Once the offset reaches the stage end, the stage whose probe offset equals that end gets
		/// the mean. The sums then reset, and the next end comes from GetNextStage or the end of
		/// the data. The current value is added after that reset, so a valid edge at 5000 when the
		/// end is 5000 starts the next stage's sum.
		/// </summary>
		void CheckStageStats(
			long offset, double value, bool Valid
		)
		{
			if(offset >= TargetStopOffset)
			{
				BiofeedbackStage curStage = null;
				if(StageList != null)
				{
					foreach(BiofeedbackStage bfs in StageList)
					{
						if(bfs.NextProbeOffset == TargetStopOffset)
						{
							curStage = bfs;
							break;
						}
					}
				}

				if(curStage != null)
				{
					double meanValue = StageSum / StageTickCount;
					curStage.AverageValue = meanValue;
				}

				// Both the sum and the tick count are cleared whenever a stage ends, matched or
				// not, so values from an unmatched stage do not carry over into the next sum.
				StageSum = 0.0;
				StageTickCount = 0;
				BiofeedbackParametersData bpd = TrendCalc.session.BFBParameters;
				BiofeedbackStage nextStage = bpd != null ? bpd.GetNextStage(offset) : null;
				if(nextStage != null)
				{
					TargetStopOffset = nextStage.NextProbeOffset; 
				}
				else
				{
					TargetStopOffset = TrendCalc.session.Parameters.TotalCollapsedSampleCountMax; 
				}
			}

			if(Valid)
			{
				StageSum += value;
				++StageTickCount;
			}
		}

		protected override bool PreProcessData()
		{
			if(!base.PreProcessData())
				return false;

			StageSum = 0.0;
			StageTickCount = 0;

			return true;
		}

		/// <summary>
		/// A final call with Valid false closes the last stage without adding a value.
		/// </summary>
		protected override bool PostProcessData()
		{
			CheckStageStats(
				TrendCalc.session.Parameters.TotalCollapsedSampleCountMax, 0.0, false
			);

			foreach(DataBankGeneric bank in TrendCalc.Banks)
			{
				if(!bank.Recalculated)
					continue;

				if(!Belongs(bank))
					continue;

				DataBankTracedElements bt = bank as DataBankTracedElements;
				if(bt == null)
					continue;

				// If the tracer's last element is not at the end, a clone of the bank's last
				// element is added at the end. An empty tracer gets one new element at offset 0
				// and again at the end, so every bank spans the whole range.
				DataElementTrace de = bt.Tracer.GetLastDataElement();
				if(de != null)
				{
					DataElementBase lastBank = bt.GetLastDataElement();
					if(lastBank != null)
					{
                        long fragEnd = TrendCalc.session.Parameters.TotalCollapsedSampleCountMax;
                        if (de.ExpandedOffset != TrendCalc.session.Parameters.TotalCollapsedSampleCountMax)
						{
							DataElementBase clone = lastBank.Clone() as DataElementBase;
							AddDataElement(
								bt, clone,  fragEnd, UpdateStatsMode.Simple, StatValueIndex
 							);
						}
					}
				}
				else
				{
					DataElementBase element = bt.CreateDataElement();

                    long fragEnd = TrendCalc.session.Parameters.TotalCollapsedSampleCountMax;
                    AddDataElement(
						bt, element, 0, UpdateStatsMode.Simple, StatValueIndex
					);

					AddDataElement(
						bt, element, fragEnd, UpdateStatsMode.Simple, StatValueIndex
					);
				}
			}
			return base.PostProcessData();
		}

		/// <summary>
		/// Returns true only if some element was added or the tracer was extended.
		/// </summary>
		public override bool ProcessSegment(TickInterval interval)
		{
			bool Changed = false;

			int[] data = null;
			foreach(DataBankGeneric bank in TrendCalc.Banks)
			{
				if(!bank.Recalculated)
					continue;

				if(!Belongs(bank))
					continue;

				DataBankTracedElements bt = bank as DataBankTracedElements;
				if(bt == null)
					continue;

				if(bank.ProcessWrappersList == null)
					continue;

				foreach(Wrapper wrapper in bank.ProcessWrappersList)
				{
					if(!wrapper.RequiredChannelValid)
						continue;

					ViewCompositeChannel vc = wrapper.channel_ as ViewCompositeChannel;
					if(vc == null)
						continue;

					SegmentedDataBuilder<int> sdb = TrendCalc.sreader.GetSegmentedDataBuilder(
						vc.DataSourceID) as SegmentedDataBuilder<int>;
					if(sdb == null)
						continue;

					data = sdb.segment_data[vc.DataIndex];

					long Len = data.Length;

					Int64 MaxLen = interval.Length;
					if(Len > MaxLen)
						Len = MaxLen;

					Int64 Offset = interval.CollapsedStart;

					ChaserParametersBiofeedback pars = ChaserList[bank.BankFillerIndex] as ChaserParametersBiofeedback;

					// Carries the offset of the last change from the previous segment, so a break
					// can be detected across segment boundaries.
					long LastChange = pars.RecentStableOffset;

					for(int i = 0; i < Len; ++Offset, ++i)
					{						
						int binvalue = data[i];

						bool Valid = false;

						// A set top bit marks an edge, and the low 31 bits become the Probe2
						// value.
						if(0 != (binvalue & int.MinValue))
						{
							int bv0 = binvalue & int.MaxValue;

							Valid = true;
							if(bv0 < 0)
								Valid = false;

							double doubval0 = BFBTrackingParam.ConvertFromBinary(bv0);

							// These raw and processed values were read after the previous edge. A
							// negative value or int.MaxValue makes the edge invalid, and with both
							// values starting at -1 the first edge is always invalid.
							int rv = pars.RawValue;
							if(rv < 0)
								Valid = false;

							if(rv == 0x7fffffff)
								Valid = false;

							double RawValue = BFBTrackingParam.ConvertFromBinary(rv);

							int pv = pars.ProcValue;
							if(pv < 0)
							{
								Valid = false;
							}

							if(pv == 0x7fffffff)
								Valid = false;

							double ProcValue = BFBTrackingParam.ConvertFromBinary(pv);

							if(Valid)
							{
								bool SomeChaserStep = false;

								// LastValue is updated only when a parameter moves beyond the
								// sensitivity, so a slow drift builds up until it crosses that
								// limit.
								for(int j = 0; j < ParamCount; ++j)
								{
									switch(pars._ParamList[j].ParamType)
									{
									case BFBTrackingType.BFBT_BinTag:
										pars._ParamList[j].Value = RawValue;
										break;

									case BFBTrackingType.BFBT_ScaleData:
										pars._ParamList[j].Value = pars._ParamList[j].GetProcessedValue(RawValue);
										break;
									case BFBTrackingType.BFBT_Stat:
										pars._ParamList[j].Value = pars._ParamList[j].GetProcessedValue(RawValue);
										break;
									case BFBTrackingType.BFBT_Hysteresis:
										pars._ParamList[j].Value = pars._ParamList[j].GetProcessedValue(RawValue);
										break;
									case BFBTrackingType.BFBT_Probe2:
										pars._ParamList[j].Value = doubval0;
										break;
									case BFBTrackingType.BFBT_ParamHigh:
										pars._ParamList[j].Value = TrendCalc.session.BFBParameters.Adjust.CalibrationValueHigh;
										break;
									case BFBTrackingType.BFBT_ParamLow:
										pars._ParamList[j].Value = TrendCalc.session.BFBParameters.Adjust.CalibrationValueLow;
										break;
									case BFBTrackingType.BFBT_Variance:
										pars._ParamList[j].Value = ProcValue;
										break;
									}

									if(!CommonProc.AlmostEqual(
										pars._ParamList[j].Value,
										pars._ParamList[j].LastValue,
										SignalChangeSensitivity
										))
									{
										pars._ParamList[j].LastValue = pars._ParamList[j].Value;
										SomeChaserStep = true;
									}
								}

								if(SomeChaserStep)
								{
									DataElementArray det = bt.CreateDataElement() as DataElementArray;
									if(det != null)
									{
										// Non-positive values are stored as zero: parameter values
										// of 2.5 and -1 are written as 2.5 and 0.
										for(int j = 0; j < ParamCount; ++j)
										{
											if(pars._ParamList[j].Value > 0.0)
												det.Values[j] = (float)pars._ParamList[j].Value;
											else
												det.Values[j] = (float)0.0;
										}

                                        if (AddDataElement(
											bt, det, Offset, UpdateStatsMode.Simple, StatValueIndex
										))
										{
											Changed = true;
										}
									}

									// Counted as a change even when no element was created or
									// AddDataElement refused it.
									LastChange = Offset;
								}
								else
								{
									if(PartialRepeaterEnabled)
									{
										// extension if there is about to be a break
										if(
											0 != ChaseBreakerTicks &&
											-1 != LastChange &&
											Offset > LastChange + ChaseBreakerTicks
										)
                                        {
											ExtendTracer(bt);
											LastChange = Offset;
											Changed = true;
                                        }
                                    }
								}
							}
							// Every edge, valid or not, restarts the two-sample read and passes
							// through the stage check.
							pars.OffsetSinceEdge = 1;
							CheckStageStats(Offset, ProcValue, Valid);
						}
						else
						{
							// 1 means the next sample is the raw value, 2 means it is the
							// processed value. At 0 (before the first edge) or at 3, the sample is
							// ignored.
							switch(pars.OffsetSinceEdge)
							{
							case 1: 
								// raw value
								pars.RawValue = data[i];
								// The raw value is capped at 2000000000.
								if(pars.RawValue > 2000000000)
									pars.RawValue = 2000000000;
								pars.OffsetSinceEdge = 2;
								break;
							case 2: 
								// processed value
								pars.ProcValue = data[i];
								pars.OffsetSinceEdge = 3;
								break;
							}
						}
					}

					// Saved so the next segment continues the break detection from here.
					pars.RecentStableOffset = LastChange;
				}
			}

			return Changed;
		}

		/// <summary>
		/// The per-bank decoding state: the latest raw and processed values, the position after the
		/// last edge, and a private copy of the tracking parameters.
		/// </summary>
		protected class ChaserParametersBiofeedback : ChaserParameters<float>
		{
			public Int32 RawValue = -1;
			public Int32 ProcValue = -1;

			public ChaserParametersBiofeedback(
				int DelayLineLength,
				int SamplingFrequency,
				List<BFBTrackingParam> paramList,
				bool TestMode
			) : base(DelayLineLength)
			{
				_ParamList = BioFeedbackCalcParameters.GetClonedParamList(paramList, TestMode);
                foreach (BFBTrackingParam bt in _ParamList)
					bt.Init(false, SamplingFrequency);
			}

			public int OffsetSinceEdge;

			public List<BFBTrackingParam> _ParamList;
		}
	} // of TrendShardBioFeedBack
} // namespace
