/*
 * View controller for the custom logon detail view. While the view is active it listens for failed
 * logons and then refreshes the Password editor from its bound logon object. It subscribes in
 * OnActivated and unsubscribes in OnDeactivated, so the application event never outlives the view.
 */
namespace TaldaNor.Module.Security
{
    using System.ComponentModel;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.ExpressApp.SystemModule;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.Validation;
    using TaldaNor.Module.BusinessObjects;
    using TaldaNor.Module.DC;

    public class AuthenticationViewController : ViewController<DetailView>
    {
        private IContainer components;

        public AuthenticationViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            // Limits activation to the detail view with this exact id, so other detail views never
            // get the logon handler.
            TargetViewId = "CustomLogonParameters_DetailView";
        }
        protected override void OnActivated()
        {
            Application.LogonFailed += Application_LogonFailed;
            base.OnActivated();
        }

        void Application_LogonFailed(object sender, LogonFailedEventArgs e)
        {
            // The handler does nothing when the view has no Password item or the item is not a
            // property editor.
            ViewItem item = View.FindItem("Password");
            if (item != null)
            {
                PropertyEditor propertyEditor = item as PropertyEditor;
                if (propertyEditor != null)
                {
                    // Refresh reloads the editor's displayed value from the logon parameters
                    // object after the failed attempt.
                    propertyEditor.Refresh();
                }
            }
        }

        protected override void OnDeactivated()
        {
            Application.LogonFailed -= Application_LogonFailed;
            base.OnDeactivated();
        }

        /// <summary>
        /// Disposes the designer container created in InitializeComponent before the base
        /// controller is disposed.
        /// </summary>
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
