/*
 * Replaces the standard delete controller so that the inherited Delete action is switched off
 * while a detail view is shown and switched back on in every other view.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;


using DevExpress.Data.Filtering;

namespace TaldaNor.Module.Controllers {
    public class CustomDeleteObjectsViewController : DeleteObjectsViewController {
        private System.ComponentModel.IContainer components = null;

        public CustomDeleteObjectsViewController()
        {
            InitializeComponent();
            base.RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Both branches write the same "Active" key, so each activation overwrites the value
            // left by the previous view instead of keeping a stale false.
            if (View is DevExpress.ExpressApp.DetailView)
              DeleteAction.Active.SetItemValue("Active", false);
            else
              DeleteAction.Active.SetItemValue("Active", true);
        }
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
