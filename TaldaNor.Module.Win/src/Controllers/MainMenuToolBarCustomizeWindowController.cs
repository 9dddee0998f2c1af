/*
 * Builds the icon-only navigation buttons of the main window and handles what they open. On
 * activation it checks whether the current user is the built-in administrator. It then creates one
 * SimpleAction per business type, places it in the main or additional navigation group, hides it
 * when the user lacks Navigate permission, and wires either a default list-view handler or a
 * custom one. Opened views appear in a new modal window. When a list or organization view closes,
 * UpdateWindow reloads the workspace dashboard or the exam list so the main window shows the
 * edits. The settings button edits a CommonAppSettings copy and saves it only when the dialog is
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DevExpress.ExpressApp;
using TaldaNor.Module.Win;
using DevExpress.Utils;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;

using TaldaNor.Module;
using TaldaNor.Module.DC;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.Controllers;
using DomainComponents.Common;
using TaldaNor.Configuration;

namespace TaldaNor.Module.Win.Controllers
{
    public class MainMenuToolBarCustomizeWindowController : WindowController
    {
        public const string WorkspaceNavigationActionId = "Workspace_NavigationActionId";
        /// <summary>
        /// Suffix appended to a type's model caption to form its action id; for example, a caption
        /// X gives X_NavigationActionId.
        /// </summary>
        public const string _NavigationActionId = "_NavigationActionId";
        /// <summary>
        /// The class name, used as the localization group from which CaptionHelper reads button
        /// captions such as Staff or Patients.
        /// </summary>
        public const string ToolbarGroupPathId = nameof(MainMenuToolBarCustomizeWindowController);

        public const string ActiveSetItemValue = "Active";
        /// <summary>
        /// Key in each action's Active list; the action shows only while this key and every other
        /// key are true.
        /// </summary>
        public const string ActionActiveKeySecurity = "Security";

        private System.ComponentModel.IContainer components;

        public MainMenuToolBarCustomizeWindowController()
        {
            InitializeComponent();

            // The container made by InitializeComponent is empty, so nothing is registered here;
            // the navigation actions are added in OnActivated.
            RegisterActions(components);

            // Limits the controller to the main window, so the navigation buttons do not appear in
            // the modal windows it opens.
            TargetWindowType = WindowType.Main;
        }

        protected override void OnActivated()
        {
            // Admin mode is true only for an Employee user whose BuiltInIdentifier is
            // Administrator; a null user or any other user type leaves it false.
            bool adminMode = false;
            if (SecuritySystem.CurrentUser != null)
            {
                var employee = SecuritySystem.CurrentUser as Module.BusinessObjects.Employee;
                if (employee != null)
                {
                    adminMode = employee.BuiltInIdentifier == "Administrator";
                }
            }            
            // Actions are built here rather than in the constructor because they need the
            // application model and the current user, which are reachable once the controller is
            // activated.
            CreateNavigationActions(adminMode);

            DevExpress.ExpressApp.Win.SystemModule.EditModelController ctrl = Frame.GetController<DevExpress.ExpressApp.Win.SystemModule.EditModelController>();

            base.OnActivated();
        }

        private void CreateNavigationActions(bool adminMode)
        {
            // The organization button opens a single detail view through its own handler instead
            // of a list.
            this.CreateNavigationAction(typeof(IOrganization), 
                                        ActionContainerId:"", 
                                        ExecuteHandler: this.OrganizationNavigationAction_Execute);

            // The localized caption replaces the model caption on the button; the action id still
            // comes from the model caption.
            string caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "Staff");
            this.CreateNavigationAction(typeof(Employee), ActionContainerId: "", Caption: caption);

            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "StaffRoles");
            this.CreateNavigationAction(typeof(ExtendedSecurityRole), ActionContainerId: "", Caption: caption);

            // Toolbar 2
            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "Patients");
            this.CreateNavigationAction(typeof(IPatient), ActionContainerId: "", Caption: caption);
            
            // Only administrators get the methodic and soft type buttons; for other users these
            // actions are not created at all, rather than created and hidden.
            if (adminMode)
            {
                this.CreateNavigationAction(typeof(ExaminationMethodic), ActionContainerId: "");
                this.CreateNavigationAction(typeof(ExaminationSoftType), ActionContainerId: "");
            }
            this.CreateNavigationAction(typeof(MethodsAndPrograms), ActionContainerId: "");

            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "AllExams");
            this.CreateNavigationAction(typeof(IExamination), ActionContainerId: "", Caption: caption);

            // Dictionaries
            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "TermsOfPayment");
            // Reference dictionaries go to the additional navigation group instead of the main
            // one.
            this.CreateNavigationAction( typeof(ITermsOfPayment),
                                         ActionContainerId:"AdditionalNavigationObjectsContainerId", 
                                         Caption: caption);


            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "IdentifyCardType");
            this.CreateNavigationAction( typeof(IIdentifyCardType), 
                                         ActionContainerId: "AdditionalNavigationObjectsContainerId", 
                                         Caption: caption);

            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "HealthCondition");
            this.CreateNavigationAction( typeof(HealthCondition), 
                                         ActionContainerId: "AdditionalNavigationObjectsContainerId", 
                                         Caption: caption);

            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "Insurance");
            this.CreateNavigationAction( typeof(IInsurance), 
                                         ActionContainerId: "AdditionalNavigationObjectsContainerId", 
                                         Caption: caption);

            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "SendByOrganization");
            this.CreateNavigationAction( typeof(ISendByOrganization), 
                                         ActionContainerId: "AdditionalNavigationObjectsContainerId", 
                                         Caption: caption);

            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "Templates");
            // Positional arguments: an empty container id, which falls back to the main group,
            // then the caption.
            this.CreateNavigationAction(typeof(TemplateFile),"", caption);              
                   
            caption = CaptionHelper.GetLocalizedText(ToolbarGroupPathId, "Statistics");
            this.CreateNavigationAction(typeof(TaldaNor.Module.Reports.CustomReportData),"", caption);

            // Settings are not a stored list, so this button uses a handler that opens a settings
            // object built from Config in a dialog.
            CreateNavigationAction(typeof(CommonAppSettings), ActionContainerId: "", ExecuteHandler: this.CommonSettingsNavigationAction_Execute);
        }
        
        /// <summary>
        /// Resolves the group, image and caption of a type from the application model, then
        /// delegates to the overload that builds the action. An empty ActionContainerId means
        /// MainNavigationObjectsContainerId; an empty Caption means the model caption is used.
        /// </summary>
        private void CreateNavigationAction(Type ObjectType,
                                           string ActionContainerId = "",
                                           string Caption = "",
                                           SimpleActionExecuteEventHandler ExecuteHandler = null)
        {
            string actionContainerId = "MainNavigationObjectsContainerId";
            if(!string.IsNullOrEmpty(ActionContainerId)){
                actionContainerId = ActionContainerId;
            }

            // Looks the type up by full name among the model's business object nodes; a type with
            // no node gets no button and raises no error.
            var objDef = Application.Model.BOModel[ObjectType.FullName];
            if (objDef != null)
            {
                string objImageName = objDef.ImageName;

                string objCaption = objDef.Caption;
                if (!string.IsNullOrEmpty(Caption))
                {
                    objCaption = Caption;
                }

                // Built from the model caption even when Caption overrides the displayed text.
                string actionID = objDef.Caption + _NavigationActionId;

                CreateNavigationAction(ObjectType, actionID, objCaption, objImageName, 
                                       actionContainerId, ExecuteHandler);
            }
        }

        /// <summary>
        /// Creates the SimpleAction in this controller's container, shown as an image only. It
        /// gates the action on Navigate permission, attaches the handler and adds the action to
        /// Actions.
        /// </summary>
        private void CreateNavigationAction(Type ObjectType, string ActionId, string ObjectCaption, string ObjectImageName, string ContainerId, SimpleActionExecuteEventHandler ExecuteHandler = null)
        {
            SimpleAction action = new SimpleAction(this.Container)
            {
                Id = ActionId,
                Caption = ObjectCaption,
                ImageName = ObjectImageName,
                TargetObjectType = ObjectType,
                Category = ContainerId,
                PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image
            };
            // Asks the security system whether the user may navigate to the type; a false result
            // deactivates the button under the Security key.
            action.Active[ActionActiveKeySecurity] = DevExpress.ExpressApp.SecuritySystem.IsGranted(
                    new ClientPermissionRequest(ObjectType, null, null, SecurityOperations.Navigate));
          
            // With no custom handler, the button opens a list view of TargetObjectType through
            // NavigationAction_Execute.
            if (ExecuteHandler == null)
            {
                action.Execute += new SimpleActionExecuteEventHandler(NavigationAction_Execute);
            }
            else
            {
                action.Execute += ExecuteHandler;
            }
            Actions.Add(action);           
        }

        /// <summary>
        /// Default handler. It fills the event's ShowViewParameters rather than showing the view
        /// itself, so XAF displays the list after the handler returns.
        /// </summary>
        private void NavigationAction_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                Type objectType = e.Action.TargetObjectType;
                // Each opening gets a fresh object space, so the modal list does not share unsaved
                // changes with the main window.
                IObjectSpace objectSpace = Application.CreateObjectSpace();
                ShowViewParameters svp = e.ShowViewParameters;
                svp.CreatedView = Application.CreateListView(objectSpace, objectType, true);
                svp.TargetWindow = TargetWindow.NewModalWindow;

                // When the modal list closes, the main window's views are reloaded so edits made
                // there show up.
                svp.CreatedView.Closed += new EventHandler(svp_CreatedViewClosed);
            }
            catch (Exception exc)
            {
                // Any failure is wrapped so the user sees a message instead of an unhandled
                // exception.
                throw new UserFriendlyException(exc);
            }
        }

        /// <summary>
        /// Opens the single organization record returned by OrganizationLogic.GetInstance in a
        /// modal detail view. Unlike the default handler, it builds its own ShowViewParameters,
        /// with all controllers created, and shows them through ShowViewStrategy.
        /// </summary>
        private void OrganizationNavigationAction_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {           
            try
            {
                IObjectSpace objectSpace = Application.CreateObjectSpace();
                IOrganization org = OrganizationLogic.GetInstance(objectSpace);                
                ShowViewParameters svp = new ShowViewParameters()
                {
                    CreatedView = Application.CreateDetailView(objectSpace, org),
                    CreateAllControllers = true,
                    TargetWindow = TargetWindow.NewModalWindow
                };

                svp.CreatedView.Closed += new EventHandler(svp_CreatedViewClosed);
                                                               
                Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
            }
            catch (Exception exc)
            {
                throw new UserFriendlyException(exc);
            }
        }

        /// <summary>
        /// Close handler shared by both view-opening handlers; it only triggers UpdateWindow.
        /// </summary>
        void svp_CreatedViewClosed(object sender, EventArgs e)
        {
            try
            {
                UpdateWindow();
            }
            catch (Exception exc)
            {
                throw new UserFriendlyException(exc);
            }
        }

        /// <summary>
        /// Reloads what the main window shows after a modal view closes. For the Workspace
        /// dashboard it refreshes the exam and patient items. For a standalone
        /// IExamination_ListView it refreshes that view. Any other view is left as it is.
        /// </summary>
        private void UpdateWindow()
        {
            if (Frame.View.Id == "Workspace")
            {
                // The item list is read from the main window's view; the null check covers a
                // collection that is not an IList.
                var items = ((Application.MainWindow.View as DashboardView).Items as IList<ViewItem>);                
                if (items != null)
                {                    
                    DashboardViewItem dashboardViewItem1 = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsExaminations");
                    if (dashboardViewItem1 != null)
                    {
                        // The current exam is captured before Refresh and fetched again with
                        // GetObject afterwards, so the selection points to the reloaded copy in
                        // the same object space.
                        object examination = dashboardViewItem1.CurrentObject ;
                        var os1 = dashboardViewItem1.InnerView.ObjectSpace;
                        os1.Refresh();
                        dashboardViewItem1.CurrentObject = os1.GetObject(examination);
                    }

                    DashboardViewItem dashboardViewItem2 = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsPatients");
                    if (dashboardViewItem2 != null)
                    {
                        // The patient item is refreshed without restoring its current object.
                        var os2 = dashboardViewItem2.InnerView.ObjectSpace;
                        os2.Refresh();
                    }
                }
                
            }
            else if (Frame.View.Id == "IExamination_ListView")
            {                
                Frame.View.ObjectSpace.Refresh();
            }
        }

        /// <summary>
        /// Opens CommonAppSettings, filled from Config.Data, in a modal detail view with a dialog
        /// controller. Nothing is written until the user accepts: the Accepting handler calls Save,
        /// which updates DocumentManager, Config and its stored copy. Cancelling or closing the
        /// dialog leaves Config untouched.
        /// </summary>
        private void CommonSettingsNavigationAction_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                Type _ObjectType = typeof(CommonAppSettings);
                // Obtains an object space suited to showing a CommonAppSettings detail view from
                // this frame.
                IObjectSpace objectSpace = Application.GetObjectSpaceToShowDetailViewFrom(Frame, _ObjectType);                
                CommonAppSettings obj = new CommonAppSettings(Config.Data);                                                
                ShowViewParameters svp = new ShowViewParameters()
                {
                    CreatedView = Application.CreateDetailView(objectSpace, obj),
                    TargetWindow = TargetWindow.NewModalWindow,
                };

                var dialog = Application.CreateController<DevExpress.ExpressApp.SystemModule.DialogController>();
                dialog.Accepting += (o, a) =>
                {
                    // Saves only when no other Accepting handler has cancelled and the dialog's
                    // current object is a CommonAppSettings.
                    if (!a.Cancel)
                    {
                        var item = a.AcceptActionArgs.CurrentObject;
                        if (item != null)
                        {
                            var settings = item as CommonAppSettings;
                            if (settings != null)
                            {
                                settings.Save();
                            }
                        }
                    }
                };

                // The dialog controller is attached to the new window so it supplies the accept
                // and cancel buttons.
                svp.Controllers.Add(dialog);
                Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
            }
            catch (Exception exc)
            {
                throw new UserFriendlyException(exc);
            }
        }

        private void _UpdateWindow()
        {
            // Refreshing DevExpress.ExpressApp.DashboardView
            if (Frame.View is DashboardView)
            {
                var viewItems = ((DashboardView)Frame.View).Items;
                if (viewItems != null)
                {
                    var dashboardViewItems = viewItems.OfType<DashboardViewItem>();
                    if (dashboardViewItems != null)
                    {
                        foreach (var di in dashboardViewItems)
                        {
                            object currentObject = di.CurrentObject;
                            var objectSpace = di.InnerView.ObjectSpace;
                            objectSpace.Refresh();
                            di.CurrentObject = objectSpace.GetObject(currentObject);
                        }
                    }
                }
            }
        }
        
        private void __UpdateWindow()
        {
            if (Frame.View.Id == "Workspace")
            {
                var dashboards = Application.MainWindow.GetController<PatientExaminationDashboardController>();
                if (dashboards != null)
                {
                    var examinationView = dashboards.wsExaminationsView;
                    if (examinationView != null)
                    {                        
                        examinationView.ObjectSpace.Refresh();
                    }

                    var patientView = dashboards.wsPatientsView;
                    if (patientView != null)
                    {
                        patientView.ObjectSpace.Refresh();                        
                    }
                }
            }
            else if (Frame.View.Id == "IExamination_ListView")
            {
                Frame.View.ObjectSpace.Refresh();
            }
        }

        private void CreateWorkspaceNavigationAction()
        {
            var workspaceNavigationAction = new SimpleAction(this.Container)
            {
                Id = WorkspaceNavigationActionId,
                Category = "MainNavigationObjectsContainerId"
            };
            workspaceNavigationAction.Execute += (o, a) =>
            {
                var shortcut = new ViewShortcut("Workspace", String.Empty);
                Application.MainWindow.SetView(Application.ProcessShortcut(shortcut));
            };
            Actions.Add(workspaceNavigationAction);
        }

        private void CustomizeWorkspaceNavigationAction()
        {
            SimpleAction workspaceNavigationAction = Actions[WorkspaceNavigationActionId] as SimpleAction;
            if (workspaceNavigationAction != null)
            {
                IModelView workspaceView = Application.Model.Views["Workspace"];
                if (workspaceView != null)
                {
                    workspaceNavigationAction.Caption = workspaceView.Caption;
                    workspaceNavigationAction.ImageName = workspaceView.ImageName;
                    workspaceNavigationAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image; 
                }
            }
        }

        private void ExaminationAction_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            Type objectType = e.Action.TargetObjectType;
            IObjectSpace objectSpace = Application.CreateObjectSpace();
            ShowViewParameters svp = e.ShowViewParameters;
            svp.CreatedView = Application.CreateListView(objectSpace, objectType, true);
            svp.TargetWindow = TargetWindow.Current;        
        }
      
        /// <summary>
        /// Disposes the component container made in InitializeComponent, then the base controller.
        /// </summary>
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
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
