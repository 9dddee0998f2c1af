/*
 * View controller that activates only in IDepartment detail views. On activation it looks up the
 * Employees list property editor and subscribes to its ControlCreated event. When the nested list
 * control exists, it hides that nested frame's actions toolbar. The toolbar is hidden only when
 * the frame's template implements ISupportActionsToolbarVisibility.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Security;
using TaldaNor.Module.BusinessObjects;
using DevExpress.ExpressApp.Security.Strategy;
using TaldaNor.Module.DC;
using TaldaNor.Module;

namespace TaldaNor.Module.Controllers
{
    public class HideEmployeeToolbarForDepartmentsDetaiViewController : ViewController
    {
        private IContainer components;

        public HideEmployeeToolbarForDepartmentsDetaiViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            // These two settings limit activation to detail views of IDepartment objects, which is
            // what makes the DetailView cast below hold.
            TargetViewType = ViewType.DetailView;
            TargetObjectType = typeof(IDepartment);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // FindItem returns null when the view has no Employees item, and the controller then
            // does nothing.
            ListPropertyEditor listPropertyEditor = ((DetailView)View).FindItem("Employees") as ListPropertyEditor;
            if (listPropertyEditor != null)
            {
                listPropertyEditor.ControlCreated += new EventHandler<EventArgs>(listPropertyEditor_ControlCreated);
            }
        }
        private void listPropertyEditor_ControlCreated(object sender, EventArgs e)
        {
            // The nested frame and its template exist only once the control is created, which is
            // why the hiding waits for this event rather than running in OnActivated.
            ListPropertyEditor lpe = (ListPropertyEditor)sender;
            Frame controlledFrame = lpe.Frame;
            ISupportActionsToolbarVisibility sav = controlledFrame.Template as ISupportActionsToolbarVisibility;
            if (sav != null)
            {
                sav.SetVisible(false);
            }
        }

        /// <summary>
        /// Releases the components container created in InitializeComponent before the base
        /// controller cleans up.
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
