/*
 * Runs per-segment analysis over the active view's channels: optional amplitude blanking, running
 * measures through MeasureCore, and an averaged FFT power spectrum, chosen per channel by flags
 * derived from ChannelMode. CreateProcessWrappersList picks the channels and stamps each wrapper
 * with ActiveFlags, and CreateProcessData sets up segmenting, FFT fibres and mCore. ProcessSegment
 * blanks, measures and adds power for each full-length segment, and PostProcessData scales the
 * sums and finalizes the measures. The imaginary scratch buffer, FullSegmentsCount and mCore carry
 * state between these calls. CreateProcessData reads ProcessWrappersList.Count, so the wrapper
 * list must exist first.
 */
namespace Ralvidor.Processing
{
	using CommonData;
	using Essentials;
	using ObsaNor;
	using Ipp;
	using ipp = Ralvidor.Ipp;
	using Parameters;
	using System;
	using System.Collections.Generic;

	#region Class CombineCalculator
	public class CombineCalculator : SpectrumCalculator
	{
		#region Class Data Members
		public bool DebugMessages = false;
		#region user-level settings
		CombineChannelProcessingMode ChannelMode;
		double ArtifactAmpEdgeValue;
		/// <summary>
		/// Half-width in samples of the neighbourhood zeroed around a sample above
		/// ArtifactAmpEdgeValue.
		/// </summary>
		int ArtifactAmpTickSpread = 50;

		/// <summary>
		/// Created only when ChannelMode involves measures; while it is null, the measure set
		/// properties read null and ignore writes.
		/// </summary>
		MeasureCore mCore = null;
		#endregion

		public bool QuickMode = false;

		/// <summary>
		/// Segment length in ticks for non-spectrum modes when chunking gives no Seconds.
		/// </summary>
		const long BaseSegmentLength = 30000;

		private ViewCompositeChannel SelectedViewChannel_;
		#endregion

		#region Public Members
		public CombineCalculator(Session session, ViewCompositeChannel SelectedViewChannel, CombineCalcParameters Params, 
			CombineChannelProcessingMode ChannelMode, double ArtifactAmpEdgeValue
			)
			: base(session, Params)
		{
			this.SelectedViewChannel_ = SelectedViewChannel;
			this.ChannelMode = ChannelMode;
			this.ArtifactAmpEdgeValue = ArtifactAmpEdgeValue;
			// A negative edge becomes 0, which turns blanking off in ProcessSegment.
			if (this.ArtifactAmpEdgeValue < 0) this.ArtifactAmpEdgeValue = 0;
		}

		#region Measures settings

		public MeasureSet MasterMsrSet { get { if (mCore != null) return mCore.MasterMsrSet; else return null; } set { if (mCore != null) mCore.MasterMsrSet = value; } }
		public MeasureSet[] ActiveMsrSet { get { if (mCore != null) return mCore.ActiveMsrSet; else return null; } set { if (mCore != null) mCore.ActiveMsrSet = value; } }
		#endregion

		protected override void SetMeasureUnits()
		{
			DefaultDataValueProcMode = DataValueProcessingMode.CalcScale;
			VerticalUnits = MeasureUnits.Microvolts;
			HorizontalUnits = MeasureUnits.Hertz;
		}

		protected override bool CheckSegmentList()
		{
			return true;
		}

		public override bool CreateProcessData(List<TickInterval> IntervalList)
		{
			var Params = (CombineCalcParameters)ActiveParams;
			Params.WindowWidthIndex = 0; // always the same, even though the SpecParams could have changed from outside

			SetMeasureUnits();

			if (CombineChannelProcessingModeExtentions.SpectrumInvolved(ChannelMode))
			{
					MutualEnabled = false;
					FibreArrayMode FAMode = FibreArrayMode.Linear;
					// There is one fibre per wrapper. This branch leaves SegmentLength as it is;
					// only the non-spectrum branch assigns it.
					CreateFibres(ProcessWrappersList.Count, FAMode);

					if (!InitFFTCoreParameters()) return false;
				
				SegmentVariableLengthLastEnabled = true;
			}
			else
			{
				this.SegmentLength = BaseSegmentLength; // combine mode
				if (Chunking != null)	{
					if (Chunking.ModeList.Seconds != 0)
					{
						// Chunk seconds override the base length, floored to whole ticks: 500 Hz
						// and 2.5 s give 1250.
						this.SegmentLength = (long)CommonProc.FloorDown(session.Parameters.MasterSamplingFrequency * Chunking.ModeList.Seconds);
					}
				}
				SegmentShift = 0;
				AdditionalSegmentCount = 0;
				AdditionalSegmentLength = 0;
				SegmentVariableLengthEnabled = true;
				SegmentVariableLengthLastEnabled = true;
				SegmentBrokenEnabled = true;
			}
			
			bool Bypass = false;
			// A single zero-length interval is passed through unchanged by AssignSegmentList
			// instead of being cut against the artifact list, and CheckSegmentList is not run.
			if (IntervalList != null && IntervalList.Count == 1 && IntervalList[0].Length == 0)
			{
				AssignSegmentList(IntervalList);
				Bypass = true;
			}

			if (!Bypass)
			{
				CreateSegmentList(IntervalList, session.Depository.ArtifactList);
				if (!CheckSegmentList()) return false;
			}
			// Segment count drives progress; full-length segments are the divisor for spectrum
			// averaging in PostProcessData.
			WindowsCount = (int)SegmentCount;
			FullSegmentsCount = 0;

			if (CombineChannelProcessingModeExtentions.SpectrumInvolved(ChannelMode))
			{
				if (!CreateIPPRelatedData(Params.WindowType, Params.DepthExp)) return false;
				for (int idx = 0; idx < Fibres.ComplexSize; idx++)
				{
					Fibres.SetFibreParameters(idx, FibreFractions, FibreResolution, OverallDataDensityFactor, 1000);
				}
			}

			if (!InitializeSegmentedDataProcessing(session.ActiveView, this.SegmentLength)) return false;

			float SamplingFrequency = session.Parameters.MasterSamplingFrequency;
			if (CombineChannelProcessingModeExtentions.MeasuresInvolved(ChannelMode))
			{
				mCore = new MeasureCore();
				// Creates one measure set per wrapper, matched later by DataIndex; the sampling
				// frequency is truncated to an int.
				mCore.Init(ProcessWrappersList, Params.Set, (int)SamplingFrequency);
			}

			// One sub-processing per segment, matching the single progress stage that
			// ProcessSegment fires.
			SubProcessingsCount = WindowsCount;
			SubProcessingsIterationsCount = 1;
			return true;
		}

		public override void DestroyProcessData()
		{
			base.DestroyProcessData();
			segment_im_Extra = null;
			if (mCore != null) mCore.Destroy();
		}

		/// <summary>
		/// Excludes polar channels and channels without a data index. Events needs EventEnabled,
		/// and the Sem, FP1 and Poly types each need their own enable flag, while other types pass.
		/// Hidden channels are kept: display state only adds the topo flag, and selection is
		/// compared by reference.
		/// </summary>
		public override void CreateProcessWrappersList()
		{
			ProcessWrappersList = new List<Wrapper>();

			foreach (ViewCompositeChannel viewCh in session.ActiveView.Channels)
			{
				if (viewCh.DisplayType == LeadDisplayType.Polar || viewCh.DataIndex == CompositeChannel.UndefinedDataIndex) continue;
				if (viewCh.UID == UID.Events)
				{
					if (!EventEnabled) continue;
				}
				UTID t = UIDDefaultsEx.GetType(viewCh.UID);
				if (t == UTID.Sem)
				{
					if (!PulseEnabled) continue;
				}
				else if (t == UTID.FP1)
				{
					if (!EEGEnabled) continue;
				}
				else if (t == UTID.Poly)
				{
					if (!PolyEnabled) continue;
				}
				if (((Composite)session.ActiveView).GetDataSource(viewCh.DataSourceID) == null) continue;
				Electrode electrode = null;
				if (session.Input.Commutation != null) electrode = session.Input.Commutation.GetElectrodeInstance(viewCh.UID, true);
				Wrapper newWrapper = AddProcessWrapper(viewCh, electrode);

				bool is_selected = (viewCh == SelectedViewChannel_);
				bool is_displayed = (viewCh.Display != 0);
				newWrapper.ActiveFlags = ChannelMode.GetActiveFlags(is_selected, is_displayed);

			}

			if (ProcessWrappersList.Count == 0)
			{
				ErrorCode = EEG9ErrorCode.FTNoActiveChannels;
				ErrorMessage = "";
				return;
			}
		}
		/// <summary>
		/// Shared imaginary buffer for the FFT. It is reused while its length matches the segment,
		/// zeroed before each use, and reallocated when the length changes.
		/// </summary>
		float[] segment_im_Extra = null;
		private int FullSegmentsCount = 0;

		protected override unsafe bool ProcessSegment(TickInterval interval)
		{
			float[]	segment = null;
			float[]	segment_im = null;

			// move to additional segment (simply overwrite it still, increase later):
			sreader.ClearAdditionalSegments();
			// Counted once per segment, before any channel is looked at; PostProcessData divides
			// by this count.
			if (interval.Length == this.SegmentLength) FullSegmentsCount++;

			for (int idx = 0; idx < ProcessWrappersList.Count; idx++)
			{
				Wrapper wrapper = ProcessWrappersList[idx];
				if (!CombineChannelProcessingModeExtentions.ActiveAnywhere(wrapper.ActiveFlags)) continue;

				ViewCompositeChannel ch = wrapper.channel_ as ViewCompositeChannel;
				if (ch == null) continue;

				// Get segment builder by data source id
				SegmentedDataBuilder<float> Builder = sreader.GetSegmentedDataBuilder(ch.DataSourceID) as SegmentedDataBuilder<float>;
				if (Builder == null) continue;
				// Get segment data:
				segment = Builder.segment_data[ch.DataIndex];

				// Blanking edits the builder's buffer in place, so measures and spectrum both see
				// the zeroed samples. A sample above the edge zeroes indices i-50 to i+49, clamped
				// to the buffer, and the scan resumes at i+50. For example, a spike at 120 zeroes
				// 70..169, and one at 10 zeroes 0..59.
				if (ArtifactAmpEdgeValue > 0)
				{
					int tick_spread = ArtifactAmpTickSpread;

					for (int i = 0; i < segment.Length; i++)
					{
						var val = Math.Abs(segment[i]);
						if (val > ArtifactAmpEdgeValue)
						{
							//check if higher then allowed!
							int start = i - tick_spread < 0 ? 0 : i - tick_spread;
							for (int k = start; k < (i + tick_spread > segment.Length ? segment.Length : i + tick_spread); k++)
							{
								segment[k] = 0;
							}
							i += tick_spread - 1;
						}
					}
				}

				// measures
				if (CombineChannelProcessingModeExtentions.ActiveInMeasures(wrapper.ActiveFlags))
				{
					// Measures take the buffer up to the interval length, including short last
					// segments.
					mCore.Measure(ch.DataIndex, segment, interval);
				}

				// spectrum
				if (CombineChannelProcessingModeExtentions.ActiveInSpectrum(wrapper.ActiveFlags) && interval.Length == this.SegmentLength) // don't calc shorter pieces
				{

					// segment_im_Extra is allocated on first use or when the length changes and
					// cleared otherwise, so the FFT always starts from a zero imaginary part.
					bool Make;

					if (segment_im_Extra == null) Make = true;
					else if (segment_im_Extra.Length != segment.Length)
					{
						Make = true;
					}
					else
					{
						Make = false;
					}
					if (Make)
					{
						segment_im_Extra = new float[segment.Length];
					}
					else
					{
						Array.Clear(segment_im_Extra, 0, segment_im_Extra.Length);
					}
					segment_im = segment_im_Extra;

					buff = null;
					// Pins the arrays, windows the first Depth samples of both parts and runs an
					// in-place complex forward FFT, after which segment and segment_im hold the
					// spectrum. All three arrays need at least Depth elements.
					fixed (float* _data_re = &segment[0], _data_im = &segment_im[0], _win = &win[0])
					{
						ipp.sp.ippsMul_32f_I(_win, _data_re, Depth);
						ipp.sp.ippsMul_32f_I(_win, _data_im, Depth);
						status = ipp.sp.ippsFFTFwd_CToC_32f_I(_data_re, _data_im, pfft_struct_C_32f, buff);
					}

					if (status != ipp.IppStatus.ippStsNoErr)
					{
						ErrorCode = EEG9ErrorCode.FFTIppsFFTFwd;
						ErrorMessage = status.ToString();
						return false;
					}

					int FibreIndex = Fibres.GetFibreIndex(idx, idx);
					Fibre fibre = Fibres[FibreIndex];

					for (int freq_idx = 0; freq_idx < fibre.Length; freq_idx++)
					{
						// Adds this segment's per-bin value from both FFT parts into the channel's
						// own (idx, idx) fibre; fibre.Length bins are read from the segment
						// arrays.
						fibre.Fractions[0].Data[freq_idx] += CommonProc.Complex_Mul_Real(segment[freq_idx], segment[freq_idx], segment_im[freq_idx], segment_im[freq_idx], true);
					}

				}

				if (Cancelled) return false;
			}

			FireProgressMeterCommand(ProgressMeterCommand.URCalcNextStage, 0, null);
			if (Cancelled) return false;
			if (ShowMessages) Console.WriteLine("CombineCalc. ProcessSegment complete.");
			return true;
		}

		public override bool PostProcessData()
		{
			if (CombineChannelProcessingModeExtentions.SpectrumInvolved(ChannelMode))
			{
				// Turns the power sum into a mean one-sided density: 4 / (WindowSum² ·
				// FullSegmentsCount). If no segment had full length, the sums stay zero and are
				// skipped.
				float WindowFactor = (float)(4.0 / (WindowSum * WindowSum * FullSegmentsCount));
				// Only bins 0 through Depth/2 inclusive are scaled: Depth 1024 scales bins 0..512
				// and leaves higher bins as raw sums. Example factor: WindowSum 512 over 10 full
				// segments gives 4 / (262144 · 10), about 1.5e-6.
				int DepthHalf = Depth >> 1;

				int LengthHalf;
				for (int idx = 0; idx < ProcessWrappersList.Count; idx++)
				{
					Wrapper wrapper = ProcessWrappersList[idx];

					if (!CombineChannelProcessingModeExtentions.ActiveInSpectrum(wrapper.ActiveFlags)) continue;

					if (!(((Wrapper)wrapper).channel_ is ViewCompositeChannel) )  continue;

					int FibreIndex = Fibres.GetFibreIndex(idx, idx);
					Fibre fibre = Fibres[FibreIndex];
					for (int freq_idx = 0; freq_idx < fibre.Length; freq_idx++)
					{
						LengthHalf = freq_idx;
						if (LengthHalf > DepthHalf) break;
						// Power density spectrum (density is in 1 count)
						if (fibre.Fractions[0].Data[LengthHalf] != (float)0)
						{
							fibre.Fractions[0].Data[LengthHalf] *= WindowFactor;
						}
					}

				}
			}


			if (CombineChannelProcessingModeExtentions.MeasuresInvolved(ChannelMode))
			{

				// Turns the accumulated measure items into derived ones once all segments are
				// done.
				mCore.Finalize();

			}

			return true;
		}
		#endregion
	}
	#endregion
}
