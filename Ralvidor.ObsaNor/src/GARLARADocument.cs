/*
 * Holds one recording document in memory and keeps it in sync with a System.IO.Packaging file. The
 * document has a GARLARARoot (sessions and patient data) and an ERPRoot. Opening retries locked
 * files and falls back to read-only access, then reads the root from the main, backup and reserved
 * XML parts in that order, or guesses a layout from a .bin part. Saving serializes clones of the
 * roots into parts and can mirror them and the sample data into a backup directory. Binary blocks
 * are appended through each data source's link, and header writes requested while blocks are being
 * written wait for the next block. FlushLocker serializes header reads, header writes and binary
 * appends across threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Win32API;
using System.Windows.Forms;
using Ralvidor.CommonData.XmlSerialization;
using System.Xml;
using System.Runtime.InteropServices;
using System.ComponentModel;

using Ralvidor.ObsaNor.Depository;
using System.Linq;
using Ralvidor.CommonData.ERP;
using Ralvidor.CommonData.ERP.Data;

using System.Diagnostics;
using System.Text;
using System.Threading;

using Ralvidor.ObsaNor;

using Ralvidor.ObsaNor.Properties;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Each instance owns at most one open Package, held in filepackage, plus the file name it came
    /// from. CreateDocument or OpenDocument must run before most members, because they dereference
    /// root without checking it.
    /// </summary>
    public class GARLARADocument
    {
        /// <summary>
        /// Library version pair handed out by GetLibraryVersion; it is separate from the file
        /// format version checked when headers are read.
        /// </summary>
        private int Version = 2;
        private int Release = 1;

        /// <summary>
        /// Set by OpenDocument from the file system reported for the root of the document's path.
        /// </summary>
        public bool IsNTFS;

        public void GetLibraryVersion(ref int version, ref int release)
        {
            version = this.Version;
            release = this.Release;
        }

        /// <summary>
        /// Starts as Read, becomes ReadWrite in CreateDocument and OpenDocument, and OpenDocument
        /// lowers it back to Read for read-only files or refused write access; IsReadOnly reads it.
        /// </summary>
        private FileAccess _FileAccessMode = FileAccess.Read;

        /// <summary>
        /// Lock shared by ReadHeader, WriteHeader and WriteToBinary, so part streams and package
        /// flushes from different threads never run at the same time.
        /// </summary>
        object FlushLocker = new object();

        /// <summary>
        /// Compression used for every part this class creates: header parts and the ERP report
        /// parts.
        /// </summary>
        internal static CompressionOption CompressionMode  = CompressionOption.NotCompressed;

        /// <summary>
        /// Must equal the GARLARARoot element's Signature attribute exactly, or a validated header
        /// read raises File_ReadFormatSignatureWrong.
        /// </summary>
        public static string Signature = "RalvidorDataFileExtended";
        public static int CurrentMajorFormatVersion = 111;
        public static int CurrentMinorFormatVersion = 3;

        /// <summary>
        /// Accepted major versions run from Min inclusive to Max exclusive: 110 and 119 pass, 109
        /// is obsolete and 120 is incompatible.
        /// </summary>
        public static int CompatibleMajorFormatVersionMin = 110;
        public static int CompatibleMajorFormatVersionMax = 120;
   
        string documentFileName = "";
        Package filepackage;
        
        /// <summary>
        /// Name of the content-types file that OpenBackUp writes into the backup directory next to
        /// the loose copies.
        /// </summary>
        const string ContentTypesFileName = "[Content_Types].xml";

        public const string RootFileName            = "_header.xml";
        public const string ERPRootFileName         = "_erp.xml";
        /// <summary>
        /// Receives the previous _header.xml each time WriteAllHeaders overwrites it.
        /// ReadAllHeaders uses it as the second source, and CloseDocument_ deletes it on the first
        /// disk-full retry.
        /// </summary>
        public const string RootBakFileName         = "_header_bak.xml";
        public const string ERPRootBakFileName      = "_erp_bak.xml";
        /// <summary>
        /// Written by CreateReservedHeader. ReadAllHeaders uses it as the third source, and
        /// CloseDocument_ deletes it on the second disk-full retry.
        /// </summary>
        public const string RootReservedFileName    = "_header_reserved.xml";
        public const string TimeCorrectionInfoFileName  = "_time.xml";
        /// <summary>
        /// Marker file that OpenBackUp creates in the backup directory and CloseBackUp removes
        /// through RemoveBackupStateFile.
        /// </summary>
        public const string StateFileName           = "_state.xml";
        
        /// <summary>
        /// Replaced as a whole by CreateDocument, OpenDocument (via ReadAllHeaders) and
        /// RevertRestorePoint; the private setter keeps every other change inside the object graph.
        /// </summary>
        public GARLARARoot root { get; private set; }
        public ERPRoot ERProot { get; private set; }
        internal int OldTestCount;

        /// <summary>
        /// After this call both ERProot and its Tests list are non-null. It returns true when
        /// either one had to be created, and false when both already existed.
        /// </summary>
        public bool ValidateERPRoot()
        {
            bool result = false;

            if (ERProot == null)
            {
                ERProot = new ERPRoot();
                result = true;
            }

            if (ERProot.Tests == null)
            {
                ERProot.Tests = new List<Test>();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// IterationMax bounds the disk-full retries in CloseDocument_. RestoreSlotsMax is the
        /// restore point count at which CreateRestorePoint recycles slot 1.
        /// </summary>
        const int IterationMax = 10;
        const int RestoreSlotsMax = 7;

        /// <summary>
        /// SetAutoSaveTimer wires PerformAutoSave into this timer as its callback.
        /// </summary>
        internal AutoSaveTimer AutoTimer = new AutoSaveTimer();

        /// <summary>
        /// True when the package is open for reading only, or when the root's authorization flags
        /// mark the data as guaranteed unchanged. It is also true when EEG input is blocked and the
        /// read state has not been checked. OpenDocument sets the guaranteed-unchanged flag for
        /// read-only opens, so such documents stay read-only here too.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {   
                bool readonl = false;
                
                if (this._FileAccessMode == FileAccess.Read)
                    readonl = true;

                if (root != null && !readonl)
                {
                    // root.AuthorizationInfo is read without a null check, so any root stored here
                    // must carry it.
                    if ((root.AuthorizationInfo.Flags & (long)SessionAuthorizationFlags.DataGuaranteedUnchanged) != 0)
                        readonl = true;
                    else
                    {
                        if ((root.AuthorizationInfo.Flags & (long)SessionAuthorizationFlags.EEGInputBlocked) != 0 &&  ((root.AuthorizationInfo.Flags & (long)SessionAuthorizationFlags.EEGReadStateChecked) == 0))
                            readonl = true;
                    }
                        
                }

                return readonl;
            }
        }

        public string DocumentFileName
        {
            get { return this.documentFileName; }
        }

        public Package Filepackage
        {
            get
            {
                return this.filepackage;
            }
            set
            {
                this.filepackage = value;
            }
        }

        /// <summary>
        /// Returns true when every session's input state is Free, including when there are no
        /// sessions at all; root must be set.
        /// </summary>
        public bool IsEmpty()
        {
            foreach (Session session in this.root.Sessions)
            {
                if (session.Input.State != ProcessingSecureState.Free)
                    return false;
            } 
            
            return true;
        }

        /// <summary>
        /// True as soon as one session has ProcessLock set in its shared parameters; false when
        /// there is no root.
        /// </summary>
        public bool IsLocked()
        {
            if (this.root != null)
            {
                foreach (Session session in root.Sessions)
                {
                    if (session.SharedParameters.ProcessLock)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mode is overwritten before use, so the timer always ends up with Mode Off whatever the
        /// caller passes. Intervals are applied only when positive, so 0 keeps the timer's current
        /// value. OldTestCount is reset on every call.
        /// </summary>
        public void SetAutoSaveTimer(AutoSaveTimerMode Mode, int LongInterval = 0, int ShortInterval = 0)
        {
           //This method is deactivated
            Mode = AutoSaveTimerMode.Off;

            AutoTimer.PerformAutoSave = this.PerformAutoSave;
            if (LongInterval > 0)
                AutoTimer.LongInterval = LongInterval;
            if (ShortInterval > 0)
                AutoTimer.ShortInterval = ShortInterval;
            AutoTimer.Mode = Mode;
            
            this.OldTestCount = 0;
        }

        /// <summary>
        /// Callback given to AutoTimer. It returns at once while the timer mode is Off and
        /// otherwise calls QuickSaveHeaders.
        /// </summary>
        internal void PerformAutoSave()
        {

            if (AutoTimer.Mode == AutoSaveTimerMode.Off)
                return;

            this.QuickSaveHeaders();
        }

        void QuickSaveHeaders()
        {         

        }

        /// <summary>The patient's filled fields, private data included (as the DICOM export reads them).</summary>
        public PatientInformation GetPatientInformation()
        {
            return GetPatientInformation(false, false);
        }

        /// <summary>
        /// Builds a new PatientInformation from the root's fields and returns null when there is no
        /// root. A field is skipped when its value is blank, unless IncludeEmptyFields is set.
        /// Fields are added as the same objects held by the root, so editing them changes the
        /// document. ExamCode is the exception under HidePrivateData.
        /// </summary>
        public PatientInformation GetPatientInformation(bool IncludeEmptyFields = false, bool HidePrivateData = false)
        {
            if (this.root != null)
            {
                PatientInformation InfoRecord = new PatientInformation();
                foreach (PatInfoField item in this.root.PatientInfo.PatInfoFields)
                {
                    if ((!string.IsNullOrWhiteSpace(item.Value)) || IncludeEmptyFields)
                    {
                        // Under HidePrivateData, name, surname, birth date and month, and both
                        // stimulation parameter fields are dropped. ExamCode is kept, but with a
                        // masked value. Every other field passes through unchanged.
                        if (HidePrivateData)
                        {
                            PatInfoField field;
                            switch (item.ID)
                            {
                                case PatInfoID.ExamCode:
                                    // The exam code is cloned before masking, so the root's own
                                    // field keeps its unmasked value.
                                    field = item.Clone() as PatInfoField;
                                    field.Value = CommonProc.GetMaskedString(field.Value); 
                                    InfoRecord.PatInfoFields.Add(field); 
                                    break;
                                
                                case PatInfoID.Name:
                                case PatInfoID.Surname:
                                case PatInfoID.BirthDate:
                                case PatInfoID.BirthMonth:
                                    break;
                                
                                // These two IDs come from PatInfoIDEx and are cast into PatInfoID
                                // so they can sit in the same switch.
                                case (PatInfoID)PatInfoIDEx.StimulationParameters:
                                case (PatInfoID)PatInfoIDEx.StimulationParametersText: 
                                    break;
                                
                                default:
                                    InfoRecord.PatInfoFields.Add(item);
                                    break;
                            }
                        }
                        else
                        {
                            InfoRecord.PatInfoFields.Add(item);
                        }
                    }
                }

                return InfoRecord;
            }
            return null;
        }

        public string GetPatInfoFieldValue(PatInfoID id)
        {
            return GetPatInfoFieldValue((uint)id);
        }

        /// <summary>
        /// Returns "" when the root has no PatientInfo; root itself must be non-null.
        /// </summary>
        public string GetPatInfoFieldValue(uint Code)
        {
            if (this.root.PatientInfo != null)
            {
                return this.root.PatientInfo.GetValue(Code);
            }
            return "";
        }
        /// <summary>
        /// Stores a clone, so later changes to info do not reach the document; the call is ignored
        /// while there is no root, and info must not be null.
        /// </summary>
        public void SetPatientInformation(PatientInformation info)
        {
            if (this.root != null)
            {
                root.PatientInfo = (PatientInformation)info.Clone();
            }
        }

        /// <summary>
        /// Returns null for a missing root or an index outside 0..Count-1 instead of throwing.
        /// </summary>
        public Session GetSession(int Index )
        {
            if (root != null)
            {
                if (Index >=0 && Index< root.Sessions.Count )
                    return root.Sessions[Index];
            }

            return null;
        }

        /// <summary>
        /// Walks back from the last session and returns the newest one that is not a service
        /// session; null when all are service sessions or there are none.
        /// </summary>
        public Session GetLastSession()
        {
            if (root != null)
            {
                if(root.Sessions.Count>0)
                {
                    for (int i = root.Sessions.Count - 1; i >= 0; i--)
                    {
                        if (!root.Sessions[i].IsService)
                            return root.Sessions[i];
                    }

                }

            }

            return null;
        }

        /// <summary>
        /// Returns the first session whose ID matches, or null. AddSession relies on this null to
        /// find an unused ID.
        /// </summary>
        public Session GetSession(string ID)
        {
            if (root.Sessions != null)
            {

                foreach (var item in root.Sessions)
                {
                    if (item.ID == ID)
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as GetSession(string), but returns the position; -1 means not found.
        /// </summary>
        public int GetSessionIndex(string ID)
        {
            if (root.Sessions != null)
            {
                for (int i = 0; i < root.Sessions.Count; i++)
                {

                    if (root.Sessions[i].ID == ID)
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Starting after the session with this ID, moves by Dir each round and returns the first
        /// non-service session met. For example, with sessions [A, S(service), B], starting at A
        /// with Dir 1 skips S and returns B, and with Dir -1 returns null. Null also comes back
        /// when the ID is unknown.
        /// </summary>
        public Session GetSequentSession(string ID, int Dir)
        {
            if (root.Sessions != null)
            {
                int ind = GetSessionIndex(ID);
                if (ind >=0 && ind< root.Sessions.Count)
                {
                    int i = ind;
                    
                    Session result;
                    
                    do
                    {
                        
                        i += Dir;
                        // Leaving either end of the list ends the search with null.
                        if (i < 0 || i >= root.Sessions.Count)
                            break;
                        result = root.Sessions[i];
                        if(!result.IsService)
                            return result;
                    }
                    while (true);
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the trends session belonging to the given one: a session with IsTrends set whose
        /// ID reduces, through ExtractBaseID, to the given session's ID.
        /// </summary>
        public Session GetTrendSession(Session session)
        {
            if (session != null && root.Sessions!=null)
            {
                foreach (var item in root.Sessions)
                {
                    if ( item.IsTrends && Session.ExtractBaseID(item.ID) == session.ID)
                      return item;
                } 
            }
            return null;
        }

        /// <summary>
        /// Tries the base IDs built from indexes 0 to 999 and takes the first that no session uses
        /// yet. It overwrites session.ID, sets ParentDoc and appends the session. If all 1000 are
        /// taken it returns false and the session is not added.
        /// </summary>
        public bool AddSession(Session session)
        {
            string Str2;
            int fileindex;
            
            fileindex = 0;
            do
            {
                Str2 = Session.ConstructBaseID(fileindex);
                // For example, if IDs for indexes 0 and 1 exist, index 2 is the first free one and
                // its ID is assigned.
                if (!(this.GetSession(Str2) == null))
                {
                    fileindex++;
                }
                else
                {
                    session.ID = Str2;
                    session.ParentDoc = this;
                    this.root.Sessions.Add(session);
                    return true;
                }
            }
            while (fileindex < 1000);

            return false;
        }

        /// <summary>
        /// Creates a session filled from the patient record: exam GUID, doctor, comment and
        /// diagnosis. Its times depend on whether the examination is virtual. It returns Count-1,
        /// which is the new session's index when AddSession succeeded.
        /// </summary>
        public int AddDefaultSession()
        {
            Session session;
            PatientInformation info = GetPatientInformation(false, false);

            session = new Session();
         
            session.Parameters.ExamGuid = this.root.PatientInfo.GetGUID();
            session.Info.DoctorName = info.GetValue((uint)PatInfoID.DoctorName);
            session.Info.Comment = info.GetValue((uint)PatInfoID.Comment); 
            session.Info.Diagnosis = info.GetValue((uint)PatInfoID.Diagnosis); 
            
            // A virtual examination gets every start time set to the exam date and time, and no
            // stop time (MinValue). Any other examination is registered and stopped now, with
            // MinValue start times.
            if (info.GetExaminationID() == ExaminationMethodId.Virtual)
            {   
                DateTime dt = info.GetExamDateTime(true);
                session.Info.RegisterDateTime = dt;
                session.Info.GlobalRecStartDateTime = session.Info.GlobalInputStartDateTime = session.Info.LocalRecStartDateTime = session.Info.LocalInputStartDateTime = dt;
                session.Info.StopDateTime = DateTime.MinValue;
            }
            else
            {   
                session.Info.RegisterDateTime = DateTime.Now;
                session.Info.GlobalRecStartDateTime = session.Info.GlobalInputStartDateTime = session.Info.LocalRecStartDateTime = session.Info.LocalInputStartDateTime = DateTime.MinValue;
                session.Info.StopDateTime = DateTime.Now;
            }
            
            session.Info.OpenDateTime = DateTime.Now;
            this.AddSession(session);
            return this.root.Sessions.Count - 1;
        }

        /// <summary>
        /// Destroys the session's resources first, passing DestroyData through. It then removes the
        /// session and rebuilds all master/slave links, so no remaining session keeps a reference
        /// to it.
        /// </summary>
        public  void DeleteSession(Session session, bool DestroyData)
        {
            session.Destroy(DestroyData);
            this.root.Sessions.Remove(session);
            this.UpdateSessionReferences(null);
        }

        /// <summary>
        /// Clears every MasterSession/SlaveSession link, then relinks each session whose MasterID
        /// names an existing session. When several sessions name the same master, the master's
        /// SlaveSession ends up as the last of them in list order. It also returns the session
        /// whose ID equals TargetSessionID, or null.
        /// </summary>
        public Session UpdateSessionReferences(string TargetSessionID = null)
        {
            Session result = null;
            
            foreach (var item in root.Sessions)
            {
                item.MasterSession = null;
                item.SlaveSession = null;
            }
            
            foreach (var item in root.Sessions)
            {
                if (!string.IsNullOrEmpty(item.MasterID))
                {
                    Session Master = this.GetSession(item.MasterID);
                    if (Master != null)
                   {
                        Master.SlaveSession = item;
                        item.MasterSession = Master;
                   }
                }

                if ( TargetSessionID != null && item.ID == TargetSessionID)
                {
                    result = item;
                }
                
            }

            return result;
        }

        /// <summary>
        /// Starts an empty read-write document with a fresh root stamped with the application's
        /// product name and version. No package exists yet; SaveDocumentAs creates one on the first
        /// save.
        /// </summary>
        public void CreateDocument(string filename)
        {
            this.documentFileName = filename;
            this._FileAccessMode = FileAccess.ReadWrite;
            this.root = new GARLARARoot(Application.ProductName, Application.ProductVersion);
        }

        /// <summary>
        /// Same as the named overload, but without a file name, so the first save must pass
        /// dest_filename or it raises User_DataFileNameNotSet.
        /// </summary>
        public void CreateDocument()
        {
            this.documentFileName = null;
            this._FileAccessMode = FileAccess.ReadWrite;
            this.root = new GARLARARoot(Application.ProductName, Application.ProductVersion);
        }

        /// <summary>
        /// One candidate sample layout tried by DetectRootParameters. Stride is the byte size of
        /// one frame holding every channel: 8 channels at 2 bytes give a stride of 16.
        /// </summary>
        struct GuessPair
        {
            public int Channels;
            public int BPS;

            public GuessPair(int Channels, int BPS)
            {
                this.Channels = Channels;
                this.BPS = BPS;
            }

            public int Stride { get { return this.Channels * this.BPS; } }

            public override string ToString()
            {
                return Channels.ToString() + " " + BPS.ToString() + " " + Stride.ToString();
            }
        }

        /// <summary>
        /// Opens an existing file as the document's package and reads its headers. Errors surface
        /// through RaiseEncodedException, so the method returns true whenever it gets to the end.
        /// </summary>
        public bool OpenDocument(string filename, bool ReconstructRootEnabled)
        {
            this.documentFileName = filename;

            // A missing file is reported before any package work starts.
            if (!System.IO.File.Exists(filename))
            {
                CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadFileNotFound, filename);
            }

            this.root = new GARLARARoot();
            this
                ._FileAccessMode = FileAccess.ReadWrite;
            // A file with the ReadOnly attribute is opened for reading from the start instead of
            // failing a write open.
            if ((File.GetAttributes(this.documentFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                this._FileAccessMode = FileAccess.Read;
            }
            
            string ErrorMessage = null;

            GARLARAExceptionCode code = TryToOpenPackage(filename, this._FileAccessMode, ref ErrorMessage, ref this.filepackage);
            // Only I/O errors and sharing violations are retried. The loop repeats without pausing
            // until a different result comes back or OpenPackageTimeout (one second) has passed.
            if (code == GARLARAExceptionCode.File_ReadIOError || code == GARLARAExceptionCode.File_ReadSharingViolation)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Restart();
                do
                {
                    code = TryToOpenPackage(filename, this._FileAccessMode, ref ErrorMessage, ref this.filepackage);
                    if (code != GARLARAExceptionCode.File_ReadIOError && code != GARLARAExceptionCode.File_ReadSharingViolation)
                    {
                        break;
                    }
                }
                while (stopwatch.Elapsed < OpenPackageTimeout);
                stopwatch.Stop();
            }

            // Refused access in read-write mode gets one more try in read mode. If that is refused
            // too, or the first try was already read mode, the result becomes
            // File_ReadAccessDenied.
            if (code == GARLARAExceptionCode.File_ReadUnauthorizedAccess)
            {
                if (this._FileAccessMode == FileAccess.ReadWrite)
                {
                    this._FileAccessMode = FileAccess.Read;
                    code = TryToOpenPackage(filename, this._FileAccessMode, ref ErrorMessage, ref this.filepackage);

                    if (code == GARLARAExceptionCode.File_ReadUnauthorizedAccess)
                        code = GARLARAExceptionCode.File_ReadAccessDenied;
                }
                else
                    code = GARLARAExceptionCode.File_ReadAccessDenied;
            }

            // Any remaining non-OK code is raised with the message captured by TryToOpenPackage.
            if (code != GARLARAExceptionCode.OK)
            {
                CommonProc.RaiseEncodedException((uint)code, ErrorMessage);
            }

            String strRoot = Path.GetPathRoot(filename);
            // Records whether the volume holding the file reports NTFS.
            IsNTFS = CommonProc.GetFileSystem(strRoot) == CommonProc.FileSystemCode.NTFS;

            // Reads the root and ERP headers from the package opened above, so it must follow a
            // successful open.
            this.ReadAllHeaders(ReconstructRootEnabled);

            // Marks a read-only open as guaranteed unchanged in memory. IsReadOnly then stays
            // true, and CloseDocument skips the flush.
            if (this._FileAccessMode == FileAccess.Read)
            {
                this.root.AuthorizationInfo.Flags |= (Int32)SessionAuthorizationFlags.DataGuaranteedUnchanged;
            }

            return true;
        }

        /// <summary>
        /// Flushes and closes the package. If an IOException identified as a full disk occurs, it
        /// calls itself with Iteration+1 and first deletes one part to free space. Any other
        /// exception just yields false. Errors while deleting are swallowed, so the flush is still
        /// retried.
        /// </summary>
        private bool CloseDocument_(int Iteration, bool FlushEnabled)
        {
            
            if (this.filepackage == null)
            {
                return true;
            }

            bool result = false;
            
            try
            {
                //Removal of backup.

                if (Iteration > 0)
                {
                    try
                    {
                        PackagePart part = null;

                        // Iteration 1 deletes the root backup part and iteration 2 the reserved
                        // root part. From iteration 3 on it deletes the last part in enumeration
                        // order whose extension, compared in lower case, is .bin.
                        if (Iteration == 1)
                        {
                            Uri backupUri = PackUriHelper.CreatePartUri(new Uri(RootBakFileName, UriKind.Relative));
                            if (this.filepackage.PartExists(backupUri))
                            {
                                part = this.filepackage.GetPart(backupUri);
                            }
                        }
                        else if (Iteration == 2)
                        {
                            Uri backupUri = PackUriHelper.CreatePartUri(new Uri(RootReservedFileName, UriKind.Relative));
                            if (this.filepackage.PartExists(backupUri))
                            {
                                part = this.filepackage.GetPart(backupUri);
                            }
                        }
                        else
                        {
                            foreach (PackagePart item in this.filepackage.GetParts())
                            {
                                if (Path.GetExtension(item.Uri.OriginalString).ToLower() == ".bin")
                                {
                                    part = item;
                                }
                            }
                        }

                        if (part != null)
                        {
                            this.filepackage.DeletePart(part.Uri);
                        }
                        else if (Iteration > 2)
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                
                // Flush is skipped for read-only documents, and the package is then only closed.
                if (FlushEnabled)
                    this.filepackage.Flush();
                this.filepackage.Close();
                                
                result = true;
            }
            catch (System.IO.IOException ex)
            {
                // Example: a full disk on the first flush leads to deleting _header_bak.xml and
                // retrying, then _header_reserved.xml, then one .bin part per round. This stops at
                // success, when no .bin part is left, or when IterationMax (10) is reached.
                if (Iteration < IterationMax && CommonProc.IsDiskFullException(ex))
                {
                    result = CloseDocument_(++Iteration, FlushEnabled);
                }
            }
            catch (Exception)
            {
                
            }

            return result;
        }

        /// <summary>
        /// Waits half a second, then closes through CloseDocument_ with flushing enabled only for
        /// writable documents. When that fails, a plain Close is tried and its errors are ignored.
        /// filepackage is always null afterwards, and the result reports whether the first close
        /// worked.
        /// </summary>
        public bool CloseDocument()
        {
            if (this.filepackage == null)
            {
                return true;
            }
            
            Thread.Sleep(500);
            
            bool resultFlushEnabled = this.IsReadOnly == false;

            bool result = CloseDocument_(0, resultFlushEnabled);

            if (!result)
            {
                try
                {
                    this.filepackage.Close();
                }
                catch (Exception)
                {
                }
            }

            this.filepackage = null;

            return result;
        }

        /// <summary>
        /// Closes at once, with no wait, retry or disk-full handling. An exception from Close
        /// propagates and leaves filepackage set.
        /// </summary>
        public void CloseDocumentDirect()
        {
            if (this.filepackage == null)
            {
                return;
            }

            this.filepackage.Close();
            this.filepackage = null;
        
        }
      

        /// <summary>
        /// Removes occurrences with status Disabled from every session's depository by replacing
        /// the list with a filtered copy; sessions without a depository are left alone.
        /// </summary>
        public void ValidateForSave()
        {
            foreach (Session session in this.root.Sessions)
            {
                List<Occurrence> List = new List<Occurrence>();
                if (session.Depository != null)
                {
                    foreach (var item in session.Depository.Occurrences)
                    {
                        if (item.Status != OccurrenceStatus.Disabled)
                            List.Add(item);
                    }
                    session.Depository.Occurrences = List;
                }
            }
        }


        /// <summary>
        /// Writes the headers into the package already open under the current file name; raises
        /// User_DataFileNameNotSet when the document has no file name.
        /// </summary>
        public void SaveDocument()
        {
            this.SaveDocumentAs(null, false, true, false);
        }

        /// <summary>
        /// With no destination name, or with no package open yet, the headers are written into the
        /// destination and the document switches to it and its name. When another name is given
        /// while a package is open, a package is created at that name and closed again right away.
        /// The document then stays on its current package.
        /// </summary>
        public void SaveDocumentAs(string dest_filename, bool SwitchTarget, bool WriteHeaders, bool ProgressEnabled)
        {
            Package ActualPackage = this.filepackage;
            Package DestinationPackage = null;
            string SourceFileName = this.documentFileName;

            bool SwitchTargetLocal = false;

            // A document without a package, such as a newly created one, always takes the
            // switching path.
            if (ActualPackage == null)
                SwitchTargetLocal = true;

            // An empty destination means saving in place, which needs a known source file name.
            if (string.IsNullOrEmpty(dest_filename))
            {
                if (string.IsNullOrEmpty(SourceFileName))
                {
                    CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.User_DataFileNameNotSet);
                }
                dest_filename = SourceFileName;
                SwitchTargetLocal = true;
            }

            // In place this reuses the open package; when no package was open it is still null
            // here and is created below.
            if (SwitchTargetLocal)
            {   
                DestinationPackage = ActualPackage;
            }

            if (DestinationPackage == null)
            {
                string ErrorMessage = null;

                // TryToCreatePackage overwrites any existing file at the destination.
                GARLARAExceptionCode code = TryToCreatePackage(dest_filename, ref ErrorMessage, ref DestinationPackage);
                if (code != GARLARAExceptionCode.OK)
                {
                    CommonProc.RaiseEncodedException((uint)code, ErrorMessage);
                }

            }

            // Disabled occurrences are dropped before anything is written, whichever path is
            // taken.
            ValidateForSave();

            if (SwitchTargetLocal)
            {
                if (WriteHeaders)
                {
                    WriteAllHeaders(DestinationPackage, false);
                }
                this.filepackage = DestinationPackage;
                this.documentFileName = dest_filename;
            }
            else
            {
                DestinationPackage.Close();
            }
        }

        /// <summary>
        /// Temp file names of the restore points, oldest first. Slot 0 is protected from the
        /// truncation and recycling in CreateRestorePoint.
        /// </summary>
        List<string> RestorePointFileName = new List<string>();

        public int RestoreSlotsCount { get { return RestorePointFileName.Count; } }

        /// <summary>
        /// Slot last created or reverted to; -1 when there is none.
        /// </summary>
        public int CurrentRestoreSlotIndex = -1;

        /// <summary>
        /// Resets the current slot and deletes the slot files from index 1, or from 0 when
        /// ClearZeroSlot is set. The list is then emptied in both cases, so with ClearZeroSlot
        /// false the slot 0 file stays on disk but is no longer tracked.
        /// </summary>
        public void ClearRestorePoints(bool ClearZeroSlot)
        {
            this.CurrentRestoreSlotIndex = -1;
            int Index = 1;
            if (ClearZeroSlot)
                Index = 0;
            for (int i = Index; i < RestoreSlotsCount; i++)
            {
                if (RestorePointFileName[i] != "")
                {
                    CommonProc.RemoveFile(RestorePointFileName[i], 1000, true);
                    RestorePointFileName[i] = "";
                }
            }

            RestorePointFileName.Clear();
        }

        /// <summary>
        /// Deletes the slot's file when it exists and removes its entry, so later slots shift down
        /// by one; an out-of-range index is ignored.
        /// </summary>
        void RemoveRestorePoint(int Index)
        {
            if (Index >= 0 && Index < RestoreSlotsCount)
            {
                string TargetFileName = RestorePointFileName[Index];
                if (TargetFileName != "" && File.Exists(TargetFileName))
                {
                    File.Delete(TargetFileName);
                }
                RestorePointFileName.RemoveAt(Index);
            }
        }

        /// <summary>
        /// Saves the current root as a new restore point at the end of the list. Slots after the
        /// current one are dropped first, except slot 0. For example, with 5 slots and current slot
        /// 2, slots 4 and 3 are removed, the new point becomes slot 3 and the current slot is 3.
        /// </summary>
        public void CreateRestorePoint()
        {
            if (RestorePointFileName.Count > 0)
            {
                if (CurrentRestoreSlotIndex < RestoreSlotsCount - 1)
                {
                    int Start = CurrentRestoreSlotIndex + 1;
                    if (Start <= 0)
                        Start = 1;
                    for (int i = RestoreSlotsCount - 1; i >= Start; i--)
                    {
                        RemoveRestorePoint(i);
                    }
                }

                bool RecycleEnabled = false;

                // When the list has reached RestoreSlotsMax (7), slot 1 is removed so slot 0
                // survives. With 7 slots and current 6 the list drops to 6 and then grows back to
                // 7, with current 6.
                if (RestoreSlotsCount >= RestoreSlotsMax)
                    RecycleEnabled = true;

                if (RecycleEnabled)
                {
                    RemoveRestorePoint(1);
                }
            }

            // Restore points live under the local application data folder in Temp\GARLARA; the
            // folder is created on first use.
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\Temp\GARLARA";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string TargetFileName = "";
            int RecCount = 0;
            do
            {
                // The name is the document's file name plus an underscore and a random value
                // formatted as four uppercase hex digits. Up to 1001 names are tried until one
                // does not exist yet.
                TargetFileName = folder + "\\" + Path.GetFileNameWithoutExtension(this.documentFileName) + "_" + CommonProc.GetRandom(0xFFFF).ToString("X4") + ".tmp";
                if (!File.Exists(TargetFileName))
                    break;
                RecCount++;
            }
            while (RecCount <= 1000);

            // If every tried name already exists, no restore point is created and the list is
            // unchanged.
            if (File.Exists(TargetFileName))
                return;

            this.RestorePointFileName.Add(TargetFileName);
                       
            // With no package, WriteHeader writes the root straight to the temp file.
            // BackUpHeaderEnabled is false, so the backup directory gets no copy.
            this.WriteHeader(this.root, typeof(GARLARARoot), TargetFileName, null, false, false, null);

            CurrentRestoreSlotIndex = RestoreSlotsCount - 1;
        }

        /// <summary>
        /// Replaces root with the copy stored in a slot and makes that slot current; later slots
        /// stay until the next CreateRestorePoint truncates them. Returns false for an index out of
        /// range.
        /// </summary>
        public bool RevertRestorePoint(int TargetIndex)
        {
            if (TargetIndex >= 0 && TargetIndex < RestoreSlotsCount)
            {
                string TargetFileName = RestorePointFileName[TargetIndex];
                // Read from a plain file, so no version or signature check happens. A file that
                // fails to read raises File_ReadRootRestorationFailed from ReadHeaderObject before
                // the null check below.
                GARLARARoot root0 = (GARLARARoot)this.ReadHeader(typeof(GARLARARoot), TargetFileName, null, true);
                if (root0 != null)
                {
                    this.root = root0;
                    CurrentRestoreSlotIndex = TargetIndex;
                    return true;
                }
                else
                    CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadCannotRestoreAutoSave);
            }

            return false; 
        }

        string BackUpPath;

        /// <summary>
        /// Prepares a backup directory named after the document under path. Each data source with a
        /// binary link gets a matching backup file object there. The directory is then opened and
        /// backup writing is enabled. It returns the directory without a trailing separator, or
        /// null when path or the document name is missing or the directory cannot be made.
        /// </summary>
        public string CreateBackUp_(Session session, string path, bool Initial)
        {
            // Backup is switched off first, so any early return leaves it disabled with no backup
            // path.
            BackUpEnabled = false;
            BackUpPath = null;
            if (string.IsNullOrWhiteSpace(path))
                return null;
            string documentFilenameOnly = CommonProc.ExtractFileName(documentFileName, false);
            if (documentFilenameOnly == null)
                return null;
            // For example, path D:\Backup and a document named Rec give D:\Backup\Rec as the first
            // directory tried.
            path = CommonProc.IncludeSeparator(path)+ documentFilenameOnly;

            string destpath1 = path;

            int iteration = 0;
            int IterationMax = 100;
            // On an initial backup an existing directory is reused, because CreateDirectory
            // succeeds for it. Otherwise the names path_1, path_2 and so on are tried, up to
            // path_100.
            if (Initial)
            {
                while(true)
                {
                    try
                    {
                        Directory.CreateDirectory(destpath1);
                        break;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Backup: error creating directory: " + ex.ToString());

                    }
                    iteration++;
                    if (iteration> IterationMax)
                    {
                        Console.WriteLine("\"Backup: error creating directory: Iteration exceeded");

                        return null;
                    }
                    destpath1 = string.Format("{0}_{1}", path, iteration);
                }
            }
            else
            {
                // When not initial and the directory is missing, the path is returned but backup
                // stays disabled.
                if (!Directory.Exists(destpath1))
                    return destpath1;
            }

            BackUpPath = CommonProc.IncludeSeparator(destpath1);

            // BackUpPath ends in a separator here, so the base file names of the links are
            // appended directly.
            foreach (DataSource dataSource in session.Input.DataSources)
            {
           
                if(dataSource.BinaryLink!=null)
                {
                    // A fragmented source gets a fragmented backup file with the same
                    // fragmentation settings. A block source gets a plain block file. Sources with
                    // neither kind of link get no backup link.
                    FragmentedFileBase fraggedPhysic = dataSource.BinaryLink as FragmentedFileBase;
                    if (fraggedPhysic != null)
                    {
                        FragmentedPhysicFile backupBinary = new FragmentedPhysicFile(BackUpPath + fraggedPhysic.BaseFileName);
                        backupBinary.SetFragmentationParameters(fraggedPhysic);
                        dataSource.BackUpBinaryLink = backupBinary;
                        

                    }
                    else
                    {
                        BlockFileBase blockPhysic= dataSource.BinaryLink as BlockFileBase;
                        if (blockPhysic != null)
                        {
                            BlockPhysicFile backupBinary = new BlockPhysicFile(BackUpPath + blockPhysic.BaseFileName);
                            dataSource.BackUpBinaryLink = backupBinary;
                        }
                    }
                }

            }
            // OpenBackUp must run after BackUpPath is set, because it builds its file names from
            // it.
            this.OpenBackUp();
            BackUpEnabled = true;
            return destpath1;
        }

        public void UpdateBackUpPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return;
            string documentFilenameOnly = CommonProc.ExtractFileName(documentFileName, false);
            if (documentFilenameOnly == null)
                return;
            path = CommonProc.IncludeSeparator(path) + documentFilenameOnly;

            BackUpPath = path;
        }

        /// <summary>
        /// Creates the empty state file in the backup directory when it is missing, and always
        /// rewrites the content-types file from the embedded resource. BackUpPath must be set and
        /// end in a separator.
        /// </summary>
        public void OpenBackUp()
        {
            
            string backupStateFileBaseName = BackUpPath + GARLARADocument.StateFileName;
            if (!System.IO.File.Exists(backupStateFileBaseName))
            {
                // The state file is only created and closed, so it stays empty.
                FileStream fsState = new FileStream(backupStateFileBaseName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 1024, true);
                fsState.Close();
            }

            string contentTypesFilenameBasename = BackUpPath + GARLARADocument.ContentTypesFileName;
            {
                // The text is taken from the project's embedded resource _Content_Types_.
                string contentTypesFileText = Ralvidor.ObsaNor.Properties.Resource._Content_Types_;
                System.IO.File.WriteAllText(contentTypesFilenameBasename, contentTypesFileText);
            }
        }

        /// <summary>
        /// Stamps the backup directory's creation time with CloseDateTime, logging a failure to the
        /// console instead of throwing, and removes the state file. It then clears the path and
        /// disables backup; with no backup path only the reset happens.
        /// </summary>
        public void CloseBackUp(DateTime CloseDateTime)
        {
            if (!string.IsNullOrEmpty(BackUpPath))
            {
                string BackupPath = CommonProc.ExcludeSeparator(this.BackUpPath);
                if (System.IO.Directory.Exists(BackupPath))
                {
                    try
                    {
                        DirectoryInfo backUpDir = new DirectoryInfo(BackupPath);
                        // Creation time is set on the directory without the trailing separator,
                        // which is stripped just above.
                        backUpDir.CreationTime = CloseDateTime;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("CloseBackUp. Error Updating folder time");
                    }
                }
                // Removal goes through the original path, which may still end in a separator,
                // because RemoveBackupStateFile adds one anyway.
                RemoveBackupStateFile(this.BackUpPath);
            }

            this.BackUpPath = null;
            this.BackUpEnabled = false;
        }

        /// <summary>
        /// Static, so it can be called for any backup directory: it adds a separator to the path
        /// and removes the state file there.
        /// </summary>
        public static void RemoveBackupStateFile(string path)
        {
            CommonProc.RemoveFile(CommonProc.IncludeSeparator(path) + GARLARADocument.StateFileName, 1000, false); 
        }


        /// <summary>
        /// Fills root and ERProot from the open package. A missing part counts as absent and a
        /// corrupt one is recorded, and in both cases the next source is tried. Version and
        /// signature errors stop reading at once; see ReadRootHeader.
        /// </summary>
        void ReadAllHeaders(bool GuessRootParametersEnabled)
        {
            //Signature and version verification

            Exception headerError = null;
            this.root = this.ReadRootHeader(RootFileName, ref headerError);

            if (this.root == null)
            {
                // A null here means the part is missing or unreadable, so the backup copy and then
                // the reserved copy are tried next.
                this.root = this.ReadRootHeader(RootBakFileName, ref headerError);
                if (this.root == null)
                {
                    this.root = this.ReadRootHeader(RootReservedFileName, ref headerError);
                    if (this.root == null)
                    {

                        // As a last resort, and only when the caller allows it, a root is guessed
                        // from the first .bin part's sample layout.
                        if (GuessRootParametersEnabled)
                            this.root = this.DetectRootParameters();

                        // The first recorded read error wins. If the three parts were only
                        // missing, nothing was recorded and the generic restoration-failed code is
                        // raised.
                        if (this.root == null && headerError != null)
                            throw headerError;
                        if (this.root == null)
                            CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadRootRestorationFailed, null);
                    }
                }
            }

            // The ERP root is read without the version check. A missing part leaves ERProot null,
            // but a corrupt one raises and aborts the open.
            this.ERProot = (ERPRoot)this.ReadHeader(typeof(ERPRoot), ERPRootFileName, Filepackage, false);
        }

        /// <summary>
        /// Turns File_ReadRootRestorationFailed into a null result and keeps the first such error
        /// for the caller. Every other encoded error, such as an obsolete version or wrong
        /// signature, is rethrown. A bad main header therefore stops the open without trying the
        /// backup copies.
        /// </summary>
        private GARLARARoot ReadRootHeader(string filename, ref Exception firstError)
        {
            try
            {
                return (GARLARARoot)this.ReadHeader(typeof(GARLARARoot), filename, Filepackage, true);
            }
            catch (EncodedException ex)
            {
                if (ex.Code != (uint)GARLARAExceptionCode.File_ReadRootRestorationFailed)
                    throw;
                if (firstError == null)
                    firstError = ex;
                return null;
            }
        }

        /// <summary>
        /// Runs ReadHeaderObject under FlushLocker with ThrowException on, so read failures always
        /// raise.
        /// </summary>
        object ReadHeader(Type RootObjectType, string filename, Package package, bool ValidateHeader)
        {   
                 lock(FlushLocker)
                    return ReadHeaderObject(RootObjectType, filename, package, ValidateHeader, true);
        }

        /// <summary>
        /// Deserializes a root object either from a package part or, with no package, from a plain
        /// file. A missing part returns null without error. Version and signature failures keep
        /// their own codes. Other failures, such as parse or I/O errors, become
        /// File_ReadRootRestorationFailed, or a null result when ThrowException is off.
        /// </summary>
        public static object ReadHeaderObject(Type RootObjectType, string filename, Package package, bool ValidateHeader, bool ThrowException)
        {

            bool ValidationEnabled = false;
            Stream stream = null;
            try
            {
                if (package != null)
                {
                    // The relative name is turned into a part URI, for example _header.xml into
                    // /_header.xml.
                    Uri HeadertUri = PackUriHelper.CreatePartUri(new Uri(filename, UriKind.Relative));

                    if (!package.PartExists(HeadertUri))
                        return null;

                    stream = package.GetPart(HeadertUri).GetStream(FileMode.Open, FileAccess.Read);

                    // Checks the GARLARARoot element's Version and Signature attributes before
                    // deserializing. Only the first three characters of Version are parsed. For
                    // example, "111.3" becomes 111.
                    if (ValidateHeader)
                    {
                        XmlDocument xmlValidator = new XmlDocument();
                        // A null resolver stops the validator from loading external DTDs or
                        // entities.
                        xmlValidator.XmlResolver = null;
                        xmlValidator.Load(stream);

                        // Only the first GARLARARoot element found in the document is checked;
                        // with none, Version stays 0 and the header is rejected as obsolete.
                        XmlNodeList elemList = xmlValidator.GetElementsByTagName(typeof(GARLARARoot).Name);

                        int Version = 0;
                        string RawVersion = "";
                        string Signature = "";

                        if (elemList.Count > 0)
                        {
                            XmlAttributeCollection attrCollection = elemList[0].Attributes;
                            for (int i = 0; i < attrCollection.Count; i++)
                            {
                                if (attrCollection[i].Name == "Version")
                                {
                                    RawVersion = attrCollection[i].Value;
                                    if (!string.IsNullOrEmpty(RawVersion))
                                    {
                                        // Examples: "99" gives 99, which is obsolete; "1.2.3" is
                                        // cut to "1.2", fails to parse and leaves 0, which is
                                        // obsolete; a missing attribute also leaves 0.
                                        if (RawVersion.Length > 3)
                                            RawVersion = RawVersion.Substring(0, 3);
                                        int.TryParse(RawVersion, out Version);
                                    }
                                }
                                else if (attrCollection[i].Name == "Signature")
                                {
                                    Signature = attrCollection[i].Value;
                                }
                            }
                        }

                        // ValidationEnabled is set before each raise, so the catch below rethrows
                        // these codes unchanged instead of wrapping them.
                        if (Version < CompatibleMajorFormatVersionMin)
                        {
                            ValidationEnabled = true;
                            CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadVersionObsolete, RawVersion.ToString());
                        }
                        if (Version >= CompatibleMajorFormatVersionMax)
                        {
                            ValidationEnabled = true;
                            CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadVersionIncompatible, RawVersion.ToString());
                        }
                        if (Signature != GARLARADocument.Signature)
                        {
                            ValidationEnabled = true;
                            CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadFormatSignatureWrong, Signature.ToString());
                        }

                        // Validation read the stream to its end, so it is rewound for the
                        // deserializer.
                        stream.Position = 0;
                    }
                }
                else
                {
                    // The plain-file branch does no version or signature check, whatever
                    // ValidateHeader says.
                    if (!string.IsNullOrEmpty(filename))
                    {
                        stream = File.Open(filename, FileMode.Open);
                    }
                }
                object root = XmlSerializerService.GetXmlSerializer(RootObjectType).Deserialize(stream);
                return root;
            }
            catch (Exception ex)
            {
                // With ThrowException off every failure, validation included, ends in a null
                // result.
                if (ThrowException)
                {
                    if (ValidationEnabled)
                        throw;
                    CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadRootRestorationFailed, ex.Message);
                }

            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return null;
        }

        /// <summary>
        /// Turns deferral off, so WriteAllHeaders writes at once again instead of queuing a request
        /// for the next binary block.
        /// </summary>
        public void ResetBinaryWriteMode()
        {
            BinaryWriteMode = false;
        }

        /// <summary>
        /// Flags shared between the caller and the thread writing data. BinaryWriteMode becomes
        /// true after a successful block in _WriteToBinaryEx. The request flag and its backup
        /// choice are set by RequestWriteAllHeaders and consumed there.
        /// </summary>
        volatile bool BinaryWriteMode = false;
        volatile bool HeadersWriteRequested = false;
        volatile bool HeadersWriteRequestedBackUpEnabled = false;

        /// <summary>
        /// Only one request is kept: several calls before the next block cause a single write,
        /// using the last BackUpEnabled passed.
        /// </summary>
        public void RequestWriteAllHeaders(bool BackUpEnabled)
        {
            HeadersWriteRequested = true;
            HeadersWriteRequestedBackUpEnabled = BackUpEnabled;
        }

        /// <summary>
        /// Writes at once when no binary writing is going on; otherwise it only queues a request,
        /// so the header write happens on the data-writing thread after its next block.
        /// </summary>
        public void WriteAllHeaders(bool BackUpEnabled = true)
        {
            if (BinaryWriteMode == false)
            {
                WriteAllHeaders(this.filepackage, BackUpEnabled);
            }
            else
            {
                RequestWriteAllHeaders(BackUpEnabled);
            }
        }

        /// <summary>
        /// Writes a serialization clone of the root as _header.xml, first copying the previous part
        /// to _header_bak.xml. Errors are not thrown, because ThrowException is false.
        /// </summary>
        public void WriteAllHeaders(Package DestinationPackage, bool BackUpEnabled)
        {  
            //Making a copy of the root
            GARLARARoot root1 = this.root.CloneForSerialization();
            this.WriteHeader(root1, typeof(GARLARARoot), RootFileName, DestinationPackage, BackUpEnabled, false, RootBakFileName);

            {
                // The ERP root is written only when it exists and holds at least one test, with
                // its previous part saved as _erp_bak.xml.
                if (ERProot != null) if (ERProot.Tests != null)
                {
                    if (ERProot.Tests.Count > 0)
                    {
                        this.WriteHeader(this.ERProot, typeof(ERPRoot), ERPRootFileName, DestinationPackage, BackUpEnabled, false, ERPRootBakFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under FlushLocker. Only after a successful write, and only when a backup
        /// directory is set and mirroring is asked for, the written header is copied there under
        /// its bare file name.
        /// </summary>
        void WriteHeader(object rootobject, Type RootObjectType, string filename, Package package, bool BackUpHeaderEnabled, bool ThrowException, string filename_bak)
        {   
            lock(FlushLocker)
            {
                if (GARLARADocument.WriteHeaderObject(rootobject, RootObjectType, filename, package, ThrowException, filename_bak))
                {
                    if (!string.IsNullOrEmpty(this.BackUpPath))
                    {   //Copying to the backup directory
                        if (BackUpHeaderEnabled)
                        {
                            // For example, BackUpPath D:\Backup\Rec\ and _header.xml give
                            // D:\Backup\Rec\_header.xml.
                            string backupfilename = this.BackUpPath + Path.GetFileName(filename);
                            CommonProc.CopyFile(package, filename, null, backupfilename);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the header was serialized and flushed without error. Errors
        /// opening the stream, serializing or flushing are each caught by their own catch and make
        /// the result false.
        /// </summary>
        public static bool WriteHeaderObject(object rootobject, Type RootObjectType, string filename, Package package, bool ThrowException, string filename_bak = null)
        {
            bool result = false;
            bool failed = false;
            Stream stream = null;
            try
            {
                try
                {
                    if (package != null)
                    {
                        // The current part is copied to the backup name before it is deleted, so
                        // the backup always holds the previous version.
                        if (!string.IsNullOrEmpty(filename_bak))
                        {
                            CommonProc.CopyFile(package, filename, package, filename_bak);
                        }

                        Uri HeadertUri = PackUriHelper.CreatePartUri(new Uri(filename, UriKind.Relative));
                        // CreatePart throws for a part that already exists, so the old part is
                        // deleted first.
                        if (package.PartExists(HeadertUri))
                        {
                            package.DeletePart(HeadertUri);
                        }
                        stream = package.CreatePart(HeadertUri, "", CompressionMode).GetStream(FileMode.Open, FileAccess.ReadWrite);
                        // Mono hands the recreated part the deleted one's bytes: a shorter header
                        // would leave the old tail behind.
                        stream.SetLength(0);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(filename))
                        {
                            // FileMode.Create truncates an existing file, so a plain-file header
                            // never keeps an old tail.
                            stream = File.Open(filename, FileMode.Create);
                        }
                    }
                }
                catch 
                {
                    
                }

                // PostSerialize is called after Serialize even when serialization failed, because
                // that failure is caught here.
                RootObject RootObject0 = rootobject as RootObject;
                if (RootObject0 != null)
                {
                    RootObject0.PreSerialize();
                }

                // If opening failed above, stream is null, the serializer call fails and the
                // result is false.
                try
                {
                    XmlSerializerService.GetXmlSerializer(RootObjectType).Serialize(stream, rootobject);
                }
                catch
                {
                    failed = true;
                    
                }

                if (RootObject0 != null)
                {
                    RootObject0.PostSerialize();
                }

                try
                {
                    if (package != null)
                    {
                        package.Flush();
                    }
                }
                catch
                {
                    failed = true;
                    
                }

                // The result is true only when both serializing and flushing succeeded.
                result = !failed;
            }
            catch (Exception ex)
            {
                // Reached only for errors outside the inner try blocks, such as ones from
                // PreSerialize or PostSerialize, and raised only when ThrowException is set.
                if (ThrowException)
                {
                    CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadCannotRestoreAutoSave, ex.Message);
                }
            }
            finally
            {
                try
                {
                    // A close error can raise when ThrowException is set, even though the result
                    // was already decided.
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch (Exception ex)
                {
                    if (ThrowException)
                    {
                        CommonProc.RaiseEncodedException((uint)GARLARAExceptionCode.File_ReadCannotRestoreAutoSave, ex.Message);
                    }
                }
            }
            return result;
        }
   

        /// <summary>
        /// Writes the reserved clone of the root into the reserved part and mirrors it to the
        /// backup directory. No previous copy is kept, because filename_bak is null.
        /// </summary>
        public void CreateReservedHeader()
        {
            GARLARARoot root0 = this.root.CloneAsReserved();

            this.WriteHeader(root0, typeof(GARLARARoot), RootReservedFileName, this.filepackage, true, false, null);
        }

        /// <summary>
        /// Guesses a root from the first part whose extension is exactly ".bin", compared
        /// case-sensitively, using its first 64 KiB. Only that first part is tried, so its null
        /// result is final.
        /// </summary>
        GARLARARoot DetectRootParameters()
        {
            
            const int SignatureScanDepth = 64 * 1024;

            foreach (var item in filepackage.GetParts())
            {
                if (Path.GetExtension(item.Uri.OriginalString) == ".bin")
                {
                    Stream fs = null;
                    try
                    {
                        fs = item.GetStream(FileMode.Open, FileAccess.Read);
                        return DetectRootParameters(fs, SignatureScanDepth);
                    }
                    finally
                    {
                        if (fs != null)
                            fs.Close();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same guess for a loose binary file, reading through a 64 KiB buffer.
        /// </summary>
        public static GARLARARoot DetectRootParameters(string BinaryFileName)
        {
            const int SignatureScanDepth = 64 * 1024;

            FileMode FileOpenMode = FileMode.Open;

            using (Stream fs = new FileStream(BinaryFileName, FileOpenMode, FileAccess.Read, FileShare.Read, SignatureScanDepth, false))
            {
                return DetectRootParameters(fs, SignatureScanDepth);
            }
        }

        /// <summary>
        /// Finds a channel count and sample size that fit the data, then builds a minimal root
        /// around them. It returns null when no candidate fits.
        /// </summary>
        static GARLARARoot DetectRootParameters(Stream fs, long BufferSize)
        {
            List<GuessPair> guesslist = new List<GuessPair>();

            if (BufferSize > fs.Length)
                BufferSize = fs.Length;
            var buffer = new byte[BufferSize];
            fs.Read(buffer, 0, (int)BufferSize);

            // Candidates are 2 to 127 channels at 2 or 4 bytes per sample, kept only when the
            // whole stream length is a multiple of the stride. For example, length 48000 keeps
            // 2×2, 3×2 and 8×2, but drops 7×2, because 48000 is not a multiple of 14.
            for (int Channels = 2; Channels < 128; Channels++)
            {
                for (int BPS = 2; BPS < 5; BPS+=2)
                {
                    int Stride = Channels * BPS;
                    if (fs.Length % Stride == 0)
                    {
                        GuessPair pair=new GuessPair(Channels,BPS);
                        guesslist.Add(pair);
                    }
                   
                }
            }

            GuessPair FinalPair = new GuessPair(0,0);

            // Candidates are checked from the end of the list, so more channels come first and 4
            // bytes before 2 for equal channels. Every match overwrites FinalPair, so the last
            // match wins: the fewest channels, with 2 bytes preferred.
            for (int i = guesslist.Count - 1; i >= 0; i--)
            {
                bool ValidAlignmentDetected = true;
                // Checks the last channel's slot in each frame in the buffer, starting at offset
                // Stride-BPS. For 8×2 these are offsets 14, 30, 46 and so on, and the byte after
                // each must be 0x10.
                for (int start = guesslist[i].Stride - guesslist[i].BPS; start < BufferSize; start += guesslist[i].Stride)
                {
                    if (guesslist[i].BPS == 4)
                    {
                        byte temp = buffer[start];
                        byte temp1 = buffer[start + 1];
                        byte temp2 = buffer[start + 2];
                        byte temp3 = buffer[start + 3];

                        // The same test applies for both sample sizes: only the second byte of the
                        // slot is compared with 0x10, and one mismatch rejects the candidate.
                        if (temp1 == 0x10)
                        {
                        }
                        else
                        {
                            ValidAlignmentDetected = false;
                            break;
                        }
                    }
                    else if(guesslist[i].BPS == 2)
                    {
                        byte temp = buffer[start];
                        byte temp1 = buffer[start + 1];

                        if (temp1 == 0x10)
                        {
                        }
                        else
                        {
                            ValidAlignmentDetected = false;
                            break;
                        }
                    }
                }

                if (ValidAlignmentDetected)
                {
                    FinalPair = guesslist[i];
                    System.Console.WriteLine("New valid align "+ FinalPair.ToString());
                }
            }

            // No passing candidate means no guess. An empty stream is the exception: every
            // candidate passes without any check, so 2 channels of 2 bytes are returned.
            if (FinalPair.Channels == 0)
                return null;
            if (FinalPair.BPS == 0)
                return null;

            // 2 bytes per sample give shorts and 4 give ints.
            MatrixDataType DataType = MatrixDataType.ints;

            if (FinalPair.BPS == 2)
                DataType = MatrixDataType.shorts;

            int Lines = FinalPair.Channels;

            // The root has one fixed session with a single data source whose constructor gets 500
            // and whose sample count is set to 1000. Input and view profiles are named "?".
            GARLARARoot root2 = new GARLARARoot();
            root2.Sessions = new List<Session>();

            var session= new Session();
            root2.Sessions.Add(session);

            session.Input = new InputComposite();
            session.Input.State = ProcessingSecureState.Fixed;

            var source = new DataSource(DataType, 500);
            source.Lines = Lines;
            source.TotalExpandedSampleCount = 1000;

            session.Input.Commutation = new CommutationProfile();
            session.Input.Commutation.Parameters.Name = "?";

            session.Input.AddDataSource(source);

            // All but the last line become EEG channels X1 to X(n-1), in microvolts with 0.1 per
            // sample and consecutive UIDs from UID.EEG.
            for (int i = 0; i < Lines-1; i++)
            {
                InputCompositeChannel channel = new InputCompositeChannel(); 
                channel.DataIndex = i;
                channel.UID = (UID)(UID.EEG + i);
                channel.UnitsPerSample = 0.1f; 
                channel.DataSourceID = source.ID; 
                channel.Units = MeasureUnits.Microvolt; 
                channel.RefMode = ReferentOperationMode.Commutation; 
                channel.Name = "X" + (i+1).ToString(); 

                session.Input.Channels.Add(channel);
            }


            // The last line is taken as the event channel, with the LightOn UID and undefined
            // units.
            InputCompositeChannel triggerchannel = new InputCompositeChannel();
            triggerchannel.DataIndex = Lines-1;
            triggerchannel.UID = (UID)(UID.LightOn);
            triggerchannel.UnitsPerSample = 0.1f;
            triggerchannel.DataSourceID = source.ID;
            triggerchannel.Units = MeasureUnits.Undefined;
            triggerchannel.RefMode = ReferentOperationMode.Commutation;
            triggerchannel.Name = "event";
           

            session.Input.Channels.Add(triggerchannel);
            session.View = new ViewComposite();

            session.View.Parameters.Name = "?";

            // The view gets only the EEG channels, all in one color; the event channel is left
            // out.
            for (int i = 0; i < Lines-1; i++)
            {
                ViewCompositeChannel channel2 = new ViewCompositeChannel();
                channel2.UID = (UID)(UID.EEG + i);
                channel2.Name = "X" + (i+1).ToString(); 
                channel2.Color = 0xff00_0000; 
                channel2.Units = MeasureUnits.Microvolt;
                
                session.View.Channels.Add(channel2);
            }

            return root2;
            
        }

        /// <summary>
        /// Connects each data source of the session to its binary part in the package. Unsecured
        /// input gets a new link. Secured, non-autonomous input inspects the existing part first.
        /// It returns true when at least one source went through the secured branch.
        /// </summary>
        public bool ReconcileBinaries(Session session, int ProposedFragmentSecondsLength, bool ForceFragmented = false)
        {
            bool Ret = false;

            session.ParentDoc = this;

            foreach (var item in session.Input.DataSources)
            {
                // View-data reader and block info are reset on every source, including secured
                // autonomous ones that get no other change.
                item.ReadViewData = null;

                item.BlockFileName = null;
                item.BlockLength = 0;

                long FragmentLengthProposed = 0;
                if(ProposedFragmentSecondsLength >0)
                {
                    // The proposed fragment size in bytes is seconds × sampling frequency ×
                    // channel count × the DataType value. For example, 10, 500, 20 and 2 give
                    // 200000; zero seconds means no fragmenting.
                    FragmentLengthProposed = ProposedFragmentSecondsLength * item.SamplingFrequency * session.Input.Channels.Count * (int)item.DataType;
                }
                string BinaryFileName = session.GetBinaryFileName(item);

                // Unsecured input, or a forced call, gets a fragmented link when a fragment size
                // was proposed, and otherwise a plain block link.
                if (session.Input.IsSecured() == false || ForceFragmented)
                {
                    if (FragmentLengthProposed > 0)
                    {
                        FragmentedPackagedFile binaryFragmented = new FragmentedPackagedFile(this.filepackage, BinaryFileName);
                        binaryFragmented.SetFragmentationParameters(FragmentLengthProposed, session.Input.Channels.Count);
                        item.BinaryLink = binaryFragmented;
                    }
                    else
                    {
                        item.BinaryLink = new BlockPackagedFile(this.filepackage, BinaryFileName);
                    }
                }
                else
                {
                    // Autonomous secured input keeps whatever BinaryLink it already had.
                    if (session.Input.Autonomous == false)
                    {
                        bool isFragmenting = false;

                        FragmentedPackagedFile binaryFragmented = null;
                        bool opened = false;
                        try
                        {
                            try
                            {
                                binaryFragmented = new FragmentedPackagedFile(this.filepackage, BinaryFileName);
                                // The existing part is opened only to read its state, and it is
                                // closed again in the finally. Links open and close per write
                                // anyway, in WriteToBinarylinkCore.
                                if (binaryFragmented.Open())
                                {
                                    opened = true;

                                    isFragmenting = binaryFragmented.FragmentLength > 0;
                                    if (binaryFragmented.FragmentLengthFull > 0)
                                    {
                                        item.BlockFileName = BinaryFileName;
                                        item.BlockLength = binaryFragmented.FragmentLengthFull;
                                        if (item.Lines > 0 && item.BytesPerSample > 0)
                                        {
                                            // For example, a full length of 1200000 bytes over 20
                                            // lines at 2 bytes per sample gives 30000 samples.
                                            long TotalExpandedSampleCount = item.BlockLength / item.Lines / item.BytesPerSample;
                                            item.TotalExpandedSampleCount = TotalExpandedSampleCount;
                                        }
                                    }
                                    else
                                    {
                                        item.TotalExpandedSampleCount = 0;
                                    }
                                }
                            }
                            finally
                            {
                                if (binaryFragmented != null)
                                    binaryFragmented.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        // When the part could not be opened, errors having been swallowed, the
                        // source's link is left unchanged.
                        if (opened)
                        {
                            if ((session.Parameters.InputAllowed && FragmentLengthProposed > 0) || isFragmenting)
                            {
                                if (binaryFragmented != null)
                                {
                                    // A part that is already fragmented keeps its fragment length;
                                    // otherwise the proposed length is used.
                                    long FragLen = binaryFragmented.FragmentLength;
                                    if (FragLen == 0)
                                        FragLen = FragmentLengthProposed;

                                    binaryFragmented.SetFragmentationParameters(FragLen, session.Input.Channels.Count);

                                    item.BinaryLink = binaryFragmented;
                                }
                            }
                            else
                            {
                                item.BinaryLink = new BlockPackagedFile(this.filepackage, BinaryFileName);
                            }
                        }
                    }

                    // Set for every source in the secured branch, autonomous or not.
                    Ret = true;
                }
            }

            return Ret;
        }

        /// <summary>
        /// Several names are aliases: AllOk, None, NoError, eNoError, WroteNormally and Success all
        /// equal OK (0), and DiskSpaceUp equals NoDiskSpace. A comparison with OK therefore matches
        /// every one of them.
        /// </summary>
        public enum WriteToBinaryError
        {
            [XmlIgnore] AllOk = OK,
            [XmlIgnore] None = OK,
            [XmlIgnore] NoError = OK,
            OK = 0,
            eNoError = OK,
            WroteNormally = OK,
            Success = OK,
            Unknown = 1,
            NoData,
            NoBinaryLink,
            Fail,
            IOError,
            Error,
            NoDiskSpace,
            DiskSpaceUp = NoDiskSpace,
        }

        /// <summary>
        /// Takes the bytes for the tick range from the source and writes them with full handling;
        /// returns NoData when the source gives no array.
        /// </summary>
        public WriteToBinaryError WriteToBinaryEx(DataSource InputDataSource, long StartTick, long TickCount, bool InitialWrite)
        {
            byte[] data = InputDataSource.GetByteArray(StartTick, TickCount);
            if (data != null)
                return _WriteToBinaryEx(InputDataSource, data, data.Length, InitialWrite);

            return WriteToBinaryError.NoData;
        }

        /// <summary>
        /// Plain append to the source's link. Exceptions propagate, and there is no backup copy,
        /// deferred header write or flush. Returns NoBinaryLink when the source has none.
        /// </summary>
        public WriteToBinaryError WriteToBinary(DataSource InputDataSource, byte[] rawdata, int DataLength)
        {
            WriteToBinaryError Ret = WriteToBinaryError.Unknown;
            if (InputDataSource.BinaryLink != null)
                Ret= WriteToBinary(InputDataSource.BinaryLink, rawdata, DataLength, false);
            else
            {
                return WriteToBinaryError.NoBinaryLink;
            }
            return Ret;
        }

        /// <summary>
        /// Enabled by CreateBackUp_ once the backup directory is ready, and cleared by CloseBackUp;
        /// it gates the mirrored binary writes.
        /// </summary>
        bool BackUpEnabled = false;

        /// <summary>
        /// Appends one block with error mapping. A successful block is followed by, in order: the
        /// backup copy, a queued header write, a flush on the initial write, and then the switch
        /// into binary write mode. Any failure returns before those steps.
        /// </summary>
        WriteToBinaryError _WriteToBinaryEx(DataSource InputDataSource, byte[] rawdata, int DataLength, bool InitialWrite)
        {
            WriteToBinaryError Ret = WriteToBinaryError.Unknown;
            if (InputDataSource.BinaryLink != null)
            {


                Ret = WriteToBinary(InputDataSource.BinaryLink, rawdata, DataLength,true);
                if(Ret == WriteToBinaryError.OK)
                {
                    // The result of the backup write is ignored, so a failing backup never fails
                    // the main write.
                    if (BackUpEnabled)
                    {
                        if (InputDataSource.BackUpBinaryLink != null)
                        {
                            WriteToBinary(InputDataSource.BackUpBinaryLink, rawdata, DataLength, true);
                        }
                    }

                    Thread.Sleep(1);

                    // Queued header writes run only once binary mode is on, after a block that
                    // succeeded.
                    if (BinaryWriteMode && HeadersWriteRequested)
                    {
                        // The request flag is cleared before the write, so a request arriving
                        // during the write is kept for the next block.
                        HeadersWriteRequested = false;
                        this.WriteAllHeaders(this.filepackage, HeadersWriteRequestedBackUpEnabled);
                    }

                    // Only the initial write flushes the package. A failed flush returns its error
                    // before BinaryWriteMode is set.
                    if (InitialWrite)
                        try
                        {
                            this.filepackage.Flush();
                        }
                        catch (System.IO.IOException ex)
                        {
                            if (CommonProc.IsDiskFullException(ex))
                                return WriteToBinaryError.NoDiskSpace;
                            else
                                return WriteToBinaryError.IOError;
                        }
                        catch (Exception ex)
                        {
                            return WriteToBinaryError.Error;
                        }

                        // Reached after every successful block, not only the initial one; from
                        // then on WriteAllHeaders queues instead of writing.
                        BinaryWriteMode = true;
                }
             
            }

            return Ret;
        }

        /// <summary>
        /// Writes under FlushLocker, so appends never overlap header reads or writes. Fail means
        /// the link did not open or the append returned false.
        /// </summary>
        WriteToBinaryError WriteToBinary(IBinaryLink binaryLink, byte[] rawdata, int DataLength, bool ExceptionCheckEnabled)
        {
            WriteToBinaryError Ret = WriteToBinaryError.Unknown;

                lock(FlushLocker)
                {
                    // With checking on, a full disk maps to NoDiskSpace, other I/O errors to
                    // IOError and anything else to Error. With checking off, exceptions reach the
                    // caller.
                    if (ExceptionCheckEnabled)
                    {
                        try
                        {
                            Ret = (WriteToBinarylinkCore(binaryLink, rawdata, DataLength)) ? WriteToBinaryError.OK : WriteToBinaryError.Fail;
                            return Ret;
                        }
                        catch (System.IO.IOException ex)
                        {
                                    if (CommonProc.IsDiskFullException(ex))
                                        Ret = WriteToBinaryError.NoDiskSpace;
                                    else
                                        Ret = WriteToBinaryError.IOError;
                        }
                        catch (Exception ex)
                        {
                                    Ret = WriteToBinaryError.Error;
                        }
                    }
                    else
                    {
                        Ret = (WriteToBinarylinkCore(binaryLink, rawdata, DataLength)) ? WriteToBinaryError.OK : WriteToBinaryError.Fail;
                    }
                }

            return Ret;
        }

        /// <summary>
        /// Opens the link, appends, and closes it in a finally, even when the append throws;
        /// returns false without writing when Open fails.
        /// </summary>
        bool WriteToBinarylinkCore(IBinaryLink binaryLink, byte[] rawdata, int DataLength)
        {
            bool result = false;

            if (binaryLink.Open())
            {
                try
                {
                    long FailPos = 0;
                    // The failure position reported by AppendWrite is not used here.
                    result = binaryLink.AppendWrite(rawdata, DataLength, ref FailPos);
                }
                finally
                {
                    binaryLink.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Fixed part URIs for the ERP report sections, all under /EP; AddErpReport writes them and
        /// TryGetPart reads them.
        /// </summary>
        Uri delayInfoPath = new Uri("/EP/DelayInfo.txt", UriKind.Relative);
        Uri startProcessesInfoPath = new Uri("/EP/StartProcessesInfo.txt", UriKind.Relative);
        Uri endProcessesInfoPath = new Uri("/EP/EndProcessesInfo.txt", UriKind.Relative);
        Uri timerAccuracyInfoPath = new Uri("/EP/TimerAccuracyInfo.txt", UriKind.Relative);
        Uri presentationComputerInfoPath = new Uri("/EP/PresentationComputerInfo.txt", UriKind.Relative);
        Uri exceptionPath = new Uri("/EP/Exception.txt", UriKind.Relative);
        Uri signalInfoPath = new Uri("/EP/SignalInfo.xml", UriKind.Relative);
        Uri testPath = new Uri("/EP/test.xml", UriKind.Relative);

        public enum ErpPartType
        {
            Test,
            DelayInfo,
            StartProcessesInfo,
            EndProcessesInfo,
            TimerAccuracyInfo,
            PresentationComputerInfo,
            SignalInfo,
            ExceptionInfo,
        }

        /// <summary>
        /// Reads the part for the given section as UTF-8 text into result. Returns false with
        /// result null when the part is absent; a package must be open.
        /// </summary>
        public bool TryGetPart(ErpPartType erpPartType, out string result)
        {
            // Choose a path based on the ErpPartType
            Uri path = null;
            result = null;
            switch (erpPartType)
            {
                case ErpPartType.Test:
                    path = testPath;
                    break;
                case ErpPartType.DelayInfo:
                    path = delayInfoPath;
                    break;
                case ErpPartType.StartProcessesInfo:
                    path = startProcessesInfoPath;
                    break;
                case ErpPartType.EndProcessesInfo:
                    path = endProcessesInfoPath;
                    break;
                case ErpPartType.TimerAccuracyInfo:
                    path = timerAccuracyInfoPath;
                    break;
                case ErpPartType.PresentationComputerInfo:
                    path = presentationComputerInfoPath;
                    break;
                case ErpPartType.SignalInfo:
                    path = signalInfoPath;
                    break;
                case ErpPartType.ExceptionInfo:
                    path = exceptionPath;
                    break;
                    
            }

            // The whole part is read into one string, so large sections are held fully in memory.
            if (filepackage.PartExists(path))
            {
                using (var reader = new StreamReader(filepackage.GetPart(path).GetStream(),
                    Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
                return true;
            }
            return false;
        }




        /// <summary>
        /// Writes each non-null report section into its own part. CreatePart throws if the part
        /// already exists. Errors are passed on to the caller, so a second call fails and reports
        /// the failure.
        /// </summary>
        public void AddErpReport(ReportCollector report, EPSignalInfo epSignalInfo, string testAdapted,
            string exception = null)
        {
            // Sections are written in a fixed order: report sections, exception text, signal info,
            // then test. A failure leaves the parts already created in the package.
            try
            {
                if (report != null)
                {
                    if (report.DelayInfo != null)
                    {
                        using (var writer = new StreamWriter(
                            filepackage.CreatePart(delayInfoPath,
                                string.Empty, CompressionMode).GetStream(), Encoding.UTF8))
                        {
                            writer.Write(report.DelayInfo);
                        }
                    }

                    if (report.StartProcessesInfo != null)
                    {
                        using (var writer = new
                            StreamWriter(
                                filepackage.CreatePart(startProcessesInfoPath, string.Empty, CompressionMode)
                                    .GetStream()
                                , Encoding.UTF8))
                        {
                            writer.Write(report.StartProcessesInfo);
                        }
                    }

                    if (report.EndProcessesInfo != null)
                    {
                        using (var writer = new StreamWriter(
                            filepackage.CreatePart(endProcessesInfoPath, string.Empty, CompressionMode).GetStream(),
                            Encoding.UTF8))
                        {
                            writer.Write(report.EndProcessesInfo);
                        }
                    }

                    if (report.TimerAccuracyInfo != null)
                    {
                        using (var writer = new StreamWriter(
                            filepackage.CreatePart(timerAccuracyInfoPath, string.Empty, CompressionMode)
                                .GetStream(), Encoding.UTF8))
                        {
                            writer.Write(report.TimerAccuracyInfo);
                        }
                    }

                    if (report.ComputerInformation != null)
                    {
                        using (var writer = new StreamWriter(
                            filepackage.CreatePart(presentationComputerInfoPath, string.Empty, CompressionMode)
                                .GetStream(), Encoding.UTF8))
                        {
                            writer.Write(report.ComputerInformation);
                        }
                    }
                }

                // Any non-null text is written, even an empty one; only testAdapted below skips
                // empty strings.
                if (exception != null)
                {
                    using (var writer = new StreamWriter(filepackage.CreatePart(exceptionPath, string.Empty,
                            CompressionMode).GetStream(),
                        Encoding.UTF8))
                    {
                        writer.Write(exception);
                    }
                }

                // Signal info is stored as XML produced by the serializer service.
                if (epSignalInfo != null)
                {
                    using (var writer = new StreamWriter(
                        filepackage.CreatePart(signalInfoPath, string.Empty, CompressionMode).GetStream(),
                        Encoding.UTF8))

                    {
                        writer.Write(XmlSerializerService.SerializeObject(epSignalInfo));
                    }
                }

                if (!string.IsNullOrEmpty(testAdapted))
                {
                    using (var writer = new StreamWriter(
                        filepackage.CreatePart(testPath, string.Empty, CompressionMode).GetStream(),
                        Encoding.UTF8))
                    {
                        writer.Write(testAdapted);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Retry window used by OpenDocument for I/O errors and sharing violations.
        /// </summary>
        private readonly TimeSpan OpenPackageTimeout = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Opens an existing package and maps every failure to an exception code instead of
        /// throwing. package is assigned only when Package.Open succeeds, and ErrorMessage is
        /// cleared first.
        /// </summary>
        public  static GARLARAExceptionCode TryToOpenPackage(string filename, FileAccess AccessMode, ref string ErrorMessage, ref Package package)
        {
            ErrorMessage = null;
            try
            {
                
                FileInfo fileinfo = new FileInfo(filename);
                // An empty file is rejected before opening, so it never reaches the package
                // reader. A missing file throws here and maps to File_ReadIOError.
                if (fileinfo.Length == 0)
                {
                    return GARLARAExceptionCode.File_ZeroSize;
                }

                package = Package.Open(filename, FileMode.Open, AccessMode);
            }
            catch (System.ArgumentException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_FileNameInvalid;
            }
            catch (System.IO.PathTooLongException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_FileNameInvalid;
            }
            catch (System.UnauthorizedAccessException ex)
            {
                ErrorMessage = filename + "\n" + ex.Message;
                return GARLARAExceptionCode.File_ReadUnauthorizedAccess;
            }
            catch (System.IO.EndOfStreamException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_PackageCorrupted;
            }
            catch (System.IO.IOException ex)
            {
                ErrorMessage = ex.Message;
                // This HResult is treated as a sharing violation, which OpenDocument retries; any
                // other IOException becomes File_ReadIOError.
                if (ex.HResult == unchecked((int)0x80070020))
                {
                    return GARLARAExceptionCode.File_ReadSharingViolation;
                }
                return GARLARAExceptionCode.File_ReadIOError;
            }
            catch (OutOfMemoryException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_ReadOutOfMemory;
            }
            catch (XmlException ex)
            {
                ErrorMessage = ex.Message;
                // Corrupt package XML calls RestoreRootContents with the file name before
                // reporting corruption.
                RestoreRootContents(filename);
                return GARLARAExceptionCode.File_PackageCorrupted;
            }
            catch (System.FormatException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_PackageCorrupted;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_ReadIOError;
            }

            // Guards against a call that neither threw nor produced a package.
            if (package == null)
            {
                return GARLARAExceptionCode.File_ReadIOError;
            }

            return GARLARAExceptionCode.OK;
        }

        static void RestoreRootContents(string filename)
        {
        }

        public static GARLARAExceptionCode TryToCreatePackage(string filename, ref string ErrorMessage, ref Package package)
        {
            // FileMode.Create replaces any existing file, and FileShare.None keeps other opens out
            // while the package stays open. The flush runs inside the try, so its errors are
            // mapped as well.
            try
            {
                package = Package.Open(filename,
                    FileMode.Create,
                    FileAccess.ReadWrite, 
                    FileShare.None);
                package.Flush();

            }
            catch (ArgumentException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_FileNameInvalid;
            }
            catch (PathTooLongException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_FileNameInvalid;
            }
            catch (UnauthorizedAccessException ex)
            {
                ErrorMessage = filename + "\n" + ex.Message;
                return GARLARAExceptionCode.File_CreateUnauthorizedAccess;
            }
            catch (IOException ex)
            {
                // A sharing violation returns without setting ErrorMessage, so the caller's
                // earlier value stays.
                if (ex.HResult == unchecked((int)0x80070020))
                {   
                    return GARLARAExceptionCode.File_WriteSharingViolation;
                }
                else
                {
                    // A full disk is reported with a null message, so only the code carries the
                    // reason.
                    if (CommonProc.IsDiskFullException(ex))
                    {
                        ErrorMessage = null;
                        return GARLARAExceptionCode.File_NoFreeSpaceToCreateFile;
                    }
                    else
                    {
                        ErrorMessage = ex.Message;
                        return GARLARAExceptionCode.File_WriteIOError;
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_WriteOutOfMemory;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return GARLARAExceptionCode.File_WriteIOError;
            }

            if (package == null)
            {
                return GARLARAExceptionCode.File_WriteIOError;
            }

            return GARLARAExceptionCode.OK;
        }
     
    }
}
