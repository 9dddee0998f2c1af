using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Selection;
using DevExpress.Skins;
using System.Linq;
using DevExpress.Data.Filtering;

using TaldaNor.Module.DC;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Common.Tools;
using TaldaNor.Common;
using TaldaNor.FileSystemData;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Configuration;
using Nostrum.XDynamicModule;
using System.Timers;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.Base;

namespace TaldaNor.Module.Win.Editors
{
    /// <summary>
    /// The form keeps one chosen storage in currentStorage. The grid, the status bar and both
    /// delete paths act on that storage, while the import works only from the rows checked in
    /// gridSelection.
    /// </summary>
    public class AmbulatoryRecordingsManager : DevExpress.XtraEditors.XtraForm
    {
        #region localization
        /// <summary>
        /// These image names are keys for the application's image loader, read in the constructor.
        /// Unlike the caption fields below they are constants, so Localization never changes them.
        /// </summary>
        public const string Strings_ImportForm_Import_ImageName = "Import";
        public const string Strings_ImportForm_ImageName = "BO_Unknown";
        public const string Strings_ImportForm_ScanButton_ImageName = "Action_Search";
        public const string Strings_ImportForm_DeleteButton_ImageName = "Action_Delete";
        public const string Strings_ImportForm_Status_Complete_ImageName = "State_Validation_Valid";
        public const string Strings_ImportForm_Status_Recording_ImageName = "State_Validation_Skipped";
        /// <summary>
        /// Localization overwrites most of these English defaults before the constructor uses them.
        /// The three disk-space warning texts are not reloaded there and keep the values written
        /// here.
        /// </summary>
        string Strings_ImportForm_Text = "Import files";
        string Strings_ImportForm_DevicesBarEdit_Caption = "Devices";
        string Strings_ImportForm_ScanButton_Caption = "Scan";
        string Strings_ImportForm_ImportButton_Caption = "Download/Import";
        string Strings_ImportForm_DeleteButton_Caption = "Delete";
        string Strings_ImportForm_EditButton_Caption = "Edit";
        string Strings_ImportForm_CloseButton_Caption = "Close";

        /// <summary>
        /// These three texts become the display texts of the Status column's image combo items, so
        /// they must be final before the constructor builds that editor.
        /// </summary>
        string Strings_ImportForm_Status_Complete_Text = "Complete";
        string Strings_ImportForm_Status_Recording_Text = "Waiting for download...";
        string Strings_ImportForm_Status_NotDownloaded_Text = "Not downloaded";
        /// <summary>
        /// The constructor assigns these captions to the grid columns it creates by field name.
        /// </summary>
        string Strings_ImportForm_ExaminationGrid_ColumnDate_Caption = "Date";
        string Strings_ImportForm_ExaminationGrid_ColumnPatInfo_Caption = "Patient Info";
        string Strings_ImportForm_ExaminationGrid_ColumnFileName_Caption = "File Name";
        string Strings_ImportForm_ExaminationGrid_ColumnFileLength_Caption = "Length";
        string Strings_ImportForm_ExaminationGrid_ColumnStatus_Caption = "Status";
        string Strings_ImportForm_ExaminationGrid_ColumnFileFullName_Caption = "File";
        string Strings_ImportForm_ExaminationGrid_ColumnId_Caption = "ID";
        string Strings_ImportForm_ExaminationGrid_ColumnLinkedId_Caption = "Linked ID";

        string Strings_ImportForm_ScanningProgress_Caption = "Scanning...";

        string Strings_ImportForm_ProgressForm_Title = "Importing files...";
        string Strings_ImportForm_Warning_NotEenoughDiskSpace_Title = "Not enough disk space";
        /// <summary>
        /// This text is static because RecordingInfo.PatInfo reads it without a form instance. It
        /// is fetched once when the class is first used, not in Localization.
        /// </summary>
        public static readonly string Strings_ImportForm_Warning_FileCorruptedOrNotSupported = CaptionHelper.GetLocalizedText("ImportForm", "Warning_FileCorruptedOrNotSupported");
        string Strings_ImportForm_Warning_NotEenoughDiskSpace = "There is not enough available disk space to complete this operation.\r\nFree some disk space and retry.\r\n";
        /// <summary>
        /// DoImport fills the placeholders with required space, available space and the shortfall,
        /// in that order, each already formatted as a size string.
        /// </summary>
        string Strings_ImportForm_Warning_NotEenoughDiskSpace_DetailsMask_0_1_2 = " - Required space: {0}\r\n - Available space: {1}\r\n - Additional needed space: {2}\r\n";
        string Strings_ImportForm_StatusBar_diskInfoBarItem_Caption = "Disk info";
        string Strings_ImportForm_StatusBar_maxRecDurationBarStaticItem_Caption = "Maximum recording duration";
        /// <summary>
        /// The disk mask takes free space as {0} and total size as {1}; the duration mask prints
        /// hours with one decimal place.
        /// </summary>
        string Strings_ImportForm_StatusBar_diskInfoBarItem_CaptionMask_0_1 = "Disk info: {0} avalible of {1}";
        string Strings_ImportForm_StatusBar_maxRecDurationBarStaticItem_CaptionMask_0 = "Maximum recording duration: {0:0.0} hours";
        string Strings_ImportForm_DeleteDialog_ConfirmationMessage = "You are about to delete the selected file(s). Do you want to proceed?";
        string Strings_ImportForm_DeleteDialog_Title = "Delete";

        string Strings_ImportForm_UnknownError_Text = "There was an error while performing this operation.";
        /// <summary>
        /// {0} is filled with Config.TraceLogFile wherever an error points the user to the log.
        /// </summary>
        string Strings_ImportForm_UnknownError_DetailsMask_0 = "See the logfile '{0}' for details.";

        string Strings_ImportForm_ConfirmCancellation = "Are you sure that you want to cancel this operation?";

        /// <summary>
        /// The text is appended right after a number, so a single-file import shows a title such as
        /// "40% completed - Importing file...".
        /// </summary>
        string Strings_ImportForm_PersentCompleted_ImportingFiles = "% completed - Importing file...";
        string Strings_ImportForm_EstimatedTimeUnknown = "unknown";
        string Strings_ImportForm_EstimatedTimeLeft = "Estimated time left";
        string Strings_ImportForm_ProcessingFile = "Processing file";
        /// <summary>
        /// {0} is the 1-based number of the file being processed and {1} the count of checked rows.
        /// </summary>
        string Strings_ImportForm_ImportingFilesMask_0_1 = "Importing files ({0} of {1})";
        string Strings_ImportForm_ImportCompleted = "Import completed";
        string Strings_ImportForm_ProcessingCompleted = "Processing completed";
        string Strings_ImportForm_ImportComplete = "Import complete.";
        string Strings_ImportForm_ClickFinishToContinueMask_0 = "Click \"Finish\" to continue...";
        string Strings_ImportForm_OneOrMoreFilesProcessedWithAnError = "One or more files, processed with an error.";
        string Strings_ImportForm_SomeFilesCannotBeProcessed = "Some files cannot be processed";

        string Strings_ImportForm_FinishButton_Text = "Close";
        string Strings_ImportForm_CancelButton_Text = "Cancel";
        #endregion localization

        /// <summary>
        /// WM_DEVICECHANGE is the Windows message id, and the two DBT values are the WParam event
        /// codes for a device that arrived or was fully removed. WndProc compares against all
        /// three.
        /// </summary>
        const int WM_DEVICECHANGE = 0x0219;
        const uint DBT_DEVICEARRIVAL = 0x8000;
        const uint DBT_DEVICEREMOVECOMPLETE = 0x8004;

        //---------------------------------------------------------------------
        // Class: StorageDescription
        //---------------------------------------------------------------------

        class StorageDescription
        {
            /// <summary>
            /// Name is the DisplayMember of the device combo, so this text is exactly what the user
            /// chooses from.
            /// </summary>
            public string Name
            {
                get
                {
                    // The name is built as "Model ( X: )". It is empty when no device is set, even
                    // if a drive is.
                    string ret = "";
                    if (Device != null)
                    {
                        string name = Device.Name;
                        if (!string.IsNullOrEmpty(name))
                        {
                            ret += name;
                        }
                        if (Drive != null)
                        {
                            // A root DriveInfo.Name looks like "E:\"; trimming backslashes leaves
                            // "E:", so the entry reads "Model ( E: )".
                            ret += " ( " + Drive.Name.Trim('\\') + " )";
                        }
                    }
                    return ret;
                }
            }
            /// <summary>
            /// Hiding these keeps editors that build columns from the type's public properties,
            /// such as the device lookup, down to the Name text.
            /// </summary>
            [Browsable(false)]
            public DeviceDescription Device { get; set; }
            [Browsable(false)]
            public DriveInfo Drive { get; set; }
            /// <summary>
            /// The scan fills this list once per drive. DoDelete and deleteMenuItem_Click replace
            /// it with a new, shorter list after deleting files, and the grid is rebound to that
            /// list.
            /// </summary>
            [Browsable(false)]
            public IEnumerable<RecordingInfo> RecorgingInfos { get; set; }
        }

        //---------------------------------------------------------------------
        // Class: DeviceDescription
        //---------------------------------------------------------------------

        public class DeviceDescription
        {
            /// <summary>
            /// Holds the model name the module reported for the device.
            /// </summary>
            public string Name { get; set; }
        }

        //---------------------------------------------------------------------
        // RecordingStatus
        //---------------------------------------------------------------------

        enum RecordingStatus
        {
            /// <summary>
            /// Create sets every record to None, and the scan moves matched records to Completed or
            /// NotDownloaded. The values double as keys of the status combo items built in the
            /// constructor.
            /// </summary>
            None = 0, WaitingForDownload = 1, Completed = 2, NotDownloaded = 3,
        }

        //---------------------------------------------------------------------
        // RecordingInfo
        //---------------------------------------------------------------------

        class RecordingInfo
        {
            /// <summary>
            /// The Status column shows this through the image combo editor. The import can switch
            /// it to Completed on the worker thread, and the grid shows that change after the
            /// refresh that follows the import dialog.
            /// </summary>
            public RecordingStatus Status { get; set; }
            /// <summary>
            /// This is the examination ID text from the file header. The scan tries to parse it as
            /// a Guid and look the examination up by Oid.
            /// </summary>
            public string ID { get; set; }
            /// <summary>
            /// This FileInfo is taken at scan time. FileName, FileFullName and FileLength are all
            /// derived from it, and deletion removes the file through it.
            /// </summary>
            public FileInfo fileInfo { get; set; }
            /// <summary>
            /// This is the examination start from the header, or MinValue when no header was read.
            /// The date editor's NullDate is MinValue, so such rows show an empty date cell.
            /// </summary>
            [DisplayName("Date")]
            public DateTime fileDateTime { get; set; }
            [DisplayName("Patient Info")]
            public string PatInfo
            {
                get
                {
                    string ret = "";
                    // Invalid files show the localized "corrupted or not supported" text in place
                    // of a patient name.
                    if (IsValid)
                    {
                        // A valid record with an empty patient name shows an empty cell, not a
                        // placeholder.
                        if (!string.IsNullOrEmpty(PatName))
                        {
                            ret += PatName;
                        }
                    }
                    else 
                    {
                        ret = Strings_ImportForm_Warning_FileCorruptedOrNotSupported;
                    }
                    return ret;
                }
            }
            /// <summary>
            /// These header fields have no grid column. They appear only in the double-click
            /// details from ToString and in the patient record the import creates.
            /// </summary>
            [Browsable(false)]
            public string PatName { get; set; }
            [Browsable(false)]
            public DateTime PatDOB { get; set; }
            [Browsable(false)]
            public string PatGender { get; set; }
            [Browsable(false)]
            public string PatAddress { get; set; }
            [Browsable(false)]
            public string PatSertif { get; set; }
            [Browsable(false)]
            public string PatDisease { get; set; }
            [Browsable(false)]
            public string FragName { get; set; }
            [DisplayName("File Name")]
            public string FileName 
            {
                get
                {
                    string ret = "";
                    if (fileInfo != null)
                    {
                        ret = fileInfo.Name;
                    }
                    return ret;
                }
            }
            [DisplayName("File Full Name")]
            public string FileFullName 
            {
                get
                {
                    string ret = "";
                    if (fileInfo != null)
                    {
                        ret = fileInfo.FullName;
                    }
                    return ret;
                }
            }
            [DisplayName("Length")]
            public string FileLength
            {
                get
                {
                    // The Length column is computed on every read, so it follows the file on disk
                    // rather than its size at scan time.
                    string ret = "";
                    if (fileInfo != null && fileInfo.Exists)
                    {
                        // The size is read from disk when shown. A file deleted since scanning
                        // shows an empty length.
                        ret = CommonProc.GetSizeString((ulong)fileInfo.Length);
                    }
                    return ret;
                }
            }
            [Browsable(false)]
            public int ErrorCode { get; set; }
            /// <summary>
            /// This holds the Oid of the examination found during the scan, or Guid.Empty. The
            /// import reuses that examination only if it is still in Recording state.
            /// </summary>
            public Guid LinkedID { get; set; }
            /// <summary>
            /// This flag drives three things: grey italic styling in the grid, whether Import is
            /// enabled for the checked rows, and whether the import converts the file or records it
            /// as [Ignore].
            /// </summary>
            [Browsable(false)]
            public bool IsValid { get; set; }

            /// <summary>
            /// Turns one .EEG file and the header data the module read from it into a grid row.
            /// </summary>
            public static RecordingInfo Create(FileInfo fi, PatData patData)
            {
                // Every record starts invalid with status None. It becomes valid only when header
                // data was read with an ErrorCode of 0.
                RecordingInfo ret = new RecordingInfo() { fileInfo = fi, IsValid = false, Status = RecordingStatus.None };
                if (patData != null)
                {
                    string examID = "";
                    string pat = "";
                    DateTime dob = DateTime.MinValue;
                    string gender = "";
                    string patAddress = "";
                    DateTime examStart = DateTime.MinValue;

                    // Missing examination or patient parts leave empty strings and MinValue dates,
                    // not nulls. That is why later code tests for empty text and for MinValue
                    // instead of null.
                    ExaminationData exam = patData.ExaminationData;
                    if (exam != null)
                    {
                        examID = exam.ID;
                        examStart = exam.TimeStart;
                    }

                    PatientData pd = patData.PatientData;
                    if (pd != null)
                    {
                        pat = pd.FullName;
                        dob = pd.DOB;
                        gender = pd.Gender;
                        patAddress = pd.Address;
                    }

                    ret.fileDateTime = examStart;
                    // A non-zero error code still fills the patient fields, but the file can't be
                    // imported.
                    ret.IsValid = (patData.ErrorCode == 0);
                    ret.ID = examID;
                    ret.PatName = pat;
                    ret.PatGender = gender;
                    ret.PatDOB = dob;
                    ret.PatAddress = patAddress;
                }
                return ret;
            }

            /// <summary>
            /// Builds the multi-line text shown on a double click. Each present part gets its own
            /// line, and empty or unset parts are left out entirely.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                if (fileInfo != null)
                {
                    sb.AppendLine(fileInfo.ToString());
                }
                // Unset MinValue dates are left out of the details text.
                if ((fileDateTime > DateTime.MinValue) && (fileDateTime < DateTime.MaxValue))
                {
                    // The start time is written twice: once in the current culture and once in the
                    // fixed dd/MM/yyyy HH:mm:ss pattern in brackets.
                    sb.AppendLine(fileDateTime.ToString() + " (" + fileDateTime.ToString("dd/MM/yyyy HH:mm:ss") + ")");
                }
                if (!string.IsNullOrEmpty(ID))
                {
                    sb.AppendLine(ID);
                }
                if (!string.IsNullOrEmpty(PatName))
                {
                    sb.AppendLine(PatName);
                }
                if ((PatDOB > DateTime.MinValue) && (PatDOB < DateTime.MaxValue))
                {
                    // The birth date likewise appears in the culture's short form and in a fixed
                    // day-first form.
                    sb.AppendLine(PatDOB.ToShortDateString() + " (" + PatDOB.ToString("dd/MM/yyyy") + ")");
                }
                if (!string.IsNullOrEmpty(PatGender))
                {
                    sb.AppendLine(PatGender);
                }
                if (!string.IsNullOrEmpty(PatAddress))
                {
                    sb.AppendLine(PatAddress);
                }
                if (!string.IsNullOrEmpty(PatSertif))
                {
                    sb.AppendLine(PatSertif);
                }
                if (!string.IsNullOrEmpty(PatDisease))
                {
                    sb.AppendLine(PatDisease);
                }
                if (!string.IsNullOrEmpty(FragName))
                {
                    sb.AppendLine(FragName);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The notificator is registered on the form handle in the constructor and unregistered in
        /// ImportForm_FormClosed. WndProc also uses its static TryGetDriveInfo to read the drive
        /// from a message.
        /// </summary>
        UsbNotificator usbNotificator = new UsbNotificator();
        /// <summary>
        /// The status editor uses this collection for both its small and large images. The status
        /// items refer to its entries by position.
        /// </summary>
        DevExpress.Utils.ImageCollection imageCollection = new DevExpress.Utils.ImageCollection();

        /// <summary>
        /// This is the storage chosen in the device combo, or null. Only
        /// devicesLookUpEdit_EditValueChanged sets it, and delete and UpdateStatusBar read it.
        /// </summary>
        StorageDescription currentStorage;

        /// <summary>
        /// The checkmark selection is separate from the grid's own focus. Its checked rows drive
        /// Import and the toolbar Delete, while the row menu acts on the focused row.
        /// </summary>
        DevExpress.XtraGrid.Selection.GridCheckMarksSelection gridSelection;

        DevExpress.Utils.Menu.DXMenuItem editMenuItem;
        DevExpress.Utils.Menu.DXMenuItem deleteMenuItem;
        DevExpress.Utils.Menu.DXPopupMenu examinationPopupMenu;
        /// <summary>
        /// The grid skin is kept so RowCellStyle can translate gray into the active skin's colour.
        /// </summary>
        DevExpress.Skins.Skin currentGridSkins;
        /// <summary>
        /// The XAF application supplies object spaces, message captions and the main window.
        /// ImportForm_FormClosed clears it.
        /// </summary>
        DevExpress.ExpressApp.XafApplication application;
        /// <summary>
        /// The module does the device scan, header reading and file conversion. The form only
        /// orchestrates those calls and the database work around them.
        /// </summary>
        Nostrum.XDynamicModule.ISmartBciModule smartBciModule;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl examinationsGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView exminationGridView;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarEditItem devicesBarEdit;
        private DevExpress.XtraBars.BarButtonItem scanBarButton;
        private DevExpress.XtraBars.BarButtonItem importBarButton;
        private DevExpress.XtraBars.BarButtonItem deleteBarButton;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit devicesRepositoryItemLookUpEdit;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem sfsdfToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dfsdfsToolStripMenuItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarEditItem barEditItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.BarStaticItem diskInfoBarItem;
        private DevExpress.XtraBars.BarStaticItem maxRecDurationBarStaticItem;
        private DevExpress.XtraBars.BarButtonItem closeBarButton;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;

        /// <summary>
        /// The grid columns, editors and popup menu are built in code on top of
        /// InitializeComponent. The order matters: controls must exist first, and Localization must
        /// run before any caption is assigned.
        /// </summary>
        public AmbulatoryRecordingsManager(DevExpress.ExpressApp.XafApplication app, Nostrum.XDynamicModule.ISmartBciModule module)
        {
            InitializeComponent();

            application = app;
            smartBciModule = module;
            // The form's handle is registered for device notifications, so WndProc can drop
            // entries for drives that are removed. It is unregistered in ImportForm_FormClosed.
            usbNotificator.RegisterHandle(this.Handle, 2);
            Localization();
            this.Text = Strings_ImportForm_Text;
            this.FormClosed += new FormClosedEventHandler(ImportForm_FormClosed);

            // The skin is taken from the default look and feel once here and is not refreshed if
            // the skin changes later.
            currentGridSkins = GridSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);

            // Images are looked up by name from the application's image loader. The "Build" image
            // is turned into the window icon below.
            Image completeImg = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo(Strings_ImportForm_Status_Complete_ImageName).Image;
            Image recordingImg = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo(Strings_ImportForm_Status_Recording_ImageName).Image;
            Image icon = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo(Strings_ImportForm_DeleteButton_ImageName).Image;
            Image iocn2 = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo(Strings_ImportForm_ScanButton_ImageName).Image;
            Image download = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("Download5").Image;
            Image cancel = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("Cancel").Image;
            Image checkMarkImg = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("State_Task_InProgress").Image;
            Image breakpointImg = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("Action_Debug_Breakpoint_Toggle").Image;
            Image validationImg = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("BO_Validation").Image;
            Image importImg = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo(Strings_ImportForm_ImageName).Image;
            Image img = DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("Build").Image;
            if (img != null)
            {
                // The bitmap is turned into a native icon handle and wrapped as the form icon.
                IntPtr Hicon = ((Bitmap)img).GetHicon();
                this.Icon = Icon.FromHandle(Hicon);
            }
            // The image order is fixed: index 0 is WaitingForDownload and 1 is Completed, as the
            // status combo items below expect.
            imageCollection.AddImage(recordingImg);
            imageCollection.AddImage(completeImg);
            // The third image is added under a name key. The NotDownloaded status item refers to
            // it by index 2.
            imageCollection.AddImage(importImg, Strings_ImportForm_Import_ImageName);

            // The grid is for viewing and checking rows only, so cells can be neither edited nor
            // focused individually.
            exminationGridView.OptionsBehavior.ReadOnly = true;
            exminationGridView.OptionsBehavior.Editable = false;
            exminationGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            // MultiSelect is turned off here, overriding the designer value. Row picking goes
            // through GridCheckMarksSelection instead.
            exminationGridView.OptionsSelection.MultiSelect = false;
            exminationGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            exminationGridView.FocusRectStyle = DrawFocusRectStyle.RowFocus;

            // These handlers add a double-click details box, per-row styling and a custom popup
            // menu to the grid.
            exminationGridView.RowClick += new RowClickEventHandler(exminationGridView_RowClick);
            exminationGridView.RowCellStyle += new RowCellStyleEventHandler(exminationGridView_RowCellStyle);
            exminationGridView.PopupMenuShowing += new PopupMenuShowingEventHandler(exminationGridView_PopupMenuShowing);
            exminationGridView.Click += new EventHandler(exminationGridView_Click);

            // The callback re-evaluates the Import and Delete buttons each time a checkbox
            // changes.
            gridSelection = new DevExpress.XtraGrid.Selection.GridCheckMarksSelection(exminationGridView, OnUpdateGridSelection);

            exminationGridView.ExpandAllGroups();

            // The image combo lets each RecordingStatus value in the Status column show its
            // localized text together with an image.
            DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox statusEdit =
                new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox()
                {
                    SmallImages = imageCollection,
                    LargeImages = imageCollection,
                    ReadOnly = false,
                };

            // With NullDate set to MinValue and empty NullText, records without a header date show
            // an empty cell instead of the year 1.
            var datetimeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit() { NullDate = DateTime.MinValue, NullText = "" };
            datetimeEdit.DisplayFormat.FormatString = "dd/MM/yyyy HH:mm:ss";

            //статусы
            statusEdit.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", RecordingStatus.None , -1));
            // The last constructor argument is the image index in imageCollection. For None it is
            // -1, which shows no image, while NotDownloaded uses index 2, the import image.
            statusEdit.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Strings_ImportForm_Status_Recording_Text, RecordingStatus.WaitingForDownload, 0));
            statusEdit.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Strings_ImportForm_Status_Complete_Text, RecordingStatus.Completed, 1));
            statusEdit.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Strings_ImportForm_Status_NotDownloaded_Text, RecordingStatus.NotDownloaded, 2));

            var chEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            chEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            chEdit.PictureChecked = checkMarkImg;

            // Field names must match RecordingInfo property names exactly, since the grid binds by
            // name.
            string[] names = { "fileDateTime", "PatInfo", "FileName", "FileLength", "Status", "ID", "LinkedID", "FileFullName" };
            // Every column starts visible; the lines after the loop hide ID, LinkedID and
            // FileFullName, which are kept for binding only.
            foreach (string name in names)
            {
                // Each column is named "col" plus its field, for example "colStatus". The lookups
                // that follow index the collection by field name.
                exminationGridView.Columns.Add(
                    new DevExpress.XtraGrid.Columns.GridColumn()
                    {
                        Name = "col" + name,
                        FieldName = name,
                        Visible = true,
                    });
            }
            exminationGridView.Columns["ID"].Visible = false;
            exminationGridView.Columns["ID"].Caption = Strings_ImportForm_ExaminationGrid_ColumnId_Caption;
            exminationGridView.Columns["LinkedID"].Visible = false;
            exminationGridView.Columns["LinkedID"].Caption = Strings_ImportForm_ExaminationGrid_ColumnLinkedId_Caption;
            exminationGridView.Columns["FileFullName"].Visible = false;
            exminationGridView.Columns["FileFullName"].Caption = Strings_ImportForm_ExaminationGrid_ColumnFileFullName_Caption;

            exminationGridView.Columns["Status"].ColumnEdit = statusEdit;
            exminationGridView.Columns["Status"].Caption = Strings_ImportForm_ExaminationGrid_ColumnStatus_Caption;

            exminationGridView.Columns["fileDateTime"].Caption = Strings_ImportForm_ExaminationGrid_ColumnDate_Caption;
            exminationGridView.Columns["fileDateTime"].ColumnEdit = datetimeEdit;
            // Rows are sorted by recording start, newest first.
            exminationGridView.Columns["fileDateTime"].SortIndex = 0;
            exminationGridView.Columns["fileDateTime"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;

            exminationGridView.Columns["PatInfo"].Caption = Strings_ImportForm_ExaminationGrid_ColumnPatInfo_Caption;
            exminationGridView.Columns["FileName"].Caption = Strings_ImportForm_ExaminationGrid_ColumnFileName_Caption;
            exminationGridView.Columns["FileLength"].Caption = Strings_ImportForm_ExaminationGrid_ColumnFileLength_Caption;

            // The bar items get their localized captions and images here, which replace the
            // placeholder captions set by InitializeComponent.
            devicesBarEdit.Caption = Strings_ImportForm_DevicesBarEdit_Caption;

            scanBarButton.Caption = Strings_ImportForm_ScanButton_Caption;
            scanBarButton.Glyph = iocn2;

            importBarButton.Caption = Strings_ImportForm_ImportButton_Caption;
            importBarButton.Glyph = download;

            deleteBarButton.Caption = Strings_ImportForm_DeleteButton_Caption;
            deleteBarButton.Glyph = icon;

            closeBarButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            closeBarButton.Caption = Strings_ImportForm_CloseButton_Caption;
            closeBarButton.Glyph = cancel;

            // The popup menu is not attached to the grid. exminationGridView_PopupMenuShowing
            // opens it at the pointer over a data row.
            examinationPopupMenu = new DevExpress.Utils.Menu.DXPopupMenu();

            editMenuItem = new DevExpress.Utils.Menu.DXMenuItem(Strings_ImportForm_EditButton_Caption, new System.EventHandler(this.editMenuItem_Click));
            examinationPopupMenu.Items.Add(editMenuItem);

            deleteMenuItem = new DevExpress.Utils.Menu.DXMenuItem(Strings_ImportForm_DeleteButton_Caption, new System.EventHandler(this.deleteMenuItem_Click));
            deleteMenuItem.Image = icon;
            // Ctrl+D is registered as the delete item's shortcut, and BeginGroup draws a separator
            // above that item.
            deleteMenuItem.Shortcut = Shortcut.CtrlD;
            deleteMenuItem.BeginGroup = true;
            examinationPopupMenu.Items.Add(deleteMenuItem);

            // Runs once with nothing selected, so Import and Delete start out disabled.
            OnUpdateGridSelection();
            UpdateStatusBar();
        }

        /// <summary>
        /// Any failure from the scan is rethrown as a UserFriendlyException, so the application's
        /// error handling shows it as a plain message to the user.
        /// </summary>
        private void scanBarButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DoScan();
            }
            catch (Exception ex)
            {
                throw new DevExpress.ExpressApp.UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Runs three phases on one background task: the module's device scan, a walk over each
        /// drive's folders that reads file headers, and database lookups that set LinkedID and
        /// Status. The UI thread only shows the marquee dialog and then fills the device list.
        /// </summary>
        void DoScan()
        {
            var sw = Stopwatch.StartNew();

            MarqueeProgressForm form = null;
            IEnumerable<StorageDescription> bciDevices = null;

            // This is a marquee dialog, because the number of drives and files is unknown until
            // the scan ends.
            form = new MarqueeProgressForm()
            {
                Text = Strings_ImportForm_ScanningProgress_Caption,
                MaximizeBox = false,
                ShowIcon = false,
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                ShowInTaskbar = false,
            };
            form.cancelButton.Text = Strings_ImportForm_CancelButton_Text;

            // The same token goes to the module scan, to each check in the drive walk and database
            // phase, and to the Task constructor. A cancel before the task starts therefore ends
            // it as Canceled.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;

            // The userClosing flag is unused; cancellation only signals the token, and the task
            // checks it between files.
            Action<bool> cancelTask = (userClosing) =>
            {
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                }
            };

            // The task is created unstarted and started from form.Shown. This way the modal dialog
            // is on screen before work begins, and the continuation that closes it can never run
            // before ShowDialog.
            var searcherTask = new Task<IEnumerable<StorageDescription>>(
                () =>
                {
                    List<StorageDescription> devList = null;
                    // The module returns one entry per detected device. A null list makes the task
                    // return null, which clears the device list and the grid once the dialog
                    // closes.
                    IEnumerable<SmartBciStorageInfo> list = smartBciModule.Scan(cancellationToken);

                    if (list != null)
                    {
                        devList = new List<StorageDescription>();

                        foreach (SmartBciStorageInfo sbdi in list)
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            // A device can expose several drives. Each ready drive becomes its own
                            // StorageDescription carrying the same model name.
                            var drives = sbdi.Drives;
                            if (drives != null)
                            {
                                foreach (DriveInfo di in drives)
                                { 
                                    cancellationToken.ThrowIfCancellationRequested();

                                    // A drive that is not ready gets no entry at all, so it does
                                    // not appear in the combo.
                                    if (di.IsReady)
                                    {
                                        var root = di.RootDirectory;
                                        if (root != null)
                                        {
                                            // Only direct subfolders of the drive root are
                                            // searched, and only their top level. .EEG files at
                                            // the root or nested deeper are never listed.
                                            DirectoryInfo[] surveyDirs = root.GetDirectories("*", SearchOption.TopDirectoryOnly);

                                            var recordings = new List<RecordingInfo>();

                                            foreach (DirectoryInfo surveyDir in surveyDirs)
                                            {
                                                // Hidden folders are skipped.
                                                if (surveyDir.Exists && !surveyDir.Attributes.HasFlag(FileAttributes.Hidden))
                                                {
                                                    // Only UnauthorizedAccessException is caught around
                                                    // a folder. That skips the folder, while a
                                                    // cancellation thrown inside the loop still leaves
                                                    // the task.
                                                    try
                                                    {
                                                        // Windows matches the extension pattern without
                                                        // regard to case, so ".eeg" files are listed too.
                                                        var files = surveyDir.GetFiles("*.EEG");
                                                        foreach (FileInfo fi in files)
                                                        {
                                                            cancellationToken.ThrowIfCancellationRequested();

                                                            PatData pd = null;
                                                            // A header that cannot be read leaves pd null. The
                                                            // file is still listed, but as invalid (IsValid
                                                            // false), so it shows grey and cannot be imported
                                                            // alone.
                                                            try
                                                            {
                                                                pd = smartBciModule.GetFileInfo(fi.FullName); 
                                                            }
                                                            catch (Exception)
                                                            { 
                                                            }

                                                            var item = RecordingInfo.Create(fi, pd);
                                                            recordings.Add(item);
                                                        }
                                                    }
                                                    catch (UnauthorizedAccessException)
                                                    { 
                                                    }
                                                }
                                            }

                                            // An entry is added even when no recordings were
                                            // found, so a drive without recordings still appears
                                            // in the combo with an empty grid.
                                            var storageDescr = new StorageDescription()
                                            {
                                                Device = new DeviceDescription() { Name = sbdi.ModelName },
                                                Drive = di,
                                                RecorgingInfos = recordings,
                                            };
                                            devList.Add(storageDescr);
                                        }
                                    }
                                }
                            }
                        }

                        // This check runs after the drive walk and before any database queries, so
                        // a cancel during the walk skips all the lookups.
                        cancellationToken.ThrowIfCancellationRequested();

                        if (devList != null)
                        {
                            // One object space serves every lookup of the scan and is disposed at
                            // the end. This phase only reads and commits nothing.
                            using (IObjectSpace os = application.CreateObjectSpace())
                            {
                                foreach (var device in devList)
                                {
                                    cancellationToken.ThrowIfCancellationRequested();

                                    var recList = device.RecorgingInfos;
                                    if (recList != null)
                                    {
                                        foreach (var ri in recList)
                                        {
                                            cancellationToken.ThrowIfCancellationRequested();

                                            // Invalid records are not looked up, so they keep
                                            // status None and an empty LinkedID.
                                            if (ri.IsValid)
                                            {
                                                Guid examID = Guid.Empty;

                                                // An ID that is not a Guid skips only the Oid
                                                // lookup. The record still reaches the SBCI file
                                                // name check below.
                                                if (Guid.TryParse(ri.ID, out examID))
                                                {

                                                    byte[] guidByteArray = examID.ToByteArray();

                                                    // This is the default lookup: an exact match of the
                                                    // examination Oid against the Guid read from the
                                                    // file header.
                                                    CriteriaOperator cond = new BinaryOperator("Oid", examID); 

                                                    // ToByteArray puts the last four bytes of the Guid
                                                    // at indexes 12 to 15. When all four are zero, the
                                                    // exact Oid match is replaced by a prefix match on
                                                    // the stored key.
                                                    if (guidByteArray[15] == 0 && guidByteArray[14] == 0 && guidByteArray[13] == 0 && guidByteArray[12] == 0)
                                                    { 
                                                        // The first 20 characters of the default "D" form
                                                        // are kept: eight hex digits, a dash, four, a dash,
                                                        // four, a dash and one more digit. The criterion
                                                        // prepends "{", so it only matches Oids whose text
                                                        // form starts with a brace.
                                                        string condMask = examID.ToString().Substring(0, 20);
                                                        cond = new FunctionOperator(FunctionOperatorType.StartsWith, new OperandProperty("Oid"), "{" + condMask);
                                                    }

                                                    // Only the first match is used. With the prefix
                                                    // criterion, more than one examination can match,
                                                    // and the order they come back in decides which one
                                                    // is linked.
                                                    IList<IExamination> findRes = os.GetObjects<IExamination>(cond);
                                                    if (findRes != null)
                                                    {
                                                        int count2 = findRes.Count;
                                                        var ex = findRes.FirstOrDefault();
                                                        if (ex != null)
                                                        {
                                                            // The Oid is read through the DCBaseObject base
                                                            // class because the examination is handled through
                                                            // the IExamination interface.
                                                            ri.LinkedID = ((DevExpress.ExpressApp.DC.DCBaseObject)ex).Oid;
                                                            // Any linked examination not yet in Downloaded state
                                                            // is shown as NotDownloaded, including one still
                                                            // recording.
                                                            ri.Status = (ex.Status == ExaminationStatus.Downloaded) ? RecordingStatus.Completed : RecordingStatus.NotDownloaded;
                                                        }
                                                    }
                                                }

                                                string fileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(ri.FileName);
                                                // Files named with the "SBCI" prefix and an 'E'
                                                // after the first character are matched by
                                                // ExternalId instead. This overrides any status set
                                                // by the Oid lookup above, even when that lookup
                                                // found a Downloaded examination.
                                                if (!string.IsNullOrEmpty(fileNameWithoutExt) && 
                                                    fileNameWithoutExt.StartsWith("SBCI") && 
                                                    fileNameWithoutExt.IndexOf('E') > 0)
                                                {
                                                    string externalId = fileNameWithoutExt;

                                                    ri.Status = RecordingStatus.NotDownloaded;

                                                    // The ExternalId searched here is the file name
                                                    // without extension, the same value the import
                                                    // writes into a newly created examination. That is
                                                    // what lets a re-scan recognise recordings already
                                                    // imported.
                                                    IList<IExamination> findRes = os.GetObjects<IExamination>(CriteriaOperator.Parse("ExternalId = ?", externalId));
                                                    // Any count of matches, one or more, counts as
                                                    // already imported.
                                                    if (findRes != null && findRes.Count > 0)
                                                    {
                                                        ri.Status = RecordingStatus.Completed;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The result is null only when the module's scan returned null. Otherwise it
                    // is a list, possibly empty.
                    return devList;
                },
                cancellationToken
            );

            // The continuation runs however the task ended, canceled and faulted included, because
            // ContinueWith is given no continuation options.
            Action<Task<IEnumerable<StorageDescription>>> finalizeProcess = t =>
            {
                if (form != null)
                {
                    form.Close();
                }
            };

            // The continuation runs on the UI thread through the captured synchronization context,
            // because it closes a form.
            searcherTask.ContinueWith(finalizeProcess, TaskScheduler.FromCurrentSynchronizationContext());

            form.Shown += (o, a) =>
            {
                searcherTask.Start();
            };

            // While the scan task runs, closing is refused and cancellation is requested instead.
            // The dialog then closes from the continuation once the task has stopped.
            form.FormClosing += (o, a) =>
            {
                if (searcherTask.Status == TaskStatus.Running)
                {
                    a.Cancel = true;
                    cancelTask(true);
                }
            };

            // The cancel button only closes the form. The FormClosing handler turns that into a
            // cancellation while the task is still running.
            form.cancelButton.Click += (o, a) =>
            {
                if (form != null)
                {
                    form.Close();
                }
            };

            // ShowDialog blocks until the dialog closes, normally from the continuation after the
            // task has ended.
            form.ShowDialog();

            // Result is read only for a task that completed. Reading it on a canceled or faulted
            // task would throw.
            if (!searcherTask.IsCanceled && !searcherTask.IsFaulted)
            {
                // Result waits for the task if it is still running, which can happen only when the
                // dialog closed before the task reached the Running state.
                bciDevices = searcherTask.Result;
            }
            var aggEx = searcherTask.Exception;
            if (aggEx != null)
            {
                // A canceled task raises no message here, because ProcessException returns quietly
                // when the inner exception is an OperationCanceledException.
                ProcessException(aggEx);
                bciDevices = null;
            }
            // A null list clears both the device list and the grid.
            UpdateDeviceEdit(bciDevices);
        }

        /// <summary>
        /// Rebinds the device combo to a list of storages. It is called with the scan result and
        /// from WndProc with a list shortened after a drive removal.
        /// </summary>
        void UpdateDeviceEdit(IEnumerable<StorageDescription> bciDevices)
        {
            if (bciDevices != null)
            {
                devicesRepositoryItemLookUpEdit.DisplayMember = "Name";
                // The list object itself becomes the DataSource. WndProc later casts it back to
                // List<StorageDescription>, which works because the scan and the removal both pass
                // a List.
                devicesRepositoryItemLookUpEdit.DataSource = bciDevices;
                // DropDownRows is set to the device count, so the whole list shows without
                // scrolling. An empty list gives 0.
                devicesRepositoryItemLookUpEdit.DropDownRows = bciDevices.Count();
                // Setting EditValue fires devicesLookUpEdit_EditValueChanged, which fills the grid
                // for the first device, or clears it when there is none.
                devicesBarEdit.EditValue = bciDevices.FirstOrDefault();
            }
            else
            {
                devicesRepositoryItemLookUpEdit.DataSource = null;
                examinationsGridControl.DataSource = null;
            }
        }

        /// <summary>
        /// As with the scan, any error from the import is rethrown as a UserFriendlyException for
        /// the application's error display.
        /// </summary>
        private void importBarButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DoImport();
            }
            catch (Exception ex)
            {
                throw new DevExpress.ExpressApp.UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Imports the checked rows on a background task behind ProgressFormEx. After a free-space
        /// check, each file gets an examination, either found by LinkedID or newly created, and is
        /// converted into that examination's file. The UI thread only runs the dialog and the final
        /// summary continuation.
        /// </summary>
        void DoImport()
        {
            // This one list serves the space check, the worker loop and the final count
            // comparison.
            var selectedRows = gridSelection.GetSelectedRows();
            if (selectedRows.Count <= 0)
            {
                return;
            }


            // The storage directory comes from the application configuration. Its root is used to
            // build the DriveInfo whose free space is checked.
            DirectoryInfo diFileStorage = new DirectoryInfo(Config.Data.AppSettings.FileStorageDirectoryAddress);
            DriveInfo driveInfo = new DriveInfo(diFileStorage.Root.FullName);
            // The free space checked is on the drive holding the configured file storage
            // directory, not on the recorder drive.
            long driveTotalFreeSpace = driveInfo.AvailableFreeSpace;

            // This sums source .EEG sizes, not the converted output size. It assumes every
            // selected row has a non-null fileInfo.
            long requiredSpace = selectedRows.Cast<RecordingInfo>()
                                                .Select(f => f.fileInfo.Length)
                                                .Sum();
            // Reserves 25% extra over the summed source sizes. For example, 800 MB of recordings
            // requires 1,000 MB free on the storage drive.
            requiredSpace = (long)(requiredSpace*1.25);

            if (requiredSpace > driveTotalFreeSpace)
            {
                // For example, requiring 1,000 MB with 600 MB free reports 400 MB of additional
                // needed space.
                long additionalNeededSpace = (requiredSpace - driveTotalFreeSpace);
                string requiredSpaceStr = CommonProc.GetSizeString((ulong)requiredSpace);
                string driveTotalFreeSpaceStr = CommonProc.GetSizeString((ulong)driveTotalFreeSpace);
                string additionalNeededSpaceStr = CommonProc.GetSizeString((ulong)additionalNeededSpace);
                string detailedMessage = string.Format(Strings_ImportForm_Warning_NotEenoughDiskSpace_DetailsMask_0_1_2, requiredSpaceStr, driveTotalFreeSpaceStr, additionalNeededSpaceStr);
                string finalMessage = Strings_ImportForm_Warning_NotEenoughDiskSpace + "\r\n" + detailedMessage + "\r\n";
                DevExpress.ExpressApp.Win.WinApplication.Messaging.Show(finalMessage, Strings_ImportForm_Warning_NotEenoughDiskSpace_Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The dialog is shown modally below. Both the worker task and the continuation write
            // to it through its setter methods.
            ProgressFormEx form = null;

            // The constructor flag is true for a single selected file. The same count decides
            // below whether the window title shows per-file or whole-batch text.
            form = new ProgressFormEx(selectedRows.Count <= 1)
            {
                Text = Strings_ImportForm_ProgressForm_Title,
                StartPosition = FormStartPosition.CenterParent,
                MaximizeBox = false,
                Icon = this.Icon,
            };

            // This source is recreated for each attempt at each file. The skip button cancels only
            // the current conversion, while cancellationTokenSource stops the whole batch.
            CancellationTokenSource cancelOperationTokenSrc = null;

            // This cancels only the current file's conversion. The attempt's finally may already
            // have disposed the source, and that case is ignored.
            Action<bool> cancelOperation = (userClosing) =>
            {
                if (cancelOperationTokenSrc != null)
                {
                    try
                    {
                        cancelOperationTokenSrc.Cancel();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            };

            // This source stops the whole batch. The worker checks it before each attempt, and the
            // Abort answer in the error dialog also cancels it.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;

            // Cancelling the batch asks for confirmation first. Answering No leaves both tokens
            // untouched and the import continues.
            Action<bool> cancelTask = (userClosing) =>
            {
                DialogResult result = DevExpress.ExpressApp.Win.WinApplication.Messaging.Show(Strings_ImportForm_ConfirmCancellation, application.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    return;
                }

                cancelOperation(true);

                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                }
            };

            // Index 0 is the overall bar set at start and finish, 1 is the per-batch file bar, and
            // 2 is the current file's conversion bar.
            Action<int, int> updateProgress = (index, progressVal) =>
            {
                if (form != null)
                {
                    if (index == 1)
                    {
                        form.SetProgress(index, progressVal);
                        form.SetProgressLabel(index, progressVal + "%");
                    }
                    else if (index == 2)
                    {
                        form.SetProgress(index, progressVal);
                        form.SetProgressLabel(index, progressVal + "%");

                        // With a single file, the conversion percentage also goes into the window
                        // title, because the batch title is never set in that case.
                        if (gridSelection.SelectedCount == 1)
                        {
                            form.SetTitle(progressVal + Strings_ImportForm_PersentCompleted_ImportingFiles);
                        }
                    }
                    else if (index == 0)
                    {
                        form.SetProgress(index, progressVal);
                        form.SetProgressLabel(index, progressVal + "%");
                    }
                }
            };

            // fileNum counts the files finished so far and is written only by the worker.
            // totalFiles is set when the task starts.
            int fileNum = 0;
            int totalFiles = 0;

            // progress1 is the batch percentage and progress2 the current file's conversion
            // percentage. The timer reads progress2 from its own thread to estimate the remaining
            // time.
            int progress1 = 0;
            int progress2 = 0;

            updateProgress(0, 0);

            // The estimate is recomputed once a second on a thread-pool thread. It reads progress
            // fields that the worker thread also writes.
            System.Timers.Timer timer = new System.Timers.Timer(1000) { };
            // firstTs, avgSpeed and lastSpeed are shared between the worker and the timer. They
            // are reset together under syncObj at the start of each attempt.
            long firstTs = Stopwatch.GetTimestamp();
            double avgSpeed = double.NaN;
            double lastSpeed = 0;
            string downloadingFileStr = "";
            object syncObj = new object();

            timer.Elapsed += new System.Timers.ElapsedEventHandler(
                delegate(object o, ElapsedEventArgs a)
                {
                    double speed = 0;
                    lock (syncObj)
                    {
                        // This is the elapsed seconds since the current file's attempt began,
                        // because firstTs is reset for each attempt.
                        double ts = (double)((long)Stopwatch.GetTimestamp() - firstTs) / (double)Stopwatch.Frequency;
                        if (ts > 0)
                        {
                            // The speed is the conversion percentage per second, averaged since
                            // the attempt started.
                            speed = ((double)progress2 / ts); //(ms/s)
                            lastSpeed = speed;
                        }
                        if (Double.IsNaN(avgSpeed))
                        {
                            avgSpeed = lastSpeed;
                        }
                        // This is an exponential average weighting the newest speed 0.4 and the
                        // previous average 0.6. The first tick seeds the average, so it starts
                        // equal to the first speed.
                        avgSpeed = 0.4 * lastSpeed + 0.6 * avgSpeed;
                    }
                    // MinValue marks that there is no estimate. It stays so while the average
                    // speed is zero, for example before the converter reports any progress.
                    TimeSpan remainingTs = TimeSpan.MinValue;
                    if (avgSpeed > 0)
                    {
                        // For example, at 40% with an average of 2%/s, the remaining 60 points
                        // take 30 seconds, shown as 00:00:30.
                        int p2 = 100 - progress2;
                        var ts2 = TimeSpan.FromSeconds(p2 / avgSpeed);
                        remainingTs = TimeSpan.FromSeconds(Math.Round(ts2.TotalSeconds));
                    }
                    string tstr = Strings_ImportForm_EstimatedTimeUnknown; 
                    // An estimate over 12 hours, or none at all, shows the "unknown" text. This
                    // keeps the hh:mm:ss format from wrapping past 24 hours.
                    if (remainingTs > TimeSpan.MinValue && remainingTs <= TimeSpan.FromHours(12))
                    {
                        tstr = remainingTs.ToString(@"hh\:mm\:ss");
                    }

                    // Once cancellation is requested, the timer stops overwriting the info line.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        form.SetInfo(2, downloadingFileStr + " " + Strings_ImportForm_EstimatedTimeLeft + ": " + tstr);
                    }
                }
            );

            // Only examinations still in Created state are removed, together with their patients.
            // Ones that have moved past Created are left in place.
            Action<IEnumerable<IExamination>> deleteExaminations = delegate(IEnumerable<IExamination> exs)
            {
                using (IObjectSpace os = application.CreateObjectSpace())
                {
                    List<IExamination> examinationsToDelete = new List<IExamination>();
                    List<IPatient> patientsToDelete = new List<IPatient>();
                    foreach (IExamination ex in exs)
                    {
                        IExamination ex2 = os.GetObject<IExamination>(ex);
                        if (ex2 != null && ex2.Status == ExaminationStatus.Created)//если чет не так пошло - удаляем.
                        {
                            examinationsToDelete.Add(ex2);
                            patientsToDelete.Add(ex2.Patient);
                        }
                    }
                    os.Delete(examinationsToDelete);
                    os.Delete(patientsToDelete);
                    os.CommitChanges();
                }
            };

            // The worker adds to this list and the continuation reads it once the task has ended.
            // Its count is compared with the selection size to word the final message.
            var processedExaminations = new List<IExamination>();
            // No token is passed to this Task. A batch cancellation thrown inside it therefore
            // ends the task as Faulted with an OperationCanceledException inside, which
            // ProcessException handles without a message.
            var downloadTask = new Task(
                delegate()
                {
                    // This check repeats the early return at the top of DoImport, since an empty
                    // selection never reaches this point.
                    if (selectedRows.Count <= 0)
                    {
                        return;
                    }

                    // The timer starts with the task and is disposed in the finally below, so
                    // estimates appear only while files are processed.
                    timer.Start();
                    // totalFiles is set inside the task, so the "n of m" text and the progress
                    // percentage use the selection as captured when the import started.
                    totalFiles = selectedRows.Count;

                    try
                    {
                        // One object space holds the whole batch. Each file's changes are
                        // committed as they are made, and a failed new examination is deleted
                        // through the same space.
                        using (IObjectSpace os = application.CreateObjectSpace())
                        {
                            foreach (var obj in selectedRows)
                            {
                                var recInfo = (RecordingInfo)obj;
                                var item = recInfo.fileInfo;

                                // The file number is shown 1-based: while fileNum is 2 of 4, the
                                // text reads "Importing files (3 of 4)".
                                string currentFileStr = string.Format(Strings_ImportForm_ImportingFilesMask_0_1, fileNum + 1, totalFiles);
                                if (totalFiles > 1)
                                {
                                    form.SetTitle(currentFileStr);
                                }
                                form.SetInfo(1, currentFileStr);
                                downloadingFileStr = Strings_ImportForm_ProcessingFile + " '" + item.Name + "'.";
                                form.SetInfo(2, Strings_ImportForm_ProcessingFile + " '" + item.Name + "'.");

                                // Each file gets one details line: its path here, then the outcome
                                // tag appended by success or failure, then a line break after the
                                // loop.
                                form.AppendDetails(Strings_ImportForm_ProcessingFile + ": " + item.FullName);

                                // The per-batch bar counts files already finished. For example,
                                // the third of four files shows 2 * 100 / 4 = 50%.
                                int newProgress1 = (int)(fileNum * 100.0 / (double)totalFiles);
                                if (progress1 != newProgress1)
                                {
                                    progress1 = newProgress1;
                                    updateProgress(1, progress1);
                                }

                                // Each pass is one attempt at the current file. A success or a
                                // skip breaks out; Retry from the error dialog loops back with
                                // fresh progress state.
                                while (true)
                                {
                                    cancellationToken.ThrowIfCancellationRequested();

                                    IExamination examination = null;
                                    try
                                    {
                                        // A fresh source is made for each attempt, because the
                                        // skip button may have canceled the previous one and a
                                        // canceled source cannot be reset.
                                        cancelOperationTokenSrc = new CancellationTokenSource();
                                        var cancelOperationToken = cancelOperationTokenSrc.Token;

                                        // The average speed and start time are reset under the
                                        // same lock the timer uses, so it never mixes the previous
                                        // attempt's numbers with new progress.
                                        lock (syncObj)
                                        {
                                            avgSpeed = double.NaN;
                                            lastSpeed = 0;
                                            firstTs = Stopwatch.GetTimestamp();
                                            progress2 = 0;
                                        }
                                        updateProgress(2, progress2);

                                        // Invalid rows go straight to the else branch, which
                                        // throws a tagged exception instead of touching the
                                        // database.
                                        if (recInfo.IsValid)
                                        {
                                            cancelOperationToken.ThrowIfCancellationRequested();

                                            Guid linkedID = recInfo.LinkedID;
                                            if (linkedID != Guid.Empty)
                                            {
                                                examination = os.GetObjectByKey<IExamination>(linkedID);
                                                if (examination != null)
                                                {
                                                    // A linked examination is reused only while it is
                                                    // still in Recording state. Otherwise a new patient
                                                    // and examination are created for the same file.
                                                    if (examination.Status != ExaminationStatus.Recording)
                                                    {
                                                        examination = null;
                                                    }
                                                }
                                            }

                                            cancelOperationToken.ThrowIfCancellationRequested();

                                            if (examination == null)
                                            {
                                                // A new patient is created for every new
                                                // examination. Patients are never looked up or
                                                // shared between files.
                                                IPatient patientDb = null;
                                                try
                                                {
                                                    patientDb = os.CreateObject<IPatient>();
                                                    // The whole header name goes into LastName, with no
                                                    // splitting into first and last names.
                                                    patientDb.LastName = recInfo.PatName;
                                                    DomainComponents.Common.Gender gender = DomainComponents.Common.Gender.Unknown;
                                                    var gender2 = recInfo.PatGender;
                                                    if (!string.IsNullOrEmpty(gender2))
                                                    {
                                                        // Only the first character counts, lower-cased.
                                                        // Digits 1 and 2 and Latin or Cyrillic initials map
                                                        // to male or female; anything else stays Unknown.
                                                        char ch = gender2.ToLower()[0];
                                                        // For example, "Male" gives 'm' and Male, "F" gives
                                                        // 'f' and Female, and "0" stays Unknown.
                                                        if (new char[] { '1', 'm', 'м' }.Any(genderCh => genderCh == ch)) //Male: Ru, En
                                                        {
                                                            gender = DomainComponents.Common.Gender.Male;
                                                        }
                                                        else if (new char[] { '2', 'f', 'ж' }.Any(genderCh => genderCh == ch)) //Female: Ru, En
                                                        {
                                                            gender = DomainComponents.Common.Gender.Female;
                                                        }
                                                    }
                                                    patientDb.Gender = gender;

                                                    DateTime bd = recInfo.PatDOB;
                                                    // Unset dates are left at the database default.
                                                    // Header values of MinValue or MaxValue are treated
                                                    // as missing.
                                                    if (bd > DateTime.MinValue && bd < DateTime.MaxValue)
                                                    {
                                                        patientDb.Birthday = bd;
                                                    }
                                                    patientDb.DiseaseHistory = recInfo.PatDisease;

                                                    // Patient and examination both stay uncommitted in
                                                    // the batch's object space until the commit below.
                                                    examination = os.CreateObject<IExamination>();
                                                    DateTime fileDate = recInfo.fileDateTime;
                                                    // Without a usable start time in the header, the
                                                    // import time is used as the examination start.
                                                    if (fileDate > DateTime.MinValue && fileDate < DateTime.MaxValue)
                                                    {
                                                        examination.TimeStart = fileDate;
                                                    }
                                                    else
                                                    {
                                                        examination.TimeStart = DateTime.Now;
                                                    }
                                                    examination.Patient = patientDb;

                                                    // The software type is chosen by its file extension,
                                                    // and the first match wins if several exist.
                                                    CriteriaOperator criteria2 = CriteriaOperator.Parse("[ExaminationFileExtension] = ?", ".garlara");
                                                    IList<ExaminationSoftType> exSoftTypes = os.GetObjects<ExaminationSoftType>(criteria2);
                                                    var exSoftType = exSoftTypes.FirstOrDefault();
                                                    // The lookup assumes an ExaminationSoftType for
                                                    // ".garlara" exists. If none does, exSoftType is null
                                                    // and this line throws, which fails the file as a
                                                    // database error.
                                                    ExaminationMethodic defaultExaminationMethodic = exSoftType.Methodics.FirstOrDefault(m => m.Code == 65538u);
                                                    examination.ExaminationSoftType = exSoftTypes.FirstOrDefault();
                                                    examination.ExaminationMethodic = defaultExaminationMethodic;

                                                    // ExternalId is written so a later scan can match
                                                    // this file by name.
                                                    examination.ExternalId = Path.GetFileNameWithoutExtension(item.Name);
                                                    // Description records the import time and the source
                                                    // path, separated by " >> ".
                                                    examination.Description = DateTime.Now.ToString() + " >> " + item.FullName;

                                                    cancelOperationToken.ThrowIfCancellationRequested();

                                                    // The first commit assigns the keys that CodePath
                                                    // and FileMoniker are built from. The empty files
                                                    // are set up only after it, then committed again.
                                                    os.CommitChanges();
                                                    // The examination is counted as processed here. The
                                                    // error path removes it again if a later step fails.
                                                    processedExaminations.Add(examination);

                                                    // CodePath and FileMoniker come from the committed
                                                    // examination and name both target files. A moniker
                                                    // M gives M.garlara for the examination file and
                                                    // M.rtf for the conclusion file.
                                                    string codePath = examination.CodePath;
                                                    string fileMniker = examination.FileMoniker;

                                                    examination.ExaminationFile.InitEmptyFile(codePath, fileMniker + ".garlara");
                                                    examination.ConclusionFile.InitEmptyFile(codePath, fileMniker + ".rtf");

                                                    cancelOperationToken.ThrowIfCancellationRequested();

                                                    os.CommitChanges();
                                                }
                                                catch (Exception dbEx)
                                                {
                                                    Tracing.Tracer.LogError(dbEx);
                                                    // This only tags the exception. It still reaches the
                                                    // outer catch, which rolls back a Created
                                                    // examination and shows the Abort/Retry/Ignore
                                                    // dialog.
                                                    dbEx.Data.Add("DatabaseError", null);
                                                    throw;
                                                }
                                            }

                                            string srcFile = item.FullName;
                                            // RealFileName is where the converted data must end
                                            // up. Its folder is created if missing, so the
                                            // temporary file can be written next to it.
                                            string destPath = examination.ExaminationFile.RealFileName;
                                            var destFi = new FileInfo(destPath);
                                            if (destFi != null)
                                            {
                                                var destDir = destFi.Directory;
                                                if (!destDir.Exists)
                                                {
                                                    destDir.Create();
                                                }
                                            }

                                            // Conversion writes to a uniquely named .tmp file in
                                            // the target folder. The real examination file is only
                                            // replaced once conversion reports 0.
                                            string tempDestPath = Path.GetDirectoryName(destPath);
                                            string tempDestFileName = Guid.NewGuid().ToString() + ".tmp";
                                            string tempDestFileFullName = Path.Combine(tempDestPath, tempDestFileName);
                                            // The conversion gets the per-file token, so Skip
                                            // stops only this file. The returned task is started
                                            // here, and every progress report goes through the
                                            // callback below.
                                            var convTask = smartBciModule.ConvertToGarlara(srcFile, tempDestFileFullName, cancelOperationTokenSrc.Token, 
                                                    p =>
                                                    {
                                                        // Progress callbacks arrive from the converter. Only
                                                        // changed values are passed on to the form.
                                                        if (p != progress2)
                                                        {
                                                            progress2 = p;
                                                            updateProgress(2, progress2);
                                                        }
                                                    }
                                                );
                                            convTask.Start();

                                            try
                                            {
                                                // The worker thread blocks here until the conversion
                                                // finishes. Wait wraps any converter exception in an
                                                // AggregateException.
                                                convTask.Wait();
                                                // If the converter stops because of the token, Wait
                                                // throws an AggregateException around an
                                                // OperationCanceledException. The catch below tags
                                                // it, and the outer handler records it as [Skip].
                                                uint retCode = convTask.Result;
                                                if (retCode == 0)
                                                {
                                                    if (File.Exists(destPath))
                                                    {
                                                        // File.Replace needs the destination to exist, and
                                                        // File.Move needs it not to exist. That is why the
                                                        // call depends on the destination.
                                                        File.Replace(tempDestFileFullName, destPath, null);
                                                    }
                                                    else
                                                    {
                                                        File.Move(tempDestFileFullName, destPath);
                                                    }

                                                    // Only an examination found in Recording state is
                                                    // moved to Downloaded here. A newly created one
                                                    // stays Created in the database.
                                                    if (examination.Status == ExaminationStatus.Recording)
                                                    {
                                                        examination.Status = ExaminationStatus.Downloaded;
                                                        os.CommitChanges();
                                                        recInfo.Status = RecordingStatus.Completed;
                                                        // A reused examination is added to
                                                        // processedExaminations only on this path. A new
                                                        // examination was already added after its first
                                                        // commit.
                                                        processedExaminations.Add(examination);
                                                    }
                                                    else if (recInfo.Status == RecordingStatus.NotDownloaded)
                                                    {
                                                        recInfo.Status = RecordingStatus.Completed;
                                                    }
                                                }
                                                else
                                                {
                                                    // A non-zero return code becomes an exception tagged
                                                    // with the code. The outer handler uses the tag to
                                                    // choose between skip and error.
                                                    var aggEx = new Exception("Error occurred while converting the file")
                                                    {
                                                        Data = { { "ConvertCode", retCode } }
                                                    };
                                                    throw aggEx;
                                                }
                                            }
                                            catch (Exception convEx)
                                            {
                                                Tracing.Tracer.LogError(convEx);
                                                // The rethrow keeps the same exception object, so a
                                                // ConvertCode tag set above still reaches the outer
                                                // handler.
                                                convEx.Data.Add("ImportException", "ConvertError_Common)");
                                                throw;
                                            }
                                            finally
                                            {
                                                // The temporary file is removed after success,
                                                // failure or cancel. A failure to delete it is only
                                                // logged.
                                                try
                                                {
                                                    if (File.Exists(tempDestFileFullName))
                                                    {
                                                        File.Delete(tempDestFileFullName);
                                                    }
                                                }
                                                catch (Exception tempEx)
                                                {
                                                    Tracing.Tracer.LogError(tempEx);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Files marked invalid at scan time are not converted.
                                            // The tag makes the outer handler record them as
                                            // [Ignore] without asking the user.
                                            var aggEx = new Exception("Source file is not valid or corrupted")
                                            {
                                                Data = { { "FileNotValidOrCorrupted", null } }
                                            };
                                            throw aggEx;
                                        }

                                        // This point is reached only after a successful
                                        // conversion. The bar is set to 100% even if the
                                        // converter's last report was lower.
                                        progress2 = 100;
                                        updateProgress(2, progress2);

                                        form.AppendDetails(" [Success]");

                                        break; //***успешная обработка файла***
                                    }
                                    catch (Exception ex)
                                    {
                                        Tracing.Tracer.LogError(ex);

                                        // A new examination that failed is rolled back while still
                                        // in Created state, with its patient. A reused examination
                                        // is kept.
                                        if (examination != null)
                                        {
                                            processedExaminations.Remove(examination);

                                            if (examination.Status == ExaminationStatus.Created)
                                            {
                                                var delPatient = examination.Patient;
                                                if (delPatient != null)
                                                {
                                                    os.Delete(delPatient);
                                                }
                                                if (examination != null)
                                                {
                                                    os.Delete(examination);
                                                }
                                                os.CommitChanges();
                                            }
                                        }

                                        bool errorOccurred = true;
                                        string errorStatus = "[Fail]";

                                        // A known converter code, an invalid file or a
                                        // cancellation each give a tag without a dialog. Any other
                                        // error becomes [Fail] and asks the user what to do.
                                        if (ex.Data.Contains("ConvertCode"))
                                        {
                                            // The value was stored as a boxed uint, and unboxing
                                            // needs that exact type.
                                            uint convertCode = (uint)ex.Data["ConvertCode"];
                                            // The code path treats this return value as [Skip],
                                            // with no prompt.
                                            if (convertCode == (uint)0x4000F000) //файл не подходящего формата
                                            {
                                                errorStatus = "[Skip]";
                                                errorOccurred = false;
                                            }
                                        }
                                        else if (ex.Data.Contains("FileNotValidOrCorrupted"))
                                        {
                                            errorStatus = "[Ignore]";
                                            errorOccurred = false;
                                        }
                                        else if (ex is OperationCanceledException || (ex is AggregateException && ex.InnerException is OperationCanceledException))
                                        {
                                            errorStatus = "[Skip]";
                                            errorOccurred = false;
                                        }

                                        if (errorOccurred)
                                        {
                                            string finalMessage = "Error occurred while processing the file '" + item.Name + "'\r\n\r\n" +
                                                                    " -Press 'Abort' to cancel download operation\r\n" +
                                                                    " -Press 'Retry' to retry processing this file\r\n" +
                                                                    " -Press 'Ignore' to skip processing this file\r\n" +
                                                                    "\r\n" +
                                                                    "For more information see log file:\r\n " + Config.TraceLogFile + "\r\n\r\n";

                                            // The worker waits on this dialog, so the next file
                                            // does not start until the user answers.
                                            DialogResult result = MessageBox.Show(finalMessage, application.Title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);

                                            // Retry restarts the loop for the same file with a new
                                            // skip token and reset progress.
                                            if (result == DialogResult.Retry)
                                            {
                                                continue;
                                            }
                                            else if (result == DialogResult.Abort)
                                            {
                                                // Abort cancels the batch token. The next file, or
                                                // the next attempt, then stops at
                                                // ThrowIfCancellationRequested.
                                                if (cancellationTokenSource != null)
                                                {
                                                    cancellationTokenSource.Cancel();
                                                }
                                            }
                                        }

                                        form.AppendDetails(" " + errorStatus);

                                        break;
                                    }
                                    finally
                                    {
                                        // Disposing here happens once per attempt. The field keeps
                                        // the disposed source until the next attempt replaces it.
                                        if (cancelOperationTokenSrc != null)
                                        {
                                            cancelOperationTokenSrc.Dispose();
                                        }
                                    }
                                } //конец цикла while (true)
                                // Ends the file's details line after its outcome tag.
                                form.AppendLineDetails("");


                                // fileNum advances once per file, whatever the result, so "n of m"
                                // counts attempted files.
                                fileNum++;
                            }
                        }
                    }
                    finally
                    {
                        // The timer is disposed however the task ends, so no more estimate updates
                        // arrive after completion.
                        if (timer != null)
                        {
                            timer.Dispose();
                        }
                    }
                }
            );

            // Runs on the UI thread once the worker has ended in any state. The skip button is
            // disabled first, since there is no conversion left to skip.
            Action<Task> finalizeProcess = t =>
            {
                try
                {
                    form.skipButton.Enabled = false;

                    form.SetTitle(Strings_ImportForm_ImportComplete);
                    form.SetInfo(2, Strings_ImportForm_ImportComplete);
                    updateProgress(0, 100);
                    form.SetProgressLabel(0, " ");

                    form.AppendLineDetails("");
                    string resultMessage = "";
                    if (!t.IsCanceled && !t.IsFaulted)
                    {
                        string finalMessage = Strings_ImportForm_ImportComplete + " " + resultMessage;
                        int processedCount = processedExaminations.Count();
                        // processedExaminations holds one entry per new examination and one per
                        // reused examination moved to Downloaded. Any other count than the
                        // selection size reports that some files were not processed.
                        if (selectedRows.Count != processedCount)
                        {
                            finalMessage = Strings_ImportForm_ImportComplete + " " + Strings_ImportForm_SomeFilesCannotBeProcessed + " " + resultMessage;
                        }

                        form.SetInfo(2, finalMessage);
                        form.AppendLineDetails(finalMessage);
                    }
                    var aggEx = t.Exception;
                    // On cancel or failure, ProcessException stays silent for a cancel, and the
                    // dialog closes at once without a Finish button.
                    if (aggEx != null)
                    {
                        ProcessException(aggEx);

                        form.Close();
                        return;
                    }
                    form.AppendLineDetails("");
                    // The log file hint is added after every run that ends normally, not only
                    // after errors.
                    string detailsMessage = string.Format(Strings_ImportForm_UnknownError_DetailsMask_0, Config.TraceLogFile);
                    form.AppendLineDetails(detailsMessage);
                    if (form != null)
                    {
                        // When the user aborted a running import, the dialog closes itself instead
                        // of waiting for Finish.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            form.Close();
                        }
                        else
                        {
                            // Focus goes to the action button, now relabelled with the finish
                            // text, so Enter closes the dialog.
                            form.actionButton.Focus();
                            form.SetActionlButtonText(Strings_ImportForm_FinishButton_Text);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProcessException(ex);

                    form.Close();
                }
            };

            // As with the scan, the continuation is marshalled to the UI thread because it touches
            // the dialog's controls.
            downloadTask.ContinueWith(finalizeProcess, TaskScheduler.FromCurrentSynchronizationContext());

            form.Shown += delegate(object o, EventArgs a)
            {
                downloadTask.Start();
            };

            // While the import runs, closing the window goes through the confirmation in
            // cancelTask and is never immediate.
            form.FormClosing += (o, a) =>
            {
                if (downloadTask.Status == TaskStatus.Running)
                {
                    a.Cancel = true;
                    cancelTask(true);
                }
            };

            // Skip cancels only the current attempt's token. The loop then records [Skip] and
            // moves on to the next file.
            form.skipButton.Click += delegate(object o, EventArgs a)
            {
                cancelOperation(true);
            };

            // While the import runs, this click goes through FormClosing and its confirmation.
            // After the run it simply closes the dialog.
            form.actionButton.Click += (o, a) =>
            {
                if (form != null)
                {
                    form.Close();
                }
            };

            form.ShowDialog();

            // Selection is cleared after import. Status values changed on RecordingInfo objects
            // appear after the grid refresh.
            gridSelection.ClearSelection();
            examinationsGridControl.Refresh();
        }

        private void deleteBarButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DoDelete();
            }
            catch (Exception ex)
            {
                throw new DevExpress.ExpressApp.UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Deletes the checked rows' files from the recorder drive one at a time, with Abort, Retry
        /// or Ignore on a failure. Afterwards the grid is rebound to the rows that remain.
        /// </summary>
        void DoDelete()
        {
            var selectedRows = gridSelection.GetSelectedRows();
            if (selectedRows != null && selectedRows.Count > 0)
            {
                DialogResult confirmDlgResult = DevExpress.ExpressApp.Win.WinApplication.Messaging.Show(
                                                Strings_ImportForm_DeleteDialog_ConfirmationMessage,
                                                Strings_ImportForm_DeleteDialog_Title,
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Exclamation
                                            );
                if (confirmDlgResult == DialogResult.Yes)
                {
                    // The working copy of the list is rebuilt from the current storage, and only
                    // rows whose files were really removed are taken out.
                    List<RecordingInfo> remainedRecordings = currentStorage.RecorgingInfos.ToList();
                    try
                    {
                        {
                            foreach (object objInfo in selectedRows)
                            {
                                var recInfo = objInfo as RecordingInfo;
                                // A row whose file the user chose to Ignore stays in the list.
                                if (recInfo != null && TryToDeleteFile(recInfo))
                                {
                                    remainedRecordings.Remove(recInfo);
                                }
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    { 
                    }
                    catch (Exception ex)
                    {
                        ProcessException(ex);
                    }
                    finally
                    {
                        if (currentStorage != null)
                        {
                            // ToList always returns a new list, so this branch always runs and
                            // rebinds the grid.
                            if (currentStorage.RecorgingInfos != remainedRecordings)
                            {
                                currentStorage.RecorgingInfos = remainedRecordings;
                                examinationsGridControl.DataSource = currentStorage.RecorgingInfos;
                                exminationGridView.BestFitColumns();
                                gridSelection.ClearSelection();
                                UpdateStatusBar();
                            }
                        }
                    }
                }
            }
        }
 
        private void devicesLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            IEnumerable<RecordingInfo> recordings = null;
            // The combo holds StorageDescription objects, so the cast gets the chosen device
            // straight from the editor.
            currentStorage = devicesBarEdit.EditValue as StorageDescription;
            if (currentStorage != null)
            {
                recordings = currentStorage.RecorgingInfos;
            }

            // A null storage binds null, which empties the grid.
            examinationsGridControl.DataSource = recordings;
            exminationGridView.BestFitColumns();
 
            UpdateStatusBar();
            // The checkmark selection is cleared on every device change, so rows from another
            // drive can never stay selected.
            gridSelection.ClearSelection();
        }

        private void editMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("ItemEdit_Click");
        }

        /// <summary>
        /// Deletes the file of the focused row, which PopupMenuShowing set to the row under the
        /// pointer. Unlike the toolbar Delete, it ignores the checkmarks.
        /// </summary>
        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                int index = exminationGridView.FocusedRowHandle;
                RecordingInfo recInfo = exminationGridView.GetRow(index) as RecordingInfo;

                if (recInfo != null)
                {
                    DialogResult confirmDlgResult = DevExpress.ExpressApp.Win.WinApplication.Messaging.Show(
                                                    Strings_ImportForm_DeleteDialog_ConfirmationMessage,
                                                    Strings_ImportForm_DeleteDialog_Title,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Exclamation
                                                );
                    if (confirmDlgResult == DialogResult.Yes)
                    {
                        List<RecordingInfo> remainedRecordings = currentStorage.RecorgingInfos.ToList();
                        try
                        {
                            {
                                if (recInfo != null && TryToDeleteFile(recInfo))
                                {
                                    remainedRecordings.Remove(recInfo);
                                }
                            }
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        catch (Exception ex)
                        {
                            ProcessException(ex);
                        }
                        finally
                        {
                            if (currentStorage != null)
                            {
                                if (currentStorage.RecorgingInfos != remainedRecordings)
                                {
                                    currentStorage.RecorgingInfos = remainedRecordings;
                                    examinationsGridControl.DataSource = currentStorage.RecorgingInfos;
                                    exminationGridView.BestFitColumns();
                                    // Only this row's checkmark is removed, so other checked rows
                                    // keep their marks.
                                    gridSelection.RemoveRow(recInfo);
                                    UpdateStatusBar();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new DevExpress.ExpressApp.UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// The loop repeats the delete on Retry. Abort raises OperationCanceledException for the
        /// caller to stop the whole run.
        /// </summary>
        bool TryToDeleteFile(RecordingInfo recInfo) // The method returns true if the file is deleted or absent, but false if the user chose to skip it
        {
            bool ret = false;

            FileInfo fileInfo = recInfo.fileInfo;
            if (fileInfo != null && fileInfo.Exists)
            {
                while (true)
                {
                    try
                    {
                        fileInfo.Delete();
                        ret = true;
                    }
                    catch (Exception ex)
                    {
                        string detailsMessage = string.Format(Strings_ImportForm_UnknownError_DetailsMask_0, Config.TraceLogFile);
                        string finalMessage = ex.Message + "\r\n\r\n" + detailsMessage + "\r\n\r\n";
                        // Ignore breaks out with ret still false, so the caller keeps the row in
                        // the list.
                        DialogResult dr = MessageBox.Show(finalMessage, application.Title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
                        if (dr == DialogResult.Abort)
                        {
                            throw new OperationCanceledException();
                        }
                        else if (dr == DialogResult.Ignore)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    break;
                }
            }
            else
            {
                // A file already missing counts as deleted, so its row is still removed from the
                // list.
                ret = true;
            }
            return ret;
        }

        private void exminationGridView_Click(object sender, EventArgs e)
        {
        }

        private void exminationGridView_RowClick(object sender, RowClickEventArgs e)
        {
            // A double click shows the row's full header details from RecordingInfo.ToString.
            if (e.Clicks == 2)
            {
                int index = exminationGridView.FocusedRowHandle;
                RecordingInfo item2 = exminationGridView.GetRow(index) as RecordingInfo;
                if (item2 != null)
                { 
                    string str = item2.ToString();
                    MessageBox.Show(str, "Info");
                }
            }
        }

        private void exminationGridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The menu opens only over data rows, for the row under the pointer.
            if (e.HitInfo.InRow)
            { 
                exminationGridView.FocusedRowHandle = e.HitInfo.RowHandle;
                examinationPopupMenu.Show(barManager1, this, e.Point);
            }
        }

        private void exminationGridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            int index = e.RowHandle;
            // Negative handles belong to group and other special rows, which get no styling here.
            if (index >= 0)
            {
                object item = exminationGridView.GetRow(index);
                if (item != null)
                {
                    if (item is RecordingInfo)
                    {
                        RecordingInfo item2 = item as RecordingInfo;
                        // Invalid rows are greyed and italic. A WaitingForDownload row then gets
                        // yellow background and black text, which replaces the grey.
                        if (!item2.IsValid)
                        {
                            e.Appearance.ForeColor = currentGridSkins.TranslateColor(Color.Gray);
                            e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
                        }

                        if (item2.Status == RecordingStatus.WaitingForDownload)
                        {
                            if (e.Column.FieldName == "Status")
                            {
                                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                            }
                            e.Appearance.BackColor = Color.LightYellow;
                            e.Appearance.ForeColor = Color.Black;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The selection object calls this on every checkbox change, and the constructor calls it
        /// once. It only sets the enabled state of buttons and menu items.
        /// </summary>
        void OnUpdateGridSelection() 
        {
            bool isEnabled = gridSelection.SelectedCount > 0;
            bool hasInvalidItems = false;
            if (gridSelection.GetSelectedRows().Count > 0)
            {
                // Import is disabled only when every selected row is invalid. A mix of valid and
                // invalid rows stays importable, and the invalid ones are marked [Ignore] during
                // import.
                hasInvalidItems = gridSelection.GetSelectedRows().OfType<RecordingInfo>().All(fi => (!fi.IsValid));
            }

            importBarButton.Enabled = isEnabled && !hasInvalidItems;
            deleteBarButton.Enabled = isEnabled;

            // The Edit menu item stays disabled whatever is selected.
            editMenuItem.Enabled = false;
        }

        /// <summary>
        /// Shows the free and total space of the current storage's drive and an estimate of
        /// recording hours. When no storage is chosen or its drive is not ready, placeholders
        /// ending in "---" are shown instead.
        /// </summary>
        void UpdateStatusBar()
        {
            if (currentStorage != null)
            {
                var drive = currentStorage.Drive;
                // The drive can be gone since scanning. IsReady is checked before reading sizes,
                // which throw on a drive that is not ready.
                if (drive.IsReady)
                {
                    long driveTotalSize = drive.TotalSize;
                    string driveTotalSizeStr = CommonProc.GetSizeString((ulong)driveTotalSize);

                    long driveTotalFreeSpace = drive.AvailableFreeSpace;
                    string driveTotalFreeSpaceStr = CommonProc.GetSizeString((ulong)driveTotalFreeSpace);

                    // The disk caption shows free space first, then total size, both formatted as
                    // size strings.
                    diskInfoBarItem.Caption = string.Format(Strings_ImportForm_StatusBar_diskInfoBarItem_CaptionMask_0_1, driveTotalFreeSpaceStr, driveTotalSizeStr);

                    // The divisor is taken as bytes per hour of recording. For example,
                    // 729,000,000 free bytes / 72,900,000 gives 10.0 hours on the status bar.
                    long maxFileSize = 72900000;
                    double max_hours = (double)driveTotalFreeSpace / (double)maxFileSize;

                    maxRecDurationBarStaticItem.Caption = string.Format(Strings_ImportForm_StatusBar_maxRecDurationBarStaticItem_CaptionMask_0, max_hours);
                    
                    return;
                }
            }
            diskInfoBarItem.Caption = Strings_ImportForm_StatusBar_diskInfoBarItem_Caption + ": ---";
            maxRecDurationBarStaticItem.Caption = Strings_ImportForm_StatusBar_maxRecDurationBarStaticItem_Caption + ": ---";
        }

        /// <summary>
        /// Refreshes the examination and patient lists on the main window's dashboard, so records
        /// created by an import show up there.
        /// </summary>
        void UpdateWindow()
        { 
            // This refresh only acts when the main window shows the "Workspace" dashboard.
            var curView = application.MainWindow.View;
            if (curView.Id == "Workspace")
            {
                var dv =  (DevExpress.ExpressApp.DashboardView)(DevExpress.ExpressApp.View)application.MainWindow.View;
                IList<ViewItem> items = dv.Items;
                if (items != null)
                {
                    var examItem = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsExaminations");
                    if (examItem != null)
                    {
                        var currentObject = examItem.CurrentObject; 
                        var objSpace = examItem.InnerView.ObjectSpace;
                        objSpace.Refresh();
                        // The current examination is fetched again from the refreshed object
                        // space, so the selection stays on the same record.
                        examItem.CurrentObject = objSpace.GetObject(currentObject);
                    }

                    var patItem = items.OfType<DashboardViewItem>().FirstOrDefault(i => i.Id == "wsPatients");
                    if (patItem != null)
                    { 
                        var objSpace = patItem.InnerView.ObjectSpace;
                        objSpace.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters device notifications and drops the module and application references when
        /// the form closes.
        /// </summary>
        void ImportForm_FormClosed(object sender, EventArgs e)
        {
            if (usbNotificator != null)
            {
                usbNotificator.Unregister();
            }
            this.smartBciModule = null;
            this.application = null;
        }

        /// <summary>
        /// Logs the error and shows a generic message pointing to the trace log. The exception text
        /// itself is not shown to the user.
        /// </summary>
        void ProcessException(Exception ex)
        {
            // A canceled task surfaces as an AggregateException around OperationCanceledException,
            // and that case is shown to no one.
            if (ex is AggregateException)
            {
                AggregateException aggEx = ex as AggregateException;
                Exception innerEx = aggEx.InnerException;
                if (innerEx != null)
                {
                    if (innerEx is OperationCanceledException)
                    {
                        return;
                    }
                }
            }

            Tracing.Tracer.LogError(ex);

            string detailsMessage = string.Format(Strings_ImportForm_UnknownError_DetailsMask_0, Config.TraceLogFile);
            string finalMessage = Strings_ImportForm_UnknownError_Text + "\r\n\r\n" + detailsMessage + "\r\n\r\n";
            MessageBox.Show(finalMessage, application.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Watches device-change messages, so the device combo loses a drive that disappears while
        /// the form is open. Every message still reaches the base handler at the end.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Messages arriving while the form is disposing skip device handling and go straight
            // to the base.
            if (this.Disposing)
            {
                base.WndProc(ref m);
                return;
            }

            switch (m.Msg)
            {
                case WM_DEVICECHANGE:
                    {
                        // WParam is narrowed through int first. This keeps the cast valid for the
                        // 32-bit event codes on a 64-bit process.
                        uint intParam = (uint)(int)m.WParam;
                        if (intParam == DBT_DEVICEARRIVAL || intParam == DBT_DEVICEREMOVECOMPLETE)
                        { 
                            DriveInfo di = null;
                            // TryGetDriveInfo reads the drive from LParam, and a message it cannot
                            // map to a drive is ignored.
                            if (UsbNotificator.TryGetDriveInfo(m.LParam, ref di))
                            {
                                // Only a drive that is no longer ready is removed, so a removal
                                // event drops its entry from the list. Arrivals change nothing
                                // until the next scan.
                                if (!di.IsReady)
                                { 
                                    var source = devicesRepositoryItemLookUpEdit.DataSource;
                                    if (source != null)
                                    {
                                        var list = source as List<StorageDescription>;
                                        if (list != null)
                                        {
                                            // Entries are matched by drive root name, so every
                                            // storage entry on that drive letter is removed.
                                            var stDescr = list.Where(s => s.Drive.Name == di.Name); 
                                            if (stDescr != null && stDescr.Count() > 0)
                                            {
                                                // The new list is the old one minus the matching
                                                // entries. Rebinding it through UpdateDeviceEdit
                                                // selects its first entry and refills the grid.
                                                var newDevicesList = list.Except(stDescr).ToList();
                                                // Invoke runs the list update on the form's thread
                                                // and blocks until it is done.
                                                Invoke(new Action(
                                                    () =>
                                                    {
                                                        UpdateDeviceEdit(newDevicesList);
                                                    }
                                                ));

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        private void closeBarButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
             this.Close();
        }

        /// <summary>
        /// This handler belongs to the toolbar item whose Visibility is set to Never, so the button
        /// is not shown.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MarqueeProgressForm form = new MarqueeProgressForm();
            form.ShowDialog();
        }

        private void Localization()
        {
            // Every caption is replaced with its localized text before the constructor applies it.
            // The English field values are only used if this method is not called.
            Strings_ImportForm_SomeFilesCannotBeProcessed = CaptionHelper.GetLocalizedText("ImportForm", "SomeFilesCannotBeProcessed");
            Strings_ImportForm_CancelButton_Text = CaptionHelper.GetLocalizedText("ImportForm", "CancelButton_Text");
            Strings_ImportForm_FinishButton_Text = CaptionHelper.GetLocalizedText("ImportForm", "FinishButton_Text");
            Strings_ImportForm_ScanningProgress_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ScanningProgress_Caption");
            // Loaded twice with the same key; the second assignment gives the same text.
            Strings_ImportForm_ScanningProgress_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ScanningProgress_Caption");
            Strings_ImportForm_DevicesBarEdit_Caption = CaptionHelper.GetLocalizedText("ImportForm", "DevicesBarEdit_Caption");
            Strings_ImportForm_ScanButton_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ScanButton_Caption");
            Strings_ImportForm_ImportButton_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ImportButton_Caption");
            Strings_ImportForm_DeleteButton_Caption = CaptionHelper.GetLocalizedText("ImportForm", "DeleteButton_Caption");
            Strings_ImportForm_CloseButton_Caption = CaptionHelper.GetLocalizedText("ImportForm", "CloseButton_Caption");
            Strings_ImportForm_EditButton_Caption = CaptionHelper.GetLocalizedText("ImportForm", "EditButton_Caption");
            Strings_ImportForm_Status_Complete_Text = CaptionHelper.GetLocalizedText("ImportForm", "Status_Complete_Text");
            Strings_ImportForm_Status_Recording_Text = CaptionHelper.GetLocalizedText("ImportForm", "Status_Recording_Text");
            Strings_ImportForm_Status_NotDownloaded_Text = CaptionHelper.GetLocalizedText("ImportForm", "Status_NotDownloaded_Text");
            Strings_ImportForm_ExaminationGrid_ColumnDate_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnDate_Caption");
            Strings_ImportForm_ExaminationGrid_ColumnPatInfo_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnPatInfo_Caption");
            Strings_ImportForm_ExaminationGrid_ColumnFileName_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnFileName_Caption");
            Strings_ImportForm_ExaminationGrid_ColumnFileLength_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnFileLength_Caption");
            Strings_ImportForm_ExaminationGrid_ColumnStatus_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnStatus_Caption");
            Strings_ImportForm_ExaminationGrid_ColumnStatus_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnStatus_Caption");
            // This key lacks the "_Caption" suffix used by the other column keys.
            Strings_ImportForm_ExaminationGrid_ColumnFileFullName_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnFileFullName");
            Strings_ImportForm_ExaminationGrid_ColumnId_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnId_Caption");
            Strings_ImportForm_ExaminationGrid_ColumnLinkedId_Caption = CaptionHelper.GetLocalizedText("ImportForm", "ExaminationGrid_ColumnLinkedId_Caption");
            Strings_ImportForm_ProgressForm_Title = CaptionHelper.GetLocalizedText("ImportForm", "ProgressForm_Title");
            Strings_ImportForm_Text = CaptionHelper.GetLocalizedText("ImportForm", "ImportForm_Text");
            Strings_ImportForm_StatusBar_diskInfoBarItem_Caption = CaptionHelper.GetLocalizedText("ImportForm", "StatusBar_diskInfoBarItem_Caption");
            // The two maximum-duration keys carry no "StatusBar_" prefix, unlike the disk info
            // keys.
            Strings_ImportForm_StatusBar_maxRecDurationBarStaticItem_Caption = CaptionHelper.GetLocalizedText("ImportForm", "maxRecDurationBarStaticItem_Caption");
            Strings_ImportForm_StatusBar_diskInfoBarItem_CaptionMask_0_1 = CaptionHelper.GetLocalizedText("ImportForm", "StatusBar_diskInfoBarItem_CaptionMask_0_1");
            Strings_ImportForm_StatusBar_maxRecDurationBarStaticItem_CaptionMask_0 = CaptionHelper.GetLocalizedText("ImportForm", "maxRecDurationBarStaticItem_CaptionMask_0");
            Strings_ImportForm_DeleteDialog_ConfirmationMessage = CaptionHelper.GetLocalizedText("ImportForm", "DeleteDialog_ConfirmationMessage");
            Strings_ImportForm_DeleteDialog_Title = CaptionHelper.GetLocalizedText("ImportForm", "DeleteDialog_Title");
            Strings_ImportForm_UnknownError_Text = CaptionHelper.GetLocalizedText("ImportForm", "UnknownError_Text");
            Strings_ImportForm_UnknownError_DetailsMask_0 = CaptionHelper.GetLocalizedText("ImportForm", "UnknownError_DetailsMask_0");
            Strings_ImportForm_ConfirmCancellation = CaptionHelper.GetLocalizedText("ImportForm", "ConfirmCancellation");
            Strings_ImportForm_PersentCompleted_ImportingFiles = CaptionHelper.GetLocalizedText("ImportForm", "PersentCompleted_ImportingFiles");
            Strings_ImportForm_EstimatedTimeUnknown = CaptionHelper.GetLocalizedText("ImportForm", "EstimatedTimeUnknown");
            Strings_ImportForm_EstimatedTimeLeft = CaptionHelper.GetLocalizedText("ImportForm", "EstimatedTimeLeft");
            Strings_ImportForm_ProcessingFile = CaptionHelper.GetLocalizedText("ImportForm", "ProcessingFile");
            Strings_ImportForm_ImportingFilesMask_0_1 = CaptionHelper.GetLocalizedText("ImportForm", "ImportingFilesMask_0_1");
            Strings_ImportForm_ImportCompleted = CaptionHelper.GetLocalizedText("ImportForm", "ImportCompleted");
            Strings_ImportForm_ProcessingCompleted = CaptionHelper.GetLocalizedText("ImportForm", "ProcessingCompleted");
            Strings_ImportForm_ImportComplete = CaptionHelper.GetLocalizedText("ImportForm", "ImportComplete");
            Strings_ImportForm_ClickFinishToContinueMask_0 = CaptionHelper.GetLocalizedText("ImportForm", "ClickFinishToContinueMask_0");
            Strings_ImportForm_OneOrMoreFilesProcessedWithAnError = CaptionHelper.GetLocalizedText("ImportForm", "OneOrMoreFilesProcessedWithAnError");
        }

        /// <summary>
        /// The components container owns the bar manager and the context menu strip created with
        /// it, so disposing it disposes them too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the grid, toolbar, status bar and their editors, and wires the toolbar and
        /// device combo handlers. The constructor then changes several of these settings, such as
        /// MultiSelect and every caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AmbulatoryRecordingsManager));
            this.examinationsGridControl = new DevExpress.XtraGrid.GridControl();
            this.exminationGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sfsdfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dfsdfsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.devicesBarEdit = new DevExpress.XtraBars.BarEditItem();
            this.devicesRepositoryItemLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.scanBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.importBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.deleteBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.closeBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.diskInfoBarItem = new DevExpress.XtraBars.BarStaticItem();
            this.maxRecDurationBarStaticItem = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barEditItem2 = new DevExpress.XtraBars.BarEditItem();
            ((System.ComponentModel.ISupportInitialize)(this.examinationsGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exminationGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicesRepositoryItemLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // examinationsGridControl
            // 
            this.examinationsGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.examinationsGridControl.Location = new System.Drawing.Point(0, 26);
            this.examinationsGridControl.MainView = this.exminationGridView;
            this.examinationsGridControl.Name = "examinationsGridControl";
            this.examinationsGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.examinationsGridControl.Size = new System.Drawing.Size(907, 560);
            this.examinationsGridControl.TabIndex = 0;
            this.examinationsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.exminationGridView});
            // 
            // exminationGridView
            // 
            this.exminationGridView.GridControl = this.examinationsGridControl;
            this.exminationGridView.Name = "exminationGridView";
            this.exminationGridView.OptionsSelection.MultiSelect = true;
            this.exminationGridView.OptionsView.ShowGroupPanel = false;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sfsdfToolStripMenuItem,
            this.dfsdfsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(105, 48);
            // 
            // sfsdfToolStripMenuItem
            // 
            this.sfsdfToolStripMenuItem.Name = "sfsdfToolStripMenuItem";
            this.sfsdfToolStripMenuItem.Size = new System.Drawing.Size(104, 22);
            this.sfsdfToolStripMenuItem.Text = "sfsdf";
            // 
            // dfsdfsToolStripMenuItem
            // 
            this.dfsdfsToolStripMenuItem.Name = "dfsdfsToolStripMenuItem";
            this.dfsdfsToolStripMenuItem.Size = new System.Drawing.Size(104, 22);
            this.dfsdfsToolStripMenuItem.Text = "dfsdfs";
            // 
            // barManager1
            // 
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.devicesBarEdit,
            this.scanBarButton,
            this.importBarButton,
            this.deleteBarButton,
            this.diskInfoBarItem,
            this.maxRecDurationBarStaticItem,
            this.closeBarButton,
            this.barButtonItem1});
            this.barManager1.MaxItemId = 13;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.devicesRepositoryItemLookUpEdit,
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2});
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.devicesBarEdit, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.scanBarButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.importBarButton, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.deleteBarButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.closeBarButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
            this.bar1.OptionsBar.DrawBorder = false;
            this.bar1.Text = "Tools";
            // 
            // devicesBarEdit
            // 
            this.devicesBarEdit.Caption = "_Devices:";
            this.devicesBarEdit.Edit = this.devicesRepositoryItemLookUpEdit;
            this.devicesBarEdit.Id = 0;
            this.devicesBarEdit.Name = "devicesBarEdit";
            this.devicesBarEdit.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            this.devicesBarEdit.Width = 234;
            this.devicesBarEdit.EditValueChanged += new System.EventHandler(this.devicesLookUpEdit_EditValueChanged);
            // 
            // devicesRepositoryItemLookUpEdit
            // 
            this.devicesRepositoryItemLookUpEdit.AutoHeight = false;
            this.devicesRepositoryItemLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.devicesRepositoryItemLookUpEdit.Name = "devicesRepositoryItemLookUpEdit";
            this.devicesRepositoryItemLookUpEdit.NullText = "";
            this.devicesRepositoryItemLookUpEdit.ShowFooter = false;
            this.devicesRepositoryItemLookUpEdit.ShowHeader = false;
            // 
            // scanBarButton
            // 
            this.scanBarButton.Caption = "_Scan";
            this.scanBarButton.Id = 1;
            this.scanBarButton.Name = "scanBarButton";
            this.scanBarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.scanBarButton_ItemClick);
            // 
            // importBarButton
            // 
            this.importBarButton.Caption = "_Import";
            this.importBarButton.Id = 2;
            this.importBarButton.Name = "importBarButton";
            this.importBarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.importBarButton_ItemClick);
            // 
            // deleteBarButton
            // 
            this.deleteBarButton.Caption = "_Delete";
            this.deleteBarButton.Id = 3;
            this.deleteBarButton.Name = "deleteBarButton";
            this.deleteBarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.deleteBarButton_ItemClick);
            // 
            // closeBarButton
            // 
            this.closeBarButton.Caption = "_Close";
            this.closeBarButton.Id = 11;
            this.closeBarButton.Name = "closeBarButton";
            this.closeBarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.closeBarButton_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "_Test";
            this.barButtonItem1.Id = 12;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.diskInfoBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.maxRecDurationBarStaticItem)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // diskInfoBarItem
            // 
            this.diskInfoBarItem.Caption = "_Disk info: ---";
            this.diskInfoBarItem.Id = 9;
            this.diskInfoBarItem.Name = "diskInfoBarItem";
            this.diskInfoBarItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // maxRecDurationBarStaticItem
            // 
            this.maxRecDurationBarStaticItem.Caption = "_Maximum recording length: ---";
            this.maxRecDurationBarStaticItem.Id = 10;
            this.maxRecDurationBarStaticItem.Name = "maxRecDurationBarStaticItem";
            this.maxRecDurationBarStaticItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(907, 26);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 586);
            this.barDockControlBottom.Size = new System.Drawing.Size(907, 19);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 26);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 560);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(907, 26);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 560);
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.NullText = "---";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.NullText = "---";
            this.repositoryItemTextEdit2.ReadOnly = true;
            // 
            // barEditItem2
            // 
            this.barEditItem2.Caption = "Maximum recording length:";
            this.barEditItem2.Edit = this.repositoryItemTextEdit1;
            this.barEditItem2.Id = 7;
            this.barEditItem2.Name = "barEditItem2";
            // 
            // AmbulatoryRecordingsManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(907, 605);
            this.Controls.Add(this.examinationsGridControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AmbulatoryRecordingsManager";
            this.Text = "_AmbulatoryRecordingsManager";
            ((System.ComponentModel.ISupportInitialize)(this.examinationsGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exminationGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.devicesRepositoryItemLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
