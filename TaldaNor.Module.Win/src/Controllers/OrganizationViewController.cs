/*
 * Keeps the main window's caption current while organization data is edited. The controller is
 * active on views of IOrganization and looks up the main window's WindowTemplateController on
 * activation. It subscribes to the view object space's Committed event, and after each successful
 * save it asks that controller to rebuild the caption. The subscription is removed on
 * deactivation.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security;
using DevExpress.Data.Filtering;
using DevExpress.Data;

using TaldaNor.Module.DC;

namespace TaldaNor.Module.Win.Controllers
{
    public class OrganizationViewController : ViewController
    {
        private System.ComponentModel.IContainer components;

        public OrganizationViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetObjectType = typeof(IOrganization);
        }

        private DevExpress.ExpressApp.SystemModule.WindowTemplateController windowTemplateController;
        protected override void OnActivated()
        {
            base.OnActivated();
            // The main window's controller is used, not this frame's, because the caption to
            // update belongs to the main window even when the organization is edited in a modal
            // window.
            windowTemplateController = Application.MainWindow.GetController<WindowTemplateController>();
            View.ObjectSpace.Committed += new EventHandler(ObjectSpace_Committed);
        }

        protected override void OnDeactivated()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            View.ObjectSpace.Committed -= new EventHandler(ObjectSpace_Committed);
           
            base.OnDeactivated();
        }

        void ObjectSpace_Committed(object sender, EventArgs e)
        {            
           if (windowTemplateController != null)
           {
               windowTemplateController.UpdateWindowCaption();
           }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
