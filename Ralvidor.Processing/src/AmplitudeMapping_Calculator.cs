/*
 * Copies strided samples from the active view's FP1-type channels into one flat array, one segment
 * at a time. CreateProcessWrappersList picks the channels. CreateProcessData clamps the requested
 * row count, sets SegmentLength to Step times that count, builds the segments and sizes
 * RawTopoData for TotalCount rows of RawDataChannelCount columns. ProcessSegment then overwrites
 * those rows from each channel's segment buffer and records the interval bounds and the row count.
 * CreateProcessData reads ProcessWrappersList.Count, so the wrapper list has to be built before
 * it.
 */
namespace Ralvidor.Processing	{
	using Essentials;
	using ObsaNor;
	using CommonData;
	using Ipp;
	using Parameters;
	using System;
	using System.Collections.Generic;

	#region Class AmplitudeMapping_Calculator
	public class AmplitudeMapping_Calculator : CalculatorBase
	{
		#region Class Data Members
		public int OverallTotalCount;
		public int RawDataChannelCount;
		/// <summary>
		/// Time-major layout: row t of wrapper c sits at t * RawDataChannelCount + c, so with 3
		/// channels, row 2 of wrapper 1 is index 7.
		/// </summary>
		public float[] RawTopoData;
		/// <summary>
		/// Stride in ticks: ProcessSegment keeps one sample every TicStep ticks. It stays 1 until
		/// CreateProcessData copies Params.Step into it.
		/// </summary>
		public long TicStep=1L;
		#endregion

		#region Public Members
		public AmplitudeMapping_Calculator(Session session, CalcParametersBase Params)
			:
			base(session, Params)
		{
		}

		/// <summary>
		/// Accepts every segment list, so the check after CreateSegmentList never stops
		/// CreateProcessData.
		/// </summary>
		protected override bool CheckSegmentList()
		{
			return true;
		}

		/// <summary>
		/// Returns false when chunking cannot be used: no Chunking, zero Seconds, zero
		/// SegmentLength, fewer than two modes, or fewer than one segment. Otherwise the banner
		/// shows the segment duration, navigation is on, mode switching is off and each segment is
		/// its own chunk.
		/// </summary>
		protected override bool ValidateIntervalChunking(int TotalSegmentCount)
		{
			if (Chunking == null) return false;
			if (Chunking.ModeList.Seconds == 0) return false;
			if (this.SegmentLength == 0) return false;
			Chunking.ModeList.Index = 1;
			if (Chunking.ModeList == null)
			{
				return false;
			}
			if (Chunking.ModeList.Count < 2)
			{
				return false;
			}
			ShowTimeOptions ShowOptions = ShowTimeOptions.DisplayMicroSeconds | ShowTimeOptions.DisplayMilliSeconds | ShowTimeOptions.DisplaySeconds;
			Chunking.BannerText = CommonProc.ShowTimeOffset(session.Parameters.TicksToSeconds(this.SegmentLength), ref ShowOptions, ShowTimeMode.FullIfNotShort, true, false);
			Chunking.NavigationEnabled = true;
			Chunking.ModeSwitchEnabled = false;
			if (this.SegmentLength == 0) return false;
			Chunking.RequiredSegmentCount = 1;
			if (Chunking.RequiredSegmentCount < 0)
			{
				return false;
			}
			if (Chunking.RequiredSegmentCount > TotalSegmentCount)
			{
				return false;
			}
			Chunking.AlignedTotalSegmentCount = TotalSegmentCount;
			Chunking.TotalChunkCount = TotalSegmentCount;
			return true;
		}

		protected override void SetMeasureUnits()
		{
			DefaultDataValueProcMode = DataValueProcessingMode.CalcScale;
			VerticalUnits = MeasureUnits.Microvolts;
			HorizontalUnits = MeasureUnits.Milliseconds;
		}

		public override bool CreateProcessData(List<TickInterval> IntervalList)
		{
			AmpMappingCalcParameters Params = (AmpMappingCalcParameters)ActiveParams;
			SetMeasureUnits();

			// TotalCount limit:
			if (Params.TotalCount > Params.TotalCountMax)
			{
				// The clamp is written back into Params, so the caller sees the reduced count too.
				Params.TotalCount = Params.TotalCountMax;
			}
			this.TicStep = Params.Step;
			// One segment spans TotalCount strided samples: Step 4 and TotalCount 250 give 1000
			// ticks.
			long LengthTest = this.TicStep * Params.TotalCount;
			this.SegmentLength = LengthTest;
			this.SegmentShift = 0;
			this.SegmentVariableLengthEnabled = true;
			this.SegmentVariableLengthLastEnabled = true;
			this.SegmentBrokenEnabled = true;
			CreateSegmentList(IntervalList, session.Depository.ArtifactList);
			if (!CheckSegmentList()) return false;
			// Rows the first segment actually yields, rounded up. A 998-tick segment with step 4
			// gives ceil(249.5) = 250, which matches the K = 0, 4, ..., 996 loop in
			// ProcessSegment. At least one segment must exist here.
			Params.ActualTotalCount = CommonProc.CeilUp((double)this.sreader.SegmentList[0].Length / TicStep); 
			if (!InitializeSegmentedDataProcessing(session.ActiveView, this.SegmentLength)) return false;


			RawDataChannelCount = ProcessWrappersList.Count;
			try
			{
				// Sized from the clamped TotalCount. Both failure paths report the same
				// out-of-memory code, and only the general one keeps the exception text.
				RawTopoData = new float[(Params.TotalCount) * RawDataChannelCount];
			}
			catch (System.OutOfMemoryException)
			{
				ErrorCode = EEG9ErrorCode.FFTOutOfMemory;
				ErrorMessage = "";
				return false;
			}
			catch (Exception ee)
			{
				ErrorCode = EEG9ErrorCode.FFTOutOfMemory;
				ErrorMessage = ee.Message;
				return false;
			}

			SubProcessingsCount = 1;
			SubProcessingsIterationsCount = 1;
			return true;
		}

		public bool CreateProcessData___(long FullRangeTickStart, long FullRangeTickStop)
		{
			AmpMappingCalcParameters Params = (AmpMappingCalcParameters)ActiveParams;
			return true;
		}

		/// <summary>
		/// Keeps only displayed, non-polar channels of UID type FP1 that have a defined data index,
		/// a data source and a matrix. If none remain, ErrorCode is set and the method just
		/// returns, so callers must check ErrorCode.
		/// </summary>
		public override void CreateProcessWrappersList()
		{
			ProcessWrappersList = new List<Wrapper>();

			foreach (ViewCompositeChannel viewCh in session.ActiveView.Channels)
			{
				if (viewCh.Display == 0 || viewCh.DisplayType == LeadDisplayType.Polar || viewCh.DataIndex == CompositeChannel.UndefinedDataIndex) continue;
				UTID t = UIDDefaultsEx.GetType(viewCh.UID);
				if (t != UTID.FP1) continue;
				DataSource dataSource = ((Composite)session.ActiveView).GetDataSource(viewCh.DataSourceID);
				if (dataSource == null) continue;
				if (((CyclicDataMatrix<float>)dataSource.AccessMatrix()) == null) continue;
				Electrode electrode = null;
				if (session.Input.Commutation != null) electrode = session.Input.Commutation.GetElectrodeInstance(viewCh.UID, true);
				AddProcessWrapper(viewCh, electrode);
			}
			if (ProcessWrappersList.Count == 0)
			{
				ErrorCode = EEG9ErrorCode.SpecNoFP1;
				ErrorMessage = "";
				return;
			}
		}
		
		/// <summary>
		/// Rows written by the latest ProcessSegment, counted only while the first channel with a
		/// builder is filled.
		/// </summary>
		public int RawTicksCount { get; private set; }

		public long SegmentOffsetStart { get; private set; }
		public long SegmentOffsetStop { get; private set; }

		/// <summary>
		/// Overwrites RawTopoData from row 0 for each segment. Column idx is the wrapper's
		/// position, so a wrapper skipped for lack of a channel or builder leaves its column with
		/// earlier contents. For example, interval length 10, buffer 12 and step 3 give K = 0, 3,
		/// 6, 9, which is four rows.
		/// </summary>
		protected override bool ProcessSegment(TickInterval interval)
		{
			if (ShowMessages) Console.WriteLine("Amp mappingCalc. ProcessSegment.");
			if (ShowMessages) Console.WriteLine("Amp mapping. Length = " + interval.Length.ToString());

			float[] TargetData = null;
			RawTicksCount = 0;
			bool RawTicksCounded = false;
			for (int idx = 0; idx < ProcessWrappersList.Count; idx++)
			{
				ViewCompositeChannel ch = ProcessWrappersList[idx].channel_ as ViewCompositeChannel;
				if (ch == null) continue;
				// Get segment builder by data source id
				SegmentedDataBuilder<float> Builder = sreader.GetSegmentedDataBuilder(ch.DataSourceID) as SegmentedDataBuilder<float>;
				if (Builder == null) continue;

				// Get first segment data:
				TargetData = Builder.segment_data[ch.DataIndex];

					// Разбивка по времени

					long LengthTarget = TargetData.Length;
					// A short last segment can be shorter than the builder buffer, so only samples
					// inside the interval are taken.
					if (interval.Length<LengthTarget)
					{
						LengthTarget = interval.Length;
					}
					int RawTimeIndex = 0;
					for (long K = 0; K < LengthTarget; K += this.TicStep)
					{
						RawTopoData[RawTimeIndex * RawDataChannelCount + idx] = TargetData[K];
						if (!RawTicksCounded)
						{
							RawTicksCount++; // Перемотка 1раз
						}						
						// X - time =======================
						RawTimeIndex++;
						// X - time =======================
					}
					RawTicksCounded = true;
			}

			this.SegmentOffsetStart = interval.Start;
			this.SegmentOffsetStop = interval.Stop;
			// Progress advances one stage per segment; cancellation is checked only after every
			// channel of the segment is copied.
			FireProgressMeterCommand(ProgressMeterCommand.URCalcNextStage, 0, null);
			if (Cancelled) return false;
			if (ShowMessages) Console.WriteLine("SpecCalc. ProcessSegment complete.");
			return true;

		}

		public override bool PostProcessData()
		{
			return true;
		}

		#endregion
	}
	#endregion
}
