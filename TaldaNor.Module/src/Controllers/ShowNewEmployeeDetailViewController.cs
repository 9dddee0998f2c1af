/*
 * While a department detail view is active, changes which detail view the application builds for a
 * department that is still new. OnActivated subscribes to the application's DetailViewCreating
 * event and OnDeactivated unsubscribes, so the swap happens only while this controller is active.
 * Saved departments keep their normal layout.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;


using DevExpress.Data.Filtering;

namespace TaldaNor.Module.Controllers {
    public class ShowNewEmployeeDetailViewController : ViewController {
        private System.ComponentModel.IContainer components = null;

        public ShowNewEmployeeDetailViewController()
        {
            InitializeComponent();
            base.RegisterActions(components);
            TargetObjectType = typeof(TaldaNor.Module.DC.IDepartment);
            TargetViewType = ViewType.DetailView;
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }
        protected override void OnActivated() {
            base.OnActivated();
            Application.DetailViewCreating += new EventHandler<DetailViewCreatingEventArgs>(Application_DetailViewCreating);
        }
        private void Application_DetailViewCreating(object sender, DetailViewCreatingEventArgs e) {
            // The view ID limits the swap to the default department layout, and IsNewObject keeps
            // existing departments on it; the replacement is created in the same object space with
            // the same root flag and object.
            if (e.ViewID == "IDepartment_DetailView" && e.ObjectSpace.IsNewObject(e.Obj))
              e.View = ((XafApplication)sender).CreateDetailView(e.ObjectSpace, "IDepartment_DetailView_CreateNew", e.IsRoot, e.Obj);
        }
        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated(); 
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in OnActivated.
            Application.DetailViewCreating -= new EventHandler<DetailViewCreatingEventArgs>(Application_DetailViewCreating);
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
