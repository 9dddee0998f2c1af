/*
 * Runs a background scroll thread that drives a PlotView in one of three loops picked in Run: an
 * input loop while the session is acquiring data, a real-time loop locked to media playback, or a
 * timed browse loop. Each loop polls a Stopwatch and hands rendering to the UI thread, waiting
 * until it has run. A loop ends when _criticalterminate is set or EventBreak is signalled, then
 * sets EventStopped and raises Terminated. Construct on the UI thread, because the captured
 * synchronization context is what the real-time loop sends to, and start through Launch, because
 * Run uses the thread field.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using Ralvidor.Hardware.Common;

namespace Ralvidor.GARLARAView
{
	class ThreadSupportProcess
	{
		public Thread thread;

		/// <summary>
		/// Maximum distance, in view pixels, that ExtendTarget lets the target run ahead of or
		/// behind the current view position.
		/// </summary>
		long TargetLimit = 1200;

		public bool RealTimeMode { get; private set; }

		ManualResetEvent EventBreak;
		ManualResetEvent EventStopped;

		SynchronizationContext SyncContext;

		/// <summary>
		/// Scroll sign: negative moves toward view position 0, positive toward ViewXMax. It is
		/// passed to Plot.Render and checked against those edges, and is volatile because other
		/// threads may change it while a loop runs.
		/// </summary>
		volatile int _Direction;
		public int Direction
		{
			get { return _Direction; }
			set { _Direction = value; }
		}

		PlotView Plot;

		/// <summary>
		/// Set by CriticalTerminate or by a loop on reaching an edge or target; each loop checks it
		/// and then signals EventBreak to leave.
		/// </summary>
		private volatile bool _criticalterminate;

		/// <summary>
		/// Derived from SpeedBoost; scales both the pixel rate and the mapping from stopwatch ticks
		/// to playback offsets.
		/// </summary>
		double SpeedFactor = 1; // time factor

		/// <summary>
		/// Adaptive loop period in Stopwatch ticks, kept between TickPeriodMin and TickPeriodMax by
		/// the browse and input loops.
		/// </summary>
		long TickPeriod;
		long TickPeriodMin = 100;
		long TickPeriodMax = 100000;

		int PrefferedProcessorIndex = 1;

		public volatile bool TargetEnabled;
		public long TargetViewX;

		Stopwatch watch;

		double SamplingFrequency;
		double PixelsPerSecond;
		double CorrectedTimeStretch = 1;
		long CriticalOffsetThreshold = 100;
		double StopWatchTicksPerStep;
		/// <summary>
		/// Ticks added to elapsed time so the real-time loop starts from the playback position
		/// rather than the visible one; set in Reset.
		/// </summary>
		int StopWatchTicksCorrection;
		double TargetStopWatchTicks;
		double StartFloatingViewX;
		double LastFloatingViewX;

		int MinShift = 1;
		int MaxShift = 32;

		/// <summary>
		/// False after a scroll render, so the idle branch of the real-time loop presents the frame
		/// once and sets it back to true.
		/// </summary>
		bool Presented;
		/// <summary>
		/// Set by StaticRedraw or when the view has drifted too far; makes the real-time loop
		/// recompute the step, restart the stopwatch and resync.
		/// </summary>
		volatile bool StaticRequest;

		public event EventHandler TerminateRequest;
		public event EventHandler Terminated;

		LowPassSecondOrderFilter_double DataFlowFilter;
		/// <summary>
		/// Coefficients of y = A / x + B, the target gain used by ApplyDataFlowFilterCorrection.
		/// </summary>
		float DataFlowFilterFactorA;
		float DataFlowFilterFactorB;
		/// <summary>
		/// Starts at -1, so the first correction sees the whole sample count plus one as its
		/// increase.
		/// </summary>
		long PreviousSampleCount = -1;

		// #####################################################
		public ThreadSupportProcess(PlotView Plot, ManualResetEvent EventBreak, ManualResetEvent EventStopped, bool RealTimeMode, int SpeedBoost)
		{
			this.Plot = Plot;
			// Captures the creating thread's context; the real-time loop sends all its rendering
			// through it.
			SyncContext = SynchronizationContext.Current;
			this.EventBreak = EventBreak;
			this.EventStopped = EventStopped;
			this.RealTimeMode = RealTimeMode;
			SpeedFactor = MediaParameters.SpeedBoostToSpeedFactor(SpeedBoost);
		}
		// #####################################################

		public void SetTarget(bool TargetEnabled, long TargetViewX)
		{
			this.TargetEnabled = TargetEnabled;
			this.TargetViewX = TargetViewX;
		}

		// #####################################################

		public void ExtendTarget(long ExtentViewX)
		{
			// The target moves further along the current direction but stays within TargetLimit of
			// the view: at view 500 moving forward, target 1600 extended by 300 becomes 1700, not
			// 1900. With Direction 0 nothing changes.
			int CurrentViewX = Plot.GetViewX().Value;
			if (Direction > 0)
			{
				TargetViewX += ExtentViewX;
				if (TargetViewX > CurrentViewX + TargetLimit)
				{
					TargetViewX = CurrentViewX + TargetLimit;
				}
			}
			else if (Direction < 0)
			{
				TargetViewX -= ExtentViewX;
				if (TargetViewX < CurrentViewX - TargetLimit)
				{
					TargetViewX = CurrentViewX - TargetLimit;
				}
			}
		}

		// #####################################################

		public void Launch()
		{
			// Both events are cleared first, because every loop tests EventBreak at the bottom of
			// each pass and a leftover signal would end the new run after one pass.
			EventBreak.Reset();
			EventStopped.Reset();
			thread = new Thread(new ThreadStart(Run));
			thread.Name = "ScrollThread";
			thread.SetApartmentState(ApartmentState.STA);
			thread.Priority = ThreadPriority.Normal;
			thread.IsBackground = true;
			thread.Start();
		}

		// #####################################################

		public void Kill()
		{
			// Only drops the reference; the running loop is stopped through CriticalTerminate or
			// EventBreak.
			thread = null;
		}

		// #####################################################

		public void CriticalTerminate()
		{
			// Picked up by the running loop on its next pass; Run then raises TerminateRequest
			// after the loop returns.
			_criticalterminate = true;
		}

		// #####################################################

		void RestartTimer()
		{
			watch.Reset();
			watch.Start();
		}

		// #####################################################

		public void Run()
		{
			// Takes a snapshot of the handlers at start, so subscribers added while the loop runs
			// are not called from here.
			EventHandler TerminateRequest = this.TerminateRequest;

			thread.Priority = ThreadPriority.Normal;
			watch = new Stopwatch();

			// Acquisition takes precedence over real-time browse. Input and timed browse start
			// from the stored frame, or 20000 ticks when none is stored, and write the adapted
			// value back when their loop ends.
			if (Plot.Compound.SessionLink.Parameters.Inputing)
			{
				TickPeriod = 20000;
				if (Plot.TunePar.PlotInputThreadFrame != 0)
				{
					TickPeriod = Plot.TunePar.PlotInputThreadFrame;
				}

				RecalculateDataFlowFilter();

				RestartTimer();

				InputLoop();

				Plot.TunePar.PlotInputThreadFrame = TickPeriod;
				// Keeps the adapted filter gain so the next input run resumes from it.
				Plot.TunePar.FlowControlFilterFactor = DataFlowFilter.m_C0;
			}
			else if (RealTimeMode)
			{
				RestartTimer();
				BrowseRealTimeLoop();
			}
			else
			{
				TickPeriod = 20000;
				if (Plot.TunePar.PlotViewThreadFrame != 0)
				{
					TickPeriod = Plot.TunePar.PlotViewThreadFrame;
				}

				RestartTimer();
				BrowseLoop();
				
				Plot.TunePar.PlotViewThreadFrame = TickPeriod;
			}

			// Only a stop raised from inside the loop (edge, target or CriticalTerminate) raises
			// TerminateRequest; an external EventBreak does not.
			if (_criticalterminate)
			{
				if (TerminateRequest != null)
				{
					TerminateRequest(this, new EventArgs());
				}
			}
		}

		// #####################################################

		double StopWatchTicksToPixels(long TimerTicks)
		{
			// Example: 250 pixels per second and a 10,000,000 Hz stopwatch turn 2,000,000 ticks
			// into 50 pixels.
			return ((double)TimerTicks) * PixelsPerSecond / Stopwatch.Frequency;
		}

		// #####################################################

		double PixelsToStopWatchTicks(double ViewX)
		{
			return ((double)ViewX) * Stopwatch.Frequency / PixelsPerSecond;
		}

		// #####################################################

		long StopWatchTicksToCollapsedOffset(long StopWatchTicks)
		{
			// Maps elapsed ticks through the session's playback mapping, scaled by SpeedFactor, to
			// an expanded offset and then to a collapsed offset.
			long x = (long)Plot.Compound.SessionLink.GetPlaybackExpandedOffset(StopWatchTicks, SpeedFactor);
			long Collapsed = (long)Plot.Compound.SessionLink.GetPlaybackCollapsedOffset(x);
			return Collapsed;
		}

		// #####################################################

		long OffsetToStopWatchTicks(long Offset)
		{
			// Example: 500 samples at 1000 Hz with a 10,000,000 Hz stopwatch give 5,000,000 ticks.
			return (long)((double)Offset * Stopwatch.Frequency / SamplingFrequency);
		}

		// #####################################################

		void RecalculateStep()
		{
			SamplingFrequency = Plot.Compound.SessionLink.Parameters.MasterSamplingFrequency;
			CorrectedTimeStretch = Plot.Compound.PrimaryDataView.ScaleRace.TimeStretch * SpeedFactor;

			// Pixel rate is sampling rate times TimeStretch times SpeedFactor.
			PixelsPerSecond = Plot.Compound.SessionLink.Parameters.MasterSamplingFrequency * CorrectedTimeStretch;
			double WatchFrequency = Stopwatch.Frequency;
			double viewtic = 1;
			double paint_step = 0;
			StopWatchTicksPerStep = 0;

			// Picks viewtic, the number of render steps per second. With a high-resolution
			// stopwatch it is the largest a up to 90 that keeps at least 0.1 pixel per step: 500
			// px/s gives 90, 5 px/s gives 50. Otherwise it is the largest a up to 1000 keeping at
			// least 2 pixels per step: 100 px/s gives 50. If even a = 1 fails, viewtic stays 1.
			if (Stopwatch.IsHighResolution)
			{
				double a = 1;
				double d = Stopwatch.Frequency / 90;
				int limit = 0;
				for (; ; )
				{
					double pixelspertic = PixelsPerSecond / a;
					if ((WatchFrequency / a) < d)
						break;
					limit++;
					if (limit > 1000)
						break;
					if (pixelspertic < 0.1)
						break;
					viewtic = a;
					a++;
				}
			}
			else
			{
				double a = 1;
				int limit = 0;
				for (; ; )
				{
					double pixelspertic = PixelsPerSecond / a;
					limit++;
					if (limit > 1000)
						break;
					if (pixelspertic < 2)
						break;
					viewtic = a;
					a++;
				}
			}

			paint_step = PixelsPerSecond / viewtic;
			// One step lasts Frequency / viewtic ticks; paint_step is the number of pixels it
			// covers.
			StopWatchTicksPerStep = WatchFrequency / viewtic;

			MinShift = CommonProc.FloorDown(paint_step);
			if (MinShift == 0)
				MinShift = 1;
			MinShift = 1;
			// The real-time loop scrolls at most 64 pixels per render.
			MaxShift = 64;

			double VirtualTime = 1 / CorrectedTimeStretch;
			// Drift allowed before a forced resync: 64 ms of samples (64 at 1000 Hz), raised to 5
			// / CorrectedTimeStretch when that is larger, e.g. 500 for a stretch of 0.01.
			CriticalOffsetThreshold = (int)(64 * SamplingFrequency / 1000.0);
			long v = (long)(VirtualTime * 5);
			if (v > CriticalOffsetThreshold)
				CriticalOffsetThreshold = v;
		}

		// #####################################################

		long GetVisibleSyncCollapsedOffset()
		{
			// Returns the collapsed offset at the view's left edge, or at the overlay marker when
			// it is enabled, so drift is measured where the marker sits.
			Plot.UpdateFloatingViewTick();
			long DataViewCollapsedOffset = Plot.Compound.SessionLink.Parameters.ViewTick;
			Plot.ValidateOverlayMarker();
			if (Plot.OverlayMarkerEnabled)
			{
				DataViewCollapsedOffset = Plot.Compound.SessionLink.Parameters.ViewTick + Plot.ViewXToTic(Plot.OverlayMarkerLeft);
			}
			return DataViewCollapsedOffset;
		}

		// #####################################################

		void Reset()
		{
			if (Plot == null)
				return;

			// Clears any pending resync, since this call is that resync.
			StaticRequest = false;

			// The first step is due one step period after the stopwatch restarts.
			TargetStopWatchTicks = StopWatchTicksPerStep;
			int? a = (int?)Plot.GetViewX();
			if (a != null)
				StartFloatingViewX = (int)a;
			else
				StartFloatingViewX = 0;
			LastFloatingViewX = StartFloatingViewX;

			long DataViewCollapsedOffset = GetVisibleSyncCollapsedOffset();
			if (Plot.Compound.SessionLink == null)
				return;
			if (Plot.Compound.SessionLink.Parameters.PlaybackStatus == null)
				return;
			long SyncVirtualTime = Plot.Compound.SessionLink.Parameters.PlaybackStatus.MediaSyncStopWatchTicks;
			long EquivalentOffset = StopWatchTicksToCollapsedOffset(SyncVirtualTime);
			if (watch == null)
				return;
			long SyncWatchTicks = watch.ElapsedTicks;
			long OffsetLag = 0;
			// The correction is the playback-equivalent offset minus the visible one, in ticks:
			// playback at 1200, view at 1000 and 1000 Hz give 200 samples, 0.2 s of ticks, so the
			// loop scrolls further to catch up.
			long Difference = (long)(((double)EquivalentOffset - DataViewCollapsedOffset) - OffsetLag);
			StopWatchTicksCorrection = (int)OffsetToStopWatchTicks(Difference);
		}

		// #####################################################

		public void StaticRedraw()
		{
			// Only raises a flag; the real-time loop does the resync on its own thread on its next
			// pass.
			StaticRequest = true;
		}

		// #####################################################
		// #####################################################

		void BrowseRealTimeLoop()
		{
			// Step values must exist before Reset, which uses StopWatchTicksPerStep and the
			// sampling rate.
			RecalculateStep();

			Reset();

			long EchoWatchTicks = 0;
			long SyncStopWatchTicks = 0;
			bool _freeze = false;
			StaticRequest = false;

			bool RunFlag = true;
			do
			{
				if (_criticalterminate)
				{
					RunFlag = false;
				}

				// Presented is set so the idle branch does not present again before the next
				// scroll.
				if (StaticRequest)
				{
					StaticRequest = false;
					RecalculateStep();
					RestartTimer();
					Reset();
					Presented = true;
					_freeze = false;
				}

				if (RunFlag)
				{
					EchoWatchTicks = watch.ElapsedTicks + StopWatchTicksCorrection;
					SyncStopWatchTicks = Plot.Compound.SessionLink.Parameters.PlaybackStatus.MediaSyncStopWatchTicks;
					int Shift = 0;

					// A step is due once the corrected elapsed time passes the running step
					// deadline.
					if (EchoWatchTicks > TargetStopWatchTicks)
					{
						if (!StaticRequest && !_freeze)
						{
							// Moving backward to 0 ends the run. Moving forward to ViewXMax
							// freezes the view when an overlay marker is shown, so the marker
							// travels instead; otherwise it ends the run.
							int a = (int)Plot.GetViewX();
							if (_Direction < 0)
							{
								if (a <= 0)
								{
									_criticalterminate = true;
								}
							}
							else if (_Direction > 0)
							{
								if (a >= Plot.ViewXMax)
								{
									if (Plot.OverlayMarkerEnabled)
									{
										_freeze = true;
									}
									else
									{
										_criticalterminate = true;
									}
								}
							}
						}

						double TargetViewX = StopWatchTicksToPixels(EchoWatchTicks);
						// Shift is the number of pixels the view should have moved since Reset
						// minus those it has moved: 37.6 target pixels after 30 moved gives 7. It
						// is capped at MaxShift, and nothing renders below MinShift.
						Shift = CommonProc.FloorDown(TargetViewX - (LastFloatingViewX - StartFloatingViewX));
						if (Shift > MaxShift)
							Shift = MaxShift;
						int a1 = Math.Abs(Shift);
						if (a1 >= MinShift)
						{
							Thread.Sleep(0);

							// Send blocks until the UI thread has run the delegate, so
							// LastFloatingViewX is current before the drift check.
							SyncContext.Send(delegate(object x)
							{
								int PrevShift;
								if (!_freeze)
								{
									// PixelScroll_Step is swapped in only for this Render, so it
									// scrolls exactly Shift pixels, and is then restored.
									PrevShift = Plot.PixelScroll_Step;
									Plot.PixelScroll_Step = Shift;
									Plot.Render(_Direction, 0, false);
									Presented = false;
									Plot.PixelScroll_Step = PrevShift;
									LastFloatingViewX = (int)Plot.GetViewX();
								}
								else
								{
									long WatchLimitCollapsedOffset = StopWatchTicksToCollapsedOffset(SyncStopWatchTicks);
									double TimeStretch = Plot.Compound.PrimaryDataView.ScaleRace.TimeStretch;
									// While frozen, the marker follows playback at (playback
									// offset - ViewTick) * TimeStretch pixels; once it reaches the
									// view width the run ends.
									Plot.OverlayMarkerLeft = (int)((WatchLimitCollapsedOffset-Plot.Compound.SessionLink.Parameters.ViewTick)*TimeStretch);

									if (Plot.OverlayMarkerLeft >= Plot.Renderer.ViewArea.Width)
									{
										_criticalterminate = true;
									}
									else
									{
										Plot.Render(0, 0, true);
									}
									Presented = true;
								}
							}, null);

							// Drift check, skipped while frozen, stopping or resyncing, or when
							// playback status is not valid. If the visible and playback offsets
							// differ by more than CriticalOffsetThreshold, the view jumps to the
							// playback position less the marker offset, and StaticRequest forces a
							// full resync on the next pass.
							if (!StaticRequest && !_freeze && !_criticalterminate && Plot.Compound.SessionLink.Parameters.PlaybackStatus.Valid)
							{
								long PlaybackCollapsedOffset = StopWatchTicksToCollapsedOffset(SyncStopWatchTicks);

								if (PlaybackCollapsedOffset >= 0)
								{
									long Diff = GetVisibleSyncCollapsedOffset() - PlaybackCollapsedOffset;
									if (Diff < 0)
									{
										Diff = -Diff;
									}
									long WatchTicks = CommonProc.StopWatchTicksToMilliseconds(SyncStopWatchTicks, SpeedFactor);
									if (Diff > CriticalOffsetThreshold)
									{
										long Step = PlaybackCollapsedOffset;
										if (Plot.OverlayMarkerEnabled)
										{
											Step = PlaybackCollapsedOffset - Plot.ViewXToTic(Plot.OverlayMarkerLeft);
										}
										double TimeStretch = Plot.Compound.PrimaryDataView.ScaleRace.TimeStretch;
										int x = (int)(Step * TimeStretch);
										if (!_criticalterminate)
										{
											SyncContext.Send(delegate(object x1)
											{
												Plot.SetViewXExplicit(x);
												Plot.Render(0, 0, true);
												Presented = true;
											}, null);
										}
										StaticRequest = true;
									}
								}
							}

							// Deadlines advance by a fixed step while the shift comes from elapsed
							// time, so a late pass scrolls further rather than losing pixels.
							TargetStopWatchTicks = TargetStopWatchTicks + StopWatchTicksPerStep;
						}
						else
						{
							// Also advances when the shift was too small, so the next attempt
							// waits a full step.
							if (!StaticRequest && !_freeze)
								TargetStopWatchTicks = TargetStopWatchTicks + StopWatchTicksPerStep;
						}
					}
					else
					{
						if (!StaticRequest && !_freeze)
						{
							// Between steps, a frame left unpresented after a scroll is presented
							// once and the time display is set.
							if (!Presented)
							{
								SyncContext.Send(delegate(object x)
								{
									Plot.Present(true);
									Plot.UpdateTime_(true, true, true, true, BroadcastMode.TimeAndStatus, MediaBroadcastMode.Set, false);
									Presented = true;
								}, null);
								Thread.Sleep(1);
							}
						}
					}
					Thread.Sleep(0);
				}

				// Signalling EventBreak makes the loop condition false; WaitOne(0) only polls and
				// does not block.
				if (_criticalterminate)
				{
					RunFlag = false;
					EventBreak.Set();
				}
			} while (!EventBreak.WaitOne(0, true));

			// EventStopped tells a waiting thread the loop is done; Terminated is raised on this
			// worker thread.
			EventStopped.Set();

			if (Terminated != null)
			{
				Terminated(this, new EventArgs());
			}
		}

		// #####################################################

		void BrowseLoop()
		{
			bool RunFlag = true;

			long EchoWatchTicks = 0;

			do
			{
				if (_criticalterminate)
				{
					RunFlag = false;
				}

				Thread.Sleep(0);

				if (RunFlag)
				{
					long StopWatchTicks = watch.ElapsedTicks;
					// offset is the number of ticks left until the next frame.
					long offset = EchoWatchTicks + TickPeriod - StopWatchTicks;
					if (offset <= 0)
					{
						// Running more than 250 ticks late lengthens the period by 10: period
						// 20000, last frame at 100000 and now 120300 give -300 and a period of
						// 20010. Running more than 250 ticks early shortens it by 20. Both stay
						// within 100..100000.
						if (offset < -250)
						{
							TickPeriod += 10;
							if (TickPeriod > TickPeriodMax)
							{
								TickPeriod = TickPeriodMax;
							}
						}
						EchoWatchTicks = StopWatchTicks;

						Thread.Sleep(1);
						Thread.Sleep(1);

						// BeginInvoke followed by EndInvoke runs the frame on the UI thread and
						// waits for it, so frames never queue up.
						IAsyncResult Result = Plot.BeginInvoke((MethodInvoker)delegate
						{
							int? ViewX = Plot.GetViewX();
							int CheckX = (int)ViewX;

							if (!_criticalterminate)
							{
								if (_Direction < 0)
								{
									if (CheckX <= 0)
									{
										_criticalterminate = true;
									}
								}
								else if (_Direction > 0)
								{
									// Reaching an edge or the target only sets the flag, so this
									// last frame still renders.
									if (ViewX >= Plot.ViewXMax)
									{
										_criticalterminate = true;
									}
								}

								if (TargetEnabled)
								{
									if (_Direction<0)
									{
										if (CheckX <= TargetViewX)
										{
											_criticalterminate = true;
										}
									}
									else if (_Direction>0)
									{
										if (CheckX >= TargetViewX)
										{
											_criticalterminate = true;
										}
									}
								}

								Plot.Render(_Direction, 0, true);

								Plot.UpdateTime_(true, true, true, true, BroadcastMode.TimeAndStatus, MediaBroadcastMode.Advance, false);
							}
						});
						Plot.EndInvoke(Result);

						Thread.Sleep(1);
					}
					else
					{
						if (offset > 250)
						{
							TickPeriod -= 20;
							if (TickPeriod < TickPeriodMin)
							{
								TickPeriod = TickPeriodMin;
							}
						}
						Thread.Sleep(1);
						Thread.Yield();
					}
				}

				Thread.Sleep(1);

				if (_criticalterminate)
				{
					RunFlag = false;
					EventBreak.Set();
				}
			} while (!EventBreak.WaitOne(0, true));

			EventStopped.Set();

			if (Terminated != null)
			{
				Terminated(this, new EventArgs());
			}
		}

		// #####################################################

		void RecalculateDataFlowFilter()
		{
			// Gain m_C0 comes from the tuning value clamped to 0.00001..1; the other coefficients
			// are fixed.
			DataFlowFilter = new LowPassSecondOrderFilter_double(1000, LowPassCoefficientMode.None);

			const double MinFactor = 0.00001f;
			const double MaxFactor = 1;
			CommonProc.Ensure(ref Plot.TunePar.FlowControlFilterFactor, MinFactor, MaxFactor);
			DataFlowFilter.m_C0 = Plot.TunePar.FlowControlFilterFactor;
			DataFlowFilter.m_C1 = 0.02f;
			DataFlowFilter.m_C2 = 0.01f;
			DataFlowFilter.m_D1 = 0.02f;
			DataFlowFilter.m_D2 = -0.01f;

			float Bar1 = 80;
			float Val1 = 0.0001f;

			float Bar2 = 1;
			float Val2 = 0.3f;

			// A and B put y = A / x + B through (80, 0.0001) and (1, 0.3): A is about 0.3037 and B
			// about -0.0037, so larger sample increases give a smaller gain.
			DataFlowFilterFactorA = (float)((Val1 - Val2) * Bar1 * Bar2 / (Bar2 - Bar1));
			DataFlowFilterFactorB = Val1 - DataFlowFilterFactorA / Bar1;
		}

		// #####################################################

		void ApplyDataFlowFilterCorrection(long SampleCount)
		{
			// Df is the growth of the sample count since the last call; with no growth the gain is
			// left unchanged.
			long Df = SampleCount - PreviousSampleCount;
			if (Df > 0)
			{
				float x = (float)Df;
				float y = DataFlowFilterFactorA / x + DataFlowFilterFactorB;
				if (!CommonProc.AlmostEqual(y, DataFlowFilter.m_C0, 0.00001))
				{
					// The gain moves a tenth of the way toward y: 0.1 toward 0.3 becomes 0.12.
					DataFlowFilter.m_C0 -= (DataFlowFilter.m_C0 - y) / 10;
				}
			}
			PreviousSampleCount = Plot.Compound.SessionLink.Parameters.FreeConserveSamples;
		}

		// #####################################################

		void InputLoop()
		{
			bool RunFlag = true;

			long offset = 0;

			do
			{
				if (_criticalterminate)
				{
					RunFlag = false;
				}

				Thread.Sleep(0);

				if (RunFlag)
				{
					long tick = watch.ElapsedTicks;
					long offset_ticks = offset + TickPeriod - tick;
					if (offset_ticks <= 0)
					{
						if (offset_ticks < -250)
						{
							TickPeriod += 10;
							if (TickPeriod > TickPeriodMax)
							{
								TickPeriod = TickPeriodMax;
							}
						}
						offset = tick;

						Thread.Sleep(1);

						// Samples to process this frame start as all available samples and are
						// reduced by the flow control mode: TripleShrink takes a fifth rounded (23
						// gives 5), RunningAverage a twentieth rounded (410 gives 21), Damper a
						// filtered value, and None takes all of them.
						double DesiredSampleCount = Plot.Compound.SessionLink.Parameters.FreeConserveSamples;
						switch (Plot.TunePar.FlowControlMode)
						{
							case DataFlowControlMode.TripleShrink:
								{
									DesiredSampleCount = (int)(DesiredSampleCount / 5.0 + .5);
								}
								break;

							case DataFlowControlMode.RunningAverage:
								{
									Plot.TunePar.DataReadyAverageFactor = 20;
									if (Plot.TunePar.DataReadyAverageFactor > 0)
									{
										DesiredSampleCount = (int)(DesiredSampleCount / Plot.TunePar.DataReadyAverageFactor + .5);
									}
								}
								break;

							case DataFlowControlMode.Damper:
								{
									// A frustrated filter is reseeded with history values of 2 and
									// put back to work.
									if (DataFlowFilter.IsFrustrated())
									{
										DataFlowFilter.m_PrevX2 = 2;
										DataFlowFilter.m_PrevX1 = 2;
										DataFlowFilter.m_PrevY2 = 2;
										DataFlowFilter.m_PrevY1 = 2;
										DataFlowFilter.SetState(FilterState.Work);
									}

									double d = (double)DesiredSampleCount;
									// Second-order recurrence y = C0*x + C1*x1 + C2*x2 + D1*y1 +
									// D2*y2, with the history shifted after each use.
									double y = ((d * DataFlowFilter.m_C0) + (DataFlowFilter.m_PrevX1 * DataFlowFilter.m_C1) + (DataFlowFilter.m_PrevX2 * DataFlowFilter.m_C2) + (DataFlowFilter.m_PrevY1 * DataFlowFilter.m_D1) + (DataFlowFilter.m_PrevY2 * DataFlowFilter.m_D2));

									DataFlowFilter.m_PrevX2 = DataFlowFilter.m_PrevX1;
									DataFlowFilter.m_PrevX1 = d;
									DataFlowFilter.m_PrevY2 = DataFlowFilter.m_PrevY1;
									DataFlowFilter.m_PrevY1 = y;

									DesiredSampleCount = CommonProc.FloorDown(y);

									if (Plot.Compound.SessionLink.Parameters.FreeConserveSamples > 1)
									{
										ApplyDataFlowFilterCorrection(Plot.Compound.SessionLink.Parameters.FreeConserveSamples);
									}
								}
								break;

							case DataFlowControlMode.None:
							default:
								{
								}
								break;
						}

						// Fewer than 2 samples skip translation and rendering for this frame.
						if (DesiredSampleCount >= 2)
						{
							int processable = (int)DesiredSampleCount;
							Thread.Sleep(1);
							bool Forced = false;
							// Forced is true when FireTranslateData changed the input state; it is
							// passed on to UpdateTime_.
							ProcessingSecureState ss = Plot.Compound.SessionLink.Input.State;
							Plot.FireTranslateData(processable);
							if (Plot.Compound.SessionLink.Input.State != ss)
								Forced = true;
							// The processed count is handed to the plot before the render below.
							Plot.RequestRenderTicCount = processable;

							Thread.Sleep(1);
							IAsyncResult Result = Plot.BeginInvoke((MethodInvoker)delegate
							{

								if (!_criticalterminate)
								{
									// Acquisition always scrolls forward.
									Plot.Render(1, 0, true);
									Plot.UpdateTime_(true, true, true, false, BroadcastMode.None, MediaBroadcastMode.None, Forced);
								}
							});
							Plot.EndInvoke(Result);

							Thread.Sleep(1);
						}
					}
					else
					{
						if (offset_ticks > 250)
						{
							TickPeriod -= 20;
							if (TickPeriod < TickPeriodMin)
							{
								TickPeriod = TickPeriodMin;
							}
						}
						Thread.Sleep(1);
						Thread.Yield();
					}
				}

				Thread.Sleep(1);

				if (_criticalterminate)
				{
					RunFlag = false;
					EventBreak.Set();
				}
			} while (!EventBreak.WaitOne(0, true));

			EventStopped.Set();

			if (Terminated != null)
			{
				Terminated(this, new EventArgs());
			}
		}
	}
}
