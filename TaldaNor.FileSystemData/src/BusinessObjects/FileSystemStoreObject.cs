/*
 * Persists file attachments whose bytes live on disk under FileSystemStoreConfig.StoreLocation,
 * while the database row keeps FileName, FilePath, Size and OwnerId. LoadFromStream only records
 * the new name and a source stream. On save, OnSaving makes sure the store folder exists,
 * SaveFileToStore copies the stream to a free file name, and RemoveOldFileFromStore deletes the
 * replaced file remembered in tempFileName, the queued filesToDelete and an emptied folder.
 * RealFileName maps a record to its disk path: a plain name inside the FilePath subfolder, or
 * otherwise a name with the Oid added in the store root. Clear, called on deletion, empties the
 * name and remembers the old path for that cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Xpo;
using System.IO;
using DevExpress.Persistent.Base;
using static DevExpress.Persistent.Base.Tracing;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.ConditionalAppearance;
using System.Linq;
using DevExpress.ExpressApp.Utils;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace TaldaNor.FileSystemData.BusinessObjects {
    /// <summary>
    /// The appearance rules work off OwnerIsBusy, FileType and IsEmpty: they disable file actions
    /// and highlight rows while the owner is busy, and strike out rows whose file is missing.
    /// </summary>
    [
    Appearance("FileObjDisableIfOwnerIsBusy", AppearanceItemType = "Action", TargetItems = "OpenAttachment, UploadFiles, SendViaEmail, OpenAttachmentChoiceAction", Criteria = "OwnerIsBusy", Enabled = false),
    Appearance("FileObjSetRowColorIfOwnerIsBusy", AppearanceItemType = "ViewItem", TargetItems = "*", Criteria = "OwnerIsBusy", Context = "ListView", BackColor = "LightYellow", FontColor = "Black"),
    Appearance("FileTypeAttachmentAppearance", AppearanceItemType = "ViewItem", TargetItems = "VisibleName", Criteria = "FileType = 'Attachment'", Context = "ListView", FontStyle = FontStyle.Italic),
    Appearance("FileObjSetBoldIfOwnerIsBusy", AppearanceItemType = "ViewItem", TargetItems = "VisibleName", Criteria = "OwnerIsBusy", Context = "ListView", FontStyle = FontStyle.Bold),
    Appearance("FileObjDisableIfNotNullAndAttach", AppearanceItemType = "Action", TargetItems = "DeleteFiles", Criteria = "FileType == 'Examination'", Enabled = false),
    OptimisticLocking(false),
    DeferredDeletion(false),
    XafDefaultProperty("FileName"),
    Appearance("IsEmptyAppearance", AppearanceItemType = "ViewItem", TargetItems = "*", Criteria = "IsEmpty", Context = "ListView", FontStyle = FontStyle.Strikeout)]
    public class FileSystemStoreObject : BaseObject, IFileData, IEmptyCheckable, IAttachmentItem {
        /// <summary>
        /// Extra files deleted after a save that replaces the current file; the list is emptied
        /// once that cleanup has run.
        /// </summary>
        protected List<FileInfo> filesToDelete = new List<FileInfo>();
        /// <summary>
        /// Disk path of the file being replaced. It is set only while empty, so it keeps the first
        /// old path across several loads before one save, and it is reset after cleanup.
        /// </summary>
        private string tempFileName = string.Empty;
        /// <summary>
        /// Pending content set through LoadFromStream; it is written to disk on the next save.
        /// </summary>
        private Stream tempSourceStream;
        private bool isEmpty;
        /// <summary>
        /// Byte size read from disk in OnLoaded; it is not persisted.
        /// </summary>
        private long length;
        private string filePath = "";
        public string RealFileName {
            get {
                // Example: FilePath "Case1" and FileName "a.pdf", with the store at
                // C:\Data\FileData, give C:\Data\FileData\Case1\a.pdf.
                if (!String.IsNullOrEmpty(FilePath) && !String.IsNullOrEmpty(FileName)) {
                    return Path.Combine(AbsolutePath, FileName);

                }
                else if (!String.IsNullOrEmpty(FileName) && Oid != Guid.Empty) {
                    // Without a subfolder the Oid keeps names apart: "a.pdf" with Oid g becomes
                    // "a_g.pdf" in the store root.
                    return Path.Combine(FileSystemStoreConfig.StoreLocation, String.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(FileName), Oid, Path.GetExtension(FileName)));
                }

                // Returns null when FileName is empty, or when there is no subfolder and the Oid
                // is still Guid.Empty.
                return null;
            }
        }
        /// <summary>
        /// Uses the same mapping as RealFileName, but rooted at a caller-given folder, so files can
        /// be located under another store root.
        /// </summary>
        public string GetRealFileNameEx(string path) {
            if (!String.IsNullOrEmpty(FilePath) && !String.IsNullOrEmpty(FileName)) {
                string pathfile = Path.Combine(path, FilePath);
                return Path.Combine(pathfile, FileName);

            }
            else if (!String.IsNullOrEmpty(FileName) && Oid != Guid.Empty) {
                return Path.Combine(path, String.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(FileName), Oid, Path.GetExtension(FileName)));
            }

            return null;
        }
        [Browsable(false)]
        public string AbsolutePath {
            get {
                // Path.Combine with an empty FilePath yields the store root itself.
                return Path.Combine(FileSystemStoreConfig.StoreLocation, FilePath);
            }
        }

        [Browsable(false)]
        public string FilePath {
            get {
                // For a rooted path only the last folder name is kept, so C:\X\Case1 reads back as
                // Case1 and is then resolved under the store location.
                string path = filePath;
                if (Path.IsPathRooted(filePath)) {
                    path = (new DirectoryInfo(filePath)).Name;
                }
                return path;
            }
            set {
                string patch = value;
                // Null or empty values are ignored, so this setter never clears a path that is
                // already set.
                if (!String.IsNullOrEmpty(patch)) {
                    SetPropertyValue<string>("FilePath", ref filePath, patch);
                }
            }
        }

        public FileSystemStoreObject(Session session)
            : base(session) {
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
            // New objects start with no owner.
            OwnerId = Guid.Empty;
        }
        protected override void OnLoaded() {
            // ItemKey becomes the file extension, such as ".pdf"; it is set only here.
            itemKey = Path.GetExtension(FileName);
            string fileName = RealFileName;
            if (!String.IsNullOrEmpty(fileName)) {
                FileInfo info = new FileInfo(fileName);
                if (info.Exists) {
                    // A missing file leaves Length at its previous value, which is 0 for a freshly
                    // loaded object.
                    length = info.Length;
                }
            }
            base.OnLoaded();
        }
        protected override void OnSaving() {
            base.OnSaving();
            // Throws if Setup has not set the store location.
            Guard.ArgumentNotNullOrEmpty(FileSystemStoreConfig.StoreLocation, "FileSystemStoreLocation");
            // The static lock is shared by all instances, so only one save at a time checks for
            // and creates the folder.
            lock (syncRoot) {
                if (!Directory.Exists(FileSystemStoreConfig.StoreLocation)) {
                    Directory.CreateDirectory(FileSystemStoreConfig.StoreLocation);
                }
            }
            // The new file is written first. Removal then compares tempFileName with RealFileName
            // as it stands after any renaming.
            SaveFileToStore();
            RemoveOldFileFromStore();
        }
        protected virtual void SaveFileToStore() {
            string fileName = RealFileName;
            // Without a pending stream nothing is written, so saving an object whose content did
            // not change leaves the disk alone.
            if (!String.IsNullOrEmpty(fileName) && TempSourceStream != null) {
                try {
                    // проверим полный ли путь к папке задан
                    DirectoryInfo pathInfo = Path.IsPathRooted(FilePath) ? new DirectoryInfo(FilePath) :
                        new DirectoryInfo(Path.Combine(FileSystemStoreConfig.StoreLocation, FilePath));
                    if (!pathInfo.Exists) {
                        pathInfo.Create();
                    }
                    //проверим на уникальность имени, и если не уникальный добавим цифру в конец
                    string name = fileName;
                    string dir = Path.GetDirectoryName(name);
                    string file = Path.GetFileNameWithoutExtension(FileName);
                    string ext = Path.GetExtension(name);
                    int t = 1;
                    string newfile = FileName;

                    // Example: if Case1\a.pdf exists, a_1.pdf and then a_2.pdf are tried. With no
                    // FilePath the candidate is a_1_<Oid>.pdf, which matches RealFileName once
                    // FileName becomes a_1.pdf.
                    while (File.Exists(name)) {
                        newfile = file + "_" + t + ext;
                        name = String.IsNullOrEmpty(FilePath) ? Path.Combine(dir, String.Format("{0}_{1}{2}", file + "_" + t, Oid, ext)) : Path.Combine(dir, newfile);
                        t++;
                    }

                    // FileName changes only when the original name was taken, so the RealFileName
                    // read below points at the free name.
                    if (name != fileName) {
                        FileName = newfile;
                    }

                    fileName = RealFileName;

                    using (Stream destination = File.Create(fileName)) {
                        // When no old path is remembered, tempFileName takes RealFileName, so the
                        // cleanup that follows this save leaves the new file alone.
                        if (String.IsNullOrEmpty(tempFileName)) {
                            tempFileName = fileName;
                        }
                        CopyStream(TempSourceStream, destination);
                        // Clearing the stream marks the content as written, so a second save does
                        // not copy it again.
                        TempSourceStream = null;
                        Size = (int)destination.Length;
                    }
                }
                catch (Exception e) {
                    // On failure the target file is deleted and the error is rethrown as a
                    // UserFriendlyException; a failure to delete is only logged.
                    try {
                        File.Delete(fileName);
                    }
                    catch (Exception ex) {
                        Tracer.LogError(ex);
                    }
                    throw new UserFriendlyException(e);
                }
            }
        }
        private void RemoveOldFileFromStore() {
            // Runs only when a replaced path is remembered and differs from the current file. When
            // SaveFileToStore filled tempFileName with the new file itself, nothing is removed.
            if (!string.IsNullOrEmpty(tempFileName) && tempFileName != RealFileName) {
                try {
                    try {
                        File.Delete(tempFileName);
                    }
                    catch (Exception e) {
                        Tracer.LogError(e);
                    }

                    // Queued files are processed only in this branch, one at a time; each failure
                    // is logged and skipped.
                    if (filesToDelete != null && filesToDelete.Count > 0) {
                        foreach (FileInfo file in filesToDelete) {
                            try {
                                file.Delete();
                            }
                            catch (Exception e) {
                                Tracer.LogError(e);
                            }
                        }
                    }

                    try {
                        // The AbsolutePath folder is removed only when it holds no entries; with
                        // an empty FilePath that folder is the store root.
                        DirectoryInfo dirInfo = new DirectoryInfo(AbsolutePath);
                        if (dirInfo != null && !(dirInfo.EnumerateFileSystemInfos().Any())) {
                            dirInfo.Delete();
                        }
                    }
                    catch (Exception e) {
                        Tracer.LogError(e);
                    }

                    // Resetting both lets the next replacement record a fresh old path.
                    filesToDelete.Clear();
                    tempFileName = string.Empty;
                }
                catch (DirectoryNotFoundException e) {
                    throw new UserFriendlyException(e);
                }
            }
        }
        protected override void OnDeleting() {
            // Clear remembers the disk path before FileName is emptied.
            Clear();
            base.OnDeleting();
        }
        protected override void OnDeleted() {
            base.OnDeleted();
        }
        protected override void Invalidate(bool disposing) {
            if (disposing) {
                // Closing the pending stream releases the handle that the TempSourceStream setter
                // may have opened.
                if (TempSourceStream != null) {
                    TempSourceStream.Close();
                    TempSourceStream = null;

                }
            }
            base.Invalidate(disposing);
        }
        static object syncRoot = new object();
        [Indexed(Unique = false), Browsable(false)]
        public Guid OwnerId {
            get { return GetPropertyValue<Guid>("OwnerId"); }
            set { SetPropertyValue<Guid>("OwnerId", value); }
        }
        public void Clear() {
            // A path that is already remembered is kept.
            if (String.IsNullOrEmpty(tempFileName)) {
                tempFileName = RealFileName;
            }
            FileName = string.Empty;
            Size = 0;
        }
        [Size(260), Browsable(false)]
        public string FileName {
            get { return GetPropertyValue<string>("FileName"); }
            set { SetPropertyValue<string>("FileName", value); }
        }
        [Browsable(false)]
        public Stream TempSourceStream {
            get { return tempSourceStream; }
            set {
                tempSourceStream = value;
                // A FileStream source is swapped for a new read-only handle on the same file
                // opened with FileShare.ReadWrite; the stream passed in is not closed here.
                if (tempSourceStream is FileStream) {
                    try {
                        tempSourceStream = File.Open(((FileStream)tempSourceStream).Name, FileMode.Open,
                            FileAccess.Read, FileShare.ReadWrite);
                    }
                    catch (System.IO.FileNotFoundException e) {
                        throw new DevExpress.ExpressApp.UserFriendlyException(e);
                    }
                }
            }
        }
        [Persistent, Browsable(false)]
        public int Size {
            get { return GetPropertyValue<int>("Size"); }
            private set { SetPropertyValue<int>("Size", value); }
        }
        public void InitEmptyFile(string path, string file)
        {
            // An empty MemoryStream produces a zero-byte file on save.
            LoadFromStream(path, file, new MemoryStream());
        }
        /// <summary>
        /// A null or empty path leaves the current FilePath unchanged. The current file is
        /// remembered before its folder changes.
        /// </summary>
        public void LoadFromStream(string path, string file, Stream source) {
            if (String.IsNullOrEmpty(tempFileName)) {
                tempFileName = RealFileName;
            }
            FilePath = path;
            LoadFromStream(file, source);
        }
        /// <summary>
        /// Nothing is written here; the stream is copied on save. tempFileName is set only when
        /// empty, and it takes the path of the current file before FileName changes.
        /// </summary>
        public void LoadFromStream(string fileName, Stream source) {
            if (String.IsNullOrEmpty(tempFileName)) {
                tempFileName = RealFileName;
            }

            FileName = fileName;
            TempSourceStream = source;
        }
        public void SaveToStream(Stream destination) {
            try {
                string fileName = RealFileName;
                // Whenever RealFileName resolves, the data is read from disk, even if a newer
                // stream is pending; the stream is used only when no disk name exists.
                if (!string.IsNullOrEmpty(fileName)) {
                    CopyFileToStream(fileName, destination);
                }
                else if (TempSourceStream != null) {
                    CopyStream(TempSourceStream, destination);
                }
            }
            catch (DirectoryNotFoundException e) {
                throw new UserFriendlyException(e);
            }
            catch (System.IO.FileNotFoundException e) {
                throw new UserFriendlyException(e);
            }
        }
        private void CopyFileToStream(string sourceFileName, Stream destination) {
            using (Stream source = File.OpenRead(sourceFileName)) {
                CopyStream(source, destination);
            }
        }
        /// <summary>
        /// Copies in 32 KB chunks and closes the source but leaves the destination open. A null on
        /// either side makes it do nothing.
        /// </summary>
        private void CopyStream(Stream source, Stream destination) {
            if (source == null || destination == null) {
                return;
            }
            byte[] buffer = new byte[32768];
            int l;
            while ((l = source.Read(buffer, 0, buffer.Length)) > 0) {
                destination.Write(buffer, 0, l);
            }
            source.Close();
        }
        [NonPersistent]
        public long Length {
            get {
                return length;
            }
        }
        [Browsable(false)]
        public virtual FileType FileType {
            // The base type always reports Attachment, which the italic appearance rule keys on;
            // subclasses may override it.
            get { return FileType.Attachment; }
        }
        public string Desctiption {
            get { return GetPropertyValue<string>("Desctiption"); }
            set { SetPropertyValue<string>("Desctiption", value); }
        }
        [NonPersistent, Browsable(false)]
        public virtual bool OwnerIsBusy {
            // The base object is never busy; overrides drive the busy appearance rules.
            get { return false; }
        }
        [Browsable(false)]
        public bool IsEmpty {
            get {
                // File.Exists returns false for a null path, so a record with no resolvable name
                // also counts as empty.
                return FileDataHelper.IsFileDataEmpty(this) || !File.Exists(RealFileName);
            }
        }
        /// <summary>
        /// Filled from the file extension in OnLoaded.
        /// </summary>
        protected string itemKey = string.Empty;
        [Browsable(false)]
        public string ItemKey {
            get { return itemKey; }
        }
        public virtual string VisibleName {
            get { return FileName; }
        }
        protected Image associatedIcon = null;
        [Browsable(false), XafDisplayName("Icon")]
        public virtual Image AssociatedIcon {
            get {
                return associatedIcon;
            }
        }
    }
}
