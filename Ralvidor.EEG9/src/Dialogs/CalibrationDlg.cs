/*
 * Runs the calibration dialog, which edits a per-channel profile of offsets, gains and impedance
 * gains and moves it between files, device memory, the running device and the configuration.
 * Initialize, called from Shown, loads the dialog settings into Pars and a cloned profile. Each
 * handler then changes Pars or the profile and calls UpdateTable and UpdateButtons to redraw the
 * grid and re-derive what is allowed. Fits start statistic accumulation on the device and adjust
 * the profile in EmitterStatsAccumulated, using targets that Calibrate stores in fields. Scripts
 * run on a background task and reach the dialog through Execute, which does its UI work through
 * Invoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Elegant.Ui;
using MessageBox = System.Windows.Forms.MessageBox;
using Ralvidor.Hardware;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Calibration;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.CommandManagement;

namespace Ralvidor.EEG9.Dialogs
{
    partial class CalibrationDlg: System.Windows.Forms.Form
    {
        /// <summary>
        /// Selects which profile adjustment EmitterStatsAccumulated performs once accumulation
        /// ends. None is the field's default and has no case in that switch, so a callback with
        /// None changes nothing.
        /// </summary>
        enum CalibrateParameter { None, Offset, Gain, ITGain, TSCoeff}
        /// <summary>
        /// Chooses the branch of PerformMemoryOperation: Read replaces the profile with one decoded
        /// from device memory, and Write encodes the current profile into that memory.
        /// </summary>
        enum MemoryOperation { Read, Write}
        enum SelectionAction { Select, Deselect, Invert}
        /// <summary>
        /// Gallery value type that pairs a channel set with the action to apply to it, in the same
        /// GalleryValue form as the other gallery sources.
        /// </summary>
        struct ChannelSelectionOption
        {
            public SelectionChannelSet ChannelSet;
            public SelectionAction SelAction;
            public ChannelSelectionOption(SelectionChannelSet ChannelSet, SelectionAction SelAction)
            {
                this.ChannelSet = ChannelSet;
                this.SelAction = SelAction;
            }
        }
        /// <summary>
        /// Owner document form; it supplies the active EEG window and the command controller whose
        /// MON, REC and STOP commands start input, toggle recording and stop input.
        /// </summary>
        DocumentForm form;
        /// <summary>
        /// Working copy of the calibration profile that every action edits. Edits reach the device
        /// or the configuration only through ApplyCalibrationProfile, which hands out a clone. When
        /// it is null, the grid is hidden and the No Data label is shown.
        /// </summary>
        CalibrationProfile profile;
        /// <summary>
        /// Dialog settings such as window bounds, fit times, targets, impedance mode and default
        /// folders, taken as a clone of the configured ones. They are written back on every close
        /// through Finalize. The field is null until Initialize runs from the Shown event.
        /// </summary>
        CalibrationParameters Pars;
        // Calibration script management
        CalibrationScriptManager ScriptMan;
        // Double Thread Controller (Calibration UI thread and Input thread)
        BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();
        // ***********************
        bool SelectionEnabled;
        // **********************
        bool UpdatingControls;
        // **********************
        CalibrationTable table;
        // ***********
        CalibrateParameter CalParam;
        /// <summary>
        /// First target for the profile adjustment: the amplitude for gain, the test signal target,
        /// or the R target for impedance gain. Calibrate stores it here because the accumulation
        /// callback takes no arguments.
        /// </summary>
        float TargetValue1;
        /// <summary>
        /// Second target, read only by the impedance gain adjustment; it holds the NR value set by
        /// the mode toggles, 0 or 10.
        /// </summary>
        float TargetValue2;
        /// <summary>
        /// When true, the accumulation callback redraws the table and buttons through Invoke.
        /// Ribbon buttons pass true; script commands pass false and do the refresh from Execute
        /// instead.
        /// </summary>
        bool UpdateFeedBackEnabled;

        // ***********
        BindingList<GalleryValue<CalibrationScript>> ScriptGallerySource = new BindingList<GalleryValue<CalibrationScript>>
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };

        /// <summary>
        /// Bindable list of channel selection options, with edit, add and remove allowed like the
        /// other gallery sources.
        /// </summary>
        BindingList<GalleryValue<ChannelSelectionOption>> SelectionGallerySource = new BindingList<GalleryValue<ChannelSelectionOption>>
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };

        /// <summary>
        /// Interval choices in milliseconds. PopulateSelectors fills it with five values from 1000
        /// to 20000, and the selected value becomes every fit duration.
        /// </summary>
        BindingList<GalleryValue<float>> IntervalGallerySource = new BindingList<GalleryValue<float>>
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };

        /// <summary>
        /// Display modes for the derivation panel; a choice made by the user is stored in
        /// Pars.DerPanelInfoMode.
        /// </summary>
        BindingList<GalleryValue<DerivationPanelInfoValueMode>> DerPanelModelGallerySource = new BindingList<GalleryValue<DerivationPanelInfoValueMode>>
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove= true
        };


        // ************
        public CalibrationDlg(DocumentForm form)
        {
            this.form = form;
            // InitializeComponent must run first, because every statement below touches controls
            // it creates.
            InitializeComponent();

            // **** hide script buttons not implemented yet
            splitButtonRunScript.Visible = false;
            toggleButtonScriptPanel.Visible = false;
            separatorScript.Visible = false;
            // ***********
            ribbonGroupInterval.Visible = false;
            // The interval and selection groups and the script panel start hidden, and nothing in
            // this class makes them visible again.
            ribbonGroupSelection.Visible = false;
            panelScript.Visible = false;

            // Opens on the Main tab, so SelectionEnabled stays false until the user switches to
            // the Accurate tab.
            ribbonCalibration.CurrentTabPage = ribbonTabPageMain;

            // Binding the galleries to the BindingLists lets later Populate calls refill them
            // through the lists; item tooltips read each value's UserValue property.
            galleryScript.DataSource = ScriptGallerySource;
            galleryScript.ItemTooltipTextPropertyName = "UserValue";
            galleryInterval.DataSource = IntervalGallerySource;
            galleryInterval.ItemTooltipTextPropertyName = "UserValue";
            galleryDerPanelMode.DataSource = DerPanelModelGallerySource;
            galleryDerPanelMode.ItemTooltipTextPropertyName = "UserValue";

            // Localize overwrites the designer captions, so a caption edited in the designer is
            // replaced here at run time.
            Localize();
            // ************************
            SelectionEnabled = false;
            // ***********
            ScriptMan = new CalibrationScriptManager(this);
            // ******************
            CreateTable();
            // ***********
            buttonScriptPanelClose.SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Replaces the designer captions with Russian ones. The file dialog titles set here are
        /// set again in LoadFromFileDlg and SaveToFileDlg before each use.
        /// </summary>
        private void Localize()
        {
            this.Text    = "Калибровка";

            ribbonTabPageMain.Text   = "Главная";
            ribbonTabPageCal.Text = "Точная настройка";

            ribbonGroupScript.Text = "Сценарий калибровки";
            ribbonGroupFile.Text = "Файл";
            ribbonGroupMemory.Text = "Память";
            ribbonGroupMisc.Text = "Дополнительно";

            ribbonGroupEEGInput.Text = "ЭЭГ сигнал";
            ribbonGroupITInput.Text = "Сигнал контроля сопротивления";
            ribbonGroupTSInput.Text = "Тестовый сигнал";
            ribbonGroupInputControl.Text = "Управление";
            ribbonGroupLFF.Text = "ФНЧ";
            ribbonGroupView.Text = "Панель";
            labelHz.Text = "Гц";

            dlgOpenFile.Title = "Открыть калибровочный файл";
            dlgSaveFile.Title = "Сохранить калибровочный файл";

            // ***********
            buttonOpen.Text        = "Открыть";
            buttonSave.Text = "Сохранить";
            // *********
            buttonReadMemory.Text = "Прочитать";
            buttonWriteMemory.Text = "Записать";
            // **************
            splitButtonReset.Text = "Сбросить";
            buttonResetOffset.Text = "Сбросить смещения";
            buttonResetGain.Text = "Сбросить усиления";
            buttonResetITGain.Text = "Сбросить усиления для КС";
            buttonResetToZero.Text = "Обнулить";
            // ***************
            toggleButtonRec.Text = "Запись";
            buttonStop.Text = "Стоп";
            // ***************
            buttonFitOffset.Text = "Откалибровать смещение";
            splitButtonFitGain.Text = "Откалибровать усиление";
            splitButtonFitITGain.Text = "Откалибровать импеданс";
            buttonFitTestSignal.Text = "Откалибровать тестовый сигнал";
            // ***********
            buttonEEGInputStart.Text = "Старт";
            buttonITInputStart.Text = "Старт";
            buttonTSInputStart.Text = "Старт";
            // ***********
            toggleButtonRFitToZero.Text = "0 кОм";
            toggleButtonRFitTo10.Text = "10 кОм";
            // The third impedance toggle is captioned as 10 + 10 kOhm, while its handler sets an R
            // target of 20 and an NR target of 10.
            toggleButtonRFitTo30.Text = "10 + 10 кОм";
            // *************
            buttonOK.Text        = "OK";
            buttonCancel.Text    = "Отмена";
            buttonApply.Text = "Применить";
        }

        /// <summary>
        /// Loading is deferred to Shown instead of the constructor. Until then Pars and profile are
        /// null, so anything that reads them depends on this call having run.
        /// </summary>
        private void CalibrationDlg_Shown(object sender, EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Always returns a validated object: a clone of the configured calibration parameters, or
        /// a fresh default set when none are configured. The dialog edits this result, and Finalize
        /// stores a clone of it back.
        /// </summary>
        private Ralvidor.Parameters.CalibrationParameters GetCalibrationParameters()
        {
            Ralvidor.Parameters.CalibrationParameters res = null;
            if (Config.Data.SysPar.CalibrationPar != null)
            {
                res = Config.Data.SysPar.CalibrationPar.Clone() as CalibrationParameters;
            }
            else
            {
                res = new CalibrationParameters();
            }
            res.Validate();
            return res;
        }

        private void Initialize()
        {
            Pars = GetCalibrationParameters();
            
            this.SuspendLayout();
            // A stored width or height of zero or less means no bounds were saved yet, so the
            // dialog starts at 100,100 with a size of 700 by 500.
            if (Pars.Width <= 0 || Pars.Height <= 0)
            {
                Pars.Left = 100;
                Pars.Top = 100;
                Pars.Width = 700;
                Pars.Height = 500;
            }
            // The 600 by 500 Limits rectangle goes to WindowPlacementHelper together with the
            // stored bounds. The returned rectangle is written to both Pars and the form, so the
            // next Finalize saves the adjusted bounds.
            Rectangle Limits = new Rectangle(0, 0, 600, 500);
            Rectangle R = WindowPlacementHelper.GetWindowRectangle(new Rectangle(Pars.Left, Pars.Top, Pars.Width, Pars.Height), Limits);
            Pars.Left = R.Left;
            Pars.Top = R.Top;
            Pars.Width = R.Width;
            Pars.Height = R.Height;
            this.Left = Pars.Left;
            this.Top = Pars.Top;
            this.Width = Pars.Width;
            this.Height = Pars.Height;
            // ******************************
            // *** get profile

            profile = null;
            // The profile comes from the running device's active calibration if there is one, else
            // from the temporary profile left by an earlier apply made without a device, else from
            // an empty profile. The first two are taken through Clone.
            if (Program.DeviceController.IsBusy)
            {
                // Here, as in the other device lookups of this class, only the first entry of
                // DeviceList is consulted.
                profile = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Calibration.Clone() as CalibrationProfile;
            }
            else if (Config.Data.TemporaryCalProfile != null)
            {
                profile = Config.Data.TemporaryCalProfile.Clone() as CalibrationProfile;
            }
            if (profile == null)
            {
                profile = new CalibrationProfile();
            }
            // GetResource returns the running device's resource, or the first configured device's
            // resource, or null; profile.Organize is then called with it.
            Resource_MultiChannel res = GetResource();
            profile.Organize(res,false,true);

            // Default scripts are created before the selectors are filled, because
            // PopulateSelectors lists ScriptMan.ScriptList. Adopting null leaves no script
            // selected at start.
            ScriptMan.CreateDefaultScripts();
            ScriptMan.AdoptScript(null);
            // *******
            PopulateSelectors();
            PopulateScriptTable();
            // ****
            UpdateScriptTable();
            // *************
            UpdateSelectors();
            // ***********
            UpdateTable(true);
            // Buttons are refreshed last, so their enabled states reflect the profile that was
            // just loaded.
            UpdateButtons();
            // ********
            this.ResumeLayout();
        }

        /// <summary>
        /// With Apply, the profile is pushed out and the active EEG window is redrawn. In every
        /// case the current window bounds go into Pars, and a clone of Pars replaces the configured
        /// calibration parameters.
        /// </summary>
        private void Finalize(bool Apply)
        {
            if (Apply)
            {
                // ***********
                ApplyCalibrationProfile();

                EEGWindow w = form.ActiveDocumentWindow as EEGWindow;
                if (w != null)
                {
                    Session s = w.GetBoundSession();
                    // Refreshes the display and all derivation types of the active window after
                    // the profile has been applied.
                    w.ComplexUpdate(PlotViewUpdateMode.Display, DashboardUpdateMode.None, DerivationsUpdateMode.AllTypes);
                }
            }
            // ****
            Pars.Left = this.Left;
            Pars.Top = this.Top;
            Pars.Width = this.Width;
            Pars.Height = this.Height;
            // Stored as a clone, matching GetCalibrationParameters, which also takes a clone on
            // the way in.
            Config.Data.SysPar.CalibrationPar = Pars.Clone() as CalibrationParameters;
        }

        /// <summary>
        /// Called right after input starts, so the table shows the calibration of the device that
        /// is now running instead of the copy taken in Initialize. The device's own resource is
        /// passed to Organize.
        /// </summary>
        private void UpdateProfileFromDevice()
        {
            Resource_MultiChannel R = null;
            if (Program.DeviceController.IsBusy)
            {
                R = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Resource as Resource_MultiChannel;
                profile = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Calibration.Clone() as CalibrationProfile;
            }
            // Logs the version of the profile just taken from the device to the console.
            Console.WriteLine("Update profile from device. Version: " + profile.Parameters.Version.ToString());
            profile.Organize(R, false, true);
        }

        /// <summary>
        /// Hands out a clone, so the dialog keeps editing its own copy. With a running device the
        /// clone goes to DeviceController and the method returns early, leaving the temporary
        /// profile in Config unchanged. Otherwise the clone becomes
        /// Config.Data.TemporaryCalProfile, which Initialize picks up next time when no device is
        /// busy.
        /// </summary>
        private void ApplyCalibrationProfile()
        {
            if (profile == null) return;
            CalibrationProfile _profile = profile.Clone() as CalibrationProfile;
            if (Program.DeviceController.IsBusy)
            {
                Program.DeviceController.AdoptСalibrationProfile(Program.DeviceController.DeviceList[0], _profile);
                return;
            }
            Config.Data.TemporaryCalProfile = _profile;
        }

        /// <summary>
        /// SelectionEnabled is true only on the Accurate tab. The table is rebuilt because
        /// Restructure takes that flag.
        /// </summary>
        private void ribbonCalibration_CurrentTabPageChanged(object sender, EventArgs e)
        {
            SelectionEnabled = (ribbonCalibration.CurrentTabPage == ribbonTabPageCal);
            UpdateTable(true);

        }


        /// <summary>
        /// Re-derives every control's enabled and pressed state from device state, script progress,
        /// the profile and the active session. UpdatingControls stays raised the whole time, so
        /// PressedChanged handlers fired by these assignments return early instead of acting as
        /// user clicks. The finally block clears the flag even if a lookup throws.
        /// </summary>
        private void UpdateButtons()
        {
            try
            {
                UpdatingControls = true;
                // **** Device states
                bool IdleState = Program.DeviceController.IsIdle;
                bool Accumulating = false;
                if (!IdleState)
                {
                    // Accumulating is true while a fit is collecting statistics on the device;
                    // most editing commands are disabled while it holds.
                    Accumulating = Program.DeviceController.AssemblyLine.StatAccumulatorState == DeviceAssemblyLine.StatisticAccumulatorState.InProgress;
                }

                // ***************
                bool ProfileLoaded = profile != null;

                // A device counts as selected when the configuration lists at least one main
                // device description. Memory read and write, the script button and the input
                // starts all require it.
                bool DeviceSelected = false;
                if (Config.Data.InputDefPar.MainDevDesc != null)
                {
                    if (Config.Data.InputDefPar.MainDevDesc.Count > 0)
                    {
                        DeviceSelected = true;
                    }
                }
                splitButtonRunScript.Enabled = DeviceSelected && !Accumulating;

                toggleButtonScriptPanel.Pressed = Pars.ScriptTableVisible;

                // ************
                // **** main tab
                // ************
                buttonOpen.Enabled        = !Accumulating && !ScriptMan.InProgress;
                // Save also needs a loaded profile. Memory Read and Write additionally need the
                // device to be idle, and Write needs a profile.
                buttonSave.Enabled = !Accumulating && ProfileLoaded && !ScriptMan.InProgress;
                buttonReadMemory.Enabled = DeviceSelected && IdleState && !ScriptMan.InProgress;
                buttonWriteMemory.Enabled = DeviceSelected && IdleState && (profile != null) && !ScriptMan.InProgress;
                splitButtonReset.Enabled = !Accumulating && !ScriptMan.InProgress;
                buttonResetOffset.Enabled = !Accumulating && !ScriptMan.InProgress;
                buttonResetGain.Enabled = !Accumulating && !ScriptMan.InProgress;
                buttonResetITGain.Enabled = !Accumulating && !ScriptMan.InProgress;
                toggleButtonLock.Enabled = !ScriptMan.InProgress;
                toggleButtonLock.Pressed = Pars.CalibrationLocked;
                textBoxLFF.Enabled = !Accumulating && !ScriptMan.InProgress;
                if (ProfileLoaded)
                {
                    // textBoxLFF_TextChanged does not check UpdatingControls, so any change event
                    // raised by this assignment is handled as if the user had typed the value.
                    textBoxLFF.Text = profile.Parameters.BandCorrectionLowPass.ToString();
                }
                else
                {
                    textBoxLFF.Text = "";
                }
                labelHz.Enabled = textBoxLFF.Enabled;
                // ***************
                // *** Active Document
                // ***************

                EEGWindow w = form.ActiveDocumentWindow as EEGWindow;
                Session s = null;
                bool WindowExists = w != null;
                if (WindowExists)
                {
                    s = w.GetBoundSession();
                }
                // Input controls apply only to a live session. With no EEG window, no bound
                // session or a review session, the else branch disables every input control and
                // releases the pressed toggles.
                if (s != null && !s.IsReview)
                {
                    // ***********
                    bool IsInputAllowed = IdleState && s.Parameters.InputAllowed && w.InputAllowed;


                    // Starting input needs an idle device, a session and window that both allow
                    // input, input not already running, and no script in progress.
                    buttonEEGInputStart.Enabled = buttonITInputStart.Enabled =  buttonTSInputStart.Enabled = DeviceSelected && IsInputAllowed && !s.Parameters.Inputing && !ScriptMan.InProgress;
                    // ***************
                    toggleButtonRec.Enabled = s.Parameters.Inputing && !ScriptMan.InProgress;
                    // Record shows as pressed only while it is enabled and the shared session
                    // parameters report that recording is on.
                    toggleButtonRec.Pressed = toggleButtonRec.Enabled && s.SharedParameters.Recording;
                    // ***************
                    buttonStop.Enabled = s.Parameters.Inputing && !ScriptMan.InProgress;
                    // ***********
                    InputDataType DataType = Program.DeviceController.OverallDataType;

                    bool TestSignal = false;
                    // The test signal flag is read only from a running device and stays false
                    // while idle. The fit buttons are disabled in that state anyway by the
                    // !IdleState term.
                    if (!IdleState)
                    {
                        TestSignal = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Resource.TestSignal;
                    }
                    // Data type and test signal flag pick the fit that applies. EEG without test
                    // signal enables Offset and Gain, EEG with test signal enables Test Signal,
                    // and IT data enables IT Gain. Every fit also needs input running, no
                    // accumulation, no script and a device that is not idle.
                    buttonFitOffset.Enabled = (DataType == InputDataType.EEG) && (!TestSignal) && s.Parameters.Inputing && !Accumulating && !ScriptMan.InProgress && !IdleState;
                    splitButtonFitGain.Enabled = (DataType == InputDataType.EEG) && (!TestSignal) && s.Parameters.Inputing && !Accumulating && !ScriptMan.InProgress && !IdleState;
                    splitButtonFitITGain.Enabled = (DataType == InputDataType.IT) && (!TestSignal) && s.Parameters.Inputing && !Accumulating && !ScriptMan.InProgress && !IdleState;
                    buttonFitTestSignal.Enabled = (DataType == InputDataType.EEG) && (TestSignal == true) && s.Parameters.Inputing && !Accumulating && !ScriptMan.InProgress && !IdleState;
                    // ********************
                    toggleButtonRFitToZero.Enabled = splitButtonFitITGain.Enabled && !Accumulating && !ScriptMan.InProgress && !IdleState;
                    toggleButtonRFitTo10.Enabled = splitButtonFitITGain.Enabled && !Accumulating && !ScriptMan.InProgress && !IdleState;
                    toggleButtonRFitTo30.Enabled = splitButtonFitITGain.Enabled && !Accumulating && !ScriptMan.InProgress && !IdleState;

                    toggleButtonRFitToZero.Pressed = Pars.ITCorrectionMode == ImpedanceCorrectionMode.ZeroTarget;
                    toggleButtonRFitTo10.Pressed = Pars.ITCorrectionMode == ImpedanceCorrectionMode.Target10;
                    toggleButtonRFitTo30.Pressed = Pars.ITCorrectionMode== ImpedanceCorrectionMode.Target10_10;
                }
                else
                {
                    buttonEEGInputStart.Enabled = false;
                    buttonITInputStart.Enabled = false;
                    buttonTSInputStart.Enabled = false;
                    toggleButtonRec.Enabled = false;
                    toggleButtonRec.Pressed = false;
                    buttonStop.Enabled = false;
                    //
                    buttonFitOffset.Enabled = false;
                    splitButtonFitGain.Enabled = false;
                    splitButtonFitITGain.Enabled = false;
                    buttonFitTestSignal.Enabled = false;
                    //
                    toggleButtonRFitToZero.Enabled = false;
                    toggleButtonRFitTo10.Enabled = false;
                    toggleButtonRFitTo30.Enabled = false;
                    //
                    toggleButtonRFitToZero.Pressed = false;
                    toggleButtonRFitTo10.Pressed = false;
                    toggleButtonRFitTo30.Pressed = false;
                }

            }
            finally
            {
                UpdatingControls = false;
            }

        }

        /// <summary>
        /// Refills the three galleries inside Populate callbacks with UpdatingControls raised, so
        /// handlers that check the flag ignore selection events caused by the refill.
        /// </summary>
        private void PopulateSelectors()
        {
            try
            {
                UpdatingControls = true;
                ScriptGallerySource.Populate(()=>
                {
                    foreach(CalibrationScript script in ScriptMan.ScriptList)
                    {
                        // Scripts whose ServiceID is master are left out of the gallery; only the
                        // Start button runs them, through buttonMasterCalibrateScript_Click.
                        if (script.Parameters.ServiceID == "master") continue;
                        Image im = Ralvidor.EEG9.Properties.Resources.ERPCalibration_16;
                        ScriptGallerySource.Add(new GalleryValue<CalibrationScript>(script, script.Parameters.Name, im, null, null, GalleryValueFlags.PreferedForGroup));
                    }
                },
                true);

                IntervalGallerySource.Populate(()=>
                {
                    // Values are in milliseconds, 1000 to 20000, matching captions of 1 to 20
                    // seconds; galleryInterval_SelectedItemChanged converts the chosen value to
                    // int.
                    IntervalGallerySource.Add(new GalleryValue<float>(1000.0f,    "1 секунда", null, null, null, GalleryValueFlags.PreferedForGroup));
                    IntervalGallerySource.Add(new GalleryValue<float>(2000.0f,    "2 секунды", null, null, null, GalleryValueFlags.PreferedForGroup));
                    IntervalGallerySource.Add(new GalleryValue<float>(5000.0f,    "5 секунд", null, null, null, GalleryValueFlags.PreferedForGroup));
                    IntervalGallerySource.Add(new GalleryValue<float>(10000.0f,   "10 секунд", null, null, null, GalleryValueFlags.PreferedForGroup));
                    IntervalGallerySource.Add(new GalleryValue<float>(20000.0f,   "20 секунд", null, null, null, GalleryValueFlags.PreferedForGroup));
                },
                true);

                DerPanelModelGallerySource.Populate(()=>
                {

                    DerPanelModelGallerySource.Add(new GalleryValue<DerivationPanelInfoValueMode>(DerivationPanelInfoValueMode.Auto,    "Авто", null, null, null, GalleryValueFlags.PreferedForGroup));
                    DerPanelModelGallerySource.Add(new GalleryValue<DerivationPanelInfoValueMode>(DerivationPanelInfoValueMode.DC,    "DC", null, null, null, GalleryValueFlags.PreferedForGroup));
                    DerPanelModelGallerySource.Add(new GalleryValue<DerivationPanelInfoValueMode>(DerivationPanelInfoValueMode.MaxAmplitude,    "Максимальная амплитуда", null, null, null, GalleryValueFlags.PreferedForGroup));
                    DerPanelModelGallerySource.Add(new GalleryValue<DerivationPanelInfoValueMode>(DerivationPanelInfoValueMode.AvgAmplitudeSin,    "Средняя амплитуда (Sin)", null, null, null, GalleryValueFlags.PreferedForGroup));
                    DerPanelModelGallerySource.Add(new GalleryValue<DerivationPanelInfoValueMode>(DerivationPanelInfoValueMode.AvgAmplitudeSquare,    "Средняя амплитуда (Square)", null, null, null, GalleryValueFlags.PreferedForGroup));
                    DerPanelModelGallerySource.Add(new GalleryValue<DerivationPanelInfoValueMode>(DerivationPanelInfoValueMode.Impedance,    "Импеданс", null, null, null, GalleryValueFlags.PreferedForGroup));
                    DerPanelModelGallerySource.Add(new GalleryValue<DerivationPanelInfoValueMode>(DerivationPanelInfoValueMode.Deviation,    "СКО", null, null, null, GalleryValueFlags.PreferedForGroup));
                },
                true);
                }
                finally
            {
                UpdatingControls = false;
            }
        }

        /// <summary>
        /// Moves the gallery selections to the values held in Pars. The interval gallery is matched
        /// against FitTimeOffset only, so if the four fit times differ it shows the offset time.
        /// </summary>
        private void UpdateSelectors()
        {
            try
            {
                UpdatingControls = true;
                float Interval = Pars.FitTimeOffset;
                // An int fit time such as 5000 converts exactly to 5000.0f, so the equality test
                // finds the entry built with that value.
                galleryInterval.SelectedItem = IntervalGallerySource.FirstOrDefaultOrFirst(x=>x.Value == Interval);
                // *****
                DerivationPanelInfoValueMode mode = Pars.DerPanelInfoMode;
                galleryDerPanelMode.SelectedItem = DerPanelModelGallerySource.FirstOrDefaultOrFirst(x => x.Value == mode);
            }
            finally
            {
                UpdatingControls = false;
            }
        }

        /// <summary>
        /// Creates the grid once and places it in panelTable2 next to labelNoTable. The panel is
        /// docked to fill the space left by the ribbon, the script panel and the button bar.
        /// </summary>
        private void CreateTable()
        {
            // ****
            table = new CalibrationTable();
            table.CreateDataGrid();
            // ****
            panelTable2.Dock = DockStyle.Fill;
            panelTable2.Controls.Add(table);
        }

        /// <summary>
        /// With RestructureEnabled true, the grid layout is rebuilt from the profile; this is used
        /// when the profile object is replaced by load, read, reset or input start. With false,
        /// only the shown values are refreshed, which is used after fits, saves and writes. Returns
        /// at once if CreateTable has not run.
        /// </summary>
        private void UpdateTable(bool RestructureEnabled)
        {
            if (table == null)
            {
                return;
            }
            // ***
            if (RestructureEnabled)
            {
                table.Restructure(profile, SelectionEnabled, 0);
            }
            // *****
            table.UpdateValues();
            // With no profile, the grid is hidden and the No Data label is stretched over the
            // panel with the window background color.
            table.Visible = (profile != null);
            // *****
            if (profile == null)
            {
                labelNoTable.BackColor = SystemColors.Window;
                labelNoTable.Dock = DockStyle.Fill;
            }
            labelNoTable.Visible = (profile == null);
            // **** update info
            UpdateInformation();
        }

        /// <summary>
        /// Shows the profile description in the bottom info bar, or clears it when there is no
        /// profile. LFF edits also call it, so the bar refreshes after that value changes.
        /// </summary>
        private void    UpdateInformation()
        {
            if (profile != null)
            {
                labelInfo.Text = profile.GetDescription();
            }
            else
            {
                labelInfo.Text = "";
            }
        }

        private void PopulateScriptTable()
        {

        }

        private void UpdateScriptTable()
        {

        }

        private void galleryScript_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {

        }

        /// <summary>
        /// Ignores null, so the Start button does nothing when no script has ServiceID master.
        /// Otherwise the script is adopted, the script views are refreshed, and the script runs at
        /// once.
        /// </summary>
        private void SelectScript(CalibrationScript script)
        {
            if (script == null) return;
            // *****
            ScriptMan.AdoptScript(script);
            // *****
            PopulateScriptTable();
            UpdateScriptTable();
            // ****
            RunScript();
        }


        /// <summary>
        /// Acts only on clicks that arrive while the galleries are not being refilled; items that
        /// are not script values are ignored.
        /// </summary>
        private void galleryScript_ItemClick(object sender, GalleryItemClickEventArgs e)
        {
            if (UpdatingControls) return;
            // *****
            Gallery gallery = sender as Gallery;
            // *****
            GalleryValue<CalibrationScript> galleryValue = e.Item as GalleryValue<CalibrationScript>;
            if (galleryValue != null)
            {
                CalibrationScript script = galleryValue.Value;
                SelectScript(script);
            }
        }

        // ***********
        private void buttonMasterCalibrateScript_Click(object sender, EventArgs e)
        {
            // Takes the first script whose ServiceID is master, the same kind of script that
            // PopulateSelectors keeps out of the gallery.
            CalibrationScript script = null;
            foreach (CalibrationScript s in ScriptMan.ScriptList)
            {
                if (s.Parameters.ServiceID == "master")
                {
                    script = s;
                    break;
                }
            }
            SelectScript(script);
        }

        /// <summary>
        /// Forwards a progress command to the launcher that runs the scripts, so the script side
        /// can drive its progress meter.
        /// </summary>
        public void ExecuteProgressCommand(ProgressMeterCommand Code, long Value = 0, string Text=null)
        {
            launcher.LaunchProgressMeterCommand(Code, Value, Text);
        }

        /// <summary>
        /// Runs the adopted script as the launcher's background task; this method blocks between
        /// BeginTask and EndTask while the progress window is shown. The script manager is reset
        /// before and after the run. The cancel handler is unsubscribed in finally even when the
        /// task throws, so a later run does not register it twice.
        /// </summary>
        private void RunScript()
        {
            // *** reset script
            ScriptMan.Reset();
            // **** run script
            ProgressOptions prOps = ProgressOptions.ShowCancelButton | ProgressOptions.NotShowTimeEstimation | ProgressOptions.NotShowPercentage;
            // ******
            EEG9ErrorCode ErrorCode  = EEG9ErrorCode.NoError;
            string CommandName = null;
            string AdditionalErrorMessage = null;
            try
            {
                // ****
                launcher.EventProgressMeterCancelled += OnScriptCancelled;
                // The task body writes SE, and it is read after EndTask. If SetTask refuses the
                // task, SE stays OK and the script does not run.
                ScriptError SE = ScriptError.OK;
                // ***
                if (launcher.SetTask(() =>
                {
                    launcher.UpdateCulture();
                    SE = ScriptMan.Process();
                }
                ))
                {
                    launcher.BeginTask(prOps, "Автоматическая калибровка", null);
                    // ******
                    launcher.EndTask();
                }
                // *** check error code
                if (SE != ScriptError.OK)
                {
                    // A failed script is reported with the ID of the command that was active at
                    // the time of the failure and the script error code in the message.
                    ErrorCode = EEG9ErrorCode.ERPScriptError;
                    CommandName = ScriptMan.ActiveCommandID.ToString();
                    AdditionalErrorMessage = "Ошибка скрипта калибровки: " + SE.ToString();
                }
            }
            finally
            {
                ScriptMan.Reset();
                launcher.EventProgressMeterCancelled -= OnScriptCancelled;
            }
            // The table is rebuilt whatever the outcome, because script commands may have replaced
            // the profile object.
            UpdateTable(true);
            UpdateScriptTable();
            // *****
            UpdateButtons();
            // ***
            if (ErrorCode != EEG9ErrorCode.NoError)
            {
                // The error is reported only after the controls are refreshed, so the message
                // appears over a dialog that is already up to date.
                ErrorManager.ProcessError(ErrorCode, CommandName, AdditionalErrorMessage);
            }
        }

        /// <summary>
        /// Asks the script manager to stop. With WaitToCompelte set and a script in progress, it
        /// then pumps the UI message loop until the launcher task ends. DoEvents is needed because
        /// script commands run their UI work on this thread through Invoke, which cannot complete
        /// while the thread is blocked in a plain wait.
        /// </summary>
        private void CancelScript(bool WaitToCompelte)
        {
            ScriptMan.Cancel();
            // *** Wait to complete
            if (WaitToCompelte)
            {
                if (ScriptMan.InProgress)
                {
                    while (!launcher.TaskCompleted)
                    {
                        Thread.Sleep(1);
                        Application.DoEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the progress meter's cancel while RunScript is active. It does not wait, because
        /// RunScript is itself waiting in EndTask.
        /// </summary>
        public void OnScriptCancelled(object sender, EventArgs e)
        {
            CancelScript(false);
        }
        // ********************

        private void galleryInterval_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {

            // Acts only on user selections in galleryInterval. Programmatic changes made with
            // UpdatingControls raised, and events without CausedByUser, return early.
            Gallery gallery = sender as Gallery;
            if ((gallery == null) || (gallery.SelectedItem == null) || UpdatingControls || (!(e.CausedByUser)))
            {
                return;
            }
            if (gallery == galleryInterval)
            {
                GalleryValue<float> value = gallery.SelectedItem as GalleryValue<float>;
                Console.WriteLine("Selected interval = " + value.Value.ToString());
                // One interval drives all four fits: choosing 5 seconds sets the offset, gain, IT
                // gain and test signal fit times to 5000 ms.
                Pars.FitTimeOffset
             = Pars.FitTimeGain = Pars.FitTimeITGain = Pars.FitTimeTS = (int) value.Value;
            }
            // Re-selects from Pars, so the gallery shows the value that was stored.
            UpdateSelectors();
        }
        

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Finalize(true);
        }

        /// <summary>
        /// Pushes the profile out and stores Pars like OK does, but keeps the dialog open, then
        /// rebuilds the table.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            Finalize(true);
            UpdateTable(true);

        }

        /// <summary>
        /// Only closes the form. FormClosed then calls Finalize(false), which keeps dialog settings
        /// such as fit times and the impedance mode but does not apply the profile.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Before the form goes away, any running accumulation is stopped, and a running script is
        /// cancelled and waited for. Closing is never refused.
        /// </summary>
        private void CalibrationDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            Program.DeviceController.StopAccumulateEmitterData();
            CancelScript(true);
            // ******
            e.Cancel = false;
        }


        /// <summary>
        /// Runs on every close path: stores the window bounds and Pars without applying the
        /// profile.
        /// </summary>
        private void CalibrationDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            Finalize(false);
        }

        private void splitButtonAuto_ButtonClick(object sender, EventArgs e)
        {
            RunScript();
        }

        /// <summary>
        /// Flips the stored flag instead of reading Pressed. It therefore relies on
        /// UpdatingControls to skip the change events raised when UpdateButtons sets Pressed.
        /// </summary>
        private void toggleButtonScriptPanel_PressedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls) return;
            Pars.ScriptTableVisible = !Pars.ScriptTableVisible;
            // ***
            UpdateScriptTable();
            UpdateButtons();
        }

        private void buttonScriptPanelClose_Click(object sender, EventArgs e)
        {
            if (UpdatingControls) return;
            Pars.ScriptTableVisible = false;
            // ***
            UpdateScriptTable();
            UpdateButtons();
        }

        /// <summary>
        /// Uses the same flip pattern as the script panel toggle: the lock state lives in
        /// Pars.CalibrationLocked, and UpdateButtons copies it onto the button.
        /// </summary>
        private void toggleButtonLock_PressedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls) return;
            Pars.CalibrationLocked = !Pars.CalibrationLocked;
            // ***
            UpdateButtons();
        }

        /// <summary>
        /// Each input start is followed by reloading the profile from the running device and a full
        /// table rebuild, because the profile object is replaced.
        /// </summary>
        private void buttonInput_Click(object sender, EventArgs e)
        {
            InputEEGStart();
            UpdateProfileFromDevice();
            UpdateTable(true);
            UpdateButtons();
        }

        private void buttonITInput_Click(object sender, EventArgs e)
        {
            InputITStart();
            UpdateProfileFromDevice();
            UpdateTable(true);
            UpdateButtons();
        }

        private void buttonTSInput_Click(object sender, EventArgs e)
        {
            InputTSStart();
            UpdateProfileFromDevice();
            UpdateTable(true);
            UpdateButtons();
        }

        /// <summary>
        /// The designer wires this to Click despite its name. UpdateButtons then sets Pressed from
        /// the session's recording state.
        /// </summary>
        private void toggleButtonRec_PressedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls) return;
            RecordSwitch();
            UpdateButtons();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            InputStop();
            UpdateTable(true);
            UpdateButtons();
        }

        /// <summary>
        /// Rebuilds the table because a successfully loaded file replaces the profile object.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            LoadFromFileDlg();
            UpdateTable(true);
            UpdateButtons();
        }

        /// <summary>
        /// Saving leaves the profile unchanged, so only the shown values are refreshed.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {

            SaveToFileDlg();
            UpdateTable(false);
            UpdateButtons();
        }

        private void buttonReadMemory_Click(object sender, EventArgs e)
        {

            PerformMemoryOperation(MemoryOperation.Read);
            UpdateTable(true);
            UpdateButtons();
        }

        /// <summary>
        /// Writing to memory leaves the profile unchanged, so only values are refreshed, whereas a
        /// read replaces the profile and needs a rebuild.
        /// </summary>
        private void buttonWrite_Click(object sender, EventArgs e)
        {

            PerformMemoryOperation(MemoryOperation.Write);
            UpdateTable(false);
            UpdateButtons();
        }

        /// <summary>
        /// The main part of the split button resets offsets, gains and IT gains together with the
        /// low-pass and test signal corrections. The values come from the default calibration file
        /// when it can be read.
        /// </summary>
        private void splitButtonReset_ButtonClick(object sender, EventArgs e)
        {
            ResetProfile(true, true, true, true, true);
            UpdateTable(true);
            UpdateButtons();
        }

        /// <summary>
        /// Resets only the offsets; each of the menu items below resets one other kind of value in
        /// the same way.
        /// </summary>
        private void buttonResetOffset_Click(object sender, EventArgs e)
        {
            ResetProfile(true, true, false, false, false);
            UpdateTable(true);
            UpdateButtons();
        }

        private void buttonResetGain_Click(object sender, EventArgs e)
        {
            ResetProfile(true, false, true, false, false);
            UpdateTable(true);
            UpdateButtons();
        }

        private void buttonResetITGain_Click(object sender, EventArgs e)
        {
            ResetProfile(true, false, false, true, false);
            UpdateTable(true);
            UpdateButtons();
        }

        /// <summary>
        /// Zero Reset does not use the default file. Every entry gets offset 0, gain 1 and IT gain
        /// 1, and the low-pass and test signal corrections are left as they are.
        /// </summary>
        private void buttonResetToZero_Click(object sender, EventArgs e)
        {
            foreach (CalibrationSlice slice in profile.slices)
            {
                {
                    foreach (CalEntry entry in slice.entries)
                    {
                        CalEntry e2 = entry as CalEntry;
                        if (e2 != null)
                        {
                            e2.Offset = 0.0f;
                            e2.Gain = 1.0f;
                            e2.ITGain = 1.0f;
                            
                        }
                    }
                }
            }
            UpdateTable(true);
            UpdateButtons();
        }

        /// <summary>
        /// Runs with feedback on, so the accumulation callback updates the table once the
        /// statistics are ready. The UpdateTable call here shows only the state at the start of the
        /// fit.
        /// </summary>
        private void buttonFitOffset_Click(object sender, EventArgs e)
        {
            FitOffset(Pars.FitTimeOffset, true);
            UpdateTable(false);
            UpdateButtons();
        }

        /// <summary>
        /// The split button and both menu items run the same gain fit, toward Pars.TargetAmpValue
        /// over Pars.FitTimeGain.
        /// </summary>
        private void splitButtonFitGain_ButtonClick(object sender, EventArgs e)
        {
            FitGain(Pars.TargetAmpValue, Pars.FitTimeGain,true);
            UpdateTable(false);
            UpdateButtons();
        }

        private void buttonFitGainAA_Click(object sender, EventArgs e)
        {
            FitGain(Pars.TargetAmpValue, Pars.FitTimeGain,true);
            UpdateTable(false);
            UpdateButtons();
        }

        private void buttonFitGainCz_Click(object sender, EventArgs e)
        {
            FitGain(Pars.TargetAmpValue, Pars.FitTimeGain, true);
            UpdateTable(false);
            UpdateButtons();
        }

        /// <summary>
        /// The impedance targets come from the mode toggles; for example, the third toggle gives an
        /// R target of 20 and an NR target of 10.
        /// </summary>
        private void splitButtonFitITGain_ButtonClick(object sender, EventArgs e)
        {
            FitITGain(Pars.Target_RValue, Pars.Target_NRValue, Pars.FitTimeITGain,true);
            UpdateTable(false);
            UpdateButtons();
        }

        private void buttonFitITGainN_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fits the test signal correction toward Pars.TargetTSValue over Pars.FitTimeTS.
        /// </summary>
        private void buttonFitTestSignal_Click(object sender, EventArgs e)
        {
            FitTS(Pars.TargetTSValue, Pars.FitTimeTS, true);
            UpdateTable(false);
            UpdateButtons();
        }

        /// <summary>
        /// Each target toggle sets the mode and both impedance targets together, so these handlers
        /// never leave a mode paired with another mode's targets.
        /// </summary>
        private void toggleButtonRFitToZero_PressedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls) return;
            Pars.ITCorrectionMode = ImpedanceCorrectionMode.ZeroTarget;
            Pars.Target_RValue = 0.0f;
            Pars.Target_NRValue = 0.0f;
            // ***
            UpdateButtons();
        }

        private void toggleButtonRFitTo10_PressedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls) return;
            Pars.ITCorrectionMode = ImpedanceCorrectionMode.Target10;
            Pars.Target_RValue = 10.0f;
            Pars.Target_NRValue = 0.0f;
            // ***
            UpdateButtons();
        }

        private void toggleButtonRFitTo30_PressedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls) return;
            Pars.ITCorrectionMode = ImpedanceCorrectionMode.Target10_10;
            Pars.Target_RValue = 20.0f;
            Pars.Target_NRValue = 10.0f;
            // ***
            UpdateButtons();

        }

        /// <summary>
        /// Parses with the current culture's number format, so under a culture with a comma
        /// separator 2,5 is accepted and 2.5 is not. Text that does not parse, including empty
        /// text, leaves the profile value unchanged.
        /// </summary>
        private void textBoxLFF_TextChanged(object sender, EventArgs e)
        {
            string s = textBoxLFF.Text;
            float res = 0.0f;
            bool Success =  float.TryParse(s, out res);
            if (Success && profile != null)
            {
                profile.Parameters.BandCorrectionLowPass = res;
            }
            UpdateInformation();
        }

        private void galleryDerPanelMode_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            // Changes not flagged CausedByUser are ignored, which is why this handler has no
            // UpdatingControls check.
            if (!e.CausedByUser) return;
            GalleryValue<DerivationPanelInfoValueMode> val = galleryDerPanelMode.SelectedItem as GalleryValue<DerivationPanelInfoValueMode>;
            if (val != null)
            {
                DerivationPanelInfoValueMode mode = val.Value;
                Pars.DerPanelInfoMode = mode;
            }
        }


        // *********

        // *********
        public void Execute(CalibrationScriptCommand cmd)
        {
            // Performs one script command. Its UI work runs on the UI thread through Invoke, which
            // blocks the caller until that work finishes. If a fit starts, the calling thread then
            // polls until the statistic accumulator is idle. The controls are refreshed through
            // one more Invoke. Flags set inside the lambda can be read after Invoke returns
            // because Invoke is synchronous.
            bool updateButtons = false;
            bool rebuildTable = false;
            bool updateTable = false;
            bool WaitAccumulator = false;
            // *** the precursor part, which should be done in main thread
            this.Invoke(new MethodInvoker(() =>
            {
                switch(cmd.CommandID)
                {
                    // Starting any input replaces the profile with the running device's
                    // calibration, so the table is rebuilt.
                    case ScriptCommandID.EEGInput:
                    case ScriptCommandID.StartInput:
                        InputEEGStart();
                        UpdateProfileFromDevice();
                        updateButtons = true;
                        updateTable = true;
                        rebuildTable = true;
                        break;
                    // ******
                    case ScriptCommandID.ITInput:
                        InputITStart();
                        UpdateProfileFromDevice();
                        updateButtons = true;
                        updateTable = true;
                        rebuildTable = true;
                        break;
                    // ***
                    case ScriptCommandID.TSInput:
                        InputTSStart();
                        UpdateProfileFromDevice();
                        updateButtons = true;
                        updateTable = true;
                        rebuildTable = true;
                        break;
                    // **********
                    case ScriptCommandID.Stop:
                    // Stopping keeps the profile object, so only the values are refreshed.
                    case ScriptCommandID.StopInput:
                        InputStop();
                        updateTable = true;
                        break;
                    // **********
                    case ScriptCommandID.OpenRec:
                        RecordSwitch();
                        break;
                    // **********
                    case ScriptCommandID.ReadCalMemory:
                        // In scripts, memory operations run without message boxes, so decode
                        // failures are silent. HAL errors are still reported at the end of
                        // PerformMemoryOperation.
                        PerformMemoryOperation(MemoryOperation.Read, false);
                        updateTable = true;
                        rebuildTable = true;
                        break;
                    // ********
                    case ScriptCommandID.WriteCalMemory:
                        PerformMemoryOperation(MemoryOperation.Write, false);
                        updateTable = true;
                        break;
                    // ************
                    case ScriptCommandID.CalFileLoad:
                        this.Invoke(new MethodInvoker(() =>
                            {
                                LoadFromFileDlg();
                            }
                        ));
                        break;
                    // ************
                    case ScriptCommandID.CalFileSave:
                        // The suggested file name is built from the serial number; serial 1234
                        // gives eeg_1234.cal. The user still confirms the name in the save dialog.
                        string filename = "eeg_" + profile.Parameters.FullSerialNumber + ".cal";
                        this.Invoke(new MethodInvoker(() =>
                        {
                            SaveToFileDlg(filename);
                        }
                        ));
                        break;
                    // *************
                    case ScriptCommandID.MarkEnable:
                        // cmd.Value is cast to a channel set. MarkEnable turns correction on, and
                        // MarkDisable turns it off, for the entries SelectChannels covers.
                        SelectionChannelSet set1 = (SelectionChannelSet)cmd.Value;
                        SelectChannels(set1, true);
                        updateTable = true;
                        break;
                    // ***********
                    case ScriptCommandID.MarkDisable:
                        SelectionChannelSet set2 = (SelectionChannelSet)cmd.Value;
                        SelectChannels(set2, false);
                        updateTable = true;
                        break;
                    // ************
                    case ScriptCommandID.FitO:
                        // Fits run without UI feedback. WaitAccumulator is set only when the fit
                        // actually started, which needs a busy device. FitO uses the command's own
                        // interval, while the other fits take their times from Pars.
                        if (FitOffset(cmd.Interval, false))
                        {
                            WaitAccumulator = true;
                            break;
                        }
                        break;
                    
                    // *******
                    case ScriptCommandID.FitG:
                        if(FitGain(Pars.TargetAmpValue, Pars.FitTimeGain, false))
                        {
                            WaitAccumulator = true;
                            break;
                        }
                        break;
                    // ***********
                    case ScriptCommandID.FitIT:
                        if (FitITGain(Pars.Target_RValue, Pars.Target_NRValue, Pars.FitTimeITGain, false))
                        {
                            WaitAccumulator = true;
                            break;
                        }
                        break;
                    // ****
                    case ScriptCommandID.FitTS:
                        if(FitTS(Pars.TargetTSValue, Pars.FitTimeTS, false))
                        {
                            WaitAccumulator = true;
                            break;
                        }
                        break;
                    // *************
                    case ScriptCommandID.AdoptTempCal:
                        // Pushes the current profile to the device or the temporary slot the same
                        // way Apply does, without storing Pars.
                        ApplyCalibrationProfile();
                        break;
                }
                }
            ));
            // *** Wait to complete calc
            if ((WaitAccumulator) && ( Program.DeviceController.IsBusy))
            {
                // Polls every millisecond until the accumulator is Idle, then requests a refresh
                // of the table and buttons to show the result.
                while(Program.DeviceController.AssemblyLine.StatAccumulatorState != DeviceAssemblyLine.StatisticAccumulatorState.Idle)
                {
                    Thread.Sleep(1);
                }
                updateButtons = true;
                updateTable = true;
            }
            // Inside UpdateControlsInvoked, rebuildTable takes precedence over updateTable.
            UpdateControlsInvoked(updateButtons,rebuildTable,updateTable,false);

        }

        /// <summary>
        /// Sends the requested refreshes to the UI thread in one Invoke and skips the call entirely
        /// when every flag is false. When both are requested, a rebuild replaces the plain value
        /// refresh.
        /// </summary>
        public void UpdateControlsInvoked(bool updateButtons, bool rebuildTable, bool updateTable, bool updateScriptTable)
        {
            if (updateButtons || rebuildTable || updateTable || updateScriptTable)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    if (updateScriptTable) UpdateScriptTable();
                    if (rebuildTable) UpdateTable(true);
                    else if (updateTable) UpdateTable(false);
                    if (updateButtons) UpdateButtons();
                }
                ));
            }
        }

        // ************

        private void InputEEGStart()
        {
            // Input is started through the shared "MON" command, as InputStop stops it.
            Command c = form.controller["MON"];
            if (c != null)
            {
                c.Execute();
            }
        }

        private void InputITStart()
        {
        }

        private void InputTSStart()
        {
        }

        private void RecordSwitch()
        {
            // REC toggles recording through the form's command controller; as with STOP below, a
            // missing command is ignored.
            Command c = form.controller["REC"];
            if (c != null)
            {
                c.Execute();
            }
        }

        private void InputStop()
        {
            Command c = form.controller["STOP"];
            if (c != null)
            {
                c.Execute();
            }
        }

        /// <summary>
        /// Only refreshes the controls so they match the device state.
        /// </summary>
        public void ExtenalInputStopOnError()
        {
            UpdateButtons();
        }

        /// <summary>
        /// On success, each IT gain read from the file is replaced by its reciprocal before the
        /// loaded profile replaces the current one; 2.0 becomes 0.5 and 1.0 stays 1.0. On failure,
        /// the result code is shown and the current profile is kept.
        /// </summary>
        private void LoadFromFile_(string filename)
        {
            CalibrationProfile prof = new CalibrationProfile();
            CalibrationProfileIOResult res = CalibrationProfile.ReadFromFile(ref prof,dlgOpenFile.FileName);
            
            if (res == CalibrationProfileIOResult.Success)
            {
                // *** pre convert
                foreach (CalibrationSlice slice in prof.slices)
                {
                    foreach (CalEntry e in slice.entries)
                    {
                        e.ITGain = 1.0f / e.ITGain;
                    }
                }
                // ***

                profile = prof;
                return;
            }
            MessageBox.Show(res.ToString());
        }
        
        private void    LoadFromFileDlg()
        {
            dlgOpenFile.Title = "Открыть калибровочный файл";
            // The filter lists all files first, then .cal files, then .calx and .xml files
            // together; the first entry is the one selected by default.
            dlgOpenFile.Filter = string.Format("{0} (*.*)|*.*", "Все файлы") +
                                 string.Format("|{0} (*{1})|*{1}", "Cal-файлы", ".cal") +
                                 string.Format("|{0} (*{1};*{2})|*{1};*{2}", "Сalx-файлы", ".calx", ".xml");
            dlgOpenFile.InitialDirectory = Pars.CalFileLoadDefaultPath;
            dlgOpenFile.FileName = null;
            if (dlgOpenFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                LoadFromFile_(dlgOpenFile.FileName);
                // The folder of the chosen file is kept in Pars as the next default open folder.
                Pars.CalFileLoadDefaultPath = CommonProc.ExtractPath(dlgOpenFile.FileName, true);
            }
        }

        /// <summary>
        /// Does nothing when there is no profile; a failed write shows the result code.
        /// </summary>
        private void SaveToFile_(string filename)
        {
            if (profile == null) return;
            CalibrationProfileIOResult res = CalibrationProfile.WriteToFile(this.profile, filename);
            if (res != CalibrationProfileIOResult.Success)
            {
                MessageBox.Show(res.ToString());
            }
        }
        
        /// <summary>
        /// filename pre-fills the dialog, and the Save button passes null, which leaves the name
        /// empty. The save folder is remembered separately from the open folder.
        /// </summary>
        private void    SaveToFileDlg(string filename=null)
        {
            dlgSaveFile.Title = "Сохранить калибровочный файл";
            dlgSaveFile.Filter = string.Format("{0} (*{1})|*{1}", "Cal-файлы", ".cal") +
                                 string.Format("|{0} (*{1})|*{1}", "CalX-файлы", ".calx");
            dlgSaveFile.InitialDirectory = Pars.CalFileSaveDefaultPath;
            dlgSaveFile.FileName = filename;
            if (dlgSaveFile.ShowDialog() == DialogResult.OK)
            {
                SaveToFile_(dlgSaveFile.FileName);
                Pars.CalFileSaveDefaultPath = CommonProc.ExtractPath(dlgSaveFile.FileName, true);
            }
        }


        /// <summary>
        /// Works with the first configured device through a separate DeviceInput opened here. The
        /// sequence is open, check ROM support, power up and identify, read or write, wait 200 ms,
        /// power down, close. Read replaces the profile with the decoded buffer, and Write encodes
        /// the current profile. ShowMessage false suppresses the message boxes, but a HAL error
        /// left on the device is still reported after the wait cursor is restored.
        /// </summary>
        private void    PerformMemoryOperation(MemoryOperation Operation, bool ShowMessage = true)
        {
            if (Config.Data.InputDefPar.MainDevDesc == null ) return;
            if (Config.Data.InputDefPar.MainDevDesc.Count == 0) return;
            DeviceDescription DD = Config.Data.InputDefPar.MainDevDesc[0];
            DeviceInput device = new DeviceInput();
            try
            {
                Cursor = Cursors.WaitCursor;
                if (device.Open(DD))
                {
                    Resource_MultiChannel R = DD.Resource as Resource_MultiChannel;
                    if (R != null)
                    {
                        /// ********************
                        if (R.IsROMSupported())
                        {
                            if (Program.DeviceController.SwitchPowerAndIdentify(device, true))
                            {
                                // ***
                                byte[] buf = null;
                                CalibrationProfileIOResult res = CalibrationProfileIOResult.Error;
                                // ***
                                if (Operation == MemoryOperation.Read)
                                {
                                    if (device.ReadMemory(ref buf))
                                    {
                                        CalibrationProfile calProf = new CalibrationProfile();
                                        res = CalibrationProfile.ReadFromBuffer(ref calProf, R, buf);
                                        // *******
                                        if (res == CalibrationProfileIOResult.Success)
                                        {
                                            this.profile = calProf;
                                        }
                                        else
                                        {
                                            if (ShowMessage) MessageBox.Show("buffer decode FAIL " + res.ToString());
                                        }
                                    }
                                }
                                else if (Operation == MemoryOperation.Write)
                                {
                                    if (profile == null) return;
                                    res = CalibrationProfile.WriteToBuffer(profile, R, ref buf);
                                    if (res == CalibrationProfileIOResult.Success)
                                    {
                                        ProgressOptions prOps = ProgressOptions.ShowProgressBar;
                                        // The write runs on its own local launcher, not the
                                        // dialog's field, with half-second pauses before and after
                                        // device.WriteMemory while the progress bar is shown.
                                        BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();
                                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Init, 0);
                                        if (launcher.SetTask(() =>
                                        {
                                            launcher.UpdateCulture();
                                            Thread.Sleep(500);
                                            if (!device.WriteMemory(buf))
                                            {
                                                if (ShowMessage) MessageBox.Show("Memory write fail " + device.HALError.Code.ToString());
                                            }
                                            Thread.Sleep(500);
                                        }
                                        ))
                                        {
                                            // ** Показываем диалог 
                                            launcher.BeginTask(prOps, "Запись калибровки в память", null);
                                            launcher.EndTask();
                                        }
                                    }
                                    else
                                    {
                                        if (ShowMessage) MessageBox.Show("buffer encode FAIL " + res.ToString());
                                    }
                                }
                                // ************
                                System.Threading.Thread.Sleep(200);
                                // ***
                                Program.DeviceController.SwitchPowerAndIdentify(device, false);
                            }
                        }
                        else
                        {
                            if (ShowMessage) MessageBox.Show("Memory operations are not supported");
                        }
                    }
                    device.Close();
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // ************
            if (device.HALError.Code != HALErrorCode.NoError)
            {
                ErrorManager.ProcessError(DD, device.HALError.Code, "");
            }
        }

        /// <summary>
        /// Every caller passes ReadDefaultProfile true. Values come from the entry with the same
        /// UID in the default calibration file when that file exists and reads successfully;
        /// otherwise they come from emptyEntry (offset 0, gain 1, IT gain 1). If GetCalEntry
        /// returns null for a UID, that entry is left untouched.
        /// </summary>
        private void    ResetProfile(bool ReadDefaultProfile, bool ResetOffset, bool ResetGain, bool ResetITGain, bool ResetAdditional)
        {
            Resource_MultiChannel res =  GetResource();
            // The profile is organized for the current resource first, so its entries line up with
            // the device before values are copied in.
            profile.Organize(res,false, true);
            // ****
            string filename = PathParameters.DefaultCalFileName;
            // ***
            CalibrationProfile defaultProfile = null;
            CalibrationProfileIOResult loadResult = CalibrationProfileIOResult.Success;
            if (System.IO.File.Exists(filename))
            {
                if (ReadDefaultProfile)
                {
                    defaultProfile = new CalibrationProfile();
                    loadResult =  CalibrationProfile.ReadFromFile(ref defaultProfile, filename);
                    if (loadResult != CalibrationProfileIOResult.Success)
                    {
                        // A read error is shown, and the reset falls back to the emptyEntry
                        // values.
                        MessageBox.Show("Default calibration file error: " + loadResult.ToString());
                        defaultProfile = null;
                    }
                }
            }
            // *****
            CalEntry emptyEntry = new CalEntry
            {
                UID = (UID)990,
                Name = "-",
                CorrectionEnabled = true,
                Gain = 1.0f,
                ITGain = 1.0f,
                Offset = 0.0f,
                ITOffset = 0.0f,
                RValue = 0.0f,
            };
            // ****
            foreach (CalibrationSlice slice in profile.slices)
            {
                foreach (CalEntry e in slice.entries)
                {
                    CalEntry e1 = defaultProfile != null ? defaultProfile.GetCalEntry(e.UID) : emptyEntry;

                    if (e1 != null)
                    {
                        if (ResetOffset)
                        {
                            e.Offset = e1.Offset;
                        }
                        if (ResetGain)
                        {
                            e.Gain = e1.Gain;
                        }
                        if (ResetITGain)
                        {
                            // IT gains from the default file are inverted, as LoadFromFile_ does
                            // when loading, so a stored 2.0 becomes 0.5. The emptyEntry value of
                            // 1.0 is used as it is.
                            e.ITGain = defaultProfile != null ? 1.0f / e1.ITGain : e1.ITGain;
                        }
                    }
                }
            }

            if (ResetAdditional)
            {
                // The additional settings take the default file's low-pass and test signal
                // corrections, or 1.0 for both when no default profile was loaded.
                profile.Parameters.BandCorrectionLowPass = defaultProfile != null ? defaultProfile.Parameters.BandCorrectionLowPass : 1.0f;
                profile.Parameters.TestSignalGainCorrection = defaultProfile != null ? defaultProfile.Parameters.TestSignalGainCorrection : 1.0f;
            }
            // ***
            profile.Parameters.Source = CalibrationProfileSource.File;
        }

        /// <summary>
        /// Stores the parameter, targets and feedback flag in fields for EmitterStatsAccumulated to
        /// read. A second call before that callback runs replaces them. The return value is always
        /// true; whether a fit can start is decided by the Fit wrappers.
        /// </summary>
        private bool    Calibrate(CalibrateParameter CalParam,float TargetValue1,float TargetValue2, int Milliseconds, bool UpdateFeedBackEnabled)
        {
            this.CalParam = CalParam;
            this.TargetValue1 = TargetValue1;
            this.TargetValue2 = TargetValue2;
            this.UpdateFeedBackEnabled = UpdateFeedBackEnabled;
            // **********
            if (Program.DeviceController.CaptureSession != null)
            {
                // When a capture session exists, the capture window is refreshed for all
                // derivations before accumulation begins.
                Program.DeviceController.CaptureEegWindow.ComplexUpdate(PlotViewUpdateMode.Display, DashboardUpdateMode.None, DerivationsUpdateMode.All );
            }
            // **********
            foreach(DeviceInput device in Program.DeviceController.DeviceList)
            {
                // For every device with a multichannel resource, the profile is organized for it
                // and accumulation starts for Milliseconds with the same callback. With several
                // such devices, accumulation is started once per device.
                Resource_MultiChannel R = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
                if(R != null)
                {
                    profile.Organize(R,false,true);
                    Program.DeviceController.StartAccumulateEmitterData(Milliseconds, EmitterStatsAccumulated);
                }
            }
            return true;
        }

        /// <summary>
        /// Accumulation callback: applies the adjustment chosen by CalParam to the profile for each
        /// multichannel device, using TargetValue1 and TargetValue2 as targets. With feedback on,
        /// it refreshes the table and buttons through Invoke, which runs that work on the UI
        /// thread.
        /// </summary>
        private void EmitterStatsAccumulated()
        {
            foreach (DeviceInput device in Program.DeviceController.DeviceList)
            {
                Resource_MultiChannel R = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
                if (R != null)
                {
                    switch (CalParam)
                    {
                        case CalibrateParameter.Offset:
                            profile.AdjustOffset(R);
                            break;
                        // ************
                        case CalibrateParameter.Gain:
                            profile.AdjustGain(R, TargetValue1);
                            break;
                        // ************
                        case CalibrateParameter.ITGain:
                            profile.AdjustITGain(R, TargetValue1, TargetValue2);
                            break;
                        // ************
                        case CalibrateParameter.TSCoeff:
                            profile.AdjustTestSignalCorrection(R, TargetValue1);
                            break;
                    }
                    if (UpdateFeedBackEnabled)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            UpdateTable(false);
                            UpdateButtons();
                        }
                        ));
                    }
                }
            }
        }

        /// <summary>
        /// Each Fit wrapper starts a calibration only while the device is busy and reports whether
        /// it did. Its Async argument becomes Calibrate's UpdateFeedBackEnabled, true from ribbon
        /// buttons and false from scripts.
        /// </summary>
        private bool    FitOffset(int time , bool Async)
        {
            if (Program.DeviceController.IsBusy)
            {
                Calibrate(CalibrateParameter.Offset, 0.0f, 0.0f, time, Async);
                return true;
            }
            return false;
        }

        private bool    FitGain(float Value , int time, bool Async)
        {
            if (Program.DeviceController.IsBusy)
            {
                Calibrate(CalibrateParameter.Gain, Value, 0.0f, time, Async);
                return true;
            }
            return false;
        }

        /// <summary>
        /// RValue and RNValue become TargetValue1 and TargetValue2, the pair set by the impedance
        /// mode toggles.
        /// </summary>
        private bool    FitITGain(float RValue, float RNValue , int time, bool Async)
        {
            if (Program.DeviceController.IsBusy)
            {
                Calibrate(CalibrateParameter.ITGain, RValue, RNValue, time, Async);
                return true;
            }
            return false;
        }

        private bool    FitTS(float TargetValue, int time, bool Async)
        {
            if (Program.DeviceController.IsBusy)
            {
                Calibrate(CalibrateParameter.TSCoeff, TargetValue, 0.0f, time, Async);
                return true;
            }
            return false;
        }

        // ***********
        private bool    IsIncluded(SelectionChannelSet set, UID uid)
        {
            return true;
        }

        /// <summary>
        /// Sets CorrectionEnabled on every entry that IsIncluded accepts for the set; with no
        /// profile, nothing changes.
        /// </summary>
        private void    SelectChannels(SelectionChannelSet set, bool Enable)
        {
            if (profile == null) return;
            foreach (CalibrationSlice slice in profile.slices)
            {
                foreach (CalEntry e in slice.entries)
                {
                    if (IsIncluded(set,e.UID))
                    {
                        e.CorrectionEnabled = Enable;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the resource in this order: the running device's active resource, then the
        /// first configured main device's resource. Returns null when neither exists or the
        /// resource is not multichannel.
        /// </summary>
        private Resource_MultiChannel    GetResource()
        {
            Resource_MultiChannel res = null;
            if (Program.DeviceController.IsBusy)
            {
                res = Program.DeviceController.DeviceList[0].ActiveDeviceDescription.Resource as Resource_MultiChannel;
            }
            else if (Config.Data.InputDefPar.MainDevDesc != null)
            {
                if (Config.Data.InputDefPar.MainDevDesc.Count > 0)
                {
                    DeviceDescription DD = Config.Data.InputDefPar.MainDevDesc[0];
                    res = DD.Resource as Resource_MultiChannel;
                }
            }
            return res;
        }
    }
}
