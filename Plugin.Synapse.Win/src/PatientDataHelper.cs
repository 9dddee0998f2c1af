/*
 * Reads patient and examination details from a binary file that starts with the signature "MDFF"
 * into an XML element, and writes patient details to a fixed-line text file. GetPatientInfo walks
 * the file's node directory to find the "NAME" node. It decodes zero-terminated text fields at
 * fixed offsets, where the offsets depend on the header version. It then looks for a matching .doc
 * or .rtf conclusion file beside the source file or in a folder taken from the current user's
 * registry. The two WriteEEGStudioPatDataFile overloads write the same 28-line layout in code page
 * 1251: one from a composite PatData with defaults for missing sections, the other from
 * PatientData alone with a computed age. All members are static and share no state, so calls need
 * no particular order.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Linq;
using Nostrum.XDynamicModule;
using Microsoft.Win32;

namespace Plugin.Synapse.Win
{
    /// <summary>
    /// Each method opens and closes its own file stream, writer or registry key within the call, so
    /// nothing stays open between calls.
    /// </summary>
    public class PatientDataHelper
    {
        /// <summary>
        /// Identifies each Field element that GetPatientInfo produces. Because XAttribute stores an
        /// enum through ToString, the ID attribute holds the member name, for example "Code", not
        /// the number 4.
        /// </summary>
        public enum PatInfoIDs
        {
            Unknown = 0,
            Name = 1,
            DOB = 2,
            Gender = 3,
            Code = 4,
            Address = 5,
            Phone = 6,
            Job = 7,
            Passport = 8,
            Direction = 9,
            DeceaseHistory = 10,
            Profession = 11,
            Reserved = 12,
            ExamName = 13,
            ExamDate = 14,
            ExamTime = 15,
            Age = 16,
            Diagnose = 17,
            PrimDiagnose = 18,
            Comment = 19,
            Doctor = 20,
            Height = 21,
            Weight = 22,
            Coeff = 23,
            Edist = 24,
            SPressure = 25,
            DPressure = 26,
            Blood = 27
        }

        /// <summary>
        /// Returns a PatientInfo element with one Field child (ID, Name, Value) per decoded value,
        /// followed by a ConclusionFile field. Returns null when the directory has no "NAME" node,
        /// and throws when the signature is wrong. Other IO errors propagate unchanged, and the
        /// finally block closes the stream on every path, including the early null return.
        /// </summary>
        public static XElement GetPatientInfo(string FileName)
        {
            var patInfo = new XElement("PatientInfo");
            FileStream fs = null;
            try
            {
                // FileShare.ReadWrite lets the file be read even while another process holds it
                // open for writing.
                fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                // Read TREE type    
                var buffTree = new byte[14];
                // The 14-byte header holds a 4-byte signature at 0..3, a version at 10..11 and a
                // node count at 12..13; bytes 4..9 are not read here.
                fs.Read(buffTree, 0, Convert.ToInt32(14));

                // Only the first four bytes are compared, and any other signature aborts the read
                // with an exception before any field is added.
                var sTree = System.Text.Encoding.Default.GetString(buffTree, 0, 4);
                if (sTree != "MDFF")
                {
                    throw new Exception("Incorect file format.");
                }

                short iVersion = 0;
                // Both header numbers are little-endian 16-bit values: bytes 10 = 0x6B and 11 =
                // 0x00 give 0x006B = 107, which selects the first field layout below.
                iVersion = (short)(buffTree[10] | (buffTree[11] << 8));
                short iCount = 0;
                // Node count, read the same little-endian way from bytes 12..13; a count of zero
                // or less skips the loop and leads to the null return.
                iCount = (short)(buffTree[12] | (buffTree[13] << 8));
                int lTree = -1;
                int lSize = 0;
                // The node directory begins directly after the 14-byte header, and i always holds
                // the file offset of the node being examined.
                int i = 14;
                var buffNode = new byte[17];
                // Visits at most iCount nodes and stops at the first one tagged "NAME"; later
                // nodes with the same tag are never seen.
                for (int j = 0; j < iCount; j++)
                {
                    // Seeking explicitly before each read makes the walk depend only on the stored
                    // sizes, not on how far the previous read advanced.
                    fs.Seek(i, SeekOrigin.Begin);
                    fs.Read(buffNode, 0, 17);
                    sTree = Encoding.Default.GetString(buffNode, 0, 4);
                    int iSize = 0; // this node size
                    // Node size is a little-endian 32-bit value in bytes 4..7 of the node header:
                    // bytes 0x10, 0x03, 0x00, 0x00 give 0x0310 = 784.
                    iSize = buffNode[7] << 24 | buffNode[6] << 16 | buffNode[5] << 8 | buffNode[4];
                    if (sTree == "NAME")
                    {
                        lTree = i;
                        lSize = iSize;
                        break;
                    }

                    // The size spans the whole node including its header, so a node at offset 14
                    // with size 784 puts the next node at 798.
                    i = i + iSize;
                }
                // No "NAME" node was found; the finally block still closes the stream before null
                // reaches the caller.
                if (lTree == -1)
                {
                    return null;
                }

                // The buffer is as large as the whole node, and every offset below is an index
                // into it, not into the file.
                var buff = new byte[lSize];
                // Version 107 uses a layout whose payload starts 18 bytes into the node and whose
                // age field is 4 bytes wide; every other version goes to the else branch.
                if (iVersion == 107)
                {
                    // Payload for this version starts at node offset + 18, so buffer index 0 is
                    // file offset lTree + 18.
                    fs.Seek(lTree + 18, SeekOrigin.Begin);
                    fs.Read(buff, 0, lSize);



                    // Each ProcessString call takes a buffer offset and a window width that
                    // includes the terminating zero, so the 13-byte code window holds at most 12
                    // characters.
                    var sCode = ProcessString(buff, 2, 13);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Code),
                                    new XAttribute("Name", Strings.PatInfo_Code_Name),
                                    new XAttribute("Value", sCode)));



                    var sExamName = ProcessString(buff, 15, 53);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.ExamName),
                                    new XAttribute("Name", Strings.PatInfo_ExamName_Name),
                                    new XAttribute("Value", sExamName)));


                    var sDDate = ProcessString(buff, 68, 13);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.ExamDate),
                                    new XAttribute("Name", Strings.PatInfo_ExamDate_Name),
                                    new XAttribute("Value", sDDate)));


                    var sTime = ProcessString(buff, 81, 11);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.ExamTime),
                                    new XAttribute("Name", Strings.PatInfo_ExamTime_Name),
                                    new XAttribute("Value", sTime)));


                    var sName = ProcessString(buff, 92, 53);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Name),
                                    new XAttribute("Name", Strings.PatInfo_Name_Name),
                                    new XAttribute("Value", sName)));


                    var dBornDate = ProcessString(buff, 145, 13);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.DOB),
                                    new XAttribute("Name", Strings.PatInfo_DOB_Name),
                                    new XAttribute("Value", dBornDate)));


                    // The age window here is 4 bytes; the other layout uses 2, which is why every
                    // field from the gender onward sits 4 bytes later in this branch.
                    var sAge = ProcessString(buff, 158, 4);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Age),
                                    new XAttribute("Name", Strings.PatInfo_Age_Name),
                                    new XAttribute("Value", sAge)));


                    var sSex = ProcessString(buff, 162, 2);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Gender),
                                    new XAttribute("Name", Strings.PatInfo_Gender_Name),
                                    new XAttribute("Value", sSex)));


                    var sAddress = ProcessString(buff, 164, 53);


                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Address),
                                    new XAttribute("Name", Strings.PatInfo_Address_Name),
                                    new XAttribute("Value", sAddress)));


                    var sPhone = ProcessString(buff, 217, 23);


                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Phone),
                                    new XAttribute("Name", Strings.PatInfo_Phone_Name),
                                    new XAttribute("Value", sPhone)));


                    var sPass = ProcessString(buff, 240, 33);


                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Passport),
                                    new XAttribute("Name", Strings.PatInfo_Passport_Name),
                                    new XAttribute("Value", sPass)));


                    var sJob = ProcessString(buff, 273, 33);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Job),
                                    new XAttribute("Name", Strings.PatInfo_Job_Name),
                                    new XAttribute("Value", sJob)));


                    var sPosition = ProcessString(buff, 306, 33);
                    patInfo.Add(new XElement("Field",
                        new XAttribute("ID", PatInfoIDs.Profession),
                        new XAttribute("Name", Strings.PatInfo_Profession_Name),
                         new XAttribute("Value", sPosition)));


                    // Bytes 339..345 between the profession and direction windows are not read.
                    var sDir = ProcessString(buff, 346, 53);
                    patInfo.Add(new XElement("Field",
                                     new XAttribute("ID", PatInfoIDs.Direction),
                                    new XAttribute("Name", Strings.PatInfo_Direction_Name),
                                    new XAttribute("Value", sDir)));


                    var sPreDiagnose = ProcessString(buff, 399, 53);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.PrimDiagnose),
                                    new XAttribute("Name", Strings.PatInfo_PrimDiagnose_Name),
                                    new XAttribute("Value", sPreDiagnose)));



                    var sDiagnose = ProcessString(buff, 452, 53);
                    patInfo.Add(new XElement("Field",
                                     new XAttribute("ID", PatInfoIDs.Diagnose),
                                    new XAttribute("Name", Strings.PatInfo_Diagnose_Name),
                                    new XAttribute("Value", sDiagnose)));


                    var sHistory = ProcessString(buff, 505, 23);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.DeceaseHistory),
                                    new XAttribute("Name", Strings.PatInfo_DeceaseHistory_Name),
                                    new XAttribute("Value", sHistory)));


                    // Bytes 528..591 after the disease history window are skipped; the comment and
                    // reserved windows are 64 bytes each.
                    var sComment = ProcessString(buff, 592, 64);
                    patInfo.Add(new XElement("Field",
                                     new XAttribute("ID", PatInfoIDs.Comment),
                                    new XAttribute("Name", Strings.PatInfo_Comment_Name),
                                    new XAttribute("Value", sComment)));


                    var reserved = ProcessString(buff, 656, 64);
                    patInfo.Add(new XElement("Field",
                                     new XAttribute("ID", PatInfoIDs.Reserved),
                                    new XAttribute("Name", Strings.PatInfo_Reserved_Name),
                                    new XAttribute("Value", reserved)));
                }
                else
                {
                    // Payload for all versions other than 107 starts at node offset + 16; the
                    // buffer is still sized from the node size.
                    fs.Seek(lTree + 16, SeekOrigin.Begin);
                    fs.Read(buff, 0, lSize);


                    var sCode = ProcessString(buff, 2, 13);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Code),
                                    new XAttribute("Name", Strings.PatInfo_Code_Name),
                                    new XAttribute("Value", sCode)));



                    var sExamName = ProcessString(buff, 15, 53);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.ExamName),
                                    new XAttribute("Name", Strings.PatInfo_ExamName_Name),
                                    new XAttribute("Value", sExamName)));


                    var sDDate = ProcessString(buff, 68, 13);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.ExamDate),
                                    new XAttribute("Name", Strings.PatInfo_ExamDate_Name),
                                    new XAttribute("Value", sDDate)));


                    var sTime = ProcessString(buff, 81, 11);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.ExamTime),
                                    new XAttribute("Name", Strings.PatInfo_ExamTime_Name),
                                    new XAttribute("Value", sTime)));


                    var sName = ProcessString(buff, 92, 53);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Name),
                                    new XAttribute("Name", Strings.PatInfo_Name_Name),
                                    new XAttribute("Value", sName)));


                    var dBornDate = ProcessString(buff, 145, 13);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.DOB),
                                    new XAttribute("Name", Strings.PatInfo_DOB_Name),
                                    new XAttribute("Value", dBornDate)));


                    // A 2-byte age window, so every following offset is 4 less than in the version
                    // 107 branch.
                    var sAge = ProcessString(buff, 156, 2);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Age),
                                    new XAttribute("Name", Strings.PatInfo_Age_Name),
                                    new XAttribute("Value", sAge)));


                    var sSex = ProcessString(buff, 158, 2);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Gender),
                                    new XAttribute("Name", Strings.PatInfo_Gender_Name),
                                    new XAttribute("Value", sSex)));


                    // Matches the shift described above: address at 160 here against 164 for
                    // version 107.
                    var sAddress = ProcessString(buff, 160, 53);


                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Address),
                                    new XAttribute("Name", Strings.PatInfo_Address_Name),
                                    new XAttribute("Value", sAddress)));


                    var sPhone = ProcessString(buff, 213, 23);


                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Phone),
                                    new XAttribute("Name", Strings.PatInfo_Phone_Name),
                                    new XAttribute("Value", sPhone)));


                    var sPass = ProcessString(buff, 236, 33);


                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Passport),
                                    new XAttribute("Name", Strings.PatInfo_Passport_Name),
                                    new XAttribute("Value", sPass)));


                    var sJob = ProcessString(buff, 269, 33);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Job),
                                    new XAttribute("Name", Strings.PatInfo_Job_Name),
                                    new XAttribute("Value", sJob)));


                    var sPosition = ProcessString(buff, 302, 33);
                    patInfo.Add(new XElement("Field",
                                     new XAttribute("ID", PatInfoIDs.Profession),
                                    new XAttribute("Name", Strings.PatInfo_Profession_Name),
                                    new XAttribute("Value", sPosition)));


                    var sDir = ProcessString(buff, 342, 53);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Direction),
                                    new XAttribute("Name", Strings.PatInfo_Direction_Name),
                                    new XAttribute("Value", sDir)));


                    var sPreDiagnose = ProcessString(buff, 395, 53);
                    patInfo.Add(new XElement("Field",
                                     new XAttribute("ID", PatInfoIDs.PrimDiagnose),
                                    new XAttribute("Name", Strings.PatInfo_PrimDiagnose_Name),
                                    new XAttribute("Value", sPreDiagnose)));


                    var sDiagnose = ProcessString(buff, 448, 53);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Diagnose),
                                    new XAttribute("Name", Strings.PatInfo_Diagnose_Name),
                                    new XAttribute("Value", sDiagnose)));


                    var sHistory = ProcessString(buff, 501, 23);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.DeceaseHistory),
                                    new XAttribute("Name", Strings.PatInfo_DeceaseHistory_Name),
                                    new XAttribute("Value", sHistory)));


                    var sComment = ProcessString(buff, 588, 64);
                    patInfo.Add(new XElement("Field",
                                     new XAttribute("ID", PatInfoIDs.Comment),
                                    new XAttribute("Name", Strings.PatInfo_Comment_Name),
                                    new XAttribute("Value", sComment)));


                    var reserved = ProcessString(buff, 652, 64);
                    patInfo.Add(new XElement("Field",
                                    new XAttribute("ID", PatInfoIDs.Reserved),
                                    new XAttribute("Name", Strings.PatInfo_Reserved_Name),
                                    new XAttribute("Value", reserved)));
                }



                // After the fields are decoded, the conclusion document is looked up by the source
                // file's base name: "A.dat" in folder D gives candidates D\A.doc and D\A.rtf.
                string fileName = Path.GetFileNameWithoutExtension(FileName);
                string sourceDirectory = Path.GetDirectoryName(FileName);
                string conclDocFileName = String.Format("{0}.doc", fileName);
                string conclRtfFileName = String.Format("{0}.rtf", fileName);
                string conclDocFilePath = Path.Combine(sourceDirectory, conclDocFileName);
                string conclRtfFilePath = Path.Combine(sourceDirectory, conclRtfFileName);
                // When the registry value is missing this is an empty string, and Path.Combine
                // then yields the bare file name, which File.Exists resolves against the current
                // working directory.
                string mdbsConclDir = GetMdbsConclusionsPath();
                string mdbsConclRtfFilePath = Path.Combine(mdbsConclDir, conclRtfFileName);
                string mdbsConclDocFilePath = Path.Combine(mdbsConclDir, conclDocFileName);
                // Order sets the priority: .doc beside the source, .doc in the registry folder,
                // .rtf beside the source, then .rtf in the registry folder.
                string[] filesToCheck = { conclDocFilePath, mdbsConclDocFilePath, conclRtfFilePath, mdbsConclRtfFilePath };
                // Stays empty when none of the candidates exists, and the ConclusionFile field
                // then carries an empty Value.
                string conclFileName = string.Empty;
                foreach (string f in filesToCheck)
                {
                    if (File.Exists(f))
                    {
                        conclFileName = f;
                        break;
                    }
                }
                // Unlike the other fields, the ID here is the literal string "ConclusionFile", not
                // a PatInfoIDs member.
                var conclusionFile = new XElement("Field",
                                    new XAttribute("ID", "ConclusionFile"),
                                    new XAttribute("Name", Strings.PatInfo_ConclusionFile),
                                    new XAttribute("Value", conclFileName));
                patInfo.Add(conclusionFile);
            }

            finally
            {
                // The stream is closed on every exit, including after an exception or the early
                // null return.
                if (fs != null)
                    fs.Close();
            }
          
            return patInfo;
        }

        /// <summary>
        /// Registry subkey under HKEY_CURRENT_USER and the value name inside it that hold the
        /// folder for conclusion files.
        /// </summary>
        public const string SoftwareRalvidorPath = @"Software\Ralvidor\Path";
        public const string MdbsConclusionsRegKey = "Conclusions";

        /// <summary>
        /// Returns the folder stored under MdbsConclusionsRegKey, or an empty string when the
        /// subkey or the value does not exist; the key is disposed by the using block.
        /// </summary>
        private static string GetMdbsConclusionsPath()
        {
            string result = string.Empty;

            using (var rk = Registry.CurrentUser.OpenSubKey(SoftwareRalvidorPath))
            {
                // The value name is checked before GetValue is called, so a missing value gives an
                // empty result rather than a call on null.
                if (rk != null)
                    if (rk.GetValueNames().Contains(MdbsConclusionsRegKey))
                        result = rk.GetValue(MdbsConclusionsRegKey).ToString();
            }

            return result;
        }

        /// <summary>
        /// Decodes the text in p from Index up to the first zero byte inside a window of Length
        /// bytes, using Encoding.Default, so the characters depend on the runtime's default code
        /// page.
        /// </summary>
        private static string ProcessString(byte[] p, Int32 Index, Int32 Length)
        {
            Int32 nullLenght = -1;
            // Scans p[Index] through p[Index + Length - 1] only; bytes beyond the window are never
            // examined.
            for (int i = Index; i < Index + Length; i++)
            {
                if (p[i] == 0)
                {
                    // Holds the absolute buffer index of the terminator, not a length.
                    nullLenght = i;
                    break;
                }
            }
            string s = "";
            // Returns an empty string when the window has no zero byte, so a field that fills its
            // whole window yields "" rather than truncated text.
            if (nullLenght != -1)
            {
                // Length is terminator index minus start: Index 92 with a zero at 97 decodes the
                // five bytes 92..96.
                s = System.Text.Encoding.Default.GetString(p, Index, nullLenght - Index);
            }
            return s;
        }

        /// <summary>
        /// Writes the patdata text file from PatData, taking each value from whichever of its three
        /// sections is present. Any missing section leaves that section's defaults in place, and
        /// the file keeps the same 28 lines.
        /// </summary>
        public static void WriteEEGStudioPatDataFile(PatData patData, string filePatData, string fileName)
        {
            System.IO.StreamWriter sw = null;

            try
            {
                string sFio = string.Empty;
                string sDOB = string.Empty;
                string sGender = string.Empty;
                string sID = string.Empty;
                string sAddress = string.Empty;
                string sPhone = string.Empty;
                string sPosition = string.Empty;
                string sDocument = string.Empty;

                string sThisDoctor = string.Empty;
                string sDoctorID = string.Empty;
                string sReferredBy = string.Empty;
                string sDiseaseHistory = string.Empty;

                string sPreDiagnosis = string.Empty;
                string sDiagnosis = string.Empty;

                string sStartTime = string.Empty;
                string sStartDate = string.Empty;

                string sAge = string.Empty;

                // Numeric fields default to "0", except the coefficient, which defaults to "1";
                // these defaults are written when ExaminationData is null or does not supply them.
                string sHeight = "0";
                string sWeight = "0";
                string sCoeff = "1";
                string sEDist = "0";
                string sSPressure = "0";
                string sDPressure = "0";
                string sBloodFlow = "0";

                // patData itself is dereferenced without a check, while each of its sections may
                // be null.
                PatientData patientData = patData.PatientData;
                if (patientData != null)
                {
                    sFio = patientData.FullName;
                    // DOB is written as day.month.year, for example "05.03.1990"; the dots are
                    // literal characters in the format.
                    sDOB = string.Format("{0:dd.MM.yyyy}", patientData.DOB);
                    sGender = patientData.Gender;
                    sID = patientData.ID;
                    sAddress = patientData.Address;
                    sPhone = patientData.Phone;
                    sPosition = patientData.JobTitle;
                    sDocument = patientData.Document;

                    sAge = patientData.Age;
                }


                ExaminationData examinationData = patData.ExaminationData;
                if (examinationData != null)
                {
                    sHeight = examinationData.Height;
                    sWeight = examinationData.Weight;

                    sStartDate = string.Format("{0:dd.MM.yyyy}", examinationData.TimeStart);
                    // Date and time come from the same TimeStart value; in the time format ":" is
                    // the culture's time separator, not a fixed character.
                    sStartTime = string.Format("{0:HH:mm:ss}", examinationData.TimeStart);
                }


                AdditionalData additionalData = patData.AdditionalData;
                if (additionalData != null)
                {
                    sReferredBy = additionalData.SentBy;
                    sDiseaseHistory = additionalData.DiseaseHistoryID;
                    sDiagnosis = additionalData.Diagnosis;
                }





                // Opens the file with append set to false, so an existing file is overwritten, and
                // encodes it in Windows code page 1251.
                sw = new System.IO.StreamWriter(filePatData, false, Encoding.GetEncoding(1251));

                // Each value takes exactly one line in a fixed order that the second overload
                // repeats. A null string still writes an empty line, so the positions of the lines
                // after it do not shift.
                sw.WriteLine(fileName); //Имя протокола
                sw.WriteLine(sFio); //ФИО пациента
                sw.WriteLine(sDOB); //Дата рождения
                sw.WriteLine(sGender); //Пол пациента
                sw.WriteLine(sID); //Код пациента
                sw.WriteLine(sAddress); //Адрес пациента 
                sw.WriteLine(sPhone); //Телефон
                sw.WriteLine(sPosition); //Должность
                sw.WriteLine(sDocument); // Паспортные данные
                sw.WriteLine(sReferredBy); //Кем направлен
                sw.WriteLine(sDiseaseHistory); //История болезни
                sw.WriteLine(sPreDiagnosis);
                sw.WriteLine(sThisDoctor);
                sw.WriteLine(sDoctorID);
                sw.WriteLine(sStartTime); //Начало регистрации - Время
                sw.WriteLine(sStartDate); //Начало регистрации - Дата
                sw.WriteLine(sAge); //Возраст
                sw.WriteLine(sDiagnosis); // Диагноз

                sw.WriteLine(""); //Имя протокола диалога
                sw.WriteLine(""); //Тип дарогнозирования
                sw.WriteLine(""); //Содержимое диалога

                // The last seven lines are numeric text; height and weight come from
                // ExaminationData when present, and the rest keep their defaults.
                sw.WriteLine(sHeight); //Рост
                sw.WriteLine(sWeight); //Вес
                sw.WriteLine(sCoeff); //Коэффициент
                sw.WriteLine(sEDist); //Электрод-дигаль
                sw.WriteLine(sSPressure); //Сист.давл.
                sw.WriteLine(sDPressure); //Диаст.давл.
                sw.WriteLine(sBloodFlow); //Тяжесть кровотока


            }
            catch
            {
                // Any failure while writing is replaced by this generic exception, so callers see
                // only this message, not the underlying cause.
                throw new Exception("Error while creating patdata file.");
            }
            finally
            {
                // Closing the writer flushes the buffered lines to disk; the finally block runs on
                // both success and failure.
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
            }
        }


        /// <summary>
        /// Writes the same 28-line file from PatientData alone. patientData must not be null
        /// because it is dereferenced directly, and fields this type does not supply are written as
        /// empty lines or fixed defaults.
        /// </summary>
        public static void WriteEEGStudioPatDataFile(PatientData patientData, string filePatData, string fileName)
        {
            System.IO.StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(filePatData, false, Encoding.GetEncoding(1251));

                sw.WriteLine(fileName); //Имя протокола
                sw.WriteLine(patientData.FullName); //ФИО пациента
                sw.WriteLine(string.Format("{0:dd.MM.yyyy}", patientData.DOB)); //Дата рождения
                sw.WriteLine(patientData.Gender); //Пол пациента
                // Empty lines stand in for the code, position, referral, history and the three
                // unnamed fields, so later values stay at their fixed line numbers.
                sw.WriteLine(""); //Код пациента
                sw.WriteLine(patientData.Address); //Адрес пациента 
                sw.WriteLine(patientData.Phone); //Телефон
                sw.WriteLine(""); //Должность
                sw.WriteLine(patientData.Document); // Паспортные данные
                sw.WriteLine(""); //Кем направлен
                sw.WriteLine(""); //История болезни
                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine("");
                // Time is written before date, in the same order as the first overload.
                sw.WriteLine(string.Format("{0:HH:mm:ss}", patientData.TimeStart)); //Начало регистрации - Время
                sw.WriteLine(string.Format("{0:dd.MM.yyyy}", patientData.TimeStart)); //Начало регистрации - Дата
                // Age is counted in whole years up to the examination date, one less when the
                // birthday has not yet come by then.
                int age = patientData.TimeStart.Year - patientData.DOB.Year;
                // Born on 20 May and examined on 10 March: the year difference is 30, the month 3
                // is earlier than 5, so the age written is 29.
                if (patientData.TimeStart.Month < patientData.DOB.Month ||
                    (patientData.TimeStart.Month == patientData.DOB.Month && patientData.TimeStart.Day < patientData.DOB.Day))
                    age--;
                // WriteLine(int) writes the age as decimal text using the current culture.
                sw.WriteLine(age); //Возраст
                sw.WriteLine(""); // Диагноз

                sw.WriteLine(""); //Имя протокола диалога
                sw.WriteLine(""); //Тип дарогнозирования
                sw.WriteLine(""); //Содержимое диалога

                // These are the same constant defaults that the first overload uses when
                // ExaminationData is absent: coefficient "1" and every other numeric field "0".
                sw.WriteLine("0"); //Рост
                sw.WriteLine("0"); //Вес
                sw.WriteLine("1"); //Коэффициент
                sw.WriteLine("0"); //Электрод-дигаль
                sw.WriteLine("0"); //Сист.давл.
                sw.WriteLine("0"); //Диаст.давл.
                sw.WriteLine("0"); //Тяжесть кровотока
            }
            catch
            {
                // As in the first overload, any failure is rethrown as one generic exception
                // without the original as an inner exception.
                throw new Exception("Error while creating patdata file.");
            }
            finally
            {
                // Closing here flushes the written lines and releases the file whether or not an
                // exception occurred.
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
            }
        }

    }
}
