/*
 * Drives an exam's conclusion document through a shared Word interop service. ActivateDocs
 * captures patient, doctor and file-name values into a WebEEGPatData, whose MergeCode-tagged
 * properties are handed to every Word call. Execute then opens the conclusion, merges a document
 * into it, or converts it to PDF. A missing conclusion is first created by copying Template.rtf
 * from the blanks folder. Finalizing opens a temporary copy of the PDF. Word failures become
 * EEG9ErrorCode values and are reported. Every command reads PatData, so before ActivateDocs a
 * command throws NullReferenceException, which Execute does not catch.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Ralvidor.Win32API;
using System;
using System.Diagnostics;
using NLog;
using Ralvidor.MSOInterop;
using System.IO;
using System.Runtime.CompilerServices;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Passed to every Word call. Properties with MergeCode carry their key, while the two file
    /// names have no key and only tell the manager where the conclusion document and its PDF are.
    /// </summary>
    [MergeObject]
    internal class WebEEGPatData
    {
        [MergeCode("ORGANIZATION")]
        public string Orgaization { get; set; }
        [MergeCode("PATIENT_FULLNAME")]
        public string PatientName { get; set; }        
        [MergeCode("PATIENT_GENDER")]
        public string PatientGender { get; set; }        
        [MergeCode("PATIENT_DOB")]
        public string PatientDOB { get; set; }        
        /// <summary>
        /// Set once when PatData is built in ActivateDocs, not when a command runs.
        /// </summary>
        [MergeCode("CURRENT_DATETIME")]
        public DateTime CuttentDateTime { get;set; }        
        [MergeCode("DOCTOR_FULLNAME")]
        public string DoctorName { get; set; }
        [MergeCode("DOCTOR_STAMP_PICTURE")]
        public string DoctorStampPhoto { get; set; }
        [MergeCode("DOCTOR_SING_PICTURE")]
        public string DoctorSignPhoto { get; set; }
        public string ConclusionDocFileName { get; set; }
        public string ConclusionPdfFileName { get; set; }

    }

    internal class WebEEGManager : ExternalApplicationManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private WebEEGPatData PatData;
        private const string TemplateFileName = "Template.rtf";
        private string TemplateFileFullName = string.Empty;
        /// <summary>
        /// Static, so all manager instances share one Word service instance.
        /// </summary>
        private static MSWordInteropService MSWordInstance = new MSWordInteropService();

        public WebEEGManager(DocumentForm owner) : base(owner)
        {
            Mode = ExternalApplicationMode.WEBEEG;
            // The template path is fixed at construction from PathParameters.BlanksPath.
            TemplateFileFullName = GetTemplateFileFullName();
        }
             


        /// <summary>
        /// The process id is ignored, and the manager becomes active unconditionally.
        /// </summary>
        protected override void Activate(int ExternalAppProcessID)
        {
            IsActive = true;
        }

        protected void ActivateDocs(string conclDoc, string conclPdf)
        { 
        
        }

        /// <summary>
        /// Null info does nothing and keeps any earlier PatData. Otherwise PatData is rebuilt, with
        /// a new CuttentDateTime.
        /// </summary>
        public override void ActivateDocs(PatientInformation PatInfo)
        {
            if (PatInfo != null)
            {
                string ConclDoc = "";
                string conclPdf = "";

                if (PatInfo != null)
                {
                    ConclDoc = PatInfo.GetValue(PatInfoIDEx.ConclusionDocFileName);
                    conclPdf = PatInfo.GetValue(PatInfoIDEx.ConclusionPdfFileName);
                }

                ActivateDocs(ConclDoc, conclPdf);
                PatData = CreateWebEEGPatData(PatInfo);
            }
        }


        public override void Deactivate()
        {
        }

        /// <summary>
        /// Always returns null, whatever the command.
        /// </summary>
        public override object DoVerb(string command, params object[] arguments)
        {
            object res = null;
            bool active = IsActive;

            return res;
        }

        /// <summary>
        /// The WebEEG commands do not use the GUID, so Guid.Empty is passed.
        /// </summary>
        public override void Execute(string command, params object[] arguments)
        {
            Execute(command, Guid.Empty, arguments);
        }

        /// <summary>
        /// The conclusion document's commands: open it, insert a document into it, finish it as a
        /// PDF. A Word interop failure is told with its workstation code.
        /// </summary>
        public override void Execute(string command, Guid examGuid_, params object[] arguments)
        {            
            // Unknown commands are ignored. Only MSWordInteropException is caught here, so the
            // InvalidOperationException from GetConclusionFile, or a failed cast of arguments[0],
            // reaches the caller.
            try
            {
                if (command == ExternalAppManagerCommand.Open_Conclusion)
                    OpenConclusion();
                else if (command == ExternalAppManagerCommand.Insert_Into_Conclusion)
                    InsertIntoConclusionFile((string)arguments[0]);
                else if (command == ExternalAppManagerCommand.Finalize_Conclusion)
                    FinalizeConclusion();
            }
            catch (MSWordInteropException ex)
            {
                logger.Error(ex);
                ErrorManager.ProcessError(GetEEG9ExceptionCode(ex));
            }
        }

        /// <summary>
        /// Unlisted and unknown Word codes fall back to the file-open error. The file-save and
        /// PDF-save Word codes both map to ERR_CONCLUSION_SAVE_PDF_ERROR.
        /// </summary>
        private EEG9ErrorCode GetEEG9ExceptionCode(MSWordInteropException WordException)
        {
            EEG9ErrorCode Code = EEG9ErrorCode.ERR_FILE_CONCLUSION_FILE_OPEN_ERROR;

            switch (WordException.ErrorCode)
            {
                case MSWordInteropService.MSWORD_FILE_CONCLUSION_FILE_OPEN_ERROR:
                    {
                        Code = EEG9ErrorCode.ERR_FILE_CONCLUSION_FILE_OPEN_ERROR;
                        break;
                    }
                case MSWordInteropService.MSWORD_FILE_CONCLUSION_FILE_SAVE_ERROR:
                    {
                        Code = EEG9ErrorCode.ERR_CONCLUSION_SAVE_PDF_ERROR;
                        break;
                    }
                case MSWordInteropService.MSWORD_CONCLUSION_SACE_PDF_ERROR:
                    {
                        Code = EEG9ErrorCode.ERR_CONCLUSION_SAVE_PDF_ERROR;
                        break;
                    }
                case MSWordInteropService.MSWORD_FILE_CONCLUSION_FILE_REANONLY_ERROR:
                    {
                        Code = EEG9ErrorCode.ERR_FILE_CONCLUSION_FILE_READONLY_ERROR;
                        break;
                    }
                case MSWordInteropService.MSWORD_FILE_CONCLUSION_MERGING_ERROR:
                    {
                        Code = EEG9ErrorCode.ERR_FILE_CONCLUSION_MERGING_FILE_ERROR;
                        break;
                    }
                case MSWordInteropService.MSWORD_FILE_MERGE_DOCUMENT_NOT_FOUND:
                    {
                        Code = EEG9ErrorCode.ERR_FILE_MERGE_DOCUMENT_NOT_FOUND;
                        break;
                    }
                case MSWordInteropService.MSWORD_FILE_MERGE_DOCUMENT_EMPTY_ERROR:
                    {
                        Code = EEG9ErrorCode.ERR_FILE_MERGE_DOCUMENT_EMPTY_ERROR;
                        break;
                    }
                case MSWordInteropService.MSWORD_FILE_EQUIPMENT_NOT_INSTALLED:
                    {
                        Code = EEG9ErrorCode.ERR_FILE_EQUIPMENT_NOT_INSTALLED;
                        break;
                    }
                case MSWordInteropService.MSWORD_UNKNOWN_ERROR:
                default:
                    break;
            }

            return Code;
        }

        private void OpenConclusion()
        {
            // If the conclusion document does not exist yet, GetConclusionFile first creates it
            // from the template.
            string fileName = GetConclusionFile();
            MSWordInstance.OpenFile(fileName, PatData, "");
        }

        private void InsertIntoConclusionFile(string InsertedDocument)
        {      
            string filename = GetConclusionFile();            
            MSWordInstance.DocumentMerge(filename, InsertedDocument, PatData, ""); 
        }

        private void FinalizeConclusion()
        {
            // If the conclusion document does not exist, the method returns without converting or
            // reporting anything.
            string word_file_name = PatData.ConclusionDocFileName;
            if (!File.Exists(word_file_name))
            {
                return;
            }
            string pdf_file_name = PatData.ConclusionPdfFileName;
            MSWordInstance.ConverToPdf(word_file_name, pdf_file_name, PatData);
            if (File.Exists(pdf_file_name))
            {
                // The copy gets a new GUID name in the temporary folder, for example 3f2a…c1.pdf,
                // and the copy is opened, so the viewer never opens the original PDF. If copying
                // fails, the start is still attempted on the missing file.
                string pdf_file_name_copy = string.Format("{0}{1}", Guid.NewGuid(), ".pdf");
                string pdf_file_name_copy_full = Path.Combine(PathParameters.TemporaryFilesPath, pdf_file_name_copy);
                TryToCopy(pdf_file_name, pdf_file_name_copy_full);
                try
                {
                    // Any failure to start the viewer is swallowed.
                    Process.Start(pdf_file_name_copy_full);
                }
                catch (Exception)
                {
                }
            }
        }

        private bool GetDocumentStatus(string FileName)
        {
            return MSWordInstance.CheckDocumentStatus(FileName);
        }

        private string GetTemplateFileFullName()
        {
            return Path.Combine(PathParameters.BlanksPath, TemplateFileName);
        }

        /// <summary>
        /// Returns the conclusion path and creates it from the template only when it is absent, so
        /// an existing file is never overwritten. A failed copy throws InvalidOperationException.
        /// </summary>
        private string GetConclusionFile()
        {
            string fileName = PatData.ConclusionDocFileName;
            if (!File.Exists(fileName) && !TryToCopy(TemplateFileFullName, fileName))
            {
                throw new InvalidOperationException("TryToCopy_Error!");
            }           
            return fileName;
        }

        /// <summary>
        /// Reads every value from info when called. The result is a snapshot, so later changes to
        /// info are not seen until ActivateDocs runs again.
        /// </summary>
        private WebEEGPatData CreateWebEEGPatData(PatientInformation info)
        {
            var pat = new WebEEGPatData()
            {
                Orgaization = info.GetValue(PatInfoIDEx.Org_Name),
                PatientName = info.GetValue(PatInfoID.PatientName),
                PatientDOB = info.GetValue(PatInfoID.PatientDateOfBirth),
                PatientGender = info.GetValue(PatInfoID.PatientGender),
                CuttentDateTime = DateTime.Now,
                DoctorName = info.GetValue(PatInfoIDEx.Doctor_Name),
                DoctorSignPhoto = info.GetValue(PatInfoIDEx.DoctorSignPhoto_FileName),
                DoctorStampPhoto = info.GetValue(PatInfoIDEx.DoctorStampPhoto_FileName),
                ConclusionDocFileName = info.GetValue(PatInfoIDEx.ConclusionDocFileName),
                ConclusionPdfFileName = info.GetValue(PatInfoIDEx.ConclusionPdfFileName)                
            };
            return pat;
        }

        /// <summary>
        /// Overwrites the destination. Any exception from File.Copy, such as a missing source or a
        /// locked target, becomes false.
        /// </summary>
        private static bool TryToCopy(string source, string destination)
        {
            bool result = true;
            try
            {
                File.Copy(source, destination, true);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;

        }

    }
}
