/*
 * Shows one processing result in a docked document window, as charts (PlotCon), maps (TopoCon) or
 * a table (TableCon), each placed inside a full-size holder panel. Callers build the holder, the
 * containers and the dashboard scroll bars with the Create* methods, then call Leash to route
 * container and dashboard events back into this class; Unleash removes the same handlers. All
 * containers share one ProcessingLinkManager and one ColumnManager, and WindowPar decides which
 * container is shown, which slice is active and how the info panel describes the window. A
 * recalculation runs through ProcessMan, and RecalculateComplete then refreshes the view, the
 * selectors and the error reporting. The IPublishable members write the chosen view modes to RTF,
 * clipboard or Excel XML targets, switching WindowPar.ViewMode and redrawing before each one is
 * dumped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using Ralvidor.CommonData.RtfExport;
using Ralvidor.Converters;
using Ralvidor.Essentials;
using MapErrorCode = Ralvidor.Essentials.MapErrorCode;
using Ralvidor.Media;
using Ralvidor.GARLARAView;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Ralvidor.SharedTypes;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Many members here are empty virtuals (Complex_Update, CreatePlotArray, CreateColumnList and
    /// others), so the update and drawing pipeline shown below only does work through overrides of
    /// those members.
    /// </summary>
    internal class ProcessingWindow : DocumentWindow, IProcessingDockContent, IPublishable
    {

        /// <summary>
        /// Это панель которая содержит в себе все контейнеры с окрашенными сегментами
        /// </summary>
        internal class HolderPanel : Elegant.Ui.Panel
        {
            public HolderPanel()
                : base()
            {
            }

            /// <summary>
            /// Program.KeyManager sees every window message for this panel first; when it reports
            /// the message as handled, default processing is skipped entirely.
            /// </summary>
            protected override void DefWndProc(ref Message m)
            {
                if (Program.KeyManager.ProcessMessageForControl(ref m, this))
                    return;
                base.DefWndProc(ref m);
            }

            /// <summary>
            /// Paints nothing, so the panel's area is left to the containers docked inside it.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs e)
            {
            }
        }
        public const float ZeroDecideFactor = 0.01F;
        /// <summary>
        /// Root panel that fills the window and parents the chart, map and table containers and the
        /// vertical dashboard; CreateHolder must run before any Create*Container or
        /// CreateVerticalScrollBar call, because those add their controls to it.
        /// </summary>
        protected HolderPanel panelHolder;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Chart and map containers stay null unless CreatePlotContainer or CreateTopoContainer is
        /// called, so the code below reaches them behind null checks or view-mode tests.
        /// </summary>
        public PlotContainer PlotCon;
        public TopoContainer TopoCon;
        protected TableContainerEx TableCon;
        /// <summary>
        /// Bottom-docked host for the horizontal dashboard; it exists only after CreateScrollBars
        /// is called with HorizontalEnabled true.
        /// </summary>
        protected Panel panelScrollBarHorizontal;
        /// <summary>
        /// Dashboards that act as the horizontal and vertical scroll bars; GetScrollBoundsDual
        /// supplies their master bounds, and their scroll events write ScrollAreaLeft and
        /// ScrollAreaTop of the active slice.
        /// </summary>
        protected DashboardCompound DashboardScrollBarH;
        protected DashboardCompound DashboardScrollBarV;
        /// <summary>
        /// When set, ComplexUpdateRedraw moves this editor to the map container's expression
        /// coordinates in map views other than MapLigature, and hides it in MapLigature.
        /// </summary>
        protected ExpressionEditorControl ExprControl;

        /// <summary>
        /// Empty until the three-argument constructor adopts the supplied WindowID or calls
        /// GenerateID; the parameterless constructor leaves it empty.
        /// </summary>
        private string id = "";

        /// <summary>
        /// Create*Container hands these same two instances to every container, so link enablement
        /// and column extremes computed here are seen alike by charts, maps and the table.
        /// </summary>
        public ProcessingLinkManager LinkMan = new ProcessingLinkManager();
        public ColumnManager ColumnMan = new ColumnManager();

        /// <summary>
        /// Возвращает уникальный идентификатор окна,
        /// который сохраняется вместе с сеансом и
        /// позволяет выстраивать связи между окнами,
        /// чтобы затем их восстанавливать.
        /// </summary>
        public string ID
        {
            get { return this.id; }
        }

        /// <summary>
        /// Создаёт уникальный идентификатор окна,
        /// который сохраняется вместе с сеансом и
        /// позволяет выстраивать связи между окнами,
        /// чтобы затем их восстанавливать.
        /// </summary>
        private void GenerateID()
        {
            // The random value is formatted as uppercase hexadecimal, padded to at least eight
            // digits.
            this.id = CommonProc.GetRandom(0x0fffffff).ToString("X8");
        }

        /// <summary>
        /// Set once by the three-argument constructor; the parameterless constructor leaves it
        /// null, and the other methods expect the full constructor to have run.
        /// </summary>
        public WindowLayoutParameters WindowPar
        {
            get;
            private set;
        }

        /// <summary>
        /// Возвращает параметры активного подрежима отображения
        /// текущего сегмента или null, если сегмент не выбран.
        /// </summary>
        public SubViewModeBaseParameters ActiveSubViewModePars
        {
            get
            {
                // Reads the window-level ActiveSlice set by ActivateViewModeParameters, which
                // assigns the same slice to the container's ActiveSlice.
                if (this.ActiveSlice != null)
                {
                    return this.ActiveSlice.Pars.ActiveSubViewModePars;
                }
                return null;
            }
        }

        /// <summary>
        /// Designer-only constructor: it leaves WindowPar null and the ID empty.
        /// </summary>
        public ProcessingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Переводит надписи и всплывающую подсказку панели обратной связи.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            if (this.TopoCon != null)
            {
                this.TopoCon.Localize();
            }
            if (this.PlotCon != null)
            {
                this.PlotCon.Localize();
            }
        }

        /// <summary>
        /// Обновляет параметры рабочей области окна,
        /// которая сохраняется в программных настройках.
        /// </summary>
        internal void UpdateWindowLayoutParameters()
        {
            ProcessingType ProcType = this.GetWindowType();
            // Passes this window's WindowPar, including the view mode and ShowMore state changed
            // while the window was open, to the configuration store.
            Config.Data.ProcAppearPar.SetWindowLayoutParameters(this.WindowPar);
        }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="form">Родительская форма (главное окно программы).</param>
        /// <param name="SessionID">Уникальный код привязанного сеанса.</param>
        /// <param name="WindowID">Уникальный код родительского окна.</param>
        internal ProcessingWindow(DocumentForm form, String SessionID, String WindowID)
            : base(form, SessionID)
        {

            // The processing type selects which stored layout is fetched; the window keeps the
            // object returned by Clone, so its edits go there until UpdateWindowLayoutParameters
            // passes it back.
            ProcessingType ProcType = this.GetWindowType();
            this.WindowPar = Config.Data.ProcAppearPar.GetWindowLayoutParameters(ProcType, true).Clone() as WindowLayoutParameters;

            // A null WindowID marks a new window; a non-null one reuses the ID saved with a
            // session so links between windows can be rebuilt.
            if (WindowID == null)
            {
                GenerateID();
            }
            else
            {
                this.id = WindowID;
            }
            // The designer settings, including a BackColor and the Resize handler, are applied
            // here; the BackColor is replaced at the end of this constructor.
            InitializeComponent();

            this.InfoPanelEnabled = true;

            toggleButtonMore.SetStyle(ControlStyles.Selectable, false);
            toggleButtonMore.Padding = new System.Windows.Forms.Padding(0);

            // The button's visibility and pressed state come from the layout; ShowMore(false)
            // later copies the pressed state back into WindowPar.ShowMoreEnabled, so the flag
            // keeps its value while the details label and settings button are shown or hidden
            // without a full update.
            toggleButtonMore.Visible = WindowPar.ShowMoreAvailable;
            toggleButtonMore.Pressed = WindowPar.ShowMoreEnabled;

            buttonSettings.SetStyle(ControlStyles.Selectable, false);
            
            // The base version runs here, not this class's override, so ProcessMan is not read
            // yet; the labels are cleared right after.
            base.UpdateInfoPanel();

            this.labelTime.Text = "";
            this.labelProcInfo.Text = "";
            this.labelDetails.Text = "";
            ShowMore(false);

            // Replaces the designer's background color with the system window color; CreateHolder
            // later copies it to the holder panel.
            this.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Заново заполняет списки сегментов контейнеров карт и графиков
        /// по списку режимов отображения окна и активирует их подрежимы.
        /// </summary>
        public void ValidateViewModeParameters()
        {
            //--- Зачищаем Map Controller для будущей работы
            //
            if (this.PlotCon != null)
            {
                // Both slice lists are emptied first, so slices are rebuilt only from the current
                // view-mode list.
                this.PlotCon.Slice_List.Clear();
            }
            if (this.TopoCon != null)
            {
                this.TopoCon.Slice_List.Clear();
            }
            // заполняем MapController

            //
            foreach (ViewModeDescription ViewModeDesc in WindowPar.GetViewModeList())
            {
                // While a plot container exists, chart descriptions add nothing in this loop; only
                // map descriptions create slices here.
                if (ViewModeDesc.ViewMode.IsCharts() && (this.PlotCon != null))
                {
                    continue;
                }
                if (ViewModeDesc.ViewMode.IsTopos())
                {
                    if (this.TopoCon != null)
                    {
                        TopoProcessContainerSlice CurrentProcessContainerSlice;
                        // Map descriptions that share a SliceGroupID reuse one slice; a new slice
                        // is appended only for the first description of each group, e.g.
                        // descriptions with groups A, A and B give two slices.
                        CurrentProcessContainerSlice = this.TopoCon.GetSlice(ViewModeDesc.SliceGroupID) as TopoProcessContainerSlice;
                        if (CurrentProcessContainerSlice == null)
                        {
                            CurrentProcessContainerSlice = new TopoProcessContainerSlice(ViewModeDesc.SliceGroupID);
                            this.TopoCon.Slice_List.Add(CurrentProcessContainerSlice);
                        };
                        SliceLayoutTopoParameters SliceParam = CurrentProcessContainerSlice.Pars;
                        // Only a slice with no parameters takes the layout for its view mode from
                        // WindowPar, so parameters already attached to a reused slice are kept.
                        if (SliceParam == null)
                        {
                            SliceParam = this.WindowPar.GetSliceLayoutParameters<SliceLayoutTopoParameters>(this.WindowPar.ProcType, ViewModeDesc.ViewMode);
                            CurrentProcessContainerSlice.SetParameters(SliceParam);
                        };
                        SubViewModeBaseParameters TopoParam = SliceParam.GetSubViewModeParameters<SubViewModeTopoParameters>(this.WindowPar.ProcType,
                            ViewModeDesc.SubViewMode);
                        // Each description fetches its sub-view parameters from the slice layout
                        // and marks them mandatory for the window's processing type.
                        TopoParam.SetMandatory(this.WindowPar.ProcType);
                    }
                }
            }

            if (this.PlotCon != null)
            {
                if (this.PlotCon.Slice_List != null)
                {
                    if (this.PlotCon.Slice_List.Count > 0)
                    {
                        foreach (ProcessContainerSlice PlotSlice in this.PlotCon.Slice_List)
                        {
                            PlotSlice.Pars.ActivateSubViewMode();
                        }
                        // After every slice has activated its sub-view mode, the first slice
                        // becomes the container's active one; an empty list leaves the container's
                        // ActiveSlice as it was.
                        this.PlotCon.ActiveSlice = this.PlotCon.Slice_List[0];
                    }
                }
            }
            if (this.TopoCon != null)
            {
                if (this.TopoCon.Slice_List != null)
                {
                    if (this.TopoCon.Slice_List.Count > 0)
                    {
                        foreach (ProcessContainerSlice TopoSlice in this.TopoCon.Slice_List)
                        {
                            TopoSlice.Pars.ActivateSubViewMode();
                        }
                        this.TopoCon.ActiveSlice = this.TopoCon.Slice_List[0];
                    }
                }
            }
        }

        /// <summary>
        /// Делает активным сегмент, соответствующий текущему режиму
        /// отображения окна, и активирует его подрежим.
        /// </summary>
        public void ActivateViewModeParameters()
        {
            // Charts take their sub-view from WindowPar.PlotSubViewMode and maps from
            // TopoSubViewMode; the table mode, or a missing container, leaves ActiveSlice
            // unchanged.
            if (this.WindowPar.ViewMode.IsCharts())
            {
                if (this.PlotCon != null)
                {
                    // The same slice is assigned to the container and to the window, so
                    // ActiveSubViewModePars and the container's rendering work on one slice;
                    // GetSlice has to find a slice for the view mode, because the next line
                    // dereferences it.
                    this.ActiveSlice = this.PlotCon.ActiveSlice = this.PlotCon.GetSlice(this.WindowPar.ViewMode);
                    this.PlotCon.ActiveSlice.Pars.ActivateSubViewMode(this.WindowPar.ProcType, this.WindowPar.PlotSubViewMode);
                }
            }
            else if (this.WindowPar.ViewMode.IsTopos())
            {
                if (this.TopoCon != null)
                {
                    this.ActiveSlice = this.TopoCon.ActiveSlice = this.TopoCon.GetSlice(this.WindowPar.ViewMode);
                    this.TopoCon.ActiveSlice.Pars.ActivateSubViewMode(this.WindowPar.ProcType, this.WindowPar.TopoSubViewMode);
                }
            }
        }

        /// <summary>
        /// Сбрасывает глубину увеличения во всех подрежимах отображения.
        /// </summary>
        public void ResetMagnify()
        {
            // Walks WindowPar's slice layouts rather than the containers, so layouts with no live
            // slice are reset too; depth 0 is the state in which ComplexUpdateRedraw hides the
            // close-magnify button.
            if (this.WindowPar.SliceLayoutParList != null)
            {
                foreach (SliceLayoutBaseParameters SliceLayoutPar in this.WindowPar.SliceLayoutParList)
                {
                    if (SliceLayoutPar.SubViewModeParsList != null)
                    {
                        foreach (SubViewModeBaseParameters SubViewPar in SliceLayoutPar.SubViewModeParsList)
                        {
                            SubViewPar.MagnifyDepth = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Сбрасывает параметры отображения всех сегментов
        /// к начальным значениям.
        /// </summary>
        public virtual void ResetInitialParameters()
        {
            if (this.WindowPar.SliceLayoutParList != null)
            {
                foreach(SliceLayoutBaseParameters SliceLayoutPar in this.WindowPar.SliceLayoutParList)
                {
                    if (SliceLayoutPar.SubViewModeParsList != null)
                    {
                        foreach(SubViewModeBaseParameters SubViewPar in SliceLayoutPar.SubViewModeParsList)
                        {
                            // Besides clearing magnification, each plot sub-view drops its active
                            // layer to -1, every individual parameter set resets its gains, and
                            // the sub-view is then validated.
                            SubViewPar.MagnifyDepth = 0;
                            SubViewModePlotParameters PlotSubViewPar = SubViewPar as SubViewModePlotParameters;
                            if (PlotSubViewPar != null)
                            {
                                PlotSubViewPar.ActiveLayerIndex = -1;
                            }
                            if (SubViewPar.IndividualParList != null)
                            {
                                foreach(IndividualParametersBase IndividualPar in SubViewPar.IndividualParList)
                                {
                                    IndividualPar.ResetGains();
                                }
                            }
                            // Validate runs after all resets of the sub-view, so it checks the
                            // combined reset state.
                            SubViewPar.Validate();
                        }
                    }
                    SliceLayoutTopoParameters TopoSliceLayout = SliceLayoutPar as SliceLayoutTopoParameters;
                    if (TopoSliceLayout != null)
                    {
                        // Map layouts also set their normalization shift factor back to 1 before
                        // the layout itself is validated.
                        TopoSliceLayout.MapNormalizationShiftFactor = 1;
                    }
                    SliceLayoutPar.Validate();
                }
            }
        }

        /// <summary>
        /// Производит все действия по дестурктуризации элементов управления
        /// данного окна. Выполняются операции по закреплению памяти,
        /// выделенной для элементов управления окном.
        /// </summary>
        protected override void DestroyControls()
        {
            // Each container destroys its own contents and the dashboards follow last; null
            // members are skipped, so a window that created only some of them is handled.
            if (this.PlotCon != null)
            {
                this.PlotCon.DestroyControl();
            }

            if (this.TopoCon != null)
            {
                this.TopoCon.DestroyControl();
            }

            if (this.TableCon != null)
            {
                this.TableCon.DestroyControl();
            }

            DestroyScrollBars();
        }

        /// <summary>
        /// Создает панель для размещения внутри неё элементов управления окном.
        /// </summary>
        public virtual void CreateHolder()
        {
            // The holder takes the window's current BackColor, so it gets the color the
            // constructor set when it is created after construction.
            this.panelHolder = new HolderPanel();
            this.panelHolder.BackColor = this.BackColor;

            // Width and Height are only a starting size; Dock Fill sizes the panel to whatever the
            // other docked children leave.
            this.panelHolder.Dock = DockStyle.Fill;
            this.panelHolder.Width = 100;
            this.panelHolder.Height = 100;

            this.Controls.Add(this.panelHolder);
            // Index 0 is the front of the z-order; WinForms docks children from the back, so the
            // front Fill panel is laid out last and gets the space left after the bottom
            // scroll-bar panel.
            this.Controls.SetChildIndex(this.panelHolder, 0);
        }

        /// <summary>
        /// Создает панель и выполняет предвариательную настройку сегментов в окне
        /// </summary>
        public void CreatePlotContainer()
        {
            // The container receives WindowPar and the shared link and column managers; it starts
            // hidden, and in this class only ComplexUpdateRedraw makes it visible.
            this.PlotCon = new PlotContainer(this.WindowPar);
            this.PlotCon.LinkMan = this.LinkMan;
            this.PlotCon.ColumnMan = this.ColumnMan;
            this.PlotCon.Visible = false;
            this.PlotCon.Dock = DockStyle.Fill;
            this.panelHolder.Controls.Add(this.PlotCon);
            // Controls.Add appends the right-docked vertical dashboard at the back, so a container
            // at index 0 is docked after it and its Fill takes the width the dashboard leaves,
            // whichever was created first.
            this.panelHolder.Controls.SetChildIndex(this.PlotCon, 0);
        }

        public void CreateTopoContainer()
        {
            // Builds the map container the same way as the chart container: shared WindowPar and
            // managers, hidden, filling the holder.
            this.TopoCon = new TopoContainer(this.WindowPar);
            this.TopoCon.LinkMan = this.LinkMan;
            this.TopoCon.ColumnMan = this.ColumnMan;
            this.TopoCon.Visible = false;
            this.TopoCon.Dock = DockStyle.Fill;
            this.panelHolder.Controls.Add(this.TopoCon);
            this.panelHolder.Controls.SetChildIndex(this.TopoCon, 0);
        }

        public virtual void CreateTableContainer()
        {
            // Unlike the chart and map containers, the table starts visible.
            this.TableCon = new TableContainerEx(this.WindowPar);
            this.TableCon.LinkMan = this.LinkMan;
            this.TableCon.ColumnMan = this.ColumnMan;
            this.TableCon.Visible = true;
            this.TableCon.Dock = DockStyle.Fill;
            this.panelHolder.Controls.Add(this.TableCon);
            this.panelHolder.Controls.SetChildIndex(this.TableCon, 0);
        }

        /// <summary>
        /// Создаёт горизонтальную и вертикальную полосы прокрутки.
        /// </summary>
        public void CreateScrollBars(bool HorizontalEnabled, bool VerticalEnabled)
        {
            // The vertical dashboard is added to panelHolder, so CreateHolder must come first; the
            // horizontal one needs the bottom panel created just below before
            // CreateHorizontalScrollBar adds to it.
            if (VerticalEnabled)
            {
                CreateVerticalScrollBar();
            }
            if (HorizontalEnabled)
            {
                this.panelScrollBarHorizontal = new Panel();
                this.panelScrollBarHorizontal.BackColor = Color.Transparent;
                // The 30 by 30 bounds are only a starting size; CreateHorizontalScrollBar turns on
                // AutoSize so the height follows the dashboard, and bottom docking sets the width.
                this.panelScrollBarHorizontal.SetBounds(0, 0, 30, 30);
                this.panelScrollBarHorizontal.Dock = DockStyle.Bottom;
                this.Controls.Add(this.panelScrollBarHorizontal);

                CreateHorizontalScrollBar();
            }
        }

        /// <summary>
        /// Производит дестурктуризацию горизонтальной и вертикальной полос прокруток.
        /// </summary>
        protected virtual void DestroyScrollBars()
        {
            // Only the dashboards' contents are destroyed; the dashboard controls and the bottom
            // panel stay in the control tree.
            if (this.DashboardScrollBarH != null)
            {
                this.DashboardScrollBarH.DestroyControlContents();
            }

            if (this.DashboardScrollBarV != null)
            {
                this.DashboardScrollBarV.DestroyControlContents();
            }
        }

        /// <summary>
        /// Делает настройку горизонтальной полосы прокрутки
        /// </summary>
        public virtual void CreateHorizontalScrollBar()
        {
            // Builds an AlignerHorizontal dashboard docked to the top of the bottom panel, whose
            // AutoSize then makes the panel as tall as the dashboard.
            DashboardConfigParameters ConfigPar = new DashboardConfigParameters(DashboardMode.AlignerHorizontal);
            this.DashboardScrollBarH = new DashboardCompound(ConfigPar);
            this.DashboardScrollBarH.TabStop = false;
            this.DashboardScrollBarH.Dock = DockStyle.Top;

            this.panelScrollBarHorizontal.AutoSize = true;
            this.panelScrollBarHorizontal.Controls.Add(this.DashboardScrollBarH);

            // The content is built from the dashboard's own Pars before Rearrange lays it out;
            // SetScrollBarsVisibility calls the same rebuild again when the aligner margin
            // changes.
            RebuildHorizontalDashboard();
            this.DashboardScrollBarH.Rearrange();
        }

        /// <summary>
        /// Перестройка горизонтального табло
        /// </summary>
        public void RebuildHorizontalDashboard()
        {
            if (this.DashboardScrollBarH != null)
            {
                DashboardBuilder.Rebuild(this.DashboardScrollBarH, this.DashboardScrollBarH.Pars);
            }
        }

        /// <summary>
        /// Делает настройку вертикальной полосы прокрутки
        /// </summary>
        public virtual void CreateVerticalScrollBar()
        {
            // Docked right inside panelHolder, so the vertical bar shares the holder's area with
            // the visible container, while the horizontal bar sits in its own panel outside the
            // holder.
            DashboardConfigParameters ConfigPar = new DashboardConfigParameters(DashboardMode.AlignerVertical);
            this.DashboardScrollBarV = new DashboardCompound(ConfigPar);
            this.DashboardScrollBarV.TabStop = false;
            this.DashboardScrollBarV.Dock = DockStyle.Right;
            this.panelHolder.Controls.Add(this.DashboardScrollBarV);

            RebuildVerticalDashboard();
            this.DashboardScrollBarV.Rearrange();
        }

        /// <summary>
        /// Перестройка вертикального табло
        /// </summary>
        public void RebuildVerticalDashboard()
        {
            // Does nothing before CreateVerticalScrollBar has run; otherwise rebuilds the
            // dashboard from its own Pars.
            if (this.DashboardScrollBarV != null)
            {
                DashboardBuilder.Rebuild(this.DashboardScrollBarV, this.DashboardScrollBarV.Pars);
            }
        }

        /// <summary>
        /// Only members that exist at call time are wired, so Leash must follow the Create* calls;
        /// a member created later stays unsubscribed.
        /// </summary>
        public override void Leash()
        {
            if (PlotCon != null)
            {
                this.PlotCon.EventComplexUpdate += new ParametricEventHandler(this.OnComplexUpdate);
                // Selector updates from the containers go straight to the parent form's handler,
                // not through this window.
                this.PlotCon.EventUpdateSelectors += new ParametricEventHandler(this.form.OnUpdateSelectors);
                this.PlotCon.EventContextMenu += new ParametricEventHandler(this.OnContextMenu);
            }

            if (TopoCon != null)
            {
                this.TopoCon.EventComplexUpdate += new ParametricEventHandler(this.OnComplexUpdate);
                this.TopoCon.EventUpdateSelectors += new ParametricEventHandler(this.form.OnUpdateSelectors);
                this.TopoCon.EventProgressiveResolutionUpdate += new EventHandler(this.OnProgressiveResolutionUpdate);
                this.TopoCon.EventContextMenu += new ParametricEventHandler(this.OnContextMenu);
            }

            if (this.TableCon != null)
            {
                this.TableCon.RowCheckClicked += new EventHandler<RowCheckClickedEventArgs>(TableCon_RowCheckClicked);
                this.TableCon.EventContextMenu += new ParametricEventHandler(this.OnContextMenu);
            }

            if (this.DashboardScrollBarH != null)
            {
                this.DashboardScrollBarH.EventScrollMasterStatusChange += new ScrollStatusChangeEventHandler(this.OnScrollHorizontalStatusChanged);
            }

            if (this.DashboardScrollBarV != null)
            {
                this.DashboardScrollBarV.EventScrollMasterStatusChange += new ScrollStatusChangeEventHandler(this.OnScrollVerticalStatusChanged);
            }

            base.Leash();
        }

        /// <summary>
        /// Removes exactly the handlers Leash added; new delegate instances can be used with -=
        /// because delegates compare equal when they share target and method. A second Leash
        /// without an Unleash in between would subscribe every handler twice.
        /// </summary>
        public override void Unleash()
        {
            if (this.PlotCon != null)
            {
                this.PlotCon.EventComplexUpdate -= new ParametricEventHandler(this.OnComplexUpdate);
                this.PlotCon.EventUpdateSelectors -= new ParametricEventHandler(this.form.OnUpdateSelectors);
                this.PlotCon.EventContextMenu -= new ParametricEventHandler(this.OnContextMenu);
            }

            if (this.TopoCon != null)
            {
                this.TopoCon.EventComplexUpdate -= new ParametricEventHandler(this.OnComplexUpdate);
                this.TopoCon.EventUpdateSelectors -= new ParametricEventHandler(this.form.OnUpdateSelectors);
                this.TopoCon.EventProgressiveResolutionUpdate -= new EventHandler(this.OnProgressiveResolutionUpdate);
                this.TopoCon.EventContextMenu -= new ParametricEventHandler(this.OnContextMenu);
            }

            if (this.TableCon != null)
            {
                this.TableCon.RowCheckClicked -= new EventHandler<RowCheckClickedEventArgs>(TableCon_RowCheckClicked);
                this.TableCon.EventContextMenu -= new ParametricEventHandler(this.OnContextMenu);
            }

            if (this.DashboardScrollBarH != null)
            {
                this.DashboardScrollBarH.EventScrollMasterStatusChange -= new ScrollStatusChangeEventHandler(this.OnScrollHorizontalStatusChanged);
            }

            if (this.DashboardScrollBarV != null)
            {
                this.DashboardScrollBarV.EventScrollMasterStatusChange -= new ScrollStatusChangeEventHandler(this.OnScrollVerticalStatusChanged);
            }

            base.Unleash();
        }

        /// <summary>
        /// Обработчик события об изменении размера окна.
        /// </summary>
        private void ProcessingWindow_Resize(object sender, EventArgs e)
        {
            // Skipped while the window is closing; otherwise a resize rebuilds the layered view,
            // refits the scroll bars and refreshes the info panel.
            if (this.IsClosing)
            {
                return;
            }
            this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.AdjustScrollBars | ProcUpdateMode.UpdateInfoPanel, false);
        }

        /// <summary>
        /// Paints no window background; the holder panel and the docked children cover the client
        /// area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Производит проверку на наличие ошибок в данном окне.
        /// </summary>
        public virtual void CheckErrors()
        {
            // One flag goes by reference to the plot, map and table containers in that order, and
            // its final value is not passed on by this method.
            bool ErrorsHappened = false;

            if (PlotCon != null)
            {
                PlotCon.CheckErrors(ref ErrorsHappened);
            }

            if (TopoCon != null)
            {
                TopoCon.CheckErrors(ref ErrorsHappened);
            }

            if (TableCon != null)
            {
                TableCon.CheckErrors(ref ErrorsHappened);
            }
        }


        /// <summary>
        /// Создает и возвращает структуру с параметрами отображения
        /// прогресса перестроения данных.
        /// </summary>
        /// <param name="RecalcMode">Режим перестроения данных.</param>
        /// <returns>Созданная структура с параметрами отображения
        /// прогресса перестроения данных.</returns>
        public ProgressOptions GetProgressOptions(RecalculateMode RecalcMode)
        {
            // В окне обработки информации
            ProgressOptions ProgressOpts = ProgressOptions.None;
            // CachedWidth shows a foreground progress display, the three epoch modes show none,
            // and every other mode gets a cancel button with status text and a percentage.
            switch (RecalcMode)
            {
                case RecalculateMode.CachedWidth:
                    ProgressOpts = ProgressOptions.Foreground;
                    break;
                case RecalculateMode.CurrentEpoch:
                case RecalculateMode.FollowingEpochs:
                case RecalculateMode.FollowingAllEpochs:
                    ProgressOpts = ProgressOptions.None;
                    break;
                default:
                    ProgressOpts = ProgressOptions.CancelButton | ProgressOptions.StatusText | ProgressOptions.StatusPercent;
                    break;
            }
            return (ProgressOpts);

        }

        protected void InitializeChunking(int InitialModeIndex = 0, bool Isolated = true)
        {
            // Defaults are filled in only when the layout has no chunk list yet, so a stored list
            // is kept; the list, the start mode index and the isolation flag then go to
            // ProcessMan.
            if ((this.WindowPar.ChunkList == null))
                this.WindowPar.SetChunkingDefaults();
            ProcessMan.InitializeChunking_(this.WindowPar.ChunkList, InitialModeIndex, Isolated);
        }

        public DataProcessManager ProcessManLink
        {
            get { return ProcessMan; }
        }

        public virtual bool Recalculate(RecalculateMode RecalcMode, int DesiredChunkIndex)
        {
            // A run already in progress makes the call return false before the chunk index is
            // touched.
            if ((this.ProcessMan != null) && (this.ProcessMan.IsRunning))
            {
                return false;
            }

            // The chunk index is set before recalculating so that RecalculateCurrentIntervalList
            // works on that chunk; RecalculateComplete then does the shared follow-up and decides
            // the final result.
            this.ProcessMan.ChunkIndex = DesiredChunkIndex;

            bool Result = RecalculateCurrentIntervalList(RecalcMode);

            return RecalculateComplete(Result);
        }

        protected bool RecalculateComplete(bool Result)
        {
            // Only a successful run with active chunking and SyncEpochWithEEG set moves the
            // original EEG window to the chunk start; SyncChunkWithEEG ignores an offset of -1.
            if (Result && (ProcessMan.Chunking != null) && ProcessMan.Chunking.Active && WindowPar.SyncEpochWithEEG)
            {
                EEGWindow eegwindow = this.form.GetOriginalEegWindow(this.GetBoundSession());
                SyncChunkWithEEG(eegwindow, ProcessMan.Chunking.StartTickExpandedOffset);
            }

            // The display is remeasured and selectors and commands refreshed whether or not the
            // run succeeded.
            Complex_Update(ProcUpdateMode.CalculateDisplayDimension | ProcUpdateMode.AdjustScrollBars | ProcUpdateMode.UpdateInfoPanel, false);
            form.UpdateSelectors(SelectorScope.AnalyzerPanel | SelectorScope.ProcPanel | SelectorScope.Procedure | SelectorScope.ProcessingMenu);
            form.UpdateCommands();

            // Any non-success code from ProcessMan turns Result into false; every code except
            // MedianProcessingError is also reported through ErrorManager with an OK button.
            if (this.ProcessMan.ResultErrorCode != EEG9ErrorCode.Success)
            {
                EEG9ErrorCode Err = ProcessMan.ResultErrorCode;
                if (Err != EEG9ErrorCode.MedianProcessingError)             //MedianProcessingError - это симптом, а не диагноз!
                {
                    ErrorManager.ProcessError(ProcessMan.ResultErrorCode, ProcessMan.ResultErrorMessage, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);
                }
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Создает список связей для данного окна обработки информации.
        /// </summary>
        public virtual void CreateProcessingLinkList()
        {
            // A window whose processor is not a ChannelDataProcessor gets no link list here and
            // keeps its previous ActivePairs.
            var ChannelProc = ProcessMan.Processor as ChannelDataProcessor;
            if (ChannelProc == null)
            {
                return;
            }
            this.WindowPar.ActivePairs = null;
            // Pairs are looked up only for these three types: a PairsMode of -1 selects a library
            // pair set by its compact file name, and a mode with ReferenceBit set uses its low 16
            // bits as an index, e.g. ReferenceBit plus 3 selects item 3. Any other mode leaves
            // ActivePairs null.
            if ((this.WindowPar.ProcType == ProcessingType.Spectral)
                || (this.WindowPar.ProcType == ProcessingType.Correlation)
                || (this.WindowPar.ProcType == ProcessingType.Coherence))
            {
                if (this.WindowPar.PairsMode == (PairsMode)(-1))
                {
                    this.WindowPar.ActivePairs = Program.PairSetList.GetLibraryItem_ByFileName(this.WindowPar.PairSetCompactFileName, false);
                }
                else if ((this.WindowPar.PairsMode & PairsMode.ReferenceBit) != 0)
                {
                    int Index = (int)this.WindowPar.PairsMode & 0xFFFF;
                    this.WindowPar.ActivePairs = Program.PairSetList.GetItem(Index);
                }
            }

            // Spectral windows end with no pair set whatever was found above, so only Correlation
            // and Coherence windows keep one.
            if (this.WindowPar.ProcType == ProcessingType.Spectral)
            {
                this.WindowPar.ActivePairs = null;
            }

            LinkMan.CreateProcessingLinkList(ChannelProc, this.WindowPar.ActivePairs);
            // Asymmetry is possible only when the link manager built at least one asymmetry link;
            // otherwise a stored Asymmetry flag is switched off, which also drops it from
            // GetWindowContentsDescription.
            this.WindowPar.AsymmetryPossible = this.LinkMan.AsymmetryLinksCount > 0;
            if (!this.WindowPar.AsymmetryPossible)
                this.WindowPar.Asymmetry = false;
        }

        /// <summary>
        /// Выполняет связь калькулятора со списком обрабатываемых связей.
        /// </summary>
        public virtual void ConnectCalculatorToProcessingList()
        {
            // Выполняется в окнах-наследниках
        }

        /// <summary>
        /// Заново перестраивает данные на отображение.
        /// </summary>
        public virtual void RebuidProcessingLinkData()
        {
        }

        /// <summary>
        /// Выполняет создание массива для дальнейшей работы с ним и его обработки
        /// для нахождения максимальных и минимальных значений амплитуд графика,
        /// отрисовываемых в области видимости окна в дальнейшем.
        /// Во время процесса формирования массива, устанавливаются границы области
        /// видимости окна графического отображения информации.
        /// </summary>
        public virtual void CreatePlotArray()
        {
        }

        /// <summary>
        /// Выполняет трансформацию массива с графическими данными в область визуализации окна.
        /// </summary>
        public virtual void TransformPlotArray()
        {
            // Needs a plot container with an active slice; without one, or without stored chart
            // appearance for this processing type and view mode, nothing is transformed.
            if (this.PlotCon.ActiveSlice == null)
            {
                return;
            }
            var appearPar = Config.Data.ProcAppearPar.GetParameters<AppearanceParametersPlots>(this.WindowPar.ProcType, this.WindowPar.ViewMode);
            if (appearPar == null)
            {
                return;
            }
            // The appearance settings are handed to the container before Transform runs.
            this.PlotCon.SetAppearanceParams(appearPar);
            this.PlotCon.Transform();
        }

        /// <summary>
        /// Создает массив и инициализирует его данными, заполняя их нулями.
        /// Массив содержит результаты обретаемой в дальнейшем обработки
        /// информации. Перестраивает его определенное количество раз,
        /// сжимая текущие данные, что необходимо для колонок данных.
        /// Коэффициент сжатия информации имеет равенство 4 к 1, что
        /// значит, что каждые 4 элемента сжимаются в один путем усреднения
        /// значений.
        /// </summary>
        public virtual void CreateColumnList()
        {
        }

        /// <summary>
        /// Обновляет данные колонок по результатам обработки информации.
        /// </summary>
        public virtual void UpdateColumnData()
        {
        }

        /// <summary>
        /// Выполняет обновление минимального и максимального значений
        /// для колонки данных.
        /// </summary>
        public void UpdateColumnMinMax()
        {
            // The overall extremes start at sentinels, Double.MaxValue for minima and
            // Double.MinValue, the most negative double, for maxima, so the first real value
            // replaces both.
            ColumnMan.OverallColumnMin = Double.MaxValue;
            ColumnMan.OverallColumnMax = Double.MinValue;
            ColumnMan.OverallMasterColumnMin = Double.MaxValue;
            ColumnMan.OverallMasterColumnMax = Double.MinValue;

            foreach (ProcessingLink Link in this.LinkMan.List)
            {
                // Every link's band range is reset before the column loop, because each column
                // then widens it with that link's value; a link's band therefore spans its
                // successful values across all columns.
                Link.LocalBandMin = Double.MaxValue;
                Link.LocalBandMax = Double.MinValue;
            }

            foreach (ProcessingColumnNumeric Column in ColumnMan.List)
            {
                // инициализируем экстремумумы колонки
                Column.LocalColumnMin = Double.MaxValue;
                Column.LocalColumnMax = Double.MinValue;

                Column.LocalMasterColumnMin = Double.MaxValue;
                Column.LocalMasterColumnMax = Double.MinValue;

                Column.LocalColumnEnabled_Min = Double.MaxValue;
                Column.LocalColumnEnabled_Max = Double.MinValue;

                Column.LocalColumnAverage = 0;
                Column.LocalColumnAverage_Valid = false;
                Column.LocalColumnEnabledAverage = 0;
                Column.LocalColumnEnabledAverage_Valid = false;
                double Sum = 0;
                double EnabledSum = 0;
                int EnabledCount = 0;
                int ValidCount = 0;
                // Инициализируем по значениям каждого из линков колонки
                foreach (ProcessingLink Link in this.LinkMan.List)
                {
                    // Column data is indexed by Link.Index, so every column needs an entry for the
                    // index of each link in LinkMan.List.
                    double Value = Column.Data[Link.Index].Value;
                    int State = Column.Data[Link.Index].State;
                    // Only entries in the Success state count; e.g. values 4, 9 and 1, with the 1
                    // failed, give minimum 4, maximum 9 and average 6.5.
                    if (State == (int)ProcessingColumnDataState.Success)            // значения только для успешных линков
                    {
                        CommonProc.CheckMinMax(Value, ref Column.LocalColumnMin, ref Column.LocalColumnMax);
                        // Master links feed a separate master range, and enabled links a separate
                        // range and average; both are subsets of the successful values.
                        if (this.LinkMan.List[Link.Index].Master)
                        {
                            CommonProc.CheckMinMax(Value, ref Column.LocalMasterColumnMin, ref Column.LocalMasterColumnMax);
                        }
                        CommonProc.CheckMinMax(Value, ref Link.LocalBandMin, ref Link.LocalBandMax);
                        if (this.LinkMan.GetEnabledState(Link.Index))
                        {
                            CommonProc.CheckMinMax(Value, ref Column.LocalColumnEnabled_Min, ref Column.LocalColumnEnabled_Max);
                            EnabledSum += Value;
                            EnabledCount++;
                        }
                        Sum += Value;
                        ValidCount++;
                    }
                }
                // With no enabled successful value the enabled average stays 0 and its _Valid flag
                // stays false, so readers must check the flag instead of trusting the 0.
                if (EnabledCount > 0)
                {
                    Column.LocalColumnEnabledAverage = EnabledSum / EnabledCount;
                    Column.LocalColumnEnabledAverage_Valid = true;
                }
                else
                    Column.LocalColumnEnabledAverage = 0;
                if (ValidCount > 0)
                {
                    Column.LocalColumnAverage = Sum / ValidCount;
                    Column.LocalColumnAverage_Valid = true;
                }
                else
                    Column.LocalColumnAverage = 0;
                // вычисляем экстремумы по всем колонкам 
                // в окне данной окне обработки
                CommonProc.CheckMin(Column.LocalColumnMin, ref ColumnMan.OverallColumnMin);
                // A column with no successful values keeps its sentinels, which leave the overall
                // extremes unchanged.
                CommonProc.CheckMax(Column.LocalColumnMax, ref ColumnMan.OverallColumnMax);

                // The master extremes of each column feed the overall master range the same way.
                CommonProc.CheckMin(Column.LocalMasterColumnMin, ref ColumnMan.OverallMasterColumnMin);
                CommonProc.CheckMax(Column.LocalMasterColumnMax, ref ColumnMan.OverallMasterColumnMax);
            }

            // An overall extreme still at its sentinel after all columns means no value qualified,
            // and it becomes 0; e.g. with no master links at all the master range is 0 to 0.
            if (ColumnMan.OverallColumnMin >= double.MaxValue)
            {
                ColumnMan.OverallColumnMin = 0;
            }
            if (ColumnMan.OverallColumnMax <= double.MinValue)
            {
                ColumnMan.OverallColumnMax = 0;
            }
            if (ColumnMan.OverallMasterColumnMin >= double.MaxValue)
            {
                ColumnMan.OverallMasterColumnMin = 0;
            }
            if (ColumnMan.OverallMasterColumnMax <= double.MinValue)
            {
                ColumnMan.OverallMasterColumnMax = 0;
            }
        }

        public virtual void ReinitializeMapStructures()
        {
        }

        public virtual void CreateTopoArray()
        {
        }

        public virtual void TransformTopoArray()
        {
            // Takes map appearance settings for the current processing type and view mode, and
            // skips the transform when none are stored.
            var appearPar = Config.Data.ProcAppearPar.GetParameters<AppearanceParametersTopos>(this.WindowPar.ProcType, this.WindowPar.ViewMode);
            if (appearPar == null)
            {
                return;
            }

            TopoCon.SetAppearanceParams(appearPar);
            TopoCon.Transform();
        }

        public void OnProgressiveResolutionUpdate(object sender, EventArgs e)
        {
            // Handler that Leash attaches to TopoCon's progressive-resolution event; the
            // interpolation structure is rebuilt first, then values are reassigned, transformed
            // and rendered, and only when the active slice is a map slice with no error.
            this.TopoCon.ReinitializeInterpolationMapStructure(true);

            TopoProcessContainerSlice topoSlice = this.TopoCon.ActiveSlice as TopoProcessContainerSlice;
            if (topoSlice != null)
            {
                if(topoSlice.ErrorCode == EEG9ErrorCode.Success)
                {
                    this.AssignAllMapValues(topoSlice);
                    this.TransformTopoArray();
                    this.TopoCon.Render(this.TopoCon.ActiveSlice, 0);

                }
            }
        }

        /// <summary>
        /// Overridable hook that AssignAllMapValues calls for each interpolation map; it does
        /// nothing here.
        /// </summary>
        protected virtual void AssignInterpolationMapValues(TopoInterpolation topo)
        {

        }

        /// <summary>
        /// Overridable hook that AssignAllMapValues calls for each ligature map; it does nothing
        /// here.
        /// </summary>
        protected virtual void AssignLigatureMapValues(TopoLigature topo)
        {

        }

        protected virtual void AssignAllMapValues(TopoProcessContainerSlice Slice)
        {
            // A slice with no map structure, or whose structure reports an error, is left
            // untouched, its map flags included.
            if (Slice.MapStruct == null)
                return;

            if (Slice.MapStruct.ErrorCode == MapErrorCode.Success)
            {
                // In ligature views each edge of the calculator's list is cloned into a new list
                // on the slice, and a missing edge list sets the slice's list to null; without
                // advanced calculator parameters LigList is left as it was.
                if (Slice.Pars.ViewMode == GlobalProcessingViewMode.MapLigature)
                {
                    CalculatorBase CalcBase = this.ProcessMan.Processor as CalculatorBase;
                    if (CalcBase != null)
                    {
                        CalcParametersAdvanced Params = CalcBase.ActiveParams as CalcParametersAdvanced;
                        if (Params != null)
                        {
                            if (Params.EdgeList_old != null)
                            {
                                Slice.LigList = new List<EdgeParameters>();
                                foreach (EdgeParameters Edge in Params.EdgeList_old)
                                {
                                    Slice.LigList.Add((EdgeParameters)Edge.Clone());
                                }
                            }
                            else
                            {
                                Slice.LigList = null;
                            }
                        }
                    }
                }

                // Each map goes to the matching hook by its runtime type; a map of neither type
                // gets no values.
                foreach (TopoBase topo in Slice)
                {
                    TopoInterpolation topoInp = topo as TopoInterpolation;
                    if (topoInp != null)
                    {
                        this.AssignInterpolationMapValues(topoInp);
                    }
                    else
                    {
                        TopoLigature topoLig = topo as TopoLigature;
                        if (topoLig != null)
                        {
                            this.AssignLigatureMapValues(topoLig);
                        }
                    }
                    // Charged and Converted are cleared on every map of the slice after
                    // assignment, whether or not a hook ran for it.
                    topo.Charged = false;
                    topo.Converted = false;
                }
            }
        }

        /// <summary>
        /// Runs the per-slice assignment for every map slice; foreach casts each entry of
        /// Slice_List to TopoProcessContainerSlice, so an entry of another type would throw
        /// InvalidCastException.
        /// </summary>
        protected void AssignAllMapValues()
        {
            if (this.TopoCon != null)
            {
                foreach (TopoProcessContainerSlice Slice in this.TopoCon.Slice_List)
                {
                    AssignAllMapValues(Slice);
                }
            }
        }

        protected void RestructureTable()
        {
            // Table restructuring is skipped for windows that have no table container.
            if (this.TableCon != null)
            {
                this.TableCon.Restructure();
            }
        }

        /// <summary>
        /// Обновляет общие параметры воспроизведения процесса обработки информации,
        /// которые меняются в зависимости от настроек для текущего графического
        /// отображения информации.
        /// </summary>
        public virtual void UpdateTableAppearance()
        {
            // Same pattern as the chart and map transforms: table appearance is looked up by
            // processing type and current view mode, and nothing is applied when none is stored.
            var appearPar = Config.Data.ProcAppearPar.GetParameters<AppearanceParametersTables>(WindowPar.ProcType, WindowPar.ViewMode);
            if (appearPar == null)
            {
                return;
            }
            this.TableCon.SetAppearanceParams(appearPar);
        }


        /// <summary>
        /// Транслирует событие клика по чекбоксу строки таблицы.
        /// </summary>
        private void TableCon_RowCheckClicked(object sender, RowCheckClickedEventArgs e)
        {
            int Index = e.RowIndex;
            // Table rows map one to one onto LinkMan.List, so the row index is used as the link
            // index; rows outside that range are ignored.
            if ((Index >= 0) && (Index < this.LinkMan.List.Count))
            {
                ProcessingLink link = this.LinkMan.List[Index];
                // A row whose IsChecked is true becomes disabled and an unchecked one enabled.
                this.LinkMan.SetEnabledState(Index, !e.IsChecked);

                // Enabled ranges and averages depend on which links are enabled, so they are
                // recomputed before the table shows its new values.
                UpdateColumnMinMax();
                this.TableCon.UpdateValues();
            }
        }

        /// <summary>
        /// Устанавливает параметр графического отображения информации
        /// и выполняет все необходимые действия по перестроению данных
        /// с последующей отрисовкой изображения.
        /// </summary>
        /// <param name="Param">Параметр графического отображения информации.</param>
        /// <param name="Value">Значение параметра.</param>
        /// <param name="Update">Флаг необходимости перестроения данных.</param>
        public void SetAppearanceParameter(AppearanceParameter Param, int Value, bool Update)
        {
            // The graphics container follows the view mode, PlotCon for charts and TopoCon for
            // maps; the table mode leaves it null, so cases that need it do nothing there.
            GraphicProcessingContainer graphCon = null;
            if (WindowPar.ViewMode.IsCharts())
            {
                graphCon = this.PlotCon;
            }
            else if (WindowPar.ViewMode.IsTopos())
            {
                graphCon = this.TopoCon;
            }

            // Each case changes one setting and then calls Complex_Update with the update mode
            // that setting uses and refreshes menus or commands; a missing target makes the call
            // return before any update.
            switch (Param)
            {
                case AppearanceParameter.ShowBarSpace:
                case AppearanceParameter.ShowValues:
                    if (graphCon == null)
                    {
                        return;
                    }
                    graphCon.ChangeVisualFactor(Param, Value);
                    // For absolute maps a bar-space or value toggle causes a full layered rebuild,
                    // while other views only re-render.
                    if (WindowPar.ViewMode == GlobalProcessingViewMode.MapAbsolute)
                    {
                        this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.UpdateInfoPanel, false);
                    }
                    else
                    {
                        this.Complex_Update(ProcUpdateMode.RenderDisplay | ProcUpdateMode.UpdateInfoPanel, false);
                    }
                    form.UpdateSelectors(SelectorScope.ProcMenu);
                    break;
                // The amplitude index always goes to the plot container, even in a map view, and
                // is followed by a rebuild with a scroll-bar refit.
                case AppearanceParameter.AmplitudeIndex:
                    if (this.PlotCon == null)
                    {
                        return;
                    }
                    this.PlotCon.ChangeVisualFactor(Param, Value);
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.AdjustScrollBars | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateSelectors(SelectorScope.ProcMenu);
                    break;
                case AppearanceParameter.AmplitudeIndexX2:
                    if (graphCon == null)
                    {
                        return;
                    }
                    graphCon.ChangeVisualFactor(Param, Value);
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.AdjustScrollBars | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateSelectors(SelectorScope.ProcMenu);
                    break;
                case AppearanceParameter.InterpolationMode:
                    if (this.PlotCon == null)
                    {
                        return;
                    }
                    {
                        // These plot settings live on the active individual parameters of the
                        // window's active slice; that slice must be set, and a parameter set that
                        // is not a plot set makes the call a no-op.
                        IndividualParametersPlot inp = this.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars as IndividualParametersPlot;
                        if (inp == null)
                        {
                            return;
                        }
                        inp.InterpolationMode = Value;
                    }
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateCommands();
                    break;
                case AppearanceParameter.ContourMode:
                    if (this.PlotCon == null)
                    {
                        return;
                    }
                    {
                        IndividualParametersPlot inp = this.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars as IndividualParametersPlot;
                        if (inp == null)
                        {
                            return;
                        }
                        inp.ContourMode = Value;
                    }
                    // A contour change only re-renders, without rebuilding layers.
                    this.Complex_Update(ProcUpdateMode.RenderDisplay, false);
                    form.UpdateCommands();
                    break;
                case AppearanceParameter.RulerVerticalMode:
                    if (this.PlotCon == null)
                    {
                        return;
                    }
                    {
                        SubViewModePlotParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModePlotParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        // Any int converts to RulerMode, so Value must be one of its members; the
                        // same holds for the other enum casts below.
                        inp.RulerVerticalMode = (RulerMode)Value;
                    }
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateCommands();
                    break;
                case AppearanceParameter.FillMode:
                    if (this.PlotCon == null)
                    {
                        return;
                    }
                    {
                        IndividualParametersPlot inp = this.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars as IndividualParametersPlot;
                        if (inp == null)
                        {
                            return;
                        }
                        inp.FillMode = (PlotFillMode)Value;
                    }
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateSelectors(SelectorScope.ProcMenu | SelectorScope.ProcPanel);
                    break;
                case AppearanceParameter.TopoStyle:
                    if (this.TopoCon == null)
                    {
                        return;
                    }
                    {
                        SubViewModeTopoParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModeTopoParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        inp.Style = (MapStyle)Value;
                    }
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateCommands();
                    break;
                case AppearanceParameter.TopoElectrodeMode:
                    if (this.TopoCon == null)
                    {
                        return;
                    }
                    {
                        SubViewModeTopoParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModeTopoParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        inp.ElectrodeMode = Value;
                    }
                    this.Complex_Update(ProcUpdateMode.RenderDisplay, false);
                    form.UpdateCommands();
                    break;
                case AppearanceParameter.TopoGradientScaleMode:
                    if (this.TopoCon == null)
                    {
                        return;
                    }
                    {
                        SubViewModeTopoParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModeTopoParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        inp.GradientScaleMode = (SectionLayoutMode)Value;
                    }
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateCommands();
                    break;
                // Normalization is stored on the active sub-view parameters of the window's active
                // slice, and applies whether the view is charts or maps.
                case AppearanceParameter.NormMode:
                    if (graphCon == null)
                    {
                        return;
                    }
                    {
                        var viewMan = this.ActiveSlice.Pars.ActiveSubViewModePars;
                        if (viewMan == null)
                        {
                            return;
                        }
                        viewMan.NormMode = (NormalizationMode)Value;
                    }
                    this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateSelectors(SelectorScope.ProcMenu);
                    break;
                case AppearanceParameter.HighlightMaximum:
                    if (this.TableCon == null)
                    {
                        return;
                    }
                    {
                        // One value sets both the maximum and the minimum highlight, and only the
                        // table display is invalidated.
                        AppearanceParametersTables appearPar = this.TableCon.AppearPar;
                        appearPar.HighlightMaximum = Value;
                        appearPar.HighlightMinimum = Value;
                    }
                    this.Complex_Update(ProcUpdateMode.InvalidateDisplay | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateCommands();
                    break;
                case AppearanceParameter.ShowAverage:
                    if (this.TableCon == null)
                    {
                        return;
                    }
                    {
                        AppearanceParametersTables appearPar = this.TableCon.AppearPar;
                        appearPar.ShowAverage = Value;
                    }
                    this.Complex_Update(ProcUpdateMode.InvalidateDisplay | ProcUpdateMode.UpdateInfoPanel, false);
                    form.UpdateCommands();
                    break;
            }
        }

        /// <summary>
        /// Возвращает параметр графического отображения информации.
        /// </summary>
        /// <param name="Param">Параметр графического отображения информации.</param>
        /// <param name="Value">Значение параметра.</param>
        public void GetAppearanceParameter(AppearanceParameter Param, out int Value)
        {
            // Value starts at 0, which is also returned for a missing target; ShowBarSpace,
            // ShowValues, AmplitudeIndex, AmplitudeIndexX2, FillMode and NormMode are not read
            // here and fall to default, returning 0.
            Value = 0;
            switch (Param)
            {
                case AppearanceParameter.InterpolationMode:
                    {
                        // Plot and map settings are read from the window's active slice, which has
                        // to be set before these cases run.
                        IndividualParametersPlot inp = this.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars as IndividualParametersPlot;
                        if (inp == null)
                        {
                            return;
                        }
                        Value = inp.InterpolationMode;
                    }
                    break;
                case AppearanceParameter.ContourMode:
                    {
                        IndividualParametersPlot inp = this.ActiveSlice.Pars.ActiveSubViewModePars.ActiveIndPars as IndividualParametersPlot;
                        if (inp == null)
                        {
                            return;
                        }
                        Value = inp.ContourMode;
                    }
                    break;
                case AppearanceParameter.RulerVerticalMode:
                    {
                        SubViewModePlotParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModePlotParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        Value = (int)inp.RulerVerticalMode;
                    }
                    break;
                case AppearanceParameter.TopoStyle:
                    {
                        SubViewModeTopoParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModeTopoParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        Value = (int)(inp.Style);
                    }
                    break;
                case AppearanceParameter.TopoElectrodeMode:
                    {
                        SubViewModeTopoParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModeTopoParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        Value = (int)(inp.ElectrodeMode);
                    }
                    break;
                case AppearanceParameter.TopoGradientScaleMode:
                    {
                        SubViewModeTopoParameters inp = this.ActiveSlice.Pars.ActiveSubViewModePars as SubViewModeTopoParameters;
                        if (inp == null)
                        {
                            return;
                        }
                        Value = (int)(inp.GradientScaleMode);
                    }
                    break;
                case AppearanceParameter.HighlightMaximum:
                    {
                        if (this.TableCon == null)
                        {
                            return;
                        }
                        AppearanceParametersTables appearPar = this.TableCon.AppearPar;
                        Value = appearPar.HighlightMaximum;
                    }
                    break;
                case AppearanceParameter.ShowAverage:
                    if (this.TableCon == null)
                    {
                        return;
                    }
                    {
                        AppearanceParametersTables appearPar = this.TableCon.AppearPar;
                        Value = appearPar.ShowAverage;
                    }
                    break;
                default:
                    break;
            }
        }


        void IProcessingDockContent.SwitchAppearanceParameter(AppearanceParameter Param)
        {
            // Reads the current value and writes the alternative: the three enum settings flip
            // between two named members, e.g. a ruler in Values goes to Proportion and any other
            // mode to Values; every other parameter goes from 0 to 1 and from any non-zero value
            // to 0.
            int Value;
            this.GetAppearanceParameter(Param, out Value);

            switch (Param)
            {
                case AppearanceParameter.RulerVerticalMode:
                    Value = (Value == (int)RulerMode.Values) ? (int)RulerMode.Proportion : (int)RulerMode.Values;
                    break;
                case AppearanceParameter.TopoStyle:
                    Value = (Value == (int)MapStyle.IsoLines) ? (int)MapStyle.Full : (int)MapStyle.IsoLines;
                    break;
                case AppearanceParameter.TopoGradientScaleMode:
                    Value = (Value == (int)SectionLayoutMode.Uniform) ? (int)SectionLayoutMode.Nominal : (int)SectionLayoutMode.Uniform;
                    break;
                default:
                    Value = (Value == 0) ? 1 : 0;
                    break;
            }
            this.SetAppearanceParameter(Param, Value, true);
        }

        /// <summary>
        /// Возвращает информацию о состоянии интерактивности
        /// текущего окна.
        /// </summary>
        /// <returns>Возвращает True, если отображенная информация
        /// не содержит ошибок; в противном случае возвращает False.</returns>
        public virtual bool IsViewModeInteractive()
        {
            // Reports the error state of the container the view mode selects; any mode outside
            // charts, maps and the operational table, or a missing container, counts as not
            // interactive.
            if (this.WindowPar.ViewMode.IsCharts())
            {
                if (this.PlotCon != null)
                {
                    return this.PlotCon.ActiveSlice.ErrorCode == EEG9ErrorCode.Success;
                }
            }
            else if (this.WindowPar.ViewMode.IsTopos())
            {
                if (this.TopoCon != null)
                {
                    return this.TopoCon.ActiveSlice.ErrorCode == EEG9ErrorCode.Success;
                }
            }
            else if (this.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational)
            {
                if (this.TableCon != null)
                {
                    return this.TableCon.ErrorCode == EEG9ErrorCode.Success;
                }
            }
            return false;
        }

        /// <summary>
        /// Window-level active slice; in this class it is set only by ActivateViewModeParameters
        /// and is read by the appearance getters and setters.
        /// </summary>
        public ProcessContainerSlice ActiveSlice
        {
            get;
            protected set;
        }

        /// <summary>
        /// Вырабатывает методику правильного отображения графического
        /// представления информации.
        /// </summary>
        public virtual void ComplexUpdateRedraw(ProcUpdateMode mode)
        {
            // Shows only the container the view mode selects, hides the others and then draws it;
            // a missing container ends the call before the scroll bars are touched.
            GlobalProcessingViewMode ViewMode = this.WindowPar.ViewMode;
            //
            if (ViewMode == GlobalProcessingViewMode.TableOperational)
            {
                if (this.TableCon == null)
                {
                    return;
                }
                // Tables use neither dashboard, maps only the vertical one and charts both; the
                // vertical bar's visibility also decides the horizontal bar's aligner margin in
                // SetScrollBarsVisibility.
                this.SetScrollBarsVisibility(false, false);
                // Layout stays suspended while visibility flips, so the window is laid out once,
                // at ResumeLayout.
                this.SuspendLayout();
                this.TableCon.Visible = true;
                this.TableCon.BringToFront();
                if (this.TopoCon != null)
                {
                    this.TopoCon.Visible = false;
                }
                if (this.PlotCon != null)
                {
                    this.PlotCon.Visible = false;
                }
                if (this.TableCon.Visible)
                {
                    this.TableCon.Redraw();
                }
                this.ResumeLayout();
                // Focus moves to the table only when this window is the activated one, so
                // redrawing a window in the background leaves focus where it is.
                if (this.IsActivated)
                {
                    this.TableCon.Focus();
                }
            }
            else if (ViewMode.IsTopos())
            {
                if (this.TopoCon == null)
                {
                    return;
                }
                this.SetScrollBarsVisibility(false, true);
                this.SuspendLayout();
                this.panelHolder.Visible = true;
                this.TopoCon.Visible = true;
                this.TopoCon.BringToFront();
                if (this.TableCon != null)
                {
                    this.TableCon.Visible = false;
                }
                if (this.PlotCon != null)
                {
                    this.PlotCon.Visible = false;
                }
                this.ResumeLayout();
                // Measuring comes after ResumeLayout, so it sees the container's final size;
                // Render then draws the active slice, and the close-magnify button is shown only
                // while the active sub-view's magnify depth is above 0.
                this.TopoCon.Measure(this.TopoCon.ActiveSlice, MapProcessingMode.ForeColorOnly);
                this.TopoCon.Render(this.TopoCon.ActiveSlice, 0);
                this.TopoCon.buttonCloseMagnifyMode.Visible = this.TopoCon.ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth > 0;


                // Ligature maps hide the expression editor; other map modes place it where the
                // container reports, show it only when the container says it is visible, and start
                // the progressive timer.
                if(ViewMode == GlobalProcessingViewMode.MapLigature)
                {
                    if (ExprControl != null)
                    {
                        ExprControl.Visible = false;
                    }
                }
                else
                {

                    if (ExprControl != null)
                    {
                        if (this.TopoCon.ExpressionControlVisible)
                        {

                            ExprControl.Left = this.TopoCon.ExpressionControlLeft;
                            ExprControl.Top = this.TopoCon.ExpressionControlTop;
                        }

                        ExprControl.Visible = this.TopoCon.ExpressionControlVisible;

                    }

                    this.TopoCon.LaunchProgresiveTimer();
                }
            }
            else if (ViewMode.IsCharts())
            {
                if (this.PlotCon == null)
                {
                    return;
                }
                this.SetScrollBarsVisibility(true, true);
                this.SuspendLayout();
                this.panelHolder.Visible = true;
                this.PlotCon.Visible = true;
                this.PlotCon.BringToFront();
                if (this.TableCon != null)
                {
                    this.TableCon.Visible = false;
                }
                if (this.TopoCon != null)
                {
                    this.TopoCon.Visible = false;
                }
                this.ResumeLayout();

                // Gains of the active slice are validated before it is measured and rendered.
                this.PlotCon.ValidateGains(this.PlotCon.ActiveSlice);
                this.PlotCon.Measure(this.PlotCon.ActiveSlice, MapProcessingMode.ForeColorOnly);
                this.PlotCon.Render(this.PlotCon.ActiveSlice, 0);
                this.PlotCon.buttonCloseMagnifyMode.Visible = this.PlotCon.ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth > 0;
            }

            // Scroll bars are refit only when the mode includes AdjustScrollBars, and this runs
            // after the visible container has been measured and rendered.
            if ((mode & ProcUpdateMode.AdjustScrollBars) > 0)
            {
                this.UpdateScrollBars(DashboardUpdateMode.AdjustMaster |
                    DashboardUpdateMode.RenderAligner |
                    DashboardUpdateMode.RenderMaster |
                    DashboardUpdateMode.RenderSuperMaster);
            }
        }

        /// <summary>
        /// Вызывает обновление составных частей содержимого окна,
        /// которые зависят от того, какое подокно активно и какие
        /// оно содержит настройки.
        /// </summary>
        /// <param name="mode"></param>
        public virtual void Complex_Update_Dependent(ProcUpdateMode mode)
        {
        }


        /// <summary>
        /// Вызывает обновление составных частей содержимого окна.
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="UpdateDependent"></param>
        public virtual void Complex_Update(ProcUpdateMode mode, bool UpdateDependent = false)
        {
        }

        /// <summary>
        /// Обрабатывает событие вызова обновления содержимого графиков и карт.
        /// </summary>
        private void OnComplexUpdate(object sender, ParametricEventArgs e)
        {
            // Param carries the update mode boxed as an object; the cast unboxes it as uint, so a
            // Param boxed as any other type throws InvalidCastException. UpdateDependent keeps its
            // default of false.
            this.Complex_Update((ProcUpdateMode)(uint)e.Param);
        }

        /// <summary>
        /// Переводит связанное окно ЭЭГ на позицию начала текущего фрагмента обработки.
        /// </summary>
        protected void SyncChunkWithEEG(EEGWindow eegwindow, long ExpandedOffset)
        {
            // Nothing happens without an EEG window or a bound session, or when the offset is -1,
            // the value that stands for no position.
            if (eegwindow == null)
                return;
            if (ExpandedOffset == -1)
                return;
            Session sess = eegwindow.GetBoundSession();
            if (sess == null)
                return;
            // The chunk start is an offset on the expanded time line; the excluded intervals are
            // taken out of it, and the EEG window is given the collapsed offset.
            long CollapsedOffset = sess.Depository.ExcludeIntervalList.GetCollapsedOffset(ExpandedOffset);
            ViewOperationEx ExItem = ViewOperationEx.Navigation_WholeIntervalValid;
            eegwindow.FirePerformViewOperation(ExItem, 0, CollapsedOffset, true);       // соответствует ExItem,BeginTicks,EndTicks
        }


        /// <summary>
        /// Включает/выключает видимость полос прокруток.
        /// </summary>
        /// <param name="HorizontalVisible">Флаг активности горизонтальной полосы прокрутки.</param>
        /// <param name="VerticalVisible">Флаг активности вертикальной полосы прокрутки.</param>
        protected void SetScrollBarsVisibility(bool HorizontalVisible, bool VerticalVisible)
        {
            // The horizontal bar's AlignerMargin tracks whether the vertical bar ended up visible;
            // e.g. going from maps, with only the vertical bar shown, to tables, with neither,
            // turns it from true to false and rebuilds the horizontal bar, while repeated calls
            // with the same state rebuild nothing.
            bool OldAlignerAllowed = false;
            if (this.DashboardScrollBarV != null)
            {
                this.DashboardScrollBarV.Visible = VerticalVisible;
                OldAlignerAllowed = this.DashboardScrollBarV.Visible;
            }
            if (this.DashboardScrollBarH != null)
            {
                this.DashboardScrollBarH.Visible = HorizontalVisible;
                if (this.DashboardScrollBarH.Pars.AlignerMargin != OldAlignerAllowed)
                {
                    this.DashboardScrollBarH.Pars.AlignerMargin = OldAlignerAllowed;
                    RebuildHorizontalDashboard();
                    // The bar built anew is laid out at its next rendering, over the bounds the
                    // measured view gives it, as a new bar is at its first: else its scroller
                    // stays disabled, with no slider.
                    this.DashboardScrollBarH.DestroyShadow();
                }
                // The bottom panel follows the horizontal bar, so hiding the bar also frees its
                // strip of the window.
                this.panelScrollBarHorizontal.Visible = HorizontalVisible;
            }
        }

        /// <summary>
        /// Возвращает границы области видимости
        /// текущего представления информации.
        /// </summary>
        public ScrollPositionBoundsDual GetScrollBoundsDual(bool Horizontal)
        {
            // In table mode, or without the matching container, the bounds are returned at their
            // defaults.
            ScrollPositionBoundsDual Bounds = new ScrollPositionBoundsDual();
            GraphicProcessingContainer graphCon = null;

            if (this.WindowPar.ViewMode.IsCharts())
            {
                graphCon = this.PlotCon;
            }
            else if (this.WindowPar.ViewMode.IsTopos())
            {
                graphCon = this.TopoCon;
            }
            if (graphCon != null)
            {
                int length = 0;
                // Begin is the slice's scroll offset and End adds the visible size of the
                // container; e.g. a 400-wide chart with a 1200-wide scroll area scrolled to 300
                // gives Overall 1200, Begin 300 and End 700.
                if (Horizontal)
                {
                    length = graphCon.Width;
                    Bounds.Overall = graphCon.ActiveSlice.ScrollAreaWidth;
                    Bounds.Begin = graphCon.ActiveSlice.ScrollAreaLeft;
                    Bounds.End = Bounds.Begin + length;
                }
                else
                {
                    length = graphCon.Height;
                    Bounds.Overall = graphCon.ActiveSlice.ScrollAreaHeight;
                    Bounds.Begin = graphCon.ActiveSlice.ScrollAreaTop;
                    Bounds.End = Bounds.Begin + length;
                }
            }
            return Bounds;
        }


        /// <summary>
        /// Устанавливает границы области видимости
        /// текущего представления информации.
        /// </summary>
        protected override void UpdateScrollBars(DashboardUpdateMode Mode)
        {
            // Every existing dashboard gets fresh master bounds before it renders with the
            // requested mode, whether or not it is visible.
            if (DashboardScrollBarH != null)
            {
                ScrollPositionBoundsDual Bounds = this.GetScrollBoundsDual(true);
                this.DashboardScrollBarH.SetMasterBounds(Bounds);
                this.DashboardScrollBarH.Render(Mode);
            }

            if (DashboardScrollBarV != null)
            {
                ScrollPositionBoundsDual Bounds = this.GetScrollBoundsDual(false);
                this.DashboardScrollBarV.SetMasterBounds(Bounds);
                this.DashboardScrollBarV.Render(Mode);
            }
        }

        /// <summary>
        /// Выполняет действия по изменению положения горизонтальной полосы прокрутки.
        /// </summary>
        public virtual void OnScrollHorizontalStatusChanged(object sender, ScrollStatusChangeEventArgs e)
        {
            // Acts only while the scroll is in progress: the dashboard's Begin is truncated to
            // int, stored as the active slice's left offset, and a plain re-render follows without
            // rebuilding layers or refitting the bars.
            if (e.Status.InProgress())
            {
                if (this.WindowPar.ViewMode.IsCharts())
                {
                    if (this.PlotCon != null)
                    {
                        this.PlotCon.ActiveSlice.ScrollAreaLeft = (int)e.Begin;
                        this.Complex_Update(ProcUpdateMode.RenderDisplay, false);
                    }
                }
                else if (this.WindowPar.ViewMode.IsTopos())
                {
                    if (this.TopoCon != null)
                    {
                        this.TopoCon.ActiveSlice.ScrollAreaLeft = (int)e.Begin;
                        this.Complex_Update(ProcUpdateMode.RenderDisplay, false);
                    }
                }
            }
        }

        /// <summary>
        /// Выполняет действия по изменению положения вертикальной полосы прокрутки.
        /// </summary>
        public virtual void OnScrollVerticalStatusChanged(object sender, ScrollStatusChangeEventArgs e)
        {
            // Same as the horizontal handler, writing the active slice's ScrollAreaTop instead.
            if (e.Status.InProgress())
            {
                if (this.WindowPar.ViewMode.IsCharts())
                {
                    if (this.PlotCon != null)
                    {
                        this.PlotCon.ActiveSlice.ScrollAreaTop = (int)e.Begin;
                        this.Complex_Update(ProcUpdateMode.RenderDisplay, false);
                    }
                }
                else if (this.WindowPar.ViewMode.IsTopos())
                {
                    if (this.TopoCon != null)
                    {
                        this.TopoCon.ActiveSlice.ScrollAreaTop = (int)e.Begin;
                        this.Complex_Update(ProcUpdateMode.RenderDisplay, false);
                    }
                }
            }
        }

        /// <summary>
        /// Обрабатывает событие запроса пользователя о раскрытии контекстного
        /// меню и выполняет его пересылку обработчику своего родителя —
        /// окна документа.
        /// </summary>
        private void OnContextMenu(object sender, ParametricEventArgs e)
        {
            // Sender and event arguments are not used; the form's context manager builds the menu
            // for this window.
            this.form.ContextMan.ShowProcessingContextMenu(this);
        }

        #region IPublishable Members

        public override string GetWindowCaption()
        {
            return "PROC";
        }

        public override string GetWindowContentsCaption()
        {
            return "Proc";
        }

        public override string GetWindowContentsDescription(WindowDescriptionParameters DescPar)
        {
            string infoViewMode = "";
            // The scheme part names the sub-view for ChartImpedance and the two map modes and
            // gives a fixed localized string for tables; other chart modes add no scheme text.
            if ((DescPar & WindowDescriptionParameters.Scheme) > 0)
            {
                switch (this.WindowPar.ViewMode)
                {
                    case GlobalProcessingViewMode.ChartImpedance:
                        if (PlotCon != null)
                        {
                            infoViewMode = PlotCon.GetSubViewModeDescription();
                        }
                        break;
                    case GlobalProcessingViewMode.MapAbsolute:
                    case GlobalProcessingViewMode.MapLigature:
                        if (TopoCon != null)
                        {
                            infoViewMode = TopoCon.GetSubViewModeDescription();
                        }
                        break;
                    case GlobalProcessingViewMode.TableOperational:
                        infoViewMode = Strings.Processing_ViewMode_Tables;
                        break;

                }
            }

            // The value mode, normalization and asymmetry entries are collected only when their
            // flag is requested and the window has that option set.
            List<String> modeList = new List<string>();
            String infoValueMode = "";
            if ((DescPar & WindowDescriptionParameters.ValueMode) > 0)
            {
                switch (this.WindowPar.AlternateValueMode)
                {
                    case GlobalValueProcessingMode.AlternatePower:
                        infoValueMode = Strings.Processing_ValueMode_Power;
                        break;
                    case GlobalValueProcessingMode.AlternateAmplitude:
                        infoValueMode = Strings.Processing_ValueMode_Amplitude;
                        break;
                    case GlobalValueProcessingMode.AlternateSqrtAmplitude:
                        infoValueMode = Strings.Processing_ValueMode_SqrtAmplitude;
                        break;
                }
                if (!string.IsNullOrEmpty(infoValueMode))
                {
                    modeList.Add(infoValueMode);
                }
            }

            string infoNormalization = "";
            if (((DescPar & WindowDescriptionParameters.ValueNorm) > 0) && (this.WindowPar.ValueNormMode != NormalizationMode.None))
            {
                infoNormalization = Strings.Processing_ValueMode_Normalization;
                modeList.Add(infoNormalization);
            }

            String infoAsymmetry = "";
            if (((DescPar & WindowDescriptionParameters.Asymmetry) > 0) && this.WindowPar.Asymmetry)
            {
                infoAsymmetry = Strings.Processing_ValueMode_Asymmetry;
                modeList.Add(infoAsymmetry);
            }
            // The result is the scheme, one space, then the entries separated by commas, e.g.
            // scheme S with power and normalization gives S followed by the power and
            // normalization strings; with no scheme the space is left out.
            StringBuilder fullDescription = new StringBuilder();
            if (!string.IsNullOrEmpty(infoViewMode))
            {
                fullDescription.Append(infoViewMode);
            }
            if (modeList.Count > 0)
            {
                if (fullDescription.Length > 0)
                {
                    fullDescription.Append(" ");
                }

                for (int i = 0; i < modeList.Count; i++)
                {
                    fullDescription.Append(modeList[i]);
                    if (i < modeList.Count - 1)
                    {
                        fullDescription.Append(", ");
                    }
                }
            }
            return fullDescription.ToString();
        }


        public override string GetWindowDetailedDescription()
        {
            // Only calculator processors supply a detailed description, built from all sections of
            // their active parameters; any other processor gives an empty string.
            if (ProcessMan.Processor != null)
            {
                CalculatorBase calcProc = ProcessMan.Processor as CalculatorBase;
                if (calcProc != null)
                {
                    return calcProc.ActiveParams.GetDescription(ObjectDescriptionFormat.AllSections);
                }
            }
            return "";
        }

        public override ProcessedSessionParameters GetSessionParameters()
        {
            // Without a process manager there are no session parameters, and null is returned.
            if (ProcessMan != null)
                return ProcessMan.SessionPar;
            return null;
        }


        /// <summary>
        /// Завершает инициализацию панели обратной связи текущей команды.
        /// </summary>
        protected override void UpdateInfoPanel()
        {
            // The base update runs first; with the info panel enabled the panel is shown at height
            // 30 and its labels are filled from the description methods above, otherwise it is
            // hidden.
            base.UpdateInfoPanel();

            if (InfoPanelEnabled)
            {
                this.panelInfo.Visible = true;
                int newHeightForInformationPanel = 30;
                // Height is set only when it is not already 30.
                if (this.panelInfo.Height != newHeightForInformationPanel)
                {
                    this.panelInfo.Height = newHeightForInformationPanel;
                }

                String viewMode = GetWindowContentsCaption();
                String descr = GetWindowContentsDescription(WindowDescriptionParameters.Scheme);
                string enabled = GetWindowContentsDescription(WindowDescriptionParameters.ProcessingOptions);

                // The processing line reads as caption, colon, scheme, followed by the
                // processing-options description in parentheses when that is not empty.
                string procInfo = viewMode + ": " + descr;
                if (!string.IsNullOrEmpty(enabled))
                {
                    procInfo = procInfo + " (" + enabled + ")";
                }
                labelProcInfo.Text = procInfo;
                String detailDesc = GetWindowDetailedDescription();
                this.labelDetails.Text = detailDesc;

                StringBuilder sbTimeInfo = new StringBuilder();
                var session = this.GetBoundSession();
                // The time line starts with the probe description of the initial process intervals
                // of the bound session.
                sbTimeInfo.Append(DataProcessManager.GetProbesDescription(session, this.ProcessMan.InitialProcessIntervalList));

                string timeInterval = this.GetTimeIntervalDescription();
                // A time interval of "-" is treated like an empty one and adds nothing.
                if (!string.IsNullOrEmpty(timeInterval) && timeInterval != "-")
                {
                    sbTimeInfo.AppendFormat(" {0} {1}", Strings.Processing_ProcessedInterval, timeInterval);
                }
                labelTime.Text = sbTimeInfo.ToString();

                this.labelTime.ScreenTip.Text = this.GetIntervalStatistics(true);
            }
            else
            {
                this.panelInfo.Visible = false;
            }
        }

        public override void ShowMore(bool UpdateEnabled)
        {
            // The toggle button decides the state: its pressed state is copied into the layout,
            // and the icon and the visibility of the details label and settings button follow it;
            // UpdateEnabled adds a full rebuild with scroll-bar refit.
            this.WindowPar.ShowMoreEnabled = this.toggleButtonMore.Pressed;
            this.toggleButtonMore.DefaultSmallImage = this.WindowPar.ShowMoreEnabled ? Properties.Resources.MoreMinus_9 : Properties.Resources.MorePlus_9;

            this.labelDetails.Visible = this.WindowPar.ShowMoreEnabled;
            this.buttonSettings.Visible = this.WindowPar.ShowMoreEnabled;
            if (UpdateEnabled)
            {
                this.Complex_Update(ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.AdjustScrollBars | ProcUpdateMode.UpdateInfoPanel, false);
            }
        }

        public override bool IsPublishAvailable(PublishTarget Target)
        {
            // Same rule as IsViewModeInteractive: publishing needs the selected container with no
            // error, and Target is not consulted.
            if (this.WindowPar.ViewMode.IsCharts())
            {
                if (this.PlotCon != null)
                {
                    return this.PlotCon.ActiveSlice.ErrorCode == EEG9ErrorCode.Success;
                }
            }
            else if (this.WindowPar.ViewMode.IsTopos())
            {
                if (this.TopoCon != null)
                {
                    return this.TopoCon.ActiveSlice.ErrorCode == EEG9ErrorCode.Success;
                }
            }
            else if (this.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational)
            {
                if (this.TableCon != null)
                {
                    return this.TableCon.ErrorCode == EEG9ErrorCode.Success;
                }
            }
            return false;
        }

        public PublishDataFormat GetValidatedDataForm(GlobalProcessingViewMode GlobalViewMode, PublishTarget Target, PublishDataFormat DataForm)
        {
            // An unnamed request takes each target's default and other requests pass through; for
            // charts and maps RTF defaults to picture and turns a numeric request into Unnamed,
            // which PublishCurrentView_Dump skips. Tables default to numeric on every target, and
            // other view modes return DataForm unchanged.
            PublishDataFormat result = DataForm;

            var viewMode = GlobalViewMode;
            switch (viewMode)
            {
                case GlobalProcessingViewMode.ChartImpedance:
                case GlobalProcessingViewMode.MapAbsolute:
                case GlobalProcessingViewMode.MapLigature:
                    switch (Target)
                    {
                        case PublishTarget.RTF:
                            if (DataForm == PublishDataFormat.Unnamed)
                            {
                                result = PublishDataFormat.Picture;
                            }
                            if (DataForm == PublishDataFormat.Numeric)
                            {
                                result = PublishDataFormat.Unnamed;
                            }
                            break;
                        case PublishTarget.Clipboard:
                            if (DataForm == PublishDataFormat.Unnamed)
                            {
                                result = PublishDataFormat.Picture;
                            }
                            break;
                        case PublishTarget.ExcelXml:
                            if (DataForm == PublishDataFormat.Unnamed)
                            {
                                result = PublishDataFormat.Numeric;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case GlobalProcessingViewMode.TableOperational:
                    switch (Target)
                    {
                        case PublishTarget.RTF:
                            if (DataForm == PublishDataFormat.Unnamed)
                            {
                                result = PublishDataFormat.Numeric;
                            }
                            break;
                        case PublishTarget.Clipboard:
                            if (DataForm == PublishDataFormat.Unnamed)
                            {
                                result = PublishDataFormat.Numeric;
                            }
                            break;
                        case PublishTarget.ExcelXml:
                            if (DataForm == PublishDataFormat.Unnamed)
                            {
                                result = PublishDataFormat.Numeric;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
            }
            return result;
        }

        protected void PublishCurrentProcessingViewMode_Dump(PublishDump Dump, PublishProcessingViewMode Mode, PublishDataFormat DataForm)
        {
            // Switches the window to the mode being published, redraws it and writes that view
            // into the dump; WindowPar.ViewMode keeps the last published mode, and PostProcess
            // refreshes the display afterwards.
            GraphicProcessingContainer graphCon = null;
            GlobalProcessingViewMode viewMode = Mode.GlobalViewMode;
            switch (viewMode)
            {
                case GlobalProcessingViewMode.TableOperational:
                    if (TableCon != null)
                    {
                        WindowPar.ViewMode = Mode.GlobalViewMode;

                        Complex_Update(ProcUpdateMode.InvalidateDisplay | ProcUpdateMode.BuildLayeredPresentation, false);
                        // A table is not published as a picture: a message box is shown and
                        // nothing is written to the dump.
                        if (DataForm == PublishDataFormat.Picture)
                        {
                            MessageBox.Show("Publishing table as picture is not yet supported");
                            return;
                        }
                        if (DataForm == PublishDataFormat.Numeric)
                        {
                            int pictureIndex = 1;
                            if (Dump.Target == PublishTarget.RTF)
                            {
                                int header_row_index = -1;
                                StringBuilder table = TableCon.GetTableTextPresentation(Dump.Target, Dump.Params.GetMeasureUnitsInColumn(Dump.Target), Dump.TableHeaderEnabled, ref pictureIndex, ref header_row_index);

                                TableLayoutDescription tld = Dump.rtf.GetStandardTableLayout();
                                // A header row reported at an index above 0 gets shaded borders
                                // and centered text, in the layout row one past the table's header
                                // index.
                                if (header_row_index > 0)
                                {
                                    tld.AddRowLayout(new RowLayout()
                                    {
                                        Index = header_row_index + 1,
                                        TopBorderWidth = RTFFile.BORDER_WIDTH_SHADED_CELL,
                                        BottomBorderWidth = RTFFile.BORDER_WIDTH_SHADED_CELL,
                                        Shading = RTFFile.CELL_SHADING_HEADER,
                                        TextAlign = TextAlign.Center,
                                    });
                                }

                                // Both sub-table limits are RTFFile.MAX_COLS_IN_TABLE, with 5 as
                                // the minimum column count for the last sub-table; WriteTableSmart
                                // applies them.
                                RTFFile.TableFormat tf = new RTFFile.TableFormat()
                                {
                                    max_cols_in_subtable = RTFFile.MAX_COLS_IN_TABLE,
                                    min_cols_to_use_subtables = RTFFile.MAX_COLS_IN_TABLE,
                                    min_cols_in_last_subtable = 5
                                };

                                Dump.rtf.WriteTableSmart(table.ToString(), tld, tf);
                                return;
                            }
                            else
                            {
                                // Targets other than RTF get the same table text appended to the
                                // dump as plain text.
                                int header_row_index = -1;
                                StringBuilder table = TableCon.GetTableTextPresentation(Dump.Target, Dump.Params.GetMeasureUnitsInColumn(Dump.Target), Dump.TableHeaderEnabled, ref pictureIndex, ref header_row_index);
                                Dump.AddText(table);
                                return;
                            }

                        }


                    }

                    break;
                default:
                    graphCon = null;
                    WindowPar.ViewMode = Mode.GlobalViewMode;
                    // Charts and maps store the published sub-view mode in WindowPar before
                    // updating, so the measured view is the one being published; other modes leave
                    // graphCon null and write nothing.
                    if (Mode.GlobalViewMode.IsCharts())
                    {
                        this.WindowPar.PlotSubViewMode = Mode.SubViewMode;
                        Complex_Update(ProcUpdateMode.InvalidateDisplay | ProcUpdateMode.BuildLayeredPresentation, false);
                        this.PlotCon.ValidateGains(this.PlotCon.ActiveSlice);
                        this.PlotCon.Measure(this.PlotCon.ActiveSlice, MapProcessingMode.ForeColorOnly);
                        graphCon = PlotCon;
                    }
                    else if (Mode.GlobalViewMode.IsTopos())
                    {
                        this.WindowPar.TopoSubViewMode = Mode.SubViewMode;
                        Complex_Update(ProcUpdateMode.InvalidateDisplay | ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.BuildScrollArea, false);
                        this.TopoCon.Measure(this.TopoCon.ActiveSlice, MapProcessingMode.ForeColorOnly);
                        graphCon = TopoCon;
                    }
                    if (graphCon != null)
                    {
                        if (DataForm == PublishDataFormat.Picture)
                        {
                            if (Dump.Target == PublishTarget.RTF)
                            {
                                // The paste handler is attached only for RTF and is detached right
                                // after GetPicturePresentation, so it stays on the container only
                                // during this call.
                                graphCon.EventPastePicture += new TransferRectEventHandler(Dump.OnPastePicture);
                            }
                            Dump.ResetPictureIndex();
                            bool res = graphCon.GetPicturePresentation(ref Dump.Bmp);
                            if (!res)
                            {
                                // A failed picture leaves a PictureError code on the dump; the
                                // method still goes on to detach the handler.
                                Dump.ErrorCode = PublishErrorCode.PictureError;
                            }
                            if (Dump.Target == PublishTarget.RTF)
                            {
                                graphCon.EventPastePicture -= new TransferRectEventHandler(Dump.OnPastePicture);
                            }
                        }
                        else if (DataForm == PublishDataFormat.Numeric)
                        {
                            // Numeric output adds the container's text for index 0; for RTF the
                            // dump's whole collected text is then written into the RTF file.
                            Dump.AddText(graphCon.GetTextPresentation(0));
                            if (Dump.Target == PublishTarget.RTF)
                            {
                                if (Dump.HasText)
                                {
                                    Dump.rtf.WriteString(Dump.WholeText.ToString());
                                }
                            }
                        }
                    }
                    break;
            }
        }

        protected virtual PublishDataFormat PublishCurrentView_Dump(PublishDump Dump)
        {
            PublishDataFormat result = PublishDataFormat.Unnamed;

            // Publishes each requested view mode in list order and returns the last validated
            // format; modes whose validated format is Unnamed are skipped, and with none left the
            // result is Unnamed.
            for (int i = 0; i < Dump.ProcessingViewModeList.Count; i++)
            {
                PublishProcessingViewMode Mode = Dump.ProcessingViewModeList[i];
                var currentDataForm = GetValidatedDataForm(Mode.GlobalViewMode, Dump.Target, Dump.DataFormat);
                if (currentDataForm != PublishDataFormat.Unnamed)
                {
                    result = currentDataForm;
                    // Publishing works on controls, so off the UI thread each mode is marshalled
                    // with Invoke, which blocks until it finishes before the next mode starts.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            this.PublishCurrentProcessingViewMode_Dump(Dump, Mode, currentDataForm);
                        }));
                    }
                    else
                    {
                        this.PublishCurrentProcessingViewMode_Dump(Dump, Mode, currentDataForm);
                    }
                    if (Dump.Target == PublishTarget.RTF)
                    {
                        // RTF output gets a plain paragraph break between consecutive published
                        // modes, but not after the last one.
                        if (i < Dump.ProcessingViewModeList.Count - 1)
                        {
                            Dump.rtf.WriteString("{\\par\\plain }", applyFormat: true, formatType: 1);
                        }
                    }
                }
            }
            return result;

        }

        PublishDataFormat IPublishable.PublishTo(PublishDump Dump)
        {
            // The constant flag always enables this: the calling thread's culture and UI culture
            // are set to the configured culture, so numbers and localized strings in the export
            // follow it.
            bool enableExportInCurrentCulture = true;
            if (enableExportInCurrentCulture)
            {
                Thread.CurrentThread.CurrentCulture = Config.Data.CurrentCultureInfo;
                Thread.CurrentThread.CurrentUICulture = Config.Data.CurrentCultureInfo;
            }

            if (Dump.rtf != null)
            {
                // The RTF writer gets GetCellContent as its cell callback, which supplies legend
                // signs for band columns.
                Dump.rtf.GetCellContent = new GetRTFFileCellContext(GetCellContent);
            }
            if (Dump.ProcessingViewModeList == null)
            {
                Dump.ProcessingViewModeList = new List<PublishProcessingViewMode>();
            }
            // With no modes requested, the current view mode is published with its matching
            // sub-view; the table mode uses GlobalSubViewMode.Unknown.
            if (Dump.ProcessingViewModeList.Count == 0)
            {
                var subViewMode = GlobalSubViewMode.Unknown;
                if (WindowPar.ViewMode.IsCharts())
                {
                    subViewMode = WindowPar.PlotSubViewMode;
                }
                else if (WindowPar.ViewMode.IsTopos())
                {
                    subViewMode = WindowPar.TopoSubViewMode;
                }
                Dump.ProcessingViewModeList.Add(new PublishProcessingViewMode(WindowPar.ViewMode, subViewMode));
            }
            return PublishCurrentView_Dump(Dump);
        }

        void IPublishable.PostProcess()
        {
            // After publishing has switched and redrawn views, the display is remeasured and every
            // selector scope except the upper and analyzer panels is refreshed.
            this.Complex_Update(ProcUpdateMode.CalculateDisplayDimension | ProcUpdateMode.AdjustScrollBars | ProcUpdateMode.UpdateInfoPanel, false);
            form.UpdateSelectors(SelectorScope.All & ~SelectorScope.UpperPanel & ~SelectorScope.AnalyzerPanel);
        }

        public StringBuilder GetText()
        {
            StringBuilder result = new StringBuilder();
            result.Append("PROC IN TEXT FORM");
            return result;
        }
        public StringBuilder GetCellContent(RTFFile rtf, string Text, int Col, int Row)
        {
            StringBuilder result = new StringBuilder();
            ProcessingColumnBand column = null;
            int aIndex = 0;
            // Col counts enabled columns from 1 and skips disabled ones, e.g. with A enabled, B
            // disabled and C enabled, Col 2 selects C; Text and Row are not used.
            foreach (ProcessingColumnNumeric aColumn in ColumnMan.List)
            {
                if (aColumn.EnabledState.IsEnabled())
                {
                    if (aIndex + 1 == Col)
                    {
                        column = aColumn as ProcessingColumnBand;
                        break;
                    }
                    aIndex++;
                }
            }
            // A column that is not found, or is not a band column, yields an empty cell.
            if (column == null)
            {
                return (result);
            }
            result.Append(rtf.GetLegendSign(10,
                                            column.Color.ToColor()));
            return result;
        }

        PublishParametersType IPublishable.GetPublishParametersType()
        {
            // Picks the parameter set by processing type, with separate table and chart variants
            // depending on whether the view mode is the operational table; Synchro always uses its
            // table set, and any other type gets None.
            switch (this.WindowPar.ProcType)
            {
                case ProcessingType.Spectral: if (this.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational) { return PublishParametersType.Processing_Spectral_Table_Parameters; } else { return PublishParametersType.Processing_Spectral_Chart_Parameters; }
                case ProcessingType.Correlation: if (this.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational) { return PublishParametersType.Processing_Correlation_Table_Parameters; } else { return PublishParametersType.Processing_Correlation_Chart_Parameters; }
                case ProcessingType.Synchro: return PublishParametersType.Processing_Synchronization_Tables;
                case ProcessingType.RSR: if (this.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational) { return PublishParametersType.Processing_Rsr_Table_Parameters; } else { return PublishParametersType.Processing_Rsr_Chart_Parameters; }
                case ProcessingType.Coherence: if (this.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational) { return PublishParametersType.Processing_Coherence_Table_Parameters; } else { return PublishParametersType.Processing_Coherence_Chart_Parameters; }
                case ProcessingType.Impedance: if (this.WindowPar.ViewMode == GlobalProcessingViewMode.TableOperational) { return PublishParametersType.Processing_Impedance_Table_Parameters; } else { return PublishParametersType.Processing_Impedance_Chart_Parameters; }
            }
            return PublishParametersType.None;
        }

        #endregion


        /// <summary>
        /// Очищает ресурсы, используемые окном.
        /// </summary>
        /// <param name="disposing">Значение True, если управляемый
        /// ресурс должен быть высвобожден; в противном случае — значение false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only when disposing is true; the base
            // Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows.

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProcessingWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.ClientSize = new System.Drawing.Size(786, 547);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "ProcessingWindow";
            this.Text = "ProcessingWindow";
            this.Resize += new System.EventHandler(this.ProcessingWindow_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
