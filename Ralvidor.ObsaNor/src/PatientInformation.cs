/*
 * Adds file loading, date handling, age calculation, merging and deep copying on top of the field
 * dictionary, and defines the field type itself. Dates are parsed from stored strings through a
 * chain of formats. DateTime.MinValue means "could not parse", and the age and exam date/time
 * methods check for it. PatInfoField keeps a defined enum ID and a raw numeric code in step, so
 * codes outside the enum also survive XML through a separate Code attribute.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;
    using Ralvidor.CommonData;
    using System.Globalization;


    /// <summary>
    /// Marked Serializable for binary or runtime serializers; XML layout comes from the inherited
    /// Field list.
    /// </summary>
    [Serializable]
    public class PatientInformation : PatientDataDictionary, ICloneable
    {
        public PatientInformation()
        {
        }

        /// <summary>
        /// Always returns a non-null object, which stays empty if the file could not be read. The
        /// same field objects that Read produced are placed into the new list.
        /// </summary>
        private static PatientInformation ReadPatDataXML(string PatDataFileName)
        {
            PatientInformation pi = new PatientInformation();
            PatientDataDictionary patdata = new PatientDataDictionary();

            try
            {
                // Read handles its own exceptions and signals failure with null, so the catch
                // below covers only failures outside Read.
                patdata = PatientDataDictionary.Read(PatDataFileName);
                if (patdata != null)
                {
                    foreach (PatInfoField pff in patdata.PatInfoFields)
                    {
                        pi.PatInfoFields.Add(pff);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error reading Patient data " + ex.Message);
            }

            return pi;
        }

        /// <summary>
        /// Returns null when the name is empty or the file does not exist. Deletion, when
        /// requested, runs after reading, and a delete failure is only logged.
        /// </summary>
        public static PatientInformation LoadPatientData(string PatDataFileName, bool KillPatDataSourceFile)
        {
            PatientInformation patdat = null;
            
            if (!string.IsNullOrEmpty(PatDataFileName) && File.Exists(PatDataFileName))
            {
                patdat = ReadPatDataXML(PatDataFileName);
            }

            if (KillPatDataSourceFile && File.Exists(PatDataFileName))
            {
                try
                {
                    File.Delete(PatDataFileName);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error deleting patient data file " + ex.ToString());
                }
            }

            return patdat;
        }

        /// <summary>
        /// Accepts the stored birth-date format only if, ignoring case, it contains "yy", "dd" and
        /// "mm". "dd.MM.yyyy" passes; "MM/yy" does not. The original casing is returned because
        /// format letters are case-sensitive.
        /// </summary>
        public string GetValidDateFormat()
        {
            string sDateFormat = this.GetValue(PatInfoIDEx.BirthDateFormat);

            if (!string.IsNullOrWhiteSpace(sDateFormat))
            {
                string sLowCaseFormat = sDateFormat.ToLower();

                if (sLowCaseFormat.Contains("yy") && sLowCaseFormat.Contains("dd") && sLowCaseFormat.Contains("mm"))
                {
                    return sDateFormat;
                }
            }

            return null;
        }

        /// <summary>
        /// Tries formats in order and stops at the first success. It starts with the stored format,
        /// or the CommonProc pattern when none is valid, then tries "dd.MM.yy" with the invariant
        /// culture, and finally DateTime.TryParse with the current culture. When every attempt
        /// fails, the out parameters leave dt at DateTime.MinValue.
        /// </summary>
        public DateTime GetDate(string DateStr)
        {
            string sFormat = this.GetValidDateFormat();
            bool fOk = false;
            DateTime dt = DateTime.MinValue;

            if (sFormat != null)
            {
                // Date format was specified by user, try this the first
                if (DateTime.TryParseExact(DateStr, sFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    fOk = true;
            }
            else
            {
                // CommonProc.ParseDateTimeInvariant reports failure as DateTime.MinValue, which is
                // why the result is compared against it.
                sFormat = "dd?MM?yyyy";
                DateTime dt2 = CommonProc.ParseDateTimeInvariant(DateStr, sFormat);
                if (dt2 != DateTime.MinValue)
                {
                    dt = dt2;
                    fOk = true;
                }
            }

            if (!fOk)
            {
                // This two-digit-year attempt runs after the stored or default format fails. For
                // example, "01.01.50" resolves through the invariant calendar's two-digit-year
                // rule.
                if (DateTime.TryParseExact(DateStr, sFormat = "dd.MM.yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    fOk = true;
                }
            }

            if (!fOk)
            {                
                DateTime.TryParse(DateStr, out dt);                
            }
            
            return dt;
        }

        public DateTime GetBirthDate_DateTime()
        {
            string Bday = this.GetValue(PatInfoID.BirthDate);
            return GetDate(Bday);
        }

        /// <summary>
        /// An unparseable or missing birth date formats as DateTime.MinValue's date, 01.01.0001.
        /// </summary>
        public string GetBirthDate_DateTimeString()
        {
            DateTime dt = GetBirthDate_DateTime();
            return dt.ToString("dd.MM.yyyy");
        }

        public DateTime GetExamDate_DateTime()
        {
            string ExamDate = this.GetValue(PatInfoID.ExpDate);
            return GetDate(ExamDate);
        }

        public string GetExamDate_DateTimeString()
        {
            DateTime dt = GetExamDate_DateTime();
            return dt.ToString("dd.MM.yyyy");
        }

        /// <summary>
        /// Tries a two-digit-hour pattern and then a one-digit-hour pattern. Returns MinValue when
        /// the field is empty or neither pattern parses.
        /// </summary>
        public DateTime GetExamTime_DateTime()
        {
            string ExamTime = this.GetValue(PatInfoID.ExpTime);

            DateTime dt = DateTime.MinValue;

            if (!string.IsNullOrEmpty(ExamTime))
            {
                dt = CommonProc.ParseDateTimeInvariant(ExamTime, "HH?mm?ss");
                if (dt == DateTime.MinValue)
                {
                    dt = CommonProc.ParseDateTimeInvariant(ExamTime, "H?mm?ss");
                }
            }
            return dt;
        }

        public string GetExamTime_DateTimeString()
        {
            DateTime dt = GetExamTime_DateTime();
            return dt.ToString("HH:mm:ss");
        }

        /// <summary>
        /// When the time parses, it is combined with the date through CommonProc.MergeDateTime.
        /// Otherwise the date alone is returned, which may itself be MinValue.
        /// </summary>
        public DateTime GetExamDateTime(bool SecondsEnabled = true)
        {
            DateTime dtExamDate = this.GetExamDate_DateTime();
            DateTime dtExamTime = this.GetExamTime_DateTime();

            DateTime dtExam = dtExamDate;

            if (dtExamTime != DateTime.MinValue)
            {
                dtExam = CommonProc.MergeDateTime(dtExamDate, dtExamTime, SecondsEnabled);
            }
            return dtExam;
        }

        /// <summary>
        /// Measures from the exam date, or from StartDateTime when the exam date does not parse.
        /// Returns null when the birth date is missing or unparseable, or falls after the reference
        /// date.
        /// </summary>
        public DateDiff GetPatientAge(DateTime StartDateTime)
        {
            DateTime dtBirthdate = this.GetBirthDate_DateTime();
            if (dtBirthdate != DateTime.MinValue)
            {
                DateTime dtExam = this.GetExamDate_DateTime();
                if (dtExam == DateTime.MinValue)
                {
                    dtExam = StartDateTime;
                }

                if (dtBirthdate <= dtExam)
                {
                    // The later date is passed first and the birth date second.
                    DateDiff dts = new DateDiff(dtExam, dtBirthdate);
                    return dts;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the session's start time, falling back to the current local time when there is no
        /// session or its start is MinValue.
        /// </summary>
        public DateDiff GetPatientAge(Session session)
        {
            DateTime patexamstart = session != null ? session.Info.GetStartDateTime() : DateTime.MinValue;
            if (patexamstart == DateTime.MinValue)
            {
                patexamstart = DateTime.Now;
            }
            return GetPatientAge(patexamstart);
        }

        /// <summary>
        /// Copies every field of info into this object except Organization and the two Conclusion
        /// paths, so those three keep their local values. Matching codes are overwritten, including
        /// Name, and new codes are appended. Fields present only here are left as they are. info
        /// must not be null.
        /// </summary>
        public void Synchronize(PatientInformation info)
        {
            foreach (PatInfoField pff in info.PatInfoFields)
            {
                if (pff.IDCode != (UInt32)PatInfoIDEx.Organization &&
                    pff.IDCode != (UInt32)PatInfoIDEx.ConclusionPDF &&
                    pff.IDCode != (UInt32)PatInfoIDEx.ConclusionDOC)
                {
                    this.UpdateValue(pff.IDCode, pff.Value, pff.Name, true);
                }
            }
        }

        /// <summary>
        /// MemberwiseClone alone would share the field list, so a new list of cloned fields is
        /// built below. Changing a field on the copy then does not affect the source.
        /// </summary>
        public object Clone()
        {
            PatientInformation PatInfo = (PatientInformation)this.MemberwiseClone();
            PatInfo.PatInfoFields = new List<PatInfoField>();

            foreach (PatInfoField pff in this.PatInfoFields)
            {
                PatInfo.PatInfoFields.Add((PatInfoField)pff.Clone());
            }

            return PatInfo;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (PatInfoField pff in this.PatInfoFields)
            {
                sb.Append("ID ");
                sb.Append(pff.ID);
                sb.Append(" (" + pff.IDCode.ToString() + ")");                

                if (!string.IsNullOrEmpty(pff.Name))
                {
                    sb.Append(" Name=");
                    sb.Append(pff.Name);
                }

                if (!string.IsNullOrEmpty(pff.Value))
                {
                    sb.Append(" Value=");
                    sb.Append(pff.Value);
                }
                else
                {
                    sb.Append(" no value");
                }


                sb.AppendLine("");
            }

            return sb.ToString();
        }

        public byte[] ToBinary()
        {
            byte[] newbytes = new byte[64];

            for (int i = 0; i < 64; i++)
            {
                newbytes[i] = 0xAA;
            }

            return newbytes;
        }
    }

    /// <summary>
    /// Holds one entry in two linked forms: ID, the enum view, and IDCode, the raw numeric code.
    /// Either setter updates both.
    /// </summary>
    [Serializable]
    public class PatInfoField : ICloneable
    {
        private PatInfoID id;
        private UInt32 idcode;

        /// <summary>
        /// Setting ID always sets the code to the enum's numeric value.
        /// </summary>
        [XmlAttribute(AttributeName = "ID")]
        public PatInfoID ID
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
                idcode = (UInt32)value;
            }
        }

        [XmlIgnore]
        public UInt32 IDCode
        {
            get
            {
                return idcode;
            }

            // A code that is not a defined PatInfoID member still keeps its numeric value, but ID
            // becomes 0.
            set
            {
                idcode = value;
                if (Enum.IsDefined(typeof(PatInfoID), value))
                {
                    id = (PatInfoID)value;
                }
                else
                {
                    id = 0;
                }
            }
        }

        /// <summary>
        /// Serialized as the Code attribute only for codes outside PatInfoID; for defined codes it
        /// returns null and XmlSerializer omits it. When the attribute is read back as valid
        /// numeric text, it sets IDCode and therefore ID. Empty or non-numeric text is ignored.
        /// </summary>
        [XmlAttribute(AttributeName = "Code")]
        public string _IDCode
        {
            get
            {
                if (Enum.IsDefined(typeof(PatInfoID), idcode))
                {
                    return null;
                }

                return idcode.ToString();
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                UInt32 icode;

                if (UInt32.TryParse(value, out icode))
                {
                    this.IDCode = icode;
                }
            }
        }

        private string _name = "";
        private string _Value = "";       

        private PatInfoField()
        {
        }

        /// <summary>
        /// Name and Value are written straight to the backing fields. A null Name replaces the ""
        /// default with null.
        /// </summary>
        public PatInfoField(PatInfoID ID, string Value, string Name = null)
        {
            this.ID = ID;            
            this._name = Name;
            this._Value = Value;
        }

        public PatInfoField(UInt32 IDCode, string Value, string Name = null)
        {
            this.IDCode = IDCode;
            this._name = Name;
            this._Value = Value;
        }

        [XmlAttribute(AttributeName = "Name")]
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }

        [XmlAttribute(AttributeName = "Value")]
        public string Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
            }
        }

        /// <summary>
        /// A shallow copy is enough here because every member is a value type or an immutable
        /// string.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(id);
            sb.Append(" ");
            sb.Append(idcode);
            sb.Append(" ");

            if (!string.IsNullOrEmpty(this.Name))
            {
                sb.Append(this.Name);
                sb.Append(" ");
            }

            if (!string.IsNullOrEmpty(this.Value))
            {
                sb.Append(this.Value);
            }

            return sb.ToString();
        }
    }
}
