using Nostrum.XDynamicModule;
using DevExpress.ExpressApp.Actions;
using TaldaNor.FileSystemData.BusinessObjects;
namespace TaldaNor.Module.Win.Controllers {
    partial class FileAttachmentViewController {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.DownloadFilesAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.DeleteFiles = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.OpenAttachmentAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.SendViaEmailAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.UploadFilesAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.OpenAttachmentWithAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // OpenAttachmentAction
            // 
            this.OpenAttachmentAction.Caption = "Open attachment";
            this.OpenAttachmentAction.Category = "Edit";
            this.OpenAttachmentAction.ConfirmationMessage = null;
            this.OpenAttachmentAction.Id = "OpenAttachment";
            this.OpenAttachmentAction.ImageName = "Action_Open";
            this.OpenAttachmentAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.OpenAttachmentAction.Shortcut = null;
            this.OpenAttachmentAction.Tag = null;
            this.OpenAttachmentAction.TargetObjectsCriteria = null;
            this.OpenAttachmentAction.TargetViewId = null;
            this.OpenAttachmentAction.ToolTip = null;
            this.OpenAttachmentAction.TypeOfView = null; 
            this.OpenAttachmentAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.OpenAttachment_Execute);
            // 
            // DownloadFilesAction
            // 
            this.DownloadFilesAction.Caption = "Download files";
            this.DownloadFilesAction.Category = "Edit";
            this.DownloadFilesAction.ConfirmationMessage = null;
            this.DownloadFilesAction.Id = "DownloadFiles";
            this.DownloadFilesAction.ImageName = "Action_FileAttachment_Attach";
            this.DownloadFilesAction.Shortcut = null;
            this.DownloadFilesAction.Tag = null;
            this.DownloadFilesAction.TargetObjectsCriteria = null;
            this.DownloadFilesAction.TargetViewId = null;
            this.DownloadFilesAction.ToolTip = null;
            this.DownloadFilesAction.TypeOfView = null;
            this.DownloadFilesAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.DownloadFilesIntoDatabase_Execute);
            // 
            // OpenAttachmentWithAction
            // 
            this.OpenAttachmentWithAction.Caption = "Open Attachment With";
            this.OpenAttachmentWithAction.Category = "Menu";
            this.OpenAttachmentWithAction.ConfirmationMessage = null;
            this.OpenAttachmentWithAction.Id = "OpenAttachmentWith";
            this.OpenAttachmentWithAction.ImageName = null;
            this.OpenAttachmentWithAction.SelectionDependencyType=SelectionDependencyType.RequireSingleObject;
            this.OpenAttachmentWithAction.Shortcut = null;
            this.OpenAttachmentWithAction.Tag = null;
            this.OpenAttachmentWithAction.TargetObjectsCriteria = null;
            this.OpenAttachmentWithAction.TargetViewId = null;
            this.OpenAttachmentWithAction.ToolTip = null;
            this.OpenAttachmentWithAction.TypeOfView = null;
            this.OpenAttachmentWithAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.OpenAttachmentWithAction_Execute);
            // 
            // DeleteFiles
            // 
            this.DeleteFiles.Caption = "Delete files";
            this.DeleteFiles.Category = "Menu2";
            this.DeleteFiles.ConfirmationMessage = null;
            this.DeleteFiles.Id = "DeleteFiles";
            this.DeleteFiles.ImageName = "Action_Delete";
            this.DeleteFiles.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.DeleteFiles.Shortcut = null;
            this.DeleteFiles.Tag = null;
            this.DeleteFiles.TargetObjectsCriteria = null;
            this.DeleteFiles.TargetViewId = null;
            this.DeleteFiles.ToolTip = null;
            this.DeleteFiles.TypeOfView = null;
            this.DeleteFiles.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.DeleteFiles_Execute);

            // 
            // SendViaEmailAction
            // 
            this.SendViaEmailAction.Caption = "Send via e-mail";
            this.SendViaEmailAction.Category = "Edit";
            this.SendViaEmailAction.ConfirmationMessage = null;
            this.SendViaEmailAction.Id = "SendViaEmail";
            this.SendViaEmailAction.ImageName = "email_attach";
            this.SendViaEmailAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.SendViaEmailAction.Shortcut = null;
            this.SendViaEmailAction.Tag = null;
            this.SendViaEmailAction.TargetObjectsCriteria = null;
            this.SendViaEmailAction.TargetViewId = null;
            this.SendViaEmailAction.ToolTip = null;
            this.SendViaEmailAction.TypeOfView = null;
            this.SendViaEmailAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.SendViaEmail_Execute);
            // 
            // UploadFilesAction
            // 
            this.UploadFilesAction.Caption = "Upload files";
            this.UploadFilesAction.Category = "Edit";
            this.UploadFilesAction.ConfirmationMessage = null;
            this.UploadFilesAction.Id = "UploadFiles";
            this.UploadFilesAction.ImageName = "download";
            this.UploadFilesAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.UploadFilesAction.Shortcut = null;
            this.UploadFilesAction.Tag = null;
            this.UploadFilesAction.TargetObjectsCriteria = null;
            this.UploadFilesAction.TargetViewId = null;
            this.UploadFilesAction.ToolTip = null;
            this.UploadFilesAction.TypeOfView = null;
            this.UploadFilesAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.UploadFiles_Execute);
            // 
            // FileAttachmentViewController
            // 
            this.TargetObjectType = typeof(TaldaNor.FileSystemData.BusinessObjects.FileSystemStoreObject);
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;

        }


        #endregion

        private SimpleAction DownloadFilesAction;
        private SimpleAction DeleteFiles;
        private SimpleAction OpenAttachmentAction;
        private SimpleAction SendViaEmailAction;
        private SimpleAction UploadFilesAction;
        private SimpleAction OpenAttachmentWithAction;
    }
}
