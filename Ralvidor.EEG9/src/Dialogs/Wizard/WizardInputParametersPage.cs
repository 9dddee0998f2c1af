/*
 * Builds the wizard's input-parameters step. On initialization it places an InputConfigControl and
 * a ChannelParamControl into rows 2 and 4 of the main table. Each entry engages EEG input in
 * device mode, derives which input and channel options the wizard mode and device mode allow, and
 * sets both controls up from the resource manager and configuration. CheckSettings rejects a bad
 * referent index or a referent mode the commutation profile would alter, and
 * TransferSettingFromControls copies the chosen values into ResMan.InputDefPar. A commutation
 * selection change transfers settings at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Properties;
using Ralvidor.EEG9.Controls;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    // Страница управления параметрами ввода (второй основной шаг работы мастера)
    internal class WizardInputParametersPage : WizardPage
    {
        #region Поля класса

        private System.ComponentModel.IContainer components;

        private TableLayoutPanel tableLayoutMain;

        private Elegant.Ui.Label labelSettingsPageCaption;

        private Elegant.Ui.Separator separatorInputSettings;

        private Elegant.Ui.Separator separatorChannelSettings;

        /// <summary>
        /// Null until InitializeSettings runs; members that may run earlier check for null.
        /// </summary>
        private InputConfigControl inputConfig = null;

        /// <summary>
        /// Created together with inputConfig in InitializeSettings and placed in table row 4.
        /// </summary>
        private ChannelParamControl channelConfig = null;

        #endregion Поля класса

        #region Конструктор класса

        public WizardInputParametersPage(WizardPageParameters Pars) : base(Pars)
        {
            InitializeComponent();

            // Hands the designer table to the base page as its layout panel.
            layoutPanel = tableLayoutMain;
        }

        #endregion Конструктор класса

        #region Переопределенные методы базового класса

        internal override void Initialize(WizardDlg ParentDlg)
        {
            if (DebugMode) { }

            // Base initialization runs before the two controls are created and added to the table.
            base.Initialize(ParentDlg);

            InitializeSettings();
        }

        protected override Size GetAutoScrollSize()
        {
            // Scroll area is fixed at 650 by 300 whatever the controls' actual size.
            return new Size(650, 300);
        }

        internal override void Deinitialize(bool CancelMode)
        {
            // Only a non-cancelled exit in BiofeedbackPrimary mode calls TransferSet with the
            // Device and Impedance set types; other modes and cancel leave the sets alone.
            if (!CancelMode)
            {
                if (ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackPrimary)
                {
                    Config.Data.InputDefPar.TransferSet
                        (InputParametersSetType.Device, InputParametersSetType.Impedance);
                }
            }
        }

        public override void Destroy()
        {
            if (DebugMode) { }

            // The handler is removed before the control is destroyed. A new delegate over the same
            // method and target compares equal, so it removes the one added in BeforeEnter.
            if (inputConfig != null)
                inputConfig.EventSelectedItemChanged -= new InputConfigSelectedItemChangedHandler(OnSelectedItemChanged);

            if (inputConfig != null) inputConfig.Destroy();
            if (channelConfig != null) channelConfig.Destroy();

            base.Destroy();
        }

        protected override void ResizeControls()
        {
            if (inputConfig != null) inputConfig.ResizeControls();
            if (channelConfig != null) channelConfig.ResizeControls();
        }

        protected override void Localize()
        {
            labelSettingsPageCaption.Text = Ralvidor.EEG9.Properties.Strings.WizardDlg_Page_InputSettings;

            separatorInputSettings.Text = Ralvidor.EEG9.Properties.Strings.WizardDlg_separatorInputSettings;
            // Each separator is repainted after its text changes so the new caption shows.
            separatorInputSettings.Invalidate();

            separatorChannelSettings.Text = Ralvidor.EEG9.Properties.Strings.InputParametersPage_SepEegChannels;
            separatorChannelSettings.Invalidate();

            if (inputConfig != null) inputConfig.Localize();
            if (channelConfig != null) channelConfig.Localize();
        }

        private void UpdateElectrodeSpace()
        {
            UTID SpaceType = UTID.DEVICE;
            // Combined update flags for the device electrode space, covering name, commutation,
            // channel commutation and the listed parameter kinds.
            USTID UpdateFlags =
                USTID.DEVICE_NAME | USTID.DEVICE_COMMUT | USTID.DEVICE_COMMUT_CH |
                USTID.DEVICE_PARAM_IDENTIFY | USTID.DEVICE_PARAM_STATE |
                USTID.DEVICE_PARAM_DAD | USTID.DEVICE_PARAM_CDAC;

            ResMan.UpdateElectrodeSpace(SpaceType, UpdateFlags);
        }

        public override void BeforeEnter()
        {
            if (DebugMode) { }

            try
            {
                // ControlsUpdating stays true while the controls are set up, and finally clears it
                // and resumes layout even if setup throws.
                ControlsUpdating = true;

                this.SuspendLayout();
                tableLayoutMain.SuspendLayout();

                // The electrode space is refreshed before input is engaged so the engaged input
                // and resource below reflect the current device.
                UpdateElectrodeSpace();

                var InputX = ResMan.EngageInput(InputDataType.EEG, EngageInputMode.Device, false);
                ResMan.ShowAllUIDs = false;

                var DeviceRes = ResMan.GetMainMasterEngagedResource();
                // Without an engaged master resource the Ambulatory montage branch always uses
                // reduced smart commutations.
                bool HaveActiveDevice = DeviceRes != null;

                // Baseline for every wizard mode: no manual mode, gains and frequencies editable.
                InputControlOptions InpCtl = InputControlOptions.NoManualMode |
                    InputControlOptions.GainsEnabled | InputControlOptions.FreqsEnabled;

                InputControlOptions ChnCtl;
                if (ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackPrimary
                        || ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackSecondary)
                {
                    // In both biofeedback modes a montage device gets reduced smart commutations
                    // with editable referents and commutations, while a cap device only shows
                    // referents.
                    if ((ResMan.GlobalDeviceMode & GlobalDeviceModeFlags.IsMontage) > 0)
                    {
                        InpCtl |= InputControlOptions.ReducedSmartCommutations | InputControlOptions.ReferentsEnabled;
                        InpCtl |= InputControlOptions.CommutationsEditVisible;
                        InpCtl |= InputControlOptions.CommutationsEditEnabled;
                    }
                    else if ((ResMan.GlobalDeviceMode & GlobalDeviceModeFlags.IsCap) > 0)
                    {
                        InpCtl |= InputControlOptions.ReferentsVisible;
                    }
                }
                else if (ParentDlg.GlobalMode == WizardGlobalMode.Ambulatory)
                {
                    if ((ResMan.GlobalDeviceMode & GlobalDeviceModeFlags.IsMontage) > 0)
                    {
                        InpCtl |= InputControlOptions.ReferentsEnabled |
                            InputControlOptions.ReferentsVisible | InputControlOptions.ReferentsEditVisible;

                        // Example: in Ambulatory montage mode with a device whose version has the
                        // smart extended header enabled, IsMask is true. ReducedSmartCommutations
                        // is then not added, so CommutationsEditEnabled is added below. With no
                        // device, IsMask is false, and commutation editing is visible but
                        // disabled.
                        bool IsMask = HaveActiveDevice && Config.Data.SysPar.IsSmartExtendedHeaderEnabled(DeviceRes.Version);

                        if (!IsMask)
                            InpCtl |= InputControlOptions.ReducedSmartCommutations;

                        InpCtl |= InputControlOptions.CommutationsEditVisible;

                        InpCtl |= InputControlOptions.MontageEditVisible;

                        if ((InpCtl & InputControlOptions.ReducedSmartCommutations) == 0)
                            InpCtl |= InputControlOptions.CommutationsEditEnabled;
                    }
                    else if ((ResMan.GlobalDeviceMode & GlobalDeviceModeFlags.IsCap) > 0)
                    {
                        InpCtl |= InputControlOptions.ReferentsEnabled |
                            InputControlOptions.ReferentsVisible;

                        InpCtl |= InputControlOptions.MontageEditVisible;
                    }
                    // Montage editing is enabled in Ambulatory mode whether the device mode is
                    // montage, cap or neither.
                    InpCtl |= InputControlOptions.MontageEditEnabled;
                }

                // Channel options are the same in all modes: sensitivity and the three filter
                // kinds.
                ChnCtl = InputControlOptions.SensEnabled | InputControlOptions.HighPassEnabled |
                    InputControlOptions.LowPassEnabled | InputControlOptions.NotchEnabled;

                InpCtl |= InputControlOptions.EditEnabled;
                ChnCtl |= InputControlOptions.EditEnabled;

                // In test mode the caption also shows the active parameter set type and the device
                // resource, or a no-device note.
                if (Program.TestModeEnabled)
                {
                    string Info = Ralvidor.EEG9.Properties.Strings.WizardDlg_Page_InputSettings +" (" +
                        ResMan.InputDefPar.ActiveSetType.ToString() + ") ";

                    if (DeviceRes != null) Info += DeviceRes.ToString();
                    else Info += " NO DEVICE SELECTED";

                    labelSettingsPageCaption.Text = Info;
                }

                if (inputConfig != null)
                {
                    ExternalApplicationMode Mode = Program.DefaultExternalAppMode;

                    inputConfig.Setup(ResMan, Program.MontageList, Config.Data.SysPar, InpCtl, Mode);

                    // Before the options dialog opens, the current referent kit, commutation and
                    // montage are written to the configuration's input parameters. When the dialog
                    // returns true, references are refreshed, ResMan takes the file name of the
                    // library's output profile if there is one, and the commutation list is
                    // repopulated.
                    inputConfig.CommutationEditAction = () =>
                    {
                        if (ParentDocForm != null)
                        {
                            var RefKit = inputConfig.GetSelectedReferentKit(false, true);
                            Config.Data.InputDefPar.SetReferentKit(RefKit);

                            Config.Data.InputDefPar.CommutationProfileFileName = inputConfig.GetCommutationProfileCompactFileName();
                            Config.Data.InputDefPar.MontageFileName = inputConfig.GetMontageCompactFileName();

                            bool CancelMsg = ParentDocForm.ShowApplicationOptions
                                    (typeof(CommutationOptionsPage), ApplicationOptionsFlags.Enable |
                                    ApplicationOptionsFlags.ShowDeviceBox | ApplicationOptionsFlags.ShowImportBtn);

                            if (CancelMsg)
                            {
                                ResMan.UpdateReferences(Config.Data.InputDefPar, Program.CommProfileList);

                                var CommX = Program.CommProfileList.OutItem as Ralvidor.ObsaNor.CommutationProfile;
                                if (CommX != null)
                                    ResMan.InputDefPar.CommutationProfileFileName = CommX.Parameters.CompactFileName;

                                inputConfig.PopulateAndSelectCommutations(true);
                            }
                        }
                    };

                    // Differs from the commutation action: selections are written even without a
                    // parent form. After a true result the montage library is re-bound to the
                    // control before its montages are repopulated.
                    inputConfig.MontageEditAction = () =>
                    {
                        var RefKit = inputConfig.GetSelectedReferentKit(false, true);
                        Config.Data.InputDefPar.SetReferentKit(RefKit);

                        Config.Data.InputDefPar.CommutationProfileFileName = inputConfig.GetCommutationProfileCompactFileName();
                        Config.Data.InputDefPar.MontageFileName = inputConfig.GetMontageCompactFileName();

                        if (ParentDocForm != null)
                        {
                            bool CancelMsg = ParentDocForm.ShowApplicationOptions
                                (typeof(MontagesOptionsPage), ApplicationOptionsFlags.Enable |
                                   ApplicationOptionsFlags.RefreshView);

                            if (CancelMsg)
                            {
                                ResMan.UpdateReferences(Config.Data.InputDefPar, Program.CommProfileList);

                                var MontX = Program.MontageList.OutItem as Ralvidor.ObsaNor.ViewComposite;
                                if (MontX != null)
                                    ResMan.InputDefPar.MontageFileName = MontX.Parameters.CompactFileName;

                                inputConfig.SetMontageLibrary(Program.MontageList);

                                inputConfig.PopulateAndSelectMontages(true);
                            }
                        }
                    };

                    // Removed again in Destroy.
                    inputConfig.EventSelectedItemChanged += new InputConfigSelectedItemChangedHandler(OnSelectedItemChanged);
                }

                if (channelConfig != null)
                {
                    // Channel filter choices come from the filter options that the system
                    // parameters mark as active.
                    var FOpts = Config.Data.SysPar.GetActiveFiltersOptions();
                    channelConfig.Setup(ResMan, FOpts, ChnCtl);
                }
            }
            finally
            {
                tableLayoutMain.ResumeLayout(true);
                this.ResumeLayout(true);

                ControlsUpdating = false;
            }

            // Buttons are refreshed after ControlsUpdating has been cleared.
            UpdateButtons();
        }

        public override bool CheckSettings(bool ShowMessagesEnabled)
        {
            if (DebugMode) { }

            // Only referent index 0 is checked.
            int Index = 0;

            var InputX = ResMan.EngageInput(InputDataType.EEG, EngageInputMode.Device, false);
            var CProf = Program.CommProfileList.GetLibraryItem_ByFileName(ResMan.InputDefPar.CommutationProfileFileName, false);

            var DeviceRes = ResMan.GetMainMasterEngagedResource();

            var RefKitX = ResMan.GetCurrentReferentKit();
            ReferentOperationMode RMode = RefKitX.GetMode(Index);

            // These two modes mark a referent index error, so the settings are rejected; the
            // message appears only when messages are enabled.
            if (RMode == ReferentOperationMode.CalcErrorArrayIndex
                || RMode == ReferentOperationMode.ReferentArrayIndexError)
            {
                if (ShowMessagesEnabled)
                {
                    // Buttons are refreshed before the error message is shown.
                    ParentDlg.UpdateButtons();

                    ErrorManager.ProcessError(EEG9ErrorCode.InputParameters_InvalidReferentIndex, ExtentionButtons.None);
                }
                return false;
            }

            // The compatibility check runs only when the stored commutation profile name is found
            // in the library; otherwise the settings pass.
            if (CProf != null)
            {
                ReferentOperationMode NewRMode = ResourceCommon.ValidateReferentOperationMode
                        (Config.Data.InputDefPar, RMode, DeviceRes, Index, CProf, ReferentOverrideFlags.None);

                // Validation returns the mode the profile allows. Example: if the kit's mode is
                // kept the settings pass; if validation returns any other mode the profile and
                // referent are incompatible and false is returned.
                if (NewRMode != RMode)
                {
                    if (ShowMessagesEnabled)
                    {
                        ParentDlg.UpdateButtons();

                        ErrorManager.ProcessError(EEG9ErrorCode.CommuationProfileIncompatibleWithReferent, ExtentionButtons.None);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Both controls are used without null checks, so this must run after InitializeSettings.
        /// </summary>
        public override void TransferSettingFromControls()
        {
            if (DebugMode) { }

            var RefKit = inputConfig.GetSelectedReferentKit(false, true);
            ResMan.InputDefPar.SetReferentKit(RefKit);

            ResMan.InputDefPar.CommutationProfileFileName = inputConfig.GetCommutationProfileCompactFileName();
            ResMan.InputDefPar.MontageFileName = inputConfig.GetMontageCompactFileName();

            ResMan.InputDefPar.Speed = inputConfig.GetSpeedCode();

            // Sampling frequency and hardware gains are copied only when their editing is enabled;
            // otherwise the previous values in InputDefPar stay.
            if (inputConfig.FreqsEnabled)
                ResMan.InputDefPar.SamplingFrequency = inputConfig.GetSamplingFrequency();

            if (inputConfig.EEGGainsEnabled)
                ResMan.InputDefPar.HardGainEEG = inputConfig.GetHardGainEEG();

            if (inputConfig.PolyGainsEnabled)
                ResMan.InputDefPar.HardGainPoly = inputConfig.GetHardGainPoly();

            ResMan.InputDefPar.Sens = channelConfig.GetSensitivity();

            ResMan.InputDefPar.LowPass = channelConfig.GetLowPass();
            ResMan.InputDefPar.HighPass = channelConfig.GetHighPass();
            ResMan.InputDefPar.Notch = channelConfig.GetNotch();
        }
        #endregion Переопределенные методы базового класса

        #region Вспомогательные методы класса

        /// <summary>
        /// Layout is suspended while both controls are added and resumed in finally even if adding
        /// fails.
        /// </summary>
        private void InitializeSettings()
        {
            try
            {
                this.tableLayoutMain.SuspendLayout();

                inputConfig = new InputConfigControl();
                inputConfig.Margin = new Padding(28, 0, 14, 14);
                inputConfig.Dock = DockStyle.Fill;

                // Row 2 is an absolute 50-pixel placeholder in the designer; switching it to
                // AutoSize lets the row grow to the control. Spanning both columns covers the
                // fixed 20-pixel right column as well.
                tableLayoutMain.Controls.Add(inputConfig, 0, 2);
                tableLayoutMain.RowStyles[2].SizeType = SizeType.AutoSize;
                tableLayoutMain.SetColumnSpan(inputConfig, 2);

                channelConfig = new ChannelParamControl();
                channelConfig.Margin = new Padding(28, 0, 14, 14);

                // Row 4 gets the same AutoSize treatment for the channel control.
                tableLayoutMain.Controls.Add(channelConfig, 0, 4);
                tableLayoutMain.RowStyles[4].SizeType = SizeType.AutoSize;
                tableLayoutMain.SetColumnSpan(channelConfig, 2);
            }
            finally
            {
                this.tableLayoutMain.ResumeLayout(true);
            }
        }

        private void OnSelectedItemChanged(object sender, InputConfigSelectedItemChangedEventArgs e)
        {
            // Changes are ignored while interaction is suspended, and only commutation changes
            // act.
            if (InteractionSuspended) return;

            if (e.ItemType == InputConfigItemType.Commutation)
            {
                // All control values are written to InputDefPar before input is re-engaged, so the
                // engagement uses the new commutation.
                TransferSettingFromControls();

                var InputX = ResMan.EngageInput(InputDataType.Output, EngageInputMode.Device, false);

                // The dialog's buttons are refreshed because the new commutation can change what
                // the wizard allows.
                ParentDlg.UpdateButtons();
            }
        }

        #endregion Вспомогательные методы класса

        #region Вспомогательные методы для конструктора

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components, then lets the base page dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: six rows, with auto-sized rows 0, 1 and 3 for the caption and
        /// separators, 50-pixel rows 2 and 4 for the controls added later, and a 20-pixel bottom
        /// row. GrowStyle is FixedSize, so controls must go into existing cells.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelSettingsPageCaption = new Elegant.Ui.Label();
            this.separatorInputSettings = new Elegant.Ui.Separator();
            this.separatorChannelSettings = new Elegant.Ui.Separator();
            this.tableLayoutMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.BackColor = System.Drawing.Color.Lime;
            this.tableLayoutMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutMain.CausesValidation = false;
            this.tableLayoutMain.ColumnCount = 2;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutMain.Controls.Add(this.labelSettingsPageCaption, 0, 0);
            this.tableLayoutMain.Controls.Add(this.separatorInputSettings, 0, 1);
            this.tableLayoutMain.Controls.Add(this.separatorChannelSettings, 0, 3);
            this.tableLayoutMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutMain.Location = new System.Drawing.Point(71, 96);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 6;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutMain.Size = new System.Drawing.Size(647, 544);
            this.tableLayoutMain.TabIndex = 44;
            // 
            // labelSettingsPageCaption
            // 
            this.labelSettingsPageCaption.AutoSize = false;
            this.labelSettingsPageCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelSettingsPageCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutMain.SetColumnSpan(this.labelSettingsPageCaption, 2);
            this.labelSettingsPageCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSettingsPageCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSettingsPageCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelSettingsPageCaption.ImageToTextSpace = 11;
            this.labelSettingsPageCaption.Location = new System.Drawing.Point(1, 1);
            this.labelSettingsPageCaption.Margin = new System.Windows.Forms.Padding(1);
            this.labelSettingsPageCaption.Name = "labelSettingsPageCaption";
            this.labelSettingsPageCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelSettingsPageCaption.Size = new System.Drawing.Size(645, 42);
            this.labelSettingsPageCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageInputParams_32)});
            this.labelSettingsPageCaption.TabIndex = 1;
            this.labelSettingsPageCaption.Text = "_Settings Page";
            this.labelSettingsPageCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSettingsPageCaption.UseVisualThemeForForeground = false;
            // 
            // separatorInputSettings
            // 
            this.separatorInputSettings.AutoSize = false;
            this.tableLayoutMain.SetColumnSpan(this.separatorInputSettings, 2);
            this.separatorInputSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorInputSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorInputSettings.Id = "1e90b78a-63a6-43a7-946f-fe16e4e1fd06";
            this.separatorInputSettings.Location = new System.Drawing.Point(14, 44);
            this.separatorInputSettings.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorInputSettings.Name = "separatorInputSettings";
            this.separatorInputSettings.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorInputSettings.Size = new System.Drawing.Size(619, 22);
            this.separatorInputSettings.TabIndex = 3;
            this.separatorInputSettings.Text = "_Parameters";
            // 
            // separatorChannelSettings
            // 
            this.separatorChannelSettings.AutoSize = false;
            this.tableLayoutMain.SetColumnSpan(this.separatorChannelSettings, 2);
            this.separatorChannelSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorChannelSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorChannelSettings.Id = "fe99466c-2404-4fad-8e8c-5962526ae8a9";
            this.separatorChannelSettings.Location = new System.Drawing.Point(14, 123);
            this.separatorChannelSettings.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorChannelSettings.Name = "separatorChannelSettings";
            this.separatorChannelSettings.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorChannelSettings.Size = new System.Drawing.Size(619, 22);
            this.separatorChannelSettings.TabIndex = 4;
            this.separatorChannelSettings.Text = "_Parameters";
            // 
            // WizardInputParametersPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Blue;
            this.Controls.Add(this.tableLayoutMain);
            this.Name = "WizardInputParametersPage";
            this.Size = new System.Drawing.Size(770, 701);
            this.tableLayoutMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Вспомогательные методы для конструктора
    }
}
