/*
 * Adds to IExamination detail views a single-choice action that opens an examination's conclusion
 * document, rebuilds it from a template, or attaches a new conclusion built from a chosen
 * template. On activation, the action is gated by the current employee's permission flag. The
 * Execute handler dispatches on the chosen item's Id, and DoOpen and DoRestore drive the same
 * handler from code by putting a ConclusionFile in the item's Data first. The open and restore
 * paths build a merge dictionary through ConclusionHelper and pass files to DocumentManager. The
 * create path shows a modal TemplateFile lookup whose accept handler copies the chosen template
 * into a new ConclusionFile and commits it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Win;
using TaldaNor.Module.DC;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Common.Managers;
using TaldaNor.Common.Tools;
using TaldaNor.FileSystemData.BusinessObjects;
using DomainComponents.Common;


namespace TaldaNor.Module.Win.Controllers
{
    // For more typical usage scenarios, be sure to check out http://www.devexpress.com/xaf-documentation.
    public class ConclusionViewController : ViewController
    {
        public const string ConclusionTemplateActionId = "OpenTemplateAction";
        public const string ConclusionTemplateActionCaption = "Conclusion Tempalate";
        public const string OpenTemplateChoiceActionItemId = "OpenTemplate_ChoiceActionItem";
        public const string OpenTemplateChoiceActionItemCaption = "Open Template";
        public const string CreateTemplateChoiceActionItemId = "CreateTemplate_ChoiceActionItem";
        public const string CreateTemplateChoiceActionItemCaption = "Create Template";
        public const string RestoreTemplateChoiceActionItemId = "RestoreDefaultTemplate_ChoiceActionItem";
        public const string RestoreTemplateChoiceActionItemCaption = "Restore Default Template";

        /// <summary>
        /// Ids and captions for the action this controller creates and its choice items. The
        /// Execute handler switches on the item Ids, so an item's Id must equal one of these
        /// constants for its case to run.
        /// </summary>
        public const string OpenConclusionActionId = "OpenConclusionAction";
        public const string OpenConclusionActionCaption = "Open Conclusion";
        public const string OpenConclusionChoiceActionItemId = "OpenConclusion_ChoiceActionItem";
        public const string OpenConclusionChoiceActionItemCaption = "Open Conclusion";
        public const string RestoreConclusionChoiceActionItemId = "RestoreConclusion_ChoiceActionItem";
        public const string RestoreConclusionChoiceActionItemCaption = "Restore From Template";
        public const string CreateConclusionChoiceActionItemId = "CreateConclusionChoiceActionItemId";
        public const string CreateConclusionChoiceActionItemCaption = "Добавить шаблон заключения";
        /// <summary>
        /// Key in each action's Active list. OnActivated looks for this key and overwrites its
        /// value with the employee's permission, so a denied employee loses the action while any
        /// other Active entries still apply on their own.
        /// </summary>
        public const string ActiveSetItemValue = "Security";
        /// <summary>
        /// Group name passed to CaptionHelper.GetLocalizedText for the restore confirmation text
        /// and for the dialog's accept caption and tooltip.
        /// </summary>
        public const string LocalizationGroupId = "ConclusionViewController";

        /// <summary>
        /// Container built in InitializeComponent, handed to RegisterActions, and disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public ConclusionViewController()
        {
            // InitializeComponent must run first so that RegisterActions receives a non-null
            // container. The controller is then limited to detail views whose object is an
            // IExamination.
            InitializeComponent();
            RegisterActions(components);
            CreateActions();
            this.TargetObjectType = typeof(IExamination);
            this.TargetViewType = ViewType.DetailView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Only when the current user is an Employee is the Security entry changed, to
            // PermitToConclusion. For any other user, or none, the entry keeps whatever value it
            // already has, which CreateActions set to true.
            object user = SecuritySystem.CurrentUser;
            if (user != null)
            {
                Employee employee = user as Employee;
                if (employee != null)
                {
                    foreach (ActionBase action in this.Actions)
                    {
                        if (action.Active.Contains(ActiveSetItemValue))
                        {
                            action.Active.SetItemValue(ActiveSetItemValue, employee.PermitToConclusion);
                        }
                    }
                }
            }
        }

        private void CreateActions()
        {
            // Builds one SingleChoiceAction with two items, Open and Create. ItemIsOperation makes
            // choosing an item run the Execute handler instead of toggling a selection.
            // RequireSingleObject needs exactly one current object. The Security entry starts
            // true, so the action shows until OnActivated applies the employee's permission.
            SingleChoiceAction action;
            action = new SingleChoiceAction(this.Container) { Id = OpenConclusionActionId, Caption = OpenConclusionActionCaption, Category = DevExpress.Persistent.Base.PredefinedCategory.Reports.ToString(), ToolTip = string.Empty, TargetObjectType = typeof(IExamination), PaintStyle = ActionItemPaintStyle.CaptionAndImage, TargetViewType = ViewType.DetailView, ItemType = SingleChoiceActionItemType.ItemIsOperation, SelectionDependencyType = SelectionDependencyType.RequireSingleObject, ShowItemsOnClick = false };
            action.Items.Add(new ChoiceActionItem { Id = OpenConclusionChoiceActionItemId, Caption = OpenConclusionChoiceActionItemCaption, ImageName = "Conclusion" });
            action.Items.Add(new ChoiceActionItem { Id = CreateConclusionChoiceActionItemId, Caption = CreateConclusionChoiceActionItemCaption });
            action.Active.SetItemValue(ActiveSetItemValue, true);
            action.Execute += new SingleChoiceActionExecuteEventHandler(OpenConclusionSingleChoiceActionExecute_Execute);
            this.Actions.Add(action);
        }

        private void OpenConclusionSingleChoiceActionExecute_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            try
            {
                // Nothing happens without a current object or a chosen item. Any exception from
                // the steps below is rethrown as a UserFriendlyException so it is shown to the
                // user.
                if (this.View.CurrentObject == null) return;
                ChoiceActionItem activeItem = e.SelectedChoiceActionItem;
                if (activeItem == null) return;
                string choiceActionItemId = activeItem.Id;
                object choiceData = activeItem.Data;
                // Data is cleared right after it is read, so a ConclusionFile passed by DoOpen or
                // DoRestore applies to that one run only. A later click from the toolbar then
                // starts with no file.
                activeItem.Data = null;

                ConclusionFile conclusionFile = null;
                if (choiceData != null)
                {
                    conclusionFile = choiceData as ConclusionFile;
                }
                string sessionId = "";

                // The session id is looked up only when no file was passed in. It is also needed
                // that the view is a ListView whose editor control is a GridControl with an
                // ExaminationSession in the focused row. In every other case sessionId stays empty
                // and no session is chosen below.
                if (conclusionFile == null)
                {
                    //Извлекает Id активного сеанса
                    DevExpress.ExpressApp.ListView listView = this.View as DevExpress.ExpressApp.ListView;
                    if (listView != null)
                    {
                        ListEditor listEditor = listView.Editor;
                        if (listEditor != null)
                        {
                            GridControl grid = listEditor.Control as GridControl;
                            if (grid != null)
                            {
                                GridView gridView = grid.FocusedView as GridView;
                                if (gridView != null)
                                {
                                    int focusedRowHandle = gridView.FocusedRowHandle;
                                    object currentObject = gridView.GetRow(focusedRowHandle);
                                    if (currentObject != null)
                                    {
                                        ExaminationSession session = currentObject as ExaminationSession;
                                        if (session != null)
                                        {
                                            sessionId = session.Id;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                switch (choiceActionItemId)
                {
                    case OpenConclusionChoiceActionItemId:
                        // The current object is cast straight to IExamination. A session is chosen
                        // only when an id was found and the examination's Sessions holds a session
                        // with that id; otherwise selectedSession stays null.
                        var examination = (IExamination)this.View.CurrentObject; 
                        ExaminationSession selectedSession = null;
                        if (!string.IsNullOrEmpty(sessionId))
                        {
                            if (examination.Sessions != null)
                            {
                                selectedSession = examination.Sessions.FirstOrDefault(s => s.Id == sessionId);
                            }
                        }
                        
                        try
                        {
                            // FindObject with null criteria returns the first IOrganization it
                            // finds, or null if there is none. The organization, the examination
                            // and the optional session feed the dictionary that maps placeholder
                            // text to replacement values.
                            var organization = base.ObjectSpace.FindObject<IOrganization>(null);
                            var mergeDict = ConclusionHelper.GetMergeDictionary(examination, organization, selectedSession);
                            
                            // The patient's full name becomes the document title. With no patient,
                            // the title stays empty.
                            string fileTitle = "";
                            if (examination.Patient != null)
                            {
                                fileTitle = examination.Patient.FullName;
                            }
                            // PrepareConclusion gets the file taken from Data, which may be null,
                            // and returns the file to open. Any pending changes in the object
                            // space are committed and the space refreshed before the file's path
                            // is used.
                            conclusionFile = ConclusionHelper.PrepareConclusion(base.ObjectSpace, conclusionFile, examination, selectedSession);

                            if (base.ObjectSpace.IsModified)
                            {
                                base.ObjectSpace.CommitChanges();
                                base.ObjectSpace.Refresh();
                            }
                            //открываем файл
                            if (conclusionFile != null)
                            {
                                var fileName = conclusionFile.RealFileName;
                                var fileInfo = new FileInfo(fileName);
                                // An existing non-empty file is opened with the merge values. A
                                // missing or zero-length file is rebuilt from its template
                                // instead, so a zero-byte file is not opened as it is.
                                if (fileInfo.Exists && fileInfo.Length > 0)
                                {
                                	DocumentManager.OpenFile(fileName, fileTitle, mergeDict);
                                }
                                else
                                {
                                    DoConclusionRestore(conclusionFile, fileTitle, mergeDict);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            throw new UserFriendlyException(exc);
                        }
                        break;
                    case RestoreConclusionChoiceActionItemId:
                        // Restoring runs only after the user answers Yes to the localized
                        // confirmation. The one-argument overload falls back to the examination's
                        // own ConclusionFile when none was passed.
                        string msg = CaptionHelper.GetLocalizedText(LocalizationGroupId, "RestoreConclusionFromTemplateConfirmation");
                        DialogResult result = WinApplication.Messaging.Show(msg, Application.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        if (result == DialogResult.Yes)
                        {
                            DoConclusionRestore(conclusionFile);
                        }
                        break;
                    case CreateConclusionChoiceActionItemId:
                        // The create item does nothing at once. DialogView fills
                        // e.ShowViewParameters so that the template lookup window opens after this
                        // handler returns.
                        DialogView(e);
                        break;
                }
            }
            catch (Exception exc)
            {
                throw new UserFriendlyException(exc);
            }
        }
       
        /// <summary>
        /// Заполняет новый файл shate полями предварительным значениями и открывает его 
        /// </summary>
        /// <param name="conclusionFile">BO файл шаблона заключения для открытия</param>
        /// <param name="fileTitle">Заголовок приложения (в дальнейшем заголовок файла)</param>
        /// <param name="mergeDict">Словарь полей для предварительного заполнения - КЛЮЧ: текст для замены = ЗНАЧЕНИЕ: на что заменить</param>
        private void DoConclusionRestore(ConclusionFile conclusionFile, string fileTitle, Dictionary<string, string> mergeDict)
        {
            //Заполняет новый файл shate полями предварительным значениями и открывает его
            if (conclusionFile != null)
            {
                // A null file or an empty RealFileName does nothing. The template is found by the
                // file's TemplateType. If that template's file exists on disk, it is restored into
                // fileName with the merge values and the method returns.
                string fileName = conclusionFile.RealFileName;
                if (!string.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        TemplateType templateType = conclusionFile.TemplateType;
                        IObjectSpace session = base.ObjectSpace;
                        TemplateFile templateFile = session.FindObject<TemplateFile>(CriteriaOperator.Parse("TemplateType = ?", templateType));
                        if (templateFile != null)
                        {
                            string templateFileName = templateFile.RealFileName;
                            if (File.Exists(templateFileName))
                            {
                                DocumentManager.RestoreFromTemplate(templateFileName, fileName, fileTitle, mergeDict);
                                return;
                            }
                        }
                        // This is the fallback when no template or template file is found. An
                        // existing target file is opened with an empty title and no merge values.
                        // If the target file is missing as well, nothing opens and no message is
                        // shown.
                        if (File.Exists(fileName))
                        {
                            DocumentManager.OpenFile(fileName, "");
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new UserFriendlyException(exc);
                    }
                }
            }
        }

        private void DoConclusionRestore(ConclusionFile conclusionFile = null)
        {
            //Заполняет новый файл shate полями предварительным значениями и открывает его
            var examination = (IExamination)this.View.CurrentObject;
            var organization = TaldaNor.Module.DC.OrganizationLogic.GetInstance(this.ObjectSpace);
            if (conclusionFile == null)
            {
                // A null argument means the examination's own conclusion. If that is null too, the
                // method does nothing.
                conclusionFile = examination.ConclusionFile;
            }

            if (conclusionFile != null)
            {
                string fileName = conclusionFile.RealFileName;
                if (File.Exists(fileName))
                {
                    try
                    {
                        TemplateType templateType = conclusionFile.TemplateType;
                        IObjectSpace session = base.ObjectSpace;
                        TemplateFile template = session.FindObject<TemplateFile>(CriteriaOperator.Parse("TemplateType = ?", templateType));
                        var fileTitle = examination.Patient != null ? examination.Patient.FullName : string.Empty;
                        // useMerge is a local set to true, so the merge dictionary is always built
                        // whenever a template file exists.
                        bool useMerge = true;

                        if (template != null)
                        {
                            string templateFileName = template.RealFileName;
                            if (File.Exists(templateFileName))
                            {
                                Dictionary<string, string> mergeDict = null;
                                if (useMerge)
                                {
                                    mergeDict = ConclusionHelper.GetMergeDictionary(examination, organization);
                                }
                                //Заполняет новый файл shate полями предварительным значениями и открывает его
                                DocumentManager.RestoreFromTemplate(templateFileName, fileName, fileTitle, mergeDict);
                                return;
                            }
                        }
                        //open file
                        DocumentManager.OpenFile(fileName, "");
                    }
                    catch (Exception exc)
                    {
                        throw new UserFriendlyException(exc);
                    }
                }
            }
        }

        public void DoOpen(ConclusionFile conclusion = null)
        {
            // Runs the Open item from code as if the user had chosen it. It runs only while the
            // action is both enabled and active, so the employee permission applied in OnActivated
            // still holds. The file travels in the item's Data, which the handler reads and
            // clears; null is passed on to PrepareConclusion.
            var action = (SingleChoiceAction)this.Actions[OpenConclusionActionId];
            if (action.Enabled.ResultValue && action.Active.ResultValue)
            {
                ChoiceActionItem item = action.Items.FirstOrDefault(i => i.Id == OpenConclusionChoiceActionItemId);
                if (item != null) {
                    item.Data = conclusion;
                    action.DoExecute(item);
                }
            }
        }

        public void DoRestore(ConclusionFile conclusion = null)
        {
            // Same enabled-and-active gate and Data hand-off as DoOpen, aimed at the item whose Id
            // is the Restore constant, which leads the handler to the confirmation and restore
            // path.
            var action = (SingleChoiceAction)this.Actions[OpenConclusionActionId];
            if (action.Enabled.ResultValue && action.Active.ResultValue)
            {
                ChoiceActionItem item = action.Items.FirstOrDefault(i => i.Id == RestoreConclusionChoiceActionItemId);
                if (item != null)
                {
                    item.Data = conclusion;
                    action.DoExecute(item);
                }
            } 
        }

        #region DialogView

        private void DialogView(SingleChoiceActionExecuteEventArgs e)
        {
            // Builds a TemplateFile list view in a new object space and shows it as a modal lookup
            // window. A DialogController with localized accept text is attached, and its Accepting
            // event calls dialog_Accepting when the user confirms a row.
            ShowViewParameters svp = e.ShowViewParameters;
            IObjectSpace new_os = this.Application.CreateObjectSpace(typeof(TemplateFile));
            svp.CreatedView = this.Application.CreateListView(new_os, typeof(TemplateFile), false);
            svp.TargetWindow = TargetWindow.NewModalWindow;
            svp.CreateAllControllers = true;
            svp.Context = TemplateContext.LookupWindow;

            DialogController dc = this.Application.CreateController<DialogController>();
            dc.AcceptAction.Caption = CaptionHelper.GetLocalizedText(LocalizationGroupId, "AcceptAction_Caption");
            dc.AcceptAction.ToolTip = CaptionHelper.GetLocalizedText(LocalizationGroupId, "AcceptAction_ToolTip");
            dc.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(dialog_Accepting);
            svp.Controllers.Add(dc);
        }

        private void dialog_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            try
            {
                // The accepted object must be a TemplateFile; no object, or any other type, is
                // ignored. The examination comes from this controller's detail view, not from the
                // lookup. After AddConclusion commits, the view's object space is refreshed to
                // reload the saved data.
                SimpleActionExecuteEventArgs ases = e.AcceptActionArgs;
                if (ases != null)
                {
                    object csoView = ases.CurrentObject;
                    if (csoView != null)
                    {
                        TemplateFile templateFile = csoView as TemplateFile;
                        if (templateFile != null)
                        {
                            IExamination examination = (IExamination)this.View.CurrentObject;
                            AddConclusion(templateFile, examination);
                            View.ObjectSpace.Refresh();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw new UserFriendlyException(exc);
            }
        }

        private void AddConclusion(TemplateFile template, IExamination examination)
        {
            // Does nothing if the template's file is missing on disk. Only values are copied from
            // the template, which lives in the lookup's object space: its TemplateType, its Name
            // and its file content. They go into a ConclusionFile created in this controller's
            // object space.
            string fileName = template.RealFileName;
            if (File.Exists(fileName))
            {
                string codePath = examination.CodePath;
                ConclusionFile conclusionFile = this.ObjectSpace.CreateObject<ConclusionFile>();
                // OwnerId takes the examination's Oid, read through a cast to DCBaseObject. An
                // examination object of another type would throw InvalidCastException here.
                conclusionFile.OwnerId = ((DevExpress.ExpressApp.DC.DCBaseObject)examination).Oid;
                conclusionFile.TemplateType = template.TemplateType;
                conclusionFile.Name = template.Name;
                string code = examination.ObjectCode;
                var date = examination.RegDate;
                // The title is RegDate as yyMMdd, an underscore, the object code and a suffix. The
                // suffix is _CONCL for conclusion templates, _DIARY for diary templates, and none
                // for any other type. For example, code A17 with a conclusion template gives six
                // date digits followed by _A17_CONCL.
                string regDate = date.ToString("yyMMdd");
                string conclusionTitle = "";
                if (conclusionFile.TemplateType == TemplateType.CONCLUSION_RESOLUTION)
                {
                    conclusionTitle = "_CONCL";
                }
                else if (conclusionFile.TemplateType == TemplateType.DIARY_RESOLUTION)
                {
                    conclusionTitle = "_DIARY";
                }
                string fileTitle = regDate + "_" + code + conclusionTitle;
                // The title and the .rtf extension go through
                // CommonProc.GetFileNameWithoutInvalidChars to form the stored file name, which
                // LoadFromStream places under the examination's CodePath.
                string fileNameWithouInvalidChars = CommonProc.GetFileNameWithoutInvalidChars(fileTitle, ".rtf");

                Stream stream = null;
                try
                {
                    // The template is opened read-only but with FileShare.ReadWrite, so it can be
                    // read even while another process holds it open for writing. The finally block
                    // closes the stream whether LoadFromStream succeeds or throws.
                    stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    conclusionFile.LoadFromStream(codePath, fileNameWithouInvalidChars, stream);
                }
                finally
                {
                    if (stream != null) stream.Close();
                }
                // Committing here saves the new ConclusionFile at once, together with any other
                // pending changes in the same object space.
                View.ObjectSpace.CommitChanges();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // When called with disposing true, the container from InitializeComponent is disposed
            // before the base controller's own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
