/*
 * A window-showing strategy that sends every detail view, whatever target was requested, to a new
 * modal window centered on its parent. All other views keep the multiple-window behavior of the
 * base class.
 */
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;

namespace TaldaNor.Module.Win
{
    public class SdiWithModalDetailViewStrategy : ShowInMultipleWindowsStrategy
    {
        public SdiWithModalDetailViewStrategy(XafApplication app) : base(app) { }

        protected override void ShowDialogWindow(WinWindow window)
        {
            var originalForm = window.Form;
            // The start position is set before the base shows the dialog, which is when the form
            // reads it.
            originalForm.StartPosition = FormStartPosition.CenterParent;
            base.ShowDialogWindow(window);
        }

        protected override void ShowWindow(WinWindow window)
        {
            base.ShowWindow
                (window);
        }

        protected override void ShowViewCore(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            if (parameters.CreatedView is DetailView)
            {
                // Overrides the caller's requested target. For example, a detail view asked for in
                // the current window still opens modally.
                parameters.TargetWindow = TargetWindow.NewModalWindow;
            }
            base.ShowViewCore(parameters, showViewSource);
        }

        protected override Window ShowViewInNewWindow(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            return base.ShowViewInNewWindow(parameters, showViewSource);
        }
    }
}
