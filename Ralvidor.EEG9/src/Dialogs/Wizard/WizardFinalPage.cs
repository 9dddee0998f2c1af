/*
 * Shows the last wizard step: a short patient summary, the connected device's characteristics and,
 * in the Ambulatory and both Biofeedback modes, a small settings block. Initialize inserts a
 * DeviceCharacteristics control into row 4 of the main table and moves the designer-built settings
 * table into row 6. BeforeEnter refreshes the summary and device data from the parent dialog, then
 * UpdateButtons copies the stored settings into the checkboxes. The checkbox click handlers write
 * to ResMan.InputDefPar or Config.Data and then re-sync through UpdateButtons. ControlsUpdating is
 * held true while code rather than the user changes controls.
 */
using System;
using System.Windows.Forms;
using Ralvidor.Hardware;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Elegant.Ui;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    internal partial class WizardFinalPage : WizardPage
    {
        #region Variables
        /// <summary>
        /// Row of tableLayoutMain that receives the characteristics control. The row above it, 3,
        /// holds separatorHardwareData.
        /// </summary>
        private const Int32 CharsRowIndex = 4;

        /// <summary>
        /// Created in InitializeCharacteristicsFinal, so it stays null until Initialize runs;
        /// TuneViewInternal checks for that.
        /// </summary>
        private DeviceCharacteristics FinalChars;
        #endregion Variables

        public WizardFinalPage() : base() { InitializeComponent(); }

        public WizardFinalPage(WizardPageParameters Pars) : base(Pars)
        {
            InitializeComponent();

            // InitSettingsControls places the settings table through layoutPanel, so it must point
            // at the main table before Initialize.
            layoutPanel = tableLayoutMain;

        }

        internal override void Initialize(WizardDlg ParentDlg)
        {
            base.Initialize(ParentDlg);

            InitializeCharacteristicsFinal();

            InitSettingsControls();

        }

        /// <summary>
        /// Инициализация общих для режимов тренинга и анализа кнопок 
        /// </summary>
        protected void InitSettingsControls()
        {

            try
            {
                this.SuspendLayout();
                layoutPanel.SuspendLayout();

                tableLayoutSettings.Dock = DockStyle.Fill;
                tableLayoutSettings.Margin = new Padding(14, 0, 14, 7);

                // Ambulatory shows only the auto-start box. BiofeedbackPrimary shows the
                // calibration box disabled, and BiofeedbackSecondary shows it enabled. Any other
                // mode hides the whole settings table.
                checkBoxAutoMonitoring.Visible = GlobalMode == WizardGlobalMode.Ambulatory;

                checkBoxUseOldCalibration.Visible = (GlobalMode == WizardGlobalMode.BiofeedbackPrimary || GlobalMode == WizardGlobalMode.BiofeedbackSecondary);
                checkBoxUseOldCalibration.Enabled = GlobalMode == WizardGlobalMode.BiofeedbackSecondary;

                tableLayoutSettings.Visible = GlobalMode == WizardGlobalMode.Ambulatory
                    || GlobalMode == WizardGlobalMode.BiofeedbackPrimary
                    || GlobalMode == WizardGlobalMode.BiofeedbackSecondary;

                // The designer put the settings table directly on the page. This moves it into row
                // 6 of the main table across both columns. That row was a fixed 43 pixels and
                // becomes AutoSize, so its height follows the visible checkboxes.
                layoutPanel.Controls.Add(tableLayoutSettings, 0, 6);
                layoutPanel.SetColumnSpan(tableLayoutSettings, 2);
                layoutPanel.RowStyles[6].SizeType = SizeType.AutoSize;

            }
            finally
            {
                layoutPanel.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Настройка визуальных элементов. Вызывается во время раскладки лэйаута WizardDlg
        /// </summary>
        public override void TuneViewInternal()
        {
            if (FinalChars != null)
            {
                FinalChars.TuneView();
            }
        }

        #region Page and Child Controls Initialization and Localization
        protected override void Localize()
        {
            // Only the two biofeedback modes replace the banner caption; every other mode keeps
            // the designer text.
            switch (ParentDlg.GlobalMode)
            {
                case WizardGlobalMode.BiofeedbackPrimary:
                    labelFinalBannerPageCaption.Text = Strings.WizardDlg_Page_Final;
                    break;

                case WizardGlobalMode.BiofeedbackSecondary:
                    labelFinalBannerPageCaption.Text = Strings.WizardDlg_Page_Final;
                    break;
            }

            separatorPatientInfo.Text = Strings.WizardDlg_separatorPatientInfo;
            separatorPatientInfo.Invalidate();

            separatorHardwareData.Text = Strings.CaseInformationDlgEx_separatorSessionHardware;
            separatorHardwareData.Invalidate();

            separatorOtherSettings.Text = Strings.AmbulatoryWizardDlg_separatorOtherSettings;
            separatorOtherSettings.Invalidate();

            checkBoxAutoMonitoring.Text = Strings.AmbulatoryWizardDlg_AutoMonitoring_Text;
            // Auto-start reuses its caption as the tooltip, while the calibration box has its own
            // tip string.
            checkBoxAutoMonitoring.ScreenTip.Text = Strings.AmbulatoryWizardDlg_AutoMonitoring_Text;

            checkBoxUseOldCalibration.Text = Strings.AmbulatoryWizardDlg_UseOldCalibration_Text;
            checkBoxUseOldCalibration.ScreenTip.Text = Strings.AmbulatoryWizardDlg_UseOldCalibration_Tip;

        }

        protected override void ResizeControls()
        {
            SizingAndSpacing.SetCheckBoxWidth(checkBoxAutoMonitoring);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxUseOldCalibration);
        }

        /// <summary>
        /// Инициализация параметров комплекса оборудования устройства
        /// </summary>
        private void InitializeCharacteristicsFinal()
        {
            FinalChars = new DeviceCharacteristics();
            FinalChars.Margin = new Padding(28, 0, 14, 7);
            FinalChars.Dock = DockStyle.Fill;
            tableLayoutMain.Controls.Add(FinalChars, 0, CharsRowIndex);
            tableLayoutMain.SetColumnSpan(FinalChars, 2);
            // Row 3 is the hardware separator and row 4 the characteristics; the designer gave row
            // 4 a fixed 26 pixels. Both rows become AutoSize so they fit their content.
            tableLayoutMain.RowStyles[CharsRowIndex - 1].SizeType = SizeType.AutoSize;
            tableLayoutMain.RowStyles[CharsRowIndex].SizeType = SizeType.AutoSize;
        }
        #endregion Page and Child Controls Initialization

        #region Helpers

        public override void BeforeEnter()
        {
            try
            {
                ControlsUpdating = true;
                this.SuspendLayout();
                tableLayoutMain.SuspendLayout();

                UpdatePatDataBrief();

                Ralvidor.Hardware.DeviceDescription Descr = ParentDlg.GetCurrentDeviceDescription();

                // Returning here still runs the finally block but skips UpdateButtons below. The
                // characteristics and formula label also keep their earlier content.
                if (Descr == null)
                {
                    // There are no device description existent so all characteristics values will be not defined.
                    return;
                }

                UpdateCharacteristicsFinal(Descr);
                labelResultFormula.Text = "";

            }
            finally
            {
                tableLayoutMain.ResumeLayout();
                this.ResumeLayout();
                ControlsUpdating = false;
            }

            UpdateButtons();
        }

        private void checkBoxAutoMonitoring_Click(Object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            // UpdateButtons then reads this value back into the checkbox.
            ResMan.InputDefPar.AutoStartInput = checkBoxAutoMonitoring.Checked;
            UpdateButtons();
        }

        private void checkBoxUseOldCal_Click(Object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            // Only Secondary mode stores the flag. In Primary the box is disabled, and
            // UpdateButtons forces it unchecked.
            if (GlobalMode == WizardGlobalMode.BiofeedbackSecondary )
            {
                Config.Data.ProcCalcPar.BioFeedbackPar.UsePreviousCalibration = checkBoxUseOldCalibration.Checked;
            }

            UpdateButtons();
        }

        public override void UpdateButtons()
        {
            try
            {
                ControlsUpdating = true;

                // When BioFeedbackPar is null, the calibration checkbox keeps whatever state it
                // had.
                checkBoxAutoMonitoring.Checked = ResMan.InputDefPar.AutoStartInput;

                if (Config.Data.ProcCalcPar.BioFeedbackPar != null)
                {

                    if (GlobalMode == WizardGlobalMode.BiofeedbackSecondary)
                    {
                        checkBoxUseOldCalibration.Checked = Config.Data.ProcCalcPar.BioFeedbackPar.UsePreviousCalibration;
                    }
                    else
                    {
                        checkBoxUseOldCalibration.Checked = false;
                    }
                }
            }
            finally
            {
                ControlsUpdating = false;
            }
        }

        protected void UpdatePatDataBrief()
        {
            // A null or empty summary falls back to the no-data text.
            String Brief = patInfo.GetPatientDescription(ResMan.session, false);
            if (!String.IsNullOrEmpty(Brief))
            {
                labelPatDataBrief.Text = Brief;
            }
            else
            {
                labelPatDataBrief.Text = Strings.CaseInformationDlgEx_NoData_Text;
            }
        }

        /// <summary>
        /// Заполнение визуальных элементов данными полного набора параметров, передаваемых от устройства
        /// </summary>
        /// <param name="dLink"></param>
        /// <remarks>Visualization of all parameters bundle, generated by device</remarks>
        protected void UpdateCharacteristicsFinal(IDeviceDescriptionLink dLink)
        {
            try
            {
                tableLayoutMain.SuspendLayout();

                // The property types form a flag mask: start from every type and clear single
                // bits.
                DevicePropertyType Types = DevicePropertyType.All;

                // Исключаем из показов параметр downsampling, так как в прошлых версиях он приводил к обвальному  результату.
                Types &= ~DevicePropertyType.DownSampling;
                if (dLink != null)
                {
                    FinalChars.Show(dLink, Types);
                }

                // With a link, both the separator and the characteristics are shown; with null,
                // Show is skipped and both are hidden. BeforeEnter returns before it could pass
                // null, so from there both are always shown.
                separatorHardwareData.Visible = FinalChars.Visible = (dLink != null);
            }
            finally
            {
                // The true argument lays out the table at once, so the new characteristics rows
                // are sized before the page is displayed.
                tableLayoutMain.ResumeLayout(true);
            }
        }
        #endregion Helpers
    }
}
