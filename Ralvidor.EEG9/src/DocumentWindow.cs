/*
 * Base dockable document window that ties a view to one recording session and a
 * DataProcessManager, and builds the text used for captions, the info strip and published reports.
 * The constructor stores the owning DocumentForm and session ID. CreateContents then runs the
 * subclass CreateControls and Leash, and disposal runs DestroyContents, which unhooks events,
 * calls DestroyControls and drops references. The session is resolved lazily through the form's
 * document and cached until ForgetBoundSession clears it. GetRTFTitles combines
 * GetTimeIntervalDescription, GetChunkingDescription and GetSessionParametersDescription with
 * virtual hooks that subclasses override, and key messages go through the program's key manager
 * instead of the normal window procedure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.CommonData;


using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Input;
using System.Drawing;

namespace Ralvidor.EEG9
{
	internal class DocumentWindow : DockContent, IPublishable
	{
		public Elegant.Ui.RibbonTabPage AccociatedRibbonTabPage = null;

		private Elegant.Ui.ContextMenuExtenderProvider contextMenuExtenderProvider1;

		public ContentLayoutPolicy LayoutPolicy { get; set; } = null;

		public DocumentForm form { get; private set; }

		/// <summary>
		/// The session ID outlives the cached Session, so GetBoundSession can resolve it again
		/// after the cache is cleared.
		/// </summary>
		protected string boundSessionID;
		private Session boundSession = null;
		/// <summary>
		/// Clears the cache, then asks the form's document for the session by ID, or with null when
		/// deactivating, and caches what it returns; with no form or document the cache stays null.
		/// </summary>
		private void UpdateSessionReferences(bool Activate)
		{
			boundSession = null;
			if ((form != null) && (form.DocumentFile != null))
				boundSession = form.DocumentFile.UpdateSessionReferences(Activate ? boundSessionID : null);
		}
		public void ForgetBoundSession()
		{
			UpdateSessionReferences(false);
		}
		/// <summary>
		/// Returns the cached session when there is one; otherwise it resolves it by ID, so a
		/// lookup repeats only while the result stays null.
		/// </summary>
		public virtual Session GetBoundSession()
		{
			if (boundSession != null)
				return boundSession;

			UpdateSessionReferences(true);
			return boundSession;
		}

		/// <summary>
		/// Set only after CreateContents finishes, and cleared first thing in DestroyContents.
		/// </summary>
		public bool ContentsCreated = false;
		/// <summary>
		/// BorrowDataProcessManager can replace this, so several windows may hold one instance;
		/// DestroyContents sets this reference to null.
		/// </summary>
		public DataProcessManager ProcessMan = new DataProcessManager();
		/// <summary>The same manager under the name the describing methods read it by.</summary>
		public DataProcessManager DataProcessManager { get { return ProcessMan; } }

		protected bool IsClosing = false;

		/// <summary>
		/// Interval and probe lists in GetIntervalStatistics are cut after index 10 only when they
		/// hold more than 20 items: 25 items print 11 lines and then "...", while exactly 20 items
		/// print all 20.
		/// </summary>
		private const int ElementListCountMax = 10;
		private const int ElementListCountLimit = 20;

		public virtual ProcessingType GetWindowType() { return ProcessingType.Undefined; }


		/// <summary>
		/// Leaves form and session ID unset, so GetBoundSession returns null for a window built
		/// this way.
		/// </summary>
		internal DocumentWindow()
		{
			InitializeComponent();
		}

		public virtual void Localize()
		{
		}

		/// <summary>
		/// Only the form and ID are stored here; the Session object is looked up later, on first
		/// use.
		/// </summary>
		internal DocumentWindow(DocumentForm form, String SessionID)
        {
			this.form = form;
			this.boundSessionID = SessionID;
			this.boundSession = null;

			InitializeComponent();

			//	These lines fix the problem with the shortcut keys.
			//  When KeyPreview==false: Text boxes work fine but shortcuts don't.
			//	When KeyPreview==true: Split buttons preserve focus after closing subwindows,
			//  but text boxes don't receive focus on click (another click is needed).
			KeyPreview = true;
		}

		/// <summary>
		/// Layout is suspended around control creation so the window lays out once; ResumeLayout
		/// runs even if CreateControls or Leash throws, and ContentsCreated then stays false.
		/// </summary>
		public void CreateContents()
		{
			try
			{
				SuspendLayout();
				CreateControls();
				Leash();
			}
			finally
			{
				ResumeLayout();
			}
			ContentsCreated = true;
		}
		protected virtual void CreateControls()
		{ }
		protected virtual void DestroyControls()
		{ }
		/// <summary>
		/// The flag drops and Unleash detaches the Disposed handler, which itself calls this
		/// method, before controls are destroyed, so that event does not start the teardown again.
		/// </summary>
		public void DestroyContents()
		{
			ContentsCreated = false;

			Unleash();
			try
			{
				SuspendLayout();
				DestroyControls();
			}
			finally
			{
				ResumeLayout();
			}

			// References are dropped only after DestroyControls, so subclasses can still use form,
			// ProcessMan and the session while tearing down.
			this.LayoutPolicy = null;
			this.AccociatedRibbonTabPage = null;
            this.ProcessMan = null;
            this.boundSession = null;
			this.form = null;
		}

		/// <summary>
		/// The base versions add and remove the Disposed handler that runs DestroyContents;
		/// removing with a new delegate works because delegates compare by target and method.
		/// </summary>
		public virtual void Leash()
		{
			this.Disposed += new EventHandler(DocumentWindow_Disposed);
		}
		public virtual void Unleash()
		{
			this.Disposed -= new EventHandler(DocumentWindow_Disposed);
		}

		public virtual bool CloseAllowed()
        {
			return true;
        }

		/// <summary>
		/// Cancels the close when CloseAllowed returns false; otherwise it sets IsClosing so
		/// subclasses can tell that the window is closing.
		/// </summary>
		private void DocumentWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!CloseAllowed())
				e.Cancel = true;
			else
				IsClosing = true;
		}

		const int WM_KEYDOWN = 256;
		const int WM_KEYUP = 257;
		const int WM_SYSKEYDOWN = 260;
		const int WM_SYSKEYUP = 261;

		private void DocumentWindow_Disposed(object sender, EventArgs e)
		{
			DestroyContents();
		}
		protected override void WndProc(ref Message m)
		{
			// For message 0x87 the default handling runs first, and the mask 0x81 is then ORed
			// into its result.
			if (m.Msg == 0x87)
			{
				base.WndProc(ref m);
				m.Result = (IntPtr)(0x81 | (int)m.Result);
				return;
			}
			// Key-down and key-up messages, including system keys, go to Program.KeyManager with
			// the owning form and are not passed to the base handler.
			if (m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYDOWN || m.Msg == WM_SYSKEYUP)
			{
				Program.KeyManager.ProcessMessageForForm(ref m, form);
			}
			else
				base.WndProc(ref m);

		}

		/// <summary>
		/// Takes the other window's manager reference itself, so interval changes made through
		/// either window are seen by both.
		/// </summary>
		public void BorrowDataProcessManager(DocumentWindow docwindow)
		{
			this.ProcessMan = docwindow.ProcessMan;
		}

		protected virtual bool RecalculateCurrentIntervalList(RecalculateMode RecalcMode)
		{
			Console.WriteLine("ProcWindow. RecalcIntervals");
			return false;
		}

		public virtual void UpdateWindowCaption()
		{
			this.Text = GetWindowCaption();
		}
		public virtual ScrollPositionBounds GetScrollBounds(bool Horizontal)
		{
			ScrollPositionBounds result = new ScrollPositionBounds();
			return result;
		}
		protected virtual void UpdateScrollBars(DashboardUpdateMode Mode)
		{}

		/// <summary>
		/// The caption is just the bound session's ID.
		/// </summary>
		public virtual string GetWindowCaption()
		{
			Session session = GetBoundSession();
			return session.ID;
		}
		public virtual string GetWindowContentsCaption()
		{
			return "";
		}
		public virtual string GetWindowContentsDescription(WindowDescriptionParameters DescPar)
		{
			return GetWindowContentsCaption();
		}
		public virtual string GetWindowDetailedDescription()
		{
			return "";
		}

		/// <summary>
		/// Adds the chunking text after ". " only when it is non-empty; "A" with chunking "B" gives
		/// "A. B", and "A" with null gives "A".
		/// </summary>
		public String GetTimeIntervalDescription()
		{
			StringBuilder sb = new StringBuilder();
			string prData = ProcessMan.GetTimeIntervalDescription(GetBoundSession());
			sb.Append(prData);

			string chData = GetChunkingDescription();
			if (!string.IsNullOrEmpty(chData))
			{
				sb.Append(". ");
				sb.Append(chData);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Returns null when chunking is absent or off, or when its ModeList.Seconds is zero;
		/// returns an empty string when no session is bound.
		/// </summary>
		protected virtual string GetChunkingDescription()
        {
			bool vis = false;
			if (DataProcessManager.Chunking != null)
				if (DataProcessManager.Chunking.ModeList.Seconds != 0)
					vis = DataProcessManager.Chunking.Chunking;
			if (vis)
			{                
				Session session = GetBoundSession();
				if (session == null)
					return "";

				long? segmentsStart = DataProcessManager.Chunking.StartTickExpandedOffset;
				long? segmentsStop = DataProcessManager.Chunking.StopTickExpandedOffset;

				double? segmentsStartSec = null;
				if (segmentsStart.HasValue)
					segmentsStartSec = session.Parameters.TicksToSeconds(segmentsStart.Value);
				double? segmentsStopSec = null;
				if (segmentsStop.HasValue)
					segmentsStopSec = session.Parameters.TicksToSeconds(segmentsStop.Value);
				// The length stays 0 if either end is missing, and a length that is not positive
				// yields an empty string; a start of 1000 and a stop of 3000 ticks give 2000
				// ticks, which are converted to seconds for the label.
				long segmentsLengthTicks = 0;
				if (segmentsStop.HasValue && segmentsStart.HasValue)
					segmentsLengthTicks = segmentsStop.Value - segmentsStart.Value;

				StringBuilder sb = new StringBuilder();
				if (segmentsLengthTicks > 0)
				{
					sb.Append(Strings.Processing_Segments);
					sb.Append(" ");
					ShowTimeOptions op = ShowTimeOptions.resultdot | ShowTimeOptions.timedecimalsplusms;
					sb.Append(CommonProc.ShowTimeOffset(session.Parameters.TicksToSeconds(segmentsLengthTicks),
						ref op, ShowTimeMode.FromTen, true, false));

					bool vis2 = true;

					// A correlation window showing the sensor-count map view drops the range and
					// chunking details and keeps only the segment length.
					if (GetWindowType() == ProcessingType.Maps)
					{
						CorrelationWindow info = this as CorrelationWindow;
						if (info != null)
							if ((info.WindowPar.ViewMode == TopolocigalViewMode.MapView)
								&& (info.WindowPar.TopoSubViewMode == TopoSubMode.SensorCount))
								vis2 = false;
					}

					if (vis2)
					{
						string rng = CommonProc.ShowTimeInterval(segmentsStartSec, segmentsStopSec,
							true, false, ref op, false, false);
						sb.Append(" (" + rng + ") ");

						sb.Append(DataProcessManager.Chunking.GetDescription());
					}
				}
				return sb.ToString();
			}
			return null;
		}

		/// <summary>
		/// Returns "-" when no interval list exists and "" when no session is bound. Otherwise it
		/// lists each interval in seconds, then, if asked, the probes those intervals affect, then
		/// the processed, artifact, excluded and total durations.
		/// </summary>
		public string GetIntervalStatistics(bool ShowProbes)
		{
			if (ProcessMan.InitialProcessIntervalList == null)
				return "-";

			Session session = this.GetBoundSession();
			if (session == null)
				return "";

			ShowTimeOptions op = ShowTimeOptions.resultdot | ShowTimeOptions.timewithseconds;

			StringBuilder sb = new StringBuilder();
			sb.Append(Strings.Processing_Stat_Intervals);
			sb.AppendLine(":");
			for (int i = 0; i < ProcessMan.InitialProcessIntervalList.Count; i++)
			{
				ProcessTickInterval t = ProcessMan.InitialProcessIntervalList[i];

				// Interval ends are read with IntervalMode.DiscardOriginal; a missing end stays
				// null and is passed as null to ShowTimeInterval.
				long? start = t.GetStart(IntervalMode.DiscardOriginal);
				long? stop = t.GetStop(IntervalMode.DiscardOriginal);

				double? startSec = null;
				if (start.HasValue)
					startSec = session.Parameters.TicksToSeconds(start.Value);
				double? stopSec = null;
				if (stop.HasValue)
					stopSec = session.Parameters.TicksToSeconds(stop.Value);

				string arng = CommonProc.ShowTimeInterval(startSec, stopSec, true, true, ref op, false);
				sb.AppendFormat("  {0} \n", arng);
				// At index 10 the list stops with "..." only if it has more than 20 entries;
				// otherwise it runs to the end.
				if (i == ElementListCountMax)
					if (ProcessMan.InitialProcessIntervalList.Count > ElementListCountLimit)
					{
						sb.AppendLine("  ...");
						break;
					}


			}

			if (ShowProbes)
			{
				List<Occurrence> Occurrences = session.Depository.GetAffectedProbesList(ProcessMan.InitialProcessIntervalList, true);
				if (Occurrences.Count > 0)
				{
					sb.AppendLine();
					sb.Append(Strings.Processing_Stat_Probes);
					sb.AppendLine(":");
					for (int o = 0; o < Occurrences.Count; o++)
					{
						Occurrence t = Occurrences[o];

						sb.AppendFormat("  {0}\n", t);

						if (o == ElementListCountMax)
							if (Occurrences.Count > ElementListCountLimit)
							{
								sb.AppendFormat("  ...");
								break;
							}
					}
					if (sb.Length > 0)
						sb.AppendLine();
				}
			}


			// The totals are the manager's tick lengths, converted with the bound session's
			// parameters.
			double procSeconds = session.Parameters.TicksToSeconds(ProcessMan.IntervalsProcessedLength);
			double discardSeconds = session.Parameters.TicksToSeconds(ProcessMan.IntervalsDiscardedLength);
			double artctedSeconds = session.Parameters.TicksToSeconds(ProcessMan.IntervalsArtifactedLength);
			double totalSeconds = session.Parameters.TicksToSeconds(ProcessMan.IntervalsTotalLength);

			sb.AppendLine();
			sb.Append(Strings.Processing_Statistics); sb.AppendLine(": ");
			sb.Append("  "); sb.Append(Strings.Processing_Stat_Processed); sb.Append(": ");
			sb.AppendLine(CommonProc.ShowTimeOffset(procSeconds, op, ShowTimeMode.FromTen, false, false));
			sb.Append("  "); sb.Append(Strings.Processing_Stat_Artifacts); sb.Append(": ");
			sb.AppendLine(CommonProc.ShowTimeOffset(artctedSeconds, op, ShowTimeMode.FromTen, false, false));
			sb.Append("  "); sb.Append(Strings.Processing_Stat_Excluded); sb.Append(": ");
			sb.AppendLine(CommonProc.ShowTimeOffset(discardSeconds, op, ShowTimeMode.FromTen, false, false));
			sb.Append("  "); sb.Append(Strings.Processing_Stat_Total); sb.Append(": ");
			sb.AppendLine(CommonProc.ShowTimeOffset(totalSeconds, op, ShowTimeMode.FromTen, false, false));
			return sb.ToString();
		}

		/// <summary>
		/// Asks the document for patient information and formats it with the cached boundSession
		/// field; returns "" when there is no document.
		/// </summary>
		public string GetPatientDescription(bool AllowNameReduction = false)
		{
			GARLARADocument doc = form.DocumentFile;
			if (doc != null)
			{
				PatientInformation pat = doc.GetPatientInformation(false, false);
				return pat.GetPatientDescription(boundSession, AllowNameReduction);
			}
			return "";
		}
		/// <summary>
		/// Yields the institution value, or an empty string when the document, the patient data or
		/// the value is missing.
		/// </summary>
		public string GetInstitutionDescription()
		{
			StringBuilder sb = new StringBuilder();
			GARLARADocument doc = form.DocumentFile;
			if(doc!=null)
			{ 
				PatientInformation pat = doc.GetPatientInformation(false, false);
				if (pat != null)
				{ 
					string institution = pat.GetValue(PatInfoIDEx.Institution);
					if (!String.IsNullOrEmpty(institution))
						sb.Append(institution);
				}
			}
			return sb.ToString();
		}

		public virtual ProcessedSessionParameters GetSessionParameters()
		{
			return null;
		}
		/// <summary>
		/// Returns null when the subclass supplies no parameters. Each flag set in Param adds one
		/// "name: value" part, and printed puts ", " between parts, so Gain|Notch gives the
		/// sensitivity and notch parts separated by a single comma. FirSpec adds a part only when a
		/// filter specification exists.
		/// </summary>
		public string GetSessionParametersDescription(SessionParametersDescriptionParameter Param)
		{
			ProcessedSessionParameters prData = GetSessionParameters();
			if (prData == null)
				return null;

			StringBuilder sb = new StringBuilder();
			bool printed = false;
			if ((Param & SessionParametersDescriptionParameter.Gain) > 0)
			{
				if (printed)
					sb.Append(", ");
				// Gain is shown in MeasureUnits.adu when the configured vertical scale mode is
				// Abstract, otherwise in MeasureUnits.uv.
				VerticalScaleInteractionMode vm = Config.Data.SysPar.VertScaleInterface;

				MeasureUnits ms = (vm == VerticalScaleInteractionMode.Abstract) ? MeasureUnits.adu : MeasureUnits.uv;

				string sUv = CommonProc.ShowGain(prData.Gain, ms);
				sb.AppendFormat("{0}: {1}", CommonStrings.Param_Sensitivity_Short, sUv);
				printed = true;
			}
			if ((Param & SessionParametersDescriptionParameter.Speed) > 0)
			{
				if (printed)
					sb.Append(", ");
				sb.AppendFormat("{0}: {1}", CommonStrings.Param_Speed, CommonProc.ShowSpeed(prData.SpeedCode));
				printed = true;
			}
			if ((Param & SessionParametersDescriptionParameter.HFF) > 0)
			{
				if (printed)
					sb.Append(", ");
				sb.AppendFormat("{0}: {1}", CommonStrings.Param_HFF_Short, CommonProc.ShowHighPass(prData.LowCut, true, true));
				printed = true;
			}
			if ((Param & SessionParametersDescriptionParameter.LFF) > 0)
			{
				if (printed)
					sb.Append(", ");
				sb.AppendFormat("{0}: {1}", CommonStrings.Param_LFF_Short, CommonProc.ShowLowPass(prData.HighCut, true));
				printed = true;
			}
			if ((Param & SessionParametersDescriptionParameter.Notch) > 0)
			{
				if (printed)
					sb.Append(", ");
				sb.AppendFormat("{0}: {1}", CommonStrings.Param_Notch, CommonProc.ShowNotch(prData.Notch, true));
				printed = true;
			}
			if ((Param & SessionParametersDescriptionParameter.FirSpec) > 0)
            {
				if (prData.FirSpec != null)
				{
					if (printed)
						sb.Append(", ");
					sb.AppendFormat("{0}: {1}", CommonStrings.Param_BandFilter_Short,
						prData.FirSpec.GetTextDescription(false, true));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// The panel and the separator are shown or hidden together, following InfoPanelEnabled.
		/// </summary>
		protected virtual void UpdateInfoPanel()
		{
			panelInfo.Visible = InfoPanelEnabled;
			pictureBoxSeparator.Visible = InfoPanelEnabled;
		}
		protected bool InfoPanelEnabled = true;

		protected Elegant.Ui.ToggleButton toggleButtonMore;
		protected Elegant.Ui.Label labelProcInfo;
		protected Elegant.Ui.Label labelTime;
		protected Elegant.Ui.Label labelDetails;
		protected Elegant.Ui.Button buttonSettings;
		private Elegant.Ui.PictureBox pictureBoxSeparator;

		private void buttonSettings_Click(object sender, EventArgs e)
		{
			ShowParameters();
		}

		public virtual void ShowParameters()
		{ }

		#region Extended window data
		/// <summary>
		/// Wired to the toggle's Click event; it always calls ShowMore with updating enabled.
		/// </summary>
		private void toggleButtonMore_PressedChanged(object sender, EventArgs e)
		{
			ShowMore(true);
		}

		public virtual void ShowMore(bool UpdateEnabled)
		{ 
		}
		#endregion

		#region Print Publish
		public virtual EEG9ErrorCode Print()
		{ return EEG9ErrorCode.FuctionalityNotAvailable; }
		public virtual PrintResult PrintPage(Graphics PrinterGraphics, int PageNumber)
		{ return PrintResult.Unknown; }

		public virtual bool IsPublishAvailable(PublishTarget Target)
		{
			return true;
		}

		/// <summary>
		/// Caption, probes and interval come from the describing methods, and an interval that is
		/// empty or "-" is left unset. The method description is filled only for a known window
		/// type. Gain and Speed join the session details only when the type is Undefined, while the
		/// filter and FIR parts are always requested.
		/// </summary>
		public virtual RTFTitles GetRTFTitles()
		{
			RTFTitles result = new RTFTitles();
			result.Caption = GetWindowContentsCaption();

			Session session = GetBoundSession();

			result.Probes = DataProcessManager.GetProbesDescription(session, ProcessMan.InitialProcessIntervalList);

			string interval = GetTimeIntervalDescription();
			if (!string.IsNullOrEmpty(interval) && (interval != "-"))
				result.Interval = interval;

			StringBuilder sb = new StringBuilder();
			ProcessingType windowType = GetWindowType();
			if (windowType != ProcessingType.Undefined)
			{
				bool appended = false;
				string windowContentCaption = GetWindowContentsDescription(WindowDescriptionParameters.BasicEpi);
				if (!string.IsNullOrEmpty(windowContentCaption))
				{
					sb.Append(windowContentCaption);
					sb.Append(", ");
					appended = true;
				}
				// A processing window with an active pair set adds that set's name to the method
				// description.
				ProcessingWindow prWindow = this as ProcessingWindow;
                if (prWindow != null)
                    if (prWindow.WindowPar.ActivePairs != null)
                    {
						sb.AppendFormat("{0}: {1}, ",
							Strings.Processing_PairSet_Desc, prWindow.WindowPar.ActivePairs.Parameters.Name);
						appended = true;
					}
					
				string additional = GetWindowDetailedDescription();
				if (!string.IsNullOrEmpty(additional))
				{
					sb.Append(additional);
					appended = true;
				}
                result.MethodDescription = sb.ToString();
			}

			SessionParametersDescriptionParameter type = SessionParametersDescriptionParameter.Undefined;
			if (windowType == ProcessingType.Undefined)
				type |= SessionParametersDescriptionParameter.Gain;
			if (windowType == ProcessingType.Undefined)
				type |= SessionParametersDescriptionParameter.Speed;
			type |= SessionParametersDescriptionParameter.HFF | SessionParametersDescriptionParameter.LFF | SessionParametersDescriptionParameter.Notch;
			type |= SessionParametersDescriptionParameter.FirSpec;

			result.SessionDetails = GetSessionParametersDescription(type);
			return result;
		}
		#endregion

		#region IPublishable members
		PublishDataFormat IPublishable.PublishTo(PublishDump Dump)
		{
			return PublishDataFormat.Undefined;
		}
		void IPublishable.PreProcess(PublishDump Dump)
		{ }
		void IPublishable.PostProcess()
		{ }
        PublishParametersType IPublishable.GetPublishParametersType()
		{
			return PublishParametersType.Undefined;
		}
		#endregion
		/// <summary>
		/// Builds "DOC " plus the type name, then the session ID and a space when a session is
		/// bound, then the hash code.
		/// </summary>
		public override string ToString()
		{
			StringBuilder mydesc = new StringBuilder();
			mydesc.Append("DOC " + GetType().ToString());
			Session session = GetBoundSession();
			if (session != null)
				mydesc.Append(session.ID + " ");
			mydesc.Append(GetHashCode().ToString());
			return mydesc.ToString();
		}

		/// <summary>
		/// Replaces the manager's interval occurrences with four fixed GraphicOccurrence intervals:
		/// 100–3000, 4000–5000, 3000–7000 and 7000–8000 in the order given.
		/// </summary>
		public void PacketProcessing()
		{
			List<Occurrence> list = new List<Occurrence>();
			GraphicOccurrence gc = new GraphicOccurrence(GlobalOccurrenceType.IntervalStart,
					100, 3000, IntervalVisibilityState.GoodOK);
			list.Add(gc);
			gc = new GraphicOccurrence(GlobalOccurrenceType.IntervalStart,
					4000, 5000, IntervalVisibilityState.GoodOK);
			list.Add(gc);

			gc = new GraphicOccurrence(GlobalOccurrenceType.IntervalStart,
					3000, 7000, IntervalVisibilityState.GoodOK);
			list.Add(gc);

			gc = new GraphicOccurrence(GlobalOccurrenceType.IntervalStart,
					7000, 8000, IntervalVisibilityState.GoodOK);
			list.Add(gc);
			ProcessMan.SetProcessIntervalOccurrenceList(list);
		}
		private System.ComponentModel.IContainer components;
        protected FlowLayoutPanel panelInfo;

        /// <summary>
        /// Disposes the designer container before base disposal; while Leash is in effect, the
        /// Disposed event then runs DestroyContents.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region component initializer
		/// <summary>
		/// Builds the info strip, a top-docked flow panel holding the toggle, the processing label,
		/// the time label, the details label and the settings button. The flow break after
		/// labelTime wraps details and settings onto a second row, and a stretched separator image
		/// sits beneath the panel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider(this.components);
            this.panelInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.toggleButtonMore = new Elegant.Ui.ToggleButton();
            this.labelProcInfo = new Elegant.Ui.Label();
            this.labelTime = new Elegant.Ui.Label();
            this.labelDetails = new Elegant.Ui.Label();
            this.buttonSettings = new Elegant.Ui.Button();
            this.pictureBoxSeparator = new Elegant.Ui.PictureBox();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.AutoSize = true;
            this.panelInfo.BackColor = System.Drawing.SystemColors.Window;
            this.panelInfo.Controls.Add(this.toggleButtonMore);
            this.panelInfo.Controls.Add(this.labelProcInfo);
            this.panelInfo.Controls.Add(this.labelTime);
            this.panelInfo.Controls.Add(this.labelDetails);
            this.panelInfo.Controls.Add(this.buttonSettings);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Location = new System.Drawing.Point(0, 0);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Padding = new System.Windows.Forms.Padding(7, 7, 0, 7);
            this.panelInfo.Size = new System.Drawing.Size(725, 46);
            this.panelInfo.TabIndex = 1;
            // 
            // toggleButtonMore
            // 
            this.toggleButtonMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.toggleButtonMore.Id = "25d3dd5d-d09c-459e-bb8d-522661e84889";
            this.toggleButtonMore.Location = new System.Drawing.Point(7, 9);
            this.toggleButtonMore.Margin = new System.Windows.Forms.Padding(0, 2, 4, 3);
            this.toggleButtonMore.Name = "toggleButtonMore";
            this.toggleButtonMore.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.MorePlus_9)});
            this.toggleButtonMore.Size = new System.Drawing.Size(11, 11);
            this.toggleButtonMore.TabIndex = 6;
            this.toggleButtonMore.UseVisualThemeForBackground = false;
            this.toggleButtonMore.UseVisualThemeForForeground = false;
            this.toggleButtonMore.Click += new System.EventHandler(this.toggleButtonMore_PressedChanged);
            // 
            // labelProcInfo
            // 
            this.labelProcInfo.Location = new System.Drawing.Point(22, 7);
            this.labelProcInfo.Margin = new System.Windows.Forms.Padding(0, 0, 14, 3);
            this.labelProcInfo.Name = "labelProcInfo";
            this.labelProcInfo.Size = new System.Drawing.Size(9, 13);
            this.labelProcInfo.TabIndex = 2;
            this.labelProcInfo.Text = "---";
            // 
            // labelTime
            // 
            this.labelTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelInfo.SetFlowBreak(this.labelTime, true);
            this.labelTime.Location = new System.Drawing.Point(60, 7);
            this.labelTime.Margin = new System.Windows.Forms.Padding(15, 0, 14, 3);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(18, 13);
            this.labelTime.TabIndex = 0;
            this.labelTime.Text = " ---  ";
            // 
            // labelDetails
            // 
            this.labelDetails.BackColor = System.Drawing.SystemColors.Window;
            this.labelDetails.Location = new System.Drawing.Point(22, 23);
            this.labelDetails.Margin = new System.Windows.Forms.Padding(15, 0, 0, 3);
            this.labelDetails.Name = "labelDetails";
            this.labelDetails.Size = new System.Drawing.Size(9, 13);
            this.labelDetails.TabIndex = 4;
            this.labelDetails.Text = "---";
            // 
            // buttonSettings
            // 
            this.buttonSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.buttonSettings.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonSettings.Id = "49b000a8-feaf-43f8-b8e7-97d2cffd683a";
            this.buttonSettings.Location = new System.Drawing.Point(46, 23);
            this.buttonSettings.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ButtonOptions_7)});
            this.buttonSettings.Size = new System.Drawing.Size(16, 16);
            this.buttonSettings.TabIndex = 7;
            this.buttonSettings.TabStop = false;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // pictureBoxSeparator
            // 
            this.pictureBoxSeparator.BackColor = System.Drawing.SystemColors.Window;
            this.pictureBoxSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxSeparator.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBoxSeparator.Image = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
            this.pictureBoxSeparator.Location = new System.Drawing.Point(0, 46);
            this.pictureBoxSeparator.Name = "pictureBoxSeparator";
            this.pictureBoxSeparator.Size = new System.Drawing.Size(725, 4);
            this.pictureBoxSeparator.SizeMode = Elegant.Ui.PictureBoxSizeMode.Stretch;
            this.pictureBoxSeparator.TabIndex = 2;
            this.pictureBoxSeparator.TabStop = false;
            this.pictureBoxSeparator.Text = "pictureBox1";
            this.pictureBoxSeparator.UseVisualThemeForBackground = false;
            // 
            // DocumentWindow
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(725, 584);
            this.Controls.Add(this.pictureBoxSeparator);
            this.Controls.Add(this.panelInfo);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "DocumentWindow";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocumentWindow_FormClosing);
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


	}
}
