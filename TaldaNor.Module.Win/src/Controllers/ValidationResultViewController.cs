/*
 * Stops nested lists of validation results from opening a view when a row is processed, for
 * example on double-click. The handler is attached in OnActivated and removed in OnDeactivated,
 * and marks every event as handled.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Validation.AllContextsView;

namespace TaldaNor.Module.Win.Controllers
{
    // Disables default selection processing for nested validation result lists
    // http://www.devexpress.com/issue=E2466
    public partial class ValidationResultViewController : ViewController
    {
        /// <summary>
        /// Kept so OnDeactivated detaches from the same controller instance it attached to, and
        /// skips detaching if none was found.
        /// </summary>
        ListViewProcessCurrentObjectController processCurrentObjectController;
        public ValidationResultViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetViewNesting = Nesting.Nested;
            TargetObjectType = typeof(DisplayableValidationResultItem);
        }
        protected override void OnActivated()
        {
            processCurrentObjectController = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (processCurrentObjectController != null)
            {
                processCurrentObjectController.CustomProcessSelectedItem += new EventHandler<CustomProcessListViewSelectedItemEventArgs>(processCurrentObjectController_CustomProcessSelectedItem);
            }
            base.OnActivated();
        }
        void processCurrentObjectController_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            // Marking the event handled prevents the default processing that would show the item.
            e.Handled = true;
        }
        protected override void OnDeactivated()
        {
            if (processCurrentObjectController != null)
            {
                // A new delegate removes the earlier one because delegates with the same target
                // and method are equal.
                processCurrentObjectController.CustomProcessSelectedItem -= new EventHandler<CustomProcessListViewSelectedItemEventArgs>(processCurrentObjectController_CustomProcessSelectedItem);
            }
            base.OnDeactivated();
        }	
    }
}
