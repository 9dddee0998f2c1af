/*
 * Lets the user pick one processing type from an image gallery and one interval from an interval
 * tree, then stores both choices. Setup must be called before the dialog is shown. It copies the
 * interval preferences, checks the stored processing type, fills the gallery and the tree, and
 * selects the matching gallery item. Clicking a gallery item updates ActiveProcessingType. When
 * the dialog closes with OK, SaveParameters writes the chosen occurrences into the copied
 * preferences and the processing type into Config; if nothing is selected, the close is cancelled.
 * Afterwards callers read the results through GetOccurrenceList and IntervalPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.EEG9.Controls;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System.ComponentModel;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Elegant.Ui;

namespace Ralvidor.EEG9.Dialogs
{
    partial class ComputerWizardDlgEx : Form
    {
        /// <summary>
        /// Built in CreateContents and docked inside panelTreeView, so it exists before Setup
        /// populates it.
        /// </summary>
        private IntervalTreeView Tree;
        /// <summary>
        /// Stays null until SaveParameters runs, so GetOccurrenceList returns null after Cancel.
        /// </summary>
        private List<Occurrence> occList;
        private Session              session;
        /// <summary>
        /// The Mapping default only holds until Setup replaces it with the configured value.
        /// </summary>
        private ProcessingType       ActiveProcessingType = ProcessingType.Mapping;
        /// <summary>
        /// Re-entrancy guard: UpdateButtons sets SelectedItem, which raises SelectedItemChanged,
        /// and the handler returns early while this flag is set.
        /// </summary>
        private bool                 UpdatingButtons;
        /// <summary>
        /// Gallery data source: filled by Populate and cleaned up in FormClosing.
        /// </summary>
        private BindingList<GalleryValue<ProcessingType>> ProcessingsGallerySource = new BindingList<GalleryValue<ProcessingType>>() 
        { 
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };

        public ComputerWizardDlgEx()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because it adds the tree to panelTreeView, which
            // the designer creates.
            CreateContents();

            galleryProcessings.DataSource = ProcessingsGallerySource;
            galleryProcessings.ItemCategoryNamePropertyName = nameof(GalleryValue<ProcessingType>.Category);
            galleryProcessings.ItemTooltipTextPropertyName = nameof(GalleryValue<ProcessingType>.UserValue);
        }

        private void CreateContents()
        {
            try
            {
                // Layout is suspended while the docked tree is added; the finally block resumes it
                // even if construction throws.
                SuspendLayout();
                tableLayoutPanel.SuspendLayout();

                Tree = new IntervalTreeView();
                Tree.Dock = DockStyle.Fill;
                Tree.Margin = new Padding(0);
                panelTreeView.Controls.Add(Tree);
            }
            finally
            {
                tableLayoutPanel.ResumeLayout();
                ResumeLayout();
            }
        }

        public List<Occurrence> GetOccurrenceList()
        {
            return occList;
        }

        private void ComputerWizardDlg_Load(object sender, EventArgs e)
        {
            // Restores window bounds saved under the Processing key; FormClosing stores them under
            // the same key.
            Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, WindowsBoundsType.Processing, SizingAndSpacing.systemScaleFactor);
        }

        public IntervalPreferences IntervalPrefs { get; private set; }

        public void Setup(Session session, IntervalPreferences IntervalPrefs)
        {
            this.session = session;
            // The dialog edits a clone, so the caller's preferences object is never changed; the
            // edited copy is exposed through the IntervalPrefs property.
            this.IntervalPrefs = IntervalPrefs.Clone() as IntervalPreferences;
            ActiveProcessingType = Config.Data.ProcCalcPar.ActiveProcessingType;
            // Any stored type outside the six the gallery can show falls back to Measure, so
            // UpdateButtons looks for an item that can exist.
            if (ActiveProcessingType != ProcessingType.Measure &&
                ActiveProcessingType != ProcessingType.Spectrum &&
                ActiveProcessingType != ProcessingType.Indice   &&
                ActiveProcessingType != ProcessingType.Mapping  && 
                ActiveProcessingType != ProcessingType.Coherence &&
                ActiveProcessingType != ProcessingType.Correlation) 
            {
                ActiveProcessingType = ProcessingType.Measure;
            }

            // Must precede UpdateButtons, which looks up the selection in the filled source.
            Populate();

            IntervalChoiceTreeOptions intervalflags = IntervalChoiceTreeOptions.ShowListSelectionOptions |
                                IntervalChoiceTreeOptions.ListSelectionAvailable |
                                IntervalChoiceTreeOptions.ShowOccurrence |
                                IntervalChoiceTreeOptions.OccurrenceSelectionAvailable;

            // Only one interval can be chosen, while list and occurrence selection are both shown
            // and enabled.
            Tree.IntervalPossibilities = IntervalSelectionPossibilities.SingleInterval;
            Tree.Populate(session, this.IntervalPrefs, intervalflags);

            TuneView();
            UpdateButtons();
            // Resets any result left from an earlier run, so FormClosing saves only after OK is
            // pressed again.
            DialogResult = DialogResult.None;
        }

        private void TuneView()
        {
            Localize();
            BackColor = Skin.GetPanelBackColor();
        }

        private void Localize()
        {
            Text = Strings.ComputerWizardDlg_Caption;
            labelHeader.Text = Strings.ComputerWizardDlg_Header;
            buttonOK.Text = CommonStrings.Common_OK;
            buttonCancel.Text = CommonStrings.Common_Cancel;

            separatorAnalysisSelection.Text = Strings.ComputerWizardDlg_separatorAnalysysSelection;
            // Invalidate repaints the separator so the new caption is drawn.
            separatorAnalysisSelection.Invalidate();

            separatorIntervalSelection.Text = Strings.ComputerWizardDlg_separatorInternvalSelection;
            separatorIntervalSelection.Invalidate();
        }

        private void Populate()
        {
            // Adds one gallery item per configured processing type. A type with no case in the
            // switch leaves caption null and is skipped. Each item gets its own clone of the
            // resource image.
            ProcessingsGallerySource.Populate(() =>
            {
                foreach (var typeValue in Config.Data.ProcCalcPar.ProcessingTypeList)
                {
                    var pros = typeValue.ProcType;
                    string caption = null;
                    Image image = null;
                    switch (pros)
                    {
                        case ProcessingType.Measure:
                            caption = Strings.Ribbon_ButtonEEGMeasure_Text;
                            image = Properties.Resources.ProcMeasure_32;
                            break;

                        case ProcessingType.Spectrum:
                            caption = Strings.Ribbon_ButtonEEGSpectrum_Text;
                            image = Properties.Resources.ProcSpectrum_32;
                            break;

                        case ProcessingType.Correlation:
                            caption = Strings.Ribbon_ButtonEEGCorrelation_Text;
                            image = Properties.Resources.ProcCorrelation_32;
                            break;

                        case ProcessingType.Coherence:
                            caption = Strings.Ribbon_ButtonEEGCoherence_Text;
                            image = Properties.Resources.ProcCoherence_32;
                            break;

                        case ProcessingType.Indice:
                            caption = Strings.Ribbon_ButtonEEGIndice_Text;
                            image = Properties.Resources.ProcIndice_32;
                            break;

                        case ProcessingType.Mapping:
                            caption = Strings.Ribbon_ButtonEEGMapping_Text;
                            image = Properties.Resources.ProcMapping_32;
                            break;
                    }

                    if (caption != null)
                    {
                        ProcessingsGallerySource.Add(new GalleryValue<ProcessingType>(pros, caption, (Image)image.Clone()));
                    }
                }
            }, true);

            // Resets the item width to the designer's value after repopulating.
            galleryProcessings.ItemWidth = 270;
        }

        private void UpdateButtons()
        {
            if (UpdatingButtons) 
                return;

            try
            {
                UpdatingButtons = true;

                // Picks the item matching ActiveProcessingType, otherwise the first item, or null
                // if the list is empty. Example: if the active type is Coherence but the list
                // holds only Measure and Spectrum, Measure is shown, and ActiveProcessingType
                // stays Coherence because the handler is suppressed.
                var selected = ProcessingsGallerySource.FirstOrDefault(x => x.Value == ActiveProcessingType) ?? ProcessingsGallerySource.FirstOrDefault();
                galleryProcessings.SelectedItem = selected;
                galleryProcessings.Invalidate();
            }
            finally
            {
                UpdatingButtons = false;
            }
        }

        private void galleryProcessings_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (UpdatingButtons)
                return;

            GalleryValue<ProcessingType> selected = galleryProcessings.SelectedItem as GalleryValue<ProcessingType>;
            // Called only for user clicks, because programmatic selection is filtered out by the
            // guard above.
            ActiveProcessingType = selected.Value;
        }

        private void ComputerWizardDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the OK path saves. A failed save cancels the close and returns early, so the
            // window bounds are not stored and the gallery source is not cleaned up while the
            // dialog stays open.
            if (DialogResult == DialogResult.OK)
            {
                if (!SaveParameters())
                {
                    e.Cancel = true;
                   return;
                }
            }

            // Runs after Cancel and after a successful OK.
            Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, WindowsBoundsType.Processing);

            ProcessingsGallerySource.CleanUp(true);
        }

        private void galleryProcessings_SizeChanged(object sender, EventArgs e)
        {
            // Recomputes the item width so items follow the gallery's new size.
            GalleryExt.SetGalleryItemWidth(galleryProcessings);
        }


        private bool SaveParameters()
        {
            // Read on every OK attempt, so occList reflects the latest tree state even when the
            // save fails.
            occList                      = Tree.GetOccurrenceList();

            IntervalPrefs.PrefferedIntervalSelection = Tree.SelectionMode;
            // Cleared first so a stale selection is never kept alongside new data.
            IntervalPrefs.OccSelectionList           = null;
            if (occList != null && occList.Count > 0)
            {
                IntervalPrefs.OccSelectionList = new List<OccurrenceSelection>();
                foreach (Occurrence occ in occList)
                {
                    GraphicOccurrence g = occ as GraphicOccurrence;
                    // Graphic occurrences are stored under their Text and all other occurrences
                    // under their Name; tail offsets are copied when a tail exists.
                    string            s = g == null ? occ.Name : g.Text;
                    var               o = new OccurrenceSelection(occ.GlobalType, s, occ.ExpandedOffset);
                    if (occ.Tail != null)
                    {
                        o.ExpandedOffsetStart = occ.Tail.ExpandedOffsetStart;
                        o.ExpandedOffsetStop  = occ.Tail.ExpandedOffsetStop;
                    }
                    IntervalPrefs.OccSelectionList.Add(o);
                }
            }
            else
            {
                // A null or empty selection shows an error and returns false, leaving the Config
                // processing type untouched.
                MBox.Show(Strings.ExportWizard_Msg_NoInterval, "", SystemIcons.Error);
                return false;
            }


            // Written only after a successful save, so a cancelled dialog never changes the
            // configured processing type.
            Config.Data.ProcCalcPar.ActiveProcessingType = ActiveProcessingType;
            return true;
        }
    }
}
