/*
 * Handles context-menu actions in an EEG window: calibration-signal clusters, marker visibility,
 * converting markers to interval occurrences, the label text editor, and the popup menus for board
 * scroll mode and derivation-panel value mode. The Show*Menu methods store the window and click
 * point in ContextPar and set MenuUpdating while they configure toggle buttons from the bound
 * session's parameters, then open the popup. Click handlers later read ContextPar, write the
 * choice back to session or dashboard parameters, and refresh views through Owner. The
 * convert-to-label popup is rebuilt from Program.OccurrenceTemplateList each time it opens. The
 * three ShowOccurrenceEditor overloads each resolve a window and a GraphicOccurrence, and all end
 * in the private overload that shows LabelTextEditor in a Popup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.GARLARAView;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Parameters;
using Elegant.Ui;
using ToolStripButton = System.Windows.Forms.ToolStripButton;
using ToolStripComboBox = System.Windows.Forms.ToolStripComboBox;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace Ralvidor.EEG9
{
	internal partial class ContextMenuManager : UserControl
	{
        #region Амплітудний конрольний сигнал (АКС)
        /// <summary>
        /// Fetches the calibration-signal clustered occurrence from the bound session's depository.
        /// It resets that occurrence only when it is still New, then hands it to CreateCluster.
        /// Nothing happens without a bound session.
        /// </summary>
        private void buttonCreateSpikeCluster_Click(object sender, EventArgs e)
        {
            var session = ContextPar.eegwindow.GetBoundSession();
            if (session == null)
                return;
            var occ = session.Depository.GetClusteredOccurrence(GlobalOccurrenceType.KalibrSignal, Cache.UIDArtifactsKalibrSignal, Cache.UIDArtifactsKalibrSignal, true, true, false);
            // Only a New occurrence has its tail clusters cleared and its status set to Complete.
            // An occurrence that is already Complete reaches CreateCluster with its clusters
            // untouched.
            if (occ != null && occ.Status == OccurrenceStatus.New)
            {
                if (occ.Tail != null && occ.Tail.Clusters != null)
                    occ.Tail.Clusters.Clear();
                occ.Status = OccurrenceStatus.Complete;
            }
            CreateCluster(occ);
        }
        #endregion

        #region Маркери
        /// <summary>
        /// Returns the context occurrence's marker to its normal drawn state. The tail flags are
        /// cleared and the views and info panels redrawn only when the occurrence has a tail.
        /// Selectors, commands and the edit notification run for any context occurrence, with or
        /// without a tail.
        /// </summary>
        void menuButtonMarkersOff_Click(object sender, EventArgs e)
        {
            if (ContextPar == null)
                return;
            if (ContextPar.Occurrence != null)
            {
                if (ContextPar.Occurrence.Tail != null)
                {
                    // The AND with the complemented flag removes just that bit. For example, a
                    // state of Collapsed plus some other flag keeps the other flag after both
                    // lines.
                    ContextPar.Occurrence.Tail.IntervalState &= ~(int)GlobalIntervalVisibilityState.Collapsed; //Удаляем состояния сжатия/развертки интервала
                    ContextPar.Occurrence.Tail.IntervalState &= ~(int)GlobalIntervalVisibilityState.Expanded;

                    //Встановлюємо контекст події для перемальовки, щоб згорнутий маркер став нормальним
                    ContextPar.eegwindow?.ComplexUpdate(
                            PlotViewUpdateMode.All_TopologyUpdate,
                            DashboardUpdateMode.All_Update,
                            DerivationsUpdateMode.None
                            );

                    // Оновлення інформаційних панелей
                    Owner.UpdateInfoPanels(
                        InfoPanelType.Amp | InfoPanelType.Voltage | InfoPanelType.Marker | InfoPanelType.Jumping |
                    InfoPanelType.Derivations, false, false, false);
                }

                // These refreshes and the notification sit outside the tail check, so they also
                // run for an occurrence whose tail is null.
                Owner.UpdateSelectors(SelectorScope.Artifacts);//Призводит к перерисовке маркеров во всех контролах
                Owner.UpdateCommands();
                Owner.DoDepositoryStateChanged(DepositoryChangeState.OccurrenceEdited, ContextPar.Occurrence.GlobalType, ContextPar.Occurrence, -1);
            }
        }

        /// <summary>
        /// Flips the context occurrence between collapsed and expanded through the depository, then
        /// refreshes the window, its info panels and the depository tables, and raises an edit
        /// notification. It stops silently when there is no context, bound session, occurrence or
        /// tail. A window that is null skips everything.
        /// </summary>
        void menuButtonArtifactSwitch_Click(object sender, EventArgs e)
        {
            if (ContextPar == null)
                return;
            if (ContextPar.eegwindow != null)
            {
                var session = ContextPar.eegwindow.GetBoundSession();
                if (session == null)
                    return;
                if (ContextPar.Occurrence != null)
                {
                    OccurrenceTail tail = ContextPar.Occurrence.Tail;
                    if (tail != null)
                    {
                        // The target state is the opposite of the current one. A collapsed tail
                        // gets Expanded, and any other tail, including one with neither flag set,
                        // gets Collapsed.
                        var new_state = tail.IsCollapsed()
                            ? GlobalIntervalVisibilityState.Expanded
                            : GlobalIntervalVisibilityState.Collapsed;
                        // With this fixed at false, the third argument of the call below is always
                        // true.
                        bool apply_to_all_artifacts = false;
                        var ok = session.Depository.SetIndividualIntervalVisibilityState(
                               ContextPar.Occurrence, new_state, !apply_to_all_artifacts, true);
                        Owner.UpdateTremblingDataWindow(ContextPar.eegwindow,
                                           updateInfoPanels: true, updateDepositoryTables: true);

                        
                        // The notification comes after the window refresh, so listeners see the
                        // occurrence in its new state.
                        Owner.DoDepositoryStateChanged(
                                DepositoryChangeState.OccurrenceEdited,
                                ContextPar.Occurrence.GlobalType,
                                ContextPar.Occurrence, -1);

                    }
                }
            }

        }
        void menuButtonAllArtifactSwitch_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the application options on the view options page only, as chosen by the Single
        /// flag.
        /// </summary>
        void menuButtonApplicationOptions_Click(object sender, EventArgs e)
        {
            Owner.ShowApplicationOptions(typeof(ViewOptionsPage), ApplicationOptionsFlags.Single);
        }
        #endregion

        #region popupMenuIntOccurences
        /// <summary>
        /// Creates the convert-to-label popup once and attaches it to dropDownConvertToLabel. Later
        /// calls find the field set and do nothing. The property setup is wrapped in
        /// ISupportInitialize BeginInit/EndInit so the control receives the settings as one batch.
        /// </summary>
        private void InitializeOccurrencePopupMenu()
        {
            if (popupMenuIntOccurences == null)
            {
                popupMenuIntOccurences = new Elegant.Ui.PopupMenu(components);
                ((System.ComponentModel.ISupportInitialize)(popupMenuIntOccurences)).BeginInit();
                dropDownConvertToLabel.Popup = popupMenuIntOccurences;
                popupMenuIntOccurences.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
                popupMenuIntOccurences.PlacementMode = Elegant.Ui.PopupPlacementMode.Right;
                popupMenuIntOccurences.Size = new System.Drawing.Size(100, 100);

                ((System.ComponentModel.ISupportInitialize)(popupMenuIntOccurences)).EndInit();
            }
        }
        /// <summary>
        /// Rebuilds every item of the convert-to-label popup. The order is: title separator, one
        /// button per qualifying template, a disabled placeholder if none qualified, then a
        /// separator and the Customize button. The popup must already exist through
        /// InitializeOccurrencePopupMenu. Each call creates new separator and button objects and
        /// stores them in the fields, replacing those from the previous opening.
        /// </summary>
        private void PopulateOccurrencePopupMenu()
        {
            ((System.ComponentModel.ISupportInitialize)(popupMenuIntOccurences)).BeginInit();
            // Clearing first keeps repeated openings from piling up duplicate template buttons.
            popupMenuIntOccurences.Items.Clear();
            this.separatorIntOccurrencesTitle = new Elegant.Ui.Separator();
            this.separatorIntOccurrencesTitle.InformativenessFixedLevel = @"Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorIntOccurrencesTitle.Location = new System.Drawing.Point(2, 2);
            this.separatorIntOccurrencesTitle.Name = "separatorOccurrences";
            this.separatorIntOccurrencesTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorIntOccurrencesTitle.Size = new System.Drawing.Size(177, 25);
            this.separatorIntOccurrencesTitle.TabIndex = 3;
            this.separatorIntOccurrencesTitle.Text = Strings.Menu_EegButton_ConvertTolabel_Title;
            popupMenuIntOccurences.Items.Add(separatorIntOccurrencesTitle);
            int nOcc = 0;
            if (Program.OccurrenceTemplateList != null)
                foreach (Ralvidor.CommonData.OccurrenceTemplate o in Program.OccurrenceTemplateList)
                {
                    // A template qualifies only if it is a non-service Marker with IntervalPresent
                    // equal to 1. For example, a Marker template whose IntervalPresent is 0 gets
                    // no button.
                    if (o.GlobalType == GlobalOccurrenceType.Marker && !o.IsService && o.IntervalPresent == 1)
                    {
                        var btnOcc = new Elegant.Ui.Button();
                        btnOcc.Text = o.Parameters.Name;
                        // The template rides in Tag so the one shared click handler can tell which
                        // button was pressed.
                        btnOcc.Tag = o;
                        btnOcc.Click += new System.EventHandler(this.buttonOccTemplate_Click);
                        popupMenuIntOccurences.Items.Add(btnOcc);
                        ++nOcc;
                    }
                }

            // The count is also 0 when the template list is null, so the disabled placeholder
            // appears in that case too.
            if (nOcc == 0)
            {
                this.buttonIntOccurrencesNone = new Elegant.Ui.Button();
                this.buttonIntOccurrencesNone.Enabled = false;
                this.buttonIntOccurrencesNone.Location = new System.Drawing.Point(2, 27);
                this.buttonIntOccurrencesNone.Name = "buttonOccurrencesNone";
                this.buttonIntOccurrencesNone.Size = new System.Drawing.Size(177, LabelNameLengthMaxLimit);
                this.buttonIntOccurrencesNone.TabIndex = 4;
                this.buttonIntOccurrencesNone.Text = Strings.Menu_EegButton_ConvertTolabel_NoLabels;
                this.buttonIntOccurrencesNone.UseMnemonic = false;
                popupMenuIntOccurences.Items.Add(buttonIntOccurrencesNone);
            }

            //Separator
            this.separatorIntOccurrences = new Elegant.Ui.Separator();
            this.separatorIntOccurrences.Location = new System.Drawing.Point(2, 55);
            this.separatorIntOccurrences.Name = "separator6";
            this.separatorIntOccurrences.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorIntOccurrences.Size = new System.Drawing.Size(177, 6);
            this.separatorIntOccurrences.TabIndex = 6;
            this.separatorIntOccurrences.Text = "separatorIntOccurrences";
            popupMenuIntOccurences.Items.Add(separatorIntOccurrences);
            this.buttonIntOccurrencesCustomize = new Elegant.Ui.Button();
            this.buttonIntOccurrencesCustomize.Location = new System.Drawing.Point(2, 61);
            this.buttonIntOccurrencesCustomize.Name = "buttonOccCustomize";
            this.buttonIntOccurrencesCustomize.Size = new System.Drawing.Size(177, LabelNameLengthMaxLimit);
            this.buttonIntOccurrencesCustomize.TabIndex = 7;
            this.buttonIntOccurrencesCustomize.Text = Strings.Menu_EegButton_ConvertTolabel_Customize;
            this.buttonIntOccurrencesCustomize.Click += new System.EventHandler(this.buttonOccCustomize_Click);
            popupMenuIntOccurences.Items.Add(buttonIntOccurrencesCustomize);
            ((System.ComponentModel.ISupportInitialize)(popupMenuIntOccurences)).EndInit();
        }

        /// <summary>
        /// Rebuilds the list only as the popup is about to open, so it reflects the template list
        /// at that moment. Closing the popup does nothing here.
        /// </summary>
        private void dropDownConvertToLabel_IsPopupOpenChanging(object sender, Elegant.Ui.IsPopupOpenChangingEventArgs e)
        {
            if (e.NewIsPopupOpenValue)
            {
                PopulateOccurrencePopupMenu();
            }
        }
        /// <summary>
        /// Opens the occurrence editing dialog through Owner. The new templates appear the next
        /// time the popup opens.
        /// </summary>
        private void buttonOccCustomize_Click(object sender, EventArgs e)
        {
            Owner.EditOccurrences();
        }

        /// <summary>
        /// Reads the template back from the button's Tag and asks Owner to convert markers into an
        /// interval occurrence of that template. The click is ignored if the sender is not a Button
        /// or the Tag is not a template.
        /// </summary>
        private void buttonOccTemplate_Click(object sender, EventArgs e)
        {
            var btn = sender as Elegant.Ui.Button;

            if (btn != null)
            {
                var occ = btn.Tag as Ralvidor.CommonData.OccurrenceTemplate;
                if (occ != null)
                    Owner.ConvertMarkersToIntervalOccurrence(occ);
            }
        }

        /// <summary>
        /// Показать окно редактирования текста метки
        /// </summary>
        /// <param name="eegwindow">Окно энцифалограммы</param>
        /// <param name="Occ">Метка</param>
        /// <param name="X">Позиция окна</param>
        /// <param name="Y">Позиция окна</param>
        private void ShowOccurrenceEditor(EEGWindow eegwindow, GraphicOccurrence occ, int X, int Y, bool pointToScreen = true)
        {
            // Nothing is shown without a window or a bound session. The session is passed to the
            // editor together with the occurrence.
            if (eegwindow == null)
                return;
            Session session = eegwindow.GetBoundSession();
            if (session != null)
            {
                Popup popup = new Popup();
                // The editor is given the popup that hosts it as well as the session and
                // occurrence it edits.
                LabelTextEditor labelTextEditor = new LabelTextEditor(Owner, popup, session, occ);
                popup.Child = labelTextEditor;                
                popup.PlacementMode = PopupPlacementMode.Bottom;
                //Для того, чтобы Popup размещался вплотную к другому popup
                popup.AllowAnimation = false;
                popup.AllowShadow = false;
                popup.AllowAnimation = false;
                popup.RedirectKeyboardInputToChild = true;
                popup.HidingAnimationEnabled = false;
                popup.HideByClickingOnParentControl = true;
                popup.HideOnMenuDown = false;
                
                // When pointToScreen is true, X and Y are taken as client coordinates of
                // eegwindow.mview and converted to screen coordinates. When it is false, they are
                // used as given.
                Point pt = pointToScreen ? eegwindow.mview.PointToScreen(new Point(X, Y)) : new Point(X, Y); 
                // Absolute placement replaces the Bottom mode set above. The offset comes from
                // WindowPlacementHelper, which is given the screen point and the editor's size.
                popup.PlacementMode = PopupPlacementMode.Absolute;
                popup.PlacementOffset = new Size(WindowPlacementHelper.GetPopupPlacement(pt, labelTextEditor.Size));
                popup.AutoCloseOnHide = true;

                // The popup is shown with no owner window. Both focus calls run only after it is
                // visible, the popup's initial focus first and then the editor's own.
                popup.ShowWithoutOwner();
                //set focus fields for input
                popup.SetInitialFocus();
                labelTextEditor.SetFocus();
            }
        }

        /// <summary>
        /// Looks up the occurrence by index in the depository. An index outside the list throws,
        /// and the explicit cast throws InvalidCastException if that entry is not a
        /// GraphicOccurrence.
        /// </summary>
        public void ShowOccurrenceEditor(EEGWindow eegwindow, int OccIndex, int X, int Y, bool pointToScreen = true)
        {
            if (eegwindow == null)
                return;
            Session session = eegwindow.GetBoundSession();
            if (session != null)
            {
                GraphicOccurrence Occ = (GraphicOccurrence)session.Depository.Occurrences[OccIndex];                                                    
                ShowOccurrenceEditor(eegwindow, Occ, X, Y, pointToScreen);
            }            
        }
        /// <summary>
        /// Finds the window through Owner.GetOriginalEegWindow. The as-cast turns a non-graphic
        /// occurrence into null rather than throwing. If no window is found, the private overload
        /// returns without showing anything.
        /// </summary>
        public void ShowOccurrenceEditor(Session session, Occurrence Occ, int X, int Y, bool pointToScreen = true)
        {
            //Пробуем отыскать оригинального владельца этого сессиона
            var eegwindow = Owner.GetOriginalEegWindow(session);//owner не может быть null
            ShowOccurrenceEditor(eegwindow, Occ as GraphicOccurrence, X, Y, pointToScreen);
        } 
        #endregion

        #region Управление скроллингом доски: popupScrollBarMenu
        /// <summary>
        /// Shorthand for the overload below, with no extra visibility condition.
        /// </summary>
        private void CheckToggleButton(Session session, ToggleButton button, ViewOperationEx ViewOp, string Text)
        {
            CheckToggleButton(session, button, ViewOp, true, Text);
        }
        /// <summary>
        /// Stores the operation in Tag, where the pressed-state loop and the click handler both
        /// read it. The button is visible only if the extra condition holds and the session
        /// supports the operation. The non-short-circuit &amp; calls
        /// IsBoardScrollOperationSupported even when the condition is false.
        /// </summary>
        private void CheckToggleButton(Session session, ToggleButton button, ViewOperationEx ViewOp, bool VisibleConditions, string Text)
        {
            button.Tag = ViewOp;
            button.Visible = VisibleConditions &
                (session.Parameters.IsBoardScrollOperationSupported(ViewOp));
            button.Text = Text;

        }
        /// <summary>
        /// Fills and opens the board scroll-mode menu for the given window and point. MenuUpdating
        /// is true during setup, and toggleButtonScrollMenu_ItemClick returns early while it is
        /// set, so changes to button state here are not saved as user choices. The finally block
        /// clears the flag even if setup throws. The menu opens even without a window or session,
        /// in which case the buttons keep their previous state.
        /// </summary>
        internal void ShowScrollModeMenu(EEGWindow eegwindow, int X, int Y)
        {
            ContextPar = new ContextParameters(eegwindow, X, Y);
            try {
                MenuUpdating = true;

                if (eegwindow != null)
                {
                    bool isSignalArtefactBaseView = false;
                    var session = eegwindow.GetBoundSession();
                    if (session != null)
                    {
                        var permissions = session.Parameters.GetSpeedModePermissions();
                        // The mask test is nonzero only when the SignalArtefactBaseView bit is
                        // present in the permissions.
                        isSignalArtefactBaseView = (permissions & SpeedModePermissions.SignalArtefactBaseView) > 0;

                        // Each operation is combined with End. The pressed-state loop compares
                        // this combined value with Common_BoardScrollOperation, so a button shows
                        // as pressed only if the stored operation carries the same End bit.
                        CheckToggleButton(session, toggleButtonMenuScrollArtifacts, ViewOperationEx.ArtifactsScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByArtifacts);
                        CheckToggleButton(session, toggleButtonMenuScrollSpikes, ViewOperationEx.SpikesScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveBySpikes);
                        CheckToggleButton(session, toggleButtonMenuScrollEpoches, ViewOperationEx.EpochsScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByEpochs);
                        CheckToggleButton(session, toggleButtonMenuScrollProbes, ViewOperationEx.ProbesScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByProbes);
                        CheckToggleButton(session, toggleButtonMenuScrollStimLabels, ViewOperationEx.StimLabelScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByStimLabels);
                        CheckToggleButton(session, toggleButtonMenuScrollUserEvents, ViewOperationEx.EventsMarkerScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByUserEvents);
                        CheckToggleButton(session, toggleButtonMenuScrollUserLabels, ViewOperationEx.UserLabelScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByUserLabels);

                        // These three entries are visible only when Program.TestModeEnabled is set
                        // and the session supports the operation.
                        CheckToggleButton(session, toggleButtonMenuScrollOccurrences, ViewOperationEx.AnyOccurrencesScroll | ViewOperationEx.End,
                            Program.TestModeEnabled, "_Any Occurrences");

                        CheckToggleButton(session, toggleButtonMenuScrollErrors, ViewOperationEx.SignalErrorScroll | ViewOperationEx.End,
                            Program.TestModeEnabled, "_Errors");

                        CheckToggleButton(session, toggleButtonMenuScrollMedia, ViewOperationEx.MediaScroll | ViewOperationEx.End,
                            Program.TestModeEnabled, "_Media Segments");

                        CheckToggleButton(session, toggleButtonMenuScrollSleepStages, ViewOperationEx.SleepStageMarkerScroll | ViewOperationEx.End,
                            "_Sleep Stages");
                        CheckToggleButton(session, toggleButtonMenuScrollNoSleepStages, ViewOperationEx.SleepStageIntervalScroll | ViewOperationEx.End,
                            "_Unmarked Sleep Stages");

                        CheckToggleButton(session, toggleButtonMenuScrollSeconds, ViewOperationEx.ScreenSecondsScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveBySeconds);
                        CheckToggleButton(session, toggleButtonMenuScrollScreens, ViewOperationEx.ScreenScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByScreens);
                        CheckToggleButton(session, toggleButtonMenuScrollDelta, ViewOperationEx.ScreenDeltaScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMoveByDelta);
                        CheckToggleButton(session, toggleButtonMenuScrollFast, ViewOperationEx.FastScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollFastScroll);
                        CheckToggleButton(session, toggleButtonMenuScrollMax, ViewOperationEx.MaxScroll | ViewOperationEx.End,
                            Strings.Menu_ScrollMaxScroll);

                        // All three separators are hidden under SignalArtefactBaseView.
                        // separatorScrollMenuEx additionally needs test mode.
                        separatorMenuScrollScrollMode.Visible = !isSignalArtefactBaseView;
                        separatorScrollMenuEx.Visible = Program.TestModeEnabled && !isSignalArtefactBaseView;
                        separatorScrollMenuEx2.Visible = !isSignalArtefactBaseView;

                        //3 группа настроек
                        separatorMenuScrollMoveBy.Text = Strings.Menu_ScrollSeparatorMoveByTitle;  
                        separatorMenuScrollScrollMode.Text = Strings.Menu_ScrollSeparatorScrollModeTitle;
                        // Every toggle whose Tag equals the session's current scroll operation is
                        // pressed, and every other toggle is released. A toggle with a null Tag is
                        // never pressed.
                        foreach (Elegant.Ui.Control ctrl in menuScrollModes.Items)
                        {
                            if (ctrl is ToggleButton)
                            {
                                bool pressed = false;
                                if (ctrl.Tag != null &&
                                    (ViewOperationEx)ctrl.Tag == session.Parameters.Common_BoardScrollOperation)
                                {
                                    pressed = true;
                                }
                                (ctrl as ToggleButton).Pressed = pressed;
                            }
                        }
                    }
                }

                ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuScrollModes, X, Y);
            }
            finally
            {
                MenuUpdating = false;
            }
        }

        /// <summary>
        /// Moves the scroll menu up by its own preferred height before it shows. For example, an
        /// offset of (10, 500) with a preferred height of 200 becomes (10, 300).
        /// </summary>
        private void menuForScrollBar_Showing(object sender, EventArgs e)
        {
            menuScrollModes.PlacementOffset = new Size(menuScrollModes.PlacementOffset.Width, 
                menuScrollModes.PlacementOffset.Height - menuScrollModes.PreferredSize.Height);          
        }

        /// <summary>
        /// Applies a scroll-mode choice. It is ignored during menu setup and when there is no
        /// context or window. The operation comes from the Tag set by CheckToggleButton. Only a
        /// pressed button changes parameters, but the dashboard selection buttons are refreshed on
        /// every click that gets this far.
        /// </summary>
        private void toggleButtonScrollMenu_ItemClick(object sender, EventArgs e)
        {
            if (MenuUpdating)
                return;

            if (ContextPar == null)
                return;

            if (ContextPar.eegwindow == null)
                return;

            var buttonNew = sender as ToggleButton;

            if (buttonNew == null)
                return;

            var ViewOp = (ViewOperationEx)buttonNew.Tag;
            if (buttonNew.Pressed)
            {
                var session = ContextPar.eegwindow.GetBoundSession();
                if (session != null)
                {
                    // The session holds the value first, and the dashboard copy is then read back
                    // from it, so both end up equal before the dashboard parameters are saved.
                    session.Parameters.Common_BoardScrollOperation = ViewOp;
                    ContextPar.eegwindow.dashboard.Pars.Common_BoardScrollOperation = session.Parameters.Common_BoardScrollOperation;
                    ContextPar.eegwindow.SaveDashboardParameters(true);
                }
            }
            ContextPar.eegwindow.dashboard.UpdateSelectionButtons(true);
        }

        /// <summary>
        /// Fills and opens the derivation-panel value-mode menu. Each toggle is tagged with its
        /// mode, and when a session is bound the buttons' visibility, enabled state and pressed
        /// state are set from what the session reports. The texts are set and the menu opens
        /// whether or not a session exists. MenuUpdating brackets the setup as in
        /// ShowScrollModeMenu.
        /// </summary>
        internal void ShowDashboardDerModeMenu(EEGWindow eegwindow, int X, int Y)
        {
            ContextPar = new ContextParameters(eegwindow, X, Y);

            try
            {
                MenuUpdating = true;
                toggleButtonDerModeDC.Tag = DerivationPanelInfoValueMode.FeedbackDC;
                toggleButtonDerModeImpedance.Tag = DerivationPanelInfoValueMode.Impedance;
                toggleButtonDerModePulse.Tag = DerivationPanelInfoValueMode.PulseOximetry;
                toggleButtonDerModeNoise50Amp.Tag = DerivationPanelInfoValueMode.Noise50HzPkPkAmp;
                toggleButtonDerModeNoise50Factor.Tag = DerivationPanelInfoValueMode.Noise50HzScale;

                toggleButtonDerModeNoise60Amp.Tag = DerivationPanelInfoValueMode.Noise60HzPkPkAmp;
                toggleButtonDerModeNoise60Factor.Tag = DerivationPanelInfoValueMode.Noise60HzScale;

                toggleButtonDerModeAmpMax.Tag = DerivationPanelInfoValueMode.UnipolarPkPkAmp;
                toggleButtonDerModeAmpFactor.Tag = DerivationPanelInfoValueMode.Scale;
                toggleButtonDerModeDCFactor.Tag = DerivationPanelInfoValueMode.Offset;

                var session = eegwindow.GetBoundSession();
                if (session != null)
                {
                    // The mode is a flag combination, so several buttons can be pressed at once.
                    // For example, Impedance with Scale presses the impedance and amplitude-factor
                    // buttons, as long as they are enabled.
                    var derMode = session.GetComplexDerPanelInfoValueMode();

                    // In each chained assignment the group separator follows only the first mode
                    // of its group. If UnipolarPkPkAmp is unavailable but Scale is available, the
                    // separator is hidden while the amplitude-factor button still shows.
                    separatorDerMenuAmp.Visible = toggleButtonDerModeAmpMax.Visible =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.UnipolarPkPkAmp);
                    toggleButtonDerModeAmpFactor.Visible =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.Scale);
                    toggleButtonDerModeDCFactor.Visible =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.Offset);

                    separatorDerMenuNoise50.Visible = toggleButtonDerModeNoise50Amp.Visible =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.Noise50HzPkPkAmp);
                    toggleButtonDerModeNoise50Factor.Visible =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.Noise50HzScale);

                    separatorDerMenuNoise60.Visible = toggleButtonDerModeNoise60Amp.Visible =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.Noise60HzPkPkAmp);
                    toggleButtonDerModeNoise60Factor.Visible =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.Noise60HzScale);

                    // DC, impedance and pulse stay visible but are disabled when unavailable.
                    toggleButtonDerModeDC.Enabled =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.FeedbackDC);
                    toggleButtonDerModeImpedance.Enabled =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.Impedance);
                    toggleButtonDerModePulse.Enabled =
                        session.IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode.PulseOximetry);
                    // The amplitude, offset and noise buttons are always enabled. For them,
                    // availability controls Visible instead.
                    toggleButtonDerModeAmpMax.Enabled = toggleButtonDerModeAmpFactor.Enabled =
                        toggleButtonDerModeDCFactor.Enabled =
                        toggleButtonDerModeNoise50Amp.Enabled = toggleButtonDerModeNoise50Factor.Enabled =
                        toggleButtonDerModeNoise60Amp.Enabled = toggleButtonDerModeNoise60Factor.Enabled = true;


                    // A button is pressed only if it is enabled and its flag is present in the
                    // combined mode, so a disabled button never appears pressed.
                    toggleButtonDerModeDC.Pressed = toggleButtonDerModeDC.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.FeedbackDC) != 0);
                    toggleButtonDerModeImpedance.Pressed = toggleButtonDerModeImpedance.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.Impedance) != 0);
                    toggleButtonDerModePulse.Pressed = toggleButtonDerModePulse.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.PulseOximetry) != 0);

                    toggleButtonDerModeNoise50Amp.Pressed = toggleButtonDerModeNoise50Amp.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.Noise50HzPkPkAmp) != 0);
                    toggleButtonDerModeNoise50Factor.Pressed = toggleButtonDerModeNoise50Factor.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.Noise50HzScale) != 0);

                    toggleButtonDerModeNoise60Amp.Pressed = toggleButtonDerModeNoise60Amp.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.Noise60HzPkPkAmp) != 0);
                    toggleButtonDerModeNoise60Factor.Pressed = toggleButtonDerModeNoise60Factor.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.Noise60HzScale) != 0);

                    toggleButtonDerModeAmpMax.Pressed = toggleButtonDerModeAmpMax.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.UnipolarPkPkAmp) != 0);
                    toggleButtonDerModeAmpFactor.Pressed = toggleButtonDerModeAmpFactor.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.Scale) != 0);
                    toggleButtonDerModeDCFactor.Pressed = toggleButtonDerModeDCFactor.Enabled &&
                        ((derMode & DerivationPanelInfoValueMode.Offset) != 0);
                }

                toggleButtonDerModeDC.Text = Strings.Menu_DerMode_ButtonDC;
                toggleButtonDerModeImpedance.Text = Strings.Menu_DerMode_ButtonImp;
                toggleButtonDerModePulse.Text = Strings.Menu_DerMode_ButtonPulseOxy;
                toggleButtonDerModeAmpFactor.Text = Strings.Menu_DerMode_ButtonAmpFactor;
                toggleButtonDerModeDCFactor.Text = Strings.Menu_DerMode_ButtonDCFactor;
                // The inner format joins the number and the Herz unit string with a space, and the
                // result fills the placeholder of the localized template. The 50 Hz and 60 Hz
                // buttons differ only in that number.
                toggleButtonDerModeNoise50Factor.Text =
                      string.Format(Strings.Menu_DerMode_ButtonNoiseFactor,
                      string.Format("{0} {1}", 50, CommonStrings.Herz));
                toggleButtonDerModeNoise60Factor.Text =
                      string.Format(Strings.Menu_DerMode_ButtonNoiseFactor,
                      string.Format("{0} {1}", 60, CommonStrings.Herz));

                toggleButtonDerModeNoise50Amp.Text =
                      string.Format(Strings.Menu_DerMode_ButtonNoisePP,
                      string.Format("{0} {1}", 50, CommonStrings.Herz));
                toggleButtonDerModeNoise60Amp.Text =
                      string.Format(Strings.Menu_DerMode_ButtonNoisePP,
                      string.Format("{0} {1}", 60, CommonStrings.Herz));
                toggleButtonDerModeAmpMax.Text = Strings.Menu_DerMode_ButtonAmpPP;

                ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuDerMode, X, Y);
            }
            finally
            {
                MenuUpdating = false;
            }
        }

        /// <summary>
        /// Applies the same upward shift as the scroll menu. The offset height drops by the menu's
        /// preferred height before it shows.
        /// </summary>
        private void menuDerMode_Showing(object sender, EventArgs e)
        {
            menuDerMode.PlacementOffset = new Size(menuDerMode.PlacementOffset.Width, 
                menuDerMode.PlacementOffset.Height - menuDerMode.PreferredSize.Height);
        }
        #endregion
    }
}
