/*
 * Shows the record's probes, epochs and the marker, screen or page, and whole-record ranges as a
 * checkable tree, and reports which occurrences the user has ticked. Populate first builds
 * ChoiceTreeItem objects from the session depository, IntervalPreferences and the option flags.
 * CreateNodeStructure then mirrors those items into TreeNodes, keeping each item in the node's
 * Tag. Check events run through OnBeforeCheck and ProcessToggle, which apply single-choice or
 * grouped multi-choice rules. GetOccurrenceList walks the checked nodes to produce the result and
 * the matching selection mode. The UpdatingControls flag is shared by every handler so that the
 * control's own changes to nodes do not trigger those rules again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.EEG9.DocumentFormSupport;
using Ralvidor.CommonData;
using System.Drawing.Imaging;
using Ralvidor.Media;
using Ralvidor.EEG9;
using System.Windows.Forms.Integration;
using Ralvidor.Win32API;
using Elegant.Ui;

namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// TreeView whose nodes are drawn by hand in OnDrawNode once it is populated; every node it
    /// creates carries its IntervalTreeItem in Tag, and the handlers cast Tag to that type.
    /// </summary>
    public class IntervalTreeView : TreeView
    {
        /// <summary>
        /// One image list shared by every instance and built once. Slots 0–3 hold the check box
        /// pictures and slots 4 and 5 hold the expanded and collapsed glyphs, in the order
        /// OnDrawNode indexes them.
        /// </summary>
        static ImageList il;
        /// <summary>
        /// Set while the control changes nodes itself. The check, expand, collapse, click and draw
        /// handlers return at once while it is set, so programmatic changes do not run the toggle
        /// rules or overwrite saved preferences.
        /// </summary>
        private bool UpdatingControls;
        IntervalChoiceTreeOptions Options;
        public ObservableCollection<ChoiceTreeItem> IntervalItems { get; private set; }
        IntervalPreferences IntervalPrefs;
        /// <summary>
        /// Read through MultipleCheckEnabled while items are built and while checks are handled.
        /// Set it before calling Populate so each group's checkability matches the mode.
        /// </summary>
        public IntervalSelectionPossibilities IntervalPossibilities;
        Color VeryGrayTextColor = Color.FromArgb(0xff, 158, 158, 158); //Normal Ad text color
        /// <summary>
        /// Shared text layout for every label that OnDrawNode paints; it is configured in the
        /// constructor.
        /// </summary>
        StringFormat sf = new StringFormat();

        /// <summary>
        /// Takes the check glyph texture the skin defines for one check box state and adds it to
        /// the shared image list, keyed by the state name. If the skin gives no check box paint
        /// information, or the glyph is not a texture, nothing is added.
        /// </summary>
        static void AddThumbnail(ControlSkin skin, CheckBoxState state)
        {
            CheckBoxPaintInformation pi = skin.GetPaintInformation(state) as CheckBoxPaintInformation;
            if (pi != null)
            {
                Glyph g = pi.CheckGlyph;
                TextureGlyph tg = g as TextureGlyph;
                if (tg != null)
                {
                    Bitmap bm = tg.Texture;
                    // Sets the bitmap to 96 DPI before it is stored in the 13×13 list.
                    bm.SetResolution(96, 96);
                    il.Images.Add(state.ToString(), (Image)bm);
                }
            }
        }
        /// <summary>
        /// Builds the shared image list on first use and returns the cached list after that.
        /// </summary>
        static ImageList GetImageList()
        {
            if (il != null)
                return il;
            il = new ImageList();
            il.ColorDepth = ColorDepth.Depth32Bit;
            il.ImageSize = new Size(13, 13);
            bool ThemeImages = false;
            ControlSkin sk = null;
            // Theme images are used only when the skin lookup succeeds and returns a skin object.
            if (SkinManager.TryGetSkin("CheckBox.SmallImage", out sk))
            {
                if (sk != null)
                {
                    // Added in this order, the four states take slots 0 to 3, which OnDrawNode
                    // reads as unchecked, hot unchecked, checked and hot checked.
                    AddThumbnail(sk, CheckBoxState.UncheckedNormal);
                    AddThumbnail(sk, CheckBoxState.UncheckedDisabled);
                    AddThumbnail(sk, CheckBoxState.CheckedNormal);
                    AddThumbnail(sk, CheckBoxState.CheckedDisabled);
                    ThemeImages = true;
                }
            }
            // Without a skin, four filler images go into slots 0 to 3 so the expand and collapse
            // glyphs below still land in slots 4 and 5.
            if (!ThemeImages)
            {
                for (int i = 0; i < 4; i++)
                    il.Images.Add("Expanded", Properties.Resources.TreeExpanded_16);
            }
            // Slot 4 is the expanded glyph and slot 5 the collapsed glyph; OnDrawNode picks
            // between them using IsExpanded.
            il.Images.Add("Expanded", Properties.Resources.TreeExpanded_16);
            il.Images.Add("Collapsed", Properties.Resources.TreeCollapsed_16);
            return il;
        }


        /// <summary>
        /// Sets up the tree with check boxes and no label editing. It scales the row height, keeps
        /// the selection visible when focus is lost, and attaches the shared state image list that
        /// the custom drawing indexes into.
        /// </summary>
        public IntervalTreeView()
        {
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CheckBoxes = true;

            this.Font = new System.Drawing.Font("Segoe UI", 9.0F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));

            this.HideSelection = false;
            // Row height goes through SizingAndSpacing scaling. OnDrawNode derives the vertical
            // position of its glyphs from this height.
            this.ItemHeight = SizingAndSpacing.ScaledPixels(20);
            this.LabelEdit = false;
            this.LineColor = System.Drawing.Color.Maroon;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Tree";
            this.PathSeparator = "\\";
            this.DrawMode = TreeViewDrawMode.Normal;
            this.HotTracking = true;
            this.FullRowSelect = true;
            this.ShowNodeToolTips = true;
            this.StateImageList = GetImageList();
            // Create system font TextFormat
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.None;
            sf.FormatFlags = StringFormatFlags.NoWrap;
        }

        /// <summary>
        /// True only when multiple selection is allowed. Group nodes are checkable only in this
        /// mode, and ProcessToggle switches between its single-choice and grouped rules on this
        /// value.
        /// </summary>
        bool MultipleCheckEnabled
        {
            get
            {
                return IntervalPossibilities == IntervalSelectionPossibilities.Multiple;
            }
        }

        /// <summary>
        /// Updated by AddToList as it meets checked Markers, Screen or Entire nodes, and reset by
        /// GetOccurrenceList.
        /// </summary>
        IntervalSelectionMode selectionMode;
        public IntervalSelectionMode SelectionMode
        {
            get
            {
                return selectionMode;
            }
        }
        /// <summary>
        /// Decides whether a saved selection list names the given occurrence. A screen occurrence
        /// matches any saved entry of screen type. Any other occurrence must match an entry's
        /// global type, text and expanded offset start. A null list, or an occurrence that is not a
        /// GraphicOccurrence, never matches.
        /// </summary>
        bool IncludedInList(List<OccurrenceSelection> OccList, Occurrence Occ)
        {
            if (OccList == null)
                return false;
            GraphicOccurrence gOcc = Occ as GraphicOccurrence;
            if (gOcc == null)
                return false;

            foreach (OccurrenceSelection sel in OccList)
            {
                if ((gOcc.GlobalType == GlobalOccurrenceType.SelectionScreen))
                {
                    if (sel.GlobalType != GlobalOccurrenceType.SelectionScreen)
                        continue;
                    return true;
                }
                else
                {
                    if ((gOcc.GlobalType == sel.GlobalType) &&
                        (gOcc.Text == sel.Text) &&
                        (gOcc.ExpandedOffset == sel.ExpandedOffsetStart)
                        )
                        return true;
                }
            }
            return false;
        }
        private bool DebugDraw;
        /// <summary>
        /// Public entry point. It stores the preferences and option flags that the builder and the
        /// expand handlers read later, then rebuilds the tree from the preferences' saved
        /// occurrence list and preferred mode.
        /// </summary>
        public void Populate(Session session, IntervalPreferences IntervalPrefs, IntervalChoiceTreeOptions _Options)
        {
            this.IntervalPrefs = IntervalPrefs;
            this.Options = _Options;
            Populate(session, IntervalPrefs.OccSelectionList, IntervalPrefs.PrefferedIntervalSelection);

        }

        /// <summary>
        /// Rebuilds IntervalItems from scratch as up to three top-level groups: probes, epochs, and
        /// an always-present Others group. Each group is included only when its option flag is set.
        /// It then turns the items into tree nodes. Saved occurrences decide the initial checks,
        /// and the preferred mode is used where no saved list applies.
        /// </summary>
        void Populate(Session session, List<OccurrenceSelection> OccList, IntervalSelectionMode PrefferedIntervalMode)
        {
            // An empty list counts the same as none, so the Screen and Entire items fall back to
            // the preferred mode instead of matching nothing.
            bool OccListProvided = (OccList != null) && (OccList.Count > 0);

            this.IntervalItems = new ObservableCollection<ChoiceTreeItem>();

            try
            {
                UpdatingControls = true;
                this.IntervalItems.Clear();
                // Option values are tested as bit flags, so several groups can be requested
                // together.
                if ((Options & IntervalChoiceTreeOptions.Probes) > 0)
                {
                    // Probes
                    IntervalTreeItem oAllProbes = new IntervalTreeItem(IntervalTreeItemType.AllProbes, Strings.ComputerWizardDlg_ProbesCategory, MultipleCheckEnabled, false);
                    bool oAllProbesExpanded = false;
                    // ProbeSupporter decides which probes are listed and supplies the range text
                    // shown after each probe's name.
                    ProbeSupporter ProbeSupp = new ProbeSupporter(session);
                    this.IntervalItems.Add(oAllProbes);
                    foreach (GraphicOccurrence oc in session.Depository.ProbeList)
                    {

                        if (ProbeSupp.Include(oc))
                        {
                            // The ';' splits the label into a name and a detail part. OnDrawNode
                            // draws the part after it in the lighter gray color.
                            string desc = oc.ToString() + ";  " + ProbeSupp.GetIntervalDescription(oc);
                            IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.Probe, oc, desc, true, false);
                            it.Checked = IncludedInList(OccList, oc);
                            it.Checkable_ = true;
                            if (it.Checked)
                                oAllProbesExpanded = true; // кто-то выбран, по этому заэ
                            oAllProbes.Children.Add(it);
                        }
                    }
                    bool cb_enabled = true;
                    // When no probe qualifies, a grayed placeholder row of type None is shown, and
                    // the group node is made uncheckable so it cannot stand for an empty
                    // selection.
                    if (oAllProbes.Children.Count == 0) // NoProbes
                    {
                        IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.None, Strings.ComputerWizardDlg_NoProbesItem, false, false);
                        it.Grayed = true;
                        oAllProbes.Children.Add(it);
                        cb_enabled = false;
                    }
                    oAllProbes.Checkable_ = cb_enabled;
                    // The group can be ticked only in multiple mode; see IsCheckable as used by
                    // OnBeforeCheck and OnDrawNode.
                    oAllProbes.Checkable_OnlyIfMulti = true;
                    // The group opens if the user left it open last time or if any of its probes
                    // starts checked.
                    oAllProbes.Expanded = IntervalPrefs.ProbesExpanded | oAllProbesExpanded;
                }

                // Epoches
                if ((Options & IntervalChoiceTreeOptions.Epoches) > 0)
                {
                    IntervalTreeItem oAllEpoches = new IntervalTreeItem(IntervalTreeItemType.AllEpoches, Strings.ComputerWizardDlg_EpochsCategory, MultipleCheckEnabled, false);
                    this.IntervalItems.Add(oAllEpoches);
                    bool oAllEpochesExpanded = false;
                    // Builds one EpochesInProbe subgroup per probe, holding the epochs that
                    // EpochInProbeSupporter accepts for that probe. Subgroups with no epochs are
                    // dropped.
                    foreach (GraphicOccurrence oc in session.Depository.ProbeList)
                    {
                        IntervalTreeItem oEpochesInProbe = new IntervalTreeItem(IntervalTreeItemType.EpochesInProbe, oc.ToString(), MultipleCheckEnabled, false);
                        oEpochesInProbe.Checkable_ = true;
                        oEpochesInProbe.Checkable_OnlyIfMulti = true;
                        EpochInProbeSupporter ess = new EpochInProbeSupporter(session, oc);
                        foreach (GraphicOccurrence sc in session.Depository.EpochList)
                        {
                            if (ess.Include(sc))
                            {
                                string desc = sc.ToString() + ";  " + ess.GetIntervalDescription(sc);
                                IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.Epoch, sc, desc, true, false);
                                it.Checked = IncludedInList(OccList, sc);
                                it.Checkable_ = true;
                                it.Checkable_OnlyIfMulti = false;
                                if (it.Checked)
                                {
                                    oAllEpochesExpanded = true;
                                    // A checked epoch opens both its subgroup and the top Epochs
                                    // group so the check is visible.
                                    oEpochesInProbe.Expanded = true;
                                }
                                oEpochesInProbe.Children.Add(it);
                            }
                        }
                        if (oEpochesInProbe.Children.Count > 0)
                            oAllEpoches.Children.Add(oEpochesInProbe);
                    } // foreach OccurrenceItem

                    // Epochs that EpochOutOfProbeSupporter accepts are listed directly under the
                    // Epochs group, after all the per-probe subgroups.
                    EpochOutOfProbeSupporter ess2 = new EpochOutOfProbeSupporter(session);
                    foreach (GraphicOccurrence sc in session.Depository.EpochList)
                    {
                        if (ess2.Include(sc))
                        {
                            string desc = sc.ToString() + ";  " + ess2.GetIntervalDescription(sc);
                            IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.Epoch, sc, desc, true, false);
                            it.Checked = IncludedInList(OccList, sc);
                            it.Checkable_ = true;
                            it.Checkable_OnlyIfMulti = false;
                            if (it.Checked)
                            {
                                oAllEpochesExpanded = true;
                            }
                            oAllEpoches.Children.Add(it);
                        }
                    }



                    bool cb_enabled = true;
                    // As with probes, an empty epoch group gets a grayed placeholder and cannot be
                    // checked.
                    if (oAllEpoches.Children.Count == 0)
                    {
                        IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.None, Strings.ComputerWizardDlg_NoEpochsItem, false, false);
                        it.Grayed = true;
                        oAllEpoches.Children.Add(it);
                        cb_enabled = false;
                    }
                    oAllEpoches.Checkable_ = cb_enabled;
                    oAllEpoches.Checkable_OnlyIfMulti = true;
                    oAllEpoches.Expanded = IntervalPrefs.EpochesExpanded | oAllEpochesExpanded;
                }

                {
                    // Selections
                    bool Selected = false;
                    // Others holds the marker, screen or page, and whole-record choices. It is
                    // never checkable itself, so it acts only as a heading.
                    IntervalTreeItem oOthers = new IntervalTreeItem(IntervalTreeItemType.Others, Strings.ComputerWizardDlg_OtherCategory, false, false);
                    oOthers.Checkable_ = false;
                    oOthers.Checkable_OnlyIfMulti = false;

                    this.IntervalItems.Add(oOthers);

                    {
                        // The markers row appears only when requested and when the depository
                        // reports a marker interval.
                        if (((Options & IntervalChoiceTreeOptions.Markers) > 0) && session.Depository.MarkersIntervalPresent)
                        {
                            var OccupationSppoter = new OccurrenceSupporter(session);
                            GraphicOccurrence markersOcc = session.Depository.MarkersOccurrence;
                            string desc = Strings.ComputerWizardDlg_SelectedRangeItem + ";  " + OccupationSppoter.GetIntervalDescription(markersOcc);
                            IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.Markers, markersOcc, desc, true, false);
                            it.Checkable_ = true;
                            it.Checkable_OnlyIfMulti = false;
                            // With no selection possible the markers row is never pre-checked.
                            // Otherwise a saved match wins, and the preferred Markers mode checks
                            // it when no match was found.
                            if (IntervalPossibilities != IntervalSelectionPossibilities.None)
                            {
                                if (OccListProvided)
                                    it.Checked = IncludedInList(OccList, session.Depository.MarkersOccurrence);
                                if (!it.Checked && PrefferedIntervalMode == IntervalSelectionMode.Markers)
                                    it.Checked = true;
                            }
                            oOthers.Children.Add(it);
                        }
                    }

                    if ((Options & IntervalChoiceTreeOptions.Screen) > 0)
                    {
                        // The same row is labeled as a page when the Document flag is set and as
                        // the screen otherwise.
                        string strScreen = ((Options & IntervalChoiceTreeOptions.Document) > 0) ? Strings.ComputerWizardDlg_Page_Item : Strings.ComputerWizardDlg_Screen_Item;
                        IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.Screen, strScreen, true, false);
                        it.Checkable_ = true;
                        it.Checkable_OnlyIfMulti = false;
                        if (IntervalPossibilities != IntervalSelectionPossibilities.None)
                        {
                            // A screen row matches any saved screen-type entry, because
                            // IncludedInList compares screen entries by type only.
                            if (OccListProvided)
                                it.Checked = IncludedInList(OccList, new GraphicOccurrence(GlobalOccurrenceType.SelectionScreen));
                            else
                                it.Checked = (PrefferedIntervalMode == IntervalSelectionMode.Screen);
                        }
                        oOthers.Children.Add(it);
                    }
                    if ((Options & IntervalChoiceTreeOptions.Entire) > 0)
                    {
                        // Builds an occurrence covering the whole record, from sample 0 to the
                        // session's maximum expanded sample count, and uses it as this row's
                        // value.
                        GraphicOccurrence wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0,
                            session.Parameters.TotalExpandedSampleCountMax,
                            IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
                        IntervalTreeItem it = new IntervalTreeItem(IntervalTreeItemType.Entire, wholeRecord, Strings.ComputerWizardDlg_EntireRangeItem, true, false);
                        it.Checkable_ = true;
                        it.Checkable_OnlyIfMulti = false;
                        // Unlike the other rows, the whole-record row is pre-checked even when no
                        // selection is possible, provided no saved list was given.
                        if (OccListProvided)
                            it.Checked = IncludedInList(OccList, wholeRecord);
                        else
                            it.Checked = (PrefferedIntervalMode == IntervalSelectionMode.WholeRecord) || (IntervalPossibilities == IntervalSelectionPossibilities.None);
                        oOthers.Children.Add(it);
                    }
                    oOthers.Expanded = IntervalPrefs.OtherExpanded | Selected;
                }
            }
            finally
            {
                UpdatingControls = true;
            }

            // Turns the finished items into nodes. It sets UpdatingControls back to false when
            // done, which re-enables the event handlers.
            CreateNodeStructure();
        }

        /// <summary>
        /// Rebuilds the TreeView nodes from IntervalItems, going at most three levels deep, which
        /// is the most Populate creates. Each node gets its item's text, check state and tooltip,
        /// and its item in Tag.
        /// </summary>
        void CreateNodeStructure()
        {
            List<TreeNode> expandNodes = new List<TreeNode>();
            try
            {
                // Handlers stay silent during the rebuild. Drawing falls back to Normal mode so
                // OnDrawNode is not asked to paint half-built nodes.
                UpdatingControls = true;
                this.DrawMode = TreeViewDrawMode.Normal;
                this.SuspendLayout();
                this.BeginUpdate();
                // Clearing first makes a repeated Populate replace the tree rather than add to it.
                this.Nodes.Clear();
                foreach (ChoiceTreeItem cti in IntervalItems)
                {
                    TreeNode node = new TreeNode(cti.UserValue);
                    this.Nodes.Add(node);
                    if (cti.Expanded)
                        expandNodes.Add(node);
                    if (cti.Children != null)
                    {
                        foreach (ChoiceTreeItem eti in cti.Children)
                        {
                            TreeNode eNode = new TreeNode(eti.UserValue);
                            if (eti.Expanded)
                                expandNodes.Add(eNode);
                            eNode.Checked = eti.Checked;
                            eNode.ToolTipText = eti.UserValue;
                            node.Nodes.Add(eNode);
                            if (eti.Children != null)
                            {
                                foreach (ChoiceTreeItem oti in eti.Children)
                                {
                                    TreeNode oNode = new TreeNode(oti.UserValue);
                                    if (oti.Expanded)
                                        expandNodes.Add(oNode);
                                    oNode.Checked = oti.Checked;
                                    oNode.ToolTipText = oti.UserValue;
                                    eNode.Nodes.Add(oNode);
                                    oNode.Tag = oti;

                                }
                            }
                            eNode.Tag = eti;

                        }
                    }
                    node.Tag = cti;
                }
                // Expansion waits until every node is attached; expanding earlier would act on
                // nodes not yet in the tree. The expand events this raises are ignored because
                // UpdatingControls is still set, so saved preferences are not touched.
                foreach (TreeNode node in expandNodes)
                    node.Expand();


            }
            finally
            {
                this.EndUpdate();
                this.ResumeLayout();
                // Owner drawing is switched on only after the nodes exist, and the handlers are
                // re-enabled last.
                this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
                UpdatingControls = false;
            }
        }

        /// <summary>
        /// Walks the nodes depth-first and appends the value of every checked node that has one to
        /// occlist, including checked group nodes that carry a value. Checked Markers, Screen and
        /// Entire rows also set selectionMode, and the last one visited wins. A Screen row also
        /// adds a separate screen-type occurrence. Returns false only for a null collection.
        /// </summary>
        public bool AddToList(TreeNodeCollection NodeColl, ref List<Occurrence> occlist)
        {
            if (NodeColl == null)
                return false;
            foreach (TreeNode node in NodeColl)
            {
                // Every node built here carries an IntervalTreeItem in Tag; any other Tag type
                // would make this cast throw.
                IntervalTreeItem oc = (IntervalTreeItem)node.Tag;
                if (node.Checked)
                {
                    if (oc.Value != null)
                        occlist.Add(oc.Value);
                    // для совместимости со старым алгоритмом выбора интервалов
                    switch (oc.ItemType)
                    {
                        case IntervalTreeItemType.Markers:
                            selectionMode = IntervalSelectionMode.Markers;
                            break;
                        case IntervalTreeItemType.Screen:
                            selectionMode = IntervalSelectionMode.Screen;
                            occlist.Add(new Occurrence(GlobalOccurrenceType.SelectionScreen));
                            break;
                        case IntervalTreeItemType.Entire:
                            selectionMode = IntervalSelectionMode.WholeRecord;
                            break;
                        default:
                            break;
                    }
                }
                // Children are visited whether or not the parent is checked, so checked epochs
                // under an unchecked subgroup are still collected.
                AddToList(node.Nodes, ref occlist);
            }
            return true;
        }
        /// <summary>
        /// Runs the parameterless overload; the mode it settles on is also available from
        /// SelectionMode.
        /// </summary>
        public List<Occurrence> GetOccurrenceList(IntervalSelectionMode selectionMode_)
        {
            var retList = GetOccurrenceList();
            selectionMode_ = this.SelectionMode;
            return retList;
        }
        /// <summary>
        /// Collects the checked occurrences. The mode starts as OccurrenceList, becomes Markers,
        /// Screen or WholeRecord if AddToList meets such a row, and goes back to OccurrenceList
        /// when more than one occurrence was collected. For example, Entire alone gives one
        /// occurrence and WholeRecord, while two checked probes give two occurrences and
        /// OccurrenceList.
        /// </summary>
        public List<Occurrence> GetOccurrenceList()
        {
            selectionMode = IntervalSelectionMode.OccurrenceList;
            List<Occurrence> occList = new List<Occurrence>();
            this.AddToList(this.Nodes, ref occList);
            if (occList.Count > 1)
                selectionMode = IntervalSelectionMode.OccurrenceList;

            return occList;

        }


        /// <summary>
        /// Recursively sets every node whose type differs from ItemType to state. When exstate is
        /// given, nodes of ItemType are set to exstate; otherwise they are left unchanged. Nodes
        /// with no Tag item are skipped together with their children.
        /// </summary>
        bool ToggleAllExcept(TreeNodeCollection coll, IntervalTreeItemType ItemType, bool state, bool? exstate = null)
        {
            if (coll == null)
                return false;
            foreach (TreeNode node in coll)
            {
                IntervalTreeItem oc = (IntervalTreeItem)node.Tag;
                if (oc != null)
                {
                    if (oc.ItemType != ItemType)
                        node.Checked = state;
                    else if (exstate.HasValue)
                        node.Checked = exstate.Value;
                    ToggleAllExcept(node.Nodes, ItemType, state, exstate);
                }
            }
            return true;
        }
        /// <summary>
        /// Like the single-type version, but spares every type in the list; nodes of spared types
        /// keep their current check.
        /// </summary>
        bool ToggleAllExcept(TreeNodeCollection coll, List<IntervalTreeItemType> ItemTypes, bool state)
        {
            if (coll == null)
                return false;
            foreach (TreeNode node in coll)
            {
                IntervalTreeItem oc = (IntervalTreeItem)node.Tag;
                if (oc != null)
                {
                    if (!ItemTypes.Contains(oc.ItemType))
                        node.Checked = state;
                    ToggleAllExcept(node.Nodes, ItemTypes, state);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets every tagged node in the subtree except the given node to state, recursing through
        /// all levels.
        /// </summary>
        bool ToggleAllExcept(TreeNodeCollection coll, TreeNode node, bool state)
        {
            if (coll == null)
                return false;
            foreach (TreeNode nd in coll)
            {
                IntervalTreeItem oc = (IntervalTreeItem)nd.Tag;
                if (oc != null)
                {
                    if (node != nd)
                        nd.Checked = state;
                    ToggleAllExcept(nd.Nodes, node, state);
                }
            }
            return true;
        }


        /// <summary>
        /// Changes only the immediate parent. An epoch inside a probe subgroup clears that subgroup
        /// but not the Epochs group above it.
        /// </summary>
        void ToggleParent(TreeNode node, bool State)
        {
            node.Checked = State;

        }
        /// <summary>
        /// Dummy is used as the excluded type, so every tagged node in the collection gets state as
        /// long as no node has the Dummy type.
        /// </summary>
        void ToggleAll(TreeNodeCollection NodeColl, bool state)
        {
            ToggleAllExcept(NodeColl, IntervalTreeItemType.Dummy, state);
        }


        void UntoggleAllExcept(IntervalTreeItemType ItemType, bool? ExceptState = null)
        {
            ToggleAllExcept(Nodes, ItemType, false, ExceptState);
        }

        void UntoggleAllExcept(List<IntervalTreeItemType> ItemTypes)
        {
            ToggleAllExcept(Nodes, ItemTypes, false);
        }

        void UntoggleAllExcept(TreeNodeCollection coll, TreeNode node)
        {
            ToggleAllExcept(coll, node, false);
        }

        /// <summary>
        /// Applies the selection rules after a user check change. In single mode, checking a node
        /// clears every other node in the tree. In multiple mode, a check stays within its family.
        /// Ticking Epochs, a probe subgroup or an epoch clears everything outside the epoch family.
        /// Ticking Probes or a probe clears everything outside the probe family. Screen, Markers
        /// and Entire each clear all other rows. UpdatingControls is held so the programmatic
        /// changes made here do not re-enter this method.
        /// </summary>
        void ProcessToggle(TreeNode node)
        {
            try
            {
                this.UpdatingControls = true;
                ChoiceTreeItem oc = (ChoiceTreeItem)node.Tag;
                if (oc != null)
                {
                    if (!MultipleCheckEnabled)
                    {
                        // Unchecking in single mode changes nothing else, which allows an empty
                        // selection.
                        if (node.Checked)
                            this.UntoggleAllExcept(Nodes, node);
                    }
                    else
                    {
                        IntervalTreeItem it = oc as IntervalTreeItem;
                        if (it.ItemType == IntervalTreeItemType.AllEpoches)
                        {
                            // A group check copies its state to all its children, then clears rows
                            // outside the epoch family.
                            ToggleAll(node.Nodes, node.Checked);
                            UntoggleAllExcept(new List<IntervalTreeItemType> { IntervalTreeItemType.Epoch, IntervalTreeItemType.EpochesInProbe, IntervalTreeItemType.AllEpoches });
                        }
                        if (it.ItemType == IntervalTreeItemType.EpochesInProbe)
                        {
                            // Unchecking a subgroup also unchecks its parent, so the Epochs group
                            // is not left ticked while part of it is empty.
                            if (node.Checked == false)
                                ToggleParent(node.Parent, false);
                            ToggleAll(node.Nodes, node.Checked);
                            UntoggleAllExcept(new List<IntervalTreeItemType> { IntervalTreeItemType.Epoch, IntervalTreeItemType.EpochesInProbe, IntervalTreeItemType.AllEpoches });
                        }
                        if (it.ItemType == IntervalTreeItemType.Epoch)
                        {
                            if (node.Checked == false)
                                ToggleParent(node.Parent, false);
                            UntoggleAllExcept(new List<IntervalTreeItemType> { IntervalTreeItemType.Epoch, IntervalTreeItemType.EpochesInProbe, IntervalTreeItemType.AllEpoches });
                        }
                        if (it.ItemType == IntervalTreeItemType.AllProbes)
                        {
                            ToggleAll(node.Nodes, node.Checked);
                            UntoggleAllExcept(new List<IntervalTreeItemType> { IntervalTreeItemType.Probe, IntervalTreeItemType.AllProbes });
                        }
                        if (it.ItemType == IntervalTreeItemType.Probe)
                        {
                            if (node.Checked == false)
                                ToggleParent(node.Parent, false);
                            UntoggleAllExcept(new List<IntervalTreeItemType> { IntervalTreeItemType.Probe, IntervalTreeItemType.AllProbes });
                        }
                        if ((it.ItemType == IntervalTreeItemType.Screen) ||
                            (it.ItemType == IntervalTreeItemType.Markers) ||
                            (it.ItemType == IntervalTreeItemType.Entire))
                        {
                            UntoggleAllExcept(it.ItemType);
                        }
                    }
                }
            }
            finally
            {
                this.UpdatingControls = false;
            }
        }




        /// <summary>
        /// A click on the label text toggles the check, just as a click on the box does. The change
        /// then goes through OnBeforeCheck and OnAfterCheck.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            if (UpdatingControls)
                return;
            TreeViewHitTestInfo hi = this.HitTest(e.Location);
            if (hi.Location == TreeViewHitTestLocations.Label)
            {
                e.Node.Checked = !e.Node.Checked;
            }
        }



        /// <summary>
        /// Saves whether a top-level group is open into IntervalPrefs, so the next Populate
        /// restores it. Rows of other types are ignored. It relies on Populate having set
        /// IntervalPrefs.
        /// </summary>
        void CheckExpandState(TreeNode node)
        {
            IntervalTreeItem ti = (IntervalTreeItem)node.Tag;
            switch (ti.ItemType)
            {
                case IntervalTreeItemType.AllProbes:
                    IntervalPrefs.ProbesExpanded = node.IsExpanded;
                    break;
                case IntervalTreeItemType.AllEpoches:
                    IntervalPrefs.EpochesExpanded = node.IsExpanded;
                    break;
                case IntervalTreeItemType.Others:
                    IntervalPrefs.OtherExpanded = node.IsExpanded;
                    break;
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            if (UpdatingControls)
                return;
            CheckExpandState(e.Node);
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            if (UpdatingControls)
                return;
            CheckExpandState(e.Node);
        }

        /// <summary>
        /// Blocks only attempts to check a node that is not checkable in the current mode, such as
        /// a group in single mode or a placeholder row. Unchecking is always allowed.
        /// </summary>
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            if (UpdatingControls)
                return;
            IntervalTreeItem it = (IntervalTreeItem)e.Node.Tag;
            if ((it != null) && (!e.Node.Checked))
            {
                if (!it.IsCheckable(MultipleCheckEnabled))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs the selection rules only for user changes; changes made while UpdatingControls is
        /// set are skipped.
        /// </summary>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            if (UpdatingControls)
                return;

            ProcessToggle(e.Node);
        }

        /// <summary>
        /// Each node fills its own bounds in OnDrawNode, so the background paint is skipped.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // do NOT handle background here!
            return;
        }

        /// <summary>
        /// Draws the whole row by hand: background, then the expand glyph, then the check box when
        /// the item is checkable, then the label. Each element starts further right as left grows.
        /// </summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (UpdatingControls)
                return;

            // Nodes with zero-width bounds, such as nodes not currently visible, are skipped.
            if (e.Bounds.Width == 0)
                return;

            ChoiceTreeItem t = (ChoiceTreeItem)e.Node.Tag;
            if (t == null)
                return;
            // Centers a 13-pixel image vertically: half the row height minus about half of 13.
            // With a 20-pixel row this is 10 - 6 - 1 = 3, so the image spans pixels 3 to 16.
            int baseLine = e.Bounds.Height / 2 - 6 - 1;
            int left = 0;
            // Indents 19 pixels per level, so a level-2 epoch starts 38 pixels in.
            left += e.Node.Level * 19;

            // fill the background
            using (SolidBrush backBrush = new SolidBrush(SystemColors.Window))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }

            // Draw node expand/collapse image
            if ((e.Node.Nodes != null) && (e.Node.Nodes.Count > 0))
            {
                {
                    // get plus/minus image index
                    int imgCenter = 22;
                    // Centers the glyph within a 22-pixel slot: 22 / 2 - 6 - 1 = 4 pixels from the
                    // slot's left edge.
                    int imgBaseLine = imgCenter / 2 - 6 - 1;
                    // Slot 5 is the collapsed glyph and slot 4 the expanded one, as GetImageList
                    // loads them.
                    int imgIndex = 5;
                    if (e.Node.IsExpanded)
                    { imgIndex = 4; ; }

                    this.StateImageList.Draw(e.Graphics, e.Bounds.Left + left + imgBaseLine, e.Bounds.Top + baseLine, imgIndex);
                }
            }
            // The 22-pixel glyph column is reserved on every row, so text lines up whether or not
            // the node has children.
            left += 22;


            if (t.IsCheckable(MultipleCheckEnabled))
            {
                // Picks slot 0 or 2 for unchecked or checked, and slot 1 or 3 when the row is hot.
                // Those slots hold the images GetImageList took from the skin's disabled states.
                int stateIndex = 0;
                int stateWidth = 22;
                if ((e.State & TreeNodeStates.Hot) > 0)
                {
                    if (e.Node.Checked)
                        stateIndex = 3;
                    else
                        stateIndex = 1;

                }
                else
                {
                    if (e.Node.Checked)
                        stateIndex = 2;
                    else
                        stateIndex = 0;
                }
                this.StateImageList.Draw(e.Graphics, e.Bounds.Left + left, e.Bounds.Top + baseLine, 13, 13, stateIndex);
                // The 13-pixel box plus 3 pixels of spacing comes before the text.
                left += 16;
            }

            string str = e.Node.Text;

            Color foreColor = SystemColors.WindowText;

            // Placeholder rows and a disabled control draw their labels in the system gray text
            // color.
            if (t.Grayed || !this.Enabled)
                foreColor = SystemColors.GrayText;
            using (SolidBrush textBrush = new SolidBrush(foreColor))
            {
                // Labels built as "name;  details" draw the name in the normal color and the
                // details right after it in VeryGrayTextColor. Only the first two ';' segments are
                // drawn.
                string[] strs = str.Split(';');
                if (strs.Length > 1)
                {

                    // Each part is measured with a width limit of 300 so the second part can start
                    // where the first one ends.
                    SizeF s1 = e.Graphics.MeasureString(strs[0], this.Font, 300, sf);
                    Rectangle r1 = new Rectangle(e.Bounds.Left + left, e.Bounds.Top, (int)s1.Width, e.Bounds.Height);
                    e.Graphics.DrawString(strs[0], this.Font, textBrush, r1, sf);

                    using (SolidBrush Brush2 = new SolidBrush(VeryGrayTextColor))
                    {
                        SizeF s2 = e.Graphics.MeasureString(strs[1], this.Font, 300, sf);
                        Rectangle r2 = new Rectangle(e.Bounds.Left + left + r1.Width, e.Bounds.Top, (int)s2.Width, e.Bounds.Height);
                        e.Graphics.DrawString(strs[1], this.Font, Brush2, r2, sf);
                    }
                }
                else
                {
                    Rectangle r = new Rectangle(e.Bounds.Left + left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
                    e.Graphics.DrawString(str, this.Font, textBrush, r, sf);
                }
            }
        }

        /// <summary>
        /// Once the native handle exists, it sends a message to the tree view; any exception from
        /// that call is ignored.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // enable double buffering of the tree view
            try
            {
                Win32.SendMessage(Handle, (uint)4396, (uint)4, (uint)4);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the first checked node in depth-first order. The group types AllProbes,
        /// AllEpoches and EpochesInProbe are skipped as candidates, but their children are still
        /// searched. Returns null when nothing qualifies.
        /// </summary>
        TreeNode GetFirstChecked(TreeNodeCollection coll)
        {
            if (coll != null)
            {
                foreach (TreeNode node in coll)
                {
                    IntervalTreeItem oc = node.Tag as IntervalTreeItem;
                    if (oc != null)
                    {
                        if ((oc.ItemType != IntervalTreeItemType.AllProbes) &&
                             (oc.ItemType != IntervalTreeItemType.AllEpoches) &&
                             (oc.ItemType != IntervalTreeItemType.EpochesInProbe)
                           )
                        {
                            if (node.Checked)
                                return node;
                        }
                    }
                    TreeNode child = GetFirstChecked(node.Nodes);
                    if (child != null)
                        return child;

                }

            }
            return null;
        }
        /// <summary>
        /// Adjusts the checks from outside. Null checks every Entire row and clears all others.
        /// True keeps only the first checked non-group node and clears the rest. False leaves the
        /// checks as they are. Each case ends by repainting.
        /// </summary>
        public void UpdateStates(bool? Untoggle)
        {
            if (!Untoggle.HasValue)
            { UntoggleAllExcept(IntervalTreeItemType.Entire, true); }
            else if (Untoggle == true)
            {
                TreeNode node = GetFirstChecked(Nodes);
                if (node != null)
                    this.UntoggleAllExcept(Nodes, node);
            }
            this.Refresh();
        }


        /// <summary>
        /// Checks every node of itemType and clears all nodes of other types across the whole tree.
        /// </summary>
        public void UpdateState(IntervalTreeItemType itemType, bool State)
        {
            ToggleAllExcept(Nodes, itemType, false, true);
        }


    }
}
