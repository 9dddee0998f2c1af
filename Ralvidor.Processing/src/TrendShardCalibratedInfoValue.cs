/*
 * Turns info-value codes read from int segmented data builders into bank entries, after first
 * calibrating the period of a repeating key element. PreProcessData gathers the qualifying
 * wrappers and clears the calibration state. Each ProcessSegment call checks info-value
 * availability and, while calibrating, scans samples until some wrapper sees its first decoded
 * element again, which fixes KeyUID and the tick distance between the two sightings. Elements seen
 * before that repeat go to the bank through PrepareElements. Once calibrated, that call and all
 * later ones scan the interval, place an entry KeyTickCount samples before each key element and
 * feed every decoded element to SetPreValues.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using System.Collections.Generic;

namespace Ralvidor.Processing
{
    //======================================
    public class TrendShardCalibratedInfoValue<T> : TrendShardInfoValue<T> where T : DataBankTracedElements
    {
		/// <summary>
		/// Stays true until a repeat of the first key element is found; entries are only placed
		/// once it is false.
		/// </summary>
		protected bool _Calibrating = true;
		/// <summary>
		/// Collapsed sample index of the first decoded element during calibration, -1 until one is
		/// seen.
		/// </summary>
		protected long Calibrate_KeyFirstStart = -1;
		/// <summary>
		/// Distance in collapsed samples between the first key element and its repeat; placed
		/// entries are shifted back by this amount.
		/// </summary>
		protected long Calibrate_KeyTickCount = -1;

		/// <summary>
		/// Elements gathered during calibration, handed to PrepareElements when calibration ends.
		/// </summary>
		protected List<InfoChannelElement> ElemList = null;
		protected UID KeyUID = UID.UID_NONE;
		//===========
		public TrendShardCalibratedInfoValue(TrendShardArrayCalculator TrendCalc, TrendKind Kind) : base(TrendCalc, Kind)
        {
        }
		//---
		private void ResetCalibration()
        {
			_Calibrating = true;
			Calibrate_KeyFirstStart = -1;
			Calibrate_KeyTickCount = 0L;
			KeyUID = UID.UID_NONE;
		}
		//=============
		//- INFOVALUE
		List<WrapperSegmentData> wrappersData = new List<WrapperSegmentData>();
		//===
		protected override bool PreProcessData()
        {
            ElemList = new List<InfoChannelElement>();
			wrappersData.Clear();

			ResetCalibration();


			int SamplingFrequency = TrendCalc.SamplingFrequency;
            UpdataDefaultTracerOffsetInc(SamplingFrequency);

			//-- INFOVALUE
			foreach (DataBankGeneric bank in TrendCalc.Banks)
            {
				// Only recalculated banks of this shard that are info-value arrays contribute
				// wrappers.
				if (bank.Recalculated && Belongs(bank) && bank is DataBankInfoValueArray BankIV)
				{
					if (bank.ProcessWrappersList != null)
					{
						foreach (Wrapper wrapper in bank.ProcessWrappersList)
						{
							// Every wrapper of such a bank is marked calibrating, even one that is
							// then left out because its channel or builder does not qualify.
							wrapper.Calibrating = true;
							if (wrapper.RequiredChannelValid)
							{
								if (wrapper.channel_ is ViewCompositeChannel compCH)
								{
									string _DataSourceID = compCH.DataSourceID;
									bool _DebugMode = DebugMode;

									// Only channels whose data source has an int segmented builder
									// are tracked; the builder itself is fetched again on each
									// segment.
									if (TrendCalc.sreader.GetSegmentedDataBuilder(_DataSourceID) is SegmentedDataBuilder<int> )
                                    {
                                        WrapperSegmentData wrSegData = new WrapperSegmentData(wrapper, null);
										// TargetUID starts empty so the first decoded element
										// during calibration becomes this wrapper's target.
										wrSegData.TargetUID = UID.UID_NONE;
										wrappersData.Add(wrSegData);
									}
								}
							}
						}
					}
				}
			}
			return true;
        }

        public override bool ProcessSegment(TickInterval interval)
        {
			bool _DebugMode = DebugMode;
            bool _ret = false;

			//- INFOVALUE
			bool flagIV = TrendCalc.session.IsInfoValueDataAvailable(IV_Flag);
			// A change in availability alone makes the call report a change, even when no data is
			// then processed.
			if (flagIV != FlagInfoValueEnabled)
			{
				FlagInfoValueEnabled = flagIV;
				_ret = true;
			}
			if (flagIV == false)
				return _ret;
			
			if (_Calibrating)
			{
				foreach (DataBankGeneric bank in TrendCalc.Banks)
                {
					if (bank.Recalculated && Belongs(bank))
					{
						if (bank is DataBankInfoValueArray BankIV)
						{
							long _segment_size = 0L;

							if (wrappersData != null)
							{
								foreach (WrapperSegmentData wrapperSegData in wrappersData)
								{
									ViewCompositeChannel ch = wrapperSegData.wrapper.channel_ as ViewCompositeChannel;
									if (TrendCalc.sreader.GetSegmentedDataBuilder(ch.DataSourceID) is SegmentedDataBuilder<int> srcchannel)
									{
										// The row for this channel is picked from the builder's
										// segment data by DataIndex.
										int[] CollapsedSourceData = srcchannel.segment_data[ch.DataIndex];

										// The sample count comes from the first tracked array and
										// is then capped at the interval length; 1000 samples
										// against a 400-long interval scans 400.
										if (_segment_size == 0)
											_segment_size = CollapsedSourceData.Length;
										if (interval.Length < _segment_size)
                                        {
											_segment_size = interval.Length;
										}
										wrapperSegData.SegmentData = CollapsedSourceData;
									}
									else
									{
										wrapperSegData.SegmentData = null;
									}
								}
							}
							// CollapsedSampleOffset advances with j, so it stays equal to
							// interval.CollapsedStart plus j.
							long CollapsedSampleOffset = interval.CollapsedStart;
							bool FinishCalibrating = false;
							for (int j = 0; j < _segment_size; j++)
							{
								if (wrappersData != null)
								{
									foreach (WrapperSegmentData wrapperSegData in wrappersData)
									{
										Wrapper wrapper = wrapperSegData.wrapper;
										// SegmentData can be null here when a builder is missing;
										// such wrappers are skipped, as in the later pass.
										if (wrapperSegData.SegmentData == null)
											continue;
										int v = wrapperSegData.SegmentData[j];

										if (v != 0)
										{
											InfoChannelElement Elem = MasterElem.Decode(v, wrapper.DeviceIndex);
											if (Elem != null)
											{
												if (wrapper.Calibrating)
                                                {
													// The first nonzero element decoded for a wrapper
													// becomes its target, and the first such sighting
													// across all wrappers sets the calibration start.
													if (wrapperSegData.TargetUID == UID.UID_NONE)
													{
														wrapperSegData.TargetUID = Elem.LogicalUID;
														if (Calibrate_KeyFirstStart == -1)
														{
															Calibrate_KeyFirstStart = interval.CollapsedStart + j;
														}
													}
													else
													{
														// Seeing the target again ends calibration: for a
														// start at sample 1000 and a repeat at 1250,
														// KeyTickCount becomes 250.
														if (wrapperSegData.TargetUID == Elem.LogicalUID)
														{
															if (KeyUID == UID.UID_NONE)
															{
																KeyUID = wrapperSegData.TargetUID;
																Calibrate_KeyTickCount = CollapsedSampleOffset - Calibrate_KeyFirstStart;
															}
															wrapper.Calibrating = false;
															FinishCalibrating = true;
														}
													}
													// The repeating element leaves the wrapper loop
													// before being added, so ElemList holds only
													// elements seen before it.
													if (wrapper.Calibrating == false)
													{
														break;
													}
													//--
													ElemList.Add(Elem);
												}
											}
										}
										// The finish flag breaks both the wrapper loop and the
										// sample loop, so calibration scanning stops at the
										// repeat.
										if (FinishCalibrating)
                                        {
											break;
                                        }
									}
								}
								CollapsedSampleOffset++;
								if (FinishCalibrating)
								{
									break;
                                }
							}
							if (FinishCalibrating)
							{
								// The bank receives the collected elements before entry placement,
								// which reruns this same interval from its start in the pass
								// below.
								BankIV.PrepareElements(ElemList);
								_Calibrating = false;
							}
						}
					}
				}
			}
			if (_Calibrating == false)
			{
				foreach (DataBankGeneric bank in TrendCalc.Banks)
				{
					if (bank.Recalculated && Belongs(bank))
					{
						if (bank is DataBankInfoValueArray BankIV)
						{
							long _segment_size = 0L;

							if (wrappersData != null)
							{
								foreach (WrapperSegmentData wrapperSegData in wrappersData)
								{
									ViewCompositeChannel ch = wrapperSegData.wrapper.channel_ as ViewCompositeChannel;
									if (TrendCalc.sreader.GetSegmentedDataBuilder(ch.DataSourceID) is SegmentedDataBuilder<int> srcchannel)
									{
										int[] CollapsedSourceData = srcchannel.segment_data[ch.DataIndex];

										if (_segment_size == 0)
											_segment_size = CollapsedSourceData.Length;
										if (interval.Length < _segment_size)
                                        {
											_segment_size = interval.Length;
										}
										wrapperSegData.SegmentData = CollapsedSourceData;
										continue;
									}
									else
									{
										wrapperSegData.SegmentData = null;
									}
								}
							}

							long CollapsedSampleOffset = interval.CollapsedStart;
							for (int j = 0; j < _segment_size; j++)
							{
								if (wrappersData != null)
								{
									foreach (WrapperSegmentData wrapperSegData in wrappersData)
									{
                                        if (wrapperSegData.SegmentData != null)
                                        { 
											int v = wrapperSegData.SegmentData[j];

											if (v != 0)
											{
												InfoChannelElement Elem = MasterElem.Decode(v, wrapperSegData.wrapper.DeviceIndex);
												if (Elem != null)
												{
													if (Elem.LogicalUID == KeyUID)
													{
														// Entries go KeyTickCount samples before the key
														// element; with 250 and a key at 1250 the index is
														// 1000, and negative indexes near the start are
														// dropped.
														long CollapsedSampleIndex = CollapsedSampleOffset - Calibrate_KeyTickCount;
														if (CollapsedSampleIndex >= 0)
														{
															if (AddInfoValueDataElement(BankIV, CollapsedSampleIndex))
																_ret = true;
														}
													}

													// Every decoded element, the key one included, goes
													// to SetPreValues after any entry for it has been
													// added.
													BankIV.SetPreValues(Elem);
												}
											}
										}
									}
								}
								CollapsedSampleOffset++;
							}
						}
					}
				}
			}
			return _ret;
        }
    }
}
