/*
 * Base class for importing a source file into a GARLARA document, plus static detection of foreign
 * file types. InitializeFileProcessing first checks free space and the target directory, then
 * creates the destination document and opens the source stream read-only. ProcessDataInterval runs
 * PreProcessData, TransferData and PostProcessData while driving the progress meter; FastProcess
 * runs the same steps but skips TransferData. FinalizeFileProcessing closes the source and the
 * destination and deletes the destination when the run failed or was cancelled. Derived importers
 * override the virtual steps and share the source stream, the target document and the ErrorCode.
 * DetectFileType and GetFileType classify a file by its leading bytes and then by its extension.
 */
using System;
using System.IO;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Converters.Import
{
	public class ImportBase : DataProcessorBase
	{
		protected bool DebugMode = false;

        /// <summary>
        /// Process mode parameters
        /// Common for ImportRawEEGToGARLARAFile and ImportEEGFromRawFile
        /// </summary>
        public ImportTypeParametersBase ActiveParams = null;

        /// <summary>
        /// Stays null when no destination file name is given, so every later step checks it for
        /// null before using it.
        /// </summary>
        protected GARLARADocument TargetGARLARADoc = null;
        protected Stream sourcestream = null;
        protected Session session = null;
        public string FileTextTitle = null;
        protected PatientInformation PatInfo;

        /// <summary>
        /// Any stream shorter than this is reported as Unknown, even though DetectFileType examines
        /// only its first 8 bytes.
        /// </summary>
        public const int FileTypeDetectLengthMin = 16;


        public string SourceFileName {
            get; protected set; }

        public string DestinationFileName {
            get; private set; }

        public ImportBase(string SourceFileName, string DestinationFileName, ImportTypeParametersBase Params)
        {
            this.SourceFileName = SourceFileName;
            this.DestinationFileName = DestinationFileName;
            this.ActiveParams = Params;
        }

		/// <summary>
		/// The destination is created before the source is opened. A caller can therefore get false
		/// with TargetGARLARADoc already set, and FastProcess handles that case.
		/// </summary>
		public bool InitializeFileProcessing()
		{
			if (CreateDestinationGARLARAFile() == false)
				return false;

			return OpenSourceFile();
		}

		public void FinalizeFileProcessing()
		{
			bool GlobalSuccessAttribute = true;
			// Any other nonzero ErrorCode counts as failure.
			if ((ErrorCode != 0) && ((int)ErrorCode != 0x40000002/*intermediate warning code*/))
				GlobalSuccessAttribute = false;
			if (base.Cancelled)
				GlobalSuccessAttribute = false;

			// Both files are closed, and the destination saved and released, before any attempt to
			// delete it.
			CloseSourceFile();
			CloseDestinationGARLARAFile();

			if (GlobalSuccessAttribute == false)
				DestroyDestinationGARLARAFile();

		}

		/// <summary>
		/// The check is skipped when there are no parameters or when the threshold is not positive.
		/// It also passes when the free-space query is not valid. Equality fails: with a threshold
		/// of 1000 and 1000 free bytes, the result is false.
		/// </summary>
		protected bool IsEnoughDiskSpace()
		{
			if ((ActiveParams != null) && (ActiveParams.FileCreate_FreeDiskSpace_Bytes > 0))
			{
				DiskSpaceDescription info = CommonProc.GetFreeDiskSpace(DestinationFileName);
				if (info.Valid)
				{
					if (info.FreeBytes <= ActiveParams.FileCreate_FreeDiskSpace_Bytes)
						return false;
				}
			}
			return true;
		}

		protected bool CreateDestinationGARLARAFile()
		{
			if (IsEnoughDiskSpace() == false)
			{
				ErrorCode = EEG9ErrorCode.ErrNoFileSpace;
				return false;
			}

			// An empty destination name is not an error; the import then runs without a target
			// document.
			if (string.IsNullOrEmpty(DestinationFileName) == false)
			{
				if (CommonProc.CheckPath(CommonProc.ExtractPath(DestinationFileName, true), true) == false)
				{
					ErrorCode = EEG9ErrorCode.ErrFileCreate;
					return false;
				}

				TargetGARLARADoc = new GARLARADocument();
				TargetGARLARADoc.CreateDocument(DestinationFileName);
			}
			else
			{
				TargetGARLARADoc = null;
			}

			return true;

		}

		/// <summary>
		/// Adds the session, saves the document, and then reconciles its binaries in blocks of the
		/// configured seconds. Returns false when there is no target document.
		/// </summary>
		protected bool ConcludeDestinationGARLARAHeader(Session _session)
		{
			if (TargetGARLARADoc != null)
			{
				TargetGARLARADoc.AddSession(_session);
				TargetGARLARADoc.SaveDocumentAs(null, false, false, false);
				int fbs = 0;
                if (ActiveParams != null)
                    fbs = ActiveParams.GARLARAFragmentedBlockSeconds;
                // Missing parameters or a non-positive setting fall back to 600-second blocks.
                if (fbs <= 0)
					fbs = 600;
				TargetGARLARADoc.ReconcileBinaries(_session, fbs, true);
				return true;
			}

			return false;
		}

		protected void CloseDestinationGARLARAFile()
		{
			if (TargetGARLARADoc != null)
			{
				TargetGARLARADoc.SaveDocument();
				TargetGARLARADoc.CloseDocument();
				TargetGARLARADoc = null;
			}
		}

		protected void DestroyDestinationGARLARAFile()
		{
			if (string.IsNullOrEmpty(DestinationFileName) == false)
			{
				try
				{
					// Removal failures are swallowed so that finalization always completes.
					CommonProc.RemoveFile(DestinationFileName, 3000, true);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Each failure path sets an ErrorCode. Most of them also put the file name in
		/// ErrorMessage; the out-of-memory path leaves the message empty.
		/// </summary>
		protected virtual bool OpenSourceFile()
		{
			if (File.Exists(SourceFileName) == false)
			{
				ErrorMessage = SourceFileName;
				ErrorCode = EEG9ErrorCode.ErrInDataFile;
				return false;
			}

			bool result = false;

			ErrorMessage = "";
			try
			{
				sourcestream = File.Open(SourceFileName, FileMode.Open, FileAccess.Read);
				// File open succeeded
				result = true;
			}
			catch (UnauthorizedAccessException)
			{
				ErrorCode = EEG9ErrorCode.ErrFileOpen;
				ErrorMessage = SourceFileName;
			}
			catch (PathTooLongException)
			{
				ErrorCode = EEG9ErrorCode.ErrBadFileName;
				ErrorMessage = SourceFileName;
			}
			catch (IOException)
			{
				ErrorCode = EEG9ErrorCode.ErrImportFileRead;
				ErrorMessage = SourceFileName;
			}
			catch (OutOfMemoryException)
			{
				ErrorCode = EEG9ErrorCode.ErrMemory;
			}
			catch (Exception)
			{
				ErrorCode = EEG9ErrorCode.ErrFileRead;
				ErrorMessage = SourceFileName;
			}

			return result;
		}

		protected virtual void CloseSourceFile()
		{
			if (sourcestream != null)
			{
				sourcestream.Flush();
				sourcestream.Close();
			}
		}

		/// <summary>
		/// A null stream and a zero-length stream are both reported as ErrFileEmpty.
		/// </summary>
		public override bool PreProcessData(bool StandardMode)
		{
			if (
				(sourcestream != null)
				&&
				(sourcestream.Length > 0)
				)
				return true;
			else
			{
				ErrorCode = EEG9ErrorCode.ErrFileEmpty;
				return false;
			}
		}

		/// <summary>
		/// Derived importers override this to size the progress meter; the base class reports a
		/// single iteration.
		/// </summary>
		protected virtual int GetIterationCount()
		{
			return 1;
		}

		public override void ProcessDataInterval()
		{
			// execute here time consumable STA operations independent from PreProcessData or TransferData context
			FireProgressMeterCommand(ProgressMeterCommand.SetIterationCount, 10, null);

			try
			{
				FireProgressMeterCommand(ProgressMeterCommand.Clear, 0, null);
				if (String.IsNullOrEmpty(FileTextTitle) == false)
					FireProgressMeterCommand(ProgressMeterCommand.SetTitle, 0, FileTextTitle);

				if (PreProcessData(true))
				{
					FireProgressMeterCommand(ProgressMeterCommand.SetIterationCount, GetIterationCount(), null);

					// Returning here still runs the finally block, so SessionCompleted is sent
					// even on cancellation.
					if (Cancelled)
						return;

					FireProgressMeterCommand(ProgressMeterCommand.Activate, 0, null);

					TransferData();

					PostProcessData();
				}
			}
			finally { FireProgressMeterCommand(ProgressMeterCommand.SessionCompleted, 0, null); }
		}

		public virtual PatientInformation GetPatientInformation()
		{
			return PatInfo;
		}

		protected virtual bool TransferData()
		{
			return true;
		}

		protected virtual bool TransferDataBlock(string BlockFileName, int BlockSize, long StartTick)
		{
			return false;
		}

		/// <summary>
		/// Resets ErrorCode first, so a code left over from an earlier run cannot mark this run as
		/// failed.
		/// </summary>
		public void FastProcess()
		{
			ErrorCode = 0;

			if (InitializeFileProcessing() == false)
			{
				// Finalizes only when a destination document was already created, so the partial
				// file is closed and, because ErrorCode is set, deleted.
				if (TargetGARLARADoc != null)
					FinalizeFileProcessing();
				return;
			}

			if (PreProcessData(false))
				PostProcessData();

			FinalizeFileProcessing();
		}

		// ========================================

        public static ForeignDataFileType DetectFileType(Stream stream)
        {
            byte[] readdata = new byte[FileTypeDetectLengthMin];
            // An empty stream gives Nul, a stream of 1 to 15 bytes gives Unknown, and only longer
            // streams reach the byte checks.
            if (stream.Length == 0) return ForeignDataFileType.Nul;
            if (stream.Length < FileTypeDetectLengthMin) return ForeignDataFileType.Unknown;

            int _file_detection_min_length = 2;
            BinaryReader reader = new BinaryReader(stream);
            reader.Read(readdata, 0, _file_detection_min_length);
            if (readdata[0] == 0x0E && readdata[1] == 0x0F) return ForeignDataFileType.ReadFile4;
            if (readdata[0] == 'Q' && readdata[1] == 'R') return ForeignDataFileType.GARLARA8;

            _file_detection_min_length = 2;
            // The next two bytes go into slots 2 and 3 so the four-byte checks below can also test
            // the first two.
            reader.Read(readdata, 2, _file_detection_min_length);

            if (readdata[0] == 'P' && readdata[1] == 'K' && readdata[2] == 0x03 && readdata[3] == 0x04) return ForeignDataFileType.ObsaNorZIP;
            if (readdata[0] == 'M' && readdata[1] == 'D' && readdata[2] == 'F' && readdata[3] == 'F') return ForeignDataFileType.ExportFormat;
            if (readdata[0] == '0' && readdata[1] == ' ' && readdata[2] == ' ' && readdata[3] == ' ') return ForeignDataFileType.EDFFormat;

            _file_detection_min_length = 4;
            // Bytes 4 to 7 are read last. Both RawEEG9 patterns rely on them, one combined with
            // the first four bytes.
            reader.Read(readdata, 4, _file_detection_min_length);
            if (readdata[4] == 'E' && readdata[5] == 'E' && readdata[6] == 'G' && readdata[7] == 'M') return ForeignDataFileType.RawEEG9;
            if (readdata[0] == 0xFF && readdata[1] == 0xFF && readdata[2] == 0xFF && readdata[3] == 0xFF && 
                readdata[4] == 0x26 && readdata[5] == 0x59 && readdata[6] == 0x41 && 
                readdata[7] == 0x31) return ForeignDataFileType.RawEEG9;

            return ForeignDataFileType.Unknown;
        }

        public static ForeignDataFileType DetectFileType(string filename)
        {
            Stream stream;
            try
            {
                using (stream = File.OpenRead(filename))
                {
                    ForeignDataFileType ext = DetectFileType(stream);
                    return ext;
                }
            }
            catch (Exception ex)
            {
                // Any failure to open or read the file is logged to the console and reported as
                // Unknown.
                System.Console.WriteLine("Exception file detecting file type " + ex.ToString());
            }
            return ForeignDataFileType.Unknown;
        }

        public static ForeignDataFileType GetFileType(string filename, bool DetectContents)
        {
            bool isINO = true;

            // Content detection wins whenever it returns something other than Unknown. This
            // includes Nul, so an empty file never reaches the extension checks.
            if (DetectContents)
            {
                ForeignDataFileType detectedtype = DetectFileType(filename);
                if (detectedtype != ForeignDataFileType.Unknown) return detectedtype;
            }

            if (isINO)
            {
                // Extensions are compared case-insensitively. For example, "DATA.EDF" gives ".edf"
                // and maps to EDFFormat, while any unlisted extension gives Unknown.
                string ext = Path.GetExtension(filename).ToLower();
                if (String.Compare(ext, ".edf", true) == 0) return ForeignDataFileType.EDFFormat;
                if (String.Compare(ext, ".rec", true) == 0) return ForeignDataFileType.GARLARA8;
                if (String.Compare(ext, ".eeg", true) == 0) return ForeignDataFileType.ReadFile4;
                if (String.Compare(ext, ".mef", true) == 0) return ForeignDataFileType.ExportFormat;
                if (String.Compare(ext, ".garlara", true) == 0) return ForeignDataFileType.ObsaNorZIP;
            }

            return ForeignDataFileType.Unknown;
        }

    }
}
