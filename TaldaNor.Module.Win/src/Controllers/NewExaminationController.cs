/*
 * Offers a choice action on the compact examination list. The action lists the stored examination
 * methods. When one is picked, it creates an examination for the patient whose key is in the
 * view's Tag, prepares the examination's conclusion and data files, and hands the data file to the
 * method's dynamic module. RefreshAction fills the item list on activation, and
 * View_CurrentObjectChanged rebuilds it whenever the selected row changes. The rebuilt list adds
 * two sub-items under a method item with Method.Code 262145, but only when the selected
 * examination has that code too. NewExaminationAction_Execute reads an item's Id as the soft type
 * key and its Data as the MethodsAndPrograms key; for a sub-item it takes both from the parent and
 * keeps the sub-item's Data as a branch marker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using TaldaNor.Module.DC;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Common.Tools;
using Nostrum.XDynamicModule;
using DevExpress.ExpressApp.Security;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using Nostrum;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Module.Win.Controllers
{
    /// <summary>
    /// Создает новое обследование и запускает обследование по выбранному методу
    /// </summary>
    public class NewExaminationController : ViewController<DevExpress.ExpressApp.ListView>
    {
        /// <summary>
        /// Started at the beginning of every execution and stopped only after a successful run
        /// reaches the end.
        /// </summary>
        private Stopwatch sw = new Stopwatch();

        public const string NewExaminationActionId = "NewExaminationAction";
        public const string NewExaminationActionCaption = "Available examination methods";
        public const string NewExaminationActionImage = "Action_SingleChoiceAction";
        /// <summary>
        /// Keys into the action's Enabled and Active boolean lists. The action is enabled or
        /// visible only while every entry in the respective list is true.
        /// </summary>
        public const string HasPatientCondition = "HasPatient";
        public const string SecurityCondition = "Security";
        /// <summary>
        /// Group under which the sub-item captions and the launch error text are looked up for
        /// localization.
        /// </summary>
        public const string LocalizationGroupId = "NewExaminationController";

        private SingleChoiceAction newExaminationAction;
        private IContainer components;

        /// <summary>
        /// The action is created and registered first; TargetObjectType then limits the controller
        /// to list views of IExamination.
        /// </summary>
        public NewExaminationController()
        {
            InitializeComponent();

            CreateActions();
            RegisterActions(components);

            TargetObjectType = typeof(IExamination);
        }

        private void CreateActions()
        {
            this.newExaminationAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.Container);

            this.newExaminationAction.Id = NewExaminationActionId;
            this.newExaminationAction.Caption = NewExaminationActionCaption;
            this.newExaminationAction.ImageName = NewExaminationActionImage;
            this.newExaminationAction.Category = "Edit";
            this.newExaminationAction.ToolTip = "";
            this.newExaminationAction.TargetObjectType = typeof(IExamination);
            this.newExaminationAction.PaintStyle = ActionItemPaintStyle.Image;
            this.newExaminationAction.TargetViewType = ViewType.ListView;
            // Choosing an item raises Execute as an operation; no selected value is kept on the
            // action.
            this.newExaminationAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            // Restricts the action to the compact examination list view only.
            this.newExaminationAction.TargetViewId = "IExamination_CompactListView";
            newExaminationAction.ShowItemsOnClick = true;
            // The single choice action is configured to show an item list on a mouse click
            newExaminationAction.Items.Clear();
            // Starts disabled: the HasPatient entry stays false until a caller sets it true
            // through EnableActions.
            newExaminationAction.Enabled.SetItemValue(HasPatientCondition, false);
            // Create permission on IExamination is checked once, when the controller is
            // constructed; without it the action is hidden.
            newExaminationAction.Active.SetItemValue(SecurityCondition, SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(IExamination), null, null, "Create")));
            newExaminationAction.Execute += new SingleChoiceActionExecuteEventHandler(NewExaminationAction_Execute);
            Actions.Add(newExaminationAction);
        }

        protected override void OnActivated()
        {
            // Items are filled before subscribing, so a list exists even if the current object
            // never changes.
            RefreshAction();
            View.CurrentObjectChanged += View_CurrentObjectChanged;
            base.OnActivated();
        }

        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= View_CurrentObjectChanged;
            base.OnDeactivated();
        }

        /// <summary>
        /// Changes only actions whose Enabled list already holds the key, so an unknown key never
        /// adds a new entry. For example, EnableActions("HasPatient", true) enables this action,
        /// while EnableActions("Other", false) changes nothing.
        /// </summary>
        public void EnableActions(string key, bool val)
        {
            foreach (var a in Actions)
            {
                if (a.Enabled.Contains(key))
                {
                    a.Enabled.SetItemValue(key, val);
                }
            }
        }

        void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            var exam = View.CurrentObject as IExamination;
            // Set to true only when the selected row is an examination whose method has code
            // 262145; a null examination or method leaves it false.
            bool isActive = false;
            if (exam != null)
            {
                var method = exam.ExaminationMethodic;
                if (method != null)
                {
                    if (method.Code == 262145)
                    {
                        isActive = true;
                    }
                }
            }

            // A short-lived object space; the items built below keep only ids, names, Guids and
            // strings, not the objects, so disposing it at the end of the block does not affect
            // them.
            using (var methodsSpace = Application.CreateObjectSpace())
            {
            var methods = methodsSpace.GetObjects<MethodsAndPrograms>();
            if (methods == null)
                return;

            // Cleared before rebuilding so items do not pile up across selection changes.
            this.newExaminationAction.Items.Clear();
            foreach (var m in methods)
            {
                var st = m.SoftType;
                if (st != null)
                {
                    // A method whose soft type is null, or whose PlugInInfos is not a
                    // ModuleInformation, gets no item at all.
                    ModuleInformation moduleinfo = st.PlugInInfos as ModuleInformation;
                    if (moduleinfo != null)
                    {
                        var infos = moduleinfo.Items;
                        if (infos != null)
                        {
                            var method = m.Method;
                            // A grouped item is built only when both the listed method and the
                            // selected examination have code 262145; any other case gets the same
                            // plain item as RefreshAction.
                            if (method != null && method.Code == 262145 && isActive != false)
                            {
                                // The first info flagged InitModuleInstance supplies the image. If
                                // there is none, the image is "unknown" and Data is Guid.Empty,
                                // and Execute then does nothing for this item.
                                var mi = infos.FirstOrDefault(i => i.Data.HasFlag(ExecuteCommand.InitModuleInstance));
                                var ci = new ChoiceActionItem()
                                {
                                    Id = st.ExaminationSoftTypeId.ToString(),
                                    Caption = m.Name, ImageName = mi != null ? mi.ImageName : "unknown",
                                    Data = (mi != null) ? m.Oid : Guid.Empty,
                                };
                                // The ids carry a prefix so they differ from the parent's id. The
                                // Data strings "NewExam" and "NewSession" are what Execute
                                // compares to choose a branch.
                                var ci0 = new ChoiceActionItem()
                                {
                                    Id = "NewExam_" + st.ExaminationSoftTypeId.ToString(),
                                    Caption = CaptionHelper.GetLocalizedText(LocalizationGroupId, "NewCourseCaption"), ImageName = mi != null ? mi.ImageName : "unknown", Data = "NewExam",
                                };
                                var ci1 = new ChoiceActionItem()
                                {
                                    Id = "NewSession_" + st.ExaminationSoftTypeId.ToString(),
                                    Caption = CaptionHelper.GetLocalizedText(LocalizationGroupId, "NewSessionCaption"), ImageName = mi != null ? mi.ImageName : "unknown", Data = "NewSession",
                                };
                                ci.Items.Add(ci0);
                                ci.Items.Add(ci1);
                                this.newExaminationAction.Items.Add(ci);
                            }
                            else
                            {
                                var mi = infos.FirstOrDefault(i => i.Data.HasFlag(ExecuteCommand.InitModuleInstance));
                                var ci = new ChoiceActionItem()
                                {
                                    Id = st.ExaminationSoftTypeId.ToString(),
                                    Caption = m.Name, ImageName = mi != null ? mi.ImageName : "unknown",
                                    Data = (mi != null) ? m.Oid : Guid.Empty,
                                };
                                this.newExaminationAction.Items.Add(ci);
                            }
                        }
                        else
                        {
                            // With no Items list, the module information's own image is used.
                            // moduleinfo is non-null in this branch, so Data is always the
                            // method's Oid.
                            var ci = new ChoiceActionItem()
                            {
                                Id = st.ExaminationSoftTypeId.ToString(),
                                Caption = m.Name, ImageName = moduleinfo != null ? moduleinfo.ImageName : "unknown",
                                Data = (moduleinfo != null) ? m.Oid : Guid.Empty,
                            };
                            this.newExaminationAction.Items.Add(ci);
                        }
                    }
                }
            }
            }
        }

        /// <summary>
        /// Builds one flat item per method whose soft type carries a ModuleInformation, using the
        /// same rules as the non-grouped case of View_CurrentObjectChanged.
        /// </summary>
        public void RefreshAction()
        {
            var methods = Application.CreateObjectSpace().GetObjects<MethodsAndPrograms>();
            if (methods == null)
                return;

            this.newExaminationAction.Items.Clear();
            foreach (var m in methods)
            {
                var st = m.SoftType;
                if (st != null)
                {
                    ModuleInformation moduleinfo = st.PlugInInfos as ModuleInformation;
                    if (moduleinfo != null)
                    {
                        var infos = moduleinfo.Items;
                        if (infos != null)
                        {
                            var mi = infos.FirstOrDefault(i => i.Data.HasFlag(ExecuteCommand.InitModuleInstance));
                            var ci = new ChoiceActionItem()
                            {
                                Id = st.ExaminationSoftTypeId.ToString(),
                                Caption = m.Name,
                                ImageName = mi != null ? mi.ImageName : "unknown",
                                Data = (mi != null) ? m.Oid : Guid.Empty,
                            };
                            this.newExaminationAction.Items.Add(ci);
                        }
                        else
                        {
                            var ci = new ChoiceActionItem()
                            {
                                Id = st.ExaminationSoftTypeId.ToString(),
                                Caption = m.Name,
                                ImageName = moduleinfo != null ? moduleinfo.ImageName : "unknown",
                                Data = (moduleinfo != null) ? m.Oid : Guid.Empty,
                            };
                            this.newExaminationAction.Items.Add(ci);
                        }
                    }
                }
            }
        }

        void NewExaminationAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            sw.Start();
            try
            {
                var selectedItem = e.SelectedChoiceActionItem;

                // Stays null for a top-level item, which sends execution straight to the creation
                // path.
                object br = null;
                var id = selectedItem.Id;
                var data = selectedItem.Data;

                // Example: picking the "NewSession" sub-item under a parent with Id X and Data
                // m.Oid gives id X, data m.Oid and br "NewSession".
                var p = selectedItem.ParentItem;
                if (p != null)
                {
                    data = p.Data;
                    id = p.Id;
                    br = selectedItem.Data;
                }

                if (br != null)
                {
                    // "NewExam" does not match here, so it falls through to the same creation path
                    // as a plain top-level item.
                    if (br.ToString() == "NewSession")
                    {
                        // This branch continues the currently selected examination instead of
                        // creating a new one.
                        var examination = View.CurrentObject as IExamination;

                        var c = Frame.GetController<ExaminationViewController>();
                        // Act as a new examination
                        try
                        {

                            c.OpenExamination(ExecuteCommand.ExecuteAtClient, examination, "", true);
                        }
                        catch (Exception)
                        {
                            // On failure, sessions are removed before the error is rethrown. With
                            // more than one session, only those whose SessionIndex is -1 are
                            // deleted; a single session is deleted whatever its index; a null or
                            // empty list is left alone.
                            var sslist = examination.Sessions;
                            if (sslist != null)
                            {
                                if (sslist.Count > 1)
                                {
                                    var foundInvalidSessions = sslist.Where(s => s.SessionIndex == -1).ToList();
                                    foundInvalidSessions.ForEach(s => 
                                        {
                                            ObjectSpace.Delete(s);
                                        });
                                    ObjectSpace.CommitChanges();
                                }
                                else if (sslist.Count == 1)
                                {
                                    var foundInvalidSessions = sslist[0];
                                    ObjectSpace.Delete(foundInvalidSessions);
                                    ObjectSpace.CommitChanges();
                                }
                            }
                            throw;
                        }
                        // Opening the existing examination is the only work in this branch;
                        // returning here skips creation.
                        return;
                    }
                }

                // A non-Guid id throws a FormatException here, and the outer catch wraps it.
                Guid methodId = Guid.Parse(id);
                Guid moduleInfoOid = (Guid)data;
                // Guid.Empty marks a method with no InitModuleInstance info, so nothing is
                // created.
                if (moduleInfoOid == Guid.Empty)
                {
                    return;
                }

                // The view's Tag is passed straight to GetObjectByKey as the patient key.
                var patOid = View.Tag;

                // A separate object space, disposed in finally. The new examination is committed
                // here and later fetched into the view's own space.
                var os = Application.CreateObjectSpace();
                try
                {
                var softType = os.FindObject<ExaminationSoftType>(CriteriaOperator.Parse("[ExaminationSoftTypeId] = ?", methodId));
                if (softType == null)
                {
                    throw new Exception("The examination soft type is not found in the database.");
                }

                var module = softType.DynModule;
                if (module == null)
                {
                    throw new Exception("Error occurred while getting IDynamicModule object.");
                }

                try
                {
                    // A false result from DoVerb ends the run quietly, before anything is stored.
                    // An exception from DoVerb becomes a UserFriendlyException.
                    if (!(bool)module.DoVerb(VerboseCommand.CreateModuleInstance, ExecuteCommand.InitModuleInstance))
                    {
                        return;
                    }
                }
                catch (Exception exc)
                {
                    throw new UserFriendlyException(exc);
                }

                var mp = (MethodsAndPrograms)null;
                IExamination exam = null;

                try
                {
                    exam = os.CreateObject<IExamination>();

                    var pt = os.GetObjectByKey<IPatient>(patOid);
                    if (pt == null)
                    {
                        throw new Exception("The patient is not found in the database.");
                    }

                    exam.Patient = pt;
                    exam.ExaminationSoftType = softType;

                    // The Guid carried in the item's Data selects the MethodsAndPrograms record,
                    // whose Method becomes the examination's methodic.
                    mp = (MethodsAndPrograms)os.GetObjectByKey(typeof(MethodsAndPrograms), moduleInfoOid);

                    exam.ExaminationMethodic = mp.Method;

                    exam.AllowEmptyOrNotExistsFile = (bool)module.DoVerb(VerboseCommand.IsModuleInstanceActive);
                    exam.TimeStart = DateTime.Now;

                    // The first commit happens before the file names are built from the
                    // examination's properties.
                    os.CommitChanges();

                    var fn = exam.FileMoniker;
                    var backend = exam.CodePath;

                    var conclusionFile = exam.ConclusionFile;
                    conclusionFile.TemplateType = TemplateType.None;
                    string objectCode = exam.ObjectCode;
                    // The name is a six-digit yyMMdd registration date, then ObjectCode, then the
                    // _CONCL suffix, cleaned of invalid characters and given the .rtf extension.
                    string fileshort = exam.RegDate.ToString("yyMMdd");
                    string baseFileName = fileshort + "_" + objectCode + "_CONCL";
                    string cleanFileName = CommonProc.GetFileNameWithoutInvalidChars(baseFileName, ".rtf");

                    conclusionFile.InitEmptyFile(backend, cleanFileName);

                    var ext = exam.ExaminationSoftType.ExaminationFileExtension;
                    var cleanfn = CommonProc.GetFileNameWithoutInvalidChars(fn, ext);
                    exam.ExaminationFile.InitEmptyFile(backend, cleanfn);

                    var mm = exam.ExaminationMethodic;
                    if (mm != null)
                    {
                        // Adds a diary conclusion file from the first template of type
                        // ActiveExamDiary. It is owned by the examination's Oid and named like the
                        // conclusion file but with a _DIARY suffix. If no template is found, no
                        // diary is created.
                        if (mm.Code == 65538) // NRSC09
                        {
                            var tt = TemplateType.ActiveExamDiary;
                            var tmpl = os.FindObject<TemplateFile>(CriteriaOperator.Parse("TemplateType = ?", tt));
                            if (tmpl != null)
                            {
                                var cf = os.CreateObject<ConclusionFile>();
                                cf.OwnerId = ((DCBaseObject)exam).Oid;
                                cf.TemplateType = tmpl.TemplateType;
                                cf.Name = tmpl.Name;

                                string objectCode2 = exam.ObjectCode;
                                string fileshort2 = exam.RegDate.ToString("yyMMdd");
                                string baseFileName2 = fileshort2 + "_" + objectCode2 + "_DIARY";
                                string cleanFileName2 = CommonProc.GetFileNameWithoutInvalidChars(baseFileName2, ".rtf");

                                cf.InitEmptyFile(backend, cleanFileName2);
                            }
                        }
                        else if (mm.Code == 0x00040001)
                        {
                            // 0x00040001 equals 262145, the code used for the grouped items. For
                            // it a session is created that shares the examination's data file.
                            var session = os.CreateObject<ExaminationSession>();
                            session.ExaminationFile = exam.ExaminationFile;
                        }
                    }

                    os.CommitChanges();
                }
                catch (Exception)
                {
                    // Any failure after creation removes the examination, commits the removal and
                    // rethrows, so no half-built record remains.
                    os.Delete(exam); // Exam should be deleted if exception thrown !
                    os.CommitChanges();
                    throw;
                }

                PatData pd = ExaminationHelper.GetPatDataFromExamination(exam, OrganizationLogic.GetInstance(ObjectSpace),
                    mp, "");        // Нужно передавать только те данные которые нужны методики. Остальные могут меняться прямым обращением к БД.

                // The module is launched only when the data file exists and is empty. A missing or
                // non-empty file skips the launch, and the examination is simply shown.
                var fileName = exam.ExaminationFile.RealFileName;
                var examinationId = (Guid)ObjectSpace.GetKeyValue(exam);
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
                    if (fi.Length == 0)
                    {
                        try
                        {
                            module.Execute(ExecuteCommand.InitModuleInstance, examinationId, fileName, new object[] { pd });
                        }
                        catch (Exception exc)
                        {
                            DevExpress.Persistent.Base.Tracing.Tracer.LogError(exc);

                            // On a launch failure the examination is marked ErrorLoading and not
                            // busy. It is deleted unless AllowEmptyOrNotExistsFile is set, then
                            // committed, and a localized message is raised.
                            exam.IsBusy = false;
                            exam.Status = ExaminationStatus.ErrorLoading;
                            if (!exam.AllowEmptyOrNotExistsFile)
                            {
                                os.Delete(exam);
                            }
                            os.CommitChanges();
                            var outer_message = CaptionHelper.GetLocalizedText(LocalizationGroupId, "TheExecutableFileOfRequestedApplicationWasNotFound");
                            throw new UserFriendlyException(outer_message);
                        }
                    }
                }

                // The examination was committed in another object space, so the list is reloaded
                // and the new row is selected through the view's own space.
                View.CollectionSource.Reload();
                View.CurrentObject = View.ObjectSpace.GetObject<IExamination>(exam);
                sw.Stop();
                }
                finally
                {
                    // Disposed on every path, including the early return after DoVerb.
                    os.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Every exception, including one that is already a UserFriendlyException, is
                // wrapped again before it leaves the handler.
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Disposes the components container when disposing and it is non-null, then defers to the
        /// base controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        // Required by the Visual Studio Component Designer
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
