/*
 * Adds a Help action to the standard About controller that opens a PDF user manual from the
 * configured documents folder, and makes the About popup window resizable.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.SystemModule;
using TaldaNor.Configuration;

namespace TaldaNor.Module.Win.Controllers
{
    public class CustomAboutInfoController : AboutInfoController
    {
        public const string ShowHelpActionId = "ShowHelpAction";
        public const string ShowHelpActionCaption = "Help";

        private SimpleAction ShowHelpAction;
        private System.ComponentModel.IContainer components;

        public CustomAboutInfoController()
        {
            // The action must be created inside the components container before RegisterActions,
            // so that the registration can see it.
            this.InitializeComponent();
            this.RegisterActions(this.components);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ShowHelpAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ShowHelpAction
            // 
            this.ShowHelpAction.Caption = ShowHelpActionCaption;
            this.ShowHelpAction.Category = "About";
            this.ShowHelpAction.ConfirmationMessage = null;
            this.ShowHelpAction.Id = ShowHelpActionId;
            this.ShowHelpAction.ImageName = null;
            this.ShowHelpAction.Shortcut = null;
            this.ShowHelpAction.Tag = null;
            this.ShowHelpAction.TargetObjectsCriteria = null;
            this.ShowHelpAction.TargetViewId = null;
            this.ShowHelpAction.ToolTip = null;
            this.ShowHelpAction.TypeOfView = null;
            this.ShowHelpAction.Execute += new SimpleActionExecuteEventHandler(ShowHelpAction_Execute);
        }

        protected override void OnAboutInfoCustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            base.OnAboutInfoCustomizePopupWindowParams(sender, e);
            // The base call is made first so that its popup settings are in place; this line then
            // only turns on resizing.
            e.IsSizeable = true;
        }

        private void ShowHelpAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                string path = Path.Combine(Config.DocumentsPath, "User Manual.pdf");
                // If the manual is not in the documents folder, clicking Help does nothing and
                // shows no message.
                if (File.Exists(path))
                {
                    Process.Start(path);
                }
            }
            catch (Exception ex)
            {
                // Any error while building the path or starting the viewer is wrapped so that the
                // application shows it to the user as a readable error.
                throw new UserFriendlyException(ex);
            }
        }
    }
}
