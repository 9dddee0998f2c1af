/*
 * Holds the state of one file being imported: its path, the header read from it, the patient taken
 * from that header, its sessions, times, media segment names and an import status, and turns these
 * into report and display text. A caller creates it with a path, which sets empty file names and a
 * None status and type, then passes the parsed XML header to Setup. Setup fills the rest through
 * ImportUtils lookups and PatientInfo.Create, and moves Status to InProgress only when the file
 * still exists on disk. GetReport, HeaderToString, GetHeaderFullString and GetDataSourceFromHeader
 * then read Header and Status; the last three return empty text or null while Header is unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaNor.FileSystemData;
using System.Xml.Linq;
using System.IO;
using Nostrum.XDynamicModule;
using CommonProc = TaldaNor.Common.Tools.CommonProc;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Module.Win.Controllers.Import {
    public class ImportFileObj {
        #region Fields

        /// <summary>
        /// Список сессии внутри файла (номер, время начала, время конца)
        /// </summary>
        public List<SessionObj> Sessions = new List<SessionObj>();
        /// <summary>
        /// ConversionFailed starts false and is neither read nor written anywhere else in this
        /// class.
        /// </summary>
        public bool ConversionFailed = false;
        #endregion

        public ImportFileObj(string FileName) {
            // InitialFile has a private setter, so the path cannot change after construction, and
            // Setup and Validate test the same file.
            this.InitialFile = FileName;
            this._ImportFileObj();
        }
        /// <summary>
        /// Sets the string, status and type defaults only; Header, PatInfo, MediaSegments and
        /// AlternateMediaPath stay null until Setup runs.
        /// </summary>
        private void _ImportFileObj() {
            this.ConclusionFile = string.Empty;
            this.ProcessedFile = string.Empty;
            this.Status = FileObjStatus.None;
            this.FileType = Nostrum.XDynamicModule.EEGFileType.None;
        }
        public XElement Header { get; set; }
        public string InitialFile { get; private set; }
        /// <summary>
        /// Имя преобразованного файла.
        /// </summary>
        public string ProcessedFile { get; set; }
        /// <summary>
        /// Использовали или нет преобразованный файл
        /// </summary>
        public bool UseProcessedFile { get; set; }
        /// <summary>
        /// файл заключения для данного исследования.
        /// </summary>
        public string ConclusionFile { get; set; }
        /// <summary>
        /// Путь к файлам mpg, дополняющим данный файл
        /// </summary>
        public string AlternateMediaPath { get; set; }
        /// <summary>
        /// Список mpg-файлов (только имена), с сегментами видео для данной записи. Имена файлов относительные.
        /// </summary>
        public List<string> MediaSegments { get; set; }
        /// <summary>
        /// Время начала записи
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Время окончания записи
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Статус объекта
        /// </summary>
        public FileObjStatus Status { get; set; }
        /// <summary>
        /// Тип записи. Значение enum-типа EEGFileType, по умолчанию None.
        /// </summary>
        public EEGFileType FileType { get; set; }
        /// <summary>
        /// Метод обследования
        /// </summary>
        public uint MethodCode { get; set; }
        /// <summary>
        /// Информацио о пациенте взятая из для текущей записи (из файла), 
        /// </summary>
        public PatientInfo PatInfo { get; set; }
        /// <summary>
        /// Log тест связанный с данной записью. Используется для отображения в шаге "Отчет".
        /// </summary>
        public string Log { get; set; }
        /// <summary>
        /// Настройка объекта на основе заголовка записи.
        /// </summary>
        /// <param name="Header"></param>
        public bool Setup(XElement Header) {
            // When InitialFile no longer exists the method returns false and changes nothing, so
            // Status keeps its earlier value.
            bool _res = false;
            if(File.Exists(InitialFile)) {
                this.Header = Header;
                this.PatInfo = PatientInfo.Create(Header);
                string _methodCode = ImportUtils.GetValueByID(Header, "ExaminationID");
                uint methodCode = 0;
                // ExaminationID must parse as an unsigned integer; when it is missing
                // (GetValueByID then gives an empty string) or not numeric, MethodCode keeps its
                // earlier value, 0 on a new object.
                if(uint.TryParse(_methodCode,out methodCode))
                    this.MethodCode = methodCode; 
                    
                this.ConclusionFile = ImportUtils.GetValueByID(Header, "ConclusionFile");
                this.AlternateMediaPath = ImportUtils.GetValueByID(Header, "AlternateMediaPath");
                
                // IDs are compared exactly, so only elements whose ID is "MeidaSegment" as spelled
                // here are collected; with no such elements MediaSegments becomes an empty list.
                IEnumerable<string> _MEIDAS = ImportUtils.GetValuesByID(Header, "MeidaSegment");
                if(_MEIDAS != null) {
                    this.MediaSegments = _MEIDAS.ToList();
                }

                // After the loop, time holds the date of the last SessionInfo entry, or stays
                // DateTime.MinValue when there are none.
                DateTime time = DateTime.MinValue;

                // Each SessionInfo value is read as "number;date": for "2; T" the Id is "2",
                // SessionStart and SessionStop both get the parsed T, and Index is the entry's
                // position in header order. Sessions is not cleared first, so a second Setup call
                // appends the sessions again.
                IEnumerable<string> _siblings = ImportUtils.GetValuesByID(Header, "SessionInfo");
                if(_siblings != null) {
                    List<string> Siblings = _siblings.ToList();
                    for(int i = 0; i < Siblings.Count; i++) {
                        string item = Siblings[i];
                        string[] sAll = item.Split(';');
                        string number = sAll[0].Trim();
                        string strDate = sAll[1].Trim();
                        time = CommonProc.ParseDateTime(strDate);
                        SessionObj so = new SessionObj() { Id = number, SessionStart = time, SessionStop = time, Index = i };
                        this.Sessions.Add(so);
                    }
                }

                string _examDate = ImportUtils.GetValueByID(Header, "ExamDate");
                string _examTime = ImportUtils.GetValueByID(Header, "ExamTime");

                // With no session time, or one parsed as MinValue, the file's creation time on
                // disk is used instead, so StartTime is not left at MinValue.
                if(time == DateTime.MinValue) {
                    FileInfo fi = new FileInfo(this.InitialFile);
                    time = fi.CreationTime;
                }
                // Start and end get the same value: with sessions at T1 then T2, both become T2,
                // because only the last session's time survives the loop.
                this.StartTime = time;
                this.EndTime = time;
                // InProgress marks a file that passed Setup; the Success, Cancelled and error
                // statuses that GetReport distinguishes are not set in this class.
                this.Status = FileObjStatus.InProgress;
                _res = true;
            }
            return _res;
        }
        /// <summary>
        /// Checks only that InitialFile exists; the header content and Status are not examined.
        /// </summary>
        public bool Validate() {
            bool _res = false;
            if(File.Exists(this.InitialFile)) {
                _res = true;
            }
            return _res;
        }

        public string GetReport() {
            string result = string.Empty;
            string resultHeader = string.Empty;
            if(this.Status == FileObjStatus.Success) {

                // On Success the patient line from PatInfo.ToString goes above the file line, so
                // this relies on PatInfo having been filled by Setup.
                resultHeader = this.PatInfo + Environment.NewLine;
                result = CaptionHelper.GetLocalizedText("ImportFileObj","ReportText_Success");
            }
            else if(this.Status == FileObjStatus.Cancelled) {
                result = CaptionHelper.GetLocalizedText("ImportFileObj","ReportText_Cancelled");
            }
            else if(this.Status == FileObjStatus.Faulted) {
                result = CaptionHelper.GetLocalizedText("ImportFileObj","ReportText_Faulted");
            }
            else if(this.Status == FileObjStatus.NotSupportedFormat) {
                // The three error statuses share one message under an error caption, so the report
                // does not tell them apart.
                resultHeader = (CaptionHelper.GetLocalizedText("ImportWizardForm","Error_Caption")) + Environment.NewLine;
                result = CaptionHelper.GetLocalizedText("ImportFileObj","ReportText_CorruptedOrNotSupported");
            }
            else if(this.Status == FileObjStatus.NotValidPatData) {
                resultHeader = (CaptionHelper.GetLocalizedText("ImportWizardForm","Error_Caption")) + Environment.NewLine;
                result = CaptionHelper.GetLocalizedText("ImportFileObj","ReportText_CorruptedOrNotSupported");
            }
            else if(this.Status == FileObjStatus.HeaderCorrupted) {
                resultHeader = (CaptionHelper.GetLocalizedText("ImportWizardForm","Error_Caption")) + Environment.NewLine;
                result = CaptionHelper.GetLocalizedText("ImportFileObj","ReportText_CorruptedOrNotSupported");
            }
            else if(this.Status == FileObjStatus.Register || this.Status == FileObjStatus.None || this.Status == FileObjStatus.InProgress) {
                // A status matched by none of the branches leaves result empty, giving a file line
                // that ends in " - ".
                result = CaptionHelper.GetLocalizedText("ImportFileObj","ReportText_InProgress");
            }
            string fileCaption = CaptionHelper.GetLocalizedText("Captions", "File");
            // Example: with a file caption "File", path a.eeg and success text S, the line is
            // File: "a.eeg" - S followed by "\n\r", and Environment.NewLine is appended after it.
            string resultInputFile = string.Format("{0}: \"{1}\" - {2}\n\r",fileCaption , this.InitialFile, result);

            resultHeader = resultHeader + resultInputFile + Environment.NewLine;
            return resultHeader;
        }
        public string HeaderToString() {
            string result = string.Empty;
            if(this.Header != null) {
                // Each sanitized Value is written back into the header itself, so the change
                // persists in Header and is seen by later calls such as GetHeaderFullString, not
                // only in the returned text.
                foreach(XElement node in this.Header.Nodes()) {
                    XAttribute att = node.Attribute("Value");
                    if(att != null) {
                        string value = att.Value;
                        att.Value = CommonProc.GetValidXmlString(value);
                    }
                }
                result = this.Header.ToString();
            }
            return result;
        }
        /// <summary>
        /// Produces one line per header element with a non-blank Value, labelled by Name when
        /// present, else by ID; elements with neither label, or with a blank value, are left out.
        /// </summary>
        public string GetHeaderFullString() {
            string result = string.Empty;
            if(this.Header != null) {
                foreach(XNode node in this.Header.Nodes()) {
                    string id = string.Empty;
                    string value = string.Empty;
                    string name = string.Empty;
                    XElement xElement = node as XElement;
                    if(xElement != null) {
                        XAttribute attr = xElement.Attribute("ID");
                        if(attr != null) {
                            id = attr.Value;
                        }
                        XAttribute attr1 = xElement.Attribute("Name");
                        if(attr1 != null) {
                            name = attr1.Value;
                        }
                        XAttribute attr2 = xElement.Attribute("Value");
                        if(attr2 != null) {
                            value = attr2.Value;
                        }
                        if(!string.IsNullOrWhiteSpace(value)) {
                            if(!string.IsNullOrEmpty(name)) {
                                // An element with Name "Doctor" and Value "X" yields Doctor: "X"
                                // followed by \r\n.
                                result += string.Format("{0}: \"{1}\"\r\n", name, value);
                            }
                            else if(!string.IsNullOrEmpty(id)) {
                                result += string.Format("{0}: \"{1}\"\r\n", id, value);
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Pairs labels and values as GetHeaderFullString does, but drops elements carrying a
        /// Hidden attribute whatever its value; the list of anonymous Name/Value objects is
        /// returned as object for use as a data source.
        /// </summary>
        public object GetDataSourceFromHeader() {
            if(this.Header == null) {
                return null;
            }
            var queryHeaderData = this.Header.Nodes().Select(e => {
                string id = string.Empty;
                string value = string.Empty;
                string name = string.Empty;
                XElement xElement = e as XElement;
                if(xElement != null) {
                    XAttribute attribute = xElement.Attribute("Hidden");
                    if(attribute != null) {
                        return null;
                    }
                    XAttribute attribute1 = xElement.Attribute("ID");
                    if(attribute1 != null) {
                        id = attribute1.Value;
                    }
                    XAttribute attribute2 = xElement.Attribute("Name");
                    if(attribute2 != null) {
                        name = attribute2.Value;
                    }
                    XAttribute attribute3 = xElement.Attribute("Value");
                    if(attribute3 != null) {
                        value = attribute3.Value;
                    }
                    if(!string.IsNullOrWhiteSpace(value)) {
                        if(!string.IsNullOrEmpty(name)) {
                            // Both anonymous objects have the same property names and types, so
                            // the compiler gives them one type and the lambda has a single return
                            // type; null marks items for the Where that follows to remove.
                            return new { Name = name, Value = value };
                        }
                        if(!string.IsNullOrEmpty(id)) {
                            return new { Name = id, Value = value };
                        }
                    }
                }
                return null;
            }).Where(data => data != null).ToList();
            return queryHeaderData;
        }
    }
}
