/*
 * Shows a docked topographic map view with one slice holding two interpolation map elements, one
 * for the left measurement interval and one for the right. CreateContents clones the window layout
 * parameters, builds the TopoContainer, sets up slice 0 and its two elements, then calls
 * Complex_Update. Complex_Update is the single update path: its Process step rebuilds map
 * structures, fills electrode values and refreshes the error panel; its Transform step applies
 * appearance and layout; its Redraw steps render. The InstantManState flags are shared by all
 * these steps: map errors are OR-ed into them, and they decide which map values get filled and
 * what the error panel shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using MapErrorCode = Ralvidor.Essentials.MapErrorCode;
using Ralvidor.ObsaNor;
using Ralvidor.Processing;


namespace Ralvidor.EEG9.Dialogs
{
    /// <summary>
    /// Dockable measure form that draws the map for the left and right intervals and keeps its
    /// error panel in step with the measure state.
    /// </summary>
    internal class TopoForm : BaseMeasureDockableForm, IProcessingDockContent, IPublishable
    {
        /// <summary>
        /// Null until CreateTopoContainer runs and set back to null by DestroyAllContents; most
        /// methods below return early or skip work while it is null.
        /// </summary>
        private TopoContainer TopoCon=null;   // Result graphic processing classifier
        private System.ComponentModel.IContainer components;

        #region CREATE/DESTROY

        // Constructors

        public TopoForm() 
        {
            // Only the parameterless constructor calls InitializeComponent directly; the
            // document-form constructor leaves it to the InitializeComponent_ override.
            InitializeComponent();
        }

        public TopoForm(DocumentForm ParentDocForm) :
            base(ParentDocForm)
        {
        }

        /// <summary>
        /// Returns the sub-view-mode parameters of the active slice, or null when no slice is
        /// active yet.
        /// </summary>
        protected override SubViewModeBaseParameters GetActiveSubViewModePars()
        {
            if (TopoCon.ActiveSlice != null)
            {
                return TopoCon.ActiveSlice.Pars.ActiveSubViewModePars;
            }
            return null;
        }

        /// <summary>
        /// Base setup runs before the designer layout, and UpdatePeriod is set last.
        /// </summary>
        protected override void InitializeComponent_()
        {
            bool debug=DebugMessages;

            base.InitializeComponent_();
            InitializeComponent();
            UpdatePeriod=1000;
        }

        public override void TuneView()
        {
            Text = Strings.MeasureDlg_Topo_Caption;
            BackColor = Skin.GetPanelBackColor();

            // The error panel is tuned only after the internal controls exist, because
            // ErrorControl is not there before then.
            if (InternalControlsCreated && ErrorControl != null)
            {
                ErrorControl.TuneView();
            }
        }

        // Creating all the contents of the table
        protected override void CreateContents()
        {
            ProcessingType initial_proc_view_mode = ProcessingType.Topo;

            // The form edits the Clone() result rather than the object held in Config.Data, so the
            // ViewMode and TopoSubViewMode settings below are not written back to the
            // configuration.
            _windowPar = (WindowLayoutParameters)Config.Data.ProcAppearPar.
                GetWindowLayoutParameters(initial_proc_view_mode, true).Clone();

            _windowPar.ViewMode =          GlobalProcessingViewMode.Topos;
            // This Map value lasts only until ValidateViewModeParameters, which
            // CreateTopoContainer calls; that method sets TopoSubViewMode to Processing.
            _windowPar.TopoSubViewMode = GlobalSubViewMode.Map;

            // The update that follows passes BindMarkers without ForceRedraw, so Complex_Update's
            // first rule does not add the Process step.
            CreateTopoContainer();
            (this as IProcessingDockContent).
                Complex_Update(ProcUpdateMode.BindMarkers,false);
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Exposes the map container to the base form, which therefore sees null until
        /// CreateTopoContainer has run.
        /// </summary>
        public override GraphicProcessingContainer ProcCon { get { return TopoCon; } }

        #endregion

        /// <summary>
        /// Adds a graphic processing classifier to the table
        /// </summary>
        public void CreateTopoContainer()
        {
            // TopoCon must be assigned before ValidateViewModeParameters and CreateTopoArray run,
            // because both do nothing while it is null.
            TopoCon = new TopoContainer(WindowPar);

            TopoCon.LinkMan = ParentDocForm.InstantMan.LinkMan;
            TopoCon.Visible = true;
            TopoCon.Dock=DockStyle.Fill;
            TopoCon.Slice_List.Clear();

            // Each resolution step of the progressive renderer calls back into
            // OnProgressiveResolutionUpdate.
            TopoCon.EventProgressiveResolutionUpdate+=OnProgressiveResolutionUpdate;

            // The map goes in column 0, row 1 of the main table and spans both columns.
            tableLayoutPanelMain.Controls.Add(TopoCon, 0, 1);
            tableLayoutPanelMain.SetColumnSpan(TopoCon, 2);

            ValidateViewModeParameters();

            CreateTopoArray();
        }

        public override void DestroyAllContents()
        {
            bool debug=DebugMessages;

            // Only the form's reference is dropped here; the base class then does its own cleanup.
            if (TopoCon != null)
            {
                TopoCon = null;
            }

            base.DestroyAllContents();
        }

        protected override void VisualStateChanged_(bool State)
        {
            if (ParentDocForm != null)
            {
                // While the form is shown, only the Mip info panels are refreshed; when it is
                // hidden, all panels are.
                if (State)
                {
                    ParentDocForm.UpdateInfoPanels(InfoPanelType.Mip,true);
                }
                else
                {
                    ParentDocForm.UpdateInfoPanels(InfoPanelType.All,true);
                }
            }
        }

        /// <summary>
        /// Sets up slice 0 from the stored layout parameters and makes it the active slice. Slice
        /// parameters come from the window layout when the slice has none, and its Map sub-view
        /// parameters are set to show description and title, with magnify off and progressive
        /// drawing on.
        /// </summary>
        public void ValidateViewModeParameters()
        {
            if (TopoCon != null)
            { 
                TopoCon.Slice_List.Clear();
            }

            // Slice and sub-view parameters are looked up with the Topos/Map pair, even though
            // WindowPar is switched to the Processing sub-view mode just below.
            ViewModeDescription VMD = new ViewModeDescription 
            {
                ViewMode = GlobalProcessingViewMode.Topos,
                SubViewMode = GlobalSubViewMode.Map              
            };

            WindowPar.TopoSubViewMode = GlobalSubViewMode.Processing;

            int slice_index=0;
            if (TopoCon != null)
            {
                TopoProcessContainerSlice TopoS = TopoCon.GetSlice(slice_index) 
                    as TopoProcessContainerSlice;

                if (TopoS == null)
                {
                    TopoS=new TopoProcessContainerSlice(slice_index);
                    TopoCon.Slice_List.Add(TopoS);
                }

                SliceLayoutTopoParameters slicepars = TopoS.Pars;
                if (slicepars == null)
                {
                    slicepars = WindowPar.GetSliceLayoutParameters<SliceLayoutTopoParameters>
                        (WindowPar.ProcType, VMD.ViewMode);
                    TopoS.SetParameters(slicepars);
                }

                SubViewModeBaseParameters subbasepars =
                    slicepars.GetSubViewModeParameters<SubViewModeTopoParameters>
                                (WindowPar.ProcType,VMD.SubViewMode);
                // SetMandatory runs before the display settings below, so those settings are
                // applied last.
                subbasepars.SetMandatory(WindowPar.ProcType);

                subbasepars.DescriptionMode = SectionLayoutMode.Display;
                subbasepars.TitleMode = SectionLayoutMode.Display;
                subbasepars.MagnifyEnabled = false;
                SubViewModeTopoParameters subpars = 
                    subbasepars as SubViewModeTopoParameters ;
                subpars.Progressive=true;
            }

            if (TopoCon != null && TopoCon.Slice_List != null && 
                    TopoCon.Slice_List.Count > 0)
            {
                // Every slice activates its sub-view mode, and the first slice in the list becomes
                // the active one.
                foreach (ProcessContainerSlice S in TopoCon.Slice_List)
                {
                    S.Pars.ActivateSubViewMode();
                }
                TopoCon.ActiveSlice = TopoCon.Slice_List[0];
            }
        }

        // Create arrays for the map
        private void CreateTopoArray()
        {
            if (TopoCon != null) 
            {
                // Each slice gets its own set of map elements.
                foreach (var S in TopoCon.Slice_List)
                {
                    CreateInterpolationTopoArray(S as TopoProcessContainerSlice);
                }
            }
        }

        // Create an array of maps in the cut
        private void CreateInterpolationTopoArray(TopoProcessContainerSlice Slice)
        {
            // Clears the slice and adds two interpolation elements, with ColumnIndex 0 and 1.
            // AssignInterpolationMapValues reads the column index to choose the measure: 0 takes
            // the left interval and 1 takes the right.
            Slice.ClearElements();
            Slice.UniformFill = false;   // The elements are different

            const int N = 2; // Number of items on the map (for the time being)
            for (int col = 0;col < N; col++)
            {
                var topo = new TopoInterpolation();
                topo.ColumnIndex = col;
                // The titles are fixed text built from the column number, for example "TITLE #1"
                // and "SubTitle #1" for column 1.
                topo.Title       = "TITLE #" + col.ToString();
                topo.AdvancedExpression = false; // Применять сложное вычисление и раскраску уровней
                topo.SubTitle    = "SubTitle #" + col.ToString();
                topo.Units       = MeasureUnits.uV;
                topo.Par         = Slice.Pars;

                Slice.AddElement(topo);
            }            
            // The virtual element count is taken from the element list after both elements have
            // been added.
            Slice.VirtualElementListCount = Slice.ElementList.Count;
        }

        /// <summary>
        /// Pushes the Topos appearance parameters into the container and transforms it. It stops
        /// early without a container, an active slice or appearance parameters.
        /// </summary>
        private void TransformTopoArray()
        {
            if (TopoCon == null)
            {
                return;
            }

            if (TopoCon.ActiveSlice == null)
            {
                return;
            }

            GlobalProcessingViewMode vmod = GlobalProcessingViewMode.Topos;

            AppearanceParametersTopos appear_pars = Config.Data.ProcAppearPar.
                        GetParameters<AppearanceParametersTopos>(WindowPar.ProcType,vmod);
            if (appear_pars == null)
            {
                return;
            }
            // The configured background colour is overwritten with the current skin's panel colour
            // before the parameters are applied.
            appear_pars.BackColor.Set(Skin.GetPanelBackColor());

            TopoCon.SetAppearanceParams(appear_pars);
            TopoCon.Transform();
        }

        protected override bool CheckInstantManStateChanged(InstantMeasureState newState)
        {
            // CalcIsRealTime is masked out of both sides of the comparison, so a state that
            // differs only in that flag does not count as a change. Example: old = A |
            // CalcIsRealTime and new = A gives false.
            bool ret = ((newState & ~InstantMeasureState.CalcIsRealTime) !=
            (InstantManState & ~InstantMeasureState.CalcIsRealTime));

            // InstantManStateChanged latches: this method can set it to true but never back to
            // false.
            if (!InstantManStateChanged)
            {
                InstantManStateChanged = ret;
            }
            InstantManState = newState;

            return ret;
        }

        /// <summary>
        /// Picks the update flags from two triggers and always refreshes the title, even when no
        /// update runs.
        /// </summary>
        protected override void UpdateDependentControls(bool InstantManStateChanged)
        {
            bool debug=DebugMessages;

            if (ParentDocForm == null)
            {
                return;
            }

            InstantMeasureManager ims=ParentDocForm.InstantMan;
            if (ims == null)
            {
                return;
            }

            ProcUpdateMode upd_mode=ProcUpdateMode.Empty;
            bool Topo_Redraw=true;

            ProcessTickInterval resprocint = ims.ResultCalcProcInterval;
            if (resprocint != null)
            {
                long? start = resprocint.GetStart();
                // A pending update at the start of the result interval asks for Process with
                // RedrawEntire.
                if (IsUpdatePending(start))
                {
                    upd_mode = ProcUpdateMode.Process;
                    Topo_Redraw=false;
                }
            }

            // A real state change overrides the pending case and asks for Process with Redraw.
            // Both cases also add Transform, for example Process | Redraw | Transform.
            if (InstantManStateChanged)
            {
                upd_mode = ProcUpdateMode.Process;
                Topo_Redraw = true;
            }

            if (upd_mode != ProcUpdateMode.Empty)
            {
                if (Topo_Redraw)
                {
                    upd_mode |= ProcUpdateMode.Redraw;
                }
                else
                {
                    upd_mode |= ProcUpdateMode.RedrawEntire;
                }
                (this as IProcessingDockContent).Complex_Update(upd_mode |
                    ProcUpdateMode.Transform, false);
            }

			UpdateTitle (true, true);
        }

        private void UpdateErrorControl()
        {
            if (ErrorControl != null)
            {
                
                // The recalculate option stays off when there is no instant manager.
                bool enable_recalc = false;
                InstantMeasureState shown_state = InstantManState;
                if (ParentDocForm.InstantMan != null)
                {
                    // Clears flags before display. The Refiltered flag is dropped from the shown
                    // state only when at least one marker is present, so with both markers
                    // missing it is still shown.
                    InstantManState &= ~InstantMeasureState.CalcIsRealTime;
                    shown_state = InstantManState;
                    if ((shown_state & InstantMeasureState.NoBothMarkers) !=
                        InstantMeasureState.NoBothMarkers)
                    {
                        shown_state &= ~InstantMeasureState.Refiltered;
                    }

                    enable_recalc = ParentDocForm.InstantMan.ForcedRecalculateAllowed;
                    // Forced recalculation is offered only when the manager allows it and the
                    // shown state has no bits outside GlobalMask.
                    if (enable_recalc &&
                        (((uint)shown_state & 
                         ~(uint)InstantMeasureState.GlobalMask) > 0))
                    {
                        enable_recalc = false;
                    }
                }
                ErrorControl.UpdateState(shown_state, true, enable_recalc);
            }
        }

        /// <summary>
        /// On resize, ForceRedraw | Transform makes Complex_Update transform, then add Redraw and
        /// draw; the Process step is not run.
        /// </summary>
        protected override void OnResizeTransformAndRedraw()
        {
            (this as IProcessingDockContent).Complex_Update(
                ProcUpdateMode.ForceRedraw | ProcUpdateMode.Transform, false);
        }

        /// <summary>
        /// With Entire set, the map is measured before it is rendered and the progressive timer is
        /// started; otherwise the map is only rendered again.
        /// </summary>
        private void RedrawTopoArray(bool Entire)
        {
            if (TopoCon == null)
            {
                return;
            }

            if (Entire)
            {
                TopoCon.Measure(TopoCon.ActiveSlice,1);
                TopoCon.Render(TopoCon.ActiveSlice, 0);
                TopoCon.LaunchProgresiveTimer();
            }
            else
            {
                TopoCon.Render(TopoCon.ActiveSlice, 0);
            }
        }

        /// <summary>
        /// Reinitializes the map structures and sets the map error flags of the measure state.
        /// </summary>
        public void ReinitializeMapStructures()
        {
            bool debug=DebugMessages;

            if (TopoCon != null)
            {
                // The map structures are rebuilt with argument false here; the
                // progressive-resolution handler passes true instead.
                TopoCon.ReinitializeInterpolationMapStructure(false);
            }

            // Map errors are checked only when no GlobalMask bit is set and at least one marker is
            // present.
            if (((uint)InstantManState & (uint)InstantMeasureState.GlobalMask) == 0 &&
                 (InstantManState & InstantMeasureState.NoBothMarkers) != 
                 InstantMeasureState.NoBothMarkers)
            {
                // Check each map
                if (TopoCon != null)
                {
                    foreach (ProcessContainerSlice PCS in TopoCon.Slice_List)
                    {
                        TopoProcessContainerSlice TPCS=PCS as TopoProcessContainerSlice;

                        if (TPCS.MapStruct == null) 
                            continue;

                        // Each map error code sets one state flag, and both memory and calculation
                        // errors set MapCalcError. Example: TightPoints sets MapElectrodesTight.
                        // Flags are only added here; this method never clears them.
                        switch (TPCS.MapStruct.ErrorCode)
                        {
                            case MapErrorCode.NoError:
                                break;
                            case MapErrorCode.NotEnoughPoints:
                                InstantManState |=
                                    InstantMeasureState.MapNotEnough;
                                break;
                            case MapErrorCode.TightPoints:
                                InstantManState |=
                                    InstantMeasureState.MapElectrodesTight;
                                break;
                            case MapErrorCode.CoincidePoints:
                                InstantManState |=
                                    InstantMeasureState.MapElectrodesCoincide;
                                break;
                            case MapErrorCode.ParamError:
                                InstantManState |=
                                    InstantMeasureState.MapParamError;
                                break;
                            case MapErrorCode.NotEnoughMemory:
                            case MapErrorCode.CalculationError:
                                InstantManState |=
                                    InstantMeasureState.MapCalcError;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills electrode values for every interpolation element in slices that have a map
        /// structure. Elements whose values changed get Charged and Converted cleared.
        /// </summary>
        protected void AssignAllMapValues()
        {
            if (TopoCon != null && TopoCon.Slice_List != null)
            {
                foreach (TopoProcessContainerSlice TPCS in TopoCon.Slice_List)
                {
                    if (TPCS == null)
                        continue;

                    if (TPCS.MapStruct == null)
                        continue;

                    foreach (TopoBase TB in TPCS)
                    {
                        bool forceRedraw = false;
                        TopoInterpolation TIE = TB as TopoInterpolation;
                        if (TIE != null)
                        {
                            forceRedraw = 
                                AssignInterpolationMapValues(TIE);

                            // The flags are cleared only when a monopolar electrode value differs
                            // from the previous one.
                            if (forceRedraw)
                            {
                                TIE.Charged = false;
                                TIE.Converted = false;
                            }
                        }
                    }
                }
            }
        }

        // Interpolation of map points
        /// <summary>
        /// Fills the electrode values of the map element from the active measures.
        /// </summary>
        /// <param name="topo">Map element to fill.</param>
        protected bool AssignInterpolationMapValues(TopoInterpolation topo)
        {
            // Returns false when there is no instant manager, process manager, CombineCalculator
            // processor or electrode array, and leaves the electrodes untouched in those cases.
            if (ParentDocForm.InstantMan == null)
            {
                return false;
            }
            if (ParentDocForm.InstantMan.ProcessMan == null)
            {
                return false;
            }
            var ccalc = 
                ParentDocForm.InstantMan.ProcessMan.Processor as CombineCalculator;
            if (ccalc == null)
            {
                return false;
            }


            if (topo.Electrode == null)
            {
                return false;
            }

            ProcessingLinkManagerLight manager = TopoCon.LinkMan as ProcessingLinkManagerLight;

            // The banner is reset on every call before any values are filled.
            topo.BannerTitle = null;
            topo.Banned = false;

            ProcessTickInterval procint = ParentDocForm.InstantMan.ResultCalcProcInterval;

            bool leftAvailable = false;
            bool rightAvailable = false;

            if (procint != null)
            {
                // The left side counts as available only when the state allows it and the interval
                // has a start; the right side needs a stop.
                leftAvailable = InstantManState.LeftAvailable() &&
                                procint.GetStart() != null;
                rightAvailable = InstantManState.RightAvailable() &&
                                procint.GetStop() != null;
            }
            
            MeasureID calc_options = MeasureID.Empty; ;
            switch (topo.ColumnIndex)
            {
                case 0:   // Left interval
                    if (leftAvailable)
                    {
                        calc_options = MeasureID.Left;
                    }
                    break;
                case 1:   // Right interval
                    if (rightAvailable)
                    {
                        calc_options = MeasureID.Right;
                    }
                    break;
            }

            // Values are filled only when a measure was chosen for the column and the Refiltered
            // flag is clear. Example: for column 1 with no right stop, calc_options stays Empty
            // and the else branch runs.
            bool fc_ok = calc_options != MeasureID.Empty &&
                        (InstantManState & InstantMeasureState.Refiltered) == 0;

            bool ret_value = false;
            if (fc_ok)
            {
                foreach (ProcessingLink link_par in manager.List)
                {
                    // Only monopolar links that map to an electrode take part.
                    if (!link_par.Monopolar || link_par.ElectrodeIndex == -1)
                        continue;

                    // Each bonding option is contained in the array under the index 'Index', not under 'ElectrodeIndex'
                    int link_index = link_par.Index;
                    double value = ccalc.ActiveMsrSet[link_index].GetMeasureItem(calc_options).Value;


                    // The return value latches to true at the first changed electrode and stays
                    // true for the rest of the loop.
                    if (!ret_value && topo.Electrode[link_par.ElectrodeIndex].Value != value)
                    {
                        ret_value = true;
                    }
                    topo.Electrode[link_par.ElectrodeIndex].Value = value;
                    // State 1 marks an electrode as filled, while the else branch uses -1 and a
                    // value of 0 for every electrode; that branch always returns false.
                    topo.Electrode[link_par.ElectrodeIndex].State = 1;
                }
            }
            else
            {
                // Measurement validity flag off
                for (int tpci = 0; tpci < topo.Electrode.Length; tpci++)
                {
                    topo.Electrode[tpci].Value = 0;
                    topo.Electrode[tpci].State = -1;
                }
            }

            return ret_value;
        }

        #region IProcessingDockContent methods

        /// <summary>
        /// Runs the update steps in a fixed order: Process, then Transform, then Redraw.
        /// ForceRedraw carries the update forward: with BindMarkers it adds Process, after Process
        /// it adds Transform, and after Transform it adds Redraw. Example: ForceRedraw | Process
        /// runs all three steps.
        /// </summary>
        void IProcessingDockContent.Complex_Update(ProcUpdateMode mode, bool UpdateDependent)
        {
            if ((mode & ProcUpdateMode.BindMarkers)>0 &&
                (mode & ProcUpdateMode.ForceRedraw) >0)
            {
                mode |= ProcUpdateMode.Process;
            }

            if ((mode & ProcUpdateMode.Process) > 0)
            {
                WindowPar.VerticalUnits = MeasureUnits.uV;
                // Map structures are rebuilt and their error flags set before values are assigned
                // and before the error panel reads the state.
                ReinitializeMapStructures();
                AssignAllMapValues();
                UpdateErrorControl();

                if ((mode & ProcUpdateMode.ForceRedraw) > 0)
                {
                    mode |= ProcUpdateMode.Transform;
                }
            }
            if ((mode & ProcUpdateMode.Transform) > 0)
            {
                // The topo transform runs only in a Topos view mode, but the window layout
                // parameters are updated for any Transform request.
                if (WindowPar.ViewMode.IsTopos())
                {
                    TransformTopoArray();
                }
                UpdateWindowLayoutParameters();

                if ((mode & ProcUpdateMode.ForceRedraw) > 0)
                {
                    mode |= ProcUpdateMode.Redraw;
                }
            }
            if ((mode & ProcUpdateMode.Redraw) > 0)
            {
                // Redraw and RedrawEntire both lead to a full redraw with measuring and the
                // progressive timer.
                RedrawTopoArray(true);
            }
            if ((mode & ProcUpdateMode.RedrawEntire) > 0)
            {
                RedrawTopoArray(true);
            }
        }
        #endregion

        #region Progressive Resolution Related Methods

        // Reinitializes the map after the resolution has changed and redraws it
        public void OnProgressiveResolutionUpdate(object sender, EventArgs e)
		{
			// This reacts only when InstantManState has no flags set. It rebuilds the map with
			// argument true, then runs a forced Process update if the active slice is a topo
			// slice.
			if ((uint)this.InstantManState == 0u)
			{
				this.TopoCon.ReinitializeInterpolationMapStructure (true);
				TopoProcessContainerSlice topoProcessContainerSlice = (this.TopoCon.ActiveSlice as TopoProcessContainerSlice);
				if (topoProcessContainerSlice != null)
				{
					(this as IProcessingDockContent).Complex_Update (ProcUpdateMode.ForceRedraw | ProcUpdateMode.Process, false);
				}
			}
        }
		#endregion

        //------ Interface IPublishable
        PublishParametersType IPublishable.GetPublishParametersType()
        {
            // Publishing treats this form as a measure form.
            return PublishParametersType.MeasureForm;
        }

        #region Docking Related Methods

        public override Boolean AllowToBeActiveContent()
        {
            // The docking system may always make this form the active content.
            return true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The caption set here is replaced with the localized caption when TuneView runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 525);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TopoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "_SpectrumForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
