/*
 * Shows the last wizard page before a recording starts: it reads the battery and storage-card
 * status of the current device, shows battery level, card load and total, used and free space with
 * the matching recording times, and lets the user pick a target record length. Initialize resets
 * the target and places the parameter table once. BeforeEnter resets and refills every reading on
 * each visit and ends by calling UpdateButtons. UpdateButtons keeps the slider and its label in
 * step with ResMan.InputDefPar.TargetRecordSeconds, and the slider handler writes that value back.
 * The availability flags, the two state fields and ParamStatus are set in BeforeEnter and read
 * later by UpdateButtons and CheckSettings. CheckSettings blocks the start on a critical battery
 * or card and, in ambulatory mode, starts the recording.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    /// <summary>
    /// The class is not partial, so members used here but not declared here (tableLayoutMain,
    /// layoutPanel, tableLayoutSettings, checkBoxAutoMonitoring, separatorOtherSettings, ResMan,
    /// ParentDlg) are inherited from WizardFinalPage.
    /// </summary>
    internal class WizardRecordPage : WizardFinalPage
    {
        /// <summary>
        /// Result of GetBatteryState from the last BeforeEnter. -1 means no reading, and only
        /// values above zero block the start in CheckSettings.
        /// </summary>
        private int BatteryState = -1;
        /// <summary>
        /// Result of GetCardLoadState for the free recording seconds. It is set in BeforeEnter and
        /// may be replaced in CheckSettings. As with the battery, only values above zero count as
        /// critical.
        /// </summary>
        private int CardLoadState = -1;
        /// <summary>
        /// Status taken from the device description. UpdateButtons dereferences it only while
        /// MemoryInfoAvailable is true, and that flag is set only after this field was read as
        /// non-null.
        /// </summary>
        private InternalParametersStatus ParamStatus = null;


        /// <summary>
        /// True whenever the device description carried a status object. It enables the battery
        /// row.
        /// </summary>
        private bool BatteryInfoAvailable = false;
        /// <summary>
        /// True only when the status reports an available storage card with valid memory data. It
        /// enables the memory rows and, together with RecordControlAvailable, the slider.
        /// </summary>
        private bool MemoryInfoAvailable = false;
        /// <summary>
        /// Starts equal to MemoryInfoAvailable and is cleared again when the card load is critical.
        /// UpdateButtons touches the slider only while this and MemoryInfoAvailable are both true.
        /// </summary>
        private bool RecordControlAvailable = false;
        /// <summary>
        /// Disposed in Dispose when disposing is true. It stays null unless something assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutRecordParameters;
        private Elegant.Ui.Label labelUsedTimeValue;
        private Elegant.Ui.Label labelUsedSpaceValue;
        private Elegant.Ui.Label labelUsedSpace;
        private Elegant.Ui.Label labelBattery;
        private Elegant.Ui.Label labelBatteryValue;
        private Elegant.Ui.Separator separatorRecordParametersNested;
        private Elegant.Ui.ProgressBar progressBarBattery;
        private Elegant.Ui.Label labelRecordLengthValue;
        private Elegant.Ui.Slider sliderRecordLength;
        private Elegant.Ui.Label labelRecordLength;
        private Elegant.Ui.Label labelDisk;
        private Elegant.Ui.ProgressBar progressBarDisk;
        private Elegant.Ui.Label labelDiskValue;
        private Elegant.Ui.Label labelTotalSpaceValue;
        private Elegant.Ui.Label labelFreeSpaceValue;
        private Elegant.Ui.Label labelTotalTimeValue;
        private Elegant.Ui.Label labelFreeTimeValue;
        private Elegant.Ui.Label labelTotalSpace;
        private Elegant.Ui.Label labelFreeSpace;

        /// <summary>
        /// InitializeComponent builds the parameter table. layoutPanel must point at the main table
        /// before Initialize runs, because InitRecordControls adds the parameter table to it.
        /// </summary>
        public WizardRecordPage(WizardPageParameters Pars)
            : base(Pars)
        {
            InitializeComponent();

            layoutPanel = tableLayoutMain;
        }
        internal override void Initialize(WizardDlg ParentDlg)
        {
            if (DebugMode) { }

            base.Initialize(ParentDlg);

            // Zero is the value UpdateButtons reads as "record until the free memory is used up",
            // so each new wizard run starts at the maximum length.
            ResMan.InputDefPar.TargetRecordSeconds = 0;
            // Places the record-parameter table inside the base page layout. It runs once here,
            // not on every page entry.
            InitRecordControls();
        }

        /// <summary>
        /// Replaces the background colour set in InitializeComponent with the skin's panel colour,
        /// for both tables.
        /// </summary>
        public override void TuneViewInternal()
        {
            if (DebugMode) { }
            base.TuneViewInternal();

            Color BackColor = Skin.GetPanelBackColor();

            this.tableLayoutRecordParameters.BackColor = BackColor;
            this.tableLayoutSettings.BackColor = BackColor;
        }

        /// <summary>
        /// Each table is suspended in its own try/finally, so its layout is resumed even if a width
        /// call throws.
        /// </summary>
        protected override void ResizeControls()
        {
            base.ResizeControls();

            try
            {
                this.tableLayoutRecordParameters.SuspendLayout();

                SizingAndSpacing.SetLabelWidth(this.labelBattery, true);
                SizingAndSpacing.SetLabelWidth(this.labelBatteryValue, true);
                SizingAndSpacing.SetLabelWidth(this.labelDisk, true);
                SizingAndSpacing.SetLabelWidth(this.labelDiskValue, true);
                SizingAndSpacing.SetLabelWidth(this.labelTotalSpace, true);
                SizingAndSpacing.SetLabelWidth(this.labelTotalSpaceValue, true);
                SizingAndSpacing.SetLabelWidth(this.labelUsedSpace, true);
                SizingAndSpacing.SetLabelWidth(this.labelUsedSpaceValue, true);
                SizingAndSpacing.SetLabelWidth(this.labelFreeSpace, true);
                SizingAndSpacing.SetLabelWidth(this.labelFreeSpaceValue, true);
            }
            finally { this.tableLayoutRecordParameters.ResumeLayout(true); }

            try
            {
                this.tableLayoutSettings.SuspendLayout();
                SizingAndSpacing.SetCheckBoxWidth(this.checkBoxAutoMonitoring);
            }
            finally { this.tableLayoutSettings.ResumeLayout(true); }
        }

        /// <summary>
        /// Sets captions and tips. The chained assignments give one tip text to a caption, its
        /// value label and its bar or slider alike.
        /// </summary>
        protected override void Localize()
        {
            base.Localize();

            this.labelFinalBannerPageCaption.Text = Strings.AmbulatoryWizardDlg_Page_Final;

            this.separatorRecordParametersNested.Text = Strings.AmbulatoryWizardDlg_separatorRecordSettings;
            // The separators are invalidated so the new caption is drawn at once.
            this.separatorRecordParametersNested.Invalidate();

            this.separatorOtherSettings.Text = Strings.WizardDlg_separatorOtherSettings;
            this.separatorOtherSettings.Invalidate();

            this.labelBattery.Text = Strings.AmbulatoryWizardDlg_Battery_Text;
            this.progressBarBattery.ScreenTip.Text = this.labelBatteryValue.ScreenTip.Text = this.labelBattery.ScreenTip.Text = Strings.AmbulatoryWizardDlg_Battery_Tip;

            this.labelDisk.Text = Strings.AmbulatoryWizardDlg_Disk_Text;
            this.progressBarDisk.ScreenTip.Text = this.labelDiskValue.ScreenTip.Text = this.labelDisk.ScreenTip.Text = Strings.AmbulatoryWizardDlg_Disk_Tip;

            this.labelTotalSpace.Text = Strings.AmbulatoryWizardDlg_DiskTotal_Text;
            this.labelTotalSpace.ScreenTip.Text = this.labelTotalTimeValue.ScreenTip.Text = this.labelTotalSpaceValue.ScreenTip.Text = Strings.AmbulatoryWizardDlg_DiskTotal_Tip;

            this.labelUsedSpace.Text = Strings.AmbulatoryWizardDlg_DiskUsed_Text;
            this.labelUsedSpace.ScreenTip.Text = this.labelUsedTimeValue.ScreenTip.Text = this.labelUsedSpaceValue.ScreenTip.Text = Strings.AmbulatoryWizardDlg_DiskUsed_Tip;

            this.labelFreeSpace.Text = Strings.AmbulatoryWizardDlg_DiskFree_Text;
            this.labelFreeSpace.ScreenTip.Text = this.labelFreeTimeValue.ScreenTip.Text = this.labelFreeSpaceValue.ScreenTip.Text = Strings.AmbulatoryWizardDlg_DiskFree_Tip;

            this.labelRecordLength.Text = Strings.AmbulatoryWizardDlg_RecordLength_Text;
            this.sliderRecordLength.ScreenTip.Text = this.labelRecordLengthValue.ScreenTip.Text = this.labelRecordLength.ScreenTip.Text = Strings.AmbulatoryWizardDlg_RecordLength_Tip;
            this.sliderRecordLength.PreviousButtonScreenTipData.Text = Strings.AmbulatoryWizardDlg_RecordLength_Dec_Tip;
            this.sliderRecordLength.NextButtonScreenTipData.Text = Strings.AmbulatoryWizardDlg_RecordLength_Inc_Tip;
        }

        /// <summary>
        /// Refreshes battery and memory readings each time the page is shown. It also decides
        /// whether the length slider and the start are allowed.
        /// </summary>
        public override void BeforeEnter()
        {
            if (DebugMode) { }

            try
            {
                // Marks the controls as being filled by code while the displayed values are set.
                ControlsUpdating = true;

                // Both layouts are resumed in the finally block in reverse order, including on the
                // early return.
                this.SuspendLayout();
                tableLayoutMain.SuspendLayout();

                UpdatePatDataBrief();

                // The flags and states are reset before the device check, so that readings from an
                // earlier visit never survive. A state of -1 means "unknown" and does not count as
                // critical.
                BatteryInfoAvailable = false;
                MemoryInfoAvailable = false;
                RecordControlAvailable = false;

                BatteryState = -1;
                CardLoadState = -1;

                DeviceDescription DevDescr = ParentDlg.GetCurrentDeviceDescription();
                // With no device the method leaves here. Everything stays reset and disabled, and
                // the finally block still resumes layout, but UpdateButtons below is not called.
                if (DevDescr == null) { return; }

                // Kept in the field so UpdateButtons can recompute the free time later without the
                // device description.
                ParamStatus = DevDescr.ParamStatus;
                if (ParamStatus != null)
                {
                    if (ParamStatus.StorageAvailable && ParamStatus.MemoryInfoValid)
                    {
                        MemoryInfoAvailable = true;
                        RecordControlAvailable = true;
                    }

                    // Battery data is taken as present whenever a status object exists. Memory
                    // data also needs an available and valid storage card.
                    BatteryInfoAvailable = true;
                }

                UpdateCharacteristicsFinal(DevDescr);

                int TotalSeconds = 0;
                int UsedSeconds = 0;
                int FreeSeconds = 0;

                // Converts clusters to seconds in ShowSpace. CheckSettings asks for the frequency
                // in the same way, so both reach the same free time.
                int SamplingFreq = ParentDlg.GetSelectedSamplingFrequencyForRecord(DevDescr);

                // This enables all memory controls together. The slider is set again further down,
                // because it also needs RecordControlAvailable.
                this.labelDisk.Enabled = this.labelDiskValue.Enabled = this.progressBarDisk.Enabled
                    = this.labelTotalSpace.Enabled = this.labelTotalSpaceValue.Enabled = this.labelTotalTimeValue.Enabled
                    = this.labelUsedSpace.Enabled = this.labelUsedSpaceValue.Enabled = this.labelUsedTimeValue.Enabled
                    = this.labelFreeSpace.Enabled = this.labelFreeSpaceValue.Enabled = this.labelFreeTimeValue.Enabled
                    = this.sliderRecordLength.Enabled = MemoryInfoAvailable;

                if (MemoryInfoAvailable)
                {
                    progressBarDisk.Minimum = 0;
                    // The bar counts clusters, so its value is the number of used clusters out of
                    // the total.
                    progressBarDisk.Maximum = (int)ParamStatus.TotalClusters;

                    // Example: 1000 total and 250 free clusters give 750 used, so the bar stands
                    // at 750 of 1000.
                    int UsedClusters = (int)(ParamStatus.TotalClusters - ParamStatus.FreeClusters);
                    progressBarDisk.Value = UsedClusters;

                    // Each call fills one size label and one time label, and returns the unrounded
                    // seconds. Only FreeSeconds feeds the later checks.
                    TotalSeconds = ShowSpace(ParamStatus, SamplingFreq, labelTotalSpaceValue, labelTotalTimeValue, ParamStatus.TotalClusters);
                    UsedSeconds = ShowSpace(ParamStatus, SamplingFreq, labelUsedSpaceValue, labelUsedTimeValue, UsedClusters);
                    FreeSeconds = ShowSpace(ParamStatus, SamplingFreq, labelFreeSpaceValue, labelFreeTimeValue, ParamStatus.FreeClusters);

                    // The card state is judged by the free recording time, not by the percentage.
                    // Any value above zero means critical and disables the length choice.
                    CardLoadState = Config.Data.TunePar.GetCardLoadState(FreeSeconds);
                    if (CardLoadState > 0)
                    {
                        RecordControlAvailable = false;
                    }

                    // The percentage comes straight from the status; it is not computed from the
                    // cluster counts.
                    labelDiskValue.Text = string.Format("{0} %", ParamStatus.CardLoadPercent);
                    labelDiskValue.DefaultSmallImage = (CardLoadState > 0 ? Resources.SignAttention_12 : null);

                    // Critical values drop the theme colour so that the red text is actually
                    // drawn.
                    this.labelDiskValue.UseVisualThemeForForeground = this.labelFreeTimeValue.UseVisualThemeForForeground = this.labelFreeSpaceValue.UseVisualThemeForForeground = (CardLoadState <= 0);
                    this.labelDiskValue.ForeColor = this.labelFreeTimeValue.ForeColor = this.labelFreeSpaceValue.ForeColor = (CardLoadState > 0 ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText);
                }
                else
                {
                    // Without memory data the bar drops to its minimum. Each value label is
                    // blanked or shows the "unavailable" text, so no earlier reading stays on
                    // screen.
                    progressBarDisk.Value = progressBarDisk.Minimum;

                    labelDiskValue.Text = "";
                    labelDiskValue.DefaultSmallImage = null;
                    labelTotalSpaceValue.Text = this.labelUsedSpaceValue.Text = this.labelFreeSpaceValue.Text = Strings.AmbulatoryWizardDlg_Disk_Unavailable;
                    labelTotalTimeValue.Text = this.labelUsedTimeValue.Text = this.labelFreeTimeValue.Text = "";
                    this.labelFreeTimeValue.UseVisualThemeForForeground = this.labelFreeSpaceValue.UseVisualThemeForForeground = true;
                }

                this.sliderRecordLength.Enabled = (MemoryInfoAvailable && RecordControlAvailable);

                if (RecordControlAvailable)
                {
                    // The shortest selectable length is 600 s (10 min). Max is never below Min, so
                    // the range stays valid when less than 10 min is free. Ticks are hourly,
                    // arrows step by one minute, and page steps by one hour.
                    int Min = 600;
                    // Example: 7200 s free gives a range of 600 to 7200. 300 s free gives 600 to
                    // 600, a single position.
                    int Max = Math.Max(Min, FreeSeconds);
                    sliderRecordLength.SetRange(Min, Max);
                    sliderRecordLength.TickFrequency = 3600;
                    sliderRecordLength.SmallChange = 60;
                    sliderRecordLength.LargeChange = 3600;
                }
                else
                {
                    // With no choice allowed, the slider rests at its minimum and shows no ticks.
                    sliderRecordLength.Value = sliderRecordLength.Minimum;
                    sliderRecordLength.TickFrequency = 0;
                    if (MemoryInfoAvailable)
                    {
                        // Memory data exists but the card is critical, so no length is shown.
                        labelRecordLengthValue.Text = "";
                    }
                    else
                    {
                        // Without memory data no limit can be shown, so the length reads as
                        // maximum.
                        labelRecordLengthValue.Text = "(MAX)";
                    }
                }

                this.labelBattery.Enabled = this.labelBatteryValue.Enabled = this.progressBarBattery.Enabled = BatteryInfoAvailable;

                if (BatteryInfoAvailable)
                {
                    int BatteryPercent = ParamStatus.BatteryPercent;
                    // The battery state comes from the configured thresholds applied to the
                    // percentage, in the same way as the card state.
                    BatteryState = Config.Data.TunePar.GetBatteryState(BatteryPercent);

                    // The percentage is used directly as the bar value.
                    progressBarBattery.Value = BatteryPercent;
                    labelBatteryValue.Text = string.Format("{0} %", BatteryPercent);
                    labelBatteryValue.DefaultSmallImage = (BatteryState > 0 ? Resources.SignAttention_12 : null);
                    labelBatteryValue.UseVisualThemeForForeground = (BatteryState <= 0);
                    labelBatteryValue.ForeColor = (BatteryState > 0 ? Color.Red : SystemColors.ControlText);
                }
                else
                {
                    progressBarBattery.Value = progressBarBattery.Minimum;
                    labelBatteryValue.Text = "";
                    labelBatteryValue.DefaultSmallImage = null;
                    this.labelBatteryValue.UseVisualThemeForForeground = true;
                }
            }
            finally
            {
                this.tableLayoutMain.ResumeLayout();
                this.ResumeLayout();

                // ControlsUpdating is cleared only after layout is resumed, even when an exception
                // leaves the try block.
                ControlsUpdating = false;
            }

            // Re-derives the slider position and the length text from TargetRecordSeconds.
            UpdateButtons();
        }

        /// <summary>
        /// Runs before the recording starts and returns false to keep the wizard on this page. The
        /// battery state comes from the last BeforeEnter. The card state is read again here,
        /// because free memory may have changed since the page was shown.
        /// </summary>
        public override bool CheckSettings(bool ShowMessagesEnabled)
        {
            // The battery check uses the state from the last BeforeEnter. It does not read the
            // device again.
            if (BatteryState > 0)
            {
                if (ShowMessagesEnabled)
                {
                    // The wizard buttons are refreshed before the modal warning is shown. With
                    // ShowMessagesEnabled false, the method only returns false.
                    ParentDlg.UpdateButtons();
                    MBox.ShowSplitted(Strings.AmbulatoryWizardDlg_Msg_BatteryCritical, SystemIcons.Warning, MessageBoxButtons.OK, MBoxFlags.HighAttention);
                }
                return false;
            }

            // The status is fetched again, so a card that filled up since the page was shown is
            // caught here.
            DeviceDescription DevDescr = ParentDlg.GetCurrentDeviceDescription();

            if (DevDescr != null)
            {
                ParamStatus = DevDescr.ParamStatus;
                if (ParamStatus != null)
                {
                    if (ParamStatus.StorageAvailable && ParamStatus.MemoryInfoValid)
                    {
                        int SamplingFreq = ParentDlg.GetSelectedSamplingFrequencyForRecord(DevDescr);

                        long FreeBytes = 0;
                        // The bytes result is not used here; only the free seconds decide.
                        int FreeSeconds = GetSecondsAndBytes(ParamStatus, SamplingFreq, ParamStatus.FreeClusters, ref FreeBytes);

                        CardLoadState = Config.Data.TunePar.GetCardLoadState(FreeSeconds);
                        if (CardLoadState > 0)
                        {
                            // Clearing this keeps later UpdateButtons calls from moving the
                            // slider.
                            RecordControlAvailable = false;
                        }
                    }
                }
            }

            // Without fresh memory data, CardLoadState keeps its value from BeforeEnter. If it was
            // -1 there, the start is not blocked.
            if (CardLoadState > 0)
            {
                if (ShowMessagesEnabled)
                {
                    ParentDlg.UpdateButtons();
                    MBox.ShowSplitted(Strings.AmbulatoryWizardDlg_Msg_MemoryCritical, SystemIcons.Warning, MessageBoxButtons.OK, MBoxFlags.HighAttention);
                }
                return false;
            }


            // The recording is started only in ambulatory mode. A failed start keeps the page
            // open.
            if (GlobalMode == WizardGlobalMode.Ambulatory)
            {
                // Starts the recording with the resource manager and patient info. In other modes
                // the method returns true without starting anything here.
                bool Res = CreateExamManager.StartAmbulatoryRecord(ResMan, patInfo);
                if (!Res) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Puts the table into row 5 of the main layout, spanning 2 columns, with an auto-sized row
        /// so the row fits its content.
        /// </summary>
        private void InitRecordControls()
        {
            try
            {
                // Layout is suspended during the move and resumed in finally.
                this.SuspendLayout();
                this.layoutPanel.SuspendLayout();

                // These dock and margin values override the ones set in InitializeComponent.
                this.tableLayoutRecordParameters.Dock = DockStyle.Fill;
                this.tableLayoutRecordParameters.Margin = new Padding(14, 0, 14, 7);

                // Adding the table to layoutPanel moves it from the page's own Controls collection
                // into cell (0, 5), because a WinForms control has only one parent.
                this.layoutPanel.Controls.Add(this.tableLayoutRecordParameters, 0, 5);

                // The main layout must already define at least six row styles, or this index
                // throws.
                this.layoutPanel.RowStyles[5].SizeType = SizeType.AutoSize;

                this.layoutPanel.SetColumnSpan(this.tableLayoutRecordParameters, 2);
            }
            finally
            {
                this.layoutPanel.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Returns the recording seconds that fit into the given clusters and sets Bytes to their
        /// size. Example: 1000 clusters of 32768 bytes give 32768000 bytes. A null status yields 0
        /// seconds and 0 bytes.
        /// </summary>
        private int GetSecondsAndBytes(InternalParametersStatus ParamStatus, int SamplingFreq, long Clusters, ref long Bytes)
        {
            // Bytes is reset first, so a null status leaves both results at zero.
            Bytes = 0;
            if (ParamStatus == null) { return 0; }

            // The product is computed in long, so large cards do not overflow here.
            Bytes = Clusters * ParamStatus.BytesPerCluster;
            // The seconds depend on the sampling frequency and are computed by the status object.
            // The result is cast to int.
            return (int)ParamStatus.GetSeconds(SamplingFreq, Clusters);
        }
        /// <summary>
        /// Writes the size text into BLabel and the time text into TLabel. It returns the full
        /// seconds, which are not rounded, for the caller's checks.
        /// </summary>
        private int ShowSpace(InternalParametersStatus ParamStatus, int SamplingFreq, Elegant.Ui.Label BLabel, Elegant.Ui.Label TLabel, long Clusters)
        {
            long Bytes = 0;
            int Seconds = GetSecondsAndBytes(ParamStatus, SamplingFreq, Clusters, ref Bytes);

            // The shown time drops leftover seconds. Example: 3725 s gives 62 minutes, so 3720 s
            // is shown.
            int Mins = CommonProc.FloorDown(Seconds / 60) * 60;

            BLabel.Text = CommonProc.ShowBytes(Bytes, true);
            // Options is passed by reference and may be changed by the call, so it is built again
            // for each label.
            ShowTimeOptions Options = ShowTimeOptions.ShowHours | ShowTimeOptions.NonStrictMode;
            TLabel.Text = CommonProc.ShowTimeOffset(Mins, ref Options, ShowTimeMode.tmAbs, true, true);

            return Seconds;
        }

        /// <summary>
        /// Ignored while interaction is suspended, so that changes made by code are not taken as a
        /// user choice.
        /// </summary>
        private void sliderRecordLength_ValueChanged(object sender, Elegant.Ui.SliderValueChangedEventArgs e)
        {
            if (InteractionSuspended) return;

            // Example: with a range of 600 to 7200, a value of 3600 is stored as 3600, while 7200
            // is replaced by 0.
            ResMan.InputDefPar.TargetRecordSeconds = sliderRecordLength.Value;

            // Moving the slider to its right end stores 0, meaning "use all free memory", rather
            // than a fixed number of seconds.
            if (sliderRecordLength.Value == sliderRecordLength.Maximum)
            {
                ResMan.InputDefPar.TargetRecordSeconds = 0;
            }

            UpdateButtons();
        }

        /// <summary>
        /// Syncs the slider and the length label with TargetRecordSeconds. This only happens when
        /// the memory data allows a choice.
        /// </summary>
        public override void UpdateButtons()
        {
            try
            {
                ControlsUpdating = true;

                if (MemoryInfoAvailable && RecordControlAvailable)
                {
                    // This overload takes no device description, unlike the one used in
                    // BeforeEnter and CheckSettings.
                    int SamplingFreq = ParentDlg.GetSelectedSamplingFrequencyForRecord();
                    // The free time is recomputed from the stored status, not taken from
                    // BeforeEnter.
                    int FreeSeconds = (int)ParamStatus.GetSeconds(SamplingFreq, ParamStatus.FreeClusters);
                    bool IsMax = false;

                    // Example with 7250 s free: a target of 3600 shows 3600. A target of 0 or 9000
                    // shows 7250 with the MAX mark.
                    int Val = ResMan.InputDefPar.TargetRecordSeconds;
                    // A target of 0, or one not below the free time, is shown as the free time
                    // with a "(MAX)" mark. The stored target itself is left unchanged.
                    if (ResMan.InputDefPar.TargetRecordSeconds == 0 || ResMan.InputDefPar.TargetRecordSeconds >= FreeSeconds)
                    {
                        Val = FreeSeconds;
                        IsMax = true;
                    }

                    ShowTimeOptions Options = ShowTimeOptions.ShowHours | ShowTimeOptions.NonStrictMode;
                    // Same whole-minute rounding as ShowSpace, so the label agrees with the
                    // free-time label.
                    int Mins = CommonProc.FloorDown(Val / 60) * 60;
                    string S = CommonProc.ShowTimeOffset(Mins, ref Options, ShowTimeMode.tmAbs, true, true);
                    if (IsMax)
                    {
                        S += " (MAX)";
                    }

                    // The value is set while ControlsUpdating is raised.
                    sliderRecordLength.Value = Val;
                    labelRecordLengthValue.Text = S;
                }
                // The checkbox is synced on every call, even when memory data is missing.
                checkBoxAutoMonitoring.Checked = ResMan.InputDefPar.AutoStartInput;
            }
            finally
            {
                ControlsUpdating = false;
            }
        }

        /// <summary>
        /// Disposes the components container when disposing, then lets the base class release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the parameter table with 3 columns and 7 rows. Row 0 holds the separator across
        /// all columns, row 1 the battery, row 2 the card load, rows 3 to 5 total, used and free
        /// space (size in column 1, time in column 2), and row 6 the length slider. The slider's
        /// ValueChanged handler is wired here. The initial texts and values are replaced by
        /// Localize, BeforeEnter and UpdateButtons.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutRecordParameters = new System.Windows.Forms.TableLayoutPanel();
            this.labelUsedTimeValue = new Elegant.Ui.Label();
            this.labelUsedSpaceValue = new Elegant.Ui.Label();
            this.labelUsedSpace = new Elegant.Ui.Label();
            this.labelBattery = new Elegant.Ui.Label();
            this.labelBatteryValue = new Elegant.Ui.Label();
            this.separatorRecordParametersNested = new Elegant.Ui.Separator();
            this.progressBarBattery = new Elegant.Ui.ProgressBar();
            this.labelRecordLengthValue = new Elegant.Ui.Label();
            this.sliderRecordLength = new Elegant.Ui.Slider();
            this.labelRecordLength = new Elegant.Ui.Label();
            this.labelDisk = new Elegant.Ui.Label();
            this.progressBarDisk = new Elegant.Ui.ProgressBar();
            this.labelDiskValue = new Elegant.Ui.Label();
            this.labelTotalSpaceValue = new Elegant.Ui.Label();
            this.labelFreeSpaceValue = new Elegant.Ui.Label();
            this.labelTotalTimeValue = new Elegant.Ui.Label();
            this.labelFreeTimeValue = new Elegant.Ui.Label();
            this.labelTotalSpace = new Elegant.Ui.Label();
            this.labelFreeSpace = new Elegant.Ui.Label();
            this.tableLayoutRecordParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutRecordParameters
            // 
            this.tableLayoutRecordParameters.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.tableLayoutRecordParameters.ColumnCount = 3;
            this.tableLayoutRecordParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutRecordParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutRecordParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutRecordParameters.Controls.Add(this.labelUsedTimeValue, 2, 4);
            this.tableLayoutRecordParameters.Controls.Add(this.labelUsedSpaceValue, 1, 4);
            this.tableLayoutRecordParameters.Controls.Add(this.labelUsedSpace, 0, 4);
            this.tableLayoutRecordParameters.Controls.Add(this.labelBattery, 0, 1);
            this.tableLayoutRecordParameters.Controls.Add(this.labelBatteryValue, 2, 1);
            this.tableLayoutRecordParameters.Controls.Add(this.separatorRecordParametersNested, 0, 0);
            this.tableLayoutRecordParameters.Controls.Add(this.progressBarBattery, 1, 1);
            this.tableLayoutRecordParameters.Controls.Add(this.labelRecordLengthValue, 2, 6);
            this.tableLayoutRecordParameters.Controls.Add(this.sliderRecordLength, 1, 6);
            this.tableLayoutRecordParameters.Controls.Add(this.labelRecordLength, 0, 6);
            this.tableLayoutRecordParameters.Controls.Add(this.labelDisk, 0, 2);
            this.tableLayoutRecordParameters.Controls.Add(this.progressBarDisk, 1, 2);
            this.tableLayoutRecordParameters.Controls.Add(this.labelDiskValue, 2, 2);
            this.tableLayoutRecordParameters.Controls.Add(this.labelTotalSpaceValue, 1, 3);
            this.tableLayoutRecordParameters.Controls.Add(this.labelFreeSpaceValue, 1, 5);
            this.tableLayoutRecordParameters.Controls.Add(this.labelTotalTimeValue, 2, 3);
            this.tableLayoutRecordParameters.Controls.Add(this.labelFreeTimeValue, 2, 5);
            this.tableLayoutRecordParameters.Controls.Add(this.labelTotalSpace, 0, 3);
            this.tableLayoutRecordParameters.Controls.Add(this.labelFreeSpace, 0, 5);
            this.tableLayoutRecordParameters.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutRecordParameters.Location = new System.Drawing.Point(40, 251);
            this.tableLayoutRecordParameters.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
            this.tableLayoutRecordParameters.Name = "tableLayoutRecordParameters";
            this.tableLayoutRecordParameters.RowCount = 7;
            this.tableLayoutRecordParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRecordParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRecordParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRecordParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRecordParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRecordParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRecordParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutRecordParameters.Size = new System.Drawing.Size(751, 231);
            this.tableLayoutRecordParameters.TabIndex = 0;
            // 
            // labelUsedTimeValue
            // 
            this.labelUsedTimeValue.AutoSize = false;
            this.labelUsedTimeValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelUsedTimeValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelUsedTimeValue.Location = new System.Drawing.Point(450, 121);
            this.labelUsedTimeValue.Margin = new System.Windows.Forms.Padding(7, 4, 0, 4);
            this.labelUsedTimeValue.Name = "labelUsedTimeValue";
            this.labelUsedTimeValue.Size = new System.Drawing.Size(484, 18);
            this.labelUsedTimeValue.TabIndex = 25;
            this.labelUsedTimeValue.Text = "_Used time";
            // 
            // labelUsedSpaceValue
            // 
            this.labelUsedSpaceValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelUsedSpaceValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelUsedSpaceValue.Location = new System.Drawing.Point(150, 121);
            this.labelUsedSpaceValue.Margin = new System.Windows.Forms.Padding(7, 4, 14, 4);
            this.labelUsedSpaceValue.Name = "labelUsedSpaceValue";
            this.labelUsedSpaceValue.Size = new System.Drawing.Size(279, 15);
            this.labelUsedSpaceValue.TabIndex = 24;
            this.labelUsedSpaceValue.Text = "_Used Space";
            this.labelUsedSpaceValue.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelUsedSpace
            // 
            this.labelUsedSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelUsedSpace.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelUsedSpace.Location = new System.Drawing.Point(14, 121);
            this.labelUsedSpace.Margin = new System.Windows.Forms.Padding(14, 4, 7, 4);
            this.labelUsedSpace.Name = "labelUsedSpace";
            this.labelUsedSpace.Size = new System.Drawing.Size(122, 15);
            this.labelUsedSpace.TabIndex = 23;
            this.labelUsedSpace.Text = "_Used:";
            // 
            // labelBattery
            // 
            this.labelBattery.AutoSize = false;
            this.labelBattery.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBattery.Location = new System.Drawing.Point(14, 33);
            this.labelBattery.Margin = new System.Windows.Forms.Padding(14, 4, 7, 14);
            this.labelBattery.Name = "labelBattery";
            this.labelBattery.Size = new System.Drawing.Size(122, 18);
            this.labelBattery.TabIndex = 11;
            this.labelBattery.Text = "_Battery:";
            // 
            // labelBatteryValue
            // 
            this.labelBatteryValue.AutoSize = false;
            this.labelBatteryValue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelBatteryValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelBatteryValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBatteryValue.Location = new System.Drawing.Point(450, 33);
            this.labelBatteryValue.Margin = new System.Windows.Forms.Padding(7, 4, 0, 14);
            this.labelBatteryValue.Name = "labelBatteryValue";
            this.labelBatteryValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelBatteryValue.Size = new System.Drawing.Size(484, 18);
            this.labelBatteryValue.TabIndex = 12;
            this.labelBatteryValue.Text = "_100 %";
            this.labelBatteryValue.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // separatorRecordParametersNested
            // 
            this.separatorRecordParametersNested.AutoSize = false;
            this.tableLayoutRecordParameters.SetColumnSpan(this.separatorRecordParametersNested, 3);
            this.separatorRecordParametersNested.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorRecordParametersNested.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorRecordParametersNested.Id = "781751a0-25fe-412a-b97a-063dd06fc211";
            this.separatorRecordParametersNested.Location = new System.Drawing.Point(0, 0);
            this.separatorRecordParametersNested.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.separatorRecordParametersNested.Name = "separatorRecordParametersNested";
            this.separatorRecordParametersNested.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorRecordParametersNested.Size = new System.Drawing.Size(934, 22);
            this.separatorRecordParametersNested.TabIndex = 4;
            this.separatorRecordParametersNested.Text = "_Record Parameters nested";
            // 
            // progressBarBattery
            // 
            this.progressBarBattery.DesiredWidth = 293;
            this.progressBarBattery.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBarBattery.Id = "76e38670-fda8-48c1-bb1f-9b70afc8a533";
            this.progressBarBattery.Location = new System.Drawing.Point(150, 29);
            this.progressBarBattery.Margin = new System.Windows.Forms.Padding(7, 0, 0, 7);
            this.progressBarBattery.MinimumSize = new System.Drawing.Size(0, 22);
            this.progressBarBattery.Name = "progressBarBattery";
            this.progressBarBattery.Size = new System.Drawing.Size(293, 22);
            this.progressBarBattery.TabIndex = 13;
            this.progressBarBattery.Text = "progressBar1";
            this.progressBarBattery.Value = 50;
            // 
            // labelRecordLengthValue
            // 
            this.labelRecordLengthValue.AutoSize = false;
            this.labelRecordLengthValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelRecordLengthValue.Location = new System.Drawing.Point(450, 194);
            this.labelRecordLengthValue.Margin = new System.Windows.Forms.Padding(7, 4, 0, 14);
            this.labelRecordLengthValue.Name = "labelRecordLengthValue";
            this.labelRecordLengthValue.Size = new System.Drawing.Size(484, 18);
            this.labelRecordLengthValue.TabIndex = 9;
            this.labelRecordLengthValue.Text = "_RecLength";
            // 
            // sliderRecordLength
            // 
            this.sliderRecordLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.sliderRecordLength.Id = "f1180c76-0c2d-418c-8013-995ce90ee702";
            this.sliderRecordLength.Location = new System.Drawing.Point(148, 190);
            this.sliderRecordLength.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.sliderRecordLength.Maximum = 10000;
            this.sliderRecordLength.Minimum = 1000;
            this.sliderRecordLength.Name = "sliderRecordLength";
            this.sliderRecordLength.Size = new System.Drawing.Size(295, 24);
            this.sliderRecordLength.TabIndex = 0;
            this.sliderRecordLength.Text = "slider1";
            this.sliderRecordLength.Value = 1500;
            this.sliderRecordLength.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler(this.sliderRecordLength_ValueChanged);
            // 
            // labelRecordLength
            // 
            this.labelRecordLength.AutoSize = false;
            this.labelRecordLength.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelRecordLength.Location = new System.Drawing.Point(14, 194);
            this.labelRecordLength.Margin = new System.Windows.Forms.Padding(14, 4, 7, 14);
            this.labelRecordLength.Name = "labelRecordLength";
            this.labelRecordLength.Size = new System.Drawing.Size(121, 18);
            this.labelRecordLength.TabIndex = 5;
            this.labelRecordLength.Text = "_Record Length:";
            // 
            // labelDisk
            // 
            this.labelDisk.AutoSize = false;
            this.labelDisk.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDisk.Location = new System.Drawing.Point(14, 69);
            this.labelDisk.Margin = new System.Windows.Forms.Padding(14, 4, 7, 4);
            this.labelDisk.Name = "labelDisk";
            this.labelDisk.Size = new System.Drawing.Size(121, 15);
            this.labelDisk.TabIndex = 14;
            this.labelDisk.Text = "_Disk:";
            // 
            // progressBarDisk
            // 
            this.progressBarDisk.BackColor = System.Drawing.Color.Transparent;
            this.progressBarDisk.DesiredWidth = 293;
            this.progressBarDisk.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBarDisk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.progressBarDisk.Id = "cbfa4c03-c75f-418c-9b8c-f605530437c0";
            this.progressBarDisk.Location = new System.Drawing.Point(150, 65);
            this.progressBarDisk.Margin = new System.Windows.Forms.Padding(7, 0, 0, 4);
            this.progressBarDisk.MarqueeAnimationSpeed = 12;
            this.progressBarDisk.Maximum = 100000;
            this.progressBarDisk.Minimum = 600;
            this.progressBarDisk.MinimumSize = new System.Drawing.Size(0, 22);
            this.progressBarDisk.Name = "progressBarDisk";
            this.progressBarDisk.Size = new System.Drawing.Size(293, 22);
            this.progressBarDisk.TabIndex = 15;
            this.progressBarDisk.Text = "progressBar1";
            this.progressBarDisk.Value = 75000;
            // 
            // labelDiskValue
            // 
            this.labelDiskValue.AutoSize = false;
            this.labelDiskValue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelDiskValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDiskValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDiskValue.Location = new System.Drawing.Point(450, 69);
            this.labelDiskValue.Margin = new System.Windows.Forms.Padding(7, 4, 0, 4);
            this.labelDiskValue.Name = "labelDiskValue";
            this.labelDiskValue.Size = new System.Drawing.Size(484, 18);
            this.labelDiskValue.TabIndex = 16;
            this.labelDiskValue.Text = "_100 %";
            this.labelDiskValue.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTotalSpaceValue
            // 
            this.labelTotalSpaceValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTotalSpaceValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTotalSpaceValue.Location = new System.Drawing.Point(150, 95);
            this.labelTotalSpaceValue.Margin = new System.Windows.Forms.Padding(7, 4, 14, 4);
            this.labelTotalSpaceValue.Name = "labelTotalSpaceValue";
            this.labelTotalSpaceValue.Size = new System.Drawing.Size(279, 15);
            this.labelTotalSpaceValue.TabIndex = 17;
            this.labelTotalSpaceValue.Text = "_Total Space";
            this.labelTotalSpaceValue.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelFreeSpaceValue
            // 
            this.labelFreeSpaceValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFreeSpaceValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFreeSpaceValue.Location = new System.Drawing.Point(150, 147);
            this.labelFreeSpaceValue.Margin = new System.Windows.Forms.Padding(7, 4, 14, 28);
            this.labelFreeSpaceValue.Name = "labelFreeSpaceValue";
            this.labelFreeSpaceValue.Size = new System.Drawing.Size(279, 15);
            this.labelFreeSpaceValue.TabIndex = 18;
            this.labelFreeSpaceValue.Text = "_Free space";
            this.labelFreeSpaceValue.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTotalTimeValue
            // 
            this.labelTotalTimeValue.AutoSize = false;
            this.labelTotalTimeValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTotalTimeValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTotalTimeValue.Location = new System.Drawing.Point(450, 95);
            this.labelTotalTimeValue.Margin = new System.Windows.Forms.Padding(7, 4, 0, 4);
            this.labelTotalTimeValue.Name = "labelTotalTimeValue";
            this.labelTotalTimeValue.Size = new System.Drawing.Size(484, 18);
            this.labelTotalTimeValue.TabIndex = 19;
            this.labelTotalTimeValue.Text = "_Total time";
            // 
            // labelFreeTimeValue
            // 
            this.labelFreeTimeValue.AutoSize = false;
            this.labelFreeTimeValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFreeTimeValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFreeTimeValue.Location = new System.Drawing.Point(450, 147);
            this.labelFreeTimeValue.Margin = new System.Windows.Forms.Padding(7, 4, 0, 28);
            this.labelFreeTimeValue.Name = "labelFreeTimeValue";
            this.labelFreeTimeValue.Size = new System.Drawing.Size(484, 15);
            this.labelFreeTimeValue.TabIndex = 20;
            this.labelFreeTimeValue.Text = "_Free time";
            // 
            // labelTotalSpace
            // 
            this.labelTotalSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTotalSpace.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTotalSpace.Location = new System.Drawing.Point(14, 95);
            this.labelTotalSpace.Margin = new System.Windows.Forms.Padding(14, 4, 7, 4);
            this.labelTotalSpace.Name = "labelTotalSpace";
            this.labelTotalSpace.Size = new System.Drawing.Size(122, 15);
            this.labelTotalSpace.TabIndex = 21;
            this.labelTotalSpace.Text = "_Total:";
            // 
            // labelFreeSpace
            // 
            this.labelFreeSpace.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFreeSpace.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFreeSpace.Location = new System.Drawing.Point(14, 147);
            this.labelFreeSpace.Margin = new System.Windows.Forms.Padding(14, 4, 7, 28);
            this.labelFreeSpace.Name = "labelFreeSpace";
            this.labelFreeSpace.Size = new System.Drawing.Size(122, 15);
            this.labelFreeSpace.TabIndex = 22;
            this.labelFreeSpace.Text = "_Free:";
            // 
            // WizardRecordPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Blue;
            this.Controls.Add(this.tableLayoutRecordParameters);
            this.Name = "WizardRecordPage";
            this.Size = new System.Drawing.Size(942, 701);
            this.Controls.SetChildIndex(this.tableLayoutRecordParameters, 0);
            this.tableLayoutRecordParameters.ResumeLayout(false);
            this.tableLayoutRecordParameters.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
