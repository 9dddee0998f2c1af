/*
 * Opens an examination's notes in a modal detail view from the IExamination_CompactDetailView
 * detail view. On activation it looks up the notes button and the notes text item and attaches
 * Click or DoubleClick handlers to their controls, whether or not those controls exist yet. Both
 * handlers call ShowCommentForm, which picks an object space, shows the notes, and refreshes the
 * host view's object space whenever the notes are committed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.SystemModule;

namespace TaldaNor.Module.Win.Controllers
{
    public partial class ExaminationNotesController : ViewController<DetailView>
    {
        private System.ComponentModel.IContainer components;

        public ExaminationNotesController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
            // The controller activates only for this view id.
            this.TargetViewId = "IExamination_CompactDetailView";
        }
        
        protected override void OnActivated()
        {
            base.OnActivated();
            // FindItem returns null when the layout lacks the item; the helper then does nothing.
            ViewItemCreatedEventSubscribe(((CompositeView)View).FindItem("ExaminationNotesButton"));
            ViewItemCreatedEventSubscribe(((CompositeView)View).FindItem("ExaminationNotes"));
        }

        private void ViewItemCreatedEventSubscribe(DevExpress.ExpressApp.Editors.ViewItem item)
        {
            // If the control already exists, ControlCreated will not fire again, so the handler is
            // called directly; otherwise it waits for the event.
            if (item != null)
            {
                if (item.Control != null)
                {
                    item_ControlCreated(item, EventArgs.Empty);
                }
                else
                {
                    item.ControlCreated += new EventHandler<EventArgs>(item_ControlCreated);
                }
            }
        }

        /// <summary>
        /// The notes button opens the notes on a click, the notes text on a double click.
        /// </summary>
        private void item_ControlCreated(object sender, EventArgs e)
        {
            DevExpress.ExpressApp.Editors.ViewItem item = (DevExpress.ExpressApp.Editors.ViewItem)sender;
            Control control = item.Control as Control;
            if (control == null)
                return;
            // Any item other than the button, in practice the ExaminationNotes item, gets the
            // double-click handler.
            if (item.Id == "ExaminationNotesButton")
                control.Click += button_Click;
            else
                control.DoubleClick += text_DoubleClick;
        }

        private void text_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                ShowCommentForm();
            }
            catch (Exception ex)
            {
                // Any failure while opening the form is rethrown as a UserFriendlyException
                // wrapping the original.
                throw new UserFriendlyException(ex);
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            try
            {
                ShowCommentForm();
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        private void ShowCommentForm()
        {
            IObjectSpace os = GetCurrentObjectSpace();
            // GetObject brings the view's current examination into the chosen object space, which
            // may differ from the view's own.
            IExamination examination = os.GetObject<IExamination>((IExamination)View.CurrentObject);
            if (examination != null)
            {
                IExaminationNotes notes = examination.ExaminationNotes;
                if (notes != null)
                {
                    ShowViewParameters svp = new ShowViewParameters();
                    svp.CreatedView = Application.CreateDetailView(os, notes);
                    svp.TargetWindow = TargetWindow.NewModalWindow;
                    DialogController dc = Application.CreateController<DialogController>();
                    // When the dialog is accepted, the save action's "DetailViewActiveKey"
                    // activity entry in the modal frame is set to true, but only if that entry
                    // already exists.
                    dc.Accepting += (o, a) =>
                    {
                        SimpleAction saveAction = ((DetailViewController)((Controller)o).Frame.GetController<WinDetailViewController>()).SaveAction;
                        if (saveAction != null)
                        {
                            const string activeKey = "DetailViewActiveKey";
                            if (saveAction.Active.Contains(activeKey))
                            {
                                saveAction.Active.SetItemValue(activeKey, true);
                            }
                        }
                    };
                    svp.Controllers.Add(dc);
                    // Every commit of the notes object space refreshes the host view's object
                    // space. Removing the handler on close keeps that object space from holding it
                    // afterwards.
                    EventHandler committed = (o, a) => View.ObjectSpace.Refresh();
                    os.Committed += committed;
                    svp.CreatedView.Closed += (o, a) => os.Committed -= committed;
                    Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
                }
            }
        }

        private IObjectSpace GetCurrentObjectSpace()
        {
            IObjectSpace currentObjectSpace = null;
            // A separate object space is used when the application says to show detail views from
            // this frame or when the view owns its object space. Otherwise the notes share the
            // view's object space and its uncommitted changes.
            bool objectSpaceCreatedForNewObject = ((Application.ShowDetailViewFrom(Frame) || (View.ObjectSpace.Owner == View)));
            if (objectSpaceCreatedForNewObject)
            {
                currentObjectSpace =  Application.GetObjectSpaceToShowDetailViewFrom(Frame, typeof(IExaminationNotes));
            }
            else
            {
                currentObjectSpace = View.ObjectSpace;
            }
            return currentObjectSpace;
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
        }
    }
}
