/*
 * Adds import commands to the main window: one action saves a copy of the bundled patient template
 * or imports patients from an Excel workbook, and another imports examination files picked one by
 * one or gathered from a folder. Execute handlers are attached on activation and detached on
 * deactivation. Each examination import creates an ImportExaminationController that is kept in a
 * field so deactivation can dispose it. When that controller reports completion, the matching list
 * views inside the current dashboard are reloaded and the new records selected, while a finished
 * patient import refreshes the window's object spaces instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using static DevExpress.Persistent.Base.Tracing;
using TaldaNor.Common;
using TaldaNor.Common.Managers;
using TaldaNor.Module.Controllers;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Controllers.Import;
using TaldaNor.Common.Tools;
using DevExpress.XtraEditors;
using Nostrum.XDynamicModule;
using DevExpress.ExpressApp.Security;
using ListView = DevExpress.ExpressApp.ListView;
namespace TaldaNor.Module.Win.Controllers
{
    public class ImportController : WindowController
    {
        /// <summary>
        /// The two item ids below are compared against SelectedChoiceActionItem.Id in
        /// importPatientsAction_Execute, so changing one here changes which branch an item reaches.
        /// </summary>
        public const string ImportPatientsActionId = "ImportPatientsAction";
        public const string ImportFromExcelActionId = "ImportFromExcelActionId";
        public const string UploadExcelTemplateId = "UploadExcelTemplateId";

        public const string ImportExaminationActionId = "ImportExaminationAction";
        public const string ImportExaminationActionCaption = "ImportExamination";

        /// <summary>
        /// Key in the Active list of the examination action under which the permission check result
        /// is stored, so other keys cannot mask or override it.
        /// </summary>
        public const string ActionActiveKeySecurity = "Security";

        /// <summary>
        /// Group name passed to CaptionHelper for the dialog titles, filter titles and the
        /// localized template file name.
        /// </summary>
        public const string LocalizationGroupId = "ImportController";

        private SimpleAction importExaminationAction;
        private SingleChoiceAction importExaminationChoiceAction;
        private SimpleAction ambulatoryManagmentAction;
        /// <summary>
        /// Holds the most recently created import controller; each new import assigns a new
        /// instance, and OnDeactivated disposes whatever instance is held at that time.
        /// </summary>
        private ImportExaminationController importController;

        SingleChoiceAction importPatientsAction;

        private IContainer components;

        public ImportController()
        {
            // InitializeComponent must run first because it creates the components container that
            // RegisterActions receives.
            this.InitializeComponent();
            this.RegisterActions(this.components);
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;

            // Items are operations shown on click, so picking an item raises Execute with that
            // item in SelectedChoiceActionItem rather than changing a selection state.
            importExaminationChoiceAction = new SingleChoiceAction()
            {
                Id = ImportExaminationActionId,
                ImageName = "import",
                Caption = ImportExaminationActionCaption,
                Category = ImportExaminationActionCaption,
                PaintStyle = ActionItemPaintStyle.Image,
                ItemType = SingleChoiceActionItemType.ItemIsOperation,
                ShowItemsOnClick = true
            };

            // These item ids are repeated as string literals in
            // ImportExaminationChoiceAction_Execute and must stay identical there.
            importExaminationChoiceAction.Items.Add(
                new ChoiceActionItem()
                    {
                        Id = "ImportExaminationFilesId",
                        Caption = "Import Files"
                    });
            importExaminationChoiceAction.Items.Add(
                 new ChoiceActionItem()
                    {
                        Id = "ImportExaminationFromFolderId",
                        Caption = "Import from Folder"
                    });


            // Evaluated once, when the controller is constructed: the action is shown only if the
            // current user may create both examinations and patients.
            importExaminationChoiceAction.Active.SetItemValue(ActionActiveKeySecurity,
                SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IExamination), null, null, "Create")) &&
                SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IPatient), null, null, "Create")));
            this.Actions.Add(importExaminationChoiceAction);
  
            importPatientsAction = new SingleChoiceAction()
            {
                Id = ImportPatientsActionId,
                Caption = "Import of patients",
                ImageName = "cards",
                Category = ImportExaminationActionCaption,
                PaintStyle = ActionItemPaintStyle.Image,
                ItemType = SingleChoiceActionItemType.ItemIsOperation,
                ShowItemsOnClick = true
            };

            // Import list of patients from Excel
            importPatientsAction.Items.Add(
                new ChoiceActionItem()
                {
                    Id = ImportFromExcelActionId, 
                    ImageName = "Action_Export_ToXLSX", 
                    Caption = "Import a list of patients from Excel" 
                });
            importPatientsAction.Items.Add(
                new ChoiceActionItem()
                {
                    Id = UploadExcelTemplateId, 
                    Caption = "Upload patients list template" 
                });
            // PatientImportHelper.IsActive is read once here, so the patient import action's
            // visibility is fixed for the life of this controller.
            importPatientsAction.Active.SetItemValue("IsActive", PatientImportHelper.IsActive);
            Actions.Add(importPatientsAction);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Subscribing here and unsubscribing in OnDeactivated keeps one handler per action
            // while the window is active.
            importPatientsAction.Execute += importPatientsAction_Execute;
            importExaminationChoiceAction.Execute += ImportExaminationChoiceAction_Execute;
        }

        protected override void OnDeactivated()
        {
            importPatientsAction.Execute -= importPatientsAction_Execute;
            importExaminationChoiceAction.Execute -= ImportExaminationChoiceAction_Execute;
            // Null when no examination import has been started while this controller was active.
            if (importController != null)
            {
                importController.Dispose();
            }
            base.OnDeactivated();
        }

        void importPatientsAction_Execute(object sender, DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventArgs e)
        {
            try
            {
                if (e.SelectedChoiceActionItem.Id == UploadExcelTemplateId)
                    {
                    // The template is looked up next to the application binaries, not in the
                    // user's working directory.
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PatientImportHelper.PatientsTemplateFile);
                    if (File.Exists(path))
                    {
                        string fileExtension = Path.GetExtension(path);
                        // For a template named with the extension ".xlsx" this yields
                        // "(*.xlsx)|*.xlsx", a one-entry filter for the save dialog.
                        string filter = "(*" + fileExtension + ")|*" + fileExtension;
                        string templateFileName = Path.GetFileName(path);
                        string localizedFileName = CaptionHelper.GetLocalizedText(LocalizationGroupId, "PatientsTemplateFileName");
                        // A localized name replaces only the base name; the original extension is
                        // kept, so "Patients" plus ".xlsx" becomes "Patients.xlsx".
                        if (!string.IsNullOrEmpty(localizedFileName))
                        {
                            templateFileName = localizedFileName + fileExtension;
                        }
                        SaveFileDialog dialog = new SaveFileDialog { FileName = templateFileName, DefaultExt = fileExtension, Filter = filter };
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            try
                            {
                                string templatePath = dialog.FileName;
                                // The copy overwrites an existing file at the chosen path. Copy
                                // failures are logged and reported to the user.
                                File.Copy(path, templatePath, true);
                                // The file is shown in its folder only after the copy is confirmed
                                // to exist at the chosen path.
                                if (File.Exists(templatePath))
                                {
                                    CommonProc.OpenFolderAndSelectItem(templatePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                Tracer.LogError(ex);
                                XtraMessageBox.Show(ex.Message, Application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    else
                    {
                        // A missing template is only logged; the user sees no message and no
                        // dialog opens.
                        Tracer.LogError(string.Format("Template file '{0}' not exist ", path));
                    }
                    }
                else if (e.SelectedChoiceActionItem.Id == ImportFromExcelActionId)
                    {
                    
                    OpenFileDialog dialog = new OpenFileDialog
                    {
                        Filter = "Excel Files (*.xls, *.xlsx)|*.xls;*.xlsx|All Files (*.*)|*.*"
                    };
                    
                    DialogResult result = dialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        
                        string FilePath = dialog.FileName;
                        
                        // The workbook is read from these two fixed sheet names; a file whose
                        // sheets are named differently yields no table.
                        const string patExcelDataSheet = "Сотрудники";
                        const string patExcelInfoSheet = "Список сотрудников";
                        // The table name joins the file path and both sheet names with semicolons,
                        // e.g. "C:\data.xlsx;<info sheet>;<data sheet>;", so the form receives the
                        // source along with the rows.
                        string tableName = FilePath + ";" + patExcelInfoSheet + ";" + patExcelDataSheet + ";";
                        
                        // A null result means no importable data was found, which leads to the
                        // information message below instead of the import form.
                        DataTable table = ExcelHelper.GetTableFromWorkbook(FilePath, patExcelInfoSheet, patExcelDataSheet);
                
                        if (table != null)
                        {
                            table.TableName = tableName;
                            // The form is modal, so UpdateWindow runs only after the user closes
                            // it.
                            ImportPatientsForm form = new ImportPatientsForm(Application, table) { StartPosition = FormStartPosition.CenterParent, Width = 800, Height = 600 };
                            form.ShowDialog();
                            UpdateWindow();
                        }
                        else
                        {
                            string message = "Не удалось найти данные для импорта.\r\n\r\n" + "" +
                                "Файл '" + Path.GetFileName(FilePath) + "' не содержит данных доступных для импорта.\r\n\r\n";
                            XtraMessageBox.Show(message, Application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    }
            }
            catch (Exception ex)
            {
                // Any failure not caught by the inner handlers, including dialog or Excel reading
                // errors, reaches the user as a UserFriendlyException wrapping the original
                // exception.
                throw new UserFriendlyException(ex);
            }
        }
        void ImportExaminationChoiceAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            string id = e.SelectedChoiceActionItem.Id;
            try
            {
                if (id == "ImportExaminationFilesId")
                {
                    OpenFileDialog dialog = new OpenFileDialog
                    {
                        CheckFileExists = true,
                        Multiselect = true,
                        CheckPathExists = true,
                        Filter = GetDialogFilter(),
                        Title=  CaptionHelper.GetLocalizedText(LocalizationGroupId, "ImportFileDialogTitle")
                    };
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The import works on the object space of the view currently shown in the
                        // window, and completion is reported through ImportCompleted rather than
                        // by StartImport's return.
                        importController = new ImportExaminationController(this.Window.View.ObjectSpace);
                        importController.ImportCompleted += ImportExaminationController_ImportCompleted;
                        importController.StartImport(dialog.FileNames);
                    }
                }
                else if (id == "ImportExaminationFromFolderId")
                {
                    FolderBrowserDialog dialog = new FolderBrowserDialog() { ShowNewFolderButton = false };
                    DialogResult result = dialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        string selectedFolder = dialog.SelectedPath;
                        List<FileInfo> fileNamesList = new List<FileInfo>();
                        DirectoryInfo dir = new DirectoryInfo(selectedFolder);
                        if (dir.Exists)
                        {
                            // Only the chosen folder and its immediate subfolders are read; a
                            // folder that no longer exists leaves the list empty.
                            DirectoryInfo[] directories = dir.GetDirectories();
                            // Only the chosen folder and its direct subfolders are searched for
                            // .garlara files. Deeper levels are not searched.
                            FileInfo[] filesGarlaraFiles = dir.GetFiles("*.garlara");
                            fileNamesList.AddRange(filesGarlaraFiles);
                            foreach (var directory in directories)
                            {
                                filesGarlaraFiles = directory.GetFiles("*.garlara");
                                fileNamesList.AddRange(filesGarlaraFiles);
                            }
                        }
                        // With no .garlara files found, nothing is started and the user gets no
                        // message.
                        if (fileNamesList.Count > 0)
                        {
                            importController = new ImportExaminationController(this.Window.View.ObjectSpace);
                            importController.ImportCompleted += ImportExaminationController_ImportCompleted;
                            // Full paths are passed so StartImport receives the same form of names
                            // as the multi-select file dialog provides.
                            string[] FilterName = fileNamesList.Select(f => f.FullName).ToArray();
                            importController.StartImport(FilterName);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }
        /// <summary>
        /// Performs the same file-dialog import as the "Import Files" item, with the EventArgs
        /// signature of a plain action handler.
        /// </summary>
        void ImportExamination_Execute(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    CheckFileExists = true,
                    Multiselect = true,
                    CheckPathExists = true,
                    Filter = this.GetDialogFilter(),
                    Title = CaptionHelper.GetLocalizedText(LocalizationGroupId, "ImportFileDialogTitle")
                };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    importController = new ImportExaminationController(this.Window.View.ObjectSpace);
                    importController.ImportCompleted += ImportExaminationController_ImportCompleted;
                    importController.StartImport(dialog.FileNames);
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Either argument may be null; the examination and patient branches below can both run for
        /// one completion, and the last branch handles the case where neither record is set.
        /// </summary>
        void ImportExaminationController_ImportCompleted(IPatient NewPatient, IExamination NewExamination)
        {
            if (NewExamination != null)
            {
                // Both lookups return null when the window does not show a dashboard, so every use
                // below is null-checked.
                ListView lvPatients = GetListViewFromDashboardByType(Frame.View as DashboardView, typeof(IPatient));
                ListView lvExaminations = GetListViewFromDashboardByType(Frame.View as DashboardView, typeof(IExamination));
                if (lvExaminations != null)
                {
                    // The examination list is reloaded before selecting so the new record is
                    // present in its collection.
                    lvExaminations.CollectionSource?.Reload();
                }
                if (NewExamination != null)
                {
                    // The patient is taken from the examination, so both lists point at the
                    // matching pair even when no new patient was created.
                    var examPatient = NewExamination.Patient;
                    if (examPatient != null)
                    {
                        if (lvPatients != null)
                            lvPatients.CurrentObject = lvPatients.ObjectSpace.GetObject(examPatient);
                        if (lvExaminations != null)
                            lvExaminations.CurrentObject = lvExaminations.ObjectSpace.GetObject(NewExamination);
                    }
                }
            }
            if (NewPatient != null)
            {
                ListView lvPatients = GetListViewFromDashboardByType(Frame.View as DashboardView, typeof(IPatient));
                // Reloading first lets the newly created patient be found and selected in the
                // list.
                lvPatients?.CollectionSource?.Reload();
                if (NewPatient != null && lvPatients != null)
                    lvPatients.CurrentObject = lvPatients.ObjectSpace.GetObject(NewPatient);

            }
            if (NewPatient == null && NewExamination == null)
            {
                // With neither record reported, the patient list is still reloaded so changes made
                // during the import become visible.
                ListView lvPatients = GetListViewFromDashboardByType(Frame.View as DashboardView, typeof(IPatient));
                lvPatients?.CollectionSource?.Reload();
            }

        }

        /// <summary>
        /// Returns the inner view of the first dashboard item whose object type equals the given
        /// type exactly; the result is null when no item matches or when the matching inner view is
        /// not a ListView.
        /// </summary>
        private ListView GetListViewFromDashboardByType(DashboardView view, Type type)
        {
            ListView lvPatient = null;
            if (view != null)
            {
                var items = view.Items;
                lvPatient = items.Where(item => (item as DashboardViewItem).InnerView.ObjectTypeInfo.Type == type).
                        Select(item => (item as DashboardViewItem).InnerView).FirstOrDefault() as ListView;

            }
            return lvPatient;
        }
        private string GetDialogFilter()
        {
            string allFormatFilter = string.Empty;

            // Every loaded dynamic module contributes the extensions declared by
            // ModuleAssociationAttribute on its assembly, so the filter grows as modules are
            // added.
            foreach (IDynamicModule module in WindowsFormsModule.dynamicModuleManager.EnumModules())
            {
                var attributes = module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).Select(attribute => attribute as ModuleAssociationAttribute);
                foreach (ModuleAssociationAttribute atrr in attributes)
                {
                    // Each extension is appended with a leading asterisk and trailing semicolon;
                    // with extensions ".x" and ".y" the result is "*.x;*.y;".
                    allFormatFilter += string.Format("*{0};", atrr.FileExtension);
                }
            }


            string examinationFormatFilter = CaptionHelper.GetLocalizedText(LocalizationGroupId, "ExaninationFilesFilterTitle");
            string allFilesFilter = CaptionHelper.GetLocalizedText(LocalizationGroupId, "AllFilesFilterTitle");
            // Continuing the example, the finished filter is "Title (*.x;*.y;)|*.x;*.y;|All
            // (*.*)|*.*", with examination formats first so that entry is the dialog's default.
            var filter = string.Format("{0} ({1})|{1}", examinationFormatFilter, allFormatFilter);
            filter += "|";
            filter += string.Format("{0} ({1})|{1}", allFilesFilter, "*.*");
            return filter;
        }
        void UpdateWindow()
        {
            // Only the workspace dashboard and the examination list view are refreshed; any other
            // view is left as is.
            if (this.Window.View.Id == "Workspace")
            {
                var view = this.Application.MainWindow.View as DashboardView;
                var items = view.Items;
                if (items != null)
                {
                    var examinationView = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsExaminations");
                    if (examinationView != null)
                    {
                        // The current examination is remembered before Refresh and mapped back
                        // afterwards with GetObject, so the selection survives reloading the inner
                        // object space.
                        var currentExamination = examinationView.CurrentObject;
                        var innerObjectSpace = examinationView.InnerView.ObjectSpace;
                        innerObjectSpace.Refresh();
                        examinationView.CurrentObject = innerObjectSpace.GetObject(currentExamination);
                    }
                    var patientView = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsPatients");
                    if (patientView != null)
                    {
                        
                        // The patient list is refreshed without restoring its current object.
                        patientView.InnerView.ObjectSpace.Refresh();
                    }
                }
            }
            else if (this.Window.View.Id == "IExamination_ListView")
            {
                // In the examination list view the window's own object space holds the list, so
                // refreshing it is enough.
                this.Window.View.ObjectSpace.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container created in InitializeComponent is disposed only on an explicit
            // dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
