/*
 * View controller for ExtendedSecurityRole detail views that hides or shows the toolbars of two
 * nested lists. The Users toolbar is always hidden. The TypePermissions toolbar is visible only
 * when the role's AllowToDelete is true, which matches the role's Appearance rules that disable
 * those collections. Each list is handled only if its item exists and its frame template
 * implements ISupportActionsToolbarVisibility.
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
    public class HideUsersToolbarForRolesDetaiViewController : ViewController
    {
        private IContainer components;

        public HideUsersToolbarForRolesDetaiViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetViewType = ViewType.DetailView;
            TargetObjectType = typeof(ExtendedSecurityRole);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Each list item is looked up on its own, so a view missing one of them still gets the
            // other handled.
            ListPropertyEditor listPropertyEditor = ((DetailView)View).FindItem("Users") as ListPropertyEditor;
            if (listPropertyEditor != null)
            {
                listPropertyEditor.ControlCreated += new EventHandler<EventArgs>(usersListPropertyEditor_ControlCreated);
            }
            ListPropertyEditor listPropertyEditor1 = ((DetailView)View).FindItem("TypePermissions") as ListPropertyEditor;
            if (listPropertyEditor1 != null)
            {
                listPropertyEditor1.ControlCreated += new EventHandler<EventArgs>(permissionsListPropertyEditor_ControlCreated);
            }
        }
        private void usersListPropertyEditor_ControlCreated(object sender, EventArgs e)
        {
            ListPropertyEditor lpe = (ListPropertyEditor)sender;
            Frame controlledFrame = lpe.Frame;
            ISupportActionsToolbarVisibility sav = controlledFrame.Template as ISupportActionsToolbarVisibility;
            if (sav != null)
            {
                // The Users toolbar is hidden for every role, whatever its flags.
                sav.SetVisible(false);
            }
        }

        private void permissionsListPropertyEditor_ControlCreated(object sender, EventArgs e)
        {
            ListPropertyEditor lpe = (ListPropertyEditor)sender;
            Frame controlledFrame = lpe.Frame;
            ISupportActionsToolbarVisibility sav = controlledFrame.Template as ISupportActionsToolbarVisibility;
            if (sav != null)
            {
                // A protected role, with AllowToDelete false, gets no permissions toolbar, while
                // other roles keep it. The flag is read when the control is created.
                sav.SetVisible(CurrentRoles.AllowToDelete);
            }
        }


        public ExtendedSecurityRole CurrentRoles
        {
            // The cast relies on TargetObjectType limiting this controller to ExtendedSecurityRole
            // views.
            get { return (ExtendedSecurityRole)View.CurrentObject; }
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
