/*
 * Listens to one LSL stream from a dialog whose controls are bound to an LslListenerParams object.
 * Start builds an LSL_Listener and runs its task, which calls back on a worker thread. The data
 * callback logs each change of value through a private NLog factory and posts label updates, and
 * the event callback posts messages to the caption and log box. A continuation on the UI thread
 * then closes the log file, restores the controls, reports errors and finishes any deferred close.
 * A log file must be chosen before Start for the run to be logged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using System.Threading.Tasks;

namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	/// Dialog that listens to one LSL stream, shows the latest timestamp and value, and optionally
	/// writes each change of value to a text file.
	/// </summary>
	public class LslListenerForm : Form
	{
		/// <summary>
		/// Null when no log file was chosen. It is written from the listener's thread in
		/// dataHandler.
		/// </summary>
		NLog.Logger eventLogger;
		/// <summary>
		/// Owns the file target. It is disposed, and so the file is closed, by the start
		/// continuation.
		/// </summary>
		LogFactory loggerFactory;

		CommonData.FlashStimProgram flashProgram;
		/// <summary>
		/// Starts at -1 so the first sample always counts as a change and is logged.
		/// </summary>
		int prevCmd = -1;

		/// <summary>
		/// Replaced on every Start and null before the first one, so the stop and closing handlers
		/// check for null.
		/// </summary>
		LSL_Listener lslListener;
		DocumentForm docForm;

		/// <summary>
		/// Empty means no logging. Only logfileButton_Click sets it.
		/// </summary>
		string logFileName = "";

		LslListenerParams lslParams;
		/// <summary>
		/// Set when closing was deferred until the listener stops; the continuation then closes the
		/// form for real.
		/// </summary>
		bool thisClosing = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label timeLabel;
		private System.Windows.Forms.Label valLabel;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.CheckBox eventCheckBox;
		private System.Windows.Forms.NumericUpDown channelsNum;
		private System.Windows.Forms.NumericUpDown samplesNum;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox sourceIdTextBox;
		private System.Windows.Forms.RichTextBox logTextBox;
		private System.Windows.Forms.CheckBox timeCorrectionCheckBox;
		/// <summary>
		/// Shows the chosen path only; typing in it does not change logFileName, and the path is
		/// set only through the file dialog.
		/// </summary>
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button logfileButton;
		private System.Windows.Forms.Label label7;

		internal LslListenerForm(DocumentForm form)
		{
			InitializeComponent();

			docForm = form;

			// The caption doubles as a status line: events, "Stopping..." and "Closing..." are
			// written to it.
			this.Text = "";
			MaximizeBox = false;

			timeLabel.Text = "---";
			valLabel.Text = "---";
			EnableControls(true);

			//Binding
			lslParams = new LslListenerParams();
			lslParams.Name = "NFBLab_data";
			lslParams.SourceId = "";
			lslParams.SamplesNum = 8;
			lslParams.Channels = 1;
			lslParams.TimeCorrection = true;
			lslParams.RespondToEvent = true;

			// With OnPropertyChanged, each edit is pushed into lslParams at once, so the object
			// passed to StartAsync holds what the controls show.
			nameTextBox.DataBindings.Add("Text", lslParams, nameof(LslListenerParams.Name), false, DataSourceUpdateMode.OnPropertyChanged);
			sourceIdTextBox.DataBindings.Add("Text", lslParams, nameof(LslListenerParams.SourceId), false, DataSourceUpdateMode.OnPropertyChanged);
			channelsNum.DataBindings.Add("Value", lslParams, nameof(LslListenerParams.Channels), false, DataSourceUpdateMode.OnPropertyChanged);
			samplesNum.DataBindings.Add("Value", lslParams, nameof(LslListenerParams.SamplesNum), false, DataSourceUpdateMode.OnPropertyChanged);
			eventCheckBox.DataBindings.Add("Checked", lslParams, nameof(LslListenerParams.RespondToEvent), false, DataSourceUpdateMode.OnPropertyChanged);
			timeCorrectionCheckBox.DataBindings.Add("Checked", lslParams, nameof(LslListenerParams.TimeCorrection), false, DataSourceUpdateMode.OnPropertyChanged);
			
			FormClosing += LslListenerForm_FormClosing;
		}

	

		private void startButton_Click(object sender, EventArgs e)
		{
			// With no file chosen the logger is cleared, so an earlier run's logger is never
			// reused.
			if (!string.IsNullOrEmpty(logFileName))
			{
				CreateLogger(logFileName); //Create event logger
			}
			else
			{
				eventLogger = null;
			}


			// Reset so the first value of the new run counts as a change even if it equals the
			// last value of the previous run.
			prevCmd = -1;
			lslListener = new LSL_Listener();
			// StartAsync returns a task that has not been started, since Task.Start below would
			// throw on one that is already running.
			System.Threading.Tasks.Task stask = lslListener.StartAsync(lslParams, dataHandler, eventHandler);

			// Runs on the UI thread because it is scheduled on the current synchronization
			// context, so it may touch controls directly.
			stask.ContinueWith((t) =>
				{
					// Disposing the factory flushes and closes the log file, which is kept open
					// with AutoFlush off while listening.
					if (loggerFactory != null)
					{
						loggerFactory.Dispose();
						loggerFactory = null;
					}

					// Close raises FormClosing again. If the listener no longer reports Active,
					// the close is not cancelled.
					if (thisClosing)
					{
						Close();
					}

					Text = "";
					timeLabel.Text = "---";
					valLabel.Text = "---";
					EnableControls(true);

					// Stays null when the task did not fault, so no message box is shown; each
					// inner exception adds one line.
					string message = null;
					// t.Exception is an AggregateException and is null unless the task faulted.
					// Inner messages "A" and "B" give "A\r\nB\r\n".
					if (t.Exception != null)
					{
						if (t.Exception.InnerExceptions != null)
						{
							foreach (var exception in t.Exception.InnerExceptions)
							{
								message += exception.Message + "\r\n";
							}

						}
					}

					if (message != null)
					{
						MessageBox.Show(message);
					}
				}, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

			// Start is called after ContinueWith, so the continuation is attached before the
			// listener can finish.
			stask.Start();

			// Puts the form in its running state, which enables Stop and locks the settings.
			EnableControls(false);
		}

		/// <summary>
		/// true means idle: settings and Start are enabled. Stop always takes the opposite state.
		/// </summary>
		private void EnableControls(bool enabled)
		{
			startButton.Enabled = enabled;
			nameTextBox.Enabled = enabled;
			sourceIdTextBox.Enabled = enabled;
			channelsNum.Enabled = enabled;
			samplesNum.Enabled = enabled;
			textBox1.Enabled = enabled;
			logfileButton.Enabled = enabled;
			// Always disabled, whatever the argument; the binding still applies the RespondToEvent
			// value.
			eventCheckBox.Enabled = false;
			timeCorrectionCheckBox.Enabled = enabled;
			
			stopButton.Enabled = !enabled;
		}


		/// <summary>
		/// Called for each incoming chunk, off the UI thread. The logger is written here directly,
		/// while labels are updated through BeginInvoke.
		/// </summary>
		void dataHandler(double ts, float[] sample)
		{
			// prevCmd [-1] with values [0, 0, 3, 3, 0] logs three lines, 0, 3 and 0, all with the
			// chunk's single ts. The int cast truncates toward zero, so 2.7 counts as 2 and -0.5
			// as 0.
			foreach (var val in sample)
			{
				//Debug write event
				int event_val = (int)val;
				if (prevCmd != event_val)
				{
					// Kept in a field, so a change is detected across chunk boundaries as well as
					// within a chunk.
					prevCmd = event_val;

					if (eventLogger != null)
					{
						// Line format is "timestamp;value;", for example "12.5;3;".
						eventLogger.Trace(ts.ToString()+";"+  prevCmd.ToString() +";");
					}
				}


				// Skips UI updates while closing, so no BeginInvoke is posted to a form that is
				// going away; logging above still happens.
				if (this.Disposing || thisClosing) continue;

				// One update is queued per value. Every update shares ts, and the labels end
				// showing the chunk's last value.
				this.BeginInvoke(new Action(() =>
				{
					timeLabel.Text = ts.ToString("0.000");
					valLabel.Text = val.ToString("0.0");
				}));
			}
		}

		

		/// <summary>
		/// Shows each text message from the listener in the caption and appends it to the log box,
		/// stamped with local wall-clock time.
		/// </summary>
		void eventHandler(string e)
		{
			if (this.Disposing || thisClosing) return;

			this.BeginInvoke(new Action(() =>
			{
				this.Text = e.ToString();
				logTextBox.AppendText(DateTime.Now.ToString("HH:mm:ss.fff") + ">>" + e+"\r\n");
			}));
		}

		private void stopButton_Click(object sender, EventArgs e)
		{
			this.Text = "Stopping...";
			// Only asks the listener to stop. The controls are restored by the start continuation
			// when the task ends, and the null check covers a Stop with no run yet.
			lslListener?.Close(false);
		}

		private void LslListenerForm_FormClosing(object sender, FormClosingEventArgs e)
		{

			// Set even when no listener is active and the form closes at once.
			this.Text = "Closing...";
			// An active listener cancels the close and is asked to stop. The close is retried from
			// the start continuation once thisClosing is set.
			if (lslListener != null)
			{
				if (lslListener.Active)
				{
					e.Cancel = true;
					lslListener.Close(false);
					thisClosing = true;
				}
			}
		}

		void CreateLogger(string fullName)
		{
			LoggingConfiguration config = new NLog.Config.LoggingConfiguration();
			// Writes the bare message, keeping the file open without flushing after each line to
			// keep up with the sample rate.
			var fileTarget = new NLog.Targets.FileTarget() { FileName = fullName, Layout = @"${message}",
				KeepFileOpen = true,
				AutoFlush = false
			};

			// Step 4. Define rules
			var rule = new LoggingRule("", LogLevel.Trace, fileTarget);
			// Trace is the lowest level, so every message the logger writes reaches the file. The
			// pattern matches the logger name used below.
			config.LoggingRules.Add(rule);


			// Step 5. Activate the configuration
			loggerFactory = new LogFactory(config);

			// The logger comes from a private factory, not the global NLog configuration, so the
			// file closes when that factory is disposed.
			eventLogger = loggerFactory.GetLogger("");
		}

		/// <summary>
		/// Cancelling the dialog keeps the previous choice, if any.
		/// </summary>
		private void logfileButton_Click(object sender, EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();

			// The default name carries the current local time as day, month, year, hour, minute,
			// second and millisecond, so repeated runs suggest distinct files.
			sfd.FileName = "lsl_events_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss_fff") + ".txt";
			if (sfd.ShowDialog() == DialogResult.OK)
			{
				logFileName = sfd.FileName;
				textBox1.Text = logFileName;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Lays out the controls and wires the Click handlers for the Start, Stop and file buttons.
		/// The numeric defaults 1 and 8 match the values set in lslParams.
		/// </summary>
		private void InitializeComponent()
		{
			this.timeLabel = new System.Windows.Forms.Label();
			this.valLabel = new System.Windows.Forms.Label();
			this.startButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.eventCheckBox = new System.Windows.Forms.CheckBox();
			this.channelsNum = new System.Windows.Forms.NumericUpDown();
			this.samplesNum = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.sourceIdTextBox = new System.Windows.Forms.TextBox();
			this.logTextBox = new System.Windows.Forms.RichTextBox();
			this.timeCorrectionCheckBox = new System.Windows.Forms.CheckBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.logfileButton = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.channelsNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.samplesNum)).BeginInit();
			this.SuspendLayout();
			// 
			// timeLabel
			// 
			this.timeLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.timeLabel.Location = new System.Drawing.Point(61, 19);
			this.timeLabel.Name = "timeLabel";
			this.timeLabel.Size = new System.Drawing.Size(134, 13);
			this.timeLabel.TabIndex = 0;
			this.timeLabel.Text = "---";
			// 
			// valLabel
			// 
			this.valLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.valLabel.Location = new System.Drawing.Point(61, 41);
			this.valLabel.Name = "valLabel";
			this.valLabel.Size = new System.Drawing.Size(134, 13);
			this.valLabel.TabIndex = 1;
			this.valLabel.Text = "---";
			// 
			// startButton
			// 
			this.startButton.Location = new System.Drawing.Point(150, 302);
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(110, 23);
			this.startButton.TabIndex = 2;
			this.startButton.Text = "Start";
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.Location = new System.Drawing.Point(266, 302);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(82, 23);
			this.stopButton.TabIndex = 3;
			this.stopButton.Text = "Stop";
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// eventCheckBox
			// 
			this.eventCheckBox.AutoSize = true;
			this.eventCheckBox.Location = new System.Drawing.Point(26, 206);
			this.eventCheckBox.Name = "eventCheckBox";
			this.eventCheckBox.Size = new System.Drawing.Size(154, 17);
			this.eventCheckBox.TabIndex = 4;
			this.eventCheckBox.Text = "Respond to events (val!=0)";
			this.eventCheckBox.UseVisualStyleBackColor = true;
			// 
			// channelsNum
			// 
			this.channelsNum.Location = new System.Drawing.Point(87, 131);
			this.channelsNum.Name = "channelsNum";
			this.channelsNum.Size = new System.Drawing.Size(71, 20);
			this.channelsNum.TabIndex = 5;
			this.channelsNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// samplesNum
			// 
			this.samplesNum.Location = new System.Drawing.Point(87, 157);
			this.samplesNum.Name = "samplesNum";
			this.samplesNum.Size = new System.Drawing.Size(71, 20);
			this.samplesNum.TabIndex = 6;
			this.samplesNum.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(23, 133);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Channels:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(23, 159);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(50, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "Samples:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(87, 76);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(138, 20);
			this.nameTextBox.TabIndex = 9;
			this.nameTextBox.Text = "NFBLab_data";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(23, 79);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(38, 13);
			this.label5.TabIndex = 10;
			this.label5.Text = "Name:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(23, 105);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(58, 13);
			this.label6.TabIndex = 12;
			this.label6.Text = "Source_id:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(12, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 13;
			this.label1.Text = "Time:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(12, 41);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 13);
			this.label2.TabIndex = 14;
			this.label2.Text = "Value:";
			// 
			// sourceIdTextBox
			// 
			this.sourceIdTextBox.Location = new System.Drawing.Point(87, 102);
			this.sourceIdTextBox.Name = "sourceIdTextBox";
			this.sourceIdTextBox.Size = new System.Drawing.Size(138, 20);
			this.sourceIdTextBox.TabIndex = 11;
			// 
			// logTextBox
			// 
			this.logTextBox.Location = new System.Drawing.Point(15, 343);
			this.logTextBox.Name = "logTextBox";
			this.logTextBox.Size = new System.Drawing.Size(348, 123);
			this.logTextBox.TabIndex = 16;
			this.logTextBox.Text = "";
			// 
			// timeCorrectionCheckBox
			// 
			this.timeCorrectionCheckBox.AutoSize = true;
			this.timeCorrectionCheckBox.Location = new System.Drawing.Point(26, 183);
			this.timeCorrectionCheckBox.Name = "timeCorrectionCheckBox";
			this.timeCorrectionCheckBox.Size = new System.Drawing.Size(99, 17);
			this.timeCorrectionCheckBox.TabIndex = 17;
			this.timeCorrectionCheckBox.Text = "Time correction";
			this.timeCorrectionCheckBox.UseVisualStyleBackColor = true;
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(15, 264);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(304, 20);
			this.textBox1.TabIndex = 18;
			// 
			// logfileButton
			// 
			this.logfileButton.Location = new System.Drawing.Point(325, 264);
			this.logfileButton.Name = "logfileButton";
			this.logfileButton.Size = new System.Drawing.Size(35, 20);
			this.logfileButton.TabIndex = 19;
			this.logfileButton.Text = "...";
			this.logfileButton.UseVisualStyleBackColor = true;
			this.logfileButton.Click += new System.EventHandler(this.logfileButton_Click);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(12, 248);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(55, 13);
			this.label7.TabIndex = 20;
			this.label7.Text = "Event log:";
			// 
			// LslListenerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(375, 510);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.logfileButton);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.timeCorrectionCheckBox);
			this.Controls.Add(this.logTextBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.sourceIdTextBox);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.samplesNum);
			this.Controls.Add(this.channelsNum);
			this.Controls.Add(this.eventCheckBox);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.valLabel);
			this.Controls.Add(this.timeLabel);
			this.Name = "LslListenerForm";
			this.Text = "LslListener";
			((System.ComponentModel.ISupportInitialize)(this.channelsNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.samplesNum)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
