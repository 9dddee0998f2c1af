/*
 * Serves as the base for dockable measure windows, whose controls are built lazily rather than in
 * the constructor. CreateInternalControls lays out the designer panel, the error tip and the
 * subclass content, then runs TuneView. Docking visibility changes set Showed and are reported to
 * the parent document's InstantMan. Measure manager input reaches SetParameters, which acts only
 * once controls exist and the form is shown, and then runs UpdateDependentControls through the
 * manager's SyncContext. Appearance settings are read, toggled and written against ProcCon and
 * ActiveSubViewModePars, and publishing goes through PublishTo, PublishCurrentView_Dump and
 * PublishCurrentProcessingViewMode_Dump.
 */
namespace Ralvidor.EEG9.Dialogs
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Ralvidor.CommonData;
    using Ralvidor.Processing;
    using Ralvidor.Parameters;
    using Ralvidor.EEG9.Managers;
    using Ralvidor.EEG9.Controls;

    /// <summary>
    /// Common base form for non-trivial floating forms related to the
    /// measures. There are enbedded facilities for automated connection
    /// to relevant measure managers.
    /// </summary>
    internal partial class BaseMeasureDockableForm : DockableForm, IInstantMeasureAccessible, IProcessingDockContent, IPublishable
    {
        /// <summary>
        /// A flag which enables development-level messages.
        /// </summary>
        public bool DebugMessages = false;

        /// <summary>
        /// Set after the first ScaleFormDpi call so that repeated TuneView calls on the same
        /// instance do not scale the form again.
        /// </summary>
        private bool Scaled = false;
        /// <summary>
        /// Stays null until CreateContents copies the reference from the parent's InstantMan.
        /// WindowPar, the normalize cases of SetAppearanceParameter and the publishing methods read
        /// it, so they depend on CreateContents having run first.
        /// </summary>
        protected WindowLayoutParameters _windowPar = null;
        /// <summary>
        /// Created in CreateMeasureErrorTip and placed in row 2 of tableLayoutPanelMain. Row 0
        /// holds the caption separator, row 1 is the stretching percent row, and row 3 holds
        /// labelState. It is null until CreateInternalControls runs.
        /// </summary>
        protected IntegratedErrorTipControl ErrorControl;

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        internal BaseMeasureDockableForm()
            : base()
        {
            // Only the designer layout is built here. No docking-visibility or size handlers are
            // attached, so this instance never updates Showed and never reacts to resizing.
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the base constructor. The parent is the measure
        /// manager as the instance of the IInstantMeasureProvider.
        /// </summary>
        /// <remarks>
        /// Derived classes have to call this method from their own constructors.
        /// </remarks>
        public BaseMeasureDockableForm(DocumentForm ParentDocForm) : base(ParentDocForm)
        {
            // The event handler is registed to automatically manage
            // Documents/Dockables code duality.
            this.VisibleDockStateChangedEvent += new VisibleDockStateChangedEventHandler(OnVisibleDockStateChangedEvent);

            // This constructor does not call InitializeComponent, so every control is created
            // later in CreateInternalControls. Resize events arriving before then are filtered out
            // by the handler.
            this.SizeChanged += BaseMeasureDockableForm_SizeChanged;
        }

        /// <summary>
        /// Virtual hook that builds the designer controls, so derived forms can add their own
        /// designer setup. CreateInternalControls calls it once, before any other control work.
        /// </summary>
        protected virtual void InitializeComponent_()
        {
            InitializeComponent();
            // Sets the panel background to transparent again, so that the form's skin color set in
            // TuneView shows through.
            tableLayoutPanelMain.BackColor = Color.Transparent;
        }

        private void BaseMeasureDockableForm_SizeChanged(object sender, EventArgs e)
        {
            // Resizes that happen before the controls exist are ignored, so
            // OnResizeTransformAndRedraw overrides can assume their controls are present.
            if (InternalControlsCreated)
            {
                OnResizeTransformAndRedraw();
            }
        }

        public override void CreateInternalControls()
        {
            // The flag is set only at the end of the try block. If CreateContents throws, it stays
            // false: the finally block still resumes layout, TuneView is skipped, and a later call
            // runs InitializeComponent_ again.
            if (!InternalControlsCreated)
            {
                InitializeComponent_();
                try
                {
                    // Both the form and the panel are suspended, so docking, adding the error tip
                    // and adding subclass content produce a single layout pass when
                    // ResumeLayout(true) runs.
                    SuspendLayout();
                    tableLayoutPanelMain.SuspendLayout();
                    // Fill replaces the designer's fixed 631x452 size at 23,61, so the panel
                    // follows the form's client area.
                    tableLayoutPanelMain.Dock = DockStyle.Fill;
                    DisableChildrenFocus(this);
                    CreateMeasureErrorTip(this);
                    // Hidden by default. UpdateTitle refreshes the state text only while this
                    // label is visible.
                    labelState.Visible = false;
                    // The base CreateContents reads ParentDocForm.InstantMan.WindowPar, so
                    // ParentDocForm and its InstantMan must be non-null at this point.
                    this.CreateContents();
                    InternalControlsCreated = true;
                }
                finally
                {
                    tableLayoutPanelMain.ResumeLayout(true);
                    ResumeLayout(true);
                }
                // Runs after layout resumes and outside the try block, so it is reached only when
                // content creation succeeded.
                TuneView();
            }
        }

        public override void TuneView()
        {
            Text = "_Base -------";
            // Common background color.
            this.BackColor = Skin.GetPanelBackColor();
            // Keeps the panel transparent so that the skin's panel color set just above fills the
            // whole form.
            tableLayoutPanelMain.BackColor = Color.Transparent;
            if (!Scaled)
            {
                SizingAndSpacing.ScaleFormDpi(this);
                Scaled = true;
            }
        }

        public virtual ProcessingType GetWindowType()
        {
            // The base reports Unknown. Derived windows return their own processing type.
            return ProcessingType.Unknown;
        }

        public WindowLayoutParameters WindowPar
        {
            get
            {
                // Null until CreateContents has run.
                return _windowPar;
            }
        }

        protected virtual SubViewModeBaseParameters GetActiveSubViewModePars()
        {
            // Null in the base class. Topo and plot checks in the appearance methods then fail, so
            // Get leaves Value at 0 and Set changes nothing.
            return null;
        }

        /// <summary>
        /// Bypass for the active processing algorithm set.
        /// </summary>
        public SubViewModeBaseParameters ActiveSubViewModePars => GetActiveSubViewModePars();

        /// <summary>
        /// Bypass property to access protected clients with minimum preparation.
        /// </summary>
        public virtual GraphicProcessingContainer ProcCon
        {
            get
            {
                // Null in the base class. With a null container, the chart cases of
                // SetAppearanceParameter return early, GetAppearanceParameter yields 0, and
                // publishing produces no picture or text.
                return null;
            }
        }

        /// <summary>
        /// Initializes API structures required by computational core.
        /// </summary>
        /// <remarks>
        /// Configuration data have to be available to avoid exceptions.
        /// </remarks>
        protected virtual void CreateContents()
        {
            // Shares the manager's layout object rather than a copy. Writes such as the ViewMode
            // assignment during publishing therefore change the manager's parameters too.
            _windowPar = this.ParentDocForm.InstantMan.WindowPar;
        }

        public override void DestroyAllContents()
        {
            // Removes every child, including tableLayoutPanelMain, from the form. Control.Clear
            // detaches the controls without disposing them.
            this.Controls.Clear();
        }

        public override void UpdateContents()
        {
            if (DebugMessages)
                DebugFormat("UpdateContents, InternalControlCreated={0}", InternalControlsCreated);
        }

        /// <summary>
        /// The instance for the global and shared error control.
        /// </summary>
        protected void CreateMeasureErrorTip(Control ParentControl)
        {
            // Starts hidden and docked to fill its table cell, so it covers the cell with no
            // margin once it is shown.
            ErrorControl = new IntegratedErrorTipControl(true);
            ErrorControl.Visible = false;
            ErrorControl.Dock = DockStyle.Fill;
            ErrorControl.Margin = new Padding(0, 0, 0, 0);

            // Native form notifications.
            ErrorControl.OnButtonClick += new EventHandler(ErrorControl_OnButtonClick);

            // TableLayoutPanel content management.
            // We used the appropriate object.
            tableLayoutPanelMain.Controls.Add(ErrorControl, 0, 2);
            // Spans both columns, like the caption separator in row 0.
            tableLayoutPanelMain.SetColumnSpan(ErrorControl, 2);
        }

        private void ErrorControl_OnButtonClick(object sender, EventArgs e)
        {
            if (ParentDocForm != null)
            {
                // The error tip's button forces a refresh of all of the document's info panels,
                // the same call the base Recalculate makes.
                ParentDocForm.UpdateMeasureInfoPanels(InfoPanelType.All, true);
            }
        }

        /// <summary>
        /// The major workaround method: new objects' visibility is local and do not affects whole form
        /// </summary>
        protected virtual void VisualStateChanged_(bool State)
        {
            // Only a show makes the panel visible. A hide leaves the panel as it is, so the panel
            // stays visible for the next show.
            if (State)
            {
                tableLayoutPanelMain.Visible = true;
            }
        }

        /// <summary>
        /// Event handler for embedded FormShown/FormHiding logics. This handler
        /// may handle arbitrary form being empty or fully embedded into the
        /// document via the ParentDocForm's services. The handler performs
        /// the initialization.
        /// </summary>
        private void OnVisibleDockStateChangedEvent(
            object sender,
            VisibleDockStateChangedEventArgs e
            )
        {
            // Showed is updated before anything else, so SetParameters calls made during the
            // manager update below already see the new visibility.
            if (DebugMessages)
                DebugFormat("OnVisibleDockStateChangedEvent, NewState={0}", e.VisibleState);

            // The global flag becomes valid in order to start to
            // avoid unneeded activations:
            Showed = e.VisibleState;

            // Reports this form and its new visibility to InstantMan.UpdateClientLink, whether or
            // not the controls exist yet.
            if (ParentDocForm != null)
            {
                this.ParentDocForm.InstantMan.UpdateClientLink(this, Showed);
            }

            // Before the controls are built, only Showed and the manager link change. The visual
            // hook runs only once the controls exist.
            if (InternalControlsCreated)
            {
                VisualStateChanged_(e.VisibleState);
            }
        }

        /// <summary>
        /// Common handler for MeasureManager notifications.
        /// Processes instant measure session data by requesting the SetParameters.
        /// </summary>
        /// <param name="sender">The event originator.</param>
        /// <param name="Args">The event data object.</param>
        public void OnEventInstantMeasuresInput(object sender, InstantMeasuresInputEventArgsEx Args)
        {
            // Raised from the IMM, Tag=null pointer should be checked
            if (Args.session == null)
            {
                // Input without a session is dropped with no effect on the form.
                return;
            }

            // A StopBackgroundWork command only resets pending work. Every other command re-runs
            // SetParameters in the Input state.
            if (Args.Command == InstantMeasuresCommand.StopBackgroundWork)
            {
                ResetLastPending();
            }
            else
            {
                // Validate, add a consumer to the managed clients list and update parameters
                SetParameters(InfoPanelContentState.Input);
            }
        }

        /// <summary>
        /// Builds the caption from the channel part and the interval part, joined by "; ". If only
        /// the interval description is present, sb is empty and no separator is added. If
        /// ParentDocForm is null or both parts are skipped, the caption becomes empty.
        /// </summary>
        protected void UpdateTitle(bool ChannelEnabled = true, bool IntervalEnabled = true)
        {
            var sb = new StringBuilder();
            if (ParentDocForm != null)
            {
                if (ChannelEnabled && !string.IsNullOrEmpty(ParentDocForm.InstantMan.ChannelDescription))
                {
                    sb.AppendFormat(Strings.MeasureDlg_TitleDerivation, ParentDocForm.InstantMan.ChannelDescription);
                }

                if (IntervalEnabled && !string.IsNullOrEmpty(ParentDocForm.InstantMan.IntervalDescription))
                {
                    if (sb.Length > 0) sb.Append("; ");
                    sb.AppendFormat(Strings.MeasureDlg_TitleInterval, ParentDocForm.InstantMan.IntervalDescription);
                }
            }
            var newtext = sb.ToString();
            // The text is assigned and the control invalidated only when the caption actually
            // differs, which avoids a repaint on every call.
            if (sepMeasureCaption.Text != newtext)
            {
                sepMeasureCaption.Text = newtext;
                sepMeasureCaption.Invalidate();
            }
            if (labelState.Visible)
            {
                // Shows PanelState as text, and only while the debug label is visible.
                var currentstate = this.PanelState.ToString();
                if (currentstate != labelState.Text)
                {
                    labelState.Text = currentstate;
                }
            }
        }

        /// <summary>
        /// Reports hosting data processing manager instance
        /// to all managed objects.
        /// </summary>
        public DataProcessManager ProcessManLink
        {
            get
            {
                // The base class has no processing manager and always returns null.
                return null;
            }
        }

        /// <summary>
        /// Recalculates displayed data accroding last parameters set.
        /// The view should up-to-date after this call returns.
        /// </summary>
        /// <remarks>
        /// Though we strongly recommend to use the measure parameter in large data processing
        /// everywhere it is possible, the session-provided measure variable will be used here
        /// for some cheap measures.
        /// </remarks>
        public virtual void Recalculate(bool ForceCoverage)
        {
            if (DebugMessages)
            {
                DebugFormat("Recalculate, ForceCoverage={0}, Visible={1}", ForceCoverage, Visible);
            }

            // The base ignores ForceCoverage except in its debug message and simply forces a
            // refresh of all info panels.
            if (ParentDocForm != null)
            {
                ParentDocForm.UpdateMeasureInfoPanels(InfoPanelType.All, true);
            }
        }

        /// <summary>
        /// Sets measure parameters for showing processing results.
        /// </summary>
        /// <param name="panelstate">The selector for info panel mainpulations.</param>
        public void SetParameters(InfoPanelContentState panelstate)
        {
            if (DebugMessages)
            {
                DebugFormat("SetParameters(state={0})...", panelstate);
            }
            // The state is stored before the checks below, so it is kept even when the call is
            // canceled.
            this.panelstate_ = panelstate;

            // The first gate: until CreateInternalControls completes, there are no controls to
            // update.
            if (!InternalControlsCreated)
            {
                DebugFormat("-- SetParameters canceled -- InternalControls are not created yet.");
                return;
            }

            // The second gate: a hidden form is skipped. Showed comes from
            // OnVisibleDockStateChangedEvent.
            if (!Showed)
            {
                DebugFormat("-- SetParameters canceled -- Client was not showed");
                return;
            }

            // Прошли в основную логику.
            if (ParentDocForm.InstantMan != null)
            {
                // The result is a bool change flag. It is computed on the calling thread and
                // captured by the delegate below.
                var InstantManStateChanged = SetInstantManState(ParentDocForm.InstantMan.State);
                // UpdateDependentControls is dispatched through the manager's SyncContext with a
                // null state argument instead of being called directly on the event's thread.
                ParentDocForm.InstantMan.SyncContext.Send(
                    (__) =>
                    {
                        this.UpdateDependentControls(InstantManStateChanged);
                    }, null);
            }
        }

        /// <summary>
        /// Derived forms override this to refresh their controls. The flag says whether the
        /// manager's state differed from the last recorded one.
        /// </summary>
        protected virtual void UpdateDependentControls(bool InstantManStateChanged)
        {
            if (DebugMessages)
                DebugFormat("UpdateDependentControls, InstantManStateChanged={0}", InstantManStateChanged);
        }

        /// <summary>
        /// Hook called on each size change once the controls exist. The base only logs.
        /// </summary>
        protected virtual void OnResizeTransformAndRedraw()
        {
            if (DebugMessages)
                DebugFormat("OnResizeTransformAndRedraw");
        }

        /// <summary>
        /// Value starts at 0, so unknown parameters, a missing container and non-matching parameter
        /// types all report 0.
        /// </summary>
        void IProcessingDockContent.GetAppearanceParameter(AppearanceParameter Param, out int Value)
        {
            // IProcessingDockContent API implementation
            var procContainer = this.ProcCon;
            Value = 0;

            switch (Param)
            {
                case AppearanceParameter.InterpolationMode:
                    if (procContainer != null)
                    {
                        // The plot settings are reached through the active slice's sub-view
                        // parameters. Only IndividualParametersPlot carries the interpolation and
                        // contour modes.
                        if (procContainer.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars is IndividualParametersPlot ind)
                        {
                            Value = ind.InterpolationMode;
                        }
                    } else
                    {
                        Value = 0;
                    }
                    break;
                case AppearanceParameter.ContourMode:
                    if (procContainer != null)
                    {
                        if (procContainer.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars is IndividualParametersPlot ind)
                        {
                            Value = ind.ContourMode;
                        }
                    }
                    break;
                case AppearanceParameter.FillMode:
                    // FillMode is read from the plot sub-view's RulerVerticalMode, not from the
                    // chart's individual parameters.
                    if (ActiveSubViewModePars is SubViewModePlotParameters vm)
                    {
                        Value = (int)vm.RulerVerticalMode;
                    }
                    break;
                case AppearanceParameter.TopoMapStyle:
                    if (ActiveSubViewModePars is SubViewModeTopoParameters vm1)
                    {
                        Value = (int)vm1.Style;
                    }
                    break;
                case AppearanceParameter.TopoMapElectrodeMode:
                    if (ActiveSubViewModePars is SubViewModeTopoParameters vm2)
                    {
                        Value = vm2.ElectrodeMode;
                    }
                    break;
                case AppearanceParameter.GradientScaleMode:
                    if (ActiveSubViewModePars is SubViewModeTopoParameters vm3)
                    {
                        Value = (int)vm3.GradientScaleMode;
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the current value, computes the opposite one and writes it back with Update set to
        /// true. For example, a GradientScaleMode of 0 becomes 4, and a value of 4 (or any other
        /// nonzero value) becomes 0.
        /// </summary>
        void IProcessingDockContent.SwitchAppearanceParameter(AppearanceParameter Param)
        {
            int Value;
            (this as IProcessingDockContent).GetAppearanceParameter(Param, out Value);
            switch (Param)
            {
                case AppearanceParameter.FillMode:
                    // FillMode alternates between 1 and 2. A current value of 0 from an empty read
                    // becomes 1.
                    if (Value == 1)
                        Value = 2;
                    else
                        Value = 1;
                    break;
                case AppearanceParameter.TopoMapStyle:
                    if (Value == 0)
                        Value = 1;
                    else
                        Value = 0;
                    break;
                case AppearanceParameter.GradientScaleMode:
                    if (Value == 0)
                        Value = 4;
                    else
                        Value = 0;
                    break;
                default:
                    // Every other parameter is treated as a flag. For example, an
                    // InterpolationMode of 3 switches to 0, and 0 switches to 1.
                    Value = (Value != 0) ? 0 : 1 /* Yes/No binary */;
                    break;
            }
            (this as IProcessingDockContent).SetAppearanceParameter(Param, Value, true);
        }

        /// <summary>
        /// The chart cases need ProcCon and return early without it. The topo cases act only when
        /// the active sub-view holds topo parameters. Parameters with no case here are ignored.
        /// </summary>
        void IProcessingDockContent.SetAppearanceParameter(AppearanceParameter Param, int Value, bool Update)
        {
            // IProcessingDockContent API implementation
            var procContainer = this.ProcCon;
            var ipdc = this as IProcessingDockContent;
            switch (Param)
            {
                case AppearanceParameter.NormalizeChannels:
                case AppearanceParameter.NormalizeDistricts:
                    // For charts only.
                    if (procContainer == null)
                    {
                        return;
                    }
                    procContainer.ChangeVisualFactor(Param, Value);
                    // The four-by-four average chart view needs a strong chart refresh. Other
                    // views rebuild their dependent lists. Both also apply the calculation mode.
                    if (this.WindowPar.ViewMode == GlobalProcessingViewMode.Charts_Average_4x4)
                    {
                        ipdc.Complex_Update(ProcUpdateMode.Chart_StrongParamChanged | ProcUpdateMode.CalcMode_or_ReloadApply, false);
                    }
                    else
                    {
                        ipdc.Complex_Update(ProcUpdateMode.MakeListDependent | ProcUpdateMode.CalcMode_or_ReloadApply, false);
                    }
                    // The complex-processing selectors are refreshed so that they show the new
                    // normalization.
                    ParentDocForm.UpdateSelectors(SelectorScope.ComplexProcessing);
                    break;

                case AppearanceParameter.ShowInterpolationVisualisation:
                    // For charts only.
                    if (procContainer == null)
                    {
                        return;
                    }
                    procContainer.ChangeVisualFactor(Param, Value);
                    // A weak chart refresh is enough for the interpolation-visualisation flag.
                    ipdc.Complex_Update(ProcUpdateMode.Chart_WeakParamChanged | ProcUpdateMode.CalcMode_or_ReloadApply, false);
                    ParentDocForm.UpdateSelectors(SelectorScope.ComplexProcessing);
                    break;

                case AppearanceParameter.InterpolationMode:
                    // For charts only.
                    if (procContainer == null)
                    {
                        return;
                    }
                    if (procContainer.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars is IndividualParametersPlot ind)
                    {
                        ind.InterpolationMode = Value;
                        ipdc.Complex_Update(ProcUpdateMode.Chart_StrongParamChanged, false);
                        // This case and the contour case refresh commands, unlike the
                        // normalization cases, which refresh selectors.
                        ParentDocForm.UpdateCommands();
                    }
                    break;

                case AppearanceParameter.ContourMode:
                    // For charts only.
                    if (procContainer == null)
                    {
                        return;
                    }
                    if (procContainer.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars is IndividualParametersPlot ind1)
                    {
                        ind1.ContourMode = Value;
                        ipdc.Complex_Update(ProcUpdateMode.MakeListDependent, false);
                        ParentDocForm.UpdateCommands();
                    }
                    break;
                case AppearanceParameter.ChartFillMode:
                    // For charts only.
                    if (procContainer == null)
                    {
                        return;
                    }
                    if (procContainer.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars is IndividualParametersPlot ind2)
                    {
                        // The integer is cast directly to PlotFillMode, so callers must pass a
                        // valid member value.
                        ind2.FillMode = (PlotFillMode)Value;
                        ipdc.Complex_Update(ProcUpdateMode.Chart_StrongParamChanged, false);
                        ParentDocForm.UpdateSelectors(SelectorScope.Chart | SelectorScope.ComplexProcessing);
                    }
                    break;

                case AppearanceParameter.TopoMapStyle:
                    // For maps (topographic, low resolution) only.
                    if (ActiveSubViewModePars is SubViewModeTopoParameters tm)
                    {
                        // Only the topo settings object changes here. No selector or command
                        // refresh follows.
                        tm.Style = (MapStyle)Value;
                        ipdc.Complex_Update(ProcUpdateMode.Chart_StrongParamChanged, false);
                    }
                    break;

                case AppearanceParameter.TopoMapElectrodeMode:
                    // For topographic maps (high resolution) only.
                    if (ActiveSubViewModePars is SubViewModeTopoParameters tm2)
                    {
                        tm2.ElectrodeMode = Value;
                        // A change of electrode mode rebuilds the dependent lists and applies the
                        // calculation mode, rather than doing a plain chart refresh.
                        ipdc.Complex_Update(ProcUpdateMode.MakeListDependent | ProcUpdateMode.CalcMode_or_ReloadApply, false);
                    }
                    break;

                case AppearanceParameter.GradientScaleMode:
                    // For maps (topographic, low resolution) only.
                    if (ActiveSubViewModePars is SubViewModeTopoParameters tm3)
                    {
                        tm3.GradientScaleMode = (SectionLayoutMode)Value;
                        ipdc.Complex_Update(ProcUpdateMode.Chart_StrongParamChanged, false);
                    }
                    break;

                case AppearanceParameter.NormalizationMode:
                    // For maps (topographic, low resolution) only.
                    if (ActiveSubViewModePars is SubViewModeTopoParameters tm5)
                    {
                        tm5.NormMode = (NormalizationMode)Value;
                        // Normalization also refreshes the complex-processing selectors so that
                        // they show the new mode.
                        ipdc.Complex_Update(ProcUpdateMode.Chart_StrongParamChanged, false);
                        ParentDocForm.UpdateSelectors(SelectorScope.ComplexProcessing);
                    }
                    break;
            }
        }

        /// <summary>
        /// Update window layout parameters from global appearance parameters
        /// </summary>
        internal void UpdateWindowLayoutParameters()
        {
            // Passes WindowPar to the global appearance parameters, so CreateContents must have
            // run for it to be set.
            Config.Data.ProcAppearPar.SetWindowLayoutParameters(WindowPar);
        }

        bool IProcessingDockContent.IsViewModeInteractive()
        {
            // The base window always reports itself as interactive.
            return true;
        }

        bool IProcessingDockContent.IsPublishAvailable(PublishTarget Target)
        {
            // Every publish target is reported as available.
            return true;
        }

        /// <summary>
        /// Empty here. Because the implementation is explicit, a derived type changes it only by
        /// re-implementing IProcessingDockContent, so the Complex_Update calls in this class
        /// otherwise do nothing.
        /// </summary>
        void IProcessingDockContent.Complex_Update(ProcUpdateMode mode, bool UpdateDependent)
        {
        }

        #region IPublishable interface implementation.

        public virtual RTFTitles GetRTFTitles()
        {
            // The default title has an empty caption. Derived forms override the virtual method.
            var T = new RTFTitles();
            T.Caption = "";
            return T;
        }

        RTFTitles IPublishable.GetRTFTitles()
        {
            // The explicit interface member forwards to the virtual method, so overrides in
            // derived forms take effect for IPublishable callers.
            return this.GetRTFTitles();
        }

        /// <summary>
        /// WindowPar.ViewMode is switched to the requested mode and is not restored afterwards, so
        /// several modes can be dumped in a row.
        /// </summary>
        protected virtual void PublishCurrentProcessingViewMode_Dump(
            PublishDump Dump,
            PublishProcessingViewMode Mode,
            PublishDataFormat DataForm
            )
        {
            // View mode.
            GlobalProcessingViewMode VMode = Mode.GlobalViewMode;

            // For measures support second dumping without restoring visual parameters.
            WindowPar.ViewMode = Mode.GlobalViewMode;
            // A chart mode gets a full chart update, then a gain check and a Measure pass on the
            // active slice with argument 1. A topo mode gets an appearance update and the same
            // Measure call.
            if (Mode.GlobalViewMode.IsCharts())
            {
                (this as IProcessingDockContent).Complex_Update(ProcUpdateMode.Chart_All, false);
                if (this.ProcCon is PlotContainer receiveDumpPlotContainer)
                {
                    receiveDumpPlotContainer.ValidateGains(receiveDumpPlotContainer.ActiveSlice);
                    receiveDumpPlotContainer.Measure(receiveDumpPlotContainer.ActiveSlice, 1);
                }
            }
            else if (Mode.GlobalViewMode.IsTopos())
            {
                (this as IProcessingDockContent).Complex_Update(ProcUpdateMode.Chart_AppearanceUpdated, false);
                if (this.ProcCon is TopoContainer receiveDumpTopoContainer)
                {
                    receiveDumpTopoContainer.Measure(receiveDumpTopoContainer.ActiveSlice, 1);
                }
            }

            // Without a processing container, nothing is written to the dump for this mode.
            if (this.ProcCon != null)
            {
                if (DataForm == PublishDataFormat.Picture)
                {
                    try
                    {
                        // For RTF targets, picture fragments are handed to Dump.OnPastePicture
                        // through the container's event for the duration of this rendering only.
                        if (Dump.Target == PublishTarget.RTF)
                        {
                            this.ProcCon.EventPastePicture += new TransferRectEventHandler(Dump.OnPastePicture);
                        }
                        Dump.ResetPictureIndex();
                        // Renders into Dump.Bmp by reference. A false result marks the dump as
                        // having no graphics to publish.
                        var res = this.ProcCon.GetPicturePresentation(ref Dump.Bmp);
                        if (!res)
                        {
                            Dump.ErrorCode = PublishErrorCode.NoGraphicsToPublish;
                        }
                    }
                    finally
                    {
                        // The subscription is removed even if rendering throws. A new delegate
                        // with the same target and method matches the one added above.
                        if (Dump.Target == PublishTarget.RTF)
                        {
                            this.ProcCon.EventPastePicture -= new TransferRectEventHandler(Dump.OnPastePicture);
                        }
                    }
                }
                else if (DataForm == PublishDataFormat.Text)
                {
                    // Appends the container's text presentation, requested with argument 0, to the
                    // dump.
                    Dump.AddText(this.ProcCon.GetTextPresentation(0));
                    // Building the header manually.
                    if (Dump.Target == PublishTarget.RTF && Dump.HasText)
                    {
                        // For RTF targets, the dump's whole accumulated text is written out once
                        // any text exists.
                        Dump.rtf.WriteString(Dump.WholeText.ToString(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Dumps each requested view mode in order and returns the format used. An empty list
        /// leaves the result NotAssigned.
        /// </summary>
        protected virtual PublishDataFormat PublishCurrentView_Dump(PublishDump Dump)
        {
            PublishDataFormat DataForm = PublishDataFormat.NotAssigned;

            // Publication/review.
            // Limitation workaround! Single measure saving strategy implementation.
            for (int i = 0; i < Dump.ProcessingViewModeList.Count; i++)
            {
                var Mode = Dump.ProcessingViewModeList[i];
                var ValidatedDataFormat = Dump.DataFormat;
                if (ValidatedDataFormat == PublishDataFormat.NotAssigned)
                {
                    // An unassigned format defaults to Picture. Because Dump.DataFormat is the
                    // same on every pass, every mode uses the same format.
                    ValidatedDataFormat = PublishDataFormat.Picture;
                }
                DataForm = ValidatedDataFormat;

                // Rendering touches controls, so it is marshalled with Invoke when PublishTo is
                // called off the form's thread.
                if (InvokeRequired)
                    Invoke(
                        new MethodInvoker(() =>
                        {
                            PublishCurrentProcessingViewMode_Dump(Dump, Mode, ValidatedDataFormat);
                        })
                    );
                else
                    PublishCurrentProcessingViewMode_Dump(Dump, Mode, ValidatedDataFormat);

                // RTF modes are separated by a paragraph. For example, three modes get separators
                // after the first and second mode only.
                if (Dump.Target == PublishTarget.RTF &&
                    i < Dump.ProcessingViewModeList.Count - 1)
                {
                    Dump.rtf.WriteString(@"{\par\plain }", true, 1);
                }
            }

            return DataForm;
        }

        /// <summary>
        /// Exports report to specidied destination (depending on the configured PublishTo).
        /// </summary>
        /// <returns>Produced data format.</returns>
        /// <remarks>
        /// Possibly, data format has to be declared as the report class method.
        /// </remarks>
        PublishDataFormat IPublishable.PublishTo(PublishDump Dump)
        {
            bool exportCultureInvariant = true;
            if (exportCultureInvariant)
            {
                // The flag is a local true, so the calling thread's culture and UI culture are
                // always set to the configured culture. They remain changed after PublishTo
                // returns.
                System.Threading.Thread.CurrentThread.CurrentCulture = Config.Data.CurrentCultureInfo;
                System.Threading.Thread.CurrentThread.CurrentUICulture = Config.Data.CurrentCultureInfo;
            }

            if (Dump.ProcessingViewModeList == null)
            {
                Dump.ProcessingViewModeList = new List<PublishProcessingViewMode>();
            }

            if (Dump.ProcessingViewModeList.Count == 0)
            {
                // With no requested modes, the current view is published. Chart views use
                // NoPublish, topo views use Topo, and any other view keeps LastUsed.
                var TheViewMode = WindowPar.ViewMode;
                var TheSubViewMode = GlobalSubViewMode.LastUsed;
                if (TheViewMode.IsCharts())
                {
                    TheSubViewMode = GlobalSubViewMode.NoPublish;
                }
                else if (TheViewMode.IsTopos())
                {
                    TheSubViewMode = GlobalSubViewMode.Topo;
                }

                Dump.ProcessingViewModeList.Add(
                    new PublishProcessingViewMode(TheViewMode, TheSubViewMode)
                    );
            }

            // The list now holds at least one entry, so the returned format is Picture or
            // Dump.DataFormat, never NotAssigned.
            var DataForm = PublishCurrentView_Dump(Dump);

            return DataForm;
        }

        /// <summary>
        /// No post-processing is done after publishing.
        /// </summary>
        void IPublishable.PostProcess()
        {
        }

        #endregion // IPublishable interface implementation.

    }
}
