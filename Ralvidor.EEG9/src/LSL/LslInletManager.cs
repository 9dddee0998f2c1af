/*
 * Feeds LSL string samples into the capture session as on-screen markers. When the manager is
 * enabled and the session is inputting, Start runs a background task that opens an LslInlet.
 * Received samples arrive on the inlet's thread, where they are time-corrected and queued by
 * AddPacket. The manager task drains that queue, woken by syncEvent or once a second, and each
 * packet becomes a GraphicOccurrence placed at its device time on the EEG window. When the inlet
 * closes or fails, or the queue backs up, the task posts a closed or error marker, may ask the
 * user whether to restart, and repeats while the manager is enabled and the session is inputting.
 */
namespace Ralvidor.EEG9.LSL {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows.Forms;
	using Ralvidor.CommonData;
	using Ralvidor.ObsaNor;
	using Ralvidor.ObsaNor.Depository;

	/// <summary>
	/// LSL Inlet Manager (read LSL Streams)
	/// </summary>
	internal class LslInletManager {
		static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Queue item: status markers have IsService set and are shown aqua, samples are shown
		/// pink, and a nonzero ErrorCode turns a marker red.
		/// </summary>
		class LslPacket {
			public bool IsService;
			public int ErrorCode;
			public object SampleObj;
			public DateTime DeviceTime = DateTime.MinValue;
		}

		private readonly DocumentForm DocForm;
		private EEGWindow eegwindow;

		public string InletName = "RalvidorInlet";
		/// <summary>
		/// Milliseconds to sleep after each data packet; used only when between 1 and 999.
		/// </summary>
		private int processingDelay;

		private LslInlet inlet;

		private bool useCorrection = true;
		/// <summary>
		/// 0 or 1, read and written only through Interlocked.
		/// </summary>
		private int _enabled;
		private bool started;
		private Task task;
		/// <summary>
		/// Set from the inlet's thread when it reports Closed; once set, AddPacket and GetPacket do
		/// nothing.
		/// </summary>
		private volatile bool closed;

		private object _syncRoot = new Object();
		/// <summary>
		/// Guards packetQueue, while _syncRoot guards start, stop and the status reads.
		/// </summary>
		private object syncRoot = new Object();
		private Queue<LslPacket> packetQueue = new Queue<LslPacket>(256);
		private AutoResetEvent syncEvent = new AutoResetEvent(false);
		private double avgTransit;

		public LslInletManager(DocumentForm doc) {
			this.DocForm = doc;
			this.InletName = Config.Data.SysPar.LslInletName;
			this.Enabled = Config.Data.SysPar.LslInletEnabled;
			this.useCorrection = Config.Data.SysPar.LslInletCorrection;
			this.processingDelay = Config.Data.SysPar.LslProcessingDelay;
		}
		
		public bool Enabled {
			get {
                // Compare-exchange of 1 with 1 reads the value atomically without changing it.
                return Interlocked.CompareExchange(ref _enabled, 1, 1) == 1;
            }
            private set {
                if (value) Interlocked.CompareExchange(ref _enabled, 1, 0);
                else Interlocked.CompareExchange(ref _enabled, 0, 1);
            }
		}

		public bool InProgress {
			get {
				lock (_syncRoot) {
					// Only Opening and Opened count as in progress; Created, Closing, Failed and
					// Closed do not.
					return inlet != null && (inlet.Status == LslStatus.Opened || inlet.Status == LslStatus.Opening);
				}
			}
		}

		private bool SessionIsInputting {
			get {
				lock (_syncRoot) {
					bool bInput = false;
					Session session = Program.DeviceController.CaptureSession;
					if (session != null) {
						bInput = session.Parameters.Inputing;
					}
					return bInput;
				}
			}
		}

		public void SwitchState() {
			logger.Debug("SwitchState()");

			Enabled = !Enabled;
			DoSwitchState();
		}

		public bool DeviceControllerStateChanged(bool InputStateChanged, bool RecordStateChanged) {
			logger.Debug("DeviceControllerStateChanged(...) " + InputStateChanged + " " + RecordStateChanged);

			if (InputStateChanged) DoSwitchState();
			return true;
		}

		/// <summary>
		/// Starts when enabled, inputting and not already running; stops when the session is not
		/// inputting or the manager has been disabled.
		/// </summary>
		private void DoSwitchState() {
				if (Enabled) {
					if (SessionIsInputting) {
						if (!InProgress) {
							lock (_syncRoot) Start();
						}
					}
					else {
						lock (_syncRoot) Stop();
					}
				}
				else {
					if (InProgress) {
						lock (_syncRoot) Stop();
					}
				}
		}

		private void Start() {
			logger.Debug("Start() " + started);
			// started stays true until the task body ends, so a second Start during a running
			// session returns here.
			if (started) {
				logger.Warn("started return ");
				return;
			}

			if (task != null && task.Status == TaskStatus.Running) {
				logger.Error("(task != null && task.Status == TaskStatus.Running)");
				return;
			}

			started = true;
			task = Task.Factory.StartNew(() => {
				InletName = Config.Data.SysPar.LslInletName;
				eegwindow = Program.DeviceController.CaptureEegWindow;

				// Handlers are detached first so that a previous inlet's late events cannot reach
				// this manager.
				if (inlet != null) {
					inlet.DataReceived -= lslInlet_DataReceived;
					inlet.StatusChanged -= lslInlet_StatusChanged; ;

					if (inlet.Status != LslStatus.Closed) inlet.Close();
				}

				do {
					int code = 0;

					closed = false;
					try {
						// Открыть Inlet чтения данных из потока
						//
						ProcessPacket(new LslPacket() { DeviceTime = GetDeviceTime(), IsService = true, SampleObj = "LSL_INLET_OPENING" });
						inlet = new LslInlet();
						inlet.DataReceived += lslInlet_DataReceived;
						inlet.StatusChanged += lslInlet_StatusChanged;

						inlet.Open(InletName);

						logger.Debug("Inlet opened...");

						// Drains the queue until the inlet reports Closed, a nonzero code appears
						// or the manager is disabled, waiting up to one second between passes.
						while (!closed) {
							code = ProcessLslQueue();
							if (code != 0) {
								logger.Debug("ResultCode = " + code);
								closed = true;
							}

							if (closed || !Enabled) break;
							syncEvent.WaitOne(1000);
						}
					}
					catch (Exception ex) {
						logger.Error(ex);
					}
					finally {
						// Setting closed before clearing stops AddPacket on the inlet thread from
						// refilling the queue.
						closed = true;

						// Clear простоявщей очереди
						//
						lock (syncRoot) {
							if (packetQueue != null) packetQueue.Clear();
						}
						if (inlet != null) {
							// A code from the queue takes precedence; otherwise the inlet's
							// ErrorCode is used (-1, -2, or 0 after a normal close).
							if (code == 0) code = inlet.ErrorCode;

							// Закрыть Inlet
							// 
							inlet.DataReceived -= lslInlet_DataReceived;
							inlet.StatusChanged -= lslInlet_StatusChanged; ;

							inlet.Close();
							inlet = null;
						}

						logger.Debug("Inlet closed...");
					}

					if (SessionIsInputting) {
						ProcessPacket(new LslPacket() { DeviceTime = GetDeviceTime(), IsService = true, SampleObj = "LSL_INLET_CLOSED", ErrorCode = code });

						if (code != 0) {
							bool restart = false;
							// Invoke blocks this task until the dialog is answered; only an OK
							// result keeps the manager enabled for another pass.
							DocForm.Invoke(new Action(() => {
								var msgs = Ralvidor.CommonData.CommonProc.SplitMBoxString(Strings.ErrorMsg_LSLCommunicationFail);
								MBoxButtons buttons = MBoxButtons.Cancel;
								Icon icon = SystemIcons.Error;
								var result = MBox.ShowSplitted(msgs, icon, buttons);

								if (result == DialogResult.OK) restart = true;
								if (!restart) {
									Enabled = false;
									DocForm.UpdateCommands();
								}
							}));
						}
					}
				} while (Enabled && SessionIsInputting);

				started = false;
			});
		}

		/// <summary>
		/// Dequeues and shows packets until the queue is empty, returning the first nonzero code
		/// from the inlet or from GetPacket.
		/// </summary>
		private int ProcessLslQueue() {
			int code = 0;
			LslPacket packet = null;

			do {
				code = inlet.ErrorCode;
				if (code != 0) break;

				code = GetPacket(out packet);
				if (code != 0) break;

				if (packet != null) {
					ProcessPacket(packet);

					if (!packet.IsService && (processingDelay > 0 && processingDelay < 1000)) {
						Thread.Sleep(processingDelay);
					}
				}
			} while (packet != null);

			return code;
		}

		private void ProcessPacket(LslPacket pkt) {
			if (pkt == null) return;
			object obj = pkt.SampleObj;
			DateTime ts = pkt.DeviceTime;
			Color color = pkt.IsService ? Color.Aqua : Color.Pink;
			string text = ts.ToString();

			if (obj != null) text = obj.ToString();

			if (pkt.ErrorCode != 0) {
				color = Color.Red;
				text = "LSL_INLET_ERROR: " + pkt.ErrorCode;
			}

			// GetDeviceTime returns DateTime.MinValue when there is no session, so such packets
			// are never shown.
			if (ts != DateTime.MinValue && ts != DateTime.MaxValue) {
				Session session = Program.DeviceController.CaptureSession;
				if (session != null && session.Parameters.Inputing) {
					var occ = new GraphicOccurrence(GlobalOccurrenceType.StatusManualControl) {
						Text = text,
						DispStyle = (OccurrenceDisplayStyle)4368,
						BackColor = GraphicUtility.ColorToInt(color)
					};

					// The marker is placed on the input timeline, and on the record timeline only
					// while recording; otherwise the record offset is -10000.
					occ.ExpandedInputOffset = session.GetOffsetByAbsoluteDateTime(ts,
						Session.TimeRetrieveCalculationMode.AlwaysReal, Session.TimeRetrieveTicksMode.Input, false);

					if (session.SharedParameters.Recording) {
						occ.ExpandedOffset = session.GetOffsetByAbsoluteDateTime(ts,
							Session.TimeRetrieveCalculationMode.AlwaysReal, Session.TimeRetrieveTicksMode.Record, false);
					}
					else {
						occ.ExpandedOffset = -10000L;
					}

					// Runs on the UI thread, fetching the EEG window lazily if the task had none.
					DocForm.Invoke(new Action(() => {
						if (eegwindow == null) eegwindow = Program.DeviceController.CaptureEegWindow;
						if (eegwindow != null) {
							var parms = new ViewOperationParameters() { Operation = (ViewOperationEx)4198400L, Obj = occ };

							eegwindow.FirePerformViewOperation(parms);
						}
					}));
				}
			}
		}

		/// <summary>
		/// Requests the inlet to close without waiting and wakes the loop so that it notices
		/// promptly.
		/// </summary>
		public void Stop() {
			logger.Debug("Stop()");
			var current = inlet;
			if (current != null) current.Close();

			syncEvent.Set();
		}

		/// <summary>
		/// Runs on the inlet's task thread. Closed ends the drain loop, Opened queues an
		/// "LSL_INLET_OPENED" marker, and other states are ignored.
		/// </summary>
		void lslInlet_StatusChanged(object obj) {
			logger.Debug("lslInlet_StatusChanged() " + inlet.Status);
			if (inlet.Status == LslStatus.Closed) {
				closed = true;
			}
			else if (inlet.Status == LslStatus.Opened) {
				var ts = GetDeviceTime();
				string text = "LSL_INLET_" + inlet.Status.ToString().ToUpper();

				var pkt = new LslPacket() { IsService = true, DeviceTime = ts, SampleObj = text };
				AddPacket(pkt);
			}
		}

		private void AddPacket(LslPacket pkt) {
			if (closed) return;

			lock (syncRoot) {
				if (packetQueue != null) {
					packetQueue.Enqueue(pkt);
					syncEvent.Set();
				}
			}
		}

		/// <summary>
		/// Returns one packet while fewer than 128 are queued. For example, with 5 queued it
		/// dequeues one and returns 0, but with 128 or more it dequeues nothing and returns
		/// -100501, which ends the session and shows that code.
		/// </summary>
		private int GetPacket(out LslPacket pkt) {
			int code = 0;
			pkt = null;

			if (closed) return code;

			lock (syncRoot) {
				if (packetQueue != null) {
					if (packetQueue.Count > 0) {
						if (packetQueue.Count < 128) {
							pkt = packetQueue.Dequeue();
						}
						else {
							code = -100501;
						}
					}
				}
				else {
					code = -100500;
				}
			}

			return code;
		}

		/// <summary>
		/// Called on the inlet's thread for every sample; it is ignored unless the manager is
		/// enabled and the session is inputting.
		/// </summary>
		void lslInlet_DataReceived(double sampleTs, double receivedTs, double correction, object sample) {
			if (!Enabled) return;
			if (Program.DeviceController.CaptureSession == null || !Program.DeviceController.CaptureSession.Parameters.Inputing) return;

			if (sample != null) {
				string text = sample.ToString();
				var ts = GetDeviceTime();
				double localClock = LSL_Wrapper.local_clock();

				// Коррекция Time Stamp при получении данных из LSL через time_correction
				if (useCorrection) {
					double transit = 0; // канал добежал
					double delta = 0; // пришел время измерения к моменту recv
					if (!double.IsNaN(correction)) {
						// Example: with sampleTs 100.0, correction 2.5 and receivedTs 102.53, lsl
						// is 102.5, transit is 0.03, and the marker time moves 30 ms earlier.
						double lsl = sampleTs + correction;
						transit = receivedTs - lsl;
						delta = localClock - lsl;

						// The newest transit carries weight 0.95 and the previous average 0.05.
						avgTransit = 0.95 * transit + (1.0 - 0.95) * avgTransit;
					}
					if (Program.TestModeEnabled) {
						string str = "[" + (ts).ToString("HH:mm:ss.fff")
							+ " | " + transit.ToString("0.0000")
							+ " | " + delta.ToString("0.0000")
							+ " | " + avgTransit.ToString("0.0000") + "]";
						text += " " + str;
					}
						
					try {
						if (ts != DateTime.MinValue && ts != DateTime.MaxValue) {
							// If AddSeconds leaves the DateTime range, the exception is logged and
							// the uncorrected time is kept.
							ts = ts.AddSeconds(-transit);
						}
					}
					catch (Exception ex) {
						logger.Error(ex);
					}
				}

				var pkt = new LslPacket() { DeviceTime = ts, SampleObj = text };
				AddPacket(pkt);
			}
		}

		public static int DelayTimeStamp {
			get;
			private set;
		}

		/// <summary>
		/// Uses the device's current time, or DateTime.Now when the device returns MinValue, adds
		/// DelayTimeStamp milliseconds, and never returns a time earlier than the last recording
		/// start. Returns MinValue when there is no session or session info.
		/// </summary>
		public static DateTime GetDeviceTime() {
			DateTime res = default;
			if (Program.DeviceController.CaptureSession != null && Program.DeviceController.CaptureSession.Info != null) {
				var device = Program.DeviceController.GettDeviceCurrentTime();

				var tempo = DateTime.Now;

				res = device;
				if (res == DateTime.MinValue) {
					res = DateTime.Now;
				}

				if (DelayTimeStamp!=0) {
					res = res.AddMilliseconds(DelayTimeStamp);
				}

				if (res < Program.DeviceController.CaptureSession.Info.LastRecStartDateTime) {
					res = Program.DeviceController.CaptureSession.Info.LastRecStartDateTime;
				}
			}
			return res;
		}

		/// <summary>
		/// Handlers are detached before closing, so no further inlet events reach the manager.
		/// </summary>
		public void Close() {
			logger.Debug("Close()");
			
			if (inlet != null) {
				inlet.StatusChanged -= lslInlet_StatusChanged;
				inlet.DataReceived -= lslInlet_DataReceived;

				inlet.Close();
			}
		}
	}
}
