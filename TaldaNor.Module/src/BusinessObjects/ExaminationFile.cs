/*
 * Represents a recorded examination data file in the file-system store, linked to its examination
 * sessions. OnLoaded sets the item key from the type name plus the file extension and sets a
 * localized display name. Busy state comes from the owning examination, and deletion also queues
 * that examination's linked media files for removal.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.DC;
using System.IO;
using System.Collections.Generic;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Module.BusinessObjects
{   
    public class ExaminationFile : FileSystemStoreObject
    {
        public ExaminationFile(Session session) : base(session) { }

        private string visibleName = "";

        protected override void OnLoaded()
        {
            base.OnLoaded();
            string itemKeyName = GetType().FullName;
            string ext = Path.GetExtension(FileName) ?? "";
            // For a file named "x.dat" the key is
            // "TaldaNor.Module.BusinessObjects.ExaminationFile.dat"; a file without an extension
            // gets just the type name.
            itemKey = itemKeyName + ext;
            visibleName = CaptionHelper.GetLocalizedText("VisibledNames", "Examination");
        }

        public override FileType FileType
        {
            get { return FileType.Examination; }
        }
        public override string VisibleName
        {
            get { return visibleName; }
        }
        [Browsable(false)]
        public override bool OwnerIsBusy
        {
            get
            
            {
                // Busy state is decided by the owner record identified by OwnerId, not by the file
                // itself.
                return ExaminationLogic.CheckIsBusyState(OwnerId);
            }
        }

        /// <summary>
        /// One side of the association whose other end is ExaminationSession.ExaminationFile, so
        /// one file can serve several sessions.
        /// </summary>
        [Association]
        public XPCollection<ExaminationSession> Sessions
        {
            get { return GetCollection<ExaminationSession>("Sessions"); }            
        }

        protected override void OnDeleting()
        {
            // Media files are added to filesToDelete before the base deletion logic runs, so they
            // are already listed when it executes.
            IExamination examination = Session.GetObjectByKey<IExamination>(OwnerId);
            List<FileInfo> MediaFiles = ExaminationHelper.GetLinkedMeidaFiles(examination);
            if (MediaFiles != null && MediaFiles.Count > 0)
            {
                filesToDelete.AddRange(MediaFiles);
            }
            base.OnDeleting();            
        }

        protected override void OnDeleted()
        {
            base.OnDeleted();
        }
    }
}
