/*
 * Moves patient data between the host and an external EEG program in both directions.
 * GetPatientInfo reads a binary examination file: it checks a two-byte signature, picks a text
 * code page from a flag word, follows a stored offset to eleven fixed-width text fields and
 * returns them as Field elements under a PatientInfo XML root, adding a neighbouring .doc file if
 * one exists. The two WriteEEGStudioPatDataFile overloads write the same 28-line text layout in
 * code page 1251, one value per line, from either a PatData or a PatientData object.
 * GetPatInfoName supplies the localized labels for the Field elements. WinEEGModule calls
 * GetPatientInfo for its GetPatientInfo verb and calls the PatData overload before starting a new
 * examination.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Text;
using System.Linq;
using Nostrum.XDynamicModule;

namespace Plugin.WinEEG.Win
{
    /// <summary>
    /// Holds no state, and every method opens and closes its own file, so the methods can be called
    /// in any order.
    /// </summary>
    public static class PatientDataExtractor
    {
        /// <summary>
        /// Field identifiers used as the ID attribute of each Field element. XAttribute stores the
        /// member's name, such as "ExamDate", not its number. Members count up from Unknown = 0 in
        /// declaration order. GetPatInfoName gives Unknown, Reserved and Reserved2 an empty label.
        /// </summary>
        public enum PatInfoIDs
        {
            Unknown = 0,
            Name,
            DOB,
            Gender,
            Code,
            Address,
            Phone,
            Job,
            Passport,
            Direction,
            DeceaseHistory,
            Profession,
            Reserved,
            ExamName,
            ExamDate,
            ExamTime,
            Age,
            Diagnose,
            PrimDiagnose,
            Comment,
            Doctor,
            Height,
            Weight,
            Coeff,
            Edist,
            SPressure,
            DPressure,
            Blood,
            Reserved2
        };

        /// <summary>
        /// Extracts patient info. from EEG file
        /// </summary>
        public static XElement GetPatientInfo(string FileName)
        {
            // Root element that collects one Field child per decoded block, plus an optional
            // ConclusionFile field.
            XElement result = new XElement("PatientInfo");
            // Declared outside the try so the finally block can close the stream even when a
            // signature check throws.
            FileStream fileStream = null;

            try
            {
                // FileShare.ReadWrite lets other processes keep reading and writing the file while
                // it is open here.
                fileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                byte[] Buff = new byte[2];

                // The first two bytes, read as an Int16 by BitConverter (little-endian on
                // Windows), form the signature. Any value outside the three accepted ones is
                // rejected before any later offset is trusted.
                fileStream.Read(Buff, 0, 2);
                Int16 Flags = BitConverter.ToInt16(Buff, 0);

                // Both format checks throw a plain Exception whose message is the text
                // ExaminationImportWrongFileType. The finally block still closes the stream.
                if (Flags != 3854 && Flags != 772 && Flags != 1027)
                    throw new Exception("ExaminationImportWrongFileType");

                // The word at offset 62 holds flags, and only bit 0x100 is used.
                fileStream.Seek(62, SeekOrigin.Begin);
                fileStream.Read(Buff, 0, 2);

                Flags = BitConverter.ToInt16(Buff, 0);

                // If bit 0x100 is set, Windows-1251 is used, otherwise DOS code page 866. For
                // example, a flag word of 0x0101 gives windows-1251 and 0x0001 gives cp866.
                string codePage = ((Flags & 256) == 256) ? "windows-1251" : "cp866";
                Encoding encoding = Encoding.GetEncoding(codePage);

                // Offset 20 holds a four-byte Int32 that gives the position of the field block.
                fileStream.Seek(20, SeekOrigin.Begin);

                Buff = new byte[4];
                fileStream.Read(Buff, 0, 4);

                Int32 StopPosition = BitConverter.ToInt32(Buff, 0);

                // Positions below 128 are rejected as the wrong file type. For a valid position,
                // reading starts 4 bytes past it, so a value of 128 starts at byte 132.
                if (StopPosition < 128)
                    throw new Exception("ExaminationImportWrongFileType");

                // After this seek, the blocks are read back to back with no further seeks.
                fileStream.Seek(StopPosition + 4, SeekOrigin.Begin);

                // Runs parallel to PacketsLength: entry i names the field decoded from the i-th
                // block, so both arrays must keep 11 entries in the same order. The first block is
                // tagged Unknown and gets an empty Name attribute.
                PatInfoIDs[] PatInfoList = {PatInfoIDs.Unknown,
                                                PatInfoIDs.ExamName,
                                                PatInfoIDs.ExamDate,
                                                PatInfoIDs.ExamTime,
                                                PatInfoIDs.Name,
                                                PatInfoIDs.DOB,
                                                PatInfoIDs.Gender,
                                                PatInfoIDs.Address,
                                                PatInfoIDs.Code,
                                                PatInfoIDs.Diagnose,
                                                PatInfoIDs.DeceaseHistory};

                // Byte widths of the consecutive blocks, 310 bytes in total. With a stored
                // position of 128, the blocks cover bytes 132 to 441.
                int[] PacketsLength = {12, 52, 12, 10, 52, 12, 2, 52, 32, 52, 22};

                for (int i = 0; i < PacketsLength.Length; i++)
                {
                    Int32 Length = PacketsLength[i];
                    // A fresh zeroed buffer is made for each block. If the file ends early, the
                    // unread bytes stay zero, and the trimming below turns them into an empty or
                    // shorter value.
                    Buff = new byte[Length];
                    fileStream.Read(Buff, 0, (Int32)Length);

                    // Padding spaces and NULs are dropped from both ends first.
                    string str = encoding.GetString(Buff).Trim(' ', '\0');

                    // An embedded NUL ends the value and anything after it is discarded, so
                    // "ABC\0xyz" becomes "ABC".
                    if (str.Contains('\0'))
                        str = str.Substring(0, str.IndexOf('\0'));

                    // One Field per block, in file order: ID is the enum name, Name is the
                    // localized label and Value is the decoded text.
                    XElement node = new XElement("Field",
                                                    new XAttribute("ID", PatInfoList[i]),
                                                    new XAttribute("Name", GetPatInfoName(PatInfoList[i])),
                                                    new XAttribute("Value", str));
                    result.Add(node);

                }

                // A file with the same base name and a .doc extension in the same folder is
                // reported as an extra field; for example, dir\exam1.eeg gives dir\exam1.doc.
                var fileName = System.IO.Path.GetFileNameWithoutExtension(FileName);
                var fileDirectory = System.IO.Path.GetDirectoryName(FileName);

                var conclusionFileFullName = string.Format(@"{0}.doc", fileName);

                var conclusionFileFullPath = System.IO.Path.Combine(fileDirectory, conclusionFileFullName);
                if (File.Exists(conclusionFileFullPath))
                {
                    // ID is the literal "ConclusionFile" rather than a PatInfoIDs member, and
                    // Value holds the full path, not the file's contents.
                    XElement node = new XElement("Field",
                                        new XAttribute("ID", "ConclusionFile"),
                                        new XAttribute("Name", Strings.PatInfo_ConclusionFile),
                                        new XAttribute("Value", conclusionFileFullPath));
                    result.Add(node);
                }
            }
            finally
            {
                // fileStream is null only if the constructor itself threw, for example for a
                // missing file, and that exception then propagates unchanged.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Converts PatData to PatData.dat file
        /// </summary>
        public static void WriteEEGStudioPatDataFile(PatData patData, string filePatData, string fileName)
        {
            // Declared outside the try so the finally block can close it. It is assigned only
            // after all values are gathered.
            StreamWriter streamWriter = null;

            try
            {
                // These defaults are used when a whole section of patData is null. Among the
                // numeric values only growth and weight are ever overwritten, and examName,
                // reserved1 and reserved2 always stay empty.
                string fullName = string.Empty;
                string dateOfBirth = string.Empty;
                string sex = string.Empty;
                string age = string.Empty;
                string id = string.Empty;
                string address = string.Empty;
                string phone = string.Empty;
                string profession = string.Empty;
                string passport = string.Empty;
                string direction = string.Empty;
                string decease = string.Empty;
                string reserved1 = string.Empty;
                string examName = string.Empty;
                string examDate = string.Empty;
                string examTime = string.Empty;
                string diagnoza = string.Empty;
                string reserved2 = string.Empty;
                string doctor = string.Empty;
                string growth = @"0";
                string weight = @"0";
                string coef = @"1";
                string edist = @"0";
                string samplingFreq = @"0";
                string sPressure = @"0";
                string dPressure = @"0";

                // Each of the three sections is optional and copied only when present. A null
                // patData throws here and surfaces as "PatData Error" before the output file is
                // touched.
                var patientData = patData.PatientData;
                if (patientData != null)
                {
                    fullName = patientData.FullName;
                    // The pattern dd.MM.yyyy turns 5 March 1980 into 05.03.1980; the dots are
                    // literal characters.
                    dateOfBirth = string.Format(@"{0:dd.MM.yyyy}", patientData.DOB);
                    sex = patientData.Gender;
                    id = patientData.ID;
                    address = patientData.Address;
                    phone = patientData.Phone;
                    profession = patientData.JobTitle;
                    passport = patientData.Document;
                    age = patientData.Age;
                }

                var examData = patData.ExaminationData;
                if (examData != null)
                {
                    growth = examData.Height;
                    weight = examData.Weight;

                    examDate = string.Format(@"{0:dd.MM.yyyy}", examData.TimeStart);
                    // The ':' in this pattern is the current culture's time separator, so a
                    // culture with a different separator changes this line.
                    examTime = string.Format(@"{0:HH:mm:ss}", examData.TimeStart);
                }

                var additionalData = patData.AdditionalData;
                if (additionalData != null)
                {
                    direction = additionalData.SentBy;
                    decease = additionalData.DiseaseHistoryID;
                    diagnoza = additionalData.Diagnosis;
                    doctor = additionalData.Doctor;
                }

                // The writer is opened only after every value is gathered. append=false replaces
                // any earlier file, and code page 1251 fixes the byte encoding of the text.
                streamWriter = new StreamWriter(filePatData, false, Encoding.GetEncoding(1251));

                // The line order is the file's layout and matches the PatientData overload line
                // for line: 28 lines, with the file name first, reserved2 before the exam date and
                // time, and age after them. Reordering moves every later value to a different
                // line.
                streamWriter.WriteLine(fileName);
                streamWriter.WriteLine(fullName);
                streamWriter.WriteLine(dateOfBirth);
                streamWriter.WriteLine(sex);
                streamWriter.WriteLine(id);
                streamWriter.WriteLine(address);
                streamWriter.WriteLine(phone);
                streamWriter.WriteLine(profession);
                streamWriter.WriteLine(passport);
                streamWriter.WriteLine(direction);
                streamWriter.WriteLine(decease);
                streamWriter.WriteLine(reserved1);
                streamWriter.WriteLine(examName);
                streamWriter.WriteLine(reserved2);
                streamWriter.WriteLine(examDate);
                streamWriter.WriteLine(examTime);
                streamWriter.WriteLine(age);
                streamWriter.WriteLine(diagnoza);
                streamWriter.WriteLine(@"");//primDiagnoza
                streamWriter.WriteLine(@"");//comment
                streamWriter.WriteLine(doctor);
                streamWriter.WriteLine(growth);
                streamWriter.WriteLine(weight);
                streamWriter.WriteLine(coef);
                streamWriter.WriteLine(edist);
                streamWriter.WriteLine(samplingFreq);
                streamWriter.WriteLine(sPressure);
                streamWriter.WriteLine(dPressure);
            }
            catch (Exception exc)
            {
                // Any failure while gathering or writing is replaced by a plain exception with
                // this message and no inner exception.
                throw new Exception("PatData Error");
            }
            finally
            {
                // Closing flushes the buffered text and runs whether or not writing succeeded.
                if (streamWriter != null)
                {
                    streamWriter.Close();
                    streamWriter = null;
                }
            }
        }


        /// <summary>
        /// Writes the same 28-line layout from a PatientData alone. Name, birth date, gender,
        /// address, phone, document and exam date and time come from it, the age is computed, and
        /// every other line is empty or a fixed default. The file is created before any value is
        /// read, so a null patientData fails after truncation and leaves only the file-name line.
        /// </summary>
        public static void WriteEEGStudioPatDataFile(PatientData patientData, string filePatData, string fileName)
        {
            StreamWriter streamWriter = null;

            try
            {
                streamWriter = new StreamWriter(filePatData, false, Encoding.GetEncoding(1251));

                streamWriter.WriteLine(fileName);
                streamWriter.WriteLine(patientData.FullName);
                streamWriter.WriteLine(string.Format(@"{0:dd.MM.yyyy}", patientData.DOB));
                streamWriter.WriteLine(patientData.Gender);
                streamWriter.WriteLine(@"");//id
                streamWriter.WriteLine(patientData.Address);
                streamWriter.WriteLine(patientData.Phone);
                streamWriter.WriteLine(@"");//Profession
                streamWriter.WriteLine(patientData.Document);
                streamWriter.WriteLine(@"");//direction
                streamWriter.WriteLine(@"");//decease
                streamWriter.WriteLine(@"");//reserved
                streamWriter.WriteLine(@"");//examName
                streamWriter.WriteLine(@"");//reserved2
                streamWriter.WriteLine(string.Format(@"{0:dd.MM.yyyy}", patientData.TimeStart));
                streamWriter.WriteLine(string.Format(@"{0:HH:mm:ss}", patientData.TimeStart));
                // Age is counted in whole years up to the examination date, one less when the
                // birthday has not yet come by then.
                DateTime examDay = patientData.TimeStart;
                // Example: birth on 20.08.1990 and exam on 19.08.2020 give 2020 - 1990 = 30. Day
                // 19 comes before 20 in the same month, so 29 is written. A 29 February birthday
                // counts as not yet reached on 28 February.
                int ageYears = examDay.Year - patientData.DOB.Year;
                if (examDay.Month < patientData.DOB.Month ||
                    (examDay.Month == patientData.DOB.Month && examDay.Day < patientData.DOB.Day))
                    ageYears--;
                streamWriter.WriteLine(ageYears);//age

                streamWriter.WriteLine(@"");//диагнозText
                streamWriter.WriteLine(@"");//primDiagnoza
                streamWriter.WriteLine(@"");//comment
                streamWriter.WriteLine(@"");//doctor

                streamWriter.WriteLine(@"0"); //growth
                streamWriter.WriteLine(@"0"); //weight
                streamWriter.WriteLine(@"1"); //coef
                streamWriter.WriteLine(@"0"); //edist
                streamWriter.WriteLine(@"0"); //samplingFreq
                streamWriter.WriteLine(@"0"); //sPressure
                streamWriter.WriteLine(@"0"); //dPressure
            }
            catch
            {
                // Every exception is replaced by this message, and the finally block still closes
                // the file.
                throw new Exception("PatData Error");
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                    streamWriter = null;
                }
            }
        }

        /// <summary>
        /// Maps a field ID to its localized label from the Strings resources. IDs without a case
        /// (Unknown, Reserved and Reserved2) return an empty string.
        /// </summary>
        private static string GetPatInfoName(PatInfoIDs PatInfoId)
        {
            string result = string.Empty;
            switch (PatInfoId)
            {
                case PatInfoIDs.Name: result = Strings.PatInfo_Name_Name; break;
                case PatInfoIDs.DOB: result = Strings.PatInfo_DOB_Name; break;
                case PatInfoIDs.Gender: result = Strings.PatInfo_Gender_Name; break;
                case PatInfoIDs.Code: result = Strings.PatInfo_Code_Name; break;
                case PatInfoIDs.Address: result = Strings.PatInfo_Address_Name; break;
                case PatInfoIDs.Phone: result = Strings.PatInfo_Phone_Name; break;
                case PatInfoIDs.Job: result = Strings.PatInfo_Job_Name; break;
                case PatInfoIDs.Passport: result = Strings.PatInfo_Passport_Name; break;
                case PatInfoIDs.Direction: result = Strings.PatInfo_Direction_Name; break;
                case PatInfoIDs.DeceaseHistory: result = Strings.PatInfo_DeceaseHistory_Name; break;
                case PatInfoIDs.Profession: result = Strings.PatInfo_Profession_Name; break;
                case PatInfoIDs.ExamName: result = Strings.PatInfo_ExamName_Name; break;
                case PatInfoIDs.ExamDate: result = Strings.PatInfo_ExamDate_Name; break;
                case PatInfoIDs.ExamTime: result = Strings.PatInfo_ExamTime_Name; break;
                case PatInfoIDs.Age: result = Strings.PatInfo_Age_Name; break;


                case PatInfoIDs.Diagnose: result = Strings.PatInfo_Diagnose_Name; break;
                case PatInfoIDs.PrimDiagnose: result = Strings.PatInfo_PrimDiagnose_Name; break;
                case PatInfoIDs.Comment: result = Strings.PatInfo_Comment_Name; break;
                case PatInfoIDs.Doctor: result = Strings.PatInfo_Doctor_Name; break;
                case PatInfoIDs.Height: result = Strings.PatInfo_Height; break;
                case PatInfoIDs.Weight: result = Strings.PatInfo_Weight; break;
                case PatInfoIDs.Coeff: result = Strings.PatInfo_Coeff; break;
                case PatInfoIDs.Edist: result = Strings.PatInfo_Edist; break;
                case PatInfoIDs.SPressure: result = Strings.PatInfo_SPressure; break;
                case PatInfoIDs.DPressure: result = Strings.PatInfo_DPressure; break;
                case PatInfoIDs.Blood: result = Strings.PatInfo_Blood; break;
            }
            return result;
        }
    }
}
