/*
 * Runs the impedance step of the wizard for a device built into the input path. Starting the
 * device switches the parent document's input on and copies the running device's parameter status
 * into the wizard's device description. It then recomputes the joint types and affected electrode
 * UIDs of the matching montage and starts a periodic refresh of the head control. Stopping
 * reverses this and resets the banner and the error display. Impedance commands forward
 * critical-state and threshold bits to the base handlers, and stop bits run a shutdown on the UI
 * synchronization context.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

using Ralvidor.EEG9.Managers;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Hardware;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    // Интегрированная страница управления импедансом
    internal class WizardImpIntegratedPage : WizardImpPage
    {
        #region Поля класса

        /// <summary>
        /// Designer container; released in Dispose only when disposing is true and it was created.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion Поля класса

        #region Конструктор класса

        /// <summary>
        /// Builds only the designer layout and does not assign layoutPanel, unlike the constructor
        /// that takes page parameters.
        /// </summary>
        public WizardImpIntegratedPage()
        {
            InitializeComponent();
        }

        public WizardImpIntegratedPage(WizardPageParameters Pars) : base(Pars)
        {
            InitializeComponent();

            // tableLayoutMain is not declared in this class, so the inherited table is handed to
            // the base page as its layout panel.
            layoutPanel = tableLayoutMain;
        }

        #endregion Конструктор класса

        #region Переопределенные методы класса-предка

        /// <summary>
        /// Base localization runs first, then this page's caption and separator text are set.
        /// </summary>
        protected override void Localize()
        {
            base.Localize();

            labelImpedancePageCaption.Text = Ralvidor.EEG9.Properties.Strings.WizardDlg_Page_Impedance;

            separatorImpedanceValues.Text = Ralvidor.EEG9.Properties.Strings.WizardDlg_separatorImpedanceValues;
            // Repaints the separator so the new caption shows at once.
            separatorImpedanceValues.Invalidate();
        }

        /// <summary>
        /// Rebuilds the head control's layers and binds it to the current resource manager. It then
        /// deploys the impedance electrode space in Auto mode, and finally passes the banner text
        /// and the resulting commutation profile to UpdateImpedanceControlMode.
        /// </summary>
        protected override void UpdateImpedanceControlBannerState(string BannerText)
        {
            Ralvidor.ObsaNor.CommutationProfile CProf = null;
            Ralvidor.ObsaNor.ViewComposite Montage = null;
            string MontageFileName = null;

            // With no resource manager the file name stays null for the lookup below.
            if (ResMan != null) MontageFileName = ResMan.InputDefPar.MontageFileName;
            Montage = Program.MontageList.GetLibraryItem_ByFileName(MontageFileName, false);

            if (ImpHeadControl != null)
            {
                ImpHeadControl.CreateLayers_();

                ImpHeadControl.SetResourceManager(ResMan);

                // CProf is passed by ref so the deployment can supply the profile the banner
                // update receives; it stays null when there is no head control.
                ImpHeadControl.DeployImpedanceElectrodeSpace(EngageInputMode.Auto, ref CProf);
            }

            UpdateImpedanceControlMode(BannerText, CProf);
        }

        protected override void StartDevice()
        {
            // Works only from an idle controller; a busy one makes this call a no-op.
            if (!Program.DeviceController.IsIdle) return;

            // The connecting banner is shown before the blocking input switch below.
            UpdateImpedanceControlBannerState(Ralvidor.EEG9.Properties.Strings.WizardDlg_ImpedanceState_Connect);

            Thread.Sleep(200);

            Program.DeviceController.SetDefaultInputParameters(InputDataType.EEG);
            Program.DeviceController.CaptureEEGWindowMode = false;
            Program.DeviceController.ReanimateInputEnabled = false;


            // Captured before input starts so the running device's status can be copied into it
            // afterwards.
            var DevDescr0 = ParentDlg.GetCurrentDeviceDescription();

            // The wait cursor covers the input switch, and finally restores it even if
            // SwitchInputState throws.
            try
            {
                Cursor = Cursors.WaitCursor;

                if (ParentDocForm != null)
                {
                    ParentDocForm.SwitchInputState(true, false, true);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // A controller that is busy after the switch means input started, so InputFailed is
            // true only when it did not become busy.
            InputFailed = !Program.DeviceController.IsBusy;


            // Stays null on success, so the banner update after this block shows no message; it
            // carries the no-connection text only on failure.
            string BannerText = null;

            if (Program.DeviceController.IsBusy)
            {
                var DevDescr1 = Ralvidor.EEG9.Managers.ResourceCommon.GetMainDeviceDescriptionsFromInputDevices();

                if (DevDescr1 != null)
                {
                    // Stores a clone of the running device's status in the wizard's own
                    // description, not the device's instance.
                    if (DevDescr1.ParamStatus != null)
                        DevDescr0.ParamStatus = DevDescr1.ParamStatus.Clone() as
                            InternalParametersStatus;

                    var Res = DevDescr1.Resource as Resource_MultiChannel;

                    // Picks the montage that fits the engaged input, its commutation, the device
                    // resource and the default input parameters.
                    var View = Program.MontageList.GetAppropriateMontage
                        (ResMan.EngagedInput, ResMan.EngagedInput.Commutation, Res,
                            Config.Data.InputDefPar, true, true);

                    var RefKit = ResMan.EngagedInput.GetReferentKitWithRefStates();

                    // Each channel's joint type is recomputed from its UID and reference UID
                    // against the referent kit with reference states.
                    foreach (Ralvidor.ObsaNor.ViewCompositeChannel Chn in View.Channels)
                        Chn.JointType = Ralvidor.ObsaNor.Session.GetJointType
                            (ResMan.EngagedInput, Chn.UID, Chn.REF_UID, RefKit, false, false);

                    var UIDs = Ralvidor.ObsaNor.Session.GetAffectedUIDList(ResMan.EngagedInput, View, false, true, true);

                    var RMode = RefKit.GetMainMode();

                    // Pushes the affected UIDs and the kit's main referent mode to the device
                    // controller's impedance element attributes.
                    DeviceController.UpdateImpedanceElementAttributes(Res, UIDs, RMode, true);
                }
            }
            else
            {
                BannerText = Ralvidor.EEG9.Properties.Strings.WizardDlg_ImpedanceState_NoConnection;
            }

            UpdateImpedanceControlBannerState(BannerText);

            if (Program.DeviceController.IsBusy && ImpHeadControl != null)
            {
                // Periodic head-control refresh starts only when input is running; it runs on this
                // page's synchronization context with a period argument of 100.
                ImpHeadControl.StartUpdateTask(this.SyncContext, 100);
            }

            UpdateButtons();
        }

        protected override void StopDevice()
        {
            // The refresh task stops first so the head control is not updated while input is being
            // switched off.
            if (ImpHeadControl != null) ImpHeadControl.StopUpdateTask();

            UpdateImpedanceControlBannerState(Ralvidor.EEG9.Properties.Strings.WizardDlg_ImpedanceState_Disconnect);

            var DevDescr0 = ParentDlg.GetCurrentDeviceDescription();

            if (Program.DeviceController.IsBusy)
            {
                // Error state is taken from the controller only when it was still busy.
                InputFailed = (Program.DeviceController.ErrorCode != GeneralCommandResult.Error_OK);

                try
                {
                    Cursor = Cursors.WaitCursor;

                    if (ParentDocForm != null)
                    {
                        ParentDocForm.SwitchInputState(false, false, true);
                    }

                    // Parameter status is copied from the first device in the controller's list,
                    // and only when that list has entries.
                    if (DevDescr0 != null && Program.DeviceController.DeviceList != null
                                            && Program.DeviceController.DeviceList.Count > 0)
                    {
                        var Res = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Resource as Resource_MultiChannel;

                        if (Program.DeviceController.DeviceList[0].ActiveDeviceDescription.ParamStatus != null)
                            DevDescr0.ParamStatus = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.ParamStatus.
                                Clone() as InternalParametersStatus;
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }

            // Ends on the no-connection banner whatever the outcome above.
            UpdateImpedanceControlBannerState(Ralvidor.EEG9.Properties.Strings.WizardDlg_ImpedanceState_NoConnection);

            // Clears the error display.
            ErrorControl.UpdateStateEx(false, "", false, false, "", null);
        }

        protected override void ProcessImpedanceCommand(ImpedanceCommand Cmd, int ThresholdValue, ImpedanceCriticalStates CriticalStates)
        {
            // Critical-state and threshold bits are acted on only when some StateMask bit is set.
            if ((int)(Cmd & ImpedanceCommand.StateMask) > 0)
            {
                if ((int)(Cmd & ImpedanceCommand.CriticalMask) > 0)
                {
                    CriticalChange(CriticalStates);
                }

                if ((int)(Cmd & ImpedanceCommand.ThresholdMask) > 0)
                {
                    ThresholdChange(ThresholdValue);
                }
            }

            // A StopDevice bit takes precedence over StopInput. Both paths mark ReadError and
            // stop, but Post returns at once, while Send blocks the caller until the UI thread has
            // finished.
            if ((int)(Cmd & ImpedanceCommand.StopDevice) > 0)
            {
                SyncContext.Post((x) =>
                {
                    // ReadError is set before StopDevice so the following button update sees it.
                    CurrentCriticalStates = ImpedanceCriticalStates.ReadError;

                    StopDevice();

                    UpdateButtons();
                }, null);
            }
            else if ((int)(Cmd & ImpedanceCommand.StopInput) > 0)
            {
                SyncContext.Send((x) =>
                {
                    CurrentCriticalStates = ImpedanceCriticalStates.ReadError;

                    StopDevice();

                    UpdateButtons();
                }, null);
            }
        }

        #endregion Переопределенные методы класса-предка

        #region Служебные методы для панели конструктора

        /// <summary>
        /// Disposes designer components, then lets the base page dispose.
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
        /// Designer-generated layout; edits here are overwritten by the form designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WizardImpIntegratedPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Blue;
            this.Name = "WizardImpedancePage";
            this.ResumeLayout(false);

        }

        #endregion Служебные методы для панели конструктора
    }
}
