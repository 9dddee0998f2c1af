/*
 * A main-window controller offers an "Ambulatory EEG" action. The action is shown only when a
 * dynamic smart BCI module is active and the user may create both examinations and patients. Each
 * activation finds the first module that implements ISmartBciModule, calls Setup(null) on it if it
 * is inactive, and then recomputes whether the action is shown. Running the action opens a modal
 * recordings manager. After the manager closes, the controller reloads the object spaces behind
 * the examinations and patients dashboard items. Deactivation detaches the handler and drops the
 * module, so the next activation looks the module up again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Templates;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Editors;
using Nostrum.XDynamicModule;

namespace TaldaNor.Module.Win.Controllers
{
    public class AmbulatoryRecordingManagmentController : WindowController
    {
        /// <summary>
        /// Visible only while both Active keys, the ambulatory condition and "Security", are true.
        /// </summary>
        private SimpleAction ambulatoryManagmentAction;
        /// <summary>
        /// Null until OnActivated finds a module, and reset to null in OnDeactivated.
        /// </summary>
        private ISmartBciModule smartBciModule;
        private IContainer components;

        public AmbulatoryRecordingManagmentController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetWindowType = WindowType.Main;
            ambulatoryManagmentAction = new SimpleAction(this, "AmbulatoryRecordingsManagmentMainMenu_ActionId",
                                                         "ImportExamination");
            ambulatoryManagmentAction.PaintStyle = ActionItemPaintStyle.Image;
            ambulatoryManagmentAction.ImageName = "BO_Unknown";
            ambulatoryManagmentAction.Caption = "Ambulatory EEG";
            // The module is still null in the constructor, so this key starts as false.
            // OnActivated sets its real value.
            ambulatoryManagmentAction.Active.SetItemValue("AmbulatoryRecorgingActionCondition",
                                                          AmbulatoryModeEnabled);
            // Both create permissions are needed. If either is missing, this key is false and the
            // action stays hidden whatever the module state.
            ambulatoryManagmentAction.Active.SetItemValue("Security",
                                                          (SecuritySystem.IsGranted(new ClientPermissionRequest(
                                                              typeof (IExamination), null, null, SecurityOperations.Create)))
                                                          &&
                                                              (SecuritySystem.IsGranted(new ClientPermissionRequest(
                                                                  typeof (IPatient), null, null, SecurityOperations.Create)))
                );
        }

        /// <summary>
        /// Reads the module's current IsActive on each call. It returns false when no module was
        /// found.
        /// </summary>
        public bool AmbulatoryModeEnabled
        {
            get
            {
                bool res = false;
                if (smartBciModule != null)
                {
                    res = smartBciModule.IsActive;
                }
                return res;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (smartBciModule == null)
            {
                // The first enumerated module that implements the interface is used, and any later
                // ones are ignored.
                smartBciModule =
                    WindowsFormsModule.dynamicModuleManager.EnumModules().OfType<ISmartBciModule>().FirstOrDefault();
            }
            if (smartBciModule != null)
            {
                if (!smartBciModule.IsActive)
                {
                    // Setup is only tried on an inactive module. The line after the if block then
                    // picks up whatever IsActive reports after setup.
                    smartBciModule.Setup(null);
                }
            }
            ambulatoryManagmentAction.Active.SetItemValue("AmbulatoryRecorgingActionCondition", AmbulatoryModeEnabled);
            // Attached on every activation and detached in OnDeactivated, so the handler is wired
            // once per active period.
            ambulatoryManagmentAction.Execute += ambulatoryManagmentAction_Execute;
        }

        private void ambulatoryManagmentAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                // The dashboard is refreshed only when the dialog was actually shown. It is not
                // refreshed when ambulatory mode is off.
                if (ShowAmbulatoryManager())
                {
                    UpdateMainWindow();
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Returns true once the modal form has closed, however it was closed, and false when
        /// ambulatory mode is disabled. Errors are rethrown as UserFriendlyException.
        /// </summary>
        public bool ShowAmbulatoryManager()
        {
            var result = false;
            try
            {
                if (AmbulatoryModeEnabled)
                {
                    // The using block disposes the form as soon as ShowDialog returns.
                    // CenterParent places the form over the main window.
                    using (var ambulatoryManagerForm = new AmbulatoryRecordingsManager(Application, smartBciModule)
                                                    {StartPosition = System.Windows.Forms.FormStartPosition.CenterParent})
                    {
                        ambulatoryManagerForm.ShowDialog();
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
            return result;
        }

        private void UpdateMainWindow()
        {
            // Assumes the main window shows a DashboardView. The cast throws if it shows another
            // kind of view.
            var items = ((DashboardView) Application.MainWindow.View).Items;
            if (items != null)
            {
                var examinationsItem =
                    items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsExaminations");
                if (examinationsItem != null)
                {
                    // The selected object is saved before Refresh reloads the object space.
                    // GetObject then returns the instance that belongs to the reloaded space, so
                    // the selection stays on the same record.
                    var oldScopts = examinationsItem.CurrentObject;
                    var os = examinationsItem.InnerView.ObjectSpace;
                    os.Refresh();
                    examinationsItem.CurrentObject = os.GetObject(oldScopts);
                }
                var patientsItem = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsPatients");
                if (patientsItem != null)
                {
                    patientsItem.InnerView.ObjectSpace.Refresh();
                }
            }
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            ambulatoryManagmentAction.Execute -= ambulatoryManagmentAction_Execute;
            // Dropping the reference makes the next OnActivated enumerate the modules again.
            smartBciModule = null;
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
            components = new Container();
        }
    }
}
