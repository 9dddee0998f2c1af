/*
 * Builds the EEG window's context menu for the session bound to the clicked window, and carries
 * out the menu's occurrence commands. UpdateContextMenuButtons sets every caption, visibility and
 * enabled state from module flags, the owner's controller command states and, when one is under
 * the pointer, the occurrence's type, clustering and editability. Click handlers read the shared
 * ContextPar field, which must describe the click target before they run. They act on its
 * occurrence or window, then redraw the window through ComplexUpdate and refresh the owner's
 * commands. The R-peak command finds or creates a clustered R-peak occurrence and passes it to
 * CreateCluster, which inserts a cluster at the clicked offset.
 */
namespace Ralvidor.EEG9
{
    internal partial class ContextMenuManager : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Rebuilds the menu state on each call. If the window has no bound session it returns
        /// before changing anything, so every item keeps whatever state the previous call left.
        /// </summary>
        private void UpdateContextMenuButtons(ContextParameters Par)
        {
            bool en = false;
            en = this.Owner.ScenarioManagerEnabled;

            Ralvidor.ObsaNor.Session session = Par.eegwindow.GetBoundSession();
            if (session == null) return;

            Elegant.Ui.ToggleButton toggleButtonVisible = this.toggleButtonMonitor;
            Elegant.Ui.ToggleButton toggleButtonRecord = this.toggleButtonRecord;

            // The chained assignment gives all four recording controls one value. They show only
            // in the input module while the scenario manager is off.
            toggleButtonRecord.Visible = toggleButtonVisible.Visible = separatorInput.Visible = this.buttonStop.Visible = Program.IsInputModule && !en;
            this.buttonEEGAppearanceOptions.Visible = false;

            this.buttonCreateCommentLabel.Enabled = this.Owner.LabelInstallEnabled_External;
            this.buttonAllArtifactSwitch.Visible = false;
            // The all-artifact switch is hidden, but its Enabled state still follows the
            // ARTHIDEALL command.
            this.buttonAllArtifactSwitch.Enabled = this.Owner.controller["ARTHIDEALL"].Enabled;

            this.separatorSelected.Visible = false;
            this.buttonSelected.Visible = false;
            this.buttonSelected.Enabled = false;
            this.buttonCreateDefaultLabel.Visible = false;

            this.buttonCreateSpikeCluster.Visible = !Program.IsViewModule;
            // Spike cluster creation is hidden in the view module. It is enabled only when label
            // installation is allowed, the SPIKESDET command is enabled and the session is not
            // currently inputting.
            this.buttonCreateSpikeCluster.Enabled = this.Owner.LabelInstallEnabled_External && this.Owner.controller["SPIKESDET"].Enabled && !session.Parameters.Inputing;

            Elegant.Ui.Separator separatorTelescope = this.separatorTelescope;
            toggleButtonTelescope.Visible = separatorTelescope.Visible = true;

            // Captions are reassigned on every call, so the menu always shows what Strings returns
            // at the moment it opens.
            this.separatorEEGTitle.Text = Strings.Menu_EegTitle_EEG;
            this.separatorComponentsTitle.Text = Strings.Menu_EegTitle_Components;

            this.toggleButtonMonitor.Text = Strings.Ribbon_ToggleButtonMonitor_Text;
            this.toggleButtonRecord.Text = Strings.Ribbon_ToggleButtonRecord_Text;
            this.buttonStop.Text = Strings.Ribbon_ButtonStop_Text;

            this.toggleButtonMeasureComb.Text = Strings.Ribbon_ToggleButtonManual_Text;
            this.toggleButtonMeasureScan.Text = Strings.Ribbon_ToggleButtonMouse_Text;
            this.toggleButtonMeasureChannel.Text = Strings.Ribbon_ToggleButtonZoom_Text;

            this.toggleButtonTelescope.Text = Strings.Menu_EegButton_TelescopeMode;
            this.buttonSelected.Text = Strings.Menu_EegButton_Select;
            this.buttonOccurrenceRemove.Text = Strings.Menu_EegButton_Remove;
            this.buttonOccurrenceRename.Text = Strings.Menu_EegButton_Rename;
            this.buttonOccurrenceSplit.Text = Strings.Menu_EegButton_Split;
            this.toggleButtonOccurrenceActivate.Text = Strings.Menu_EegButton_Active;
            this.buttonMarkersOff.Text = Strings.Menu_EegButton_MarkersOff;
            this.buttonMarkAsArtifact.Text = Strings.Menu_EegButton_MarkAsArtifact;
            this.buttonMarkAsEpoch.Text = Strings.Menu_EegButton_MarkAsEpoch;
            this.buttonCreateCommentLabel.Text = Strings.Menu_EegButton_CreateLabel;
            this.dropDownConvertToLabel.Text = Strings.Menu_EegButton_ConvertTolabel;
            this.buttonAllArtifactSwitch.Text = Strings.Menu_EegButton_AllArtsSwitch;
            this.buttonArtifactSwitch.Text = Strings.Menu_EegButton_ArtSwitch;
            this.buttonFindMarkers.Text = Strings.Ribbon_ButtonFindMarkers_Text;
            this.buttonCreateRPeakCluster.Text = Strings.Menu_EegButton_CreateRPeak;
            this.buttonCreateSpikeCluster.Text = Strings.Menu_EegButton_CreateSpike;
            this.buttonCopyConclusion.Text = Strings.Menu_Button_CommonCopyToConclusion;
            this.buttonCopyMarkers.Text = Strings.Menu_Button_CommonCopyToClip;
            this.buttonCopyScreen.Text = this.buttonCopyScreen_Components.Text = Strings.Menu_Button_CommonCopyScreenToClip;
            this.buttonPrintScreen.Text = this.buttonPrintScreen_Components.Text = Strings.Menu_Button_CommonPrintScreen;
            this.buttonCaseInformation.Text = Strings.Menu_Main_ButtonCaseInformation_Text;
            this.buttonEEGAppearanceOptions.Text = Strings.ViewOptionsPage_LabelHeader_Text + "...";

            // Everything in this branch depends on the occurrence under the pointer. The else
            // branch hides all occurrence-specific items and leaves the general items set above as
            // they are.
            if (Par.Occurrence != null)
            {
                bool canBeMarkAsInputMark = false;
                // Artifacts and epochs get the "remove mark" caption. canBeMarkAsInputMark later
                // decides whether Split is visible, and it is set for Artifact, Epoch and
                // AmpTracking.
                if ((Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Artifact) || (Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Epoch))
                {
                    this.buttonOccurrenceRemove.Text = Strings.Menu_EegButton_RemoveMark;
                    canBeMarkAsInputMark = true;
                }
                else
                    this.buttonOccurrenceRemove.Text = Strings.Menu_EegButton_Remove;
                if (Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.AmpTracking)
                    canBeMarkAsInputMark = true;

                bool removable = Par.Occurrence.Removable;
                // eEditable comes from the session's possibilities. It gates Remove, Rename, Split
                // and R-peak cluster creation below.
                bool eEditable = session.Possibilities.IsOccurenceEditable(Par.Occurrence);

                string header = null;
                string rawname = Par.Occurrence.ToString();
                string shortname = null;
                // A null or empty name leaves shortname null, and string.Format then renders it as
                // empty, giving e.g. "Title []". Names longer than LabelNameLengthMaxLimit are cut
                // to LabelNameLengthMax characters plus an ellipsis. If the limit were 30 and the
                // max 27, a 40-character name would become its first 27 characters and "…".
                if (!string.IsNullOrEmpty(rawname))
                {
                    if (rawname.Length > LabelNameLengthMaxLimit)
                        shortname = rawname.Substring(0, LabelNameLengthMax) + "…";
                    else
                        shortname = rawname;
                }

                // temp marks the five types (MediaSegment, ExtEvent, Spike, RPeak, AmpTracking)
                // whose header is built in the second stage from their cluster data instead of the
                // occurrence name.
                bool temp = false;
                switch (Par.Occurrence.GlobalType)
                {
                    case Ralvidor.CommonData.GlobalOccurrenceType.StandartExt: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_Probe, shortname); break;
                    case Ralvidor.CommonData.GlobalOccurrenceType.StandartStim: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_ErpTrial, shortname); break;
                    case Ralvidor.CommonData.GlobalOccurrenceType.StandartResp:
                    case Ralvidor.CommonData.GlobalOccurrenceType.StandartStimResp: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_ErpStim, shortname); break;
                    // Command occurrences get the common error string as their whole header, with
                    // no name appended.
                    case Ralvidor.CommonData.GlobalOccurrenceType.Command: header = Ralvidor.CommonData.CommonStrings.Error; break;

                    case Ralvidor.CommonData.GlobalOccurrenceType.InputMark: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_Stim, shortname); break;
                    case Ralvidor.CommonData.GlobalOccurrenceType.BioFeedbackHandler: header = string.Format("{0} [{1}]", "_BioFeedback Label", shortname); break;
                    case Ralvidor.CommonData.GlobalOccurrenceType.Label: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_Label, shortname); break;
                    case Ralvidor.CommonData.GlobalOccurrenceType.Artifact: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_Artifact, shortname); break;
                    case Ralvidor.CommonData.GlobalOccurrenceType.Epoch: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_Epoch, shortname); break;
                    case Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent: header = Strings.Menu_EegTitle_Markers; break;

                    case Ralvidor.CommonData.GlobalOccurrenceType.MediaSegment:
                    case Ralvidor.CommonData.GlobalOccurrenceType.ExtEvent:
                    case Ralvidor.CommonData.GlobalOccurrenceType.Spike:
                    case Ralvidor.CommonData.GlobalOccurrenceType.RPeak:
                    case Ralvidor.CommonData.GlobalOccurrenceType.AmpTracking:
                        temp = true;
                        break;
                    default: header = string.Format("{0} [{1}]", Strings.Menu_EegTitle_Unknown, shortname); break;
                }

                // eGoodForSplit is true only for temp types. It stays true unless a clustered tail
                // has an active cluster, and it later enables R-peak cluster creation.
                bool eGoodForSplit = false;
                if (temp)
                {
                    bool isClustered = false;
                    eGoodForSplit = true;

                    switch (Par.Occurrence.GlobalType)
                    {
                        case Ralvidor.CommonData.GlobalOccurrenceType.MediaSegment: header = Strings.Menu_EegTitle_MediaSegment; break;
                        case Ralvidor.CommonData.GlobalOccurrenceType.ExtEvent:     header = Strings.Menu_EegTitle_ExtEvent; break;
                        case Ralvidor.CommonData.GlobalOccurrenceType.Spike:        header = Strings.Menu_EegTitle_Spike; break;
                        case Ralvidor.CommonData.GlobalOccurrenceType.RPeak:        header = Strings.Menu_EegTitle_Rpeak; break;
                        case Ralvidor.CommonData.GlobalOccurrenceType.AmpTracking:  header = "_AmpTracking"; break;
                        default: header = Strings.Menu_EegTitle_Unknown; break;
                    }

                    // Times are filled only when an active cluster exists. Otherwise st and sp
                    // stay 0 and onlyStart stays null.
                    if (Par.Occurrence.Tail.Clustered)
                    {
                        // opts is passed by reference to both formatting calls, so any adjustment
                        // ShowTimeOffset makes to it is carried into ShowTimeInterval.
                        Ralvidor.CommonData.ShowTimeOptions opts = Ralvidor.CommonData.ShowTimeOptions.Seconds | Ralvidor.CommonData.ShowTimeOptions.Tenths | Ralvidor.CommonData.ShowTimeOptions.NotZero;
                        double st = 0;
                        double sp = 0;
                        string onlyStart = null;

                        if (Par.Occurrence.Tail.Clusters.ActiveCluster != null)
                        {
                            isClustered = true;
                            // Start and stop come from the active cluster's expanded offsets,
                            // converted from ticks to seconds by the session parameters.
                            st = session.Parameters.TicksToSeconds(Par.Occurrence.Tail.Clusters.ActiveCluster.ExpandedOffsetStart);
                            onlyStart = Ralvidor.CommonData.CommonProc.ShowTimeOffset(st, ref opts, Ralvidor.CommonData.ShowTimeMode.Time);
                            sp = session.Parameters.TicksToSeconds(Par.Occurrence.Tail.Clusters.ActiveCluster.ExpandedOffsetStop);
                            eGoodForSplit = false;
                        }

                        // MediaSegment headers get the default cluster ID and, with an active
                        // cluster, its start–stop range. AmpTracking headers get only the range.
                        // Every other temp type gets just the start time, e.g. the Spike title
                        // followed by " [start]".
                        switch (Par.Occurrence.GlobalType)
                        {
                            case Ralvidor.CommonData.GlobalOccurrenceType.MediaSegment:
                                {
                                    int DefaultClusterID = Par.Occurrence.Tail.Clusters.DefaultClusterID;
                                    header += string.Format(" #{0}", DefaultClusterID);

                                    string wholeClusterRange = Ralvidor.CommonData.CommonProc.ShowTimeInterval(st, sp, true, false, ref opts);
                                    if (Par.Occurrence.Tail.Clusters.ActiveCluster != null)
                                        header += string.Format(" [{0}]", wholeClusterRange);
                                    break;
                                }

                            default:
                                if (Par.Occurrence.Tail.Clusters.ActiveCluster != null)
                                    header += string.Format(" [{0}]", onlyStart);
                                break;

                            case Ralvidor.CommonData.GlobalOccurrenceType.AmpTracking:
                                {
                                    string wholeClusterRange = Ralvidor.CommonData.CommonProc.ShowTimeInterval(st, sp, true, false, ref opts);
                                    if (Par.Occurrence.Tail.Clusters.ActiveCluster != null)
                                        header += string.Format(" [{0}]", wholeClusterRange);
                                    break;
                                }
                        }

                        // Without an active cluster the header ends in " [?]". For example, a
                        // MediaSegment header reads title, " #id", " [?]".
                        if (Par.Occurrence.Tail.Clusters.ActiveCluster == null)
                        {
                            header += " [?]";
                        }
                    }

                    // For temp types, removal also requires an active cluster on a clustered tail.
                    // An unclustered tail leaves isClustered false, so Remove is disabled.
                    removable = isClustered & removable;
                }

                this.separatorOccurrenceTitle.Text = header;

                bool IsRRForAllApplied = false;
                // Labels whose ServiceMode is not Identity count as applied. This disables Remove,
                // Rename and Split for them whatever eEditable says.
                IsRRForAllApplied = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Label && Par.Occurrence.ServiceMode != Ralvidor.CommonData.ServiceOccurrenceMode.Identity;
                this.separatorOccurrenceTitle.Visible = true;
                // HighlightAgent occurrences (titled as markers) get the marker commands: markers
                // off, mark as epoch or artifact, convert to label and the copy commands. Remove
                // is hidden for them.
                this.separatorOccurrence.Visible = (Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Artifact) || (Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent);
                this.separatorCopy.Visible = (Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent);

                this.buttonOccurrenceRemove.Visible = !(Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent);
                this.buttonOccurrenceRemove.Enabled = removable && eEditable && !IsRRForAllApplied;
                // Rename is hidden for markers and for all temp types, whose headers do not come
                // from an editable caption.
                this.buttonOccurrenceRename.Visible = !(Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent || temp);
                this.buttonOccurrenceRename.Enabled = Par.Occurrence.CaptionEditable && eEditable && !IsRRForAllApplied;

                this.buttonOccurrenceSplit.Visible = canBeMarkAsInputMark;
                this.buttonOccurrenceSplit.Enabled = eEditable && !IsRRForAllApplied;
                this.buttonMarkersOff.Visible = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent;
                this.buttonMarkersOff.Enabled = this.Owner.controller["MARKERFIND"].Enabled;
                this.buttonMarkAsEpoch.Visible = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent;
                this.buttonMarkAsEpoch.Enabled = this.Owner.controller["EPOCHMARK"].Enabled;
                this.buttonMarkAsArtifact.Visible = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent;
                this.buttonMarkAsArtifact.Enabled = this.Owner.controller["ARTMARK"].Enabled;

                // The same three-part condition (label install allowed, convertible marker, not
                // inputting) enables the drop-down here and gates the popup-menu initialization at
                // the end of this branch.
                bool IsConvertible = (Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent) && !Program.IsViewModule;
                this.dropDownConvertToLabel.Visible = IsConvertible;
                this.dropDownConvertToLabel.Enabled = this.Owner.LabelInstallEnabled_External && IsConvertible && !session.Parameters.Inputing;

                this.buttonCopyMarkers.Visible = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent;
                this.buttonCopyMarkers.Enabled = this.Owner.controller["COPY"].Enabled;
                this.buttonCopyConclusion.Visible = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.HighlightAgent && !Program.IsViewModule;
                this.buttonCopyConclusion.Enabled = this.Owner.controller["COPYTOCONT"].Enabled;

                this.buttonArtifactSwitch.Visible = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Artifact;
                this.buttonArtifactSwitch.Enabled = this.Owner.controller["ARTHIDEALL"].Enabled;

                // Visibility follows Activetable, and the pressed state mirrors the occurrence's
                // current Active flag.
                this.toggleButtonOccurrenceActivate.Visible = Par.Occurrence.Activetable;
                toggleButtonOccurrenceActivate.Pressed = Par.Occurrence.Active;

                this.buttonCreateRPeakCluster.Visible = Par.Occurrence.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.RPeak;
                // Needs an editable occurrence and eGoodForSplit, which is false when a clustered
                // tail already has an active cluster.
                this.buttonCreateRPeakCluster.Enabled = eEditable && eGoodForSplit;

                // The submenu is initialized only when the drop-down is enabled.
                if (this.Owner.LabelInstallEnabled_External && IsConvertible && !session.Parameters.Inputing) InitializeOccurrencePopupMenu();
            }
            else
            {
                this.separatorOccurrenceTitle.Visible = false;
                this.separatorOccurrence.Visible = false;
                this.separatorCopy.Visible = false;
                this.buttonOccurrenceRemove.Visible = false;
                this.buttonOccurrenceRename.Visible = false;
                this.buttonOccurrenceSplit.Visible = false;

                this.buttonMarkersOff.Visible = false;
                this.buttonMarkAsEpoch.Visible = false;
                this.buttonMarkAsArtifact.Visible = false;
                this.dropDownConvertToLabel.Visible = false;
                this.buttonCopyMarkers.Visible = false;
                this.buttonCopyConclusion.Visible = false;

                this.buttonArtifactSwitch.Visible = false;

                this.toggleButtonOccurrenceActivate.Visible = false;

                this.buttonCreateRPeakCluster.Visible = false;
            }
        }

        /// <summary>
        /// Toggles Active and sets Layer to 0 when the occurrence becomes active and 1 when it
        /// becomes inactive; for example, an active occurrence ends inactive on layer 1. It then
        /// redraws occurrences without a dashboard update and refreshes the owner's commands.
        /// </summary>
        private void menuButtonOccurrenceActivate_Click(object sender, System.EventArgs e)
        {
            if (ContextPar == null) return;
            if (ContextPar.Occurrence != null)
            {
                ContextPar.Occurrence.Active = !ContextPar.Occurrence.Active;
                ContextPar.Occurrence.Layer = ContextPar.Occurrence.Active ? 0 : 1;
                if (ContextPar.eegwindow != null) ContextPar.eegwindow.ComplexUpdate(Ralvidor.CommonData.PlotViewUpdateMode.UpdateOccurInUpdate, Ralvidor.CommonData.DashboardUpdateMode.Empty, Ralvidor.CommonData.DerivationsUpdateMode.Empty);
                Owner.UpdateCommands();
            }
        }

        /// <summary>
        /// Marks the occurrence selected. Unlike the activate handler it also requests a full
        /// dashboard update, then refreshes the owner's commands.
        /// </summary>
        private void menuButtonSelected_Click(object sender, System.EventArgs e)
        {
            if (ContextPar == null) return;
            if (ContextPar.Occurrence != null)
            {
                ContextPar.Occurrence.Selected = true;
                if (ContextPar.eegwindow != null) ContextPar.eegwindow.ComplexUpdate(Ralvidor.CommonData.PlotViewUpdateMode.UpdateOccurInUpdate, Ralvidor.CommonData.DashboardUpdateMode.UpdateAll, Ralvidor.CommonData.DerivationsUpdateMode.Empty);
                Owner.UpdateCommands();
            }
        }

        /// <summary>
        /// Acts only when both the window and the occurrence are present. The choice between
        /// removing a cluster and removing the whole occurrence is left to the owner's
        /// RemoveClusterOrWholeOccurrence.
        /// </summary>
        private void menuButtonOccurrenceRemove_Click(object sender, System.EventArgs e)
        {
            if (ContextPar == null) return;
            EEGWindow eegw = ContextPar.eegwindow;
            if (eegw != null)
            {
                Ralvidor.ObsaNor.Depository.Occurrence occ = ContextPar.Occurrence;
                if (occ == null) return;
                this.Owner.RemoveClusterOrWholeOccurrence(eegw, occ);
            }
            return;
        }

        /// <summary>
        /// Opens the occurrence editor at the context's view coordinates, passing true as the final
        /// argument.
        /// </summary>
        private void menuButtonOccurrenceRename_Click(object sender, System.EventArgs e)
        {
            if (ContextPar == null) return;
            if (ContextPar.Occurrence != null)
            {
                ShowOccurrenceEditor(ContextPar.eegwindow, ContextPar.Occurrence, ContextPar.ViewX, ContextPar.ViewY, true);
            }
        }

        /// <summary>
        /// Splits at the context's ViewX position through the owner. It does nothing unless both
        /// the window and the occurrence are present.
        /// </summary>
        private void menuButtonOccurrenceSplit_Click(object sender, System.EventArgs e)
        {
            if (ContextPar == null) return;
            EEGWindow eegw = ContextPar.eegwindow;
            if (eegw != null)
            {
                Ralvidor.ObsaNor.Depository.GraphicOccurrence occ = ContextPar.Occurrence;
                if (occ == null) return;
                this.Owner.SplitClusterOrWholeOccurrence(eegw, occ, ContextPar.ViewX);
            }
        }

        /// <summary>
        /// Picks the first Label template with null Text. If none exists, it generates a service
        /// item, gives it the comment-label name and clears its Text. It then creates an occurrence
        /// from the template, makes it the session's default and fires a create-comment view
        /// operation at the popup position.
        /// </summary>
        private void menuButtonCreateLabel_Click(object sender, System.EventArgs e)
        {
            if (ContextPar == null) return;
            if (ContextPar.eegwindow == null) return;

            Ralvidor.CommonData.OccurrenceTemplate ot = null;

            foreach (Ralvidor.CommonData.OccurrenceTemplate ox in Program.OccurrenceTemplateList)
            {
                if (ox.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.Label && ox.Text == null)
                {
                    ot = ox;
                    break;
                }
            }

            if (ot == null)
            {
                ot = Program.OccurrenceTemplateList.GenerateServiceItem("dummy");
                ot.Parameters.Name = Ralvidor.CommonData.CommonStrings.Comment_Label;
                ot.Text = null;
            }

            if (ot != null)
            {
                Ralvidor.ObsaNor.Depository.GraphicOccurrence go = new Ralvidor.ObsaNor.Depository.GraphicOccurrence(ot);
                Ralvidor.ObsaNor.Session session = ContextPar.eegwindow.GetBoundSession();
                if (session == null) return;
                // Assigned before the view operation is fired, so the new occurrence is already in
                // place when that operation runs.
                session.Parameters.DefaultOccurrence = go;

                Ralvidor.CommonData.ViewOperationEx A = Ralvidor.CommonData.ViewOperationEx.CreateOccurrence;
                A |= Ralvidor.CommonData.ViewOperationEx.CreateComment;
                System.Drawing.Point p = new System.Drawing.Point(ContextPar.PopupX, ContextPar.PopupY);
                // PopupX and PopupY are treated as screen coordinates and converted into the plot
                // view's client coordinates before the operation fires.
                p = ContextPar.eegwindow.mview.PointToClient(p);
                ContextPar.eegwindow.FirePerformViewOperation(A, p.X, p.Y, true);
            }
        }

        private void buttonCreateDefaultLabel_Click(object sender, System.EventArgs e)
        {}

        /// <summary>
        /// Adds a cluster at the clicked position to Occ, creating the tail and its cluster list
        /// first if either is missing. The new cluster takes the list's default cluster ID and is
        /// inserted at the index the list reports for its expanded offset. The tail is then snapped
        /// to the cluster bounds. A null Occ skips all of this, including the view update.
        /// </summary>
        private void CreateCluster(Ralvidor.ObsaNor.Depository.GraphicOccurrence Occ)
        {
            EEGWindow eegw = ContextPar.eegwindow;
            if (eegw == null) return;
            Ralvidor.ObsaNor.Session session = ContextPar.eegwindow.GetBoundSession();
            if (session == null) return;

            bool isok = false;
            if (Occ != null)
            {
                if (Occ.Tail == null) Occ.Tail = new Ralvidor.ObsaNor.Depository.OccurrenceTail();
                if (Occ.Tail.Clusters == null) Occ.Tail.Clusters = new Ralvidor.ObsaNor.Depository.TailClusterList(1);

                int iID = Occ.Tail.Clusters.DefaultClusterID;
                long FocalCollapsedPoint = ContextPar.CollapsedOffset;
                // The context holds a collapsed offset, and the exclude-interval list maps it to
                // the expanded timeline that the cluster list is indexed by.
                long FocalExpandedPoint = session.Depository.ExcludeIntervalList.GetExpandedOffset(FocalCollapsedPoint, false);
                Ralvidor.ObsaNor.Depository.TailCluster tc = new Ralvidor.ObsaNor.Depository.TailCluster(iID);
                tc.SetOffsets(FocalExpandedPoint, FocalCollapsedPoint, 3L);
                int ix = Occ.Tail.Clusters.GetItemIndexForExpandedOffset(FocalExpandedPoint);
                Occ.Tail.Clusters.Insert(tc, ix, null);

                Occ.SnapTailToClusterBounds();
                isok = true;
            }

            if (isok)
            {
                Ralvidor.CommonData.GlobalOccurrenceType u = Occ.GlobalType;
                Ralvidor.CommonData.SelectorScope selscope = Ralvidor.CommonData.SelectorScope.Empty;
                Ralvidor.CommonData.DashboardUpdateMode dmode = Ralvidor.CommonData.DashboardUpdateMode.UpdateAll | Ralvidor.CommonData.DashboardUpdateMode.UpdateActiveTrend;

                // Only when trends are available and active are they linked to this occurrence
                // type, asked to seek the first clinically relevant item and followed by a
                // selector refresh. Otherwise the selectors are left untouched.
                if (eegw.TrendsAvailableAndActive)
                {
                    eegw.dashboard.LinkDataToTrends(u, true);
                    dmode |= Ralvidor.CommonData.DashboardUpdateMode.SeekFirstClinicallyRelevant;
                    selscope = Ralvidor.CommonData.SelectorScope.Toast | Ralvidor.CommonData.SelectorScope.Default;
                }

                ContextPar.eegwindow.ComplexUpdate(Ralvidor.CommonData.PlotViewUpdateMode.UpdateAll, dmode, Ralvidor.CommonData.DerivationsUpdateMode.Empty);
                if (selscope != Ralvidor.CommonData.SelectorScope.Empty) this.Owner.UpdateSelectors(selscope);
            }
        }

        /// <summary>
        /// Finds the R-peak occurrence linked to the clicked occurrence's UID and RUID, or creates
        /// one through the depository, then hands it to CreateCluster.
        /// </summary>
        private void buttonCreateRPeakCluster_Click(object sender, System.EventArgs e)
        {
            Ralvidor.ObsaNor.Session session = ContextPar.eegwindow.GetBoundSession();
            if (session == null) return;

            Ralvidor.Essentials.UID uidval = Ralvidor.Essentials.UID.Empty;
            Ralvidor.Essentials.UID ruidval = Ralvidor.Essentials.UIDDefaultsEx.UID_For_RUIDEmpty;

            if (ContextPar.Occurrence != null)
            {
                uidval = ContextPar.Occurrence.Link_UID;
                ruidval = ContextPar.Occurrence.Link_RUID;
            }

            // Without a linked UID no R-peak occurrence can be matched, so nothing happens.
            if (uidval == Ralvidor.Essentials.UID.Empty)
            {
                return;
            }

            Ralvidor.Essentials.UTID utid = Ralvidor.Essentials.UIDDefaultsEx.GetType(uidval);
            Ralvidor.ObsaNor.Depository.GraphicOccurrence oCluster = null;
            foreach (Ralvidor.ObsaNor.Depository.GraphicOccurrence gosrc in session.Depository.Occurrences)
            {
                if (gosrc.GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.RPeak)
                {
                    // For Numeral UIDs both UID and RUID must match. For other UID types the UID
                    // alone identifies the R-peak occurrence, and the first match wins.
                    if (utid == Ralvidor.Essentials.UTID.Numeral)
                    {
                        if (!((gosrc.Link_UID == uidval) && (gosrc.Link_RUID == ruidval)))
                            continue;
                        oCluster = gosrc; break;
                    }
                    else
                    {
                        if (gosrc.Link_UID == uidval)
                        {
                            oCluster = gosrc; break;
                        }
                    }
                }
            }

            if (oCluster != null)
            {
                // An existing occurrence in Details status has its clusters cleared and switches
                // to Consists before the new cluster is added.
                if (oCluster.Status == Ralvidor.CommonData.OccurrenceStatus.Details)
                {
                    if (oCluster.Tail != null && oCluster.Tail.Clusters != null) oCluster.Tail.Clusters.Clear();
                    oCluster.Status = Ralvidor.CommonData.OccurrenceStatus.Consists;
                }
            }
            else
            {
                // For non-Numeral UIDs the RUID is reset to the empty default, matching the
                // UID-only lookup above.
                if (utid != Ralvidor.Essentials.UTID.Numeral) ruidval = Ralvidor.Essentials.UIDDefaultsEx.UID_For_RUIDEmpty;
                oCluster = session.Depository.GetClusteredOccurrence(Ralvidor.CommonData.GlobalOccurrenceType.RPeak, uidval, ruidval, true, true, true);
            }

            // Runs both for a found and for a newly created occurrence. If the depository returns
            // null, CreateCluster does nothing.
            CreateCluster(oCluster);
        }
    }
}
