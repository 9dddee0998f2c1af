/*
 * While a template file detail view is active, makes the application build the
 * "TemplateFile_DetailView_CreateNewEx" layout instead of the default one for a template file that
 * has not been saved yet. The handler is attached to DetailViewCreating in OnActivated and removed
 * in OnDeactivated, so it only acts while this controller is active.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;


using DevExpress.Data.Filtering;
using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.Controllers {
    public class ShowNewTemplateFileDetailViewController : ViewController {
        private System.ComponentModel.IContainer components = null;

        public ShowNewTemplateFileDetailViewController()
        {
            InitializeComponent();
            base.RegisterActions(components);
            TargetObjectType = typeof(TaldaNor.Module.BusinessObjects.TemplateFile);
            TargetViewType = ViewType.DetailView;
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }
        protected override void OnActivated() {
            base.OnActivated();
            Application.DetailViewCreating += new EventHandler<DetailViewCreatingEventArgs>(Application_DetailViewCreating);
        }
        private void Application_DetailViewCreating(object sender, DetailViewCreatingEventArgs e)
        {
            // Only the default TemplateFile layout is replaced, and only for new objects; the new
            // view reuses the event's object space, root flag and object.
            if (e.ViewID == "TemplateFile_DetailView" && e.ObjectSpace.IsNewObject(e.Obj))
                e.View = ((XafApplication)sender).CreateDetailView(e.ObjectSpace, "TemplateFile_DetailView_CreateNewEx", e.IsRoot, e.Obj);
        }
        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated(); 
            // Removing with a fresh delegate works because delegates for the same method and
            // instance are equal.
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
