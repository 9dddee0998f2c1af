/*
 * Does the same for nested lists of SecuritySystemUser. While active, it hooks
 * ListViewProcessCurrentObjectController.CustomProcessSelectedItem and marks each event handled,
 * so processing a user in the nested list does not open it.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.SystemModule;

namespace TaldaNor.Module {
    /// <summary>
    /// The ViewController&lt;ListView&gt; base limits activation to list views, on top of the
    /// nesting and object type set in the constructor.
    /// </summary>
    public class CustomSecuritySystemUserNestedViewController : ViewController<ListView> {
        ListViewProcessCurrentObjectController controller;
        private IContainer components;

        public CustomSecuritySystemUserNestedViewController() {
            InitializeComponent();
            RegisterActions(components);
            TargetViewNesting = Nesting.Nested;
            TargetObjectType = typeof(SecuritySystemUser);
        }

        protected override void OnActivated() {
            controller = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (controller != null) {
                controller.CustomProcessSelectedItem += controller_CustomProcessSelectedItem;
            }
            base.OnActivated();
        }

        private void controller_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e) {
            // Setting Handled stops the default action for the selected user.
            e.Handled = true;
        }

        protected override void OnDeactivated() {
            if (controller != null) {
                controller.CustomProcessSelectedItem -= controller_CustomProcessSelectedItem;
            }
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
        }
    }
}
