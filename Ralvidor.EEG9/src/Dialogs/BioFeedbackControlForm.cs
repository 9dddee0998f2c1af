/*
 * Drives a dockable biofeedback panel that shows a gauge, the active formula, a player, a local
 * timer and galleries of scenario programs, scenario entries and presenters, and passes button,
 * slider and gallery actions to the biofeedback manager reached through the parent document form.
 * Instant-measure events go to OnEventInstantMeasuresInput, which calls PrepareParameters to copy
 * edge, raw, processed and calibrated values from the session into fields. It then calls
 * UpdateControls, which runs the refresh blocks selected by flags on the instant manager's
 * synchronization context. The UpdatingControls field is raised around programmatic changes to
 * galleries, sliders and buttons so that most change handlers ignore those writes.
 * CreateInternalControls must run first, because the update, tuning and value-preparation methods
 * return early while InternalControlsCreated is false. Chosen presenter, scenario, edge, bias,
 * response interval and edge mode are also saved to Config.Data.
 */
#region Using Directives

using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel ;
using System.Windows.Forms;
using System.Collections.Generic ;

using Elegant.Ui;

using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport ;
using Ralvidor.CommonData.Biofeedback ;
using Ralvidor.EEG9.BioFeedback ;
using Ralvidor.EEG9.Managers ;
using Ralvidor.EEG9.Controls ;
using Ralvidor.EEG9.Dialogs.PlayList;

using Strings = Ralvidor.EEG9.Properties.Strings ;
using Ralvidor.Essentials;

#endregion

namespace Ralvidor.EEG9.Dialogs
{
    /// <summary>
    /// Панель управления биологической обратной связью
    /// </summary>
    internal partial class BioFeedbackControlForm : DockableForm, IInstantMeasureAccessible
    {
        #region Fields

        /// <summary>
        /// Bar gauge created by CreateGaugeControl and released by DestroyGaugeControl;
        /// UpdateControls feeds it the calibrated value, the edge value and the edge percent
        /// whenever the Gauge flag is set.
        /// </summary>
        private BioGaugeControl gauge ;
        /// <summary>
        /// Formula renderer placed in panelFormula; UpdateActiveFormula gives it the manager's
        /// expression array and sizes the panel to it.
        /// </summary>
        private FormulaView fView ;
        /// <summary>
        /// External-mode player with previous and next buttons, exposed to other code through the
        /// Player property.
        /// </summary>
        private PlayerControl player ;
        /// <summary>
        /// Popup slider for the adaptive edge bias, range -25..25; its changes are validated and
        /// written to both the session and Config.Data.
        /// </summary>
        private OffsetSlider sliderBias ;
        /// <summary>
        /// Popup slider for the adaptive edge averaging interval, range 100..60000; its changes are
        /// validated and written to both the session and Config.Data.
        /// </summary>
        private OffsetSlider sliderResponse ;
        /// <summary>
        /// Bottom-docked tip that shows the final CurrentState worked out by UpdateControls when
        /// the ErrorControl flag is set.
        /// </summary>
        private IntegratedErrorTipControl ErrorControl ;
        /// <summary>
        /// Session last passed to PrepareParameters; UpdateControls reads its state, and the edge,
        /// bias, response and mode handlers write into its BFBParameters.
        /// </summary>
        private Session BoundSession ;

        /// <summary>
        /// The feedback fields start at -1, the mark for "no value yet"; PrepareParameters resets
        /// them to it on every call before filling them from the session.
        /// </summary>
        private float EdgeValue = -1.0f ;
        /// <summary>
        /// Success percent of the edge; it is passed to the gauge cast to float.
        /// </summary>
        private double EdgePercent = -1.0 ;
        /// <summary>
        /// Raw value from the session; AreValuesReady tests it, and it replaces a processed value
        /// of -1.
        /// </summary>
        private double FeedbackRawValue = -1.0 ;
        /// <summary>
        /// Processed value; it takes the raw value when the session reports -1 and the raw value is
        /// not negative.
        /// </summary>
        private float FeedbackProcessedValue = -1.0f ;
        /// <summary>
        /// Value drawn by the gauge; PrepareParameters sets it to 0 when the input is not secured
        /// or the manager is Restricted.
        /// </summary>
        private float Feedback_CalibratedValue = -1.0f ;
        /// <summary>
        /// The calibration bounds are not reset on each call; PrepareParameters overwrites them
        /// only when the session requires biofeedback display and has biofeedback parameters.
        /// </summary>
        private float Feedback_CalibrationLow ;
        private float Feedback_CalibrationHigh ;

        /// <summary>
        /// Last IsCalibrationDelayReady value seen; PrepareParameters compares against it to report
        /// a change, and Reset clears it.
        /// </summary>
        private bool calibrationReady ;
        /// <summary>
        /// Last text written to the timer label; a null value, set by Reset, makes the next timer
        /// update rewrite and resize the label.
        /// </summary>
        private string LastLocalTime ;
        /// <summary>
        /// Raised while code changes galleries, sliders or buttons so that their handlers return
        /// without acting. It is a plain flag, not a counter: a section that sets it and clears it
        /// in a finally leaves it false, even when that section is called from inside another such
        /// section.
        /// </summary>
        private bool UpdatingControls ;

        /// <summary>
        /// Scenarios offered by this form: a manual program built by PopulateScenarioModes comes
        /// first, then the library's BFB programs whose ServiceID is not manual;
        /// AdoptScenarioProgram falls back to the first entry.
        /// </summary>
        private List<ScenarioProgram> ScenarioProgList = new List<ScenarioProgram>() ;

        /// <summary>
        /// Gallery source for galleryScenarioProgram, rebuilt from ScenarioProgList by
        /// PopulateScenarioModes.
        /// </summary>
        private BindingList<GalleryValue<ScenarioProgram>> ScenarioProgramGallerySource = new BindingList<GalleryValue<ScenarioProgram>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        } ;

        /// <summary>
        /// Gallery source for the entries of the current scenario program, rebuilt by
        /// PopulateScenarioEntryGallery.
        /// </summary>
        private BindingList<GalleryValue<ScenarioProgramEntry>> ScenarioEntryGallerySource = new BindingList<GalleryValue<ScenarioProgramEntry>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        } ;

        /// <summary>
        /// Gallery source for galleryPresenters, rebuilt by PopulatePresenters with each item
        /// placed in one category.
        /// </summary>
        private BindingList<GalleryValue<PresenterDescription>> FeedbacksGallerySource = new BindingList<GalleryValue<PresenterDescription>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        } ;

        /// <summary>
        /// Gallery item of the current scenario entry; SelectScenarioEntry selects it again when
        /// passed null, and UpdateScenarioEntryGalleryItem refreshes its text.
        /// </summary>
        private GalleryValue<ScenarioProgramEntry> currentScenarioEntryGalleryItem_ ;

        #endregion // Fields

        #region Construct / Destruct

        /// <summary>
        /// This constructor builds the designer controls at once; the constructor that takes a
        /// document form leaves them to CreateInternalControls.
        /// </summary>
        public BioFeedbackControlForm ()
        {
            this.InitializeComponent() ;
        }

        /// <summary>
        /// Used with a document form; it only subscribes to dock visibility changes, which keep the
        /// Showed flag that gates the public UpdateControls overloads up to date.
        /// </summary>
        public BioFeedbackControlForm ( DocumentForm ParentDocForm ) :base ( ParentDocForm )
        {
            VisibleDockStateChangedEvent += OnVisibleDockStateChangedEvent ;
        }

        #endregion // Construct / Destruct

    
        #region Props

        /// <summary>
        /// Reads the document form's manager on each use; the button and slider handlers use it
        /// without a null test, so they need it to be set.
        /// </summary>
        private BioFeedbackManager bfbMan => ParentDocForm.BFBMan ;

        /// <summary>
        /// True when the device controller has a capture session that is taking input; false when
        /// there is no capture session. It reads the device controller's capture session, not
        /// BoundSession.
        /// </summary>
        private bool SessionIsInputting
        {
            get
            {
                bool Result =  false ;
                Session session = Program.DeviceController.CaptureSession ;
                if ( session != null )
                {
                    Result = session.Parameters.Inputing ;
                }
                return Result ;
            }
        }

        #endregion // Props
        
        #region Methods
        #region Implementations - DockableForm

        #region TuneView

        /// <summary>
        /// Creates the controls only once. UpdatingControls stays set while the galleries are
        /// filled and selected so their change events do not adopt a scenario or presenter during
        /// startup.
        /// </summary>
        public override void CreateInternalControls ()
        {
            // The whole body runs once; later calls do nothing while InternalControlsCreated stays
            // true.
            if ( ! this.InternalControlsCreated )
            {
                // The designer controls are built here for the document-form constructor, which
                // does not call InitializeComponent itself.
                InitializeComponent() ;
                DisableChildrenFocus( this ) ;

                // The scenario manager is handed this form before any gallery is filled; the step
                // is skipped when the document form has no manager yet.
                if( bfbMan != null )
                {
                    bfbMan.bfbScenarioManager.SetControlForm( this ) ;
                }

                try
                {
                    UpdatingControls = true ;
                    // Layout stays suspended while every control is created and is resumed in the
                    // finally block, even if a step throws.
                    this.SuspendLayout() ;

                    // The error tip is added to the form itself and docked at the bottom; the
                    // other Create methods add their controls to designer panels.
                    this.CreateMeasureErrorTip( this ) ;
                    this.CreateFormulaView() ;
                    this.CreatePlayer() ;
                    this.CreateGaugeControl() ;

                    this.CreateBiasPopup() ;
                    this.CreateResponsePopup() ;

                    // Bias and response values are shown in labelBiasValue and labelResponseValue,
                    // so the matching text boxes are hidden.
                    this.textBoxBias.Visible = false ;
                    this.textBoxResponse.Visible = false ;

                    // The Tag values drive the switch in buttonCalManualAdjust_Click.
                    this.buttonCalHighInc.Tag = 2 ;
                    this.buttonCalHighDec.Tag = 1 ;
                    this.buttonCalLowInc.Tag = 4 ;
                    this.buttonCalLowDec.Tag = 3 ;
                    
                    // Each Initialize call binds a gallery to its BindingList and hooks its events
                    // before the matching Populate call fills it.
                    this.InitializeScenarioGalleries() ;
                    this.PopulateScenarioModes() ;
                    this.InitializePresentersGallery() ;
                    this.PopulatePresenters() ;

                    // The flag is set before selection because SelectScenario and the adopt path
                    // call methods that return early while InternalControlsCreated is false.
                    this.InternalControlsCreated = true ;

                    // The presenter is selected before the scenario; the scenario selection can
                    // adopt a program, which refreshes the buttons through UpdateControlButtons.
                    this.SelectPresenter() ;
                    this.SelectScenario() ;
                    // Passing null leaves the formula title and view unchanged; the formula
                    // appears on the first update that carries the Formulae flag.
                    this.UpdateActiveFormula( null ) ;
                }
                finally
                {
                    UpdatingControls = false ;
                    this.ResumeLayout() ;
                }

                // TuneView runs after the try block because it returns early unless
                // InternalControlsCreated is already true.
                TuneView() ;
                // UpdatePeriod is set to 100 once the controls exist.
                UpdatePeriod = 100 ;
                // Subscribing after creation means ParentDocForm_DeviceControllerStateChanged
                // never runs before the controls exist; DestroyAllContents removes the handler
                // again.
                ParentDocForm.DeviceControllerStateChanged += this.ParentDocForm_DeviceControllerStateChanged;

            } // if ( ! this.InternalControlsCreated )
        } // CreateInternalControls


        
        /// <summary>
        /// The handler is removed first so no device event reaches controls that are being
        /// destroyed.
        /// </summary>
        public override void DestroyAllContents()
        {
            ParentDocForm.DeviceControllerStateChanged -= this.ParentDocForm_DeviceControllerStateChanged;

            // The controls are copied to an array before Clear, because they must still be
            // reachable afterwards to be disposed.
            var contents = this.Controls.Cast<System.Windows.Forms.Control>().ToArray() ;
            this.Controls.Clear() ;

            // The gauge, formula view and player get their own Destroy calls before the detached
            // controls are disposed.
            DestroyGaugeControl() ;
            DestroyFormulaView() ;
            DestroyPlayer() ;

            // The detached controls are released too, else their handles stay until finalization.
            foreach ( var c in contents ) c.Dispose() ;

            base.DestroyAllContents();
        }


        /// <summary>
        /// Refills both galleries, selects the saved scenario and the manager's presenter again,
        /// then refreshes every part of the form directly on the calling thread rather than through
        /// the instant manager's context.
        /// </summary>
        public override void UpdateContents()
        {
            if ( ! InternalControlsCreated )
            {
                return ;
            }
            

            this.PopulateScenarioModes() ;
            this.SelectScenario() ;
            this.PopulatePresenters() ;
            this.SelectPresenter() ;

            // All flags are passed with SenderIsInstantManager false, so the gauge block runs
            // without waiting for a pending tick.
            var uf = BiofeedbackControlFormUpdateFlags.All ;
            this.UpdateControls( false, uf ) ;

            // The explicit redraw paints the gauge even when the gauge block did not run, for
            // example when the manager is null and UpdateControls returned early.
            if ( this.gauge != null )
            {
                this.gauge.Redraw() ;
            }
        }

        
        #endregion // TuneView

        #endregion // Implementations - DockableForm
        #region Calculated Feedback display

        #region Create / Destroy

        /// <summary>
        /// Builds a fixed-width gauge that grows upward, has pitched edges and draws an arrow, then
        /// docks it to fill panelGauge.
        /// </summary>
        private void CreateGaugeControl ()
        {
            gauge = new BioGaugeControl( GaugeWidthMode.Fixed ) ;
              gauge.Style.LineWidth = 1 ;
              gauge.Style.EdgeStyle = EdgeStyle.Pitched ;
              gauge.Style.DrawArrowEnabled = true ;
            gauge.Style.Mode = BarMode.Up ;

            // The fixed width set here is 50; ResizeControls later sets the gauge Width to the
            // scaled value of 7 * 7 + 7, which is 56.
            gauge.SetFixedWidth( 50 ) ;
            gauge.Dock = DockStyle.Fill;

            // 1 * 7 + 7 is 14 pixels on each side.
            gauge.Margin = new System.Windows.Forms.Padding( 1 * 7 + 7, 1 * 7 + 7, 1 * 7 + 7, 1 * 7 + 7 ) ;
            this.panelGauge.Controls.Add( gauge ) ;
        }


        /// <summary>
        /// Clears the field after Destroy, so a second call does nothing.
        /// </summary>
        private void DestroyGaugeControl ()
        {
            if ( gauge != null )
            {
                gauge.Destroy() ;
                gauge = null ;
            }
        }

        #endregion // Create / Destroy
                
        #endregion // Calculated Feedback display

        #region Formula Control

        #region Create / Destroy

        /// <summary>
        /// The view docks to the top of panelFormula with margins of 7, 4, 7 and 0 pixels;
        /// UpdateActiveFormula later sets the panel's height from the view.
        /// </summary>
        private void CreateFormulaView ()
        {
            fView = new FormulaView() ;
            panelFormula.Controls.Add( fView ) ;
            fView.Dock = DockStyle.Top;
            fView.Margin = new System.Windows.Forms.Padding( 7, 4, 7, 0 ) ;
        }

        #endregion // Create / Destroy

        #region Methods
        /// <summary>
        /// Sets the formula group title and renders the current expression; a null parameter set
        /// leaves both unchanged.
        /// </summary>
        public void UpdateActiveFormula ( BiofeedbackParameters bfbPars )
        {
            if ( bfbPars != null )
            {
                // "???" stays in the title when the expression description is empty; otherwise the
                // protocol name is shown.
                string CaptionFormula = "???";
                if ( !string.IsNullOrEmpty( bfbPars.ExpressionDescription ) )
                {
                    CaptionFormula = bfbPars.Protocol.Parameters.Name ;
                }

                navigationBarGroupFormula.Title = String.Format( "{0} ({1})", Strings.BioControlDlg_separatorFormula, CaptionFormula ) ;

                // The expression array comes from the manager's FeedbackMan rather than from the
                // bfbPars argument, which supplies only the title.
                if ( ( this.fView != null ) && ( bfbMan != null ) )
                {
                    // производим установку и отрисовку формулы
                    this.fView.SetExpressionArray( bfbMan.FeedbackMan.ExprArray, 12 ) ;
    
                    // The panel takes the formula view's height after the expression is set.
                    panelFormula.Height = this.fView.Height ;
    
                    // Render runs after the panel height is set, so the formula is drawn at its
                    // final size.
                    fView.Render() ;
                }
            }
        }
        #endregion // Methods
        #region Implementations - DockableForm

        /// <summary>
        /// Releases the formula view when one was created.
        /// </summary>
        private void DestroyFormulaView ()
        {
            if ( fView != null )
            {
                fView.Destroy() ;
            }
        }
        #endregion // Implementations - DockableForm
        #endregion // Formula Control

        #region Player

        #region Props
        /// <summary>
        /// Returns the player built by CreateInternalControls; it is null before that.
        /// </summary>
        public PlayerControl Player 
        {
            get
            {
                return player ;
            }
        }
        #endregion // Props

        #region Methods
        #region Create / Destroy

        /// <summary>
        /// Builds the player in External mode with previous and next buttons visible.
        /// </summary>
        private void CreatePlayer ()
        {
            PlayerControl.PlayControlOptions Options = PlayerControl.PlayControlOptions.PrevNextVisible ;

            player = new PlayerControl
            (
                PlayerControl.PlayerControlMode.External,
                Options,
                true
            ) ;

            // The left margin is 4 * 7, which is 28, and the top margin is 2 * 7, which is 14,
            // before any scaling.
            player.Margin = new System.Windows.Forms.Padding( 4 * 7, 2 * 7, 4, 4 ) ;
            player.Dock = DockStyle.Top;
            panelPlayer.Controls.Add( player ) ;
        }

        /// <summary>
        /// Releases the player when one was created.
        /// </summary>
        private void DestroyPlayer ()
        {
            if ( player != null )
            {
                player.Destroy() ;
            }
        }

        #endregion  // Create / Destroy
        #endregion  // Methods
        #endregion // Player

        #region Calibrate Popups
        #region Methods
        #region Implementations - DockableForm
        #region Create / Destroy

        /// <summary>
        /// Builds a popup that opens to the left of dropDownBias without animation and closes on a
        /// click on its parent, and loads the slider from the session each time the popup shows.
        /// </summary>
        private void CreateBiasPopup ()
        {
            int max = 25 ;
            int min = -25 ;

            sliderBias = new OffsetSlider( min, max, 0 ) ;
            sliderBias.EventValueChanged += this.sliderBias_ValueChanged;

            Elegant.Ui.Popup ps = new Elegant.Ui.Popup( this.dropDownBias ) ;
            ps.Child = sliderBias ;
            ps.HideByClickingOnParentControl = true ;
            ps.PlacementMode = PopupPlacementMode.Left ;
            ps.AllowAnimation = false ;
            ps.HidingAnimationEnabled = false ;
            ps.Owner = dropDownBias;
            ps.HideByClickingOnParentControl = true ;

            // PopupBias_Showing loads the session's current bias into the slider each time the
            // popup opens, so the slider does not keep a value from an earlier session.
            ps.Showing += PopupBias_Showing ;

            this.dropDownBias.Popup = ps ;

            // The bias slider runs from -25 to 25 with a large step of 5 and a small step of 1,
            // labelled in percent.
            sliderBias.SetParameters( 0, min, max, "-25%", "25%", "0", 5, 1, MeasureUnits.percent ) ;
        }

        /// <summary>
        /// Builds the same kind of popup as CreateBiasPopup, for the averaging interval from 100 to
        /// 60000.
        /// </summary>
        private void CreateResponsePopup ()
        {
            int max = 60000 ;
            int min = 100 ;

            sliderResponse = new OffsetSlider( min, max, 0 ) ;
            sliderResponse.EventValueChanged += this.sliderResponse_ValueChanged;
      
            Elegant.Ui.Popup ps = new Elegant.Ui.Popup( this.dropDownResponse ) ;
            ps.Child = sliderResponse ;
            ps.HideByClickingOnParentControl = true ;
            ps.PlacementMode = PopupPlacementMode.Left ;
            ps.AllowAnimation = false ;
            ps.HidingAnimationEnabled = false ;
            ps.Owner = dropDownResponse;
            ps.HideByClickingOnParentControl = true ;

            ps.Showing += PopupResponse_Showing ;

            this.dropDownResponse.Popup = ps ;

            // The end labels come from the same ShowResponse formatter that fills
            // labelResponseValue, so both use the same format.
            string MaxText = Ralvidor.CommonData.Biofeedback.BiofeedbackAdjustParameters.ShowResponse( max ) ;
            string MinText = Ralvidor.CommonData.Biofeedback.BiofeedbackAdjustParameters.ShowResponse( min ) ;

            // The value label of the response slider is left empty.
            string ValueText =  "" ;
            // (60000 - 100) / 10 gives a large step of 5990.
            int LargeChange = (max - min)/10 ;

            sliderResponse.SetParameters( 0, min, max, MinText, MaxText, ValueText, LargeChange, 1, MeasureUnits.percent ) ;
        }
      
        #endregion  // Create / Destroy

        #region Misc
        /// <summary>
        /// The tip docks at the bottom of the form at a height of 30 pixels scaled for the display.
        /// </summary>
        private void CreateMeasureErrorTip ( System.Windows.Forms.Control ParentControl )
        {
            this.ErrorControl = new IntegratedErrorTipControl( true ) ;
            this.ErrorControl.Visible = true ;
            this.ErrorControl.Dock = DockStyle.Bottom ;
            
            this.ErrorControl.Height = SizingAndSpacing.ScaledPixels( 30 ) ;

            this.Controls.Add( this.ErrorControl ) ;
        }

        private void DestrroyMeasureTipControl ()
        {
            this.ErrorControl = null ;
        }
        #endregion // Misc
        #endregion // Implementations - DockableForm
        #endregion // Methods
        #endregion // Calibrate Popups

        #region TuneView Implementation
        #region Methods

        /// <summary>
        /// Applies skin colours, localized texts and scaled sizes; it does nothing before
        /// CreateInternalControls.
        /// </summary>
        public override void TuneView ()
        {
            if ( !InternalControlsCreated )
            {
                return ;
            }

            // Each Elegant.Ui child of the navigation bar drops its theme background and takes the
            // panel colour; children of other types are left as they are.
            Color BackColor = Skin.GetPanelBackColor();

            if ( this.navigationBar != null )
            {
                //--------
                // Устанавливаем цвета в navigationBar
                //--------
                this.navigationBar.UseVisualThemeForBackground = false ;

                foreach ( var ctrl in this.navigationBar.Controls )
                {
                    var ectrl = ctrl as Elegant.Ui.Control ;
                    if ( ectrl != null )
                    {
                        ectrl.UseVisualThemeForBackground = false;
                        ectrl.BackColor = BackColor ;
                    }
                }

                // The navigation bar, the form and panelMainGauge all take the panel colour in one
                // chained assignment.
                this.navigationBar.BackColor = this.BackColor = this.panelMainGauge.BackColor = BackColor ;
            }

            //--------
            // Устанавливаем цвета в LocalTimer
            //--------
            this.labelLocalTimer.UseVisualThemeForBackground = false ;
            // The timer label and panel use the window colour with a disabled-button text colour;
            // AutoSize is off because UpdateControls sets the label width itself.
            this.panelTimer.UseVisualThemeForBackground = false ;
            
            this.labelLocalTimer.BackColor = SystemColors.Window ;
            this.panelTimer.BackColor = SystemColors.Window ;
            this.labelLocalTimer.AutoSize = false ;
            this.labelLocalTimer.ForeColor = Skin.GetDisabledButtonFontColor() ;

            try
            {
                // Localize runs before ResizeControls, so the label widths measured there fit the
                // translated texts.
                this.SuspendLayout() ;

                this.Localize() ;
                if ( this.ErrorControl != null )
                {
                    this.ErrorControl.TuneView() ;
                }

                ResizeControls() ;
            }
            finally
            {
                this.ResumeLayout( true ) ;
            }
        }

        /// <summary>
        /// Sets each caption and screen tip from the string resources; the formula title set here
        /// drops its protocol part until UpdateActiveFormula runs again.
        /// </summary>
        private void Localize ()
        {
            Text = Strings.BioControlDlg_Caption ;

            navigationBarGroupScenarioMode.Title = Strings.BioControlDlg_separatorScenario ;
            navigationBarGroupBFBType.Title = Strings.BioControlDlg_separatorType ;
            navigationBarGroupPlayer.Title = Strings.BioControlDlg_separatorPlayer ;
            navigationBarGroupScenarioOperations.Title = Strings.BioControlDlg_separatorControl ;
            navigationBarGroupFormula.Title = Strings.BioControlDlg_separatorFormula ;
            navigationBarGroupScenarioEntries.Title = Strings.BioControlDlg_separatorScenarioEntries ;
            navigationBarGroupGauge.Title = Strings.BioControlDlg_separatorGauge ;

            galleryScenarioProgram.ScreenTip.Text = Strings.BioControlDlg_galleryScenario_Tip ;
            buttonProgramSettings.ScreenTip.Text = Strings.BioControlDlg_buttonScenario_Tip ;
            galleryPresenters.ScreenTip.Text = Strings.BioControlDlg_galleryTypes_Tip ;
            buttonPresenterSettings.ScreenTip.Text = Strings.BioControlDlg_buttonTypes_Tip ;

            toggleButtonScenarioStart.ScreenTip.Text = Strings.BioControlDlg_buttonStart_Tip ;
            toggleButtonScenarioPause.ScreenTip.Text = Strings.BioControlDlg_buttonPause_Tip ;
            buttonScenarioStop.ScreenTip.Text = Strings.BioControlDlg_buttonStop_Tip ;
            toggleButtonTraining.ScreenTip.Text = Strings.BioControlDlg_buttonTraining_Tip ;
            toggleButtonResting.ScreenTip.Text = Strings.BioControlDlg_buttonResting_Tip ;
            buttonStop.ScreenTip.Text = Strings.BioControlDlg_buttonManualStop_Tip ;

            buttonAdjust.ScreenTip.Text = Strings.BioControlDlg_buttonCalibrate_Tip ;
            
            this.toggleButtonEdgeManual.Text = Strings.BioControlDlg_buttonEdge_Manual_Text;
            toggleButtonEdgeManual.ScreenTip.Text = Strings.BioControlDlg_buttonEdge_Manual_Tip ;
            this.toggleButtonEdgeAuto.Text = Strings.BioControlDlg_buttonEdge_Auto_Text;
            toggleButtonEdgeAuto.ScreenTip.Text = Strings.BioControlDlg_buttonEdge_Auto_Tip ;
            
            labelResponse.Text = Strings.BioControlDlg_labelAdaptivity_Text;
            // The label and the drop-down next to it share one tip text, through a chained
            // assignment.
            dropDownResponse.ScreenTip.Text = labelResponse.ScreenTip.Text = Strings.BioControlDlg_labelAdaptivity_Tip ;
            labelBias.Text = Strings.BioControlDlg_labelBias_Text;
            dropDownBias.ScreenTip.Text = labelBias.ScreenTip.Text = Strings.BioControlDlg_labelBias_Tip ;
            
            // The four calibration step tips share two format strings, filled with the name of the
            // upper or the lower bound.
            buttonCalHighDec.ScreenTip.Text = String.Format( Strings.BioControlDlg_buttonCalibrateManualDec_Tip, Strings.BioControlDlg_buttonCalibrateUpperBound );
            buttonCalHighInc.ScreenTip.Text = String.Format( Strings.BioControlDlg_buttonCalibrateManualInc_Tip, Strings.BioControlDlg_buttonCalibrateUpperBound );
            buttonCalLowDec.ScreenTip.Text = String.Format( Strings.BioControlDlg_buttonCalibrateManualDec_Tip, Strings.BioControlDlg_buttonCalibrateLowerBound );
            buttonCalLowInc.ScreenTip.Text = String.Format( Strings.BioControlDlg_buttonCalibrateManualInc_Tip, Strings.BioControlDlg_buttonCalibrateLowerBound );
            sliderEdge.ScreenTip.Text = Strings.BioControlDlg_sliderEdge_Tip;

            // The player localizes its own buttons when it exists.
            if ( this.player != null )
            {
                this.player.Localize() ;
            }
        }
    #region Resize / Redraw

        #region Methods

        /// <summary>
        /// Sets fixed sizes in pixels, scaled by SizingAndSpacing for the display. It needs the
        /// gauge to exist, because the gauge width is set without a null test; TuneView calls it
        /// only after CreateInternalControls.
        /// </summary>
        private void ResizeControls ()
        {
            //--------
            // Устанавливаем размеры и отступы составных элементов
            //--------
            
            this.galleryScenarioProgram.ImageToTextSpace = SizingAndSpacing.ScaledPixels( 4 ) ;
            this.galleryPresenters.ImageToTextSpace = SizingAndSpacing.ScaledPixels( 4 ) ; ;
            
            this.galleryScenarioProgram.Height = SizingAndSpacing.ScaledPixels( 38 ) ;
            SizingAndSpacing.SetImageDropDownGalleryWidth( galleryScenarioProgram, false, true ) ;

            this.galleryPresenters.Height = SizingAndSpacing.ScaledPixels( 38 ) ;
            SizingAndSpacing.SetImageDropDownGalleryWidth( galleryPresenters, false, true ) ;

            this.tableLayoutPanelScenarioMode.AutoSize = false ;
            this.tableLayoutPanelScenarioMode.Height = SizingAndSpacing.ScaledPixels( 52 ) ;
            this.tableLayoutPanelType.AutoSize = false ;
            this.tableLayoutPanelType.Height = SizingAndSpacing.ScaledPixels( 52 ) ;

            // 2 * 7 + 48 is 62 pixels before scaling.
            this.panelBioFeedBackControls.Height     = SizingAndSpacing.ScaledPixels( 2 * 7 + 48 ) ;
            
            // This height is replaced further down by the one derived from the timer label height.
            this.panelTimer.Height                   = SizingAndSpacing.ScaledPixels( 48 ) ;
            // 6 * 7 + 4 is 46 pixels before scaling; this height holds until UpdateActiveFormula
            // sets the panel to the formula view's height.
            this.panelFormula.Height                 = SizingAndSpacing.ScaledPixels( 6 * 7 + 4 ) ;
            this.panelPlayer.Height                  = SizingAndSpacing.ScaledPixels( 50 ) ;

            this.panelCalibrationControls.Size       = new Size( SizingAndSpacing.ScaledPixels( 90 ), SizingAndSpacing.ScaledPixels( 46 ) ) ;
            
            // Three button sizes are used before scaling: 38 for the settings buttons, 48 for the
            // action buttons and 20 for the calibration step buttons.
            Size SmallSize = new Size( SizingAndSpacing.ScaledPixels( 38 ), SizingAndSpacing.ScaledPixels( 38 ) ) ;

            this.buttonProgramSettings.Size = SmallSize ;
            this.buttonPresenterSettings.Size = SmallSize ;

            Size BigButtonSize = new Size( SizingAndSpacing.ScaledPixels( 48 ), SizingAndSpacing.ScaledPixels( 48 ) ) ;

            this.toggleButtonScenarioStart.Size = BigButtonSize ;
            this.toggleButtonScenarioPause.Size = BigButtonSize ;
            this.buttonScenarioStop.Size = BigButtonSize ;
            this.toggleButtonTraining.Size = BigButtonSize ;
            this.toggleButtonResting.Size = BigButtonSize ;
            this.buttonStop.Size = BigButtonSize ;

            this.buttonAdjust.Size                   = BigButtonSize ;            

            Size SmallButtonSize = new Size( SizingAndSpacing.ScaledPixels( 20 ), SizingAndSpacing.ScaledPixels( 20 ) );

            this.buttonCalHighDec.Size = SmallButtonSize  ;
            this.buttonCalHighInc.Size = SmallButtonSize ;
            this.buttonCalLowDec.Size = SmallButtonSize  ;
            this.buttonCalLowInc.Size = SmallButtonSize ;

            //--------
            
            this.gauge.Width = SizingAndSpacing.ScaledPixels( 7 * 7 + 7 ) ;
            
            this.labelLocalTimer.Height = SizingAndSpacing.ScaledPixels( 32 ) ;
            // The panel is 15% taller than the label, rounded down; for a 32-pixel label that is
            // 36, so ct is 2 and the label moves up 2 pixels to sit centred.
            this.panelTimer.Height = CommonProc.FloorDown( this.labelLocalTimer.Height * 1.15 );
            
            int ct = ( this.panelTimer.Height - labelLocalTimer.Height ) / 2 ;
            this.labelLocalTimer.Top = -ct ;

            // The two caption labels take widths that fit their localized texts, while the two
            // value labels get a fixed 50 so their width does not follow the value text.
            SizingAndSpacing.SetLabelWidth( labelBias, false ) ;
            SizingAndSpacing.SetLabelWidth( labelResponse, false ) ;

            this.labelBiasValue.AutoSize = false ;
            this.labelBiasValue.Width = SizingAndSpacing.ScaledPixels( 50 ) ;
            this.labelResponseValue.AutoSize = false ;
            this.labelResponseValue.Width = SizingAndSpacing.ScaledPixels( 50 ) ;

            this.toggleButtonEdgeManual.Width     = SizingAndSpacing.ScaledPixels( 120 ) ;
            this.toggleButtonEdgeAuto.Width       = SizingAndSpacing.ScaledPixels( 120 ) ;
            this.toggleButtonEdgeManual.Height = this.toggleButtonEdgeAuto.Height = SizingAndSpacing.ScaledPixels( 25 ) ;

            DropDown dd_bias = dropDownBias ;
            DropDown dd_response = dropDownResponse ;

            // 5 * 7 + 1 gives 36 by 24 pixels before scaling, for both drop-downs.
            dd_response.Size= dd_bias.Size = new Size( SizingAndSpacing.ScaledPixels( 5 * 7 + 1 ), SizingAndSpacing.ScaledPixels( 24 ) ) ;

            if ( player != null )
            {
                // The player sizes its own controls when it exists.
                player.ResizeControls() ;
            }
        }

        #endregion // Methods
        #endregion // Resize / Redraw
        #endregion
        #endregion // TuneView Implementation
        #region Instant

        #region Implementations - DockableForm

        // Возвратим форматированную строчку процентов
        private string GetPercentageText ( double value )
        {
            // Zero and negative values, including the -1 "unknown" mark, all show as "0 %".
            if( value <= 0 )
            {
                // This covers 0 and the -1 "unknown" mark alike.
                return "0 %" ;
            }

            // G3 keeps three significant digits, for example 12.345 gives "12.3 %".
            return String.Format( "{0:G3} %", value ) ;
        }

        /// <summary>
        /// -1 is the "no value yet" mark set by PrepareParameters, so any real raw value, even
        /// zero, counts as ready.
        /// </summary>
        private bool AreValuesReady   ()
        {
            return (FeedbackRawValue != -1) ;
        }

        /// <summary>
        /// Resets every feedback value to its -1 "unknown" mark and the panel state to Blank, then
        /// fills them from the session; if internal controls are not created it returns false with
        /// those marks in place.
        /// </summary>
        public bool PrepareParameters( Session session, bool RescanValuesEnabled, ref InfoPanelContentState panelstate )
        {
            bool Result = false ;

            // The session is bound even when the controls are not created yet, so later handlers
            // act on the newest session.
            BoundSession = session ;

            EdgeValue = -1.0f ;
            EdgePercent = -1.0 ;
            FeedbackRawValue = -1.0 ;
            FeedbackProcessedValue = -1.0f ;
            Feedback_CalibratedValue = -1.0f ;

            // The panel state goes out through the ref parameter and stays Blank when there are no
            // controls or no session.
            panelstate = InfoPanelContentState.Blank ;
    

            if ( !InternalControlsCreated )
            {
                return Result ;
            }
    

            //
            // Определим все доступные входные параметры и, соответственно, содержимое панелей информации
            //

            if ( session != null )
            {
                if( RescanValuesEnabled )
                {
                    // RescanInfoValues runs only on request; OnEventInstantMeasuresInput passes
                    // false.
                    session.RescanInfoValues( false ) ;
                }

                // The panel state follows the session: Input while it is taking input, View
                // otherwise.
                panelstate = session.Parameters.Inputing ? InfoPanelContentState.Input : InfoPanelContentState.View ;
    
                // Without biofeedback display or biofeedback parameters, the values keep their -1
                // marks and only the panel state is set.
                if ( session.BioFeedbackDataDisplayRequired && ( session.BFBParameters != null ) )
                {
                    // The edge and the calibration bounds are read whether or not the input is
                    // secured.
                    EdgeValue =  session.BFBParameters.Adjust.ActiveEdgeValue;
                    Feedback_CalibrationLow = session.BFBParameters.Adjust.CalibrationValueLow ;
                    Feedback_CalibrationHigh = session.BFBParameters.Adjust.CalibrationValueHigh ;

                    // Live values are read only from secured input; otherwise the percent and
                    // values drop to zero while the raw value stays -1, so AreValuesReady reports
                    // false.
                    if ( BoundSession.Input.IsSecured() )
                    {
                        EdgePercent = session.BFBParameters.EdgeSuccessPercent ;
                        FeedbackRawValue = session.BFBParameters.CurrentRAWValue ;
                        FeedbackProcessedValue = session.BFBParameters.CurrentProcessedValue ;

                        // A processed value of exactly -1 means none was produced, so the raw
                        // value stands in for it; a negative raw value leaves the -1 in place.
                        if ( ( FeedbackRawValue >= 0.0 ) && ( FeedbackProcessedValue == -1.0F ) )
                        {
                            FeedbackProcessedValue = (float) FeedbackRawValue ;
                        }

                        // The processed value, after the raw-value fallback above, is calibrated
                        // against the low and high bounds stored just before.
                        Feedback_CalibratedValue = session.BFBParameters.Adjust.GetCalibratedValue
                        ( FeedbackProcessedValue, Feedback_CalibrationLow, Feedback_CalibrationHigh ) ;
                   
                    }
                    else
                    {
                      EdgePercent = 0.0 ;
                      FeedbackRawValue = -1.0 ;
                      FeedbackProcessedValue = 0.0F ;
                      Feedback_CalibratedValue = 0.0F ;
                    }

                    // A raw value of zero or below, including the -1 used for unsecured input,
                    // makes the manager re-check its restricted state before the gauge value is
                    // cut to zero.
                    if ( FeedbackRawValue <= 0.0 )
                    {
                        // bfbMan is used here without a null test, so a session with biofeedback
                        // display needs the manager.
                        bfbMan.CheckRestrictedState() ;
                    }

                    // Restricted forces the gauge value to zero whether or not the check above
                    // ran.
                    if ( bfbMan.Restricted )
                    {
                        Feedback_CalibratedValue = 0 ;
                    }

                } // if ( session.BioFeedbackDataDisplayRequired && ( session.BFBParameters != null ) )

            } // if ( session != null )


            // The method returns true only when the calibration-delay readiness flips, which makes
            // the caller add ControlButtons to the update; the buttons are refreshed once per
            // change, not on every tick.
            if ( this.calibrationReady != bfbMan.IsCalibrationDelayReady )
            {
                this.calibrationReady = bfbMan.IsCalibrationDelayReady ;
                Result = true ;
            }

            return Result ;
        } // PrepareParameters

        /// <summary>
        /// Runs on a Reset command. Clearing LastLocalTime makes the next timer update write the
        /// label again, and clearing calibrationReady makes the next PrepareParameters report a
        /// change if the manager is already ready.
        /// </summary>
        private void Reset ()
        {
            this.calibrationReady = false ;
            this.ResetLastPending() ;

            LastLocalTime = null ;
        }

        #region Updating Controls

        /// <summary>
        /// Does the refresh on the calling thread. It first works out CurrentState,
        /// IndicatorsEnabled and ValuesReady from the panel state, the session and the manager. It
        /// then runs the blocks whose flags are set: gauge, local timer, control buttons, edge and
        /// adaptive parameters, and error tip. The public overloads that take a panel state or only
        /// flags reach it through the instant manager's synchronization context.
        /// </summary>
        public void UpdateControls ( bool SenderIsInstantManager, BiofeedbackControlFormUpdateFlags Flags)
        {
            if ( ! InternalControlsCreated )
            {
                return ;
            }

            if ( ParentDocForm == null )
            {
                return ;
            }

            if ( bfbMan == null )
            {
                return ;
            }

            //
            //  Обработка определения необходимости обновления
            // 
            bool PendingUpdate = false ;

            if ( SenderIsInstantManager )
            {
                // An instant-manager call needs the manager's result interval for the pending
                // test; a null manager stops the whole update.
                InstantMeasureManager instantMan = ParentDocForm.InstantMan ;
                
                if ( instantMan == null )
                {
                    return ;
                }

                ProcessTickInterval res = instantMan.ResultCalcProcInterval;
                if ( res != null )
                {
                    // The UTC start of the calculated interval is what IsUpdatePending is given to
                    // decide on a redraw.
                    long? EmitTicks = res.GetStart( IntervalMode.UTC );

                    // Only a timer tick whose UTC start passes IsUpdatePending redraws the gauge;
                    // other ticks still refresh the timer, buttons and error tip if their flags
                    // are set.
                    bool Pending = IsUpdatePending( EmitTicks ) ;
                    if ( Pending )
                    {
                        PendingUpdate = true ;
                    }
                }
            }
            else
            {
                if ( PendingUpdate )
                {
                    ResetLastPending() ;
                }
            }


            #region Блок 0 - вычисление параметров состояния для кнопок
          
            // Defaults are state OK, indicators off and values not ready; a Blank panel state
            // keeps them all, so the gauge is drawn disabled and the buttons go through the
            // disabling branch.
            InstantMeasureState CurrentState = InstantMeasureState.OK ;
            bool IndicatorsEnabled = false ;
            bool ValuesReady = false ;

            if ( PanelState == InfoPanelContentState.Input )
            {
                // SignalFilterOn is a flag bit that is cleared so that a running signal filter
                // alone does not keep CurrentState from being OK.
                CurrentState = InstantManState ;


                CurrentState &= ~InstantMeasureState.SignalFilterOn ;

                // A session that is not in a biofeedback exam mode replaces the instant manager's
                // state with NoValidMode.
                if ( (BoundSession != null) && (BoundSession.Parameters != null) )
                {
                    if (
                         ! BoundSession.Parameters.ExamMode.IsBiofeedback()
                    )
                    {
                        CurrentState = InstantMeasureState.NoValidMode ;
                    }
                }

                IndicatorsEnabled = (CurrentState == InstantMeasureState.OK) ;

                // NoData and an invalid channel still enable the indicators so the gauge and
                // buttons stay visible; buttonsAvailable below keeps the action buttons off in
                // those states.
                if ( CurrentState == InstantMeasureState.NoData )
                {
                    IndicatorsEnabled = true ;
                }

                if ( ! CurrentState.ChannelValid() )
                {
                    IndicatorsEnabled = true ;
                }

                // Restricted overrides every earlier state and always disables the indicators.
                if ( bfbMan.Restricted )
                {
                    // сброшенные электроды

                    CurrentState = InstantMeasureState.Restricted ;

                    IndicatorsEnabled = false ;
                }

                // In Input mode the values count as ready only once a raw value has arrived.
                ValuesReady = AreValuesReady() ;
            }
            else if( PanelState == InfoPanelContentState.View )
            {
                // In View mode a non-biofeedback exam mode gives NoValidMode whatever the input
                // security, and missing parameters give NoSession.
                if ( BoundSession != null )
                {
                    if ( BoundSession.Parameters != null )
                    {
                        if ( BoundSession.Input.IsSecured() )
                        {
                            if ( ! BoundSession.Parameters.ExamMode.IsBiofeedback() )
                            {
                                CurrentState = InstantMeasureState.NoValidMode ;
                            }
                        }
                        else
                        {
                            if ( ! BoundSession.Parameters.ExamMode.IsBiofeedback() )
                            {
                                CurrentState = InstantMeasureState.NoValidMode ;
                            }
                        }
                    }
                    else
                    {
                        CurrentState = InstantMeasureState.NoSession ;
                    }

                    IndicatorsEnabled = (CurrentState == InstantMeasureState.OK) ;

                    if ( bfbMan.Restricted )
                    {
                        // сброшенные электроды

                        CurrentState = InstantMeasureState.Restricted ;

                        IndicatorsEnabled = false ;
                    }

                    // In View mode the values come from the session as it is, so they count as
                    // ready without the raw-value check used in Input mode.
                    ValuesReady = true ;
                }
                else
                {
                    // Without a session in View mode the indicators stay off and ValuesReady stays
                    // false.
                    CurrentState = InstantMeasureState.NoSession ; // ! блок No session
                }
            }
            else if ( PanelState == InfoPanelContentState.Off )
            {
                // Off leaves CurrentState at OK but keeps the indicators and values off.
                IndicatorsEnabled = false ;
            }

            // buttonsEnabled repeats the gauge's ce term below.
            bool buttonsEnabled = IndicatorsEnabled && ValuesReady ;
            
            #endregion // Блок 0

            #region Блок 1
            // Параметры программы для информации
            bool panelControlsEnabled = false ;
            FeedbackAutoControlMode ActiveMode = FeedbackAutoControlMode.None ;
            
            if ( BoundSession != null )
            {
                // Block 1 reads the edge control mode from the session's BFBParameters without a
                // null test, so any bound session needs biofeedback parameters here; with no
                // session the mode stays None.
                ActiveMode = BoundSession.BFBParameters.Adjust.Mode ;

                // Restricted is applied only while input is not secured or the panel is in Input
                // mode; in View mode with secured input, the state from the first block is kept.
                if ( ! BoundSession.Input.IsSecured() || ( PanelState == InfoPanelContentState.Input ) )
                {
                    if ( bfbMan.Restricted )
                    {
                        CurrentState = InstantMeasureState.Restricted  ;
                    }
                }

                // The formula is refreshed only when the Formulae flag is set;
                // OnEventInstantMeasuresInput never sets it, while All from UpdateContents and
                // AdoptPresenter does.
                if ( ( Flags & BiofeedbackControlFormUpdateFlags.Formulae ) > 0 )
                {
                    UpdateActiveFormula( BoundSession.BFBParameters ) ;
                }
                // Содержимое панели управления доступно только в режиме Input или если не выполняется стриминг получения файла.
                panelControlsEnabled = (PanelState == InfoPanelContentState.Input) || ( ! BoundSession.Input.IsSecured() ) ;
            }
            #endregion // Блок 1

            #region Mesures
            
            // The gauge is redrawn either on a pending instant-manager tick or on any call not
            // coming from the instant manager, such as a button handler.
            if ( PendingUpdate || ( !SenderIsInstantManager ) )
            {
                // With an invalid channel the gauge still gets the edge and edge percent, but its
                // value is 0; ce is true only when the indicators are on and the values are ready.
                if ( ( Flags & BiofeedbackControlFormUpdateFlags.Gauge ) > 0 )
                {
                    bool ce = IndicatorsEnabled && ValuesReady ;
                    var GaugeValue = this.Feedback_CalibratedValue;
                    if ( !CurrentState.ChannelValid() )
                    {
                        GaugeValue = 0.0f ;
                    }

                    if ( this.gauge != null )
                    {
                        // Up is the mode used when the manager has no FeedbackMan.
                        gauge.Style.Mode = BarMode.Up ;
                      
                        if ( this.bfbMan.FeedbackMan != null )
                        {
                            // TrackingMode MainGaugeValueRaise selects BarMode value 0 and every
                            // other mode selects 1; this depends on the numeric order of BarMode.
                            gauge.Style.Mode = (BarMode)( ( this.bfbMan.FeedbackMan.TrackingMode == BioTrackingMode.MainGaugeValueRaise )? 0:1 ) ;
                        }
                        // The edge percent is narrowed from double to float for the gauge.
                        gauge.SetParameters( GaugeValue, this.EdgeValue, (float) this.EdgePercent, bfbMan.FeedbackStageType, ce, false ) ;
                    }
                
                }
            }

            if ( ( Flags & BiofeedbackControlFormUpdateFlags.LocalTimer )  > 0 )
            {
                string CurrentLocalTime = null ;

                if ( BoundSession != null )
                {
                    CurrentLocalTime = BoundSession.Parameters.LocalTimer ;
                }
                else
                {
                    // Если сессии ещё нет, то выведем все "обнуленным"
                    CurrentLocalTime = "00:00" ;
                }
                
                // The timer label is resized only when its text changes, so ticks with the same
                // time skip the layout work.
                if ( this.LastLocalTime != CurrentLocalTime )
                {
                    // Example: the same "00:00" on two ticks skips the second resize, while Reset
                    // clears LastLocalTime and makes the next tick write it again.
                    this.labelLocalTimer.Text = CurrentLocalTime ;
                    this.LastLocalTime = CurrentLocalTime ;

                    SizingAndSpacing.SetLabelWidth( labelLocalTimer, false ) ;

                    // 7 pixels are added after measuring the text, and the panel width follows the
                    // label width.
                    this.labelLocalTimer.Width = this.labelLocalTimer.Width + 7 ;

                    this.panelTimer.Width = this.labelLocalTimer.Width ;
                }
            }

            #endregion // Mesures

            #region Control Panes

            // Action buttons need a valid channel and a state other than NoValidMode, NoData or
            // Restricted, while the indicators may still be on in some of these states.
            bool buttonsAvailable = CurrentState.ChannelValid() && ( CurrentState != InstantMeasureState.NoValidMode ) 
                                 && ( CurrentState != InstantMeasureState.NoData    ) && ( CurrentState != InstantMeasureState.Restricted )  ;


            try
            {
                // UpdatingControls covers every programmatic change to buttons, galleries and the
                // edge slider below and is cleared in the finally even when a block throws.
                UpdatingControls = true ;
                
                if ( ( Flags & BiofeedbackControlFormUpdateFlags.ControlButtons  )  > 0 )
                {
                    // With the indicators off, the else branch disables and releases every action,
                    // gallery, calibration and edge button at once.
                    if ( IndicatorsEnabled )
                    {
                        // Training, Rest, Stop and the scenario buttons need the session to be
                        // recording; without a session they stay disabled.
                        bool buttonsRecording = false ;
                        
                        if ( BoundSession != null )
                        {
                            buttonsRecording = BoundSession.SharedParameters.Recording ;
                        }

                        bool manualProgram = bfbMan.bfbScenarioManager.IsEmptyOrManualProgram ;
                        // Example: in Input mode with a valid channel and a ready calibration
                        // delay, buttonAdjust is enabled even while not recording; in View mode it
                        // is always off.
                        bool availableConditions = (PanelState == InfoPanelContentState.Input) && buttonsAvailable && bfbMan.IsCalibrationDelayReady ;
                        bool calibrationAvailable = availableConditions ;
                        
                        bool isPresenterSettingsAvailable = false ;
                        if ( bfbMan.CurrentPresenter != null )
                        {
                            isPresenterSettingsAvailable = bfbMan.CurrentPresenter.Props.SupportsSettings ; 
                        }

                        // This is the manager's automatic calibration state, separate from the
                        // scenario's own calibration mode read in the other branch.
                        bool calibration = ( this.bfbMan.AutoCal_State == BFBCalibrationState.InProgress );

                        // With the manual or empty program, Training, Rest and Stop drive the
                        // session by hand and the scenario Start, Pause and Stop buttons stay
                        // disabled; a scenario program reverses this.
                        if ( manualProgram )
                        {
                            // Training and Rest need recording on and no automatic calibration in
                            // progress; Stop needs recording only.
                            this.toggleButtonTraining.Enabled  = ( ( ! calibration ) && buttonsRecording ) ;
                            this.toggleButtonResting.Enabled   = ( ( ! calibration ) && buttonsRecording ) ;
                            this.buttonStop.Enabled            = buttonsRecording ;

                            this.buttonAdjust.Enabled  = availableConditions ;

                            // A toggle shows as pressed only while it is enabled, recording is on
                            // and the manager is in the matching stage: Feedback for Training and
                            // Rest for Resting.
                            this.toggleButtonTraining.Pressed = this.toggleButtonTraining.Enabled && ( this.bfbMan.FeedbackStageType == FeedbackProcessStageType.Feedback  ) && buttonsRecording ;
                            this.toggleButtonResting.Pressed  = this.toggleButtonResting.Enabled  && ( this.bfbMan.FeedbackStageType == FeedbackProcessStageType.Rest      ) && buttonsRecording ;

                            this.toggleButtonScenarioStart.Enabled = false ;
                            this.toggleButtonScenarioPause.Enabled = false ;
                            this.buttonScenarioStop.Enabled        = false ;

                            this.toggleButtonScenarioStart.Pressed = false ;
                            this.toggleButtonScenarioPause.Pressed = false ;

                            // The program and presenter galleries are locked while the manager
                            // reports InProgress, so neither can be changed during a run.
                            this.galleryScenarioProgram.Enabled    = ! bfbMan.InProgress ;
                            this.buttonProgramSettings.Enabled     = true ;

                            this.galleryPresenters.Enabled         = ! bfbMan.InProgress ;
                            this.buttonPresenterSettings.Enabled   = isPresenterSettingsAvailable ;
                            
                            this.galleryScenarioProgramEntries.Enabled = false ;
                        }
                        else
                        {
                            // Start needs recording; Pause and Stop also need the scenario to be
                            // running or paused.
                            bool isInProgress     = ( bfbMan.bfbScenarioManager.State == ScenarioState.InProgress ) ;
                            bool isInPause        = ( bfbMan.bfbScenarioManager.State == ScenarioState.Pause ) ;
                            bool isCalibration    = bfbMan.bfbScenarioManager?.CalibrationMode ?? false ;

                            // The manual calibration buttons are locked while the scenario itself
                            // is in calibration mode.
                            calibrationAvailable = availableConditions && ! isCalibration ;

                            this.toggleButtonTraining.Enabled          = false ;
                            this.toggleButtonResting.Enabled           = false ;
                            this.buttonStop.Enabled                    = false ;

                            this.toggleButtonTraining.Pressed          = false ;
                            this.toggleButtonResting.Pressed           = false ;

                            this.buttonAdjust.Enabled  = availableConditions && ! isCalibration ;

                            this.toggleButtonScenarioStart.Enabled = buttonsRecording ;
                            this.toggleButtonScenarioPause.Enabled = ( isInProgress || isInPause ) && buttonsRecording ;
                            this.buttonScenarioStop.Enabled        = ( isInProgress || isInPause ) && buttonsRecording ;

                            this.toggleButtonScenarioStart.Pressed = isInProgress && buttonsRecording ;
                            this.toggleButtonScenarioPause.Pressed = isInPause && buttonsRecording ;

                            // Both galleries lock while the scenario runs or is paused; the
                            // program settings button locks only while it runs.
                            this.galleryScenarioProgram.Enabled    = ! ( isInProgress || isInPause ) ;
                            this.buttonProgramSettings.Enabled     = ! isInProgress ;

                            this.galleryPresenters.Enabled         = ! ( isInProgress || isInPause );
                            this.buttonPresenterSettings.Enabled   = ( ! isInProgress ) && isPresenterSettingsAvailable ;

                            // Entries can be picked whenever the scenario is not running; the
                            // State None term adds nothing here because InProgress already
                            // excludes it.
                            this.galleryScenarioProgramEntries.Enabled = ( ! isInProgress || bfbMan.bfbScenarioManager.State == ScenarioState.None );
                        
                        }

                        // По все программам
                        this.buttonCalLowDec.Enabled                = this.buttonCalLowInc.Enabled      = this.buttonCalHighDec.Enabled
                                                              = this.buttonCalHighInc.Enabled       = calibrationAvailable && 
                                                                ( this.bfbMan.AutoCal_State == BFBCalibrationState.OK )  ;

                        // The calibration step buttons above and these edge mode toggles both need
                        // calibrationAvailable and an automatic calibration state of OK.
                        this.toggleButtonEdgeAuto.Enabled          =  this.toggleButtonEdgeManual.Enabled
                                                              =  calibrationAvailable && ( this.bfbMan.AutoCal_State == BFBCalibrationState.OK ) ;
                                                              
                        // The timer label takes the themed text colour only while recording.
                        this.labelLocalTimer.UseVisualThemeForForeground = buttonsRecording ;
                    }
                    else
                    {
                        this.toggleButtonTraining.Enabled  
                            = this.toggleButtonResting.Enabled   
                            = this.buttonStop.Enabled            
                            = this.buttonAdjust.Enabled  = false ;

                        this.toggleButtonTraining.Pressed 
                            = this.toggleButtonResting.Pressed = false ;


                        this.toggleButtonScenarioStart.Enabled 
                            = this.toggleButtonScenarioPause.Enabled 
                            = this.buttonScenarioStop.Enabled = false ;

                        this.toggleButtonScenarioStart.Pressed 
                            = this.toggleButtonScenarioPause.Pressed = false ;

                        this.galleryScenarioProgram.Enabled    
                            = this.buttonProgramSettings.Enabled 
                            = this.galleryPresenters.Enabled 
                            = this.buttonPresenterSettings.Enabled = false ;

                        this.galleryScenarioProgramEntries.Enabled = false ;

                        this.buttonCalLowDec.Enabled = this.buttonCalLowInc.Enabled = 
                            this.buttonCalHighDec.Enabled = this.buttonCalHighInc.Enabled = false ;
                        
                        this.toggleButtonEdgeAuto.Enabled = this.toggleButtonEdgeManual.Enabled = false ;
                        this.labelLocalTimer.UseVisualThemeForForeground = false ;

                    }

                } // if ( ( Flags & BiofeedbackControlFormUpdateFlags.ControlButtons  )  > 0 )


                // Example: with Adaptive stored but the auto toggle disabled and the manual toggle
                // enabled, the manual toggle shows pressed and the slider is enabled if the panel
                // controls are; with both toggles disabled none is pressed and the slider and
                // drop-downs are off.
                if ( ( Flags & BiofeedbackControlFormUpdateFlags.EdgeADBParams )  > 0 )
                {
                    // - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
                    // В вырожденном случае, когда текущее состояние авторежимом не может быть реализовано - задаем вручную
                    // - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
                    bool ControlEnabled = panelControlsEnabled;
                    // These checks fall back in order, Adaptive to manual and manual to None, so a
                    // pressed toggle never shows a mode whose button is disabled; they read
                    // Enabled values set by the ControlButtons block, so that block must run first
                    // when both flags are set.
                    if ( ( ActiveMode == FeedbackAutoControlMode.Adaptive ) && ( this.toggleButtonEdgeAuto.Enabled == false ) )
                    {
                        ActiveMode = FeedbackAutoControlMode.MainGaugeAbsoluteValue ;
                    }

                    if ( ( ActiveMode == FeedbackAutoControlMode.MainGaugeAbsoluteValue ) && ( this.toggleButtonEdgeManual.Enabled == false ) )
                    {
                        ActiveMode = FeedbackAutoControlMode.None ;
                    }
                    
                    // - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
                    // Блок правильной установки флагов в кнопках и в ползунке edge
                    // - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -


                    this.toggleButtonEdgeAuto.Pressed = ( ActiveMode == FeedbackAutoControlMode.Adaptive ) && this.toggleButtonEdgeAuto.Enabled ;
                    this.toggleButtonEdgeManual.Pressed = ( ActiveMode == FeedbackAutoControlMode.MainGaugeAbsoluteValue ) && this.toggleButtonEdgeManual.Enabled ;

                    // The edge slider is editable only in manual mode and only while the panel
                    // controls are enabled, that is in Input mode or with unsecured input.
                    this.sliderEdge.Enabled = ControlEnabled && ( ActiveMode == FeedbackAutoControlMode.MainGaugeAbsoluteValue );

                    if ( this.sliderEdge.Enabled == true )
                    {
                        // The slider runs 0..100 while the edge value is a fraction; for example
                        // an edge of 0.375 shows as 37 after rounding down.
                        int UserEdge = CommonProc.FloorDown( (double)( EdgeValue * 100.0F ) ) ;
                        // Value is written only when it differs; UpdatingControls is already true
                        // here, so the ValueChanged handler ignores the write.
                        if ( this.sliderEdge.Value != UserEdge )
                        {
                            this.sliderEdge.Value = UserEdge ;
                            this.sliderEdge.Refresh() ;
                        }
                    }


                    // The bias and response drop-downs follow the adaptive mode and the
                    // indicators; their value labels get text only in adaptive mode with a bound
                    // session.
                    this.dropDownBias.Enabled = ( ActiveMode == FeedbackAutoControlMode.Adaptive ) && ( IndicatorsEnabled );
                    string BiasText = "" ;

                    if ( BoundSession != null )
                    {
                        if( ActiveMode == FeedbackAutoControlMode.Adaptive )
                        {
                            BiasText = BoundSession.BFBParameters.Adjust.ShowBias( ) ;
                        }
                    }

                    this.labelBiasValue.Text = BiasText ;
                    this.textBoxBias.ReadOnly = true ;

                    this.dropDownResponse.Enabled = ( ActiveMode == FeedbackAutoControlMode.Adaptive ) && ( IndicatorsEnabled );
                    string ResponseText = "" ;

                    if ( BoundSession != null )
                    {
                        if( ActiveMode == FeedbackAutoControlMode.Adaptive )
                        {
                            ResponseText = BoundSession.BFBParameters.Adjust.ShowResponse( ) ;
                        }
                    }

                    this.labelResponseValue.Text = ResponseText ;
                    this.textBoxResponse.ReadOnly = true ;
                    
                } // if ( ( Flags & BiofeedbackControlFormUpdateFlags.EdgeADBParams )  > 0 )



                if ( ( Flags & BiofeedbackControlFormUpdateFlags.ErrorControl )  > 0 )
                {
                    if ( this.ErrorControl != null )
                    {
                        // The error tip gets the final CurrentState, after the Restricted and
                        // exam-mode overrides.
                        this.ErrorControl.UpdateState( CurrentState, false, false ) ;
                    }
                } // if ( ( Flags & BiofeedbackControlFormUpdateFlags.ErrorControl )  > 0 )

            }
            finally 
            {
                UpdatingControls = false ;
            }

            //
            // Продолжение блока обновления кнопок
            //
            this.labelLocalTimer.Enabled = false ;
            this.panelTimer.Enabled = false ;

            #endregion // Control Panes
        } // UpdateControls( bool SenderIsInstantManager, BiofeedbackControlFormUpdateFlags Flags)

        /// <summary>
        /// Refreshes buttons, edge parameters, timer and gauge directly on the calling thread,
        /// leaving out the error tip and formula; as a call not coming from the instant manager it
        /// redraws the gauge whenever the early checks pass.
        /// </summary>
        public void UpdateControlButtons ()
        {
            var cfuMask = BiofeedbackControlFormUpdateFlags.ControlButtons | BiofeedbackControlFormUpdateFlags.EdgeADBParams
                        | BiofeedbackControlFormUpdateFlags.LocalTimer | BiofeedbackControlFormUpdateFlags.Gauge ;
            this.UpdateControls( false, cfuMask ) ;
        }

        public void UpdateControls( InfoPanelContentState panelstate, bool InstantManMessage, BiofeedbackControlFormUpdateFlags Flags )
        {
            // The state is stored before any early return so the handler posted through
            // SyncContext reads the state of this call; when controls are not created yet it is
            // forced back to Blank.
            panelstate_ = panelstate ; // чтобы не передавать в обработчик десинхронизированный параметр
            
            if ( !InternalControlsCreated )
            {
                 panelstate_ = InfoPanelContentState.Blank ;
                return ;
            }

            // A hidden panel skips the update but keeps the stored panel state.
            if ( ! Showed )
            {
                return ;
            }

            // Without an instant manager nothing is refreshed.
            var instManr = ParentDocForm.InstantMan ;
            if ( instManr != null )
            {
                // The manager's state is handed over before the nested update runs, so Block 0 can
                // read it.
                SetInstantManState( instManr.State ) ;   

                // Send blocks until the nested UpdateControls has run on the instant manager's
                // synchronization context, so every control is touched on that context's thread
                // and this call returns only after the update.
                instManr.SyncContext.Send
                ( (__) =>
                    {
                        UpdateControls( InstantManMessage, Flags )  ; 
                    }, null
                ) ;
            }

        } // UpdateControls

        /// <summary>
        /// Works like the panel-state overload but leaves the stored panel state and manager state
        /// as they are, and always runs as a call not coming from the instant manager, so the gauge
        /// does not wait for a pending tick.
        /// </summary>
        public void UpdateControls ( BiofeedbackControlFormUpdateFlags Flags )
        {
            if ( !InternalControlsCreated )
            {
                return ;
            }
    
            if ( ! Showed )
            {
                return ;
            }
            
            var instManr = ParentDocForm.InstantMan ;
            if ( instManr != null )
            {
                instManr.SyncContext.Send
                ( (__) =>
                    {
                        UpdateControls( false, Flags )  ; 
                    }, null
                ) ;
            }
        }

        #endregion // Updating Controls



        private void OnVisibleDockStateChangedEvent ( object sender, VisibleDockStateChangedEventArgs e )
        {
            // Showed gates both public UpdateControls overloads, so a hidden panel gets no updates
            // until it is shown again.
            this.Showed = e.VisibleState ;

            if ( ParentDocForm != null )
            {
                // The instant manager is told the form's new visibility.
                ParentDocForm.InstantMan.UpdateClientLink( this, this.Showed ) ;
            }

            if ( this.InternalControlsCreated )
            {
                // Showing a form whose controls exist refreshes the stream-control info panel and
                // activates the form; hiding it does nothing more.
                if ( e.VisibleState )
                {
                    if ( ParentDocForm != null )
                    {
                        // Синхронизация состояния StreamControl по смене активной формы
                        ParentDocForm.UpdateInfoPanels( InfoPanelType.StreamControl, true, false, false ) ;
                        this.Activate() ;
                    }
                }
            }
        }

        #endregion // Implementations - DockableForm
        #endregion // Instant

        #region Instant Manager

        /// <summary>
        /// Handles instant-measure events: a null session is ignored, Reset clears cached state,
        /// and any other command prepares the values and refreshes through the panel-state
        /// overload.
        /// </summary>
        public void OnEventInstantMeasuresInput( object sender, InstantMeasuresInputEventArgsEx Args )
        {
            if ( Args.session == null )
            {
                return ;
            }
            
            // A Reset command clears the calibration flag, the pending tick and the cached timer
            // text, and makes no update.
            if (Args.Command == InstantMeasuresCommand.Reset)
            {
                Reset();
                return;
            }

            InfoPanelContentState panelstate = InfoPanelContentState.Blank ;
        
            // Значение новых параметров обновляется в блоке подготовки даных
            // на выходе из блока мы должны знать, какие технологические контролы обновлять
            var uf = BiofeedbackControlFormUpdateFlags.Gauge | BiofeedbackControlFormUpdateFlags.LocalTimer ;

            // Gauge and timer are refreshed on every input event; buttons only when the
            // calibration readiness changed.
            if ( PrepareParameters( Args.session, false, ref panelstate ) )
            {
                uf |= BiofeedbackControlFormUpdateFlags.ControlButtons ;
            }

            // Passing true marks the call as coming from the instant manager, so the gauge is
            // redrawn only on a pending tick, while the timer and buttons follow their flags.
            this.UpdateControls( panelstate, true, uf ) ;
        }

        #endregion // Instant Manager


        #region Scenario Manager

        #region Implementations - DockableForm

        /// <summary>
        /// Reacts to device controller changes. While capture input runs, a recording change pauses
        /// the scenario and may restart it, and the presenter state is refreshed on every event.
        /// When capture stops, the manager is ended.
        /// </summary>
        private void ParentDocForm_DeviceControllerStateChanged ( bool InputStateChanged, bool RecordStateChanged )
        {
            if ( this.BoundSession != null )
            {
                if ( SessionIsInputting )
                {
                    // Starting or stopping a recording pauses the scenario for the record button,
                    // then resumes it only if it was in progress and has no entry running.
                    if ( RecordStateChanged )
                    {
                        // По сигналу от запуска или остановки записи нам нужно посчитать свои сложные состояния
                        bfbMan.bfbScenarioManager.PauseScenario( PauseSource.RecordButton, true );

                        // Если до этого была пауза, нужно запустить программу еще раз.
                        if ( !bfbMan.bfbScenarioManager.IsEmptyOrManualProgram && !bfbMan.bfbScenarioManager.CurrentIsExecutingEntry 
                            && bfbMan.bfbScenarioManager.State == ScenarioState.InProgress )
                        {
                            bfbMan.bfbScenarioManager.StartScenario( null );
                        }
                    }
                    
                    // Нужно принудительно обновить презентер, так как если на паузу ушло состояние, то он должен был закрыться
                    // После обновления он откроется, если пауза закончилась и идет программа
                    bool record = this.BoundSession.SharedParameters.Recording ;
                    if ( bfbMan != null )
                    {
                        // Both stage switches are passed as Unchanged; the recording flag read
                        // above tells the manager whether to reopen the presenter.
                        bfbMan.SwitchPresentationState( FeedbackСontrolMode.Manual, StateSwitchMode.Unchanged, StateSwitchMode.Unchanged, record, false );
                    }
                }
                // При остановке захвата мы будем от сессии отсоединяться и уничтожим менеджер
                else if ( InputStateChanged )
                {
                    // When capture stops, the manager is ended; the flag tells it whether any
                    // samples were recorded.
                    if ( !this.BoundSession.Parameters.Inputing )
                    {
                        // A session that recorded no translated samples passes false.
                        this.bfbMan.End( this.BoundSession.Parameters.TotalRecordedTranslatedSampleCount > 0 );
                    }
                }
            }
        }
        #endregion // Implementations - DockableForm

        #region Calibration

        private bool ChangeCal ( int Dir, BFBCalibrationBound bound )
        {
            // Returns true only when the manager exists and accepts the calibration change;
            // callers refresh the controls only then.
            return ( bfbMan != null ) && bfbMan.CheckAutoCalibrationState( Dir, bound, -1 ) ;
        }

        /// <summary>
        /// Sends the buttonAdjust request, direction 0 with no particular bound; when the manager
        /// accepts it, the control buttons are refreshed.
        /// </summary>
        private void adjustButton_Click ( object sender, EventArgs e )
        {
            if ( this.ChangeCal( 0, BFBCalibrationBound.DoesNotMatter ) )
            {
                this.UpdateControlButtons() ;
            }
        }

        private void buttonCalManualAdjust_Click ( object sender, EventArgs e )
        {
            // The Tag set in CreateInternalControls picks the bound and direction: 1 high and -1,
            // 2 high and +1, 3 low and -1, 4 low and +1. Any other Tag leaves Dir 0 with no bound.
            int Mode = (int)( (Elegant.Ui.Button) sender ).Tag ;
            int Dir = 0 ;
            var Bound = BFBCalibrationBound.DoesNotMatter ;

            switch ( Mode )
            {
                case 1 :
                    Dir = -1 ;
                    Bound = BFBCalibrationBound.High ;
                    break ;

                case 2 :
                    Dir = 1 ;
                    Bound = BFBCalibrationBound.High ;
                    break ;

                case 3 :
                    Dir = -1 ;
                    Bound = BFBCalibrationBound.Low ;
                    break ;

                case 4 :
                    Dir = 1 ;
                    Bound = BFBCalibrationBound.Low ;
                    break ;
            }

            if ( this.ChangeCal( Dir, Bound ) )
            {
                // After a manual bound step the gauge, timer and edge parameters are refreshed,
                // but not the buttons.
                var cfuMask = BiofeedbackControlFormUpdateFlags.Gauge | BiofeedbackControlFormUpdateFlags.LocalTimer | BiofeedbackControlFormUpdateFlags.EdgeADBParams ;
                this.UpdateControls( false, cfuMask ) ;
            }
        }

        #endregion // Calibration

        #region Gauge Edge

        /// <summary>
        /// Writes the user's edge to the session, the local field and Config.Data, then redraws the
        /// gauge and timer; writes made by UpdateControls are ignored.
        /// </summary>
        private void sliderEdge_ValueChanged ( object sender, SliderValueChangedEventArgs e )
        {
            if( this.UpdatingControls )
            {
                return ;
            }

            if ( BoundSession != null )
            {
                if ( BoundSession.BFBParameters != null )
                {
                    // Reverse of the display mapping: a slider value of 37 gives an edge of 0.37.
                    float EV = (float) ( this.sliderEdge.Value / 100.0 ) ;

                    BoundSession.BFBParameters.Adjust.UserEdgeValue = EV ;
                    
                    // The user edge is always stored, but it becomes the active edge only while
                    // manual mode is selected.
                    if ( BoundSession.BFBParameters.Adjust.Mode == FeedbackAutoControlMode.MainGaugeAbsoluteValue )
                    {
                        BoundSession.BFBParameters.Adjust.ActiveEdgeValue = EV ;
                    }

                    // EdgeValue is updated at once so the redraw below uses the new edge before
                    // the next PrepareParameters.
                    EdgeValue = EV ;

                    // Запоминаем в настройках
                    Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.UserEdgeValue = EV ;
                }

                // The gauge and timer are refreshed for any bound session, even one without
                // biofeedback parameters.
                var cfuMask = BiofeedbackControlFormUpdateFlags.Gauge | BiofeedbackControlFormUpdateFlags.LocalTimer ;
                this.UpdateControls( false, cfuMask ) ;
            }
        }

        /// <summary>
        /// The slider is filled from the session while UpdatingControls is set, so its ValueChanged
        /// handler does not write the value straight back.
        /// </summary>
        private void PopupBias_Showing( object sender, EventArgs e )
        {
            try
            {
                UpdatingControls = true ;
                if( BoundSession != null && BoundSession.BFBParameters != null )
                {
                    // The bias is cut toward zero to fit the integer slider; for example 2.7 shows
                    // as 2.
                    this.sliderBias.SetValue( (int)BoundSession.BFBParameters.Adjust.AutoEdgeBias ) ;
                }
            }
            finally
            {
                UpdatingControls = false ;
            }
        }

        private void sliderBias_ValueChanged( object sender, OffsetSlider.ValueChangedEventArgs e )
        {
            if ( UpdatingControls )
            {
                return ;
            }

            // The value is validated once and the same value goes to the session and to the saved
            // configuration, so both keep the same bias.
            float Value = Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.ValidateAutoEdgeBias( e.Value ) ;
            // The session and its parameters are used without a null test; the popup hangs on
            // dropDownBias, which UpdateControls enables only in adaptive mode with the indicators
            // on.
            BoundSession.BFBParameters.Adjust.AutoEdgeBias = Value ;
            Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.AutoEdgeBias = Value ;

            // The label is refilled through the session's formatter, so it shows the validated
            // value.
            labelBiasValue.Text = BoundSession.BFBParameters.Adjust.ShowBias()  ;
        }

        /// <summary>
        /// Loads the session's averaging interval into the slider while UpdatingControls is set, as
        /// PopupBias_Showing does for the bias.
        /// </summary>
        private void PopupResponse_Showing( object sender, EventArgs e )
        {
            try
            {
                UpdatingControls = true ;
                if( BoundSession != null && BoundSession.BFBParameters != null )
                {
                    this.sliderResponse.SetValue( BoundSession.BFBParameters.Adjust.AutoEdgeAveragingInterval ) ;
                }
            }
            finally
            {
                UpdatingControls = false ;
            }
        }

        private void sliderResponse_ValueChanged( object sender, OffsetSlider.ValueChangedEventArgs e )
        {
            if ( UpdatingControls )
            {
                return ;
            }

            // The averaging interval is validated before it reaches the session and the saved
            // configuration; the slider allows 100..60000.
            int Value = Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.ValidateEdgeAveragingInterval( e.Value ) ;
            BoundSession.BFBParameters.Adjust.AutoEdgeAveragingInterval = Value ;
            Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.AutoEdgeAveragingInterval = Value ;

            // The label is refilled from the session after validation, so it may differ from the
            // raw slider value.
            labelResponseValue.Text = BoundSession.BFBParameters.Adjust.ShowResponse( )  ;
        }

        /// <summary>
        /// Switches the session and Config.Data to adaptive edge control; the active edge value is
        /// left untouched here.
        /// </summary>
        private void toggleButtonEdgeAutoClick ( object sender, EventArgs e )
        {
            BoundSession.BFBParameters.Adjust.Mode = FeedbackAutoControlMode.Adaptive ;
            Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.Mode = BoundSession.BFBParameters.Adjust.Mode ;

            // The refresh then updates the edge toggles, slider and adaptive drop-downs for the
            // new mode.
            this.UpdateControlButtons() ;
        }

        private void toggleButtonEdgeManualClick ( object sender, EventArgs e )
        {
            BoundSession.BFBParameters.Adjust.Mode = FeedbackAutoControlMode.MainGaugeAbsoluteValue ;
            // Entering manual mode restores the user edge saved in the configuration as both the
            // active edge and the local gauge edge.
            this.EdgeValue = BoundSession.BFBParameters.Adjust.ActiveEdgeValue = Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.UserEdgeValue ;
            
            Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.Mode = BoundSession.BFBParameters.Adjust.Mode ;
            
            // The refresh presses the manual toggle and moves the slider to the restored edge.
            this.UpdateControlButtons() ;
        }

        #endregion // Gauge Edge

        #region Main startToggleButton

        /// <summary>
        /// Shared by the scenario Start button and the Training button; it ignores presses made
        /// while the form is changing its controls.
        /// </summary>
        private void _Start ()
        {
            if ( UpdatingControls )
            {
                return ;
            }

            // For the manual program the same handler toggles: start the presenter if it is not
            // running, otherwise switch to rest.
            if ( bfbMan.bfbScenarioManager.IsEmptyOrManualProgram )
            {
                // bfbMan has already been dereferenced on the line above, so the null test here
                // never changes the result.
                bool NeedStart = ( bfbMan == null ) || ( ! bfbMan.IsCurrentPresenterStarted ) ;

                if ( NeedStart )
                {
                    bfbMan.Start( null ) ;
                }
                else
                {
                    bfbMan.Rest() ;
                }
            }
            else
            {
                // With a scenario program each press starts the scenario through the manager.
                bfbMan.Start( null ) ;
            }

            this.UpdateControlButtons() ;
        }

        #endregion // Scenario Start/Stop

        #region startToggleButton
        private void startToggleButton_Click ( object sender, EventArgs e )
        {
            _Start() ;
        }

        private void toggleButtonTraining_Click ( object sender, EventArgs e )
        {
            _Start() ;
        }

        #endregion // startToggleButton

        #region stopToggleButton
        /// <summary>
        /// Stops the manager and refreshes the buttons, unless the form is changing its controls
        /// itself.
        /// </summary>
        private void stopToggleButton_Click ( object sender, EventArgs e )
        {
            if ( UpdatingControls )
            {
                return ;
            }

            bfbMan.Stop( false ) ;
            this.UpdateControlButtons() ;
        }

        /// <summary>
        /// Switches the manager to rest; Training goes to _Start instead, where a presenter that is
        /// already running also leads to rest.
        /// </summary>
        private void toggleButtonResting_Click ( object sender, EventArgs e )
        {
            if ( UpdatingControls )
            {
                return ;
            }

            bfbMan.Rest() ;
            this.UpdateControlButtons() ;
        }

        #endregion // stopToggleButton

        #region pauseToggleButton
        private void pauseToggleButton_Click ( object sender, EventArgs e )
        {
            // Pause does nothing for the manual program; the buttons are refreshed either way.
            bool Returned = bfbMan.bfbScenarioManager.IsEmptyOrManualProgram ;

            if ( !Returned )
            {
                // The pause is tagged with PauseButton as its source, separate from the
                // RecordButton pause sent on device events.
                bfbMan.SwitchPause( PauseSource.PauseButton ) ;
            }

            this.UpdateControlButtons() ;
        }

        #endregion // pauseToggleButton

        #endregion // Scenario Manager

        #region Settings

        #region Misc

        private void settingsButton_Click ( object sender, EventArgs e )
        {
            bfbMan.ShowPresenterSettingsForm() ;
        }



        private void buttonProgramSettings_Click ( object sender, EventArgs e )
        {
            bfbMan.ShowScenarioSettingsForm() ;
        }



        /// <summary>
        /// The library is rescanned first so that PopulateScenarioModes and SelectScenario see the
        /// changed programs and file names.
        /// </summary>
        public void UpdateAfterScenarioSettinsChanged ()
        {
            Program.ScenarioProgList.Rescan( ) ;

            PopulateScenarioModes() ;

            SelectScenario() ;
        }

        #endregion // Misc

        #region  Presenters

        #region Galleries
        /// <summary>
        /// Items are grouped by their Category property; the change handler ignores changes made
        /// while UpdatingControls is set.
        /// </summary>
        private void InitializePresentersGallery ()
        {
            galleryPresenters.DataSource = FeedbacksGallerySource ;
            galleryPresenters.ItemCategoryNamePropertyName = "Category" ;
            galleryPresenters.SelectedItemChanged += this.presentersGallery_SelectedItemChanged;
        }

        #endregion // Galleries

        #region Population

        /// <summary>
        /// Rebuilds the presenter gallery: three expanded categories first, then the available
        /// presenters sorted by type, leaving out the rest presenter.
        /// </summary>
        private void PopulatePresenters()
        {
            try
            {
                this.UpdatingControls = true;

                var categoryDescriptionList = new List<CategoryDescription>()
                {
                    new CategoryDescription(){
                        Name = "Standard",
                        Caption = Strings.BioControlDlg_Category_Standard_Text,
                        Expandable = true,
                        Expanded = true
                    },
                    new CategoryDescription(){
                        Name = "Games",
                        Caption = Strings.BioControlDlg_Category_Games_Text,
                        Expandable = true,
                        Expanded = true
                    },
                    new CategoryDescription(){
                        Name = "External",
                        Caption = Strings.BioControlDlg_Category_External_Text,
                        Expandable = true,
                        Expanded = true
                    }
                } ;

                GalleryExtentions.FillCategory( galleryPresenters, categoryDescriptionList ) ;

                // A copy is sorted, so Program.PresDescriptionList keeps its own order.
                List<PresenterDescription> psortedList = new List<PresenterDescription>();

                foreach ( PresenterDescription d in  Program.PresDescriptionList )
                {
                    psortedList.Add( d ) ;
                }

                // The sort orders presenters only by PType; List.Sort is not stable, so the order
                // within one type is not fixed.
                psortedList.Sort( ComparePresenters ) ;
                
                galleryPresenters.Popup.HidingAnimationEnabled = false;
                galleryPresenters.Popup.HideOnMenuDown = true ;

                FeedbacksGallerySource.Populate
                ( () =>
                {
                    if ( Program.PresDescriptionList != null )
                    {
                        // Thumbnails are refreshed before the items take their images.
                        Program.PresDescriptionList.UpdateThumbnails() ;

                        foreach ( var item in psortedList )
                        {
                            // The "rest" presenter is never offered for selection.
                            if ( item.Parameters.ServiceID == "rest" )
                            {
                                continue ;
                            }

                            if ( item.Available )
                            {
                                // Example: a BuiltInGame presenter goes under Games, a Generic one
                                // under External and any other type under Standard.
                                string cat = "Standard" ;
                                switch   ( item.PType )
                                {
                                    case BioFeedbackPresenterType.BuiltInGame :
                                        cat = "Games" ;
                                        break ;

                                    case BioFeedbackPresenterType.Generic :
                                        cat = "External" ;
                                        break ;

                                    default :
                                        cat = "Standard" ;
                                        break ;
                                }

                                this.FeedbacksGallerySource.Add
                                (
                                    new GalleryValue<PresenterDescription>
                                    (
                                        item,
                                        item.Parameters.Name,
                                        item.GetThumbnail( LibraryItemThumbnailSizeMode.Exact ),
                                        cat,
                                        null,
                                        GalleryValueFlags.Include
                                    )
                                );
                            }
                        } // foreach
                    }
                }
                , true ) ;
            }
            finally
            {
                this.UpdatingControls = false;
            }
        }
        #endregion // Population

        #region Selection
        /// <summary>
        /// Selects the manager's current presenter in the gallery without adopting it, because
        /// presentersGallery_SelectedItemChanged returns while UpdatingControls is set.
        /// </summary>
        private void SelectPresenter()
        {
            try
            {
                this.UpdatingControls = true;
                var Desc = bfbMan.GetCurrentPresenter();
                // If the current presenter is not in the gallery, the first item is selected; with
                // an empty gallery the selection becomes null.
                var item = FeedbacksGallerySource.FirstOrDefault( x => x.Value == Desc ) ;
                if ( item == null )
                {
                    item = FeedbacksGallerySource.FirstOrDefault() ;
                }
                this.galleryPresenters.SelectedItem = item;
            }
            finally
            {
                this.UpdatingControls = false;
            }
        }

        #endregion // Selection
        #region Event handlers
        /// <summary>
        /// Gives the presenter to the manager, saves its compact file name, or null, to
        /// Config.Data, then refreshes every part of the form.
        /// </summary>
        private void AdoptPresenter( PresenterDescription Desc )
        {
            if ( bfbMan != null )
            {
                bfbMan.SetPresenter( Desc );
            }

            if ( Desc != null )
            {
               Config.Data.ProcCalcPar.BioFeedbackPar.PresenterCompactFileName = Desc.Parameters.CompactFileName;
            }
            else
            {
                Config.Data.ProcCalcPar.BioFeedbackPar.PresenterCompactFileName = null;
            }

            var uf = BiofeedbackControlFormUpdateFlags.All ;
            UpdateControls( false, uf ) ;
        }

        /// <summary>
        /// Only changes made outside UpdatingControls reach AdoptPresenter; SelectPresenter and
        /// PopulatePresenters set the flag.
        /// </summary>
        private void presentersGallery_SelectedItemChanged ( object sender, GallerySelectedItemChangedEventArgs e )
        {
            if ( UpdatingControls )
            {
                return ;
            }

            var vi = this.galleryPresenters.SelectedItem as GalleryValue<PresenterDescription> ;
            if ( vi != null )
            {
                this.AdoptPresenter ( vi.Value ) ;
            }
        }


        /// <summary>
        /// Orders presenters by the numeric value of PType; for example a type value of 0 sorts
        /// before 2, and equal types compare as 0.
        /// </summary>
        private int ComparePresenters(PresenterDescription p1, PresenterDescription p2)
        {
            if ((int)p1.PType < (int)p2.PType)
            {
                return -1;
            }
            if ((int)p1.PType > (int)p2.PType)
            {
                return 1;
            }
            return 0;
        }


        #endregion // Event handlers

        #endregion // Presenters

        #region Scenario
        /// <summary>
        /// Shows the scenario entries group with Start, Pause and Stop for a scenario program, and
        /// Training, Rest and Stop for the manual or empty program, so exactly one button set is
        /// visible.
        /// </summary>
        private void UpdateControlButtonsVisibility ()
        {
            try 
            {
                this.SuspendLayout() ;
                flowLayoutPanelControls.SuspendLayout() ;

                // Item widths are refitted to the entries gallery before the visibility changes.
                GalleryExt.SetGalleryItemWidth( galleryScenarioProgramEntries ) ;

                bool manualProgram = bfbMan.bfbScenarioManager.IsEmptyOrManualProgram  ;

                this.navigationBarGroupScenarioEntries.Visible = ! manualProgram ;
                this.panelScenarioProgramEntries.Visible = ! manualProgram ;
                this.toggleButtonScenarioStart.Visible = ! manualProgram ;
                this.toggleButtonScenarioPause.Visible = ! manualProgram ;
                this.buttonScenarioStop.Visible = ! manualProgram ;
                this.toggleButtonTraining.Visible = manualProgram ;
                this.toggleButtonResting.Visible = manualProgram ;
                this.buttonStop.Visible = manualProgram ;
                
            }
            finally 
            {
                flowLayoutPanelControls.ResumeLayout() ;
                // ResumeLayout(false) leaves the pending layout pass to the next layout event.
                this.ResumeLayout( false ) ;
            }
        }

        /// <summary>
        /// Wires both scenario galleries: the Tag tells the shared handlers which gallery raised an
        /// event, and UserValue supplies the item tooltips.
        /// </summary>
        private void InitializeScenarioGalleries ()
        {
            galleryScenarioProgram.DataSource = ScenarioProgramGallerySource ;
            galleryScenarioProgram.ItemTooltipTextPropertyName = "UserValue";
            galleryScenarioProgram.Tag = GallerySelectorID.ScenarioProgram ;
            galleryScenarioProgram.SelectedItemChanged += galleryScenario_SelectedItemChanged ;

            galleryScenarioProgramEntries.DataSource = ScenarioEntryGallerySource ;
            galleryScenarioProgramEntries.ItemTooltipTextPropertyName = "UserValue";
            galleryScenarioProgramEntries.Tag = GallerySelectorID.ScenarioProgramEntry;
            galleryScenarioProgramEntries.DisableInactiveTextStyle = true ;
            // The entries gallery reacts to mouse clicks rather than to selection changes, so
            // selecting an entry from code does not make it current.
            galleryScenarioProgramEntries.PreviewMouseClick += this.galleryProgramEntries_PreviewMouseClick;

            this.galleryScenarioProgramEntries.SizeChanged += this.galleryProgramEntries_SizeChanged ;

            galleryScenarioProgramEntries.DrawItem += galleryProgramEntries_DrawItem;
        }


        // Заполнение списка программ
        public void PopulateScenarioModes ()
        {
            // Rebuilds ScenarioProgList with a fresh manual program first, then every BFB library
            // program whose ServiceID is not manual, and mirrors the list into the gallery.
            try
            {
                this.UpdatingControls = true;
                this.ScenarioProgList.Clear() ;

                //-------
                // Первый элемент - всегда ручной
                //-------

                ScenarioProgram manualProgram = new ScenarioProgram() { Parameters = new LibraryItemParameters() { Name = Strings.NavigationBar_galleryScenarioMode_Manual, ServiceID = "manual" } } ;
                // A new manual program object is built on each call, so SelectScenario finds it by
                // ServiceID rather than by reference.
                ScenarioProgList.Add( manualProgram );

                foreach ( var prog in Program.ScenarioProgList ) 
                {
                    if ( prog.ProgramType != ScenarioProgramType.BFB )
                    {
                        continue ;
                    }

                    // A library program marked manual is skipped, so only the program built above
                    // appears as manual.
                    if ( prog.Parameters.ServiceID != "manual" )
                    {
                        this.ScenarioProgList.Add( prog ) ;
                    }
                }

                this.ScenarioProgramGallerySource.Populate
                ( ( ) => 
                    {
                        foreach ( var prog in ScenarioProgList ) 
                        {
                            if ( prog.Parameters.ServiceID != "manual" )
                            {
                                string progText = prog.Parameters.Name ;
                                Image progImage = prog.GetThumbnail( LibraryItemThumbnailSizeMode.Exact );

                                this.ScenarioProgramGallerySource.Add
                                (
                                    new GalleryValue<ScenarioProgram>
                                    (
                                        prog,
                                        progText,
                                        progImage,
                                        null,
                                        null,
                                        GalleryValueFlags.Include
                                    )
                                );  
                            }
                            else // ! "manual"
                            {
                                string progText = prog.Parameters.Name ;
                                // The manual entry has no library thumbnail and uses a fixed
                                // resource image instead.
                                Image progImage = Properties.Resources.BosScen_Green_32;

                                this.ScenarioProgramGallerySource.Add
                                (
                                    new GalleryValue<ScenarioProgram>
                                    (
                                        prog,
                                        progText,
                                        progImage,
                                        null,
                                        null,
                                        GalleryValueFlags.Include
                                    )
                                );  
                            }
                        }
                    }
                , true ) ;
            }
            finally
            {
                this.UpdatingControls = false;
            }
        }
        #endregion // Scenario/Selection
        #region Selected item change
        /// <summary>
        /// Looks up the scenario saved in Config.Data in the library and selects its gallery item,
        /// or the manual item when there is no match.
        /// </summary>
        private void SelectScenario()
        {
            try
            {
                this.UpdatingControls = true;

                // Возьмем название программы из параметров
                var UserText = Config.Data.ProcCalcPar.BioFeedbackPar.ActiveScenario;

                // Может быть нет программы - перевести в ручную и обновить состояние
                var libItem = Program.ScenarioProgList.GetLibraryItem_ByFileName( UserText, false ) ;

                // A saved scenario that is no longer in the library stops a running scenario; the
                // selection then falls back to the manual entry.
                if ( ( libItem == null ) && ( bfbMan != null ) && ( bfbMan.bfbScenarioManager != null ) )
                {
                    if ( ( bfbMan.bfbScenarioManager.State != ScenarioState.Complete ) 
                      && ( bfbMan.bfbScenarioManager.State != ScenarioState.None ) 
                      && ( bfbMan.bfbScenarioManager.State != ScenarioState.Stop ) )
                    {
                        bfbMan.bfbScenarioManager.StopScenario( true ) ;
                    }
                }
                
                // Произведем выделение выбранной в гелерее 
                var item = ScenarioProgramGallerySource.FirstOrDefault( p => p.Value == libItem ) ;
                if ( item == null )
                {
                    item = ScenarioProgramGallerySource.FirstOrDefault( p => p.Value.Parameters.ServiceID == "manual" ) ;
                }
                // galleryScenario_SelectedItemChanged does not test UpdatingControls, so if the
                // gallery raises it for this assignment the program is adopted as well.
                this.galleryScenarioProgram.SelectedItem = item;
            }
            finally
            {
                this.UpdatingControls = false;
            }
        }

        /// <summary>
        /// Sets a clone of the program, or of the first list entry when it is null, as the scenario
        /// manager's current program. It then refills the entries gallery and saves the choice to
        /// Config.Data. The buttons are refreshed in every case.
        /// </summary>
        public void AdoptScenarioProgram( ScenarioProgram prog )
        {
            ScenarioProgram ClonedMan = null ;
            if (prog != null)
            {
                ClonedMan = prog ;
            }

            if ( ClonedMan == null )
            {
                // With a null program, the first list entry is used, which is always the manual
                // program once PopulateScenarioModes has run.
                ClonedMan = this.ScenarioProgList.FirstOrDefault() ;
            }

            if ( ClonedMan != null )
            {
                // The scenario manager gets a clone, so edits during a run do not change the
                // library program.
                this.bfbMan.bfbScenarioManager.CurrentProgram = ClonedMan.Clone() as ScenarioProgram ;

                PopulateScenarioEntryGallery( bfbMan.bfbScenarioManager.CurrentProgram ) ;

                // The manual program is saved as the word manual instead of a file name.
                bool Man = this.bfbMan.bfbScenarioManager.CurrentProgram.Parameters.ServiceID == "manual" ;
                if( !Man )
                {
                    var NewCurrentProgramFileName = this.bfbMan.bfbScenarioManager.CurrentProgram.Parameters.CompactFileName;
                    
                    // An empty file name leaves the previously saved scenario in place.
                    if ( ! string.IsNullOrEmpty( NewCurrentProgramFileName ) )
                    {
                        Config.Data.ProcCalcPar.BioFeedbackPar.ActiveScenario = NewCurrentProgramFileName ;
                    }  
                }
                else
                {
                    Config.Data.ProcCalcPar.BioFeedbackPar.ActiveScenario = "manual" ;
                }

            }

            this.UpdateControlButtons() ;
  
        } // AdoptScenarioProgram

        /// <summary>
        /// Shared handler that tells galleries apart by their Tag; it acts only for the program
        /// gallery, adopting the selected program and then switching the visible button set.
        /// </summary>
        public void galleryScenario_SelectedItemChanged ( object sender, GallerySelectedItemChangedEventArgs e )
        {
            var gallery = sender as Gallery;
            
            if ( ( gallery == null ) || ( gallery.SelectedItem == null ) )
            {
                return ;
            }

            // A null Tag falls back to the enum default, which must not equal ScenarioProgram.
            GallerySelectorID GalleryID = (GallerySelectorID)( gallery.Tag ?? default( GallerySelectorID ) ) ;

            if ( GalleryID == GallerySelectorID.ScenarioProgram )
            {
                var valueItem = gallery.SelectedItem as GalleryValue<ScenarioProgram> ;
                // valueItem is used without a null test, so the program gallery must hold only
                // GalleryValue<ScenarioProgram> items.
                AdoptScenarioProgram( valueItem.Value ) ;
                UpdateControlButtonsVisibility() ;
            }
        }

        #endregion // Selected item change
        #region Scenario Entries
        /// <summary>
        /// Repaints the entries gallery, which redraws each item's progress overlay through
        /// galleryProgramEntries_DrawItem.
        /// </summary>
        public void UpdateScenarioProgramEntriesGallery()
        {
            galleryScenarioProgramEntries.Invalidate();
        }
        /// <summary>
        /// Makes the first entry current and selects it; for a program without entries CurrentEntry
        /// becomes null and SelectScenarioEntry selects the stored item again.
        /// </summary>
        public void SetFirstEntry(ScenarioProgram _program)
        {
            if((_program != null)&&(_program.Entries != null))
            {
                _program.CurrentEntry = _program.Entries.FirstOrDefault() ;
                SelectScenarioEntry(_program.CurrentEntry);
            }
        }
        #region Population
        /// <summary>
        /// Clears the entries gallery, then fills it with the entries of a program that is not
        /// manual and selects the first one; the manual program leaves the gallery empty.
        /// </summary>
        public void PopulateScenarioEntryGallery( ScenarioProgram scenarioProgram )
        {
            try 
            {
                this.UpdatingControls = true ;

                ScenarioEntryGallerySource.Clear() ;

                // The finally block still clears UpdatingControls on this early return.
                if ( scenarioProgram == null )
                {
                    return ;
                }
                    
                // Before CreateInternalControls the gallery is only cleared.
                if ( InternalControlsCreated )
                    {
                    if ( scenarioProgram.Parameters.ServiceID != "manual" )
                    {
                        // Entries are numbered from 1, and each success percent is reset to -1
                        // before it is shown.
                        int entryIndex = 1;
                        foreach ( ScenarioProgramEntry entry in scenarioProgram.Entries )
                        {
                            // Index and the percent are written into the entry objects before
                            // their text is built, so GetDisplayedText sees the new values.
                            entry.Index = entryIndex;
                            entry.SuccessSuccessPercent = -1;
                            string entryText = entry.GetDisplayedText();
                            GalleryValue<ScenarioProgramEntry> gv = new GalleryValue<ScenarioProgramEntry>
                            (
                                entry,
                                entryText,
                                null,
                                null,
                                null,
                                GalleryValueFlags.Include
                            );
                       
                            this.ScenarioEntryGallerySource.Add( gv ) ;
                            entryIndex++;
                        }

  
                        // The first entry becomes current each time the gallery is rebuilt.
                        SetFirstEntry( scenarioProgram ) ;
                    }

                    // Visibility is refreshed for both manual and scenario programs.
                    UpdateControlButtonsVisibility();
                } 
            }
            finally
            {
               UpdatingControls = false ;
            }
        }
        #endregion // Population
        #region Positioning
        /// <summary>
        /// Selects an entry and scrolls it into view while UpdatingControls is set; a lookup that
        /// finds no matching item stores null.
        /// </summary>
        public void SelectScenarioEntry 
        ( ScenarioProgramEntry scenarioEntry )
        {
            try
            {
                this.UpdatingControls = true ;

                // With a null entry the previously stored gallery item is selected again.
                if ( scenarioEntry != null )
                {
                    currentScenarioEntryGalleryItem_ = ScenarioEntryGallerySource.FirstOrDefault ( x => x.Value == scenarioEntry ) ;
                }

                galleryScenarioProgramEntries.SelectedItem = currentScenarioEntryGalleryItem_ ;
                galleryScenarioProgramEntries.EnsureItemVisible( currentScenarioEntryGalleryItem_ );
            }
            finally
            {
                UpdatingControls = false ;
            }
        }

        #endregion // Positioning


        /// <summary>
        /// Paints an overlay on each entry item whose progress is known: an outline with rounded
        /// corners and a half-transparent fill whose width shows the progress.
        /// </summary>
        private void galleryProgramEntries_DrawItem ( object o, GalleryDrawItemEventArgs e )
        {
            var item = e.Item as GalleryValue<ScenarioProgramEntry> ;
            if ( item == null )
            {
                return ;
            }

            ScenarioProgramEntry entry = item.Value ;
            if ( entry == null )
            {
                return ;
            }
            
            int percent = entry.Progress ;
            // A negative progress draws nothing; 0..100 outlines the item and fills that share of
            // its width, for example 40 fills 0.4 of it.
            if ( percent >= 0 )
            {
                Color color = Color.FromArgb( 255, 255, 199, 99 );

                Pen pen = new Pen( color );
                pen.Width = 1.0f ;
                pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                pen.StartCap = System.Drawing.Drawing2D.LineCap.Round ;

                // The outline is drawn inside the bounds by the pen width rounded up, so a 1-pixel
                // pen gives 1 pixel.
                int BorderOffset = Convert.ToInt32( Math.Ceiling( pen.Width ) ) ;

                Rectangle overlayRect = Rectangle.Inflate( e.Bounds, - BorderOffset, - BorderOffset ) ;
                // d is the diameter of each corner arc, so the corners have a radius of 2 pixels.
                int d = 4;
                using ( System.Drawing.Drawing2D.GraphicsPath _contentPath = new System.Drawing.Drawing2D.GraphicsPath() )
                {
                    // The four arcs run clockwise from the top left, starting at 180, 270, 0 and
                    // 90 degrees; CloseAllFigures joins them with straight edges.
                    _contentPath.AddArc( overlayRect.X, overlayRect.Y, d, d, 180, 90 );
                    _contentPath.AddArc( overlayRect.X + overlayRect.Width - d, overlayRect.Y, d, d, 270, 90 );
                    _contentPath.AddArc( overlayRect.X + overlayRect.Width - d, overlayRect.Y + overlayRect.Height - d, d, d, 0, 90 );
                    _contentPath.AddArc( overlayRect.X, overlayRect.Y + overlayRect.Height - d, d, d, 90, 90 );
                    _contentPath.CloseAllFigures();
                    
                    e.Graphics.DrawPath( pen, _contentPath );
                    // The pen is disposed right after the outline because the fill uses its own
                    // brush.
                    pen.Dispose() ;

                    // Example: progress 25 on an inner rectangle 200 pixels wide fills 50 pixels.
                    float p = percent / 100.0f ;

                    // Рисуется поверх текста
                    using ( Brush progressBrush = new SolidBrush( Color.FromArgb( 128, Color.Orange ) ) )
                    {
                        // Alpha 128 makes the fill half transparent, so the item text shows
                        // through it.
                        e.Graphics.FillRectangle
                        ( 
                            progressBrush, 
                            (float)overlayRect.Left, 
                            (float)overlayRect.Top, 
                            (float)(overlayRect.Width*p), 
                            (float)overlayRect.Height 
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Makes the clicked entry the current entry of the scenario manager's program when it
        /// differs, and selects it; focus then goes back to the document form.
        /// </summary>
        private void galleryProgramEntries_PreviewMouseClick ( object sender, PreviewMouseEventArgs e )
        {
            var item = e.Target as GalleryItemControl ;
            if ( item == null )
            {
                return ;
            }

            Gallery gallery = item.Gallery ;
            if ( ( gallery == null ) || ( gallery.SelectedItem == null ) )
            {
                return ;
            }

            // A null Tag falls back to the enum default, in the same way as in
            // galleryScenario_SelectedItemChanged.
            GallerySelectorID GalleryID = (GallerySelectorID)( gallery.Tag ?? default( GallerySelectorID ) ) ;

            if ( GalleryID == GallerySelectorID.ScenarioProgramEntry )
            {
                var valueItem = this.galleryScenarioProgramEntries.SelectedItem as GalleryValue<ScenarioProgramEntry> ;
                if ( valueItem != null )
                {
                    var currentproagram = bfbMan.bfbScenarioManager.CurrentProgram ;
                    if ( currentproagram != null )
                    {
                        var currentEntry = valueItem.Value ;

                        if ( currentproagram.CurrentEntry != currentEntry )
                        {
                            // Хак
                            this.currentScenarioEntryGalleryItem_ = valueItem ;
                            // Конец хака

                            currentproagram.CurrentEntry = currentEntry ;

                            SelectScenarioEntry( currentproagram.CurrentEntry ) ;
                        }
                    }
                }
                
                // Focus goes back to the document form after a click.
                this.ParentDocForm.Focus() ;
            }
        }

        public void UpdateScenarioEntryGalleryItem( ScenarioProgramEntry entry )
        {
            if ( this.currentScenarioEntryGalleryItem_ != null )
            {
                var ce = this.currentScenarioEntryGalleryItem_.Value ;

                // Only the currently selected entry's text is refreshed and redrawn.
                if ( ce == entry )
                {
                    // UserValue is the property that the entries gallery uses for tooltips, so the
                    // new text shows there.
                    this.currentScenarioEntryGalleryItem_.UserValue = entry.GetDisplayedText() ;

                    galleryScenarioProgramEntries.InvalidateItem( this.currentScenarioEntryGalleryItem_ ) ;
                }
            }
        }

        /// <summary>
        /// Item widths are refitted whenever the gallery is resized; the cast holds because only
        /// galleryScenarioProgramEntries is wired to this handler.
        /// </summary>
        private void galleryProgramEntries_SizeChanged( object o, EventArgs e )
        {
            GalleryExt.SetGalleryItemWidth( (Gallery)o ) ;
        }
        #endregion // Scenario Entries 
        #endregion // Settings

        public override string GetDebugTitle ()
        {
            return "BFBControl" ;
        }

        #endregion // Methods

    }
}
