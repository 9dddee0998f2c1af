/*
 * Manages the nested list of FileSystemStoreObject attachments shown under a master record. On
 * activation it reads the master IExamination from the PropertyCollectionSource and builds the
 * "open" choice items from it. It finds the examination and conclusion controllers in the master
 * frame, and it takes over double-click so that it runs the open choice action. Once the grid
 * exists, a nested customizer gives each row of the VisibleName column an icon editor picked by
 * the row's ItemKey. The import and export handlers run their file copy on a Task while a modal
 * ProgressForm is open; a one-second timer refreshes the copied-size and remaining-time text, and
 * a UI-thread continuation closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;
using System.Diagnostics;

using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using Nostrum.XDynamicModule;

using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;

using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Editors;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Common.Tools;

namespace TaldaNor.Module.Win.Controllers
{
    public partial class FileAttachmentViewController : ViewController<DevExpress.ExpressApp.ListView>
    {

        /// <summary>
        /// Keys for entries in the actions' Enabled and Active BoolLists. Each key names one reason
        /// for switching an action on or off, so a value set under one key does not override a
        /// value set under another.
        /// </summary>
        public const string HasMasterCondition = "ActionEnabledHasMaster";
        public const string IsSysObjCondition = "IsSysObjCondition";
        public const string InProgressCondition = "InProgressCondition";

        #region OpenAttachment

        /// <summary>
        /// These two ids are the only values openAttachmentChoiceAction_Execute compares item.Id
        /// against for non-examination files. Renaming them changes which branch runs.
        /// </summary>
        public const string OpenChoiceActionItemId = "openChoiceActionItemId";
        public const string OpenWithChoiceActionItemId = "openWithChoiceActionItemId";
        public const string OpenAttachmentChoiceActionId = "OpenAttachmentChoiceAction";

        /// <summary>
        /// Built in the constructor and not in the designer file. Its Items collection is emptied
        /// and refilled on each current-object change, so no single item list stays attached to it.
        /// </summary>
        private SingleChoiceAction openAttachmentChoiceAction;
        /// <summary>
        /// The fixed Open / Open with pair, shown for every file that is not an examination file.
        /// The same two ChoiceActionItem instances are put back each time, not recreated.
        /// </summary>
        private List<ChoiceActionItem> defaultOpenChoiceActionItems;
        /// <summary>
        /// Built from the master examination by ExaminationViewController. It starts as an empty
        /// list so that View_CurrentObjectChanged never sees null before a master is known.
        /// </summary>
        private List<ChoiceActionItem> openExaminationActionItems;

        /// <summary>
        /// Null when there is no master or the master is not an IExamination. DoDownload reads its
        /// Files and AttacmentsPath.
        /// </summary>
        private IExamination masterExamination;
        #endregion

        private bool examinationIsBusy = false;

        /// <summary>
        /// Kept in a field so that OnDeactivated can unsubscribe from the same source it subscribed
        /// to.
        /// </summary>
        private PropertyCollectionSource propertyCollectionSource;
        /// <summary>
        /// Resolved from the master frame in OnActivated. Both stay null when GetMasterFrame
        /// returns null, and the open handlers then skip the examination and conclusion paths.
        /// </summary>
        private ExaminationViewController examinationController;
        private ConclusionViewController conclusionController;

        public FileAttachmentViewController()
        {
            // InitializeComponent must run first, because it creates the six designer
            // SimpleActions that the lines below configure. RegisterActions then hands the
            // designer container's actions to this controller.
            InitializeComponent();
            RegisterActions(components);
            TargetViewNesting = Nesting.Nested;
            TargetObjectType = typeof(FileSystemStoreObject);
            // Beyond the type and nesting that the designer also sets, the TargetViewId limits
            // activation to the one list view with this id.
            TargetViewId = "FileSystemStoreObject_ListView";

            #region Действие openAttachment & openAttachmentWith
            // The third argument is Data, so both default items carry null Data. The double-click
            // handler, which looks for an item whose Data has the Open flag, therefore falls back
            // to the first item, "Open".
            ChoiceActionItem open = new ChoiceActionItem(OpenChoiceActionItemId, "Open", null);
            ChoiceActionItem openWith = new ChoiceActionItem(OpenWithChoiceActionItemId, "Open with", null);

            defaultOpenChoiceActionItems = new List<ChoiceActionItem>() { open, openWith };

            // ItemIsOperation makes choosing an item run Execute with that item.
            // RequireSingleObject keeps the action disabled unless exactly one row is selected.
            openAttachmentChoiceAction = new SingleChoiceAction(components)
            {
                /* обязательные параметры */
                Id = OpenAttachmentChoiceActionId,
                Caption = "Open",

                /* необязательные параметры */
                ImageName = "Action_Open",
                ToolTip = "",

                /* конфигурация действия */
                Category = "Edit",
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject,
                PaintStyle = ActionItemPaintStyle.CaptionAndImage,
                ItemType = SingleChoiceActionItemType.ItemIsOperation,
            };

            openAttachmentChoiceAction.ShowItemsOnClick = false;
            openAttachmentChoiceAction.Items.AddRange(defaultOpenChoiceActionItems);

            openAttachmentChoiceAction.Execute += openAttachmentChoiceAction_Execute;
            // The action has to be added to Actions by hand, because it is created here in code
            // and not by the designer.
            Actions.Add(openAttachmentChoiceAction);

            #endregion действие вложения

            #region действие FileObjDetailAction
            // Double-click is taken over by CustomProcessSelectedItem, so this action is the route
            // that opens the current object in its own view.
            var fileObjDetailAction = new SimpleAction(components)
            {
                Id = "FileObjDetailAction",
                Caption = "Detail Information",

                Category = "Menu",
                SelectionDependencyType = SelectionDependencyType.RequireSingleObject,

            };
            fileObjDetailAction.Execute += FileObjDetailAction_Execute;
            Actions.Add(fileObjDetailAction);
            #endregion

            // The designer's OpenAttachmentAction and OpenAttachmentWithAction are deactivated
            // under the key "Active", because the choice action offers both open and open-with.
            // Their Execute handlers stay wired.
            OpenAttachmentAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            OpenAttachmentAction.Active.SetItemValue("Active", false);

            // These repeat the designer settings and add RequireSingleObject to
            // DownloadFilesAction, which the designer leaves at its default.
            DownloadFilesAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            SendViaEmailAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            UploadFilesAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            DeleteFiles.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;

            OpenAttachmentWithAction.Active.SetItemValue("Active", false);

            openExaminationActionItems = new List<ChoiceActionItem>();

        }

        #region FileAttachmentViewController Events

        protected override void OnActivated()
        {
            base.OnActivated();
            // The cast succeeds only when the list shows a collection property of a master object.
            // For any other collection source the result is null and master tracking is skipped.
            propertyCollectionSource = View.CollectionSource as PropertyCollectionSource;
            if (propertyCollectionSource != null)
            {
                propertyCollectionSource.MasterObjectChanged += OnMasterObjectChanged;
                // On the first visit the master is already set, so MasterObjectChanged will not
                // fire for it. UpdateMasterObject must run before
                // CreateOpenExaminationActionItems, because that call reads masterExamination.
                if (propertyCollectionSource.MasterObject != null)
                { // при первом входе на вкладку, контроллер уже настроен на MasterObject
                    UpdateMasterObject(propertyCollectionSource.MasterObject);
                    openExaminationActionItems = ExaminationViewController.CreateOpenExaminationActionItems(masterExamination);
                }
            }
            View.CurrentObjectChanged += View_CurrentObjectChanged;

            // Subscribing here replaces the list view's default double-click and Enter processing
            // with this controller's handler. OnDeactivated removes the subscription.
            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem += FileAttachmentViewController_CustomProcessSelectedItem;

            // The master frame is found through the main window's dashboard, not through this
            // view's own frame.
            Frame masterFrame = GetMasterFrame();
            if (masterFrame != null)
            {
                examinationController = masterFrame.GetController<ExaminationViewController>();
                conclusionController = masterFrame.GetController<ConclusionViewController>();
            }

        }

        protected override void OnViewControlsCreated()
        {
            // The XtraGrid GridView exists only after the view controls are created, which is why
            // the customizer is built here and not in OnActivated. Other list editors get no icon
            // column.
            if (View.Editor is GridListEditor)
            {
                var gridListEditor = View.Editor as GridListEditor;
                // Init receives every ExaminationSoftType in the object space, and builds one
                // editor per soft type that has plug-in info.
                cellCustomizer = new FileGridViewCellCustomizer(gridListEditor.GridView);
                cellCustomizer.Init(ObjectSpace.GetObjects<ExaminationSoftType>());
            }
            base.OnViewControlsCreated();
        }

        /// <summary>
        /// Owned by this controller and disposed in OnDeactivated, which detaches its grid handlers
        /// and frees the shared images.
        /// </summary>
        private FileGridViewCellCustomizer cellCustomizer;

        /// <summary>   
        /// Класс позволяет выводить в колонку контура редактора элементы с картинками в ячейках 
        /// </summary>
        private class FileGridViewCellCustomizer : IDisposable
        {
            /// <summary>
            /// The grid column field name this customizer works on. Cells in any other column keep
            /// their default editor and style.
            /// </summary>
            public const string VisibleName = "VisibleName";

            // Dictionary of RepositoryItems for GridViewvisible cells
            private Dictionary<string, RepositoryItemImageComboBox> repositoryItemsDict;
            // Storage for images
            private DevExpress.Utils.ImageCollection imageCollection;

            /// <summary>
            /// Kept so that the handlers can call GetRow and Dispose can unsubscribe from the same
            /// view.
            /// </summary>
            private GridView gridView;

            /// <summary>
            /// Handlers are attached at construction, but until Init fills the dictionary
            /// GetRepositoryItem returns null and cells keep their default editor.
            /// </summary>
            public FileGridViewCellCustomizer(GridView gView)
            {
                gridView = gView;
                // Подписываемся на события кастомайзера
                gridView.CustomRowCellEdit += gridView_CustomRowCellEdit;
                gridView.RowCellStyle += gridView_RowCellStyle;
            }

            // В момент временного каталогов загружаем данные по типам их расширениям 
            public void Init(IEnumerable<ExaminationSoftType> softTypes)
            {
                // Создаем и инициализируем коллекцию репозиториев 
                repositoryItemsDict = new Dictionary<string, RepositoryItemImageComboBox>();
                // Создаем и инициализируем список изображений
                imageCollection = new DevExpress.Utils.ImageCollection();
                
                // add imagecombobox items and repositories
                foreach (ExaminationSoftType softType in softTypes)
                {
                    // Soft types whose PlugInInfos is not a ModuleInformation get no entry, so
                    // their rows fall back to the generic ExaminationFile entry only if their
                    // ItemKey is that plain type name.
                    var pluginInfo = softType.PlugInInfos as ModuleInformation;
                    if (pluginInfo != null)
                    {
                        string caption = String.Empty;
                        string imgName = pluginInfo.ImageName;
                        // The key starts as the ExaminationFile type's full name.
                        // AddRepositoryItem appends the extension directly, with no separator, so
                        // an extension "ext" gives the key "<full name>ext".
                        string key = typeof(ExaminationFile).FullName;
                        string ext = softType.ExaminationFileExtension;
                        bool disabled = false;

                        // по умолчанию, операция - это корневой элемент PlugInInfo
                        var operation = ExecuteCommand.None;

                        // The root item's Data is read as ExecuteCommand flags. With null Data the
                        // operation stays None unless a sub-item supplies one.
                        if (pluginInfo.Data != null)
                            operation = (ExecuteCommand)pluginInfo.Data;

                        // вложенные операции
                        var items = pluginInfo.Items;
                        if (items != null)
                        {
                            // Prefers the first sub-item whose flags include Open, and otherwise
                            // takes the first sub-item. Its image replaces the root image, and its
                            // Data, when present, replaces the operation.
                            var openItem = items.FirstOrDefault(i => i.Data != null && ((ExecuteCommand)i.Data).HasFlag(ExecuteCommand.Open));
                            if (openItem == null)
                                openItem = items.FirstOrDefault();

                            if (openItem != null)
                            {                                
                                // иконка из вложенной операции
                                imgName = openItem.ImageName;

                                // An empty caption makes AddRepositoryItem fall back to the class
                                // caption of the key.
                                caption = String.Empty;

                                if (openItem.Data != null)
                                    operation = (ExecuteCommand)openItem.Data;
                            }
                            
                        }

                        // No usable operation was found. The cell shows the plug-in caption with
                        // the "unknown" image, and disabled makes RowCellStyle draw the text in
                        // italics.
                        if (operation == ExecuteCommand.None)
                        {
                            //Заполняем Редактор
                            caption = pluginInfo.Caption;
                            imgName = "unknown";
                            disabled = true;
                        }

                        AddRepositoryItem(key, imgName, ext, caption, disabled);
                    }
                }

                // Entry for rows whose ItemKey is the bare ExaminationFile type name with no
                // extension. It uses the "Examination" image and the class caption.
                AddRepositoryItem(typeof(ExaminationFile).FullName, "Examination");

                // заполняем коллекцию репозиториев по типу вложений               
                // The enum's joined names share values: each value once.
                foreach (TemplateType type in Enum.GetValues(typeof(TemplateType)).Cast<TemplateType>().Distinct())
                {
                    var descriptor = new EnumDescriptor(typeof(TemplateType));
                    // Conclusion keys take the form "<ConclusionFile full name>\<enum value
                    // name>". No extension is passed, so the key is stored exactly as built here.
                    string key = typeof(ConclusionFile).FullName + "\\" + type;
                    // When the descriptor gives no caption, AddRepositoryItem uses
                    // CaptionHelper.GetClassCaption on this composite key.
                    string caption = descriptor.GetCaption(type) as string;
                    string imgName = ImageLoader.Instance.GetEnumValueImageName(type);

                    AddRepositoryItem(key, imgName, caption: caption);
                }

                // Fallback for rows whose ItemKey is the bare ConclusionFile type name.
                AddRepositoryItem(typeof(ConclusionFile).FullName, "Conclusion");

            }

            /// <summary>
            /// Добавляет новый РепозиторияItemImageComboBox в коллекцию. 
            /// </summary>
            /// <param name="key">Ключ, по которому хранится репозиторий</param>
            /// <param name="imageName">Имя изображения для отображения</param>
            /// <param name="extension">Расширение</param>
            /// <param name="caption">Если не задано, берется заголовок класса, указанного в ключе</param>
            /// <param name="disabled">Вывести комбобокс в неактивном режиме</param>
            private void AddRepositoryItem(string key, string imageName, string extension = "", string caption = "", bool disabled = false)
            {
                // Every call looks up the image, but it is added to the shared collection only
                // when its name is new. Several entries with the same image name therefore share
                // one image index.
                Image repImage = ImageLoader.Instance.GetImageInfo(imageName).Image;

                int index = imageCollection.Images.Keys.IndexOf(imageName);
                if (index < 0)
                {
                    // Еще нет такой картинки добавляем
                    imageCollection.AddImage(repImage, imageName);
                }

                // The caption is resolved from the key before the extension is appended, so the
                // class-caption lookup always sees the plain type name.
                RepositoryItemImageComboBox repItem = new RepositoryItemImageComboBox();
                if (String.IsNullOrEmpty(caption))
                    caption = CaptionHelper.GetClassCaption(key);

                if (!String.IsNullOrEmpty(extension))
                {
                    // Для видов файлов использующих расширения добавим расширение к ключу 
                    key = key + extension;
                }

                // The index is read again after the possible add. The entry is stored only if the
                // image name is now in the collection; otherwise the key gets no editor.
                index = imageCollection.Images.Keys.IndexOf(imageName);
                if (index >= 0)
                {
                    // Each editor holds one ImageComboBoxItem. CustomRowCellEdit overwrites its
                    // Value and Description for the row being drawn.
                    repItem.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem { ImageIndex = index });
                    // All editors point at the one ImageCollection owned by this customizer.
                    // Dispose frees it once, and it is not freed per editor.
                    repItem.SmallImages = imageCollection;
                    repItem.LargeImages = imageCollection;
                    repItem.ReadOnly = false;

                    // Курсивом выделяются надписи к ячейкам с файлами, соответствующими неактивным компонентам
                    if (disabled) // неактивный компонент
                        repItem.Tag = "Disabled"; // маркируем текст ячейки.курсивом

                    // The indexer is used so that two soft types with the same extension do not
                    // break Init; the last one registered for a key is kept.
                    repositoryItemsDict[key] = repItem;
                }
            }

            // Возвращает репозитория item по имени 
            public RepositoryItem GetRepositoryItem(string key)
            {
                // Returns null when Init has not run or the key is unknown. Both grid handlers
                // treat null as "leave the cell as it is".
                RepositoryItem repItem = null;
                if (repositoryItemsDict != null)
                {
                    if (repositoryItemsDict.ContainsKey(key))
                        repItem = repositoryItemsDict[key];
                }
                return repItem;
            }

            private void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
            {
                // The grid raises this for every cell, so the column check comes first.
                if (e.Column.FieldName == VisibleName)
                {
                    var row = gridView.GetRow(e.RowHandle);
                    if (row != null)
                    {
                        var o = row as IAttachmentItem;
                        if (o != null)
                        {
                            // ItemKey must equal a dictionary key exactly, for example the
                            // ExaminationFile full name followed by the file's extension.
                            var key = o.ItemKey;

                            var visibleName = o.VisibleName;

                            var repItem = GetRepositoryItem(key);
                            if (repItem != null)
                            {
                                var collection = ((RepositoryItemImageComboBox)repItem).Items;
                                if (collection != null && collection.Count > 0)
                                {
                                    // An ImageComboBox displays the item whose Value equals the
                                    // cell's value. Setting Value to this row's VisibleName, which
                                    // is the value of this column, makes the single item match, so
                                    // the icon and name appear.
                                    var item = collection[0];
                                    if (item != null)
                                    {
                                        item.Value = visibleName;
                                        item.Description = visibleName;
                                        e.RepositoryItem = repItem;
                                    }
                                }
                            }

                        }

                    }
                }
            }

            private void gridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
            {
                if (e.Column.FieldName == VisibleName)
                {
                    var o = gridView.GetRow(e.RowHandle) as IAttachmentItem;
                    if (o != null)
                    {
                        RepositoryItem repItem = GetRepositoryItem(o.ItemKey);
                        if (repItem != null)
                        {
                            var tag = repItem.Tag;
                            // Only editors marked "Disabled" in AddRepositoryItem, that is soft
                            // types with no operation, get italic text.
                            if (tag != null && tag.ToString() == "Disabled")
                                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
                        }
                    }
                }
            }

            /// <summary>
            /// Detaching the handlers before freeing the editors keeps the grid from asking for an
            /// editor that has already been disposed.
            /// </summary>
            public void Dispose()
            {
                if (this.imageCollection != null)
                {
                    this.imageCollection.Dispose();
                    this.imageCollection = null;
                }

                if (this.gridView != null)
                { 
                    gridView.CustomRowCellEdit -= gridView_CustomRowCellEdit;
                    gridView.RowCellStyle -= gridView_RowCellStyle;
                }

                if (this.repositoryItemsDict != null)
                {
                    // Освобождаем все ресурсы, связанные с репозитариями 
                    foreach (var item in repositoryItemsDict.Values)
                    {
                        if (item != null)
                            item.Dispose();
                    }
                }
            }
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            IEnumerable<FileSystemStoreObject> files = View.SelectedObjects.Cast<FileSystemStoreObject>();
            if (files != null)
            {
                bool deleteEnabled = true;
                if (files.Any(file => file.FileType == FileType.Examination))
                {
                    deleteEnabled = false;
                }
                DeleteFiles.Enabled.SetItemValue(IsSysObjCondition, deleteEnabled);
                OpenAttachmentWithAction.Active.SetItemValue(IsSysObjCondition, deleteEnabled);
            }
        }

        /// <summary>
        /// An examination file gets the items built for the master examination. Any other file, or
        /// no current object, gets the two defaults.
        /// </summary>
        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            object obj = View.CurrentObject;

            IList<ChoiceActionItem> items = defaultOpenChoiceActionItems;

            if (obj != null)
            {
                var fileObj = obj as TaldaNor.FileSystemData.BusinessObjects.FileSystemStoreObject;
                if (fileObj != null)
                {
                    if (fileObj.FileType == TaldaNor.FileSystemData.BusinessObjects.FileType.Examination)
                        items = openExaminationActionItems;
                }
            }

            // The items are cleared before being added, so the action never holds both sets at
            // once.
            openAttachmentChoiceAction.Items.Clear();
            openAttachmentChoiceAction.Items.AddRange(items);
        }

        /// <summary>
        /// The examination open-items are built on activation and rebuilt whenever the master
        /// changes.
        /// </summary>
        private void OnMasterObjectChanged(object sender, EventArgs e)
        {
            // The sender is the PropertyCollectionSource subscribed in OnActivated, so this cast
            // holds.
            UpdateMasterObject(((PropertyCollectionSource)sender).MasterObject);
            openExaminationActionItems = ExaminationViewController.CreateOpenExaminationActionItems(masterExamination);
        }

        /// <summary>
        /// A master that is not an IExamination produces null, the same as having no master.
        /// </summary>
        private void UpdateMasterObject(object masterObject)
        {
            if (masterObject != null)
            {
                masterExamination = masterObject as IExamination;
            }
            else
            {
                masterExamination = null;
            }
        }

        protected override void OnDeactivated()
        {
            if (propertyCollectionSource != null)
            {
                propertyCollectionSource.MasterObjectChanged -= OnMasterObjectChanged;
            }

            // Each subscription made in OnActivated is removed here so that the view and frame do
            // not keep calling a deactivated controller.
            View.CurrentObjectChanged -= View_CurrentObjectChanged;

            Frame.GetController<ListViewProcessCurrentObjectController>().CustomProcessSelectedItem -= FileAttachmentViewController_CustomProcessSelectedItem;

            if (cellCustomizer != null)
            {
                cellCustomizer.Dispose();
                cellCustomizer = null;
            }

            base.OnDeactivated();
        }

        #endregion

        /// <summary>
        /// Any failure, including one from the file dialog, is rethrown as a UserFriendlyException
        /// so that XAF shows it as a message.
        /// </summary>
        private void DownloadFilesIntoDatabase_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                DoDownload();
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }
        /// <summary>
        /// Copies one chosen local file into the database as a new FileSystemStoreObject owned by
        /// the master examination. The work runs on a Task while a modal ProgressForm is shown.
        /// </summary>
        private void DoDownload()
        {
            // choose source file
            OpenFileDialog dlg = new OpenFileDialog
            {
                CheckFileExists = true,
                Multiselect = false,
                CheckPathExists = true
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // выяняем наименование файла и путь к каталогу
                var sourceFileName = dlg.FileName;

                // Uses the examination cached from the master object; this action has no other
                // source for the owner.
                var examination = masterExamination;

                var existedFiles = examination.Files;

                // The stored name comes from CommonProc.GetIncrName, given the source path and the
                // names of the examination's existing files.
                var fileName = CommonProc.GetIncrName(sourceFileName, existedFiles.Select(f => f.FileName));
                var filePath = examination.AttacmentsPath;

                // download file into db
                var progress = new ProgressForm();
                string LocalizedText_DownloadingFile = CaptionHelper.GetLocalizedText("FileAttachments", "DownloadingFile");
                progress.Title = LocalizedText_DownloadingFile;
                progress.Message = sourceFileName;
                progress.ControlBox = true;

                // copy progress data preparing
                long totalLength = new FileInfo(sourceFileName).Length;
                long bytesMoved = 0;
                string totalSizeStr = CommonProc.GetSizeString((ulong)totalLength);
                string timeStr = String.Format(LocalizedText_RemainingTimeMask_0, LocalizedText_TimeUnknown);
                string copyProgressStr = String.Format(LocalizedText_TotalCopiedMask_0_1, 0, totalSizeStr);
                copyProgressStr = copyProgressStr + " " + timeStr;
                progress.Description = copyProgressStr;

                // removaning time calculation preparing
                var timer = new System.Timers.Timer(1000); // 1000ms
                // Declared outside the lambdas so that the timer, the task and the dialog code all
                // share the same elapsed-time, byte-count and first-tick state.
                var timeHelper = new RemainingTimeHelper();
                double time = 0; // in secs
                DateTime firstTime = DateTime.MinValue;

                // The timer is a System.Timers.Timer, which raises Elapsed on a thread-pool
                // thread.
                timer.Elapsed += new ElapsedEventHandler((object o, ElapsedEventArgs a) =>
                {
                    // The first tick only records its own time, so the reported elapsed time
                    // counts from that tick. With ticks one second apart, time runs 0, 1, 2
                    // seconds.
                    if (firstTime == DateTime.MinValue)
                        firstTime = a.SignalTime;
                    // elapsed time
                    time = (a.SignalTime - firstTime).TotalSeconds;

                    // time to complete
                    var timeToComplete = timeHelper.GetRemainingTime(time, bytesMoved, totalLength);

                    // прогнозируем время окончания операции
                    string timeToCompleteStr = LocalizedText_TimeUnknown;
                    // The estimate is shown only when it is above TimeSpan.MinValue and no longer
                    // than 12 hours. In every other case the TimeUnknown text is shown.
                    if (timeToComplete > TimeSpan.MinValue && timeToComplete <= TimeSpan.FromHours(12))
                        timeToCompleteStr = timeToComplete.ToString();
                    timeStr = String.Format(LocalizedText_RemainingTimeMask_0, timeToCompleteStr);

                    string copiedSizeStr = CommonProc.GetSizeString((ulong)bytesMoved);
                    copyProgressStr = String.Format(LocalizedText_TotalCopiedMask_0_1, copiedSizeStr, totalSizeStr);
                    string message = copyProgressStr;

                    if (!String.IsNullOrEmpty(timeStr))
                        message += " " + timeStr;

                    progress.Description = message;

                });

                // Null until the task opens the source file. A cancel request before then finds
                // nothing to cancel.
                ProgressStream stream = null;

                // The bool argument is accepted but not read.
                Action<bool> cancelCopy =
                    (userClosing) =>
                    {
                        if (stream != null) stream.Cancel();
                    };

                // The task is created without being started; it starts on progress.Shown, so the
                // dialog is up before any copying or retry message box appears.
                Task downloadTask =
                    new Task(
                    () =>
                    {
                        try
                        {
                            Stream fileStream = null;
                            // The open is retried while the user chooses Retry. Cancel throws
                            // OperationCanceledException, which has no matching token here, so the
                            // task ends faulted rather than canceled.
                            while (true)
                            {
                                try
                                {
                                    fileStream = System.IO.File.Open(sourceFileName, FileMode.Open,
                                                                     FileAccess.Read);
                                    stream = new ProgressStream(fileStream);
                                    break;
                                }
                                catch (IOException ioError)
                                {
                                    DialogResult result = MessageBox.Show(ioError.Message, Application.Title,
                                                                          MessageBoxButtons.RetryCancel,
                                                                          MessageBoxIcon.Error);
                                    if (result == DialogResult.Cancel)
                                        throw new OperationCanceledException();
                                }
                            }

                            // The download percent comes from stream position over stream length,
                            // and the title changes only when the whole percent changes. Position
                            // 512 of 2048 gives 25.
                            int percent = 0;
                            stream.BytesMoved += (o, a) =>
                            {
                                if (a.StreamLength > 0)
                                {
                                    bytesMoved += a.BytesMoved;
                                    int pctCompl = (int)(((double)(a.StreamPosition) * 100) / a.StreamLength);
                                    if (percent != pctCompl)
                                    {
                                        percent = pctCompl;
                                        progress.ProgressChanged(percent);
                                        progress.Title = String.Format("{0}% {1}", percent, LocalizedText_DownloadingFile);
                                    }
                                }
                            };

                            timer.Start();

                            // A separate UnitOfWork on the same data layer is used because the
                            // save happens on the task thread. The commit therefore bypasses the
                            // view's ObjectSpace, and ObjectSpace.Refresh is needed afterwards.
                            using (var uow = new UnitOfWork(((XPObjectSpace)ObjectSpace).Session.DataLayer))
                            {
                                var fileObj = new FileSystemStoreObject(uow);
                                // The owner id is the examination's key, read through the new
                                // UnitOfWork and cast to Guid.
                                Guid examinationId = (Guid)uow.GetKeyValue(examination);
                                fileObj.OwnerId = examinationId;

                                // The object reads the file through the ProgressStream, so its
                                // reads raise the BytesMoved events that drive the progress bar.
                                fileObj.LoadFromStream(filePath, fileName, stream);

                                uow.CommitChanges();
                            }
                        }
                        finally
                        {
                            // The stream is closed whether the save succeeds, throws or is
                            // canceled.
                            if (stream != null)
                            {
                                stream.Close();
                            }
                        }

                    });

                // ShowDialog blocks at the end of this method. Starting the task from Shown lets
                // it run while the modal loop keeps the UI responsive.
                progress.Shown += (o, a) => downloadTask.Start();

                progress.CancelButtonClick += (o, a) => cancelCopy(true);

                // Closing the form while the copy runs is refused and turned into a cancel
                // request. The form closes later, through the continuation, once the task ends.
                progress.FormClosing += (o, a) =>
                {
                    if (downloadTask.Status == TaskStatus.Running)
                    {
                        a.Cancel = true;
                        cancelCopy(a.CloseReason == CloseReason.UserClosing);
                    }
                };

                // FromCurrentSynchronizationContext captures the UI context because DoDownload
                // runs on the UI thread. The timer is disposed and the form closed there, which
                // ends the ShowDialog call.
                downloadTask.ContinueWith(
                    t =>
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

                progress.ShowDialog();

                if (downloadTask.IsCanceled || downloadTask.IsFaulted)
                {
                    // The variable is declared null first so that the lambda can call itself. It
                    // walks InnerException down to the innermost exception, for example
                    // AggregateException to OperationCanceledException.
                    Func<Exception, Exception> getInnerException = null;
                    getInnerException = (ex) =>
                        ex.InnerException != null
                            ? getInnerException(ex.InnerException)
                            : ex;

                    if (downloadTask.Exception != null)
                    {
                        var ex = getInnerException(downloadTask.Exception);
                        if (!(ex is OperationCanceledException))
                        {
                            throw new UserFriendlyException(ex);
                        }
                    }
                }
                else
                {
                    // Reached only on success. It reloads the list so that the row committed
                    // through the separate UnitOfWork appears.
                    ObjectSpace.Refresh();
                }
            }
        }

        private void UploadFiles_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                // The cast assumes the current row is a FileSystemStoreObject. Any failure in the
                // export is turned into a UserFriendlyException.
                var fileObj = (FileSystemStoreObject)e.CurrentObject;
                DoUpload(fileObj);
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        private void DoUpload(FileSystemStoreObject fileObj)
        {
            // check for media files
            var examination = ObjectSpace.GetObjectByKey<IExamination>(fileObj.OwnerId);

            // Stays null for anything but an ExaminationFile, and all media-related steps below
            // are skipped in that case.
            List<FileInfo> mediaFileInfo = null;

            if (fileObj is ExaminationFile)
            {
                mediaFileInfo = ExaminationHelper.GetLinkedMeidaFiles(examination);
            }

            // choose destination file
            var examinationFileName = examination.Moniker + Path.GetExtension(fileObj.FileName);

            // The suggested name is the examination's Moniker plus the stored file's extension. A
            // Moniker "A1" and a stored file "data.bin" give "A1.bin".
            SaveFileDialog dlg = new SaveFileDialog
            {
                OverwritePrompt = true,
                FileName = examinationFileName
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var fileName = dlg.FileName;

                // Both stay null when there are no media files. The later Directory.Exists(null)
                // calls then return false and the clean-up does nothing.
                string mediaDir = null;
                string tmpDir = null;

                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                var dir = Path.GetDirectoryName(fileName);

                // если media-файлы существуют
                if (mediaFileInfo != null && mediaFileInfo.Count > 0)
                {
                    // Media go into a folder named after the chosen file and placed next to it.
                    // For C:\out\A1.bin that is C:\out\A1, and the copies first land in
                    // C:\out\A1_<new guid>.
                    mediaDir = Path.Combine(dir, fileNameWithoutExtension);
                    tmpDir = Path.Combine(dir, fileNameWithoutExtension + "_" + System.Guid.NewGuid());
                    var exists = Directory.Exists(mediaDir);
                }

                var progress = new ProgressForm();
                string LocalizedText_UploadingFile = CaptionHelper.GetLocalizedText("FileAttachments", "UploadingFile");
                progress.Title = LocalizedText_UploadingFile;
                progress.Message = fileName;
                progress.ControlBox = true;

                // copy progress data preparing
                long bytesMoved = 0;
                // The total includes the stored file and all media files, so a single progress bar
                // covers the whole export. With a 600-byte file and 400 bytes of media, the bar
                // reaches 60% after the main file.
                long totalLength = new FileInfo(fileObj.RealFileName).Length;

                if (mediaFileInfo != null && mediaFileInfo.Count > 0)
                {
                    // определяем объемом всех файлов
                    totalLength += mediaFileInfo.Sum(f => f.Length);
                }

                string totalSizeStr = CommonProc.GetSizeString((ulong)totalLength);
                string timeStr = String.Format(LocalizedText_RemainingTimeMask_0, LocalizedText_TimeUnknown);
                string copyProgressStr = String.Format(LocalizedText_TotalCopiedMask_0_1, 0, totalSizeStr);
                copyProgressStr = copyProgressStr + " " + timeStr;
                progress.Description = copyProgressStr;

                // removaning time calculation preparing
                var timer = new System.Timers.Timer(1000); // 1000ms
                double time = 0; // in secs
                var timeHelper = new RemainingTimeHelper();
                DateTime firstTime = DateTime.MinValue;
                timer.Elapsed +=
                    (object o, ElapsedEventArgs a) =>
                    {
                        if (firstTime == DateTime.MinValue)
                            firstTime = a.SignalTime;
                        // elapsed time
                        time = (a.SignalTime - firstTime).TotalSeconds;

                        // time to complete
                        var timeToComplete = timeHelper.GetRemainingTime(time, bytesMoved, totalLength);

                        // прогнозируем время окончания операции
                        string timeToCompleteStr = LocalizedText_TimeUnknown;
                        if (timeToComplete > TimeSpan.MinValue && timeToComplete <= TimeSpan.FromHours(12))
                            timeToCompleteStr = timeToComplete.ToString();
                        timeStr = String.Format(LocalizedText_RemainingTimeMask_0,
                                                timeToCompleteStr);

                        string copiedSizeStr = CommonProc.GetSizeString((ulong)bytesMoved);
                        copyProgressStr = String.Format(LocalizedText_TotalCopiedMask_0_1,
                                                        copiedSizeStr, totalSizeStr);
                        string message = copyProgressStr;

                        if (!String.IsNullOrEmpty(timeStr))
                            message += " " + timeStr;

                        progress.Description = message;
                    };

                ProgressStream stream = null;

                // stream is reassigned for each media file, so a cancel reaches whichever stream
                // is being copied at that moment.
                Action cancelCopy =
                    () =>
                    {
                        if (stream != null) stream.Cancel();
                    };

                Task uploadTask =
                    new Task(
                    () =>
                    {
                        try
                        {
                            // FileMode.Create truncates an existing file. The SaveFileDialog has
                            // already asked the user before overwriting.
                            Stream fileStream = System.IO.File.Open(fileName, FileMode.Create);

                            stream = new ProgressStream(fileStream);

                            int percent = 0;
                            stream.BytesMoved += (o, a) =>
                            {
                                if (a.StreamLength > 0)
                                {
                                    bytesMoved += a.BytesMoved;
                                    // Unlike the import, this percent uses the running byte count
                                    // over the combined total, not the position within one stream.
                                    int pctCompl = (int)(((double)(bytesMoved) * 100) / totalLength);
                                    if (percent != pctCompl)
                                    {
                                        percent = pctCompl;
                                        progress.ProgressChanged(percent);
                                        progress.Title = String.Format("{0}% {1}", percent,
                                                                       LocalizedText_UploadingFile);
                                    }
                                }
                            };

                            timer.Start();

                            // The stored content is written through the ProgressStream, so its
                            // writes drive the progress events.
                            fileObj.SaveToStream(stream);
                        }
                        finally
                        {
                            if (stream != null)
                            {
                                stream.Close();
                            }
                        }

                        // Media are copied only after the main file has been written and closed.
                        if (mediaFileInfo != null && mediaFileInfo.Count > 0)
                        {
                            Directory.CreateDirectory(tmpDir);

                            // copy all media files
                            foreach (FileInfo info in mediaFileInfo)
                            {
                                var mediaFileName = Path.Combine(tmpDir, info.Name);
                                try
                                {
                                    Stream mediaFileStream;
                                    while (true)
                                    {
                                        try
                                        {

                                            // The media file is opened read-only with
                                            // FileShare.Read so that it can be read while other
                                            // processes also have it open for reading. IOException
                                            // errors get the same Retry/Cancel loop as the import.
                                            mediaFileStream = System.IO.File.Open(info.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);

                                            stream = new ProgressStream(mediaFileStream);
                                            break;
                                        }
                                        catch (IOException ioError)
                                        {
                                            DialogResult result = MessageBox.Show(ioError.Message, Application.ApplicationName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                                            if (result == DialogResult.Cancel)
                                                throw new OperationCanceledException();
                                        }
                                    }
                                    // This per-file percent starts at 0, but pctCompl is still
                                    // computed from the cumulative total, so the bar keeps rising
                                    // across files.
                                    int percent = 0;
                                    stream.BytesMoved += (o, a) =>
                                    {
                                        if (a.StreamLength > 0)
                                        {
                                            bytesMoved += a.BytesMoved;
                                            int pctCompl = (int)(((double)(bytesMoved) * 100) / totalLength);
                                            if (percent != pctCompl)
                                            {
                                                percent = pctCompl;
                                                progress.ProgressChanged(percent);
                                                progress.Title = String.Format("{0}% {1}", percent,
                                                                               LocalizedText_UploadingFile);
                                            }
                                        }
                                    };

                                    Stream tempMediaFileStream = null;

                                    try
                                    {
                                        tempMediaFileStream = System.IO.File.Open(mediaFileName, FileMode.Create);

                                        // Copies in 1024-byte blocks through the ProgressStream,
                                        // so each Read raises BytesMoved and advances the shared
                                        // counter.
                                        byte[] buffer = new byte[1024];
                                        int readed = 0;

                                        while ((readed = stream.Read(buffer, 0, buffer.Length)) > 0)
                                        {
                                            tempMediaFileStream.Write(buffer, 0, readed);
                                        }
                                    }
                                    finally
                                    {
                                        if (tempMediaFileStream != null)
                                        {
                                            tempMediaFileStream.Close();
                                        }
                                    }
                                }
                                finally
                                {
                                    if (stream != null)
                                    {
                                        stream.Close();
                                    }
                                }
                            }

                            // если папка окончательная не существует, то делаем перемещение временной в окончательную
                            if (!Directory.Exists(mediaDir))
                            {
                                // The move is made only when the final folder is absent. When the
                                // folder already exists it is kept unchanged, and the new copies
                                // in tmpDir are deleted just below.
                                Directory.Move(tmpDir, mediaDir);
                            }
                        }

                        // Removes whatever is left of tmpDir. Errors are swallowed so that a
                        // locked temporary folder does not fail an export whose files were already
                        // written.
                        try
                        {
                            // delete temporary folder
                            if (Directory.Exists(tmpDir))
                            {
                                Directory.Delete(tmpDir, true);
                            }
                        }
                        catch (Exception)
                        {
                        }

                    });

                // The task starts from Shown, the cancel button and window close are turned into
                // cancel requests, and a UI continuation closes the form, as in the import.
                progress.Shown += (o, a) => uploadTask.Start();

                progress.CancelButtonClick += (o, a) => cancelCopy();

                progress.FormClosing += (o, a) =>
                {
                    if (uploadTask.Status == TaskStatus.Running)
                    {
                        a.Cancel = true;
                        cancelCopy();
                    }
                };

                uploadTask.ContinueWith(
                    task =>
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

                // Blocks until the continuation closes the form. No refresh follows, because the
                // export does not change the database.
                progress.ShowDialog();

                // On cancel or failure the partly written destination file and the temporary media
                // folder are removed. Any error while deleting them is ignored, so the original
                // error still gets reported.
                if (uploadTask.IsCanceled || uploadTask.IsFaulted)
                {
                    // delete destination file
                    try
                    {
                        if (File.Exists(fileName)) File.Delete(fileName);
                    }
                    catch (Exception)
                    {
                    }

                    // delete temporary folder
                    try
                    {
                        if (Directory.Exists(tmpDir)) Directory.Delete(tmpDir, true);
                    }
                    catch (Exception)
                    {
                    }

                    // Same innermost-exception walk as the import. A user cancel ends up as
                    // OperationCanceledException and is not reported.
                    Func<Exception, Exception> getInnerException = null;
                    getInnerException = (ex) =>
                        ex.InnerException != null
                            ? getInnerException(ex.InnerException)
                            : ex;

                    if (uploadTask.Exception != null)
                    {
                        var ex = getInnerException(uploadTask.Exception);
                        if (!(ex is OperationCanceledException))
                        {
                            throw new UserFriendlyException(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected rows in one commit, but only when none of them is an examination
        /// file. Selecting three rows with one examination file among them deletes none and shows
        /// no message.
        /// </summary>
        private void DeleteFiles_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                // проверяем выделенные только удаляемые объекты              
                if (e.SelectedObjects == null)
                    return;

                // Materialized into a list so that the Any check and the Delete call read the same
                // snapshot of the selection.
                List<FileSystemStoreObject> files = e.SelectedObjects.Cast<FileSystemStoreObject>().ToList();

                if (files != null)
                {
                    // запрещается удаление вложений обмена
                    if (!files.Any(f => f.FileType == FileType.Examination))
                    {
                        // CommitChanges writes the deletion straight away, so no separate Save
                        // step is involved.
                        ObjectSpace.Delete(files);
                        ObjectSpace.CommitChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Routes the file by FileType: examination files go to the examination controller,
        /// conclusion files to the conclusion controller, and every other file to Process.Start.
        /// </summary>
        private void OpenAttachment_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                var fileObj = (FileSystemStoreObject)e.CurrentObject;
                // Examination files are opened with null passed as the item data.
                if (fileObj.FileType == FileType.Examination)
                {
                    if (examinationController != null)
                        examinationController.DoOpen(null);
                }
                else if (fileObj.FileType == FileType.Conclusion)
                {
                    if (conclusionController != null)
                        conclusionController.DoOpen((ConclusionFile)fileObj);
                }
                else
                {
                    // The stored file's real path is passed to Process.Start.
                    Process.Start(fileObj.RealFileName);
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        private Frame GetMasterFrame()
        {
            Frame result = null;
            // The cast assumes the main window shows a DashboardView.
            IList<ViewItem> items = ((DashboardView)Application.MainWindow.View).Items;

            if (items != null)
            {
                // The frame of the dashboard item "wsExaminations" holds the examination and
                // conclusion controllers that the open handlers call.
                var ws = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsExaminations");
                result = ws.Frame;
            }

            return result;
        }

        private void OpenAttachmentWithAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                var fileObj = e.CurrentObject as FileSystemStoreObject;
                var examination = ObjectSpace.GetObjectByKey<IExamination>(fileObj.OwnerId);
                // Files that the owner examination holds as its own ExaminationFile or
                // ConclusionFile are excluded, and the dialog is not shown for them.
                if (fileObj != examination.ExaminationFile && fileObj != examination.ConclusionFile)
                {
                    var fileName = fileObj.RealFileName;
                    // rundll32 runs shell32's OpenAs_RunDLL entry point, which shows the Windows
                    // "Open with" dialog for the given path.
                    Process.Start("rundll32.exe", "shell32.dll, OpenAs_RunDLL " + fileName);
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        private void openAttachmentChoiceAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            try
            {
                var item = e.SelectedChoiceActionItem;
                if (item != null)
                {
                    var itemId = item.Id;

                    // Any item opens an examination file through DoOpen, and item.Data tells the
                    // examination controller which operation to run.
                    var fileObj = (FileSystemStoreObject)e.CurrentObject;
                    if (fileObj != null)
                    {
                        // When the examination controller is null, an examination file falls
                        // through to the id comparison, which acts only on the two default item
                        // ids.
                        if (fileObj.FileType == FileType.Examination && examinationController != null)
                        {
                            examinationController.DoOpen(item.Data);
                        }
                        else
                        {
                            if (itemId == OpenChoiceActionItemId)
                            {
                                if (fileObj.FileType == FileType.Conclusion)
                                {
                                    if (conclusionController != null)
                                        conclusionController.DoOpen((ConclusionFile)fileObj);
                                }
                                else
                                {
                                    Process.Start(fileObj.RealFileName);
                                }
                            }
                            else if (itemId == OpenWithChoiceActionItemId)
                            {
                                var fileName = fileObj.RealFileName;

                                // The existence check avoids showing the dialog for a path that is
                                // not there. The quotes keep a path with spaces together as one
                                // argument.
                                if (File.Exists(fileName))
                                {
                                    Process.Start("rundll32.exe", "shell32.dll, OpenAs_RunDLL \"" + fileName + "\"");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        #region FileAttachmentViewController_CustomProcessSelectedItem
        // При нажатии на любое вложение, событие вызывает open, если open доступен и активен, иначе
        // выполняет любое первое,доступное и активное вложение.
        private void FileAttachmentViewController_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            try
            {
                // Handled is set before any check, so the default double-click processing is
                // suppressed even when the choice action is disabled or inactive.
                e.Handled = true;

                if (openAttachmentChoiceAction.Enabled.ResultValue && openAttachmentChoiceAction.Active.ResultValue)
                {
                    // Default items have null Data and therefore fall back to the first item,
                    // "Open". Examination items use the first item that carries the Open flag.
                    ChoiceActionItem item = openAttachmentChoiceAction.Items.FirstOrDefault(i => (i.Data != null && ((ExecuteCommand)i.Data).HasFlag(ExecuteCommand.Open))) ??
                         openAttachmentChoiceAction.Items.FirstOrDefault();

                    // DoExecute raises the action's Execute with this item, so double-click goes
                    // through the same path as picking the item from the menu.
                    openAttachmentChoiceAction.DoExecute(item);
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }
        #endregion

        private void SendViaEmail_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var fileObj = e.CurrentObject as FileSystemStoreObject;
            if (fileObj != null)
            {
                try
                {
                    // The editor's control is cast to a WinForms Control and passed to
                    // EmailSender. The message starts with the stored file attached and an empty
                    // recipient and subject.
                    EmailSender emailSender = new EmailSender((Control)View.Editor.Control);
                    emailSender.Send(new[] { fileObj.RealFileName }, new EmailOptions { RecipientAddress = "", Subject = "" });
                }
                catch (Exception ex)
                {
                    // Unlike the other handlers, a failure here is only written to the trace log
                    // and is not shown to the user.
                    DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
                }
            }
        }

        #region FileObjDetailAction
        private void FileObjDetailAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                // ShowObject fills e.ShowViewParameters, and XAF shows the resulting view after
                // the action returns.
                ListViewProcessCurrentObjectController.ShowObject(View.CurrentObject, e.ShowViewParameters, this.Application, this.Frame, View);

            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }
        #endregion

        #region Локализуемые элементы

        string LocalizedText_CopyingFiles = CaptionHelper.GetLocalizedText("DatabaseTransferController", "CopyingFiles");
        /// <summary>
        /// These field initializers run when the controller is constructed. The remaining-time mask
        /// takes one argument, the time text, and the total-copied mask takes two, the copied size
        /// and the total size.
        /// </summary>
        string LocalizedText_RemainingTimeMask_0 = CaptionHelper.GetLocalizedText("DatabaseTransferController", "RemainingTimeMask_0");
        string LocalizedText_TimeUnknown = CaptionHelper.GetLocalizedText("DatabaseTransferController", "TimeUnknown");
        string LocalizedText_TotalCopiedMask_0_1 = CaptionHelper.GetLocalizedText("DatabaseTransferController", "TotalCopiedMask_0_1");
        #endregion
    }
}
