/*
 * Keeps the main window from being closed by the user while work is pending, and asks before
 * closing otherwise. OnWindowChanging waits for the window's template to be created, then
 * subscribes to the window's Closing and Closed events. Closing either cancels with a warning when
 * a dynamic module reports a busy data source, or cancels when the user answers No to a
 * confirmation. Closed and OnDeactivated remove the handlers. The static ForceClose flag skips all
 * checks and is reset to false on each activation.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using System.ComponentModel;
using DevExpress.ExpressApp.Utils;
using System.Windows.Forms;
using System.Data;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Model;
using TaldaNor.Module;
using Nostrum.XDynamicModule;

namespace TaldaNor.Module.Win
{
	///<summary>
	/// Handling application closing
	///</summary>
    public class ApplicationExitController : WindowController
    {
        /// <summary>
        /// Group under which the warning and confirmation texts are looked up.
        /// </summary>
        public const string LocalizationGroupId = "ApplicationExitController";

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Called when the controller gets activated.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            ForceClose = false;
            TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }

        /// <summary>
        /// Static, so it is shared by every instance of this controller.
        /// </summary>
        public static bool ForceClose { get; set; }

        /// <summary>
        /// Called when a new window gets changed.
        /// </summary>
        /// <param name="window">New window.</param>
        protected override void OnWindowChanging(DevExpress.ExpressApp.Window window)
        {
            base.OnWindowChanging(window);
            // Closing and Closed can only be attached once the template exists, so subscription is
            // deferred to OnWindowTemplateChanged.
            window.TemplateChanged += OnWindowTemplateChanged;

        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {

            // Closing is expected to carry FormClosingEventArgs; the cast throws otherwise.
            FormClosingEventArgs f = (FormClosingEventArgs)e;
            // Checks apply only to a user close of the main window when it is the last explorer
            // and ForceClose is false. For example, with two explorers open the window closes
            // without a prompt.
            if (f.CloseReason == CloseReason.UserClosing && Window.IsMain &&
                     ((WinShowViewStrategyBase)Application.ShowViewStrategy).Explorers.Count == 1 && !ForceClose)
            {
                if (IsModulesHasLaunchedProcess())
                {
                    String exitAtNotDoneAnalysisMsg;
                    exitAtNotDoneAnalysisMsg = CaptionHelper.GetLocalizedText(LocalizationGroupId, "DetectedPendingProcessesRunningFromTheDatabase");
                    WinApplication.Messaging.Show(exitAtNotDoneAnalysisMsg
                        , Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // Pending work blocks the close outright, and the confirmation is not shown.
                    e.Cancel = true;
                    return; 
                }

                String exitConfirmationMessage = CaptionHelper.GetLocalizedText(LocalizationGroupId, "ApplicationExitConfirmation");
                DialogResult result = WinApplication.Messaging.Show(exitConfirmationMessage, Application.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Asks each module from the dynamic module manager whether its data source is busy. Any
        /// stops at the first module that answers true, and an empty module list yields false.
        /// </summary>
        private bool IsModulesHasLaunchedProcess()
        {
            return WindowsFormsModule.dynamicModuleManager.EnumModules()
                .Where(module => (bool)module.DoVerb(VerboseCommand.IsDataSourceBusy, null))
                .Any();
        }


        private void OnWindowClosed(Object sender, EventArgs e)
        {
            ((WinWindow)sender).Closing -= OnWindowClosing;
            ((WinWindow)sender).Closed -= OnWindowClosed;
        }

        void OnWindowTemplateChanged(object sender, EventArgs e)
        {
            // Detaching first makes the Closing and Closed handlers attach only once, even if the
            // template changes again.
            Window.TemplateChanged -= OnWindowTemplateChanged;

            ((WinWindow)Window).Closing += OnWindowClosing;
            ((WinWindow)Window).Closed += OnWindowClosed;

        }

        /// <summary>
        /// Called when the controller gets deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            // Undoes every subscription, in case the window never closed or its template never
            // changed.
            Window.TemplateChanged -= OnWindowTemplateChanged;

            ((WinWindow)Window).Closing -= OnWindowClosing;
            ((WinWindow)Window).Closed -= OnWindowClosed;
            base.OnDeactivated();
        }

        #region disposal
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
