/*
 * Subclasses the framework's records navigation controller and switches off its previous and next
 * object actions each time it activates, by setting their "Active" item to false after the base
 * activation runs. A component container is created in the constructor, passed to action
 * registration and disposed with the controller.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;


using DevExpress.Data.Filtering;

namespace TaldaNor.Module.Controllers.BuiltinControllers {
    /// <summary>
    /// Turns off previous and next record navigation in every view this controller activates for.
    /// </summary>
    public class CustomRecordsNavigationController : RecordsNavigationController {
        private System.ComponentModel.IContainer components = null;

        public CustomRecordsNavigationController()
        {
            InitializeComponent();
            // InitializeComponent must run first, since it creates the container passed here.
            base.RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // PreviousObjectAction
            PreviousObjectAction.Active.SetItemValue("Active", false);
            // NextObjectAction
            NextObjectAction.Active.SetItemValue("Active", false);
        }
        /// <summary>
        /// The container is disposed only on the disposing path, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
