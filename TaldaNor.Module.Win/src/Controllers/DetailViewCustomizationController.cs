/*
 * Adjusts every detail view. On activation it hides the ShowAllContexts, Save and SaveAndNew
 * actions, and it hides Cancel and report preview for objects not yet saved. After the controls
 * exist it tunes editors according to the view id. On examinations it configures the episode time
 * editor and locks the asserted-by lookup for users without an administrative role. On patients,
 * organizations and employees it draws red borders on key fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Validation.AllContextsView;
using DevExpress.ExpressApp.Win.Editors;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using DevExpress.XtraEditors;

namespace TaldaNor.Module.Win.Controllers
{
    public class DetailViewCustomizationController : ViewController<DetailView>
    {
        /// <summary>
        /// Key for this controller's entries in each action's Active list; an action is active only
        /// when all entries are true, so a false here hides it whatever other controllers set.
        /// </summary>
        public const string DetailViewActiveKey = "DetailViewActiveKey";
        private IContainer components;

        public DetailViewCustomizationController()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The GetController results are used without null checks, so a frame lacking any of
            // these controllers throws here.
            Frame.GetController<ShowAllContextsController>().Actions["ShowAllContexts"].Active.SetItemValue(DetailViewActiveKey, false);
            Frame.GetController<DetailViewController>().SaveAndNewAction.Active.SetItemValue(DetailViewActiveKey, false);
            Frame.GetController<DetailViewController>().SaveAction.Active.SetItemValue(DetailViewActiveKey, false);
            // With no current object, the Cancel and ShowInReport actions keep whatever state they
            // already had.
            object currentObject = View.CurrentObject;
            if (currentObject != null)
            {
                bool isNewObject = View.ObjectSpace.IsNewObject(currentObject);
                // A new object hides Cancel and report preview; an existing one sets this key's
                // entry to true.
                Frame.GetController<DetailViewController>().CancelAction.Active.SetItemValue(DetailViewActiveKey, !isNewObject);
                Frame.GetController<CustomReportPreviewController>().ShowInReportAction.Active.SetItemValue(DetailViewActiveKey, !isNewObject);
            }
        }
        /// <summary>
        /// Editors are touched here rather than in OnActivated because item controls only exist
        /// once view controls are created.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            ViewItem viewItem = null;

            if (View.Id == "IExamination_DetailView")
            {
                // FindItem looks up by item id and returns null when the layout has no such item,
                // hence the checks that follow.
                viewItem = ((CompositeView)View).FindItem("LastEpisodeTime");
                if (viewItem != null && viewItem.Control != null)
                {
                    DateTimeEdit dateTimeEdit = viewItem.Control as DateTimeEdit;
                    if (dateTimeEdit != null)
                    {
                        dateTimeEdit.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.False;
                        dateTimeEdit.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.False;
                        // With the advancing-caret mask, the caret moves on to the next date part
                        // once the current one is filled.
                        dateTimeEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
                    }
                }
                viewItem = ((CompositeView)View).FindItem("AssertedBy");
                if (viewItem != null && viewItem.Control != null)
                {
                    LookupEdit lookupEdit = viewItem.Control as LookupEdit;
                    if (lookupEdit != null)
                    {
                        // A direct cast, unlike the "as" used elsewhere, so a current user that is
                        // not an Employee throws here.
                        var currentUserAsEmployee = (Employee)SecuritySystem.CurrentUser;
                        // Locks the lookup when none of the user's roles is administrative; a user
                        // with no roles is treated as non-administrative.
                        if (!(currentUserAsEmployee.Roles.Any(role => role.IsAdministrative)))
                        {
                            lookupEdit.Properties.ReadOnly = true;
                            lookupEdit.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.False;
                            // Removing the buttons takes away the drop-down button, so no other
                            // value can be picked.
                            lookupEdit.Properties.Buttons.Clear();
                        }
                    }
                }
            }
            else
            {
                if (View.Id == "IPatient_DetailView")
                {
                    // Patient editors are only adjusted when a patient is the current object.
                    IPatient patient = View.CurrentObject as IPatient;
                    if (patient != null)
                    {
                        viewItem = ((CompositeView)View).FindItem("LastName");
                        if (viewItem != null && viewItem.Control != null)
                        {
                            TextEdit control = viewItem.Control as TextEdit;
                            if (control != null)
                            {
                                SetWarningBorder(control, Color.Red);
                            }
                        }

                        viewItem = ((CompositeView)View).FindItem("Birthday");
                        // Only the item is null-checked here; an absent control fails the "as"
                        // cast and the editor check skips it.
                        if (viewItem != null)
                        {
                            DateEdit editor = viewItem.Control as DateEdit;
                            if (editor != null)
                            {
                                string msg = CaptionHelper.GetLocalizedText("Texts", "DobNullValuePromt");
                                editor.Properties.NullValuePrompt = msg;
                                editor.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
                                editor.Properties.Mask.UseMaskAsDisplayFormat = true;
                                editor.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.False;
                            }
                        }
                    }
                }
                else
                {
                    if (View.Id == "IOrganization_DetailView")
                    {
                        viewItem = ((CompositeView)View).FindItem("OrganizationName");
                        if (viewItem != null && viewItem.Control != null)
                        {
                            BaseEdit control = viewItem.Control as BaseEdit;
                            if (control != null)
                                SetWarningBorder(control, Color.Red);
                        }
                    }
                    else
                    {
                        if (View.Id == "Employee_DetailView")
                        {
                            viewItem = ((CompositeView)View).FindItem("UserName");
                            if (viewItem != null && viewItem.Control != null)
                            {
                                BaseEdit control = viewItem.Control as BaseEdit;
                                if (control != null)
                                    SetWarningBorder(control, Color.Red);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Switches the editor to a simple border and applies the given color to it.
        /// </summary>
        private void SetWarningBorder(BaseEdit control, Color color)
        {
            if (control != null)
            {
                control.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
                control.Properties.Appearance.BorderColor = color;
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

        /// <summary>
        /// Creates the container that RegisterActions receives and that Dispose later disposes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
