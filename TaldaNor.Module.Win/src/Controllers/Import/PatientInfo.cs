/*
 * Patient data read from an import header, with the name, birth date and gender routed through
 * SetField and the remaining text fields kept as plain properties. Create builds an instance and
 * calls Init, which first resets every field to empty or default values and then fills them from
 * header elements by ID, or, when no header is given, from localized placeholder names, today's
 * date and Male. GetPropertyError supplies per-property error text for the DevExpress editor error
 * interface, and ToString, FullName and GetFullInfoString format the values for reports and
 * display.
 */
using System;
using DomainComponents.Common;
using System.Xml.Linq;
using DevExpress.XtraEditors.DXErrorProvider;
using TaldaNor.Common.Tools;
using CommonProc = TaldaNor.Common.Tools.CommonProc;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Module.Win.Controllers.Import {
    /// <summary>
    /// данные о пациенте
    /// </summary>
    public class PatientInfo : NotifyData, IDXDataErrorInfo {
        #region members

        /// <summary>
        /// флаг определяющий нужно ли создавать нового пациента в базе или найти, при условии, что он уже существует в базе.
        /// </summary>
        public bool IsNewPatient;

        string firstName;
        string lastName;
        string middleName;
        /// <summary>
        /// DateTime.MinValue stands for an unknown birth date; formatted with dd/MM/yyyy it appears
        /// as day 01, month 01, year 0001.
        /// </summary>
        DateTime birthDate = DateTime.MinValue;
        /// <summary>
        /// Reset to Gender.None, the same value TryParseGender gives for unrecognised text.
        /// </summary>
        Gender gender;

        #endregion

        #region Props

        /// <summary>
        /// The five name, date and gender properties write through SetField with their property
        /// name, unlike the auto-properties below, which store values directly.
        /// </summary>
        public string FirstName {
            get {
                return this.firstName;
            }
            set {
                SetField(ref this.firstName,value,"FirstName");
            }
        }
        public string LastName {
            get {
                return this.lastName;
            }
            set {
                SetField(ref this.lastName,value,"LastName");
            }
        }
        public string MiddleName {
            get {
                return this.middleName;
            }
            set {
                SetField(ref this.middleName,value,"MiddleName");
            }
        }
        public DateTime BirthDate {
            get {
                return this.birthDate;
            }
            set {
                SetField(ref this.birthDate,value,"BirthDate");
            }
        }
        public Gender Gender {
            get {
                return this.gender;
            }
            set {
                SetField(ref this.gender,value,"Gender");
            }
        }
        
        /// <summary>
        /// код пациента.
        /// </summary>
        public string Code { get; set; }
        public string Doctor { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Comment { get; set; }
        public string Diagnose { get; set; }
        public string Direction { get; set; }
        public string Passport { get; set; }
        public string Profession { get; set; }
        public string PrimDiagnose { get; set; }
        public string DeceaseHistory { get; set; }
        public string Notes { get; set; }

        #endregion

        /// <summary>
        /// The constructor only resets fields and reads no header, so Create or Init must follow to
        /// get imported values.
        /// </summary>
        public PatientInfo() {
            this._ImportData();
        }
        /// <summary>
        /// Runs at construction and again at the start of Init, so reinitialising an instance
        /// clears values left from an earlier header.
        /// </summary>
        private void _ImportData() {
            this.FirstName = string.Empty;
            this.LastName = string.Empty;
            this.Gender = Gender.None;
            this.BirthDate = DateTime.MinValue;
            this.Code = string.Empty;
            this.Doctor = string.Empty;
            this.MiddleName = string.Empty;
            this.Phone = string.Empty;
            this.Address = string.Empty;
            this.Comment = string.Empty;
            this.Diagnose = string.Empty;
            this.Direction = string.Empty;
            this.Passport = string.Empty;
            this.Profession = string.Empty;
            this.PrimDiagnose = string.Empty;
            this.DeceaseHistory = string.Empty;
            this.Notes = string.Empty;
        }
        /// <summary>
        /// создает и  инициализирует новый объект
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public static PatientInfo Create(XElement header) {
            PatientInfo p = new PatientInfo();
            p.Init(header);
            return p;
        }
        /// <summary>
        /// инициализация данных
        /// </summary>
        /// <param name="header"></param>
        public void Init(XElement header) {
            this._ImportData();
            if(header != null) {
                // A missing Name comes back as an empty string, which splits into zero parts and
                // so leaves LastName empty through the last branch.
                string name = ImportUtils.GetValueByID(header,"Name");

                // Splits on spaces, repeated spaces giving no empty parts: "Ivanov Ivan Ivanovich"
                // gives last, first, middle; "Ivanov Ivan" gives last, first; anything else puts
                // the whole string in LastName.
                string[] arr = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if(arr.Length == 3) {
                    this.FirstName = arr[1];
                    this.LastName = arr[0];
                    this.MiddleName = arr[2];
                }
                else if(arr.Length == 2) {
                    this.LastName = arr[0];
                    this.FirstName = arr[1];
                }
                else {
                    this.LastName = name;
                }
                // The gender text is stripped to letters and matched case-insensitively against
                // the male and female word lists, so "M." becomes Male; anything else gives
                // Gender.None.
                this.Gender = ImportUtils.TryParseGender(ImportUtils.GetValueByID(header,"Gender"));
                // An absent DOB reaches CommonProc.ParseDateTime as an empty string.
                this.BirthDate = CommonProc.ParseDateTime(ImportUtils.GetValueByID(header,"DOB"));
                this.Code = ImportUtils.GetValueByID(header,"Code");
                this.Phone = ImportUtils.GetValueByID(header,"Phone");
                this.Doctor = ImportUtils.GetValueByID(header,"Doctor");
                // Notes is taken from the element whose ID is "Unknown".
                this.Notes = ImportUtils.GetValueByID(header,"Unknown");
                this.Address = ImportUtils.GetValueByID(header,"Address");
                this.Comment = ImportUtils.GetValueByID(header,"Comment");
                this.Diagnose = ImportUtils.GetValueByID(header,"Diagnose");
                this.Passport = ImportUtils.GetValueByID(header,"Passport");
                this.Direction = ImportUtils.GetValueByID(header,"Direction");
                this.Profession = ImportUtils.GetValueByID(header,"Profession");
                this.PrimDiagnose = ImportUtils.GetValueByID(header,"PrimDiagnose");
                this.DeceaseHistory = ImportUtils.GetValueByID(header,"DeceaseHistory");
            }
            else {
                // Without a header the patient gets localized placeholder names, today's date and
                // Male instead of empty values, so it still has a last name for the LastName rule
                // in GetPropertyError.
                this.LastName = CaptionHelper.GetLocalizedText("PatientInfo","Default_LastName");
                this.FirstName = CaptionHelper.GetLocalizedText("PatientInfo","Default_FirstName");
                this.BirthDate = DateTime.Today;
                this.Gender = Gender.Male;
            }
        }

        /// <summary>
        /// проверяет данные объекта на корректность
        /// </summary>
        /// <returns></returns>
        public bool IsValid() {
            bool res = true;
            string[] atts = new string[] { };
            foreach(string attName in atts) {
                string err = this.GetPropertyError(attName);
                if(!string.IsNullOrEmpty(err)) {
                    res = false;
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// Only LastName has a rule: null or whitespace gives localized error text, and every other
        /// property name yields null, meaning no error.
        /// </summary>
        public string GetPropertyError(string PropertyName) {
            string PropertyError = null;
            switch(PropertyName) {
                case "LastName":
                    if(string.IsNullOrWhiteSpace(this.LastName))
                        PropertyError = CaptionHelper.GetLocalizedText("ImportRules","PatientLastNameMustBeSpecified");
                    break;
            }
            return PropertyError;
        }
        public void GetPropertyError(string PropertyName,ErrorInfo info) {
            // Editor-facing overload of the same check; it copies the text, or null when valid,
            // into ErrorText.
            info.ErrorText = this.GetPropertyError(PropertyName);
        }

        /// <summary>
        /// No object-level error is reported; checks are made per property only.
        /// </summary>
        public void GetError(ErrorInfo info) { }

        public override string ToString() {
            string resultHeader = CaptionHelper.GetClassCaption("TaldaNor.Module.DC.IPatient");
            // The suffix follows IsNewPatient and is fixed English text, unlike the localized
            // caption before it.
            string existsNewPatientSocial = IsNewPatient?" - created new": " - updated";
            // The "/" in dd/MM/yyyy is replaced by the current culture's date separator, so a
            // culture using dots prints the birth date with dots; the gender is shown by its enum
            // caption, not its name.
            return string.Format("{0}: \"{1} {2} {3:dd/MM/yyyy} {4}\" {5}", resultHeader, this.LastName, this.FirstName, this.BirthDate, ImportUtils.GetEnumCaption(this.Gender,typeof(Gender)), existsNewPatientSocial);
        }
        public string FullName {
            // Joins with single spaces and no trimming, so an empty MiddleName leaves a trailing
            // space.
            get { return this.LastName + " " + this.FirstName + " " + this.MiddleName; }
        }
        /// <summary>
        /// Возвращает строковое представление объекта
        /// </summary>
        public string GetFullInfoString() {
            string info = string.Empty;
            // The first line holds the class caption, full name, birth date and gender caption, in
            // the same order as ToString plus the middle name.
            info += string.Format("{0}: {1} {2} {3} {4:dd/MM/yyyy} {5}",
                    CaptionHelper.GetClassCaption("TaldaNor.Module.DC.IPatient"),
                    this.LastName, this.FirstName, this.MiddleName, this.BirthDate, ImportUtils.GetEnumCaption(this.Gender,typeof(Gender)));
            info += Environment.NewLine;
            // Twelve values are joined by single spaces with no labels, so empty ones show as runs
            // of spaces and a value can only be told apart by its position.
            info += this.Code + " " + this.Phone + " " + this.Doctor + " " + this.Notes + " " + this.Address + " " + this.Comment + " " + this.Diagnose + " " + this.Passport + " " + this.Direction + " " + this.Profession + " " + this.PrimDiagnose + " " + this.DeceaseHistory;
            
            return info;
        }
    }
}
