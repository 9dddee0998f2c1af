/*
 * Works out where an examination's companion files live on disk, collects the media segment files
 * for an examination, and builds the PatData exchange object from an examination and its patient.
 * A companion directory sits next to the examination file and has the file's name without its
 * extension. The media list asks the examination's dynamic module for segment names and keeps only
 * those found in that directory. PatData is built from patient, examination, optional organization
 * and method data, and any part that is missing is left null or empty. The helpers keep no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaNor.Configuration;
using Nostrum.XDynamicModule;
using TaldaNor.Common.Tools;
using System.Xml.Linq;
using DevExpress.Persistent.Base;
using System.IO;
using DevExpress.ExpressApp.DC;
using DomainComponents.Common;
using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.DC
{
    public class ExaminationHelper
    {
        /// <summary>
        /// Returns an empty string when the examination or its file record is null; otherwise it
        /// derives the path from the stored real file name.
        /// </summary>
        public static string GetLinkedDirectory(IExamination examination)
        {
            if (examination != null && examination.ExaminationFile != null)
            {
                return GetLinkedDirectory(examination.ExaminationFile.RealFileName);
            }

            return string.Empty;            
        }

        /// <summary>
        /// Strips the extension and keeps the folder. For example, "C:\data\exam01.dat" gives
        /// "C:\data\exam01". A bare name such as "exam01.dat" has an empty directory part, so the
        /// result is just "exam01". A null or empty name gives an empty string.
        /// </summary>
        public static string GetLinkedDirectory(string fileName)
        {
            string linkedDir = string.Empty;
            if (!string.IsNullOrEmpty(fileName))
            {
                string name = Path.GetFileNameWithoutExtension(fileName);
                string dir = Path.GetDirectoryName(fileName);
                linkedDir = Path.Combine(dir, name);
            }

            return linkedDir; 
        }

        /// <summary>
        /// Returns an empty list rather than null whenever any link in the chain is missing: no
        /// examination, no file record, no real file name, a missing or zero-length file, no soft
        /// type or no dynamic module.
        /// </summary>
        public static List<FileInfo> GetLinkedMeidaFiles(IExamination examination)
        {
            List<FileInfo> ret = new List<FileInfo>();
            if (examination != null && examination.ExaminationFile != null)
            {
                string fileFullName = examination.ExaminationFile.RealFileName;
                if (!string.IsNullOrEmpty(fileFullName))
                {
                    FileInfo fi = new FileInfo(fileFullName);
                    // A zero-length examination file is treated as having no media, so the module
                    // is never asked about it.
                    if (fi.Exists && fi.Length > 0)
                    {
                        ExaminationSoftType softType = examination.ExaminationSoftType;
                        if (softType != null)
                        {
                            IDynamicModule module = softType.DynModule;
                            if (module != null)
                            {
                                XElement xe = null;
                                try
                                {
                                    // The module reads the examination file and answers with an
                                    // XElement describing its segments. Any other return type
                                    // becomes null through the as-cast.
                                    xe = module.DoVerb(VerboseCommand.GetMeidaSegments, fileFullName) as XElement;
                                }
                                catch (Exception ex)
                                {
                                    // A failing module is only logged. The method then goes on
                                    // with a null element and returns the empty list.
                                    DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
                                }

                                if (xe != null)
                                {
                                    string meidaPath = xe.GetValueByID("AlternateMediaPath");
                                    IEnumerable<string> meidaSegment = xe.GetValuesByID("MeidaSegment");

                                    // Segments are names relative to the companion directory. For
                                    // file "C:\d\e1.dat" and segment "s1.avi" the candidate is
                                    // "C:\d\e1\s1.avi".
                                    if (meidaSegment != null && meidaSegment.Count() > 0)
                                    {
                                        foreach(string segment in meidaSegment)
                                        {
                                            string dir = Path.GetDirectoryName(fileFullName);
                                            string name = Path.GetFileNameWithoutExtension(fileFullName);
                                            string linkedDir = Path.Combine(dir, name);
                                            if (Directory.Exists(linkedDir))
                                            {
                                                string linkedFileName = Path.Combine(linkedDir, segment);
                                                // Segment names with no matching file on disk are
                                                // skipped quietly, so the result may hold fewer
                                                // entries than the module listed.
                                                if (File.Exists(linkedFileName))
                                                {
                                                    FileInfo linkedFi = new FileInfo(linkedFileName);
                                                    ret.Add(linkedFi);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Assembles the three PatData sections. PatientData and AdditionalData are filled from the
        /// patient, ExaminationData from the examination and the optional method. Organization and
        /// methodsAndPrograms may be null, and then their fields stay null or empty. The session id
        /// is copied as given.
        /// </summary>
        public static PatData GetPatDataFromExamination(IExamination examination, IOrganization organization = null, BusinessObjects.MethodsAndPrograms methodsAndPrograms = null,  string sessionId = "")
        {
            PatData patData = null;
            PatientData patientData = null;
            ExaminationData examinationData = null;
            AdditionalData additionalData = null;

            //! инициализация данных пациента
            IPatient patient = examination.Patient;
            if (patient != null)
            {
                string id        = patient.ObjectCode;
                string firstName = patient.FirstName;
                string lastName  = patient.LastName;
                string middlename = patient.MiddleName;
                string fullName  = patient.FullName;
                string gender = "";
                // An undefined gender stays an empty string; any other value is turned into its
                // localized enum caption rather than the raw enum name.
                if ( patient.Gender != Gender.Undefine )
                {
                    DevExpress.ExpressApp.Utils.EnumDescriptor ed = new DevExpress.ExpressApp.Utils.EnumDescriptor(typeof(Gender));
                    gender = ed.GetCaption(patient.Gender);
                }
                
                DateTime dob            = patient.Birthday;
                string address          = patient.Address;
                string phone            = patient.MainPhone;
                string age              = patient.Age;
                string document         = patient.IdentifyCardInfo;
                IIdentifyCardType docType = patient.IdentityCardType;
                // When an identity card type is set, the document text becomes the type's document
                // name followed by the number, e.g. "Passport 1234". Without a type only the raw
                // number is used.
                if (docType != null)
                {
                    string docName = patient.IdentityCardType.DocumentName;
                    string documentNum = patient.IdentifyCardInfo;
                    document = string.Format("{0} {1}", docName, documentNum);
                }
                string jobTitle         = patient.JobTitle;
                string placeOfEmployment= patient.PlaceOfEmployment;
                string diseaseHistoryID = patient.ID;
                string sentBy           = patient.SentBy;
                string diagnosis        = patient.Diagnosis;
                string patientOrg       = null;

                if (organization != null)
                    patientOrg = organization.OrganizationName;

                // The age format strings come from the global user settings, not from the patient,
                // so every PatData built in one session shares the same format.
                patientData = new PatientData(){
                          ID=id, FirstName=firstName,LastName=lastName,MiddleName=middlename,
                          FullName=fullName, Gender=gender, DOB=dob, Address=address, Phone=phone,
                          Document=document, Age=age, AgeFormat = Config.Data.UserSettings.AgeFormatPars.ToPatDataStr(),
                          AgeFormatEx = Config.Data.UserSettings.AgeFormatPars.GetAgeFormatEx(), JobTitle = jobTitle
                        };

                // The patient's ID property goes to DiseaseHistoryID, while PatientData.ID carries
                // the patient's ObjectCode.
                additionalData = new AdditionalData(){
                    Diagnosis               = diagnosis,
                    SentBy                  = sentBy,
                    DiseaseHistoryID        = diseaseHistoryID,
                    Organization            = patientOrg
                };

            }
            
            //! инициализация данных исследования
            {
                // путь к файлу
                string fileName = string.Empty;
                {
                    // id
                    string id = null;
                    // коды
                    uint surveyId = 0u, programId = 0u;
                    // описание исследования
                    string comment = string.Empty;
                    // название программы обработки
                    string methodName = string.Empty, methodDescription = string.Empty;
                    // вес, рост
                    string weight = string.Empty, height = string.Empty;
                    // дата начала исследования
                    DateTime timeStart;
                    // врач
                    string doctor = string.Empty;

                    // Комплекс
                    string device = string.Empty;

                    if (examination != null)
                    {
                        //! их заполнение
                        id = (examination as DCBaseObject).Oid.ToString();
                        // surveyId stays 0 when no methodic is assigned, and the comment stays
                        // empty when there are no notes.
                        if (examination.ExaminationMethodic != null)
                            surveyId = examination.ExaminationMethodic.Code;
                        if (examination.ExaminationNotes != null)
                            comment = examination.ExaminationNotes.Notes;

                        if (methodsAndPrograms != null)
                        {
                            if (methodsAndPrograms.Method != null)
                                methodName = methodsAndPrograms.Method.Name;
                            methodDescription = methodsAndPrograms.Description;
                        }
                        weight      = examination.Weight;
                        height      = examination.Height; 
                        
                        timeStart   = examination.TimeStart;
                        
                        device      = examination.Device;

                        examinationData = new ExaminationData()
                        {
                            ID = id, ExaminationId=surveyId, DeviceId=device, TimeStart=timeStart, Weight=weight, Height=height, Comment=comment,
                            MethodName=methodName, MethodDescription=methodDescription, SessionId=sessionId
                        };

                        // The doctor name is the login name of the examiner, and only when the
                        // examiner is a security user; otherwise it stays empty.
                        DevExpress.ExpressApp.Security.Strategy.SecuritySystemUserBase performer = examination.Examiner as DevExpress.ExpressApp.Security.Strategy.SecuritySystemUserBase;
                        if (performer != null)
                            doctor = performer.UserName;
                        
                        // When there was no patient, AdditionalData holds only the doctor.
                        if (additionalData != null)
                            additionalData.Doctor = doctor;
                        else
                            additionalData = new AdditionalData()
                            {
                                Doctor = doctor
                            };

                        //! заполнение пути к файлу
                        {
                            ExaminationFile file = examination.ExaminationFile;
                            if (file != null)
                                fileName = file.RealFileName;
                        }
                    }

                    // FileName stays empty when the examination has no file record.
                    patData = new PatData()
                    {
                        PatientData = patientData,
                        ExaminationData = examinationData,
                        AdditionalData = additionalData,
                        Program = "Data Studio",
                        FileName = fileName
                    };
                }
            }

            return patData;
        }
    }
}
