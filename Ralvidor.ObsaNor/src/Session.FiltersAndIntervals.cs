/*
 * Builds and applies the signal filters for a view's data sources, turns occurrences, time ranges
 * and screen positions into ProcessTickInterval objects, and keeps data banks, average matrices,
 * time points, electrode flags and derived sessions in step with the session state.
 * RecomputeAllFilters must run before Filter, because Filter returns early for any data source
 * without a FltMan. Filter processes channels in place, sequentially or through Parallel.For. It
 * then saves per-channel filter history into FilterHistoryDep, which RecomputeAllFilters reads
 * back when history override is enabled. The Create*Session methods start from a MemberwiseClone
 * and then decide for each member whether to share, clone or clear it.
 */
namespace Ralvidor.ObsaNor {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Threading.Tasks;

	using Ralvidor.Essentials;
	using Ralvidor.Essentials.Filtering;
	using Ralvidor.Essentials.Smart;
	using Ralvidor.CommonData;
	using Ralvidor.CommonData.Biofeedback;
	using Ralvidor.CommonData.Composite;
	using Ralvidor.ObsaNor.Depository;

	/// <summary>
	/// Description of Session.
	/// </summary>
	public partial class Session 
	{
		/// <summary>
		/// Min mono samples count
		/// </summary>
		[XmlIgnore]
		public static int MonoValidMin = 4;
		
		/// <summary>
		/// Bit value 2 in InputCompositeChannel.CodingMode, set or cleared by
		/// SetImpedanceRestrictionsInfoValueCode_ to mark that commutation is permitted on the
		/// info-value channels.
		/// </summary>
		private const int CodingModeAllowCommutationFlag = 2;
		
		#region IMPEDANCE RESTRICTIONS (HARDWARE AND USER INTERFFECE)
		
		/// <summary>
		/// Arrange mode if there are no changes allowed by input composition
		/// </summary>
		public void SetImpedanceRestrictionsInfoValueCode_(ImpedanceRestrictionCode HardwareImpedanceRestrictions, bool Initial) {
			// Any set CommutationForbidden bit in the hardware code blocks commutation outright.
			bool CommutationForbidden = (HardwareImpedanceRestrictions & ImpedanceRestrictionCode.CommutationForbidden) > 0;
			// The First1KInfo bit only counts on the initial call; later calls with Initial false
			// ignore it.
			bool Impedance1KInJoint = ((HardwareImpedanceRestrictions & ImpedanceRestrictionCode.First1KInfo) > 0) && Initial;
			
			// Commutation needs all three conditions together: no hardware ban, no initial 1K
			// case, and the session parameter allowing it.
			bool CommutationAllowed = !CommutationForbidden && !Impedance1KInJoint && Parameters.ImpedanceCommutationAllowed;

			// Only the InfoValue channels of the input are touched; an empty or null result resets
			// the shared flags to 0 in the else branch.
			List<InputCompositeChannel> InputChannels = Input.GetAllChannels(UID.InfoValue);
			
			if ((InputChannels != null) && (InputChannels.Count > 0)) {
				
				int AggregateFlags = 0;
				
				// начальные информационные каналы
				foreach (InputCompositeChannel c in InputChannels) {
					// AggregateFlags restarts from each channel's own CodingMode, so after the
					// loop it holds only the last channel's result, and that is what reaches
					// SharedParameters.
					AggregateFlags = c.CodingMode;
					
					if (CommutationAllowed) {
						// While the input state is Fixed the bit is not added, but an already set
						// bit is kept, because only the else branch clears it. Example: CodingMode
						// 1 with commutation allowed and a non-fixed input gives 3; CodingMode 3
						// with commutation not allowed gives 3 & ~2 = 1.
						if (Input.State != ProcessingSecureState.Fixed) {
							AggregateFlags |= CodingModeAllowCommutationFlag;
						}
					}
					else {
						AggregateFlags &= ~CodingModeAllowCommutationFlag;
					}
					
					c.CodingMode = AggregateFlags;
				}
				
				// The shared value mirrors the coding mode computed for the last info-value
				// channel in the list.
				SharedParameters.Input_InfoValueChannelFlags = AggregateFlags;
			}
			else {
				SharedParameters.Input_InfoValueChannelFlags = 0;
			}
		}
		#endregion
		
		#region FILTERS
		/// <summary>
		/// Rebuilds the filters of every active view. After each view it stores a fresh random
		/// value in Parameters.FilterHashCode, so the hash changes once per view.
		/// </summary>
		public void RecomputeAllFilters() {	
			// With no active view list there is nothing to rebuild, and FilterHashCode keeps its
			// old value.
			if (_activeView == null) {
				return;
			}
			
			foreach (AdvancedViewComposite av in _activeView) {
				RecomputeAllFilters(av);
				Parameters.FilterHashCode = CommonProc.GetRandom(Int32.MaxValue);
			}			
		}
		
		/// <summary>
		/// A channel qualifies only when it belongs to the given data source and its UID type is
		/// marked filterable. RecomputeAllFilters, Filter and UpdateFilterHistoryDepository all use
		/// this test, so they agree on which channel slots hold live filters.
		/// </summary>
		private bool IsFilterable(ViewCompositeChannel viewChannel, string TargetDataSourceID) {
			if (viewChannel.DataSourceID != TargetDataSourceID) return false;
			if (!UIDDefaultsEx.IsFilterable(UIDDefaultsEx.GetType(viewChannel.UID))) return false;
			
			return true;
		}

		/// <summary>
		/// For each float data source, creates a FilterManagerEx whose filterGroup index matches
		/// the view channel index. It fills the low, high and notch filters from the lead group and
		/// input channel, restores history or marks the filters Ready, and attaches the FIR spec.
		/// It then computes the left and right gaps of every data source.
		/// </summary>
		public void RecomputeAllFilters(AdvancedViewComposite TargetActiveView) {
			// Both values are shared by all data sources of the view: one source with a real
			// filter gives every source the history gap, and FirOrder comes from the session-wide
			// FirSpec.
			bool NonTrivialFilterPresent = false;
			int FirOrder = 0;
			
			if (TargetActiveView.DataSources == null) return;
			
			foreach (DataSource ds in TargetActiveView.DataSources) {
				// Clearing first leaves non-float sources without a filter manager, which makes
				// Filter and FrustrateFilters skip them.
				ds.FltMan = null;
				
				if (ds.DataType == MatrixDataType.floats) {
					
					int ChannelCount = TargetActiveView.Channels.Count;
					// Sized by the full channel count rather than the filterable ones, so
					// filterGroup[i] always lines up with TargetActiveView.Channels[i].
					ds.FltMan = new FilterManagerEx(ChannelCount, ds.Lines, ds.WindowSamples);
					
					for (int i = 0; i < TargetActiveView.Channels.Count; ++i) {
						ViewCompositeChannel vchannel = (ViewCompositeChannel) TargetActiveView.Channels[i];
						
						if (IsFilterable(vchannel, ds.ID)) {
							
							// A view channel with no matching input channel gets no filter
							// settings for its slot.
							InputCompositeChannel ichannel = Input.GetChannel(vchannel.UID);
							
							if (ichannel != null) {
								LeadGroup vgroup = TargetActiveView.GroupManager.GetGroup(vchannel.GroupID, true);

								// ФИЛЬТР ВЕРХНИХ ЧАСТОТ
								double lowpass = ichannel.LowPass;
								// The group's HighCut frequency drives the LowFilter.
								// SubstituteLowPass combines it with the input channel's LowPass
								// and its filter set index before the filter is built.
								double cutoff_input = vgroup.HighCut.Freq;
								
								cutoff_input = FilterCoefficientManager.SubstituteLowPass(cutoff_input, lowpass, ichannel.FilterSetIndex);
								
								// A null filter means no filtering for this setting; any non-null
								// filter among low, high or notch marks the view as needing the
								// two-second history gap computed below.
								ds.FltMan.filterGroup[i].LowFilter = FilterManager.ComputeLow(ds.SamplingFrequency, cutoff_input, 2, true);
								if (ds.FltMan.filterGroup[i].LowFilter != null) NonTrivialFilterPresent = true;

								// ФИЛЬТР НИЖНИХ ЧАСТОТ								
								double highpass = FilterCoefficientManager.SecToHz(ichannel.HighPass);
								// The group's LowCut frequency drives the HighFilter. The input
								// channel's HighPass value goes through SecToHz first, so it
								// enters the substitution in the same unit as highcut.
								double highcut = vgroup.LowCut.Freq;
								
								highcut = FilterCoefficientManager.SubstituteHighPass(highcut, highpass, ichannel.FilterSetIndex);
								
								ds.FltMan.filterGroup[i].HighFilter = FilterManager.ComputeHigh(ds.SamplingFrequency, highcut, true);
								if (ds.FltMan.filterGroup[i].HighFilter != null) NonTrivialFilterPresent = true;
								
								// The notch list comes from the group's Notch setting; a null list
								// counts as no notch filtering.
								ds.FltMan.filterGroup[i].NotchFilterList = FilterManager.ComputeNotchArray(ds.SamplingFrequency, vgroup.Notch, true);
								if (ds.FltMan.filterGroup[i].NotchFilterList != null) NonTrivialFilterPresent = true;
									
								// Only invertable UIDs take the group's Inverted flag; all other
								// channels are forced to non-inverted.
								if (UIDDefaultsEx.IsInvertable(vchannel.UID)) {
									ds.FltMan.filterGroup[i].Inverted = vgroup.Inverted;
								} else {
									ds.FltMan.filterGroup[i].Inverted = false;
								}
								
								// Stores a check code derived from the lead group the filters were
								// just built from.
								vchannel.FilterCheckCode = vchannel.GetFilterGroupCheckCode(vgroup);
								
								FilterHistoryData hd = null;
								
								// History is restored only when the override is enabled and a
								// depository already exists; otherwise the filter group starts
								// from the Ready state.
								if (this.Parameters.FilterHistoryOverrideEnabled && FilterHistoryDep != null) {
									hd = FilterHistoryDep.GetFilterHistoryData(vchannel);
								}
								
								if (hd != null) {
									ds.FltMan.filterGroup[i].SetHistoryData(hd);
								} else {
									ds.FltMan.filterGroup[i].SetState(FilterState.Ready);
								}
							}
						} // mono channel
					} // channel loop
			
					// The FIR is reset for each float source and attached again below, so clearing
					// Parameters.FirSpec removes it on the next recompute.
					ds.FltMan.FirSpec = null;
			
					if (Parameters.FirSpec != null) {
						// A spec without coefficients has them computed from
						// MasterSamplingFrequency. If that recalculation fails, no FIR is
						// attached, but FirOrder is still taken from the spec below.
						if (Parameters.FirSpec.Coef == null) {
							// pseudo filter
							
							if (Parameters.FirSpec.RecalculateCoefficients((double) Parameters.MasterSamplingFrequency)) {
								ds.FltMan.FirSpec = Parameters.FirSpec;
							}
						} else {
							// usual filter
							ds.FltMan.FirSpec = Parameters.FirSpec;
						}
				
						// Half the FIR order becomes the gap on each side; for example, Order 64
						// gives 32 samples.
						FirOrder = Parameters.FirSpec.Order / 2;
					}
				} // source type check
			} // data soucce loop
			
			// Calculate gaps
			foreach (DataSource ds in TargetActiveView.DataSources) {
				// Gaps are reset for every data source, including the non-float ones that got no
				// filter manager.
				ds.LeftGap = 0;
				ds.RightGap = 0;
				
				// While recording (Inputing) both gaps stay 0.
				if (!Parameters.Inputing) {
					// Two seconds of samples are kept ahead of the range as filter history.
					// Example: at 500 Hz with any filter present and a FIR of order 64, LeftGap =
					// max(1000, 32) = 1000 and RightGap = 32.
					long HistoryLength = ds.SamplingFrequency * 2;
					if (NonTrivialFilterPresent && ds.LeftGap < HistoryLength) {
						ds.LeftGap = HistoryLength;
					}
					
					if (FirOrder > 0) {
						if (ds.LeftGap < FirOrder) ds.LeftGap = FirOrder;
						ds.RightGap = FirOrder;
					}
				}
			}
		}
		
		/// <summary>
		/// Decides which FIR spec to apply and whether applying changes anything. No current and no
		/// new spec gives null with Apply false. A new spec with no current one is returned with
		/// Apply true. A null new spec with a current one returns null with Apply true, which
		/// removes the FIR. A spec equal to the current one in parameters and CompactFileName
		/// leaves Apply false.
		/// </summary>
		public FirSpecification GetResultingFir(FirSpecification NewFir, bool CancelEnabled, ref bool Apply) {
			Apply = true;
			
			if (Parameters.FirSpec != null) {
				if (NewFir != null) {
					// With CancelEnabled, choosing the same file again turns the FIR off: NewFir
					// becomes null while Apply stays true.
					if (CancelEnabled && Parameters.FirSpec.Parameters.CompactFileName == NewFir.Parameters.CompactFileName) {
						NewFir = null;
					}
					
					if (NewFir != null) {
						// Both the parameters and the file name must match for Apply to be
						// cleared; equal parameters from a different file still apply.
						if (Parameters.FirSpec.AreParametersEqual(NewFir)) {
							if (Parameters.FirSpec.Parameters.CompactFileName == NewFir.Parameters.CompactFileName) {
								Apply = false;
							}
						}
					}
				}
			} else {
				if (NewFir == null) {
					Apply = false;
				}
			}
			
			return NewFir;
		}
		
		/// <summary>
		/// Filters the samples from ticstart to ticstop of one data source in place in its cyclic
		/// float matrix, one view channel at a time, using the filters built by
		/// RecomputeAllFilters.
		/// </summary>
		public void Filter(AdvancedViewComposite TargetActiveView, DataSource view_ds, long ticstart, long ticstop) {
			if (TargetActiveView == null) return;
			if (view_ds.FltMan == null) return;
			if (view_ds.DataType != MatrixDataType.floats) return;
			
			// Only base sources are processed: the extracted base ID must be non-empty and equal
			// to the source's own ID, so derived sources return at once.
			string BaseID = DataSource.ExtractBaseID(view_ds.ID);
			if (BaseID == "") return;
			if (BaseID != view_ds.ID) return;
			
			// Ini
			if (ticstart == 0) {
				// A run starting at tick 0 resets every filter group to Ready, which discards any
				// history restored by RecomputeAllFilters.
				for (int gc = 0; gc < TargetActiveView.Channels.Count; ++gc) {
					view_ds.FltMan.filterGroup[gc].SetState(FilterState.Ready);
				}
			}
			
			// The DataType check above limits this cast to float sources.
			CyclicDataMatrix<float> realmatrix = (CyclicDataMatrix<float>) view_ds.AccessMatrix();
			
			// Per channel, runs the standard filter chain through ProcessDataChannel. It then
			// applies the FIR only when one is attached and the channel's UID belongs to the FIR's
			// ChannelTypeSet. Channels that fail IsFilterable are left untouched.
			FilterChannelFunction FilterFunc = (int ch) => {
				ViewCompositeChannel vchannel = (ViewCompositeChannel) TargetActiveView.Channels[ch];
			
				if (!IsFilterable(vchannel, view_ds.ID)) return;
				
				view_ds.FltMan.ProcessDataChannel(
					realmatrix.data, ch, vchannel.DataIndex, ticstart, ticstop, true, true, true);
				
				if (view_ds.FltMan.FirSpec != null && UIDDefaultsEx.BelongsUIDTypeSet(view_ds.FltMan.FirSpec.ChannelTypeSet, vchannel.UID)) {
					view_ds.FltMan.ProcessDataChannelFIR(
						realmatrix.data, ch, vchannel.DataIndex, ticstart, ticstop);
				}
			};
			
			// The parallel branch gives no order across channels; the sequential branch processes
			// them from index 0 upward.
			if (Parameters.MultiThreadingEnabled) {
				Parallel.For(0, TargetActiveView.Channels.Count, (ch) => {
					FilterFunc(ch);
				});
			} else {			
				for (int ch = 0; ch < TargetActiveView.Channels.Count; ++ch) {
					FilterFunc(ch);
				}
			}
			
			// Saving history after filtering lets a later RecomputeAllFilters restore filter state
			// instead of starting from Ready.
			if (Parameters.FilterHistoryOverrideEnabled) {
				UpdateFilterHistoryDepository(TargetActiveView, view_ds);
			}
		}
		
		/// <summary>
		/// Skips event sources and creates the depository on first use. It then stores the current
		/// history of each filterable channel, keyed by the view channel, and calls KillUnusedItems
		/// once all channels are stored.
		/// </summary>
		private void UpdateFilterHistoryDepository(AdvancedViewComposite TargetActiveView, DataSource view_ds) {
			if (DataSource.IsEventID(view_ds.ID)) return;
			
			if (FilterHistoryDep == null) {
				FilterHistoryDep = new FilterHistoryDepository();
			}
			
			for (int i = 0; i < TargetActiveView.Channels.Count; ++i) {
				ViewCompositeChannel vchannel = (ViewCompositeChannel) TargetActiveView.Channels[i];
			
				if (!IsFilterable(vchannel, view_ds.ID)) continue;
				
				FilterHistoryData h = view_ds.FltMan.filterGroup[i].GetHistoryData();
				FilterHistoryDep.UpdateFilterHistoryItem(h, vchannel);
			}
			
			FilterHistoryDep.KillUnusedItems();
		}
		#endregion
		
		#region SLIDERS
		public void Shift(DataSource view_ds, ViewCompositeChannel lead) {
			MessageBox.Show("Function disabled");
			throw new Exception("fail");
		}
		
		/// <summary>
		/// Disable filter history data transfer
		/// </summary>
		public void FrustrateFilters(bool FlustrateLow, bool FlustrateHigh) {
			// Calls Flustrate with both flags on every ActiveView data source that has a filter
			// manager; sources without one are skipped.
			foreach (DataSource ds in this.ActiveView.DataSources) {
				if (ds.FltMan != null) {
					ds.FltMan.Flustrate(FlustrateLow, FlustrateHigh);
				}
			}
		}
		#endregion
	
        #region INTERVALS
        #region CONSTRUCTORS
        /// <summary>
        /// A null list gives an empty result. A Marker occurrence yields the session-wide markers
        /// interval rather than its own, once for each Marker entry in the list. VideoSegment
        /// counts only when ActiveLocal or ActiveGlobal. Screen always yields the current screen
        /// interval. Any other type counts only when ActiveLocal.
        /// </summary>
        public List<ProcessTickInterval> OccurrenceListToProcessTickIntervalList(List<Occurrence> OccurrenceList) {
            var result = new List<ProcessTickInterval>();

            if (OccurrenceList != null) {
                foreach (var occ in OccurrenceList) {
                    var globalType = occ.GlobalType;

                    switch (globalType) {
                        case GlobalOccurrenceType.Marker: {
                            var pi = GetProcessIntervalForMarkers(false);

                            if (pi != null) {
                                result.Add(pi);
                            }

                            // The continue skips the Screen and default handling below, which the
                            // switch cases do not cover.
                            continue;
                        }

                        case GlobalOccurrenceType.VideoSegment: {
                            if (occ.Status != OccurrenceStatus.ActiveLocal && occ.Status != OccurrenceStatus.ActiveGlobal) continue;
                            
                            var pi = GetProcessIntervalForOccurrence(occ, false);
                            if (pi != null) {
                                result.Add(pi);
                            }

                            continue;
                        }
                    }
                    // Screen intervals are built from the current view position, whatever the
                    // occurrence's status is.
                    if (globalType == GlobalOccurrenceType.Screen) {
                        var pi = GetProcessIntervalForScreen();
                        if (pi != null) {
                            result.Add(pi);
                        }
                    }
                    else {
                        // Types not handled above need ActiveLocal; ActiveGlobal alone is not
                        // enough for them.
                        if (occ.Status == OccurrenceStatus.ActiveLocal) {
                            var pi = GetProcessIntervalForOccurrence(occ, false);
                            if (pi != null) {
                                result.Add(pi);
                            }
                        }
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Both collapsed offsets are mapped to expanded offsets through the exclusion interval
        /// list before the interval is built.
        /// </summary>
        public ProcessTickInterval GetProcessIntervalForCollapsedOffsets(long CollapsedTickStart, long CollapsedTickStop, bool UpdateOffsets = true) {
            var ExpandedTickStart = Depository.ExcludeIntervalList.GetExpandedOffset(CollapsedTickStart, false);
            var ExpandedTickStop = Depository.ExcludeIntervalList.GetExpandedOffset(CollapsedTickStop, false);
            
            return GetProcessIntervalForExpandedOffsets(ExpandedTickStart, ExpandedTickStop, UpdateOffsets);
        }
        
        public ProcessTickInterval GetProcessIntervalForExpandedOffsets(long ExpandedTickStart, long ExpandedTickStop, bool UpdateOffsets = true) {
            var ptitem = new ProcessTickInterval(this);
            ptitem.SetExpandedOffsets(ExpandedTickStart, ExpandedTickStop, UpdateOffsets);
            return ptitem;
        }
        
        /// <summary>
        /// Milliseconds are divided by 1000 before tick conversion; for example, 1500 ms becomes
        /// 1.5 s passed to SecondsToTicks.
        /// </summary>
        public ProcessTickInterval GetProcessIntervalForTime(long MSStart, long MSStop, bool UpdateOffsets = true) {
            var ExpandedTickStart = Parameters.SecondsToTicks(MSStart / 1000d);
            var ExpandedTickStop = Parameters.SecondsToTicks(MSStop / 1000d);
            
            var ptitem = new ProcessTickInterval(this);
            ptitem.SetExpandedOffsets(ExpandedTickStart, ExpandedTickStop, UpdateOffsets);
            return ptitem;
        }
        
        /// <summary>
        /// Uses Depository.MarkersOccurrence; if it is null, the interval gets null start and stop.
        /// </summary>
        public ProcessTickInterval GetProcessIntervalForMarkers(bool UpdateOffsets = true) {
            return GetProcessIntervalForOccurrence(Depository.MarkersOccurrence, UpdateOffsets);
        }
        
        /// <summary>
        /// Returns two one-tick intervals at the start and stop of either the markers interval or
        /// the entire recording. Example: a markers interval from 1000 to 5000 gives [1000, 1001)
        /// and [4999, 5000).
        /// </summary>
        public ProcessTickInterval[] GetProcessEdgeInterval(PlugInIntervalMode Mode, bool UpdateOffsets = true) {
            ProcessTickInterval mrkrs = GetProcessIntervalForMarkers(UpdateOffsets);
            if (Mode == PlugInIntervalMode.FromMarkersToEntire) {
                // In FromMarkersToEntire mode, a markers interval whose Exterior state is not None
                // switches the mode to FromEntireToMarkers, so the entire range is used instead.
                var mstate = mrkrs.GetIntervalState(IntervalMode.Exterior);
                if (mstate != ProcessIntervalState.None) {
                    Mode = PlugInIntervalMode.FromEntireToMarkers;
                }
            }
            
            if (Mode == PlugInIntervalMode.FromEntireToMarkers || mrkrs == null) {
                // The entire range is always built with UpdateOffsets true, whatever the caller
                // passed.
                mrkrs = GetProcessIntervalForEntire(true);
            }
            
            var pi1 = new ProcessTickInterval(this);
            var ExpandedStart = mrkrs.GetStart(IntervalMode.Occurrence);
            pi1.SetExpandedOffsets(ExpandedStart, ExpandedStart + 1, UpdateOffsets);
            
            var pi2 = new ProcessTickInterval(this);
            var ExpandedStop = mrkrs.GetStop(IntervalMode.Occurrence);
            pi2.SetExpandedOffsets(ExpandedStop - 1, ExpandedStop, UpdateOffsets);
            
            return new ProcessTickInterval[] { pi1, pi2 };   
        }

        /// <summary>
        /// Covers expanded ticks from 0 to TotalExpandedSampleCountMax.
        /// </summary>
        public ProcessTickInterval GetProcessIntervalForEntire(bool UpdateOffsets = true) {
            return GetProcessIntervalForExpandedOffsets(0, Parameters.TotalExpandedSampleCountMax, UpdateOffsets);
        }
        
        public ProcessTickInterval GetProcessIntervalForScreen() {
            // The number of ticks visible on screen for the current sampling frequency and speed
            // code is truncated to int and added to ViewTick. Example: ViewTick 2000 and 2500.7
            // visible ticks give collapsed offsets 2000 to 4500.
            double tcount = GetScreenObservableTickCount(Parameters.MasterSamplingFrequency, Parameters.SpeedCode);
            long tcount2 = Parameters.ViewTick + ((int) tcount);
            
            return GetProcessIntervalForCollapsedOffsets(Parameters.ViewTick, tcount2, true);
        }

        /// <summary>
        /// A null occurrence gives an interval with both offsets null. An InlineMarker spans from
        /// ExpandedOffset for ExpandedLength ticks. Otherwise the Tail supplies the offsets. A
        /// non-inline occurrence without a Tail never has SetExpandedOffsets called and is returned
        /// as constructed.
        /// </summary>
        public ProcessTickInterval GetProcessIntervalForOccurrence(Occurrence Occ, bool UpdateOffsets = true) {
            var ptitem = new ProcessTickInterval(this);
            
            if (Occ != null) {
                if (Occ.GlobalType == GlobalOccurrenceType.InlineMarker) {
                    long? ExpandedTickStart = Occ.ExpandedOffset;
                    long? ExpandedTickStop = Occ.ExpandedOffset + Occ.ExpandedLength;
                    
                    ptitem.SetExpandedOffsets(ExpandedTickStart, ExpandedTickStop, UpdateOffsets);
                }
                else if (Occ.Tail != null) {
                    long? ExpandedTickStart = null;
                    // The start is taken only when the Legal or LegalScreen bit is set, and the
                    // stop only when the Occurrence or OccurrenceScreen bit is set. For example, a
                    // state with only Legal gives a start and a null stop.
                    if (((Occ.Tail.IntervalState & (int)IntervalMode.Legal) > 0) || ((Occ.Tail.IntervalState & (int)IntervalMode.LegalScreen) > 0)) {
                        ExpandedTickStart = Occ.Tail.ExpandedOffsetStart;
                    }
                    
                    long? ExpandedTickStop = null;
                    if (((Occ.Tail.IntervalState & (int)IntervalMode.Occurrence) > 0) || ((Occ.Tail.IntervalState & (int)IntervalMode.OccurrenceScreen) > 0)) {
                        ExpandedTickStop = Occ.Tail.ExpandedOffsetStop;
                    }

                    ptitem.SetExpandedOffsets(ExpandedTickStart, ExpandedTickStop, UpdateOffsets);
                }
            }
            else {
                ptitem.SetExpandedOffsets(null, null, UpdateOffsets);
            }
            
            return ptitem;
        }
        #endregion
        #endregion
        
        #region DATA BANKS (TRACERS)
		/// <summary>
		/// Not written by XmlSerializer; banks are attached through SetDataBanks or
		/// ValidateDataBanks.
		/// </summary>
		[XmlIgnore]
		public DataBankArray Banks { get; private set; }
		
		public void SetDataBanks(DataBankArray Banks) {
			this.Banks = Banks;
		}
		
		/// <summary>
		/// Returns true only when it had to create an empty bank array; an existing array is left
		/// alone.
		/// </summary>
		public bool ValidateDataBanks() {
			if (Banks == null) {
				Banks = new DataBankArray();
				return true;
			}
			
			return false;
		}
		
        /// <summary>
        /// Returns false when no banks exist; otherwise returns the result of TransformTracers for
        /// this session.
        /// </summary>
        public bool TransformDataBanks() {
			if (Banks == null) return false;
			return Banks.TransformTracers(this);
        }
        #endregion
        
        #region EYES GRAPH TO LEAD ASSIGNMENT
        /// <summary>
        /// Passes the UIDs of all input channels whose Registered state is not OFF. When Input or
        /// its channel list is null, a null list is passed instead.
        /// </summary>
        public void DeployAverageMatrix(AverageMatrix matrix) {
            if (matrix == null) return;
            
            List<UID> RegisteredUIDList = null;
            if (Input != null && Input.Channels != null) {
                RegisteredUIDList = new List<UID>();
                foreach (InputCompositeChannel ch in Input.Channels) {
                    if (ch.Registered != (int)ImpedanceAssemblyState.OFF) RegisteredUIDList.Add(ch.UID);
                }
            }
            
            matrix.DeployMatrixArray(RegisteredUIDList);
        }
        
        /// <summary>
        /// Returns null for a missing or undeployed matrix. Otherwise it lists each registered
        /// input channel found in the matrix whose diagonal weight is non-zero, in Input.Channels
        /// order. A channel whose own weight is 0 is left out.
        /// </summary>
        public List<MatrixUID> GetMatrixUIDList(AverageMatrix matrix) {
            if (matrix == null) return null;
            if (!matrix.IsDeployed) return null;
            
            var result = new List<MatrixUID>();
            foreach (InputCompositeChannel ch in Input.Channels) {
                if (ch.Registered != (int)ImpedanceAssemblyState.OFF) {
                    int ind = matrix.GetIndex(ch.UID);
                    if (ind >= 0) {
                        int weight = matrix.GetWeight(ind, ind);
                        
                        if (weight != 0) {
                            result.Add(new MatrixUID(ch.UID, weight, ch.Align));
                        }
                    }
                }
            }
            
            return result;
        }        
        #endregion
        
        #region TIME POINT MANAGEMENT
        /// <summary>
        /// Rebuilds the sorted list of exclusion and time-origin points and stores it in the
        /// depository. It returns true when the list differs from the stored one or none was stored
        /// before. It returns false with no change when Depository is null.
        /// </summary>
        public bool UpdateTimePoints() {
            if (this.Depository == null) return false;
            
            List<TimePoint> ActualList = new List<TimePoint>();
            
            // While recording no points are collected, so the stored list becomes empty.
            if (!this.Parameters.Inputing && (this.Depository.ExcludeIntervalList != null)){
                for (int i = 0; i < this.Depository.ExcludeIntervalList.Count; ++i) {
                    TickInterval interval = this.Depository.ExcludeIntervalList[i];
                    // An exclusion point pairs the interval's collapsed start with its Stop and
                    // never carries a gap.
                    long o = interval.CollapsedStart;
                    long d = interval.Stop;
                    
                    TimePoint sp = new TimePoint(TimePointType.EXCLUDE_FROM_SESSION, o, d);
                    sp.Gap_ = 0;
                    
                    ActualList.Add(sp);
                }
            }
            
            if (!this.Parameters.Inputing && this.Depository.ProbeList != null) {
	            for (int i = 0; i < this.Depository.ProbeList.Count; ++i) {
	                Occurrence ev = this.Depository.ProbeList[i];
	                // Only probes marked TimeOrigin become points. The gap is the real elapsed
	                // time to the previous probe in the list, converted to ticks, minus their
	                // expanded offset difference. Example: probes 10 s apart at 500 Hz give 5000
	                // ticks; with expanded offsets 4000 apart the gap is 1000.
	                if (ev.TimeOrigin) {
	                    long de = ev.ExpandedOffset;
	                    long dc = ev.CollapsedOffset;
	                    
	                    TimePoint sp = new TimePoint(TimePointType.ORIGIN, dc, de);
	                    
	                    long expand_diff = 0;
	                    // The previous entry need not be a time origin itself; the first probe has
	                    // no predecessor and gets gap 0.
	                    int above_index = i - 1;
	                    if ((above_index >= 0) && (above_index < this.Depository.ProbeList.Count)) {
	                        
	                        Occurrence ev1 = ev;
	                        Occurrence ev2 = this.Depository.ProbeList[above_index];
	                        
	                        if (ev2 != null) {
	                            TimeSpan ts = ev1.AbsoluteDateTime - ev2.AbsoluteDateTime;
	                            
	                            long cc = Parameters.SecondsToTicks(ts.TotalSeconds);
	                            
	                            long dd = 0;
	                                dd = ev1.ExpandedOffset - ev2.ExpandedOffset;
	                                
	                            expand_diff = cc - dd;
	                        }
	                    }
	                    
	                    sp.Gap_ = expand_diff;
	                    
	                    ActualList.Add(sp);
	                }
	            }
            }
            
            // Sorting with TimePoint's own ordering makes the element-wise comparison below
            // independent of the order in which points were collected.
            ActualList.Sort();
            
            bool fchange = true;
            
            // The lists count as unchanged only when both have the same count and every pair is
            // Equal.
            if (this.Depository.TimePointList != null && this.Depository.TimePointList.Count == ActualList.Count) {
            	bool c = false;
            	
            	for (int i = 0; i < ActualList.Count; ++i) {
            		if (!this.Depository.TimePointList[i].Equals(ActualList[i])) {
            			c = true;
            			break;
            		}
            	}
            	
            	if (!c) {
            		fchange = false;
            	}
            }
            
            // The new list replaces the stored one even when nothing changed.
            this.Depository.TimePointList = ActualList;
            
            return fchange;
        }
        #endregion
        
        #region POTENTIAL HARDWARE  RESTRICTIONS DETECTION DECLARATIONS
        
        /// <summary>
        /// Set up hardware restriction inforamtion for the rest of application
        /// </summary>
        public void SetElectrodeFlags(ElectrodeHardwareFlags electrodeFlags, ElectrodeHardwareFlagsSource Source) {
        	// A Review source sets both the active and the static flags. UserInterface and Montage
        	// always set the active flags but leave a static OPEN value in place unless the new
        	// value is OPEN as well. For example, static OPEN with a new non-OPEN value keeps
        	// static OPEN. ReopenInput touches only the static flags, resetting them to default
        	// while the input is Free.
        	if (Source == ElectrodeHardwareFlagsSource.Review) {
                Parameters.ActiveElectrodesFlags = electrodeFlags;
                Parameters.StaticElectrodesFlags = electrodeFlags;
        	}
        	else if (Source == ElectrodeHardwareFlagsSource.UserInterface) {
                Parameters.ActiveElectrodesFlags = electrodeFlags;
                
                if (Parameters.StaticElectrodesFlags != ElectrodeHardwareFlags.OPEN || electrodeFlags == ElectrodeHardwareFlags.OPEN) {
                	Parameters.StaticElectrodesFlags = electrodeFlags;
                }
            }
            else if (Source == ElectrodeHardwareFlagsSource.Montage) {
                Parameters.ActiveElectrodesFlags = electrodeFlags;
                
            	if (Parameters.StaticElectrodesFlags != ElectrodeHardwareFlags.OPEN || electrodeFlags == ElectrodeHardwareFlags.OPEN) {
            		Parameters.StaticElectrodesFlags = electrodeFlags;
            	}
            }
            else if (Source == ElectrodeHardwareFlagsSource.ReopenInput) {
             	if (this.Input.State == ProcessingSecureState.Free) {
            		Parameters.StaticElectrodesFlags = default(ElectrodeHardwareFlags);
             	}
            }
        }
        #endregion
    
        #region SERVICE SESSIONS
        /// <summary>
        /// True only while recording and while the shared parameters report an active test signal.
        /// </summary>
        [XmlIgnore]
        public bool TestSignalActive {
            get {
                return Parameters.Inputing && SharedParameters.TestSignalActive;
            }
        }
        
        /// <summary>
        /// Starts from a shallow copy and gives the review session its ReviewID. It clones
        /// Parameters, Input and View, shares SharedParameters, BFBParameters, HardwareInfo, Info,
        /// ViewOriginal and Depository by reference, and copies ViewSpawnList into a new list
        /// holding the same items.
        /// </summary>
        public Session CreateReviewSession() {
            Session result = (Session) this.MemberwiseClone();
            
            result.ID = result.ReviewID;
                        
            result.Parameters = (SessionPersonalParameters) Parameters.Clone();
            result.Parameters.ViewTick = 0;
            result.Parameters.ActiveOperationMode = ViewOperationEx.None;
                
            // A ServiceOccMode of None becomes Source; any other mode is kept.
            if (result.Parameters.ServiceOccMode == ServiceOccurrenceMode.None) {
                result.Parameters.ServiceOccMode = ServiceOccurrenceMode.Source;
            }
            
            result.SharedParameters = this.SharedParameters;
            result.BFBParameters = this.BFBParameters;
                
            result.Parameters.Inputing = false;
            result.Parameters.WaterMarkMode = WaterMarkDrawMode.None;
                
            result.HardwareInfo = this.HardwareInfo;
            result.Info = this.Info;
            
            result.Input = (InputComposite) this.Input.Clone();
            result.Input.Autonomous = false;
            result.Input.BinariesReconciled = false;
            
            result.ViewSpawnList = new List<ViewSpawnParameters>();
            foreach (ViewSpawnParameters p in this.ViewSpawnList) {
                result.ViewSpawnList.Add(p);
            }
            
            bool CoherentView = false;

            // The reserved view is cloned instead of the current one during calibration or an
            // active test signal, but only when a ReservedView exists.
            if (View.Parameters.Status == LibraryItemStatus.Calibration || TestSignalActive) {
                CoherentView = true;
            }
            
            if (this.ReservedView == null) CoherentView = false;
            
            if (CoherentView) {
                result.View = (ViewComposite) this.ReservedView.Clone();
            } else {
                result.View = (ViewComposite) this.View.Clone();
            }
            
            // Clearing the active view keeps the new session from sharing the source's active view
            // list.
            result._activeView = null;
            result.ViewOriginal = this.ViewOriginal;
            
            // Note. Depository and datapipeline are not cloned
            result.Depository = this.Depository;

            return result;
        }
        
        /// <summary>
        /// Creates a components session under ComponentsID with MasterID pointing back to this
        /// session. It clones Parameters, Input and View, forces independent ICA mode, zero
        /// telescope mode and no derivation info, drops biofeedback parameters, and shares
        /// SharedParameters, Depository and, through the shallow copy, ViewSpawnList.
        /// </summary>
        public Session CreateComponentsViewSession() {
            Session result = this.MemberwiseClone() as Session;
            result.ID = result.ComponentsID;
            result.MasterID = this.ID;            

            result.Parameters = this.Parameters.Clone() as SessionPersonalParameters;
            result.Parameters.Common_DerPanelInfoMode = DerivationPanelInfoValueMode.NONE;
            
            if (result.Parameters.ServiceOccMode == ServiceOccurrenceMode.None) {
                result.Parameters.ServiceOccMode = ServiceOccurrenceMode.Source;
            }
            
            result.SharedParameters = this.SharedParameters;
            result.BFBParameters = null;
            result.Parameters.IcaMode = ICAMode.Independent;

            result.Parameters.TelescopeMode = 0;
            
            result.Parameters.Inputing = false;
            result.Parameters.WaterMarkMode = WaterMarkDrawMode.None;
                
            result.HardwareInfo = this.HardwareInfo;
            result.Info = this.Info;
            
            result.Input = this.Input.Clone() as InputComposite;
            result.Input.Autonomous = false;

            result.View = (ViewComposite) this.View.Clone();
            
            result._activeView = null;
            result.ViewOriginal = this.ViewOriginal;
            
            // Note. Depository and datapipeline are not cloned
            result.Depository = this.Depository;
            
            return result;
        }

        /// <summary>
        /// Creates a reserved snapshot that keeps this session's ID. Parameters, SharedParameters,
        /// BFBParameters, Input and View are cloned where present, and the input is marked Fixed.
        /// ViewSpawnList, ViewOriginal and Depository are cleared, while _activeView is not touched
        /// and keeps the source's reference.
        /// </summary>
        public Session CreateReservedSession() {
            Session result = (Session) this.MemberwiseClone();

            result.Parameters = (SessionPersonalParameters) Parameters.Clone();
            result.SharedParameters = (SessionSharedParameters) SharedParameters.Clone();
            
            if (this.BFBParameters != null) {
                result.BFBParameters = (BiofeedbackParameters) this.BFBParameters.Clone();
            } else {
                result.BFBParameters = null;
            }
                
            result.Parameters.Inputing = false;
            result.Parameters.WaterMarkMode = WaterMarkDrawMode.None;
                
            result.HardwareInfo = this.HardwareInfo;
            result.Info = this.Info;
            
            if (this.Input != null) {
                result.Input = (InputComposite) this.Input.Clone();
                result.Input.State = ProcessingSecureState.Fixed;
                result.Input.Autonomous = false;
                result.Input.BinariesReconciled = false;
            } else {
                result.Input = null;
            }
            
            result.ViewSpawnList = null;
            
            if (this.View != null) {
                result.View = (ViewComposite) this.View.Clone();
            } else {
                result.View = null;
            }
            
            result.ViewOriginal = null;
            
            // Note. Depository and datapipeline are not cloned
            result.Depository = null;
            
            return result;
        }

        /// <summary>
        /// Creates a trends session under TrendsID with MasterID pointing back here. Only
        /// SharedParameters, HardwareInfo and Info are kept; Parameters, Input and the views are
        /// cleared. Depository is not reassigned, so it keeps the reference from the shallow copy.
        /// </summary>
        public Session CreateTrendSession() {
            Session result = this.MemberwiseClone() as Session;
            result.ID = result.TrendsID;
            result.MasterID = this.ID;  

            result.Parameters = null;
            result.SharedParameters = this.SharedParameters;
            
            result.HardwareInfo = this.HardwareInfo;
            result.Info = this.Info;
            
            result.Input = null;
            result.View = null;
            result._activeView = null;
            result.ViewOriginal = null;
            
            // Note. Depository and datapipeline are not cloned
            
            return result;
        }
        #endregion
        
        #region SESSION MANAGEMENT
        /// <summary>
        /// Example output: the ID text, a space, then the hash code as eight hex digits, such as
        /// "00A1B2C3".
        /// </summary>
        public override string ToString() {
            return ID.ToString() + " " + GetHashCode().ToString("X8");
        }
        #endregion

        #region Other info/history data
        /// <summary>
        /// Many names share a value here. Value 0 is None, Linear, NotORT, TimeOffsetExpanded and
        /// LocalMode. Value 0x10 is Default and its aliases, and 0x20 is NodesEx and
        /// WholeTimeWithAverage. NodesMask and CalculationMethodMask are 0xF0, covering both method
        /// bits. The names marked XmlIgnore are aliases of values that also have serializable
        /// names.
        /// </summary>
        public enum TimeRetrieveCalculationMode : byte {
        	[XmlIgnore] NotORT = None,
        	[XmlIgnore] TimeOffsetExpanded = Linear,
        	[XmlIgnore] LocalMode = None,
        	None = 0x0,
        	Linear = 0x0,
        	[XmlIgnore] UseDeviceTimeDefault = Default,
        	[XmlIgnore] Physical = Default,
        	Default = 0x10,
        	Nodes_ = 0x10,
        	[XmlIgnore] WholeTimeWithAverage = NodesEx,
        	NodesEx = 0x20,
        	NodesMask = 0xF0,
        	/// <summary>The calculation method bits; any of them needs time information.</summary>
        	CalculationMethodMask = NodesMask,
        	// Names the plot view and the dashboard use (Physical, LocalMode above): device time (nodes) or linear time.
        	Auto = Default,
        	// Names the event list, media and LSL code use: device (real) time, or linear time from the offset.
        	Human = Default,
        	AlwaysReal = Default,
        }
        /// <summary>
        /// Three values under many names: 0 is Auto, Default and Relative; 1 is View with its
        /// collapsed and record aliases; 2 is Input with its expanded and conserved aliases.
        /// </summary>
        public enum TimeRetrieveTicksMode : byte {
        	[XmlIgnore] Default = Auto,
        	[XmlIgnore] Relative = Auto,
        	Auto = 0x0,
        	[XmlIgnore] EntranceTicksOnly = View,
        	[XmlIgnore] ForceNormalize = View,
        	// Recorded (collapsed) offsets are view ticks, live (expanded input) offsets input ticks.
        	[XmlIgnore] Collapsed = View,
        	View = 0x1,
        	Record = View,
        	Start = View,
        	[XmlIgnore] Expanded = Input,
        	// Offsets without the conserved (paused) ticks are view ticks, with them input ticks.
        	NonConserved = View,
        	Input = 0x2,
        	Conserved = Input
        }
        #endregion

        #region Scan datasources
        /// <summary>
        /// Holds the scan state of one input data source. SpecialChannels stays null until
        /// AddChannel creates it on the first add, and DetectedUID starts as UID.VALUE.
        /// </summary>
        private class DataSourceScanParameters {
            public int DeviceIndex;
            public List<InputCompositeChannel> SpecialChannels;

            public DataSource input_ds;

            public DataSourceScanParameters(DataSource input_ds) {
                DeviceIndex = 0;
                SpecialChannels = null;

                this.input_ds = input_ds;
                DetectedUID = UID.VALUE;
            }

            public UID DetectedUID = UID.VALUE;

            public void AddChannel(InputCompositeChannel channel) {
                if (SpecialChannels == null) SpecialChannels = new List<InputCompositeChannel>();
                SpecialChannels.Add(channel);
            }

            /// <summary>
            /// Produces a short debug label with the device index and the source ID.
            /// </summary>
            public override string ToString() {
                return "DSS DI=" + DeviceIndex.ToString() + ' ' + input_ds.ID + ' ';
            }
        }
        #endregion
        
        private delegate double CompareInfoValues(double value1, double value2);
        
        private delegate void ProcessViewChannel(ViewCompositeChannel vchannel, AdvancedViewComposite view);
        private enum ServiceMontageType { Standard, TestSignal, Components, Trends };
		/// <summary>
		/// Signature of the per-channel body in Filter, called with a view channel index either
		/// from a plain loop or from Parallel.For.
		/// </summary>
		private delegate void FilterChannelFunction(int ChannelIndex);
    }
}
