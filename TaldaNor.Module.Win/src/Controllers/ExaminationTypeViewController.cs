/*
 * Keeps the examinations workspace current while MethodsAndPrograms objects are edited. Each
 * commit of the view's object space checks whether the main window shows the "Workspace"
 * dashboard. If it does, the handler finds the "wsExaminations" item and calls RefreshAction on
 * that frame's NewExaminationController. The handler is attached in OnActivated and detached in
 * OnDeactivated; detaching a new delegate instance works because delegates compare by target and
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Editors;
using TaldaNor.Module.BusinessObjects;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraEditors;

namespace TaldaNor.Module.Win.Controllers
{
    public class ExaminationTypeViewController : ViewController
    {
        private System.ComponentModel.IContainer components;

        public ExaminationTypeViewController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(this.components);
            TargetObjectType = typeof(MethodsAndPrograms);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            View.ObjectSpace.Committed += new EventHandler(ObjectSpace_Committed);
        }

        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            // The view id is checked before the cast to DashboardView, so other main-window views
            // are never cast.
            if (((Frame)Application.MainWindow).View.Id == "Workspace")
            {
                IList<ViewItem> items = ((DevExpress.ExpressApp.DashboardView)((Frame)Application.MainWindow).View).Items;
                if (items != null)
                {
                    // A missing dashboard item or controller ends the handler silently.
                    DashboardViewItem item = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsExaminations");
                    if (item != null)
                    {
                        NewExaminationController crntlr = item.Frame.GetController<NewExaminationController>();
                        if (crntlr != null)
                        {
                            crntlr.RefreshAction();
                        }
                    }
                }
            }
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            View.ObjectSpace.Committed -= new EventHandler(ObjectSpace_Committed);
        }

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
            components = new System.ComponentModel.Container();
        }
    }
}
