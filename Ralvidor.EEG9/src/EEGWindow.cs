/*
 * Hosts a signal plot view together with a left-docked derivation panel, an optional right-docked
 * telescopic scroll and a bottom-docked dashboard. CreateControls builds them around the plot view
 * and DestroyControls tears them down. Leash connects the plot view, the form, the device
 * controller and the child panels through events, and Unleash has to remove the same handlers.
 * Most redraws go through ComplexUpdate, which merges the plot, dashboard and panel update flags,
 * checks the renderer and renders each child while layout is suspended. Printing, bitmap
 * publishing and frame extraction move the view, may hide markers or epochs and may change the
 * renderer, then put them back afterwards.
 */
#pragma warning disable 648
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using System.Linq;

using SharedTypes = Ralvidor.SharedTypes;

using Ralvidor.CommonData;
using RtfExport = Ralvidor.CommonData.RtfExport;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.Win32API;

using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.GARLARAView;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Parameters;

using Ralvidor.Render;
using Ralvidor.Hardware;

using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Media;
using System.Drawing.Imaging;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Implements the instant-measure client interface and IPublishable. Leash registers the window
    /// with the form's InstantMan, and PublishTo turns the view into a bitmap or text for a publish
    /// dump.
    /// </summary>
    internal class EEGWindow : DocumentWindow, Managers.IInstantMeasureAccessible, IPublishable
    {
        public bool InputAllowed;

        /// <summary>
        /// Both flags are set once in the constructor from the session ID alone. They choose the
        /// interactive feature masks, the panel areas, the dashboard buttons and whether media
        /// broadcast is wired.
        /// </summary>
        public bool IsComponentsWindow { get; private set; }
        public bool IsReviewWindow { get; private set; }

        /// <summary>
        /// Result of CheckRendererState. OK means the current renderer reports Good, and Restored
        /// means a dead renderer was recreated and now reports Good. Invalid covers everything
        /// else; ComplexUpdate draws nothing on Invalid and forces a full rebuild on Restored.
        /// </summary>
        public enum CheckRendererStateResult
        {
            OK,
            Invalid,
            Restored,
        }

        /// <summary>
        /// Callback run by CreateRepeaterTimer once at once and then on each timer tick. Its
        /// signature matches EventHandler, so it can be wrapped as the tick handler.
        /// </summary>
        private delegate void RepeaterEvent(object sender, EventArgs e);

        // Local for Renderer Management
        RendererType LocalAcceleratedRendererType = RendererType.SharpDX11C;
        /// <summary>
        /// Renderer choices that TryRenderer uses when it is asked for type 0. SwitchRenderer(true)
        /// reloads all three from the plot configuration. When no accelerated library is usable,
        /// LocalAcceleratedRendererEnabled is cleared, and later calls on this window go straight
        /// to the non-accelerated type.
        /// </summary>
        RendererType LocalNonAcceleratedRendererType = RendererType.Win32GDIPlus;
        bool LocalAcceleratedRendererEnabled = true;

        /// <summary>
        /// Tick interval in milliseconds for the repeat timer. It is read only when
        /// CreateRepeaterTimer creates a timer, so a change takes effect on the next button press.
        /// </summary>
        public int RepeaterTimerInterval = 500;

        /// <summary>
        /// Builds only the designer layout. No session is bound, so IsComponentsWindow and
        /// IsReviewWindow stay false.
        /// </summary>
        private EEGWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base constructor binds the session ID. The components and review flags are then
        /// derived from the ID through static Session checks, without looking up the session
        /// object, before the info panel is refreshed.
        /// </summary>
        internal EEGWindow(DocumentForm form, string SessionID)
            : base(form, SessionID)
        {
            InitializeComponent();
            InfoPanelEnabled = false;
            IsComponentsWindow = ObsaNor.Session.IsComponentsID(SessionID);
            IsReviewWindow = ObsaNor.Session.IsReviewID(SessionID);
            UpdateInfoPanel();
        }

        /// <summary>
        /// The plot view has to exist first, because the derivation panel (BoundPlot), the
        /// telescope (LoadTelescopeBounds, SetMasterPlot) and the dashboard (SetMasterPlot) all
        /// read or bind to mview when they are created.
        /// </summary>
        protected override void CreateControls()
        {
            CreateGARLARAView();
            CreateDerivationPanel();
            CreateTelescopicScroll();
            CreateDashboard();
            Localize();
        }

        public override void Localize()
        {
            base.Localize();
        }

        // Компоненты окна дочернего приложения =============================

        // Редактор cигналов

        internal PlotView mview;

        /// <summary>
        /// Creates the fill-docked plot view for the bound session, gives it copies of the
        /// configuration parameters and a renderer, and stores three interactive feature masks on
        /// the session. Which masks are used in which state is decided by the session, not here.
        /// </summary>
        private void CreateGARLARAView()
        {
            Session session = GetBoundSession();

            mview = new PlotView(session);
            mview.Parent = this;

            // Gives mview fresh clones of PlotPar, SysPar, InputDefPar and TunePar before any
            // renderer exists. The first call also copies back TunePar values only if mview
            // already holds one.
            SyncSystemParameters();

            // true reloads the preferred renderer types from configuration. If every renderer
            // fails, SwitchRenderer closes the window, but this method still goes on to set
            // features and add mview.
            SwitchRenderer(true);

            mview.Dock = DockStyle.Fill;
            mview.TabStop = false;

            // A second lookup of the same bound session. It is used only to store the feature
            // masks, and nothing is stored when no session is bound.
            Session co = GetBoundSession();

            // Zero means no features. Each variable then collects InteractiveFeature flags with
            // the bitwise OR.
            InteractiveFeature pm_ = 0, pm_i = 0, pm_selectors = 0;

            // Components windows allow only scale-group switching, wheel vertical scaling,
            // crosshair and time scale, and the third mask stays empty. Occurrence, montage,
            // channel and impedance features are therefore not allowed there.
            if (IsComponentsWindow)
            {
                pm_ = InteractiveFeature.ScaleGroupSwitch | InteractiveFeature.WhellVScaling | InteractiveFeature.Crosshair;
                pm_i = InteractiveFeature.TimeScale;
                pm_selectors = 0;
            }
            else
            {
                // Full feature set for ordinary and review sessions. DeveloperTools is included
                // here and removed again below unless test mode is on.
                pm_ = InteractiveFeature.OccurrenceCreate | InteractiveFeature.OccurrenceEdit |
                        InteractiveFeature.ChannelScaleOffset | InteractiveFeature.ScaleGroupSwitch | 
                        InteractiveFeature.WhellVScaling | InteractiveFeature.WhellHScaling |
                    InteractiveFeature.TimeProgramming | InteractiveFeature.Crosshair |
                    InteractiveFeature.DeveloperTools | InteractiveFeature.ChannelSwitch |
                    InteractiveFeature.VertSeparatorMove | InteractiveFeature.MarkersMove |
                    InteractiveFeature.Impedances | InteractiveFeature.DerivationsEdit |
                    InteractiveFeature.MontageEdit | InteractiveFeature.ProgramModeOn |
                    InteractiveFeature.TimeScale;

                // Second mask: the first mask without occurrence creation and editing, crosshair,
                // developer tools, marker moves and montage editing.
                pm_i = InteractiveFeature.ChannelScaleOffset | InteractiveFeature.ScaleGroupSwitch |
                    InteractiveFeature.WhellVScaling | InteractiveFeature.WhellHScaling |
                    InteractiveFeature.TimeProgramming | InteractiveFeature.ChannelSwitch |
                    InteractiveFeature.VertSeparatorMove | InteractiveFeature.Impedances |
                    InteractiveFeature.DerivationsEdit | InteractiveFeature.ProgramModeOn |
                    InteractiveFeature.TimeScale;

                // Third mask: the second mask without channel switching and time scale.
                pm_selectors = InteractiveFeature.ChannelScaleOffset | InteractiveFeature.VertSeparatorMove |
                    InteractiveFeature.Impedances |
                    InteractiveFeature.ScaleGroupSwitch | 
                    InteractiveFeature.WhellVScaling | InteractiveFeature.WhellHScaling |
                    InteractiveFeature.TimeProgramming | InteractiveFeature.DerivationsEdit |
                    InteractiveFeature.ProgramModeOn;
            }

            // Test mode adds InputBreakOnSelection to the first two masks only. Outside test mode
            // DeveloperTools is cleared from the first mask, and the other two masks never contain
            // it.
            if (Program.TestModeEnabled)
            {
                pm_ |= InteractiveFeature.InputBreakOnSelection;
                pm_i |= InteractiveFeature.InputBreakOnSelection;
            }
            else
            {
                pm_ &= ~InteractiveFeature.DeveloperTools;
            }

            // Plain null check. Without a session the masks are computed but not stored anywhere.
            if(!(co == null))
            {
                co.Possibilities = new SessionPossibilities(pm_, pm_i, pm_selectors);
            }

            this.Controls.Add(mview);
        }

        // Панель параметров отведений (каналов)

        internal DerivationPanel derpanel { get; private set; }
        /// <summary>
        /// Layout flags and scales used by the live derivation panel. RestructureDerivationpanel
        /// changes the names area, scales and threshold in it, ComplexUpdate passes it to
        /// derpanel.Render, and DestroyControls clears it.
        /// </summary>
        internal DerivationPanelLayoutParameters DerPanelLayoutPar { get; private set; }

        /// <summary>
        /// Returns false for null parameters and otherwise the form-wide trends switch. The
        /// parameters themselves are not examined beyond the null test.
        /// </summary>
        bool TrendsGlobalAvailable(DashboardConfigParameters _Pars)
        {
            if (_Pars == null)
                return false;
            else
                return form.TrendsGlobalAvailable;
        }

        /// <summary>
        /// True only when a dashboard with parameters exists, trends are enabled form-wide and
        /// CreateDashboard marked them available for this session. CreateDashboard sets that to
        /// false for components and review sessions.
        /// </summary>
        public bool TrendsAvailable
        {
            get
            {
                return dashboard != null &&
                        dashboard.Pars != null &&
                        TrendsGlobalAvailable(dashboard.Pars) &&
                        dashboard.Pars.TrendsForSessionAvailable;
            }
        }

        /// <summary>
        /// Checks only AdvancedModeActive, not availability, so it can be true for a session whose
        /// trends are turned off.
        /// </summary>
        public bool TrendsActive
        {
            get
            {
                return dashboard != null &&
                        dashboard.Pars != null &&
                        dashboard.Pars.AdvancedModeActive;
            }
        }

        /// <summary>
        /// Conjunction of the two checks above. It guards every access to trend data in impedance
        /// updates, channel operations and CheckDashboardSize.
        /// </summary>
        public bool TrendsAvailableAndActive
        {
            get
            {
                return dashboard != null &&
                        dashboard.Pars != null &&
                        TrendsGlobalAvailable(dashboard.Pars) &&
                        dashboard.Pars.TrendsForSessionAvailable &&
                        dashboard.Pars.AdvancedModeActive;
            }
        }

        /// <summary>
        /// Builds the left-docked channel panel as a fixed sequence of elements, with frame labels
        /// carrying different attachment flags between the content elements. Printed is set true
        /// only for Label, SymbolLabel, InfoArea and Ruler, false for the frame labels, the
        /// coloured bands and the components-only gauge and topo bands, and Group keeps its
        /// default.
        /// </summary>
        private void CreateDerivationPanel()
        {
            // Components windows hide the info areas and signs, and every other area is on. The
            // object is stored before the try, so it exists even when the panel setup below
            // returns early.
            DerPanelLayoutPar = new DerivationPanelLayoutParameters
            {
                NamesAreaVisible = true,
                RulerAreaVisible = true,

                SelectorsAreaVisible = true,
                InfoAreaVisible = !IsComponentsWindow,
                InfoAreaExtraVisible = !IsComponentsWindow,

                ColorAreaVisible = true,
                GroupAreaVisible = true,
                SignsVisible = !IsComponentsWindow,
                SubTitlesVisible = true,

                ColorsEnabled = true,
                OverlayModeEnabled = false
            };

            // derpanel is created and suspended before the session check, so the finally can
            // resume it on the early return. In that case the panel is never added to Controls,
            // although derpanel is set.
            try
            {
                derpanel = new DerivationPanel();
                derpanel.SuspendLayout();

                Session session = GetBoundSession();
                if (session == null)
                    return;

                List<DerivationPanelElement> elementList = new List<DerivationPanelElement>();

                DerivationPanelElement dpElem = null;
                dpElem = new DerivationPanelElement(DerivationPanelElementType.FrameLabel);
                dpElem.AttachedToNames = false;
                dpElem.Printed = false;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.ColoredBand) { HiMode = HighlightMode.LeadID };
                dpElem.Printed = false;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.FrameLabel) { AttachedToNames = true };
                dpElem.Printed = false;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.Group);
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.FrameLabel) { AttachedToNames = true };
                dpElem.Printed = false;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.Label);
                dpElem.Printed = true;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.SymbolLabel);
                dpElem.Printed = true;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.FrameLabel);
                dpElem.Printed = false;
                dpElem.AttachedToColorOrGroup = true;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.ColoredBand);
                dpElem.Printed = false;
                dpElem.HiMode = HighlightMode.Group;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.FrameLabel);
                dpElem.Printed = false;
                dpElem.AttachedToInfoArea = true;
                derpanel.AddElement(dpElem);

                dpElem = new DerivationPanelElement(DerivationPanelElementType.InfoArea);
                dpElem.Printed = true;
                derpanel.AddElement(dpElem);

                // The gauge and topo bands are added only in components windows, between the info
                // area and the ruler.
                if (IsComponentsWindow)
                {
                    dpElem = new DerivationPanelElement(DerivationPanelElementType.GaugeBand);
                    dpElem.Printed = false;
                    derpanel.AddElement(dpElem);

                    dpElem = new DerivationPanelElement(DerivationPanelElementType.TopoBand);
                    dpElem.Printed = false;
                    derpanel.AddElement(dpElem);
                }
                dpElem = new DerivationPanelElement(DerivationPanelElementType.Ruler);
                dpElem.Printed = true;
                derpanel.AddElement(dpElem);

                // The panel asks this window for montage error text through
                // GetJointTypeErrorString.
                derpanel.GetErrorString = GetJointTypeErrorString;


                // The panel is bound to mview while disabled and is enabled again only after
                // BoundPlot is set.
                derpanel.Enabled = false;
                derpanel.TabStop = false;
                derpanel.Dock = DockStyle.Left;
                derpanel.BoundPlot = mview;
                derpanel.Enabled = true;

                this.Controls.Add(derpanel);

            }
            finally
            {
                derpanel.ResumeLayout(true);
            }

        }

        // Панель мониторинга

        internal DashboardTrendsCompound dashboard { get; private set; }

        /// <summary>
        /// Refreshes the dashboard's shared lists (trend descriptions, gradient scales, band sets,
        /// matrices, FIR specifications) from the program-wide collections and optionally clears
        /// the slots' info sections. It then rebuilds the slot structure and relinks the trend
        /// data. It does nothing before CreateDashboard or after DestroyControls, and
        /// UpdateCurrentValuesEnabled is passed on to LinkDataToTrends.
        /// </summary>
        public void RebuildEntireDashboard(bool UpdateCurrentValuesEnabled, bool RebuildInfoArea = false)
        {
            if (dashboard != null)
            {
                try
                {
                    dashboard.SuspendLayout();

                    Session session = GetBoundSession();
                    dashboard.mainHardwareResource = ResourceCommon.GetMainMasterResource(session);
                    dashboard.Pars.TrendDescList = Program.TrendDescList;

                    dashboard.Pars.GradientScaleList = Program.GradientScaleList;

                    dashboard.Pars.BandSetList = Program.BandSetList;
                    dashboard.Pars.MatrixList = Program.AverageMatrixList;

                    dashboard.Pars.FirSpecList = Program.FirSpecificationList;

                    // Dropping each slot's info sections before the rebuild is the same step
                    // CreateDashboard takes after loading a saved environment.
                    if(RebuildInfoArea)
                    {
                        if (dashboard.Pars.Layout.TrendSlotList != null)
                        {
                            foreach (TrendSlotLayout tsl in dashboard.Pars.Layout.TrendSlotList)
                            {
                                tsl.InfoSectionList = null;
                            }
                        }
                    }

                    // Rebuild runs first, so LinkDataToTrends links data to the slots that Rebuild
                    // has just produced.
                    DashboardBuilder.Rebuild(dashboard, dashboard.Pars);
                    dashboard.LinkDataToTrends(UpdateCurrentValuesEnabled);
                }
                finally
                {
                    dashboard.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// Clones the configured dashboard parameters, decides whether trends are available for
        /// this session, and loads and validates the saved environment only when they are. It then
        /// creates the bottom-docked dashboard bound to mview and does a first rebuild without
        /// current values.
        /// </summary>
        private void CreateDashboard()
        {
            // CloneOptions is set on the shared configuration object itself, so it stays set there
            // after this call.
            Config.Data.DashboardPar.CloneOptions = DashboardCloneOptions.TrendsVisibility;
            DashboardConfigParameters DashPars = Config.Data.DashboardPar.Clone() as DashboardConfigParameters;

            // The configuration may have no layout. A fresh one is created so the advanced-mode
            // flag below can be written.
            if(DashPars.Layout == null)
                DashPars.Layout = new DashboardLayout();

            // Every window starts outside advanced mode and in Clever panel mode, whatever the
            // saved configuration holds.
            DashPars.Layout.AdvancedModeEnabled = false;
            DashPars.PanelMode = DashboardMode.Clever;

            // Starting value: trends need the form's trend manager. The checks below can only turn
            // this off, never on.
            bool TrendsForSessionAvailable = form.TrendMan != null;

            DashPars.SetSystemScaleFactor(SizingAndSpacing.systemScaleFactor);

            Session session = GetBoundSession();

            // Without a bound session the starting value stands. Components sessions lose trends
            // and the navigation, update and derivation-mode buttons. Review sessions lose trends
            // but get those buttons. Other sessions lose trends only when the form-wide switch is
            // off.
            if (session != null)
            {
                if(session.IsComponents)
                {
                    TrendsForSessionAvailable = false;

                    DashPars.NavigationButtonsEnabled = false;
                    DashPars.UpdateButtonEnabled = false;
                    DashPars.DerPanelModeButtonEnabled = false;

                }
                else if(session.IsReview)
                {
                    TrendsForSessionAvailable = false;

                    DashPars.NavigationButtonsEnabled = true;
                    DashPars.UpdateButtonEnabled = true;
                    DashPars.DerPanelModeButtonEnabled = true;
                }
                else if(!TrendsGlobalAvailable(DashPars))
                {
                    TrendsForSessionAvailable = false;
                }
            }
            
            DashPars.TrendsForSessionAvailable = TrendsForSessionAvailable;

            // The saved environment is loaded, and layout, kinds and calculation parameters are
            // validated, only when trends are on both form-wide and for this session. Otherwise
            // the cloned configuration is used unchanged.
            if (form.TrendsGlobalAvailable && DashPars.TrendsForSessionAvailable)
            {
                form.LoadDashboardEnvironment(DashPars);

                if (DashPars.Layout.TrendSlotList != null)
                {
                    foreach(TrendSlotLayout tsl in DashPars.Layout.TrendSlotList)
                    {
                        tsl.InfoSectionList = null;
                    }
                }

                DashPars.ValidateLayout();
                DashPars.ValidateKinds();

                DashPars.ValidateCalcParams();
            }

            // The dashboard gets mview as its master plot. Resource strings and trend-kind
            // restrictions are supplied as delegates into this program.
            dashboard = new DashboardTrendsCompound(DashPars);
            dashboard.SetMasterPlot(mview);
            dashboard.TestModeEnabled = Program.TestModeEnabled;
            dashboard.GetResourceString_ = Strings.ResourceManager.GetString;
            dashboard.GetTrendResticted_ = TrendProcessingManager.TrendKindRestricted;
            dashboard.TabStop = false;
            dashboard.Dock = DockStyle.Bottom;

            Controls.Add(dashboard);

            // The first rebuild does not update current values. Rearrange then lays out the slots
            // that the rebuild produced.
            RebuildEntireDashboard(false);
            dashboard.Rearrange();
           
        }

        // Телескопическая прокрутка

        public DashboardCompound telescope { get; private set; }

        /// <summary>
        /// Creates the right-docked telescopic scroll, but not for components sessions and not
        /// without a session; in those cases telescope stays null. The view loads its telescope
        /// bounds from the session before the dashboard exists, so UpdateTelescopeState can read
        /// them.
        /// </summary>
        private void CreateTelescopicScroll()
        {
            var session = GetBoundSession();

            if (session != null)
            {
                if (session.IsComponents)
                    return;

                var dBarTelePars = new DashboardConfigParameters(DashboardMode.TelescopicScroll);

                mview.LoadTelescopeBounds(session);

                dBarTelePars.SetSystemScaleFactor(SizingAndSpacing.systemScaleFactor);

                try
                {
                    telescope = new DashboardCompound(dBarTelePars);
                    telescope.SetMasterPlot(mview);
                    telescope.SuspendLayout();

                    telescope.TestModeEnabled = Program.TestModeEnabled;
                    telescope.GetResourceString_ = Strings.ResourceManager.GetString;

                    telescope.TabStop = false;
                    telescope.Dock = DockStyle.Right;
                    Controls.Add(telescope);

                    // telescope is already assigned here, so UpdateTelescopeState takes its
                    // non-null branch and cannot call back into this method. When called from
                    // CreateControls the telescope is created whatever the mode, and this call
                    // sets its visibility.
                    UpdateTelescopeState();
                }
                finally
                {
                    telescope.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// The telescope is visible only when the session's TelescopeMode is 1. A visible telescope
        /// gets new virtual bounds from mview and is rebuilt and rearranged. If it was never
        /// created, mode 1 creates it and any other mode leaves it absent. A bound session is
        /// required, because its Parameters are read unconditionally.
        /// </summary>
        public void UpdateTelescopeState()
        {
            var session = GetBoundSession();

            if (telescope == null)
            {
                if (session.Parameters.TelescopeMode == 1)
                {
                    CreateTelescopicScroll();
                }
                return;
            }

            // Any mode other than 1 hides the telescope. Mode 0 also makes UpdateTelescopeScroll
            // return early.
            telescope.Visible = (session.Parameters.TelescopeMode == 1);
            if (telescope.Visible)
            {
                telescope.Pars.TelescopeVirtualBounds = mview.GetTelescopeScrollBoundsDual();

                DashboardBuilder.Rebuild(telescope, telescope.Pars);
                telescope.Rearrange();
            }
        }

        /// <summary>
        /// Stores the mode on the session only. Nothing is shown or hidden until
        /// UpdateTelescopeState is called.
        /// </summary>
        public void SetTelescopeMode(int Mode)
        {
            var session = GetBoundSession();

            session.Parameters.TelescopeMode = Mode;
        }

        /// <summary>
        /// SyncSystemParameters runs first because it reads and writes mview's parameter objects.
        /// Dashboard parameters and layout are saved before the dashboard is destroyed. Each
        /// child's contents are destroyed and its reference cleared, with mview last.
        /// </summary>
        protected override void DestroyControls()
        {
            SyncSystemParameters();

            if (telescope != null)
            {
                telescope.DestroyControlContents();
                telescope = null;
            }

            if (dashboard != null)
            {
                // This has to run while dashboard.Pars still exists. SaveDashboardParameters
                // silently does nothing for a missing dashboard.
                SaveDashboardParameters(true);

                dashboard.DestroyControlContents();
                dashboard = null;
            }

            if (derpanel != null)
            {
                DerPanelLayoutPar = null;

                derpanel.DestroyControlContents();
                derpanel = null;
            }

            if (mview != null)
            {
                mview.DestroyControlContents();
                mview = null;
            }
        }

        /// <summary>
        /// Subscribes handlers between mview, the form, the device controller, the derivation
        /// panel, the dashboards and the media and instant managers, then calls base.Leash. Each +=
        /// here has a matching -= in Unleash. Delegates made with new for the same target and
        /// method compare equal, so the fresh delegates there remove the ones added here.
        /// </summary>
        public override void Leash()
        {
            mview.EventUpdateCommands += new EventHandler(form.OnUpdateCommands);
            mview.EventPopulateSelectors += new ParametricEventHandler(form.OnPopulateSelectors);
            mview.EventUpdateSelectors += new ParametricEventHandler(form.OnUpdateSelectors);
            mview.EventInfoPanelUpdate += new InfoPanelUpdateEventHandler(form.OnInfoPanelUpdate);
            mview.EventComplexUpdate += new ComplexUpdateEventHandler(OnComplexUpdate);
            mview.EventOccurrenceRemove += new OccurrenceOperationEventHandler(form.OnOccurrenceRemove);
            mview.EventChannelOperation += new ChannelOperationEventHandler(OnChannelOperation);
            mview.EventDepositoryStateChanged += new DeposistoryStateChangedEventHandler(form.OnDepositoryStateChanged);
            mview.EventExternalContext += new ExternalContextEventHandler(form.OnExternalContextMenu);
            mview.EventReloadData += new EventHandler(form.OnReloadData);
            mview.EventUpdateMeasureOccurrence += new ParametricEventHandler(form.OnUpdateMeasureOccurrence);
            mview.EventICAOperation += new ICAOperationEventHandler(form.OnICAOperation);

            // This link runs the other way: the window's own EventPerformViewOperation feeds
            // mview. FirePerformViewOperation therefore reaches the view only while the window is
            // leashed.
            EventPerformViewOperation += new ViewOperationEventHandler(mview.OnPerformViewOperation);
            mview.OperationMan.EventSwitchScroll += new ViewOperationEventHandler(OnSwitchScroll);
            mview.EventScrollTerminated += new EventHandler(OnScrollTerminated);
            EventTerminateInput += new TerminateInputEventHandler(form.OnTerminateInputExternally);

            // Device links: mview forwards data translation to the device controller, and battery
            // level changes come back into mview.
            mview.EventTranslateData += new ParametricEventHandler(Program.DeviceController.OnTranslateData);
            Program.DeviceController.EventBatteryLevelChanged += new ParametricEventHandler(mview.OnBatteryLevelChange);

            // Impedance commands are subscribed only if the assembly line exists at this moment.
            // Unleash repeats the same test.
            if (Program.DeviceController.AssemblyLine != null)
                Program.DeviceController.AssemblyLine.EventImpedanceCommand += new ImpedanceEventHandler(OnImpedanceCommand);

            if (derpanel != null)
            {
                derpanel.EventDerivationPanelCustomAreaDraw += new DerivationPanelCustomAreaDrawEventHandler(OnDerivationPanelCustomAreaDraw);
                derpanel.EventDerivationPanelCustomAreaResize += new DerivationPanelCustomAreaResizeEventHandler(OnDerivationPanelCustomAreaResize);
            }

            if (dashboard != null)
            {
                dashboard.EventScrollMasterStatusChange += new ScrollStatusChangeEventHandler(mview.OnScrollStatusChange);
                dashboard.EventDashboardChanged += new DashBoardChangedEventHandler(form.OnDashBoardChanged);

                dashboard.EventCustomButtonDown += OnDashboardCustomButtonDown;
                dashboard.EventCustomButtonUp += OnDashboardCustomButtonUp;
            }

            if (telescope != null)
            {
                telescope.EventScrollMasterStatusChange += new ScrollStatusChangeEventHandler(mview.OnTelescopeScrollStatusChange);
            }

            // Media broadcast is wired both ways between mview and the media manager, and only for
            // live windows, not for components or review windows.
            if (form.MediaMan != null && !IsComponentsWindow && !IsReviewWindow)
            {
                mview.EventMediaBroadcast += new MediaBroadcastEventHandler(form.MediaMan.OnMediaBroadcast);
                form.MediaMan.EventMediaBroadcast += new MediaBroadcastEventHandler(mview.OnMediaBroadcast);
            }

            // Registers this window with the instant manager; Unleash passes false to remove it.
            if (form.InstantMan != null)
                form.InstantMan.UpdateClientLink(this, true);

            base.Leash();
        }

        /// <summary>
        /// Mirrors Leash in the same order. Each guard is evaluated again here, so the guards must
        /// give the same results as they did at Leash for every removal to match an earlier
        /// subscription.
        /// </summary>
        public override void Unleash()
        {
            mview.EventUpdateCommands -= new EventHandler(form.OnUpdateCommands);
            mview.EventPopulateSelectors -= new ParametricEventHandler(form.OnPopulateSelectors);
            mview.EventUpdateSelectors -= new ParametricEventHandler(form.OnUpdateSelectors);
            mview.EventInfoPanelUpdate -= new InfoPanelUpdateEventHandler(form.OnInfoPanelUpdate);
            mview.EventComplexUpdate -= new ComplexUpdateEventHandler(OnComplexUpdate);
            mview.EventOccurrenceRemove -= new OccurrenceOperationEventHandler(form.OnOccurrenceRemove);
            mview.EventChannelOperation -= new ChannelOperationEventHandler(OnChannelOperation);
            mview.EventDepositoryStateChanged -= new DeposistoryStateChangedEventHandler(form.OnDepositoryStateChanged);
            mview.EventExternalContext -= new ExternalContextEventHandler(form.OnExternalContextMenu);
            mview.EventReloadData -= new EventHandler(form.OnReloadData);
            mview.EventUpdateMeasureOccurrence -= new ParametricEventHandler(form.OnUpdateMeasureOccurrence);
            mview.EventICAOperation -= new ICAOperationEventHandler(form.OnICAOperation);

            EventPerformViewOperation -= new ViewOperationEventHandler(mview.OnPerformViewOperation);
            mview.OperationMan.EventSwitchScroll -= new ViewOperationEventHandler(OnSwitchScroll);
            mview.EventScrollTerminated -= new EventHandler(OnScrollTerminated);
            EventTerminateInput -= new TerminateInputEventHandler(form.OnTerminateInputExternally);

            mview.EventTranslateData -= new ParametricEventHandler(Program.DeviceController.OnTranslateData);
            Program.DeviceController.EventBatteryLevelChanged -= new ParametricEventHandler(mview.OnBatteryLevelChange);

            if (Program.DeviceController.AssemblyLine != null)
                Program.DeviceController.AssemblyLine.EventImpedanceCommand -= new ImpedanceEventHandler(OnImpedanceCommand);

            if (derpanel != null)
            {
                derpanel.EventDerivationPanelCustomAreaDraw -= new DerivationPanelCustomAreaDrawEventHandler(OnDerivationPanelCustomAreaDraw);
                derpanel.EventDerivationPanelCustomAreaResize -= new DerivationPanelCustomAreaResizeEventHandler(OnDerivationPanelCustomAreaResize);
            }

            if (dashboard != null)
            {
                dashboard.EventScrollMasterStatusChange -= new ScrollStatusChangeEventHandler(mview.OnScrollStatusChange);
                dashboard.EventDashboardChanged -= new DashBoardChangedEventHandler(form.OnDashBoardChanged);

                dashboard.EventCustomButtonDown -= OnDashboardCustomButtonDown;
                dashboard.EventCustomButtonUp -= OnDashboardCustomButtonUp;
            }

            if (telescope != null)
            {
                telescope.EventScrollMasterStatusChange -= new ScrollStatusChangeEventHandler(mview.OnTelescopeScrollStatusChange);
            }

            if (form.MediaMan != null && !IsComponentsWindow && !IsReviewWindow)
            {
                mview.EventMediaBroadcast -= new MediaBroadcastEventHandler(form.MediaMan.OnMediaBroadcast);
                form.MediaMan.EventMediaBroadcast -= new MediaBroadcastEventHandler(mview.OnMediaBroadcast);
            }

            if (form.InstantMan != null)
                form.InstantMan.UpdateClientLink(this, false);

            base.Unleash();
        }

        /// <summary>
        /// Skips resizing while the window is closing or when the client area has zero height, as
        /// when minimized. Otherwise mview recalculates its layout.
        /// </summary>
        private void EEGWindow_Resize(object sender, EventArgs e)
        {
            if (IsClosing)
                return;

            if (ClientRectangle.Height == 0)
                return;

            if (mview != null)
            {
                mview.ComplexResize();
            }
        }

        /// <summary>
        /// The background is never erased, which avoids a fill under the docked children before
        /// they paint themselves.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // No erase background
        }

        /// <summary>
        /// Raised by CloseAllowed to stop a running input. Leash routes it to the form's
        /// OnTerminateInputExternally.
        /// </summary>
        internal event TerminateInputEventHandler EventTerminateInput;

        /// <summary>
        /// Returns false only when the user answers No or Cancel while input is running.
        /// Non-ambulant exams ask a quit question, using the parallel-mirroring variant when
        /// mirroring display is on. Sleep exams ask a different question, and other ambulant modes
        /// stop without asking. With no input, scrolling is stopped and components or review
        /// sessions are closed through the form.
        /// </summary>
        public override bool CloseAllowed()
        {
            Session session = GetBoundSession();

            if (session == null)
                return true;

            if (session.Parameters.Inputing)
            {
                DialogResult dr = DialogResult.None;
                string text;

                if (!(session.Parameters.ExamMode.IsAmbulant()))
                {
                    text = null;

                    if (session.Parameters.RecMirroringState == RelativeCardRecordState.DisplayOn)
                    {
                        text = Strings.ErrorMsg_AskQuitWithParallel;
                    }
                    else
                    {
                        text = Strings.ErrorMsg_AskQuit;
                    }

                    dr = MBox.ShowSplitted(text, SystemIcons.Warning, MessageBoxButtons.YesNo);
                }
                else if (session.Parameters.ExamMode == ExaminationMode.Sleep)
                {
                    dr = MBox.ShowSplitted(Strings.ErrorMsg_AskQuitWhileRecOn, SystemIcons.Question, MessageBoxButtons.YesNo);
                }

                // DialogResult.None, meaning no question was asked, counts as consent.
                if (dr == DialogResult.No || dr == DialogResult.Cancel)
                    return false;
                                
                // The event is raised only if something subscribed to it. The loop below then
                // waits until the session reports that input has stopped.
                if (EventTerminateInput != null)
                    EventTerminateInput(this, new TerminateInputEventArgs(true, true));
                
                // Waits on the UI thread without a timeout. DoEvents keeps window messages flowing
                // while the termination runs, and each pass sleeps 1 ms.
                while(session.Parameters.Inputing)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
            }
            else
            {
                // When no input is running, scrolling is switched off with a plain Scroll
                // operation before the components or review session is closed.
                SwitchScroll(ViewOperationEx.Scroll);
                // Pauses 5 ms after the stop-scroll request before the session is closed.
                Thread.Sleep(5 * 1 );

                // Only components and review sessions are closed here. Other sessions are not
                // closed by this method.
                if (session.IsComponents)
                {
                    form.CloseComponentsSession(session);
                }
                else if(session.IsReview)
                {
                    form.CloseReviewSession(session);
                }
            }
            return true;
        }

        /// <summary>
        /// Carries view operations to mview.OnPerformViewOperation while the window is leashed.
        /// With no subscriber, FirePerformViewOperation does nothing.
        /// </summary>
        internal event ViewOperationEventHandler EventPerformViewOperation;

        /// <summary>
        /// Param1 and Param2 are passed through unchanged. SwitchScroll sends the speed boost in
        /// Param2, and ComplexUpdate sends the view tick in Param2 for ResetCycle.
        /// </summary>
        public void FirePerformViewOperation(ViewOperationEx Mode, long Param1 = 0, long Param2 = 0, bool UpdatesEnabled = true)
        {
            if (EventPerformViewOperation != null)
            {
                EventPerformViewOperation(this, new ViewOperationEventArgs(Mode, Param1, Param2, UpdatesEnabled));
            }
        }

        public void FirePerformViewOperation(ViewOperationParameters pars)
        {
            if (EventPerformViewOperation != null)
            {
                EventPerformViewOperation(this, new ViewOperationEventArgs(pars));
            }
        }

        /// <summary>
        /// Position broadcasts from the view are passed to Program.FormManager only while the
        /// device controller is idle; at other times they are dropped.
        /// </summary>
        public void OnPositionBroadcast(object sender, BroadcastEventArgsEx e)
        {
            if (!(Program.DeviceController.IsIdle))
                return;

            Program.FormManager.BroadcastPosition(form, this, e);
        }

        public void SyncToMedia(long CollapsedOffset, bool SyncMarkerEnabled, int Direction)
        {
            mview.SyncToMedia(CollapsedOffset, SyncMarkerEnabled, Direction);
        }

        /// <summary>
        /// The view's last broadcast tick is reset before the handler is attached. This
        /// subscription is separate from Leash and is paired with UnleashBroadcastEvent.
        /// </summary>
        public void LeashBroadcastEvent()
        {
            mview.ResetLastBroadcastViewTick();
            mview.EventPositionBroadcast += new BroadcastEventHandler(OnPositionBroadcast);
        }

        public void UnleashBroadcastEvent()
        {
            mview.EventPositionBroadcast -= new BroadcastEventHandler(OnPositionBroadcast);
        }

        // -------------------------

        private void ApplyImpedanceScale(Session session, int R, ImpedanceOptionsChangeMode ChangeMode)
        {
            // Input defaults are cloned into mview again before anything else, so the view holds
            // the current impedance configuration even when the rest is skipped. A head-box
            // connection with R of -1 stops here, and every other case goes on to
            // UpdateAfterScaleChange.
            mview.InputDefPar = Config.Data.InputDefPar.Clone() as InputDefaultParameters;

            if (ChangeMode == ImpedanceOptionsChangeMode.HeadBoxConnecting && R == -1)
            {
                return;
            }

            UpdateAfterScaleChange(session, R, ChangeMode);
        }

        /// <summary>
        /// Works out what must be refreshed after an impedance scale change. The panel part applies
        /// when the session shows impedance info values, the dashboard part when trends are
        /// available and active. For a head-box connection each part needs its active scale to have
        /// ServiceID "thresholdex", otherwise the method returns with nothing updated. Redraws run
        /// through Invoke, which executes them on the window's UI thread and blocks the caller
        /// until they finish.
        /// </summary>
        private void UpdateAfterScaleChange(Session session, int R, ImpedanceOptionsChangeMode ChangeMode)
        {
            GradientScale gsNew = null;
            bool fNewGrScale = false;

            bool UpdateCurrentValues = false;
            bool UpdateGradientSelectors = false;

            DerivationsUpdateMode DerPanelUpdateMode = DerivationsUpdateMode.None;

            DerivationPanelInfoValueMode dpc = session.GetComplexDerPanelInfoValueMode();
            if ((dpc & DerivationPanelInfoValueMode.Impedance) != 0)
            {
                // An early return here also skips the dashboard part, and no scale has been
                // changed yet at this point.
                if (ChangeMode == ImpedanceOptionsChangeMode.HeadBoxConnecting)
                {
                    if (derpanel.LayoutPar.ActiveScale != null)
                    {
                        if (derpanel.LayoutPar.ActiveScale.Parameters.ServiceID == "thresholdex")
                        {
                            fNewGrScale = true;
                            gsNew = derpanel.LayoutPar.ActiveScale;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Any session with impedance info values asks the panel for repopulation, info
                // values and selector bands, whatever the change mode that reaches here.
                DerPanelUpdateMode = DerivationsUpdateMode.Populate | DerivationsUpdateMode.InfoValues | DerivationsUpdateMode.SelectorBands;
            }

            DashboardUpdateMode DashUpdateMode = 0;

            if (TrendsAvailableAndActive)
            {
                // Looks up the impedance trend kind parameters. With none, only the gradient
                // selector check below remains.
                TrendKindParameters tkpars = dashboard.Pars.GetTrendKindParameters(TrendBaseDataType.Impedances, true);

                if (tkpars != null)
                {
                    if (ChangeMode == ImpedanceOptionsChangeMode.HeadBoxConnecting)
                    {
                        bool fReal = false;
                        GradientScaleAdjust gsaTemp = tkpars.GetGradientScaleAdjust(0, out fReal);
                        if (gsaTemp != null)
                        {
                            if (gsaTemp.ActiveScale != null)
                            {
                                // A "thresholdex" scale found here replaces gsNew. When both the
                                // panel and the trend have one, only the trend's scale is
                                // transformed.
                                if (gsaTemp.ActiveScale.Parameters.ServiceID == "thresholdex")
                                {
                                    fNewGrScale = true;
                                    gsNew = gsaTemp.ActiveScale;
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }

                    // The dashboard adopts the impedance scale from the input defaults. Current
                    // values and a full dashboard redraw are scheduled only if the fillers' state
                    // actually changed.
                    dashboard.Pars.AdoptImpedanceGradientScale(tkpars, Config.Data.InputDefPar);
                    bool fStateChanged = dashboard.SetFillersState(tkpars, DashFillersState.Valid);
                    if (fStateChanged)
                    {
                        UpdateCurrentValues = true;
                        DashUpdateMode = DashboardUpdateMode.All;
                    }
                }

                // When the trend linked in ComplexPresence mode is an impedance trend, the
                // impedance-scale selectors are refreshed at the end.
                ITrendLink tl = GetTrendLink(TrendRequestMode.ComplexPresence);
                if (tl != null)
                {
                    if (tl.Layout.Kind.BaseType == TrendBaseDataType.Impedances)
                    {
                        UpdateGradientSelectors = true;
                    }
                }
            } 

            // The transform comes after every early return, so a scale is changed only for updates
            // that went that far. It runs even when no redraw follows.
            if(fNewGrScale && gsNew != null)
            {
                GradientScaleLibrary.TransformToThreshold(gsNew, R);
            }

            // Nothing is invoked when neither the dashboard nor the panel has work.
            // UpdateGradientSelectors alone does not trigger the invoke.
            if (DashUpdateMode != DashboardUpdateMode.None ||
                DerPanelUpdateMode != DerivationsUpdateMode.None)
            {
                // Within the invoked block current values are updated first, then the dashboard
                // and panel are redrawn with no plot flags passed in, and the selectors are
                // refreshed last.
                Invoke((MethodInvoker)(() =>
                {
                    if(UpdateCurrentValues)
                    {
                        dashboard.UpdateAllCurrentValues(true, false);
                    }

                    ComplexUpdate(PlotViewUpdateMode.None, DashUpdateMode, DerPanelUpdateMode);

                    if(UpdateGradientSelectors)
                    {
                        (ParentForm as DocumentForm).UpdateSelectors(SelectorScope.Documents_Trends_ImpedancesScale);
                    }
                }));
            }
        }

        /// <summary>
        /// Public entry for impedance scale changes. ChangeMode decides whether the head-box
        /// "thresholdex" checks and the R of -1 exit apply.
        /// </summary>
        public void DoImpedanceGradientScaleChanged(ImpedanceOptionsChangeMode ChangeMode, int R)
        {
            var session = GetBoundSession();
            if (session == null)
                return;

            ApplyImpedanceScale(session, R, ChangeMode);
        }

        /// <summary>
        /// Only commands with the Gain bit, a bound session, running input and allowed impedance
        /// commutation lead to an update. Such an update is always handled as a head-box
        /// connection, with the device's threshold value as R.
        /// </summary>
        internal void OnImpedanceCommand(object sender, ImpedanceEventArgs e)
        {
            if ((e.command & ImpedanceCommand.Gain) == 0)
            {
                return;
            }

            var session = GetBoundSession();

            if (session == null)
                return;

            if (!(session.Parameters.Inputing))
                return;

            if (!(session.Parameters.ImpedanceCommutationAllowed))
                return;

            ApplyImpedanceScale(session, e.ThresholdValue, ImpedanceOptionsChangeMode.HeadBoxConnecting);
        }

        /// <summary>
        /// When the target type is 0 it is resolved first and written back through ref, so
        /// SwitchRenderer can see which type was tried. The renderer is then created in mview, and
        /// any exception is decoded into an EEG9ErrorCode and a message. Resolution uses the local
        /// accelerated type when enabled, otherwise the non-accelerated type. A type outside the
        /// families tested below, such as SharpDX11, is used as it is.
        /// </summary>
        private EEG9ErrorCode TryRenderer(ref RendererType TargetRendererType, ref string ErrorMessage)
        {
            EEG9ErrorCode ErrorCode = EEG9ErrorCode.OK;

            if (TargetRendererType == 0)
            {
                if (LocalAcceleratedRendererEnabled)
                {
                    TargetRendererType = LocalAcceleratedRendererType;

                    bool MasterRendererAvailable = true;

                    // Swaps between the SharpDX and Microsoft5C families by library availability.
                    // For example, SharpDX11C without SlimDX but with XNA becomes Microsoft5C, and
                    // Microsoft5C without XNA but with SlimDX becomes SharpDX9C. With neither
                    // library, the non-accelerated type is used and acceleration is disabled for
                    // later calls.
                    if (TargetRendererType == RendererType.SharpDX9C || TargetRendererType == RendererType.SharpDX11C)
                    {
                        if (!Program.SlimDXAvailable)
                        {
                            if (Program.XNAAvailable)
                            {
                                TargetRendererType = RendererType.Microsoft5C;
                            }
                            else
                            {
                                MasterRendererAvailable = false;
                            }
                        }
                    }
                    else if (TargetRendererType == RendererType.Microsoft5C)
                    {
                        if (!Program.XNAAvailable)
                        {
                            if (Program.SlimDXAvailable)
                            {
                                TargetRendererType = RendererType.SharpDX9C;
                            }
                            else
                            {
                                MasterRendererAvailable = false;
                            }
                        }
                    }

                    if (!MasterRendererAvailable)
                    {
                        TargetRendererType = LocalNonAcceleratedRendererType;
                        LocalAcceleratedRendererEnabled = false;
                    }
                }
                else
                {
                    TargetRendererType = LocalNonAcceleratedRendererType;
                }
            }

            ErrorMessage = null;

            try
            {
                // Without a view nothing is created and OK is returned.
                if (mview != null)
                {
                    mview.CreateRenderer(TargetRendererType, null, true);
                }
            }
            catch (Exception ex)
            {
                // The encoded code and message from the exception replace the result. On success
                // ErrorMessage stays null.
                uint ec = 0;
                ErrorMessage = null;
                CommonProc.RetrieveEncodedExceptionData(ex, out ec, out ErrorMessage);
                ErrorCode = (EEG9ErrorCode)ec;
            }

            return ErrorCode;
        }

        /// <summary>
        /// Tries renderers in order: the resolved preferred type, then SharpDX9C if that type was
        /// SharpDX11C, then the non-accelerated type with acceleration disabled. If the last
        /// attempt fails too, the window is closed. The first failure is reported through
        /// ErrorManager and decides the return value, so the result is false even when a fallback
        /// renderer was created.
        /// </summary>
        internal bool SwitchRenderer(bool UpdateSystemDefinedRendererParameters)
        {
            // true reloads the preferred types and the enable flag from PlotPar. When SharpDX is
            // available the accelerated type is set to SharpDX11, whatever the preference.
            if (UpdateSystemDefinedRendererParameters)
            {
                LocalAcceleratedRendererType = Config.Data.PlotPar.PrefferedAcceleratedRendererType;
                LocalNonAcceleratedRendererType = Config.Data.PlotPar.PrefferedNonAcceleratedRendererType;

                LocalAcceleratedRendererEnabled = Config.Data.PlotPar.AcceleratedRendererEnabled;

                if (Program.SharpDXAvailable)
                    LocalAcceleratedRendererType = RendererType.SharpDX11;
            }
            
            string errMsg = null;
            EEG9ErrorCode ErrorCode = EEG9ErrorCode.OK;
            RendererType TargetRendererType = RendererType.Undefined;

            string errMsg_ = null;
            EEG9ErrorCode ErrorCode_ = EEG9ErrorCode.OK;
            
            ErrorCode_ = TryRenderer(ref TargetRendererType, ref errMsg_);
            if (ErrorCode_ != EEG9ErrorCode.OK)
            {
                ErrorCode = ErrorCode_;
                errMsg = errMsg_;

                // TryRenderer may already have changed the type, so this compares the resolved
                // type. Only SharpDX11C has an intermediate step.
                if (TargetRendererType == RendererType.SharpDX11C)
                {
                    TargetRendererType = RendererType.SharpDX9C;
                    ErrorCode_ = TryRenderer(ref TargetRendererType, ref errMsg_);
                }

                // Reached when the first attempt failed and either no intermediate step applied or
                // that step failed as well.
                if (ErrorCode_ != EEG9ErrorCode.OK)
                {
                    // Крайний случай - пробуем не аппаратный рендерер!
                    TargetRendererType = LocalNonAcceleratedRendererType;
                    // Acceleration stays disabled for this window's later TryRenderer calls until
                    // SwitchRenderer(true) reloads the setting.
                    LocalAcceleratedRendererEnabled = false;
                    ErrorCode_ = TryRenderer(ref TargetRendererType, ref errMsg_);

                    if (ErrorCode_ != EEG9ErrorCode.OK)
                    {
                        ErrorCode = ErrorCode_;
                        errMsg = errMsg_;

                        // Ну и всё... Грохаем окошко.
                        Close();
                    }
                }
            }

            if (ErrorCode != EEG9ErrorCode.OK)
            {
                Application.DoEvents();
                // Сообщаем об ошибке  
                ErrorManager.ProcessError(ErrorCode, errMsg, null);
            }

            return (ErrorCode == EEG9ErrorCode.OK);
        }

        /// <summary>
        /// Good gives OK. Suffering or Overdead gives Invalid at once, with no recovery attempt.
        /// Any other state, or a missing renderer, leads to a recreation through
        /// SwitchRenderer(false), which gives Restored only if that call returns true and the new
        /// renderer reports Good.
        /// </summary>
        public CheckRendererStateResult CheckRendererState()
        {
            CheckRendererStateResult res = CheckRendererStateResult.Invalid;

            if (mview.Renderer != null)
            {
                RendererState rs = mview.GetRendererState();
                switch (rs)
                {
                    case RendererState.Good:
                        return CheckRendererStateResult.OK;

                    case RendererState.Suffering:
                    case RendererState.Overdead:
                        return CheckRendererStateResult.Invalid;
                }
            }

            if (res == CheckRendererStateResult.Invalid)
            {
                Graphics go = null;
                RendererType rt = RendererType.Win32GDIPlus;

                if (mview.Renderer != null)
                {
                    rt = mview.Renderer.PlatformType;
                    go = mview.Renderer.GraphicsOverride;
                }

                // Если рендерер умер - попытаться создать его заново первоначального типа. 
                // Перед созданием оригинал нужно аннулировать.
                if (SwitchRenderer(false))
                {
                    if (mview.GetRendererState() == RendererState.Good)
                        res = CheckRendererStateResult.Restored;
                }
            }

            return res;
        }

        /// <summary>
        /// Lets the view request the same combined update through its event.
        /// </summary>
        private void OnComplexUpdate(object sender, ComplexUpdateEventArgs e)
        {
            ComplexUpdate(e.PlotViewUpdateMode, e.DashboardUpdateMode, e.DerivationsUpdateMode);
        }

        /// <summary>
        /// Central refresh. It returns at once when mview is missing, inactive or has drop
        /// disabled, as during printing, publishing and frame extraction. The flags are widened as
        /// needed, then assembly runs in the order compound, offsets, sprites. The cycle reset,
        /// measure check and panel restructuring follow, and finally the plot, panel and dashboard
        /// are rendered with every child's layout suspended.
        /// </summary>
        public void ComplexUpdate(PlotViewUpdateMode viewupdate_, DashboardUpdateMode dashboardupdate = DashboardUpdateMode.None, DerivationsUpdateMode dersupdate = DerivationsUpdateMode.None)
        {
            if (mview == null)
                return;

            if (!(mview.Active))
                return;

            if (!(mview.DropEnabled))
                return;

            var session = GetBoundSession();

            // The dashboard height check runs before the renderer check, so a height change is
            // applied even if the method then stops on an invalid renderer. A changed height adds
            // full panel repopulation.
            if (CheckDashboardSize())
            {
                dersupdate |= DerivationsUpdateMode.All | DerivationsUpdateMode.Populate;
            }

            // An invalid renderer means nothing is drawn. Restored forces the same full rebuild
            // that Print and GetPicturePresentation request after they finish.
            CheckRendererStateResult crs = CheckRendererState();
            if (crs != CheckRendererStateResult.OK)
            {
                if (crs == EEGWindow.CheckRendererStateResult.Restored)
                {
                    viewupdate_ |= PlotViewUpdateMode.Trend | PlotViewUpdateMode.Recreate | PlotViewUpdateMode.Reassemble | PlotViewUpdateMode.ReassembleOffsets;
                    dashboardupdate |= DashboardUpdateMode.Full;
                }
                else return;
            }

            // The session check comes after the renderer check, so renderer recovery can happen
            // even when no session is bound.
            if (session == null)
                return;

            if(mview.IsReassembleRequired())
            {
                viewupdate_ |= PlotViewUpdateMode.Recreate;
            }

            // Assembly runs only when a flag from AssembleMask is set. Recreate and Reassemble
            // also mark the panel for repopulation.
            if ((viewupdate_ & PlotViewUpdateMode.AssembleMask) != PlotViewUpdateMode.None)
            {
                if (session == null)
                    return;

                if ((viewupdate_ & PlotViewUpdateMode.Recreate) != 0)
                {
                    mview.AssembleCompound();
                    dersupdate |= DerivationsUpdateMode.Populate;
                }

                // Offsets are recalculated on the session and its active probe index is cleared.
                if ((viewupdate_ & PlotViewUpdateMode.ReassembleOffsets) != 0)
                {
                    session.RecalculateOffsets();
                    session.ForgetActiveProbeIndex();
                }

                if ((viewupdate_ & PlotViewUpdateMode.Reassemble) != 0)
                {
                    mview.AssembleSprites();
                    dersupdate |= DerivationsUpdateMode.Populate;
                }
            }

            // ResetCycle reaches the view through EventPerformViewOperation with the current view
            // tick as Param2, so it needs the window to be leashed.
            if ((viewupdate_ & PlotViewUpdateMode.CycleReset) != PlotViewUpdateMode.None)
            {
                FirePerformViewOperation(ViewOperationEx.ResetCycle, 0, session.Parameters.ViewTick);
            }

            session.CheckClearMeasureOccurrence(false);


            // Restructuring uses only the bits outside All. After it, Populate is widened to All,
            // so the panel render below redraws every area.
            if (dersupdate != DerivationsUpdateMode.None)
            {
                if (derpanel != null)
                {
                    RestructureDerivationpanel(session, dersupdate);
                }
                
                if ((dersupdate & DerivationsUpdateMode.Populate) != 0)
                {
                    dersupdate |= DerivationsUpdateMode.All;
                }
            }

            // Layout is suspended on the window and each child in the try and resumed in the
            // finally in reverse order, so a failing render still resumes layout.
            try
            {
                SuspendLayout();

                if (mview != null)
                    mview.SuspendLayout();

                if (dashboard != null)
                    dashboard.SuspendLayout();

                if (derpanel != null)
                    derpanel.SuspendLayout();

                if (telescope != null)
                    telescope.SuspendLayout();

                // The telescope follows the view only when the virtual or zoom bounds changed.
                if ((viewupdate_ & PlotViewUpdateMode.VirtualBounds) != 0 ||
                    (viewupdate_ & PlotViewUpdateMode.ZoomBounds) != 0)
                {
                    if (telescope != null)
                        UpdateTelescopeScroll(session);
                }

                // ri is 0 normally, 1 for FastPaint and 2 for VirtualBounds. VirtualBounds wins
                // when both are set because it is tested second.
                if ((viewupdate_ & PlotViewUpdateMode.TypicalMask) != PlotViewUpdateMode.None)
                {
                    int ri = 0;
                    if ((viewupdate_ & PlotViewUpdateMode.FastPaint) != 0)
                    {
                        ri = 1;
                    }

                    if ((viewupdate_ & PlotViewUpdateMode.VirtualBounds) != 0)
                    {
                        ri = 2;
                    }

                    mview.Render(0, ri, true);
                }

                if (dersupdate != DerivationsUpdateMode.None)
                {
                    if (derpanel != null)
                    {
                        // Only the All bits reach this render. The structural bits were already
                        // handled by RestructureDerivationpanel.
                        derpanel.Render(dersupdate & DerivationsUpdateMode.All, DerPanelLayoutPar);
                    }
                }

                // Dashboard updates go through UpdateScrollBars, which also realigns the dashboard
                // offsets to the panel and telescope widths.
                if (dashboardupdate != DashboardUpdateMode.None)
                {
                    UpdateScrollBars(session, dashboardupdate);
                }
            }
            finally
            {
                if(telescope != null)
                    telescope.ResumeLayout(true);

                if (derpanel != null)
                    derpanel.ResumeLayout(true);

                if (dashboard != null)
                    dashboard.ResumeLayout(true);

                if (mview != null)
                    mview.ResumeLayout(true);

                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Refreshes the view's time with broadcast to all and media sync. Selectors and info
        /// panels are passed to the view in that order and are refreshed only when requested.
        /// </summary>
        public void UpdateTime(bool UpdateInfoPanelsEnabled, bool UpdateSelectorsEnabled)
        {
            if (mview != null)
                mview.UpdateTime_(true, false, UpdateSelectorsEnabled, UpdateInfoPanelsEnabled, BroadcastMode.All, MediaBroadcastMode.Sync, false);
        }


        // Возможности динамического обновления

        // Возможности динамического обновления панели мониторинга
        public bool DashBoardProcessesWheel(int Delta, bool ControlPressed, bool ShiftPressed)
        {
            // Lets the dashboard take a wheel step for the slot it reports under the mouse. false
            // tells the caller the dashboard did not take it, which is also the case when there is
            // no dashboard.
            if (dashboard != null)
            {
                DashScroller dv = dashboard.GetMouseWheelSlot();
                return dashboard.ProcessMouseWheel(dv, Delta, ControlPressed, ShiftPressed);
            }

            return false;
        }
        
        private void OnSwitchScroll(object sender, ViewOperationEventArgs e)
        {
            SwitchScroll(e.Parameters.Operation);
        }

        /// <summary>
        /// Stops media playback first, then fires the operation with Scroll always added and
        /// SpeedBoost converted into Param2. The release paths in PerformDashButtonOperation call
        /// it with only Scroll and no direction bits.
        /// </summary>
        public void SwitchScroll(ViewOperationEx ViewOp, int SpeedBoost = 0)
        {
            form.TerminateMediaPlayback();

            // Scroll is always added, so every scroll requested here runs as a continuous scroll
            // operation.
            ViewOp |= ViewOperationEx.Scroll;

            FirePerformViewOperation(ViewOp, 0, Ralvidor.Parameters.MediaParameters.SpeedBoostToLong(SpeedBoost));
        }

        /// <summary>
        /// Every end of scrolling reported by the view also ends media playback.
        /// </summary>
        private void OnScrollTerminated(object sender, EventArgs e)
        {
            form.TerminateMediaPlayback();
        }

        protected override void UpdateScrollBars(DashboardUpdateMode Mode)
        {
            UpdateScrollBars(GetBoundSession(), Mode);
        }

        /// <summary>
        /// Only in active trend mode: the dashboard is asked to fit the user's advanced-mode height
        /// into the window height. The result tells ComplexUpdate whether the panel must be
        /// repopulated. Otherwise the result is false.
        /// </summary>
        public bool CheckDashboardSize()
        {
            if (TrendsAvailableAndActive)
            {
                int totalheight = dashboard.Pars.Layout.UserAdvancedModeWideness;

                return dashboard.UpdateHeight(totalheight, Height);
            }
            return false;
        }

        /// <summary>
        /// Pushes the view's scroll bounds and time parameters to the dashboard, using the
        /// renderer's corrected DPI, so mview.Renderer must exist. It then aligns the dashboard's
        /// left offset with the visible panel width and its corner offset with the telescope. Each
        /// offset change adds a Layout update, and Layout or ButtonStates refreshes all buttons
        /// before the render.
        /// </summary>
        private void UpdateScrollBars(Session session, DashboardUpdateMode Mode)
        {
            if (session == null)
                return;

            if (dashboard != null)
            {
                ScrollPositionBoundsDual bd = mview.GetScrollBoundsDual();
                dashboard.SetMasterBounds(bd);

                bool TrendLinkProlonged = false;
                dashboard.UpdateTimeParameters(session, true, TrendLinkProlonged, mview.Renderer.CorrectedDpiX);

                int newclientarea = 0;

                if (derpanel != null)
                {
                    newclientarea = derpanel.Width;
                    if (!(derpanel.Visible))
                    {
                        newclientarea = 0;
                    }
                }

                // The derivation-mode selector slot is shown only when the panel is wider than 24
                // pixels. A hidden panel gives 0 and hides it; a 180-pixel panel gives 180 and
                // shows it.
                if (dashboard.TargetDerivationOffset != newclientarea)
                {
                    DashSlot ds = dashboard.GetSlot("DERMODESEL");
                    if(ds != null)
                    {
                        ds.Visible = newclientarea > 24;
                    }

                    dashboard.TargetDerivationOffset = newclientarea;
                    Mode |= DashboardUpdateMode.Layout;
                }

                newclientarea = 0;

                // The corner offset is managed only when a telescope exists. It is 20 while the
                // telescope mode is 1 and 0 otherwise.
                if (telescope != null)
                {
                    if (session.Parameters.TelescopeMode == 1)
                    {
                        newclientarea = 20;
                    }

                    if (dashboard.TargetCornerOffset != newclientarea)
                    {
                        dashboard.TargetCornerOffset = newclientarea;
                        Mode |= DashboardUpdateMode.Layout;
                    }
                }

                if ((Mode & DashboardUpdateMode.Layout) != 0 ||
                    (Mode & DashboardUpdateMode.ButtonStates) != 0)
                {
                    dashboard.UpdateAllButtons(false);
                }

                dashboard.Render(Mode);
            }
        }

        /// <summary>
        /// Refreshes the telescope from the view: external scrolling on the TELESCOPE slot follows
        /// mview.TelescopeValid, the bounds are reset, and the whole telescope is laid out and
        /// redrawn. It is skipped without a session, in mode 0, or when the telescope is missing or
        /// hidden.
        /// </summary>
        protected void UpdateTelescopeScroll(Session session)
        {
            if (session == null)
                return;

            if (session.Parameters.TelescopeMode == 0)
                return;

            if (telescope != null)
            {
                if (!(telescope.Visible))
                    return;

                DashScroller ts = telescope.GetSlot("TELESCOPE") as DashScroller;
                if(ts != null)
                {
                    ts.ScrollExternalEnabled = mview.TelescopeValid;
                }
                
                ScrollPositionBoundsDual bd = mview.GetTelescopeScrollBoundsDual();
                telescope.SetMasterBounds(bd);
                telescope.UpdateAllButtons(false);
                telescope.Render(DashboardUpdateMode.All | DashboardUpdateMode.Layout);

            }
        }

        /// <summary>
        /// Runs the action once at once, then starts a Windows Forms timer that repeats it every
        /// RepeaterTimerInterval milliseconds on the UI thread until KillRepeaterTimer. While a
        /// timer exists, a further call does nothing, not even the immediate run, so only one
        /// repeat is active.
        /// </summary>
        private void CreateRepeaterTimer(RepeaterEvent e)
        {
            if (repeaterTimer == null)
            {
                if(!(e == null))
                {
                    e(this, new EventArgs());
                    repeaterTimer = new System.Windows.Forms.Timer();
                    repeaterTimer.Enabled = false;
                    repeaterTimer.Enabled = false;
                    repeaterTimer.Tick += new EventHandler(e);
                    repeaterTimer.Interval = RepeaterTimerInterval;
                    repeaterTimer.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Stops the timer and drops the reference, so the next press can create a new one.
        /// </summary>
        private void KillRepeaterTimer()
        {
            if (repeaterTimer != null)
            {
                repeaterTimer.Enabled = false;
                repeaterTimer = null;
            }
        }

        /// <summary>
        /// PressDirection is 1 on button down and -1 on release, as set by the two handlers below.
        /// Occurrence buttons jump by occurrence on press and send a plain left or right scroll on
        /// release. The play buttons take the board's selected scroll operation with its direction
        /// bits replaced.
        /// </summary>
        public void PerformDashButtonOperation(int PressDirection, DashButtonCustomAction CustomAction, bool DoubleClick)
        {
            // When either play button is released in external-events search mode, external events
            // are checked first, with the Control key state read at that moment.
            if (CustomAction == DashButtonCustomAction.PlayBackwards || CustomAction == DashButtonCustomAction.PlayForwards)
            {
                if (PressDirection == -1)
                {
                    bool cpressed = Win32.AsyncControlPressed;

                    if (dashboard.Pars.Common_BoardScrollOperation == ViewOperationEx.ExternalEventsSearch)
                    {
                        ExternalEventManager.CheckExternalEventsOccurrence(this, cpressed);
                    }
                }
            }

            switch (CustomAction)
            {
                // On release the plain Left reaches SwitchScroll, which adds Scroll to it.
                case DashButtonCustomAction.OccurrenceLeft:
                {
                    if (PressDirection == 1)
                    {
                        SwitchScroll(ViewOperationEx.Occurrence | ViewOperationEx.Left);
                    }
                    else
                    {
                        SwitchScroll(ViewOperationEx.Left);
                    }
                    break;
                }
                case DashButtonCustomAction.OccurrenceRight:
                {
                    if (PressDirection == 1)
                    {
                        SwitchScroll(ViewOperationEx.Occurrence | ViewOperationEx.Right);
                    }
                    else
                    {
                        SwitchScroll(ViewOperationEx.Right);
                    }
                    break;
                }
                case DashButtonCustomAction.PlayBackwards:
                {
                    // The direction bits are cleared, then Left (or Right below) is set. Scroll
                    // modes start scrolling on press and stop on release. Media modes step media
                    // by one frame on release. Repeatable modes run the timer while the button is
                    // held. Any other mode fires once on release.
                    ViewOperationEx voe = (dashboard.Pars.Common_BoardScrollOperation & ~ViewOperationEx.All11) | ViewOperationEx.Left;

                    // voe is captured by the timer lambda, so each tick repeats the operation
                    // built at press time, even if the board setting changes while the button is
                    // held.
                    if (PressDirection == 1)
                    {
                        if ((voe & ViewOperationEx.Scroll) == ViewOperationEx.Scroll)
                        {
                            SwitchScroll(voe);
                            break;
                        }

                        if (voe.IsRepeatable())
                        {
                            CreateRepeaterTimer((o,e) => { FirePerformViewOperation(voe); });
                            break;
                        }
                    }
                    else
                    {
                        // The Scroll test comes first, so a mode that has both Scroll and media
                        // bits stops scrolling instead of stepping media. The media test needs
                        // every MediaMask bit to be set.
                        if ((voe & ViewOperationEx.Scroll) == ViewOperationEx.Scroll)
                        {
                            SwitchScroll(ViewOperationEx.Scroll);
                            break;
                        }
                        else if ((voe & ViewOperationEx.MediaMask) == ViewOperationEx.MediaMask)
                        {
                            if (form.MediaMan != null)
                            {
                                form.MediaMan.MoveDelta(-1);
                            }
                            break;
                        }
                        else
                        {
                            if (voe.IsRepeatable())
                            {
                                KillRepeaterTimer();
                                break;
                            }
                        }
                        // Modes that are neither scroll, media nor repeatable fire once here on
                        // release.
                        FirePerformViewOperation(voe);
                        break;
                    }

                    break;
                }

                // Mirror of PlayBackwards with Right and a media step of +1.
                case DashButtonCustomAction.PlayForwards:
                {
                    ViewOperationEx voe = (dashboard.Pars.Common_BoardScrollOperation & ~ViewOperationEx.All11) | ViewOperationEx.Right;

                    if (PressDirection == 1)
                    {
                        if ((voe & ViewOperationEx.Scroll) == ViewOperationEx.Scroll)
                        {
                            SwitchScroll(voe);
                            break;
                        }

                        if (voe.IsRepeatable())
                        {
                            CreateRepeaterTimer((o,e) => FirePerformViewOperation(voe));
                            break;
                        }
                    }
                    else
                    {
                        if ((voe & ViewOperationEx.Scroll) == ViewOperationEx.Scroll)
                        {
                            SwitchScroll(ViewOperationEx.Scroll);
                            break;
                        }
                        else if ((voe & ViewOperationEx.MediaMask) == ViewOperationEx.MediaMask)
                        {
                            if (form.MediaMan != null)
                            {
                                form.MediaMan.MoveDelta(1);
                            }
                            break;
                        }
                        else
                        {
                            if (voe.IsRepeatable())
                            {
                                KillRepeaterTimer();
                                break;
                            }
                        }
                        FirePerformViewOperation(voe);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Button down uses direction 1, and more than one click is passed as the double-click
        /// flag.
        /// </summary>
        public void OnDashboardCustomButtonDown(object sender, DashBoardButtonEventArgs e)
        {
            PerformDashButtonOperation(1, e.BoardAction, e.Clicks > 1);
        }

        /// <summary>
        /// Menu, update-all and summation actions act on release only. Every other action is handed
        /// to PerformDashButtonOperation as a release with direction -1.
        /// </summary>
        public void OnDashboardCustomButtonUp(object sender, DashBoardButtonEventArgs e)
        {
            DashButtonCustomAction dbca = e.BoardAction;

            switch (dbca)
            {
                case DashButtonCustomAction.DerPanelModeMenu:
                {
                    if (form.ContextMan != null)
                    {
                        // The button's corners are converted to screen coordinates. When the
                        // button straddles the left or top screen edge (far edge at 0 or more,
                        // near edge negative), the menu origin is moved to 0. For example, a
                        // button spanning x from -30 to 40 opens the menu at x 0.
                        int ldx = e.ButtonRect.Left;
                        int rdx = e.ButtonRect.Top;

                        Point pt1 = dashboard.PointToScreen(new Point(ldx, rdx));

                        Point pt2 = dashboard.PointToScreen(new Point(e.ButtonRect.Right, e.ButtonRect.Bottom));

                        if (pt2.X >= 0 && pt1.X < 0)
                        {
                            pt1.X = 0;
                        }

                        if (pt2.Y >= 0 && pt1.Y < 0)
                        {
                            pt1.Y = 0;
                        }

                        form.ContextMan.ShowDashboardDerModeMenu(this, pt1.X, pt1.Y);
                    }
                    break;
                }
                case DashButtonCustomAction.ScrollModeMenu:
                {
                    // The scroll-mode menu opens at the button's top-left screen point with no
                    // edge adjustment.
                    if (form.ContextMan != null)
                    {
                        int ldx = e.ButtonRect.Left;
                        int rdx = e.ButtonRect.Top;

                        Point pt1 = dashboard.PointToScreen(new Point(ldx, rdx));

                        form.ContextMan.ShowScrollModeMenu(this, pt1.X, pt1.Y);
                    }
                    break;
                }

                case DashButtonCustomAction.UpdateAll:
                {
                    form.UpdateReviewData();
                    break;
                }
                case DashButtonCustomAction.Summation:
                {
                    TrendProcessingManager.ExecuteTrendOperation(form, TrendOperation.Calculate, TrendRequestMode.TrendPresence);
                    break;
                }
                default:
                {
                    PerformDashButtonOperation(-1, e.BoardAction, e.Clicks > 1);
                    break;
                }
            }
        }

        /// <summary>
        /// null without a dashboard; otherwise the dashboard's trend link for the requested mode.
        /// </summary>
        public ITrendLink GetTrendLink(TrendRequestMode Mode)
        {
            if (dashboard != null)
            {
                return dashboard.GetTrendLink(Mode);
            }

            return null;
        }

        /// <summary>
        /// After a channel change the plot is redrawn and all panel areas updated. In active trend
        /// mode the session named in the arguments is looked up in the document, and a report from
        /// automatic trend relinking adds a full dashboard update. A zoom change adds zoom bounds,
        /// which refreshes the telescope, plus panel repopulation. Recording selectors and that
        /// session's info panels are refreshed afterwards.
        /// </summary>
        private void OnChannelOperation(object sender, ChannelOperationEventArgs Args)
        {
            PlotViewUpdateMode pvum = PlotViewUpdateMode.Redraw;
            DashboardUpdateMode dbum = DashboardUpdateMode.None;
            DerivationsUpdateMode dpum = DerivationsUpdateMode.All;

            if (TrendsAvailableAndActive)
            {
                Session session = form.DocumentFile.GetSession(Args.sessionID);

                if (
                    session != null &&
                    dashboard.LinkDataToTrendsForAutomatic(new TrendKind(TrendBaseDataType.Any, 0), session, true)
                   )
                {
                    dbum = DashboardUpdateMode.All;
                }
            }

            if (Args.ZoomChanged)
            {
                pvum |= PlotViewUpdateMode.ZoomBounds;
                dpum |= DerivationsUpdateMode.Populate;
            }

            ComplexUpdate(pvum, dbum, dpum);

            form.UpdateSelectors(SelectorScope.Documents_Recording_P | SelectorScope.Documents_Recording_S);
            form.UpdateInfoPanels(Args.sessionID);
        }

        /// <summary>
        /// Forwards only when a topo container exists, which happens only after a components window
        /// has been populated.
        /// </summary>
        public void OnDerivationPanelCustomAreaResize(object sender, DerivationPanelCustomAreaResizeEventArgs e)
        {
            if (DerivationTopoCon != null)
            {
                DerivationTopoCon.Resize(e.Count, e.Rect);
            }
        }

        /// <summary>
        /// Draws the topography for the element index with the panel's active ICA scale and the
        /// configured electrode display. It needs DerivationTopoCon to have been created by a
        /// components-window repopulation.
        /// </summary>
        public void OnDerivationPanelCustomAreaDraw(object sender, DerivationPanelCustomAreaDrawEventArgs e)
        {
            int index = e.Index;
            bool showElectrodes = Config.Data.ProcCalcPar.IcaCalc.ShowElectrodes;

            DerivationTopoCon.Draw(e.g, index, e.Rect, derpanel.LayoutPar.ActiveICAScale, showElectrodes, e.Oversized);
        }

        /// <summary>
        /// Handles the structural, non-All bits of a panel update and returns when there are none.
        /// On Populate, components windows get a new topo container, the names area setting and a
        /// checked ICA scale. Other windows with impedance info get the threshold and a checked
        /// impedance scale. The panel then renders only the structural bits.
        /// </summary>
        private void RestructureDerivationpanel(Session session, DerivationsUpdateMode dersupdate)
        {
            if (session == null)
                return;

            if ((dersupdate & (~DerivationsUpdateMode.All)) == 0)
                return;

            if ((dersupdate & DerivationsUpdateMode.Populate) != 0)
            {
                if (IsComponentsWindow)
                {
                    DerPanelLayoutPar.NamesAreaVisible = Config.Data.ProcCalcPar.IcaCalc.ShowNames;

                    // A new container is created on every Populate and replaces the previous one.
                    DerivationTopoCon = new DerivationPanelTopoContainer(GetBoundSession());
                    DerivationTopoCon.Initialize();

                    // CheckScale can replace both the scale and the file name through ref. Here
                    // the ICA file name is written straight into configuration.
                    Program.GradientScaleList.CheckScale(
                        ref DerPanelLayoutPar.ActiveICAScale,
                        ref Config.Data.ProcCalcPar.IcaCalc.GradientScaleCompactFileName,
                        true,
                        GradientScaleTypeFlag.ICATopography,
                        GradientDeployMode.UserDefined);

                }
                else
                {
                    DerivationPanelInfoValueMode iv = session.GetComplexDerPanelInfoValueMode();
                    
                    if ((iv & DerivationPanelInfoValueMode.Impedance) != 0)
                    {
                        // The impedance file name goes through a local copy and is stored back in
                        // configuration only when CheckScale reports a new scale.
                        string newImpedCompactFile = Config.Data.InputDefPar.ImpedanceScaleCompactFileName;
                        
                        DerPanelLayoutPar.ThresholdValue = Config.Data.InputDefPar.ImpedanceThresholdValue;

                        bool fNew = Program.GradientScaleList.CheckScale(
                                ref DerPanelLayoutPar.ActiveScale,
                                ref newImpedCompactFile,
                                true,
                                GradientScaleTypeFlag.Impedance,
                                GradientDeployMode.AheadAsDefault,
                                DerPanelLayoutPar.ThresholdValue);

                        if (fNew)
                        {
                            Config.Data.InputDefPar.ImpedanceScaleCompactFileName = newImpedCompactFile;
                        }
                    }
                }                    
            }

            derpanel.Render(dersupdate & (~DerivationsUpdateMode.All), DerPanelLayoutPar, null);
        }

        /// <summary>
        /// Chooses the title by state. Running input gives the input title and review gives the
        /// review title. Otherwise secured input gives the components or view title and unsecured
        /// input the empty title. A non-blank session name is appended in brackets, as in
        /// "&lt;title&gt; [Name]". Without a session the caption is an empty string.
        /// </summary>
        public override string GetWindowCaption()
        {
            Session session = GetBoundSession();
            if (session == null)
                return "";

            String caption = "";

            if (this != null)
            {

                if (!(session.Parameters.Inputing))
                {
                    if (!session.IsReview)
                    {
                        if (session.Input.IsSecured())
                        {
                            if (session.IsComponents)
                            {
                                caption = Strings.DocumentForm_Windows_EEGWindow_Components_Title;
                            }
                            else
                            {
                                caption = Strings.DocumentForm_Windows_EEGWindow_View_Title;
                            }
                        }
                        else
                        {
                            caption = Strings.DocumentForm_Windows_EEGWindow_Empty_Title;
                        }
                    }
                    else
                    {
                        caption = Strings.DocumentForm_Windows_EEGWindow_ReView_Title;
                    }
                }
                else
                {
                    caption = Strings.DocumentForm_Windows_EEGWindow_Input_Title;
                }
            }

            if (!(String.IsNullOrWhiteSpace(session.Name)))
            {
                return String.Format("{0} [{1}]", caption, session.Name);
            }
            return caption;

        }

        public override string GetWindowContentsCaption()
        {
            return Strings.DocumentForm_Windows_EEGWindow_View_Title;
        }

        /// <summary>
        /// This window has no contents description and no detailed description; both methods return
        /// null.
        /// </summary>
        public override string GetWindowContentsDescription(WindowDescriptionParameters DescPar)
        {
            return null;
        }

        public override string GetWindowDetailedDescription()
        {
            return null;
        }

        /// <summary>
        /// Builds a parameter summary from group 0 of the active view, with gain and notch taken
        /// directly. The group's HighCut frequency selects an entry from the low-pass list, and its
        /// LowCut frequency selects one from the high-pass list, each through a validated index.
        /// Montage fields are left blank and zero. Without a session the result is null.
        /// </summary>
        public override ProcessedSessionParameters GetSessionParameters()
        {
            var session = GetBoundSession();
            if (session != null)
            {
                // ActiveView is cast with as, so a view of another type gives null here.
                LeadGroup gp = (session.ActiveView as ViewComposite).GroupManager.GetGroup(0, true);

                int lowPassIndex = session.SharedParameters.Filters.GetValidatedLowPassFilterIndex(gp.HighCut.Freq);
                int highPassIndex = session.SharedParameters.Filters.GetValidatedHighPassFilterIndex(gp.LowCut.Freq);

                ProcessedSessionParameters psp = new ProcessedSessionParameters()
                {
                    Gain = gp.Gain,

                    HighCut = session.SharedParameters.Filters.LowPassList[lowPassIndex],
                    LowCut = session.SharedParameters.Filters.HighPassList[highPassIndex],

                    Notch = gp.Notch,

                    MontageCompactFileName = "",
                    MontageConrolSum = 0,

                    SpeedCode = session.Parameters.SpeedCode,
                    FirSpec = session.Parameters.FirSpec
                };

                return psp;
            }

            return null;
        }

        /// <summary>
        /// Drop is disabled on the view and panel while printing, which keeps ComplexUpdate idle.
        /// The finally always re-enables drop and forces a full rebuild of plot, dashboard and
        /// panel, because DoPrint changes the renderer and the plot parameters.
        /// </summary>
        public override EEG9ErrorCode Print()
        {
            try
            {
                mview.DropEnabled = false;
                derpanel.DropEnabled = false;

                return DoPrint();
            }
            finally
            {
                mview.DropEnabled = true;
                derpanel.DropEnabled = true;

                ComplexUpdate(
                    PlotViewUpdateMode.Trend | PlotViewUpdateMode.Recreate | PlotViewUpdateMode.Reassemble | PlotViewUpdateMode.ReassembleOffsets,
                    DashboardUpdateMode.Full,
                    DerivationsUpdateMode.All | DerivationsUpdateMode.Populate);
            }
        }

        /// <summary>
        /// Refuses while input runs. It clones the print parameters (sweep speeds force non-strict
        /// intervals and channels on every page), computes the printable tick intervals from the
        /// process occurrences, hides epochs and markers, applies print styling and hands the
        /// window to the printer manager. The finally restores parameters, markers, epochs and
        /// renderer, and the view position saved at the start is restored at the end.
        /// </summary>
        private EEG9ErrorCode DoPrint()
        {
            Session session = GetBoundSession();

            if (session.Parameters.Inputing)
                return EEG9ErrorCode.PrintRequestOnInput;

            mview.PrintPar = (PrintParameters)Config.Data.PrintPar.Clone();

            if (session.Parameters.SpeedCode.IsSweep())
            {
                mview.PrintPar.StrictInterval = false;
                mview.PrintPar.ChannelsOnEveryPage = true;
            }
            mview.UpdateFloatingViewTick();
            long? origViewX = mview.GetViewX();


            // 0 means PrintPage counts the pages on page 0. A FragmentAns occurrence sets -1,
            // which makes PrintPage skip counting and report the first page as final.
            mview.PrintTotalPages = 0;
            if (ProcessMan.ProcessOccurrenceList == null)
                return EEG9ErrorCode.NoDataToPrint;

            // epochStatus ends as the status of the last Epoch occurrence. Small (no epoch) and
            // SystemFaceless leave epochs alone; any other status hides them for printing and
            // shows them again in the finally.
            OccurrenceStatus epochStatus = OccurrenceStatus.Small; 

            foreach (Occurrence o in ProcessMan.ProcessOccurrenceList)
            {
                if (o.GlobalType == GlobalOccurrenceType.FragmentAns)
                    mview.PrintTotalPages = -1;

                if (o.GlobalType == GlobalOccurrenceType.Epoch)
                    epochStatus = o.Status;
            }

            List<ProcessTickInterval> pil = session.OccurrenceListToProcessTickIntervalList(ProcessMan.ProcessOccurrenceList);

            EEG9ErrorCode ec = EEG9ErrorCode.OK;
            // Intervals are processed in Standard mode. An error code, a null result or an empty
            // result returns before anything has been changed.
            mview.PrintIntervalList = DataProcessManager.ProcessTickIntervals(session, pil, IntervalMode.Standard, false, ref ec);
            if (ec != EEG9ErrorCode.OK)
            {
                return ec;
            }

            if (mview.PrintIntervalList == null)
                return EEG9ErrorCode.NoDataToPrint;

            if (mview.PrintIntervalList.Count == 0)
                return EEG9ErrorCode.NoDataToPrint;

            GraphicOccurrence markers = null;
            OccurrenceStatus markerStatus = OccurrenceStatus.Deleted;

            PrinterManager pm = new PrinterManager();

            try
            {
                switch (epochStatus)
                {
                    case OccurrenceStatus.Small:
                    case OccurrenceStatus.SystemFaceless:
                        break;
                    default:
                        session.Depository.SetGlobalIntervalState(GlobalIntervalVisibilityState.EpochesHidden, GlobalOccurrenceType.Epoch);
                        break;

                }

                // Grayscale starts from print plot parameters but keeps polarity and the polyline
                // options, and, when the element counts match, each element's Mode from the screen
                // parameters.
                if (Config.Data.PrintPar.GrayScale)
                {
                    DataPlotParameters pars = mview.PlotPar.CreatePrintDataPlotParameters();

                    pars.PolarityMinusUp = mview.PlotPar.PolarityMinusUp;
                    pars.PolylineOptimization = mview.PlotPar.PolylineOptimization;
                    pars.PolylineEnclosure = mview.PlotPar.PolylineEnclosure;

                    if (pars.Style.Element.Count == mview.PlotPar.Style.Element.Count)
                    {
                        for (int i = 0; i < pars.Style.Element.Count; i++)
                        {
                            DataPlotElementStyle es = pars.Style.Element[i];
                            es.Mode = mview.PlotPar.Style.Element[i].Mode;
                            pars.Style.Element[i] = es;
                        }
                    }

                    mview.PlotPar = pars;
                }

                // Switching off grid or axes sets those style elements' Mode to 0 on whichever
                // PlotPar is current. SyncSystemParameters in the finally reloads PlotPar from
                // configuration.
                if (!(Config.Data.PrintPar.DrawTimeGrid))
                {
                    mview.PlotPar.Style.Element[(int)PlotView.PlotStyleElementIndex.PLOT_GridLinesHorizontal].Mode = 0;
                }

                if (!(Config.Data.PrintPar.DrawAxises))
                {
                    mview.PlotPar.Style.Element[(int)PlotView.PlotStyleElementIndex.PLOT_AxisLinesLeft].Mode = 0;
                    mview.PlotPar.Style.Element[(int)PlotView.PlotStyleElementIndex.PLOT_AxisLinesRight].Mode = 0;
                }

                markers = mview.GetMarkers();
                if (markers != null)
                {
                    markerStatus = markers.Status;
                    markers.Status = OccurrenceStatus.Small;
                }

                // The printer manager's Leash and Unleash are paired in their own try/finally.
                pm.Leash();
                try
                {
                    bool res = pm.PrintDocument(this, mview.PrintPar);
                }
                finally
                {
                    pm.Unleash();
                }
            }
            finally
            {
                // Gives mview fresh parameter clones from configuration, which undoes the
                // grayscale and the grid and axis changes.
                SyncSystemParameters();
                markers = mview.GetMarkers();
                if (markers != null)
                {
                    markers.Status = markerStatus;
                }

                switch (epochStatus)
                {
                    case OccurrenceStatus.Small:
                    case OccurrenceStatus.SystemFaceless:
                        break;
                    default:
                        session.Depository.SetGlobalIntervalState(GlobalIntervalVisibilityState.EpochesVisible, GlobalOccurrenceType.Epoch);
                        break;
                }

                // PrintPage creates a GDI+ renderer on the printer graphics. This call recreates
                // the screen renderer from the window's current preferences.
                SwitchRenderer(false);

                pm.ReleaseWindow();
                pm.Dispose();
            }

            // With the screen renderer back, the areas and horizontal bounds are recomputed and
            // the saved position restored (0 when none was saved). Info values are then rescanned
            // for that position.
            mview.UpdateAreas();
            mview.UpdateHorizontalBounds();

            if (origViewX != null)
                mview.SetViewXExplicit((int) origViewX);
            else
                mview.SetViewXExplicit(0);

            mview.UpdateFloatingViewTick();
            mview.BoundSession.RescanInfoValues(false);

            return EEG9ErrorCode.OK;

        }

        /// <summary>
        /// Returns the text for one side-block slot and its measured width through TextWidth.
        /// Session, patient and institution text is measured and, when wider than TargetWidth,
        /// shortened with FitString2 and measured again. An unknown text type gives an empty string
        /// and leaves TextWidth as passed in.
        /// </summary>
        private string GetFitSideText(SideTextType TextType, float TargetWidth, Graphics g, Font font, StringFormat sf, ref int TextWidth)
        {
            SizeF SizeF = SizeF.Empty;
            string text = "";
            switch (TextType)
            {
                case SideTextType.SessionData:
                    {
                        Session session = GetBoundSession();
                        long vt = 0;
                        // While input runs vt stays 0. Otherwise it is ViewTick + 1, and any
                        // ViewTick below -1 is clamped to 0.
                        if (!(session.Parameters.Inputing))
                        {
                            vt = session.Parameters.ViewTick + 1;
                            if (vt < 0)
                            {
                                vt = 0;
                            }
                        }
                        Occurrence current = session.Depository.GetCurrentProbeForCollapsed(vt);
                        long vjo = 0;
                        long voff = 0;
                        long vextra1 = 0;
                        long vextra2 = 0;
                        session.RetrieveCurrentOffsets(current, vt, ref voff, ref vjo, ref vextra1, ref vextra2);
                        DateTime dt = session.GetAbsoluteDateTime(current, voff, ObsaNor.Session.TimeRetrieveCalculationMode.Default, ObsaNor.Session.TimeRetrieveTicksMode.Default);
                        // The text is the short date and long time of the current offset, followed
                        // by ", " and the current probe's text when a probe exists.
                        string tempText = string.Format("{0}, {1}", dt.ToShortDateString(), dt.ToLongTimeString());

                        text = tempText;
                        if (!(current == null))
                        {
                            text += ", ";
                            text += (current as GraphicOccurrence).Text;
                        }
                        SizeF = g.MeasureString(text, font, 0, sf);
                        if (SizeF.Width > TargetWidth)
                        {
                            CommonProc.FitString2(ref text, TargetWidth, g, font, sf);
                            SizeF = g.MeasureString(text, font, 0, sf);
                        }
                        TextWidth = (int)SizeF.Width;
                        break;
                    }
                case SideTextType.PatientData:
                    {
                        text = GetPatientDescription(true);
                        SizeF = g.MeasureString(text, font, 0, sf);
                        if (SizeF.Width > TargetWidth)
                        {
                            CommonProc.FitString2(ref text, TargetWidth, g, font, sf);
                            SizeF = g.MeasureString(text, font, 0, sf);
                        }
                        TextWidth = (int)SizeF.Width;
                        break;
                    }
                case SideTextType.InstitutionInsulated:
                    {
                        text = GetInstitutionDescription();
                        SizeF = g.MeasureString(text, font, 0, sf);
                        if (SizeF.Width > TargetWidth)
                        {
                            CommonProc.FitString2(ref text, TargetWidth, g, font, sf);
                            SizeF = g.MeasureString(text, font, 0, sf);
                        }
                        TextWidth = (int)SizeF.Width;
                        break;
                    }
                case SideTextType.SessionParameters:
                    {
                        // ~None asks for every part. Each step that is too wide drops parts: first
                        // to montage, speed, cuts, notch, explicit FIR and date, then without
                        // montage, then to FIR alone when a FIR spec exists (otherwise cuts and
                        // notch), and finally to an empty string.
                        text = GetSessionParametersDescription(~SessionParametersDescriptionParameter.None);
                        SizeF = g.MeasureString(text, font, 0, sf);
                        if (SizeF.Width > TargetWidth)
                        {
                            text = GetSessionParametersDescription(SessionParametersDescriptionParameter.Montage | SessionParametersDescriptionParameter.Speed |
                                SessionParametersDescriptionParameter.Cuts | SessionParametersDescriptionParameter.Notch |
                                SessionParametersDescriptionParameter.ExplicitFIR | SessionParametersDescriptionParameter.Date);
                            SizeF = g.MeasureString(text, font, 0, sf);
                            if (SizeF.Width > TargetWidth)
                            {
                                text = GetSessionParametersDescription(SessionParametersDescriptionParameter.Speed |
                                   SessionParametersDescriptionParameter.Cuts | SessionParametersDescriptionParameter.Notch |
                                   SessionParametersDescriptionParameter.ExplicitFIR | SessionParametersDescriptionParameter.Date);
                                SizeF = g.MeasureString(text, font, 0, sf);
                                if (SizeF.Width > TargetWidth)
                                {
                                    ProcessedSessionParameters psp = GetSessionParameters();
                                    if(psp != null)
                                    {
                                        if(psp.FirSpec != null)
                                        {
                                            text = GetSessionParametersDescription(SessionParametersDescriptionParameter.ExplicitFIR);
                                        }
                                        else
                                        {
                                            text = GetSessionParametersDescription(SessionParametersDescriptionParameter.Cuts | SessionParametersDescriptionParameter.Notch);
                                        }
                                    }

                                    SizeF = g.MeasureString(text, font, 0, sf);
                                    if (SizeF.Width > TargetWidth)
                                    {
                                        text = "";
                                    }
                                }
                            }
                        }

                        TextWidth = (int)SizeF.Width;
                        break;
                    }
            }

            return text;
        }

        /// <summary>
        /// Renders one printed page and returns MorePages or FinalPage. Page 0 creates a GDI+
        /// renderer on the printer graphics, assembles the view and, unless the count is -1, counts
        /// the pages. Each page lays out up to four side text strips, the channel panel and the
        /// plot area, renders the plot from PrintViewX_Current, draws the texts, panel, page line
        /// and frame, and moves PrintViewX_Current to the next page start.
        /// </summary>
        public override PrintResult PrintPage(Graphics PrinterGraphics, int PageNumber)
        {
            bool overlayMode = (mview.PrintPar.ChannelPanelMode == ChannelPanelPrintMode.Overlayed);

            bool panelDataPrintable = (mview.PrintPar.ChannelInfoMode & ChannelInfoPrintMode.Data) > 0;

            // In overlay mode the ruler is hidden. The info and group areas need channel data
            // printing, and colours are used unless gray mode is set. The active scales are copied
            // from the live panel below.
            DerivationPanelLayoutParameters lp = new DerivationPanelLayoutParameters
            {
                NamesAreaVisible = true,
                RulerAreaVisible = !overlayMode,

                InfoAreaVisible = panelDataPrintable && !(IsComponentsWindow),
                InfoAreaExtraVisible = panelDataPrintable && !(IsComponentsWindow),

                ColorAreaVisible = true,
                GroupAreaVisible = panelDataPrintable,
                SignsVisible = !IsComponentsWindow,
                SubTitlesVisible = true,

                ColorsEnabled = (mview.PrintPar.ColorMode != ColorAppearancePrintMode.Gray),
                OverlayModeEnabled = overlayMode
            };

            lp.ActiveICAScale = derpanel.LayoutPar.ActiveICAScale;
            lp.ActiveScale = derpanel.LayoutPar.ActiveScale;

            Session session = GetBoundSession();

            bool fDerPanelInited = false;

            // fDerPanelInited means a standalone panel is printed on this page: always on page 0,
            // and on later pages only with ChannelsOnEveryPage.
            if (PageNumber == 0)
            {
                try
                {
                    // If the printer renderer cannot be created, the whole print is cancelled.
                    mview.CreateRenderer(RendererType.GDIPlus, PrinterGraphics);
                }
                catch (Exception ex)
                {
                    ErrorManager.ProcessError(ex);
                    return PrintResult.Cancelled;
                }

                mview.AssembleCompound();
                mview.AssembleSprites();

                if (mview.PrintPar.ChannelPanelMode == ChannelPanelPrintMode.Standalone)
                {
                    fDerPanelInited = true;
                }
            }
            else
            {
                if (mview.PrintPar.ChannelPanelMode == ChannelPanelPrintMode.Standalone && mview.PrintPar.ChannelsOnEveryPage)
                    fDerPanelInited = true;
            }

            PrinterGraphics.PageUnit = GraphicsUnit.Pixel;
            mview.Renderer.SetGraphicsOverride(PrinterGraphics);

            double LeftMargin = mview.PrintPar.GetMargin(0);
            double RightMargin = mview.PrintPar.GetMargin(1);
            double TopMargin = mview.PrintPar.GetMargin(2);
            double BottomMargin = mview.PrintPar.GetMargin(3);

            // Margins are percentages of the page size. For example, PageWidthInch 850 with a 10 %
            // left margin gives 85.
            double leftMargin_Inch = mview.PrintPar.PageWidthInch * LeftMargin / 100;
            double rightMargin_Inch = mview.PrintPar.PageWidthInch * RightMargin / 100;
            double topMargin_Inch = mview.PrintPar.PageHeightInch * TopMargin / 100;
            double bottomMargin_Inch = mview.PrintPar.PageHeightInch * BottomMargin / 100;

            // Sizes are scaled by PageResolution / 100. With 85 taken off each side of 850 and
            // PageResolutionX 600, the width is 680 * 600 / 100 = 4080 pixels.
            int pageWidth_Pix = (int)( (mview.PrintPar.PageWidthInch - leftMargin_Inch - rightMargin_Inch) * mview.PrintPar.PageResolutionX / 100 );
            int pageHeight_Pix = (int)( (mview.PrintPar.PageHeightInch - topMargin_Inch - bottomMargin_Inch) * mview.PrintPar.PageResolutionY / 100 );

            // The left and top origins are moved back by the printer's hard offsets.
            int leftX_Pix  = (int) ( (leftMargin_Inch - mview.PrintPar.PageHardOffsetLeftInch) * mview.PrintPar.PageResolutionX / 100 );
            int topY_Pix = (int)( (topMargin_Inch - mview.PrintPar.PageHardOffsetTopInch) * mview.PrintPar.PageResolutionY / 100 );
            
            int rightX_Pix = (int)( (rightMargin_Inch - mview.PrintPar.PageHardOffsetLeftInch) * mview.PrintPar.PageResolutionX / 100 );
            int bottomY_Pix = (int)( (bottomMargin_Inch- mview.PrintPar.PageHardOffsetTopInch) * mview.PrintPar.PageResolutionY / 100 );

            int pageHardOfsX_Pix = (int)(mview.PrintPar.PageHardOffsetLeftInch * mview.PrintPar.PageResolutionX / 100);
            int pageHardOfsY_Pix = (int)(mview.PrintPar.PageHardOffsetTopInch * mview.PrintPar.PageResolutionY / 100);

            int pageHardSafetyOfsX_Pix = (int)(mview.PrintPar.PageHardOffsetLeftInch * mview.PrintPar.PageResolutionX / 100);
            int pageHardSafetyOfsY_Pix = (int)(mview.PrintPar.PageHardOffsetTopInch * mview.PrintPar.PageResolutionY / 100);

            // Largest usable coordinates: the page size minus the hard offset on both sides. The
            // side-text positions below are clamped to these values.
            int pageMaxHardOfsX_Pix = (int)( (mview.PrintPar.PageWidthInch - mview.PrintPar.PageHardOffsetLeftInch * 2) * mview.PrintPar.PageResolutionX / 100 );
            int pageMaxHardOfsY_Pix = (int)( (mview.PrintPar.PageHeightInch - mview.PrintPar.PageHardOffsetTopInch * 2) * mview.PrintPar.PageResolutionY / 100 );

            Rectangle pageRect = new Rectangle(leftX_Pix, topY_Pix, pageWidth_Pix, pageHeight_Pix);

            // Блок ================================ 0  1 
            //                                      2  3 

            PrintSideDescription[] psd = new PrintSideDescription[4];
            // The Blocks layout uses vertical strips 0 (patient, left) and 1 (session, right). The
            // Linear layout uses horizontal strips 2 (patient, top) and 3 (session, bottom). A
            // disabled entry keeps an empty Rect, so its width and height add 0 below.
            psd[0].Enabled = (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Blocks) && (mview.PrintPar.DrawPatientData);
            psd[1].Enabled = (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Blocks) && (mview.PrintPar.DrawSessionData);
            psd[2].Enabled = (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Linear) && (mview.PrintPar.DrawPatientData);
            psd[3].Enabled = (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Linear) && (mview.PrintPar.DrawSessionData);

            string fontFamily = Config.Data.SysPar.DefaultFontFamily;
            Font defaultFont = new Font(fontFamily, 9);

            // The strip thickness is the height of "00" in a 9-point font plus a 30 % gap. A text
            // height of 40 gives a gap of 12 and a strip of 52.
            SizeF charSizeF = PrinterGraphics.MeasureString("00", defaultFont);
            double minGap = charSizeF.Height * 30 / 100;

            int minGapInt = CommonProc.FloorDown(minGap);
            int minCharHeightInt = CommonProc.FloorDown(charSizeF.Height + minGap);
            int blockPerimeterWidth = minCharHeightInt;

            {
                if (psd[0].Enabled)
                {
                    psd[0].Rect = new Rectangle(
                        leftX_Pix,
                        topY_Pix,
                        blockPerimeterWidth,
                        pageHeight_Pix);
                }

                if (psd[1].Enabled)
                {
                    psd[1].Rect = new Rectangle(
                        leftX_Pix + pageWidth_Pix - blockPerimeterWidth,
                        topY_Pix,
                        minCharHeightInt,
                        pageHeight_Pix);
                }

                if (psd[2].Enabled)
                {
                    // Horizontal strips sit between the vertical ones. Because Blocks and Linear
                    // exclude each other, strips 0 and 1 are empty whenever this branch runs.
                    psd[2].Rect = new Rectangle(
                        leftX_Pix + psd[0].Rect.Width,
                        topY_Pix,
                        pageWidth_Pix - psd[0].Rect.Width - psd[1].Rect.Width,
                        minCharHeightInt);
                }

                if (psd[3].Enabled)
                {
                    psd[3].Rect = new Rectangle(
                        leftX_Pix + psd[0].Rect.Width,
                        topY_Pix + pageHeight_Pix - minCharHeightInt,
                        pageWidth_Pix - psd[0].Rect.Width - psd[1].Rect.Width,
                        minCharHeightInt);
                }
            }
            // Provisional plot area in which only the top and the height count, leaving out strips
            // 2 and 3. Left and width are set once the panel width is known.
            mview.PrintArea = new Rectangle(
                0,
                topY_Pix + psd[2].Rect.Height,
                10,
                pageHeight_Pix - psd[2].Rect.Height - psd[3].Rect.Height);


            Rectangle PrintedDerPanelRect = default(Rectangle);
            Rectangle PrintedDerPanelRect_Base = default(Rectangle);

            // The panel is given a 1-pixel-wide area, and the width it actually uses is read back
            // through GetPrintArea.
            if (fDerPanelInited)
            {
                Rectangle area = new Rectangle(
                    leftX_Pix + psd[0].Rect.Width,
                    topY_Pix + psd[2].Rect.Height,
                    1,
                    pageHeight_Pix - psd[2].Rect.Height - psd[3].Rect.Height);


                derpanel.SetPrintArea(area);
                derpanel.RecalculateElementParameters(lp);
                PrintedDerPanelRect = derpanel.GetPrintArea();
                PrintedDerPanelRect_Base = PrintedDerPanelRect;
            }
            else
            {
                // In overlay mode the panel is drawn over the plot. PrintedDerPanelRect stays
                // empty, so no width is taken from the plot, and the base rectangle is kept for
                // clipping.
                if (mview.PrintPar.ChannelPanelMode == ChannelPanelPrintMode.Overlayed)
                {
                    Rectangle area = new Rectangle(
                            leftX_Pix + psd[0].Rect.Width,
                            topY_Pix + psd[2].Rect.Height,
                            1,
                            pageHeight_Pix - psd[2].Rect.Height - psd[3].Rect.Height);

                    derpanel.SetPrintArea(area);
                    derpanel.RecalculateElementParameters(lp);
                    PrintedDerPanelRect = Rectangle.Empty;
                    PrintedDerPanelRect_Base = derpanel.GetPrintArea();
                }
            }

            // Plot width is the page width minus the side strips and the printed panel. For
            // example, 4080 - 52 - 300 - 52 = 3676.
            int derivationsArea_Pix = pageRect.Width - psd[0].Rect.Width - PrintedDerPanelRect.Width - psd[1].Rect.Width;
            Rectangle saPox = mview.PrintArea;
            int saPox_Top = saPox.Top;
            int saPox_Height = saPox.Height;
            mview.PrintArea = new Rectangle(
                pageRect.Left + psd[0].Rect.Width + PrintedDerPanelRect.Width,
                saPox_Top, derivationsArea_Pix, saPox_Height);

            if (PageNumber == 0)
            {
                mview.UpdateAreas();
                mview.UpdateHorizontalBounds();
            }

            // The -1 set by DoPrint means a single page and no page count.
            bool pageLimitReached = (mview.PrintTotalPages == -1);

            // areaWidth does not subtract the panel. The counting loop subtracts it on the pages
            // that carry a standalone panel.
            long areaWidth = (pageRect.Width - psd[0].Rect.Width) - psd[1].Rect.Width;

            long rejectSise = 0;
            // RejectIntervalPercent takes effect only between 1 and 99. For example, 5 % of a
            // 3976-pixel area gives 198.
            if (mview.PrintPar.RejectIntervalPercent > 0 && mview.PrintPar.RejectIntervalPercent < 100)
            {
                rejectSise = (long)(areaWidth * mview.PrintPar.RejectIntervalPercent / 100);
            }

            if (PageNumber == 0)
            {
                // Counting starts at the first view position and steps GetNextViewX with each
                // page's available width until it returns -1. In standalone mode the first page
                // always loses the panel width, later pages only with ChannelsOnEveryPage.
                mview.PrintViewX_Current = (int)mview.GetFirstViewX();
                if (mview.PrintTotalPages != -1)
                {
                    mview.PrintTotalPages = 0;
                    long lastViewX = mview.PrintViewX_Current;

                    do
                    {
                        long w_tmp = areaWidth;
                        if (mview.PrintPar.ChannelPanelMode == ChannelPanelPrintMode.Standalone)
                        {
                            if (mview.PrintTotalPages > 0)
                            {
                                if (mview.PrintPar.ChannelsOnEveryPage)
                                    w_tmp -= PrintedDerPanelRect.Width;
                            }
                            else
                                w_tmp -= PrintedDerPanelRect.Width;
                        }
                        lastViewX = mview.GetNextViewX(lastViewX, rejectSise, ref w_tmp);
                        mview.PrintTotalPages++;
                    }
                    while (lastViewX != -1);
                }
            }

            Pen pen = new Pen(Color.Black, mview.Renderer.LineWidth);
            Pen gPen = new Pen(Color.Black, mview.Renderer.LineWidth * 2);
            SolidBrush sdb = new SolidBrush(Color.Black);

            SolidBrush gSolidBrush = new SolidBrush(Color.Gray);

            long w = derivationsArea_Pix;
            // w is passed by reference to GetNextViewX. A result of -1 marks this page as the last
            // one, and with StrictInterval off w goes back to the full plot width.
            long viewX = mview.GetNextViewX(mview.PrintViewX_Current, rejectSise, ref w);
            if (viewX == -1)
            {
                pageLimitReached = true;
            }

            if (mview.PrintPar.StrictInterval == false)
            {
                w = derivationsArea_Pix;
            }

            int saPox_Top_ = saPox.Top;
            int saPox_Height_ = saPox.Height;

            mview.PrintArea = new Rectangle(
                    pageRect.Left + psd[0].Rect.Width + PrintedDerPanelRect.Width,
                    saPox_Top_, (int)w, saPox_Height_);

            // The view moves to this page's start and info values are rescanned before rendering.
            // Afterwards PrintViewX_Current holds the next page start, or -1.
            mview.SetViewXExplicit(mview.PrintViewX_Current);
            mview.UpdateFloatingViewTick();
            mview.BoundSession.RescanInfoValues(false);

            // The scale mark spans the full plot width only when enabled. It is reset to -1 right
            // after this render.
            mview.ScaleMarkAreaWidth = mview.PrintPar.DrawScaleMark ? derivationsArea_Pix : -1;

            mview.Render(0, 0, true);
            mview.ScaleMarkAreaWidth = -1;
            mview.PrintViewX_Current = (int)viewX;

            // When set to true, the outline of each strip is drawn as well.
            bool drawRects = false;


            string PageNumberStr = "";
            // Page numbers appear only when a count exists. Page index 0 of 5 is formatted with 1
            // and 5.
            if (mview.PrintTotalPages > 0)
            {
                PageNumberStr = String.Format(CommonStrings.PrintPages, PageNumber + 1, mview.PrintTotalPages);
                PageNumberStr = " " + PageNumberStr;
            }

            // Patient text is the primary text of its strip, with institution text as secondary
            // when insulated. Session data is primary with session parameters as secondary.
            if (mview.PrintPar.DrawPatientData)
            {
                if (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Blocks)
                {
                    psd[0].PrimaryTextType = SideTextType.PatientData;

                    if (mview.PrintPar.InsitutionInsulated)
                    {
                        psd[0].SecondaryTextType = SideTextType.InstitutionInsulated;
                    }
                }
                else
                if (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Linear)
                {
                    psd[2].PrimaryTextType = SideTextType.PatientData;

                    if (mview.PrintPar.InsitutionInsulated)
                    {
                        psd[2].SecondaryTextType = SideTextType.InstitutionInsulated;
                    }
                }
            }

            if (mview.PrintPar.DrawSessionData)
            {
                if (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Blocks)
                {
                    psd[1].PrimaryTextType = SideTextType.SessionData;
                    psd[1].SecondaryTextType = SideTextType.SessionParameters;
                }
                else
                if (mview.PrintPar.InfoDataPosition == InfoDataPrintMode.Linear)
                {
                    psd[3].PrimaryTextType = SideTextType.SessionData;
                    psd[3].SecondaryTextType = SideTextType.SessionParameters;
                }
            }

            // Typographic format without clipping that measures trailing spaces. It is used for
            // both measuring and drawing, so the widths match.
            StringFormat format = new StringFormat(StringFormat.GenericTypographic);
            format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
            

            // After translating to the bottom of the strip and rotating by 270 degrees, x runs up
            // along the strip and y across it, so the clip rectangle swaps height and width. The
            // primary text gets 3/4 of the strip length, and the secondary gets 93 % of the rest,
            // drawn at the top end. With length 3000 and a primary width of 1200, that is 1674.
            if (psd[0].Enabled)
            {
                PrintSideDescription psb = psd[0];

                if (drawRects)
                {
                    PrinterGraphics.DrawRectangle(pen, psb.Rect);
                }

                PrinterGraphics.DrawLine(gPen, psb.Rect.Right - minGapInt, psb.Rect.Top, psb.Rect.Right - minGapInt, psb.Rect.Top + psb.Rect.Height);

                int textFieldWidth = psb.Rect.Height * 3 / 4;

                int TextWidth = 0;
                string textToDraw = GetFitSideText(psb.PrimaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth);
                int drawVertPos = psb.Rect.Bottom;

                // The translation point is clamped to the largest printable Y.
                if (drawVertPos > pageMaxHardOfsY_Pix) drawVertPos = pageMaxHardOfsY_Pix;

                PrinterGraphics.TranslateTransform(0, drawVertPos);
                PrinterGraphics.RotateTransform(270);

                Rectangle roiRect = new Rectangle(0, psb.Rect.Left, psb.Rect.Height, psb.Rect.Width);

                PrinterGraphics.SetClip(roiRect);
                PrinterGraphics.DrawString(textToDraw, defaultFont, sdb, 0, psb.Rect.Left, format);
                PrinterGraphics.ResetClip();

                textFieldWidth = psb.Rect.Height;
                if (TextWidth > 0)
                    textFieldWidth = CommonProc.FloorDown((psb.Rect.Height - TextWidth) * 0.93);

                if (textFieldWidth > 0)
                {
                    int TextWidth2 = 0;
                    string textToDraw2 = GetFitSideText(psb.SecondaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth2);
                    if (!String.IsNullOrEmpty(textToDraw2) && TextWidth2 > 0)
                    {
                        int drawVertPos2 = psb.Rect.Height - TextWidth2;
                        if (drawVertPos2 + TextWidth2 > pageMaxHardOfsY_Pix) drawVertPos2 = pageMaxHardOfsY_Pix - TextWidth2;

                        PrinterGraphics.SetClip(roiRect);
                        PrinterGraphics.DrawString(textToDraw2, defaultFont, sdb, drawVertPos2, psb.Rect.Left, format);
                        PrinterGraphics.ResetClip();
                    }
                }
                PrinterGraphics.ResetTransform();
            }


            // Same rotated drawing for the right strip, with the text moved inward by the gap. The
            // primary text gets 2/3 of the length and the secondary 97 % of the rest: with length
            // 3000 and a primary width of 1500, that is 1455.
            if (psd[1].Enabled)
            {
                PrintSideDescription psp = psd[1];

                if (drawRects)
                {
                    PrinterGraphics.DrawRectangle(pen, psp.Rect);
                }

                PrinterGraphics.DrawLine(gPen, psp.Rect.Left + minGapInt, psp.Rect.Top, psp.Rect.Left + minGapInt, psp.Rect.Top + psp.Rect.Height);

                int drawVertPos = psp.Rect.Bottom;
                if (drawVertPos > pageMaxHardOfsY_Pix) drawVertPos = pageMaxHardOfsY_Pix;

                PrinterGraphics.TranslateTransform(0, drawVertPos);
                PrinterGraphics.RotateTransform(270);

                int textFieldWidth = psp.Rect.Height * 2 / 3;

                int TextWidth = 0;
                string textToDraw = GetFitSideText(psp.PrimaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth);

                Rectangle roiRect = new Rectangle(0, psp.Rect.Left, psp.Rect.Height, psp.Rect.Width);

                PrinterGraphics.SetClip(roiRect);
                PrinterGraphics.DrawString(textToDraw, defaultFont, sdb, 0, psp.Rect.Left + minGapInt, format);
                PrinterGraphics.ResetClip();

                textFieldWidth = psp.Rect.Height;
                if (TextWidth > 0)
                    textFieldWidth = CommonProc.FloorDown((psp.Rect.Height - TextWidth) * 0.97);

                if (textFieldWidth > 0)
                {
                    int TextWidth2 = 0;
                    string textToDraw2 = GetFitSideText(psp.SecondaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth2);
                    if (!String.IsNullOrEmpty(textToDraw2) && TextWidth2 > 0)
                    {
                        int drawVertPos2 = psp.Rect.Height - TextWidth2;
                        if (drawVertPos2 + TextWidth2 > pageMaxHardOfsY_Pix) drawVertPos2 = pageMaxHardOfsY_Pix - TextWidth2;

                        PrinterGraphics.SetClip(roiRect);
                        PrinterGraphics.DrawString(textToDraw2, defaultFont, sdb, drawVertPos2, psp.Rect.Left + minGapInt, format);
                        PrinterGraphics.ResetClip();
                    }
                }

                PrinterGraphics.ResetTransform();
            }

            // Top strip, with no transform. The primary text starts at the left, clamped at x 0,
            // within 3/4 of the width. The secondary is right-aligned within 93 % of the rest and
            // clamped to the largest printable X.
            if (psd[2].Enabled)
            {
                PrintSideDescription psb = psd[2];
                if (drawRects)
                {
                    PrinterGraphics.DrawRectangle(pen, psb.Rect);
                }

                PrinterGraphics.DrawLine(gPen, psb.Rect.Left, psb.Rect.Bottom - minGapInt, psb.Rect.Left + psb.Rect.Width, psb.Rect.Bottom - minGapInt);

                int textFieldWidth = psb.Rect.Width * 3 / 4;

                int TextWidth = 0;
                string textToDraw = GetFitSideText(psb.PrimaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth);
                Rectangle roiRect = new Rectangle(psb.Rect.Left, psb.Rect.Top, psb.Rect.Width, psb.Rect.Height);

                int drawHorzPos = psb.Rect.Left;
                if (drawHorzPos < 0) drawHorzPos = 0;

                PrinterGraphics.SetClip(roiRect);
                PrinterGraphics.DrawString(textToDraw, defaultFont, sdb, drawHorzPos, psb.Rect.Top, format);
                PrinterGraphics.ResetClip();

                textFieldWidth = psb.Rect.Width;
                if (TextWidth > 0)
                    textFieldWidth = CommonProc.FloorDown((psb.Rect.Width - TextWidth) * 0.93);

                if (textFieldWidth > 0)
                {
                    int TextWidth2 = 0;
                    string textToDraw2 = GetFitSideText(psb.SecondaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth2);
                    if (!String.IsNullOrEmpty(textToDraw2) && TextWidth2 > 0)
                    {
                        int drawHorzPos2 = psb.Rect.Left + psb.Rect.Width - TextWidth2;
                        if (drawHorzPos2 + TextWidth2 > pageMaxHardOfsX_Pix) drawHorzPos2 = pageMaxHardOfsX_Pix - TextWidth2;

                        PrinterGraphics.SetClip(psb.Rect);
                        PrinterGraphics.DrawString(textToDraw2, defaultFont, sdb, drawHorzPos2, psb.Rect.Top, format);
                        PrinterGraphics.ResetClip();
                    }
                }

            }

            // Bottom strip, mirroring strip 2 with 2/3 and 97 %, and with the text moved down by
            // the gap.
            if (psd[3].Enabled)
            {
                PrintSideDescription psp = psd[3];

                if (drawRects)
                {
                    PrinterGraphics.DrawRectangle(pen, psp.Rect);
                }

                PrinterGraphics.DrawLine(gPen, psp.Rect.Left, psp.Rect.Top + minGapInt, psp.Rect.Left + psp.Rect.Width, psp.Rect.Top + minGapInt);

                int textFieldWidth = psp.Rect.Width * 2 / 3;

                int TextWidth = 0;
                string textToDraw = GetFitSideText(psp.PrimaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth);
                Rectangle roiRect = new Rectangle(psp.Rect.Left, psp.Rect.Top, psp.Rect.Width, psp.Rect.Height);

                int drawHorzPos = psp.Rect.Left;
                if (drawHorzPos < 0)
                    drawHorzPos = 0;

                PrinterGraphics.SetClip(roiRect);
                PrinterGraphics.DrawString(textToDraw, defaultFont, sdb, drawHorzPos, psp.Rect.Top + minGapInt, format);
                PrinterGraphics.ResetClip();

                textFieldWidth = psp.Rect.Width;
                if (TextWidth > 0)
                    textFieldWidth = CommonProc.FloorDown((psp.Rect.Width - TextWidth) * 0.97);

                if (textFieldWidth > 0)
                {
                    int TextWidth2 = 0;
                    string textToDraw2 = GetFitSideText(psp.SecondaryTextType, textFieldWidth, PrinterGraphics, defaultFont, format, ref TextWidth2);
                    if (!String.IsNullOrEmpty(textToDraw2) && TextWidth2 > 0)
                    {
                        int drawHorzPos2 = psp.Rect.Left + psp.Rect.Width - TextWidth2;
                        if (drawHorzPos2 + TextWidth2 > pageMaxHardOfsX_Pix) drawHorzPos2 = pageMaxHardOfsX_Pix - TextWidth2;

                        PrinterGraphics.SetClip(psp.Rect);
                        PrinterGraphics.DrawString(textToDraw2, defaultFont, sdb, drawHorzPos2, psp.Rect.Top + minGapInt, format);
                        PrinterGraphics.ResetClip();
                    }
                }
            }

            // The panel is drawn, clipped to its base rectangle, on page 0 or on every page with
            // ChannelsOnEveryPage. A standalone panel gets a frame when LeadFrameMode is above 0.
            if (PageNumber == 0 || mview.PrintPar.ChannelsOnEveryPage)
            {
                PrinterGraphics.SetClip(PrintedDerPanelRect_Base);

                if (fDerPanelInited)
                {
                    derpanel.Render(DerivationsUpdateMode.All | DerivationsUpdateMode.Populate, lp);

                    if (mview.PrintPar.LeadFrameMode > 0)
                    {
                        PrinterGraphics.DrawRectangle(pen, PrintedDerPanelRect);
                    }
                }
                else if(mview.PrintPar.ChannelPanelMode == ChannelPanelPrintMode.Overlayed)
                {
                    derpanel.Render(DerivationsUpdateMode.All | DerivationsUpdateMode.Populate, lp);
                }

                PrinterGraphics.ResetClip();
            }

            // The page-number line is first placed below the page, 0.9 line heights down (0.5
            // without the bottom strip). If that passes the bottom margin it moves above the page,
            // 1.8 line heights up (1.5 without the top strip), but only when that stays at or
            // below Y 0. With a 40-pixel line, the lower position fits when the bottom margin is
            // at least 76.
            SizeF h1MeasureSF = PrinterGraphics.MeasureString("0", defaultFont, 0, format);

            Rectangle r1 = Rectangle.Empty;

            int minGapOffset = (int)(h1MeasureSF.Height * 1.8);
            if (!(psd[2].Enabled)) minGapOffset = (int)(h1MeasureSF.Height * 1.5);
            
            Rectangle r1_Oper = new Rectangle(leftX_Pix, topY_Pix - minGapOffset, pageWidth_Pix, (int)h1MeasureSF.Height);

            int minGapOffset_ = (int)(h1MeasureSF.Height * 0.9);
            if (!(psd[3].Enabled)) minGapOffset_ = (int)(h1MeasureSF.Height * 0.5);

            Rectangle r2 = new Rectangle(leftX_Pix, topY_Pix + pageHeight_Pix + minGapOffset_, pageWidth_Pix, (int)h1MeasureSF.Height);

            if (r2.Bottom > topY_Pix + pageHeight_Pix + bottomY_Pix)
            {
                if (r1_Oper.Top >= 0)
                {
                    r1 = r1_Oper;
                }
            }
            else
            {
                r1 = r2;
            }

            if (r1 != Rectangle.Empty)
            {
                // The page number is right-aligned and the logo left-aligned on the same line,
                // both in gray.
                if (mview.PrintPar.DrawPageData && !String.IsNullOrEmpty(PageNumberStr))
                {
                    h1MeasureSF = PrinterGraphics.MeasureString(PageNumberStr, defaultFont, 0, format);
                    PrinterGraphics.DrawString(PageNumberStr, defaultFont, gSolidBrush, r1.Right - h1MeasureSF.Width, r1.Top, format);
                }

                if (mview.PrintPar.DrawLogo)
                {
                    string PageLogoStr = mview.PrintPar.LogoText;
                    h1MeasureSF = PrinterGraphics.MeasureString(PageLogoStr, defaultFont, 0, format);

                    int drawHorzPosSafe = r1.Left;
                    if (drawHorzPosSafe < 0) drawHorzPosSafe = 0;
                    PrinterGraphics.DrawString(PageLogoStr, defaultFont, gSolidBrush, drawHorzPosSafe, r1.Top, format);
                }
            }

            // EEGFrameMode 1 draws the top and bottom edges of the plot back area in the
            // horizontal grid colour. Mode 2 draws a black rectangle around it.
            if (mview.PrintPar.EEGFrameMode > 0)
            {
                if (mview.PrintPar.EEGFrameMode == 1)
                {
                    Pen borderPen = new Pen(mview.PlotPar.Style.Element[(int)PlotView.PlotStyleElementIndex.PLOT_GridLinesHorizontal].Col.ToColor(), mview.Renderer.LineWidth);
                    PrinterGraphics.DrawLine(borderPen, mview.Renderer.BackArea.Left, mview.Renderer.BackArea.Top, mview.Renderer.BackArea.Left + mview.Renderer.BackArea.Width, mview.Renderer.BackArea.Top);
                    PrinterGraphics.DrawLine(borderPen, mview.Renderer.BackArea.Left, mview.Renderer.BackArea.Bottom, mview.Renderer.BackArea.Left + mview.Renderer.BackArea.Width, mview.Renderer.BackArea.Bottom);
                    borderPen.Dispose();
                }
                else if(mview.PrintPar.EEGFrameMode == 2)
                {
                    PrinterGraphics.DrawRectangle(pen, mview.Renderer.BackArea);
                }
            }

            // FinalPage when GetNextViewX gave -1 or the count was -1.
            PrintResult res = pageLimitReached ? PrintResult.FinalPage : PrintResult.MorePages;

            // The font, pens, brushes and format created for this page are disposed. The printer
            // graphics is not.
            defaultFont.Dispose();
            pen.Dispose();
            gPen.Dispose();
            sdb.Dispose();
            gSolidBrush.Dispose();
            format.Dispose();

            return res;
        }

        private void UpdateDependentContols()
        {
        }

        /// <summary>
        /// Non-null only while a repeatable play operation is held.
        /// </summary>
        private System.Windows.Forms.Timer repeaterTimer;

        /// <summary>
        /// Created on each Populate in components windows only; used by the panel's custom-area
        /// draw and resize handlers.
        /// </summary>
        private DerivationPanelTopoContainer DerivationTopoCon;
        private bool PrintDebug = false;

        /// <summary>
        /// Non-null between a successful FrameExtractStart and FrameExtractStop. It holds the saved
        /// view position and the marker and epoch statuses to restore.
        /// </summary>
        private FrameExtractParameters fParams;

        // -----------------------
        public void OnEventInstantMeasuresInput(object sender, Managers.InstantMeasuresInputEventArgsEx Args)
        {
            // Events without a session or a command are ignored. Trend work happens only when
            // trends are available and the bound session is inputting. It runs through
            // SynchronizationContext.Send, so the caller waits until it finishes.
            if (Args.session == null)
                return;

            if (Args.Command == InstantMeasuresCommands.None)
                return;

            // TrendsActive is read before Send, so the callback uses the value from the moment of
            // the event.
            bool TrendsVisible_ = TrendsActive;
            if (TrendsAvailable)
            {
                Session session = GetBoundSession() as ObsaNor.Session;
                if (session != null && session.Parameters.Inputing && form.InstantMan != null)
                {
                    form.InstantMan.SyncContext.Send(obj =>
                    {
                        if (form.TrendMan == null)
                            return;

                        TickInterval LastTickIn = new TickInterval(Args.TickStart, Args.TickStop);
                        // A TickStart of 0 marks the first slice.
                        bool fNewSlice = Args.TickStart == 0;

                        // Sharded trend portions are calculated for every slice, even when trends
                        // are not visible. Only the display work below depends on visibility.
                        bool TrendLinkShardedPortionProlonged = form.TrendMan.CalculateShardedTrendsPortion(LastTickIn);

                        if (!TrendsVisible_)
                            return;

                        DashboardTrendsCompound.CheckTimeParametersResult ctpr = dashboard.CheckTimeParameters(true, Args.TickStop);

                        bool newaddeds = false;

                        // The first event after input becomes Protected links the dashboard data
                        // once and marks the trend manager as secured, which forces the structural
                        // update below.
                        if (!(form.TrendMan.SessionSecured))
                        {
                            if (session.Input.State == ProcessingSecureState.Protected)
                            {
                                dashboard.LinkDataToTrends(false);
                                form.TrendMan.SessionSecured = true;
                                TrendLinkShardedPortionProlonged = true;
                                newaddeds = true;
                            }
                        }

                        bool fUpdateStructure = false;
                        bool fUpdateCurVal = false;

                        // Slot checks run when the portion grew, the time check asks for a
                        // broadcast, or a new slice starts. A slot counts as new when its
                        // conditions say so or its validity changed. A working-portion slot whose
                        // partial start index moved also requests body position data and refreshes
                        // the info panel states.
                        if (TrendLinkShardedPortionProlonged || ctpr == DashboardTrendsCompound.CheckTimeParametersResult.BroadcastRequired || fNewSlice)
                        {
                            if (dashboard.TrendSlotList != null)
                            {
                                foreach (DashScrollerTrend slot in dashboard.TrendSlotList)
                                {
                                    if (slot != null && slot.Layout != null)
                                    {
                                        bool oldval = slot.IsValid;

                                        if (slot.CheckConditions(Args.TickStop))
                                        {
                                            newaddeds = true;
                                        }

                                        if (slot.UpdateMainFillerPartialStartIndex())
                                        {
                                            if (slot.Layout.KindPars != null &&
                                                slot.Layout.KindPars.Kind.BaseType == TrendBaseDataType.DerivationPanelActiveProbeWorkingPortion)
                                            {
                                                dashboard.BodyPosDataRequired = true;
                                                form.UpdateInfoPanelsStates(this);
                                            }
                                        }

                                        if (oldval != slot.IsValid)
                                        {
                                            newaddeds = true;
                                        }
                                    }
                                }
                            }
                            fUpdateStructure = true;

                            // A full render with Layout follows, and for new slots also a selector
                            // and command refresh. Otherwise only the marks and cursor data of all
                            // trend slots are redrawn.
                            if (ctpr == DashboardTrendsCompound.CheckTimeParametersResult.BroadcastRequired || newaddeds || fNewSlice)
                            {
                                dashboard.SetFillersState(DashFillersState.Valid);
                                DashboardUpdateMode m = DashboardUpdateMode.Full | DashboardUpdateMode.Layout;
                                dashboard.Render(m);

                                if (newaddeds)
                                {
                                    SelectorScope m2 = 0;
                                    m2 |= SelectorScope.Documents_Trends_Black;
                                    form.UpdateSelectors(m2);
                                    form.UpdateCommands();
                                }
                            }
                            else
                            {
                                DashboardUpdateMode m = DashboardUpdateMode.MarksPlotArea | DashboardUpdateMode.CursorDataPlotArea;
                                dashboard.RenderTrendSlots((new TrendKind(TrendBaseDataType.Any, 0)), m, true);
                            }
                            fUpdateCurVal = true;
                        }

                        // Without structural work, current values are refreshed only when the
                        // whole seconds of TickStop exceed the last update by more than one. With
                        // the last update at 10 s, TickStop at 11.9 s gives 1 and no update, while
                        // 12.0 s gives 2 and an update.
                        if (!fUpdateCurVal)
                        {
                            int intdif = (int)session.Parameters.TicksToSeconds(Args.TickStop) - form.InstantMan.LastUpdateValuesSecond;
                            if (intdif > 1)
                            {
                                fUpdateCurVal = true;
                            }
                        }

                        if (fUpdateCurVal)
                        {
                            dashboard.UpdateAllCurrentValues(false, true);

                            form.InstantMan.LastUpdateValuesSecond = (int)session.Parameters.TicksToSeconds(Args.TickStop);
                        }

                        // Partial start indices are reset only after a structural update.
                        if (fUpdateStructure)
                        {
                            if (dashboard.TrendSlotList != null)
                            {
                                foreach (DashScrollerTrend slot in dashboard.TrendSlotList)
                                {
                                    if (slot != null)
                                        slot.ResetMainFillerPartialStartIndex();
                                }
                            }
                        }

                    }, null);
                }
            }
        }

        // -----------------------

        PublishDataFormat IPublishable.PublishTo(PublishDump Dump)
        {
            // The Default format resolves to Bitmap for every target. Rich text targets get the
            // picture, aligned by rotation, or the text followed by "Not supported". Other targets
            // get a 96-dpi bitmap in Dump.Bmp or the text appended. The resolved format is
            // returned.
            PublishDataFormat f = Dump.DataFormat;

            if (f == PublishDataFormat.Default)
            {
                switch (Dump.Target)
                {
                    case PublishTarget.RichTextDoc: f = PublishDataFormat.Bitmap; break;
                    default: f = PublishDataFormat.Bitmap; break;
                }
            }

            if (Dump.Target == PublishTarget.RichTextDoc)
            {
                if (f == PublishDataFormat.Bitmap)
                {
                    bool Entire = (Dump.Flags & PublishFlags.Entire) > 0;

                    // 10x10 starting bitmap. GetPicturePresentation replaces it through ref, but
                    // leaves it as it is when it returns early (no session, input running, zero
                    // view height).
                    Bitmap rImg = new Bitmap(10, 10);
                    GetPicturePresentation(ref rImg, Entire);

                    RtfExport.TextAlign ta = RtfExport.TextAlign.TextAlignLeft;

                    if (Dump.Rotated)
                        ta = RtfExport.TextAlign.TextAlignTop;

                    Dump.rtf.Write_Picture(rImg, Color.Transparent, SizingAndSpacing.systemScaleFactor, Dump.ZoomFactor, 0, Dump.Rotated, 
                        ta, Dump.ImageFormat);
                }
                else if (f == PublishDataFormat.Text)
                {
                    StringBuilder sb = GetText();
                    Dump.rtf.WriteString(sb.ToString(), true, 1);

                    if (Dump.Target == PublishTarget.RichTextDoc)
                    {
                        Dump.rtf.WriteString("Not supported", false, 1);
                    }
                }
            }
            else if (f == PublishDataFormat.Bitmap)
            {
                bool Entire = (Dump.Flags & PublishFlags.Entire) > 0;
                Bitmap rImg = new Bitmap(10, 10);
                rImg.SetResolution(96, 96);
                GetPicturePresentation(ref rImg, Entire);

                Dump.Bmp = rImg;
            }
            else if (f == PublishDataFormat.Text)
            {
                Dump.AddText(GetText());
            }

            return f;
        }

        /// <summary>
        /// Renders the signal with the panel drawn over it into a bitmap, refusing while input
        /// runs. When the Standard marker interval is valid and Entire is false, it starts at that
        /// interval, cut to one screen width; otherwise it uses the current screen span. Markers
        /// are hidden and drop is disabled while the view moves and renders. The finally restores
        /// position, markers and drop and requests a full rebuild.
        /// </summary>
        public virtual void GetPicturePresentation(ref Bitmap Bmp, bool Entire)
        {
            bool overlayMode = true;

            DerivationPanelLayoutParameters lp = new DerivationPanelLayoutParameters
            {
                NamesAreaVisible = true,
                RulerAreaVisible = !overlayMode,

                InfoAreaVisible = !(IsComponentsWindow),
                InfoAreaExtraVisible = !(IsComponentsWindow),

                GroupAreaVisible = true,
                SignsVisible = !IsComponentsWindow,
                SubTitlesVisible = true,

                ColorsEnabled = true,
                OverlayModeEnabled = overlayMode
            };

            lp.ActiveICAScale = derpanel.LayoutPar.ActiveICAScale;
            lp.ActiveScale = derpanel.LayoutPar.ActiveScale;

            Session session = GetBoundSession();
            if (session == null)
                return;

            if (session.Parameters.Inputing)
                return;

            if (mview.Renderer.ViewArea.Height < 1)
                return;

            mview.UpdateFloatingViewTick();
            int? origViewX = mview.GetViewX();
            // vi is one screen width in collapsed ticks. Markers from 1000 to 9000 with vi 5000
            // give 1000 to 6000.
            long vi = mview.ViewCollapsedTickWidth;

            ProcessTickInterval pi_ = session.GetProcessIntervalForMarkers();
            ProcessIntervalState pis_ = pi_.GetIntervalState(IntervalMode.Standard);

            long? exStart = 0;
            long? exStop = 0;

            // Outside that case the current screen span is used, and a process interval for it is
            // obtained from the session.
            if(pis_ == ProcessIntervalState.OK && !Entire)
            {
                exStart = pi_.GetStart(IntervalMode.Standard).Value;
                exStop = pi_.GetStop(IntervalMode.Standard).Value;
                if (exStop > exStart + vi)
                    exStop = exStart + vi;
            }
            else
            {
                exStart = mview.ViewCollapsedTickStart;
                exStop = mview.ViewCollapsedTickStart + vi;

                pi_ = session.GetProcessIntervalForCollapsedOffsets((long)exStart, (long)exStop);
            }

            ProcessMan.SetProcessIntervalExplicit(session, pi_, IntervalMode.Standard);

            if(!(exStart != null && exStop != null))
                return;

            OccurrenceStatus markerStatus = OccurrenceStatus.Deleted;

            Occurrence markers = mview.GetMarkers();
            if (markers != null)
            {
                markerStatus = markers.Status;
                markers.Status = OccurrenceStatus.Small;
            }

            try
            {
                mview.DropEnabled = false;
                derpanel.DropEnabled = false;

                int newOx = (int)mview.TicToViewX((long)exStart);

                mview.SetViewXExplicit(newOx);
                mview.UpdateFloatingViewTick();
                session.RescanInfoValues(false);

                derpanel.RecalculateElementParameters(lp);
                Rectangle lpbRect = derpanel.BackArea;

                // overlayMode is fixed to true here, so this always takes the branch that sets the
                // shift to 0, and the panel is drawn over the left of the plot.
                if (!(lp.OverlayModeEnabled))
                {
                    mview.Renderer.BackAreaSafetyShift = lpbRect.Width + mview.Renderer.ViewArea.Left;
                }
                else
                {
                    mview.Renderer.BackAreaSafetyShift = 0;
                }

                // The bitmap width is the interval width in view pixels, capped at the view area
                // width.
                int lw = (int)mview.TicToViewX((long)exStop - (long)exStart);
                if (lw > mview.Renderer.ViewArea.Width)
                    lw = mview.Renderer.ViewArea.Width;

                mview.ScaleMarkAreaWidth = lw;

                mview.Render(0, 0, true);

                mview.ScaleMarkAreaWidth = -1;

                int w = mview.Renderer.ViewArea.Height;
                Rectangle rect = new Rectangle(0, 0, lw + mview.Renderer.BackAreaSafetyShift, w);
                Bmp = mview.Renderer.GetBitmap(rect);

                // The panel is drawn onto the bitmap only when the bitmap is wider than the
                // panel's back area.
                if (rect.Width > lpbRect.Width)
                {
                    if (Bmp != null)
                    {
                        using (Graphics graphs = Graphics.FromImage(Bmp))
                        {
                            graphs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                            derpanel.Render(DerivationsUpdateMode.All | DerivationsUpdateMode.Populate, lp, graphs);
                        }
                    }
                }
            }
            finally
            {
                // When no position was saved, the view returns to 0.
                mview.SetViewXExplicit(origViewX ?? 0);
                mview.UpdateFloatingViewTick();
                session.RescanInfoValues(false);

                markers = mview.GetMarkers();
                if (markers != null)
                {
                    markers.Status = markerStatus;
                }

                mview.Renderer.BackAreaSafetyShift = 0;
                mview.DropEnabled = true;
                derpanel.DropEnabled = true;

                ComplexUpdate(
                        PlotViewUpdateMode.Trend | PlotViewUpdateMode.Recreate | PlotViewUpdateMode.Reassemble | PlotViewUpdateMode.ReassembleOffsets,
                        DashboardUpdateMode.Full,
                        DerivationsUpdateMode.All | DerivationsUpdateMode.Populate);
            }
        }

        /// <summary>
        /// The text form of this window is a fixed placeholder.
        /// </summary>
        public StringBuilder GetText()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<< Empty >>");
            return sb;
        }

        PublishParametersType IPublishable.GetPublishParametersType()
        {
            return PublishParametersType.RTDPrintEquivalent;
        }


        //  ---------------------------------------------

        public bool FrameExtractStart(FrameExtractParameters Params)
        {
            // Refuses null parameters and parameters already extracting. It stores the parameters,
            // builds the panel layout (overlay only in test mode), sets the frame size, disables
            // drop, saves the view position and hides markers or epochs when asked. It then
            // switches to a HighBit renderer and assembles the view. FrameExtractStop undoes all
            // of this.
            if (Params == null)
                return false;

            if (Params.FrameExtractionEnabled)
                return false;

            fParams = Params;
            fParams.TargetSession = GetBoundSession() as Session;

            bool Overlayed = Program.TestModeEnabled;

            fParams.DerPanelLayoutParams = new DerivationPanelLayoutParameters
            {
                NamesAreaVisible = true,
                RulerAreaVisible = !Overlayed,

                InfoAreaVisible = true,
                InfoAreaExtraVisible = true,

                GroupAreaVisible = true,
                SignsVisible = true,
                SubTitlesVisible = true,

                ColorsEnabled = true,
                OverlayModeEnabled = Overlayed
            };

            fParams.DerPanelLayoutParams.ActiveICAScale = derpanel.LayoutPar.ActiveICAScale;
            fParams.DerPanelLayoutParams.ActiveScale = derpanel.LayoutPar.ActiveScale;

            mview.FrameSize = Params.FrameSize;
            mview.DropEnabled = false;
            derpanel.DropEnabled = false;

            Params.OldViewX = mview.GetViewX();


            if (fParams.HideMarkers)
            {
                Occurrence markers = mview.GetMarkers();
                if (markers != null)
                {
                    // The old marker status is saved only when markers are hidden.
                    // FrameExtractStop restores markers only when this status differs from Small.
                    Params.OldMarkersStatus = markers.Status;
                    markers.Status = OccurrenceStatus.Small;
                }
            }

            // EpochesStatus ends as the status of the last epoch. Small (no epochs, or epochs not
            // hidden) and SystemFaceless leave epochs visible.
            Params.EpochesStatus = OccurrenceStatus.Small; 

            if (fParams.HideEpoches)
            {
                if (fParams.TargetSession.Depository.EpochList != null)
                {
                    foreach (Occurrence o in fParams.TargetSession.Depository.EpochList)
                    {
                        Params.EpochesStatus = o.Status;
                    }
                }
                switch (Params.EpochesStatus)
                {
                    case OccurrenceStatus.Small:
                    case OccurrenceStatus.SystemFaceless:
                        break;
                    default:
                        fParams.TargetSession.Depository.SetGlobalIntervalState(GlobalIntervalVisibilityState.EpochesHidden, GlobalOccurrenceType.Epoch);
                        break;
                }
            }

            // A renderer failure here undoes the changes above through FrameExtractStop, and
            // FrameExtractionEnabled ends up false.
            try
            {
                mview.CreateRenderer(RendererType.HighBit, null);
            }
            catch (Exception ex)
            {
                ErrorManager.ProcessError(ex);
                // FrameExtractStop returns at once unless the flag is true, so the flag is set
                // just before the call.
                Params.FrameExtractionEnabled = true;
                FrameExtractStop();
                return false;
            }

            mview.AssembleCompound();
            mview.AssembleSprites();


            Params.FrameExtractionEnabled = true;
            return true;
        }

        /// <summary>
        /// The last view X computed by GetFrame; -1 means none. Reset by FrameExtractStop.
        /// </summary>
        int lastScreenViewX = -1;

        /// <summary>
        /// Returns one frame at TickStart, or null when extraction is not running. With useCache, a
        /// request for the same view X as the previous call returns the cached bitmap without
        /// rendering. Otherwise the view moves, info values are rescanned, the plot renders at
        /// FrameSize and the panel is drawn over it when enabled.
        /// </summary>
        public Bitmap GetFrame(long TickStart, bool useCache = false)
        {
            if (fParams == null)
                return null;

            if (!(fParams.FrameExtractionEnabled))
                return null;

            int NewViewX = (int) mview.TicToViewX(TickStart);

            if(NewViewX != lastScreenViewX)
            {
                lastScreenViewX = NewViewX;
            }
            else if(useCache)
            {
                return BitmapCache.GetBitmap();
            }

            mview.SetViewXExplicit(NewViewX);
            mview.UpdateFloatingViewTick();

            fParams.TargetSession.RescanInfoValues(false);

            if (fParams.DerivationPanelEnabled)
            {
                derpanel.RecalculateElementParameters(fParams.DerPanelLayoutParams);
                Rectangle lpbRect = derpanel.BackArea;

                if (!(fParams.DerPanelLayoutParams.OverlayModeEnabled))
                {
                    mview.Renderer.BackAreaSafetyShift = lpbRect.Width + mview.Renderer.ViewArea.Left;
                }
                else
                {
                    mview.Renderer.BackAreaSafetyShift = 0;
                }
            }
            else
            {
                // Without the panel the plot is still shifted by the left edge of the view area.
                mview.Renderer.BackAreaSafetyShift = mview.Renderer.ViewArea.Left;
            }

            Size ss = mview.FrameSize;

            int w = ss.Width;
            int newHeight = ss.Height;

            if (fParams.ScaleMarkEnabled)
            {
                // The scale mark spans the frame width minus 70; a 1280-pixel frame gives 1210.
                mview.ScaleMarkAreaWidth = w - 70;
            }
            else
            {
                mview.ScaleMarkAreaWidth = -1;
            }

            mview.Render(0, 0, true);
            mview.ScaleMarkAreaWidth = -1;

            Rectangle rect = new Rectangle(0, 0, w, newHeight);
            Bitmap bitmap = mview.Renderer.GetBitmap(rect);

            if (fParams.DerivationPanelEnabled)
            {
                if (bitmap != null)
                {
                    using (Graphics graphs = Graphics.FromImage(bitmap))
                    {
                        graphs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                        derpanel.Render(DerivationsUpdateMode.All | DerivationsUpdateMode.Populate, fParams.DerPanelLayoutParams, graphs);
                    }
                }
                mview.Renderer.BackAreaSafetyShift = 0;
            }

            // The cache is written only by useCache calls.
            if(useCache)
            {
                BitmapCache.SetBitmap(bitmap);
            }

            return bitmap;
        }

        /// <summary>
        /// Undoes FrameExtractStart. It clears the frame size, restores the saved position if there
        /// is one, rescans info values, restores markers and epochs, recreates the screen renderer
        /// and re-enables drop. Then it clears the parameters, the cache and the last view X. It
        /// does nothing unless extraction is running.
        /// </summary>
        public void FrameExtractStop()
        {
            if (fParams == null)
                return;

            if (!(fParams.FrameExtractionEnabled))
                return;
            
            mview.FrameSize = Size.Empty;

            if (fParams.OldViewX != null)
                mview.SetViewXExplicit((int)fParams.OldViewX);

            mview.UpdateFloatingViewTick();
            fParams.TargetSession.RescanInfoValues(false);

            if (fParams.OldMarkersStatus != OccurrenceStatus.Small)
            {
                GraphicOccurrence markers = mview.GetMarkers();

                if (markers != null)
                    markers.Status = fParams.OldMarkersStatus;
            }

            switch(fParams.EpochesStatus)
            {
                case OccurrenceStatus.Small:
                case OccurrenceStatus.SystemFaceless:
                    break;
                default:
                    fParams.TargetSession.Depository.SetGlobalIntervalState(GlobalIntervalVisibilityState.EpochesVisible, GlobalOccurrenceType.Epoch);
                    break;
            }

            SwitchRenderer(false);

            mview.DropEnabled = true;
            derpanel.DropEnabled = true; 

            fParams.FrameExtractionEnabled = false;
            fParams = null;

            BitmapCache.Clear();
            lastScreenViewX = -1;
        }

        /// <summary>
        /// Works both ways. Tuning values held by the view are first copied back into
        /// configuration, then the view gets fresh clones of all four parameter sets. With the
        /// order reversed, the view's tuning changes would be lost. The spike wave metric comes
        /// from the current detection method, and the wave detector's advanced mode is switched
        /// off.
        /// </summary>
        internal void SyncSystemParameters()
        {
            if (mview.TunePar != null)
            {
                // Only these four tuning values are copied back; the rest of TunePar comes from
                // configuration.
                Config.Data.TunePar.FlowControlFilterFactor = mview.TunePar.FlowControlFilterFactor;
                Config.Data.TunePar.PlotInputThreadFrame = mview.TunePar.PlotInputThreadFrame;
                Config.Data.TunePar.PlotViewThreadFrame = mview.TunePar.PlotViewThreadFrame;
                Config.Data.TunePar.DataDrawAverageFactor = mview.TunePar.DataDrawAverageFactor;
            }

            mview.PlotPar = Config.Data.PlotPar.Clone() as DataPlotParameters;
            mview.SysPar = Config.Data.SysPar.Clone() as SystemParameters;
            mview.InputDefPar = Config.Data.InputDefPar.Clone() as InputDefaultParameters;
            mview.TunePar = Config.Data.TunePar.Clone() as TuningParameters;

            mview.TunePar.spikeWaveMetric = Config.Data.ProcCalcPar.SpikeDetect.GetCurrentMethod().WaveMetric;
            mview.OccurrenceTemplateList = Program.OccurrenceTemplateList;
            mview.TestModeEnabled = Program.TestModeEnabled;

            if (mview.WaveDetector != null)
                mview.WaveDetector.AdvancedMode = false;
        }
        
        /// <summary>
        /// Merges the dashboard parameters into the configuration copy and, when SaveLayout is
        /// true, stores that configuration in the form's dock layout. Skipped without a dashboard
        /// or parameters.
        /// </summary>
        public void SaveDashboardParameters(bool SaveLayout)
        {
            if (dashboard != null && dashboard.Pars != null)
            {
                Config.Data.DashboardPar.Implant(dashboard.Pars, true);
                if (SaveLayout)
                {
                    form.SaveDashboardEnvironmentToDockLayout(Config.Data.DashboardPar);
                }
            }
        }

        /// <summary>
        /// Delegate given to the panel. The text comes from the error code's montage description
        /// for the device index and mode.
        /// </summary>
        private string GetJointTypeErrorString(LeadJointType ErrorCode, int DeviceIndex, bool DeviceMode)
        {
            return ErrorCode.GetMontageErrorDescription(DeviceIndex, DeviceMode);
        }

        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: client size, font, icon from resources, and the Resize hook to
        /// EEGWindow_Resize.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EEGWindow));
            SuspendLayout();
            // 
            // EEGWindow
            // 
            ClientSize = new Size(560, 532);
            Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "EEGWindow";
            Resize += new EventHandler(EEGWindow_Resize);
            ResumeLayout(false);
        }
    }
}
