/*
 * Runs the examination list view of an XAF Windows application. It creates actions to open, edit,
 * delete and export examinations and to manage ambulatory recordings. It also turns the grid into
 * a master-detail grid whose child rows come from each examination's Sessions list, and gives
 * those session rows their own context menu. Every open path ends in OpenExamination, which finds
 * a dynamic module for the examination's soft type and runs it against the examination file.
 * Export first adds up the sizes of the files to copy, then shows an options dialog, then copies
 * on a background task while a progress form shows the percentage, the current file and an
 * estimate of the time left. Actions are built once in the constructor and event handlers are
 * attached in OnActivated and OnViewControlsCreated; OnDeactivated removes the current-object and
 * selected-item handlers added on activation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using TaldaNor.Common.Tools;
using TaldaNor.FileSystemData.BusinessObjects;

using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Win;

using Nostrum.XDynamicModule;

using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Win.SystemModule;

using DevExpress.Persistent.Base;
using TaldaNor.Module.Win.Editors;
using DevExpress.ExpressApp.SystemModule;

using System.Windows.Forms;

using System.Diagnostics;
using Microsoft.Win32;

using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using DevExpress.Utils;

namespace TaldaNor.Module.Win.Controllers
{
    /// <summary>
    /// Examination ListView controller.
    /// </summary>
    public class ExaminationViewController : ViewController<DevExpress.ExpressApp.ListView>
    {
        /// <summary>
        /// Action identifiers and captions. Code elsewhere in this class finds actions by these Id
        /// strings, for example DoOpen reads Actions[OpenExaminationActionId], so changing an Id
        /// also changes that lookup.
        /// </summary>
        public const string ActionDeleteExaminationId = "DeleteExaminationAction";
        public const string ActionDeleteExaminationCaption = "Delete Examination";
        public const string ActionEditExaminationId = "EditExaminationAction";
        public const string ActionEditExaminationCaption = "Edit examination";
        /// <summary>
        /// Key of the Active entry that holds the result of the permission check. CreateActions
        /// computes this entry once, from SecuritySystem, for the open, edit, delete and ambulatory
        /// actions. The export action gets no such entry.
        /// </summary>
        public const string SecurityCondition = "Security";
        /// <summary>
        /// The condition for associate action enabling.
        /// </summary>
        public const string ActionEnabledKeyExaminationIsBusy = "ExaminationIsBusy";

        /// <summary>
        /// The action identifier of the processing examination action that opens examination
        /// </summary>
        public const string OpenExaminationActionId = "OpenExaminationAction";
        /// <summary>
        /// The action caption of processing examination action that opens examination.
        /// </summary>
        public const string OpenExaminationActionCaption = "Open examination";
        /// <summary>
        /// The image name of the opening examination action.
        /// </summary>
        public const string OpenExaminationActionImage = "Action_SimpleAction";

        /// <summary>
        /// Identifier, caption and image of the export action. The action shows only its image
        /// (PaintStyle.Image), so the caption appears mainly as its text elsewhere, for example in
        /// menus.
        /// </summary>
        public const string ExportExaminationAction = "ExportExaminationAction";
        public const string ExportExaminationActionCaption = "Export examination";
        public const string ExportExaminationActionImage = "Action_Export";

        /// <summary>
        /// AmbulatoryRecorgingActionCondition is an Active key that starts false in CreateActions.
        /// OnActivated then copies AmbulatoryModeEnabled from the main window's
        /// AmbulatoryRecordingManagmentController into it, so the action stays hidden until that
        /// controller reports ambulatory mode.
        /// </summary>
        public const string AmbulatoryRecordingsManagmentActionId = "AmbulatoryRecordingsManagmentActionId";
        public const string AmbulatoryRecorgingActionCondition = "AmbulatoryRecordingsManagmentActionActive";
        const string AmbulatoryRecordingsManagmentActionImageName = "BO_Unknown";
        const string AmbulatoryRecordingsManagmentActionCaption = "Smart BCI Managment";
        const string AmbulatoryRecordingsManagmentActionToolTip = "Ambulatory recordings managment";

        /// <summary>
        /// Ids of report actions. OnActivated looks them up in this controller's own Actions list
        /// and, when they are found, disables them under the ExaminationIsBusy key.
        /// </summary>
        public const string ExecuteReportAction = "ExecuteReport";
        public const string ShowInReportAction = "ShowInReport";

        /// <summary>
        /// Localization group from which all of this controller's own captions and messages are
        /// read through CaptionHelper.
        /// </summary>
        public const string LocalizationGroupId = "ExaminationViewController";

        /// <summary>
        /// Methodic codes compared with ExaminationMethodic.Code in OpenExamination. The first code
        /// requires a session id or a new-session request and a non-busy examination before
        /// opening. Either code lets a zero-length examination file be started with
        /// ExecuteCommand.NewSession.
        /// </summary>
        const uint AmbulatoryRecordingMethodicCode = 262145;
        const uint RecordingInputMethodicCode = 65538;

        /// <summary>
        /// The frame's list-view processing controller. It is cached in OnActivated so that
        /// OnDeactivated can detach the same handler from the same instance.
        /// </summary>
        private ListViewProcessCurrentObjectController processCurrentObjectController;

        /// <summary>
        /// Open examination action object.
        /// </summary>
        SingleChoiceAction openExaminationAction;
        /// <summary>
        /// Main grid view of the list editor, assigned in OnViewControlsCreated. It stays null when
        /// the view's editor is not a GridListEditor, and then none of the master-detail setup
        /// happens.
        /// </summary>
        XafGridView gridView;
        AppearanceController appearanceController;
        /// <summary>
        /// Container passed to RegisterActions and released in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Localized texts for the export progress form, read once when the controller is
        /// constructed. The two masks are format strings: RemainingTimeMask_0 takes one argument
        /// (the time left) and TotalCopiedMask_0_1 takes two (copied size and total size).
        /// </summary>
        private string LocalizedText_CopyingFiles = CaptionHelper.GetLocalizedText(LocalizationGroupId, "CopyingFiles");
        private string LocalizedText_RemainingTimeMask_0 = CaptionHelper.GetLocalizedText(LocalizationGroupId, "RemainingTimeMask_0");
        private string LocalizedText_TimeUnknown = CaptionHelper.GetLocalizedText(LocalizationGroupId, "TimeUnknown");
        private string LocalizedText_TotalCopiedMask_0_1 = CaptionHelper.GetLocalizedText(LocalizationGroupId, "TotalCopiedMask_0_1");

        /// <summary>
        /// Initializes a new instance of the <see cref="ExaminationViewController"/> class.
        /// </summary>
        public ExaminationViewController()
        {
            // Actions are created and registered during construction, before any view exists.
            // TargetObjectType limits the controller to list views that show IExamination objects.
            InitializeComponent();
            CreateActions();
            this.RegisterActions(components);
            TargetObjectType = typeof(IExamination);
        }

        /// <summary>
        /// Builds the five actions and subscribes their Execute handlers. The permission results
        /// are computed once here from SecuritySystem, so they reflect the rights in force when
        /// this controller instance is created.
        /// </summary>
        void CreateActions()
        {
            
            // Choice items are not set here; UpdateOpenExaminationAction fills them whenever the
            // focused examination changes. ItemIsOperation makes a chosen item run the action
            // instead of only selecting it, and RequireSingleObject keeps the action disabled
            // unless exactly one examination is selected.
            openExaminationAction = new SingleChoiceAction(Container)
            {
                Id = OpenExaminationActionId,
                Caption = OpenExaminationActionCaption,
                ImageName = OpenExaminationActionImage,
                Category = PredefinedCategory.Edit.ToString(),
                ToolTip = "",
                PaintStyle = ActionItemPaintStyle.CaptionAndImage,
                ItemType = SingleChoiceActionItemType.ItemIsOperation,
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject,
                ShowItemsOnClick = true,
                TargetObjectType = typeof(IExamination),
                TargetViewType = ViewType.Any,
            };
            // Active only when the user may both read and write IExamination. OpenExamination can
            // commit new sessions and status changes, and both of those need write access.
            openExaminationAction.Active.SetItemValue(
                SecurityCondition,
                SecuritySystem.IsGranted(
                    new ClientPermissionRequest(
                        typeof(IExamination), null, null, SecurityOperations.Read)
                ) &&
                SecuritySystem.IsGranted(
                    new ClientPermissionRequest(
                        typeof(IExamination), null, null, SecurityOperations.Write)
                )
            );
            openExaminationAction.Execute += OpenExaminationAction_Execute;

            Actions.Add(openExaminationAction);


            // Edit shows the current examination through XAF's standard show-object path, see
            // EditExaminationAction_Execute. It is limited to list views and needs exactly one
            // selected object.
            var editExaminationAction = new SimpleAction(Container)
            {
                Id = ActionEditExaminationId,
                Caption = ActionEditExaminationCaption,
                Category = "Menu",
                TargetObjectType = typeof(IExamination),
                TargetViewType = ViewType.ListView,
                PaintStyle = ActionItemPaintStyle.CaptionAndImage,
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject,
            };
            editExaminationAction.Active.SetItemValue(
                SecurityCondition,
                SecuritySystem.IsGranted(
                    new ClientPermissionRequest(
                        typeof(IExamination), null, null, SecurityOperations.Read)
                ) &&
                SecuritySystem.IsGranted(
                    new ClientPermissionRequest(
                        typeof(IExamination), null, null, SecurityOperations.Write)
                )
            );
            editExaminationAction.Execute += EditExaminationAction_Execute;
            Actions.Add(editExaminationAction);

            // RequireMultipleObjects enables the action for one or more selected examinations, and
            // DeleteExaminationAction_Execute deletes the whole selection. The action is active
            // only with Delete permission on IExamination.
            var deleteExaminationAction = new SimpleAction(Container)
            {
                Id = ActionDeleteExaminationId,
                Caption = ActionDeleteExaminationCaption,
                Category = "Menu2",
                TargetObjectType = typeof(IExamination),
                PaintStyle = ActionItemPaintStyle.CaptionAndImage,
                SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects
            };
            deleteExaminationAction.Active.SetItemValue(
                SecurityCondition,
                SecuritySystem.IsGranted(
                    new ClientPermissionRequest(
                        typeof(IExamination), null, null, SecurityOperations.Delete)
                )
            );
            deleteExaminationAction.Execute += DeleteExaminationAction_Execute;
            Actions.Add(deleteExaminationAction);

            // Export needs a single selected examination and has no security entry, so only the
            // selection rule decides whether it is available.
            var exportExaminationAction = new SimpleAction(Container)
            {
                Id = ExportExaminationAction,
                Caption = ExportExaminationActionCaption,
                ImageName = ExportExaminationActionImage,
                PaintStyle = ActionItemPaintStyle.Image,
                Category = PredefinedCategory.Edit.ToString(),
                TargetObjectType = typeof(IExamination),
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject,

            };
            exportExaminationAction.Execute += ExportExaminationAction_Execute;
            Actions.Add(exportExaminationAction);


            // Has no target type or selection rule. It is visible only when both of its Active
            // entries are true: ambulatory mode (set in OnActivated) and Create permission on both
            // IExamination and IPatient.
            var ambulatoryRecordingsManagmentAction = new SimpleAction(Container)
            {
                Id = AmbulatoryRecordingsManagmentActionId,
                ImageName = AmbulatoryRecordingsManagmentActionImageName,
                Caption = AmbulatoryRecordingsManagmentActionCaption,
                ToolTip = AmbulatoryRecordingsManagmentActionToolTip,
                PaintStyle = ActionItemPaintStyle.Image,
                Category = PredefinedCategory.Workflow.ToString()
            };
            // Starts inactive so that the action cannot show before OnActivated has read the real
            // ambulatory mode.
            ambulatoryRecordingsManagmentAction.Active.SetItemValue(AmbulatoryRecorgingActionCondition, false);
            ambulatoryRecordingsManagmentAction.Active.SetItemValue(SecurityCondition, 
                SecuritySystem.IsGranted(
                    new ClientPermissionRequest(typeof(IExamination), null, null, SecurityOperations.Create)
                ) &&
                SecuritySystem.IsGranted(
                    new ClientPermissionRequest(typeof(IPatient), null, null, SecurityOperations.Create)
                )
            );
            ambulatoryRecordingsManagmentAction.Execute += ambulatoryRecordingsManagmentAction_Execute;
            Actions.Add(ambulatoryRecordingsManagmentAction);
        }

        /// <summary>
        /// Runs each time the controller is activated for a matching view. It wires current-object
        /// tracking and selected-item processing, and it syncs the ambulatory condition with the
        /// main window's controller.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // Actions[...] yields null for an id that this controller does not hold, hence the
            // null checks before disabling.
            var action = Actions[ExecuteReportAction];
            if (action != null)
            {
                action.Enabled.SetItemValue(ActionEnabledKeyExaminationIsBusy, false);
            }

            action = Actions[ShowInReportAction];
            if (action != null)
            {
                action.Enabled.SetItemValue(ActionEnabledKeyExaminationIsBusy, false);
            }


            // Each focus change rebuilds the open action's choices for the newly focused
            // examination, through View_CurrentObjectChanged and UpdateOpenExaminationAction.
            View.CurrentObjectChanged += View_CurrentObjectChanged;

            View.ProcessSelectedItem += (o, a) =>
            {
            };
            // The handler attached here marks every processed item as handled. The standard
            // controller therefore does not open its default view on Enter or double-click, and
            // opening is left to the grid's own double-click handler.
            processCurrentObjectController = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (processCurrentObjectController != null)
            {
                processCurrentObjectController.CustomProcessSelectedItem += this.processCurrentObjectController_CustomProcessSelectedItem;
            }
            // Without the main window controller, enabled stays false, so the ambulatory action
            // stays hidden.
            var wdwController = Application.MainWindow.GetController<AmbulatoryRecordingManagmentController>();
            bool enabled = false;
            if (wdwController != null)
            {
                enabled = wdwController.AmbulatoryModeEnabled;
            }
            // Only actions that already carry the ambulatory key are updated. The other actions
            // are left alone, so this loop cannot add the condition to them.
            foreach (var actionItem in Actions)
            {
                if (actionItem.Active.Contains(AmbulatoryRecorgingActionCondition))
                {
                    actionItem.Active.SetItemValue(AmbulatoryRecorgingActionCondition, enabled);
                }
            }
        }

        /// <summary>
        /// Sets up master-detail mode once the grid exists. Detail rows are the examination's
        /// sessions and are supplied through the MasterRow* events. Double-clicks are caught at
        /// control level so that both master and detail rows reach one handler.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            GridListEditor editor = View.Editor as GridListEditor;
            if (editor == null) return;
            gridView = editor.GridView;
            if (gridView == null) return;

            // The detail is shown inline, with no tabs and no zoom. AllowExpandEmptyDetails set to
            // false, together with gridView_MasterRowEmpty, removes the expand option for
            // examinations without sessions.
            gridView.OptionsDetail.EnableMasterViewMode = true;
            gridView.OptionsDetail.ShowDetailTabs = false;
            gridView.OptionsView.ShowDetailButtons = true;
            gridView.OptionsDetail.AllowZoomDetail = false;
            gridView.OptionsDetail.AllowExpandEmptyDetails = false;

            // Fills the empty space left in first-column cells of rows that have no expand button.
            gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView_CustomDrawCell);

            // The relation count, name, emptiness and child list are all answered from
            // GetRelations, so the detail level shows only the Sessions member, whatever else the
            // data source exposes.
            gridView.MasterRowExpanded += new CustomMasterRowEventHandler(view_MasterRowExpanded);
            gridView.MasterRowGetRelationCount += new MasterRowGetRelationCountEventHandler(gridView_MasterRowGetRelationCount);
            gridView.MasterRowGetRelationName += new MasterRowGetRelationNameEventHandler(gridView_MasterRowGetRelationName);
            gridView.MasterRowEmpty += new MasterRowEmptyEventHandler(gridView_MasterRowEmpty);
            gridView.MasterRowGetChildList += new MasterRowGetChildListEventHandler(gridView_MasterRowGetChildList);
            gridView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(gridView_PopupMenuShowing);

            GridControl gridControl = gridView.GridControl;
            // Subscribing on the GridControl rather than on the view means double-clicks in
            // expanded detail views also arrive here, with FocusedView telling which level was
            // clicked.
            gridControl.MouseDoubleClick += gridView_DoubleClick;
        }

        private void gridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
        }

        /// <summary>
        /// Chooses what a double-click does. On a master row that has sessions, it toggles
        /// expansion and stops. On a master row without sessions, it opens the examination through
        /// DoOpen. On a session row inside a detail view, it opens that session in Input mode.
        /// </summary>
        void gridView_DoubleClick(object sender, MouseEventArgs e)
        {
            var gridControl = sender as GridControl;
            if (gridControl == null) return;

            var gridView = gridControl.FocusedView as GridView;
            if (gridView == null) return;
            
            
            // IsDetailView is true for the child grids created under expanded rows, so this branch
            // handles examination rows.
            if (!gridView.IsDetailView)
            {
                int rowHandle = gridView.FocusedRowHandle;
                bool isMasterRowEmpty = gridView.IsMasterRowEmpty(rowHandle);

                if (!isMasterRowEmpty)
                {
                    bool expanded = gridView.GetMasterRowExpanded(rowHandle);
                    if (expanded)
                    {
                        gridView.CollapseMasterRow(rowHandle);
                    }
                    else
                    {
                        gridView.ExpandMasterRow(rowHandle);
                    }
                    return;                        
                }

                // Errors from opening are wrapped in UserFriendlyException so that XAF shows them
                // as a message instead of a crash report.
                try
                {
                    DoOpen();
                }
                catch (Exception ex)
                {
                    throw new UserFriendlyException(ex);
                }
            }
            else
            {
                // SourceRow of a detail view is the master row object it belongs to, which here is
                // the examination that owns the clicked session.
                object sourceRow = gridView.SourceRow;

                if (sourceRow != null)
                {
                    var examination = sourceRow as IExamination;
                    if (examination != null)
                    {
                        // The examination is made current first so that the list view's current
                        // object matches the examination being opened.
                        View.CurrentObject = examination;
                        int sessionIndex = gridView.FocusedRowHandle;
                        object row = gridView.GetRow(sessionIndex);
                        if (row != null)
                        {
                            var session = row as ExaminationSession;
                            if (session != null)
                            {
                                int index = session.SessionIndex;
                                // Sessions with SessionIndex -1 are not opened.
                                // newSessionItem_Click treats sessions with that index as empty
                                // leftovers and deletes them after a failed start.
                                if (index > -1)
                                {
                                    OpenExamination(ExecuteCommand.Input, examination, session.Id);
                                }
                            }
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// For the first visible column of a master row with no detail, clears the expand-button
        /// rectangle and moves the value rectangle to x = 19, keeping its Y, width and height. The
        /// text then starts at that fixed position instead of after a button that is not drawn.
        /// </summary>
        void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if (e.Column.VisibleIndex == 0 && view.IsMasterRowEmpty(e.RowHandle))
            {
                var cellInfo = e.Cell as GridCellInfo;
                if (cellInfo != null)
                {
                    cellInfo.CellButtonRect = Rectangle.Empty;
                    var rect = cellInfo.CellValueRect;
                    cellInfo.CellValueRect = new Rectangle(19, rect.Y, rect.Width, rect.Height);
                    return;
                }
            }

        }

        /// <summary>
        /// Returns the list-type members of the type whose BindingName is exactly "Sessions". Every
        /// relation index the grid passes to the MasterRow* handlers is an index into this filtered
        /// list. The type's members are scanned again on each call.
        /// </summary>
        IList<IMemberInfo> GetRelations(Type type)
        {
            List<IMemberInfo> ret = new List<IMemberInfo>();
            var info = XafTypesInfo.CastTypeToTypeInfo(type);
            foreach (IMemberInfo member in info.Members)
            {
                if (member.IsList)
                {
                    if (member.BindingName == "Sessions")
                    {
                        ret.Add(member);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Resolves the relation member for relationIndex and reads its value from the row object
        /// at rowHandle. It returns null only when the controller has no view. A member value that
        /// is not an IList makes the cast throw.
        /// </summary>
        IList GetDetails(GridView gridView, int rowHandle, int relationIndex)
        {
            if (View == null) return null;
            
            IMemberInfo info = GetRelations(View.ObjectTypeInfo.Type)[relationIndex];
            object examination = gridView.GetRow(rowHandle);
            return (IList)info.GetValue(examination);
        }
        void gridView_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
        {
            // Gives the grid the member's Name as the relation name, so the detail level is named
            // after the Sessions member.
            e.RelationName = GetRelations(View.ObjectTypeInfo.Type)[e.RelationIndex].Name;
        }
        void gridView_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            // Supplies the examination's session list as the rows of the detail grid.
            e.ChildList = (IList)GetDetails((GridView)sender, e.RowHandle, e.RelationIndex);
        }
        void gridView_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            IList rows = GetDetails((GridView)sender, e.RowHandle, e.RelationIndex);
            // A null or empty session list marks the row empty. That hides the expand button, lets
            // gridView_CustomDrawCell shift the first cell, and sends double-clicks to DoOpen.
            e.IsEmpty = rows == null || rows.Count == 0;
        }
        void gridView_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            if (View == null) return;
            // The count is 1 when the view's object type has a list member bound as "Sessions" and
            // 0 when it has none; with 0, no row can expand.
            e.RelationCount = GetRelations(View.ObjectTypeInfo.Type).Count;
        }
        /// <summary>
        /// Sets up the detail view that was just expanded: no nested details, read-only, single
        /// selection. It attaches the session context menu and hides technical columns. Remaining
        /// columns get captions from ExaminationSession's model.
        /// </summary>
        void view_MasterRowExpanded(object sender, CustomMasterRowEventArgs e)
        {
            var gridView = sender as GridView;
            var detailView = gridView.GetDetailView(e.RowHandle, e.RelationIndex) as GridView;
            // BeginUpdate and EndUpdate make all column changes apply as one layout pass instead
            // of one per change.
            detailView.BeginUpdate();
            detailView.OptionsDetail.EnableMasterViewMode = false;
            detailView.OptionsBehavior.Editable = false;
            detailView.OptionsSelection.MultiSelect = false;
            
            // Detail views exist only after a row is expanded, so the session context menu can
            // only be attached at this point.
            detailView.PopupMenuShowing += detailView_PopupMenuShowing;
            
            foreach (GridColumn col in detailView.Columns)
            {
                // Columns whose field name contains "!" are hidden and also removed from the
                // customization form, so users cannot show them again.
                if (col.FieldName.Contains("!"))
                {
                    col.Visible = false;
                    col.OptionsColumn.ShowInCustomizationForm = false;
                    continue;
                }
                
                // Matching is by substring, so any field whose name contains "Id" anywhere, for
                // example SessionId, is hidden as well as SessionIndex.
                if (col.FieldName.Contains("SessionIndex") || col.FieldName.Contains("Id"))
                {
                    col.Visible = false;
                    col.OptionsColumn.ShowInCustomizationForm = false;
                    continue;
                }

                if (col.FieldName.Contains("StartDate"))
                {
                    // Format string "g" is the general short date plus short time of the current
                    // culture.
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    col.DisplayFormat.FormatString = "g";
                }

                var fieldName = col.FieldName;
                // The caption comes from the ExaminationSession model by field name, so renaming a
                // member in the model changes the column header.
                var fieldCaption = CaptionHelper.GetMemberCaption(typeof(ExaminationSession), fieldName);
                col.Caption = fieldCaption;
            }

            detailView.EndUpdate();
        }

        /// <summary>
        /// Builds the context menu for a session row. It goes on only when the detail view's parent
        /// row is an examination, its current row is an ExaminationSession, and the menu is a row
        /// menu. The new-session, Input and View items depend on the soft type's module
        /// information; the report and delete items are always added. Every item's Tag is {
        /// examination, session }, which the click handlers unpack by position.
        /// </summary>
        void detailView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            var gridView = sender as GridView;
            Image deleteImage = ImageLoader.Instance.GetImageInfo("Action_Delete").Image;
            
            var dataController = gridView.DataController;
            if (dataController != null)
            {
                var row = gridView.SourceRow;
                if (row != null)
                {
                    var examination = row as IExamination;
                    if (examination != null)
                    {
                        object currentControllerRow = dataController.CurrentControllerRowObject;
                        if (currentControllerRow != null)
                        {
                            var currentSession = currentControllerRow as ExaminationSession;
                            if (currentSession != null)
                            {
                                var isBusy = examination.IsBusy;

                                // Add a menu item to a standard menu.
                                var menu = e.Menu;
                                // Only row menus are extended. Menus of headers, footers and other
                                // areas stay standard.
                                if (menu != null && menu.MenuType == GridMenuType.Row)
                                {
                                    var menuSoftType = examination.ExaminationSoftType;
                                    
                                    
                                    DevExpress.Utils.Menu.DXMenuItem itemNewSessionItem = null;
                                    DevExpress.Utils.Menu.DXSubMenuItem itemOpenSessionItem = null;
                                    DevExpress.Utils.Menu.DXMenuItem itemInputModeItem = null;
                                    DevExpress.Utils.Menu.DXMenuItem itemViewModeItem = null;
                                    DevExpress.Utils.Menu.DXMenuItem itemReportSessionItem = null;

                                    if (menuSoftType != null)
                                    {
                                        var mi = menuSoftType.PlugInInfos as ModuleInformation;
                                        if (mi != null)
                                        {
                                            // Module items are offered only when the module
                                            // information's Id equals this literal; for any other
                                            // module, only the report and delete items appear.
                                            if (mi.Id == "EEGStudio")
                                            {
                                                var items = mi.Items;
                                                { 
                                                    // Each item is the first module item whose Data,
                                                    // unboxed as ExecuteCommand, has the given flag.
                                                    // Data must therefore be a boxed ExecuteCommand,
                                                    // because a null or other value makes the unboxing
                                                    // throw.
                                                    var newSessionItem =  items.FirstOrDefault(m=>((ExecuteCommand)m.Data).HasFlag(ExecuteCommand.NewSession));
                                                    if (newSessionItem!=null)
                                                    {
                                                        // The new-session item uses a caption from this
                                                        // controller's localization group, while Input and
                                                        // View keep the module item's own caption.
                                                        string caption = CaptionHelper.GetLocalizedText(LocalizationGroupId, "NewSessionCaption");
                                                        itemNewSessionItem = new DevExpress.Utils.Menu.DXMenuItem(caption);
                                                        itemNewSessionItem.Tag = new object[] { examination, currentSession };
                                                        // Busy examinations cannot be opened or given a new
                                                        // session from this menu, so every item that starts
                                                        // the module is disabled while IsBusy is true.
                                                        itemNewSessionItem.Enabled = !isBusy;
                                                        itemNewSessionItem.Click += newSessionItem_Click;
                                                    }

                                                    var inputModeItem = items.FirstOrDefault(m=>((ExecuteCommand)m.Data).HasFlag(ExecuteCommand.Input));
                                                    if (inputModeItem!=null)
                                                    {
                                                        itemInputModeItem = new DevExpress.Utils.Menu.DXMenuItem(inputModeItem.Caption);
                                                        itemInputModeItem.Tag = new object[] { examination, currentSession };
                                                        itemInputModeItem.Enabled = !isBusy;
                                                        itemInputModeItem.Click += inputItem_Click;
                                                    }

                                                    var viewModeItem = items.FirstOrDefault(m=>((ExecuteCommand)m.Data).HasFlag(ExecuteCommand.View));
                                                    if (viewModeItem!=null)
                                                    {
                                                        itemViewModeItem = new DevExpress.Utils.Menu.DXMenuItem(viewModeItem.Caption);
                                                        itemViewModeItem.Tag = new object[] { examination, currentSession };
                                                        itemViewModeItem.Enabled = !isBusy;
                                                        itemViewModeItem.Click += openSessionItem_Click;
                                                    }
                                                }

                                            }
                                        }

                                    }

                                    if (itemNewSessionItem != null)
                                    {
                                        menu.Items.Add(itemNewSessionItem);
                                    }
                                    
                                    // Input and View go under one "Open session" submenu, which is
                                    // created only if at least one of them exists. For example, a
                                    // module with only a View item gives a submenu with one entry.
                                    if (itemInputModeItem != null || itemViewModeItem != null )
                                    {
                                        var openSessionCaption = CaptionHelper.GetLocalizedText(LocalizationGroupId, "OpenSessionCaption");
                                        itemOpenSessionItem = new DevExpress.Utils.Menu.DXSubMenuItem(openSessionCaption);
                                        if (itemInputModeItem != null)
                                        {
                                            itemOpenSessionItem.Items.Add(itemInputModeItem);
                                        }
                                        if (itemViewModeItem != null)
                                        {
                                            itemOpenSessionItem.Items.Add(itemViewModeItem);
                                        }
                                    }
                                    
                                    
                                    if (itemOpenSessionItem != null)
                                    {
                                        itemOpenSessionItem.Enabled = !isBusy;
                                        menu.Items.Add(itemOpenSessionItem);
                                    }
                                    


                                    
                                    // The report item is added for every session, with no busy
                                    // check. Its click handler does not use the tag's contents.
                                    itemReportSessionItem = new DevExpress.Utils.Menu.DXMenuItem(CaptionHelper.GetLocalizedText(LocalizationGroupId, "OpenSessionReportCaption"));
                                    itemReportSessionItem.Tag = new object[] { examination, currentSession };
                                    itemReportSessionItem.Click += reportItem_Click;
                                    menu.Items.Add(itemReportSessionItem);

                                    var deleteSessionItem = new DevExpress.Utils.Menu.DXMenuItem(CaptionHelper.GetLocalizedText(LocalizationGroupId, "DeleteSessionCaption"));
                                    deleteSessionItem.Enabled = true;
                                    // BeginGroup draws a separator above the delete item so that
                                    // it stands apart from the other items. Its final Enabled
                                    // state follows the busy flag.
                                    deleteSessionItem.BeginGroup = true;
                                    deleteSessionItem.Image = deleteImage;
                                    deleteSessionItem.Tag = new object[] { examination, currentSession };
                                    deleteSessionItem.Enabled = !isBusy;
                                    deleteSessionItem.Click += deleteSessionItem_Click;
                                    menu.Items.Add(deleteSessionItem);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the module in Input mode with a new session: OpenExamination creates and commits
        /// the session record before the module runs. If any step throws, the handler removes
        /// leftover sessions and does not rethrow. With more than one session, every session whose
        /// SessionIndex is -1 is deleted. With exactly one, that single session is deleted whatever
        /// its index. Example: indexes {0, 2, -1} lose only the -1 entry; a lone {0} session is
        /// deleted.
        /// </summary>
        void newSessionItem_Click(object sender, EventArgs e)
        {
            var dxMenuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            var tag = dxMenuItem.Tag;
            if (tag != null)
            {
                var arr = tag as object[];
                if (arr != null)
                {
                    var examination = arr[0] as IExamination;
                    var session = arr[1];
                    
                    try
                    {
                        OpenExamination(ExecuteCommand.Input, examination, "", true);                    

                    }
                    catch (Exception)
                    {
                        var sessions = examination.Sessions;
                        if (sessions != null)
                        {
                            if (sessions.Count > 1)
                            {
                                var emptySessions = sessions.Where(s=>s.SessionIndex == -1 ).ToList();
                                emptySessions.ForEach(s => ObjectSpace.Delete(s));
                                ObjectSpace.CommitChanges();
                            }
                            else if (sessions.Count == 1)
                            {
                                var session0 = sessions[0];
                                ObjectSpace.Delete(session0);
                                ObjectSpace.CommitChanges();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the tagged session of the tagged examination in Input mode. The tag is the {
        /// examination, session } array built by detailView_PopupMenuShowing.
        /// </summary>
        void inputItem_Click(object sender, EventArgs e)
        {
            var dxMenuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            var tag = dxMenuItem.Tag;
            if (tag != null)
            {
                var arr = tag as object[];
                if (arr != null)
                {
                    var examination = arr[0] as IExamination;
                    var session = arr[1] as ExaminationSession;
                    OpenExamination(ExecuteCommand.Input, examination, session.Id);
                }
            }
        }
        /// <summary>
        /// Opens the tagged session in View mode, with the same tag layout as inputItem_Click.
        /// </summary>
        void openSessionItem_Click(object sender, EventArgs e)
        {
            var dxMenuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            var tag = dxMenuItem.Tag;
            if (tag != null)
            {
                var arr = tag as object[];
                if (arr != null)
                {
                    var examination = arr[0] as IExamination;
                    var session = arr[1] as ExaminationSession;
                    OpenExamination(ExecuteCommand.View, examination, session.Id);
                }
            }
        }
        /// <summary>
        /// Checks only that the tag is an array, then hands off to ConclusionViewController.DoOpen
        /// on the same frame; the session itself is not passed on. If the frame has no such
        /// controller, the call throws.
        /// </summary>
        void reportItem_Click(object sender, EventArgs e)
        {
            var dxMenuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            var tag = dxMenuItem.Tag;
            if (tag != null)
            {
                var arr = tag as object[];
                if (arr != null)
                {
                    var reportController = Frame.GetController<ConclusionViewController>();
                    reportController.DoOpen();
                }
            }
        }
        /// <summary>
        /// Deletes a session after a Yes/No confirmation. Removing the last remaining session
        /// deletes the whole examination instead, so this path never leaves an examination with
        /// zero sessions. Either change is committed at once.
        /// </summary>
        void deleteSessionItem_Click(object sender, EventArgs e)
        {
            var dxMenuItem = sender as DevExpress.Utils.Menu.DXMenuItem;
            var tag = dxMenuItem.Tag;
            if (tag != null)
            {
                var arr = tag as object[];
                if (arr != null)
                {
                    var examination = arr[0] as IExamination;
                    var session = arr[1] as ExaminationSession;

                    string caption = CaptionHelper.GetLocalizedText(LocalizationGroupId, "DeleteSessionCaption");
                    string question = CaptionHelper.GetLocalizedText(LocalizationGroupId, "DeleteSessionText");
                    var result = WinApplication.Messaging.Show(question, caption, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);

                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (examination.Sessions.Count > 1)
                        {
                            // Remove takes the session out of the examination's Sessions
                            // collection. What happens to the session record then depends on how
                            // the association is mapped.
                            examination.Sessions.Remove(session);
                        }
                        else
                        {
                            ObjectSpace.Delete(examination);
                        }

                        ObjectSpace.CommitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the handlers added in OnActivated before base deactivation, so an inactive
        /// controller no longer reacts to focus changes or item processing.
        /// </summary>
        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= View_CurrentObjectChanged;

            if (processCurrentObjectController != null)
            {
                processCurrentObjectController.CustomProcessSelectedItem -= this.processCurrentObjectController_CustomProcessSelectedItem;
            }

            base.OnDeactivated();
        }

        /// <summary>
        /// A focused object that is not an IExamination becomes null, and
        /// UpdateOpenExaminationAction then leaves the action unchanged.
        /// </summary>
        void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            IExamination examination = View.CurrentObject as IExamination;
            UpdateOpenExaminationAction(examination);
        }

        /// <summary>
        /// Rebuilds the open action's choices for an examination. The soft type last used is cached
        /// in the action's Tag, and since Tag is an object the comparison is by reference, so
        /// choices are rebuilt only when the soft type changes or force is true. Items are cleared
        /// even if the new soft type has no ModuleInformation, which leaves the action with no
        /// choices.
        /// </summary>
        void UpdateOpenExaminationAction(IExamination examination, bool force = false)
        {
            if (examination != null)
            {
                var examinationSoftType = examination.ExaminationSoftType;
                if (examinationSoftType != openExaminationAction.Tag || force)
                {
                    openExaminationAction.Items.Clear();
                    var moduleInformation = examinationSoftType.PlugInInfos as ModuleInformation;
                    if (moduleInformation != null)
                    {
                        // A null Data leaves the command at its zero value. A value equal to
                        // ExecuteCommand.None later replaces the module image with "unknown".
                        ExecuteCommand executeCommand = 0;
                        object obj = moduleInformation.Data;
                        if (obj != null)
                        {
                            executeCommand = (ExecuteCommand)obj;
                        }

                        openExaminationAction.ImageName = moduleInformation.ImageName;
                        
                        IList<ChoiceActionItem> items = CreateOpenExaminationActionItems(examination);
                        openExaminationAction.Items.AddRange(items);

                        if (executeCommand == ExecuteCommand.None)
                        {
                            openExaminationAction.ImageName = "unknown";
                        }
                    }

                    // The new soft type is cached even when it has no module information, so
                    // focusing another examination of the same type skips the rebuild.
                    openExaminationAction.Tag = examinationSoftType;
                }
            }
        }

        /// <summary>
        /// Makes one choice item per module item when the module lists items, otherwise a single
        /// choice for the module itself. Captions are looked up in the "Plugins" localization group
        /// using the raw caption as the key, and an empty result falls back to the raw caption.
        /// Each choice's Data carries the ExecuteCommand that OpenExaminationAction_Execute and
        /// DoOpen read back. Example: a module with Input and View items gives two choices; a
        /// module with no item list gives one.
        /// </summary>
        public static List<ChoiceActionItem> CreateOpenExaminationActionItems(IExamination examination)
        {
            List<ChoiceActionItem> choiceActionItems = new List<ChoiceActionItem>();

            if (examination is IExamination)
            {
                var examinationRealType = examination.ExaminationSoftType;
                if (examinationRealType != null)
                {
                    var moduleInformation = examinationRealType.PlugInInfos as ModuleInformation;
                    if (moduleInformation != null)
                    {
                        object obj = moduleInformation.Data;
                        if (obj != null)
                        {
                            var exec = (ExecuteCommand)obj;
                        }

                        if (moduleInformation.Items != null)
                        {
                            foreach (ModuleItemInformation item in moduleInformation.Items)
                            {
                                var itemCaption = CaptionHelper.GetLocalizedText("Plugins", item.Caption);
                                var choiceActionItem = new ChoiceActionItem()
                                {
                                    Id = item.Id,
                                    Caption = string.IsNullOrEmpty(itemCaption) ? item.Caption: itemCaption,
                                    Data = item.Data,
                                    ImageName = item.ImageName,
                                };

                                choiceActionItems.Add(choiceActionItem);
                            }
                        }
                        else
                        {
                            var modeCaption = CaptionHelper.GetLocalizedText("Plugins", moduleInformation.Caption);
                            var mainChoiceActionItem = new ChoiceActionItem()
                            {
                                Id = moduleInformation.Id,
                                Caption = string.IsNullOrEmpty(modeCaption)  ? moduleInformation.Caption : modeCaption,
                                Data = moduleInformation.Data,
                                ImageName = moduleInformation.ImageName,
                            };
                            choiceActionItems.Add(mainChoiceActionItem);
                        }
                    }
                }
            }

            return choiceActionItems;
        }

        /// <summary>
        /// The chosen item's Data is unboxed as ExecuteCommand. Any failure, a bad Data value
        /// included, is rethrown as UserFriendlyException so that XAF shows it as a message.
        /// </summary>
        void OpenExaminationAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            try
            {
                var sesletedSession = (ExecuteCommand)e.SelectedChoiceActionItem.Data;
                OpenExamination(sesletedSession);
            }
            catch (Exception exception)
            {
                throw new UserFriendlyException(exception);
            }
        }

        /// <summary>
        /// Opens the view's current examination with the chosen command. ExecuteCommand.None does
        /// nothing. The NewSession flag is removed, so for example Input|NewSession runs as plain
        /// Input with sessionNew false. If the grid's focused view is a detail grid on a session
        /// row, that session's Id is passed; otherwise the session id stays empty.
        /// </summary>
        private void OpenExamination(ExecuteCommand cmd)
        {
            if (cmd == ExecuteCommand.None)
            {
                return;
            }

            if (cmd.HasFlag(ExecuteCommand.NewSession))
            {
                cmd &= ~ExecuteCommand.NewSession;
            }

            IExamination examination = View.CurrentObject as IExamination;
            string sessionId = "";
            var editor = this.View.Editor;
            if (editor != null)
            {
                var gridControl = editor.Control as GridControl;
                if (gridControl != null)
                {
                    var focusedView = gridControl.FocusedView as GridView;
                    if (focusedView != null)
                    {
                        int sessionIndex = focusedView.FocusedRowHandle;
                        object row = focusedView.GetRow(sessionIndex);
                        if (row != null)
                        {
                            var session = row as ExaminationSession;
                            if (session != null)
                            {
                                sessionId = session.Id;
                            }
                        }
                    }
                }
            }
            OpenExamination(cmd, examination, sessionId, false);
        }

        /// <summary>
        /// Runs the examination's module. Steps, in order: reject a null examination; apply the
        /// ambulatory checks; create and commit the new session; force Input for ClosedWithNoData;
        /// find the module; ask it for OnBeforeExecuted consent; build PatData; execute against the
        /// file. The new session is committed before the module starts, so it already exists in the
        /// database when the module runs.
        /// </summary>
        internal void OpenExamination(ExecuteCommand cmd, IExamination examination, string sessionId="", bool sessionNew = false)
        {
            if (examination == null)
            {
                throw new Exception("The examination is not found in the database.");
            }

            ExaminationMethodic methodic = examination.ExaminationMethodic;
            if (methodic != null && methodic.Code == AmbulatoryRecordingMethodicCode)
            {
                // For the ambulatory methodic, opening with neither a session id nor a new-session
                // request returns silently. For example, choosing from the open action while a
                // master row is focused does nothing.
                if (string.IsNullOrEmpty(sessionId) && sessionNew == false)
                {
                    return;
                }

                // A busy ambulatory examination gets a warning box and is not opened. For other
                // methodics, IsBusy is not checked here.
                if (examination.IsBusy)
                {
                    WinApplication.Messaging.Show("The examination is currently open", "DATAStudio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            ExaminationSession newSession = null;
            if (sessionNew)
            {
                newSession = ObjectSpace.CreateObject<ExaminationSession>();
                // The new session is tied to the examination through the shared ExaminationFile,
                // not through a direct examination reference.
                newSession.ExaminationFile = examination.ExaminationFile;
                ObjectSpace.CommitChanges();
            }

            // An examination closed with no data can only be resumed for input, so any requested
            // command, View included, becomes Input.
            if (examination.Status == ExaminationStatus.ClosedWithNoData)
            {
                cmd = ExecuteCommand.Input;
            }

            // The module is found by the soft type's id through the static module manager. A null
            // soft type throws here, before the null check on the module.
            IDynamicModule module = WindowsFormsModule.dynamicModuleManager.GetModuleByAssociationID(examination.ExaminationSoftType.ExaminationSoftTypeId);
            if (module == null)
            {
                throw new UserFriendlyException("An error occurred while getting IDynamicModule object.");
            }

            try
            {            
                // OnBeforeExecuted must return a boxed bool. false cancels the open with no
                // message, and a non-bool result or an exception becomes a UserFriendlyException.
                if (!(bool)module.DoVerb(VerboseCommand.OnBeforeExecuted, new object[] { cmd }))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }

            // SessionNew and SessionId are passed to the module through PatData.ExaminationData.
            // An empty sessionId leaves SessionId as ExaminationHelper set it.
            PatData patData = TaldaNor.Module.DC.ExaminationHelper.GetPatDataFromExamination(examination, null, null, "");
            if (sessionNew)
            {
                patData.ExaminationData.SessionNew = true;
            }
            if (!string.IsNullOrEmpty(sessionId))
            {
                patData.ExaminationData.SessionId = sessionId;
            }

            string examFileName = examination.ExaminationFile.RealFileName;
            // The examination's key is cast to Guid, so this path requires a Guid-keyed persistent
            // class; any other key type throws InvalidCastException.
            Guid guid = (Guid)ObjectSpace.GetKeyValue(examination);
            if (File.Exists(examFileName))
            {
                FileInfo fi = new FileInfo(examFileName);
                if (fi.Length > 0)
                {
                    try
                    {            
                        // If the module fails to start, the examination is committed as no longer
                        // busy with status InputSuspended, so it stays usable. The user then sees
                        // the localized missing-executable message, whatever the original
                        // exception was.
                        module.Execute(cmd, guid, examFileName, new object[] { patData });
                    }
                    catch (Exception ex)
                    {
                        Tracing.Tracer.LogError(ex);
                        examination.IsBusy = false;
                        examination.Status = ExaminationStatus.InputSuspended;
                        ObjectSpace.CommitChanges();
                        string text = CaptionHelper.GetLocalizedText(LocalizationGroupId, "TheExecutableFileOfRequestedApplicationWasNotFound");
                        throw new UserFriendlyException(text);
                    }
                }
                else
                {
                    // A zero-length file is started only for the two listed methodic codes, and
                    // always with NewSession whatever cmd was. For other methodics an empty file
                    // opens nothing and shows no message.
                    ExaminationMethodic fileMethodic = examination.ExaminationMethodic;
                    if (fileMethodic != null && (fileMethodic.Code == RecordingInputMethodicCode || fileMethodic.Code == AmbulatoryRecordingMethodicCode))
                    {
                        module.Execute(ExecuteCommand.NewSession, guid, examFileName, new object[] { patData });                    
                    }
                }

            }
            else
            {
                throw new UserFriendlyException("Examination file does not exist!");
            }

        }

        private void __processCurrentObjectController_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            if (View.Id == "IExamination_CompactListView" || View.Id == "IExamination_ListView")
            {

                e.Handled = true;
                try
                {
                    DoOpen();
                }
                catch (Exception exception)
                {
                    throw new UserFriendlyException(exception);
                }
            }
            
        }

        /// <summary>
        /// Marking every selected item as handled stops XAF's default open of the object.
        /// Double-clicks are handled by gridView_DoubleClick instead.
        /// </summary>
        void processCurrentObjectController_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            e.Handled = true;

        }
        

        /// <summary>
        /// Runs the open action in code when it is both active and enabled. If data is given and
        /// lacks the View flag, the item compared equal to data is chosen. Otherwise the first item
        /// with the View flag is chosen, or failing that the first item. Example: choices [Input,
        /// View] and no data gives View; choices [Input] alone gives Input. With no items nothing
        /// runs.
        /// </summary>
        public void DoOpen(object data = null)
        {
            var openAction = Actions[OpenExaminationActionId] as SingleChoiceAction;
            if (openAction != null && openAction.Active.ResultValue && openAction.Enabled.ResultValue)
            {
                var item = openAction.Items;
                ChoiceActionItem choose = null;
                if ((data != null) && !((ExecuteCommand)data).HasFlag(ExecuteCommand.View))
                {
                    choose = item.FirstOrDefault(i => i.Data == data);
                }
                else
                {
                    choose = item.FirstOrDefault(i => ((ExecuteCommand)i.Data).HasFlag(ExecuteCommand.View)) ?? item.FirstOrDefault();
                }
                if (choose != null)
                {
                    openAction.DoExecute(choose);
                }
            }
        }

        /// <summary>
        /// Uses XAF's standard show-object helper, so the examination opens in the detail view and
        /// window that ShowViewParameters describe, just as default processing would.
        /// </summary>
        private void EditExaminationAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                ListViewProcessCurrentObjectController.ShowObject(View.CurrentObject as object,
                    e.ShowViewParameters, Application, Frame, View);
            }
            catch (Exception exception)
            {
                throw new UserFriendlyException(exception);
            }
        }

        /// <summary>
        /// Deletes all selected examinations in one commit. In the compact list view it then
        /// refreshes the patients panel, so patient rows reflect the removed examinations.
        /// </summary>
        void DeleteExaminationAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                var SelectedObjects = View.SelectedObjects;
                if (SelectedObjects != null)
                {
                    ObjectSpace.Delete(SelectedObjects);
                    ObjectSpace.CommitChanges();
                    UpdatePatientView();
                }
            }
            catch (Exception exception)
            {
                throw new UserFriendlyException(exception);
            }
        }

        /// <summary>
        /// Wraps the export so that any error, apart from those already handled inside
        /// ExportExamination, reaches the user as a UserFriendlyException.
        /// </summary>
        private void ExportExaminationAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                ExportExamination();
            }
            catch (Exception exception)
            {
                throw new UserFriendlyException(exception);
            }
        }

        /// <summary>
        /// Exports the current examination to a new folder. It collects the examination file,
        /// linked media and existing conclusion files. If registry paths are present, it also
        /// measures the viewer program and its configuration folders. The options dialog then
        /// decides whether to include the viewer and videos, and the copy runs on a task behind a
        /// progress form.
        /// </summary>
        private void ExportExamination()
        {
            var current = View.CurrentObject as IExamination;
            if (current == null)
            {
                return;
            }

            var ef = current.ExaminationFile;
            if (ef == null)
            {
                return;
            }

            // Conclusion files are kept only if their path is set and the file exists. Media files
            // are listed as ExaminationHelper returns them and are checked for existence only when
            // sizing.
            FileInfo examinationFileInfo = new FileInfo(ef.RealFileName);
            List<FileInfo> mediaFileInfo = ExaminationHelper.GetLinkedMeidaFiles(current);
            List<FileInfo> conclusionFiles = new List<FileInfo>();
            var eefiles = current.Files.OfType<ConclusionFile>();
            if (eefiles != null)
            {
                foreach (ConclusionFile eef in eefiles)
                {
                    var fname = eef.RealFileName;
                    if (fname != null)
                    {
                        var fi = new FileInfo(fname);
                        if (fi.Exists)
                        {
                            conclusionFiles.Add(fi);
                        }
                    }
                }
            }

            // Only files that exist add to the total. Media size is kept separate so it can be
            // taken off the total when the user excludes videos.
            long totalSize = 0;

            if (examinationFileInfo.Exists)
            {
                totalSize += examinationFileInfo.Length;
            }
            long mediaFilesSize = 0;
            foreach (FileInfo fi in mediaFileInfo)
            {
                if (fi.Exists)
                    mediaFilesSize += fi.Length;
            }
            totalSize += mediaFilesSize;

            foreach (FileInfo fi in conclusionFiles)
            {
                if (fi.Exists)
                {
                    totalSize += fi.Length;
                }
            }

            DirectoryInfo viewProgDir = null;
            DirectoryInfo mtkDir = null;

            DirectoryInfo eegViewConfigDir = null; 
            DirectoryInfo montagesDir = null;
            DirectoryInfo matrixesDir = null;
            DirectoryInfo scalesDir = null;
            DirectoryInfo trendsDir = null;

            FileInfo launcherExeInfo = null;
            FileInfo launchLuaInfo = null;
            FileInfo dotNetFx45Info = null;
            FileInfo dxWebSetupExe = null;

            // Becomes true only when the viewer program folder exists and holds at least one file,
            // and the viewer base folder holds the launcher, the launch script and the framework
            // installer. The web setup installer is optional.
            bool allowUseViewer = false;
            
            long viewProgramsSize = 0;
            // The key is read from the local machine hive. If it is missing, OpenSubKey returns
            // null: using accepts a null resource, the measuring block is skipped, viewer size
            // stays 0 and the viewer option is not allowed.
            RegistryKey dataStudioKey = Registry.LocalMachine.OpenSubKey(@"Software\Ralvidor\Path");
            using (dataStudioKey)
            if (dataStudioKey != null)
            {
                // Recursive file lister used for sizing. A folder that denies access adds nothing
                // from the failing call, while sibling folders are still listed, so sizes can be
                // lower than the real folder contents.
                Func<DirectoryInfo, IEnumerable<FileInfo>> dirFiles = null;
                dirFiles = (DirectoryInfo dirInfo) =>
                {
                    var files = new List<FileInfo>();
                    try
                    {
                        files.AddRange(dirInfo.GetFiles());
                        foreach (var subDirInfo in dirInfo.GetDirectories())
                        {
                            files.AddRange(dirFiles(subDirInfo));
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        //ignore, это системная папка, доступ закрыт
                    }
                    return files;
                };


                var viewProgPath = dataStudioKey.GetValue("EEGViewPath");
                if (viewProgPath != null)
                {
                    string viewProgDirPath = viewProgPath.ToString();
                    viewProgDir = new DirectoryInfo(viewProgDirPath);

                    if (viewProgDir.Exists)
                    {
                        var viewProgFiles = dirFiles(viewProgDir);
                        // The configuration folders and launcher files are examined only when the
                        // viewer folder has files. Otherwise their DirectoryInfo fields stay null
                        // and allowUseViewer stays false.
                        if (viewProgFiles.Count() > 0)
                        {
                            var viewProgFilesSize = viewProgFiles.Sum(f => f.Length);
                            viewProgramsSize += viewProgFilesSize;


                            // Configuration folders are found under the machine-wide common
                            // application data folder. EEGView\Config sits below the same base
                            // path that holds the launcher files.
                            string commonAppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                            string EEGStudioBasePath = Path.Combine(commonAppData, @"Ralvidor\EEG Studio\EEGView");

                            eegViewConfigDir = new DirectoryInfo(Path.Combine(EEGStudioBasePath, "Config"));
                            if (eegViewConfigDir.Exists)
                            {
                                var eegViewConfigFiles = dirFiles(eegViewConfigDir);

                                var eegViewConfigFilesSize = eegViewConfigFiles.Sum(f => f.Length);
                                viewProgramsSize += eegViewConfigFilesSize;
                            }

                            string appData = Path.Combine(commonAppData, @"Ralvidor\EEG Studio");
                            montagesDir = new DirectoryInfo(Path.Combine(appData, "Montages"));
                            if (montagesDir.Exists)
                            {
                                var montagesFiles = dirFiles(montagesDir);

                                var montagesFilesSize = montagesFiles.Sum(f => f.Length);
                                viewProgramsSize += montagesFilesSize;
                            }

                            matrixesDir = new DirectoryInfo(Path.Combine(appData, "Matrixes"));
                            if (matrixesDir.Exists)
                            {
                                var matrixesFiles = dirFiles(matrixesDir);

                                var matrixesFilesSize = matrixesFiles.Sum(f => f.Length);
                                viewProgramsSize += matrixesFilesSize;
                            }

                            scalesDir = new DirectoryInfo(Path.Combine(appData, "Scales"));
                            if (scalesDir.Exists)
                            {
                                var scalesFiles = dirFiles(scalesDir);

                                var scalesFilesSize = scalesFiles.Sum(f => f.Length);
                                viewProgramsSize += scalesFilesSize;
                            }

                            trendsDir = new DirectoryInfo(Path.Combine(appData, "Trends"));
                            if (trendsDir.Exists)
                            {
                                var trendFiles = dirFiles(trendsDir);

                                var trendsFilesSize = trendFiles.Sum(f => f.Length);
                                viewProgramsSize += trendsFilesSize;
                            }

                            launcherExeInfo = new FileInfo(Path.Combine(EEGStudioBasePath, "launcher.exe"));
                            launchLuaInfo = new FileInfo(Path.Combine(EEGStudioBasePath, "launch.lua"));
                            dotNetFx45Info = new FileInfo(Path.Combine(EEGStudioBasePath, "dotNetFx45_Full_x86_x64.exe"));
                            dxWebSetupExe = new FileInfo(Path.Combine(EEGStudioBasePath, "dxwebsetup.exe"));

                            if (Directory.Exists(EEGStudioBasePath)
                                && launcherExeInfo.Exists
                                && launchLuaInfo.Exists
                                && dotNetFx45Info.Exists)
                            {
                                viewProgramsSize += launcherExeInfo.Length;
                                viewProgramsSize += launchLuaInfo.Length;
                                viewProgramsSize += dotNetFx45Info.Length;

                                if (dxWebSetupExe.Exists)
                                {
                                    viewProgramsSize += dxWebSetupExe.Length;
                                }

                                allowUseViewer = true;
                            }
                        }
                    }
                }

                // The media toolkit folder is measured whenever the registry value exists, even
                // when the viewer is not allowed. Its size is part of viewProgramsSize, and it is
                // copied only with the viewer.
                if (dataStudioKey.GetValueNames().Contains("MediaToolkitPath"))
                {
                    var mtkPath = dataStudioKey.GetValue("MediaToolkitPath");
                    if (mtkPath != null)
                    {
                        string mtkDirPath = mtkPath.ToString();
                        mtkDir = new DirectoryInfo(mtkDirPath);

                        if (mtkDir.Exists)
                        {
                            var mtkFiles = dirFiles(mtkDir);
                            var mtkFilesSize = mtkFiles.Sum(f => f.Length);
                            viewProgramsSize += mtkFilesSize;
                        }
                    }
                }
            }

            // The dialog receives the viewer size, the examination total and the media size so it
            // can show them. allowUseViewer controls whether it offers the viewer option.
            using (ExportExaminationDialog dialog = new ExportExaminationDialog(viewProgramsSize, totalSize, mediaFilesSize, allowUseViewer))
            {
                var dialogResult = dialog.ShowDialog();
                if (dialogResult != DialogResult.OK)
                {
                    return;
                }
                bool useViewer = dialog.UseEEGViewer;
                bool excludeVideos = dialog.ExcludeVideoFiles;

                string savePath2 = dialog.SelectedPath;

                // The output folder is named after the examination's Moniker. Existing names get
                // the suffix " _1", " _2" and so on: if "X" and "X _1" both exist, the export goes
                // to "X _2".
                var outPathName = current.Moniker;

                string sourceDir = Path.Combine(savePath2, outPathName);
                string outputDir = sourceDir;
                int count = 0;
                while (Directory.Exists(outputDir))
                {
                    count++;
                    outputDir = sourceDir + " _" + count;
                }

                Directory.CreateDirectory(outputDir);


                // Examination files go straight into the output folder, or into its EEG subfolder
                // when the viewer is included, so the viewer files and the data stay apart.
                string eegp = outputDir;
                if (useViewer)
                {
                    // The total is adjusted to the bytes that will really be copied, so that the
                    // percentage and the remaining time reach 100% at the end.
                    totalSize += viewProgramsSize;

                    eegp = Path.Combine(outputDir, "EEG");
                    if (!Directory.Exists(eegp))
                    {
                        Directory.CreateDirectory(eegp);
                    }
                }

                if (excludeVideos)
                {
                    totalSize -= mediaFilesSize;
                }

                ProgressForm progress = new ProgressForm()
                {
                    Title = LocalizedText_CopyingFiles,
                    Message = "",
                    ControlBox = true
                };

                // Cancelling the token stops copying at the next block or folder check and marks
                // the task as canceled.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                CancellationToken cancellationToken = cancellationTokenSource.Token;
                Action cancelTask = () =>
                {
                    if (cancellationTokenSource != null)
                    {
                        cancellationTokenSource.Cancel();
                    }
                };

                long totalCopy = 0;
                int percent = 0;
                string file = "";

                
                // Called after each copied block with its byte count. Percent is totalCopy * 100 /
                // totalSize, truncated; for example 2,560 of 10,240 bytes gives 25. The bar and
                // title update only when the percent changes, and the message only when the source
                // file changes. DoEvents lets the form process pending messages between blocks.
                Action<long, string> progressReporter = (long bytesCopy, string copiedFile) =>
                {
                    totalCopy += (long)bytesCopy;
                    int newPercent = (int)((totalCopy) * 100.0 / totalSize);
                    if (newPercent != percent)
                    {
                        percent = newPercent;
                        progress.ProgressChanged(percent);
                        progress.Title = percent + "% " + LocalizedText_CopyingFiles;

                    }

                    if (file != copiedFile)
                    {
                        file = copiedFile;
                        progress.Message = file;
                        progress.ProgressChanged(percent);
                    }


                    System.Windows.Forms.Application.DoEvents();  
                };
                
                // Ticks every 500 ms to estimate time left. lastSpeed is the average rate since
                // the first tick. avgSpeed smooths it as 0.025 * last + 0.975 * previous. Example:
                // previous 4 MB/s and last 5 MB/s give 4.025 MB/s; with 100 MB left that is about
                // 24.8 s, shown as 00:00:25. Estimates over 12 hours, and the first tick (speed
                // 0), show the unknown-time text.
                System.Timers.Timer timer = new System.Timers.Timer(500);
                double smooth = 0.025d;
                double time = 0, avgSpeed = Double.NaN, lastSpeed = 0;

                var totalSizeStr = CommonProc.GetSizeString((ulong)totalSize);
                string progressStr = string.Format(LocalizedText_RemainingTimeMask_0, LocalizedText_TimeUnknown);
                var copyProgressStr = string.Format(LocalizedText_TotalCopiedMask_0_1, 0, totalSizeStr);
                copyProgressStr += " " + progressStr;
                progress.Description = copyProgressStr;

                DateTime firstTime = DateTime.MinValue;
                timer.Elapsed += new ElapsedEventHandler((object o, ElapsedEventArgs a) =>
                {
                    // The first tick only records the start time. Its elapsed time is 0, so no
                    // speed is computed until the second tick.
                    if (firstTime == DateTime.MinValue)
                    {
                        firstTime = a.SignalTime;
                    }
                    time = (a.SignalTime - firstTime).TotalSeconds;
                    if (time > 0)
                    {
                        lastSpeed = totalCopy / time;
                    }
                    if (double.IsNaN(avgSpeed))
                    {
                        avgSpeed = lastSpeed;
                    }

                    avgSpeed = smooth * lastSpeed + (1 - smooth) * avgSpeed;
                    long remain = totalSize - totalCopy;
                    TimeSpan remainedTime = TimeSpan.MinValue;
                    if (avgSpeed > 0)
                    {
                        TimeSpan num30 = TimeSpan.FromSeconds(remain / avgSpeed);

                        remainedTime = TimeSpan.FromSeconds(Math.Round(num30.TotalSeconds));
                    }
                    string timeLeftStr = LocalizedText_TimeUnknown;
                    if (remainedTime > TimeSpan.MinValue && remainedTime <= TimeSpan.FromHours(12.0))
                    {
                        timeLeftStr = remainedTime.ToString();
                    }
                    string progressStr2 = string.Format(LocalizedText_RemainingTimeMask_0, timeLeftStr);

                    string copiedStr = CommonProc.GetSizeString((ulong)totalCopy);

                    copyProgressStr = string.Format(LocalizedText_TotalCopiedMask_0_1, copiedStr, totalSizeStr);
                    string progressTime = copyProgressStr;
                    if (!string.IsNullOrEmpty(progressStr2))
                    {
                        progressTime += " " + progressStr2;
                    }
                    progress.Description = progressTime;
                });


                // Copies one file in 1024-byte blocks, creating the target folder first. The
                // source is opened with FileShare.ReadWrite so that files open elsewhere can still
                // be read. An IOException on opening offers Retry or Cancel, and Cancel throws
                // OperationCanceledException, which the code after the dialog treats as a
                // cancellation. CreateNew makes the copy fail if the target file already exists.
                Action<string, string> copyFile = (string src, string dest) =>
                {
                    string destDir = Path.GetDirectoryName(dest);

                    if (!Directory.Exists(destDir))
                    {
                        Directory.CreateDirectory(destDir);
                    }

                    Stream srcStream = null, destStream = null;
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                srcStream = File.Open(src, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                                break;
                            }
                            catch (IOException ex)
                            {
                                DialogResult result = MessageBox.Show(ex.Message, Application.Title, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand);
                                if (result == DialogResult.Cancel)
                                    throw new OperationCanceledException();
                            }
                        }

                        destStream = File.Open(dest, FileMode.CreateNew, FileAccess.Write);
                        var buffer = new byte[1024];
                        var read = 0;
                        while ((read = srcStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Cancellation is checked before writing each block, so a cancel
                            // request stops a large file mid-copy.
                            cancellationToken.ThrowIfCancellationRequested();
                            destStream.Write(buffer, 0, read);
                            progressReporter(read, src);
                        }
                    }
                    finally
                    {
                        if (srcStream != null)
                            srcStream.Close();
                        if (destStream != null)
                            destStream.Close();
                    }
                };

                List<DirectoryInfo> createdDirs = new List<DirectoryInfo>();

                Action<DirectoryInfo, DirectoryInfo> copyAll = null;
                // Recursive folder copy: creates the target, copies the files, then recurses into
                // each subfolder. A cancellation check runs at the start of each folder.
                copyAll = (DirectoryInfo src, DirectoryInfo dest) =>
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    Directory.CreateDirectory(dest.FullName);
                    createdDirs.Add(dest);

                    // Copy each file into the new directory.
                    FileInfo[] files = src.GetFiles();
                    foreach (FileInfo fi in files)
                    {
                        string srcFile = fi.FullName;
                        string destFile = Path.Combine(dest.FullName, fi.Name);
                        copyFile(srcFile, destFile);
                    }

                    // Copy each subdirectory using recursion.
                    DirectoryInfo[] subDirs = src.GetDirectories();
                    foreach (DirectoryInfo subDir in subDirs)
                    {
                        DirectoryInfo nextTargetSubDir = dest.CreateSubdirectory(subDir.Name);
                        copyAll(subDir, nextTargetSubDir);
                    }
                };

                // The copy layout with the viewer is: the launcher in the output root; the launch
                // script in Program; the installers in Program\Redist; the viewer program in
                // Program\Files; the media toolkit in Files\Media; the configuration in
                // Files\Config; and Montages, Matrixes, Scales and Trends under Config. After
                // that, the examination and conclusion files go to eegp, and media go to a
                // subfolder named after the examination file without its extension.
                var exportTask = new Task(() =>
                {
                    timer.Start();

                    if (useViewer)
                    {
                        string programDir = Path.Combine(outputDir, "Program");
                        string filesDir = Path.Combine(programDir, "Files");
                        string redistDir = Path.Combine(programDir, "Redist");

                        string mediaDir = Path.Combine(filesDir, "Media");

                        string configDir = Path.Combine(filesDir, "Config");
                        string montagesTargetDir = Path.Combine(configDir, "Montages");
                        string matrixesTargetDir = Path.Combine(configDir, "Matrixes");
                        string scalesTargetDir = Path.Combine(configDir, "Scales");
                        string trendsTargetDir = Path.Combine(configDir, "Trends");

                        copyFile(launcherExeInfo.FullName, Path.Combine(outputDir, launcherExeInfo.Name));
                        copyFile(launchLuaInfo.FullName, Path.Combine(programDir, launchLuaInfo.Name));
                        copyFile(dotNetFx45Info.FullName, Path.Combine(redistDir, dotNetFx45Info.Name));
                        if (dxWebSetupExe.Exists)
                        {
                            copyFile(dxWebSetupExe.FullName, Path.Combine(redistDir, dxWebSetupExe.Name));
                        }

                        copyAll(viewProgDir, new DirectoryInfo(filesDir));

                        if (mtkDir != null && mtkDir.Exists)
                        {
                            copyAll(mtkDir, new DirectoryInfo(mediaDir));
                        }

                        // These folder objects were set whenever allowUseViewer became true, since
                        // that requires the sizing pass that assigns them.
                        if (eegViewConfigDir.Exists)
                        {
                            copyAll(eegViewConfigDir, new DirectoryInfo(configDir));
                        }

                        if (montagesDir.Exists)
                        {
                            copyAll(montagesDir, new DirectoryInfo(montagesTargetDir));
                        }
                        if (matrixesDir.Exists)
                        {
                            copyAll(matrixesDir, new DirectoryInfo(matrixesTargetDir));
                        }
                        if (scalesDir.Exists)
                        {
                            copyAll(scalesDir, new DirectoryInfo(scalesTargetDir));
                        }
                        if (trendsDir.Exists)
                        {
                            copyAll(trendsDir, new DirectoryInfo(trendsTargetDir));
                        }
                    }

                    string examinationFileName = examinationFileInfo.Name;
                    string examinationFileDst = Path.Combine(eegp, examinationFileName);
                    copyFile(examinationFileInfo.FullName, examinationFileDst);

                    foreach (FileInfo fi in conclusionFiles)
                    {
                        if (fi.Exists)
                        {
                            string conclusionFileName = fi.Name;
                            string conclusionFileDst = Path.Combine(eegp, conclusionFileName);
                            copyFile(fi.FullName, conclusionFileDst);
                        }
                    }

                    // Media are copied last, into a folder named after the examination file; for
                    // example, exam.dat gets its media in an exam folder beside it.
                    if (!excludeVideos && mediaFileInfo != null && mediaFileInfo.Count > 0)
                    {
                        string examinationFileSubDir = Path.Combine(eegp, Path.GetFileNameWithoutExtension(examinationFileDst));
                        if (!Directory.Exists(examinationFileSubDir))
                        {
                            Directory.CreateDirectory(examinationFileSubDir);
                        }

                        foreach (FileInfo fi in mediaFileInfo)
                        {
                            copyFile(fi.FullName, Path.Combine(examinationFileSubDir, fi.Name));
                        }
                    }
                }, cancellationToken);

                // Runs on the UI synchronization context after the task ends, whether it
                // succeeded, failed or was canceled. It stops the timer and closes the progress
                // form, which ends ShowDialog below.
                exportTask.ContinueWith((t2) =>
                   {
                       if (timer != null)
                       {
                           timer.Dispose();
                       }

                       if (progress != null)
                       {
                           progress.Close();
                       }
                   },
                   TaskScheduler.FromCurrentSynchronizationContext());

                // The task starts only once the form is visible, so the Close in the continuation
                // always finds a shown dialog.
                progress.Shown += (o, a) => exportTask.Start();

                progress.CancelButtonClick += (o, a) =>
                {
                    cancelTask();
                    
                };

                // While the task runs, closing the form is refused and turned into a cancellation.
                // After the task ends its status is no longer Running, so the continuation's Close
                // goes through.
                progress.FormClosing += (o, a) =>
                {
                    if (exportTask.Status == TaskStatus.Running)
                    {
                        a.Cancel = true;
                        cancelTask();
                    }
                };
                
                // ShowDialog blocks until the continuation closes the form, so the task has
                // finished by the time the result is checked.
                progress.ShowDialog();
                progress.Dispose();

                // On failure or cancellation, the innermost exception is found. A cancellation,
                // whether from the token or from the Retry/Cancel box, falls through to deleting
                // the output folder. Any other error is rethrown to the user at once, before that
                // cleanup. Errors while deleting are only logged.
                if (exportTask.IsCanceled || exportTask.IsFaulted)
                {
                    Func<Exception, Exception> getInnerException = null;
                    getInnerException = (Exception ex) => ex.InnerException != null ? getInnerException(ex.InnerException) : ex;

                    if (exportTask.Exception != null)
                    {
                        var exportException = getInnerException(exportTask.Exception);
                        
                        
                        if (!(exportException is OperationCanceledException))
                        {
                            throw new UserFriendlyException(exportException);
                        }

                    }
                    try
                    {
                        if (Directory.Exists(outputDir))
                        {
                            Directory.Delete(outputDir, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracing.Tracer.LogError(ex);
                    }

                }
                else
                {
                    // After a successful export, starting the folder path opens it in the Windows
                    // shell.
                    Process.Start(outputDir);
                }
            }
        }


        /// <summary>
        /// Opens the ambulatory manager through the main window's controller. When
        /// ShowAmbulatoryManager returns true, the main window's examination and patient panels are
        /// refreshed.
        /// </summary>
        private void ambulatoryRecordingsManagmentAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var controller = ((Frame)Application.MainWindow).GetController<AmbulatoryRecordingManagmentController>();
            if (controller != null)
            {
                if (controller.ShowAmbulatoryManager())
                {
                    UpdateMainWindow();
                }
            }
        }

        /// <summary>
        /// Only in the compact list view, which sits inside the main window's dashboard, does this
        /// refresh the dashboard item with id "wsPatients". The cast requires the main window's
        /// view to be a DashboardView.
        /// </summary>
        private void UpdatePatientView()
        {
            if (View.Id == "IExamination_CompactListView")
            {
                var viewItems = ((DashboardView)((Frame)Application.MainWindow).View).Items;
                if (viewItems != null)
                {
                    DashboardViewItem patientsView = viewItems.OfType<DashboardViewItem>().FirstOrDefault(
                        i => i.Id == "wsPatients"
                        );
                    if (patientsView != null)
                    {
                        patientsView.InnerView.ObjectSpace.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// In the workspace or compact view, refreshes the examinations dashboard item. It
        /// re-fetches the previously current object from the refreshed object space, so the
        /// selection survives the reload. It then refreshes the patients item. In the full list
        /// view, only this view's object space is refreshed.
        /// </summary>
        private void UpdateMainWindow()
        {
            if (base.Frame.View.Id == "Workspace" || base.Frame.View.Id == "IExamination_CompactListView")
            {
                var viewItems = ((DashboardView)((Frame)Application.MainWindow).View).Items;
                if (viewItems != null)
                {
                    DashboardViewItem examView = viewItems.OfType<DashboardViewItem>().FirstOrDefault(
                        i => i.Id == "wsExaminations"
                        );
                    if (examView != null)
                    {
                        object current = examView.CurrentObject;
                        var osx = examView.InnerView.ObjectSpace;
                        osx.Refresh();
                        examView.CurrentObject = osx.GetObject(current);
                    }

                    DashboardViewItem patientsView = viewItems.OfType<DashboardViewItem>().FirstOrDefault(
                        i => i.Id == "wsPatients"
                        );
                    if (patientsView != null)
                    {
                        patientsView.InnerView.ObjectSpace.Refresh();
                    }
                }
            }
            else if (base.Frame.View.Id == "IExamination_ListView")
            {
                View.ObjectSpace.Refresh();
            }
        }

        private void appearanceController_CustomApplyAppearance(object sender, ApplyAppearanceEventArgs e)
        {
            if (e.ItemName == "Status")
            {
                e.AppearanceObject.BackColor = Color.Red;
            }
            if (e.ContextObjects.Length > 0 && View.SelectedObjects.Contains(e.ContextObjects[0]))
            {
                var examination = e.ContextObjects[0] as IExamination;
                if (examination != null)
                {
                    bool isBusy = examination.IsBusy;

                    if (isBusy)
                    {
                        e.AppearanceObject.BackColor = Color.Lavender;
                        e.AppearanceObject.FontColor = Color.Black;
                    }

                    bool IsEmptyOrCorrupted = examination.IsEmptyOrCorrupted;
                    if (IsEmptyOrCorrupted)
                    {
                        e.AppearanceObject.FontStyle = FontStyle.Strikeout;
                    }

                    ExaminationStatus status = examination.Status;
                    if (e.ItemName == "Status")
                    {
                        if (status == ExaminationStatus.NotAnalysed || status == ExaminationStatus.AnalysisPlanned)
                        {
                            e.AppearanceObject.FontStyle = FontStyle.Bold;
                        }
                        else
                        {
                            if (status == ExaminationStatus.Ambulatory)
                            {
                                e.AppearanceObject.FontStyle = FontStyle.Italic;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the component container before base disposal. The actions created with
        /// Container are owned by the controller itself.
        /// </summary>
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
            TargetObjectType = typeof(IExamination);
        }
    }
}
