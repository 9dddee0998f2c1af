/*
 * Adds list-view actions for template file records: opening a template, replacing its content,
 * showing its details, restoring the preset templates from disk, and editing which writer and
 * spreadsheet applications are used. On activation, actions registered under the Security key are
 * shown or hidden by the current employee's permission. Outside lookup windows, processing a
 * selected item (such as a double-click) runs the Open item instead of the default detail view.
 * Template content changes go through DocumentManager and are committed on the controller's object
 * space, while the settings dialog saves through AdditionalTemplateSettings.Save.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Utils;
using System.Windows.Forms;
using System.IO;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Xpo;

using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Templates;
using TaldaNor.Configuration;
using TaldaNor.Common.Managers;
using TaldaNor.Common;

using TaldaNor.Module.BusinessObjects;
using DevExpress.ExpressApp.Reports;

namespace TaldaNor.Module.Win.Controllers
{
    public partial class TemplateFilesController : ViewController
    {
        /// <summary>
        /// The item ids below are matched in the switch of openTemplateAction_Execute, so an item's
        /// Id and its case label must stay equal.
        /// </summary>
        public const string TemplateActionId = "OpenTemplateAction";
        public const string OpenTemplateChoiceActionItemId = "OpenTemplateChoiceActionItem";
        public const string DownloadTemplateChoiceActionItemId = "DownloadTemplateChoiceActionItem";
        public const string RestoreTemplateChoiceActionItemId = "RestoreTemplateChoiceActionItem";
        public const string OpenDetailsChoiceActionItemId = "OpenDetailsChoiceActionItem";
        public const string LocalizationGroupId = "TemplateFilesController";
        /// <summary>
        /// Key in the Active list of an action; OnActivated sets it from the employee's permission
        /// for every action that already has it.
        /// </summary>
        public const string ActionActiveKeySecurity = "Security";

        /// <summary>
        /// Kept as a field so the Execute handler registered in the constructor stays attached to
        /// the same instance.
        /// </summary>
        private SingleChoiceAction additionalSettingsAction;

        /// <summary>
        /// Kept as a field because the selected-item handler executes it directly, bypassing the
        /// toolbar.
        /// </summary>
        private SingleChoiceAction openTemplateAction;

        /// <summary>
        /// The controller is limited to list views of TemplateFile, so ObjectSpace and View always
        /// belong to such a list.
        /// </summary>
        public TemplateFilesController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetObjectType = typeof(TemplateFile);
            TargetViewType = ViewType.ListView;

            openTemplateAction = new SingleChoiceAction(components);
            openTemplateAction.Id = TemplateActionId;
            openTemplateAction.Caption = "Open";
            openTemplateAction.ImageName = "Action_Open";
            openTemplateAction.Category = "Save";
            openTemplateAction.PaintStyle = ActionItemPaintStyle.Image;
            openTemplateAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            // Items run only with exactly one selected row, which is why the handler can read
            // e.CurrentObject as the template.
            openTemplateAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            openTemplateAction.ShowItemsOnClick = true;
            // The first item is also the default one that
            // TemplateFilesController_CustomProcessSelectedItem looks up by id.
            ChoiceActionItem OpenTemplateActionItem = new ChoiceActionItem() { Id = OpenTemplateChoiceActionItemId, Caption = "Open" };
            this.openTemplateAction.Items.Add(OpenTemplateActionItem);


            ChoiceActionItem downloadActionItem = new ChoiceActionItem() { Id = DownloadTemplateChoiceActionItemId, Caption = "Download" };
            this.openTemplateAction.Items.Add(downloadActionItem);

            ChoiceActionItem execCaseActionItem = new ChoiceActionItem() { Id = OpenDetailsChoiceActionItemId, Caption = "Open details"};
            this.openTemplateAction.Items.Add(execCaseActionItem);


            // Starts active; this key registers the action for the permission check in
            // OnActivated, which may then turn it off.
            this.openTemplateAction.Active.SetItemValue(ActionActiveKeySecurity, true);
            this.openTemplateAction.Execute += new SingleChoiceActionExecuteEventHandler(openTemplateAction_Execute);
            this.Actions.Add(this.openTemplateAction);



            SimpleAction restoreDefaultTemplatesAction = new SimpleAction(components);
            restoreDefaultTemplatesAction.Id = "RestoreDefaultTemplatesAction";
            restoreDefaultTemplatesAction.Caption = "Restore default templates";
            restoreDefaultTemplatesAction.Category = "Workflow";
            // Independent of selection, so presets can be restored even when the list is empty.
            restoreDefaultTemplatesAction.SelectionDependencyType = SelectionDependencyType.Independent;
            restoreDefaultTemplatesAction.Execute += new SimpleActionExecuteEventHandler(RestoreDefaultTemplatesAction_Execute);
            this.Actions.Add(restoreDefaultTemplatesAction);

            additionalSettingsAction = new SingleChoiceAction(components);
            additionalSettingsAction.Id = "AdditionalTemplateSettingsActionId";
            additionalSettingsAction.Caption = "Additional";
            additionalSettingsAction.ToolTip = "Additional settings";
            additionalSettingsAction.TargetViewType = ViewType.ListView;
            additionalSettingsAction.Category = "Edit";
            additionalSettingsAction.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            additionalSettingsAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            additionalSettingsAction.ShowItemsOnClick = true;

           ChoiceActionItem addSettingsActionItem = new ChoiceActionItem() { Id = "AdditionalTemplateSettingsChoiceActionItemId", Caption = "Additional settings..." };
           this.additionalSettingsAction.Items.Add(addSettingsActionItem);
           this.additionalSettingsAction.Execute += new SingleChoiceActionExecuteEventHandler(additionalSettingsAction_Execute);

            this.Actions.Add(this.additionalSettingsAction);
        }

        /// <summary>
        /// Only the single "Additional settings..." item opens the dialog; any other id is ignored.
        /// </summary>
        private void additionalSettingsAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if ( e.SelectedChoiceActionItem.Id == "AdditionalTemplateSettingsChoiceActionItemId")
            {
                DoShowAdditionalSettings();
            }
        }

        /// <summary>
        /// Shows a modal detail view of a fresh AdditionalTemplateSettings; accepting it saves the
        /// values, cancelling discards them because nothing is written until Save.
        /// </summary>
        private void DoShowAdditionalSettings()
        {
            try
            {
                IObjectSpace objectSpace = Application.GetObjectSpaceToShowDetailViewFrom(this.Frame, typeof(PatientSettings));
                
                AdditionalTemplateSettings appSetting = new AdditionalTemplateSettings();

                // Current configuration values are copied in so the dialog opens showing what is
                // in use now.
                appSetting.WriterApp = Config.Data.AppSettings.WriterApp;
                appSetting.SpreadsheetApp = Config.Data.AppSettings.SpreadsheetApp;              

                ShowViewParameters showViewParameters = new ShowViewParameters();

                showViewParameters.CreatedView = Application.CreateDetailView(objectSpace, appSetting);
                showViewParameters.TargetWindow = TargetWindow.NewModalWindow;

                DialogController dc = Application.CreateController<DialogController>();
                // Runs when the user accepts the dialog, before it closes.
                dc.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(delegate(object sender, DialogControllerAcceptingEventArgs e)
                {
                    if (!e.Cancel)
                    {
                        // The accepted object is taken from the dialog's arguments rather than
                        // from appSetting, and it is saved only if it really is an
                        // AdditionalTemplateSettings.
                        object current = e.AcceptActionArgs.CurrentObject;
                        if (current != null)
                        {
                            AdditionalTemplateSettings appSet = current as AdditionalTemplateSettings;
                            if (appSet != null)
                            {
                                appSet.Save();
                                // Refreshes the list behind the dialog after the new applications
                                // are in place.
                                View.ObjectSpace.Refresh();
                            }
                        }
                    }
                });
                showViewParameters.Controllers.Add(dc);

                Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(null, null ));         

            }
            catch (Exception ex)
            {
                // Any failure while building or showing the dialog is rethrown as a
                // UserFriendlyException, which XAF reports to the user as a message.
                throw new UserFriendlyException(ex);
            }        
        }

        protected override void OnActivated()
        {
            object currentUser = SecuritySystem.CurrentUser;
            if (currentUser != null)
            {
                Employee CurrentEmployee = currentUser as Employee;
                if (CurrentEmployee != null)
                {
                    // In this class only openTemplateAction registers the Security key, so
                    // employees without PermitToConclusion lose the Open, Download and Open
                    // details items together. If the current user is not an Employee, the key
                    // keeps its prior value.
                    Actions.Where(action => action.Active.Contains(ActionActiveKeySecurity)).ToList().ForEach(action => action.Active.SetItemValue(ActionActiveKeySecurity, CurrentEmployee.PermitToConclusion));
                }                
            }
            
            // In a lookup window the list is used to pick a template, so new objects are
            // disallowed there and the accept button follows the selection.
            if (Frame.Context == TemplateContext.LookupWindow)
            {
                NewObjectViewController noController = Frame.GetController<NewObjectViewController>();
                if (noController != null)
                {
                    noController.NewObjectAction.Active.SetItemValue("LookupListView", false);
                }

                DialogController dc = Frame.GetController<DialogController>();
                if (dc != null)
                {
                    SimpleAction acceptAction = dc.AcceptAction;
                    View.SelectionChanged += delegate(object o, EventArgs a)
                    {
                        // Accept is enabled only while at least one row is selected; an empty
                        // selection or a null SelectedObjects disables it.
                        bool enabled = View.SelectedObjects != null && View.SelectedObjects.Count > 0;
                        acceptAction.Enabled.SetItemValue("AcceptActionEnabled", enabled);
                    };
                }
            }
            // Paired with the removal in OnDeactivated, so the handler is attached only while this
            // controller is active.
            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem += TemplateFilesController_CustomProcessSelectedItem;

            base.OnActivated();
        }

        protected override void OnDeactivated()
        {
            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem -= TemplateFilesController_CustomProcessSelectedItem;
            base.OnDeactivated();
        }

        private void TemplateFilesController_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            // Handled is set outside lookup windows before any other checks, so there a double-click
            // never falls back to the default detail view, even when Open is inactive or disabled.
            e.Handled = Frame.Context != TemplateContext.LookupWindow;
            try
            {
                // The Open item is executed only when the action is both active and enabled, so
                // the permission check from OnActivated also applies to double-clicks.
                if (Frame.Context != TemplateContext.LookupWindow && openTemplateAction != null && openTemplateAction.Active.ResultValue && openTemplateAction.Enabled.ResultValue)
                {
                    ChoiceActionItem defaultItem = openTemplateAction.Items.FindItemByID(OpenTemplateChoiceActionItemId);
                    if (defaultItem != null)
                    {
                        openTemplateAction.DoExecute(defaultItem);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Recreates or overwrites the three preset templates (conclusion title, patients diary,
        /// BFB) from the templates folder, after asking for confirmation.
        /// </summary>
        private void RestoreDefaultTemplatesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                DialogResult res = WinApplication.Messaging.Show("_You are sure that you want restore conclusion templates?",
                "_Restore Templates", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // The box offers only Yes and No, so anything but No goes on to the restore.
                if (res == DialogResult.No)
                {
                    return;
                }


                // The single TemplatesHolder for this session becomes the owner of every restored
                // template.
                TemplatesHolder templatesHolder = TemplatesHolder.GetInstance(((XPObjectSpace)ObjectSpace).Session);
                string file = Path.Combine(Config.TemplatesPath, "TitleTemplate.rtf");

                TemplateType templateType = TemplateType.ConclusionTitle;
                string templateName = GetEnumCaption(templateType, typeof(TemplateType));
                string templateFileName = "conclusion-template.rtf";
                Guid presetId = TemplateFile.ConclusionPresetId;

                // Each preset is written and committed separately, so if a later one fails, the
                // ones before it stay saved.
                CreateTemplateFile(templatesHolder, file, templateType, templateName, templateFileName, presetId);


                string diaryTeplateFile = Path.Combine(Config.TemplatesPath, "DiaryTemplate.rtf");
                TemplateType diaryTemplateType = TemplateType.PatientsDiary;
                string diaryTemplateName = GetEnumCaption(diaryTemplateType, typeof(TemplateType));
                string diaryTemplateFileName = "DiaryTemplate.rtf";
                Guid diaryPresetId = TemplateFile.PatientsDiaryPresetId;

                CreateTemplateFile(templatesHolder, diaryTeplateFile, diaryTemplateType, diaryTemplateName, diaryTemplateFileName, diaryPresetId);

                string BfbTemp = Path.Combine(Config.TemplatesPath, "BfbTemplate.rtf");

                TemplateType BfbTemplateType = TemplateType.BFBTemplate;
                string BfbTemplateName = GetEnumCaption(BfbTemplateType, typeof(TemplateType));
                string BFBTemplateFileName = "BfbTemplate.rtf";
                Guid BFBTempPresetId = TemplateFile.BFBTemplatePresetId;

                CreateTemplateFile(templatesHolder, BfbTemp, BfbTemplateType, BfbTemplateName, BFBTemplateFileName, BFBTempPresetId);
                // Refreshes the list so restored or newly created rows appear.
                ObjectSpace.Refresh();
            }            
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Returns the caption that EnumDescriptor supplies for the value, which becomes the
        /// visible template name instead of the raw member name.
        /// </summary>
        public static string GetEnumCaption(System.Enum value, Type type)
        {
            string caption = string.Empty;
            EnumDescriptor descr = new EnumDescriptor(type);
            caption = descr.GetCaption(value);
            return caption;
        }

        /// <summary>
        /// Does nothing when sourceFile is absent, so a missing preset file is skipped without a
        /// message.
        /// </summary>
        private void CreateTemplateFile(TemplatesHolder owner, string sourceFile, TemplateType templateType, string templateName, string templateFileName, Guid presetId)
        {
            if (File.Exists(sourceFile))
            {
                // Looking up by PresetId makes the restore repeatable: an existing preset record
                // is overwritten instead of a second one being created.
                TemplateFile templateFile = ObjectSpace.FindObject<TemplateFile>(CriteriaOperator.Parse("PresetId = ?", presetId));
                if (templateFile == null)
                {
                    templateFile = ObjectSpace.CreateObject<TemplateFile>();
                }

                templateFile.Owner = owner;
                templateFile.TemplateType = templateType;
                templateFile.Name = templateName;
                templateFile.SourceFile = sourceFile;
                templateFile.allowToDel = false;
                templateFile.PresetId = presetId;
                // The internal stored name combines the enum member name and a new GUID, for
                // example "ConclusionTitle_" followed by a GUID, so every restore gets a new
                // stored name.
                string fileNameTeml = templateType + "_" + Guid.NewGuid();
                Stream stream = null;
                try
                {
                    // FileShare.ReadWrite lets the file be read even when another program already
                    // has it open for writing.
                    stream = File.Open(sourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                    // fileNameTeml is the internal stored name and templateFileName is the
                    // user-visible file name attached to the record.
                    templateFile.LoadFromStream(fileNameTeml, templateFileName, stream);

                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }

                // Commits this preset immediately, before the caller moves on to the next one.
                this.ObjectSpace.CommitChanges();
            }
        }

        private void openTemplateAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            try
            {
                // A null item or a current object that is not a TemplateFile ends the handler with
                // no action.
                ChoiceActionItem SelectedItem = e.SelectedChoiceActionItem;
                if (SelectedItem != null)
                {
                    TemplateFile template = e.CurrentObject as TemplateFile;
                    if (template != null)
                    {
                        switch (SelectedItem.Id)
                        {
                            case OpenTemplateChoiceActionItemId:
                                if (template != null)
                                {

                                    // If the stored file no longer exists on disk, Open does
                                    // nothing and shows no message.
                                    string templateFilePath = template.RealFileName;
                                    if (File.Exists(templateFilePath))
                                    {

                                        try
                                        {
                                            DocumentManager.OpenFile(templateFilePath, template.FileName, null);
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new UserFriendlyException(ex);
                                        }

                                    }
                                }
                                break;

                            case OpenDetailsChoiceActionItemId:
                                // Opens the selected record through the standard list view
                                // processing, using this execution's ShowViewParameters.
                                ListViewProcessCurrentObjectController.ShowObject(View.CurrentObject, e.ShowViewParameters, Application, Frame, View);
                                break;

                            case DownloadTemplateChoiceActionItemId:
                                // Lets the user pick one existing file; its content is then
                                // handed, with the template's RealFileName, to
                                // DocumentManager.RestoreFromTemplate.
                                OpenFileDialog fileDialog = new OpenFileDialog();
                                fileDialog.CheckFileExists = true;
                                fileDialog.Multiselect = false;
                                fileDialog.CheckPathExists = true;
                                fileDialog.Filter = "Rtf Files (.rtf)|*.rtf|All Files (*.*)|*.*";

                                // Cancelling the dialog leaves the template unchanged and commits
                                // nothing.
                                if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                {
                                    return;
                                }

                                string fileName = fileDialog.FileName;
                                
                                CreateFileStoreObjectConclusionTemplate(fileName, template);
                                break;

                            // Refills the template from its SourceFile after a confirmation; a
                            // cancel, an empty SourceFile or a missing file each return without a
                            // change.
                            case RestoreTemplateChoiceActionItemId:
                                string question = CaptionHelper.GetLocalizedText(LocalizationGroupId, "RestoreTemplateFromResourceConfirmation");
                                DialogResult res = WinApplication.Messaging.Show(question, Application.Title,
                                               MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                                if (res != DialogResult.OK)
                                {
                                    return;
                                }

                                string templateFile = template.SourceFile;
                                if (string.IsNullOrEmpty(templateFile))
                                {
                                    return;
                                }

                                // A relative SourceFile is resolved against the application
                                // folder; an absolute one, such as the path built in
                                // RestoreDefaultTemplatesAction_Execute, is returned unchanged by
                                // Path.Combine.
                                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, templateFile);
                                if (!File.Exists(path))
                                {
                                    return;
                                }


                                // The source is copied to a temporary file and the copy, not the
                                // original, is passed on.
                                String fileConvert = Path.GetTempFileName();

                                try
                                {
                                    FileStream outf = File.Create(fileConvert);
                                    FileStream inf = File.OpenRead(path);

                                    try
                                    {
                                        // Copies in 32768-byte chunks until Read returns 0; for
                                        // example, a 70000-byte file takes reads of 32768, 32768
                                        // and 4464 bytes.
                                        byte[] buffer = new byte[32768];
                                        int sLenght = 0;
                                        while ((sLenght = inf.Read(buffer, 0, buffer.Length)) > 0)
                                        {
                                            outf.Write(buffer, 0, sLenght);
                                        }
                                    }
                                    finally
                                    {
                                        if (inf != null)
                                        {
                                            inf.Close();
                                        }
                                        if (outf != null)
                                        {
                                            outf.Close();
                                        }
                                    }
                                    CreateFileStoreObjectConclusionTemplate(fileConvert, template);

                                }
                                finally
                                {
                                    // The temporary copy is removed even when the restore throws;
                                    // a failed delete is only logged, so it cannot replace the
                                    // original error.
                                    if (File.Exists(fileConvert))
                                    {
                                        try
                                        {
                                            File.Delete(fileConvert);
                                        }
                                        catch (Exception ex)
                                        {
                                            Tracing.Tracer.LogError(ex);
                                        }
                                    }
                                }
                                break;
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
        /// Passes fileName and the template's RealFileName to DocumentManager.RestoreFromTemplate,
        /// then commits the object space; with a null template, only the commit runs.
        /// </summary>
        private void CreateFileStoreObjectConclusionTemplate(string fileName, TemplateFile template)
        {
            try
            {
                if (template != null)
                {
                    DocumentManager.RestoreFromTemplate(fileName, template.RealFileName, string.Empty, null);
                }

                this.ObjectSpace.CommitChanges();
            }
            catch (IOException)
            {
                string message = CaptionHelper.GetLocalizedText(LocalizationGroupId, "FileOpenInExternalProgram");
                WinApplication.Messaging.Show(message, Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }
    }
}
