/*
 * Shows and edits the properties of one database entry. Name and comment are edited in place on
 * the DatabasesListItem, while facts about the file are read in the background and listed in a
 * read-only two-column grid. When the form is first shown, GetDatabaseInfo starts a task that runs
 * TryToGetDbInfo off the UI thread. A continuation on the UI thread turns the returned dictionary
 * into DBProp rows through CreatePropertiesList, and the grid's CustomRowCellEdit handler picks
 * special editors for the file row and the error row. The change-location button runs a second
 * dialog and then ChangeDbLocation, which copies the database and its data folder under a progress
 * form, rolls back on failure, repoints the entry and reloads the info.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo.Updating;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using TaldaNor.Configuration;
using TaldaNor.Common.Tools;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.Win.Editors;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace TaldaNor.Win
{
    public partial class DatabasePropertiesDialog : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The running application. Its Title captions message boxes, and its assembly version is
        /// compared with the database's module version.
        /// </summary>
        private readonly WindowsFormsApplication application;
        /// <summary>
        /// The list entry being shown, changed in place: FileName after a relocation, TotalSize
        /// after each successful info load, and Name and Comment only on OK.
        /// </summary>
        private DatabasesListItem databaseItem;
        /// <summary>
        /// Replaced in the constructor by the application assembly's version; the background info
        /// task reads it to decide AssemblyVersioinMismatch.
        /// </summary>
        private Version appVersion = new Version();

        #region Localization
        /// <summary>
        /// These captions are fetched once, when the form is constructed and before the constructor
        /// body runs, and are used only by the relocation progress form.
        /// </summary>
        private string LocalizedText_CopyingFiles = CaptionHelper.GetLocalizedText("DatabaseTransferController", "CopyingFiles");
        private string LocalizedText_RemainingTimeMask_0 = CaptionHelper.GetLocalizedText("DatabaseTransferController", "RemainingTimeMask_0");
        private string LocalizedText_TimeUnknown = CaptionHelper.GetLocalizedText("DatabaseTransferController", "TimeUnknown");
        private string LocalizedText_TotalCopiedMask_0_1 = CaptionHelper.GetLocalizedText("DatabaseTransferController", "TotalCopiedMask_0_1");
        private string LocalizedText_OperationCompleting = CaptionHelper.GetLocalizedText("DatabaseTransferController", "OperationCompleting");
        private string LocalizedText_OperationCancelling = CaptionHelper.GetLocalizedText("DatabaseTransferController", "OperationCancelling");
        private string LocalizedText_DatabaseSetup = CaptionHelper.GetLocalizedText("DatabaseTransferController", "DatabaseSetup");
        private string LocalizedText_DeletingTmpFiles = CaptionHelper.GetLocalizedText("DatabaseTransferController", "DeletingTmpFiles");
        private string LocalizedText_ConfirmCancellation = CaptionHelper.GetLocalizedText("DatabaseTransferController", "ConfirmCancellation");

        /// <summary>
        /// Overrides the designer's captions with localized ones; the constructor calls it last,
        /// after every control exists.
        /// </summary>
        private void LocalizeControls()
        {
            this.Text = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "Text");
            DatabaseNameLayoutItem.Text = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "DatabaseNameLayoutItemText");
            DatabaseCommentLayoutItem.Text = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "DatabaseCommentLayoutItemText");
            DatabasePathLayoutItem.Text = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "DatabasePathLayoutItemText");
            ChangeLocationButton.Text = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "ChangeLocationButtonText");
            OkButton.Text = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "OkButtonText");
            cancelButton.Text = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "CancelButtonText");
        }
        #endregion

        #region Images for error indicators
        /// <summary>
        /// Image order is fixed by the constructor and read by index in the error cell editor: 0
        /// valid, 1 skipped (used as a warning), 2 error.
        /// </summary>
        private DevExpress.Utils.ImageCollection imageCollection = new DevExpress.Utils.ImageCollection();
        /// <summary>
        /// One editor shared by the error row; its single item is cleared and rebuilt each time the
        /// grid asks for that cell's editor.
        /// </summary>
        private RepositoryItemImageComboBox errorRepositoryItem;
        #endregion

        /// <summary>
        /// Cancels the background info load when the form closes. The relocation uses its own local
        /// source, not this one.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public DatabasePropertiesDialog(DatabasesListItem db, WindowsFormsApplication app)
        {
            // Must run first, as every control used below is created there.
            this.InitializeComponent();

            this.application = app;
            this.databaseItem = db;

            this.ActiveControl = cancelButton;

            // The info load starts on Shown rather than here, so the form is visible with its
            // loading panel before the work begins.
            this.Shown += new EventHandler(this.DatabasePropertiesDialog_Shown);
            this.FormClosing += new FormClosingEventHandler(this.DatabasePropertiesDialog_FormClosing);

            // Editors are chosen per cell at run time, because the Value column holds both plain
            // strings and the raw DBErrorCode of the error row.
            gridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView_CustomRowCellEdit);

            DatabaseNameTextEdit.Text = databaseItem.Name;
            
            // Only the folder part of the path is shown; e.g. a FileName of C:\Data\main.db shows
            // C:\Data.
            string dir = Path.GetDirectoryName(databaseItem.FileName);
            DatabaseFolderTextEdit.Text = dir;
            
            DatabaseCommentTextEdit.Text = databaseItem.Comment;

            Image validImage, errorImage, skippedImage;
            // Valid and skipped icons come from the framework's image loader; the critical icon
            // comes from the error provider.
            ImageInfo imageInfo = ImageLoader.Instance.GetImageInfo("State_Validation_Valid");
            validImage = imageInfo.Image;
            errorImage = DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider.GetErrorIconInternal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
            skippedImage = ImageLoader.Instance.GetImageInfo("State_Validation_Skipped").Image;
            // All three icons are scaled to 12 by 12 pixels so they fit a grid row.
            imageCollection.ImageSize = new Size(12, 12);
            imageCollection.AddImage(validImage);
            imageCollection.AddImage(skippedImage);
            imageCollection.AddImage(errorImage);

            this.errorRepositoryItem = new RepositoryItemImageComboBox {
                SmallImages = imageCollection,
                LargeImages = imageCollection
            };
            
            errorRepositoryItem.ReadOnly = false;
            // With the drop-down buttons cleared, the combo shows one image and caption without
            // offering a list to pick from.
            errorRepositoryItem.Buttons.Clear();

            this.appVersion = this.application.GetType().Assembly.GetName().Version;

            LocalizeControls();
        }

        /// <summary>
        /// Picks the editor for the Value column by the row's Key: a link for the database file, an
        /// image combo for the error code, and the default text editor for every other row.
        /// </summary>
        private void gridView_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.Name == "colPropValue")
            {
                int rowHandle = e.RowHandle;
                // Negative row handles do not address a data row, so only data rows are looked at.
                if (rowHandle > -1)
                {
                    // The row's Key is read from the bound DBProp by field name, since the grid
                    // has no column for it.
                    DBPropKey key = (DBPropKey)((object)gridView.GetRowCellValue(rowHandle, "Key"));
                    if (key == DBPropKey.DatabaseFile)
                    {
                        RepositoryItemHyperLinkEdit hlEdit = new RepositoryItemHyperLinkEdit {
                            SingleClick = true
                        };
                        // Marking the event handled stops the link editor from opening the text as
                        // a link itself; instead the folder is opened with the file selected.
                        hlEdit.OpenLink += (object o, DevExpress.XtraEditors.Controls.OpenLinkEventArgs a) => 
                        {
                            a.Handled = true;
                            if (databaseItem != null)
                            {
                                string databaseFile = databaseItem.FileName;
                                CommonProc.OpenFolderAndSelectItem(databaseFile);
                            }
                        };
                        e.RepositoryItem = hlEdit;
                    }
                    else if (key == DBPropKey.Error)
                    {
                        // This cast works only because CreatePropertiesList stores the error value
                        // as the DBErrorCode itself, not as text.
                        DBErrorCode errCode = (DBErrorCode)((object)gridView.GetRowCellValue(rowHandle, "Value"));
                        if (errCode == DBErrorCode.None)
                        {
                            errorRepositoryItem.Items.Clear();
                            // No error: image 0 with the caption "OK".
                            errorRepositoryItem.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("OK", (object)errCode, 0));
                            e.RepositoryItem = errorRepositoryItem;
                        }
                        else
                        {
                            // Default icon is the error icon; the version mismatch and possibly
                            // locked cases get the skipped icon as warnings instead.
                            int imageIndex = 2;
                            String localizedText = CaptionHelper.GetLocalizedText("Enums\\DBErrorCode", errCode.ToString());
                            if (errCode == DBErrorCode.AssemblyVersioinMismatch)
                            {
                                localizedText = localizedText + " [" + appVersion.ToString() + "]";
                                imageIndex = 1;
                            }
                            else if (errCode == DBErrorCode.DatabaseIsPossiblyLocked)
                            {
                                imageIndex = 1;
                            }
                            // The shared editor holds exactly one item, matching this cell's
                            // value, so the combo shows that caption and image.
                            errorRepositoryItem.Items.Clear();
                            errorRepositoryItem.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(localizedText, (object)errCode, imageIndex));
                            e.RepositoryItem = errorRepositoryItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels only the info load started by GetDatabaseInfo; TryToGetDbInfo checks this token
        /// between its steps and the task then ends Canceled.
        /// </summary>
        private void DatabasePropertiesDialog_FormClosing(object o, FormClosingEventArgs e)
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
        }

        private void DatabasePropertiesDialog_Shown(object o, EventArgs e)
        {
            try
            {
                // Exceptions thrown while starting the load are wrapped for the framework's
                // user-facing error handling; errors inside the task are not seen here but become
                // an Error row or a faulted task.
                GetDatabaseInfo();
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Runs on Shown and again after each successful relocation. Each run locks the inputs and
        /// shows the loading panel, and the continuation unlocks them whatever the task's outcome.
        /// </summary>
        private void GetDatabaseInfo()
        {
            CancellationToken cancellationToken = cancellationTokenSource.Token;
            // Created but not started, so the continuation can be attached and the UI prepared
            // before any work runs.
            Task<Dictionary<DBPropKey, object>> getDbInfoTask = new Task<Dictionary<DBPropKey, object>>(() => {
                return TryToGetDbInfo(databaseItem.FileName, cancellationToken);
            },
            cancellationToken
            );

            // Scheduled on the UI thread's context so it may touch controls; it runs on success,
            // fault and cancellation alike.
            getDbInfoTask.ContinueWith((t) => {
                // The form may have closed while the task ran, and touching disposed controls
                // would throw.
                if (this.IsDisposed || this.Disposing)
                {
                    return;
                }
                gridView.HideLoadingPanel();
                OkButton.Enabled = true;
                ChangeLocationButton.Enabled = true;
                DatabaseNameTextEdit.Properties.ReadOnly = false;
                DatabaseCommentTextEdit.Properties.ReadOnly = false;

                // On fault or cancellation the grid keeps its old data source, which on the first
                // load is none.
                if (t.IsCanceled == false && t.IsFaulted == false)
                {
                    Dictionary<DBPropKey, object> dict = t.Result;
                    List<DBProp> dataSource = CreatePropertiesList(dict);
                    if (dict.ContainsKey(DBPropKey.TotalLength))
                    {
                        // Unboxed as ulong because TryToGetDbInfo stores TotalLength as ulong;
                        // this cached size is the total the relocation progress divides by.
                        databaseItem.TotalSize = (ulong)dict[DBPropKey.TotalLength];
                    }
                    gridControl.DataSource = dataSource;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // The UI is locked before Start so the user cannot edit or relocate while the task
            // reads the file.
            OkButton.Enabled = false;
            ChangeLocationButton.Enabled = false;
            gridView.ShowLoadingPanel();
            DatabaseNameTextEdit.Properties.ReadOnly = true;
            DatabaseCommentTextEdit.Properties.ReadOnly = true;
            // Text is reset from the item on each run, so after a relocation the folder box shows
            // the new path; typed but unsaved name or comment text is replaced as well.
            DatabaseNameTextEdit.Text = databaseItem.Name;
            DatabaseCommentTextEdit.Text = databaseItem.Comment;
            string dir = Path.GetDirectoryName(databaseItem.FileName);
            DatabaseFolderTextEdit.Text = dir;
            getDbInfoTask.Start();
        }

        /// <summary>
        /// Runs on a worker thread and collects facts about the database file into a dictionary.
        /// DatabaseFile is always present, and each normal return adds exactly one Error entry,
        /// DBErrorCode.None when every check passes. Cancellation is rethrown; other exceptions
        /// become an Error code.
        /// </summary>
        private Dictionary<DBPropKey, object> TryToGetDbInfo(string databaseFile, CancellationToken cancellationToken)
        {
            Dictionary<DBPropKey, object> dict = new Dictionary<DBPropKey, object>();
            dict.Add(DBPropKey.DatabaseFile, databaseFile);

            // A missing file with a sibling ".tmp" file, e.g. main.db plus main.db.tmp, is
            // reported as possibly locked rather than not found; the relocation code treats the
            // same state as its tmp mode.
            if (!File.Exists(databaseFile))
            {
                string tmpFile = databaseFile + ".tmp";
                if (File.Exists(tmpFile))
                {
                    dict.Add(DBPropKey.Error, DBErrorCode.DatabaseIsPossiblyLocked);
                }
                else
                {
                    dict.Add(DBPropKey.Error, DBErrorCode.DatabaseFileNotFound);    
                }
                return dict; 
            }

            dict.Add(DBPropKey.ConnectionType, ConnectionType.Local);

            string databaseConnection;
            string filename;
            IDataLayer dataLayer = null;
            try
            {
                // The path is wrapped in double quotes before it is passed to the
                // connection-string builder.
                filename = "\"" + databaseFile + "\"";
                databaseConnection = AccessConnectionProvider.GetConnectionString(filename);
                dict.Add(DBPropKey.ConnectionSting, databaseConnection);

                XPDictionary xpoDictionary = XpoTypesInfoHelper.GetXpoTypeInfoSource().XPDictionary;
                // SchemaAlreadyExists keeps XPO from creating or altering tables; a schema that
                // does not match the types raises SchemaCorrectionNeededException, mapped below to
                // NeedToUpdateDatabase.
                dataLayer = XpoDefault.GetDataLayer(databaseConnection, xpoDictionary, DevExpress.Xpo.DB.AutoCreateOption.SchemaAlreadyExists);

                using (DevExpress.Xpo.UnitOfWork unitOfWork = new DevExpress.Xpo.UnitOfWork(dataLayer))
                {
                    // Checked between the slow steps; it throws OperationCanceledException
                    // carrying the task's token, so the task ends Canceled.
                    cancellationToken.ThrowIfCancellationRequested();

                    XPClassInfo moduleInfoClassInfo = unitOfWork.GetClassInfo<DevExpress.ExpressApp.Xpo.Updating.ModuleInfo>();
                    // Loads all ModuleInfo records with no criteria, no sorting and no count
                    // limit; OfType drops anything that is not a ModuleInfo.
                    IEnumerable<DevExpress.ExpressApp.Xpo.Updating.ModuleInfo> moduleInfoCollection = unitOfWork.GetObjects(moduleInfoClassInfo, null, null, Int32.MaxValue, false, true).OfType<DevExpress.ExpressApp.Xpo.Updating.ModuleInfo>();

                    if (moduleInfoCollection == null)
                    {
                        dict.Add(DBPropKey.Error, DBErrorCode.DatabaseNotTaldaNor);
                        return dict;
                    }
                    else
                    {
                        // The file counts as a TaldaNor database only if it has both the main
                        // "TaldaNor" module record and the "TaldaNorModule" record.
                        DevExpress.ExpressApp.Xpo.Updating.ModuleInfo ralvidorAppModuleInfo = moduleInfoCollection.FirstOrDefault((m) => { return m.IsMain == true && m.Name == "TaldaNor"; });
                        DevExpress.ExpressApp.Xpo.Updating.ModuleInfo ralvidorModuleInfo = moduleInfoCollection.FirstOrDefault((i) => { return i.Name == "TaldaNorModule"; });

                        if (ralvidorAppModuleInfo == null || ralvidorModuleInfo == null)
                        {
                            dict.Add(DBPropKey.Error, DBErrorCode.DatabaseNotTaldaNor);
                            return dict;
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                        moduleInfoClassInfo = unitOfWork.GetClassInfo<TaldaNor.Module.DC.IExamination>();
                        // Evaluate with a Count aggregate and null criteria counts every stored
                        // examination without loading the objects.
                        int examCount = (int)unitOfWork.Evaluate<TaldaNor.Module.DC.IExamination>(new AggregateOperand("", Aggregate.Count), null);
                        dict.Add(DBPropKey.ExaminationsCount, examCount);

                        cancellationToken.ThrowIfCancellationRequested();
                        moduleInfoClassInfo = unitOfWork.GetClassInfo<TaldaNor.Module.DC.IPatient>();
                        int patientsCount = (int)unitOfWork.Evaluate<TaldaNor.Module.DC.IPatient>(new AggregateOperand("", Aggregate.Count), null);
                        dict.Add(DBPropKey.PatientsCount, patientsCount);

                        cancellationToken.ThrowIfCancellationRequested();
                        // The data folder is derived from the database path; its files, as listed
                        // by the helper with the same token, make up FilesLength and FilesCount.
                        string dataDirectory = FileSystemStoreConfig.GetFileData(databaseFile);
                        IEnumerable<FileInfo> filesCollection = CommonProc.GetFilesFromDirectory(new DirectoryInfo(dataDirectory), cancellationToken);
                        long totalFilesSize = 0;
                        foreach (FileInfo fi in filesCollection)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            totalFilesSize += fi.Length;
                        }

                        // FilesLength and DatabaseLength are boxed as long and TotalLength as
                        // ulong; CreatePropertiesList and the Shown continuation unbox with these
                        // exact types, so changing one here needs the matching cast changed there.
                        dict.Add(DBPropKey.FilesLength, totalFilesSize);
                        dict.Add(DBPropKey.FilesCount, filesCollection.Count());

                        // The TaldaNorModule record's version string is parsed here; a malformed
                        // string throws and ends up as DBErrorCode.Unhandled.
                        dict.Add(DBPropKey.Version, new Version(ralvidorModuleInfo.Version));

                        FileInfo fileInfo = new FileInfo(databaseFile);
                        // Without the file, the dates, DatabaseLength and TotalLength entries are
                        // left out and their rows do not appear.
                        if (fileInfo.Exists)
                        {
                            dict.Add(DBPropKey.CreationTime, fileInfo.CreationTime.ToString());
                            dict.Add(DBPropKey.LastAccessTime, fileInfo.LastAccessTime.ToString());
                            dict.Add(DBPropKey.DatabaseLength, fileInfo.Length);

                            // E.g. a 10,485,760-byte database file plus 94,371,840 bytes of data
                            // files gives a TotalLength of 104,857,600 bytes.
                            ulong totalSize = (ulong)totalFilesSize + (ulong)fileInfo.Length;
                            dict.Add(DBPropKey.TotalLength, totalSize);
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                        // FindObject with null criteria returns a stored organization, or null
                        // when there is none, in which case the row is omitted.
                        TaldaNor.Module.DC.IOrganization organization = unitOfWork.FindObject<TaldaNor.Module.DC.IOrganization>(null);
                        if (organization != null)
                        {
                            dict.Add(DBPropKey.Organization, organization.OrganizationName);
                        }

                        if(this.appVersion != new Version(ralvidorModuleInfo.Version))
                        {
                            dict.Add(DBPropKey.Error, DBErrorCode.AssemblyVersioinMismatch);
                        }
                        else
                        {
                            dict.Add(DBPropKey.Error, DBErrorCode.None);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown untouched so the task is marked Canceled and the continuation skips the
                // result.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures become an Error entry, so the grid still shows the rows collected
                // before the failure.
                if (ex is DevExpress.Xpo.DB.Exceptions.UnableToOpenDatabaseException)
                {
                    dict.Add(DBPropKey.Error, DBErrorCode.UnableToOpenDatabase);
                }
                else if (ex is DevExpress.Xpo.DB.Exceptions.SchemaCorrectionNeededException)
                {
                    dict.Add(DBPropKey.Error, DBErrorCode.NeedToUpdateDatabase);
                }
                else
                {
                    dict.Add(DBPropKey.Error, DBErrorCode.Unhandled);
                }
            }
            finally
            {
                // The data layer is disposed on every exit path, including the early returns and
                // cancellation.
                if (dataLayer != null)
                {
                    dataLayer.Dispose();
                }
            }

            return dict;
        }

        /// <summary>
        /// Builds the grid rows in a fixed order, which is the order shown; keys that are missing
        /// or hold null are skipped. E.g. a missing file yields only the DatabaseFile and Error
        /// rows.
        /// </summary>
        private List<DBProp> CreatePropertiesList(Dictionary<DBPropKey, object> dict)
        {
            List<DBProp> properties = new List<DBProp>();
            DBPropKey prop = DBPropKey.DatabaseFile;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    // Values are stored as text, e.g. the ConnectionType enum becomes its name.
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.ConnectionType;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.ConnectionSting;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.Version;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.Error;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    // The Error value stays a DBErrorCode object, not text, because
                    // gridView_CustomRowCellEdit casts the cell value back to the enum to pick
                    // caption and icon.
                    properties.Add(new DBProp() { Key = prop, Value = value });
                }
            }

            prop = DBPropKey.Organization;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.ExaminationsCount;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.PatientsCount;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.FilesCount;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.CreationTime;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.LastAccessTime;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    properties.Add(new DBProp() { Key = prop, Value = value.ToString() });
                }
            }

            prop = DBPropKey.DatabaseLength;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    // Unboxed as long to match how TryToGetDbInfo stored it, then formatted by the
                    // size helper.
                    long length = (long)value;
                    properties.Add(new DBProp() { Key = prop, Value = CommonProc.GetSizeString((ulong)length) });
                }
            }

            prop = DBPropKey.FilesLength;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    long length = (long)value;
                    properties.Add(new DBProp() { Key = prop, Value = CommonProc.GetSizeString((ulong)length) });
                }
            }

            prop = DBPropKey.TotalLength;
            if (dict.ContainsKey(prop))
            {
                object value = dict[prop];
                if (value != null)
                {
                    // TotalLength is the only size stored as ulong.
                    ulong length = (ulong)value;
                    properties.Add(new DBProp() { Key = prop, Value = CommonProc.GetSizeString(length) });
                }
            }

            return properties;
        }
        
        /// <summary>
        /// Opens the location dialog with parameters built from this entry; only on OK does it run
        /// the copy with the path and options the dialog left in the same object. Any exception,
        /// including one rethrown by ChangeDbLocation, is wrapped in UserFriendlyException.
        /// </summary>
        private void ChangeFolderButton_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeDbLocationParams args = new ChangeDbLocationParams(this.databaseItem);
                ChangeDbLocationDialog changeDbLocationDialog = new ChangeDbLocationDialog(this.application, args);
                
                DialogResult result = changeDbLocationDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    ChangeDbLocation(args);
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Moves the database to args.NewPath: copies the database file and its data folder, or
        /// only the .tmp file when the database file is absent, repoints the entry, optionally
        /// deletes the old copies, and on failure removes what it created. A modal progress form
        /// keeps this method waiting while a task copies; afterwards it reports success and reloads
        /// the info, or rethrows the innermost error.
        /// </summary>
        private void ChangeDbLocation(ChangeDbLocationParams args)
        {
            if (args == null)
            {
                return;
            }
            string newLocation = args.NewPath;
            DatabasesListItem databaseInfo = args.DatabaseInfo;

            ProgressForm progress = new ProgressForm{
                ShowIcon = true,
                ControlBox = true,
                MinimizeBox = true,
                ShowInTaskbar = true
            };

            progress.Title = this.LocalizedText_CopyingFiles;
            progress.Description = "";

            // A local source, separate from the form's field; only cancelTask cancels it.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;
            object locker = new object();
            // Called from the cancel button, asking first, and from closing the progress form
            // while the copy runs, asking only when the user closes it. It holds the lock the copy
            // takes around each buffer write, so no write happens while the question is open;
            // answering No lets the copy go on.
            Action<bool> cancelTask = (bool userClosing) =>
            {
                lock (locker)
                {
                    if (userClosing)
                    {
                        DialogResult result = WinApplication.Messaging.Show(
                            this.LocalizedText_ConfirmCancellation,
                            this.application.Title,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question
                        );
                        if (result == DialogResult.No)
                        {
                            return;
                        }
                    }
                    
                    if (cancellationTokenSource != null)
                    {
                        cancellationTokenSource.Cancel();
                    }
                }
            };

            // The total is the TotalSize cached by the last successful info load, e.g. 104,857,600
            // bytes, so percent and remaining time rely on that load.
            long totalSize = (long)databaseInfo.TotalSize;
            long totalCopy = 0;
            int percent = -1;
            string file = "";
            // Runs on the UI thread through Application.DoEvents, so the counters shared with the
            // timer are not locked. totalSize comes from the last info load, or from the tmp file
            // in tmp mode; if it is 0, the percent division gives NaN or infinity, and the int
            // cast of that is undefined.
            Action<long, string> progressReporter = (long bytesCopy, string copiedFile) => {
                totalCopy += bytesCopy;
                // E.g. after 52,428,800 of 104,857,600 bytes, newPercent is 50; the form is
                // updated only when this whole number changes, not on every 1,024-byte buffer.
                int newPercent = (int)(totalCopy * 100.0 / totalSize);
                if (newPercent != percent)
                {
                    percent = newPercent;
                    progress.ProgressChanged(percent);
                    progress.Title = percent + "% " + this.LocalizedText_CopyingFiles;
                }
                if (file != copiedFile)
                {
                    file = copiedFile;
                    progress.Message = file;
                }
                Application.DoEvents();
            };

            string totalSizeStr = CommonProc.GetSizeString((ulong)totalSize);
            string initialRemainingTime = string.Format(LocalizedText_RemainingTimeMask_0, LocalizedText_TimeUnknown);
            string copyProgressStr = string.Format(LocalizedText_TotalCopiedMask_0_1, 0, totalSizeStr);
            copyProgressStr = copyProgressStr + " " + initialRemainingTime;
            progress.Description = copyProgressStr;

            // Weight of each new sample in the smoothed speed: avgSpeed keeps 97.5% of its old
            // value and takes 2.5% of the latest, so the estimate changes slowly.
            double smooth = 0.025;
            double time = 0;
            double avgSpeed = double.NaN;
            double lastSpeed = 0;
            DateTime firstTime = DateTime.MinValue;
            // Fires every 500 ms on a thread-pool thread and only rewrites the description line;
            // the copy task starts it and disposes it in its finally block.
            System.Timers.Timer timer = new System.Timers.Timer(500);
            timer.Elapsed += (object o, System.Timers.ElapsedEventArgs a) => 
            {
                // Time is measured from the first tick, so at that tick time is 0, lastSpeed stays
                // 0 and avgSpeed stays NaN, which shows the time as unknown.
                if (firstTime == DateTime.MinValue)
                {
                    firstTime = a.SignalTime;
                }
                time = (a.SignalTime - firstTime).TotalSeconds;
                if (time > 0)
                {
                    // lastSpeed is the mean rate since the first tick, not the rate of the last
                    // interval; e.g. 52,428,800 bytes after 10 s gives 5,242,880 bytes per second.
                    lastSpeed = totalCopy / time;
                }
                if (Double.IsNaN(avgSpeed) && time > 0)
                {
                    // The first real sample seeds the average, because blending with NaN would
                    // keep it NaN.
                    avgSpeed = lastSpeed;
                }
                avgSpeed = smooth * lastSpeed + (1.0 - smooth) * avgSpeed;

                long bytesToCopy = totalSize - totalCopy;
                TimeSpan remainingTime = TimeSpan.MinValue;
                if (avgSpeed > 0)
                {
                    // E.g. 52,428,800 bytes left at 5,242,880 bytes per second gives 10 s, rounded
                    // to whole seconds.
                    TimeSpan timeSpan = TimeSpan.FromSeconds(bytesToCopy / avgSpeed);
                    remainingTime = TimeSpan.FromSeconds(Math.Round(timeSpan.TotalSeconds));
                }

                string remainingTimeStr = LocalizedText_TimeUnknown;
                // MinValue marks an unknown estimate; estimates over 12 hours are shown as unknown
                // too.
                if (remainingTime > TimeSpan.MinValue && remainingTime <= TimeSpan.FromHours(12))
                {
                    remainingTimeStr = remainingTime.ToString();
                }
                remainingTimeStr = string.Format(LocalizedText_RemainingTimeMask_0, remainingTimeStr);

                string totalCopiedStr = CommonProc.GetSizeString((ulong)totalCopy);
                copyProgressStr = string.Format(LocalizedText_TotalCopiedMask_0_1, totalCopiedStr, totalSizeStr);

                string updatedMessage = copyProgressStr;
                if (!string.IsNullOrEmpty(remainingTimeStr))
                {
                    updatedMessage = updatedMessage + " " + remainingTimeStr;
                }
                progress.Description = updatedMessage;
            };

            List<FileInfo> srcFiles = new List<FileInfo>();
            List<FileInfo> copiedFiles = new List<FileInfo>();
            // Copies one file, recording the source only after it opens and the destination only
            // after it is created, so later deletion and rollback touch only files this run
            // handled.
            Action<string, string> copyFile = (string src, string dest) => {
                Stream source = null;
                Stream destination = null;
                try
                {
                    while (true)
                    {
                        try
                        {
                            // FileShare.ReadWrite lets the file be opened while another handle has
                            // it open for writing.
                            source = File.Open(src, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            srcFiles.Add(new FileInfo(src));
                            break;
                        }
                        catch (IOException ex)
                        {
                            // Abort cancels the whole move through the task's catch block; Ignore
                            // skips this file, which is then neither copied nor deleted later;
                            // Retry tries to open it again.
                            DialogResult result = MessageBox.Show(ex.Message, this.application.Title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
                            if (result == DialogResult.Abort)
                            {
                                throw new OperationCanceledException();
                            }
                            if (result == DialogResult.Ignore)
                            {
                                return;
                            }
                        }
                    }
                    // CreateNew throws if the destination already exists, which fails the task and
                    // rolls back, so an existing file at the new place is not overwritten.
                    destination = File.Open(dest, FileMode.CreateNew, FileAccess.Write);
                    copiedFiles.Add(new FileInfo(dest));
                    byte[] buffer = new byte[1024];
                    int length = 0;
                    while ((length = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                        lock (locker)
                        {
                            destination.Write(buffer, 0, length);
                        }
                        // Reported per buffer, with the source path shown as the current file.
                        progressReporter(length, src);
                    }
                }
                finally
                {
                    if (source != null)
                    {
                        source.Close();
                    }
                    if (destination != null)
                    {
                        destination.Close();
                    }
                }
            };

            List<DirectoryInfo> srcDirs = new List<DirectoryInfo>();
            List<DirectoryInfo> createdDirs = new List<DirectoryInfo>();
            Action<DirectoryInfo, DirectoryInfo> copyAll = null;
            // Recursively copies the data folder. A source folder is added to srcDirs after its
            // content is processed, and is deleted only once empty, so a folder that still holds
            // a skipped file is kept when old files are removed.
            copyAll = (DirectoryInfo src, DirectoryInfo dest) => {
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                // CreateDirectory does nothing if the folder exists. Only destinations that did
                // not exist before are recorded, so rollback leaves folders that were already
                // there.
                if (!Directory.Exists(dest.FullName))
                {
                    createdDirs.Add(dest);
                }
                Directory.CreateDirectory(dest.FullName);
                foreach (FileInfo fi in src.GetFiles())
                {
                    string srcFile = fi.FullName;
                    string destFile = Path.Combine(dest.FullName, fi.Name);
                    copyFile(srcFile, destFile);
                }
                foreach (DirectoryInfo subDir in src.GetDirectories())
                {
                    DirectoryInfo nextDstDir = new DirectoryInfo(Path.Combine(dest.FullName, subDir.Name));
                    copyAll(subDir, nextDstDir);
                }
                srcDirs.Add(src);
            };

            Func<Exception, Exception> getInnerException = null;
            // Follows InnerException to the deepest one, e.g. an AggregateException around an
            // IOException yields the IOException.
            getInnerException = (Exception ex) => {
                if (ex.InnerException != null)
                {
                    return getInnerException(ex.InnerException);
                }
                else
                {
                    return ex;
                }
            };
            
            // The copy body, created unstarted with the local token and started from the progress
            // form's Shown event.
            Task dbCopyTask = new Task(
                () => {
                    try
                    {
                        timer.Start();
                        string dbFile = databaseInfo.FileName;
                        FileInfo dbFileInfo = new FileInfo(dbFile);
                        bool tmpMode = false;
                        string tmpFile = dbFile + ".tmp";
                        // Tmp mode is the state TryToGetDbInfo reports as possibly locked: only
                        // the .tmp file exists.
                        if (File.Exists(tmpFile) && dbFileInfo.Exists == false)
                        {
                            tmpMode = true;
                        }
                        string dbFileNewPath = Path.Combine(newLocation, dbFileInfo.Name);
                        string filesDir = FileSystemStoreConfig.GetFileData(dbFile);
                        string filesDirNewPath = FileSystemStoreConfig.GetFileData(dbFileNewPath);
                        if (!tmpMode)
                        {
                            copyFile(dbFile, dbFileNewPath);
                            // An empty srcFiles after the first copy means the user chose Ignore
                            // for the database file itself; the move is then abandoned and rolled
                            // back.
                            if (srcFiles.Count == 0)
                            {
                                throw new OperationCanceledException();
                            }
                            // The data folder path is derived from the database path at both ends,
                            // so the files land where the new database path expects them.
                            copyAll(new DirectoryInfo(filesDir), new DirectoryInfo(filesDirNewPath));
                        }
                        else
                        {
                            string tmpFileNewPath = Path.Combine(newLocation, Path.GetFileName(tmpFile));
                            // In tmp mode only the .tmp file is copied, so the progress total is
                            // replaced by its length, and old files are always deleted afterwards.
                            totalSize = new FileInfo(tmpFile).Length;
                            totalSizeStr = CommonProc.GetSizeString((ulong)totalSize);
                            copyFile(tmpFile, tmpFileNewPath);
                            args.DeleteOldFiles = true;
                        }

                        // Set before old files are deleted; failures while deleting are only
                        // logged, so the entry points at the new copy even if old files remain.
                        databaseItem.FileName = dbFileNewPath;

                        progress.Title = this.LocalizedText_OperationCompleting;
                        progress.Description = "";
                        progress.ProgressChanged(-1);
                        progress.Message = LocalizedText_DatabaseSetup;
                        
                        if (args.DeleteOldFiles)
                        {
                            progress.Message = LocalizedText_DeletingTmpFiles;
                            foreach (FileInfo fileInfo in srcFiles)
                            {
                                try
                                {
                                    if (fileInfo.Exists)
                                    {
                                        fileInfo.Delete();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
                                }
                            }
                            // srcDirs lists child folders before their parents, so deleting in
                            // this order with Delete(false) empties the tree from the bottom up.
                            foreach (DirectoryInfo directoryInfo in srcDirs)
                            {
                                try
                                {
                                    if (directoryInfo.Exists)
                                    {
                                        directoryInfo.Delete(false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Rollback: created folders are removed with their content first, then any
                        // copied file still left, such as the database file in a target folder
                        // that already existed.
                        progress.ProgressChanged(100);
                        progress.Title = this.LocalizedText_OperationCancelling;
                        progress.ProgressChanged(-1);
                        progress.Description = "";
                        progress.Message = LocalizedText_DeletingTmpFiles;
                        foreach (DirectoryInfo directoryInfo in createdDirs)
                        {
                            try
                            {
                                if (directoryInfo.Exists)
                                {
                                    directoryInfo.Delete(true);
                                }
                            }
                            catch (Exception ex)
                            {
                                DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
                            }
                        }
                        foreach (FileInfo fileInfo in copiedFiles)
                        {
                            try
                            {
                                if (fileInfo.Exists)
                                {
                                    fileInfo.Delete();
                                }
                            }
                            catch (Exception ex)
                            {
                                DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
                            }
                        }
                        
                        DevExpress.Persistent.Base.Tracing.Tracer.LogError(e);

                        // Rethrown so the task ends Canceled when its own token was cancelled,
                        // otherwise Faulted; an OperationCanceledException thrown without the
                        // token, as from Abort, leaves it Faulted.
                        throw;
                    }
                    finally
                    {
                        if (timer != null)
                        {
                            timer.Dispose();
                        }
                    }
                }, cancellationToken
            );
            // Closes the progress form on the UI thread whatever the outcome, which ends
            // ShowDialog below.
            dbCopyTask.ContinueWith((Task t) => {
                if (progress != null)
                {
                    progress.Close();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Starting on Shown ensures the form is visible before the task begins updating it and
            // before the continuation can close it.
            progress.Shown += new EventHandler((object o, EventArgs a) => 
            {
                dbCopyTask.Start();
            });
            
            progress.CancelButtonClick += new EventHandler<EventArgs>((object o, EventArgs a) => {
                cancelTask(true);
            });

            // While the task runs, closing is refused and turned into a cancel request; by the
            // time the continuation closes the form the task is no longer Running, so that close
            // goes through.
            progress.FormClosing += (object o, FormClosingEventArgs a) => 
            {
                if (dbCopyTask.Status == TaskStatus.Running)
                {
                    a.Cancel = true;
                    cancelTask(a.CloseReason == CloseReason.UserClosing);
                }
            };

            // Blocks here until the continuation closes the form.
            progress.ShowDialog();

            if (progress != null)
            {
                progress.Dispose();
            }
            
            // A token cancellation leaves IsCanceled true and Exception null, so neither branch
            // runs and nothing is reported.
            if (dbCopyTask.IsCanceled == false && dbCopyTask.IsFaulted == false)
            {
                string message = CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "ChangingTheDatabaseDirectorySuccessfullyCompleted");
                message = message + "\r\n\r\n" + CaptionHelper.GetLocalizedText("DatabasePropertiesDialog", "NewLocation") + ": '" + newLocation + "'\r\n\r\n";
                WinApplication.Messaging.Show(message, this.application.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                // Reloads the info so the folder box and grid show the new location.
                GetDatabaseInfo();
            }
            if (dbCopyTask.Exception != null)
            {
                Exception ex = getInnerException(dbCopyTask.Exception);
                // The innermost exception is rethrown here, and ChangeFolderButton_Click wraps it
                // for display.
                throw ex;
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel leaves Name and Comment untouched; FileName and TotalSize may still have
            // changed during this dialog.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            // Only OK writes the edited name and comment back into the shared list item.
            databaseItem.Name = DatabaseNameTextEdit.Text;
            databaseItem.Comment = DatabaseCommentTextEdit.Text;
            this.Close();
        }
    }
}
