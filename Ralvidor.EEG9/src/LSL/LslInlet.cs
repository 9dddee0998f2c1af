/*
 * Connects to a Lab Streaming Layer stream by name on a background task, pulls string samples in a
 * loop and raises DataReceived for each one with the sample's LSL timestamp, the local clock at
 * receipt and the current clock correction. Status moves from Opening to Opened, then to Closing
 * or Failed, and always ends at Closed, with StatusChanged raised along the way. Close cancels the
 * task's token; a callback registered on that token marks the inlet as Closing and closes the
 * stream once it exists. After a failure ErrorCode holds -2 if the stream was lost and -1 for any
 * other error.
 */
namespace Ralvidor.EEG9.LSL {
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	/// <summary>
	/// LSL Inlet
	/// </summary>
	public class LslInlet {
		static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Background task running the read loop; Open checks it so that a still-running loop is
		/// closed before another one starts.
		/// </summary>
		private Task inletTask;

		/// <summary>
		/// Set by Close(true); while true, the raise helpers drop every event, including the final
		/// Closed notification.
		/// </summary>
		private bool forceClosing;
		/// <summary>
		/// Replaced on each Open; the task's finally block clears this field only if it still holds
		/// that task's own source.
		/// </summary>
		private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

		public LslInlet() {
			this.Status = LslStatus.Created;
		}

		public LslStatus Status {
			get;
			private set;
		}

		public int ErrorCode {
			get;
			private set;
		}

		public void Open(string name) {
			logger.Debug("Open(...) " + name);
			// Open returns without effect while a session is starting, running or closing;
			// Created, Failed and Closed all allow a new Open.
			if (Status == LslStatus.Opened 
				|| Status == LslStatus.Opening
				|| Status == LslStatus.Closing) {
				logger.Warn("LslInlet.Open() " + Status);
				return;
			}

			if (inletTask != null && inletTask.Status == TaskStatus.Running) {
				logger.Warn("inletTask != null && inletTask.Status == TaskStatus.Running");
				// Close only requests cancellation and does not wait, so the old loop may still be
				// finishing when the new task starts.
				Close();
			}

			forceClosing = false;
			Status = LslStatus.Opening;

			cancellationTokenSource = new CancellationTokenSource();
			// Local copies are captured by the task so that it keeps its own source even after a
			// later Open replaces the field.
			CancellationTokenSource tokenSource = cancellationTokenSource;
			CancellationToken token = cancellationTokenSource.Token;

			// Запустить задачу LSL(Lab Streaming Layer) на взаимодействие с LSL Inlet
			// 
			inletTask = Task.Factory.StartNew(() => {
				LSL_Wrapper.StreamInlet inlet = null;
				try {
					//Создать LSL Inlet
					//
					OnStatusChanged();

					// Before the inlet exists, cancellation only changes Status, and the
					// ThrowIfCancellationRequested checks below end the task.
					token.Register(() => {
						if (Status != LslStatus.Closing && Status != LslStatus.Closed) Status = LslStatus.Closing;
						if (inlet != null) inlet.close_stream();
					});

					// Resolves streams whose "name" property matches, asking for at least one and
					// waiting up to 5 seconds.
					LSL_Wrapper.StreamInfo[] results = LSL_Wrapper.resolve_stream("name", name, 1, 5);
					if (results == null || results.Length == 0 || results[0] == null) {
						throw new Exception("Cannot resolve stream name");
					}
					token.ThrowIfCancellationRequested();

					// Arguments follow the LSL StreamInlet constructor: a 360-second buffer,
					// default chunking and no automatic recovery.
					inlet = new LSL_Wrapper.StreamInlet(results[0], 360, 0, false);
					LSL_Wrapper.StreamInfo info = inlet.info(5);

					if (info == null) {
						throw new Exception("Cannot get stream info from Inlet");
					}

					// Only string-format streams with at least one channel are accepted, and only
					// the first value of each sample is kept in data[0].
					bool format = info.channel_format() == LSL_Wrapper.channel_format_t.cf_string && info.channel_count() > 0;
					if (!format) {
						throw new Exception("Invalid LSL Inlet format");
					}

					string xml = info.as_xml();
					logger.Debug(xml);

					token.ThrowIfCancellationRequested();

					string[] data = new string[1];

					// Timeout
					double timer = 0;
					// Seconds without any sample before the stream is checked as lost, accumulated
					// in timer.
					double timeouted = 10;

					// LSL Clock Correction
					double interval = 0;
					// The clock correction is refreshed once interval, the seconds since the last
					// refresh, reaches 5.
					double maximum = 5;
					
					Status = LslStatus.Opened;
					OnStatusChanged();
					logger.Trace("LslInlet opened...");

					var stopwatch = System.Diagnostics.Stopwatch.StartNew();
					// NaN forces a time_correction call on the first pass.
					double correction = double.NaN;
					while (!token.IsCancellationRequested) {
						if (interval >= maximum || double.IsNaN(correction)) {
							correction = inlet.time_correction(3);
							interval = 0;
						}

						// Получить выборку
						double timeStamp = inlet.pull_sample(data, 3);

						if (timeStamp != 0) {
							timer = 0;

							stopwatch.Stop();

							if (!token.IsCancellationRequested) {
								double localClock = LSL_Wrapper.local_clock();

								OnDataReceived(timeStamp, localClock, correction, data[0]);
							}
						}
						else {
							// Не приняли данных. Возможно, отключен WiFi поток или Поток недоступен
							timer += stopwatch.Elapsed.TotalSeconds;

							// Таймаут превышен.
							//
							// Throw LSL Exception
							if (timer >= timeouted) {
								logger.Warn("Timeout exceeded...");

								// If a stream with the same source_id and the same created_at can
								// still be resolved, the stream is treated as alive and the timer
								// starts again; otherwise LostException ends the loop.
								LSL_Wrapper.StreamInfo si2 = inlet.info();
								if (si2 != null) {
									string source_id = si2.source_id();
									double created_at = si2.created_at();
									
									// Проверить источник данными в этом такоймже сетевом пространстве
									//
									LSL_Wrapper.StreamInfo[] results2 = LSL_Wrapper.resolve_stream("source_id", source_id, 1, 5);
									if (results2 != null && results2.Length > 0) {
										double created_at2 = results2[0].created_at();

										if (created_at2 == created_at) {
											string source_id2 = results2[0].source_id();
											logger.Debug("source_id " + source_id2);

											timer = 0;
											stopwatch.Restart();
											continue;
										}
									}
								}
								throw new LSL_Wrapper.LostException();
							}
						}

						interval += stopwatch.Elapsed.TotalSeconds;
						stopwatch.Restart();
					}

					Status = LslStatus.Closing;
				}
				catch (Exception ex) {
					logger.Error(ex);

					// Error
					if (Status != LslStatus.Closing && Status != LslStatus.Closed) {
						Status = LslStatus.Failed;
						if (ex is LSL_Wrapper.LostException) ErrorCode = -2;
						else ErrorCode = -1;
					}
				}
				finally {
					if (inlet != null) {
						inlet.Dispose();
						inlet = null;
					}

					if (tokenSource != null) {
						Interlocked.CompareExchange(ref cancellationTokenSource, null, tokenSource);
						tokenSource.Dispose();
					}

					// Closed is set even after Failed, so ErrorCode is the only record of the
					// failure.
					Status = LslStatus.Closed;
					OnStatusChanged();
					logger.Trace("LslInlet closed...");
				}
			}, CancellationToken.None);
		}

		/// <summary>
		/// Cancels the loop without waiting for it. With force, events are suppressed and Status is
		/// left for the task to update; without it, Status becomes Closing and StatusChanged fires
		/// at once.
		/// </summary>
		public void Close(bool force = false) {
			logger.Debug("Close(...) " + force + " " + Status);

			if (Status == LslStatus.Closed) return;

			forceClosing = force;

			if (cancellationTokenSource != null) {
				cancellationTokenSource.Cancel();
			}

			if (!forceClosing) {
				Status = LslStatus.Closing;
				OnStatusChanged();
			}
		}

		/// <summary>
		/// Raised on the read task's thread with the sample timestamp, the local receipt clock, the
		/// clock correction and the sample string.
		/// </summary>
		public event Action<double, double, double, object> DataReceived;

		private void OnDataReceived(double sampleTs, double receivedTs, double correction, object data) {
			if (forceClosing) return;

			if (DataReceived != null) DataReceived(sampleTs, receivedTs, correction, data);
		}

		public event Action<DateTime, object> _DataReceived;

		private void _OnDataReceived(DateTime time, object obj) {
			if (forceClosing) return;

			if (_DataReceived != null) _DataReceived(time, obj);
		}

		public event Action<object> StatusChanged;

		/// <summary>
		/// Subscribers always receive null and must read Status themselves.
		/// </summary>
		private void OnStatusChanged(object obj = null) {
			logger.Debug("OnStatusChanged(...)");
			if (forceClosing) return;

			if (StatusChanged != null) StatusChanged(obj);
		}
	}
}
