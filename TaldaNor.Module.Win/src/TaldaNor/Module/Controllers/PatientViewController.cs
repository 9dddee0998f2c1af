/*
 * Adds patient-management commands to XAF list views of IPatient in the WinForms client: create,
 * edit, delete, archive and unarchive, a records filter, and a dropdown for Excel export and
 * age-format settings. The constructor builds every action and gates most of them by security
 * permissions checked at that moment. OnActivated takes over the list's default open-object
 * handling so that double-clicking and the Edit action both go through DoEditPatient.
 * OnViewControlsCreated locates the toolbar editor of the filter so that filterAction_Execute can
 * mark an active filter with a red border. Committing an edited patient refreshes the examinations
 * list held by PatientExaminationDashboardController, and UpdateActionEnabledStatus lets callers
 * disable delete while a patient has examinations.
 */
using System;
using System.Data;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Controls;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;

using TaldaNor.Module.DC;
using TaldaNor.Common.Managers;
using TaldaNor.Module.Win.Controllers;
using TaldaNor.Configuration;
using TaldaNor.Module.Win;

using ListView = DevExpress.ExpressApp.ListView;

namespace TaldaNor.Module.Controllers
{
    /// <summary>
    /// Being a ViewController&lt;ListView&gt; with TargetObjectType set to IPatient in
    /// InitializeComponent, the controller activates only in list views of patients.
    /// </summary>
    public class PatientViewController : ViewController<ListView>
    {
        /// <summary>
        /// Action ids are the keys under which actions sit in Actions, as used by the
        /// Actions[PatientsFilterActionId] lookup in OnActivated.
        /// </summary>
        public const string ActionNewPatientId = "NewPatientAction";
        public const string ActionNewPatientCaption = "New patient";

        public const string ActionEditPatientId = "EditPatientAction";
        public const string ActionEditPatientCaption = "Edit patient";

        public const string ActionDeletePatientId = "DeletePatientAction";
        public const string ActionDeletePatientCaption = "Delete patient";

        public const string ActionAddPatientToArchiveId = "AddPatientToArchiveAction";
        public const string ActionAddPatientToArchiveCaption = "Add Patient To Archive";

        public const string ActionRemovePatientToArchiveId = "RemovePatientFromArchiveAction";
        public const string ActionRemovePatientToArchiveCaption = "Remove Patient From Archive";

        /// <summary>
        /// Key in each action's Active list; the action is shown only while every item in that list
        /// is true, so a false value here hides it regardless of other reasons.
        /// </summary>
        public const string ActionActiveKeySecuruty = "Security";
        /// <summary>
        /// Enabled-list key that UpdateActionEnabledStatus toggles; in this class only the delete
        /// action is given it.
        /// </summary>
        public const string ActionEnabledKeyAllowDelete = "AllowDelete";

        public const string ExportPatientsToExcelId = "ExportPatientsToExcel";

        public const string ExportPatientsWithExaminationId = "ExportPatientsWithExamination";

        public const string ExportAllPatientsId = "ExportAllPatients";


        /// <summary>
        /// The filter action's id is the literal text of this constant's name.
        /// </summary>
        public const string PatientsFilterActionId = "PatientsFilterActionId";
        public const string PatientsFilterActionCaption = "Patients filter";

        public const string AdditionalPatientSettingsActionId = "AdditionalPatientSettingsAction";


        /// <summary>
        /// Item ids compared in action_Execute to pick the operation of the "Additional" dropdown.
        /// </summary>
        public const string ExportToExcelActionItemId = "ExportToExcelActionItem";
        public const string AdditionalSettingsActionItemId = "AdditionalSettingsActionItem";

        /// <summary>
        /// Kept so OnDeactivated unsubscribes from the same controller instance that OnActivated
        /// subscribed to.
        /// </summary>
        private ListViewProcessCurrentObjectController processCurrentObjectController;
        /// <summary>
        /// Editor of the toolbar item showing the filter action; stays null until
        /// OnViewControlsCreated finds it, and while null the filter border styling is skipped.
        /// </summary>
        private RepositoryItem filterRepositoryItem;
        /// <summary>
        /// Held in a field because OnViewControlsCreated and filterAction_Execute both need the
        /// same instance.
        /// </summary>
        private SingleChoiceAction filterAction;

        /// <summary>
        /// Last value passed to UpdateActionEnabledStatus; starts false, which matches delete being
        /// enabled initially.
        /// </summary>
        private bool HasExamination;

        private System.ComponentModel.IContainer components;

        public PatientViewController()
        {
            // Runs first so TargetObjectType is set before any action is registered.
            InitializeComponent();
            RegisterActions(components);

            // An empty TargetViewId places no view-id restriction, so the action applies to any
            // IPatient list view.
            SimpleAction NewPatientAction = new SimpleAction(this.Container)
            {
                Id = ActionNewPatientId,
                Caption = ActionNewPatientCaption,
                TargetObjectType = typeof(IPatient),
                TargetViewId = "",
                TargetViewType = ViewType.ListView,
                PaintStyle = ActionItemPaintStyle.Image
            };
            // Permission is evaluated once, when the controller is constructed; without "Create"
            // on IPatient the action is hidden.
            NewPatientAction.Active.SetItemValue(ActionActiveKeySecuruty, SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IPatient), null, null, "Create")));
            NewPatientAction.Execute += new SimpleActionExecuteEventHandler(NewPatientAction_Execute);
            Actions.Add(NewPatientAction);

            SimpleAction EditPatientAction = new SimpleAction(this.Container)
            {
                Id = ActionEditPatientId,
                Caption = ActionEditPatientCaption,
                TargetObjectType = typeof(IPatient),
                TargetViewId = "",
                TargetViewType = ViewType.ListView,
                PaintStyle = ActionItemPaintStyle.Image,
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject
            };
            // Both Read and Write must be granted; lacking either hides the edit action.
            EditPatientAction.Active.SetItemValue(ActionActiveKeySecuruty, SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IPatient), null, null, "Read"))
                                                                        && SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IPatient), null, null, "Write")));
            EditPatientAction.Execute += new SimpleActionExecuteEventHandler(EditPatientAction_Execute);
            Actions.Add(EditPatientAction);

            // No selection dependency is set, so selection state does not disable delete;
            // DeletePatientAction_Execute works on whatever SelectedObjects holds.
            SimpleAction DeletePatientAction = new SimpleAction(this.Container)
            {
                Id = ActionDeletePatientId,
                Caption = ActionDeletePatientCaption,
                Category = "Menu",
                TargetObjectType = typeof(IPatient),
                TargetViewId = "",
                TargetViewType = ViewType.ListView,
                PaintStyle = ActionItemPaintStyle.Image
            };
            // Seeds the AllowDelete item so that the Contains check in UpdateActionEnabledStatus
            // finds this action; without it later calls would never disable delete.
            DeletePatientAction.Enabled.SetItemValue(ActionEnabledKeyAllowDelete, true);
            DeletePatientAction.Active.SetItemValue(ActionActiveKeySecuruty, SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IPatient), null, null, "Delete")));
            DeletePatientAction.Execute += new SimpleActionExecuteEventHandler(DeletePatientAction_Execute);
            Actions.Add(DeletePatientAction);

            AddPatientToArchiveActionCreate();
            RemovePatientFromArchiveActionCreate();

            // Has no TargetObjectType; the TargetViewId alone limits it to the "IPatient_ListView"
            // view.
            filterAction = new SingleChoiceAction
            {
                Id = PatientsFilterActionId,
                Caption = PatientsFilterActionCaption,
                TargetViewId = "IPatient_ListView",
                Category = "Filters"
            };
            ChoiceActionItem item = new ChoiceActionItem();
            item.Id = "AllActionItemId";
            item.Caption = "All records";
            // Null Data makes filterAction_Execute store a null criterion, which removes the
            // patient filter.
            item.Data = null;
            filterAction.Items.Add(item);

            item = new ChoiceActionItem();
            item.Id = "HasExaminationsActionItemId";
            item.Caption = "Has examaminations";
            // Keeps patients whose Examinations collection has at least one element, e.g. a
            // patient with 0 examinations is hidden; the criterion is parsed once and reused on
            // every selection.
            item.Data = CriteriaOperator.Parse("[Examinations][].Count() > 0");
            filterAction.Items.Add(item);

            filterAction.Execute += new SingleChoiceActionExecuteEventHandler(filterAction_Execute);

            Actions.Add(filterAction);


            // ItemIsOperation makes each item a one-off command rather than a kept selection;
            // RequireMultipleObjects enables it while one or more rows are selected, and
            // ShowItemsOnClick opens the item list when the button is clicked.
            SingleChoiceAction action = new SingleChoiceAction
            {
                Id = AdditionalPatientSettingsActionId,
                Caption = "Additional",
                ToolTip = "Additional settings",
                TargetObjectType = typeof(IPatient),
                TargetViewId = "IPatient_ListView",
                TargetViewType = ViewType.ListView,
                Category = "Reports",
                PaintStyle = ActionItemPaintStyle.Image,
                ItemType = SingleChoiceActionItemType.ItemIsOperation,
                SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects,
                ShowItemsOnClick = true
            };

            ChoiceActionItem actionItem = new ChoiceActionItem()
            {
                Id = ExportToExcelActionItemId,
                Caption = "Export To Excel",
                ImageName = "Action_Export_ToXLSX"
            };
            // The export item is shown only while PatientImportHelper.IsActive, read once here at
            // construction.
            actionItem.Active.SetItemValue("IsActive", PatientImportHelper.IsActive);
            action.Items.Add(actionItem);

            action.Items.Add(new ChoiceActionItem() { Id = AdditionalSettingsActionItemId, Caption = "Additional settings..." });

            action.Execute += new SingleChoiceActionExecuteEventHandler(action_Execute);
            Actions.Add(action);
        }

        private void action_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Dispatches on the chosen item's id; an id matching neither constant does nothing.
            if (e.SelectedChoiceActionItem.Id == ExportToExcelActionItemId)
            {
                DoExportToExcel();
            }
            else if (e.SelectedChoiceActionItem.Id == AdditionalSettingsActionItemId)
            {
                DoShowAdditionalSettings();
            }
        }

        /// <summary>
        /// Opens a modal detail view of a new PatientSettings prefilled from the current age-format
        /// configuration and saves it when the dialog is accepted.
        /// </summary>
        private void DoShowAdditionalSettings()
        {
            try
            {
                // The object space is requested for the PatientSettings type, separate from the
                // list view's own space.
                var osp = Application.GetObjectSpaceToShowDetailViewFrom(Frame, typeof(PatientSettings));
                // Fields copied from Config.Data.UserSettings.AgeFormatPars; AddDaysDetalization
                // takes the value of AgeBeforeYearAndThreeMounth.
                var settings = new PatientSettings
                {
                    BeforeYear = Config.Data.UserSettings.AgeFormatPars.BeforeYear,
                    BetweenYearAndThree = Config.Data.UserSettings.AgeFormatPars.BetweenYearAndThree,
                    AddDaysDetalization = Config.Data.UserSettings.AgeFormatPars.AgeBeforeYearAndThreeMounth
                };
                ShowViewParameters svp = new ShowViewParameters()
                {
                    CreatedView = Application.CreateDetailView(osp, settings),
                    TargetWindow = TargetWindow.NewModalWindow
                };

                // The dialog controller supplies accept and cancel buttons; saving happens only in
                // its Accepting handler.
                var dialogCntrl = Application.CreateController<DialogController>();
                dialogCntrl.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>((o, a) =>
                {
                    // A cancel flag set by another Accepting handler skips saving.
                    if (!a.Cancel)
                    {
                        object cur = a.AcceptActionArgs.CurrentObject;
                        if (cur != null)
                        {
                            // The cast guards against a current object of another type; then
                            // nothing is saved.
                            PatientSettings settings1 = cur as PatientSettings;
                            if (settings1 != null)
                            {
                                settings1.Save();
                                // After Save returns, the list's object space is refreshed so its
                                // records are reloaded.
                                this.View.ObjectSpace.Refresh();
                            }
                        }
                    }
                });
                svp.Controllers.Add(dialogCntrl);
                // The view is shown with an empty source, so it is not tied to a source frame or
                // action.
                Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
            }
            catch (Exception ex)
            {
                // Wrap any exception into a UserFriendlyException to display a user-friendly error message
                throw new UserFriendlyException(ex);
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // GetController returns null when the frame has no such controller; then double-click
            // keeps its default behaviour.
            this.processCurrentObjectController = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (processCurrentObjectController != null)
            {
                // The handler marks the event handled, replacing the default open-object
                // processing with DoEditPatient.
                this.processCurrentObjectController.CustomProcessSelectedItem += new EventHandler<CustomProcessListViewSelectedItemEventArgs>(processCurrentObjectController_CustomProcessSelectedItem);
            }

            // Moves the displayed filter choice back to the first item, "All records", on each
            // activation; the action registered under this id is the SingleChoiceAction built in
            // the constructor.
            ActionBase action = Actions[PatientsFilterActionId];
            if (action != null)
                (action as SingleChoiceAction).SelectedIndex = 0;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            if (this.processCurrentObjectController != null)
            {
                // A new delegate for the same method and target compares equal to the one added,
                // so this removes the subscription made in OnActivated.
                this.processCurrentObjectController.CustomProcessSelectedItem -= new EventHandler<CustomProcessListViewSelectedItemEventArgs>(processCurrentObjectController_CustomProcessSelectedItem);
            }
        }

        protected override void OnViewControlsCreated()
        {
            // The editor's controls exist only from here on, so GridView can be configured now
            // rather than in OnActivated.
            base.OnViewControlsCreated();
            DevExpress.ExpressApp.Win.Editors.GridListEditor editor = this.View.Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
            // Only the "IPatient_WorkspaceListView" view gets a permanently visible find panel
            // that searches 100 ms after typing stops.
            if (editor != null && this.View.Id == "IPatient_WorkspaceListView")
            {
                editor.GridView.OptionsFind.AlwaysVisible = true;
                editor.GridView.OptionsFind.FindDelay = 100;
            }

            // Looks for the filter's editor only where the filter action is active, i.e. in the
            // view named by its TargetViewId.
            if ((filterAction != null) && (filterAction.Active.ResultValue))
            {
                IBarManagerHolder holder = Frame.Template as IBarManagerHolder;
                // Without a bar manager there is no toolbar editor to style, so
                // filterRepositoryItem stays null.
                if ((holder == null) || (holder.BarManager == null))
                {
                    return;
                }

                // The bar edit item whose Tag is the filter action is taken as its editor; the
                // loop keeps going, so the last match wins.
                foreach (DevExpress.XtraBars.BarItem item in holder.BarManager.Items)
                {
                    DevExpress.XtraBars.BarEditItem editItem = item as DevExpress.XtraBars.BarEditItem;
                    if ((editItem != null) && (editItem.Tag == filterAction))
                    {
                        filterRepositoryItem = editItem.Edit;
                    }
                }
            }
        }

        private void filterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Stays null when no item is selected, when Data is null, or when Data is not a
            // CriteriaOperator.
            CriteriaOperator filter = null;
            ChoiceActionItem selectedChoiceActionItem = e.SelectedChoiceActionItem;
            if (selectedChoiceActionItem != null)
            {
                object selectedItemData = selectedChoiceActionItem.Data;
                if (selectedItemData != null)
                {
                    filter = selectedItemData as CriteriaOperator;
                }
            }

            // Stored under the fixed key "PatientsFilter", so a new choice replaces the previous
            // one instead of stacking and leaves other criteria untouched.
            this.View.CollectionSource.Criteria["PatientsFilter"] = filter;
            if (filterRepositoryItem != null)
            {
                ChoiceActionItem selectedItem = filterAction.SelectedItem;
                if (selectedItem != null)
                {
                    // Default border with no filter; a simple red border otherwise, e.g. choosing
                    // "Has examaminations" turns the editor border red.
                    if (object.ReferenceEquals(filter, null))
                    {
                        filterRepositoryItem.BorderStyle = BorderStyles.Default;
                        filterRepositoryItem.Appearance.BorderColor = Color.Empty;
                    }
                    else
                    {
                        filterRepositoryItem.BorderStyle = BorderStyles.Simple;
                        filterRepositoryItem.Appearance.BorderColor = Color.Red;
                    }
                }
            }
        }

        /// <summary>
        /// Disables every action carrying the AllowDelete enabled key when hasExamination is true
        /// and re-enables it when false.
        /// </summary>
        public void UpdateActionEnabledStatus(bool hasExamination)
        {
            // Acts only on a change: two calls with true in a row update the actions once.
            if (HasExamination != hasExamination)
            {
                HasExamination = hasExamination;
                foreach (ActionBase action in Actions)
                {
                    if (action.Enabled.Contains(ActionEnabledKeyAllowDelete))
                    {
                        action.Enabled.SetItemValue(ActionEnabledKeyAllowDelete, !HasExamination);
                    }
                }
            }
        }

        private void NewPatientAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                // The object space is chosen by GetObjectSpaceToShowDetailViewForm, so a nested
                // list adds the patient to its parent's space.
                IObjectSpace osp = GetObjectSpaceToShowDetailViewForm();

                // Created in the same object space as the detail view, so it is saved when that
                // space commits.
                IPatient newObject = osp.CreateObject<IPatient>();
                // Setting CreatedView on the Execute arguments lets the framework show the view
                // after the handler returns.
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(osp, newObject);
            }
            catch (Exception ex)
            {
                // Wrap any exception into a UserFriendlyException to display a user-friendly error message
                throw new UserFriendlyException(ex);
            }
        }

        private void EditPatientAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Shares DoEditPatient with the double-click path below.
            DoEditPatient(e.CurrentObject, e.ShowViewParameters);
        }

        private void processCurrentObjectController_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            // Handled is set before the type check, so when InnerArgs is not
            // SimpleActionExecuteEventArgs nothing opens at all.
            e.Handled = true;
            SimpleActionExecuteEventArgs innerArgs = e.InnerArgs as SimpleActionExecuteEventArgs;
            if (innerArgs != null)
            {
                DoEditPatient(innerArgs.CurrentObject, innerArgs.ShowViewParameters);
            }
        }

        /// <summary>
        /// Opens a detail view of the given patient in a suitable object space and refreshes the
        /// examinations list whenever that space commits.
        /// </summary>
        private void DoEditPatient(object obj, ShowViewParameters svp)
        {
            try
            {
                IObjectSpace osp = GetObjectSpaceToShowDetailViewForm();
                // GetObject returns the instance belonging to osp, which may differ from the
                // list's own space; a non-IPatient object throws here and is wrapped below.
                IPatient localObject = osp.GetObject<IPatient>((IPatient)obj);
                svp.CreatedView = Application.CreateDetailView(osp, localObject);
                // Removing before adding keeps one subscription when the same object space is
                // returned for repeated edits; removing an absent handler is a no-op.
                osp.Committed -= DetailObjectSpace_Committed;
                osp.Committed += DetailObjectSpace_Committed;
            }
            catch (Exception ex)
            {
                // Wrap any exception into a UserFriendlyException to display a user-friendly error message
                throw new UserFriendlyException(ex);
            }
        }

        private void DetailObjectSpace_Committed(object sender, EventArgs e)
        {
            RefreshExaminationsView();
        }

        /// <summary>
        /// Reloads the dashboard's examinations list, but only when this controller serves the
        /// workspace patient list.
        /// </summary>
        private void RefreshExaminationsView()
        {
            if (this.View != null && this.View.Id == "IPatient_WorkspaceListView")
            {
                // The dashboard controller is looked up on the main window, not on this
                // controller's frame.
                PatientExaminationDashboardController controller = ((Frame)Application.MainWindow).GetController<PatientExaminationDashboardController>();
                if (controller != null)
                {
                    ListView wsExaminationsView = controller.wsExaminationsView;
                    if (wsExaminationsView != null)
                    {
                        wsExaminationsView.ObjectSpace.Refresh();
                    }
                }
            }
        }

        private void DeletePatientAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                var selected = this.View.SelectedObjects;
                if (selected != null)
                {
                    // If any selected patient has HasIsBusyExaminations set, the whole batch is
                    // skipped without a message, e.g. three selected with one busy deletes none.
                    if (!selected.Cast<IPatient>().Any(p => p.HasIsBusyExaminations))
                    {
                        // Cast throws if a selected object is not an IPatient; the exception is
                        // wrapped below.
                        base.ObjectSpace.Delete(selected);
                        // Commits at once, which also saves any other pending changes in the
                        // view's object space.
                        base.ObjectSpace.CommitChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Wrap any exception into a UserFriendlyException to display a user-friendly error message
                throw new UserFriendlyException(ex);
            }
        }

        private void ExportPatientsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Shares DoExportToExcel with the "Export To Excel" item of the Additional dropdown.
            DoExportToExcel();
        }

        /// <summary>
        /// Writes the grid's patients into an Excel file built from a template next to the
        /// executable, after the user picks a target path.
        /// </summary>
        private void DoExportToExcel()
        {
            try
            {
                System.Collections.IList selobjs = null;
                ListView listView = this.View;
                if (listView != null)
                {
                    DevExpress.ExpressApp.Win.Editors.GridListEditor gridEditor = listView.Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
                    if (gridEditor != null)
                    {
                        // The export takes the objects returned by the grid editor's
                        // GetOrderedObjects rather than SelectedObjects.
                        selobjs = gridEditor.GetOrderedObjects();
                    }
                }

                // A non-grid editor or an empty list ends the export silently.
                if ((selobjs != null) && (selobjs.Count > 0))
                {
                    // Cast is lazy; an element that is not an IPatient throws only when
                    // CreatePatsTable enumerates it.
                    var patients = selobjs.Cast<IPatient>();
                    if (patients != null)
                    {
                        // The template is resolved against the application's base directory; when
                        // it is missing the error is only written to the trace log.
                        string orgTemplateFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PatientImportHelper.PatientsTemplateFile);
                        if (File.Exists(orgTemplateFullPath))
                        {
                            string patientsSheetName = "Сотрудники";
                            string sheetCaption = "Список сотрудников";

                            // When the helper yields no rows, the user gets an information box
                            // instead of a save dialog.
                            DataTable dt = PatientImportHelper.CreatePatsTable(patientsSheetName, patients);
                            if (dt.Rows.Count > 0)
                            {
                                string exportFileExt = ".xlsx";
                                string exportFileBaseName = "Список_сотрудников";
                                string exportFileName = exportFileBaseName + exportFileExt;

                                // The using block disposes the dialog whether or not the user
                                // confirms.
                                using (SaveFileDialog saver = new SaveFileDialog
                                {
                                    Filter = "Excel Files |*.xls;*.xlsx|All Files (*.*)|*.*",
                                    DefaultExt = exportFileExt,
                                    FileName = exportFileName
                                })
                                {
                                    DialogResult result = saver.ShowDialog();
                                    if (result == DialogResult.OK)
                                    {
                                        Cursor.Current = Cursors.WaitCursor;
                                        string excelfile = saver.FileName;
                                        // The DataTable, template path, sheet caption and sheet
                                        // name are passed to ExcelHelper, which writes the chosen
                                        // file.
                                        ExcelHelper.ExportData(excelfile, dt, orgTemplateFullPath, sheetCaption, patientsSheetName, true);
                                    }
                                }
                            }
                            else
                            {
                                string message = "Нет данных для экспорта.";
                                XtraMessageBox.Show(message, Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            Tracing.Tracer.LogError("File not exist " + orgTemplateFullPath);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Returns a separate object space when the application shows detail views from this frame
        /// or when the list view owns its object space; otherwise a nested list reuses the view's
        /// space, so the edit joins its parent's pending changes.
        /// </summary>
        private IObjectSpace GetObjectSpaceToShowDetailViewForm()
        {
            IObjectSpace osp = null;
            if (Application.ShowDetailViewFrom(Frame) || (this.View.ObjectSpace.Owner == this.View))
            {
                osp = Application.GetObjectSpaceToShowDetailViewFrom(Frame, typeof(IPatient));
            }
            else
            {
                osp = this.View.ObjectSpace;
            }
            return osp;
        }

        /// <summary>
        /// Builds the archive action, enabled only for a single current patient matching "Archived
        /// = false", so it and the unarchive action never apply to the same patient.
        /// </summary>
        private void AddPatientToArchiveActionCreate()
        {
            SimpleAction AddPatientToArchiveAction = new SimpleAction(this.Container)
            {
                Id = ActionAddPatientToArchiveId,
                Caption = ActionAddPatientToArchiveCaption,
                Category = "Menu",
                TargetObjectType = typeof(IPatient),
                TargetViewId = "",
                TargetViewType = ViewType.ListView,
                TargetObjectsCriteria = "Archived = false",
                PaintStyle = ActionItemPaintStyle.Image,
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject
            };
            AddPatientToArchiveAction.Execute += new SimpleActionExecuteEventHandler(AddPatientToArchiveAction_Execute);
            Actions.Add(AddPatientToArchiveAction);
        }

        private void RemovePatientFromArchiveActionCreate()
        {
            SimpleAction RemovePatientFromArchiveAction = new SimpleAction(this.Container)
            {
                Id = ActionRemovePatientToArchiveId,
                Caption = ActionRemovePatientToArchiveCaption,
                Category = "Menu",
                TargetObjectType = typeof(IPatient),
                TargetViewId = "",
                TargetViewType = ViewType.ListView,
                TargetObjectsCriteria = "Archived = true",
                PaintStyle = ActionItemPaintStyle.Image,
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject
            };
            RemovePatientFromArchiveAction.Execute += new SimpleActionExecuteEventHandler(RemovePatientFromArchiveAction_Execute);
            Actions.Add(RemovePatientFromArchiveAction);
        }

        /// <summary>
        /// Sets the flag and commits the list view's object space immediately, saving any other
        /// pending changes in it too.
        /// </summary>
        private void AddPatientToArchiveAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            IPatient obj = e.CurrentObject as IPatient;
            if (obj != null)
            {
                obj.Archived = true;
                base.ObjectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Mirror of the archive handler: clears the flag and commits at once.
        /// </summary>
        private void RemovePatientFromArchiveAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            IPatient obj = e.CurrentObject as IPatient;
            if (obj != null)
            {
                obj.Archived = false;
                base.ObjectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Builds an action whose Execute repeats, inline, the modal settings dialog of
        /// DoShowAdditionalSettings; TypeOfView limits it to list views.
        /// </summary>
        private void CreateTestAction()
        {
            SimpleAction settingsAction = new SimpleAction
            {
                Caption = "___TEST___",
                TargetObjectType = typeof(IPatient),
                TargetViewType = ViewType.ListView,
                TypeOfView = typeof(ListView)
            };
            settingsAction.Execute += new SimpleActionExecuteEventHandler((sender, e) =>
            {
                try
                {
                    var osp = Application.GetObjectSpaceToShowDetailViewFrom(Frame, typeof(PatientSettings));
                    var settings = new PatientSettings
                    {
                        BeforeYear = Config.Data.UserSettings.AgeFormatPars.BeforeYear,
                        BetweenYearAndThree = Config.Data.UserSettings.AgeFormatPars.BetweenYearAndThree,
                        AddDaysDetalization = Config.Data.UserSettings.AgeFormatPars.AgeBeforeYearAndThreeMounth
                    };
                    ShowViewParameters svp = new ShowViewParameters()
                    {
                        CreatedView = Application.CreateDetailView(osp, settings),
                        TargetWindow = TargetWindow.NewModalWindow
                    };

                    var dialogCntrl = Application.CreateController<DialogController>();
                    dialogCntrl.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>((o, a) =>
                    {
                        if (!a.Cancel)
                        {
                            object cur = a.AcceptActionArgs.CurrentObject;
                            if (cur != null)
                            {
                                PatientSettings settings1 = cur as PatientSettings;
                                if (settings1 != null)
                                {
                                    settings1.Save();
                                    this.View.ObjectSpace.Refresh();
                                }
                            }
                        }
                    });
                    svp.Controllers.Add(dialogCntrl);
                    Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
                }
                catch (Exception ex)
                {
                    // Wrap any exception into a UserFriendlyException to display a user-friendly error message
                    throw new UserFriendlyException(ex);
                }
            });

            Actions.Add(settingsAction);
        }

        /// <summary>
        /// Only for a list inside a nested frame: each DashboardViewItem of the parent view has its
        /// inner view's object space refreshed.
        /// </summary>
        private void __UpdateView()
        {
            if (Frame is NestedFrame)
            {
                var views = ((NestedFrame)Frame).ViewItem.View.Items;
                if (views != null)
                {
                    var dashboards = views.OfType<DashboardViewItem>();
                    if (dashboards != null)
                    {
                        foreach (DashboardViewItem dashboard in dashboards)
                        {
                            var current = dashboard.CurrentObject;
                            var os = dashboard.InnerView.ObjectSpace;
                            os.Refresh();
                            // The current object is re-fetched through GetObject so it points to
                            // the instance held by the refreshed space.
                            dashboard.CurrentObject = os.GetObject(current);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the dashboard's examinations list while keeping its current examination
        /// selected.
        /// </summary>
        private void UpdateView()
        {
            PatientExaminationDashboardController dashbrdCntrl = ((Frame)Application.MainWindow).GetController<PatientExaminationDashboardController>();
            if (dashbrdCntrl != null)
            {
                ListView wsExaminationsView = dashbrdCntrl.wsExaminationsView;
                if (wsExaminationsView != null)
                {
                    // Captured before Refresh so the selection can be restored from the reloaded
                    // space.
                    IExamination current = wsExaminationsView.CurrentObject as IExamination;
                    wsExaminationsView.ObjectSpace.Refresh();
                    if (current != null)
                    {
                        wsExaminationsView.CurrentObject = wsExaminationsView.ObjectSpace.GetObject<IExamination>(current);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only when disposing explicitly and the container
            // exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets TargetObjectType to IPatient so the controller activates only for patient list
        /// views.
        /// </summary>
        private void InitializeComponent()
        {
            this.TargetObjectType = typeof(IPatient);
        }
    }
}
