/*
 * Hosts the dockable navigator panel of a document form, a bar of collapsible groups for scenario
 * programs and their entries, recording controls, flash stimulation, timers, probes and labels.
 * CreateInternalControls builds the controls once, tags every group and then calls
 * LinkToDocumentForm, TuneView and SetUp in that order. LinkToDocumentForm binds the galleries to
 * data sources, registers the buttons with the document form's controller commands and attaches
 * the event handlers. The update methods refresh the panel from document, session and
 * configuration state, and clicks go back to the document form through its timer, template and
 * gallery methods. Group expansion is stored in the document form's NavigatorPages flags, and
 * ExpandedUpdating keeps programmatic collapses out of that record.
 */
namespace Ralvidor.EEG9
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
    using System.Drawing;
	using System.Drawing.Drawing2D;
    using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
    using Ralvidor.Essentials;
	using Ralvidor.Parameters;
	using Ralvidor.CommonData;
	using Ralvidor.CommonData.GallerySupport;
    using Ralvidor.SharedTypes;
	using Ralvidor.EEG9.Controls;
	using Ralvidor.EEG9.Dialogs;
    using Ralvidor.Media;
	using Ralvidor.ObsaNor;
	using CommonProc = Ralvidor.CommonData.CommonProc;
	using Point = System.Drawing.Point;

    //-------------------------------------------------
    class NavigationBarHostWindow : DockableForm
    {
        //-------------------------------------------------
        // Галереи
        //-------------------------------------------------
        BindingList<GalleryValue<ScenarioProgram>> ScenarioProgramGallerySource =
            new BindingList<GalleryValue<ScenarioProgram>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        /// <summary>
        /// These two sources belong to this window. The labels, probes and flash galleries bind to
        /// lists held by the document form.
        /// </summary>
        BindingList<GalleryValue<ScenarioProgramEntry>> ScenarioEntryGallerySource =
            new BindingList<GalleryValue<ScenarioProgramEntry>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        //-------------------------------------------------
        // Свойство для вставки готовых сенарных воздействий из сценарных текстов
        //-------------------------------------------------
        GalleryValue<ScenarioProgramEntry> currentScenarioEntryGalleryItem_ = null;

        //-------------------------------------------------
        bool PageScaled = false;
        /// <summary>
        /// Holds the navigator mode that UpdateModeLayout saw on its previous call. It is the only
        /// state that method needs to report whether the mode has changed.
        /// </summary>
        NavigationBarMode OldMode = NavigationBarMode.Full;
        /// <summary>
        /// Written only by UpdateImageGalleryHeight and read only by
        /// navigationBar_GroupExpansionChanged.
        /// </summary>
        bool ExpandedUpdating = false;

        //-------------------------------------------------
        // Контролы окна
        //-------------------------------------------------
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The single child of the form, docked to fill it. InitializeComponent adds all nine
        /// groups to its Groups collection, and TuneView and UpdateGalleriesLayout suspend its
        /// layout around bulk changes.
        /// </summary>
        internal Ralvidor.EEG9.Controls.MyNavigationBar navigationBar;
        private Elegant.Ui.Panel panelScenarioMode;
        /// <summary>
        /// Lists the programs in ScenarioProgramGallerySource. Its selection changes go to the
        /// document form's GallerySelectedItemChanged, and UpdateSelectors moves the selection to
        /// the program named in the system parameters.
        /// </summary>
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryScenarioProgram;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupScenarioMode;
        private Elegant.Ui.Panel panelScenarioOperations;
        private Elegant.Ui.Button buttonSensDownScenario;
        private Elegant.Ui.Button buttonScenarioStop;
        private Elegant.Ui.Button buttonSensUpScenario;
        private Elegant.Ui.Button buttonImpedanceScenario;
        private Elegant.Ui.ToggleButton toggleButtonScenarioPause;
        private Elegant.Ui.ToggleButton toggleButtonScenarioStart;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupInputOperations;
        private Elegant.Ui.Panel panelInputOperations;
        private Elegant.Ui.Button buttonSensDown;
        private Elegant.Ui.Button buttonStop;
        private Elegant.Ui.Button buttonSensUp;
        private Elegant.Ui.Button buttonImpedance;
        private Elegant.Ui.ToggleButton toggleButtonRecord;
        private Elegant.Ui.ToggleButton toggleButtonMonitor;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupTimer;
        private Elegant.Ui.Panel panelTimer;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupPhoticStimulations;
        private Elegant.Ui.Panel panelFlashStimulations;
        private Elegant.Ui.Button buttonPhoticMinus;
        private Elegant.Ui.Button buttonPhoticPlus;
        private Elegant.Ui.ToggleButton toggleButtonPhoticPause;
        private Elegant.Ui.ToggleButton toggleButtonPhoticStop;
        /// <summary>
        /// Bound to the document form's flash program source. UpdateSelectors clears and disables
        /// it when the selected auxiliary hardware class differs from the one value it accepts.
        /// </summary>
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryPhoticTestList;
        /// <summary>
        /// Bound to the document form's flash frequency source. Its selection follows the device's
        /// current stimulation factor, and its header shows that item's value with the hertz unit.
        /// </summary>
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryPhoticFreq;
        private Elegant.Ui.ToggleButton toggleButtonPhoticStart;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupProgramEntries;
        /// <summary>
        /// This gallery is the whole content control of the entries group.
        /// PopulateScenarioEntryGallery fills its source, and
        /// galleryScenarioProgramEntries_DrawItem paints a progress frame over each item.
        /// </summary>
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryScenarioProgramEntries;
        /// <summary>
        /// Like the labels and entries groups, this group uses its gallery directly as the content
        /// control, so UpdateImageGalleryHeight can size the group from the gallery's measured
        /// height.
        /// </summary>
        internal Elegant.Ui.NavigationBarGroup navigationBarGroupProbes;
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryProbes;
        internal Elegant.Ui.NavigationBarGroup navigationBarGroupLabels;
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryLabels;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupVideo;
        private Elegant.Ui.Panel panelVideo;
        private Elegant.Ui.Button buttonTest;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupScenarioOperations;
        /// <summary>
        /// UpdateTimerFeatures writes session.Parameters.LocalTimer here, or "00:00" when there is
        /// no session.
        /// </summary>
        private Elegant.Ui.Label labelProbeTimer;
        /// <summary>
        /// UpdateTimerFeatures sets this label's text and its grey or normal colour, and
        /// UpdateZeroSeconds resets it after Stop or Reset.
        /// </summary>
        private Elegant.Ui.Label labelManualTimer;
        private Elegant.Ui.ToggleButton toggleButtonTimerStart;
        private Elegant.Ui.Button buttonTimerReset;
        private Elegant.Ui.Button buttonTimerStop;
        /// <summary>
        /// Written only by UpdateCurrentProbeName, which shortens the name to fit the label or
        /// shows "--:--".
        /// </summary>
        private Elegant.Ui.Label labelProbeName;
        /// <summary>
        /// UpdateModeLayout writes the same unit name into this label and into labelSens in one
        /// chained assignment, so the input and scenario groups always match.
        /// </summary>
        private Elegant.Ui.Label labelSensScenario;
        private Elegant.Ui.Label labelSens;
        /// <summary>
        /// The manual and probe mode toggles share toggleButtonTimerProbe_Click. UpdateModeLayout
        /// sets their pressed state from the NavigatorTimerMode flags.
        /// </summary>
        private Elegant.Ui.ToggleButton toggleButtonTimerManual;
        private Elegant.Ui.ToggleButton toggleButtonTimerProbe;
        /// <summary>
        /// Only the panel whose flag is set in NavigatorTimerMode is visible.
        /// CreateInternalControls docks both panels to fill, so the visible one takes the space
        /// beside panelTimerButtons.
        /// </summary>
        private Elegant.Ui.Panel panelTimerProbe;
        private Elegant.Ui.Panel panelTimerManual;
        private Elegant.Ui.Panel panelTimerButtons;

        //-------------------------------------------------
        public NavigationBarHostWindow(DocumentForm DocForm) : base(DocForm)
        {
            // Hiding the dock window also closes the navigator in the document form. Showed tracks
            // the visible state.
            VisibleDockStateChangedEvent += new VisibleDockStateChangedEventHandler(OnVisibleDockStateChangedEvent);
        }

        //-------------------------------------------------
        private void toggleButtonTimerStart_Click(object sender, EventArgs e)
        {
            // The button state is not changed here. UpdateTimerFeatures sets the pressed and
            // enabled states from the running timer.
            ParentDocForm.ManualTimerStart();
        }

        //-------------------------------------------------
        private void buttonTimerStop_Click(object sender, EventArgs e)
        {
            // Stopping is delegated to the document form. The button states are set later by
            // UpdateTimerFeatures, which reads ManualTimer_Running.
            ParentDocForm.ManualTimerStop();
            // ManualTimerStop is called first so the label is zeroed after the timer has been
            // stopped.
            UpdateZeroSeconds();
        }

        //-------------------------------------------------
        private void buttonTimerReset_Click(object sender, EventArgs e)
        {
            // Reset follows the same order as Stop. The document form resets the timer first, and
            // the label is then zeroed here without waiting for the next UpdateTimerFeatures call.
            ParentDocForm.ManualTimerReset();
            UpdateZeroSeconds();
        }
        //-------------------------------------------------
        private void toggleButtonTimerProbe_Click(object sender, EventArgs e)
        {
            // The cast only checks that the sender is a toggle button. The mode comes from
            // comparing the sender with toggleButtonTimerProbe, so any other toggle wired to this
            // handler would select Manual.
            Elegant.Ui.ToggleButton toggleButton = sender as Elegant.Ui.ToggleButton;
            if (toggleButton != null)
            {
                // The probe and manual toggles share this handler, and the sender decides which
                // mode is set.
                if (sender == this.toggleButtonTimerProbe)
                    ParentDocForm.NavigatorTimerMode = NavigationBarTimerMode.Probe;
                else
                    ParentDocForm.NavigatorTimerMode = NavigationBarTimerMode.Manual;

                // After the mode changes, the panels are shown, the layout is resized, and the
                // document's selectors and commands are refreshed in that order.
                UpdateModeLayout();
                // Gallery heights are recomputed here too, although the mode change only swaps the
                // two timer panels.
                UpdateGalleriesLayout();
                // Only the timer-features scope of the selectors is refreshed, followed by the
                // document form's command states.
                ParentDocForm.UpdateSelectors(SelectorScope.TimerFeatures);
                ParentDocForm.UpdateCommands();
            }
        }
        //-------------------------------------------------
        // Нажатие на независимую и группирующую Галлерею
        //-------------------------------------------------
        void gallery_PreviewMouseClick(object sender, Elegant.Ui.PreviewMouseEventArgs e)
        {
            // PreviewMouseClick reports the control under the pointer. Only a click on an item
            // control is handled, and clicks anywhere else in the gallery return here.
            var itemControl = e.Target as Elegant.Ui.GalleryItemControl;
            if (itemControl == null)
                return;

            // The gallery is taken from the clicked item control rather than from the sender. It
            // must already have a selected item, or nothing happens.
            var gallery = itemControl.Gallery;

            if (gallery == null || gallery.SelectedItem == null) return;

            // An untagged gallery falls back to 0 and matches no case below. Only the probes,
            // labels and scenario entries galleries are subscribed to this handler.
            GallerySelectorID selectorID = (GallerySelectorID)((gallery as Control).Tag ?? 0);

            // The tags matched here are set in LinkToDocumentForm, so these cases can match only
            // after the window has been linked.
            switch (selectorID)
            {
                case GallerySelectorID.ProbesGallery:
                case GallerySelectorID.LabelsGallery:
                    {
                        // gallVal is dereferenced without a check, so both the probes and labels
                        // galleries must be bound to lists of GalleryValue of OccurrenceTemplate.
                        GalleryValue<OccurrenceTemplate> gallVal = 
                            gallery.SelectedItem as GalleryValue<OccurrenceTemplate>;
                        // Both galleries make the same call, with Menu as the source and Somewhere
                        // as the install mode. Only the labels gallery gets the extra selection
                        // handling below.
                        ParentDocForm.ProcessOccurrenceTemplate(gallVal.Value, OccurrenceTemplateSource.Menu, LabelInstallMode.Somewhere);
                        // In single-click mode the labels gallery drops its selection after the
                        // label is inserted. Hiding and showing the control makes it repaint
                        // without the highlight.
                        if (gallery == this.galleryLabels)
                        {
                            // Изключить выделение Для Галереи Меток
                            if (this.galleryLabels.InteractionMode == Elegant.Ui.GalleryInteractionMode.SingleClick)
                                this.galleryLabels.SelectedItem = null;
                            (gallery as Control).Hide();
                            (gallery as Control).Show();
                        }
                        // Focus goes back to the document form so keyboard input reaches the
                        // recording view rather than the gallery.
                        ParentDocForm.Focus();
                    }
                    break;

                case GallerySelectorID.ScenarioEntriesGallery:
                    {
                        // The entry is read from the entries gallery field rather than from the
                        // gallery local. Both refer to the same control for this tag.
                        GalleryValue<ScenarioProgramEntry> gallValue =
                            this.galleryScenarioProgramEntries.SelectedItem as GalleryValue<ScenarioProgramEntry>;
                        if (gallValue != null)
                        {
                            // The program whose current entry changes is the active item of the
                            // global scenario library, so nothing happens while no program is
                            // active.
                            Ralvidor.CommonData.ScenarioProgram scenarioProgram =
                                Program.ScenarioProgList.ActiveItem as Ralvidor.CommonData.ScenarioProgram;
                            if (scenarioProgram != null)
                            {
                                ScenarioProgramEntry scEntry = gallValue.Value;
                                // The program's current entry changes, and SetSelectedEntry is
                                // called, only when a different entry was clicked. Clicking the
                                // already current entry does nothing.
                                if (scenarioProgram.CurrentEntry != scEntry)
                                {
                                    // The clicked item is stored first, so that later
                                    // UpdateSelectors and SelectScenarioEntry calls keep this item
                                    // selected and visible.
                                    currentScenarioEntryGalleryItem_ = gallValue;
                                    // CurrentEntry is assigned before SetSelectedEntry is called,
                                    // so the new entry is already in place when the scenario
                                    // manager is told.
                                    if (scenarioProgram != null) scenarioProgram.CurrentEntry = scEntry;
                                    ParentDocForm.ScenarioMan.SetSelectedEntry();
                                }
                            }
                        }
                        // Focus returns to the document form even when the click selected no new
                        // entry.
                        ParentDocForm.Focus();
                    }
                    break;
            }
        }
        //-------------------------------------------------
        void gallery_SizeChanged(Object o, EventArgs e)
        {
            // Any of these galleries can raise this handler, so the sender is used rather than a
            // fixed field.
            GalleryExt.SetGalleryItemWidth((Elegant.Ui.Gallery)o);
        }
        //-------------------------------------------------
        void galleryScenarioProgramEntries_DrawItem(Object o, Elegant.Ui.GalleryDrawItemEventArgs e)
        {
            // e.Item is the bound value, not a control. Items that are not scenario-entry values
            // are left with their default drawing.
            var itemControl = e.Item as GalleryValue<ScenarioProgramEntry>;
            if (itemControl == null)
                return;

            Ralvidor.CommonData.ScenarioProgramEntry entry = itemControl.Value;
            if (entry == null)
                return;

            // A negative Progress means the entry has no progress to show, so neither the frame
            // nor the fill is drawn.
            int progress = entry.Progress;
            if (progress < 0)
                return;

            // The outline is opaque, while the fill below uses orange at alpha 128 of 255, about
            // half opacity.
            Color color = Color.FromArgb(255, 255, 199, 99);
            // This pen is created on every draw.
            Pen pen = new Pen(color);
            pen.Width = 1.0F;
            pen.EndCap = LineCap.Round;
            pen.StartCap = LineCap.Round;
            // The rectangle is shrunk by the rounded-up pen width so the one-pixel outline stays
            // inside the item. For example, bounds of 190x24 at (0,0) become 188x22 at (1,1).
            int penOverlap = Convert.ToInt32(Math.Ceiling(pen.Width));
            Rectangle rect = Rectangle.Inflate(e.Bounds, -penOverlap, -penOverlap);
            int arcRadius = 4;
            using (GraphicsPath path = new GraphicsPath())
            {
                // The four 90-degree arcs go clockwise from the top-left corner. They are tied
                // into a rounded rectangle with a 4-pixel corner box.
                path.AddArc(rect.X, rect.Y, arcRadius, arcRadius, 180.0F, 90.0F);
                // The right-hand arcs start at rect.X + rect.Width - arcRadius, so their boxes end
                // exactly on the right edge, and the bottom arcs likewise end on the bottom edge.
                path.AddArc(rect.X + rect.Width - arcRadius, rect.Y, arcRadius, arcRadius, 270.0F, 90.0F);
                path.AddArc(rect.X + rect.Width - arcRadius, rect.Y + rect.Height - arcRadius, arcRadius, arcRadius, 0.0F, 90.0F);
                path.AddArc(rect.X, rect.Y + rect.Height - arcRadius, arcRadius, arcRadius, 90.0F, 90.0F);
                // GraphicsPath joins each new arc to the end of the previous one with a straight
                // line. CloseAllFigures then adds the last edge, from the bottom-left arc back to
                // the top-left one.
                path.CloseAllFigures();
                e.Graphics.DrawPath(pen, path);

                // The fill width is proportional to the percentage. On a 188-pixel rectangle, a
                // Progress of 50 fills 94 pixels and a Progress of 0 fills nothing.
                float progressK = progress / 100.0F;
                using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.Orange)))
                {
                    // The fill starts at the left edge of the shrunk rectangle and uses its full
                    // height, so it lies under the outline on the top, bottom and left sides.
                    e.Graphics.FillRectangle(brush, rect.Left, rect.Top, rect.Width * progressK, rect.Height);
                }
            }
            pen.Dispose();
        }

        //-------------------------------------------------
        #region Events processing for navigationBar object
        void navigationBar_GroupExpansionChanged(object sender, Elegant.Ui.NavigationBarGroupEventArgs e)
        {
            // This skips the programmatic collapse and expand done in UpdateImageGalleryHeight, so
            // only user clicks change the stored page set.
            if (ExpandedUpdating)
                return;

            // Every group gets a NavigationBarPageType tag in CreateInternalControls, and this
            // cast relies on that. A new group added to the bar must be tagged too. Undefined is
            // ignored.
            NavigationBarPageType groupType = (NavigationBarPageType)e.Group.Tag;
            if (groupType != NavigationBarPageType.Undefined)
            {
                // SwitchPage returns a new flag set rather than changing the stored one, so the
                // result has to be assigned back to NavigatorPages.
                ParentDocForm.NavigatorPages = ParentDocForm.NavigatorPages.SwitchPage(groupType, e.Group.Expanded);
            }
        }
        #endregion

        //-------------------------------------------------
        // CreateInternalControls
        //-------------------------------------------------
        // Создаем внутренние контролы при создании объекта DockableForm в первый раз.
        // Устанавливаем значение свойства InternalControlsCreated в конце этой функции равным true
        //-------------------------------------------------
        public override void CreateInternalControls()
        {
            // The guard makes the method safe to call again. A second call neither rebuilds the
            // controls nor adds a second set of command links and event handlers.
            if (!this.InternalControlsCreated)
            {
                // Create components
                InitializeComponent();

                // This null text and image show while no flash program is selected.
                // UpdateSelectors replaces the text when the flash hardware is not available.
                this.galleryPhoticTestList.SelectedIsNullText = Strings.NavigationBar_galleryPhoticTestList_WindowSignal;
                this.galleryPhoticTestList.SelectedIsNullImage = Properties.Resources.PhotoProtocol00_32;

                // These docks replace the designer values. The two timer panels switch from Left
                // to Fill, and the three galleries fill the group content areas they are placed
                // in.
                this.panelTimerManual.Dock = DockStyle.Fill;
                this.panelTimerProbe.Dock = DockStyle.Fill;
                this.galleryProbes.Dock = DockStyle.Fill;
                this.galleryLabels.Dock = DockStyle.Fill;
                this.galleryScenarioProgramEntries.Dock = DockStyle.Fill;
                // Child controls of the bar do not take focus, so clicks keep keyboard focus in
                // the document.
                DisableChildrenFocus(this.navigationBar);

                //---- set tag a types
                this.navigationBarGroupScenarioMode.Tag = NavigationBarPageType.ScenarioMode;
                this.navigationBarGroupScenarioOperations.Tag = NavigationBarPageType.ScenarioOperations;
                this.navigationBarGroupProgramEntries.Tag = NavigationBarPageType.ScenarioProgramEntries;
                this.navigationBarGroupInputOperations.Tag = NavigationBarPageType.ControlOperations;
                this.navigationBarGroupPhoticStimulations.Tag = NavigationBarPageType.PhotoStimulation;
                this.navigationBarGroupTimer.Tag = NavigationBarPageType.Timer;
                this.navigationBarGroupProbes.Tag = NavigationBarPageType.Probes;
                this.navigationBarGroupLabels.Tag = NavigationBarPageType.Labels;
                this.navigationBarGroupVideo.Tag = NavigationBarPageType.Video;
                // The flag is set before LinkToDocumentForm and TuneView because both, along with
                // SetUp, Localize and ResizeControls, do nothing with the controls while it is
                // false.
                this.InternalControlsCreated = true;

                // Linking happens only once, inside the first-time branch, so the controller
                // command lists and event handlers are not added twice.
                LinkToDocumentForm(ParentDocForm);
                // TuneView runs after linking. It scales the group contents once, then localizes
                // and resizes the controls.
                TuneView();

                // SetUp comes last, so the galleries are filled only after LinkToDocumentForm has
                // bound their data sources.
                SetUp();
            }
        }

        //-------------------------------------------------
        // TuneView
        //-------------------------------------------------
        // Конфигурировать вид окна
        //-------------------------------------------------
        public override void TuneView()
        {
            // Before InitializeComponent has run the bar is null, and the method returns without
            // suspending any layout.
            if (this.navigationBar == null) return;

            try
            {
                this.SuspendLayout();
                this.navigationBar.SuspendLayout();
                // TuneView may be called many times, but DPI scaling of the group contents must
                // run only once, or the sizes would be multiplied again on each call.
                if (!this.PageScaled)
                {
                    foreach (Elegant.Ui.NavigationBarGroup group in this.navigationBar.Groups)
                    {
                        // Scaling is applied to each group's content control, not to the bar or to
                        // the group headers.
                        SizingAndSpacing.ScaleFormDpi(group.ContentControl);
                    }
                    // The flag is set only after every group has been scaled.
                    this.PageScaled = true;
                }

                Localize();
                ResizeControls();
            }
            finally
            {
                // The layouts resume in the reverse order of their suspension, and the finally
                // block ensures this happens even if Localize or ResizeControls throws.
                this.navigationBar.ResumeLayout(true);
                this.ResumeLayout(true);
            }
        }

        //-------------------------------------------------
        // ResizeControls
        //-------------------------------------------------
        // Масштабировать контролы окна
        //-------------------------------------------------
        void ResizeControls()
        {
            if (this.InternalControlsCreated)
            {
                SizingAndSpacing.SetTextDropDownGalleryWidth(this.galleryScenarioProgram, true, true);

                // задать размер для галлерей 5-а + 10-и
                this.galleryPhoticTestList.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);
                // Base pixel sizes are multiplied by systemScaleFactor and truncated to int. At a
                // factor of 1.5 the flash program items become 54 by 375 pixels, and the frequency
                // cells 36 by 36.
                this.galleryPhoticTestList.ItemWidth = (int)(250 * SizingAndSpacing.systemScaleFactor);

                // The frequency gallery keeps square cells, 24 pixels on each side before scaling,
                // matching the designer values.
                this.galleryPhoticFreq.ItemHeight = (int)(24 * SizingAndSpacing.systemScaleFactor);
                this.galleryPhoticFreq.ItemWidth = (int)(24  * SizingAndSpacing.systemScaleFactor);
            }
        }

        //-------------------------------------------------
        // Localize
        //-------------------------------------------------
        // Локализация текстов контролов окна
        //-------------------------------------------------
        public void Localize()
        {
            if (this.InternalControlsCreated)
            {
                // The video group's title is not set here, so it keeps the text it gets in
                // InitializeComponent.
                this.navigationBarGroupScenarioMode.Title = Strings.NavigationBar_GroupScenarioMode_Title;
                this.navigationBarGroupScenarioOperations.Title = Strings.NavigationBar_GroupScenarioOperations_Title;
                this.navigationBarGroupInputOperations.Title = Strings.NavigationBar_GroupOperations_Title;
                this.navigationBarGroupProgramEntries.Title = Strings.NavigationBar_GroupScenarioProgram_Title;
                this.navigationBarGroupPhoticStimulations.Title = Strings.NavigationBar_GroupPhoticStimulation_Title;
                this.navigationBarGroupTimer.Title = Strings.NavigationBar_GroupTimer_Title;
                this.navigationBarGroupLabels.Title = Strings.NavigationBar_GroupLabels_Title;
                // Each sensitivity and impedance tip is written to the input and the scenario copy
                // in one chained assignment, so both copies show the same text.
                this.navigationBarGroupProbes.Title = Strings.NavigationBar_GroupProbes_Title;
                ((Elegant.Ui.Control)this.buttonImpedance).ScreenTip.Text =
                    ((Elegant.Ui.Control)this.buttonImpedanceScenario).ScreenTip.Text = Strings.Ribbon_ButtonImpedance_Tip;
                ((Elegant.Ui.Control)this.toggleButtonMonitor).ScreenTip.Text = Strings.Ribbon_ButtonMonitor_Tip;
                ((Elegant.Ui.Control)this.toggleButtonRecord).ScreenTip.Text = Strings.Ribbon_ButtonRecord_Tip;
                ((Elegant.Ui.Control)this.buttonStop).ScreenTip.Text = Strings.Ribbon_ButtonStop_Tip;
                ((Elegant.Ui.Control)this.toggleButtonPhoticStart).ScreenTip.Text = Strings.Ribbon_ButtonPhoticStart_Tip;
                ((Elegant.Ui.Control)this.toggleButtonPhoticStop).ScreenTip.Text = Strings.Ribbon_buttonPhoticStop_Tip;
                ((Elegant.Ui.Control)this.toggleButtonPhoticPause).ScreenTip.Text = Strings.Ribbon_ButtonPhoticPause_Tip;
                ((Elegant.Ui.Control)this.toggleButtonScenarioStart).ScreenTip.Text = Strings.NavigationBar_buttonScenarioStart_Tip;
                ((Elegant.Ui.Control)this.toggleButtonScenarioPause).ScreenTip.Text = Strings.NavigationBar_buttonScenarioPause_Tip;
                ((Elegant.Ui.Control)this.buttonScenarioStop).ScreenTip.Text = Strings.NavigationBar_buttonScenarioStop_Tip;
                ((Elegant.Ui.Control)this.buttonSensDown).ScreenTip.Text =
                    ((Elegant.Ui.Control)this.buttonSensDownScenario).ScreenTip.Text = Strings.Ribbon_DecSens_Tip;

                ((Elegant.Ui.Control)this.buttonSensUp).ScreenTip.Text =
                    ((Elegant.Ui.Control)this.buttonSensUpScenario).ScreenTip.Text = Strings.Ribbon_IncSens_Tip;

                ((Elegant.Ui.Control)this.buttonPhoticMinus).ScreenTip.Text = Strings.Ribbon_ButtonPhoticMinus_Tip;
                ((Elegant.Ui.Control)this.buttonPhoticPlus).ScreenTip.Text = Strings.Ribbon_ButtonPhoticPlus_Tip;
                ((Elegant.Ui.Control)this.toggleButtonTimerProbe).ScreenTip.Text = Strings.NavigationBar_ButtonTimeModeProbe_Tip;
                ((Elegant.Ui.Control)this.toggleButtonTimerManual).ScreenTip.Text = Strings.NavigationBar_ButtonTimeModeManual_Tip;
                ((Elegant.Ui.Control)this.labelProbeName).ScreenTip.Text = Strings.NavigationBar_LabelProbeName_Tip;
                ((Elegant.Ui.Control)this.labelProbeTimer).ScreenTip.Text = Strings.NavigationBar_LabelProbeTimer_Tip;
                ((Elegant.Ui.Control)this.labelManualTimer).ScreenTip.Text = Strings.NavigationBar_LabelManualTimer_Tip;
                ((Elegant.Ui.Control)this.toggleButtonTimerStart).ScreenTip.Text = Strings.NavigationBar_ButtonTimerStart_Tip;
                ((Elegant.Ui.Control)this.buttonTimerReset).ScreenTip.Text = Strings.NavigationBar_ButtonTimerReset_Tip;
                ((Elegant.Ui.Control)this.buttonTimerStop).ScreenTip.Text = Strings.NavigationBar_ButtonTimerStop_Tip;
            }
        }

        //-------------------------------------------------
        // DestroyAllContents
        //-------------------------------------------------
        // Разрушить содержимое
        //-------------------------------------------------
        public override void DestroyAllContents()
        {
            // The controls are removed from the form, not disposed here.
            this.Controls.Clear();
        }

        //-------------------------------------------------
        // UpdateContents
        //-------------------------------------------------
        // Обновить содержимое
        //-------------------------------------------------
        public override void UpdateContents()
        {
            // UpdateContents only repeats SetUp. That rebuilds the scenario program list and
            // refills the flash categories, but it does not re-link, re-localize or rescale.
            SetUp();
        }

        //-------------------------------------------------
        // OnVisibleDockStateChangedEvent
        //-------------------------------------------------
        void OnVisibleDockStateChangedEvent(object sender, VisibleDockStateChangedEventArgs e)
        {
            // Showed is updated for both states, and only then is the hide case handled.
            this.Showed = e.VisibleState;

            if (!e.VisibleState)
            {
                // This runs only when the window becomes hidden.
                ParentDocForm.CloseNavigator();
            }
        }

        //-------------------------------------------------
        // LinkToDocumentForm
        //-------------------------------------------------
        public void LinkToDocumentForm(DocumentForm DocForm)
        {
            // The Tag values set in this block are what gallery_PreviewMouseClick switches on, so
            // they must be in place before any gallery click is handled.
            if (this.InternalControlsCreated)
            {
                //Источники данных для галерей
                this.galleryLabels.DataSource = DocForm.LabelGallerySource;
                // Each bound item must expose a property with this name, because the gallery reads
                // its tooltip text from it.
                this.galleryLabels.ItemTooltipTextPropertyName = "UserValue";
                this.galleryLabels.Tag = GallerySelectorID.LabelsGallery;

                this.galleryProbes.DataSource = DocForm.ProbeGallerySource;
                this.galleryProbes.ItemTooltipTextPropertyName = "UserValue";
                this.galleryProbes.Tag = GallerySelectorID.ProbesGallery;

                this.galleryPhoticTestList.DataSource = DocForm.FlashStimProgramGallerySource;
                // Only the two flash galleries group their items by a Category property. SetUp
                // fills their category lists.
                this.galleryPhoticTestList.ItemCategoryNamePropertyName = "Category";
                this.galleryPhoticTestList.ItemTooltipTextPropertyName = "UserValue";
                // The two flash galleries get the tags WindowSignal and SmallButtons, which
                // gallery_PreviewMouseClick has no case for. They are handled through
                // SelectedItemChanged.
                this.galleryPhoticTestList.Tag = GallerySelectorID.WindowSignal;

                this.galleryPhoticFreq.DataSource = DocForm.FlashFreqGallerySource;
                this.galleryPhoticFreq.ItemCategoryNamePropertyName = "Category";
                this.galleryPhoticFreq.ItemTooltipTextPropertyName = "UserValue";
                this.galleryPhoticFreq.Tag = GallerySelectorID.SmallButtons;

                // ScenarioProgramGallerySource is still empty when it is bound here.
                // PopulateScenarioModes fills it later, during SetUp.
                this.galleryScenarioProgram.DataSource = ScenarioProgramGallerySource;
                this.galleryScenarioProgram.ItemTooltipTextPropertyName = "UserValue";
                this.galleryScenarioProgram.Tag = GallerySelectorID.ScenarioProgramsGallery;

                this.galleryScenarioProgramEntries.DataSource = ScenarioEntryGallerySource;
                this.galleryScenarioProgramEntries.ItemTooltipTextPropertyName = "UserValue";
                this.galleryScenarioProgramEntries.Tag = GallerySelectorID.ScenarioEntriesGallery;
                // This overrides the designer value of false for the entries gallery only.
                this.galleryScenarioProgramEntries.DisableInactiveTextStyle = true;
            }

            //Связь контроллера с инструментами окна
            //декремент
            DocForm.controller["GAINDEC"].CommandInstances.Add(
                this.buttonSensDown,
                this.buttonSensDownScenario
                );
            //инкремент
            DocForm.controller["GAININC"].CommandInstances.Add(
                this.buttonSensUp,
                this.buttonSensUpScenario
                );
            //импеданс
            DocForm.controller["IMP"].CommandInstances.Add(
                this.buttonImpedance,
                this.buttonImpedanceScenario
                );
            //монитор
            DocForm.controller["MON"].CommandInstances.Add(
                this.toggleButtonMonitor
                );
            //запись
            DocForm.controller["REC"].CommandInstances.Add(
                this.toggleButtonRecord
                );
            //стоп
            DocForm.controller["STOP"].CommandInstances.Add(
                this.buttonStop
                );
            // The scenario and flash commands each have one control in this window. The gain and
            // impedance commands above list both the input copy and the scenario copy under one
            // command.
            DocForm.controller["SCENSTART"].CommandInstances.Add(
                this.toggleButtonScenarioStart
                );
            DocForm.controller["SCENPAUSE"].CommandInstances.Add(
                this.toggleButtonScenarioPause
                );
            DocForm.controller["SCENSTOP"].CommandInstances.Add(
                this.buttonScenarioStop
                );
            DocForm.controller["FLASHSTART"].CommandInstances.Add(
                this.toggleButtonPhoticStart
                );
            DocForm.controller["FLASHSTOP"].CommandInstances.Add(
                this.toggleButtonPhoticStop
                );
            DocForm.controller["FLASHPAUSE"].CommandInstances.Add(
                this.toggleButtonPhoticPause
                );
            DocForm.controller["FLASHPLUS"].CommandInstances.Add(
                this.buttonPhoticPlus
                );
            DocForm.controller["FLASHMINUS"].CommandInstances.Add(
                this.buttonPhoticMinus
                );

            if (this.InternalControlsCreated)
            {
                // The scenario program, flash program and frequency galleries report selection
                // changes to the document form. The other three galleries are handled here through
                // mouse clicks.
                this.galleryScenarioProgram.SelectedItemChanged +=
                    new EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(DocForm.GallerySelectedItemChanged);
                this.galleryPhoticTestList.SelectedItemChanged +=
                    new EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(DocForm.GallerySelectedItemChanged);
                this.galleryPhoticFreq.SelectedItemChanged +=
                    new EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(DocForm.GallerySelectedItemChanged);

                // These three galleries react to clicks rather than to selection changes, so
                // clicking a label or probe that is already selected processes its template again.
                this.galleryScenarioProgramEntries.PreviewMouseClick += gallery_PreviewMouseClick;
                this.galleryProbes.PreviewMouseClick += gallery_PreviewMouseClick;
                this.galleryLabels.PreviewMouseClick += gallery_PreviewMouseClick;

                // When any of these galleries is resized, its item width is recalculated to match.
                this.galleryLabels.SizeChanged += gallery_SizeChanged;
                this.galleryProbes.SizeChanged += gallery_SizeChanged;
                this.galleryScenarioProgramEntries.SizeChanged += gallery_SizeChanged;
                // DrawItem is attached only to the entries gallery, the one whose items carry
                // progress.
                this.galleryScenarioProgramEntries.DrawItem += galleryScenarioProgramEntries_DrawItem;
            }
        }

        //-------------------------------------------------------------------
        // SetUp
        //-------------------------------------------------------------------
        public void SetUp()
        {
            // SetUp can run many times through UpdateContents. Each call rebuilds the scenario
            // program source and refills both flash category lists from the document form.
            if (this.InternalControlsCreated)
            {
                // Заполнение галлерей для выбора режимов сценариев
                PopulateScenarioModes();
                // Проверяем активную программу
                CheckActiveProgram();
                // Скопировать выделенную пррограмму в холдер
                ParentDocForm.AdoptScenarioProgram(Program.ScenarioProgList.ActiveItem as ScenarioProgram);

                // Режим Фотостимуляции категория            
                List<CategoryDescription> flashProgramCategoryList = ParentDocForm.GetFlashProgramCategoryList();
                // Category descriptions come from the document form and are applied through
                // FillCategory. The frequency list below is handled the same way.
                this.galleryPhoticTestList.FillCategory(flashProgramCategoryList);

                List<CategoryDescription> flashFreqList = ParentDocForm.GetFlashFreqCategoryList();
                this.galleryPhoticFreq.FillCategory(flashFreqList);
            }
        }
        //----------------------------------------------
        void CheckActiveProgram()
        {
            // When no program is active, the program named in the system parameters is used. If
            // that file is missing, the "manual" service item is used.
            if (Program.ScenarioProgList.ActiveItem == null)
            {
                Ralvidor.CommonData.ScenarioProgram program = Program.ScenarioProgList.GetLibraryItem_ByFileName(
                                Config.Data.SysPar.ScenarioProgCompactFileName, false);
                if (program != null)
                {
                    Program.ScenarioProgList.ActiveItem = program;
                }
                else
                {
                    Program.ScenarioProgList.ActiveItem = (Ralvidor.CommonData.LibraryItem)(Program.ScenarioProgList.GetServiceItem("manual", true));
                }
            }
        }
        //-------------------------------------------------
        public void PopulateScenarioModes()
        {
            // The gallery source is rebuilt from the program library. Old scalp programs are left
            // out, and the manual service program gets a localized caption and a fixed icon
            // instead of its own name and thumbnail.
            ScenarioProgramGallerySource.Populate(() =>
                {
                    // Programs are added in the order the library enumerates them, so the gallery
                    // shows them in library order.
                    foreach (ScenarioProgram program in Program.ScenarioProgList)
                    {
                        if (program.ProgramType == ScenarioProgramType.Scalp_old) continue;

                        String text = null;
                        Image image = null;
                        // This ServiceID is the same one that CheckActiveProgram falls back to
                        // when no configured program exists.
                        if (program.Parameters.ServiceID == "manual")
                        {
                            text = Strings.NavigationBar_galleryScenarioMode_Manual;
                            image = Properties.Resources.Scenario01_32;
                        }
                        else
                        {
                            text = program.Parameters.Name;
                            image = program.GetThumbnail(LibraryItemThumbnailSizeMode.Exact);
                        }
                        // Each item wraps the program object itself, so UpdateSelectors can match
                        // gallery items by the program's compact file name.
                        ScenarioProgramGallerySource.Add(
                            new GalleryValue<ScenarioProgram>(program, text, image)
                                    );
                    }
                }
            , true);
        }
        //-------------------------------------------
        public void UpdateSelectors(SelectorScope Scope, DocumentWindow docwindow)
        {
            // Scope is a set of flags, and each block below runs only when its flag is present, so
            // one call can refresh both the stimulation and the scenario selectors.
            if (!InternalControlsCreated) return;

            if ((Scope & SelectorScope.Stimulation) > SelectorScope.Undefined)
            {
                // доступность данного сигнала
                bool availFlash = !ParentDocForm.ScenarioManagerEnabled;
                // fictitious decides whether any flash selection is shown, while availFlash also
                // depends on the scenario manager. With the manager enabled, the gallery still
                // shows the active program but is disabled.
                bool fictitious = true;
                HardwareClassID hwClassID = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.None);
                // Any auxiliary hardware class other than this one disables both flash galleries
                // and clears their selection.
                if (hwClassID != ((HardwareClassID)0x30010000))
                {
                    availFlash = false;
                    fictitious = false;
                }
                // Режим Фотостимуляции текущее значение
                if (fictitious)
                {
                    // With no active flash program the selection is left unchanged, but the
                    // gallery's enabled state is still set below.
                    if (Program.FlashStimProgList.ActiveItem != null)
                    {
                        // The active flash program is matched by compact file name. If nothing
                        // matches, FirstOrDefault returns null and the gallery shows its null text
                        // and image.
                        GalleryValue<FlashStimProgram> flashStimProgVal = ParentDocForm.FlashStimProgramGallerySource.FirstOrDefault<GalleryValue<FlashStimProgram>>(x => (x.Value.Parameters.CompactFileName == Program.FlashStimProgList.ActiveItem.Parameters.CompactFileName));

                        this.galleryPhoticTestList.SelectedItem = flashStimProgVal;
                        ParentDocForm.SetTooltipBySelected(galleryPhoticTestList,
                            Strings.Ribbon_GalleryPhoticTestList_Tip,
                            Strings.Ribbon_GalleryPhoticTestListSelected_Tip);
                    }
                }
                else
                {
                    this.galleryPhoticTestList.SelectedItem = null;
                    this.galleryPhoticTestList.SelectedIsNullText = "_Not available";
                }
                // The enabled state is applied after the selection, in both the available and the
                // unavailable case.
                this.galleryPhoticTestList.Enabled = availFlash;

                // Интенсивность Светового Сигнала
                if (fictitious)
                {
                    // The stimulation factor is read from the device controller on each
                    // stimulation refresh.
                    int currStimFactor = Program.DeviceController.GetCurrentStimulationFactor();
                    // The frequency item is matched by the device's current stimulation factor. If
                    // there is no match, the selection is cleared and the header keeps its
                    // previous text.
                    GalleryValue<int> selectedFrGalleryValue =
                        ParentDocForm.FlashFreqGallerySource.FirstOrDefault<GalleryValue<int>>(x => currStimFactor == x.Value);
                    this.galleryPhoticFreq.SelectedItem = selectedFrGalleryValue;
                    if (selectedFrGalleryValue != null)
                    {
                        // The header shows the selected item's user value followed by the hertz
                        // unit. For example, a UserValue of "10" is shown as "10" plus the unit.
                        this.galleryPhoticFreq.HeaderText = $"{selectedFrGalleryValue.UserValue} {CommonStrings.Herz}";
                    }
                    ParentDocForm.SetTooltipBySelected(this.galleryPhoticFreq,
                        Strings.Ribbon_GalleryPhoticFreq_Tip,
                        Strings.Ribbon_GalleryPhoticFreqSelected_Tip);
                }
                else
                {
                    this.galleryPhoticFreq.SelectedItem = null;
                    // Without the expected hardware the header shows a dash instead of a
                    // frequency.
                    this.galleryPhoticFreq.HeaderText = "-";
                }
            }

            if ((Scope & SelectorScope.ScenarioManager) > SelectorScope.Undefined)
            {
                // The decision uses the document window passed in, not any window stored by this
                // form.
                bool canListSelect = true;
                // With no document window, list selection stays enabled. A window that is not an
                // EEGWindow, or a bound session in review, disables both scenario galleries.
                if (docwindow != null)
                {
                    EEGWindow eegwindow = docwindow as EEGWindow;
                    if (eegwindow != null)
                    {
                        // A bound object that is not a Session, or a null one, leaves list
                        // selection enabled. Only a review session disables it.
                        Session session = eegwindow.GetBoundSession() as Session;
                        if (session != null && session.IsReview)
                        {
                            canListSelect = false;
                        }
                    }
                    else
                    {
                        canListSelect = false;
                    }
                }
                // Both scenario galleries share one enabled flag, so the program list and its
                // entries are locked or unlocked together.
                this.galleryScenarioProgram.Enabled = canListSelect;
                this.galleryScenarioProgramEntries.Enabled = canListSelect;

                // The selection follows the program named in the system parameters, not
                // ScenarioProgList.ActiveItem. When that file is not in the library, the current
                // selection is left as it is.
                Ralvidor.CommonData.ScenarioProgram program = Program.ScenarioProgList.GetLibraryItem_ByFileName(
                            Config.Data.SysPar.ScenarioProgCompactFileName, false);
                if (program != null)
                {
                    // The cast lets LINQ run over the BindingList.
                    GalleryValue<ScenarioProgram> plItem = ((IEnumerable<GalleryValue<ScenarioProgram>>)ScenarioProgramGallerySource)
                        .FirstOrDefault(i => (i.Value.Parameters.CompactFileName == program.Parameters.CompactFileName));
                    // The gallery is reassigned only when the item differs, so selection-changed
                    // handlers do not run for an unchanged value.
                    if (this.galleryScenarioProgram.SelectedItem != plItem)
                    {
                        this.galleryScenarioProgram.SelectedItem = plItem;
                    }
                }
                if (this.galleryScenarioProgramEntries.SelectedItem != currentScenarioEntryGalleryItem_)
                {
                    this.galleryScenarioProgramEntries.SelectedItem = currentScenarioEntryGalleryItem_;
                }
                // A null current entry is passed through here as well.
                this.galleryScenarioProgramEntries.EnsureItemVisible(currentScenarioEntryGalleryItem_);
            }
        }
        //-------------------------------------------
        public void UpdateGalleriesLayout()
        {
            if (!InternalControlsCreated) return;

            try
            {
                this.SuspendLayout();
                this.navigationBar.SuspendLayout();
                // The content controls of these three groups are the galleries themselves, so
                // suspending them pauses the galleries' own layout while their widths and heights
                // change.
                this.navigationBarGroupProbes.ContentControl.SuspendLayout();
                this.navigationBarGroupLabels.ContentControl.SuspendLayout();
                this.navigationBarGroupProgramEntries.ContentControl.SuspendLayout();
                // Item widths are set before the heights are computed, because the height depends
                // on how the items are laid out.
                GalleryExt.SetGalleryItemWidth(this.galleryProbes);
                GalleryExt.SetGalleryItemWidth(this.galleryLabels);
                GalleryExt.SetGalleryItemWidth(this.galleryScenarioProgramEntries);

                // Each call collapses and re-expands its group while the bar's layout is
                // suspended, and the three groups are handled one after another.
                UpdateImageGalleryHeight(this.navigationBarGroupProbes, this.galleryProbes);
                UpdateImageGalleryHeight(this.navigationBarGroupLabels, this.galleryLabels);
                UpdateImageGalleryHeight(this.navigationBarGroupProgramEntries, this.galleryScenarioProgramEntries);
            }
            finally
            {
                // The layouts resume innermost first, in reverse order of suspension, and with
                // false, so no layout runs until the PerformLayout calls that follow.
                this.navigationBarGroupProbes.ContentControl.ResumeLayout(false);
                this.navigationBarGroupLabels.ContentControl.ResumeLayout(false);
                this.navigationBarGroupProgramEntries.ContentControl.ResumeLayout(false);
                this.navigationBar.ResumeLayout(false);
                this.ResumeLayout(false);

                // The layouts were resumed without layout above, so each container is laid out
                // once here from the outside in, after all heights are known.
                this.PerformLayout();
                this.navigationBar.PerformLayout();
                this.navigationBarGroupProbes.ContentControl.PerformLayout();
                this.navigationBarGroupLabels.ContentControl.PerformLayout();
                this.navigationBarGroupProgramEntries.ContentControl.PerformLayout();
            }
        }

        //-------------------------------------------
        // Обновить режим отображения объектов
        // TRUE - показать заново все группы
        //-------------------------------------------
        public bool UpdateModeLayout()
        {
            // Without controls the method reports no change.
            if (!InternalControlsCreated) return false;

            // The return value is true only when the navigator mode changed since the last call.
            // OldMode starts as Full, so the first call in Full mode returns false.
            bool result = !(OldMode == ParentDocForm.NavigatorMode);
            // OldMode is updated before the layout work, so it records the new mode even if that
            // work throws.
            OldMode = ParentDocForm.NavigatorMode;

            // Any mode other than Full, including Occurrences, gets the occurrences caption.
            String newText = ParentDocForm.NavigatorMode == NavigationBarMode.Full ?
                Strings.NavigationBar_Caption_FullMode_Text : Strings.NavigationBar_Caption_OccMode_Text;
            // The same caption goes to the dock window and to the bar.
            this.Text = this.navigationBar.Text = newText;
            //Устанавливаем надписи чувствительности
            VerticalScaleInteractionMode verticalScaleInteractionMode =
                Config.Data.SysPar.VertScaleInterface;
            // The unit label depends on the vertical scale interface setting. Scale coefficients
            // show volts per centimetre, and any other mode shows centimetres on the unit scale.
            MeasureUnits measureUnits = (verticalScaleInteractionMode == VerticalScaleInteractionMode.ScaleCoefficients) ?
                MeasureUnits.VoltPerCentimeter : MeasureUnits.CentimetrsOnUnitScale;
            this.labelSens.Text = this.labelSensScenario.Text = UnitFactorConvert.GetUnitName(measureUnits);
            try
            {
                this.SuspendLayout();
                this.navigationBar.SuspendLayout();
                // scenarioON stays false outside Full mode, so in Occurrences mode the probes
                // group depends only on Program.IsInputModule.
                bool scenarioON = false;
                // Only Full and Occurrences are handled. In any other mode these six groups keep
                // the visibility they already had.
                if (ParentDocForm.NavigatorMode == NavigationBarMode.Full)
                {
                    scenarioON = ParentDocForm.ScenarioManagerEnabled;
                    // The scenario mode group stays visible in Full mode whether or not the
                    // scenario manager is on, so a program can always be picked there.
                    this.navigationBarGroupScenarioMode.Visible = true;
                    // In Full mode the scenario groups and the manual input and flash groups
                    // exclude each other.
                    this.navigationBarGroupScenarioOperations.Visible = scenarioON;
                    this.navigationBarGroupInputOperations.Visible = !scenarioON;
                    this.navigationBarGroupProgramEntries.Visible = scenarioON;
                    this.navigationBarGroupPhoticStimulations.Visible = !scenarioON;
                    this.navigationBarGroupTimer.Visible = true;
                }
                else if (ParentDocForm.NavigatorMode == NavigationBarMode.Occurrences)
                {
                    // In Occurrences mode only the labels group, and the probes group in the input
                    // module, remain visible.
                    this.navigationBarGroupScenarioMode.Visible = false;
                    this.navigationBarGroupScenarioOperations.Visible = false;
                    this.navigationBarGroupInputOperations.Visible = false;
                    this.navigationBarGroupProgramEntries.Visible = false;
                    this.navigationBarGroupPhoticStimulations.Visible = false;
                    this.navigationBarGroupTimer.Visible = false;
                }

                this.navigationBarGroupProbes.Visible = !scenarioON && Program.IsInputModule;
                this.navigationBarGroupLabels.Visible = true;
                // The video group is hidden in every mode, but its expansion state is still read
                // below.
                this.navigationBarGroupVideo.Visible = false;

                // Expansion is taken from the NavigatorPages bit flags. This includes hidden
                // groups, so a group that is shown later opens in its stored state.
                this.navigationBarGroupScenarioMode.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.ScenarioMode) != 0;
                this.navigationBarGroupScenarioOperations.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.ScenarioOperations) != 0;
                this.navigationBarGroupInputOperations.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.ControlOperations) != 0;
                this.navigationBarGroupProgramEntries.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.ScenarioProgramEntries) != 0;
                this.navigationBarGroupPhoticStimulations.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.PhotoStimulation) != 0;
                this.navigationBarGroupTimer.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.Timer) != 0;
                this.navigationBarGroupProbes.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.Probes) != 0;
                this.navigationBarGroupLabels.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.Labels) != 0;
                this.navigationBarGroupVideo.Expanded = (ParentDocForm.NavigatorPages & NavigationBarPageType.Video) != 0;


                // Исправить на валидный
                if (ParentDocForm.NavigatorTimerMode != NavigationBarTimerMode.Probe &&
                    ParentDocForm.NavigatorTimerMode != NavigationBarTimerMode.Manual)
                {
                    // Any value other than Probe or Manual is replaced with Probe and stored back
                    // in the document form before the panels and toggles are set from it.
                    ParentDocForm.NavigatorTimerMode = NavigationBarTimerMode.Probe;
                }
                this.panelTimerProbe.Visible = (ParentDocForm.NavigatorTimerMode & NavigationBarTimerMode.Probe) != 0;
                this.panelTimerManual.Visible = (ParentDocForm.NavigatorTimerMode & NavigationBarTimerMode.Manual) != 0;
                this.toggleButtonTimerProbe.Pressed = (ParentDocForm.NavigatorTimerMode & NavigationBarTimerMode.Probe) != 0;
                this.toggleButtonTimerManual.Pressed = (ParentDocForm.NavigatorTimerMode & NavigationBarTimerMode.Manual) != 0;
            }
            finally
            {
                // Layout resumes without an immediate pass, and no PerformLayout follows here,
                // unlike in UpdateGalleriesLayout.
                this.navigationBar.ResumeLayout(false);
                this.ResumeLayout(false);
            }

            return result;
        }
        //-------------------------------------------
        public void SetCurrentScenarioEntry(GalleryValue<ScenarioProgramEntry> item)
        {
            // Only the cache is set here. The gallery selection changes at the next
            // UpdateSelectors or SelectScenarioEntry call.
            this.currentScenarioEntryGalleryItem_ = item;
        }
        //-------------------------------------------
        public void SelectScenarioEntry(ScenarioProgramEntry scenarioEntry)
        {
            // The gallery item is looked up again only when the cached item is missing or wraps a
            // different entry. If the entry is not in the list, the cache becomes null and the
            // selection is cleared.
            if(currentScenarioEntryGalleryItem_ == null || currentScenarioEntryGalleryItem_.Value != scenarioEntry)
            {
                // The search runs over ScenarioEntryGallerySource, so only entries added by the
                // last PopulateScenarioEntryGallery call can be found.
                currentScenarioEntryGalleryItem_ = ScenarioEntryGallerySource.FirstOrDefault(
                    (GalValue) => (GalValue.Value == scenarioEntry) );
            }
            // The selection is compared before it is assigned, the same pattern as in
            // UpdateSelectors.
            if(this.galleryScenarioProgramEntries.SelectedItem != this.currentScenarioEntryGalleryItem_)
            {
                this.galleryScenarioProgramEntries.SelectedItem = this.currentScenarioEntryGalleryItem_;
            }
            this.galleryScenarioProgramEntries.EnsureItemVisible(this.currentScenarioEntryGalleryItem_);
        }
        //-------------------------------------------
        public void UpdateScenarioEntryGalleryItem(ScenarioProgramEntry entry)
        {
            // With no cached item nothing is repainted, even if the entry is in the gallery.
            if (this.currentScenarioEntryGalleryItem_ != null)
            {
                ScenarioProgramEntry item = this.currentScenarioEntryGalleryItem_.Value;
                // Only the item that holds the given entry is redrawn, so its progress bar updates
                // without repainting the whole gallery.
                if (item == entry)
                {
                    // InvalidateItem repaints just this item, which runs
                    // galleryScenarioProgramEntries_DrawItem again with the entry's new Progress.
                    this.galleryScenarioProgramEntries.InvalidateItem(this.currentScenarioEntryGalleryItem_);
                }
            }            
        }
        //-------------------------------------------
        public void UpdateEntriesGallery()
        {
            // This repaints the whole entries gallery, unlike UpdateScenarioEntryGalleryItem,
            // which repaints one item.
            this.galleryScenarioProgramEntries.Invalidate();
        }
        //-------------------------------------------
        public void PopulateScenarioEntryGallery(Ralvidor.CommonData.ScenarioProgram scenarioProgram)
        {
            // The list is cleared before the null check, so passing null leaves the entries
            // gallery empty.
            this.ScenarioEntryGallerySource.Clear();

            if (scenarioProgram == null)
                return;
            
            if (this.InternalControlsCreated)
            {
                // Service programs, such as the manual mode, have no entries to list, but the
                // layout is still refreshed so the group shrinks to the empty gallery.
                if(!scenarioProgram.IsService)
                {
                    int index = 1;
                    foreach (ScenarioProgramEntry scEntry in scenarioProgram.Entries)
                    {
                        // Entries are numbered from 1 in program order. For example, the first
                        // entry is shown as "1. " followed by its displayed text.
                        String txt = index.ToString() + ". " + scEntry.GetDisplayedText();
                        GalleryValue<ScenarioProgramEntry> item =
                            new GalleryValue<ScenarioProgramEntry>(scEntry, txt);
                        // Items are appended in entry order, so a gallery position matches the
                        // entry's position in the program.
                        ScenarioEntryGallerySource.Add(item);
                        index++;
                    }                    
                    // перекинуть в панель. Проверить не является ли выделенная сценарная программа, той, что в данный момент находится в холдере (созданный из активной)
                    SelectScenarioEntry(scenarioProgram.CurrentEntry);                    
                }
                UpdateGalleriesLayout(); 
            }
        }

        private void UpdateImageGalleryHeight(Elegant.Ui.NavigationBarGroup group, ImageDropDownGallery gallery)
        {
            try
            {
                // ExpandedUpdating must be raised before Expanded is touched here. Collapsing and
                // re-expanding the group raises GroupExpansionChanged, and without the flag that
                // handler would write a transient "collapsed" state into
                // ParentDocForm.NavigatorPages. The finally block lowers it even if sizing throws.
                ExpandedUpdating = true;

                bool expanded = group.Expanded;
                // The group is collapsed while the gallery measures itself, so SetSizeByItems
                // works from its item count rather than the current group height. The content
                // height is then copied from the gallery, and the saved expansion state is
                // restored.
                group.Expanded = false;
                // SetSizeByItems sets the gallery's own height from its items. The next line then
                // gives the group's content control that same height.
                gallery.SetSizeByItems();
                group.ContentControl.Height = gallery.Height;
                group.Expanded = expanded;
            }
            finally
            {
                ExpandedUpdating = false;
            }
        }
        //-------------------------------------------
        public void UpdateTimerFeatures(ObsaNor.Session session)
        {
            if (!InternalControlsCreated) return;

            bool hasSessionInTimer = false;
            // timerEnabled is true only for a review session, and it leads to the second branch
            // below when the session is not inputting.
            bool timerEnabled = false;
            bool isRecording = false;

            // With no session, both timers show "00:00" and every manual timer button is disabled.
            if (session != null)
            {
                isRecording = session.SharedParameters.Recording;
                hasSessionInTimer = true;
                timerEnabled = session.IsReview;

                // Both labels show preformatted strings taken from the session parameters, not
                // times computed here.
                this.labelProbeTimer.Text = session.Parameters.LocalTimer;
                this.labelManualTimer.Text = session.Parameters.ManualTimer;
            }
            else
            {
                this.labelProbeTimer.Text = "00:00";
                this.labelManualTimer.Text = "00:00";
            }

            bool timerOff = true;
            if (hasSessionInTimer)
            {
                // The running state of the manual timer is read once from the document form and
                // used by both branches.
                bool manualTimerOn = ParentDocForm.ManualTimer_Running;
                // The manual timer buttons work only while recording, both during input and in
                // review. Start is enabled only when the timer is stopped, and Stop only when it
                // runs. For example, recording with the timer stopped enables Start and Reset.
                if (session.Parameters.Inputing)
                {
                    this.toggleButtonTimerStart.Enabled = isRecording && (!manualTimerOn);
                    this.buttonTimerStop.Enabled = isRecording && manualTimerOn;
                    // Reset needs only recording, whether or not the timer is running.
                    this.buttonTimerReset.Enabled = isRecording;
                    // Start shows as pressed only while it is enabled and the timer runs.
                    this.toggleButtonTimerStart.Pressed = this.toggleButtonTimerStart.Enabled && manualTimerOn;

                    timerOff = false;
                }
                else if (timerEnabled)
                {
                    // The review branch sets the same states as the input branch. The two differ
                    // only in the condition that leads to them.
                    this.toggleButtonTimerStart.Enabled = isRecording && (!manualTimerOn);
                    this.buttonTimerStop.Enabled = isRecording && manualTimerOn;
                    this.buttonTimerReset.Enabled = isRecording;
                    this.toggleButtonTimerStart.Pressed = this.toggleButtonTimerStart.Enabled && manualTimerOn;

                    timerOff = false;
                }
            }
            if (timerOff)
            {
                // This covers both no session and a session that is neither inputting nor in
                // review. All three buttons are disabled and Start is released.
                this.toggleButtonTimerStart.Enabled = false;
                this.buttonTimerStop.Enabled = false;
                this.buttonTimerReset.Enabled = false;
                this.toggleButtonTimerStart.Pressed = false;
            }
            // The manual timer text is greyed whenever its buttons are all disabled.
            this.labelManualTimer.ForeColor = timerOff ? System.Drawing.SystemColors.GrayText : System.Drawing.SystemColors.ControlText;
            // Invalidate repaints the label at once with its new colour.
            this.labelManualTimer.Invalidate();
        }

        //-------------------------------------------
        public void UpdateCurrentProbeName(String BriefName)
        {
            if (!InternalControlsCreated) return;

            // An empty or null name shows "--:--". Otherwise the name is shortened to fit the
            // label width plus 18 DPI-scaled pixels.
            if (!String.IsNullOrEmpty(BriefName))
            {
                int setScale = SizingAndSpacing.ScaledPixels(18);
                // FitString rewrites BriefName through ref, so the shortened text is what the
                // label receives on the next line.
                CommonProc.FitString(ref BriefName, this.labelProbeName, this.labelProbeName.Width + setScale);
                this.labelProbeName.Text = BriefName;
            }
            else
            {
                // The placeholder is shown for both null and empty names.
                this.labelProbeName.Text = "--:--";
            }
        }
        //-------------------------------------------
        private void UpdateZeroSeconds()
        {
            // The label is set to a zero offset at once, so it does not keep showing the old time
            // after Stop or Reset.
            this.labelManualTimer.Text = CommonProc.ShowTimeOffset(0, ShowTimeOptions.OnlyAssigned, ShowTimeMode.Short);
            // Invalidate makes the zeroed text appear at once.
            this.labelManualTimer.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && (this.components != null))
                this.components.Dispose();

            // The base Dispose runs whether or not disposing is true, after the component
            // container.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, fills the panels, adds the nine groups to the bar in the order
        /// listed, and sets initial sizes and texts that CreateInternalControls, ResizeControls and
        /// Localize later change. It also wires the Click handlers of the five timer buttons and
        /// the bar's GroupExpansionChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.navigationBar = new Ralvidor.EEG9.Controls.MyNavigationBar();
            this.navigationBarGroupScenarioMode = new Elegant.Ui.NavigationBarGroup();
            this.panelScenarioMode = new Elegant.Ui.Panel();
            this.galleryScenarioProgram = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.navigationBarGroupScenarioOperations = new Elegant.Ui.NavigationBarGroup();
            this.panelScenarioOperations = new Elegant.Ui.Panel();
            this.buttonSensUpScenario = new Elegant.Ui.Button();
            this.labelSensScenario = new Elegant.Ui.Label();
            this.buttonScenarioStop = new Elegant.Ui.Button();
            this.buttonSensDownScenario = new Elegant.Ui.Button();
            this.buttonImpedanceScenario = new Elegant.Ui.Button();
            this.toggleButtonScenarioPause = new Elegant.Ui.ToggleButton();
            this.toggleButtonScenarioStart = new Elegant.Ui.ToggleButton();
            this.navigationBarGroupInputOperations = new Elegant.Ui.NavigationBarGroup();
            this.panelInputOperations = new Elegant.Ui.Panel();
            this.labelSens = new Elegant.Ui.Label();
            this.buttonSensDown = new Elegant.Ui.Button();
            this.buttonSensUp = new Elegant.Ui.Button();
            this.buttonStop = new Elegant.Ui.Button();
            this.buttonImpedance = new Elegant.Ui.Button();
            this.toggleButtonRecord = new Elegant.Ui.ToggleButton();
            this.toggleButtonMonitor = new Elegant.Ui.ToggleButton();
            this.navigationBarGroupPhoticStimulations = new Elegant.Ui.NavigationBarGroup();
            this.panelFlashStimulations = new Elegant.Ui.Panel();
            this.galleryPhoticFreq = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.buttonPhoticPlus = new Elegant.Ui.Button();
            this.buttonPhoticMinus = new Elegant.Ui.Button();
            this.toggleButtonPhoticPause = new Elegant.Ui.ToggleButton();
            this.toggleButtonPhoticStop = new Elegant.Ui.ToggleButton();
            this.galleryPhoticTestList = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.toggleButtonPhoticStart = new Elegant.Ui.ToggleButton();
            this.navigationBarGroupProgramEntries = new Elegant.Ui.NavigationBarGroup();
            this.galleryScenarioProgramEntries = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.navigationBarGroupTimer = new Elegant.Ui.NavigationBarGroup();
            this.panelTimer = new Elegant.Ui.Panel();
            this.panelTimerProbe = new Elegant.Ui.Panel();
            this.labelProbeTimer = new Elegant.Ui.Label();
            this.labelProbeName = new Elegant.Ui.Label();
            this.panelTimerManual = new Elegant.Ui.Panel();
            this.labelManualTimer = new Elegant.Ui.Label();
            this.toggleButtonTimerStart = new Elegant.Ui.ToggleButton();
            this.buttonTimerStop = new Elegant.Ui.Button();
            this.buttonTimerReset = new Elegant.Ui.Button();
            this.panelTimerButtons = new Elegant.Ui.Panel();
            this.toggleButtonTimerProbe = new Elegant.Ui.ToggleButton();
            this.toggleButtonTimerManual = new Elegant.Ui.ToggleButton();
            this.navigationBarGroupProbes = new Elegant.Ui.NavigationBarGroup();
            this.galleryProbes = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.navigationBarGroupLabels = new Elegant.Ui.NavigationBarGroup();
            this.galleryLabels = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.navigationBarGroupVideo = new Elegant.Ui.NavigationBarGroup();
            this.panelVideo = new Elegant.Ui.Panel();
            this.buttonTest = new Elegant.Ui.Button();
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).BeginInit();
            this.panelScenarioMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram.Popup)).BeginInit();
            this.panelScenarioOperations.SuspendLayout();
            this.panelInputOperations.SuspendLayout();
            this.panelFlashStimulations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticFreq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticFreq.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticTestList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticTestList.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries.Popup)).BeginInit();
            this.panelTimer.SuspendLayout();
            this.panelTimerProbe.SuspendLayout();
            this.panelTimerManual.SuspendLayout();
            this.panelTimerButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels.Popup)).BeginInit();
            this.panelVideo.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationBar
            // 
            this.navigationBar.AddOrRemoveButtonsItemVisible = false;
            this.navigationBar.BackColor = System.Drawing.Color.Blue;
            this.navigationBar.CaptionFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.navigationBar.CaptionVisible = false;
            this.navigationBar.CloseButtonVisible = true;
            this.navigationBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationBar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.navigationBar.GroupHeaderFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.navigationBar.Groups.AddRange(new Elegant.Ui.NavigationBarGroup[] {
            this.navigationBarGroupScenarioMode,
            this.navigationBarGroupScenarioOperations,
            this.navigationBarGroupInputOperations,
            this.navigationBarGroupPhoticStimulations,
            this.navigationBarGroupProgramEntries,
            this.navigationBarGroupTimer,
            this.navigationBarGroupProbes,
            this.navigationBarGroupLabels,
            this.navigationBarGroupVideo});
            this.navigationBar.HideOnCloseButtonClick = false;
            this.navigationBar.Id = "cce7072e-b07c-4494-8372-7a4c6d58315f";
            this.navigationBar.ItemPadding = new System.Windows.Forms.Padding(0);
            this.navigationBar.Location = new System.Drawing.Point(0, 0);
            this.navigationBar.MinimizeButtonDirection = Elegant.Ui.NavigationBarCaptionMinimizeButtonDirection.Right;
            this.navigationBar.MinimizeButtonVisible = true;
            this.navigationBar.Name = "navigationBar";
            this.navigationBar.Size = new System.Drawing.Size(378, 648);
            this.navigationBar.TabIndex = 91;
            this.navigationBar.Text = "_ControlPanel";
            this.navigationBar.UseVisualThemeForBackground = false;
            this.navigationBar.VisibleOutlookGroupHeadersCount = 0;
            this.navigationBar.GroupExpansionChanged += new EventHandler<Elegant.Ui.NavigationBarGroupEventArgs>(navigationBar_GroupExpansionChanged);
            // 
            // navigationBarGroupScenarioMode
            // 
            this.navigationBarGroupScenarioMode.ContentControl = this.panelScenarioMode;
            this.navigationBarGroupScenarioMode.Title = "_Scenarion Mode";
            // 
            // panelScenarioMode
            // 
            this.panelScenarioMode.BackColor = System.Drawing.Color.Transparent;
            this.panelScenarioMode.Controls.Add(this.galleryScenarioProgram);
            this.panelScenarioMode.Location = new System.Drawing.Point(0, 26);
            this.panelScenarioMode.Name = "panelScenarioMode";
            this.panelScenarioMode.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.panelScenarioMode.Size = new System.Drawing.Size(360, 48);
            this.panelScenarioMode.TabIndex = 92;
            this.panelScenarioMode.Text = "panel2";
            // 
            // galleryScenarioProgram
            // 
            this.galleryScenarioProgram.AutoEllipsis = true;
            this.galleryScenarioProgram.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryScenarioProgram.DefaultPreferedSizeMode = false;
            this.galleryScenarioProgram.DisableInactiveTextStyle = false;
            this.galleryScenarioProgram.Dock = DockStyle.Top;
            this.galleryScenarioProgram.DrawHeaderFromSelected = true;
            this.galleryScenarioProgram.DrawItemInfoInHeader = true;
            this.galleryScenarioProgram.ExpandButtonVisible = false;
            this.galleryScenarioProgram.ExpandedLayout = false;
            this.galleryScenarioProgram.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryScenarioProgram.HeaderImage = null;
            this.galleryScenarioProgram.HeaderText = null;
            this.galleryScenarioProgram.Id = "8893832e-aa38-41c9-8b15-c48834385ca2";
            this.galleryScenarioProgram.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryScenarioProgram.ImageToTextSpace = 8;
            this.galleryScenarioProgram.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryScenarioProgram.ItemCategoryFilterDropDownVisible = false;
            this.galleryScenarioProgram.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemsActivateOnMouseOver;
            this.galleryScenarioProgram.ItemHeight = 36;
            this.galleryScenarioProgram.ItemWidth = 200;
            this.galleryScenarioProgram.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Transparent_32)});
            this.galleryScenarioProgram.Location = new System.Drawing.Point(3, 3);
            this.galleryScenarioProgram.MaximumItemsInRowCount = 1;
            this.galleryScenarioProgram.MaxInRibbonTextLength = 300;
            this.galleryScenarioProgram.MinimumItemsInRowCount = 1;
            this.galleryScenarioProgram.Name = "galleryScenarioProgram";
            this.galleryScenarioProgram.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryScenarioProgram.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.DropDown;
            this.galleryScenarioProgram.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryScenarioProgram.PopupMaximumItemsInRowCount = 1;
            this.galleryScenarioProgram.PopupMinimumItemsInRowCount = 1;
            this.galleryScenarioProgram.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryScenarioProgram.ScaleBounds = false;
            this.galleryScenarioProgram.ScaleItemsBounds = true;
            this.galleryScenarioProgram.SelectedIsNullImage = null;
            this.galleryScenarioProgram.SelectedIsNullText = null;
            this.galleryScenarioProgram.Size = new System.Drawing.Size(354, 40);
            this.galleryScenarioProgram.TabIndex = 2;
            this.galleryScenarioProgram.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryScenarioProgram.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryScenarioProgram.UseMnemonic = false;
            // 
            // navigationBarGroupScenarioOperations
            // 
            this.navigationBarGroupScenarioOperations.ContentControl = this.panelScenarioOperations;
            this.navigationBarGroupScenarioOperations.Title = "_Scenario Operations";
            // 
            // panelScenarioOperations
            // 
            this.panelScenarioOperations.BackColor = System.Drawing.Color.Transparent;
            this.panelScenarioOperations.Controls.Add(this.buttonSensUpScenario);
            this.panelScenarioOperations.Controls.Add(this.labelSensScenario);
            this.panelScenarioOperations.Controls.Add(this.buttonScenarioStop);
            this.panelScenarioOperations.Controls.Add(this.buttonSensDownScenario);
            this.panelScenarioOperations.Controls.Add(this.buttonImpedanceScenario);
            this.panelScenarioOperations.Controls.Add(this.toggleButtonScenarioPause);
            this.panelScenarioOperations.Controls.Add(this.toggleButtonScenarioStart);
            this.panelScenarioOperations.Location = new System.Drawing.Point(0, 100);
            this.panelScenarioOperations.Name = "panelScenarioOperations";
            this.panelScenarioOperations.Size = new System.Drawing.Size(360, 70);
            this.panelScenarioOperations.TabIndex = 9;
            this.panelScenarioOperations.Text = "panel2";
            // 
            // buttonSensUpScenario
            // 
            this.buttonSensUpScenario.BackColor = System.Drawing.Color.Blue;
            this.buttonSensUpScenario.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonSensUpScenario.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonSensUpScenario.Id = "681f0c67-e3cc-41bb-828a-29f4acf50c8e";
            this.buttonSensUpScenario.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.buttonSensUpScenario.Location = new System.Drawing.Point(204, 2);
            this.buttonSensUpScenario.Name = "buttonSensUpScenario";
            this.buttonSensUpScenario.Size = new System.Drawing.Size(26, 25);
            this.buttonSensUpScenario.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Increase_16)});
            this.buttonSensUpScenario.TabIndex = 67;
            // 
            // labelSensScenario
            // 
            this.labelSensScenario.Location = new System.Drawing.Point(204, 27);
            this.labelSensScenario.Name = "labelSensScenario";
            this.labelSensScenario.Size = new System.Drawing.Size(49, 16);
            this.labelSensScenario.TabIndex = 69;
            this.labelSensScenario.Text = "V/cm";
            // 
            // buttonScenarioStop
            // 
            this.buttonScenarioStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonScenarioStop.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonScenarioStop.Id = "d39883f8-8b5c-4f52-bb45-2cf2adc25be3";
            this.buttonScenarioStop.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonScenarioStop.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ScenarioStop_32)});
            this.buttonScenarioStop.Location = new System.Drawing.Point(148, 11);
            this.buttonScenarioStop.Name = "buttonScenarioStop";
            this.buttonScenarioStop.Size = new System.Drawing.Size(46, 46);
            this.buttonScenarioStop.TabIndex = 65;
            this.buttonScenarioStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // buttonSensDownScenario
            // 
            this.buttonSensDownScenario.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonSensDownScenario.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonSensDownScenario.Id = "cff67c99-c639-4632-9824-4128f5e578f8";
            this.buttonSensDownScenario.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.buttonSensDownScenario.Location = new System.Drawing.Point(204, 43);
            this.buttonSensDownScenario.Name = "buttonSensDownScenario";
            this.buttonSensDownScenario.Size = new System.Drawing.Size(26, 24);
            this.buttonSensDownScenario.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Decrease_16)});
            this.buttonSensDownScenario.TabIndex = 68;
            this.buttonSensDownScenario.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // buttonImpedanceScenario
            // 
            this.buttonImpedanceScenario.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonImpedanceScenario.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonImpedanceScenario.Id = "891281e5-fb66-4e18-a90f-291a29fe07ae";
            this.buttonImpedanceScenario.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonImpedanceScenario.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Impedance_32)});
            this.buttonImpedanceScenario.Location = new System.Drawing.Point(10, 11);
            this.buttonImpedanceScenario.Name = "buttonImpedanceScenario";
            this.buttonImpedanceScenario.Size = new System.Drawing.Size(46, 46);
            this.buttonImpedanceScenario.TabIndex = 66;
            // 
            // toggleButtonScenarioPause
            // 
            this.toggleButtonScenarioPause.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.toggleButtonScenarioPause.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonScenarioPause.Id = "07d67e62-7984-4b27-9c4a-e544ced2a529";
            this.toggleButtonScenarioPause.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonScenarioPause.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ScenarioPause_32)});
            this.toggleButtonScenarioPause.Location = new System.Drawing.Point(102, 11);
            this.toggleButtonScenarioPause.Name = "toggleButtonScenarioPause";
            this.toggleButtonScenarioPause.RadioGroupName = "ScenarioControlGroup";
            this.toggleButtonScenarioPause.Size = new System.Drawing.Size(46, 46);
            this.toggleButtonScenarioPause.TabIndex = 63;
            this.toggleButtonScenarioPause.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // toggleButtonScenarioStart
            // 
            this.toggleButtonScenarioStart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toggleButtonScenarioStart.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonScenarioStart.Id = "1e4f45dd-a2f5-47ac-be01-ee87daf63f1f";
            this.toggleButtonScenarioStart.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonScenarioStart.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ScenarioStart_32)});
            this.toggleButtonScenarioStart.Location = new System.Drawing.Point(56, 11);
            this.toggleButtonScenarioStart.Name = "toggleButtonScenarioStart";
            this.toggleButtonScenarioStart.RadioGroupName = "ScenarioControlGroup";
            this.toggleButtonScenarioStart.Size = new System.Drawing.Size(46, 46);
            this.toggleButtonScenarioStart.TabIndex = 64;
            this.toggleButtonScenarioStart.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // navigationBarGroupInputOperations
            // 
            this.navigationBarGroupInputOperations.ContentControl = this.panelInputOperations;
            this.navigationBarGroupInputOperations.Title = "_Input operations";
            // 
            // panelInputOperations
            // 
            this.panelInputOperations.BackColor = System.Drawing.Color.Transparent;
            this.panelInputOperations.Controls.Add(this.labelSens);
            this.panelInputOperations.Controls.Add(this.buttonSensDown);
            this.panelInputOperations.Controls.Add(this.buttonSensUp);
            this.panelInputOperations.Controls.Add(this.buttonStop);
            this.panelInputOperations.Controls.Add(this.buttonImpedance);
            this.panelInputOperations.Controls.Add(this.toggleButtonRecord);
            this.panelInputOperations.Controls.Add(this.toggleButtonMonitor);
            this.panelInputOperations.Location = new System.Drawing.Point(0, 196);
            this.panelInputOperations.Name = "panelInputOperations";
            this.panelInputOperations.Size = new System.Drawing.Size(360, 67);
            this.panelInputOperations.TabIndex = 92;
            // 
            // labelSens
            // 
            this.labelSens.AutoSize = false;
            this.labelSens.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.labelSens.Location = new System.Drawing.Point(204, 25);
            this.labelSens.Name = "labelSens";
            this.labelSens.Size = new System.Drawing.Size(40, 16);
            this.labelSens.TabIndex = 57;
            this.labelSens.Text = "V/cm";
            // 
            // buttonSensDown
            // 
            this.buttonSensDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.buttonSensDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonSensDown.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonSensDown.Id = "d304b829-16ed-4176-8c6c-a25d9214624a";
            this.buttonSensDown.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.buttonSensDown.Location = new System.Drawing.Point(204, 43);
            this.buttonSensDown.Name = "buttonSensDown";
            this.buttonSensDown.Size = new System.Drawing.Size(26, 24);
            this.buttonSensDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Decrease_16)});
            this.buttonSensDown.TabIndex = 56;
            // 
            // buttonSensUp
            // 
            this.buttonSensUp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.buttonSensUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonSensUp.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonSensUp.Id = "5649d6e9-fe5c-4e9b-a975-d98e289df21e";
            this.buttonSensUp.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.buttonSensUp.Location = new System.Drawing.Point(204, 0);
            this.buttonSensUp.Name = "buttonSensUp";
            this.buttonSensUp.Size = new System.Drawing.Size(26, 24);
            this.buttonSensUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Increase_16)});
            this.buttonSensUp.TabIndex = 55;
            // 
            // buttonStop
            // 
            this.buttonStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonStop.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonStop.Id = "d57a12c3-1691-4c1f-9fb4-8d53c04d3e0e";
            this.buttonStop.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonStop.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Stop_32)});
            this.buttonStop.Location = new System.Drawing.Point(148, 11);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(46, 46);
            this.buttonStop.TabIndex = 9;
            this.buttonStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // buttonImpedance
            // 
            this.buttonImpedance.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonImpedance.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonImpedance.Id = "06c8de51-4fd5-4d9d-8157-6a18a4dbe77d";
            this.buttonImpedance.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonImpedance.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Impedance_32)});
            this.buttonImpedance.Location = new System.Drawing.Point(10, 11);
            this.buttonImpedance.Name = "buttonImpedance";
            this.buttonImpedance.Size = new System.Drawing.Size(46, 46);
            this.buttonImpedance.TabIndex = 10;
            // 
            // toggleButtonRecord
            // 
            this.toggleButtonRecord.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toggleButtonRecord.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonRecord.Id = "aebb6ea3-8c76-4acc-ae0d-1c7150cfd189";
            this.toggleButtonRecord.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonRecord.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Record_32)});
            this.toggleButtonRecord.Location = new System.Drawing.Point(102, 11);
            this.toggleButtonRecord.Name = "toggleButtonRecord";
            this.toggleButtonRecord.RadioGroupName = "InputGroup";
            this.toggleButtonRecord.Size = new System.Drawing.Size(46, 46);
            this.toggleButtonRecord.TabIndex = 7;
            this.toggleButtonRecord.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // toggleButtonMonitor
            // 
            this.toggleButtonMonitor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toggleButtonMonitor.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonMonitor.Id = "29f59428-a01f-48a6-a64e-e71189523565";
            this.toggleButtonMonitor.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonMonitor.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Monitor_32)});
            this.toggleButtonMonitor.Location = new System.Drawing.Point(56, 11);
            this.toggleButtonMonitor.Name = "toggleButtonMonitor";
            this.toggleButtonMonitor.RadioGroupName = "InputGroup";
            this.toggleButtonMonitor.Size = new System.Drawing.Size(46, 46);
            this.toggleButtonMonitor.TabIndex = 8;
            this.toggleButtonMonitor.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // navigationBarGroupPhoticStimulations
            // 
            this.navigationBarGroupPhoticStimulations.ContentControl = this.panelFlashStimulations;
            this.navigationBarGroupPhoticStimulations.Title = "_Flash Stimulation";
            // 
            // panelFlashStimulations
            // 
            this.panelFlashStimulations.BackColor = System.Drawing.Color.Transparent;
            this.panelFlashStimulations.Controls.Add(this.galleryPhoticFreq);
            this.panelFlashStimulations.Controls.Add(this.buttonPhoticPlus);
            this.panelFlashStimulations.Controls.Add(this.buttonPhoticMinus);
            this.panelFlashStimulations.Controls.Add(this.toggleButtonPhoticPause);
            this.panelFlashStimulations.Controls.Add(this.toggleButtonPhoticStop);
            this.panelFlashStimulations.Controls.Add(this.galleryPhoticTestList);
            this.panelFlashStimulations.Controls.Add(this.toggleButtonPhoticStart);
            this.panelFlashStimulations.Location = new System.Drawing.Point(0, 289);
            this.panelFlashStimulations.Name = "panelFlashStimulations";
            this.panelFlashStimulations.Size = new System.Drawing.Size(360, 80);
            this.panelFlashStimulations.TabIndex = 92;
            this.panelFlashStimulations.Text = "panelNavPhoticStimulations";
            // 
            // galleryPhoticFreq
            // 
            this.galleryPhoticFreq.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryPhoticFreq.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.galleryPhoticFreq.CausesValidation = false;
            this.galleryPhoticFreq.DefaultPreferedSizeMode = false;
            this.galleryPhoticFreq.DescriptionText = "";
            this.galleryPhoticFreq.DisableInactiveTextStyle = false;
            this.galleryPhoticFreq.DrawHeaderFromSelected = false;
            this.galleryPhoticFreq.DrawItemInfoInHeader = false;
            this.galleryPhoticFreq.ExpandButtonVisible = false;
            this.galleryPhoticFreq.ExpandedLayout = false;
            this.galleryPhoticFreq.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.galleryPhoticFreq.HeaderImage = null;
            this.galleryPhoticFreq.HeaderText = null;
            this.galleryPhoticFreq.Id = "b84237ec-b97d-4b77-bde0-9f1e0dfaae5c";
            this.galleryPhoticFreq.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryPhoticFreq.ItemCategoryFilterDropDownVisible = false;
            this.galleryPhoticFreq.ItemContentPadding = new System.Windows.Forms.Padding(0);
            this.galleryPhoticFreq.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemsActivateOnMouseOver;
            this.galleryPhoticFreq.ItemHeight = 24;
            this.galleryPhoticFreq.ItemWidth = 24;
            this.galleryPhoticFreq.Location = new System.Drawing.Point(198, 27);
            this.galleryPhoticFreq.MaximumItemsInRowCount = 10;
            this.galleryPhoticFreq.MaxInRibbonTextLength = 300;
            this.galleryPhoticFreq.MinimumItemsInRowCount = 10;
            this.galleryPhoticFreq.MinimumSize = new System.Drawing.Size(48, 0);
            this.galleryPhoticFreq.Name = "galleryPhoticFreq";
            this.galleryPhoticFreq.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryPhoticFreq.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.DropDown;
            this.galleryPhoticFreq.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryPhoticFreq.PopupMaximumItemsInRowCount = 10;
            this.galleryPhoticFreq.PopupMinimumItemsInRowCount = 10;
            this.galleryPhoticFreq.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryPhoticFreq.ScaleBounds = false;
            this.galleryPhoticFreq.ScaleItemsBounds = false;
            this.galleryPhoticFreq.SelectedIsNullImage = null;
            this.galleryPhoticFreq.SelectedIsNullText = null;
            this.galleryPhoticFreq.Size = new System.Drawing.Size(55, 24);
            this.galleryPhoticFreq.TabIndex = 19;
            this.galleryPhoticFreq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryPhoticFreq.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryPhoticFreq.UseMnemonic = false;
            // 
            // buttonPhoticPlus
            // 
            this.buttonPhoticPlus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonPhoticPlus.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonPhoticPlus.Id = "ac3af119-f6ab-48c9-80b3-dfb0287cb8e7";
            this.buttonPhoticPlus.Location = new System.Drawing.Point(204, 4);
            this.buttonPhoticPlus.Name = "buttonPhoticPlus";
            this.buttonPhoticPlus.Size = new System.Drawing.Size(26, 24);
            this.buttonPhoticPlus.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Increase_16)});
            this.buttonPhoticPlus.TabIndex = 59;
            // 
            // buttonPhoticMinus
            // 
            this.buttonPhoticMinus.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonPhoticMinus.Id = "d8b89640-dfb6-45ba-9c56-7b4246bc1109";
            this.buttonPhoticMinus.Location = new System.Drawing.Point(204, 52);
            this.buttonPhoticMinus.Name = "buttonPhoticMinus";
            this.buttonPhoticMinus.Size = new System.Drawing.Size(26, 24);
            this.buttonPhoticMinus.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Decrease_16)});
            this.buttonPhoticMinus.TabIndex = 60;
            // 
            // toggleButtonPhoticPause
            // 
            this.toggleButtonPhoticPause.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonPhoticPause.Id = "66b431a6-7fda-4868-9837-f1be39b9a556";
            this.toggleButtonPhoticPause.Location = new System.Drawing.Point(139, 27);
            this.toggleButtonPhoticPause.Name = "toggleButtonPhoticPause";
            this.toggleButtonPhoticPause.Size = new System.Drawing.Size(26, 24);
            this.toggleButtonPhoticPause.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.StimCommonPause_16)});
            this.toggleButtonPhoticPause.TabIndex = 58;
            // 
            // toggleButtonPhoticStop
            // 
            this.toggleButtonPhoticStop.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonPhoticStop.Id = "1134a291-aed7-4557-b17e-e1c15552c2a7";
            this.toggleButtonPhoticStop.Location = new System.Drawing.Point(165, 27);
            this.toggleButtonPhoticStop.Name = "toggleButtonPhoticStop";
            this.toggleButtonPhoticStop.Size = new System.Drawing.Size(26, 24);
            this.toggleButtonPhoticStop.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.StimCommonStop_16)});
            this.toggleButtonPhoticStop.TabIndex = 57;
            // 
            // galleryPhoticTestList
            // 
            this.galleryPhoticTestList.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryPhoticTestList.DefaultPreferedSizeMode = false;
            this.galleryPhoticTestList.DisableInactiveTextStyle = false;
            this.galleryPhoticTestList.DrawHeaderFromSelected = true;
            this.galleryPhoticTestList.DrawItemInfoInHeader = true;
            this.galleryPhoticTestList.ExpandButtonVisible = false;
            this.galleryPhoticTestList.ExpandedLayout = false;
            this.galleryPhoticTestList.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.galleryPhoticTestList.HeaderImage = null;
            this.galleryPhoticTestList.HeaderText = null;
            this.galleryPhoticTestList.Id = "8b157017-5162-4141-9565-8c47331d7cd9";
            this.galleryPhoticTestList.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryPhoticTestList.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemsActivateOnMouseOver;
            this.galleryPhoticTestList.ItemHeight = 36;
            this.galleryPhoticTestList.ItemWidth = 200;
            this.galleryPhoticTestList.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Transparent1x1)});
            this.galleryPhoticTestList.Location = new System.Drawing.Point(1, 4);
            this.galleryPhoticTestList.MaximumItemsInRowCount = 1;
            this.galleryPhoticTestList.MaxInRibbonTextLength = 100;
            this.galleryPhoticTestList.MinimumItemsInRowCount = 1;
            this.galleryPhoticTestList.Name = "galleryPhoticTestList";
            this.galleryPhoticTestList.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryPhoticTestList.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.DropDown;
            this.galleryPhoticTestList.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryPhoticTestList.PopupMaximumItemsInRowCount = 1;
            this.galleryPhoticTestList.PopupMinimumItemsInRowCount = 1;
            this.galleryPhoticTestList.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryPhoticTestList.ScaleBounds = false;
            this.galleryPhoticTestList.ScaleItemsBounds = false;
            this.galleryPhoticTestList.SelectedIsNullImage = null;
            this.galleryPhoticTestList.SelectedIsNullText = null;
            this.galleryPhoticTestList.Size = new System.Drawing.Size(80, 72);
            this.galleryPhoticTestList.TabIndex = 67;
            this.galleryPhoticTestList.Text = "asd asd asd asd asd ";
            this.galleryPhoticTestList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.galleryPhoticTestList.UseMnemonic = false;
            this.galleryPhoticTestList.WordWrap = true;
            // 
            // toggleButtonPhoticStart
            // 
            this.toggleButtonPhoticStart.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonPhoticStart.Id = "d4aac045-51f4-48fb-bbff-2655b62b0128";
            this.toggleButtonPhoticStart.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
            this.toggleButtonPhoticStart.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonPhoticStart.Location = new System.Drawing.Point(113, 27);
            this.toggleButtonPhoticStart.Name = "toggleButtonPhoticStart";
            this.toggleButtonPhoticStart.Padding = new System.Windows.Forms.Padding(3);
            this.toggleButtonPhoticStart.Size = new System.Drawing.Size(26, 24);
            this.toggleButtonPhoticStart.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.StimCommonStart_16)});
            this.toggleButtonPhoticStart.TabIndex = 56;
            this.toggleButtonPhoticStart.WordWrap = true;
            // 
            // navigationBarGroupProgramEntries
            // 
            this.navigationBarGroupProgramEntries.ContentControl = this.galleryScenarioProgramEntries;
            this.navigationBarGroupProgramEntries.Title = "_Scenario Entries";
            // 
            // galleryScenarioProgramEntries
            // 
            this.galleryScenarioProgramEntries.AutoEllipsis = true;
            this.galleryScenarioProgramEntries.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryScenarioProgramEntries.DefaultPreferedSizeMode = true;
            this.galleryScenarioProgramEntries.DisableInactiveTextStyle = false;
            this.galleryScenarioProgramEntries.DrawHeaderFromSelected = true;
            this.galleryScenarioProgramEntries.DrawItemInfoInHeader = false;
            this.galleryScenarioProgramEntries.ExpandButtonVisible = false;
            this.galleryScenarioProgramEntries.ExpandedLayout = false;
            this.galleryScenarioProgramEntries.HeaderImage = null;
            this.galleryScenarioProgramEntries.HeaderText = null;
            this.galleryScenarioProgramEntries.Id = "b4cca74b-cea6-45df-8071-0f0f381345b9";
            this.galleryScenarioProgramEntries.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemsActivateOnMouseOver;
            this.galleryScenarioProgramEntries.ItemHeight = 24;
            this.galleryScenarioProgramEntries.ItemWidth = 190;
            this.galleryScenarioProgramEntries.Location = new System.Drawing.Point(0, 395);
            this.galleryScenarioProgramEntries.MaximumItemsInRowCount = 1;
            this.galleryScenarioProgramEntries.MaxInRibbonTextLength = 300;
            this.galleryScenarioProgramEntries.MinimumItemsInRowCount = 1;
            this.galleryScenarioProgramEntries.Name = "galleryScenarioProgramEntries";
            this.galleryScenarioProgramEntries.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryScenarioProgramEntries.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.DropDown;
            this.galleryScenarioProgramEntries.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryScenarioProgramEntries.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryScenarioProgramEntries.ScaleBounds = false;
            this.galleryScenarioProgramEntries.ScaleItemsBounds = true;
            this.galleryScenarioProgramEntries.SelectedIsNullImage = null;
            this.galleryScenarioProgramEntries.SelectedIsNullText = null;
            this.galleryScenarioProgramEntries.Size = new System.Drawing.Size(360, 91);
            this.galleryScenarioProgramEntries.TabIndex = 92;
            this.galleryScenarioProgramEntries.Text = "ScenarioItem";
            this.galleryScenarioProgramEntries.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryScenarioProgramEntries.UseMnemonic = false;
            // 
            // navigationBarGroupTimer
            // 
            this.navigationBarGroupTimer.ContentControl = this.panelTimer;
            this.navigationBarGroupTimer.Title = "_Timers";
            // 
            // panelTimer
            // 
            this.panelTimer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.panelTimer.Controls.Add(this.panelTimerProbe);
            this.panelTimer.Controls.Add(this.panelTimerManual);
            this.panelTimer.Controls.Add(this.panelTimerButtons);
            this.panelTimer.Location = new System.Drawing.Point(0, 512);
            this.panelTimer.Name = "panelTimer";
            this.panelTimer.Size = new System.Drawing.Size(360, 90);
            this.panelTimer.TabIndex = 92;
            // 
            // panelTimerProbe
            // 
            this.panelTimerProbe.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.panelTimerProbe.Controls.Add(this.labelProbeTimer);
            this.panelTimerProbe.Controls.Add(this.labelProbeName);
            this.panelTimerProbe.Dock = DockStyle.Left;
            this.panelTimerProbe.Location = new System.Drawing.Point(165, 0);
            this.panelTimerProbe.Name = "panelTimerProbe";
            this.panelTimerProbe.Size = new System.Drawing.Size(100, 90);
            this.panelTimerProbe.TabIndex = 10;
            this.panelTimerProbe.Text = "panel1";
            // 
            // labelProbeTimer
            // 
            this.labelProbeTimer.AutoSize = false;
            this.labelProbeTimer.Dock = DockStyle.Top;
            this.labelProbeTimer.Font = new System.Drawing.Font("Segoe UI", 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelProbeTimer.Location = new System.Drawing.Point(0, 0);
            this.labelProbeTimer.Name = "labelProbeTimer";
            this.labelProbeTimer.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.labelProbeTimer.Size = new System.Drawing.Size(100, 47);
            this.labelProbeTimer.TabIndex = 6;
            this.labelProbeTimer.Text = "00:00";
            this.labelProbeTimer.UseVisualThemeForForeground = false;
            // 
            // labelProbeName
            // 
            this.labelProbeName.Dock = DockStyle.Bottom;
            this.labelProbeName.Location = new System.Drawing.Point(0, 67);
            this.labelProbeName.Name = "labelProbeName";
            this.labelProbeName.Padding = new System.Windows.Forms.Padding(8, 0, 0, 8);
            this.labelProbeName.Size = new System.Drawing.Size(100, 23);
            this.labelProbeName.TabIndex = 7;
            this.labelProbeName.Text = "__probeName";
            // 
            // panelTimerManual
            // 
            this.panelTimerManual.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.panelTimerManual.Controls.Add(this.labelManualTimer);
            this.panelTimerManual.Controls.Add(this.toggleButtonTimerStart);
            this.panelTimerManual.Controls.Add(this.buttonTimerStop);
            this.panelTimerManual.Controls.Add(this.buttonTimerReset);
            this.panelTimerManual.Dock = DockStyle.Left;
            this.panelTimerManual.Location = new System.Drawing.Point(59, 0);
            this.panelTimerManual.Name = "panelTimerManual";
            this.panelTimerManual.Size = new System.Drawing.Size(106, 90);
            this.panelTimerManual.TabIndex = 9;
            this.panelTimerManual.Text = "panel1";
            // 
            // labelManualTimer
            // 
            this.labelManualTimer.AutoSize = false;
            this.labelManualTimer.Dock = DockStyle.Top;
            this.labelManualTimer.Font = new System.Drawing.Font("Segoe UI", 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelManualTimer.Location = new System.Drawing.Point(0, 0);
            this.labelManualTimer.Name = "labelManualTimer";
            this.labelManualTimer.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.labelManualTimer.Size = new System.Drawing.Size(106, 47);
            this.labelManualTimer.TabIndex = 1;
            this.labelManualTimer.Text = "00:00";
            this.labelManualTimer.UseVisualThemeForForeground = false;
            // 
            // toggleButtonTimerStart
            // 
            this.toggleButtonTimerStart.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.toggleButtonTimerStart.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonTimerStart.Id = "40b62f88-e355-4191-9d1c-b86886186ac1";
            this.toggleButtonTimerStart.Location = new System.Drawing.Point(9, 57);
            this.toggleButtonTimerStart.Name = "toggleButtonTimerStart";
            this.toggleButtonTimerStart.Size = new System.Drawing.Size(26, 24);
            this.toggleButtonTimerStart.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.NavigatorTimer_Start_16)});
            this.toggleButtonTimerStart.TabIndex = 6;
            this.toggleButtonTimerStart.TabStop = false;
            this.toggleButtonTimerStart.Click += new System.EventHandler(this.toggleButtonTimerStart_Click);
            // 
            // buttonTimerStop
            // 
            this.buttonTimerStop.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.buttonTimerStop.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonTimerStop.Id = "751458d6-0b3b-44d1-a864-335ee27fb6ef";
            this.buttonTimerStop.Location = new System.Drawing.Point(36, 57);
            this.buttonTimerStop.Name = "buttonTimerStop";
            this.buttonTimerStop.Size = new System.Drawing.Size(26, 24);
            this.buttonTimerStop.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.NavigatorTimer_Stop_16)});
            this.buttonTimerStop.TabIndex = 4;
            this.buttonTimerStop.TabStop = false;
            this.buttonTimerStop.Click += new System.EventHandler(this.buttonTimerStop_Click);
            // 
            // buttonTimerReset
            // 
            this.buttonTimerReset.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.buttonTimerReset.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonTimerReset.Id = "76a6f1d3-03ef-41b5-b28d-278598ca78fb";
            this.buttonTimerReset.Location = new System.Drawing.Point(63, 57);
            this.buttonTimerReset.Name = "buttonTimerReset";
            this.buttonTimerReset.Size = new System.Drawing.Size(26, 24);
            this.buttonTimerReset.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.NavigatorTimer_Reset_16)});
            this.buttonTimerReset.TabIndex = 5;
            this.buttonTimerReset.TabStop = false;
            this.buttonTimerReset.Click += new System.EventHandler(this.buttonTimerReset_Click);
            // 
            // panelTimerButtons
            // 
            this.panelTimerButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.panelTimerButtons.Controls.Add(this.toggleButtonTimerProbe);
            this.panelTimerButtons.Controls.Add(this.toggleButtonTimerManual);
            this.panelTimerButtons.Dock = DockStyle.Left;
            this.panelTimerButtons.Location = new System.Drawing.Point(0, 0);
            this.panelTimerButtons.Name = "panelTimerButtons";
            this.panelTimerButtons.Size = new System.Drawing.Size(59, 90);
            this.panelTimerButtons.TabIndex = 11;
            // 
            // toggleButtonTimerProbe
            // 
            this.toggleButtonTimerProbe.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonTimerProbe.Id = "34c04d79-3c47-4555-ba17-c50f4ab4a909";
            this.toggleButtonTimerProbe.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonTimerProbe.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.NavigatorTimer_Auto_32)});
            this.toggleButtonTimerProbe.Location = new System.Drawing.Point(8, 4);
            this.toggleButtonTimerProbe.Name = "toggleButtonTimerProbe";
            this.toggleButtonTimerProbe.Size = new System.Drawing.Size(41, 38);
            this.toggleButtonTimerProbe.TabIndex = 7;
            this.toggleButtonTimerProbe.Tag = "0";
            this.toggleButtonTimerProbe.Click += new System.EventHandler(this.toggleButtonTimerProbe_Click);
            // 
            // toggleButtonTimerManual
            // 
            this.toggleButtonTimerManual.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.toggleButtonTimerManual.Id = "cb962566-1e8a-4378-b978-ee97cae60cb4";
            this.toggleButtonTimerManual.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonTimerManual.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.NavigatorTimer_Manual_32)});
            this.toggleButtonTimerManual.Location = new System.Drawing.Point(8, 47);
            this.toggleButtonTimerManual.Name = "toggleButtonTimerManual";
            this.toggleButtonTimerManual.Size = new System.Drawing.Size(41, 38);
            this.toggleButtonTimerManual.TabIndex = 8;
            this.toggleButtonTimerManual.Tag = "1";
            this.toggleButtonTimerManual.Click += new System.EventHandler(this.toggleButtonTimerProbe_Click);
            // 
            // navigationBarGroupProbes
            // 
            this.navigationBarGroupProbes.ContentControl = this.galleryProbes;
            this.navigationBarGroupProbes.Title = "_Probes";
            // 
            // galleryProbes
            // 
            this.galleryProbes.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryProbes.DefaultPreferedSizeMode = true;
            this.galleryProbes.DisableInactiveTextStyle = false;
            this.galleryProbes.DrawHeaderFromSelected = true;
            this.galleryProbes.DrawItemInfoInHeader = false;
            this.galleryProbes.ExpandButtonVisible = false;
            this.galleryProbes.ExpandedLayout = false;
            this.galleryProbes.HeaderImage = null;
            this.galleryProbes.HeaderText = null;
            this.galleryProbes.Id = "044f8448-4702-40f6-a6d6-a803388ad1ac";
            this.galleryProbes.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemsActivateOnMouseOver;
            this.galleryProbes.ItemHeight = 40;
            this.galleryProbes.ItemWidth = 190;
            this.galleryProbes.Location = new System.Drawing.Point(0, 628);
            this.galleryProbes.MaximumItemsInRowCount = 1;
            this.galleryProbes.MaxInRibbonTextLength = 100;
            this.galleryProbes.MinimumItemsInRowCount = 1;
            this.galleryProbes.Name = "galleryProbes";
            this.galleryProbes.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryProbes.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.DropDown;
            this.galleryProbes.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryProbes.PopupMaximumItemsInRowCount = 1;
            this.galleryProbes.PopupMinimumItemsInRowCount = 1;
            this.galleryProbes.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryProbes.ScaleBounds = false;
            this.galleryProbes.ScaleItemsBounds = true;
            this.galleryProbes.SelectedIsNullImage = null;
            this.galleryProbes.SelectedIsNullText = null;
            this.galleryProbes.Size = new System.Drawing.Size(360, 95);
            this.galleryProbes.TabIndex = 92;
            this.galleryProbes.Text = "Probes";
            this.galleryProbes.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryProbes.UseMnemonic = false;
            // 
            // navigationBarGroupLabels
            // 
            this.navigationBarGroupLabels.ContentControl = this.galleryLabels;
            this.navigationBarGroupLabels.Title = "_Labels";
            // 
            // galleryLabels
            // 
            this.galleryLabels.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLabels.DefaultPreferedSizeMode = true;
            this.galleryLabels.DisableInactiveTextStyle = false;
            this.galleryLabels.DrawHeaderFromSelected = true;
            this.galleryLabels.DrawItemInfoInHeader = false;
            this.galleryLabels.ExpandButtonVisible = false;
            this.galleryLabels.ExpandedLayout = false;
            this.galleryLabels.HeaderImage = null;
            this.galleryLabels.HeaderText = null;
            this.galleryLabels.Id = "6ce3be9e-a05a-4db6-91b8-ea7bb97e7148";
            this.galleryLabels.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemsActivateOnMouseOver;
            this.galleryLabels.ItemHeight = 40;
            this.galleryLabels.ItemWidth = 190;
            this.galleryLabels.Location = new System.Drawing.Point(0, 749);
            this.galleryLabels.MaximumItemsInRowCount = 1;
            this.galleryLabels.MaxInRibbonTextLength = 100;
            this.galleryLabels.MinimumItemsInRowCount = 1;
            this.galleryLabels.Name = "galleryLabels";
            this.galleryLabels.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLabels.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.DropDown;
            this.galleryLabels.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLabels.PopupMaximumItemsInRowCount = 1;
            this.galleryLabels.PopupMinimumItemsInRowCount = 1;
            this.galleryLabels.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryLabels.ScaleBounds = false;
            this.galleryLabels.ScaleItemsBounds = true;
            this.galleryLabels.SelectedIsNullImage = null;
            this.galleryLabels.SelectedIsNullText = null;
            this.galleryLabels.Size = new System.Drawing.Size(360, 91);
            this.galleryLabels.TabIndex = 92;
            this.galleryLabels.Text = "Labels";
            this.galleryLabels.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryLabels.UseMnemonic = false;
            // 
            // navigationBarGroupVideo
            // 
            this.navigationBarGroupVideo.ContentControl = this.panelVideo;
            this.navigationBarGroupVideo.Title = "_Video";
            // 
            // panelVideo
            // 
            this.panelVideo.Controls.Add(this.buttonTest);
            this.panelVideo.Location = new System.Drawing.Point(0, 866);
            this.panelVideo.Name = "panelVideo";
            this.panelVideo.Size = new System.Drawing.Size(360, 62);
            this.panelVideo.TabIndex = 92;
            this.panelVideo.Text = "panel1";
            // 
            // buttonTest
            // 
            this.buttonTest.Id = "62e81c49-29fc-4206-b60b-82266274ff02";
            this.buttonTest.Location = new System.Drawing.Point(53, 5);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(83, 23);
            this.buttonTest.TabIndex = 0;
            this.buttonTest.Text = "Test";
            // 
            // NavigationBarHostWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(378, 648);
            this.Controls.Add(this.navigationBar);
            this.MinimumSize = new System.Drawing.Size(250, 38);
            this.Name = "NavigationBarHostWindow";
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).EndInit();
            this.panelScenarioMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram)).EndInit();
            this.panelScenarioOperations.ResumeLayout(false);
            this.panelScenarioOperations.PerformLayout();
            this.panelInputOperations.ResumeLayout(false);
            this.panelFlashStimulations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticFreq.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticFreq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticTestList.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticTestList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries)).EndInit();
            this.panelTimer.ResumeLayout(false);
            this.panelTimerProbe.ResumeLayout(false);
            this.panelTimerProbe.PerformLayout();
            this.panelTimerManual.ResumeLayout(false);
            this.panelTimerButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels)).EndInit();
            this.panelVideo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
