/*
 * Runs a DevExpress wizard that imports examination files through an ImportExaminationController
 * and shows its progress. The controller holds the shared state: ProcessingMode, AddingMode and
 * ConvertToGarlaraFlag are bound two-way to the radio groups and check boxes, and the page
 * handlers read them to choose where to go. SelectedPageChanging redirects between pages and
 * prepares each file. SelectedPageChanged starts the import once the progress page is shown, and
 * the controller reports back through the IWizardProgress members. In manual mode, Finish on the
 * completion page loops back to the import-mode page until the last file is done. The
 * CanGetNextFile flag makes sure each visit to that page prepares exactly one new file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraWizard;
using TaldaNor.Module.Win.Controllers.Import;
using DevExpress.XtraEditors.DXErrorProvider;
using DomainComponents.Common;
using DevExpress.Xpo;
using TaldaNor.Module.DC;
using TaldaNor.Common.Extensions;


namespace TaldaNor.Module.Win.Editors
{
    public partial class ImportWizardForm : DevExpress.XtraEditors.XtraForm, IWizardProgress
    {
        /// <summary>
        /// Set to true when Finish closes the form.
        /// </summary>
        private bool IsFinished = false;
        /// <summary>
        /// Supplies the files, the patient lookup and the import itself, and is the binding source
        /// for the mode selectors.
        /// </summary>
        private ImportExaminationController controller;
        /// <summary>
        /// Validates whichever PatientInfo was bound last. The constructor binds the default
        /// patient data, and BindPatInfo later replaces it with the current file's data. HasErrors
        /// then blocks the move to the progress page.
        /// </summary>
        private DXErrorProviderEx PatInfoErrorProvider;
        /// <summary>
        /// True means the next entry into ImportModeWizardPage must call PrepareImportFile. It is
        /// cleared once that page is shown, so stepping Back from NewPatientWizardPage does not
        /// skip a file. It is set again on the way to CompletionPage.
        /// </summary>
        private bool CanGetNextFile = true;

        /// <summary>
        /// Localizes every caption and fills the lookups and radio groups, then wires the wizard
        /// events and binds the controls to the controller. Binding happens only after the radio
        /// items exist, so each bound enum value has an item to select.
        /// </summary>
        public ImportWizardForm(ImportExaminationController controller)
        {
            InitializeComponent();
            this.controller = controller;
            PatInfoErrorProvider = new DXErrorProviderEx(this);
            this.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "ImportWizardForm_Text");

            this.WelcomePage.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "WelcomePage_Text");
            this.WelcomePage.IntroductionText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "WelcomePage_IntroductionText");
            this.WelcomePage.ProceedText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "WelcomePage_ProceedText");
            this.ConvertToGarlaraAutoCheckEdit.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "ConvertToGarlaraAutoCheckEdit_Text");
            this.ConverToGarlaraCheckEdit.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "ConverToGarlaraCheckEdit_Text");

            this.FirstNameLayout.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "FirstName") + ":";

            this.LastNameLayout.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "LastName") + ":";

            this.BirthdayLayout.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "Birthday") + ":";

            this.GenderLayout.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "Gender") + ":";

            this.DefaultFirstNameLayoutItem.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "FirstName") + ":";

            this.DefaultLastNameLayoutItem.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "LastName") + ":";

            this.DefaultBirthdayLayoutItem.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "Birthday") + ":";

            this.DefaultGenderLayoutItem.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient),
                "Gender") + ":";

            this.NewPatientWizardPage.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "NewPatientWizardPage_Text");
            this.NewPatientWizardPage.DescriptionText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "NewPatientWizardPage_DescriptionText");
            // Both gender lookups share one dictionary. Each row is a key/value pair, so
            // ValueMember "Key" stores the Gender and DisplayMember "Value" shows its text.
            // DropDownRows equals the entry count, so the whole list is visible without scrolling.
            Dictionary<Gender, string> GenderDict = ImportUtils.GetGenderDict();
            this.GenderLookUpEdit.Properties.DataSource = GenderDict;
            this.GenderLookUpEdit.Properties.DropDownRows = GenderDict.Count;
            this.GenderLookUpEdit.Properties.DisplayMember = "Value";
            this.GenderLookUpEdit.Properties.ValueMember = "Key";
            // ForceInitialize makes the data source's fields known, so that PopulateColumns can
            // create the Key and Value columns. Only after that can the Key column be hidden.
            this.GenderLookUpEdit.Properties.ForceInitialize();
            this.GenderLookUpEdit.Properties.PopulateColumns();
            this.GenderLookUpEdit.Properties.ShowHeader = false;
            this.GenderLookUpEdit.Properties.ShowLines = false;
            this.GenderLookUpEdit.Properties.Columns["Key"].Visible = false;

            this.DefaultGenderLookUpEdit.Properties.DataSource = GenderDict;
            this.DefaultGenderLookUpEdit.Properties.DropDownRows = GenderDict.Count;
            this.DefaultGenderLookUpEdit.Properties.DisplayMember = "Value";
            this.DefaultGenderLookUpEdit.Properties.ValueMember = "Key";
            this.DefaultGenderLookUpEdit.Properties.ForceInitialize();
            this.DefaultGenderLookUpEdit.Properties.PopulateColumns();
            this.DefaultGenderLookUpEdit.Properties.ShowHeader = false;
            this.DefaultGenderLookUpEdit.Properties.ShowLines = false;
            this.DefaultGenderLookUpEdit.Properties.Columns["Key"].Visible = false;

            // A bound BirthDate of DateTime.MinValue is treated as no date and shown as an empty
            // box.
            this.BirthdayDateEdit.Properties.NullDate = DateTime.MinValue;
            this.BirthdayDateEdit.Properties.NullText = string.Empty;

            this.DefaultBirthdayDateEdit.Properties.NullDate = DateTime.MinValue;
            this.DefaultBirthdayDateEdit.Properties.NullText = string.Empty;

            // Each radio item carries the enum value itself, so the group's EditValue is directly
            // a FileAddingMode and can be bound to controller.AddingMode.
            this.NewPatientRadioGroup.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(FileAddingMode.ToNewPatient,
                DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "NewPatientRadioGroup_NewPatientMode_Text")));

            this.NewPatientRadioGroup.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(FileAddingMode.ToExistPatient,
                DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "NewPatientRadioGroup_ExistPatient_Text")));


            // These items are kept in locals so that AutoMode can be disabled below in single-file
            // mode.
            DevExpress.XtraEditors.Controls.RadioGroupItem ManualMode = new DevExpress.XtraEditors.Controls.RadioGroupItem(FilesProcessingMode.Manual,
                DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "ExaminationAddingRadioGroup_ManualMode_Text"));
            DevExpress.XtraEditors.Controls.RadioGroupItem AutoMode = new DevExpress.XtraEditors.Controls.RadioGroupItem(FilesProcessingMode.Auto,
                DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "ExaminationAddingRadioGroup_AutoMode_Text"));
            this.ExaminationAddingRadioGroup.Properties.Items.Add(ManualMode);
            this.ExaminationAddingRadioGroup.Properties.Items.Add(AutoMode);

            // This group offers Manual and Default, while the welcome page offers Manual and Auto.
            // Both groups are bound to the same ProcessingMode, so picking here replaces the
            // earlier Auto choice.
            this.DefaultDataImportRadioGroup.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(FilesProcessingMode.Manual,
                DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "DefaultDataImportRadioGroup_ManualMode_Text")));

            this.DefaultDataImportRadioGroup.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(FilesProcessingMode.Default,
                DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                "DefaultDataImportRadioGroup_DefaultMode_Text")));

            // SelectedPageChanging decides where navigation goes, and SelectedPageChanged starts
            // the work on the page actually shown.
            this.WizardControl.CustomizeCommandButtons += new WizardCustomizeCommandButtonsEventHandler(WizardControl_CustomizeCommandButtons);
            this.WizardControl.SelectedPageChanging += new WizardPageChangingEventHandler(ImportWizardControl_SelectedPageChanging);
            this.WizardControl.SelectedPageChanged += new WizardPageChangedEventHandler(WizardControl_SelectedPageChanged);
            this.WizardControl.NextClick += new WizardCommandButtonClickEventHandler(WizardControl_NextClick);
            this.WizardControl.FinishClick += new CancelEventHandler(WizardControl_FinishClick);
            this.WizardControl.CancelClick += new CancelEventHandler(WizardControl_CancelClick);
            this.PatientsGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.PatientsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            // The focused row is the patient chosen as the import target, so any change to it
            // updates whether Next is allowed.
            this.PatientsGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(PatientsGridView_FocusedRowChanged);

            this.PatientHeaderGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.PatientHeaderGridView.OptionsSelection.EnableAppearanceFocusedCell = false;

            this.NewPatientRadioGroup.SelectedIndexChanged += new EventHandler(NewPatientRadioGroup_SelectedIndexChanged);
            this.DefaultDataImportRadioGroup.SelectedIndexChanged += new EventHandler(DefaultDataImportRadioGroup_SelectedIndexChanged);
            this.ExaminationAddingRadioGroup.SelectedIndexChanged += new EventHandler(ExaminationAddingRadioGroup_SelectedIndexChanged);

            // The conversion check box on the welcome page can be used only while Auto processing
            // is selected.
            this.ConvertToGarlaraAutoCheckEdit.Enabled = ConvertToGarlaraAutoCheckEditIsVisible();

            this.FormClosing += new FormClosingEventHandler(WizardForm_FormClosing);

            //Binding

            this.NewPatientRadioGroup.DataBindings.Add("EditValue", controller, "AddingMode", false, DataSourceUpdateMode.OnPropertyChanged);
            // Both checkboxes bind to the same ConvertToGarlaraFlag, so the choice made on the
            // welcome page and on the import mode page is one value.
            this.ConverToGarlaraCheckEdit.DataBindings.Add("Checked", controller, "ConvertToGarlaraFlag", false, DataSourceUpdateMode.OnPropertyChanged);
            this.ConvertToGarlaraAutoCheckEdit.DataBindings.Add("Checked", controller, "ConvertToGarlaraFlag", false, DataSourceUpdateMode.OnPropertyChanged);
            // The import-mode check box is enabled only when the controller reports that
            // conversion is supported.
            this.ConverToGarlaraCheckEdit.DataBindings.Add("Enabled", controller, "ConvertToGarlaraSupported", false, DataSourceUpdateMode.OnPropertyChanged);
            // Both processing-mode groups write the same controller property as soon as the
            // selection changes.
            this.ExaminationAddingRadioGroup.DataBindings.Add("EditValue", controller, "ProcessingMode", false, DataSourceUpdateMode.OnPropertyChanged);
            this.DefaultDataImportRadioGroup.DataBindings.Add("EditValue", controller, "ProcessingMode", false, DataSourceUpdateMode.OnPropertyChanged);

            // The default patient fields are bound once here, so their values live in
            // controller.defaultPatInfo for the whole session.
            BindDefaultPatInfo(controller.defaultPatInfo);
            SetDefaultDataControl();
            CanGetNextFile = true;


            // This is evaluated once at start-up. Afterwards the row-focus and adding-mode
            // handlers keep it current.
            ImportModeWizardPage.AllowNext = ImportModePageAllowNext();


            // The page stays hidden, and so is skipped between WelcomePage and
            // ImportModeWizardPage. It becomes visible only when an Auto run leaves files with
            // invalid path data; Back is disabled there.
            ManualImportWizardPage.AllowBack = false;
            ManualImportWizardPage.Visible = false;

            // With a single file only manual processing makes sense, so the Auto choice and its
            // conversion option are switched off.
            if (controller.SingleFileMode())
            {
                AutoMode.Enabled = false;
                this.ConvertToGarlaraAutoCheckEdit.Enabled = false;
            }
        }

        /// <summary>
        /// Rebinds the new-patient editors to the current file's patient data and makes the error
        /// provider validate that object.
        /// </summary>
        private void BindPatInfo(PatientInfo PatInfo)
        {
            // The same controls are rebound for every file. The earlier bindings must go first,
            // because adding a second binding to the same property of a control throws.
            ClearBindings(new List<Control>() { FirstNameTextEdit, LastNameTextEdit, GenderLookUpEdit, BirthdayDateEdit });
            FirstNameTextEdit.DataBindings.Add("Text", PatInfo, "FirstName", false, DataSourceUpdateMode.OnPropertyChanged);
            LastNameTextEdit.DataBindings.Add("Text", PatInfo, "LastName", false, DataSourceUpdateMode.OnPropertyChanged);
            GenderLookUpEdit.DataBindings.Add("EditValue", PatInfo, "Gender", false, DataSourceUpdateMode.OnPropertyChanged);
            // BirthDate is the only binding with formatting enabled. This lets the date editor's
            // value convert to and from the bound property.
            BirthdayDateEdit.DataBindings.Add("EditValue", PatInfo, "BirthDate", true, DataSourceUpdateMode.OnPropertyChanged);
            PatInfoErrorProvider.DataSource = PatInfo;
        }

        /// <summary>
        /// Called only from the constructor, so no earlier bindings need clearing.
        /// </summary>
        private void BindDefaultPatInfo(PatientInfo PatInfo)
        {
            DefaultFirstNameTextEdit.DataBindings.Add("Text", PatInfo, "FirstName", false, DataSourceUpdateMode.OnPropertyChanged);
            DefaultLastNameTextEdit.DataBindings.Add("Text", PatInfo, "LastName", false, DataSourceUpdateMode.OnPropertyChanged);
            DefaultGenderLookUpEdit.DataBindings.Add("EditValue", PatInfo, "Gender", false, DataSourceUpdateMode.OnPropertyChanged);
            DefaultBirthdayDateEdit.DataBindings.Add("EditValue", PatInfo, "BirthDate", true, DataSourceUpdateMode.OnPropertyChanged);
            PatInfoErrorProvider.DataSource = PatInfo;
        }


        /// <summary>
        /// ResetBindings is called on each control to drop the data bindings it holds.
        /// </summary>
        private void ClearBindings(IEnumerable<Control> Controls)
        {
            foreach (var Control in Controls)
            {
                Control.ResetBindings();
            }
        }

        /// <summary>
        /// e.Page is the page being navigated to. Setting e.Cancel and assigning SelectedPage
        /// redirects the wizard. The assignment raises this handler again for the new target, so
        /// that target's branch below still runs.
        /// </summary>
        private void ImportWizardControl_SelectedPageChanging(object sender, WizardPageChangingEventArgs e)
        {
            if (e.Page == ImportModeWizardPage)
            {
                // Auto processing never shows the import-mode or new-patient pages. It goes
                // straight to the progress page, whose SelectedPageChanged branch runs ImportAll.
                if (controller.ProcessingMode == FilesProcessingMode.Auto)
                {
                    e.Cancel = true;
                    this.WizardControl.SelectedPage = ProgressWizadrPage;
                }
                else
                {
                    // CanGetNextFile is false when returning from NewPatientWizardPage, so the
                    // file already prepared is kept instead of moving on.
                    if ((controller.ProcessingMode == FilesProcessingMode.Manual) && (CanGetNextFile))
                    {
                        // On failure the controller's report is shown as an error and the wizard
                        // jumps to CompletionPage. In manual mode with files left, Finish there
                        // loops back here for the next file.
                        bool result = controller.PrepareImportFile();
                        if (!result)
                        {
                            string msg = controller.GetCurrentReport();
                            string caption = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm", "Error_Caption");
                            ShowError(msg, caption);
                            e.Cancel = true;
                            WizardControl.SelectedPage = this.CompletionPage;
                            return;
                        }

                        // The grid is filled with the patient list pre-filtered by the file's
                        // patient name, and the form title shows the controller's progress report.
                        PatientInfo currentPatInfo = controller.currentFileObj.PatInfo;
                        XPServerCollectionSource PatientsCollection = controller.GetPatientServerCollection();
                        InitPatientsTable(currentPatInfo, PatientsCollection);
                        SetTitle(controller.GetProgressReport());
                        this.ImportModeWizardPage.Text = string.Format(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm", "ImportPatientCaptionSearch"),
                            currentPatInfo.FullName);
                    }
                }
            }

            // For an existing patient the new-patient page is skipped. The file's patient data and
            // header table are bound in both cases.
            if (e.Page == NewPatientWizardPage)
            {

                if (controller.AddingMode == FileAddingMode.ToExistPatient)
                {
                    e.Cancel = true;
                    WizardControl.SelectedPage = this.ProgressWizadrPage;
                }
                BindPatInfo(controller.currentFileObj.PatInfo);
                InitPatientsHeaderTable(controller.currentFileObj);
            }
            // The progress page is entered in every mode. Its setup differs only in whether the
            // overall-progress bar is shown.
            if (e.Page == ProgressWizadrPage)
            {
                // A new patient cannot be created while the bound patient data has validation
                // errors, so navigation stays on the current page.
                if ((controller.AddingMode == FileAddingMode.ToNewPatient) && (PatInfoErrorProvider.HasErrors))
                {
                    e.Cancel = true;
                    return;
                }
                // A manual import handles one file, so the total-progress bar and its spacer are
                // hidden and only the current bar remains.
                if (controller.ProcessingMode == FilesProcessingMode.Manual)
                {
                    ProgressWizadrPage.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                        "ProgressWizadrPage_Text");
                    ProgressWizadrPage.DescriptionText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                        "ProgressWizadrPage_DescriptionText");
                    this.emptySpaceItem9.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    this.TotalProgressLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

                }
                else
                {
                    ProgressWizadrPage.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                        "ProgressWizadrPage_Text");
                    ProgressWizadrPage.DescriptionText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                        "ProgressWizadrPage_DescriptionText");

                    this.emptySpaceItem9.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    this.TotalProgressLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                }

                // Both bars restart at zero for each run. Back and Next are disabled, so the only
                // way forward is End() switching to CompletionPage.
                TotalProgressBarControl.Position = 0;
                CurrentProgressBarControl.Position = 0;
                ProgressWizadrPage.AllowBack = false;
                ProgressWizadrPage.AllowNext = false;
            }

            // Reached when the import ends, after a failed file preparation, or by normal
            // navigation.
            if (e.Page == CompletionPage)
            {
                // This re-arms file preparation, so the next visit to ImportModeWizardPage picks
                // up a new file.
                CanGetNextFile = true;
                // When an Auto run leaves files whose path data is invalid, the wizard diverts to
                // the hidden page instead of finishing. Second-pass processing starts there, and
                // the page caption is formatted with the count of such files.
                if ((controller.ProcessingMode == FilesProcessingMode.Auto) && (controller.NotValidPathDataFilesExist()))
                {
                    e.Cancel = true;
                    this.ManualImportWizardPage.Visible = true;
                    controller.StartSecondaryProcessing();

                    this.ManualImportWizardPage.Text = string.Format(
                        DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                        "CompletionPage_SomeExaminationNotImported_ErrorMask"), controller.GetPathDataNotValidFilesCount());
                    this.ManualImportWizardPage.DescriptionText = "";
                    WizardControl.SelectedPage = this.ManualImportWizardPage;
                    return;
                }

                // Manual mode shows the report for the one file just handled. Auto and Default
                // runs show the final report for the whole batch.
                if (controller.ProcessingMode == FilesProcessingMode.Manual)
                {
                    SetResultText(controller.GetCurrentReport());
                }
                else
                {
                    SetResultText(controller.GetFinalReport());
                }
            }
        }

        /// <summary>
        /// This runs after a page is actually displayed, so the import starts only once the
        /// progress page is visible.
        /// </summary>
        void WizardControl_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {

            // From here on, returning to this page from NewPatientWizardPage reuses the prepared
            // file.
            if(e.Page == ImportModeWizardPage)
            {
                this.CanGetNextFile = false;
            }


            if (e.Page == ProgressWizadrPage)
            {
                if (controller.ProcessingMode == FilesProcessingMode.Manual)
                {
                    // Import(null) creates a new patient from the file's data. Otherwise the row
                    // focused in the patients grid is passed as the existing patient to attach to.
                    if (controller.AddingMode == FileAddingMode.ToNewPatient)
                    {
                        controller.Import(null);
                    }
                    else
                    {
                        object TempObj = GetSelectedObject();
                        controller.Import(TempObj);
                    }
                    // After one file is imported, the user can no longer step back from the
                    // import-mode page.
                    ImportModeWizardPage.AllowBack = false;
                } 
                else
                {
                    // Default and Auto both import all remaining files at once.
                    if (controller.ProcessingMode == FilesProcessingMode.Default)
                    {
                        controller.ImportAll(true);
                    } 
                    else 
                    {
                        if (controller.ProcessingMode == FilesProcessingMode.Auto)
                        {
                            controller.ImportAll(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This only handles the second-pass page. e.Handled replaces the wizard's own Next
        /// navigation: Default goes straight to importing with the default patient data, and Manual
        /// goes to file-by-file selection.
        /// </summary>
        private void WizardControl_NextClick(object sender, WizardCommandButtonClickEventArgs e)
        {
            if (e.Page == ManualImportWizardPage)
            {
                if (controller.ProcessingMode == FilesProcessingMode.Default)
                {
                    e.Handled = true;
                    this.WizardControl.SelectedPage = ProgressWizadrPage;
                } 
                else
                {
                    if (controller.ProcessingMode == FilesProcessingMode.Manual)
                    {
                        e.Handled = true;
                        this.WizardControl.SelectedPage = ImportModeWizardPage;
                    }
                }
            }
        }

        /// <summary>
        /// While manual files remain, the completion page acts as a step between files. Cancel
        /// stays available and the Finish button takes the Next caption, because Finish loops back
        /// rather than closes.
        /// </summary>
        private void WizardControl_CustomizeCommandButtons(object sender, DevExpress.XtraWizard.CustomizeCommandButtonsEventArgs e)
        {
            if ((!controller.IsLastFile()) && (controller.ProcessingMode == FilesProcessingMode.Manual))
            {
                CompletionWizardPage completionPage = e.Page as CompletionWizardPage;
                if (completionPage != null)
                {
                    completionPage.AllowCancel = true;
                    completionPage.ProceedText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                        "WelcomePage_ProceedText");
                    e.FinishButton.Text = e.NextButton.Text;
                }
            }
        }

        /// <summary>
        /// In manual mode with files left, Finish returns to ImportModeWizardPage. CanGetNextFile
        /// is already true there, so the next file is prepared. Otherwise the form closes, and
        /// FormClosing does not ask for confirmation.
        /// </summary>
        private void WizardControl_FinishClick(object sender, CancelEventArgs e)
        {
            if ((!controller.IsLastFile()) && (controller.ProcessingMode == FilesProcessingMode.Manual))
            {
                e.Cancel = true;
                this.WizardControl.SelectedPage = ImportModeWizardPage;
            }
            else
            {
                this.IsFinished = true;
                this.Close();
            }
        }

        #region IWizardProgress implementation

        public void SetTitle(string title)
        {
            this.Text = title;
        }

        public void SetResultText(string ResultText)
        {
            this.ImportResultMemoEdit.Text = ResultText;
        }

        /// <summary>
        /// Shows the patient list for choosing an existing patient. DisplayableProperties is set to
        /// "ObjectCode;RegDate;LastName;FirstName;MiddleName;Birthday", which limits the grid to
        /// those columns. Each column that exists gets the IPatient member caption.
        /// </summary>
        public void InitPatientsTable(PatientInfo patInfo, XPServerCollectionSource patients)
        {
            string[] fields = {
                                   "ObjectCode",
                                   "RegDate",
                                   "LastName",
                                   "FirstName",
                                   "MiddleName",
                                   "Birthday"};
            patients.DisplayableProperties = string.Join(";", fields);
            this.PatientsGridControl.DataSource = patients;
            foreach (string fieldName in fields)
            {
                DevExpress.XtraGrid.Columns.GridColumn column = PatientsGridView.Columns.ColumnByFieldName(fieldName);
                if (column != null)
                {
                    column.Caption = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient), fieldName);
                }
            }
            // With the find panel always on and its text set to the file patient's full name, the
            // grid opens filtered to likely matches.
            PatientsGridView.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            PatientsGridView.FindFilterText = patInfo.FullName;
            PatientsGridView.OptionsFind.AlwaysVisible = true;
            string IPatientListViewCaption = DevExpress.ExpressApp.Utils.CaptionHelper.ApplicationModel.Views[typeof(IPatient).Name + "_ListView"].Caption;
            this.layoutControlPatientsView.Text = IPatientListViewCaption;

        }

        /// <summary>
        /// Overload for an in-memory XPCollection. It shows only the three name fields and labels
        /// the grid as the closest match. FindMode is left as it is, unlike the server overload.
        /// </summary>
        public void InitPatientsTable(PatientInfo patInfo, XPCollection patients)
        {
            string[] fields = { "LastName", "FirstName", "MiddleName" };
            patients.DisplayableProperties = string.Join(";", fields);
            this.PatientsGridControl.DataSource = patients;
            foreach (string fieldName in fields)
            {
                DevExpress.XtraGrid.Columns.GridColumn column = PatientsGridView.Columns.ColumnByFieldName(fieldName);
                if (column != null)
                {
                    column.Caption = DevExpress.ExpressApp.Utils.CaptionHelper.GetMemberCaption(typeof(IPatient), fieldName);
                }
            }
            PatientsGridView.FindFilterText = patInfo.FullName;
            PatientsGridView.OptionsFind.AlwaysVisible = true;
            this.layoutControlPatientsView.Text = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                        "ImportPatientClosiestMatch");
        }

        /// <summary>
        /// Shows the file header as a grid. Only when it has exactly two columns are they captioned
        /// and the first made read-only. Any other shape is left with generated columns.
        /// </summary>
        public void InitPatientsHeaderTable(ImportFileObj fileObj)
        {
            this.PatientHeaderGridControl.DataSource = fileObj.GetDataSourceFromHeader();
            if (this.PatientHeaderGridView.Columns.Count == 2)
            {
                DevExpress.XtraGrid.Columns.GridColumn column0 = this.PatientHeaderGridView.Columns[0];
                column0.OptionsColumn.AllowEdit = false;
                column0.Caption = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                    "PatientHeaderGridView_Column_0_Caption");
                DevExpress.XtraGrid.Columns.GridColumn column1 = this.PatientHeaderGridView.Columns[1];
                column1.Caption = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                    "PatientHeaderGridView_Column_1_Caption");
            }

            this.PatientHeaderGridView.OptionsView.ShowGroupPanel = false;
        }

        /// <summary>
        /// With no focused row, FocusedRowHandle is the grid's invalid handle and the returned row
        /// is null.
        /// </summary>
        public object GetSelectedObject()
        {
            int focusedRowHandle = this.PatientsGridView.FocusedRowHandle;
            return this.PatientsGridView.GetRow(focusedRowHandle);
        }

        /// <summary>
        /// Raised from FormClosing while the progress page is shown, with the FormClosingEventArgs
        /// as its argument.
        /// </summary>
        public event EventHandler<EventArgs> CancelButtonClick;

        #endregion //IWizardProgress implementation

        private void WizardControl_CancelClick(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Recomputes Next for the import-mode page, because choosing an existing patient requires
        /// a focused row.
        /// </summary>
        private void PatientsGridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            this.ImportModeWizardPage.AllowNext = ImportModePageAllowNext();
        }

        /// <summary>
        /// The patient grid is usable only when the file is added to an existing patient.
        /// </summary>
        private void NewPatientRadioGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ImportModeWizardPage.AllowNext = ImportModePageAllowNext();
            this.PatientsGridControl.Enabled = (controller.AddingMode == FileAddingMode.ToExistPatient);
        }

        /// <summary>
        /// Next is allowed for a new patient, or for an existing patient when a row is focused.
        /// int.MinValue is the grid's invalid row handle, which means no row.
        /// </summary>
        private bool ImportModePageAllowNext()
        {
            return ((controller.AddingMode == FileAddingMode.ToExistPatient) && (PatientsGridView.FocusedRowHandle != int.MinValue))
                || ((controller.AddingMode == FileAddingMode.ToNewPatient));
        }

        /// <summary>
        /// Hooks each control's TextChanged to Control_TextChanged, which recomputes Next from the
        /// validation state.
        /// </summary>
        private void SubscribeOnTextChanged(IEnumerable<Control> controls)
        {
            foreach (Control control in controls)
            {
                control.TextChanged += new EventHandler(Control_TextChanged);
            }
        }

        private void Control_TextChanged(object sender, EventArgs e)
        {
            // Next on the current page follows the validation state of the bound patient data.
            WizardControl.SelectedPage.AllowNext= !PatInfoErrorProvider.HasErrors;
        }

        private void ExaminationAddingRadioGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ConvertToGarlaraAutoCheckEdit.Enabled = ConvertToGarlaraAutoCheckEditIsVisible();
        }

        /// <summary>
        /// True only for Auto processing, and used to enable the welcome-page conversion check box.
        /// </summary>
        private bool ConvertToGarlaraAutoCheckEditIsVisible()
        {
            return (controller.ProcessingMode == FilesProcessingMode.Auto);
                    
        }

        /// <summary>
        /// Maps the same Auto test to a layout visibility: Always for Auto, Never otherwise.
        /// </summary>
        private DevExpress.XtraLayout.Utils.LayoutVisibility ConvertToGarlaraLayoutVisability()
        {
            if (controller.ProcessingMode == FilesProcessingMode.Auto)
            {
                return DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            return DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }

        private void DefaultDataImportRadioGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetDefaultDataControl();
        }

        /// <summary>
        /// The default-patient editors are editable only when Default processing is selected on the
        /// second-pass page.
        /// </summary>
        private void SetDefaultDataControl()
        {
            this.DefaultFirstNameTextEdit.Enabled = controller.ProcessingMode == FilesProcessingMode.Default;
            this.DefaultLastNameTextEdit.Enabled = controller.ProcessingMode == FilesProcessingMode.Default;
            this.DefaultGenderLookUpEdit.Enabled = controller.ProcessingMode == FilesProcessingMode.Default;
            this.DefaultBirthdayDateEdit.Enabled = controller.ProcessingMode == FilesProcessingMode.Default;
        }

        /// <summary>
        /// Closing is always refused while the progress page is shown; listeners to
        /// CancelButtonClick are notified instead. On other pages, closing in manual mode with
        /// files left asks for confirmation, unless Windows is shutting down.
        /// </summary>
        private void WizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (this.WizardControl.SelectedPage == ProgressWizadrPage)
            {
                if (this.CancelButtonClick != null)
                {
                    CancelButtonClick(this, e);
                }
                e.Cancel = true;
            }
            else
            {
               
                // Answering No keeps the form open. Yes, or any case outside manual mode with
                // files left, lets it close.
                if ((!controller.IsLastFile()) && (controller.ProcessingMode == FilesProcessingMode.Manual))
                {
                    if (e.CloseReason != CloseReason.WindowsShutDown)
                    {
                        DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(this, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("ImportWizardForm",
                            "AbortImport"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (result == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows a modal error box with no owner window.
        /// </summary>
        public void ShowError(string Text, string Caption)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #region IWizardProgress implementation

        /// <summary>
        /// Like every IWizardProgress callback below, the control update is wrapped in AsyncInvoke.
        /// The bars keep their default 0 to 100 range.
        /// </summary>
        void IWizardProgress.TotalProgressChanged(int Value)
        {
            this.AsyncInvoke(() =>
            {
                TotalProgressBarControl.Position = Value;
            });
        }

        /// <summary>
        /// The same number drives the bar and the percent label; for example, 42 shows "42%".
        /// </summary>
        void IWizardProgress.CurrentProgressChanged(int Value)
        {
            this.AsyncInvoke(() =>
            {
                this.CurrentProgressLabel.Text = string.Format("{0}%", Value);
                CurrentProgressBarControl.Position = Value;
            });
        }

        void IWizardProgress.SetTotalCounterLabel(string value)
        {
            this.AsyncInvoke(() =>
            {
                this.TotalCounterLabel.Text = value;
            });
        }

        void IWizardProgress.SetTotalProgressLabel(string progress)
        {
            this.AsyncInvoke(() =>
            {
                this.TotalProgressLabel.Text = progress;
            });
        }


        /// <summary>
        /// With ModifyString, MeasureText rewrites s itself: the middle of the path is replaced
        /// with an ellipsis so it fits the label's width and height. For example, a long folder
        /// path keeps its start and its file name. The appended '\0' ends the shortened text within
        /// the same string.
        /// </summary>
        void IWizardProgress.SetCurrentProgressDescriptionLabel(string description)
        {
            this.AsyncInvoke(() =>
            {
                string s = description + '\0';
                TextRenderer.MeasureText(s, this.CurrentProgressDescriptionLabel.Font,
                               new Size(this.CurrentProgressDescriptionLabel.Width, this.CurrentProgressDescriptionLabel.Height),
                               TextFormatFlags.PathEllipsis | TextFormatFlags.ModifyString);
                this.CurrentProgressDescriptionLabel.Text = s;
            });
        }

        /// <summary>
        /// Writes to the same label as the percent value, so a message replaces the percentage
        /// until the next update.
        /// </summary>
        string IWizardProgress.SetMessage
        {
            set
            {
                this.AsyncInvoke(() =>
                {
                    this.CurrentProgressLabel.Text = value;
                });
            }
        }

        string IWizardProgress.SetTitle
        {
            set
            {
                this.AsyncInvoke(() =>
                {
                    this.Text = value;
                });
            }
        }

        /// <summary>
        /// Resets only the total bar. The current bar is reset per file through
        /// CurrentProgressChanged.
        /// </summary>
        void IWizardProgress.Begin()
        {
            this.AsyncInvoke(() =>
            {

                TotalProgressBarControl.Position = 0;
            });
        }

        /// <summary>
        /// The import's end moves the wizard to CompletionPage, which produces the report. This
        /// happens only if the progress page is still shown, so a late call does not move the
        /// wizard from another page.
        /// </summary>
        void IWizardProgress.End()
        {
            this.AsyncInvoke(() =>
            {

                if (this.WizardControl.SelectedPage == ProgressWizadrPage)
                {
                    this.WizardControl.SelectedPage = CompletionPage;
                }
            });
        }
        #endregion
    }
}
