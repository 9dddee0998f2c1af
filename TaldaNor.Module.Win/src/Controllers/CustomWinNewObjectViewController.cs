/*
 * Hides the New action whenever the current view is a detail view, so new objects can only be
 * created from list views and other non-detail views.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.Persistent.Base;

namespace TaldaNor.Module.Win.Controllers
{
    public class CustomWinNewObjectViewController : WinNewObjectViewController
    {
        private System.ComponentModel.IContainer components;

        protected override void OnActivated()
        {
            base.OnActivated();
            // The "Active" key is set on every activation, so the New action shows again when the
            // controller is next used in a non-detail view.
            this.NewObjectAction.Active.SetItemValue("Active", !(this.View is DetailView));
        }
        /// <summary>
        /// The null check is needed because the container is only set when InitializeComponent
        /// runs.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
        }
    }
}
