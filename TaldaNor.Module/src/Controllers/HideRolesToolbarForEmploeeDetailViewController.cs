/*
 * View controller for Employee detail views. It finds the Roles list property editor and
 * subscribes to its ControlCreated event. Once the nested list control exists, it shows or hides
 * that frame's actions toolbar according to the current employee's AllowToDelete value. Nothing
 * changes when the Roles item is absent or the template does not support toolbar visibility.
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
using TaldaNor.Module;

namespace TaldaNor.Module.Controllers
{
	public class HideRolesToolbarForEmploeeDetailViewController : ViewController
	{
		private IContainer components;

		public HideRolesToolbarForEmploeeDetailViewController()
		{
			InitializeComponent();
			RegisterActions(components);
			TargetViewType = ViewType.DetailView;
			TargetObjectType = typeof(Employee);
		}
		protected override void OnActivated()
		{
			base.OnActivated();
			ListPropertyEditor listPropertyEditor = ((DetailView)View).FindItem("Roles") as ListPropertyEditor;
			if (listPropertyEditor != null)
			{
				listPropertyEditor.ControlCreated += new EventHandler<EventArgs>(listPropertyEditor_ControlCreated);
			}
		}
		private void listPropertyEditor_ControlCreated(object sender, EventArgs e)
		{
			ListPropertyEditor lpe = (ListPropertyEditor)sender;
			Frame controlledFrame = lpe.Frame;
			ISupportActionsToolbarVisibility sav = controlledFrame.Template as ISupportActionsToolbarVisibility;
			if (sav != null)
			{
				// The value is read once, when the control is created. An employee with
				// AllowToDelete false gets a hidden Roles toolbar, and true leaves it visible.
				sav.SetVisible(CurrentEmployee.AllowToDelete);
			}
		}


		public Employee CurrentEmployee
        {
            // TargetObjectType restricts this controller to Employee views, which is what the cast
            // relies on.
            get { return (Employee)View.CurrentObject; }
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
			components = new Container();
		}
	}
}
