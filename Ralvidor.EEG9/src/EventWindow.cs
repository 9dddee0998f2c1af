/*
 * Shows a dockable panel that lists the events of the session bound to the active EEG window in a
 * sortable grid, with checkboxes that filter the list by event kind. UpdateState compares the
 * window's input and review flags and its visibility with the stored ones, then rebuilds the list
 * from the depository, clears it or leaves it. Depository notifications go to
 * DoDepositoryStateChanged, which changes only the rows of the affected occurrence; while input
 * runs, additions are queued and a one-second timer drains them. EEGEventSet holds every row in
 * RawSet and shows the filtered, sorted subset, and EEGEvent caches one row's display values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Ralvidor.GARLARAView;
using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.Essentials;
using Ralvidor.Media;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.EEG9.Properties;
using Elegant.Ui;
using Ralvidor.Parameters;

using NLog;

using AbsoluteTimeCalculationMode = Ralvidor.ObsaNor.Session.TimeRetrieveCalculationMode;
using AbsoluteTimeTicksMode = Ralvidor.ObsaNor.Session.TimeRetrieveTicksMode;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Subscribes to the document form's DepositoryStateChanged in InitControls and unsubscribes in
    /// OnClosed, so it reacts to depository changes only while its controls exist and the window is
    /// open.
    /// </summary>
    class EventWindow : DockableForm
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Tells EEGEventSet.Create how to build the list. All takes every occurrence. Input and
        /// Review keep only occurrences whose input or review offset lies inside the recorded
        /// range. InitInput matches neither branch in Create, so it yields an empty list. None and
        /// Reset never reach Create: UpdateState leaves the list as it is for None and clears it
        /// for Reset.
        /// </summary>
        private enum EventSetUpdateMode
        {
            None = 0,
            InitInput,
            Input,
            Review,
            All,
            Reset
        }

        /// <summary>
        /// Bit flags, so one filter value can admit several kinds. The stim and epoch checkboxes
        /// each carry two bits, e.g. PhotoStim | PhonoStim = 0x18, and All is 0x1FF. Rows hold a
        /// single bit, except video stimulations that keep the combined 0x18.
        /// </summary>
        public enum EventType
        {
            None = 0x0, // 0b 0000 0000 : 0 
            Probe = 0x1,  // 0b 0000 0001 : 1 
            Label = 0x2,  // 0b 0000 0010 : 2
            Artifact = 0x4,   // 0b 0000 0100 : 4 
            PhotoStim = 0x8,  // 0b 0000 1000 : 8 
            PhonoStim = 0x10,  // 0b 0001 0000 : 16
            BeginEpoch = 0x20,  // 0b 0010 0000 : 32 
            EndEpoch = 0x40,   // 0b 0100 0000 : 64 
            Error = 0x80,      // 0b 1000 0000 : 128
            ExtEvent = 0x100,     // 1 0000 0000  : 256,
            All = (Probe | Label | Artifact | PhotoStim | PhonoStim | BeginEpoch | EndEpoch | Error | ExtEvent),
        }

        /// <summary>
        /// Session the rows were built from. UpdateState sets it and CleanUp clears it, so handlers
        /// can find it null before a document is bound or after a reset.
        /// </summary>
        private Session session;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView eventsGridView;
        private Elegant.Ui.ContextMenu contextMenu;
        private Elegant.Ui.Button contextMenuEditButton;
        private Elegant.Ui.Button contextMenuDeleteButton;
        private Elegant.Ui.SplitContainer splitContainer;
        private Elegant.Ui.CheckBox allEventsCheckBox;
        private Elegant.Ui.CheckBox probesCheckBox;
        private Elegant.Ui.CheckBox labelsCheckBox;
        private Elegant.Ui.CheckBox artifactsCheckBox;
        private Elegant.Ui.CheckBox stimCheckBox;
        private Elegant.Ui.CheckBox epochCheckBox;
        private Elegant.Ui.CheckBox errorCheckBox;
        private Elegant.Ui.Separator separator;
        private Elegant.Ui.CheckBox extEventCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn colColor;
        private System.Windows.Forms.DataGridViewTextBoxColumn colColor2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEventName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEventTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDuration;

        /// <summary>
        /// Starts as an empty set, so handlers that touch RawSet or the filtered view before the
        /// first rebuild find a list rather than null. Each UpdateEventSet(EventSetUpdateMode)
        /// replaces it with a new set.
        /// </summary>
        private EEGEventSet eventSet = new EEGEventSet(Enumerable.Empty<EEGEvent>());

        /// <summary>
        /// Kind checkboxes whose Tag holds their EventType bits; EventFilter ORs together the ones
        /// that are checked. The error box is added only in test mode.
        /// </summary>
        private List<Elegant.Ui.CheckBox> filtersList = new List<Elegant.Ui.CheckBox>();
        /// <summary>
        /// Runs ProcessEventQueue once a second, and only while UpdateState has chosen Input or
        /// InitInput.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Notifications that arrive while input runs are held here instead of being applied one at
        /// a time; timer_Tick turns them into rows in one batch.
        /// </summary>
        private Queue<DepositoryStateChangedEvent> eventQueue = new Queue<DepositoryStateChangedEvent>();

        /// <summary>
        /// Only hooks visibility changes here; the controls are built later by
        /// CreateInternalControls.
        /// </summary>
        public EventWindow(DocumentForm d)
            : base(d)
        {
            VisibleDockStateChangedEvent += OnVisibleDockStateChangedEvent;
        }

        /// <summary>
        /// Builds the controls once, guarded by InternalControlsCreated. InitControls needs the
        /// fields that InitializeComponent creates, and TuneView runs last because it touches
        /// controls only once the flag is set.
        /// </summary>
        public override void CreateInternalControls()
        {
            if (!this.InternalControlsCreated)
            {
                InitializeComponent();

                //605231: prevent redraw freezes when mouse move over child controls
                this.SetStyle(ControlStyles.ContainerControl, true);
                splitContainer.SetStyle(ControlStyles.ContainerControl, true);

                DisableChildrenFocus(this);

                InitControls();

                InternalControlsCreated = true;

                // Update strings, colors, fonts
                TuneView();
            }
        }

        /// <summary>
        /// Applies localized texts and theme colours. Before the controls exist it changes only the
        /// title and the back colour.
        /// </summary>
        public override void TuneView()
        {
            this.Text = Strings.EventWindow_Title;
            this.BackColor = Skin.GetPanelBackColor();

            if (InternalControlsCreated)
            {
                separator.Text = Strings.EventWindow_separator_Filters_Text;
                allEventsCheckBox.Text = Strings.EventWindow_Filter_All;
                probesCheckBox.Text = Strings.EventWindow_Filter_Probes;
                labelsCheckBox.Text = Strings.EventWindow_Filter_Labels;
                artifactsCheckBox.Text = Strings.EventWindow_Filter_Artifacts;
                epochCheckBox.Text = Strings.EventWindow_Filter_Epochs;
                stimCheckBox.Text = Strings.EventWindow_Filter_CommonStims;
                extEventCheckBox.Text = Strings.EventWindow_Filter_UserEvents;
                errorCheckBox.Text = Strings.EventWindow_Filter_Errors;
                contextMenuDeleteButton.Text = Strings.EventWindow_ContextMenu_ButtonDelete;
                contextMenuEditButton.Text = Strings.EventWindow_ContextMenu_ButtonEdit;

                this.eventsGridView.Columns["colEventName"].HeaderText = Strings.EventWindow_Column_Event;
                this.eventsGridView.Columns["colEventTime"].HeaderText = Strings.EventWindow_Column_Time;
                this.eventsGridView.Columns["colDuration"].HeaderText = Strings.EventWindow_Column_Duration;

                // Stacks the filter boxes in a column, one scaled 18-pixel row apart, starting at
                // the all-events box; at 100% scale the error box sits 7 × 18 = 126 pixels below
                // it. This order sets the visible order, whatever locations InitializeComponent
                // gave.
                int itemHeight = SizingAndSpacing.ScaledPixels(18);

                ResizeCheckBox(allEventsCheckBox, allEventsCheckBox.Top);
                ResizeCheckBox(probesCheckBox, allEventsCheckBox.Top + itemHeight);
                ResizeCheckBox(labelsCheckBox, allEventsCheckBox.Top + itemHeight * 2);
                ResizeCheckBox(epochCheckBox, allEventsCheckBox.Top + itemHeight * 3);
                ResizeCheckBox(artifactsCheckBox, allEventsCheckBox.Top + itemHeight * 4);
                ResizeCheckBox(stimCheckBox, allEventsCheckBox.Top + itemHeight * 5);
                ResizeCheckBox(extEventCheckBox, allEventsCheckBox.Top + itemHeight * 6);
                ResizeCheckBox(errorCheckBox, allEventsCheckBox.Top + itemHeight * 7);
            }
        }

        /// <summary>
        /// Sets the top and the scaled height and anchors the box to the left and top so it keeps
        /// its slot in the column; SetCheckBoxWidth then fits the width.
        /// </summary>
        private void ResizeCheckBox(Elegant.Ui.CheckBox checkbox, int Top)
        {
            checkbox.Top = Top;
            checkbox.Height = SizingAndSpacing.ScaledPixels(18);
            checkbox.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            SizingAndSpacing.SetCheckBoxWidth(checkbox);
        }

        /// <summary>
        /// Only detaches the child controls; the timer and the event subscriptions are not touched
        /// here.
        /// </summary>
        public override void DestroyAllContents()
        {
            logger.Debug("DestroyAllContents EVENTS " + InternalControlsCreated.ToString());
            Controls.Clear();
        }

        /// <summary>
        /// Stores the visibility in Showed, which DoDepositoryStateChanged uses to ignore
        /// notifications while the panel is hidden. It then calls UpdateState with visibleChanged
        /// so the list is rebuilt or cleared for the active window.
        /// </summary>
        private void OnVisibleDockStateChangedEvent(object o, VisibleDockStateChangedEventArgs e)
        {
            this.Showed = e.VisibleState;
            if (InternalControlsCreated)
            {
                var eegwnd = ParentDocForm.GetActiveDocumentWindow(true) as EEGWindow;
                UpdateState(eegwnd, -1, true);
            }
        }

        /// <summary>
        /// Shows the split container, which InitializeComponent creates hidden, and resumes the
        /// drawing that SetVisibleCore suspended before the controls existed.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (splitContainer != null)
            {
                splitContainer.Visible = true;
            }
            DrawingControl.ResumeDrawing(this);
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);

            if (!InternalControlsCreated)
            {
                // Prevent resizing when tabbed window is active
                DrawingControl.SuspendDrawing(this);
            }
        }

        /// <summary>
        /// Unsubscribes from depository notifications and stops the timer, so no handler or tick
        /// runs against a closed window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.ParentDocForm.DepositoryStateChanged -= DepositoryStateChanged;
            timer.Enabled = false;
            base.OnClosed(e);
        }

        /// <summary>
        /// State of the active EEG window as seen by the last UpdateState. The next call compares
        /// against these to detect that input started or stopped, or that the active window
        /// switched to or from a review window.
        /// </summary>
        private bool isInputing = false;
        private bool isReviewWindow = false;
        private bool isReviewMode = false;


        /// <summary>
        /// Sets up data binding, filters, context menu and timer. Layout is suspended for the whole
        /// setup and resumed in finally, so an exception partway through still leaves layout
        /// running.
        /// </summary>
        private void InitControls()
        {
            try
            {
                SuspendLayout();

                splitContainer.SuspendLayout();
                splitContainer.Panel1.SuspendLayout();
                splitContainer.Panel2.SuspendLayout();

                // Matched by the unsubscribe in OnClosed.
                ParentDocForm.DepositoryStateChanged += DepositoryStateChanged;

                // Columns are bound to EEGEvent properties through DataPropertyName. Without this
                // line the grid would add a column for every public property.
                eventsGridView.AutoGenerateColumns = false;

                DataGridViewColumn col = eventsGridView.Columns["colEventName"];
                col.DataPropertyName = "Name";

                col = eventsGridView.Columns["colEventTime"];
                col.DataPropertyName = "Time";
                // The time column shows the culture's long time pattern, a space, then the short
                // date pattern. Test mode replaces the time part with a detailed format that
                // includes milliseconds.
                string format = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                if (Program.TestModeEnabled)
                {
                    format = DateTimeExtentions.GetDetailedTimeFormatWithMilliseconds();
                }
                format += " " + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                col.DefaultCellStyle.Format = format;

                col = eventsGridView.Columns["colDuration"];
                col.DefaultCellStyle.Format = @"hh\:mm\:ss";
                col.DataPropertyName = "Duration";
                col.ReadOnly = true;

                // The two narrow colour columns bind to Color properties, and CellPainting turns
                // each value into the cell fill. For that reason they have no header text and
                // cannot be sorted.
                col = eventsGridView.Columns["colColor"];
                col.HeaderText = "";
                col.MinimumWidth = 5;
                col.DataPropertyName = "ProbeColor";
                col.ReadOnly = true;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;

                col = eventsGridView.Columns["colColor2"];
                col.HeaderText = "";
                col.MinimumWidth = 5;
                col.DataPropertyName = "EventColor";
                col.ReadOnly = true;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;

                Color backColor = Skin.GetSeparatorBackColor();
                Color fontColor = Skin.GetPanelBackColor();
                this.BackColor = backColor;
                eventsGridView.ColumnHeadersDefaultCellStyle.BackColor = fontColor;

                eventsGridView.CellMouseDown += eventsGridView_CellMouseDown;
                eventsGridView.Sorted += eventsGridView_Sorted;
                eventsGridView.CellPainting += eventsGridView_CellPainting;
                eventsGridView.RowPrePaint += eventsGridView_RowPrePaint;

                // The master box has three states and ignores direct user input. Its Click handler
                // cycles the state itself, and Indeterminate marks a mixed selection of kind
                // boxes.
                allEventsCheckBox.Checked = true;
                allEventsCheckBox.ThreeState = true;
                allEventsCheckBox.CheckStateChanged += allEventsCheckBox_CheckStateChanged;
                allEventsCheckBox.UserInteractionEnabled = false;
                allEventsCheckBox.Click += allEventsCheckBox_Click;

                probesCheckBox.Checked = true;
                probesCheckBox.Tag = EventType.Probe;
                filtersList.Add(probesCheckBox);

                labelsCheckBox.Tag = EventType.Label;
                labelsCheckBox.Checked = true;
                filtersList.Add(labelsCheckBox);

                artifactsCheckBox.Tag = EventType.Artifact;
                artifactsCheckBox.Checked = true;
                filtersList.Add(artifactsCheckBox);

                // One box covers both stimulation bits and another covers both epoch bits, so
                // EventFilter admits each pair together.
                stimCheckBox.Tag = EventType.PhonoStim | EventType.PhotoStim;
                stimCheckBox.Checked = true;
                filtersList.Add(stimCheckBox);

                extEventCheckBox.Tag = EventType.ExtEvent;
                extEventCheckBox.Checked = true;
                filtersList.Add(extEventCheckBox);

                epochCheckBox.Tag = EventType.BeginEpoch | EventType.EndEpoch;
                epochCheckBox.Checked = true;
                filtersList.Add(epochCheckBox);

                // Outside test mode the error box is hidden and kept out of filtersList. It then
                // neither adds to EventFilter nor counts when checkBox_CheckedChanged checks
                // whether all boxes agree.
                if (Program.TestModeEnabled)
                {
                    errorCheckBox.Tag = EventType.Error;
                    errorCheckBox.Checked = true;
                    filtersList.Add(errorCheckBox);
                }
                errorCheckBox.Visible = Program.TestModeEnabled;

                // Handlers are attached after every initial Checked value is set, so setup raises
                // no refilter.
                foreach (var item in filtersList)
                {
                    item.CheckedChanged += checkBox_CheckedChanged;
                }

                contextMenu.Owner = eventsGridView;
                contextMenu.Showing += contextMenu_Showing;
                contextMenuEditButton.Click += contextMenuEditButton_Click;
                contextMenuDeleteButton.Click += contextMenuDeleteButton_Click;

                // Stays disabled until UpdateState enters an input mode.
                timer.Tick += timer_Tick;
                timer.Interval = 1000; //1 second
                timer.Enabled = false;
            }
            finally
            {
                splitContainer.Panel2.ResumeLayout(false);
                splitContainer.Panel1.ResumeLayout(false);
                splitContainer.ResumeLayout(false);
                base.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Builds the mask passed to EEGEventSet. It is All when the master box is Checked, or
        /// before the controls exist; otherwise it is the OR of the checked kind boxes, e.g. probes
        /// and epochs give 0x1 | 0x60 = 0x61. Outside test mode the Error bit is always cleared, so
        /// Checked gives 0x1FF &amp; ~0x80 = 0x17F.
        /// </summary>
        public EventType EventFilter
        {
            get
            {
                EventType filter = EventType.None;
                if (allEventsCheckBox != null)
                {
                    if (allEventsCheckBox.CheckState == CheckState.Checked)
                    {
                        filter = EventType.All;
                    }
                    else
                    {
                        if (filtersList != null)
                        {
                            foreach (var checkBox in filtersList)
                            {
                                if (checkBox.Checked)
                                {
                                    filter |= (EventType)checkBox.Tag;
                                }
                            }
                        }
                    }
                }
                else
                {
                    filter = EventType.All;
                }
                if (!Program.TestModeEnabled)
                {
                    filter &= (~EventType.Error);
                }
                return filter;
            }
        }

        /// <summary>
        /// Brings the list in line with the active EEG window. It picks an EventSetUpdateMode from
        /// the flag transitions and visibility, enables the timer only for the input modes, and
        /// rebuilds through UpdateEventSet for any mode except None and Reset. Reset clears
        /// everything. The stored flags are updated at the end even when nothing was rebuilt.
        /// </summary>
        public void UpdateState(EEGWindow eegwindow, int Params = -1, bool visibleChanged = false)
        {
            logger.Debug("UpdateState()");

            bool docWnd_IsReviewWindow = false;
            bool docWnd_IsInputing = false;
            bool docWnd_IsReviewMode = false;
            Session sess = null;
            if (eegwindow != null)
            {
                sess = eegwindow.GetBoundSession();
            }

            // A null window or an unbound session makes every flag false.
            docWnd_IsReviewWindow = eegwindow != null && eegwindow.IsReviewWindow;
            docWnd_IsInputing = sess != null && sess.Parameters.Inputing;
            docWnd_IsReviewMode = sess != null && sess.SharedParameters.ReviewMode;
            bool reviewModeChanged = docWnd_IsReviewMode != this.isReviewMode;
            bool reviewWindowChanged = docWnd_IsReviewWindow != this.isReviewWindow;
            bool inputingChanged = docWnd_IsInputing != this.isInputing;

            logger.Trace(" >>>>>>>>>>> UpdateState() reviewWindowChanged " + reviewWindowChanged.ToString()
                + " inputingChanged " + inputingChanged.ToString()
                + " _isInputing " + docWnd_IsInputing.ToString()
                + " _isReviewWindow " + docWnd_IsReviewWindow.ToString()
                + " visibleChanged " + visibleChanged.ToString()
                );

            // While input runs, calls that bring no change return at once, so the growing list is
            // not rebuilt from scratch; the timer keeps appending queued events instead.
            if (this.isInputing && !inputingChanged && !reviewWindowChanged && !visibleChanged)
            {
                return;
            }

            // Branches below that set no mode leave this full rebuild, e.g. a switch between a
            // review window and an input window while input continues.
            EventSetUpdateMode wndStateMode = EventSetUpdateMode.All;

            if (eegwindow != null)
            {
                // Stored even when sess is null, so the handlers below and CleanUp see the
                // window's current binding.
                this.session = sess;

                if (!visibleChanged)
                {
                    if (inputingChanged)
                    {
                        if (docWnd_IsInputing)
                        {
                            // Если два окна просмотра переключились и одно из них всё ещё вводит файл, то InputingChanged не дёргается

                            if (!reviewWindowChanged)
                            {
                                logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>НАЧАЛИ ВВОД");
                                // A fresh input starts from an empty list, because Create builds
                                // nothing for InitInput. It also resets the cluster bookkeeping so
                                // ProcessEventQueue starts again from the first cluster.
                                wndStateMode = EventSetUpdateMode.InitInput;
                                lastInputExpandedOffset = -1;
                                lastTailClasterIndex = -1;
                            }
                            else if (!docWnd_IsReviewWindow)
                            {
                                if (!sess.SharedParameters.ReviewMode)
                                {
                                    logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>ЗАКРЫЛИ ОКНО ПРОСМОТРА ВВОД ИДЕТ " + sess.SharedParameters.ReviewMode.ToString());
                                } else
                                {
                                    logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>ПЕРЕКЛЮЧИЛИ ОКНО ПРОСМОТРА ВВОД ИДЕТ " + sess.SharedParameters.ReviewMode.ToString());
                                }
                                // The active window is no longer a review window while input runs:
                                // the list is rebuilt from occurrences whose input offset falls
                                // inside the recorded range.
                                wndStateMode = EventSetUpdateMode.Input;
                            }
                            else
                            {
                                logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>> СЮДА ПОПАСТЬ МЫ НЕ ДОЛЖНЫ");
                            }
                        }
                        else if (docWnd_IsReviewWindow)
                        {
                            logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>ВОШЛИ В РЕЖИМ ПРОСМОТРА");
                            // The input flag dropped because a review window became active, so the
                            // list is built from review offsets.
                            wndStateMode = EventSetUpdateMode.Review;
                        }
                        else
                        {
                            logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>> ВВОД ОСТАНОВЛЕН!!!!!!!!!!!!!!!!!11");
                            wndStateMode = EventSetUpdateMode.All;
                        }
                    }
                    else if (reviewWindowChanged)
                    {
                        if (!docWnd_IsReviewWindow && !docWnd_IsInputing)
                        {
                            logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>> ВВОД ОСТАНОВЛЕН ИЗ РЕЖИМА ПРОСМОТРА!!!!!!!!!!!!!!!!!11");
                            wndStateMode = EventSetUpdateMode.All;
                        }
                    }
                    else if (!inputingChanged && !reviewWindowChanged && !docWnd_IsInputing && docWnd_IsReviewWindow)
                    {
                        // Nothing changed and a review window is still active: its review-range
                        // list is refreshed.
                        logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>> ОБНОВИЛИ ОКНО ПРОСМОТРА");
                        wndStateMode = EventSetUpdateMode.Review;
                    }
                    else if (!inputingChanged && !reviewWindowChanged && !docWnd_IsInputing && !docWnd_IsReviewWindow)
                    {
                        // Same window and same state: when a session is bound, the list gets a
                        // full rebuild.
                        if(sess != null)
                        {
                            logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>> ОТКРЫЛИ ИЛИ СОЗДАЛИ ФАЙЛ");
                            wndStateMode = EventSetUpdateMode.All;
                        }
                        else
                        {
                            logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>> ОТКРЫЛИ ПРОГРАММУ ИЛИ ЗАКРЫЛИ ФАЙЛ");
                            wndStateMode = EventSetUpdateMode.None;
                            if (session == null)
                            {
                                wndStateMode = EventSetUpdateMode.Reset;
                            }
                        }
                    }
                }
                else
                {
                    // Visibility changed. When the panel is shown, it rebuilds for the window's
                    // current state and resets the cluster bookkeeping if input runs. When it is
                    // hidden, it is cleared until it is shown again.
                    if (Showed)
                    {
                        if (docWnd_IsInputing)
                        {
                            wndStateMode = EventSetUpdateMode.Input;
                            lastInputExpandedOffset = -1;
                            lastTailClasterIndex = -1;
                        }
                        else if(sess != null)
                        {
                            if (docWnd_IsReviewWindow){
                                wndStateMode = EventSetUpdateMode.Review;
                            } else
                            {
                                wndStateMode = EventSetUpdateMode.All;
                            }
                        }
                    }
                    else
                    {
                        wndStateMode = EventSetUpdateMode.Reset;
                    }
                }

                // Without a bound session there is nothing to load, so the panel is cleared.
                if (sess == null)
                {
                    wndStateMode = EventSetUpdateMode.Reset;
                }

                // The queue is drained only while input runs; any other mode stops the ticks.
                timer.Enabled = wndStateMode == EventSetUpdateMode.Input || wndStateMode == EventSetUpdateMode.InitInput;

                // Reset is handled after the if/else, so the null-window path shares the same
                // CleanUp.
                switch (wndStateMode)
                {
                    case EventSetUpdateMode.None:
                        break;
                    case EventSetUpdateMode.Reset:
                        break;
                    default:
                        UpdateEventSet(wndStateMode);
                        break;
                }
            }
            else
            {
                wndStateMode = EventSetUpdateMode.Reset;
            }

            // A null window and an unbound session both end here, which empties the rows, the
            // queue and the session.
            if (wndStateMode == EventSetUpdateMode.Reset)
            {
                CleanUp();
            }

            // Stored so the next call can detect transitions.
            this.isInputing = docWnd_IsInputing;
            this.isReviewWindow = docWnd_IsReviewWindow;
        }

        /// <summary>
        /// Rebuilds the rows from the session's depository and rebinds the grid. The grid gets a
        /// new data source, so selection and scroll are not kept; callers that need a position use
        /// the EEGEvent overload afterwards. Needs a non-null session, because Create reads
        /// session.Depository.
        /// </summary>
        private void UpdateEventSet(EventSetUpdateMode mode)
        {
            logger.Debug("UpdateEventSet() " + mode.ToString());
            // grab all events from the file from start
            eventSet = EEGEventSet.Create(session, mode, EventFilter);
            if (eventsGridView != null)
            {
                try
                {
                    eventsGridView.SuspendLayout();
                    this.eventsGridView.DataSource = this.eventSet;
                }
                finally
                {
                    eventsGridView.ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// Stops the timer and drops the session. It empties both the filtered view and RawSet, and
        /// the pending queue. The lists are emptied in place, so the grid stays bound to the same
        /// object and a Refresh shows an empty grid.
        /// </summary>
        private void CleanUp()
        {
            logger.Debug("CleanUp()");
            timer.Enabled = false;
            session = null;
            if (eventSet != null)
            {
                eventSet.Clear();
                eventSet.RawSet.Clear();
            }
            if (eventQueue != null)
            {
                eventQueue.Clear();
            }

            if (Visible)
                if (eventsGridView != null)
                {
                    eventsGridView.Refresh();
                }
        }

        /// <summary>
        /// Subscribed in InitControls; forwards every argument to DoDepositoryStateChanged.
        /// </summary>
        public void DepositoryStateChanged(DepositoryChangeState State, GlobalOccurrenceType GlobaType, Occurrence TargetOccurrence, int Tag = 0)
        {
            DoDepositoryStateChanged(State, GlobaType, TargetOccurrence, Tag);
        }

        /// <summary>
        /// Applies one depository change to the cached rows instead of rebuilding. It finds the
        /// EEGEvent rows of TargetOccurrence, runs Update on them again, refilters through
        /// UpdateEventSet(EEGEvent) and moves the selection. A hidden panel ignores everything
        /// except a session being opened. While input runs, additions are queued for the timer. The
        /// elapsed time is logged at the end.
        /// </summary>
        private void DoDepositoryStateChanged(DepositoryChangeState State, GlobalOccurrenceType GlobaType, Occurrence TargetOccurrence, int Tag = 0)
        {
            if (!Showed && State != DepositoryChangeState.SessionIsOpenned)
            {
                return;
            }
            var sw = System.Diagnostics.Stopwatch.StartNew();
            logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>> DepositoryStateChanged(...) BEGIN " + State.ToString() + " GlobaType " + GlobaType.ToString());
            // True when State has no bits outside the DuplicateState mask. Among those states,
            // only postponed moves and session closing rebuild the whole list; the others are
            // ignored.
            if (((uint)State & (uint)DepositoryChangeState.DuplicateState) == (uint)State)
            {
                if (State == DepositoryChangeState.OccurrenceMovedPosponed)
                {
                    UpdateEventSet(EventSetUpdateMode.All);
                }
                else if (State == DepositoryChangeState.SessionClosed)
                {
                    UpdateEventSet(EventSetUpdateMode.All);
                }

            }
            else
            {
                if (eventSet == null)
                {
                    return;
                }
                if (State == DepositoryChangeState.OccurrenceUpdated)
                {
                    EEGEvent targetEvent = null;

                    // An epoch owns two rows, begin and end. Both are looked up in RawSet, so a
                    // row hidden by the filter is kept current too. The begin row is the one
                    // selected.
                    if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Epoch)
                    {
                        EEGEvent begin = eventSet.RawSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence && d.EventType == EventType.BeginEpoch);
                        if (begin != null)
                        {
                            begin.Update(session);
                        }
                        EEGEvent end = eventSet.RawSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence && d.EventType == EventType.EndEpoch);
                        if (end != null)
                        {
                            end.Update(session);
                        }
                        targetEvent = begin;
                    }
                    else
                    {
                        targetEvent = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence);
                        if (targetEvent != null)
                        {
                            targetEvent.Update(session);
                        }
                    }
                    if (targetEvent != null)
                    {
                        // The named argument picks the EEGEvent overload, which refilters RawSet
                        // without rebuilding. refresh forces a repaint because Update changed row
                        // values in place.
                        this.UpdateEventSet(position: null);
                        this.UpdatePosition(targetEvent, refresh: true);
                    }
                }
                else if (State.HasFlag(DepositoryChangeState.OccurrenceChangedClusters))
                {
                    logger.Trace("DepositoryChangeState.OccurrenceChangedClusters");
                    if (TargetOccurrence.GlobalType == GlobalOccurrenceType.ExternalEvent)
                    {
                        // A session in review ignores cluster growth, and during input the change
                        // waits in the queue for ProcessEventQueue.
                        if (session != null && session.IsReview)
                        {
                            return;
                        }
                        if (session != null && session.Parameters.Inputing)
                        {
                            eventQueue.Enqueue(new DepositoryStateChangedEvent()
                            {
                                State = State,
                                GlobaType = GlobaType,
                                TargetOccurrence = TargetOccurrence
                            });
                            return;
                        }
                        // Invoke runs the body on the thread that owns the window and blocks until
                        // it finishes, so the bound list is changed only there. Only the newest
                        // cluster becomes a row.
                        Invoke(new Action(() =>
                        {
                            TailCluster lastCluster = null;
                            OccurrenceTail tail = TargetOccurrence.Tail;
                            if (tail != null)
                            {
                                var clusters = tail.Clusters;
                                if (clusters != null
                                    && clusters.Items != null
                                    && clusters.Items.Count > 0)
                                {
                                    lastCluster = clusters.Items.LastOrDefault();
                                }
                            }
                            EEGEvent newEvent = new EEGEvent(TargetOccurrence, EventType.ExtEvent)
                            {
                                Tag = lastCluster
                            };
                            eventSet.RawSet.Add(newEvent);
                            newEvent.Update(session);
                            UpdateEventSet(newEvent);
                        }));
                    }
                }
                else if (State == DepositoryChangeState.OccurrenceSelected)
                {
                    // Selection runs Update on a row only when its cached Offset differs from the
                    // occurrence's live offset, i.e. the occurrence moved since the row was built.
                    // changed also decides whether a refilter is needed before selecting.
                    bool changed = false;
                    EEGEvent targetEvent = null;

                    if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Epoch)
                    {
                        EEGEvent begin = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence && d.EventType == EventType.BeginEpoch);
                        if (begin != null)
                        {
                            targetEvent = begin;
                            changed = targetEvent.Offset != targetEvent.OccurrenceOffset;
                            if (changed)
                            {
                                begin.Update(session);
                            }
                        }
                        if (changed)
                        {
                            EEGEvent end = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence && d.EventType == EventType.EndEpoch);
                            if (end != null)
                            {
                                end.Update(session);
                            }
                        }
                    }
                    else if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Artifact)
                    {
                        // For an artifact, every row in the view is recomputed and changed is
                        // forced to true.
                        foreach (var ev in eventSet)
                        {
                            ev.Update(session);
                        }
                        targetEvent = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence);
                        changed = true;
                    }
                    else if (TargetOccurrence.GlobalType == GlobalOccurrenceType.ExternalEvent)
                    {
                        // External-event rows are matched by the active cluster held in Tag,
                        // because one occurrence owns one row per cluster. This line expects Tail
                        // and Clusters to be present.
                        TailCluster watchCluster = TargetOccurrence.Tail.Clusters.ActiveCluster;

                        if (watchCluster != null)
                        {
                            targetEvent = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence && d.Tag == watchCluster);
                            if (targetEvent != null)
                            {
                                targetEvent.Update(session);
                            }
                            changed = true;
                        }
                    }
                    else
                    {
                        targetEvent = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence);
                        if (targetEvent != null)
                        {
                            long eventCollapsedOffset = targetEvent.Offset;
                            long occurrenceCollapsedOffset = targetEvent.OccurrenceOffset;
                            // E.g. a row cached at offset 1200 whose occurrence now reads 1500
                            // gets Update and a refilter; when the offsets are equal, only the
                            // selection moves.
                            changed = eventCollapsedOffset != occurrenceCollapsedOffset;
                            if (changed)
                            {
                                targetEvent.Update(session);
                            }
                        }
                    }
                    if (targetEvent != null)
                    {
                        if (changed)
                        {
                            this.UpdateEventSet(position: null);
                        }
                        this.UpdatePosition(targetEvent);
                    }
                }
                else if (State == DepositoryChangeState.OccurrenceAdded)
                {
                    logger.Trace("DepositoryChangeState.OccurrenceAdded ");
                    // A session in review skips occurrences with a non-negative input offset.
                    // During input the change is queued, and the timer adds it in a batch.
                    if (session != null && session.IsReview && TargetOccurrence.ExpandedInputOffset >= 0)
                    {
                        // Во время просмотра новые события эпох добавляются.
                        return;
                    }
                    if (session != null && session.Parameters.Inputing)
                    {
                        eventQueue.Enqueue(new DepositoryStateChangedEvent()
                        {
                            State = State,
                            GlobaType = GlobaType,
                            TargetOccurrence = TargetOccurrence
                        });
                        return;
                    }
                    // External events are not listed here; their rows arrive through
                    // OccurrenceChangedClusters. Other types, such as bio labels, are not added by
                    // this path.
                    switch (GlobaType)
                    {
                        case GlobalOccurrenceType.Probe:
                        case GlobalOccurrenceType.Epoch:
                        case GlobalOccurrenceType.Artifact:
                        case GlobalOccurrenceType.Label:
                        case GlobalOccurrenceType.VideoStimulation:
                        case GlobalOccurrenceType.ErrorTag:
                            {
                                // An epoch gives two rows; the first one, the begin row, is
                                // selected after the refilter.
                                List<EEGEvent> newEvents = EEGEvent.CreateEvents(TargetOccurrence, session);
                                if (newEvents != null && newEvents.Count > 0)
                                {
                                    // Вызывается при добавлении события
                                    // Добавить в список и отсортировать
                                    EEGEvent firstEevet = newEvents.FirstOrDefault();

                                    eventSet.RawSet.AddRange(newEvents);

                                    // A new probe or artifact can change other rows; for example,
                                    // ProbeColor comes from the nearest preceding probe. Every row
                                    // is therefore updated again, except during plain input
                                    // outside ReviewMode.
                                    if (GlobaType == GlobalOccurrenceType.Artifact || GlobaType == GlobalOccurrenceType.Probe)
                                    {
                                        if (!session.Parameters.Inputing || session.SharedParameters.ReviewMode)
                                        {
                                            foreach (var ev in eventSet)
                                            {
                                                ev.Update(session);
                                            }
                                        }
                                    }
                                    UpdateEventSet(firstEevet);
                                }
                            }
                            break;
                    }
                }
                else if (State == DepositoryChangeState.OccurrenceDeleted)
                {
                    // Вызывается при удалении события
                    // Удалить из списка, отсортировать
                    EEGEvent beforeEevet = null;

                    // The row to select afterwards is the one just above the removed row in the
                    // filtered view, read before the refilter. Removing row 5 selects row 4.
                    // Removing row 0 keeps index 0, which is the removed row itself, so nothing
                    // ends up selected. A row hidden by the filter gives IndexOf -1, clamped to 0,
                    // which is the first row.
                    if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Epoch)
                    {
                        EEGEvent begin = eventSet.RawSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence && d.EventType == EventType.BeginEpoch);
                        if (begin != null)
                        {
                            int val = eventSet.IndexOf(begin) - 1;
                            if (val < 0) val = 0;
                            beforeEevet = val < eventSet.Count ? eventSet[val] : null;
                            eventSet.RawSet.Remove(begin);
                        }

                        EEGEvent end = eventSet.RawSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence && d.EventType == EventType.EndEpoch);
                        if (end != null)
                        {
                            eventSet.RawSet.Remove(end);
                        }
                    }
                    else
                    {
                        EEGEvent evtToRemove = eventSet.RawSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence);
                        if (evtToRemove != null)
                        {
                            int val = eventSet.IndexOf(evtToRemove) - 1;
                            if (val < 0) val = 0;
                            beforeEevet = val < eventSet.Count ? eventSet[val] : null;
                            eventSet.RawSet.Remove(evtToRemove);

                            if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Artifact)
                            {
                                if (!session.Parameters.Inputing || session.SharedParameters.ReviewMode)
                                {
                                    foreach (var ev in eventSet)
                                    {
                                        ev.Update(session);
                                    }
                                }
                            }
                        }
                    }
                    UpdateEventSet(beforeEevet);
                }
                else if (State == DepositoryChangeState.OccurrenceAboutToRemove)
                {
                    if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Artifact)
                    {
                        UpdateEventSet(EventSetUpdateMode.All);
                        foreach (var ev in eventSet)
                        {
                            ev.Update(session);
                        }
                        EEGEvent targetEvent = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence);
                        if (targetEvent != null)
                        {
                            UpdatePosition(targetEvent);
                        }
                    }
                }
                else if (State == DepositoryChangeState.OccurrenceChanged || State == DepositoryChangeState.OccurrenceMoved)
                {
                    // Changed and moved occurrences have their rows refreshed in place. Only
                    // epochs, artifacts and labels that have a tail are handled.
                    EEGEvent targetEvent = null;

                    if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Epoch)
                    {
                        IEnumerable<EEGEvent> epochEvents = eventSet.Where(d => d.Occurrence == TargetOccurrence);
                        if (epochEvents != null)
                        {
                            EEGEvent begin = epochEvents.FirstOrDefault(e => e.EventType == EventType.BeginEpoch);
                            if (begin != null)
                            {
                                begin.Update(session);
                            }
                            EEGEvent end = epochEvents.FirstOrDefault(e => e.EventType == EventType.EndEpoch);
                            if (end != null)
                            {
                                end.Update(session);
                            }
                            // A move selects the epoch's begin row; any other change selects its
                            // end row.
                            targetEvent = State == DepositoryChangeState.OccurrenceMoved ? begin : end;
                        }
                    }
                    else if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Artifact)
                    {
                        targetEvent = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence);
                        if (targetEvent != null)
                        {
                            targetEvent.Update(session);
                        }
                    }
                    else if (TargetOccurrence.GlobalType == GlobalOccurrenceType.Label)
                    {
                        if (TargetOccurrence.Tail != null)
                        {
                            targetEvent = eventSet.FirstOrDefault(d => d.Occurrence == TargetOccurrence);
                            if (targetEvent != null)
                            {
                                targetEvent.Update(session);
                            }
                        }
                    }
                    if (targetEvent != null)
                    {
                        this.UpdateEventSet(targetEvent);
                    }
                }
            }

            logger.Trace(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> DepositoryStateChanged(...) END " + sw.ElapsedMilliseconds.ToString() + " State " + State.ToString());
        }

        /// <summary>
        /// Copy of a deferred notification, kept in eventQueue until the timer tick.
        /// </summary>
        private class DepositoryStateChangedEvent
        {
            public DepositoryChangeState State;
            public GlobalOccurrenceType GlobaType;
            public Occurrence TargetOccurrence;
        }

        /// <summary>
        /// Drains only while input runs and the session has a real input start time, that is,
        /// LocalInputStartDateTime is no longer DateTime.MinValue.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (isInputing)
            {
                if ((session != null && session.Info.LocalInputStartDateTime != DateTime.MinValue))
                {
                    if (eventQueue.Count > 0)
                    {
                        ProcessEventQueue();
                    }
                }
            }
        }
        /// <summary>
        /// Input start offset of the last cluster visited by ProcessEventQueue; a cluster with the
        /// same start is not added twice.
        /// </summary>
        long lastInputExpandedOffset = -1;

        /// <summary>
        /// Index of the last cluster seen in the external event's tail; the next drain starts from
        /// there instead of from zero. Both fields go back to -1 whenever input starts, or when the
        /// panel is shown during input.
        /// </summary>
        int lastTailClasterIndex = -1;

        /// <summary>
        /// Turns every queued notification into rows in one pass, then refilters once and selects
        /// the last event created. External events add one row per new cluster; other occurrences
        /// go through CreateEvents.
        /// </summary>
        private void ProcessEventQueue()
        {
            List<EEGEvent> newEvents = new List<EEGEvent>();
            EEGEvent firstEevet = null;

            while (eventQueue.Count > 0)
            {
                DepositoryStateChangedEvent changeStateEvent = eventQueue.Dequeue();
                if (changeStateEvent != null)
                {
                    Occurrence occurrence = changeStateEvent.TargetOccurrence;
                    if (occurrence != null)
                    {
                        if (occurrence.GlobalType == GlobalOccurrenceType.ExternalEvent)
                        {
                            OccurrenceTail tail = occurrence.Tail;
                            if (tail != null)
                            {
                                var clusters = tail.Clusters;
                                if (clusters != null
                                    && clusters.Items != null
                                    && clusters.Items.Count > 0)
                                {
                                    if (lastTailClasterIndex < 0)
                                    {
                                        lastTailClasterIndex = 0;
                                    }
                                    // Worked case: with 3 clusters and index -1, the scan starts
                                    // at 0, adds clusters 0–2, leaves the index at 2 and remembers
                                    // cluster 2's start. The next drain, with 5 clusters, begins
                                    // at 2, skips it because its start matches the remembered one,
                                    // and adds clusters 3 and 4. A start of 0 or less is never
                                    // added.
                                    for (int i = lastTailClasterIndex; i < clusters.Items.Count; i++)
                                    {
                                        TailCluster cluster = clusters.Items[i];
                                        long expandedInputOffsetStart = cluster.ExpandedInputOffsetStart;
                                        if (expandedInputOffsetStart > 0 && expandedInputOffsetStart != lastInputExpandedOffset)
                                        {
                                            firstEevet = new EEGEvent(occurrence, EventType.ExtEvent)
                                            {
                                                Tag = cluster
                                            };
                                            firstEevet.Update(session);
                                            newEvents.Add(firstEevet);
                                        }
                                        lastInputExpandedOffset = expandedInputOffsetStart;
                                    }
                                    lastTailClasterIndex = clusters.Items.Count - 1;
                                }
                            }
                        }
                        else
                        {
                            // Вызывается при добавлении события
                            // Добавить в список и отсортировать
                            List<EEGEvent> list = EEGEvent.CreateEvents(changeStateEvent.TargetOccurrence, session);
                            newEvents.AddRange(list);
                            // For other occurrences, the last row created becomes the one to
                            // select.
                            firstEevet = newEvents.LastOrDefault();
                        }
                    }
                }
            }
            if (newEvents.Count > 0)
            {
                eventSet.RawSet.AddRange(newEvents);
                UpdateEventSet();
                if (firstEevet != null)
                {
                    UpdatePosition(firstEevet, refresh: true);
                }
            }
        }

        /// <summary>
        /// Reads the grid's currency manager for eventSet and returns its current item as an
        /// EEGEvent, or null when there is no binding context.
        /// </summary>
        private EEGEvent GetCurrentEvent()
        {
            EEGEvent _event = null;

            var manager = eventsGridView.BindingContext;
            if (manager != null)
            {
                var currManager = manager[eventSet];
                if (currManager != null)
                {
                    if (currManager.Position > 0)
                    {
                        object obj = currManager.Current;
                        if (obj != null)
                        {
                            _event = obj as EEGEvent;
                        }
                    }
                }
            }
            return _event;
        }

        /// <summary>
        /// Refilters RawSet with the current EventFilter, keeps the first visible row where it was,
        /// and can then select position. E.g. when scrolled to row 40 and the filter leaves 30
        /// rows, 40 is not below the row count, so the scroll is left to the grid.
        /// </summary>
        private void UpdateEventSet(EEGEvent position = null)
        {
            int currIndex = eventsGridView.FirstDisplayedScrollingRowIndex;
            eventSet.Update(EventFilter);
            int count = eventsGridView.DisplayedRowCount(true);
            int rowCount = eventsGridView.RowCount;
            if (currIndex > -1 && count > 0 && currIndex < rowCount)
            {
                eventsGridView.FirstDisplayedScrollingRowIndex = currIndex;
            }
            if (position != null)
            {
                UpdatePosition(position);
            }
        }

        /// <summary>
        /// Makes _event the current row and scrolls it into view. The position changes only when
        /// the event is in the filtered view and is not already current. Scrolling happens only
        /// when the row lies outside the visible range: with row 10 first and 15 rows shown, rows
        /// 10–24 count as visible, and index 30 becomes the new first row.
        /// </summary>
        private void UpdatePosition(EEGEvent _event, bool refresh = false)
        {
            int index = eventSet.IndexOf(_event);

            if (index >= 0)
            {
                var manager = eventsGridView.BindingContext;
                if (manager != null)
                {
                    var currManager = manager[eventSet];
                    if (currManager != null)
                    {
                        if (currManager.Current != _event)
                        {
                            if (index >= 0 && index < eventsGridView.Rows.Count)
                            {
                                currManager.Position = index;
                            }
                        }
                    }
                }
            }

            int count = eventsGridView.DisplayedRowCount(true);
            int currIndex = eventsGridView.FirstDisplayedScrollingRowIndex;
            if (currIndex >= 0)
            {
                int endIndex = currIndex + count - 1;
                if (index >= 0)
                {
                    if (index < currIndex || index > endIndex)
                    {
                        eventsGridView.FirstDisplayedScrollingRowIndex = index;
                    }
                }
            }

            if (refresh && Visible)
            {
                eventsGridView.Refresh();
            }
        }

        /// <summary>
        /// Monitored events draw with grey text.
        /// </summary>
        private void eventsGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            int rowIndex = e.RowIndex;
            if (rowIndex > -1)
            {
                DataGridViewRow row = eventsGridView.Rows[rowIndex];
                if (row == null)
                    return;
                object obj = row.DataBoundItem;
                if (obj == null)
                    return;
                EEGEvent _event = obj as EEGEvent;
                if (_event != null && _event.IsMonitored)
                {
                    row.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
                }
            }
        }

        /// <summary>
        /// Custom drawing. The colour columns are filled with their bound colour, the event name
        /// cell gets its icon followed by centred text, and every other cell keeps its text colour
        /// when selected.
        /// </summary>
        private void eventsGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            int rowIndex = e.RowIndex;
            if (rowIndex > -1)
            {
                int colMouseUpIndex = e.ColumnIndex;
                if (colMouseUpIndex == eventsGridView.Columns["colColor"].Index || colMouseUpIndex == eventsGridView.Columns["colColor2"].Index)
                {
                    object val = e.Value;
                    if (val != null)
                    {
                        DataGridViewCellStyle cs = e.CellStyle;
                        Color col = (Color)val;
                        // The selection colour blends the grid's selection back colour with the
                        // row colour, so a selected row still shows a tint of its colour. Fore and
                        // back colours are the same, which hides the colour value's text.
                        uint col1 = col.ColorToInt();
                        uint colSelbg = cs.SelectionBackColor.ColorToInt();
                        uint colSelFg = cs.SelectionForeColor.ColorToInt();
                        uint col2 = GraphicUtility.GetDissolveColor(colSelbg, col1, 65, false);
                        Color col3 = GraphicUtility.IntToColor(col2, true);
                        cs.SelectionBackColor = col3;
                        cs.SelectionForeColor = col3;
                        cs.BackColor = col;
                        cs.ForeColor = col;
                        return;
                    }
                }
                else if (e.ColumnIndex == eventsGridView.Columns["colEventName"].Index)
                {
                    DataGridViewRow row = eventsGridView.Rows[rowIndex];
                    if (row == null)
                        return;
                    object obj = row.DataBoundItem;
                    if (obj == null)
                        return;
                    EEGEvent _event = obj as EEGEvent;
                    if (_event != null)
                    {
                        Image image = _event.Image;
                        if (image != null)
                        {
                            e.PaintBackground(e.ClipBounds, true);
                            Graphics g = e.Graphics;
                            // The icon is a square inset by 3 pixels and as tall as the row minus
                            // 6, and the text fills the rest. E.g. a 100×22 cell draws a 16×16
                            // icon at x+3, y+3 and the text from x+22 with width 100 − 16 = 84.
                            Rectangle rect = e.CellBounds;
                            int space = 3;
                            int vSpace = 3;
                            int imageX = rect.X;
                            int imageY = rect.Y;
                            int imageHeight = rect.Height;
                            int imageWidth = rect.Width;

                            if (rect.Height > vSpace)
                            {
                                imageX += space;
                                imageY += vSpace;
                                imageHeight = (rect.Height - (2 * vSpace));
                                imageWidth = imageHeight;
                                g.DrawImage(image, imageX, imageY, imageWidth, imageHeight);
                                imageX += imageWidth + space;
                                imageWidth = (rect.Width - imageWidth);
                            }
                            object value = e.Value;

                            if (value != null)
                            {
                                Font font = null;
                                Brush brush = null;
                                try
                                {
                                    // The font and brush are created for each paint and disposed
                                    // in finally. Handled stops the grid from drawing the cell a
                                    // second time.
                                    font = new Font(e.CellStyle.Font, e.CellStyle.Font.Style);
                                    brush = new SolidBrush(e.CellStyle.ForeColor);

                                    var layout = new RectangleF(imageX, imageY, imageWidth, imageHeight);
                                    var format = new StringFormat
                                    {
                                        Trimming = StringTrimming.EllipsisCharacter,
                                        FormatFlags = StringFormatFlags.NoWrap,
                                        Alignment = StringAlignment.Center
                                    };

                                    string displayedText = value.ToString();

                                    g.DrawString(displayedText, font, brush, layout, format);

                                    e.Handled = true;
                                }
                                finally
                                {
                                    if (font != null)
                                    {
                                        font.Dispose();
                                    }
                                    if (brush != null)
                                    {
                                        brush.Dispose();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Setting SelectionForeColor to ForeColor keeps the grey text of
                            // monitored rows when they are selected.
                            Color color = e.CellStyle.ForeColor;
                            e.CellStyle.SelectionForeColor = color;
                            return; // grid will draw everithing else
                        }
                    }
                }
                else
                {
                    Color color = e.CellStyle.ForeColor;
                    e.CellStyle.SelectionForeColor = color;
                }
            }
        }

        /// <summary>
        /// A right click moves the current cell to the clicked cell so the context menu acts on
        /// that row; a right click outside any cell clears it. A header click, which starts a sort,
        /// saves the current event so eventsGridView_Sorted can select it again.
        /// </summary>
        private void eventsGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int rowIndex = e.RowIndex;
                int colIndex = e.ColumnIndex;
                DataGridViewCell targetCell = null;
                if (rowIndex >= 0 && rowIndex < eventsGridView.Rows.Count && colIndex >= 0 && colIndex < eventsGridView.Columns.Count)
                {
                    targetCell = eventsGridView.Rows[rowIndex].Cells[colIndex];
                }
                eventsGridView.CurrentCell = targetCell;
            }
            if (e.RowIndex == -1)
            {
                beforeFilterSetEvent = CurrentRowEvent;
            }
        }

        private EEGEvent beforeFilterSetEvent = null;

        /// <summary>
        /// Sorting reorders the rows, so the event saved on the header click is selected again.
        /// </summary>
        private void eventsGridView_Sorted(object o, EventArgs e)
        {
            if (beforeFilterSetEvent != null)
            {
                UpdatePosition(beforeFilterSetEvent);
            }
        }

        /// <summary>
        /// A right click on a data row opens the context menu at the absolute cursor position, with
        /// animation and shadow turned off.
        /// </summary>
        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point pos = Cursor.Position;

                if (e.RowIndex > -1)
                {
                    contextMenu.HideByClickingOnParentControl = true;
                    contextMenu.AllowAnimation = false;
                    contextMenu.AllowShadow = false;
                    contextMenu.HidingAnimationEnabled = false;
                    contextMenu.PlacementMode = Elegant.Ui.PopupPlacementMode.AbsolutePoint;
                    contextMenu.PlacementOffset = new Size(pos.X, pos.Y);
                    contextMenu.Show();
                }
            }
        }

        /// <summary>
        /// A double click moves the EEG view to the current row's event.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EEGEvent currEevent = CurrentRowEvent;
            if (currEevent != null)
            {
                MoveToEvent(currEevent);
            }
        }

        /// <summary>
        /// Event bound to the grid's current row, or null when there is none.
        /// </summary>
        private EEGEvent CurrentRowEvent
        {
            get
            {
                EEGEvent evt = null;

                DataGridViewRow row = eventsGridView.CurrentRow;
                if (row != null && row.Index > -1)
                {
                    object rowobj = row.DataBoundItem;
                    if (rowobj != null)
                    {
                        evt = rowobj as EEGEvent;
                    }
                }
                return evt;
            }
        }

        /// <summary>
        /// Centres an available review or EEG window on the event. External-event rows use their
        /// cluster's collapsed start, because Offset holds the owning occurrence's offset, which
        /// all of its cluster rows share.
        /// </summary>
        private void MoveToEvent(EEGEvent currEvent)
        {
            if (currEvent != null)
            {
                EEGWindow eegWindow = ParentDocForm.GetAvailableReviewOrEegWindow();
                if (eegWindow != null)
                {
                    long eventOffset = currEvent.Offset;

                    if (currEvent.EventType == EventType.ExtEvent)
                    {
                        object tag = currEvent.Tag;
                        if (tag != null)
                        {
                            TailCluster uevent = tag as TailCluster;
                            if (uevent != null)
                            {
                                eventOffset = uevent.CollapsedOffsetStart;
                            }
                        }
                    }
                    ViewOperationEx viewOp = ViewOperationEx.CompareViewpoint | ViewOperationEx.CenterViewpoint | ViewOperationEx.ShowUpdate;
                    eegWindow.FirePerformViewOperation(viewOp, 0, eventOffset, true);
                }
            }
        }

        /// <summary>
        /// Edit and Delete are enabled for labels, epoch rows and artifacts, and for any row in
        /// test mode.
        /// </summary>
        private void contextMenu_Showing(object sender, EventArgs e)
        {
            bool enabledButtons = false;

            EEGEvent currEevent = CurrentRowEvent;
            if (currEevent != null)
            {
                enabledButtons = currEevent.EventType == EventType.Label
                    || currEevent.EventType == EventType.BeginEpoch
                || currEevent.EventType == EventType.EndEpoch
                || currEevent.EventType == EventType.Artifact
                || Program.TestModeEnabled;
            }
            contextMenuEditButton.Enabled = enabledButtons;
            contextMenuDeleteButton.Enabled = enabledButtons;
        }

        private void contextMenuDeleteButton_Click(object sender, EventArgs e)
        {
            EEGEvent currEevent = CurrentRowEvent;
            if (currEevent != null && ParentDocForm != null)
            {
                Occurrence occurence = currEevent.Occurrence;
                ParentDocForm.RemoveOccurrence(session, occurence);
            }
        }

        /// <summary>
        /// Opens the occurrence editor at the cursor; the occurrence is cast to GraphicOccurrence.
        /// </summary>
        private void contextMenuEditButton_Click(object sender, EventArgs e)
        {
            EEGEvent currEeven = CurrentRowEvent;
            if (currEeven != null && ParentDocForm != null)
            {
                Occurrence occurence = currEeven.Occurrence;
                Point pos = Cursor.Position;

                ParentDocForm.ContextMan.ShowOccurrenceEditor(session, (GraphicOccurrence)occurence, pos.X, pos.Y, false);
            }
        }

        /// <summary>
        /// Cycles the master box by hand because user interaction is off: Indeterminate and
        /// Unchecked go to Checked, and Checked goes to Unchecked.
        /// </summary>
        private void allEventsCheckBox_Click(object sender, EventArgs e)
        {
            if (allEventsCheckBox.CheckState == CheckState.Indeterminate)
            {
                this.allEventsCheckBox.CheckState = CheckState.Checked;
            }
            else
            {
                if (allEventsCheckBox.CheckState == CheckState.Checked)
                {
                    this.allEventsCheckBox.CheckState = CheckState.Unchecked;
                }
                else
                {
                    this.allEventsCheckBox.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Set while the master box pushes its state to the kind boxes, so their CheckedChanged
        /// handlers neither refilter one by one nor reset the master.
        /// </summary>
        bool controlsUpdating = false;
        /// <summary>
        /// The mixed state is display only. Checked or Unchecked is copied to every kind box, then
        /// a single refilter follows that keeps the current row selected.
        /// </summary>
        private void allEventsCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (allEventsCheckBox.CheckState == CheckState.Indeterminate)
            {
                return;
            }
            bool checkState = allEventsCheckBox.Checked;
            logger.Trace("allEventsCheckBox_CheckedChanged(...) " + checkState.ToString());
            try
            {
                controlsUpdating = true;
                probesCheckBox.Checked = checkState;
                labelsCheckBox.Checked = checkState;
                artifactsCheckBox.Checked = checkState;
                stimCheckBox.Checked = checkState;
                epochCheckBox.Checked = checkState;
                errorCheckBox.Checked = checkState;
                extEventCheckBox.Checked = checkState;
            }
            finally
            {
                controlsUpdating = false;
            }
            UpdateEventSet(CurrentRowEvent);
        }

        /// <summary>
        /// One kind box changed. The master first shows the mixed state, then returns to Checked or
        /// Unchecked when every box in filtersList agrees, and that state change runs the refilter.
        /// Only a truly mixed selection refilters here. E.g. unchecking the last checked box gives
        /// allFalse, the master becomes Unchecked, and EventFilter None shows an empty list.
        /// </summary>
        private void checkBox_CheckedChanged(object o, EventArgs e)
        {
            if (controlsUpdating)
            {
                return;
            }
            if (allEventsCheckBox.CheckState != CheckState.Indeterminate)
            {
                allEventsCheckBox.CheckState = CheckState.Indeterminate;
            }
            bool allFalse = true;
            bool allTrue = true;
            foreach (var item in filtersList)
            {
                allTrue &= item.Checked;
                allFalse &= !item.Checked;
            }
            if (allTrue)
            {
                allEventsCheckBox.CheckState = CheckState.Checked;
                return;
            }
            else if (allFalse)
            {
                allEventsCheckBox.CheckState = CheckState.Unchecked;
                return;
            }
            else
            {
                UpdateEventSet(CurrentRowEvent);
            }
        }

        /// <summary>
        /// Recomputes every row in the filtered view against the given session and repaints; rows
        /// hidden by the filter are not updated.
        /// </summary>
        public void RecalcEvents(Session session)
        {
            if (this.eventSet != null)
            {
                foreach (var ev in eventSet)
                {
                    ev.Update(session);
                }
                if (eventsGridView != null)
                {
                    eventsGridView.Refresh();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and sets their layout, fonts, colours and grid columns. The split
        /// container starts hidden and is shown in OnShown. Only colColor, colColor2, colEventName,
        /// colEventTime and colDuration are added to the grid, and InitControls looks them up by
        /// these names.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenu = new Elegant.Ui.ContextMenu(this.components);
            this.contextMenuDeleteButton = new Elegant.Ui.Button();
            this.contextMenuEditButton = new Elegant.Ui.Button();
            this.splitContainer = new Elegant.Ui.SplitContainer();
            this.allEventsCheckBox = new Elegant.Ui.CheckBox();
            this.separator = new Elegant.Ui.Separator();
            this.probesCheckBox = new Elegant.Ui.CheckBox();
            this.labelsCheckBox = new Elegant.Ui.CheckBox();
            this.epochCheckBox = new Elegant.Ui.CheckBox();
            this.artifactsCheckBox = new Elegant.Ui.CheckBox();
            this.stimCheckBox = new Elegant.Ui.CheckBox();
            this.errorCheckBox = new Elegant.Ui.CheckBox();
            this.extEventCheckBox = new Elegant.Ui.CheckBox();
            this.eventsGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colColor2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEventName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEventTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventsGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.Control[] {
            this.contextMenuDeleteButton,
            this.contextMenuEditButton});
            this.contextMenu.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.contextMenu.PlacementMode = Elegant.Ui.PopupPlacementMode.Offset;
            this.contextMenu.PlacementOffset = new System.Drawing.Size(27, 126);
            this.contextMenu.Size = new System.Drawing.Size(100, 100);
            // 
            // contextMenuDeleteButton
            // 
            this.contextMenuDeleteButton.Id = "d2b08b8b-01a4-472e-9e6f-e339b8902d4b";
            this.contextMenuDeleteButton.Location = new System.Drawing.Point(2, 2);
            this.contextMenuDeleteButton.Name = "contextMenuDeleteButton";
            this.contextMenuDeleteButton.Size = new System.Drawing.Size(96, 21);
            this.contextMenuDeleteButton.TabIndex = 0;
            this.contextMenuDeleteButton.Text = "_Delete";
            // 
            // contextMenuEditButton
            // 
            this.contextMenuEditButton.Id = "e6db26cb-deab-4a72-9b07-a84256c16fbf";
            this.contextMenuEditButton.Location = new System.Drawing.Point(2, 23);
            this.contextMenuEditButton.Name = "contextMenuEditButton";
            this.contextMenuEditButton.Size = new System.Drawing.Size(96, 21);
            this.contextMenuEditButton.TabIndex = 2;
            this.contextMenuEditButton.Text = "_Edit";
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.Color.LightGray;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Id = "027bb0ac-a897-415d-b7f0-7664d569ec46";
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.AutoScroll = true;
            this.splitContainer.Panel1.BorderStyle = Elegant.Ui.PanelBorderStyle.Single;
            this.splitContainer.Panel1.Controls.Add(this.allEventsCheckBox);
            this.splitContainer.Panel1.Controls.Add(this.separator);
            this.splitContainer.Panel1.Controls.Add(this.probesCheckBox);
            this.splitContainer.Panel1.Controls.Add(this.labelsCheckBox);
            this.splitContainer.Panel1.Controls.Add(this.epochCheckBox);
            this.splitContainer.Panel1.Controls.Add(this.artifactsCheckBox);
            this.splitContainer.Panel1.Controls.Add(this.stimCheckBox);
            this.splitContainer.Panel1.Controls.Add(this.errorCheckBox);
            this.splitContainer.Panel1.Controls.Add(this.extEventCheckBox);
            this.splitContainer.Panel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.splitContainer.Panel1MinSize = 0;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.BorderStyle = Elegant.Ui.PanelBorderStyle.Single;
            this.splitContainer.Panel2.Controls.Add(this.eventsGridView);
            this.splitContainer.Panel2MinSize = 0;
            this.splitContainer.Size = new System.Drawing.Size(310, 686);
            this.splitContainer.SplitterDistance = 249;
            this.splitContainer.TabIndex = 13;
            this.splitContainer.Visible = false;
            // 
            // allEventsCheckBox
            // 
            this.allEventsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allEventsCheckBox.AutoEllipsis = true;
            this.allEventsCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.allEventsCheckBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.allEventsCheckBox.Id = "1eabdc37-08af-4833-908d-922eb71327ff";
            this.allEventsCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.allEventsCheckBox.Location = new System.Drawing.Point(13, 32);
            this.allEventsCheckBox.Margin = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this.allEventsCheckBox.Name = "allEventsCheckBox";
            this.allEventsCheckBox.Size = new System.Drawing.Size(270, 18);
            this.allEventsCheckBox.TabIndex = 0;
            this.allEventsCheckBox.Text = "_SelectAll";
            this.allEventsCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // separator
            // 
            this.separator.AutoSize = false;
            this.separator.Dock = System.Windows.Forms.DockStyle.Top;
            this.separator.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separator.Id = "d96ed20c-a3bf-4eca-a0e5-b9d1cb80c7d0";
            this.separator.Location = new System.Drawing.Point(0, 0);
            this.separator.Name = "separator";
            this.separator.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separator.Size = new System.Drawing.Size(308, 22);
            this.separator.TabIndex = 4;
            this.separator.Text = "_EventFilters";
            // 
            // probesCheckBox
            // 
            this.probesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.probesCheckBox.AutoEllipsis = true;
            this.probesCheckBox.Id = "91700f5a-8447-4907-be05-1662135d2b05";
            this.probesCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.probesCheckBox.Location = new System.Drawing.Point(13, 52);
            this.probesCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 0, 0);
            this.probesCheckBox.Name = "probesCheckBox";
            this.probesCheckBox.Size = new System.Drawing.Size(270, 18);
            this.probesCheckBox.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Probe)});
            this.probesCheckBox.TabIndex = 1;
            this.probesCheckBox.Text = "_Probes";
            this.probesCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // labelsCheckBox
            // 
            this.labelsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelsCheckBox.AutoEllipsis = true;
            this.labelsCheckBox.Id = "aa78cb7c-85a3-4ab0-a1ec-c6b2bcc9ccd1";
            this.labelsCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelsCheckBox.Location = new System.Drawing.Point(13, 72);
            this.labelsCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 0, 0);
            this.labelsCheckBox.Name = "labelsCheckBox";
            this.labelsCheckBox.Size = new System.Drawing.Size(270, 18);
            this.labelsCheckBox.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Label)});
            this.labelsCheckBox.TabIndex = 2;
            this.labelsCheckBox.Text = "_Labels";
            this.labelsCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // epochCheckBox
            // 
            this.epochCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.epochCheckBox.AutoEllipsis = true;
            this.epochCheckBox.Id = "9110b626-448a-4656-bcb6-75d9ca05a7b2";
            this.epochCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.epochCheckBox.Location = new System.Drawing.Point(13, 92);
            this.epochCheckBox.Margin = new System.Windows.Forms.Padding(5, 2, 0, 0);
            this.epochCheckBox.Name = "epochCheckBox";
            this.epochCheckBox.Size = new System.Drawing.Size(270, 18);
            this.epochCheckBox.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Epoch)});
            this.epochCheckBox.TabIndex = 6;
            this.epochCheckBox.Text = "_Epochs";
            this.epochCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // artifactsCheckBox
            // 
            this.artifactsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.artifactsCheckBox.AutoEllipsis = true;
            this.artifactsCheckBox.Id = "13b8554f-b79e-46ed-a7e2-8ebe708c4567";
            this.artifactsCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.artifactsCheckBox.Location = new System.Drawing.Point(13, 112);
            this.artifactsCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 0, 0);
            this.artifactsCheckBox.Name = "artifactsCheckBox";
            this.artifactsCheckBox.Size = new System.Drawing.Size(270, 18);
            this.artifactsCheckBox.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Artefact)});
            this.artifactsCheckBox.TabIndex = 3;
            this.artifactsCheckBox.Text = "_Artifacts";
            this.artifactsCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // stimCheckBox
            // 
            this.stimCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stimCheckBox.AutoEllipsis = true;
            this.stimCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.stimCheckBox.Id = "34a7a482-4c41-4316-95c4-12b9a722b131";
            this.stimCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.stimCheckBox.Location = new System.Drawing.Point(13, 132);
            this.stimCheckBox.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.stimCheckBox.Name = "stimCheckBox";
            this.stimCheckBox.Size = new System.Drawing.Size(270, 18);
            this.stimCheckBox.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_PhotoStim)});
            this.stimCheckBox.TabIndex = 4;
            this.stimCheckBox.Text = "_PhotoStims";
            this.stimCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // errorCheckBox
            // 
            this.errorCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorCheckBox.AutoEllipsis = true;
            this.errorCheckBox.Id = "2f2e5508-6a62-4cb6-bbb8-c406c043b8e1";
            this.errorCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.errorCheckBox.Location = new System.Drawing.Point(13, 172);
            this.errorCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 0, 0);
            this.errorCheckBox.Name = "errorCheckBox";
            this.errorCheckBox.Size = new System.Drawing.Size(270, 18);
            this.errorCheckBox.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Error)});
            this.errorCheckBox.TabIndex = 7;
            this.errorCheckBox.Text = "_Errors";
            this.errorCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // extEventCheckBox
            // 
            this.extEventCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extEventCheckBox.AutoEllipsis = true;
            this.extEventCheckBox.Id = "6eee5e1a-cad6-4777-8696-de9970ec6ddf";
            this.extEventCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.extEventCheckBox.Location = new System.Drawing.Point(13, 152);
            this.extEventCheckBox.Margin = new System.Windows.Forms.Padding(10, 2, 0, 0);
            this.extEventCheckBox.Name = "extEventCheckBox";
            this.extEventCheckBox.Size = new System.Drawing.Size(270, 18);
            this.extEventCheckBox.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_ExtEvent)});
            this.extEventCheckBox.TabIndex = 8;
            this.extEventCheckBox.Text = "_ExernalEvents";
            this.extEventCheckBox.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // eventsGridView
            // 
            this.eventsGridView.AllowUserToAddRows = false;
            this.eventsGridView.AllowUserToDeleteRows = false;
            this.eventsGridView.AllowUserToResizeRows = false;
            this.eventsGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.eventsGridView.BackgroundColor = System.Drawing.Color.White;
            this.eventsGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.eventsGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(216)))), ((int)(((byte)(107)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.eventsGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.eventsGridView.ColumnHeadersHeight = 25;
            this.eventsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.eventsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colColor,
            this.colColor2,
            this.colEventName,
            this.colEventTime,
            this.colDuration});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(216)))), ((int)(((byte)(107)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.eventsGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.eventsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventsGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.eventsGridView.GridColor = System.Drawing.Color.LightGray;
            this.eventsGridView.Location = new System.Drawing.Point(0, 0);
            this.eventsGridView.Margin = new System.Windows.Forms.Padding(0);
            this.eventsGridView.MinimumSize = new System.Drawing.Size(0, 40);
            this.eventsGridView.MultiSelect = false;
            this.eventsGridView.Name = "eventsGridView";
            this.eventsGridView.ReadOnly = true;
            this.eventsGridView.RowHeadersVisible = false;
            this.eventsGridView.RowHeadersWidth = 120;
            this.eventsGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.eventsGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.eventsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.eventsGridView.ShowEditingIcon = false;
            this.eventsGridView.Size = new System.Drawing.Size(308, 431);
            this.eventsGridView.TabIndex = 7;
            this.eventsGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.eventsGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridViewTextBoxColumn1.HeaderText = "Color";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridViewTextBoxColumn2.HeaderText = "Color2";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Event";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.Width = 50;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Time";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 50;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.HeaderText = "Duration";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 51;
            // 
            // colColor
            // 
            this.colColor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colColor.HeaderText = "C";
            this.colColor.Name = "colColor";
            this.colColor.ReadOnly = true;
            this.colColor.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colColor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colColor.Width = 19;
            // 
            // colColor2
            // 
            this.colColor2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colColor2.HeaderText = "C2";
            this.colColor2.Name = "colColor2";
            this.colColor2.ReadOnly = true;
            this.colColor2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colColor2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colColor2.Width = 25;
            // 
            // colEventName
            // 
            this.colEventName.FillWeight = 180.7947F;
            this.colEventName.HeaderText = "Event";
            this.colEventName.Name = "colEventName";
            this.colEventName.ReadOnly = true;
            this.colEventName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colEventTime
            // 
            this.colEventTime.FillWeight = 72.63641F;
            this.colEventTime.HeaderText = "Time";
            this.colEventTime.MinimumWidth = 30;
            this.colEventTime.Name = "colEventTime";
            this.colEventTime.ReadOnly = true;
            // 
            // colDuration
            // 
            this.colDuration.FillWeight = 46.56889F;
            this.colDuration.HeaderText = "Duration";
            this.colDuration.MinimumWidth = 30;
            this.colDuration.Name = "colDuration";
            this.colDuration.ReadOnly = true;
            // 
            // EventWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ClientSize = new System.Drawing.Size(310, 686);
            this.Controls.Add(this.splitContainer);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "_EventWindow";
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.eventsGridView)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// BindingList whose backing list is swapped through reflection. RawSet keeps every row
        /// built, while the visible items are a filtered, sorted copy. New rows must go into RawSet
        /// and be followed by Update; adding through the BindingList would change only the filtered
        /// copy.
        /// </summary>
        private class EEGEventSet : BindingList<EEGEvent>
        {
            private EventType filter;
            public EventType Filter
            {
                get
                {
                    return filter;
                }
                set
                {
                    filter = value;
                }
            }
            public readonly List<EEGEvent> RawSet = new List<EEGEvent>();

            public EEGEventSet(IEnumerable<EEGEvent> items)
            {
                RawSet = new List<EEGEvent>(items);
                // Collection<T> keeps its items in a private field named items. Pointing that
                // field at RawSet makes the BindingList show RawSet until the first Update
                // replaces it.
                itemProperty = typeof(System.Collections.ObjectModel.Collection<EEGEvent>).GetField("items", BindingFlags.Instance | BindingFlags.NonPublic);
                itemProperty.SetValue(this, RawSet);
            }

            public EEGEventSet(IEnumerable<EEGEvent> items, EventType filter) : this(items)
            {
                Update(filter);
            }

            /// <summary>
            /// Builds rows for the given occurrences only, skipping those for which CreateEvents
            /// yields nothing.
            /// </summary>
            public static EEGEventSet Create(Session session, IEnumerable<Occurrence> occs, EventType filter = EventType.All)
            {
                List<EEGEvent> events = new List<EEGEvent>();

                if (occs != null)
                {
                    foreach (var occ in occs)
                    {
                        List<EEGEvent> newEvents = EEGEvent.CreateEvents(occ, session);
                        if (newEvents != null && newEvents.Count > 0)
                        {
                            events.AddRange(newEvents);
                        }
                    }
                }
                return new EEGEventSet(events, filter);
            }
            /// <summary>
            /// For All, builds rows from every depository occurrence. Input and Review keep
            /// occurrences whose input or review offset lies between 0 and
            /// TotalExpandedSampleCountMax, and always pass external events on. Other modes,
            /// InitInput among them, give an empty set. E.g. with a maximum of 5000, an occurrence
            /// at 6000 is left out.
            /// </summary>
            public static EEGEventSet Create(Session session, EventSetUpdateMode mode, EventType filter = EventType.All)
            {
                logger.Debug("Create() " + mode.ToString() + " " + filter.ToString());
                List<EEGEvent> events = new List<EEGEvent>();

                var occurrences = session.Depository.Occurrences;

                if (mode == EventSetUpdateMode.All)
                {
                    for (int i = 0; i < occurrences.Count; i++)
                    {
                        Occurrence occ = occurrences[i];
                        List<EEGEvent> newEvents = EEGEvent.CreateEvents(occ, session);
                        if (newEvents != null && newEvents.Count > 0)
                        {
                            events.AddRange(newEvents);
                        }
                    }
                }
                else if (mode == EventSetUpdateMode.Input || mode == EventSetUpdateMode.Review)
                {
                    long maximumSpace = session.Parameters.TotalExpandedSampleCountMax;
                    long minimumSpace = 0;
                    for (int i = 0; i < occurrences.Count; i++)
                    {
                        Occurrence occ = occurrences[i];
                        if (occ.GlobalType != GlobalOccurrenceType.ExternalEvent)
                        {
                            long expandedOffset = occ.ExpandedInputOffset;
                            if (mode == EventSetUpdateMode.Review)
                            {
                                expandedOffset = occ.ExpandedOffset;
                            }
                            if (expandedOffset >= minimumSpace && expandedOffset <= maximumSpace)
                            {
                                List<EEGEvent> newEvents = EEGEvent.CreateEvents(occ, session);
                                if (newEvents != null && newEvents.Count > 0)
                                {
                                    events.AddRange(newEvents);
                                }
                            }
                        } else
                        {
                            List<EEGEvent> newEvents = EEGEvent.CreateEvents(occ, session);
                            if (newEvents != null && newEvents.Count > 0)
                            {
                                events.AddRange(newEvents);

                            }
                        }
                    }
                }

                return new EEGEventSet(events, filter);
            }


            public void Update(EventType filter = EventType.All)
            {
                this.Filter = filter;
                Update();
            }

            /// <summary>
            /// Recomputes the visible items. It keeps rows whose EventType bits are all in Filter,
            /// sorts them with Compare, swaps them in as the backing list, applies any column sort,
            /// then raises Reset so the grid redraws every row. E.g. filter 0x18 admits PhotoStim
            /// and PhonoStim rows.
            /// </summary>
            public void Update()
            {
                var filtered = RawSet.Where(d => Filter.HasFlag(d.EventType)).ToList();
                filtered.Sort(Compare);
                itemProperty.SetValue(this, filtered);

                ApplySortCore(sortProperty, sortDirection);
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }

            /// <summary>
            /// Column-sort state used by the BindingList sort overrides; a null sortProperty means
            /// the default order by time.
            /// </summary>
            private bool isSorted;

            private ListSortDirection sortDirection;

            private PropertyDescriptor sortProperty;
            private FieldInfo itemProperty;

            protected override bool SupportsSortingCore
            {
                get
                {
                    return true;
                }
            }

            protected override bool IsSortedCore
            {
                get { return this.isSorted; }
            }

            protected override ListSortDirection SortDirectionCore
            {
                get { return this.sortDirection; }
            }

            protected override PropertyDescriptor SortPropertyCore
            {
                get { return this.sortProperty; }
            }

            protected override void RemoveSortCore()
            {
                sortDirection = ListSortDirection.Ascending;
                sortProperty = null;
                isSorted = false;
            }

            /// <summary>
            /// A null property keeps the current order. Otherwise the backing list is sorted in
            /// place with Compare, and Reset is raised.
            /// </summary>
            protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
            {
                if (prop == null)
                {
                    return;
                }

                sortProperty = prop;
                sortDirection = direction;

                List<EEGEvent> items = Items as List<EEGEvent>;
                if (items == null)
                {
                    return;
                }

                items.Sort(Compare);

                isSorted = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
            /// <summary>
            /// Descending reverses the result of OnComparison.
            /// </summary>
            private int Compare(EEGEvent e1, EEGEvent e2)
            {
                int result = OnComparison(e1, e2);
                if (sortDirection == ListSortDirection.Descending)
                    result = -result;
                return result;
            }

            /// <summary>
            /// Compares by Time unless a column property is set; the Duration column compares
            /// DurationExpanded as text. Nulls sort first. When values are equal, probe rows go
            /// before other rows, so a probe and another event at the same time list the probe
            /// first. IComparable values are compared directly, other values by their strings.
            /// </summary>
            private int OnComparison(EEGEvent e1, EEGEvent e2)
            {
                object val1 = e1.Time;
                object val2 = e2.Time;
                if (sortProperty != null)
                {
                    val1 = e1 != null ? sortProperty.GetValue(e1) : null;
                    val2 = e2 != null ? sortProperty.GetValue(e2) : null;

                    if (sortProperty.Name == "Duration")
                    {
                        val1 = e1 != null ? e1.DurationExpanded.ToString() : null;
                        val2 = e2 != null ? e2.DurationExpanded.ToString() : null;
                    }

                }
                if (val1 == null)
                {
                    if (val2 == null)
                    {
                        return 0;
                    }

                    return -1;
                }

                if (val2 == null)
                {
                    return 1;
                }

                if (val1.Equals(val2))
                {
                    if (e1.EventType == EventType.Probe && e2.EventType != EventType.Probe)
                    {
                        return -1;
                    }
                    else if (e2.EventType == EventType.Probe && e1.EventType != EventType.Probe)
                    {
                        return 1;
                    }
                    return 0;
                }

                IComparable comparable = val1 as IComparable;
                if (comparable != null)
                    return comparable.CompareTo(val2);

                return val1.ToString().CompareTo(val2.ToString());
            }

            protected override void OnListChanged(ListChangedEventArgs e)
            {
                base.OnListChanged(e);
            }
        }

        /// <summary>
        /// One grid row: an event kind, the occurrence it reflects and, for external events, the
        /// TailCluster in Tag. Displayed values are cached and refreshed only by Update(session).
        /// </summary>
        private class EEGEvent : INotifyPropertyChanged
        {
            /// <summary>
            /// ExpandedOffset value that marks an occurrence as monitored. CreateEvents skips such
            /// occurrences unless input runs, and their rows draw grey.
            /// </summary>
            private const long MonitoredExpandedOffset = -10000;

            public readonly EventType EventType;
            public readonly Occurrence Occurrence;
            public object Tag;
            private System.Drawing.Image image;

            public EEGEvent(Occurrence occ, EventType type)
            {
                this.Occurrence = occ;
                this.EventType = type;
            }
            public Color ProbeColor { get; private set; }
            public Color EventColor { get; private set; }

            private string _name = "";
            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    if (value != _name)
                    {
                        _name = value;
                    }
                }
            }

            public DateTime Time { get; private set; }

            /// <summary>
            /// Shows "-" when both durations are equal and are zero or a TimeSpan extreme; equal
            /// non-zero durations are shown once. Different durations show the collapsed one first
            /// with the expanded one in brackets, except for artifacts, which show only the
            /// expanded value.
            /// </summary>
            public string Duration
            {
                get
                {
                    string result = "-";
                    if (DurationCollapsed == DurationExpanded)
                    {
                        if (DurationCollapsed > TimeSpan.MinValue && DurationCollapsed < TimeSpan.MaxValue && DurationCollapsed != TimeSpan.Zero)
                        {
                            result = GetDurationString(DurationExpanded.TotalSeconds);
                        }
                    }
                    else
                    {
                        result = GetDurationString(DurationExpanded.TotalSeconds);
                        if (EventType != EventType.Artifact)
                        {
                            string collapsedResult = GetDurationString(DurationCollapsed.TotalSeconds);
                            result = collapsedResult + " (" + result + ")";
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Above 60 seconds, the compact format is used and zero minutes are not shown.
            /// </summary>
            private string GetDurationString(double totalSeconds)
            {
                bool allowZeroMinutes = true;
                ShowTimeOptions showTimeOptions = ShowTimeOptions.MillisecondsPrecise | ShowTimeOptions.Rounding;
                if (totalSeconds > 60)
                {
                    showTimeOptions = showTimeOptions | ShowTimeOptions.CompactSpaceFormat;
                    allowZeroMinutes = false;
                }
                return CommonProc.ShowTimeOffset(totalSeconds, showTimeOptions, ShowTimeMode.Full, allowZeroMinutes, false);
            }

            [Browsable(false)]
            public TimeSpan DurationCollapsed { get; private set; }

            [Browsable(false)]
            public TimeSpan DurationExpanded { get; private set; }

            [Browsable(false)]
            public Image Image
            {
                get
                {
                    return image;
                }
            }

            /// <summary>
            /// Keyed by the single EventType bit; combined values such as 0x18 have no entry and
            /// give no image.
            /// </summary>
            private static readonly Dictionary<int, Image> imageDict = new Dictionary<int, Image>()
            {
                { 0x1, global::Ralvidor.EEG9.Properties.Resources.EventType_Probe},
                { 0x2, global::Ralvidor.EEG9.Properties.Resources.EventType_Label},
                { 0x4, global::Ralvidor.EEG9.Properties.Resources.EventType_Artefact},
                { 0x8, global::Ralvidor.EEG9.Properties.Resources.EventType_PhotoStim},
                { 0x10, global::Ralvidor.EEG9.Properties.Resources.EventType_PhonoStim},
                { 0x20, global::Ralvidor.EEG9.Properties.Resources.EventType_EpochBegin},
                { 0x40, global::Ralvidor.EEG9.Properties.Resources.EventType_EpochEnd},
                { 0x80, global::Ralvidor.EEG9.Properties.Resources.EventType_Error},
                { 0x100, global::Ralvidor.EEG9.Properties.Resources.EventType_ExtEvent},
            };

            /// <summary>
            /// Looks in the resources for a 16-pixel version of the occurrence's thumbnail, found
            /// by adding "_16" to its name; returns null when there is none.
            /// </summary>
            private System.Drawing.Image GetCustomImage()
            {
                Image result = null;

                if (Occurrence != null)
                {
                    GraphicOccurrence garphic = (object)Occurrence as GraphicOccurrence;
                    if (garphic != null)
                    {
                        string iconName = garphic.GetThumbnailName();
                        if (!string.IsNullOrEmpty(iconName))
                        {
                            iconName += "_16";

                            object key = Resources.ResourceManager.GetObject(iconName);
                            if (key != null)
                            {
                                result = key as Image;
                            }
                        }
                    }
                }
                return result;
            }

            public string Description { get; set; }

            [Browsable(false)]
            public long Offset
            {
                get;
                private set;
            }

            /// <summary>
            /// Live offset read from the occurrence: the tail stop for end-of-epoch rows, and -1
            /// when there is no occurrence. Offset is the copy taken at the last Update, so a
            /// difference between the two means the occurrence moved.
            /// </summary>
            [Browsable(false)]
            public long OccurrenceOffset
            {
                get
                {
                    long result = -1;
                    if (Occurrence != null)
                    {
                        result = Occurrence.CollapsedOffset;
                        if (EventType == EventType.EndEpoch)
                        {
                            OccurrenceTail tail = Occurrence.Tail;
                            if (tail != null)
                            {
                                result = tail.CollapsedOffsetStop;
                            }
                        }
                    }
                    return result;
                }
            }

            [Browsable(false)]
            public bool IsMonitored
            {
                get; private set;
            }

            /// <summary>
            /// Maps an occurrence to its rows. Hidden or invalid status gives none, and so does a
            /// monitored occurrence outside input. An epoch gives two rows, an external event one
            /// row per cluster, and anything else one row. Every row returned has already been
            /// updated. An external event without clusters returns null instead of an empty list.
            /// </summary>
            public static List<EEGEvent> CreateEvents(Occurrence occ, Session sess)
            {
                List<EEGEvent> list = new List<EEGEvent>();

                if (occ.Status == OccurrenceStatus.Hadden || occ.Status == OccurrenceStatus.StatusInvalid)
                {
                    logger.Trace(occ.ToString() + " - " + occ.Status.ToString());
                    return list;
                }
                if (sess.Parameters.Inputing == false && occ.ExpandedOffset == MonitoredExpandedOffset)
                {
                    logger.Trace(occ.ToString() + " - " + occ.Status.ToString());
                    return list;
                }
                EventType eventType = EventType.None;
                if (occ.GlobalType == GlobalOccurrenceType.Probe)
                {
                    eventType = EventType.Probe;
                }
                else if (occ.GlobalType == GlobalOccurrenceType.Label || occ.GlobalType == GlobalOccurrenceType.BioLabel)
                {
                    eventType = EventType.Label;
                }
                else if (occ.GlobalType == GlobalOccurrenceType.VideoStimulation ||
                    occ.GlobalType == GlobalOccurrenceType.PhonoSeriesStimulation ||
                    occ.GlobalType == GlobalOccurrenceType.PhotoSeriesStimulation
                    )
                {
                    // Video stimulations keep both stim bits unless their name marks them as audio
                    // or flash. The series types map directly, and the name check can override
                    // them too.
                    eventType = EventType.PhonoStim | EventType.PhotoStim;
                    if (occ.GlobalType == GlobalOccurrenceType.PhonoSeriesStimulation)
                    {
                        eventType = EventType.PhonoStim;
                    }
                    else if (occ.GlobalType == GlobalOccurrenceType.PhotoSeriesStimulation)
                    {
                        eventType = EventType.PhotoStim;
                    }
                    if (occ.Name == "audio")
                    {
                        eventType = EventType.PhonoStim;
                    }
                    else if (occ.Name == "flash")
                    {
                        eventType = EventType.PhotoStim;
                    }
                }
                else if (occ.GlobalType == GlobalOccurrenceType.Artifact)
                {
                    eventType = EventType.Artifact;
                }
                else if (occ.GlobalType == GlobalOccurrenceType.Epoch)
                {
                    eventType = EventType.BeginEpoch | EventType.EndEpoch;
                }
                else if (occ.GlobalType == GlobalOccurrenceType.ErrorTag)
                {
                    eventType = EventType.Error;
                }
                else if (occ.GlobalType == GlobalOccurrenceType.ExternalEvent)
                {
                    eventType = EventType.ExtEvent;

                    OccurrenceTail tail = occ.Tail;
                    if (tail != null)
                    {
                        var clusters = tail.Clusters;
                        if (clusters != null
                            && clusters.Items != null
                            && clusters.Items.Count > 0)
                        {
                            // During input, clusters with a non-negative input start are listed;
                            // when a locked maximum is set, they must also start below
                            // TotalExpandedSampleCountMax. Outside input, a cluster must start
                            // below the locked maximum, so a locked maximum of 0 lists no cluster
                            // with a non-negative start.
                            if (sess.Parameters.Inputing)
                            {
                                // ограничение до эпох не нужно, поскольку мы будем передавать все(наперёд)
                                for (int i = 0; i < clusters.Items.Count; i++)
                                {
                                    TailCluster cluster = clusters.Items[i];
                                    EEGEvent evtAdd = null;
                                    if (cluster.ExpandedInputOffsetStart >= 0)
                                    {
                                        if (sess.Parameters.LockedTotalExpandedSampleCountMax > 0)
                                        {
                                            // На этом расчете бортанул ревью, поэтому искусственно рассчитываем количество
                                            // Из-за того, что записи идут неравномерно
                                            if (cluster.ExpandedInputOffsetStart < sess.Parameters.TotalExpandedSampleCountMax)
                                            {
                                                evtAdd = new EEGEvent(occ, EventType.ExtEvent)
                                                {
                                                    Tag = cluster
                                                };
                                            }
                                        }
                                        else
                                        {
                                            evtAdd = new EEGEvent(occ, EventType.ExtEvent)
                                            {
                                                Tag = cluster
                                            };
                                        }
                                        if (evtAdd != null)
                                        {
                                            list.Add(evtAdd);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                long lockedExpandedSampleCountMax = sess.Parameters.LockedTotalExpandedSampleCountMax;
                                for (int i = 0; i < clusters.Items.Count; i++)
                                {
                                    TailCluster cluster = clusters.Items[i];
                                    if (cluster.ExpandedOffsetStart < lockedExpandedSampleCountMax)
                                    {
                                        EEGEvent evtAdd = new EEGEvent(occ, EventType.ExtEvent)
                                        {
                                            Tag = cluster
                                        };
                                        list.Add(evtAdd);
                                    }
                                }
                            }
                            foreach (var l in list)
                            {
                                l.Update(sess);
                            }
                            return list;
                        }
                    }
                    return null;
                }
                else
                {
                    return list;
                }

                // Epoch values carry the BeginEpoch bit, so one occurrence gives a begin row and
                // an end row.
                if ((eventType & EventType.BeginEpoch) == EventType.BeginEpoch)
                {
                    list.Add(new EEGEvent(occ, EventType.BeginEpoch));
                    list.Add(new EEGEvent(occ, EventType.EndEpoch));
                }
                else
                {
                    list.Add(new EEGEvent(occ, eventType));
                }
                foreach (var l in list)
                {
                    l.Update(sess);
                }
                return list;
            }

            /// <summary>
            /// Refreshes every cached display value from the occurrence and the session, and
            /// callers run it after any change. Name, icon and Offset are set first, because
            /// ProbeColor compares Offset with the probe list and epoch rows add their suffix to
            /// Name.
            /// </summary>
            public void Update(Session session)
            {
                Name = Occurrence.Name;
                GraphicOccurrence go = Occurrence as GraphicOccurrence;
                if (go != null)
                {
                    Name = go.DisplayedText;
                    image = GetCustomImage();
                }

                if (image == null)
                {
                    image = GetImage((int)EventType);
                }
                Offset = OccurrenceOffset;

                EventColor = Color.White;
                ProbeColor = Color.White;

                // Takes the last probe at or before this row's Offset. The scan stops at the first
                // later probe, so it relies on ProbeList being ordered by CollapsedOffset. E.g.
                // with probes at 100 and 500, a row at 300 gets the first probe's colour.
                List<Occurrence> probeLst = session.Depository.ProbeList;
                if (probeLst != null && probeLst.Count > 0)
                {
                    Occurrence probeOcc = null;
                    foreach (var item in probeLst)
                    {
                        long cOffset = item.CollapsedOffset;
                        if (cOffset > Offset)
                        {
                            break;
                        }
                        probeOcc = item;
                    }
                    if (probeOcc != null)
                    {
                        ProbeColor = GraphicUtility.IntToColor((probeOcc as GraphicOccurrence).BackColor, true);
                    }
                }

                double duration_collapsed = 0;
                double duration_expanded = 0;

                // During live input outside review, time comes from input offsets in expanded
                // ticks; otherwise it comes from expanded offsets in collapsed tick mode.
                AbsoluteTimeTicksMode absTimeTicksMode = AbsoluteTimeTicksMode.Collapsed;
                if (session.Parameters.Inputing && !session.IsReview)
                    absTimeTicksMode = AbsoluteTimeTicksMode.Expanded;
                long absTicks = Occurrence.ExpandedOffset;
                if (absTimeTicksMode == AbsoluteTimeTicksMode.Expanded)
                    absTicks = Occurrence.ExpandedInputOffset;
                DateTime date = session.GetAbsoluteDateTime(null, absTicks, AbsoluteTimeCalculationMode.Human, absTimeTicksMode, false);

                if (EventType == EventType.Probe)
                {
                    EventColor = GraphicUtility.IntToColor((Occurrence as GraphicOccurrence).BackColor, true);
                    ProbeColor = GraphicUtility.IntToColor((Occurrence as GraphicOccurrence).BackColor, true);

                    // A probe with an input offset gets one duration, taken from its expanded
                    // length. Otherwise the expanded and collapsed lengths are converted
                    // separately.
                    if (Occurrence.ExpandedInputOffset >= 0)
                    {
                        if (Occurrence.ExpandedLength > 0)
                        {
                            duration_collapsed = duration_expanded = session.Parameters.TicksToSeconds(Occurrence.ExpandedLength);
                        }
                        else
                        {
                            duration_collapsed = duration_expanded = 0;
                        }
                    }
                    else
                    {
                        duration_expanded = session.Parameters.TicksToSeconds(Occurrence.ExpandedLength);
                        duration_collapsed = session.Parameters.TicksToSeconds(Occurrence.CollapsedLength);
                    }
                }
                else if (EventType == EventType.Label)
                {
                    EventColor = GraphicUtility.IntToColor((Occurrence as GraphicOccurrence).BackColor, true);
                    if (Occurrence.Tail != null)
                    {
                        long expanded = Occurrence.Tail.ExpandedOffsetStop - Occurrence.Tail.ExpandedOffsetStart;
                        long collapsed = Occurrence.Tail.CollapsedOffsetStop - Occurrence.Tail.CollapsedOffsetStart;

                        duration_expanded = session.Parameters.TicksToSeconds(expanded);
                        duration_collapsed = session.Parameters.TicksToSeconds(collapsed);
                    }
                }
                else if (EventType == EventType.Error)
                {
                    // Error rows use the occurrence's stored absolute time.
                    date = Occurrence.AbsoluteDateTime;
                }
                else if (EventType == EventType.BeginEpoch)
                {
                    OccurrenceTail tail = Occurrence.Tail;

                    if (tail != null)
                    {
                        // Epoch rows take their time from the tail start or stop, and the begin
                        // row carries the tail's durations.
                        date = session.GetAbsoluteDateTime(null, tail.ExpandedOffsetStart, AbsoluteTimeCalculationMode.Human, AbsoluteTimeTicksMode.Collapsed, false);
                        duration_expanded = session.Parameters.TicksToSeconds(tail.ExpandedOffsetStop - tail.ExpandedOffsetStart);
                        duration_collapsed = session.Parameters.TicksToSeconds(tail.CollapsedOffsetStop - tail.CollapsedOffsetStart);
                    }
                    // Begin and end rows take their text colour from the same plot style entry.
                    uint txtCol = global::Ralvidor.EEG9.Config.Data.PlotPar.Style.Element[18].Col.ToUint();

                    EventColor = GraphicUtility.IntToColor(txtCol, true);
                    Name += " " + Strings.EventWindow_Tail_Begin;
                }
                else if (EventType == EventType.EndEpoch)
                {
                    OccurrenceTail tail = Occurrence.Tail;

                    if (tail != null)
                    {
                        date = session.GetAbsoluteDateTime(null, tail.ExpandedOffsetStop, AbsoluteTimeCalculationMode.Human, AbsoluteTimeTicksMode.Collapsed, false);
                    }
                    uint txtCol = global::Ralvidor.EEG9.Config.Data.PlotPar.Style.Element[18].Col.ToUint();


                    EventColor = GraphicUtility.IntToColor(txtCol, true);
                    Name += " " + Strings.EventWindow_Tail_End;
                }
                else if (EventType == EventType.Artifact)
                {
                    OccurrenceTail tail = Occurrence.Tail;

                    if (tail != null)
                    {
                        duration_expanded = session.Parameters.TicksToSeconds(tail.ExpandedOffsetStop - tail.ExpandedOffsetStart);
                        duration_collapsed = session.Parameters.TicksToSeconds(tail.CollapsedOffsetStop - tail.CollapsedOffsetStart);
                    }
                    uint txtCol = global::Ralvidor.EEG9.Config.Data.PlotPar.Style.Element[19].Col.ToUint();

                    EventColor = GraphicUtility.IntToColor(txtCol, true);
                }
                else if (EventType == EventType.ExtEvent)
                {
                    // Cluster rows take their time and durations from the cluster. In expanded
                    // mode the durations stay zero, so the Duration column shows "-".
                    object obj = Tag;
                    if (obj != null)
                    {
                        TailCluster tailCluster = obj as TailCluster;
                        if (tailCluster != null)
                        {
                            long expandedOffsetStart = tailCluster.ExpandedOffsetStart;
                            long expandedOffsetStop = tailCluster.ExpandedOffsetStop;
                            if (absTimeTicksMode == AbsoluteTimeTicksMode.Expanded)
                            {
                                expandedOffsetStart = tailCluster.ExpandedInputOffsetStart;
                                expandedOffsetStop = tailCluster.ExpandedInputOffsetStop;
                            }
                            if (absTimeTicksMode == AbsoluteTimeTicksMode.Collapsed)
                            {
                                long expandedDuration = expandedOffsetStop - expandedOffsetStart;
                                long collapsedDuration = tailCluster.CollapsedOffsetStop - tailCluster.CollapsedOffsetStart;
                                duration_expanded = session.Parameters.TicksToSeconds(expandedDuration);
                                duration_collapsed = session.Parameters.TicksToSeconds(collapsedDuration);
                            }
                            date = session.GetAbsoluteDateTime(null, expandedOffsetStart, AbsoluteTimeCalculationMode.Human, absTimeTicksMode, false);
                        }
                    }
                    Name = Strings.EventWindow_Filter_UserEvents;

                    EventColor = GraphicUtility.IntToColor((Occurrence as GraphicOccurrence).BackColor, true);
                }
                Time = date;
                DurationExpanded = TimeSpan.FromSeconds(duration_expanded);
                DurationCollapsed = TimeSpan.FromSeconds(duration_collapsed);
                Description = Occurrence.ToString();
                // Occurrences at the monitored offset are flagged for grey drawing.
                if (this.Occurrence.ExpandedOffset == MonitoredExpandedOffset)
                {
                    IsMonitored = true;
                }
            }

            public static Image GetImage(int id)
            {
                System.Drawing.Image result = null;
                if (imageDict.ContainsKey(id))
                {
                    result = imageDict[id];
                }

                return result;
            }

            public override string ToString()
            {
                if (Occurrence != null)
                {
                    return this.Occurrence.ToString();
                }
                return base.ToString();
            }

            /// <summary>
            /// Notify listeners of changes to the properties of this object.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Notify listeners of a change to the specified property.
            /// </summary>
            private void OnPropertyChanged(string propName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Reflection helpers that turn a list of T into a DataTable with one column per public
        /// property and one row per item.
        /// </summary>
        class DataHelper
        {
            /// <summary>
            /// Finds a property descriptor of T by its exact, case-sensitive name, or returns null.
            /// </summary>
            public static PropertyDescriptor GetPropertyDescriptor<T>(string Name)
            {
                Type type = typeof(T);
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(type);
                return props.Find(Name, false);
            }

            /// <summary>
            /// Converts given IList<T> object to a DataTable
            /// </summary>
            /// <typeparam name="T">Type of IList</typeparam>
            /// <param name="lst">List to convet</param>
            /// <returns></returns>
            public static DataTable BuildDataTable<T>(IList<T> lst)
            {
                //create DataTable Structure
                DataTable tbl = CreateTable<T>();
                Type entType = typeof(T);

                //get all the properties
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(entType);

                //Add each property to datatable
                foreach (T item in lst)
                {
                    DataRow row = tbl.NewRow();

                    foreach (PropertyDescriptor prop in properties)
                    {
                        row[prop.Name] = prop.GetValue(item);
                    }
                    tbl.Rows.Add(row);
                }
                return tbl;
            }

            /// <summary>
            /// creates the structure for DataTable
            /// </summary>
            /// <typeparam name="T">object of type T</typeparam>
            /// <returns>DataTable with Structure as type T and name of the type T</returns>
            private static DataTable CreateTable<T>()
            {
                Type entType = typeof(T);
                DataTable tbl = new DataTable(entType.Name);

                //get all the properties
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(entType);

                //foreach property create column
                foreach (PropertyDescriptor prop in properties)
                {
                    tbl.Columns.Add(prop.Name, prop.PropertyType);
                }

                return tbl;
            }
        }
    }
}
