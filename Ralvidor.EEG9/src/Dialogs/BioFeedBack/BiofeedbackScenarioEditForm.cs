/*
 * Edits the list of biofeedback scenario programs and the session's smoothing factor in one
 * dialog. Setup stores the manager and the accept callback, scales and localizes the form, and
 * decides from the scenario manager's state whether scenarios may be edited at all. It then builds
 * one template per BFB program from Program.ScenarioProgList, keeps them in TemplateLabrary, and
 * mirrors them into TemplatesGallerySource, whose order is the display order. The control handlers
 * write into the selected template, and the UpdatingControls flag stops them from reacting while
 * the code fills the controls itself. OK and Apply run ApplySettings, which writes the inverted
 * slider value to the session. When editing is allowed, it also saves every template as XML in
 * gallery order, deletes the files of removed templates, rescans the global list, invokes the
 * callback and refreshes the control panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Elegant.Ui;
using MessageBox = System.Windows.Forms.MessageBox;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.EEG9.BioFeedback;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Properties;
using Ralvidor.Parameters;
using WeifenLuo.WinFormsUI.Docking;
using System.Timers;
using NLog;

namespace Ralvidor.EEG9.Dialogs.BioFeedBack
{
    public partial class BiofeedbackScenarioEditForm : Form
    {
        /// <summary>
        /// Used by SavePrograms to record a template that failed to save.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set only by Setup. SetupScenarios, SetupSlider and ApplySettings all dereference it, so
        /// Setup has to run before the dialog is used.
        /// </summary>
        BioFeedbackManager bfbMan;
        /// <summary>
        /// Invoked at the end of every ApplySettings, after the programs are saved; it may be null.
        /// </summary>
        Action AcceptAction;
        /// <summary>
        /// Keeps the DPI scaling in TuneView to a single pass if Setup is called more than once on
        /// the same form.
        /// </summary>
        bool PageScaled = false;
        /// <summary>
        /// True only when the scenario manager is Idle, Complete or Stop. When it is false, the
        /// editing controls are disabled, and ApplySettings neither saves programs nor refreshes
        /// the control panel.
        /// </summary>
        bool ScenarioControlsEnabled = true;
        /// <summary>
        /// The template that the numeric and Beep handlers write into. It follows the gallery
        /// selection and is null when nothing is selected.
        /// </summary>
        BFBScenarioTemplate currentTemplateItem = null;
        /// <summary>
        /// Master list of editable templates, with the manual entry left out. The gallery is always
        /// rebuilt from this list ordered by Rating.
        /// </summary>
        List<BFBScenarioTemplate> TemplateLabrary = new List<BFBScenarioTemplate>();
        /// <summary>
        /// Holds the manual placeholder followed by the BFB programs found. InitSources appends to
        /// it on every call.
        /// </summary>
        List<ScenarioProgram> BfbScenarioProgList = new List<ScenarioProgram>();
        /// <summary>
        /// Templates removed in this dialog. Their files are deleted on the next SavePrograms call,
        /// and the list is then emptied.
        /// </summary>
        List<BFBScenarioTemplate> toDelete = new List<BFBScenarioTemplate>();
        /// <summary>
        /// Set while code assigns control values, so that the change handlers return early. Without
        /// it, filling the controls would write the same values back and mark the template as
        /// edited.
        /// </summary>
        bool UpdatingControls;
        /// <summary>
        /// Data source of the gallery. Its item order is the visible order and becomes each
        /// template's Rating on save.
        /// </summary>
        private BindingList<GalleryValue<BFBScenarioTemplate>> TemplatesGallerySource = new BindingList<GalleryValue<BFBScenarioTemplate>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };

        /// <summary>
        /// Builds the designer controls and then overrides a few designer settings; they must run
        /// after InitializeComponent, or the designer values would win.
        /// </summary>
        internal BiofeedbackScenarioEditForm()
        {
            InitializeComponent();
            
            // удаляем чекбокс
            checkBox1.Visible = false;
                        
            AutoScroll = false;
            AutoSize = false;
            // Replaces the designer's 600x500 minimum with a smaller one.
            MinimumSize = new Size(500, 450);
        }

        public void Destroy()
        {

        }

        /// <summary>
        /// Always returns true. The order matters: ScenarioControlsEnabled must be known before
        /// SetupScenarios, because UpdateControls reads it. SetupSlider must run before UpdateView,
        /// because the value label is derived from the slider position.
        /// </summary>
        internal bool Setup(BioFeedbackManager bfbMan, Action AcceptAction)
        {
            this.bfbMan = bfbMan;
            this.AcceptAction = AcceptAction;
            TuneView();

            ScenarioControlsEnabled = bfbMan.bfbScenarioManager.State == ScenarioState.Idle || 
                bfbMan.bfbScenarioManager.State == ScenarioState.Complete || 
                bfbMan.bfbScenarioManager.State == ScenarioState.Stop;

            SetupScenarios();
            SetupSlider();
            UpdateView();

            // Clears any result left on the form, so that showing it does not start with a pending
            // OK or Cancel.
            DialogResult = DialogResult.None;

            return true;
        }

        /// <summary>
        /// Refreshes the smoothing value label and keeps the resting-for-calibration checkbox
        /// hidden, whatever the designer set.
        /// </summary>
        void UpdateView()
        {
            UpdateSliderSelection();
            checkBoxUseRestForCalibration.Visible = false;
        }

        /// <summary>
        /// Layout stays suspended while the form is scaled, localized and resized. The finally
        /// block resumes it even if one of these steps throws.
        /// </summary>
        void TuneView()
        {
            try
            {
                SuspendLayout();

                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }

                Localize();

                tableLayoutPanelButtons.BackColor = Color.Transparent;
                // The button strip is made transparent so that the skin colour set on the form
                // shows through it.
                this.BackColor = Skin.GetPanelBackColor();

                ResizeControls();
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Replaces the designer's fixed item height of 40 with 36 scaled by the system factor. For
        /// example, a factor of 1.5 gives 54 pixels.
        /// </summary>
        void ResizeControls()
        {
            galleryTemplates.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);

            SizingAndSpacing.SetCheckBoxWidth(this.checkBoxUseRestForCalibration);
        }

        /// <summary>
        /// Replaces the designer placeholder texts with resource strings. Screen tips exist only
        /// here, so calling it is what gives the controls their hints.
        /// </summary>
        void Localize()
        {
            Text = Strings.BiofeedbackScenarioEditForm_Title;

            labelCaption.Text = Strings.BiofeedbackScenarioEditForm_LabelCaption;
            separatorScenarios.Text = Strings.BiofeedbackScenarioEditForm_SeparatorScenarios;
            separatorParameters.Text = Strings.BiofeedbackScenarioEditForm_SeparatorParameters;
            separatorAdditionalSettings.Text = Strings.BiofeedbackScenarioEditForm_separatorAdvanced;

            labelScenarioName.Text = Strings.ApplicationOptionsDlg_labelName;
            labelScenarioIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;

            labelCalibration.Text = Strings.BiofeedbackScenarioEditForm_LabelCalibration;
            numericCalibration.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_SpinCalibration_Tip;
            labelTraining.Text = Strings.BiofeedbackScenarioEditForm_LabelTraining;
            numericTraining.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_SpinTraining_Tip;

            labelResting.Text = Strings.BiofeedbackScenarioEditForm_LabelResting;
            numericResting.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_SpinResting_Tip;
            labelEntriesCount.Text = Strings.BiofeedbackScenarioEditForm_LabelEntriesCount;
            numericEntriesCount.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_SpinCount_Tip;
            checkBoxBeep.Text = Strings.BiofeedbackScenarioEditForm_CheckBoxBeep_Text;
            checkBoxBeep.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_CheckBoxBeep_Tip;
            this.textBoxName.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_textBoxName_Tip;

            labelSmoothFactor.Text = Strings.BioProtocolDlg_labelSmoothFactor_Text;
            // The chained assignment gives the slider and its label the same tip text.
            sliderSmooth.ScreenTip.Text = labelSmoothFactor.ScreenTip.Text = Strings.BioProtocolDlg_labelSmoothFactor_Tip;
            sliderSmooth.NextButtonScreenTipData.Text = Strings.BioProtocolDlg_labelSmoothFactor_Next_Tip;
            sliderSmooth.PreviousButtonScreenTipData.Text = Strings.BioProtocolDlg_labelSmoothFactor_Prev_Tip;

            buttonAddScenario.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_ButtonAdd_Tip;
            buttonCopyScenario.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_ButtonDublicate_Tip;
            buttonDownScenario.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_buttonDown_Tip;
            buttonUpScenario.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_buttonUp_Tip;
            buttonDeleteScenario.ScreenTip.Text = Strings.BiofeedbackScenarioEditForm_buttonDelete_Tip;

            buttonOK.Text = Ralvidor.CommonData.CommonStrings.Common_OK;
            buttonCancel.Text = Ralvidor.CommonData.CommonStrings.Common_Cancel;
            buttonApply.Text = Ralvidor.CommonData.CommonStrings.Common_Apply;
        }

        /// <summary>
        /// The slider is inverted: the stored smoothing factor is Maximum minus the slider value.
        /// For example, a slider at 7000 of 10000 stores 3000. The protocol is updated only when
        /// the session has BFB parameters, but AdjustSmoothFactor is called in every case. Programs
        /// are saved before AcceptAction runs, so the callback already sees the rescanned program
        /// list.
        /// </summary>
        void ApplySettings()
        {
            int sliderValue = sliderSmooth.Maximum - sliderSmooth.Value;

            if (bfbMan.BoundSession.BFBParameters != null)
            {
                bfbMan.BoundSession.BFBParameters.Protocol.SetSmoothFactor(0, true, (int)(sliderValue));
            }

            // Adjust smoothing parameters 

            bfbMan.AdjustSmoothFactor(sliderValue, bfbMan.BoundSession.Parameters.MasterSamplingFrequency);

            if (ScenarioControlsEnabled)
                SavePrograms();

            // invoke action
            if (AcceptAction != null)
                AcceptAction();

            if (ScenarioControlsEnabled)
            {
                // The control panel is refreshed only when it is currently shown, because the form
                // object is fetched regardless.
                BioFeedbackControlForm fChart = bfbMan.docForm.GetDockableForm<BioFeedbackControlForm>(ContentType.BFBControlPanel);
                if (bfbMan.docForm.IsContentShowed(fChart))
                    fChart.UpdateAfterScenarioSettinsChanged();
            }
        }
        
        /// <summary>
        /// Walks the gallery in display order, so each template's saved Rating equals its position.
        /// Every template is rewritten, whether or not it was edited. The target file comes from
        /// the linked program, or from SourceFileName when there is none. A template with no file
        /// yet gets a new one under ScenarioProgsPath. A failure on one template is shown and
        /// logged, and the loop continues with the next.
        /// </summary>
        void SavePrograms()
        {
            int index = 0;

            foreach (GalleryValue<BFBScenarioTemplate> galVal in TemplatesGallerySource)
            {
                BFBScenarioTemplate tmp = galVal.Value;
                if (tmp != null) 
                {
                    try
                    {
                        string fname = "";

                        ScenarioProgram internalProg = tmp.LinkedProg;
                        if (internalProg != null)
                        {
                            fname = internalProg.GetFullFileName(".xml");
                        }
                        else
                        {
                            // A scenario saved before in this dialog keeps the file it wrote.
                            fname = tmp.SourceFileName;
                        }
                            
                        // Assigned before CreateProgram, which copies Rating into the program
                        // parameters.
                        tmp.Rating = index;
                        ScenarioProgram newProg = tmp.CreateProgram();

                        string progName = newProg.Parameters.Name;

                        if (string.IsNullOrEmpty(fname))
                        {
                            // Invalid file name characters are split out and replaced by
                            // underscores, and the template Id is appended in 32-digit hex. For
                            // example, "Alpha:Beta" becomes "Alpha_Beta_<id>.xml", so two
                            // templates with the same name still get distinct files.
                            string newFileName = string.Join("_", progName.Split(Path.GetInvalidFileNameChars())) + "_" + tmp.Id.ToString("N") + ".xml";

                            fname = Path.Combine(PathParameters.ScenarioProgsPath, newFileName);
                            // Remembered so that a second Apply in the same session writes to the
                            // same file instead of creating another one.
                            tmp.SourceFileName = fname;
                        }

                        // serialize system scenario 
                        XmlSerializer xs = XmlSerializerService.GetXmlSerializer<ScenarioProgram>();
                        // FileMode.Create replaces any existing file with the newly serialized
                        // program.
                        using (SafeFileStream fs = new SafeFileStream(fname, FileMode.Create, FileAccess.Write, false))
                        {
                            xs.Serialize(fs.Stream, newProg);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                        logger.Error(e);
                    }
                }

                // Incremented even for null or failed entries, so the ratings of later templates
                // still match their gallery positions.
                index++;
            }

            if (toDelete.Count > 0)
            {
                foreach (BFBScenarioTemplate template in toDelete)
                {
                    ScenarioProgram pgm = template.LinkedProg;
                    if (template.IsDeleted)
                    {
                        // The path comes from the linked program, or from SourceFileName for
                        // templates that were only saved in this dialog. A file that is already
                        // gone is skipped.
                        string fool_file_name = pgm != null ? pgm.GetFullFileName(".xml") : template.SourceFileName;
                        if (File.Exists(fool_file_name))
                        {
                            File.Delete(fool_file_name);
                        }
                    }
                }
            }

            toDelete.Clear();

            // Rescans the global program list so that it reflects the files just written and
            // deleted.
            Program.ScenarioProgList.Rescan();
        }
        
        /// <summary>
        /// Applies the settings and then closes the form. The button's DialogResult is OK, so a
        /// modal caller receives OK.
        /// </summary>
        void buttonOK_Click(object sender, EventArgs e)
        {
            ApplySettings();
            Close();
        }

        void buttonApply_Click(object sender, EventArgs e)
        {
            ApplySettings();
        }

        /// <summary>
        /// Restores the saved window bounds, falling back to 900x650 adjusted by the system scale
        /// factor.
        /// </summary>
        void BiofeedbackScenarioEditForm_Load(object sender, EventArgs e)
        {
            Rectangle defBounds = new Rectangle(0, 0, 900, 650);
            Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, WindowsBoundsType.BiofeedbackScenarioEditForm, defBounds,
                SizingAndSpacing.systemScaleFactor);
        }

        /// <summary>
        /// Stores the window bounds before the gallery source is cleaned up.
        /// </summary>
        void BiofeedbackScenarioEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, WindowsBoundsType.BiofeedbackScenarioEditForm, false);
            TemplatesGallerySource.CleanUp(true);
        }

        /// <summary>
        /// Binds the gallery to TemplatesGallerySource and uses the UserValue (the name) as the
        /// tooltip. Item widths are recomputed whenever the gallery is resized. The selection
        /// handler is attached inside the UpdatingControls block, so the selection made during
        /// setup does not run it. UpdateControls is then called directly, once, for the chosen
        /// template.
        /// </summary>
        void SetupScenarios()
        {
            galleryTemplates.SetStyle(ControlStyles.Selectable, false);
            galleryTemplates.DataSource = TemplatesGallerySource;
            galleryTemplates.ItemTooltipTextPropertyName = "UserValue";
            galleryTemplates.DrawItem += galleryTemplates_DrawItem;
            galleryTemplates.SizeChanged += (object o, EventArgs a) =>
            {
                GalleryExt.SetGalleryItemWidth(galleryTemplates);
            };

            try
            {
                UpdatingControls = true;
                galleryTemplates.SelectedItemChanged += galleryTemplates_SelectedItemChanged;

                InitSources();

                // If InitSources found no template for the running program, the first gallery item
                // is selected instead; with an empty gallery, nothing is selected.
                if (currentTemplateItem == null)
                {
                    var defaultScenario = TemplatesGallerySource.FirstOrDefault();
                    if (defaultScenario != null)
                        currentTemplateItem = defaultScenario.Value;
                }

                GalleryValue<BFBScenarioTemplate> bfgVal = TemplatesGallerySource.FirstOrDefault(x => x.Value == currentTemplateItem);

                UpdateTemplateIndex(bfgVal);
                galleryTemplates.SelectedItem = bfgVal;
            }
            finally
            {
                UpdatingControls = false;
            }

            UpdateControls(currentTemplateItem);
            GalleryExt.SetGalleryItemWidth(galleryTemplates);
        }

        /// <summary>
        /// Resets the selection and rebuilds the program list and the templates. The manual
        /// placeholder is always first in BfbScenarioProgList. Stored programs with the "manual"
        /// service ID are skipped, so only the placeholder represents it. No template is made for
        /// it, so it never appears in the gallery. The template whose CompactFileName matches the
        /// scenario manager's current program becomes the preselected one.
        /// </summary>
        public void InitSources()
        {
            ScenarioProgram manualProg = new ScenarioProgram() 
            {
                Parameters = new LibraryItemParameters() 
                { 
                    Name = Strings.NavigationBar_galleryScenarioMode_Manual,
                    ServiceID = "manual" 
                } 
            };

            BfbScenarioProgList.Add(manualProg);

            // Fetch scenario programs
            foreach (ScenarioProgram prog in Program.ScenarioProgList)
            {
                if (prog.ProgramType == ScenarioProgramType.BFB)
                {
                    if (prog.Parameters.ServiceID != "manual")
                        BfbScenarioProgList.Add(prog);
                }
            }

            currentTemplateItem = null;
            foreach (ScenarioProgram prog in BfbScenarioProgList)
            {
                // Skip manual scenario
                if (prog.Parameters.ServiceID != "manual")
                {
                    BFBScenarioTemplate t = BFBScenarioTemplate.CreateFromProgram(prog);
                    TemplateLabrary.Add(t);

                    // Select current scenario program
                    if (bfbMan.bfbScenarioManager.CurrentProgram != null &&
                        prog.Parameters.CompactFileName == bfbMan.bfbScenarioManager.CurrentProgram.Parameters.CompactFileName)
                    {
                        currentTemplateItem = t;
                    }
                }
            }

            UpdateGallerySource();
        }

        /// <summary>
        /// Rebuilds the whole gallery from TemplateLabrary sorted by Rating. Ratings are first taken
        /// from the current gallery order, so positions changed with Up/Down are kept.
        /// </summary>
        private void UpdateGallerySource()
        {
            for (int i = 0; i < TemplatesGallerySource.Count; i++)
                TemplatesGallerySource[i].Value.Rating = i;

            TemplatesGallerySource.Clear();

            var src = TemplateLabrary.OrderBy(t => t.Rating);

            foreach (var t in src)
            {
                // Pins the thumbnail resolution to 96 dpi so that the gallery draws it unscaled.
                string name = t.Name;
                Image thumb = t.Thumbnail;
                if (thumb != null)
                {
                    // explicit set resolution to prevent image scaling
                    Bitmap bmp = thumb as Bitmap;
                    bmp.SetResolution(96, 96);
                }

                // The name is passed as the UserValue, which the tooltip and
                // galleryTemplates_DrawItem display.
                this.TemplatesGallerySource.Add(new GalleryValue<BFBScenarioTemplate>(t, name, thumb, null, null, GalleryValueFlags.NameAsUserValue));
            }
        }

        /// <summary>
        /// The new name is numbered with the gallery count taken before the add, so a list of 3
        /// items gives "&lt;NewItem&gt; 3". The new template keeps the default Rating of -1, while
        /// UpdateGallerySource renumbers the existing items 0 to n-1. The rebuild therefore places
        /// the new template first in the list.
        /// </summary>
        private void buttonAddScenario_Click(object sender, EventArgs e)
        {
            Console.WriteLine("buttonAddScenario_Click(...)");

            string name = string.Format("{0} {1}", Strings.BiofeedbackScenarioEditForm_NewItem, TemplatesGallerySource.Count);

            BFBScenarioTemplate newTemplate = new BFBScenarioTemplate()
            {
                Name = name,
                CalibrationDuration = 60,
                RestingDuration = 10,
                TrainingDuration = 10,
                CyclesCount = 5,
                IsNew = true,
                ThumbnailName = "BosScen_Blue_32",
                Thumbnail = Resources.BosScen_Blue_32,
            };
            TemplateLabrary.Add(newTemplate);
            UpdateGallerySource();

            var newVal = TemplatesGallerySource.FirstOrDefault(t => t.Value == newTemplate);
            UpdateTemplateIndex(newVal);
            galleryTemplates.SelectedItem = newVal;

            GalleryExt.SetGalleryItemWidth(galleryTemplates);
            galleryTemplates.EnsureItemVisible(galleryTemplates.SelectedItem);
        }

        /// <summary>
        /// Swaps the selected item with the one above it directly in the gallery source;
        /// TemplateLabrary is not touched. The new order reaches Rating when UpdateGallerySource
        /// next runs or when SavePrograms saves. The top item is not moved, and UpdateControls then
        /// re-enables the buttons from the position flags.
        /// </summary>
        private void buttonUpScenario_Click(object sender, EventArgs e)
        {
            object selectedObj = galleryTemplates.SelectedItem;
            if (selectedObj == null)
                return;

            GalleryValue<BFBScenarioTemplate> gVal = selectedObj as GalleryValue<BFBScenarioTemplate>;
            if (gVal == null)
                return;

            BFBScenarioTemplate template = gVal.Value;
            int rating = template.Rating;

            int oldIndex = TemplatesGallerySource.IndexOf(gVal);
            int newIndex = oldIndex;
            if (oldIndex > 0)
            {
                newIndex = oldIndex - 1;

                Swap(TemplatesGallerySource, oldIndex, newIndex);
                
                template.IsFirstItem = (newIndex == 0);
                template.IsLastItem = (newIndex == TemplatesGallerySource.Count - 1);
            }

            this.UpdateControls(template);
        }

        /// <summary>
        /// Mirrors the Up button: the last item is not moved, and any other item is swapped with
        /// the one below it.
        /// </summary>
        private void buttonDownScenario_Click(object sender, EventArgs e)
        {
            object selectedObj = galleryTemplates.SelectedItem;
            if (selectedObj == null)
                return;

            GalleryValue<BFBScenarioTemplate> gVal = selectedObj as GalleryValue<BFBScenarioTemplate>;
            if (gVal == null)
                return;

            BFBScenarioTemplate template = gVal.Value;

            int oldIndex = TemplatesGallerySource.IndexOf(gVal);
            int newIndex = oldIndex;

            if (oldIndex < TemplatesGallerySource.Count - 1)
            {
                newIndex = oldIndex + 1;

                Swap(TemplatesGallerySource, oldIndex, newIndex);

                template.IsFirstItem = (newIndex == 0);
                template.IsLastItem = (newIndex == TemplatesGallerySource.Count - 1);
            }
            this.UpdateControls(template);
        }

        /// <summary>
        /// Marks the template as deleted, removes it from the library, and queues its file for
        /// deletion on the next save. The selection moves to the item that now sits at the same
        /// index, or to the last item if the deleted one was last. For example, deleting index 4 of
        /// 5 leaves 4 items and selects index 3.
        /// </summary>
        private void buttonDeleteScenario_Click(object sender, EventArgs e)
        {
            object selectedObj = galleryTemplates.SelectedItem;
            if (selectedObj == null)
                return;

            GalleryValue<BFBScenarioTemplate> gVal = selectedObj as GalleryValue<BFBScenarioTemplate>;
            if (gVal == null)
                return;

            BFBScenarioTemplate templateToDelete = gVal.Value;
            templateToDelete.IsDeleted = true;

            int prevIndex = TemplatesGallerySource.IndexOf(gVal);

            TemplateLabrary.Remove(templateToDelete);
            toDelete.Add(templateToDelete);

            UpdateGallerySource();

            GalleryValue<BFBScenarioTemplate> newItem = null;
            if (TemplatesGallerySource.Count == 0)
            {
                newItem = null;
            }
            else if (TemplatesGallerySource.Count <= prevIndex)
            {
                newItem = TemplatesGallerySource[TemplatesGallerySource.Count - 1];
            }
            else
            {
                newItem = TemplatesGallerySource[prevIndex];
            }

            // When the gallery is empty, FirstOrDefault also yields null, so the selection is
            // cleared.
            if (newItem == null)
                newItem = TemplatesGallerySource.FirstOrDefault();

            UpdateTemplateIndex(newItem);
            galleryTemplates.SelectedItem = newItem;

            GalleryExt.SetGalleryItemWidth(galleryTemplates);
            galleryTemplates.EnsureItemVisible(galleryTemplates.SelectedItem);
        }

        /// <summary>
        /// Recomputes the first and last flags, which feed the Up and Down button states. A null
        /// item is ignored.
        /// </summary>
        void UpdateTemplateIndex(GalleryValue<BFBScenarioTemplate> gv)
        {
            if (gv != null)
            {
                int index = TemplatesGallerySource.IndexOf(gv);
                BFBScenarioTemplate t = gv.Value;
                t.IsFirstItem = (index == 0);
                t.IsLastItem = (index == TemplatesGallerySource.Count - 1);
            }
        }

        #region Scenarios actions
        /// <summary>
        /// Writes to the template of the selected gallery item. It also copies the name into
        /// UserValue and repaints that item, so the gallery shows the new name as it is typed.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
                return;

            string newText = this.textBoxName.Text;
            object selectedObj = galleryTemplates.SelectedItem;
            if (selectedObj != null)
            {
                GalleryValue<BFBScenarioTemplate> gVal = selectedObj as GalleryValue<BFBScenarioTemplate>;
                if (gVal != null)
                {
                    BFBScenarioTemplate template = gVal.Value;
                    if (template != null)
                    {
                        template.Name = newText;
                        template.IsEdited = true;
                        gVal.UserValue = gVal.Value.Name;
                        galleryTemplates.InvalidateItem(gVal);
                    }
                }
            }
        }

        /// <summary>
        /// Each numeric handler ignores changes made by code, truncates the decimal to an int, and
        /// marks the template as edited only when the value actually differs. The three handlers
        /// that follow work the same way.
        /// </summary>
        private void numericCalibration_ValueChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
                return;
            
            if (currentTemplateItem != null)
            {
                int newValue = (int)this.numericCalibration.Value;
                if (currentTemplateItem.CalibrationDuration != newValue)
                {
                    currentTemplateItem.CalibrationDuration = newValue;
                    currentTemplateItem.IsEdited = true;
                }
            }
        }

        private void numericResting_ValueChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
                return;

            if (currentTemplateItem != null)
            {
                int newValue = (int)this.numericResting.Value;
                if (currentTemplateItem.RestingDuration != newValue)
                {
                    currentTemplateItem.RestingDuration = newValue;
                    currentTemplateItem.IsEdited = true;
                }
            }
        }

        private void numericTraining_ValueChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
                return;

            if (currentTemplateItem != null)
            {
                int newValue = (int)this.numericTraining.Value;
                if (currentTemplateItem.TrainingDuration != newValue)
                {
                    currentTemplateItem.TrainingDuration = newValue;
                    currentTemplateItem.IsEdited = true;
                }
            }
        }

        private void numericEntriesCount_ValueChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
                return;

            if (currentTemplateItem != null)
            {
                int newValue = (int)this.numericEntriesCount.Value;
                if (currentTemplateItem.CyclesCount != newValue)
                {
                    currentTemplateItem.CyclesCount = newValue;
                    currentTemplateItem.IsEdited = true;
                }
            }
        }

        /// <summary>
        /// The Beep flag is stored per template. CreateProgram copies it onto every entry.
        /// </summary>
        private void checkBoxBeep_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
                return;

            if (currentTemplateItem != null)
            {
                bool newValue = checkBoxBeep.Checked;
                if (newValue != currentTemplateItem.BeepOnEnd)
                {
                    currentTemplateItem.BeepOnEnd = newValue;
                    currentTemplateItem.IsEdited = true;
                }
            }
        }

        /// <summary>
        /// Picks the newly selected template, or null if there is none. It then recomputes its
        /// position flags before refreshing the controls, because the button states depend on those
        /// flags.
        /// </summary>
        private void galleryTemplates_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (UpdatingControls)
                return;

            currentTemplateItem = null;
            GalleryValue<BFBScenarioTemplate> gVal = (this.galleryTemplates.SelectedItem as GalleryValue<BFBScenarioTemplate>);
            if (gVal != null)
            {
                BFBScenarioTemplate template = gVal.Value;
                if (template != null)
                {
                    currentTemplateItem = gVal.Value;
                }
            }

            UpdateTemplateIndex(gVal);
            UpdateControls(currentTemplateItem);
        }

        /// <summary>
        /// All value assignments happen while UpdatingControls is set, so none of them feed back
        /// into the template. With a null template, every editor is cleared and disabled. The Add
        /// button follows ScenarioControlsEnabled in both cases.
        /// </summary>
        void UpdateControls(BFBScenarioTemplate template)
        {
            try
            {
                UpdatingControls = true;

                this.buttonAddScenario.Enabled = ScenarioControlsEnabled;

                this.galleryTemplates.Enabled = true;

                if (template != null)
                {
                    this.textBoxName.Enabled = true;

                    this.numericCalibration.Enabled = ScenarioControlsEnabled;
                    // When the control already shows the target value, it is first moved to
                    // Maximum, so the assignment that follows is always a real change of value.
                    // The same step is repeated for the other three numeric controls.
                    if (this.numericCalibration.Value == template.CalibrationDuration) {
                        this.numericCalibration.Value = this.numericCalibration.Maximum;
                    }
                    this.numericCalibration.Value = template.CalibrationDuration;

                    this.numericEntriesCount.Enabled = ScenarioControlsEnabled;
                    if (this.numericEntriesCount.Value == template.CyclesCount) {
                        this.numericEntriesCount.Value = this.numericEntriesCount.Maximum;
                    }
                    this.numericEntriesCount.Value = template.CyclesCount;

                    this.numericTraining.Enabled = ScenarioControlsEnabled;
                    if (this.numericTraining.Value == template.TrainingDuration) {
                        this.numericTraining.Value = this.numericTraining.Maximum;
                    }
                    this.numericTraining.Value = template.TrainingDuration;

                    this.numericResting.Enabled = ScenarioControlsEnabled;
                    if (this.numericResting.Value == template.RestingDuration) {
                        this.numericResting.Value = this.numericResting.Maximum;
                    }
                    this.numericResting.Value = template.RestingDuration;

                    this.textBoxName.Enabled = ScenarioControlsEnabled;
                    this.textBoxName.Text = template.Name;

                    this.checkBoxBeep.Enabled = ScenarioControlsEnabled;
                    this.checkBoxBeep.Checked = template.BeepOnEnd;

                    // Service templates cannot be deleted, reordered or edited. Up and Down are
                    // additionally disabled at the top and bottom of the list.
                    this.buttonDeleteScenario.Enabled = (!template.IsService) && ScenarioControlsEnabled;
                    this.layoutPanelParameters.Enabled = (!template.IsService) && ScenarioControlsEnabled;

                    this.buttonUpScenario.Enabled = (!template.IsService) && ScenarioControlsEnabled && !template.IsFirstItem;
                    this.buttonDownScenario.Enabled = (!template.IsService) && ScenarioControlsEnabled && !template.IsLastItem;
                }
                else
                {
                    this.numericCalibration.Value = 0m;
                    this.numericEntriesCount.Value = 0m;
                    this.numericTraining.Value = 0m;
                    this.numericResting.Value = 0m;
                    this.checkBoxBeep.Checked = false;

                    this.layoutPanelParameters.Enabled = false;

                    this.textBoxName.Text = "";
                    this.textBoxName.Enabled = false;

                    this.buttonDeleteScenario.Enabled = false;
                    this.buttonUpScenario.Enabled = false;
                    this.buttonDownScenario.Enabled = false;
                }
            }
            finally
            {
                UpdatingControls = false;
            }
        }
        #endregion

        #region Gallery
        /// <summary>
        /// Draws each item's UserValue and thumbnail through the shared gallery helper. Items that
        /// are not template gallery values are not drawn here.
        /// </summary>
        private void galleryTemplates_DrawItem(object sender, GalleryDrawItemEventArgs e)
        {
            // Get this item
            GalleryValue<BFBScenarioTemplate> item = e.Item as GalleryValue<BFBScenarioTemplate>;
            if (item == null)
                return;

            Color textColor = GalleryExt.GetItemColor_(true, false, false);

            GalleryExt.DrawGalleryItem(e.Graphics, sender as Gallery, item.UserValue, item.Thumbnail, textColor);
        }

        /// <summary>
        /// Exchanges the two items in place. On a BindingList, each indexer assignment raises a
        /// change notification, which the bound gallery picks up.
        /// </summary>
        static void Swap<T>(IList<T> list, int index0, int index1)
        {
            T tmp = list[index0];
            list[index0] = list[index1];
            list[index1] = tmp;
        }
        #endregion

        #region Slider
        /// <summary>
        /// Converts the stored smoothing factor into the inverted slider position. For example, a
        /// factor of 3000 puts the slider at 7000. Without BFB parameters, the slider keeps its
        /// designer value.
        /// </summary>
        private void SetupSlider()
        {
            if (bfbMan.BoundSession.BFBParameters != null)
            {
                int smoothFactor = bfbMan.BoundSession.BFBParameters.Protocol.GetSmoothFactor(0, false);

                //  Инверсия значений
                sliderSmooth.Value = sliderSmooth.Maximum - smoothFactor;
            }
        }

        /// <summary>
        /// The two ends of the slider show named texts. Any other position shows the raw slider
        /// value divided by 1000 with two decimals, so 7000 shows "7.00" and 2550 shows "2.55".
        /// </summary>
        void UpdateSliderSelection()
        {
            if (sliderSmooth.Value == sliderSmooth.Minimum)
            {
                labelSmoothValue.Text = Strings.BioProtocolDlg_labelSmoothFactor_Min_Text;
                return;
            }

            if (sliderSmooth.Value == sliderSmooth.Maximum)
            {
                labelSmoothValue.Text = Strings.BioProtocolDlg_labelSmoothFactor_Max_Text;
                return;
            }

            int smoothFactor = sliderSmooth.Value;
            double dst = smoothFactor / 1000.0d;

            labelSmoothValue.Text = string.Format("{0:F2}", dst);
        }

        private void sliderSmooth_ValueChanged(object sender, SliderValueChangedEventArgs e)
        {
            UpdateSliderSelection();
        }

        #endregion


        #region Additional BFB Parameters
        /// <summary>
        /// Flat, editable form of a BFB scenario program: one calibration entry, followed by
        /// CyclesCount pairs of training and resting entries. Templates are converted from programs
        /// on load and back to programs on save.
        /// </summary>
        class BFBScenarioTemplate
        {
            public ScenarioProgram LinkedProg;
            /// <summary>
            /// Generated per template and used in the file name of a newly saved template.
            /// </summary>
            public Guid Id = Guid.NewGuid();
            public Image Thumbnail;
            public string ThumbnailName;
            /// <summary>
            /// For loaded programs, this is the compact file name plus ".xml". For new templates,
            /// it is set to the full path the first time they are saved.
            /// </summary>
            public string SourceFileName = "";

            public bool IsDeleted = false;
            public bool IsNew = false;
            public bool IsEdited = false;

            /// <summary>
            /// Sort key for the gallery. The default of -1 places a new template ahead of every
            /// renumbered item.
            /// </summary>
            public int Rating = -1;
            public string Name = "";
            public int CyclesCount;
            public int CalibrationDuration;
            public int RestingDuration;
            public int TrainingDuration;

            public bool BeepOnEnd;
            public bool IsService = false;

            /// <summary>
            /// Derived from the gallery position by UpdateTemplateIndex; they only drive the Up and
            /// Down button states.
            /// </summary>
            public bool IsFirstItem = false;
            public bool IsLastItem = false;

            /// <summary>
            /// Returns null unless the program is a BFB program. The cycle count assumes one
            /// calibration entry plus two entries per cycle: 11 entries give (11 - 1) / 2 = 5. The
            /// durations come from the first CALIBRATION, BEGIN and END entries, and the Beep flag
            /// from the last entry. Any value below zero is clamped to 0.
            /// </summary>
            public static BFBScenarioTemplate CreateFromProgram(ScenarioProgram program)
            {
                if (program != null && program.ProgramType == ScenarioProgramType.BFB)
                {
                    LibraryItemParameters p = program.Parameters;
                    string name = p.Name;

                    int cyclesCount = (program.Entries.Count - 1) / 2;
                    int calibrationDuration = 0;
                    ScenarioProgramEntry calibrationEntry = program.Entries.FirstOrDefault(e => e.CommandParam == "CALIBRATION");
                    if (calibrationEntry != null)
                        calibrationDuration = calibrationEntry.Duration;

                    var top = program.Entries.Where(e => e.CommandParam == "BEGIN");
                    int trainingDuration = 0;
                    if (top != null && top.Count() > 0)
                    {
                        trainingDuration = top.FirstOrDefault().Duration;
                    }


                    var end = program.Entries.Where(e => e.CommandParam == "END");
                    int restingDuration = 0;
                    if (end != null && end.Count() > 0)
                    {
                        restingDuration = end.FirstOrDefault().Duration;
                    }

                    ScenarioProgramEntry last = program.Entries.LastOrDefault();
                    bool BeepOnEnd = last != null ? last.BeepOnEnd : false;

                    if (calibrationDuration < 0)
                        calibrationDuration = 0;

                    if (cyclesCount < 0)
                        cyclesCount = 0;

                    if (trainingDuration < 0)
                        trainingDuration = 0;

                    if (restingDuration < 0)
                        restingDuration = 0;

                    string fileName = program.Parameters.CompactFileName + ".xml";

                    // The thumbnail resolution is pinned to 96 dpi so that the image is drawn at
                    // its pixel size.
                    Image thumb = program.GetThumbnail(LibraryItemThumbnailSizeMode.Exact) as Bitmap;
                    if (thumb != null)
                    {
                        // explicit set resolution to prevent image scaling
                        Bitmap bmp = thumb as Bitmap;
                        bmp.SetResolution(96, 96);
                    }

                    BFBScenarioTemplate template = new BFBScenarioTemplate()
                    {
                        Name = name,

                        CalibrationDuration = calibrationDuration,
                        CyclesCount = cyclesCount,
                        RestingDuration = restingDuration,
                        TrainingDuration = trainingDuration,
                        Thumbnail = thumb,
                        ThumbnailName = p.Thumbnail,

                        SourceFileName = fileName,
                        Rating = p.Rating,
                        BeepOnEnd = BeepOnEnd,

                        LinkedProg = program,
                        IsService = program.IsService
                    };
                    return template;
                }
                return null;
            }

            /// <summary>
            /// Produces a version 100 BFB program containing one calibration entry, then a training
            /// "BEGIN" and a resting "END" entry for each cycle. Every entry carries BeepOnEnd. For
            /// example, CyclesCount 5 yields 11 entries, which CreateFromProgram reads back as 5
            /// cycles.
            /// </summary>
            public ScenarioProgram CreateProgram()
            {
                ScenarioProgram newProg = new ScenarioProgram()
                {
                    ProgramType = ScenarioProgramType.BFB
                };
                newProg.Version = 100;

                LibraryItemParameters p = newProg.Parameters;
                p.Name = Name;
                p.Thumbnail = ThumbnailName;

                p.Rating = Rating;

                List<ScenarioProgramEntry> entries = newProg.Entries;

                ScenarioProgramEntry cEntry = new ScenarioProgramEntry()
                {
                    Command = "BFB",
                    Duration = CalibrationDuration,
                    Name = Strings.BiofeedbackScenarioEditForm_Occ_Calibration,
                    Enabled = true,
                    CommandParam = "CALIBRATION",
                    BeepOnEnd = BeepOnEnd
                };

                entries.Add(cEntry);


                for (int i = 0; i < CyclesCount; ++i)
                {
                    // Entry names are numbered from 1, so the first cycle is named "<Training> 1"
                    // and "<Resting> 1".
                    int index = i + 1;

                    ScenarioProgramEntry entry = new ScenarioProgramEntry()
                    {
                        Command = "BFB",
                        Duration = TrainingDuration,
                        Name = string.Format("{0} {1}", Strings.BiofeedbackScenarioEditForm_Occ_Training, index),
                        Enabled = true,
                        CommandParam = "BEGIN",
                        BeepOnEnd = BeepOnEnd
                    };

                    entries.Add(entry);

                    ScenarioProgramEntry entry1 = new ScenarioProgramEntry()
                    {
                        Command = "BFB",
                        Duration = RestingDuration,
                        Name = string.Format("{0} {1}", Strings.BiofeedbackScenarioEditForm_Occ_Resting, index),
                        Enabled = true,
                        CommandParam = "END",
                        BeepOnEnd = BeepOnEnd
                    };

                    entries.Add(entry1);
                }

                return newProg;
            }
        }
        #endregion

    }
}
