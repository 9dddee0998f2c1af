/*
 * Finds the spans where a float channel's absolute amplitude stays above a configured upper
 * threshold, and records each span as a cluster on a graphic occurrence. SetCalculationParameters
 * keeps a copy of the channel list. UpdateBanks finds or creates the occurrence banks.
 * PreProcessData gives each qualifying bank one ChaserAmpChannel, found again through the bank's
 * BankFillerIndex, and that channel holds one AmpTrack per track parameter. ProcessSegment sorts
 * each nonzero sample into Upper, Medium or Lower, and adds a cluster when a track leaves Upper.
 * Track state carries over between segments, so segments must run in order after PreProcessData,
 * and PostProcessData then closes any span still open at the end of the data.
 */
using System;
using System.Collections.Generic;

using Ralvidor.Essentials;

using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Trends;

using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.Processing
{
	public class TrendShardAmpChaser : TrendShardBase
	{
		public TrendShardAmpChaser(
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
			base.Destroy();
		}
		
		/// <summary>
		/// Holds a copy of the configured channels, or null until a
		/// TrendAmpChaserCalculationParameters arrives. AddChaserParameters reads it without a null
		/// check, so parameters must be set before PreProcessData.
		/// </summary>
		AmpChaseChannelList TrackingChannels = null;

		/// <summary>
		/// One entry per qualifying bank, at the position stored in that bank's BankFillerIndex.
		/// CreateChannelDetectorArray rebuilds it on every pre-process.
		/// </summary>
		List<ChaserAmpChannel> ChaserList = null;

		public override void SetCalculationParameters(
			TrendCalculationParameters CalcParams
		)
		{
			// If CalcParams is some other parameter type, TrackingChannels keeps its previous
			// value.
			TrendAmpChaserCalculationParameters pars = CalcParams as TrendAmpChaserCalculationParameters;
			if(pars != null)
			{
				TrackingChannels = pars.Channels.Clone() as AmpChaseChannelList;
			}
		}

        /// <summary>
        /// Undetermined holds only until a track sees its first nonzero sample, because every later
        /// sample maps to one of the other three levels.
        /// </summary>
        enum TrackLevel
		{
            Undetermined,
            Upper,
            Medium,
            Lower
        }

		/// <summary>
		/// Holds the state of one track across segments: the current level, the level at the last
		/// change, and the offset where the current Upper run began.
		/// </summary>
		class AmpTrack
		{
            public TrackLevel Level = TrackLevel.Undetermined;
			public TrackLevel LastLevel = TrackLevel.Undetermined;

			public long OffsetStart = 0;
			
			public AmpChaseTrackParameters Pars { get; private set; }			
			/// <summary>
			/// Overwritten with the statistic at each sample that ends an Upper run, and reset by
			/// Init.
			/// </summary>
			public double LastValue = -10000;

            public AmpTrack(
				AmpChaseTrackParameters Pars
			)
            {
				this.Pars = Pars;
			}

			public ShardStatsDelayBuffer statsBuffer { get; private set; }

			public GraphicOccurrence Occurrence { get; private set; }

			/// <summary>
			/// In the default global mode a new occurrence is created; in other modes an existing
			/// one is fetched, and ClearOccurrenceEnabled is passed through.
			/// </summary>
			public void Init(
				TrendShardArrayCalculator TrendCalc,
				UID uid, UID ruid, bool ClearOccurrenceEnabled
			)
			{
				// The buffer is only built when DelayLineLength is positive; otherwise
				// ProcessSegment uses the absolute sample value without smoothing. Its length is
				// the configured value.
				if(Pars.DelayLineLength > 0)
				{
					statsBuffer = new ShardStatsDelayBuffer(
						Pars.DelayLineLength,
						false
					);
				}
				else
				{
					statsBuffer = null;
				}

				LastValue = -10000;

				if(default(GlobalTrendCalculatorMode) == TrendCalc.GlobalMode)
				{
					Occurrence = TrendCalc.session.Depository.CreateClusteredOccurrence(
						GlobalOccurrenceType.Amp,
						uid,
						ruid
					);
				}
				else
				{
					Occurrence = TrendCalc.session.Depository.GetClusteredOccurrence(
						GlobalOccurrenceType.Amp,
						uid,
						ruid,
						true,
						true,
						ClearOccurrenceEnabled
					);
				}

				// The colours are set again on every Init, so they replace whatever a fetched
				// occurrence already had.
				Occurrence.BackColor = (UInt32)(0xFFAABBFF);
				Occurrence.FrameColor = (UInt32)(0xFF2233AA);
				Occurrence.TextColor = (UInt32)(0xFF113322);
			}
		}

		class ChaserAmpChannel
		{
			public List<AmpTrack> Tracks;
			
			public ChaserAmpChannel()
			{
			}
		}

		/// <summary>
		/// Tries a bank that matches the layout, then one of the older kind. Only when neither
		/// exists and the layout needs recalculation does it create a DataBankOccurrence and set it
		/// up. A bank found by either lookup is left unchanged.
		/// </summary>
		public override void UpdateBanks(
			TrendSlotLayout SlotLayout, List<Wrapper> WrappersList
		)
		{
			if(TrendCalc.Banks == null)
				return;

			DataBankGeneric bank = GetExistingDataBank(SlotLayout, WrappersList);

			if(bank == null)
			{
				// There is no bank with the right properties, hence we'll look
				// for it been there with the older kind (if exists)
				bank = GetExistingFromOldDataBanks(
					SlotLayout.Kind, SlotLayout, WrappersList
				);
			}
			if(bank == null)
			{
				if(SlotLayout.RequiresRecalculation)
				{
					bank = new DataBankOccurrence(SlotLayout.Kind);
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
		/// Recalculated is set only for layouts that need recalculation, and ProcessSegment skips
		/// every bank that lacks this flag.
		/// </summary>
		protected override void SetupDataBank(	
			TrendSlotLayout SlotLayout,
			DataBankGeneric bank,
			List<Wrapper> WrappersList,
			bool UpdateTracerGroupEnabled = true
		)
		{
			if(bank == null)
				return;

			if(SlotLayout.RequiresRecalculation)
			{
				bank.Recalculated = true;
			}

			bank.SetChannelConfiguration(
				SlotLayout, WrappersList
			);

			bank.InstanceID_ = SlotLayout.InstanceID;

			bank.ShardInstanceID = this.InstanceID;
		}

		/// <summary>
		/// Gives every track in the bank the same uid and ruid, taken from the bank's first two
		/// UIDs or the fixed fallback values. Each track's occurrence is attached to the bank. The
		/// method returns true in every shown path.
		/// </summary>
		protected bool AddChaserParameters(DataBankOccurrence bank)
		{
			ChaserAmpChannel ch0 = new ChaserAmpChannel();

			List<UID> uidlist = bank.GetUIDList();
			List<AmpChaseTrackParameters> ACTPars = TrackingChannels.GetAmpChaseTrackParametersList(
				uidlist
			);

			// True in the default mode and in InputInit. Init only passes it on in non-default
			// modes, so here it affects InputInit.
			bool ClearOccurrenceEnabled = false;
			if(
				default(GlobalTrendCalculatorMode) == TrendCalc.GlobalMode ||
				GlobalTrendCalculatorMode.InputInit == TrendCalc.GlobalMode
			)
			{
				ClearOccurrenceEnabled = true;
			}

			ch0.Tracks = new List<AmpTrack>();
			foreach(AmpChaseTrackParameters acp in ACTPars)
			{
				AmpTrack at = new AmpTrack(acp);

				UID uid = (UID)990;
				UID ruid = (UID)991;
				if(uidlist != null)
				{
					if(uidlist.Count > 0)
						uid = uidlist[0];
					if(uidlist.Count > 1)
						ruid = uidlist[1];
				}

				at.Init(TrendCalc, uid, ruid, ClearOccurrenceEnabled);

				if(at.Occurrence != null)
					bank.AddOccurrence(at.Occurrence);

				ch0.Tracks.Add(at);
			}
			ChaserList.Add(ch0);

			return true;
		}
		
		bool CreateChannelDetectorArray()
		{
			ChaserList = new List<ChaserAmpChannel>();

			bool BG = true;

			foreach(DataBankGeneric dbg in TrendCalc.Banks)
			{
				if(!Belongs(dbg))
					continue;

				if(dbg.ProcessWrappersList == null)
					continue;

				// Set to the list's count before the add, so it points at the entry about to be
				// appended: the third qualifying bank gets index 2. Skipped banks keep their old
				// index.
				dbg.BankFillerIndex = ChaserList.Count;

				if(!AddChaserParameters(dbg as DataBankOccurrence))
				{
					BG = false;
					break;
				}
			}

			return BG;
		}
				
		protected override bool PreProcessData()
		{
			if(!CreateChannelDetectorArray())
			{
				bankErrorCode = DataBankErrorCode.ChannelRetrieval;
				return false;
			}
	
			return true;
		}
		
		/// <summary>
		/// Returns true in every case, whether or not a cluster was added.
		/// </summary>
		public override bool ProcessSegment(TickInterval interval)
		{
            float[] data = null;

			foreach(DataBankGeneric bank in TrendCalc.Banks)
			{
				if(!bank.Recalculated)
					continue;

				if(!Belongs(bank))
					continue;

				if(bank.ProcessWrappersList == null)
					continue;

				ChaserAmpChannel chasers = ChaserList[bank.BankFillerIndex];


                foreach (Wrapper wrapper in bank.ProcessWrappersList)
				{
					if(!wrapper.RequiredChannelValid)
						continue;

					ViewCompositeChannel vc = wrapper.channel_ as ViewCompositeChannel;
					if(vc == null)
						continue;

					SegmentedDataBuilder<float> sdb = TrendCalc.sreader.GetSegmentedDataBuilder(
						vc.DataSourceID
					) as SegmentedDataBuilder<float>;
					if(sdb == null)
						continue;

					data = sdb.segment_data[vc.DataIndex];

					// Clipped to the interval: with 4096 samples in the segment and an interval
					// length of 1000, only the first 1000 samples are examined.
					long Len = data.Length;

					Int64 MaxLen = interval.Length;
					if(Len > MaxLen)
						Len = MaxLen;

					if(chasers.Tracks != null)
					{
						// The tracks belong to the bank, not to the wrapper, so when a bank has
						// several wrappers, each wrapper's samples run through the same track
						// state in turn.
						foreach(AmpTrack chaser in chasers.Tracks)
						{
							// A mean below LowerMax is Lower, above UpperMin is Upper, and
							// anything else is Medium.

                            for (int i = 0; i < Len; i++)
							{
								// Zero samples are skipped entirely: they change no level and are
								// not fed to the delay buffer.
								if(data[i] != 0)
								{	
									Int64 Offset = interval.CollapsedStart + i;

									float value = data[i];

									// With a delay buffer, the value compared is the mean the
									// buffer returns for the new absolute value; without one, it
									// is the absolute sample itself.
									double StatValue = chaser.statsBuffer != null
										? chaser.statsBuffer.GetMeanValue(
											Math.Abs(value)
										)
										: Math.Abs(value);

									// With UpperMin 5 and LowerMax 2, a statistic of 6 gives
									// Upper, 3 gives Medium and 1 gives Lower. The Upper test runs
									// first, so it wins if the thresholds overlap.
									if(chaser.Level == TrackLevel.Undetermined)
									{
                                        if(StatValue > chaser.Pars.UpperMin)
											chaser.Level = TrackLevel.Upper;
                                        else if(StatValue < chaser.Pars.LowerMax)
                                                chaser.Level = TrackLevel.Lower;
										else 
                                            chaser.Level = TrackLevel.Medium;
										if(chaser.Level == TrackLevel.Upper)
											chaser.OffsetStart = Offset;
									}
									else
									{
										TrackLevel nextLevel = TrackLevel.Undetermined;

                                        if (StatValue > chaser.Pars.UpperMin)
											nextLevel = TrackLevel.Upper;
                                        else if (StatValue < chaser.Pars.LowerMax)
											nextLevel = TrackLevel.Lower;
                                        else
											nextLevel = TrackLevel.Medium;

                                        // OffsetStart moves only on entry into Upper, so it always
                                        // marks the start of the current Upper run.
                                        if (chaser.Level != nextLevel)
										{
											if(nextLevel == TrackLevel.Upper)
												chaser.OffsetStart = Offset;
											chaser.Level = nextLevel;
										}
									}

                                    bool SwitchedOff = false;
									bool Change = false;

									// LastLevel starts as Undetermined, so the first sample always
									// counts as a change, but it cannot end a run because no run
									// has begun.
									if(chaser.Level != chaser.LastLevel)
									{
                                        if(chaser.LastLevel == TrackLevel.Upper && chaser.Level != TrackLevel.Upper)
                                            SwitchedOff = true;
										Change = true;
										chaser.LastLevel = chaser.Level;
									}

									if(Change)
									{
                                        if(SwitchedOff)
										{
											// The cluster runs from the start of the run to the
											// first sample that is no longer Upper. For example,
											// Upper from 100 through 149 and Medium at 150 give a
											// cluster from 100 to 150.
											AddCluster(
												TrendCalc.session,
												chaser.Occurrence, chaser,
												chaser.OffsetStart, Offset
											);

											chaser.LastValue = StatValue;
                                        }
									}

								} // of if(data[i] != 0)
							} // of for(int i = 0; i < Len; i++)
						} // of foreach(AmpTrack chaser in chasers.Tracks)
					} // of if(chasers.Tracks != null)
				} // of foreach(Wrapper wrapper in bank.ProcessWrappersList)
			} // of foreach(DataBankGeneric bank in TrendCalc.Banks)

            return true;
		}

		/// <summary>
		/// Unless the session is inputting, both offsets are converted through the exclude-interval
		/// list, and the same values go into both the expanded and the expanded-input fields. While
		/// inputting, offsets stay as given and the partial start index is updated after the add.
		/// </summary>
		void AddCluster(
			Session session,
			GraphicOccurrence Occ,
			AmpTrack chaser,
			long OffsetStart, long OffsetStop
		)
		{
			if(Occ == null)
				return;

			TailCluster ce = new TailCluster(1);

			long tmp = OffsetStart;		

			long oe = OffsetStop;		

			long tmpIn = tmp;
			long oeIn = oe;
			if(!session.Parameters.Inputing)
			{
				tmpIn = session.Depository.ExcludeIntervalList.GetExpandedOffset(
					tmp, false
				);
				oeIn = session.Depository.ExcludeIntervalList.GetExpandedOffset(
					oe, false
				);
			}

			ce.ExpandedOffsetStart = ce.ExpandedInputOffsetStart = tmpIn;
			ce.ExpandedOffsetStop = ce.ExpandedInputOffsetStop = oeIn;

			Occ.Tail.Clusters.Items.Add(ce);

			if(session.Parameters.Inputing)
			{
				Occ.Tail.Clusters.UpdatePartialStartIndex();
			}
		}

		/// <summary>
		/// Refreshes the partial start index of every track occurrence that exists.
		/// </summary>
		void ExtendClusters()
		{
			foreach(ChaserAmpChannel chasers in ChaserList)
			{
				if(chasers.Tracks != null)
				{
					foreach(AmpTrack chaser in chasers.Tracks)
					{
						if(chaser.Occurrence != null)
						{
							chaser.Occurrence.Tail.Clusters.UpdatePartialStartIndex();
						}
					}
				}
			}
		}

		/// <summary>
		/// A track still in Upper gets a cluster that ends at the session's collapsed sample
		/// maximum. In the default mode each occurrence replaces the one in the depository;
		/// otherwise its status is reset. Offsets are then recalculated once for all of them.
		/// </summary>
		protected override bool PostProcessData()
		{
			foreach(ChaserAmpChannel chasers in ChaserList)
			{
				if(chasers.Tracks != null)
				{
					foreach(AmpTrack chaser in chasers.Tracks)
					{
						if(chaser.Level == TrackLevel.Upper)
						{
							long stopOffset = TrendCalc.session.Parameters.TotalCollapsedSampleCountMax;
							AddCluster(
								TrendCalc.session,
								chaser.Occurrence, chaser,
								chaser.OffsetStart,
								stopOffset
							);
						}
						if(chaser.Occurrence != null)
						{
							if(default(GlobalTrendCalculatorMode) == TrendCalc.GlobalMode)
							{
								TrendCalc.session.Depository.ReplaceClusteredOccurrence(
									chaser.Occurrence,
									false
								);
							}
							else
							{
								chaser.Occurrence.Status = OccurrenceStatus.None;
							}
						}
					}
				}
			}

			TrendCalc.session.Depository.RecalculateOffsets_(false, true);

			return true;
		}
	} // of TrendShardAmpChaser
} // namespace
