/*
 * Adds an image-only button to the main window, shown on the Workspace view, that reopens database
 * connection setup. Before switching it asks every dynamic module whether an examination is still
 * open. If any module says yes, the user gets a warning and the connection is left alone. The
 * localized progress and confirmation texts are fetched once per controller instance.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Utils;
using Nostrum.XDynamicModule;

namespace TaldaNor.Module.Win.Controllers
{
    public class DatabaseTransferController : WindowController
    {
        /// <summary>
        /// Id and caption for a transfer action; this class builds no action from them.
        /// </summary>
        public const string DatabaseTransferActionId = @"DatabaseTransferActionId";
        public const string DatabaseTransferActionCaption = "Transfer database";
        public const string ConfigurationManagerActionId = "ConfigurationManagerAction";
        public const string ConfigurationManagerCaption = "_Config manager";
        private SimpleAction configManagerAction;
        private IContainer components;

        public DatabaseTransferController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetWindowType = WindowType.Main;
            // TargetViewId ties the action to the Workspace view, and the Image paint style draws
            // it as an icon only.
            configManagerAction = new SimpleAction(Container)
                                   {
                                       Id = ConfigurationManagerActionId,
                                       Caption = ConfigurationManagerCaption,
                                       Category = "Exit",
                                       ImageName = "LoadPageSetup",
                                       TargetViewId = "Workspace",
                                       PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image
                                   };
            configManagerAction.Execute += chooseDatabaseAction_Execute;
            Actions.Add(configManagerAction);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so each text is resolved once, at
        /// construction, with whatever localization is loaded then.
        /// </summary>
        string LocalizedText_CopyingFiles = CaptionHelper.GetLocalizedText("DatabaseTransferController", "CopyingFiles");
        string LocalizedText_RemainingTimeMask_0 = CaptionHelper.GetLocalizedText("DatabaseTransferController", "RemainingTimeMask_0");
        string LocalizedText_TimeUnknown = CaptionHelper.GetLocalizedText("DatabaseTransferController", "TimeUnknown");
        string LocalizedText_TotalCopiedMask_0_1 = CaptionHelper.GetLocalizedText("DatabaseTransferController", "TotalCopiedMask_0_1");
        string LocalizedText_OperationCompleting = CaptionHelper.GetLocalizedText("DatabaseTransferController", "OperationCompleting");
        string LocalizedText_OperationCancelling = CaptionHelper.GetLocalizedText("DatabaseTransferController", "OperationCancelling");
        string LocalizedText_DatabaseSetup = CaptionHelper.GetLocalizedText("DatabaseTransferController", "DatabaseSetup");
        string LocalizedText_DeletingTmpFiles = CaptionHelper.GetLocalizedText("DatabaseTransferController", "DeletingTmpFiles");
        string LocalizedText_ConfirmCancellation = CaptionHelper.GetLocalizedText("DatabaseTransferController", "ConfirmCancellation");

        /// <summary>
        /// Each module's DoVerb result is cast to bool, so a module answering null or a non-bool
        /// value throws. Any stops at the first true: with modules A answering false and B
        /// answering true, C is never asked and the warning is shown.
        /// </summary>
        private void chooseDatabaseAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var isAnyOpenExamination =  WindowsFormsModule.dynamicModuleManager.EnumModules().Where(module => (bool)module.DoVerb(VerboseCommand.IsAnyOpenExamination, null)).Any();
            if (isAnyOpenExamination)
            {
                var msg = CaptionHelper.GetLocalizedText("DatabaseTransferController", "WarningDetectedAnOpenExaminations");
                WinApplication.Messaging.Show(msg, Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                ((ISupportChangeConnection)Application).ChangeConnection();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
