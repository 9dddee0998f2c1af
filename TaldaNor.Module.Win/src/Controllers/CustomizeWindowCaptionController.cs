/*
 * Puts the organization name into the main window caption, and replaces the status bar with the
 * active database and the current user. On activation it looks up the frame's
 * WindowTemplateController and subscribes to its caption and status-message events. On
 * deactivation it unsubscribes through the same stored reference. The caption handler opens a
 * short-lived object space each time it runs to read the organization. An organization-name check
 * lets users who may write the organization fill in an empty name in a modal detail view. Saving
 * that view asks the template controller to rebuild the caption.
 */
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;

namespace TaldaNor.Module.Win.Controllers
{
    public class CustomizeWindowCaptionController : WindowController
    {
        /// <summary>
        /// Group id passed to CaptionHelper to look up this controller's localized texts, such as
        /// the empty-organization warning shown by OrganizationCheck.
        /// </summary>
        public const string LocalizationGroupId = "CustomizeWindowCaptionController";
        /// <summary>
        /// Kept from OnActivated so that OnDeactivated unsubscribes from the same instance and the
        /// commit handler in OrganizationCheck can request a caption refresh; stays null when the
        /// frame has no such controller.
        /// </summary>
        private WindowTemplateController windowTemplateController;
        /// <summary>
        /// Handed to RegisterActions; InitializeComponent here never assigns it, so it stays null
        /// and Dispose skips it.
        /// </summary>
        private IContainer components;

        public CustomizeWindowCaptionController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetWindowType = WindowType.Main;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // GetController can yield null, which is why both subscriptions and the later
            // unsubscriptions are guarded.
            windowTemplateController = Frame.GetController<WindowTemplateController>();
            if (windowTemplateController != null)
            {
                windowTemplateController.CustomizeWindowCaption += WindowTemplateController_CustomizeWindowCaption;
                windowTemplateController.CustomizeWindowStatusMessages += windowTemplateController_CustomizeWindowStatusMessages;
            }
        }

        /// <summary>
        /// Replaces the default status messages with exactly two lines, database then user, but
        /// only when both could be built; if either is empty the defaults stay. Example: no
        /// database flagged active leaves statusMessageDatabase as "", so nothing is cleared.
        /// </summary>
        void windowTemplateController_CustomizeWindowStatusMessages(object o, CustomizeWindowStatusMessagesEventArgs e)
        {

            string statusMessageDatabase = "";
            string statusMessageUser = "";
            // Takes the first configured database whose IsActive is true; null when none is
            // flagged.
            var db = TaldaNor.Configuration.Config.Data.DatabasesList.Databases.Find(d => d.IsActive == true);
            if (db != null)
            {
                statusMessageDatabase = CaptionHelper.GetLocalizedText("Messages", "Database") + ": " + db.Name;
            }
            // The "as" cast yields null when the current user is not an Employee, which leaves the
            // user message empty and so keeps the default status messages.
            var employee = SecuritySystem.CurrentUser as Employee;

            if (employee != null)
            {
                // The localized "User" text serves as a format string whose {0} receives the user
                // name.
                statusMessageUser = string.Format(CaptionHelper.GetLocalizedText("Messages", "User"), employee.UserName);
            }

            if (!string.IsNullOrEmpty(statusMessageDatabase) && !string.IsNullOrEmpty(statusMessageUser))
            {
                e.StatusMessages.Clear();
                e.StatusMessages.Add(statusMessageDatabase);
                e.StatusMessages.Add(statusMessageUser);
            }
        }
        /// <summary>
        /// Writes the organization name into the caption's first part; an empty string is written
        /// when no organization is found.
        /// </summary>
        void WindowTemplateController_CustomizeWindowCaption(object sender, CustomizeWindowCaptionEventArgs e)
        {
            if (Window.View == null) return;

            string orgName = "";

            // A separate object space, disposed right after the read, keeps this lookup out of the
            // view's own object space.
            using (IObjectSpace objSpace = Application.CreateObjectSpace(typeof(IOrganization)))
            {
                IOrganization org = OrganizationLogic.GetInstance(objSpace);
                if (org != null)
                {
                    orgName = org.OrganizationName;
                }
            }
            e.WindowCaption.FirstPart = orgName;
        }

        /// <summary>
        /// Removes the handlers before base deactivation so the template controller stops calling
        /// into this controller.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (windowTemplateController != null)
            {
                windowTemplateController.CustomizeWindowCaption -= WindowTemplateController_CustomizeWindowCaption;
                windowTemplateController.CustomizeWindowStatusMessages -= windowTemplateController_CustomizeWindowStatusMessages;

            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Caption handler that only acts while the main window shows the Workspace view. It reads
        /// the organization through that view's object space and falls back to the default caption
        /// resource when the name is empty. A null organization leaves the caption unchanged.
        /// </summary>
        void __WindowTemplateController_CustomizeWindowCaption__(object sender, CustomizeWindowCaptionEventArgs e)
        {
            if (Application.MainWindow != null)
            {
                

                if (Application.MainWindow.View != null && Application.MainWindow.View.Id == "Workspace")
                {
                    var objSpace = Application.CreateObjectSpace(typeof(IOrganization));
                    IOrganization org = OrganizationLogic.GetInstance(Application.MainWindow.View.ObjectSpace);
                    if (org != null)
                    {
                        var orgName = org.OrganizationName;
                        {
                            if (string.IsNullOrEmpty(orgName))
                            {
                                e.WindowCaption.FirstPart = TaldaNor.Common.Resources.ApplicationMainWindow_DefaultCaption;
                            }
                            else
                            {
                                e.WindowCaption.FirstPart = orgName;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// One-shot handler: when the first Workspace view is shown it detaches itself and then
        /// runs OrganizationCheck exactly once.
        /// </summary>
        void Application_ViewShown(object sender, ViewShownEventArgs e)
        {
            string viewId = e.TargetFrame.View.Id;
            if (viewId == "Workspace")
            {
                Application.ViewShown -= Application_ViewShown;
                OrganizationCheck();
            }
        }


        /// <summary>
        /// Runs only for users granted Write on IOrganization. If an organization exists and its
        /// name is empty, it asks a yes/no question; on Yes it opens that object's detail view in a
        /// new modal window on the same object space.
        /// </summary>
        private void OrganizationCheck()
        {
            if (SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IOrganization), null, null, SecurityOperations.Write)))
            {
                IObjectSpace objectSpace = Application.CreateObjectSpace();
                // Null criteria returns the first organization found, or null when there is none,
                // in which case nothing is shown.
                IOrganization org = objectSpace.FindObject<IOrganization>(null);
                if (org != null && string.IsNullOrEmpty(org.OrganizationName))
                {
                    const string msgFillOrgName = "OrganizationNullOrEmptyWarning";
                    var msg = CaptionHelper.GetLocalizedText(LocalizationGroupId, msgFillOrgName);
                    DialogResult result = WinApplication.Messaging.Show(msg, Application.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (result == DialogResult.Yes)
                    {
                        org.OrganizationName = null;
                        var svp = new ShowViewParameters();
                        svp.CreatedView = Application.CreateDetailView(objectSpace, org);
                        svp.CreateAllControllers = true;
                        svp.TargetWindow = TargetWindow.NewModalWindow;
                        // Subscribed before the view is shown, so saving in the modal window
                        // refreshes the caption with the new name.
                        objectSpace.Committed += (o, a) =>
                        {
                            if (windowTemplateController != null)
                            {
                                windowTemplateController.UpdateWindowCaption();
                            }
                        };
                        Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
                    }
                }
            }
        }
        void Application_DashboardViewCreated(object sender, DashboardViewCreatedEventArgs e)
        {
        }


        private bool HasAdministrativeRight()
        {
            // True when the current Windows account belongs to the built-in Administrators role.
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }


        /// <summary>
        /// Builds two Tools actions and adds them to Actions only when this method is called. The
        /// first writes the application model to an XML file in UTF-8; the second has an empty
        /// handler.
        /// </summary>
        private void CreateTestAction()
        {
            SimpleAction testAction = new SimpleAction()
            {
                Id = "FIRST_LAUNCH_IMITATION_2",
                Caption = "FIRST_LAUNCH_IMITATION_2",
                Category = "Tools",
                ImageName = "Unknown"
            };
            testAction.Execute += (sender, e) =>
            {
                var writer = new DevExpress.ExpressApp.Model.ModelXmlWriter();
                writer.WriteToFile(Application.Model, 0, @"d:\merge\test.xml", System.Text.Encoding.UTF8);

            };
            Actions.Add(testAction);
            SimpleAction imitateFirstLaunchAction = new SimpleAction()
            {
                Id = "FIRST_LAUNCH_IMITATION",
                Caption = "FIRST_LAUNCH_IMITATION",
                Category = "Tools",
                ImageName = "Unknown"
            };
            imitateFirstLaunchAction.Execute += (sender, e) =>
            {
            };
            Actions.Add(imitateFirstLaunchAction);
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
