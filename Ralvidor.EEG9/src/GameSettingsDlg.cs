/*
 * Builds the settings dialog for game and player presenters on top of PresenterSettingsDlg, with a
 * difficulty slider for games, a volume slider with a mute box, and the primary and rest sections
 * from the base class. The CreateControls override decides which control groups exist.
 * InitControls loads them from Pars while the UpdatingControls flag mutes their change events,
 * then sets the tab order and the switcher controls. UpdateButtons turns slider values into
 * percent text and keeps it current as the user edits. SaveParameters writes values back, and the
 * Reset button closes the dialog with ResetRequested set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Game or player settings dialog. Can also show rest settings
    /// </summary>
    public class GameSettingsDlg : PresenterSettingsDlg
    {        
        /// <summary>
        /// Used by visual InitializeComponent
        /// </summary>
        internal GameSettingsDlg()
            : base()
        {
            // InitializeComponent builds nothing, so the dialog's own controls come only from the
            // CreateControls override.
            InitializeComponent();
        }
 
        /// <summary>
        /// Used by VBs to build settings dialog
        /// </summary>
        /// <param name="PType">the presenter type</param>
        /// <param name="PrimaryEnabled">Text input or signal settings should be shown</param>
        /// <param name="SecondaryEnabled">Rest settings should be controllable</param>
        internal GameSettingsDlg(BioFeedbackPresenterType PType, bool PrimaryEnabled, bool SecondaryEnabled)
            : base(PType, BioFeedbackPresenterType.None, PrimaryEnabled, SecondaryEnabled) // Do not support MasterPType yet
        {
        }

        /// <summary>
        /// Creates controls inside Dialog 
        /// <param name="MasterPType">The master presenter type.</param>
        /// </summary>
        protected override void CreateControls(BioFeedbackPresenterType MasterPType)
        {
            // WARNING
            // NOT CALLING 'base.CreateControls()' !!!!!

            if (PType == BioFeedbackPresenterType.Game)
                CreateGameControls();

            // Builds the base sections through the three-argument overload, using the
            // PrimaryEnabled and SecondaryEnabled flags passed to the constructor, after the game
            // group so the game table is added to the form first.
            CreateControls(PrimaryEnabled, SecondaryEnabled, MasterPType);

            // Volume controls are built for every presenter type, but the power slider, its labels
            // and the Reset button exist only when PType is Game; every later member null-checks
            // those game-only fields for that reason.
            CreateVolumeControls();
        } // End of CreateControls()

        /// <summary>
        /// Game parameters tab 
        /// </summary>
        private void CreateGameControls()
        {
            #region Instansiate Game Controls

            // Creates the difficulty row, the range labels under it and the Reset button; all
            // other game-only fields stay null when this method does not run.
            this.separatorGameSettings = new Elegant.Ui.Separator();
            this.tableLayoutPanelSettings = new TableLayoutPanel();
            this.labelPowerFactor = new Elegant.Ui.Label();
            this.sliderPower = new Elegant.Ui.Slider();
            this.textBoxPowerFactor = new Elegant.Ui.TextBox();
            
            this.labelFactorFrom = new Elegant.Ui.Label();
            this.labelFactorTo = new Elegant.Ui.Label();
            this.buttonReset = new Elegant.Ui.Button();

            // Layout is suspended on both the table and the form while dozens of properties
            // change, so it is recalculated once by the ResumeLayout calls at the end.
            this.tableLayoutPanelSettings.SuspendLayout();
            this.SuspendLayout();

            #endregion Instansiate Game Controls
            
            #region Structure

            // 
            // separatorGameSettings
            // 
            this.separatorGameSettings.AutoSize = false;
            this.separatorGameSettings.Dock = DockStyle.Top;
            this.separatorGameSettings.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.separatorGameSettings.Id = "d81523b8-4fd8-4544-a04d-23a24b81d9cf";
            this.separatorGameSettings.Location = new Point(14, 7);
            this.separatorGameSettings.Margin = new Padding(14, 7, 14, 7);
            this.separatorGameSettings.Name = "separatorGameSettings";
            this.separatorGameSettings.Padding = new Padding(5, 0, 0, 0);
            this.separatorGameSettings.Size = new Size(59, 20);
            this.separatorGameSettings.TabIndex = 39;
            this.separatorGameSettings.Text = "_Game settings";

            // 
            // labelAudioFactorFrom
            // 
            this.labelFactorFrom.Dock = DockStyle.Top;
            this.labelFactorFrom.Location = new Point(344, 250);
            this.labelFactorFrom.Margin = new Padding(7, 0, 7, 7);
            this.labelFactorFrom.Name = "labelAudioFactorFrom";
            this.labelFactorFrom.Size = new Size(48, 13);
            this.labelFactorFrom.TabIndex = 138;
            this.labelFactorFrom.Text = "Minimum";
            this.labelFactorFrom.TextAlignment = ContentAlignment.MiddleLeft;
            
            // 
            // labelAudioFactorTo
            // 
            this.labelFactorTo.Dock = DockStyle.Top;
            this.labelFactorTo.Location = new Point(406, 250);
            this.labelFactorTo.Margin = new Padding(7, 0, 7, 7);
            this.labelFactorTo.Name = "labelAudioFactorTo";
            this.labelFactorTo.Size = new Size(120, 13);
            this.labelFactorTo.TabIndex = 138;
            this.labelFactorTo.Text = "Maximum";
            this.labelFactorTo.TextAlignment = ContentAlignment.TopRight;
            
            // 
            // tableLayoutPanelSettings
            // 
            this.tableLayoutPanelSettings.ColumnCount = 7;
            // Seven columns, where only columns 1 and 4 are percent-sized, so they split whatever
            // width the auto-sized label, padding, volume and text box columns leave, 50% each.
            this.tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle()); // 0: Labels column
            this.tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F)); // 1: strech: Sliders column
            this.tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle()); // 2: Max power text box column
            // Padding
            this.tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle()); // 3: padding for Volume tracks
            this.tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F)); // 4: strech: Volume tracks column
            this.tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle()); // 5: Volume column
            this.tableLayoutPanelSettings.ColumnStyles.Add(new ColumnStyle()); // 6: Max volume text box column
            // Controls
            this.tableLayoutPanelSettings.Controls.Add(this.separatorGameSettings, 0, 1);
            // Grid placement: row 1 holds the separator across all seven columns, row 2 the label
            // in column 0, the slider over columns 1 to 5 and the percent box in column 6, and row
            // 3 the Minimum label under columns 1 to 2 and the Maximum label under columns 4 to 5.
            // Row 0 is left empty.
            this.tableLayoutPanelSettings.Controls.Add(this.labelPowerFactor, 0, 2);
            this.tableLayoutPanelSettings.Controls.Add(this.sliderPower, 1, 2);
            this.tableLayoutPanelSettings.Controls.Add(this.textBoxPowerFactor, 6, 2);
            this.tableLayoutPanelSettings.Controls.Add(this.labelFactorFrom, 1, 3);
            this.tableLayoutPanelSettings.Controls.Add(this.labelFactorTo, 4, 3);
            // Span
            this.tableLayoutPanelSettings.SetColumnSpan(this.labelFactorFrom, 2);
            // The Maximum label spans columns 4 and 5 and is right-aligned, so its text ends near
            // the right end of the slider.
            this.tableLayoutPanelSettings.SetColumnSpan(this.labelFactorTo, 2);
            this.tableLayoutPanelSettings.SetColumnSpan(this.separatorGameSettings, 7);
            this.tableLayoutPanelSettings.SetColumnSpan(this.sliderPower, 5);
            this.tableLayoutPanelSettings.Dock = DockStyle.Top;
            this.tableLayoutPanelSettings.Location = new Point(450, 34);
            this.tableLayoutPanelSettings.Margin = new Padding(0, 0, 0, 28);
            this.tableLayoutPanelSettings.Name = "tableLayoutPanelSettings";
            this.tableLayoutPanelSettings.RowCount = 7;
            this.tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelSettings.RowStyles.Add(new RowStyle());
            // Six auto-sized rows plus a final percent row that takes the leftover height;
            // AutoSize below makes the panel grow to fit its rows.
            this.tableLayoutPanelSettings.RowStyles.Add(new RowStyle(SizeType.Percent));
            this.tableLayoutPanelSettings.Size = new Size(545, 32);
            this.tableLayoutPanelSettings.TabIndex = 38;
            tableLayoutPanelSettings.AutoSize = true;
            
            // 
            // sliderPower
            // 
            this.sliderPower.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.sliderPower.AutoSize = false;
            this.sliderPower.Id = "802a1a62-acfe-46f1-9566-8d5f46fe6036";
            // The large change of 100 is one tenth of the 0..1000 range that InitControls later
            // sets, and LargeChange is not reset there.
            this.sliderPower.LargeChange = 100;
            this.sliderPower.Location = new Point(0xa1, 4);
            this.sliderPower.Margin = new Padding(0, 0, 0, 0);
            // This 0..10000 range is temporary: InitControls sets the maximum to 1000 each time
            // the dialog opens, before it assigns a value.
            this.sliderPower.Maximum = 10000;
            this.sliderPower.Name = "sliderPower";
            this.sliderPower.Size = new Size(349, 24);
            this.sliderPower.TabIndex = 0;
            this.sliderPower.TickFrequency = 1000;
            this.sliderPower.ValueChanged += new SliderValueChangedEventHandler(this.sliderPower_ValueChanged);
            
            // 
            // labelPowerFactor
            // 
            this.labelPowerFactor.AutoSize = false;
            this.labelPowerFactor.Dock = DockStyle.Top;
            this.labelPowerFactor.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelPowerFactor.Location = new Point(0, 6);
            this.labelPowerFactor.Margin = new Padding(0x1c, 5, 7, 0);
            this.labelPowerFactor.Name = "labelPowerFactor";
            this.labelPowerFactor.Size = new Size(0x9d, 20);
            this.labelPowerFactor.TabIndex = 126;
            this.labelPowerFactor.Text = "_Power factor:";
            this.labelPowerFactor.TextAlignment = ContentAlignment.TopRight;
            // 
            // textBoxPowerFactor
            // 
            this.textBoxPowerFactor.Enabled = false;
            // The text box is disabled and only shows the slider's percent; the user changes the
            // value with the slider.
            this.textBoxPowerFactor.Id = "ce2564c7-4d3a-4239-a37d-0d33a7c3f0d1";
            this.textBoxPowerFactor.Location = new Point(0x1f5, 0xe2);
            this.textBoxPowerFactor.Name = "textBoxPowerFactorValue";
            this.textBoxPowerFactor.Size = new Size(0x48, 0x15);
            this.textBoxPowerFactor.Margin = new Padding(7, 0, 14, 0);
            this.textBoxPowerFactor.TabIndex = 0x87;
            // UpdateButtons replaces this text with the percent when difficulty is supported, and
            // InitControls clears it when it is not, so it never shows once the dialog is
            // initialized.
            this.textBoxPowerFactor.Text = "77";
            this.textBoxPowerFactor.TextEditorWidth = 0x42;
            
            // 
            // buttonReset
            // 
            this.buttonReset.Font = new Font("Segoe UI", 9F);
            this.buttonReset.Id = "b650c840-6e22-4d54-8817-b42ded972f48";
            this.buttonReset.Location = new Point(0x1c, 0x80);
            this.buttonReset.Margin = new Padding(7, 0, 0, 11);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new Size(0x4b, 0x17);
            this.buttonReset.TabIndex = 1;
            this.buttonReset.Text = "_Reset";
            // Reset does not go through Save: its handler sets ResetRequested, applies, and closes
            // the dialog.
            this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
            
            // 
            // GameSettingsDlg
            // 
            this.Controls.Add(this.tableLayoutPanelSettings);
            this.tableLayoutPanelSettings.Dock = DockStyle.Top;
            // The Reset button goes into the base class's button panel at column 1, row 0;
            // InitControls gives it TabIndex 1, between the rest-parameters button and Save.
            this.tableLayoutPanelButtons.Controls.Add(this.buttonReset, 1, 0);
            this.tableLayoutPanelSettings.ResumeLayout(false);
            this.ResumeLayout(false);

            #endregion Structure
        }

        /// <summary>
        /// Volume parameters 
        /// </summary>
        private void CreateVolumeControls()
        {
            // Builds the volume row for every presenter type; the flow panel is placed in the base
            // class's main table, not in the game settings table.
            flowPanelSettingsVolume = new System.Windows.Forms.FlowLayoutPanel();

            this.labelVolumeFactor = new Elegant.Ui.Label();
            this.sliderVolume = new Elegant.Ui.Slider();
            this.textBoxVolumeFactor = new Elegant.Ui.TextBox();

            this.checkBoxMute = new Elegant.Ui.CheckBox();
            this.flowPanelSettingsVolume.SuspendLayout();
            this.SuspendLayout();

            
            // The panel flows right to left, so the first control added sits at the right edge: on
            // screen the order is label, slider, percent box, Mute check box, from left to right.
            this.flowPanelSettingsVolume.Controls.Add(this.checkBoxMute);
            this.flowPanelSettingsVolume.Controls.Add(this.textBoxVolumeFactor);
            this.flowPanelSettingsVolume.Controls.Add(this.sliderVolume);
            this.flowPanelSettingsVolume.Controls.Add(this.labelVolumeFactor);
            
            this.flowPanelSettingsVolume.Margin = new Padding(0, 0xe, 0, 0x7);
            this.flowPanelSettingsVolume.Dock = DockStyle.Top;
            this.flowPanelSettingsVolume.Location = new Point(999, 34);
            // Right-to-left flow together with the Top and Right anchor keeps the row
            // right-aligned when the dialog is resized.
            this.flowPanelSettingsVolume.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowPanelSettingsVolume.Size = new Size(545, 32);
            this.flowPanelSettingsVolume.TabIndex = 999;
            this.flowPanelSettingsVolume.AutoSize = true;
            this.flowPanelSettingsVolume.Anchor = AnchorStyles.Top | AnchorStyles.Right;


            // 
            // sliderVolume
            // 
            this.sliderVolume.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.sliderVolume.AutoSize = false;
            // Progress style draws the filled part of the track, which shows the volume level at a
            // glance.
            this.sliderVolume.Style = SliderStyle.Progress;
            this.sliderVolume.Id = "802a1a62-acfe-46f1-9566-8d5f46fe6536";
            this.sliderVolume.LargeChange = 1000;
            this.sliderVolume.Location = new Point(0xa1, 4);
            this.sliderVolume.Margin = new Padding(7, 0, 0, 0);
            this.sliderVolume.Maximum = 10000;
            this.sliderVolume.Name = "sliderVolume";
            this.sliderVolume.Size = new Size(0x96, 24);
            this.sliderVolume.TabIndex = 0;
            this.sliderVolume.TickFrequency = 1000;
            this.sliderVolume.ValueChanged += new SliderValueChangedEventHandler(this.sliderVolume_ValueChanged);

            // 
            // labelVolumeFactor
            // 
            this.labelVolumeFactor.AutoSize = false;
            this.labelVolumeFactor.Dock = DockStyle.Top;
            this.labelVolumeFactor.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelVolumeFactor.Location = new Point(0, 6);
            this.labelVolumeFactor.Margin = new Padding(7, 0, 0, 0);
            this.labelVolumeFactor.Name = "labelVolumeFactor";
            this.labelVolumeFactor.Size = new Size(0x9d, 20);
            this.labelVolumeFactor.TabIndex = 126;
            this.labelVolumeFactor.Text = "_Volume factor:";
            this.labelVolumeFactor.TextAlignment = ContentAlignment.TopRight;

            // 
            // textBoxVolumeFactor
            // 
            this.textBoxVolumeFactor.Enabled = false;
            this.textBoxVolumeFactor.Id = "ce2564c7-4d3a-4239-637d-0d33a7c3f3d1";
            this.textBoxVolumeFactor.Location = new Point(0x1f5, 0xe2);
            this.textBoxVolumeFactor.Name = "textBoxVolumeFactor";
            this.textBoxVolumeFactor.Size = new Size(0x32, 0x15);
            this.textBoxVolumeFactor.Margin = new Padding(7, 0, 0, 0);
            this.textBoxVolumeFactor.TabIndex = 0x87;
            this.textBoxVolumeFactor.Text = "77";
            this.textBoxVolumeFactor.TextEditorWidth = 0x42;


            // 
            // checkBoxMute
            // 
            this.checkBoxMute.Enabled = true;
            this.checkBoxMute.Id = "ce2564c7-4d3a-4339-637d-0d33a7c37371";
            this.checkBoxMute.Location = new Point(0x1f5, 0xe2);
            this.checkBoxMute.Name = "checkBoxMute";
            this.checkBoxMute.Size = new Size(0x48, 0x15);
            this.checkBoxMute.Margin = new Padding(7, 0, 0, 0);
            this.checkBoxMute.TabIndex = 0x87;
            this.checkBoxMute.Text = "_Mute";
            // The Click handler reruns UpdateButtons so the volume slider is enabled or disabled
            // as soon as Mute is toggled.
            this.checkBoxMute.Click += new EventHandler(this.checkBoxMute_Click);

            

            // Settings
            tableLayoutPanelMain.Controls.Add(this.flowPanelSettingsVolume, 0, 3);
            // Row 3, column 0 of the base main table, spanning two columns, puts the volume row
            // under the sections the base class created.
            tableLayoutPanelMain.SetColumnSpan(this.flowPanelSettingsVolume, 2);
            this.flowPanelSettingsVolume.Dock = DockStyle.Top;
            this.flowPanelSettingsVolume.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Properties
        /// <summary>
        /// When the user clicks "Reset Settings", this is set to true before dialog
        /// closes. Use this property to decide whether to restore the default set of
        /// graph parameters.
        /// </summary>
        public bool ResetRequested { get; set; }

        #endregion Properties

        /// <summary>
        /// Initialize the controls with the current values. 
        /// </summary>
        /// <remarks>
        /// Dialog may have been closed and re-opened with different value of Pars.
        /// Must refresh all controls here.
        /// </remarks>
        public override void InitControls()
        {
            // Every game and volume branch here, in UpdateButtons and in SaveParameters reads
            // through this cast, so Pars must be a PresenterParametersGame; the switcher setup
            // below also casts it to PresenterParametersFileList1 and
            // PresenterParametersFileList2.
            PresenterParametersGame presenterPars = Pars as PresenterParametersGame;

            try
            {
                // While this flag is set, the ValueChanged and Click handlers return at once, so
                // setting Maximum and Value below does not call UpdateButtons on half-loaded
                // state; the finally block clears it even if loading throws.
                UpdatingControls = true;

                this.SuspendLayout();
                tableLayoutPanelMain.SuspendLayout();


                #region Game Init
                if (sliderPower != null) // Game/player
                {
                    // The range is reset on each open because CreateGameControls used 10000.
                    // Maximum and Minimum are set before Value, so a stored difficulty up to 1000
                    // stays inside the range.
                    sliderPower.Maximum = 1000;
                    sliderPower.Minimum = 0;

                    // When difficulty is unsupported, the slider rests at 0 and the text box is
                    // emptied; UpdateButtons skips this text in the same case, so it stays blank.
                    if (presenterPars.DifficultySupported)
                        sliderPower.Value = presenterPars.Difficulty;
                    else
                    {
                        sliderPower.Value = 0;
                        textBoxPowerFactor.Text = "";
                    }
                }

                // sliderVolume is created for every type by CreateVolumeControls, so this check
                // only guards against InitControls running before CreateControls.
                if (sliderVolume != null) // Game/player
                {
                    sliderVolume.Maximum = 1000;
                    sliderVolume.Minimum = 0;

                    if (presenterPars.AudioSFXVolumeSupported)
                        sliderVolume.Value = presenterPars.Volume;
                    else
                    {
                        sliderVolume.Value = 0;
                        textBoxVolumeFactor.Text = "";
                    }

                    // Mute is loaded even when volume is unsupported, but SaveParameters writes it
                    // back only when volume is supported.
                    checkBoxMute.Checked = presenterPars.Mute;
                }
                #endregion Game Init

                // Tab order is set at two levels: inside the main table the power slider is 0, the
                // volume slider 1, the switcher 2 and the button panel 3; inside the button panel
                // the order is rest parameters, Reset, Save, Cancel, Apply.
                tableLayoutPanelMain.TabIndex = 0;

                if (sliderPower != null)
                    sliderPower.TabIndex = 0;

                if (sliderVolume != null)
                    sliderVolume.TabIndex = 1;

                switcherControl.TabIndex = 2;
                tableLayoutPanelButtons.TabIndex = 3;
                this.buttonRestParams.TabIndex = 0;

                if (buttonReset != null)
                    buttonReset.TabIndex = 1;

                this.buttonSave.TabIndex = 2;
                this.buttonCancel.TabIndex = 3;
                this.buttonApply.TabIndex = 4;
                // Save gets the initial focus, so pressing Enter on a freshly opened dialog acts
                // on Save.
                this.buttonSave.Select();
            }
            finally
            {
                // The flag is cleared and layout resumed here before the switchers are set up, so
                // their setup and UpdateButtons run with events active.
                UpdatingControls = false;
                tableLayoutPanelMain.ResumeLayout();
                this.ResumeLayout();
            }

            // Must do this after the TabIndex assignments so switcher controls get top-level TabIndex
            if (switcherControl != null)
                switcherControl.Setup(PType, 
                    Pars, 
                    ((PresenterParametersFileList1)Pars).Flags.AudioEnabled(), ((PresenterParametersFileList1)Pars).Flags.PictureEnabled());

            // The rest switcher is set up with CommonPars, not Pars, with audio always enabled and
            // the picture flag read from SecondaryFlags.
            if (switcherControlRest != null)
                switcherControlRest.Setup(BioFeedbackPresenterType.Rest, CommonPars, true, ((PresenterParametersFileList2)Pars).SecondaryFlags.PictureEnabled());

            // Change events were suppressed during loading, so this one call fills in the percent
            // texts and the slider's enabled state from the loaded values.
            UpdateButtons();
        }

        /// <summary>
        /// Update UI buttons
        /// </summary>
        protected override void UpdateButtons()
        {
            // Called after loading and after each user change; it only refreshes the display and
            // never writes to Pars.
            PresenterParametersGame presenterPars = Pars as PresenterParametersGame;

            #region Update Game
            if (presenterPars.DifficultySupported && sliderPower != null)
            {
                // The 0..1000 slider value is shown divided by 10, so 750 reads "75%" and the full
                // 1000 reads "100%".
                String s = String.Format("{0}%", sliderPower.Value/10);
                textBoxPowerFactor.Text = s;                
            }

            if (presenterPars.AudioSFXVolumeSupported && sliderVolume != null)
            {
                String s = String.Format("{0}%", sliderVolume.Value/10);
                textBoxVolumeFactor.Text = s;
                // Muting disables the slider but keeps its value, so unmuting restores the
                // previous level and SaveParameters still stores it.
                sliderVolume.Enabled = !checkBoxMute.Checked;
            }
            #endregion Update Game
        }

        /// <summary>
        /// Localize UI to the current language
        /// </summary>
        protected override void Localize()
        {
            // The base strings are set first, then the game controls overwrite or add their own
            // texts.
            base.Localize();

            #region Localize Game-only controls

            // Separator and Reset exist only for the Game type; for other types these fields are
            // null and are skipped.
            if (separatorGameSettings != null)
            {
                separatorGameSettings.Text = Strings.Biofeedback_SettingsDlg_separatorGameParameters;
                separatorGameSettings.Invalidate();
            }

            if (buttonReset != null)
            { 
                buttonReset.Text = Strings.Biofeedback_SettingsDlg_buttonRestart_Text;
                buttonReset.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonRestart_Tip;
            }
            #endregion Localize Game-only controls

            #region Localize Common controls
            // The difficulty labels and tips are set only when the power slider exists, which
            // again means only for the Game type.
            if (sliderPower != null)
            {
                labelFactorFrom.Text = Strings.Biofeedback_SettingsDlg_DifficultyMin;
                labelFactorTo.Text = Strings.Biofeedback_SettingsDlg_DifficultyMax;

                labelPowerFactor.Text = Strings.Biofeedback_SettingsDlg_labelDifficulty;
                sliderPower.ScreenTip.Text = labelPowerFactor.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_DifficultyFactor_Tip;
                sliderPower.PreviousButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_DifficultyFactor_Dec_Tip;
                sliderPower.NextButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_DifficultyFactor_Inc_Tip;
            }

            if (sliderVolume != null)
            {
                // Player and game dialogs use different label and tip texts for the same volume
                // slider.
                if (PType == BioFeedbackPresenterType.Player)
                {
                    labelVolumeFactor.Text = Strings.Biofeedback_SettingsDlg_sliderVolume_Player_Text;
                    // The chained assignment gives the text box, thumb, slider and label one
                    // shared tip string.
                    textBoxVolumeFactor.ScreenTip.Text = sliderVolume.ThumbScreenTipData.Text =
                        sliderVolume.ScreenTip.Text = labelVolumeFactor.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_sliderVolume_Player_Tip;
                }
                else
                {
                    labelVolumeFactor.Text = Strings.Biofeedback_SettingsDlg_sliderVolume_Game_Text;
                    textBoxVolumeFactor.ScreenTip.Text = sliderVolume.ThumbScreenTipData.Text =
                        sliderVolume.ScreenTip.Text = labelVolumeFactor.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_sliderVolume_Game_Tip;
                }
                
                checkBoxMute.Text = Strings.Biofeedback_SettingsDlg_checkButtonMute_Text;
                checkBoxMute.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_checkButtonMute_Tip;
            }

            #endregion Localize Common controls
        }

        /// <summary>
        /// Runs the base sizing first, then fits the Reset button, the two factor labels and the
        /// Mute box, skipping any that were not created for this presenter type.
        /// </summary>
        protected override void ResizeControls()
        {
            base.ResizeControls();

            #region ResizeControls Game-only controls
            if (buttonReset != null)
                SizingAndSpacing.SetButtonBaseWidth(buttonReset, true, 75);
            #endregion ResizeControls Game-only controls

            #region ResizeControls Common controls
            if (labelPowerFactor != null)
                SizingAndSpacing.SetLabelWidth(labelPowerFactor, true);

            if (labelVolumeFactor != null)
                SizingAndSpacing.SetLabelWidth(labelVolumeFactor, true);

            if (checkBoxMute != null)
                SizingAndSpacing.SetCheckBoxWidth(checkBoxMute);
            #endregion ResizeControls Common controls

        }

        /// <summary>
        /// Copy current UI controls state back to Pars
        /// </summary>
        protected override bool SaveParameters()
        {
            // Only fields the presenter supports are written, so unsupported difficulty or volume
            // values in Pars are left as they were.
            PresenterParametersGame presenterPars = Pars as PresenterParametersGame;

            if (presenterPars.DifficultySupported)
            { 
                presenterPars.Difficulty = sliderPower.Value;
            }

            if (presenterPars.AudioSFXVolumeSupported)
            {
                // The slider value is cast to int for Volume; the mute state is saved only inside
                // this branch.
                presenterPars.Volume = (int)sliderVolume.Value;
                presenterPars.Mute = checkBoxMute.Checked;
            }
        
            // Always returns true; this override has no failing check.
            return true;
        }

        #region Event handlers

        /// <summary>
        /// Each handler ignores events raised while InitControls loads values, and otherwise only
        /// refreshes the percent texts and the volume slider's enabled state.
        /// </summary>
        private void sliderPower_ValueChanged(object sender, SliderValueChangedEventArgs e)
        {
            if (UpdatingControls)
                return;

            // Refresh the UI
            UpdateButtons();
        }

        private void sliderVolume_ValueChanged(object sender, SliderValueChangedEventArgs e)
        {
            if (UpdatingControls)
                return;

            // Refresh the UI
            UpdateButtons();
        }

        private void checkBoxMute_Click(object sender, EventArgs e)
        {
            if (UpdatingControls)
                return;

            // Refresh the UI
            UpdateButtons();
        }

        /// <summary>
        /// ResetRequested is set before ApplySettings runs, so code reacting to the apply or to the
        /// dialog closing can already see it; setting DialogResult to OK then closes the modal
        /// dialog.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            ResetRequested = true;
            ApplySettings();
            DialogResult = DialogResult.OK;
        }

        #endregion Event handlers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only components is disposed here; every other disposal is left to base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer support; controls are created in CreateControls
        /// </summary>
        private void InitializeComponent()
        {
            // NOTHING !
        }

        #region Fields
        /// <summary>
        /// Used during controls init when we should ignore change events
        /// </summary>
        private bool UpdatingControls = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Game-only controls
        /// <summary>
        /// The fields from here to separatorGameSettings, sliderPower and the power label and text
        /// box are created only by CreateGameControls, for the Game type, and stay null otherwise.
        /// </summary>
        private Elegant.Ui.Button buttonReset;
        private TableLayoutPanel tableLayoutPanelSettings;

        private Elegant.Ui.Label labelFactorFrom;
        private Elegant.Ui.Label labelFactorTo;

        private Elegant.Ui.Separator separatorGameSettings;
        private Elegant.Ui.Slider sliderPower;

        private Elegant.Ui.Label labelPowerFactor;
        private Elegant.Ui.TextBox textBoxPowerFactor;

        /// <summary>
        /// The volume panel and its four controls are created by CreateVolumeControls for every
        /// presenter type.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowPanelSettingsVolume;

        private Elegant.Ui.Slider sliderVolume;
        private Elegant.Ui.Label labelVolumeFactor;
        private Elegant.Ui.TextBox textBoxVolumeFactor;
        private Elegant.Ui.CheckBox checkBoxMute;
        #endregion Game-only controls

        #endregion Fields
    } // End of GameSettingsDlg

} // End of namespace Ralvidor.EEG9
