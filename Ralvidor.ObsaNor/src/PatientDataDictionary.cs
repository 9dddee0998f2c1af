/*
 * Stores patient and examination data as a flat list of code/value/name fields and serializes that
 * list as repeated Field elements. Every SetValue overload converts its key to a numeric code and
 * goes through UpdateValue. Lookups are linear and stop at the first match. A missing field reads
 * as an empty string, and parse helpers turn fields into a Guid or an examination ID. Static
 * helpers read and write the whole dictionary as an XML file and build sample dictionaries, one of
 * which is written to disk with a fixed GUID.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml.Serialization;
    using Ralvidor.CommonData;

    /// <summary>
    /// XmlInclude lets XmlSerializer accept a PatientInformation instance where this base type is
    /// declared.
    /// </summary>
    [XmlInclude(typeof(PatientInformation))]    
    public class PatientDataDictionary
	{
        /// <summary>
        /// Each entry is written as its own Field element directly under the root, with no wrapping
        /// list element.
        /// </summary>
        [XmlElement(ElementName = "Field")]
        public List<PatInfoField> PatInfoFields = new List<PatInfoField>();

        public PatientDataDictionary()
        {

        }

        /// <summary>
        /// Both enum overloads cast to the numeric code, so an entry set through one enum is found
        /// by any lookup that compares codes.
        /// </summary>
        public virtual void SetValue(PatInfoID ID, string Value, string Name = null)
        {
            this.SetValue((UInt32)ID, Value, Name);            
        }

        public virtual void SetValue(PatInfoIDEx ID, string Value, string Name = null)
        {
            this.SetValue((UInt32)ID, Value, Name);
        }

        public virtual void SetValue(UInt32 IDCode, string Value, string Name = null)
        {
            UpdateValue(IDCode, Value, Name, true);
        }

        /// <summary>
        /// Overwrites the first field with the same code, replacing both Value and Name. A call
        /// that leaves Name as null therefore clears an existing name. Later duplicates are never
        /// touched. When the code is absent, a new field is appended only if AddIfAbsent is true.
        /// </summary>
        public virtual void UpdateValue(UInt32 IDCode, string Value, string Name = null, bool AddIfAbsent = true)
        {
            foreach (PatInfoField pff in this.PatInfoFields)
            {
                if (pff.IDCode == IDCode)
                {
                    pff.Value = Value;
                    pff.Name = Name;
                    return;
                }
            }

            if (!AddIfAbsent)
            {
                return;
            }

            PatInfoField item = new PatInfoField(IDCode, Value, Name);
            this.PatInfoFields.Add(item);
        }

        /// <summary>
        /// Matches on the enum-typed ID property, while the numeric overload matches on IDCode.
        /// This is the only getter that tolerates a null list.
        /// </summary>
        public virtual string GetValue(PatInfoID ID)
        {
            if (this.PatInfoFields != null)
            {
                foreach (PatInfoField pff in this.PatInfoFields)
                {
                    if (pff.ID == ID)
                    {
                        return pff.Value;
                    }
                }
            }

            // A missing field and a field stored as empty both come back as "".
            return "";
        }

        public virtual string GetValue(PatInfoIDEx ID)
        {
            return this.GetValue((uint)ID);
        }

        public virtual string GetValue(UInt32 Code)
        {
            foreach (PatInfoField pff in this.PatInfoFields)
            {
                if (pff.IDCode == Code)
                {
                    return pff.Value;
                }
            }

            return "";
        }


        /// <summary>
        /// Returns the stored name, which may be null if the field was set with no name, or "" when
        /// no field matches.
        /// </summary>
        public virtual string GetName(PatInfoID ID)
        {
            foreach (PatInfoField pff in this.PatInfoFields)
            {
                if (pff.ID == ID)
                {
                    return pff.Name;
                }
            }

            return "";
        }       
        
        /// <summary>
        /// Returns Guid.Empty when the field is missing or does not parse as a GUID.
        /// </summary>
        public Guid GetGUID()
        {
            string sGuid = this.GetValue(PatInfoIDEx.Guid);
            if (!string.IsNullOrEmpty(sGuid))
            {
                Guid guid = Guid.Empty;
                if (Guid.TryParse(sGuid, out guid))
                {
                    return guid;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Fills all 16 bytes from CommonProc.GetRandom, builds a Guid from them and stores its
        /// string form. Because SetValue passes no name, any existing name on that field is
        /// cleared.
        /// </summary>
        public Guid CreateRandomGUID()
        {
            byte[] GuidBytes = new byte[16];

            for(int i=0; i < GuidBytes.Length; i++)
            {
                GuidBytes[i] = (byte)CommonProc.GetRandom(255);
            }

            Guid guidNew = new Guid(GuidBytes);
            this.SetValue(PatInfoIDEx.Guid, guidNew.ToString());
            return guidNew;
        }

        /// <summary>
        /// Converts the stored integer text to the enum without checking that the number is a
        /// defined member. Missing or non-numeric text yields Unknown.
        /// </summary>
        public ExaminationMethodId GetExaminationID()
        {
            string sExamID = this.GetValue(PatInfoIDEx.ExaminationID);
            if (!string.IsNullOrEmpty(sExamID))
            {
                int iExamID = 0;
                if (int.TryParse(sExamID, out iExamID))
                {
                    return (ExaminationMethodId)iExamID;
                }
            }
            return ExaminationMethodId.Unknown;
        }

        /// <summary>
        /// A new Guid is built from the same literal on each access, so every call yields an equal
        /// value.
        /// </summary>
        public static Guid TestGUID
        {
            get
            {
                return new Guid("1ed21a1a-1a1a-4a1a-421a-1a1a2a1a1a1a");
            }
        }

        /// <summary>
        /// Builds a dictionary from clones of PatInfo's fields, then overwrites or adds the
        /// examination ID, device ID, optional file field, the fixed test GUID and the current
        /// local date and time, and writes it to PatDataFileName. Returns Write's result.
        /// </summary>
        public static bool GenerateTestPatDataDictionaryFile(ExaminationMethodId ExamID, PatientInformation PatInfo, 
                                                             string PatDataFileName, string GARLARAFileName, string DeviceID)
        {
            PatientDataDictionary patdata = new PatientDataDictionary();

            if (PatInfo != null)
            {
                foreach (PatInfoField pff in PatInfo.PatInfoFields)
                {
                    // Cloning keeps the later SetValue calls from altering the caller's
                    // PatientInformation fields.
                    patdata.PatInfoFields.Add(pff.Clone() as PatInfoField);
                }
            }                

            patdata.SetValue(PatInfoIDEx.ExaminationID, ((int)ExamID).ToString(), "ExaminationID");
            patdata.SetValue(PatInfoIDEx.DeviceID, DeviceID, "DeviceID");

            if (!string.IsNullOrEmpty(GARLARAFileName))
            {
                patdata.SetValue(PatInfoID.MDFXCB_FILE, GARLARAFileName);
            }

            Guid guid = TestGUID;

            patdata.SetValue(PatInfoIDEx.Guid, guid.ToString(), "ExamGUID");

            DateTime dtNow = DateTime.Now;

            // Date and time are stored in the same dd.MM.yyyy and HH:mm:ss patterns that the test
            // dictionary and the parsers in PatientInformation use.
            patdata.SetValue(PatInfoID.ExpDate, dtNow.ToString("dd.MM.yyyy"));
            patdata.SetValue(PatInfoID.ExpTime, dtNow.ToString("HH:mm:ss"));

            return Write(PatDataFileName, patdata);
        }

        /// <summary>
        /// Any failure, such as a missing file or malformed XML, is logged to the console and
        /// returns null, so callers must check for null.
        /// </summary>
        public static PatientDataDictionary Read(string FullFileName)
        {
            PatientDataDictionary patdata = null;
            try
            {
                using (FileStream myFileStream = new FileStream(FullFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSerializer mySerializer = new XmlSerializer(typeof(PatientDataDictionary));
                    patdata = (PatientDataDictionary)(mySerializer.Deserialize(myFileStream));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error reading patient data " + ex.Message);
            }
            return patdata;
        }

        /// <summary>
        /// Returns false for a null dictionary or on any exception, which is logged.
        /// FileMode.Create replaces an existing file.
        /// </summary>
        public static bool Write(string FullFileName, PatientDataDictionary patdata)
        {
            if (patdata == null)
            {
                return false;
            }

            try
            {
                using (FileStream myFileStream = new FileStream(FullFileName, FileMode.Create))
                {
                    XmlSerializer mySerializer = new XmlSerializer(typeof(PatientDataDictionary));
                    mySerializer.Serialize(myFileStream, patdata);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error writing patient data " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// These three builders return empty dictionaries.
        /// </summary>
        public static PatientDataDictionary GenerateTestPatDataDictionary()
		{
            PatientDataDictionary patdata =  new PatientDataDictionary();                        
            return patdata;
        }

        public static PatientDataDictionary GenerateTestBFBDictionary()
        {
            PatientDataDictionary patdata = new PatientDataDictionary();
            return patdata;
        }

        public static PatientDataDictionary GenerateTestAmbulatoryDictionary()
        {
            PatientDataDictionary patdata = new PatientDataDictionary();
            return patdata;
        }

        /// <summary>
        /// Fills a fixed set of literal values, including a birth date with its matching format
        /// field, which PatientInformation.GetValidDateFormat and GetDate then read.
        /// </summary>
        public static PatientDataDictionary GenerateTestCardioDomDictionary()
        {
            PatientDataDictionary patdata = new PatientDataDictionary();           

            patdata.SetValue(PatInfoID.FName,    "TEST_PATIENT_NAME");
            patdata.SetValue(PatInfoID.Sex,      "TEST_PATIENT_GENDER");
            // Written in the invariant culture so it matches the dd.MM.yyyy format declared
            // on the next line.
            patdata.SetValue(PatInfoID.BirthDate, new DateTime(1950, 01, 01).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
            patdata.SetValue(PatInfoIDEx.BirthDateFormat, @"dd.MM.yyyy");

            patdata.SetValue(PatInfoIDEx.Organization, "TEST_ORGANIZATION");            
            patdata.SetValue(PatInfoIDEx.DoctorName, "TEST_DOCTOR_NAME");                        

            patdata.SetValue(PatInfoIDEx.ConclusionDOC, @"D:\DocumentServer\Output\ResultConclusionDOC.rtf");	// Answer path for Conclusion		CEP_CONCLUSION2		Web_Server_Conclusion
            patdata.SetValue(PatInfoIDEx.ConclusionPDF, @"D:\DocumentServer\Output\ResultConclusionPDF.pdf");	// Answer path for Conclusion Image CEP_CONCLUSION_IMAGE	Web_Server_Conclusion_Image

            patdata.SetValue(PatInfoIDEx.DoctorStampFile, @"D:\DocumentServer\Input\DoctorStampPhoto.bmp");		// Path for Doctor Stamp		CEP_DOCTORSTAMP_BMP		PhotoServer_Path_Doctors_Stamp
            patdata.SetValue(PatInfoIDEx.DoctorSignFile, @"D:\DocumentServer\Input\DoctorSignPhoto.bmp");		// Path for Doctor Signature	CEP_DOCTORSIGN_BMP		PhotoServer_Path_Signature

            patdata.SetValue(PatInfoIDEx.DoctorSignFile, @"D:\DocumentServer\Input\DoctorSignPhoto.bmp");

            return patdata;
        }

    }
}
