using DevExpress.XtraEditors.DXErrorProvider;

namespace TaldaNor.Module.Win.Editors
{
    partial class ImportWizardForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportWizardForm));
            this.WizardControl = new DevExpress.XtraWizard.WizardControl();
            this.CompletionPage = new DevExpress.XtraWizard.CompletionWizardPage();
            this.layoutControl6 = new DevExpress.XtraLayout.LayoutControl();
            this.ImportResultMemoEdit = new DevExpress.XtraEditors.MemoEdit();
            this.layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ImportModeWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.ConverToGarlaraCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.PatientsGridControl = new DevExpress.XtraGrid.GridControl();
            this.PatientsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.NewPatientRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlPatientsView = new DevExpress.XtraLayout.LayoutControlItem();
            this.WelcomePage = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.layoutControl4 = new DevExpress.XtraLayout.LayoutControl();
            this.ConvertToGarlaraAutoCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ExaminationAddingRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.NewPatientWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.PatientHeaderGridControl = new DevExpress.XtraGrid.GridControl();
            this.PatientHeaderGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.GenderLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.LastNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.FirstNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.BirthdayDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.FirstNameLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.LastNameLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.BirthdayLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.GenderLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ProgressWizadrPage = new DevExpress.XtraWizard.WizardPage();
            this.layoutControl5 = new DevExpress.XtraLayout.LayoutControl();
            this.TotalCounterLabel = new DevExpress.XtraEditors.LabelControl();
            this.CurrentProgressDescriptionLabel = new DevExpress.XtraEditors.LabelControl();
            this.TotalProgressLabel = new DevExpress.XtraEditors.LabelControl();
            this.CurrentProgressLabel = new DevExpress.XtraEditors.LabelControl();
            this.CurrentProgressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.TotalProgressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this.layoutControlGroup5 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.TotalProgressLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.CurrentProgressLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ManualImportWizardPage = new DevExpress.XtraWizard.WizardPage();
            this.layoutControl3 = new DevExpress.XtraLayout.LayoutControl();
            this.DefaultGenderLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.DefaultFirstNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.DefaultBirthdayDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.DefaultLastNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.DefaultDataImportRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.DefaultFirstNameLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DefaultBirthdayLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DefaultGenderLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DefaultLastNameLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.WizardControl)).BeginInit();
            this.WizardControl.SuspendLayout();
            this.CompletionPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl6)).BeginInit();
            this.layoutControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImportResultMemoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem14)).BeginInit();
            this.ImportModeWizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConverToGarlaraCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PatientsGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PatientsGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewPatientRadioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlPatientsView)).BeginInit();
            this.WelcomePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl4)).BeginInit();
            this.layoutControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConvertToGarlaraAutoCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExaminationAddingRadioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem16)).BeginInit();
            this.NewPatientWizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PatientHeaderGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PatientHeaderGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenderLookUpEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BirthdayDateEdit.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BirthdayDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstNameLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastNameLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BirthdayLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenderLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).BeginInit();
            this.ProgressWizadrPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl5)).BeginInit();
            this.layoutControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CurrentProgressBarControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalProgressBarControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalProgressLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CurrentProgressLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem12)).BeginInit();
            this.ManualImportWizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl3)).BeginInit();
            this.layoutControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultGenderLookUpEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultFirstNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultBirthdayDateEdit.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultBirthdayDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultLastNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultDataImportRadioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultFirstNameLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultBirthdayLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultGenderLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultLastNameLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem17)).BeginInit();
            this.SuspendLayout();
            // 
            // WizardControl
            // 
            this.WizardControl.Controls.Add(this.CompletionPage);
            this.WizardControl.Controls.Add(this.ImportModeWizardPage);
            this.WizardControl.Controls.Add(this.WelcomePage);
            this.WizardControl.Controls.Add(this.NewPatientWizardPage);
            this.WizardControl.Controls.Add(this.ProgressWizadrPage);
            this.WizardControl.Controls.Add(this.ManualImportWizardPage);
            resources.ApplyResources(this.WizardControl, "WizardControl");
            this.WizardControl.Name = "WizardControl";
            this.WizardControl.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.WelcomePage,
            this.ManualImportWizardPage,
            this.ImportModeWizardPage,
            this.NewPatientWizardPage,
            this.ProgressWizadrPage,
            this.CompletionPage});
            // 
            // CompletionPage
            // 
            this.CompletionPage.AllowBack = false;
            this.CompletionPage.AllowCancel = false;
            this.CompletionPage.Controls.Add(this.layoutControl6);
            resources.ApplyResources(this.CompletionPage, "CompletionPage");
            this.CompletionPage.Name = "CompletionPage";
            // 
            // layoutControl6
            // 
            this.layoutControl6.Controls.Add(this.ImportResultMemoEdit);
            resources.ApplyResources(this.layoutControl6, "layoutControl6");
            this.layoutControl6.Name = "layoutControl6";
            this.layoutControl6.Root = this.layoutControlGroup6;
            // 
            // ImportResultMemoEdit
            // 
            resources.ApplyResources(this.ImportResultMemoEdit, "ImportResultMemoEdit");
            this.ImportResultMemoEdit.Name = "ImportResultMemoEdit";
            this.ImportResultMemoEdit.StyleController = this.layoutControl6;
            // 
            // layoutControlGroup6
            // 
            resources.ApplyResources(this.layoutControlGroup6, "layoutControlGroup6");
            this.layoutControlGroup6.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup6.GroupBordersVisible = false;
            this.layoutControlGroup6.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem14,
            this.emptySpaceItem14});
            this.layoutControlGroup6.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup6.Name = "layoutControlGroup6";
            this.layoutControlGroup6.Size = new System.Drawing.Size(487, 433);
            this.layoutControlGroup6.TextVisible = false;
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.Control = this.ImportResultMemoEdit;
            resources.ApplyResources(this.layoutControlItem14, "layoutControlItem14");
            this.layoutControlItem14.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new System.Drawing.Size(467, 389);
            this.layoutControlItem14.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem14.TextToControlDistance = 0;
            this.layoutControlItem14.TextVisible = false;
            // 
            // emptySpaceItem14
            // 
            this.emptySpaceItem14.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem14, "emptySpaceItem14");
            this.emptySpaceItem14.Location = new System.Drawing.Point(0, 389);
            this.emptySpaceItem14.Name = "emptySpaceItem14";
            this.emptySpaceItem14.Size = new System.Drawing.Size(467, 24);
            this.emptySpaceItem14.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ImportModeWizardPage
            // 
            this.ImportModeWizardPage.Controls.Add(this.layoutControl2);
            resources.ApplyResources(this.ImportModeWizardPage, "ImportModeWizardPage");
            this.ImportModeWizardPage.Name = "ImportModeWizardPage";
            // 
            // layoutControl2
            // 
            this.layoutControl2.Controls.Add(this.ConverToGarlaraCheckEdit);
            this.layoutControl2.Controls.Add(this.PatientsGridControl);
            this.layoutControl2.Controls.Add(this.NewPatientRadioGroup);
            resources.ApplyResources(this.layoutControl2, "layoutControl2");
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(811, 228, 550, 552);
            this.layoutControl2.Root = this.layoutControlGroup2;
            // 
            // ConverToGarlaraCheckEdit
            // 
            resources.ApplyResources(this.ConverToGarlaraCheckEdit, "ConverToGarlaraCheckEdit");
            this.ConverToGarlaraCheckEdit.Name = "ConverToGarlaraCheckEdit";
            this.ConverToGarlaraCheckEdit.Properties.Caption = resources.GetString("ConverToGarlaraCheckEdit.Properties.Caption");
            this.ConverToGarlaraCheckEdit.StyleController = this.layoutControl2;
            // 
            // PatientsGridControl
            // 
            resources.ApplyResources(this.PatientsGridControl, "PatientsGridControl");
            this.PatientsGridControl.EmbeddedNavigator.Text = resources.GetString("PatientsGridControl.EmbeddedNavigator.Text");
            this.PatientsGridControl.MainView = this.PatientsGridView;
            this.PatientsGridControl.Name = "PatientsGridControl";
            this.PatientsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.PatientsGridView});
            // 
            // PatientsGridView
            // 
            this.PatientsGridView.GridControl = this.PatientsGridControl;
            this.PatientsGridView.Name = "PatientsGridView";
            this.PatientsGridView.OptionsBehavior.Editable = false;
            this.PatientsGridView.OptionsView.ShowGroupPanel = false;
            // 
            // NewPatientRadioGroup
            // 
            resources.ApplyResources(this.NewPatientRadioGroup, "NewPatientRadioGroup");
            this.NewPatientRadioGroup.Name = "NewPatientRadioGroup";
            this.NewPatientRadioGroup.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("NewPatientRadioGroup.Properties.Appearance.BackColor")));
            this.NewPatientRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            this.NewPatientRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.NewPatientRadioGroup.Properties.Columns = 1;
            this.NewPatientRadioGroup.StyleController = this.layoutControl2;
            // 
            // layoutControlGroup2
            // 
            resources.ApplyResources(this.layoutControlGroup2, "layoutControlGroup2");
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem7,
            this.emptySpaceItem15,
            this.emptySpaceItem2,
            this.layoutControlPatientsView});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Size = new System.Drawing.Size(672, 398);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.ConverToGarlaraCheckEdit;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 352);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(0, 26);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(1, 26);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(652, 26);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.NewPatientRadioGroup;
            resources.ApplyResources(this.layoutControlItem7, "layoutControlItem7");
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem7.MaxSize = new System.Drawing.Size(0, 85);
            this.layoutControlItem7.MinSize = new System.Drawing.Size(54, 85);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(652, 85);
            this.layoutControlItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextToControlDistance = 0;
            this.layoutControlItem7.TextVisible = false;
            // 
            // emptySpaceItem15
            // 
            this.emptySpaceItem15.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem15, "emptySpaceItem15");
            this.emptySpaceItem15.Location = new System.Drawing.Point(0, 85);
            this.emptySpaceItem15.Name = "emptySpaceItem15";
            this.emptySpaceItem15.Size = new System.Drawing.Size(22, 256);
            this.emptySpaceItem15.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem2, "emptySpaceItem2");
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 341);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(652, 11);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlPatientsView
            // 
            this.layoutControlPatientsView.Control = this.PatientsGridControl;
            resources.ApplyResources(this.layoutControlPatientsView, "layoutControlPatientsView");
            this.layoutControlPatientsView.Location = new System.Drawing.Point(22, 85);
            this.layoutControlPatientsView.Name = "layoutControlItem5";
            this.layoutControlPatientsView.Size = new System.Drawing.Size(630, 256);
            this.layoutControlPatientsView.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlPatientsView.TextSize = new System.Drawing.Size(55, 13);
            // 
            // WelcomePage
            // 
            this.WelcomePage.Controls.Add(this.layoutControl4);
            resources.ApplyResources(this.WelcomePage, "WelcomePage");
            this.WelcomePage.Name = "WelcomePage";
            // 
            // layoutControl4
            // 
            this.layoutControl4.Controls.Add(this.ConvertToGarlaraAutoCheckEdit);
            this.layoutControl4.Controls.Add(this.ExaminationAddingRadioGroup);
            resources.ApplyResources(this.layoutControl4, "layoutControl4");
            this.layoutControl4.Name = "layoutControl4";
            this.layoutControl4.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(699, 290, 250, 350);
            this.layoutControl4.Root = this.layoutControlGroup4;
            // 
            // ConvertToGarlaraAutoCheckEdit
            // 
            this.ConvertToGarlaraAutoCheckEdit.AutoSizeInLayoutControl = true;
            resources.ApplyResources(this.ConvertToGarlaraAutoCheckEdit, "ConvertToGarlaraAutoCheckEdit");
            this.ConvertToGarlaraAutoCheckEdit.Name = "ConvertToGarlaraAutoCheckEdit";
            this.ConvertToGarlaraAutoCheckEdit.Properties.Caption = resources.GetString("ConvertToGarlaraAutoCheckEdit.Properties.Caption");
            this.ConvertToGarlaraAutoCheckEdit.StyleController = this.layoutControl4;
            // 
            // ExaminationAddingRadioGroup
            // 
            this.ExaminationAddingRadioGroup.AutoSizeInLayoutControl = true;
            resources.ApplyResources(this.ExaminationAddingRadioGroup, "ExaminationAddingRadioGroup");
            this.ExaminationAddingRadioGroup.Name = "ExaminationAddingRadioGroup";
            this.ExaminationAddingRadioGroup.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ExaminationAddingRadioGroup.Properties.Appearance.BackColor")));
            this.ExaminationAddingRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            this.ExaminationAddingRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ExaminationAddingRadioGroup.StyleController = this.layoutControl4;
            // 
            // layoutControlGroup4
            // 
            resources.ApplyResources(this.layoutControlGroup4, "layoutControlGroup4");
            this.layoutControlGroup4.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup4.GroupBordersVisible = false;
            this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem10,
            this.emptySpaceItem13,
            this.layoutControlItem11,
            this.emptySpaceItem5,
            this.emptySpaceItem16});
            this.layoutControlGroup4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup4.Name = "layoutControlGroup4";
            this.layoutControlGroup4.Size = new System.Drawing.Size(487, 410);
            this.layoutControlGroup4.TextVisible = false;
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.ExaminationAddingRadioGroup;
            resources.ApplyResources(this.layoutControlItem10, "layoutControlItem10");
            this.layoutControlItem10.Location = new System.Drawing.Point(0, 10);
            this.layoutControlItem10.MinSize = new System.Drawing.Size(14, 14);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(467, 85);
            this.layoutControlItem10.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextToControlDistance = 0;
            this.layoutControlItem10.TextVisible = false;
            // 
            // emptySpaceItem13
            // 
            this.emptySpaceItem13.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem13, "emptySpaceItem13");
            this.emptySpaceItem13.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItem13.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem13.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem13.Name = "emptySpaceItem13";
            this.emptySpaceItem13.Size = new System.Drawing.Size(467, 10);
            this.emptySpaceItem13.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem13.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.ConvertToGarlaraAutoCheckEdit;
            resources.ApplyResources(this.layoutControlItem11, "layoutControlItem11");
            this.layoutControlItem11.Location = new System.Drawing.Point(16, 95);
            this.layoutControlItem11.MaxSize = new System.Drawing.Size(0, 25);
            this.layoutControlItem11.MinSize = new System.Drawing.Size(1, 25);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(451, 25);
            this.layoutControlItem11.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextToControlDistance = 0;
            this.layoutControlItem11.TextVisible = false;
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem5, "emptySpaceItem5");
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 95);
            this.emptySpaceItem5.MinSize = new System.Drawing.Size(1, 1);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(16, 25);
            this.emptySpaceItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem16
            // 
            this.emptySpaceItem16.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem16, "emptySpaceItem16");
            this.emptySpaceItem16.Location = new System.Drawing.Point(0, 120);
            this.emptySpaceItem16.MinSize = new System.Drawing.Size(104, 24);
            this.emptySpaceItem16.Name = "emptySpaceItem16";
            this.emptySpaceItem16.Size = new System.Drawing.Size(467, 270);
            this.emptySpaceItem16.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem16.TextSize = new System.Drawing.Size(0, 0);
            // 
            // NewPatientWizardPage
            // 
            this.NewPatientWizardPage.Controls.Add(this.layoutControl1);
            this.NewPatientWizardPage.Name = "NewPatientWizardPage";
            resources.ApplyResources(this.NewPatientWizardPage, "NewPatientWizardPage");
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.PatientHeaderGridControl);
            this.layoutControl1.Controls.Add(this.GenderLookUpEdit);
            this.layoutControl1.Controls.Add(this.LastNameTextEdit);
            this.layoutControl1.Controls.Add(this.FirstNameTextEdit);
            this.layoutControl1.Controls.Add(this.BirthdayDateEdit);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // PatientHeaderGridControl
            // 
            resources.ApplyResources(this.PatientHeaderGridControl, "PatientHeaderGridControl");
            this.PatientHeaderGridControl.MainView = this.PatientHeaderGridView;
            this.PatientHeaderGridControl.Name = "PatientHeaderGridControl";
            this.PatientHeaderGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.PatientHeaderGridView});
            // 
            // PatientHeaderGridView
            // 
            this.PatientHeaderGridView.GridControl = this.PatientHeaderGridControl;
            this.PatientHeaderGridView.Name = "PatientHeaderGridView";
            // 
            // GenderLookUpEdit
            // 
            resources.ApplyResources(this.GenderLookUpEdit, "GenderLookUpEdit");
            this.GenderLookUpEdit.Name = "GenderLookUpEdit";
            this.GenderLookUpEdit.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this.GenderLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("GenderLookUpEdit.Properties.Buttons"))))});
            this.GenderLookUpEdit.Properties.DropDownRows = 2;
            this.GenderLookUpEdit.Properties.PopupResizeMode = DevExpress.XtraEditors.Controls.ResizeMode.FrameResize;
            this.GenderLookUpEdit.Properties.PopupSizeable = false;
            this.GenderLookUpEdit.Properties.ShowFooter = false;
            this.GenderLookUpEdit.Properties.ShowLines = false;
            this.GenderLookUpEdit.StyleController = this.layoutControl1;
            // 
            // LastNameTextEdit
            // 
            resources.ApplyResources(this.LastNameTextEdit, "LastNameTextEdit");
            this.LastNameTextEdit.Name = "LastNameTextEdit";
            this.LastNameTextEdit.Properties.MaxLength = 128;
            this.LastNameTextEdit.StyleController = this.layoutControl1;
            // 
            // FirstNameTextEdit
            // 
            resources.ApplyResources(this.FirstNameTextEdit, "FirstNameTextEdit");
            this.FirstNameTextEdit.Name = "FirstNameTextEdit";
            this.FirstNameTextEdit.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("FirstNameTextEdit.Properties.Appearance.BorderColor")));
            this.FirstNameTextEdit.Properties.Appearance.Options.UseBorderColor = true;
            this.FirstNameTextEdit.Properties.MaxLength = 128;
            this.FirstNameTextEdit.StyleController = this.layoutControl1;
            // 
            // BirthdayDateEdit
            // 
            resources.ApplyResources(this.BirthdayDateEdit, "BirthdayDateEdit");
            this.BirthdayDateEdit.Name = "BirthdayDateEdit";
            this.BirthdayDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("BirthdayDateEdit.Properties.Buttons"))))});
            this.BirthdayDateEdit.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("BirthdayDateEdit.Properties.Mask.MaskType")));
            this.BirthdayDateEdit.Properties.NullDate = "";
            this.BirthdayDateEdit.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.False;
            this.BirthdayDateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.BirthdayDateEdit.StyleController = this.layoutControl1;
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.FirstNameLayout,
            this.LastNameLayout,
            this.BirthdayLayout,
            this.GenderLayout,
            this.emptySpaceItem1,
            this.layoutControlItem15,
            this.emptySpaceItem8});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(672, 398);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // FirstNameLayout
            // 
            this.FirstNameLayout.Control = this.FirstNameTextEdit;
            resources.ApplyResources(this.FirstNameLayout, "FirstNameLayout");
            this.FirstNameLayout.Location = new System.Drawing.Point(0, 24);
            this.FirstNameLayout.Name = "FirstNameLayout";
            this.FirstNameLayout.Size = new System.Drawing.Size(514, 24);
            this.FirstNameLayout.TextSize = new System.Drawing.Size(48, 13);
            // 
            // LastNameLayout
            // 
            this.LastNameLayout.Control = this.LastNameTextEdit;
            resources.ApplyResources(this.LastNameLayout, "LastNameLayout");
            this.LastNameLayout.Location = new System.Drawing.Point(0, 0);
            this.LastNameLayout.Name = "LastNameLayout";
            this.LastNameLayout.Size = new System.Drawing.Size(514, 24);
            this.LastNameLayout.TextSize = new System.Drawing.Size(48, 13);
            // 
            // BirthdayLayout
            // 
            this.BirthdayLayout.Control = this.BirthdayDateEdit;
            resources.ApplyResources(this.BirthdayLayout, "BirthdayLayout");
            this.BirthdayLayout.Location = new System.Drawing.Point(0, 48);
            this.BirthdayLayout.Name = "BirthdayLayout";
            this.BirthdayLayout.Size = new System.Drawing.Size(514, 24);
            this.BirthdayLayout.TextSize = new System.Drawing.Size(48, 13);
            // 
            // GenderLayout
            // 
            this.GenderLayout.Control = this.GenderLookUpEdit;
            resources.ApplyResources(this.GenderLayout, "GenderLayout");
            this.GenderLayout.Location = new System.Drawing.Point(0, 72);
            this.GenderLayout.Name = "GenderLayout";
            this.GenderLayout.Size = new System.Drawing.Size(514, 24);
            this.GenderLayout.TextSize = new System.Drawing.Size(48, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem1, "emptySpaceItem1");
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 96);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(514, 10);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.PatientHeaderGridControl;
            resources.ApplyResources(this.layoutControlItem15, "layoutControlItem15");
            this.layoutControlItem15.Location = new System.Drawing.Point(0, 106);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new System.Drawing.Size(652, 272);
            this.layoutControlItem15.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem15.TextToControlDistance = 0;
            this.layoutControlItem15.TextVisible = false;
            // 
            // emptySpaceItem8
            // 
            this.emptySpaceItem8.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem8, "emptySpaceItem8");
            this.emptySpaceItem8.Location = new System.Drawing.Point(514, 0);
            this.emptySpaceItem8.Name = "emptySpaceItem8";
            this.emptySpaceItem8.Size = new System.Drawing.Size(138, 106);
            this.emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ProgressWizadrPage
            // 
            this.ProgressWizadrPage.Controls.Add(this.layoutControl5);
            this.ProgressWizadrPage.Name = "ProgressWizadrPage";
            resources.ApplyResources(this.ProgressWizadrPage, "ProgressWizadrPage");
            // 
            // layoutControl5
            // 
            this.layoutControl5.Controls.Add(this.TotalCounterLabel);
            this.layoutControl5.Controls.Add(this.CurrentProgressDescriptionLabel);
            this.layoutControl5.Controls.Add(this.TotalProgressLabel);
            this.layoutControl5.Controls.Add(this.CurrentProgressLabel);
            this.layoutControl5.Controls.Add(this.CurrentProgressBarControl);
            this.layoutControl5.Controls.Add(this.TotalProgressBarControl);
            resources.ApplyResources(this.layoutControl5, "layoutControl5");
            this.layoutControl5.Name = "layoutControl5";
            this.layoutControl5.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(936, 311, 250, 350);
            this.layoutControl5.Root = this.layoutControlGroup5;
            // 
            // TotalCounterLabel
            // 
            resources.ApplyResources(this.TotalCounterLabel, "TotalCounterLabel");
            this.TotalCounterLabel.Name = "TotalCounterLabel";
            this.TotalCounterLabel.StyleController = this.layoutControl5;
            // 
            // CurrentProgressDescriptionLabel
            // 
            resources.ApplyResources(this.CurrentProgressDescriptionLabel, "CurrentProgressDescriptionLabel");
            this.CurrentProgressDescriptionLabel.Name = "CurrentProgressDescriptionLabel";
            this.CurrentProgressDescriptionLabel.StyleController = this.layoutControl5;
            // 
            // TotalProgressLabel
            // 
            resources.ApplyResources(this.TotalProgressLabel, "TotalProgressLabel");
            this.TotalProgressLabel.Name = "TotalProgressLabel";
            this.TotalProgressLabel.StyleController = this.layoutControl5;
            // 
            // CurrentProgressLabel
            // 
            resources.ApplyResources(this.CurrentProgressLabel, "CurrentProgressLabel");
            this.CurrentProgressLabel.Name = "CurrentProgressLabel";
            this.CurrentProgressLabel.StyleController = this.layoutControl5;
            // 
            // CurrentProgressBarControl
            // 
            resources.ApplyResources(this.CurrentProgressBarControl, "CurrentProgressBarControl");
            this.CurrentProgressBarControl.Name = "CurrentProgressBarControl";
            this.CurrentProgressBarControl.StyleController = this.layoutControl5;
            // 
            // TotalProgressBarControl
            // 
            resources.ApplyResources(this.TotalProgressBarControl, "TotalProgressBarControl");
            this.TotalProgressBarControl.Name = "TotalProgressBarControl";
            this.TotalProgressBarControl.StyleController = this.layoutControl5;
            // 
            // layoutControlGroup5
            // 
            resources.ApplyResources(this.layoutControlGroup5, "layoutControlGroup5");
            this.layoutControlGroup5.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup5.GroupBordersVisible = false;
            this.layoutControlGroup5.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.TotalProgressLayoutControlItem,
            this.CurrentProgressLayoutControlItem,
            this.emptySpaceItem4,
            this.emptySpaceItem9,
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.layoutControlItem16,
            this.emptySpaceItem6,
            this.layoutControlItem17,
            this.emptySpaceItem12});
            this.layoutControlGroup5.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup5.Name = "layoutControlGroup5";
            this.layoutControlGroup5.Size = new System.Drawing.Size(672, 398);
            this.layoutControlGroup5.TextVisible = false;
            // 
            // TotalProgressLayoutControlItem
            // 
            this.TotalProgressLayoutControlItem.Control = this.TotalProgressBarControl;
            resources.ApplyResources(this.TotalProgressLayoutControlItem, "TotalProgressLayoutControlItem");
            this.TotalProgressLayoutControlItem.Location = new System.Drawing.Point(0, 0);
            this.TotalProgressLayoutControlItem.Name = "TotalProgressLayoutControlItem";
            this.TotalProgressLayoutControlItem.Size = new System.Drawing.Size(652, 20);
            this.TotalProgressLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.TotalProgressLayoutControlItem.TextToControlDistance = 0;
            this.TotalProgressLayoutControlItem.TextVisible = false;
            // 
            // CurrentProgressLayoutControlItem
            // 
            this.CurrentProgressLayoutControlItem.Control = this.CurrentProgressBarControl;
            resources.ApplyResources(this.CurrentProgressLayoutControlItem, "CurrentProgressLayoutControlItem");
            this.CurrentProgressLayoutControlItem.Location = new System.Drawing.Point(0, 48);
            this.CurrentProgressLayoutControlItem.Name = "CurrentProgressLayoutControlItem";
            this.CurrentProgressLayoutControlItem.Size = new System.Drawing.Size(652, 19);
            this.CurrentProgressLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.CurrentProgressLayoutControlItem.TextToControlDistance = 0;
            this.CurrentProgressLayoutControlItem.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem4, "emptySpaceItem4");
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 84);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(652, 294);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem9
            // 
            this.emptySpaceItem9.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem9, "emptySpaceItem9");
            this.emptySpaceItem9.Location = new System.Drawing.Point(0, 37);
            this.emptySpaceItem9.Name = "emptySpaceItem9";
            this.emptySpaceItem9.Size = new System.Drawing.Size(652, 11);
            this.emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.CurrentProgressLabel;
            resources.ApplyResources(this.layoutControlItem12, "layoutControlItem12");
            this.layoutControlItem12.Location = new System.Drawing.Point(636, 67);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(16, 17);
            this.layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem12.TextToControlDistance = 0;
            this.layoutControlItem12.TextVisible = false;
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.TotalProgressLabel;
            resources.ApplyResources(this.layoutControlItem13, "layoutControlItem13");
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 20);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(626, 17);
            this.layoutControlItem13.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.SupportHorzAlignment;
            this.layoutControlItem13.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem13.TextToControlDistance = 0;
            this.layoutControlItem13.TextVisible = false;
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.CurrentProgressDescriptionLabel;
            resources.ApplyResources(this.layoutControlItem16, "layoutControlItem16");
            this.layoutControlItem16.Location = new System.Drawing.Point(0, 67);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(626, 17);
            this.layoutControlItem16.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.SupportHorzAlignment;
            this.layoutControlItem16.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem16.TextToControlDistance = 0;
            this.layoutControlItem16.TextVisible = false;
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem6, "emptySpaceItem6");
            this.emptySpaceItem6.Location = new System.Drawing.Point(626, 67);
            this.emptySpaceItem6.MaxSize = new System.Drawing.Size(0, 17);
            this.emptySpaceItem6.MinSize = new System.Drawing.Size(10, 17);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(10, 17);
            this.emptySpaceItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem17
            // 
            this.layoutControlItem17.Control = this.TotalCounterLabel;
            resources.ApplyResources(this.layoutControlItem17, "layoutControlItem17");
            this.layoutControlItem17.Location = new System.Drawing.Point(636, 20);
            this.layoutControlItem17.Name = "layoutControlItem17";
            this.layoutControlItem17.Size = new System.Drawing.Size(16, 17);
            this.layoutControlItem17.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem17.TextToControlDistance = 0;
            this.layoutControlItem17.TextVisible = false;
            // 
            // emptySpaceItem12
            // 
            this.emptySpaceItem12.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem12, "emptySpaceItem12");
            this.emptySpaceItem12.Location = new System.Drawing.Point(626, 20);
            this.emptySpaceItem12.MaxSize = new System.Drawing.Size(0, 17);
            this.emptySpaceItem12.MinSize = new System.Drawing.Size(10, 17);
            this.emptySpaceItem12.Name = "emptySpaceItem12";
            this.emptySpaceItem12.Size = new System.Drawing.Size(10, 17);
            this.emptySpaceItem12.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem12.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ManualImportWizardPage
            // 
            this.ManualImportWizardPage.Controls.Add(this.layoutControl3);
            resources.ApplyResources(this.ManualImportWizardPage, "ManualImportWizardPage");
            this.ManualImportWizardPage.Name = "ManualImportWizardPage";
            // 
            // layoutControl3
            // 
            this.layoutControl3.Controls.Add(this.DefaultGenderLookUpEdit);
            this.layoutControl3.Controls.Add(this.DefaultFirstNameTextEdit);
            this.layoutControl3.Controls.Add(this.DefaultBirthdayDateEdit);
            this.layoutControl3.Controls.Add(this.DefaultLastNameTextEdit);
            this.layoutControl3.Controls.Add(this.DefaultDataImportRadioGroup);
            resources.ApplyResources(this.layoutControl3, "layoutControl3");
            this.layoutControl3.Name = "layoutControl3";
            this.layoutControl3.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(880, 282, 250, 350);
            this.layoutControl3.Root = this.layoutControlGroup3;
            // 
            // DefaultGenderLookUpEdit
            // 
            resources.ApplyResources(this.DefaultGenderLookUpEdit, "DefaultGenderLookUpEdit");
            this.DefaultGenderLookUpEdit.Name = "DefaultGenderLookUpEdit";
            this.DefaultGenderLookUpEdit.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this.DefaultGenderLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DefaultGenderLookUpEdit.Properties.Buttons"))))});
            this.DefaultGenderLookUpEdit.Properties.DropDownRows = 3;
            this.DefaultGenderLookUpEdit.Properties.PopupResizeMode = DevExpress.XtraEditors.Controls.ResizeMode.FrameResize;
            this.DefaultGenderLookUpEdit.Properties.PopupSizeable = false;
            this.DefaultGenderLookUpEdit.Properties.ShowFooter = false;
            this.DefaultGenderLookUpEdit.Properties.ShowLines = false;
            this.DefaultGenderLookUpEdit.StyleController = this.layoutControl3;
            // 
            // DefaultFirstNameTextEdit
            // 
            resources.ApplyResources(this.DefaultFirstNameTextEdit, "DefaultFirstNameTextEdit");
            this.DefaultFirstNameTextEdit.Name = "DefaultFirstNameTextEdit";
            this.DefaultFirstNameTextEdit.Properties.MaxLength = 128;
            this.DefaultFirstNameTextEdit.StyleController = this.layoutControl3;
            // 
            // DefaultBirthdayDateEdit
            // 
            resources.ApplyResources(this.DefaultBirthdayDateEdit, "DefaultBirthdayDateEdit");
            this.DefaultBirthdayDateEdit.Name = "DefaultBirthdayDateEdit";
            this.DefaultBirthdayDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("DefaultBirthdayDateEdit.Properties.Buttons"))))});
            this.DefaultBirthdayDateEdit.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("DefaultBirthdayDateEdit.Properties.Mask.MaskType")));
            this.DefaultBirthdayDateEdit.Properties.NullDate = "";
            this.DefaultBirthdayDateEdit.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.False;
            this.DefaultBirthdayDateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DefaultBirthdayDateEdit.StyleController = this.layoutControl3;
            // 
            // DefaultLastNameTextEdit
            // 
            resources.ApplyResources(this.DefaultLastNameTextEdit, "DefaultLastNameTextEdit");
            this.DefaultLastNameTextEdit.Name = "DefaultLastNameTextEdit";
            this.DefaultLastNameTextEdit.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("DefaultLastNameTextEdit.Properties.Appearance.BorderColor")));
            this.DefaultLastNameTextEdit.Properties.Appearance.Options.UseBorderColor = true;
            this.DefaultLastNameTextEdit.Properties.MaxLength = 128;
            this.DefaultLastNameTextEdit.StyleController = this.layoutControl3;
            // 
            // DefaultDataImportRadioGroup
            // 
            resources.ApplyResources(this.DefaultDataImportRadioGroup, "DefaultDataImportRadioGroup");
            this.DefaultDataImportRadioGroup.Name = "DefaultDataImportRadioGroup";
            this.DefaultDataImportRadioGroup.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("DefaultDataImportRadioGroup.Properties.Appearance.BackColor")));
            this.DefaultDataImportRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            this.DefaultDataImportRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.DefaultDataImportRadioGroup.StyleController = this.layoutControl3;
            // 
            // layoutControlGroup3
            // 
            resources.ApplyResources(this.layoutControlGroup3, "layoutControlGroup3");
            this.layoutControlGroup3.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.DefaultFirstNameLayoutItem,
            this.DefaultBirthdayLayoutItem,
            this.DefaultGenderLayoutItem,
            this.emptySpaceItem10,
            this.emptySpaceItem11,
            this.DefaultLastNameLayoutItem,
            this.emptySpaceItem18});
            this.layoutControlGroup3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup3.Name = "Root";
            this.layoutControlGroup3.Size = new System.Drawing.Size(672, 398);
            this.layoutControlGroup3.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.DefaultDataImportRadioGroup;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.MaxSize = new System.Drawing.Size(0, 85);
            this.layoutControlItem2.MinSize = new System.Drawing.Size(54, 85);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(652, 85);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // DefaultFirstNameLayoutItem
            // 
            this.DefaultFirstNameLayoutItem.Control = this.DefaultFirstNameTextEdit;
            resources.ApplyResources(this.DefaultFirstNameLayoutItem, "DefaultFirstNameLayoutItem");
            this.DefaultFirstNameLayoutItem.Location = new System.Drawing.Point(10, 109);
            this.DefaultFirstNameLayoutItem.Name = "DefaultFirstNameLayoutItem";
            this.DefaultFirstNameLayoutItem.Size = new System.Drawing.Size(529, 24);
            this.DefaultFirstNameLayoutItem.TextSize = new System.Drawing.Size(48, 13);
            // 
            // DefaultBirthdayLayoutItem
            // 
            this.DefaultBirthdayLayoutItem.Control = this.DefaultBirthdayDateEdit;
            resources.ApplyResources(this.DefaultBirthdayLayoutItem, "DefaultBirthdayLayoutItem");
            this.DefaultBirthdayLayoutItem.Location = new System.Drawing.Point(10, 133);
            this.DefaultBirthdayLayoutItem.Name = "DefaultBirthdayLayoutItem";
            this.DefaultBirthdayLayoutItem.Size = new System.Drawing.Size(529, 24);
            this.DefaultBirthdayLayoutItem.TextSize = new System.Drawing.Size(48, 13);
            // 
            // DefaultGenderLayoutItem
            // 
            this.DefaultGenderLayoutItem.Control = this.DefaultGenderLookUpEdit;
            resources.ApplyResources(this.DefaultGenderLayoutItem, "DefaultGenderLayoutItem");
            this.DefaultGenderLayoutItem.Location = new System.Drawing.Point(10, 157);
            this.DefaultGenderLayoutItem.Name = "DefaultGenderLayoutItem";
            this.DefaultGenderLayoutItem.Size = new System.Drawing.Size(529, 24);
            this.DefaultGenderLayoutItem.TextSize = new System.Drawing.Size(48, 13);
            // 
            // emptySpaceItem10
            // 
            this.emptySpaceItem10.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem10, "emptySpaceItem10");
            this.emptySpaceItem10.Location = new System.Drawing.Point(10, 181);
            this.emptySpaceItem10.Name = "emptySpaceItem10";
            this.emptySpaceItem10.Size = new System.Drawing.Size(642, 197);
            this.emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem11
            // 
            this.emptySpaceItem11.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem11, "emptySpaceItem11");
            this.emptySpaceItem11.Location = new System.Drawing.Point(0, 85);
            this.emptySpaceItem11.Name = "emptySpaceItem11";
            this.emptySpaceItem11.Size = new System.Drawing.Size(10, 293);
            this.emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DefaultLastNameLayoutItem
            // 
            this.DefaultLastNameLayoutItem.Control = this.DefaultLastNameTextEdit;
            resources.ApplyResources(this.DefaultLastNameLayoutItem, "DefaultLastNameLayoutItem");
            this.DefaultLastNameLayoutItem.Location = new System.Drawing.Point(10, 85);
            this.DefaultLastNameLayoutItem.Name = "DefaultLastNameLayoutItem";
            this.DefaultLastNameLayoutItem.Size = new System.Drawing.Size(529, 24);
            this.DefaultLastNameLayoutItem.TextSize = new System.Drawing.Size(48, 13);
            // 
            // emptySpaceItem18
            // 
            this.emptySpaceItem18.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem18, "emptySpaceItem18");
            this.emptySpaceItem18.Location = new System.Drawing.Point(539, 85);
            this.emptySpaceItem18.Name = "emptySpaceItem18";
            this.emptySpaceItem18.Size = new System.Drawing.Size(113, 96);
            this.emptySpaceItem18.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem3, "emptySpaceItem3");
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 23);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(104, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem7";
            this.emptySpaceItem3.Size = new System.Drawing.Size(617, 10);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem7, "emptySpaceItem7");
            this.emptySpaceItem7.Location = new System.Drawing.Point(10, 337);
            this.emptySpaceItem7.MaxSize = new System.Drawing.Size(0, 5);
            this.emptySpaceItem7.MinSize = new System.Drawing.Size(104, 5);
            this.emptySpaceItem7.Name = "emptySpaceItem2";
            this.emptySpaceItem7.Size = new System.Drawing.Size(642, 5);
            this.emptySpaceItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem17
            // 
            this.emptySpaceItem17.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem17, "emptySpaceItem17");
            this.emptySpaceItem17.Location = new System.Drawing.Point(10, 337);
            this.emptySpaceItem17.MaxSize = new System.Drawing.Size(0, 5);
            this.emptySpaceItem17.MinSize = new System.Drawing.Size(104, 5);
            this.emptySpaceItem17.Name = "emptySpaceItem2";
            this.emptySpaceItem17.Size = new System.Drawing.Size(642, 5);
            this.emptySpaceItem17.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem17.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ImportWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.WizardControl);
            this.MaximizeBox = false;
            this.Name = "ImportWizardForm";
            ((System.ComponentModel.ISupportInitialize)(this.WizardControl)).EndInit();
            this.WizardControl.ResumeLayout(false);
            this.CompletionPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl6)).EndInit();
            this.layoutControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImportResultMemoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem14)).EndInit();
            this.ImportModeWizardPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ConverToGarlaraCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PatientsGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PatientsGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewPatientRadioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlPatientsView)).EndInit();
            this.WelcomePage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl4)).EndInit();
            this.layoutControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ConvertToGarlaraAutoCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExaminationAddingRadioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem16)).EndInit();
            this.NewPatientWizardPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PatientHeaderGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PatientHeaderGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenderLookUpEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BirthdayDateEdit.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BirthdayDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstNameLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastNameLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BirthdayLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GenderLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).EndInit();
            this.ProgressWizadrPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl5)).EndInit();
            this.layoutControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CurrentProgressBarControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalProgressBarControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalProgressLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CurrentProgressLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem12)).EndInit();
            this.ManualImportWizardPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl3)).EndInit();
            this.layoutControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DefaultGenderLookUpEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultFirstNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultBirthdayDateEdit.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultBirthdayDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultLastNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultDataImportRadioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultFirstNameLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultBirthdayLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultGenderLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DefaultLastNameLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem17)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl PatientsGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView PatientsGridView;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.TextEdit LastNameTextEdit;
        private DevExpress.XtraEditors.TextEdit FirstNameTextEdit;
        private DevExpress.XtraEditors.DateEdit BirthdayDateEdit;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem FirstNameLayout;
        private DevExpress.XtraLayout.LayoutControlItem LastNameLayout;
        private DevExpress.XtraEditors.LookUpEdit GenderLookUpEdit;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem BirthdayLayout;
        private DevExpress.XtraLayout.LayoutControlItem GenderLayout;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.CheckEdit ConverToGarlaraCheckEdit;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraWizard.WizardControl WizardControl;
        private DevExpress.XtraWizard.WizardPage ProgressWizadrPage;
        private DevExpress.XtraWizard.WizardPage NewPatientWizardPage;
        private DevExpress.XtraWizard.WizardPage ImportModeWizardPage;
        private DevExpress.XtraWizard.WelcomeWizardPage WelcomePage;
        private DevExpress.XtraWizard.CompletionWizardPage CompletionPage;
        private DevExpress.XtraWizard.WizardPage ManualImportWizardPage;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraEditors.RadioGroup DefaultDataImportRadioGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.LookUpEdit DefaultGenderLookUpEdit;
        private DevExpress.XtraEditors.TextEdit DefaultFirstNameTextEdit;
        private DevExpress.XtraEditors.DateEdit DefaultBirthdayDateEdit;
        private DevExpress.XtraEditors.TextEdit DefaultLastNameTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem DefaultFirstNameLayoutItem;
        private DevExpress.XtraLayout.LayoutControlItem DefaultBirthdayLayoutItem;
        private DevExpress.XtraLayout.LayoutControlItem DefaultGenderLayoutItem;
        private DevExpress.XtraLayout.LayoutControlItem DefaultLastNameLayoutItem;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private DevExpress.XtraEditors.RadioGroup ExaminationAddingRadioGroup;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem13;
        private DevExpress.XtraLayout.LayoutControl layoutControl5;
        private DevExpress.XtraEditors.ProgressBarControl TotalProgressBarControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        private DevExpress.XtraLayout.LayoutControlItem TotalProgressLayoutControlItem;
        private DevExpress.XtraEditors.ProgressBarControl CurrentProgressBarControl;
        private DevExpress.XtraLayout.LayoutControlItem CurrentProgressLayoutControlItem;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraEditors.CheckEdit ConvertToGarlaraAutoCheckEdit;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraEditors.LabelControl CurrentProgressLabel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraEditors.LabelControl TotalProgressLabel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControl layoutControl6;
        private DevExpress.XtraEditors.MemoEdit ImportResultMemoEdit;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem14;
        private DevExpress.XtraGrid.GridControl PatientHeaderGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView PatientHeaderGridView;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraEditors.RadioGroup NewPatientRadioGroup;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem16;
        private DevExpress.XtraEditors.LabelControl CurrentProgressDescriptionLabel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraEditors.LabelControl TotalCounterLabel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlPatientsView;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem18;
    }
}
