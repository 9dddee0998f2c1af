/*
 * Finds or creates the conclusion RTF file record for an examination and builds the tag-to-value
 * dictionary that fills the conclusion template. PrepareConclusion takes one of two paths. Without
 * a session, it resolves or creates a single conclusion file for the examination and links it to
 * the examination. With a session, it creates one conclusion file per session and links it to that
 * session. GetMergeDictionary reads the examination, patient, organization and current user, and
 * routes every value through AddText or AddPicture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using TaldaNor.Common.Tools;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.Utils;
using DomainComponents.Common;
using DevExpress.Xpo;
using System.IO;
using System.Windows.Forms;


namespace TaldaNor.Module.Win.Controllers
{
    class ConclusionHelper
    {
        /// <summary>
        /// Without a session the file is resolved in this order: the passed file, then
        /// examination.ConclusionFile, then the first Конклюзия file in examination.Files with an
        /// empty SessionId, and finally a new object. With a session the conclusionFile argument is
        /// ignored and replaced by session.ConclusionFile.
        /// </summary>
        public static ConclusionFile PrepareConclusion(IObjectSpace os, ConclusionFile conclusionFile, IExamination examination, ExaminationSession session = null)
        {
            if (session == null) //Одна сессия
            {
                if (conclusionFile == null)
                {
                    conclusionFile = examination.ConclusionFile;
                    if (conclusionFile == null)
                    {
                        // The empty SessionId filter skips per-session files, because the
                        // multi-session branch below always sets SessionId.
                        conclusionFile = examination.Files.OfType<ConclusionFile>().FirstOrDefault(c => c.TemplateType == TemplateType.Конклюзия && string.IsNullOrEmpty(c.SessionId));
                        if (conclusionFile == null)
                        {
                            String filePath = examination.CodePath;
                            conclusionFile = os.CreateObject<ConclusionFile>();
                            // The examination must be a DCBaseObject, otherwise this cast throws
                            // InvalidCastException.
                            conclusionFile.OwnerId = ((DevExpress.ExpressApp.DC.DCBaseObject)examination).Oid;
                            conclusionFile.FilePath = filePath;
                            string objectCode = examination.ObjectCode;
                            DateTime date = examination.RegDate;
                            string dateStr = date.ToString("yyMMdd");
                            // For an ObjectCode of "A1" this gives the six yyMMdd digits of
                            // RegDate followed by "_A1_CONCL.rtf".
                            string conclusionFileName = dateStr + "_" + objectCode + "_CONCL" + ".rtf";
                            conclusionFile.InitEmptyFile(filePath, conclusionFileName);
                        }
                        // Linking the file here lets the next call return it at the
                        // examination.ConclusionFile lookup instead of searching Files again.
                        if (examination.ConclusionFile == null)
                        {
                            examination.ConclusionFile = conclusionFile;
                        }
                    }
                }
                else
                {
                    // A passed file is attached only if it is a Конклюзия template and the
                    // examination has no conclusion yet; in every case it is returned unchanged.
                    if (conclusionFile.TemplateType == TemplateType.Конклюзия && examination.ConclusionFile == null)
                    {
                        examination.ConclusionFile = conclusionFile;
                    }
                }
            }
            else //мульти-сессии
            {
                conclusionFile = session.ConclusionFile;
                if (conclusionFile == null)
                {
                    int index = session.SessionIndex;
                    conclusionFile = os.CreateObject<ConclusionFile>();
                    conclusionFile.OwnerId = ((DevExpress.ExpressApp.DC.DCBaseObject)examination).Oid;
                    // Unlike the single-session path, TemplateType is set explicitly here.
                    conclusionFile.TemplateType = TemplateType.Конклюзия;
                    string objectCode = examination.ObjectCode;
                    DateTime date = examination.RegDate;
                    string dateStr = date.ToString("yyMMdd");
                    // session.Id is appended so each session gets its own file name; the result
                    // goes to GetFileNameWithoutInvalidChars together with the ".rtf" extension.
                    string conclusionFileName = dateStr + "_" + objectCode + "_CONCL" + "_" + session.Id;
                    conclusionFileName = CommonProc.GetFileNameWithoutInvalidChars(conclusionFileName, ".rtf");
                    string filePath = examination.CodePath;
                    conclusionFile.InitEmptyFile(filePath, conclusionFileName);
                    // SessionIndex and SessionId tie the file to its session, and a non-empty
                    // SessionId keeps it out of the single-session Files lookup.
                    conclusionFile.SessionIndex = session.SessionIndex;
                    conclusionFile.SessionId = session.Id;
                    session.ConclusionFile = conclusionFile;
                }
            }
            // Objects created here are only added to os; the caller's object space must commit
            // them.
            return conclusionFile;
        }

        /// <summary>
        /// Keys are template tags and values are RTF-escaped text, temp PNG paths or empty strings.
        /// Patient, examination-file, examiner, organization and current-user tags are added only
        /// when that object exists, so a template tag can be missing. Each tag is added once; a
        /// repeated key would make Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string,string> GetMergeDictionary(IExamination examination, IOrganization organization, ExaminationSession session = null)
        {
            // An em dash written in place of a missing birthday, gender or age.
            string faceZnak_Prochierki = "—"; 
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            //=============Данные о исследовании===================================
            AddText("DEVICE", examination.Device, dictionary, "TEXT_ERROR");
            ExaminationSoftType est = examination.ExaminationSoftType;
            if (est != null)
            {
                string soft = est.FullName;
                if (string.IsNullOrEmpty(soft))
                {
                    soft = est.Name;
                }
                AddText("EXAMINATION_SOFT_TYPE", soft, dictionary, "TEXT_ERROR");
            }
            var examFile = examination.ExaminationFile;
            if(examFile != null)
            {
                AddText("FILE_NAME", examFile.FileName, dictionary, "TEXT_ERROR");
            }
            //=============Досье пациента===========================================
            IPatient patient = examination.Patient;
            if (patient != null)
            {
                AddText("PATIENT_CODE", patient.RegCode.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("PATIENT_FULLNAME", patient.FullName.GetRTFString(), dictionary, "TEXT_ERROR");
                // MinValue and MaxValue count as an unset birthday and produce the dash.
                string birthday = patient.Birthday != DateTime.MinValue && patient.Birthday != DateTime.MaxValue ? patient.Birthday.ToString("dd/MM/yyyy") : faceZnak_Prochierki;
                AddText("DOB", birthday.GetRTFString(), dictionary, "TEXT_ERROR");
                EnumDescriptor ed = new EnumDescriptor(typeof(Gender));
                // Only the two named Gender values get their enum caption; any other value
                // produces the dash.
                string gender = patient.Gender == Gender.Мужской || patient.Gender == Gender.Женский ? ed.GetCaption(patient.Gender) : faceZnak_Prochierki;
                AddText("GENDER", gender.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("ADDRESS", patient.Address.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("PHONE", patient.MainPhone.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("JOB", patient.JobTitle.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("DOCUMENT", patient.IdentifyCardInfo.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("HISTORY", patient.ID.GetRTFString(), dictionary, "TEXT_ERROR");
                string age = !string.IsNullOrEmpty(patient.Age) ? patient.Age : faceZnak_Prochierki;
                AddText("AGE", age.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("REFFERED", patient.SentBy.GetRTFString(), dictionary, "TEXT_ERROR");
                AddText("DIAGNOSIS", patient.Diagnosis.GetRTFString(), dictionary, "TEXT_ERROR");
                AddPicture("PHOTO_PICTURE", patient.Photo, dictionary, "PICTURE_ERROR");
            }
            // A session's StartDate replaces the examination's TimeStart for the date and time
            // tags.
            DateTime dateToMerge = examination.TimeStart;
            if (session != null)
            {
                dateToMerge = session.StartDate;
            }
            AddText("REG_DATE", dateToMerge.ToString("dd.MM.yyyy").GetRTFString(), dictionary, "TEXT_ERROR");
            AddText("REG_TIME", dateToMerge.ToString("HH:mm").GetRTFString(), dictionary, "TEXT_ERROR");
            Employee examiner = examination.Examiner;
            if (examiner != null)
            {
                AddText("EXAMINER_FULLNAME", examiner.UserName.GetRTFString(), dictionary, "TEXT_ERROR");
            }
            //=============Организация==============================================
            if (organization !=  null)
            {
                AddPicture("LOGO_PICTURE", organization.Logo, dictionary, "PICTURE_ERROR");
                AddText("ORGANIZATION_NAME", organization.OrganizationName, dictionary, "TEXT_ERROR");
            }
            // CURRENT_USER is added only when the logged-in security user is an Employee.
            Employee currentUser = SecuritySystem.CurrentUser as Employee;
            if (currentUser != null)
            {
                AddText("CURRENT_USER", currentUser.UserName.GetRTFString(), dictionary, "TEXT_ERROR");
            }
            // Local time at the moment the dictionary is built.
            AddText("DATETIME_NOW", DateTime.Now.ToString("dd.MM.yyyy HH:mm").GetRTFString(), dictionary, "TEXT_ERROR");
            //======================================================================
            return dictionary;
        }

        /// <summary>
        /// The text goes through GetRTFString before it is stored.
        /// </summary>
        private static void AddText(string tag, string text, Dictionary<string, string> dictionary, string error = "TEXT_ERROR")
        {
            dictionary.Add(tag, text.GetRTFString());
        }

        /// <summary>
        /// A non-null image is saved as PNG into a new unique file from Path.GetTempFileName, and
        /// that path becomes the value; the file is not removed here. A null image stores an empty
        /// string, so the tag is always present.
        /// </summary>
        private static void AddPicture(string tag, System.Drawing.Image bitmap, Dictionary<string, string> dictionary, string error = "PICTURE_ERROR")
        {
            if(bitmap != null)
            {
                String pictureTempFilePath = Path.GetTempFileName();
                bitmap.Save(pictureTempFilePath, System.Drawing.Imaging.ImageFormat.Png);
                dictionary.Add(tag, pictureTempFilePath);
            }
            else
            {
                dictionary.Add(tag, String.Empty);
            }
        }
    }
}
