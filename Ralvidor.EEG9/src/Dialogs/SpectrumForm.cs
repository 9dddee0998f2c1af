/*
 * Shows one power-spectrum plot for the channel that the parent document's instant-measure manager
 * is viewing, with columns built from the active band set. CreateContents builds the column list,
 * then a plot container holding one slice with one Plot element. Complex_Update then runs a
 * cascade of flag-driven stages: rebuild bands, recalculate data, transform and lay out, then
 * redraw fully or lightly. UpdateDependentControls picks those flags from pending results and
 * state changes. PlotCon, plotlink and BoundProcLink are shared by these stages and stay null
 * until CreateContents and the first data pass have run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

using Ralvidor.CommonData;
using Ralvidor.EEG9.Managers;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Ralvidor.SharedTypes;

namespace Ralvidor.EEG9.Dialogs
{
    /// <summary>
    /// Snap in with power spectrum chart
    /// </summary>
    class SpectrumForm : BaseMeasureDockableForm, IProcessingDockContent, IPublishable
    {
        //---------------------------------------------------
        PlotContainer PlotCon;
        //---------------------------------------------------
        public ColumnManager ColumnMan = new ColumnManager();
        /// <summary>
        /// The single Plot element created in CreatePlotArray; UpdateProcessingLink rebinds its
        /// index and layers on every data pass.
        /// </summary>
        Plot plotlink;
        /// <summary>
        /// Link chosen by the last UpdateProcessingLink call, or null when the state or channel
        /// lookup did not allow binding; it is handed to PopulateDataIndependent.
        /// </summary>
        ProcessingLink BoundProcLink;
        private System.ComponentModel.IContainer components;
        //---------------------------------------------------    
        public SpectrumForm()
            : base()
        {
            // Applies the designer layout directly for the parameterless constructor.
            InitializeComponent();
        }
        
        /// <summary>
        /// Does no setup of its own; the designer layout is applied by the InitializeComponent_
        /// override.
        /// </summary>
        public SpectrumForm(DocumentForm ParentDocForm) : base(ParentDocForm)
        {
        }
        //---------------------------------------------------
        protected override SubViewModeBaseParameters GetActiveSubViewModePars()
        {
            // Returns null until CreatePlotContainer has built the container and chosen an active
            // slice.
            if (PlotCon != null && PlotCon.ActiveSlice != null)
                return PlotCon.ActiveSlice.Pars.ActiveSubViewModePars;

            return null;
        }
        //---------------------------------------------------
        protected override void InitializeComponent_()
        {
            base.InitializeComponent_();
            // Designer layout goes after the base initialization so the base setup comes first.
            InitializeComponent();

            UpdatePeriod = 250;
        }
        //---------------------------------------------------
        public override void TuneView()
        {
            Text = Strings.MeasureDlg_Plot_Caption;
            BackColor = Skin.GetPanelBackColor();

            // ErrorControl exists only once the internal controls are created, so restyling before
            // that is skipped.
            if (InternalControlsCreated && (ErrorControl != null))
                ErrorControl.TuneView();
        }
        //---------------------------------------------------
        protected override void CreateContents()
        {
            // A fresh manager is made before the container is built, so CreatePlotContainer hands
            // this instance, not the field initializer's, to the container.
            ColumnMan = new ColumnManager();
            base.CreateContents();

            // Must run before the band-list update in this method, because that update fills
            // ColumnMan, which the container now shares.
            CreatePlotContainer();

            ((IProcessingDockContent)this).Complex_Update(ProcUpdateMode.CreateBandList, false);
        }
        //---------------------------------------------------
        public override GraphicProcessingContainer ProcCon
        {
            get { return PlotCon;}
        }
        //---------------------------------------------------
        //---------------------------  Containers/slices  ---
        //---------------------------------------------------
        public void CreatePlotContainer()
        {
            // The container is rebuilt from WindowPar each time and replaces any previous one in
            // the field.
            PlotCon = new PlotContainer(WindowPar);
            PlotCon.LinkMan = ParentDocForm.InstantMan.LinkMan;
            // The same ColumnManager object is shared, so later CreateColumnList calls are seen by
            // the container without reassigning it.
            PlotCon.ColumnMan = ColumnMan;
            PlotCon.Dock = DockStyle.Fill;
            PlotCon.Margin = new System.Windows.Forms.Padding(4);
            PlotCon.Visible = true;
            PlotCon.Slice_List.Clear();

            // Placed in row 1 spanning both columns of the main table layout.
            tableLayoutPanelMain.Controls.Add(PlotCon, 0, 1);
            tableLayoutPanelMain.SetColumnSpan(PlotCon, 2);

            // Order matters: CreatePlotArray reads Slice_List[0] and ActiveSlice, which
            // ValidateViewModeParameters sets.
            ValidateViewModeParameters();
            CreatePlotArray();
        }
        //---------------------------------------------------
        public override void DestroyAllContents()
        {
            // Only drops the reference; base.DestroyAllContents then does the base teardown.
            if (PlotCon != null) 
                PlotCon = null;

            base.DestroyAllContents();
        }
        //---------------------------------------------------
        protected override void VisualStateChanged_(bool State)
        {
            // When visible, the parent shows only the spectrum info panel; when hidden, all panels
            // are restored.
            if (ParentDocForm != null)
                if (State)
                    ParentDocForm.UpdateInfoPanels(InfoPanelType.Spectrum, true, false,
                        false);
                else
                    ParentDocForm.UpdateInfoPanels(InfoPanelType.All,
                        true, false, false);
        }
        //---------------------------------------------------        
        public void ValidateViewModeParameters()
        {
            // Clearing first means slice 0 is rebuilt from scratch on every validation.
            if (PlotCon != null)
                PlotCon.Slice_List.Clear();
            
            ViewModeDescription vmd = default(ViewModeDescription);
            // Sub-view parameters are looked up under FFT while the window's plot sub-view mode is
            // set to Spectrum below.
            vmd.SubViewMode = GlobalSubViewMode.FFT;
            vmd.ViewMode = GlobalProcessingViewMode.Common;

            WindowPar.PlotSubViewMode = GlobalSubViewMode.Spectrum;

            // Only slice index 0 is prepared; the form shows a single plot.
            int i = 0;
            {
                if (PlotCon != null)
                {
                    PlotProcessContainerSlice slice = PlotCon.GetSlice(i) as PlotProcessContainerSlice;
                    // When the container has no slice at index 0, a new one is created and
                    // appended.
                    if (slice == null)
                    {
                        slice = new PlotProcessContainerSlice(i);
                        PlotCon.Slice_List.Add(slice);
                    }
                    SliceLayoutPlotParameters SliceLayPl = slice.Pars;
                    // Slice parameters come from WindowPar for the current processing type in the
                    // common view mode when the slice has none yet.
                    if (SliceLayPl == null)
                    {
                        SliceLayPl = WindowPar.GetSliceLayoutParameters<SliceLayoutPlotParameters>(WindowPar.ProcType, vmd.ViewMode);
                        slice.SetParameters(SliceLayPl);
                    }

                    SubViewModePlotParameters SubViewModePl = SliceLayPl.GetSubViewModeParameters<SubViewModePlotParameters>(WindowPar.ProcType, vmd.SubViewMode);
                    // Titles, descriptions and magnification are turned off for the embedded plot.
                    SubViewModePl.SetMandatory(WindowPar.ProcType);
                    SubViewModePl.DescriptionMode = SectionLayoutMode.Hide;
                    SubViewModePl.TitleMode = SectionLayoutMode.Hide;
                    SubViewModePl.MagnifyEnabled = false;
                }
            }

            // Activation only runs when at least one slice exists, which also guarantees index 0
            // for ActiveSlice.
            if(PlotCon != null && PlotCon.Slice_List != null && PlotCon.Slice_List.Count > 0)
            {
                foreach (ProcessContainerSlice Slice in PlotCon.Slice_List)
                {
                    Slice.Pars.ActivateSubViewMode();
                }
                PlotCon.ActiveSlice = PlotCon.Slice_List[0];
            }
        }
        //---------------------------------------------------
        //---------------------------  Plot arrays  ---------
        //---------------------------------------------------
        private void CreatePlotArray()
        {
            // Relies on ValidateViewModeParameters having filled Slice_List; the slice fetched
            // here is the one made active there.
            PlotProcessContainerSlice slice = PlotCon.Slice_List[0] as PlotProcessContainerSlice;
            if (slice != null)
            {
                slice.ClearElements();
                // The element list is replaced, so only the plot added below remains.
                slice.ElementList = new List<ProcessingContainerElement>();

                Plot ElemPlot = new Plot();
                ElemPlot.Par = PlotCon.ActiveSlice.Pars;
                ElemPlot.ProcLinkIndex = -1;// bind to factual processing link

                PlotCon.ActiveSlice.AddElement(ElemPlot);
                // Kept so UpdateProcessingLink can rebind this element to the current channel's
                // link.
                plotlink = ElemPlot;
                // The virtual count mirrors the real element count after the add.
                PlotCon.ActiveSlice.VirtualElementListCount = PlotCon.ActiveSlice.ElementList.Count;
                
                ChartAllocationMode Mode = ChartAllocationMode.AutoBrowse;
                // Allocates chart space for the active slice in AutoBrowse mode.
                PlotCon.Allocate(PlotCon.ActiveSlice as PlotProcessContainerSlice, Mode);
            }
        }
        //---------------------------------------------------
        private void TransformPlotArray()
        {
            if (PlotCon == null)
                return;

            if (PlotCon.ActiveSlice == null)
                return;

            GlobalProcessingViewMode ViewMode = GlobalProcessingViewMode.Common;

            // Appearance settings are read from the global processing appearance config for this
            // processing type; with none configured the transform is skipped.
            AppearanceParametersPlots ProcAppearPlots = Config.Data.ProcAppearPar.GetParameters<AppearanceParametersPlots>(WindowPar.ProcType, ViewMode);
            if (ProcAppearPlots == null)
                return;

            // The plot background is forced to the skin's panel color so it matches the form's
            // BackColor set in TuneView.
            ProcAppearPlots.BackColor.Set(Skin.GetPanelBackColor());
            SubViewModeBaseParameters SubViewModePl = PlotCon.ActiveSlice.Pars.ActiveSubViewModePars;
            PlotCon.SetAppearanceParams(ProcAppearPlots);
            PlotCon.Transform();
        }
        //---------------------------------------------------
        protected override bool SetInstantManState(InstantMeasureState newState)
        {
            // A short-interval flag is added when the processed intervals are too short for one
            // spectrum segment.
            InstantMeasureManager ls = ParentDocForm.InstantMan;
            if (ls.ProcessMan != null)
            {
                // Мог быть пересчет PWR предыдущим процессингом
                long CurLen = ls.ProcessMan.IntervalsTotalLength;
                {
                    CombineCalculator _processor = ls.ProcessMan.Processor as CombineCalculator;
                    if (_processor != null)
                    {
                        // SegmentLength is only available when the processor is a
                        // CombineCalculator; other processors never add the flag.
                        long SegLen = _processor.SegmentLength;

                        // Example: a total length of 3000 with segment 4096 adds
                        // SpectrumIntervalShort; 0 (nothing selected) or 5000 does not.
                        if (CurLen > 0 && CurLen < SegLen)
                        {
                            newState |= InstantMeasureState.SpectrumIntervalShort;
                        }
                    }
                }
            }

            // The base check decides whether the combined state counts as a change.
            return CheckInstantManStateChanged(newState);
        }
        //---------------------------------------------------
        protected override void UpdateDependentControls(bool InstantManStateChanged)
        {
            if (ParentDocForm == null) return;
            InstantMeasureManager ls = ParentDocForm.InstantMan;
            
            if (ls == null)
                return;
            
            // Three outcomes: a newer calculated interval gives CalcData with a light redraw, a
            // state change gives CalcData with a refit, and neither gives no processing update.
            ProcUpdateMode upmode = ProcUpdateMode.None;
            bool ForceRecalc = true;

            ProcessTickInterval LastCalculatedInterval = ls.ResultCalcProcInterval;
            // A pending update is detected by comparing the data start of the manager's last
            // calculated interval.
            if ((LastCalculatedInterval != null) && IsUpdatePending(LastCalculatedInterval.GetStart(IntervalMode.Data)))
            {
                // Пересчет данных        
                upmode = ProcUpdateMode.CalcData;
                ForceRecalc = false;
            }
            // Возможно был пересчет ForceRecalc
            if (InstantManStateChanged)
            {
                // A state change overrides the pending-interval choice and forces a full refit.
                upmode = ProcUpdateMode.CalcData;
                ForceRecalc = true;
            }
            if (upmode != ProcUpdateMode.None)
            {                
                // NeedUpdate is always added, so transform and layout run before either redraw.
                if (ForceRecalc)
                    upmode |= ProcUpdateMode.NeedFit;
                else
                    upmode |= ProcUpdateMode.NeedDraw;

                ((IProcessingDockContent)this).Complex_Update(upmode | ProcUpdateMode.NeedUpdate);
            }
                        
            // InstantManStateChanged - перерисовка значений в UpdateInfoPanels чтобы не мигали ("___")
            UpdateTitle(true, true);
        }
        //---------------------------------------------------
        private void UpdateErrorControl()
        {
            if (ErrorControl != null)
            {
                // Forced recalculation is offered only when the instant manager exists and allows
                // it.
                bool forcedRecalculateAllowed = false;
                
                if (ParentDocForm.InstantMan != null)
                    forcedRecalculateAllowed = ParentDocForm.InstantMan.ForcedRecalculateAllowed;

                // The error control reflects the current instant-manager state.
                ErrorControl.UpdateState(InstantManState, false, forcedRecalculateAllowed);
            }
        }
        //---------------------------------------------------
        protected override void OnResizeTransformAndRedraw()
        {
            ((IProcessingDockContent)this).Complex_Update(ProcUpdateMode.ResizeTransformAndRedraw);
        }
        //---------------------------------------------------
        //---------------------------  Drawing  -------------
        //---------------------------------------------------
        private void RedrawPlotArray(bool Entire)
        {
            // The gain test below reads ActiveSlice without a null check, so it relies on
            // CreatePlotArray having set it.
            if (PlotCon == null)
                return;

            // A gain equal to one of these exact values triggers an automatic vertical fit;
            // any other gain counts as user-set and is kept. A fit that found no data leaves such
            // a gain, so a light redraw of a plot not yet fitted is a full one: the first spectrum
            // drawn (the live panel's, whose state turned OK before its lead had one) is fitted.
            bool FitRequired = false;
            if (PlotCon.ActiveSlice.Pars.ActiveSubViewModePars != null && PlotCon.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars != null)
            {
                double ActualGain = PlotCon.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars.GainFactor;
                // The three exact values are compared with == on purpose, so any slightly
                // different gain counts as user-set.
                FitRequired = ActualGain == 0.000001 || ActualGain == 1 || ActualGain == 0.1;
            }

            if (Entire || FitRequired)
            {
                if (FitRequired)
                    PlotCon.FitVerticalScale(null);
                                
                // A full pass validates gains, measures the slice and renders it.
                PlotCon.ValidateGains(PlotCon.ActiveSlice);
                PlotCon.Measure(PlotCon.ActiveSlice, 1);
                PlotCon.Render(PlotCon.ActiveSlice, 0);
            }
            else
                // Мелкий пересчет не нужен без перепопулировки
                PlotCon.RenderPrivateAreas(PlotCon.ActiveSlice, 0);
        }
        //---------------------------------------------------
        //---------------------------  Creating items list ---
        //---------------------------------------------------
        public virtual void ValidateBands(bool Forced)
        {
            // Without an instant manager no bands are looked up and ActiveBands keeps its value.
            if (ParentDocForm.InstantMan == null)
                return;

            bool RevalidateRequired = true;
            // Валидация обновлений только как реакция на события извне
            if (!Forced)
            {
                // Unforced calls skip the library lookup when the loaded band set already matches
                // the stored file name.
                if (WindowPar.ActiveBands != null && WindowPar.ActiveBands.Parameters.CompactFileName == WindowPar.BandSetCompactFileName_)
                    RevalidateRequired = false;
            }

            if (RevalidateRequired)
            {
                // When the lookup fails, ActiveBands becomes null and the stored name is left for
                // CreateColumnList to clear.
                WindowPar.ActiveBands = Program.BandSetList.GetLibraryItem_ByFileName(WindowPar.BandSetCompactFileName_, false);
                if (WindowPar.ActiveBands != null)
                    WindowPar.BandSetCompactFileName_ = WindowPar.ActiveBands.Parameters.CompactFileName;
            }
        }
        //---------------------------------------------------
        public void CreateColumnList()
        {
            // Columns are always rebuilt from scratch, with a new expression array.
            ColumnMan.List.Clear();
            ColumnMan.ExprArray = new ExpressionArray();
                        
            // With no band set the column list stays empty and the stored band-set name is
            // blanked.
            if (WindowPar.ActiveBands == null)
            {
                //---- nullable -------------------
                ColumnMan.CountColumns();
                WindowPar.BandSetCompactFileName_ = "";
                return;
            }

            // Counts bands flagged IsValid; the relation band is only considered when at least one
            // exists.
            WindowPar.ValidBandsCount = 0;
            foreach(Band band in WindowPar.ActiveBands.Entries)
            {
                if ((band.EnabledState & ColumnEnabledState.IsValid) != 0)
                    WindowPar.ValidBandsCount += 1;
            }
            
            if (WindowPar.RelationBandEnabled && WindowPar.RelationBandAvailable && WindowPar.ValidBandsCount > 0)
            {
                // The scan runs from the last entry, where the summary band sits, and stops at the
                // first valid band with an expression.
                bool ExpressionExist = false;
                //start from summary band
                for (int i = (WindowPar.ActiveBands.Entries.Count - 1); i >= 0; i--)
                {
                    Band band = WindowPar.ActiveBands.Entries[i];
                    if ((band.EnabledState & ColumnEnabledState.IsValid) == 0)
                        continue;

                    if (band.ExpressionAssigned)
                    {
                        ExpressionExist = true;
                        break;
                    }
                }
                // When no valid expression band exists, a default one is appended to the band set
                // itself, so later rebuilds find it and add no second one.
                if (!ExpressionExist)
                {
                    Band bd = BandSet.CreateDefaultExpressionBand();
                    WindowPar.ActiveBands.Entries.Add(bd);
                }
            }

            // Ordinals go only to kept bands. Example: entries valid, invalid, valid give columns
            // 0 and 1.
            int OrdCount = 0;
            ProcessingLinkManagerLight pl_list = ParentDocForm.InstantMan.LinkMan;

            ColumnMan.ExpressionBandLink = null;
            int ExprColumnIndex = -1;
            for (int i = 0; i < WindowPar.ActiveBands.Entries.Count; i++)
            {
                Band band = WindowPar.ActiveBands.Entries[i];

                if ((band.EnabledState & ColumnEnabledState.IsValid) == 0)
                    continue;

                // Expression bands are dropped whenever the relation band is disabled or
                // unavailable.
                if ((!WindowPar.RelationBandEnabled || !WindowPar.RelationBandAvailable) && band.ExpressionAssigned)
                    continue;

                ProcessingColumnBand pc_b = ColumnMan.BandToColumn(band, OrdCount++);
                // Each column holds one value slot per processing link in the manager's link list.
                pc_b.Data = new NumericValue[pl_list.List.Count];

                ColumnMan.AddColumn(pc_b);

                // If several columns are in expression mode, the last one sets ExpressionBandLink.
                if (pc_b.ExpressionMode)
                {
                    ExprColumnIndex = pc_b.Index;
                    ColumnMan.ExpressionBandLink = band;
                }
            }                
            // Column counts are recomputed after all additions.
            ColumnMan.CountColumns();
        }
        //---------------------------------------------------
        void IProcessingDockContent.Complex_Update(ProcUpdateMode mode, bool UpdateDependent = false)
        {
            // Stages run in a fixed order: bands, data, transform, fit and draw. Each stage adds
            // the next stage's flag when the mode shares any bit with DrawOnly.
            if ((mode & ProcUpdateMode.CreateBandList) > 0)
            {
                // Unforced, so an unchanged band-set file is not reloaded.
                ValidateBands(false);
                CreateColumnList();
                // for DriveOnly and Normal mode drivers update and refitting are required too
                if ((mode & ProcUpdateMode.DrawOnly) > 0)
                    mode |= ProcUpdateMode.CalcData;
            }

            if ((mode & ProcUpdateMode.CalcData) > 0)
            {
                // Binding must come first because PopulateDataIndependent reads BoundProcLink.
                UpdateProcessingLink();
                
                ParentDocForm.InstantMan.PopulateDataIndependent(BoundProcLink);

                // The error control is refreshed after population so it shows the state after
                // recalculation.
                UpdateErrorControl();
                // for DriveOnly and Normal mode driver update and refitting are required too
                if ((mode & ProcUpdateMode.DrawOnly) > 0)
                    mode |= ProcUpdateMode.NeedUpdate;
            }

            if ((mode & ProcUpdateMode.NeedUpdate) > 0)
            {
                TransformPlotArray();
                // Layout parameters are updated after the transform that applied appearance
                // settings.
                UpdateWindowLayoutParameters();

                // for DriveOnly and Normal mode layout parameters and refitting are required too
                if ((mode & ProcUpdateMode.DrawOnly) > 0)
                    mode |= ProcUpdateMode.NeedFit;
            }

            if ((mode & ProcUpdateMode.NeedFit) > 0)
            {
                // NeedFit gives a full redraw; with both NeedFit and NeedDraw set, a light redraw
                // follows the full one.
                RedrawPlotArray(true);
            }

            if ((mode & ProcUpdateMode.NeedDraw) > 0)
            {
                RedrawPlotArray(false);
            }
        }
        //---------------------------------------------------
        PublishParametersType IPublishable.GetPublishParametersType ()
        {
            // This panel publishes the PWR parameter set.
            return PublishParametersType.PWRParameters;
        }
        //---------------------------------------------------
        public override bool AllowToBeActiveContent()
        {

            // The spectrum panel can always become the active content.
            return true;

        }
        //---------------------------------------------------
        private void UpdateProcessingLink()
        {
            // Cleared first so an early return leaves the plot unbound rather than tied to an old
            // link.
            BoundProcLink = null;
            if (ParentDocForm == null) return;
            if (ParentDocForm.InstantMan == null) return;
            
            // reset ProcessingLink to minimize isolated index
            if (plotlink != null)
            {
                if (plotlink.Layers != null)
                    foreach (DataLayer layer in plotlink.Layers)
                    {
                        // Every layer's link is cleared and the plot index reset before a new
                        // binding is tried.
                        plotlink.ProcLinkIndex = -1;
                        layer.ProcLink = null;
                    }
            }

            // Binding happens only with no global-mask bits set, a valid channel, and neither the
            // Refiltered nor the NoBothMarkerAccessible flag.
            if ((InstantManState & InstantMeasureState.GlobalMask) == 0
                && InstantManState.ChannelValid()
                && ((InstantManState & InstantMeasureState.Refiltered) == 0)
                && ((InstantManState & InstantMeasureState.NoBothMarkerAccessible) == 0))
            {
                ViewCompositeChannel SIUD = ParentDocForm.InstantMan.ViewChannel;
                if (SIUD != null)
                {
                    if (ParentDocForm.InstantMan.ProcessMan == null)
                        return;

                    ChannelDataProcessor chan_processor = ParentDocForm.InstantMan.ProcessMan.Processor as ChannelDataProcessor;
                    if (chan_processor != null)
                    {
                        // The link is found by channel UID, reference UID and filter check code;
                        // -1 means no matching wrapper.
                        int link_index = chan_processor.GetChannelWrapperIndex(SIUD.UID, SIUD.REF_UID, SIUD.FilterCheckCode);
                        if (link_index != -1)
                        {
                            // plot bind
                            plotlink.ProcLinkIndex = link_index;
                            // The index is range-checked against the link list before use, so an
                            // out-of-range value leaves BoundProcLink null.
                            if (plotlink.ProcLinkIndex >= 0 && plotlink.ProcLinkIndex < ParentDocForm.InstantMan.LinkMan.List.Count)
                            {
                                BoundProcLink = ParentDocForm.InstantMan.LinkMan.List[plotlink.ProcLinkIndex];

                                // All layers share the one bound link.
                                foreach (DataLayer layer in plotlink.Layers)
                                    layer.ProcLink = BoundProcLink;
                            }
                        }
                    }
                }
            }
        }
        //---------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on explicit disposal and only when the container
            // was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //---------------------------------------------------
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SpectrumForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(635, 451);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SpectrumForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "_SpectrumForm";
            this.ResumeLayout(false);

        }
    }
}
