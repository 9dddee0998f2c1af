/*
 * Finds artifacts in multichannel signal data and records them as artifact occurrences. A sample
 * counts as an artifact when its absolute value, either raw or after FIR filtering, reaches a
 * method's amplitude edge. CreateProcessData activates methods, converts their millisecond margins
 * to ticks and sets up segmentation. CreateProcessWrappersList picks the channels to scan.
 * ProcessSegment runs every active method over every chosen channel of a segment, sharing the
 * ex_segment mask of flagged samples, and collects merged intervals into TempIntervalList.
 * PostProcessData merges those intervals across segments, compares them with existing artifacts,
 * and adds the results to the depository.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Depository = Ralvidor.ObsaNor.Depository;
using System.Linq;
using System.Threading.Tasks;

namespace Ralvidor.Processing
{
	/// <summary>
	/// Класс для осуществления процедуры поиска артефактов.
	/// </summary>
	public class ArtifactCalculator : OccurrenceDetector
	{
		/// <summary>
		/// True selects the Parallel.For filtering path in ProcessSegment; false selects the
		/// sequential pointer loop. Both compute the same sums.
		/// </summary>
		private bool ParallelFilteringEnabled = true;

		/// <summary>
		/// Collects the intervals merged within each segment by ProcessSegment, for a final
		/// cross-segment merge in PostProcessData.
		/// </summary>
		private List<TickInterval> TempIntervalList;

		/// <summary>
		/// Same list as Params.Methods, including null and inactive entries, which ProcessSegment
		/// skips.
		/// </summary>
		private List<ArtifactDetectionMethod> Methods;

		/// <summary>
		/// When set, new occurrences are built from this template; otherwise a plain ARTIFACT
		/// occurrence is built.
		/// </summary>
		public OccurrenceTemplate OccurrenceTemplate;

		/// <summary>
		/// Margin in samples that widens intervals and is trimmed from both ends of the scan range:
		/// 320 when an active gradient method exists, otherwise 0.
		/// </summary>
		private int OrderShift;

		/// <summary>
		/// Gap in ticks within which neighbouring intervals are merged, e.g. 500 Hz and 100 ms give
		/// FloorDown(500 * 100 / 1000) = 50.
		/// </summary>
		private int ConnectionTicksThreshold;

		/// <summary>
		/// Final merged list of detected intervals, later combined with old artifacts when previous
		/// ones are kept.
		/// </summary>
		private List<TickInterval> CompleteIntervalList;


		/// <summary>
		/// Конструктор для создания объекта класса обработки - вычислителя артефактов.
		/// </summary>
		/// <param name="session">Рабочая сессия.</param>
		/// <param name="Params">Параметры детектирования артефактов.</param>
		public ArtifactCalculator(Session session, ArtifactDetectionParameters Params) : base(session, Params)
		{
		}

		/// <summary>
		/// Returns false with ErrorCode set if a filter cannot be recalculated or no method is
		/// active; CheckSegmentList and InitializeSegmentedDataProcessing can also stop it.
		/// </summary>
		public override bool CreateProcessData(List<TickInterval> IntervalList)
		{
			Contract.Assert(this.ActiveParams is ArtifactDetectionParameters);

			ArtifactDetectionParameters Params = (ArtifactDetectionParameters)this.ActiveParams;

			Params.Validate();

			this.ConnectionTicksThreshold = CommonProc.FloorDown(
				this.session.Parameters.MasterSamplingFrequency * Params.ConnectionMillisecondsThreshold / 1000.0f);

			bool HasGradient = false;
			int ActiveMethodsCount = 0;

			foreach (ArtifactDetectionMethod method in Params.Methods)
			{
                if (method != null)
                {
                    // Every method starts inactive, so only methods passing the checks below take
                    // part in this run.
                    method.Active = false;
                    if (method.MethodType != MethodType._UNKNOWN && method.Enabled)
                    {
                        // If the session has its own FirSpec, gradient methods are skipped and not
                        // counted at all.
                        if ((this.session.Parameters.FirSpec == null) ||
                            ((method.MethodType != MethodType.GRADIENT) &&
                            (method.MethodType != MethodType.GRADIENT_EX)))
                        {
                            // частота дискретизации сигнала
                            method.IntervalBefore_Ticks = method.IntervalBefore_msec *
                                this.session.Parameters.MasterSamplingFrequency / 1000;

                            method.IntervalAfter_Ticks = method.IntervalAfter_msec *
                                this.session.Parameters.MasterSamplingFrequency / 1000;


                            if (method.FirParams != null)
                            {
                                // A non-positive order falls back to 640; the OrderShift of 320
                                // set below is half of this default.
                                if (method.FirParams.Order <= 0)
                                    method.FirParams.Order = 640;

                                method.Fir_Spec = new FirSpecification(method.FirParams.LowFreq, 
                                    method.FirParams.HighFreq, method.FirParams.Order);

                                // The first method whose coefficients cannot be recalculated
                                // aborts the whole setup, with the filter's text description as
                                // the message.
                                if (method.Fir_Spec.RecalculateCoefficients(this.session.Parameters.MasterSamplingFrequency))
                                {
                                    method.Active = true;
                                }
                                else
                                {
                                    this.ErrorCode = EEG9ErrorCode.ART_RECALC_ERROR;
                                    this.ErrorMessage = method.Fir_Spec.GetTextDescription(true, true);

                                    return false;
                                }
                            }             
                            else
                            {
                                // A method without FIR parameters thresholds the raw channel data.
                                method.Active = true;
                            }

                            if (method.Active)
                            {
                                ActiveMethodsCount++;
                                if ((method.MethodType == MethodType.GRADIENT) || (method.MethodType == MethodType.GRADIENT_EX))
                                    HasGradient = true;
                            }
                        }
                    }
                }
			}

			// Returning here stops processing before any segments are built.
			if (ActiveMethodsCount == 0)
			{
				this.ErrorCode = EEG9ErrorCode.NO_ART_METHODS_CHOSEN;
				this.ErrorMessage = "";
				return false;
			}
			
			// сегментная обработка выделенных интервалов
			this.SegmentLength = this.GetDataSourceWindowSamplesMax(this.session.ActiveView, 0);
			// Each caller's interval object is widened by OrderShift on both sides and clamped to
			// 0..TotalExpandedSampleCountMax, so the filter has input around the original span.
			if (HasGradient)
			{
				this.OrderShift = 320; // Order/2
				foreach (TickInterval interval in IntervalList)
				{
					interval.Start -= this.OrderShift;
					if (interval.Start < 0)
						interval.Start = 0;

					interval.Stop += this.OrderShift;
					if (interval.Stop > this.session.Parameters.TotalExpandedSampleCountMax)
						interval.Stop = this.session.Parameters.TotalExpandedSampleCountMax;
				}

				// актуально только для фильтрации данных
				this.SegmentShift = this.SegmentLength - this.OrderShift - this.OrderShift;
				// The shift is the segment length minus both margins, e.g. 4000 − 640 = 3360.
				// Segments have a fixed length except the last one.
				this.SegmentVariableLengthEnabled = false;
				this.SegmentVariableLengthLastEnabled = true;
			}
			else
			{
				// Without gradient methods there are no margins, and segments may vary in length.
				this.OrderShift = 0;
				this.SegmentShift = 0;
				this.SegmentVariableLengthEnabled = true;
				this.SegmentVariableLengthLastEnabled = true;
			}

			this.CreateSegmentList(IntervalList, this.session.Depository.ArtifactList);

			if (!this.CheckSegmentList())
			{
				return false;
			}

			if (!this.InitializeSegmentedDataProcessing(this.session.ActiveView, this.SegmentLength))
			{
				return false;
			}

			// общее количество итераций для индикатора процесса
			this.SubProcessingsCount = this.SegmentCount;
			// The progress meter counts one sub-processing per segment and one iteration per
			// active method.
			this.SubProcessingsIterationsCount = ActiveMethodsCount;


			// создаём список интервалов артефактов
			this.CompleteIntervalList = new List<TickInterval>();

			this.Methods = Params.Methods;


			this.TempIntervalList = new List<TickInterval>();

			return true;
		}


		/// <summary>
		/// Only channels that are displayed, have a known UID, have a data index and have a
		/// resolvable data source are counted; of these, only channels of the selected type set get
		/// a wrapper.
		/// </summary>
		public override void CreateProcessWrappersList()
		{
			this.ProcessWrappersList = new List<Wrapper>();

            if (ShowMessages)
                Console.WriteLine("ArtCalc. prepare channels");

			Contract.Assert(this.ActiveParams is ArtifactDetectionParameters);

			ArtifactDetectionParameters Params = (ArtifactDetectionParameters)this.ActiveParams;

            #region filling Process Wrappers

            int count = 0;
            foreach (ViewCompositeChannel lead in this.session.ActiveView.Channels)
            {
                if (lead.Display == 0 ||
                    lead.DisplayType == LeadDisplayType.INVISIBLE ||
                    lead.UID == UID.UNKNOWN ||
                    lead.DataIndex == -1 ||
                    (this.session.ActiveView.GetDataSource(lead.DataSourceID) == null))
                {
                    continue;
                }

                count++;

                if (UIDDefaultsEx.BelongsUIDTypeSet(Params.ChannelTypeSet, lead.UID))
                {
                    this.AddProcessWrapper(lead, null);
                }
            }

            #endregion

            #region no wrappers

            // The error codes separate a view with no usable channels from one whose usable
            // channels are all outside the selected types.
            if (ProcessWrappersList.Count == 0)
            {
                if (count == 0)
                    ErrorCode = EEG9ErrorCode.NO_CHANNELS_IN_VIEW;
                else
                    ErrorCode = EEG9ErrorCode.NO_CHANNELS_TO_PROCESS;

                ErrorMessage = "";    
            }
            #endregion
		}

		// функция для обработки конкретного сегмента данных
		// здесь necessaryTicks - это число тиков в течении которых должен отсутствовать артефакт для детектирования нового
		// @return bool - продолжить или прекратить выполнение
		unsafe protected override bool ProcessSegment(TickInterval interval)
		{
            if (ShowMessages)
                Console.WriteLine("ArtCalc: process segment");

			// segment holds filtered output and ex_segment marks samples already flagged. tempList
			// gathers intervals from all methods and channels of this segment.
			float[] segment = null;
			int[] ex_segment = null;
			List<TickInterval> tempList = new List<TickInterval>(); 

			// комбинированный движок
			foreach (ArtifactDetectionMethod method in this.Methods)
			{
				if (method != null && method.Active)
				{
					List<TickInterval> partialArtList;

					foreach (Wrapper wrapper in this.ProcessWrappersList)
					{
						ViewCompositeChannel lead = wrapper.channel_ as ViewCompositeChannel;
						if (lead == null)
							continue;

						SegmentedDataBuilder<float> sds = 
							this.sreader.GetSegmentedDataBuilder(lead.DataSourceID) as SegmentedDataBuilder<float>;
						if (sds == null)
							continue;

						// Both buffers are sized to the channel's segment data length.
						int segLength = sds.segment_data[lead.DataIndex].Length;

						CommonProc.MaintainArray(ref ex_segment, segLength, false);
		
						// The scan range is the shorter of the interval length and the data
						// length, minus margins, e.g. 4000 samples with OrderShift 320 gives
						// 320..3679.
						int actualSize = (int)interval.Length;
						if (sds.segment_data[lead.DataIndex].Length < actualSize)
							actualSize = sds.segment_data[lead.DataIndex].Length;

						int start = this.OrderShift;
						int end = actualSize - this.OrderShift;

						float[] outputData = null;
						if (method.Fir_Spec != null)
						{
							CommonProc.MaintainArray(ref segment, segLength, false);

							// делаем фильтрацию

							int nOrder = method.Fir_Spec.Coef.Length;
							int SLen = sds.segment_data[lead.DataIndex].Length;

							// Each output sample i is the sum over j of Coef[j] * data[i + j −
							// OrderShift], skipping input indexes outside the data. Samples
							// already flagged stay 0, because the mask alone keeps them flagged.
							// Each i is written by one iteration only, so the parallel path needs
							// no locking.
							if (this.ParallelFilteringEnabled)
							{
								Parallel.For(start, end, i =>
								{
									segment[i] = 0;
									if (ex_segment[i] == 0)
									{
										for (int j = 0; j < nOrder; j++)
										{
											int idx = i + j - this.OrderShift;
											if (idx >= 0 && idx < SLen)
											{
												segment[i] += method.Fir_Spec.Coef[j] *
												sds.segment_data[lead.DataIndex][idx];
											}
										}
									}
								});
							}
							else
							{
								// The pinned pointers index the same arrays as the parallel path.
								// Taking element 0 requires the segment, data and coefficient
								// arrays to be non-empty.
								fixed (float* _segment = &segment[0])
								fixed (float* _data = &sds.segment_data[lead.DataIndex][0])
								fixed (float* _coef = &method.Fir_Spec.Coef[0])
								{
									for (int i = start; i < end; i++)
									{
										_segment[i] = 0;
										if (ex_segment[i] == 0)
										{
											for (int j = 0; j < nOrder; j++)
											{
												int idx = i + j - this.OrderShift;
												if (idx >= 0 && idx < SLen)
												{
													_segment[i] += _coef[j] * _data[idx];
												}
											}
										}
									}
								}
							}

							outputData = segment;
						}
						else
						{
							// The raw segment array is passed directly; GetArtifactList reads it
							// and writes only to the mask.
							outputData = sds.segment_data[lead.DataIndex];
						}


						// Marks newly exceeding samples in ex_segment and returns intervals in
						// absolute ticks.
						partialArtList = this.GetArtifactList(outputData, ex_segment,
							start, end, interval,
							method.AmplitudeEdge, method.IntervalBefore_Ticks, method.IntervalAfter_Ticks);


						tempList.AddRange(partialArtList);

						// Once every sample in the scan range is flagged, the remaining channels
						// for this method are skipped; the break leaves only the channel loop, so
						// later methods still run.
						bool breaker = true;
						for (int i = start; i < end; i++)
						{
							if (ex_segment[i] == 0)
							{
								breaker = false;
								break;
							}
						}
						if (breaker)
							break;
					}

					// Cancellation is checked after each active method.
					if (this.Cancelled)
						return false;
				}
			}

			// ------------------------------
			//  конец комбинированного движка
			// ------------------------------
			this.FireProgressMeterCommand(ProgressMeterCommand.DO_INCREMENT_BIG, 0, null);
			// A cancel between the two progress increments stops processing before this segment's
			// intervals are stored.
			if (this.Cancelled)
				return false;
			
			this.FireProgressMeterCommand(ProgressMeterCommand.DO_INCREMENT_BIG, 0, null);

			// объединяем перекрываемые/соприкасающиеся интервалы
			List<TickInterval> compactTempList = new List<TickInterval>();
			// Merging within the segment first keeps TempIntervalList from holding many touching
			// fragments.
			TickIntervalList.Compact(tempList, ref compactTempList, this.ConnectionTicksThreshold);

			this.TempIntervalList.AddRange(compactTempList);

            if (ShowMessages)
                Console.WriteLine("ArtCalc: process segment complete");

			return true;
		}


		/// <summary>
		/// DetectedCount is the number of merged new intervals. NewCount counts those not contained
		/// in an old artifact, CurrentCount the old INITIAL artifacts, and RemovedCount equals
		/// CurrentCount when previous artifacts are cleared.
		/// </summary>
		public int DetectedCount { get; private set; }
		public int NewCount { get; private set; }
		public int CurrentCount { get; private set; }
		public int RemovedCount { get; private set; }


		/// <summary>
		/// Действия, выполняемые после обработки сформированных данных.
		/// </summary>
		/// <returns>Возвращает true в случает успешного завершения, иначе false.</returns>
		public override bool PostProcessData()
		{
            if (ShowMessages)
                Console.WriteLine("ArtCalc: post process data");

			DetectedCount = 0;
			NewCount = 0;
			CurrentCount = 0;
			RemovedCount = 0;

			// After a cancel or any other error code, nothing is added and all counters stay 0,
			// yet the method still returns true.
			if (!this.Cancelled)
			{
				if (this.ErrorCode == EEG9ErrorCode.NOERROR || // ошибок нет
					this.ErrorCode == EEG9ErrorCode.END_OF_INTERVAL_DATA) // достигнут конец обработанного интервала
				{
					ArtifactDetectionParameters Params = (ArtifactDetectionParameters)this.ActiveParams;

					// A second merge joins intervals from different segments that overlap or lie
					// within the connection gap.
					TickIntervalList.Compact(this.TempIntervalList, ref this.CompleteIntervalList, this.ConnectionTicksThreshold);

					if (this.CompleteIntervalList != null)
						DetectedCount = this.CompleteIntervalList.Count;

					List<TickInterval> oldArtIntervals = new List<TickInterval>();
					// выгружаем сохранённые интервалы артефактов
					foreach (Depository.Occurrence occurrence in this.session.Depository.Occurrences)
					{
						// Each existing artifact is captured with its collapsed flag and then
						// marked UNKNOWN, so a later run will not collect it again as INITIAL.
						if (occurrence.Status == OccurrenceStatus.INITIAL &&
							occurrence.GlobalType == GlobalOccurrenceType.ARTIFACT)
						{
							int collapsed = occurrence.Tail.IsCollapsed() ? 1 : 0;

							oldArtIntervals.Add(new TickInterval(occurrence.Tail.ExpandedOffsetStart,
								occurrence.Tail.ExpandedOffsetStop, collapsed));

							occurrence.Status = OccurrenceStatus.UNKNOWN;
						}
					}

					if (oldArtIntervals != null)
					{
						oldArtIntervals.Sort();
						CurrentCount = oldArtIntervals.Count;
						NewCount = DetectedCount;
						if (this.CompleteIntervalList != null)
						{
							// Both lists are sorted, so the search for a containing old interval
							// resumes at the last match; a new interval counts as not new only
							// when one old interval fully contains it.
							int startJ = 0;
							for (int i = 0; i < this.CompleteIntervalList.Count; i++)
							{
								TickInterval newInterval = this.CompleteIntervalList[i];
								bool found = false;
								for (int j = startJ; j < oldArtIntervals.Count; j++)
								{
									TickInterval oldInterval = oldArtIntervals[j];

									// For example, new [100,200] inside old [50,300] is not new,
									// while new [250,350] only overlaps the old interval and so
									// still counts as new.
									if (newInterval.Start >= oldInterval.Start &&
										newInterval.Stop <= oldInterval.Stop)
									{
										startJ = j;
										found = true;
										break;
									}
								}

								if (found)
									NewCount--;
							}
						}
					}


					// Only the newly detected intervals are marked collapsed; old intervals keep
					// the state read from their occurrences.
					if (Params.Collapse_Auto)
					{
						foreach (TickInterval interval in this.CompleteIntervalList)
						{
							interval.CollapsedState = 1;
						}
					}

					// When previous artifacts are kept, old and new intervals are merged without
					// the connection threshold; otherwise only new intervals are written and all
					// old ones count as removed.
					if (!Params.ClearPrevious)
					{
						oldArtIntervals.AddRange(this.CompleteIntervalList);

						// объединяем перекрываемые/соприкасающиеся интервалы
						TickIntervalList.Compact(oldArtIntervals, ref this.CompleteIntervalList);
					}
					else
					{
						RemovedCount = CurrentCount;
					}

					// Each final interval becomes a visible, non-zero graphic occurrence, also
					// collapsed when its state is 1.
					for (int i = 0; i < this.CompleteIntervalList.Count; i++)
					{
						TickInterval interval = this.CompleteIntervalList[i];

						IntervalVisibilityState visibilityState =
							IntervalVisibilityState.VISIBLE | IntervalVisibilityState.NONZERO;

						if (interval.CollapsedState == 1)
							visibilityState |= IntervalVisibilityState.COLLAPSED_STATE;

						Depository.GraphicOccurrence newOccurrence = null;
						if (this.OccurrenceTemplate != null)
						{
							newOccurrence = new Depository.GraphicOccurrence(this.OccurrenceTemplate,
								interval.Start, interval.Stop, visibilityState);
						}
						else
						{
							newOccurrence = new Depository.GraphicOccurrence(GlobalOccurrenceType.ARTIFACT,
								interval.Start, interval.Stop, visibilityState);
						}

						newOccurrence.SetDefaultAttributes();
						// Name and text both get the common artifact string.
						newOccurrence.Name = newOccurrence.Text = CommonStrings.Artifact;
						newOccurrence.LinkMode = LabelLinkMode.ALONG;

						// закидываем вычисленный Occurrence
						this.session.AddOccurrenceToDepository(newOccurrence);
					}
				}
			}

			return true;
		}


		/// <summary>
		/// Scans data over [scanstart, scanstop). A sample qualifies if it is already flagged, or
		/// if its absolute value reaches EdgeValue, in which case it is flagged. Runs of qualifying
		/// samples become intervals offset by Interval.Start, widened by TicksBefore and
		/// TicksAfter, and clamped to Interval.
		/// </summary>
		public List<TickInterval> GetArtifactList(float[] data, int[] ex_data, long scanstart, long scanstop, 
                                    TickInterval Interval, float EdgeValue, long TicksBefore, long TicksAfter)
		{
			var compositList = new List<TickInterval>();

			long startTmp = -1;

			for (long i = scanstart; i < scanstop; i++)
			{
				bool cond = false;

				if (ex_data[i] == 0)
				{
					if (Math.Abs(data[i]) >= EdgeValue)
					{
						ex_data[i] = 1;
						cond = true;
					}
				}
				else
				{
					cond = true;
				}

				// The last sample is forced to end any open run, so a run reaching the end closes
				// there, and that sample is neither flagged nor tested.
				if (i == scanstop - 1)
					cond = false;

				if (cond) // если условие выполнилось - то начинаем отсчёт промежутка подозрения на артефакты
				{
					if (startTmp == -1)
					{
						startTmp = i;  // устанавливаем начало промежутка
					}
				}
				else // как только условие больше не выполняется
				{
					if (startTmp != -1) // если был начат отсчёт, то сохраняем промежуток в список интервальных артефактов
					{
						// Worked case: Interval.Start 1000, a run 50..59 ending at i = 60,
						// TicksBefore 10 and TicksAfter 20 give [1040, 1080].
						long intervalStart = Interval.Start + startTmp - TicksBefore;
						long intervalStop = Interval.Start + i + TicksAfter;


						if (intervalStart < Interval.Start)
							intervalStart = Interval.Start;

						if (intervalStop > Interval.Stop)
							intervalStop = Interval.Stop;



						// An interval is dropped only when clamping leaves its stop before its
						// start.
						if (intervalStop >= intervalStart)
						{
							compositList.Add(new TickInterval(intervalStart, intervalStop, 0));	
						}

						startTmp = -1;
					}
				}
			}

			return compositList;
		}
	} // ArtifactCalculator
} // Namespace
