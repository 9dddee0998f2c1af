/*
 * Turns off WinDetailViewController's confirmation prompt while a detail view shows a newly
 * created, still unchanged object. The prompt comes back on at the first change in the view's
 * object space.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.SystemModule;

namespace TaldaNor.Module.Win.Controllers
{
    public class SuppressConfirmationForNewObjectsDetailViewController : ViewController<DetailView>
    {
        /// <summary>
        /// Assigned only when the view opens on a new object; otherwise it stays null and the
        /// change handler does nothing.
        /// </summary>
        WinDetailViewController DetailViewController;
        private IContainer components;

        protected override void OnActivated()
        {
            base.OnActivated();
            // Subscribed for every detail view; the handler only acts once the field has been
            // assigned.
            ObjectSpace.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            if (ObjectSpace.IsNewObject(View.CurrentObject))
            {
                DetailViewController = Frame.GetController<WinDetailViewController>();
                DetailViewController.SuppressConfirmation = true;
            }
        }
        protected override void OnDeactivated()
        {
            // A fresh delegate still unsubscribes, because delegates compare equal by target and
            // method.
            ObjectSpace.ObjectChanged -= new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            base.OnDeactivated();
        }
        private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (DetailViewController != null)
            {
                // Any object change in the object space re-enables the confirmation.
                DetailViewController.SuppressConfirmation = false;
            }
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
