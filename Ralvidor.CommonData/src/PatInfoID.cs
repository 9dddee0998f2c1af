/*
 * Numbers the standard patient fields: codes 0x0000 to 0x001F run without gaps, one code, 0x1000,
 * lies in the service range, and every later member is a second name for one of these codes.
 */
namespace Ralvidor.CommonData
{
    /// <summary>Codes of the patient and examination fields kept in a patient data dictionary.</summary>
    public enum PatInfoID : uint
    {
        /// <summary>
        /// Zero is a named code, so the title lookup gives "Unknown" rather than a hex number.
        /// </summary>
        Unknown = 0x0000,
        Name = 0x0001,
        BirthDate = 0x0002,
        Sex = 0x0003,
        Code = 0x0004,
        Address = 0x0005,
        Phone = 0x0006,
        Job = 0x0007,
        Passport = 0x0008,
        Direction = 0x0009,
        DeceaseHistory = 0x000A,
        Profession = 0x000B,
        Reserved = 0x000C,
        ExamCode = 0x000D,
        ExpDate = 0x000E,
        ExpTime = 0x000F,
        Age = 0x0010,
        Diagnosis = 0x0011,
        PrimDiagnose = 0x0012,
        Comment = 0x0013,
        DoctorName = 0x0014,
        Height = 0x0015,
        Weight = 0x0016,
        Coeff = 0x0017,
        Edist = 0x0018,
        SPressure = 0x0019,
        /// <summary>
        /// Titles split only at a capital after a non-capital, so this code stays "DPressure", as
        /// SPressure stays "SPressure".
        /// </summary>
        DPressure = 0x001a,
        Blood = 0x001b,
        Surname = 0x001c,
        /// <summary>
        /// Likewise titled "FName", with no space.
        /// </summary>
        FName = 0x001d,
        BirthMonth = 0x001e,
        Hardwares = 0x001f,
        /// <summary>
        /// 0x1000 is at least the GUID's code 0x0F00, so IsServiceID counts this as a service field
        /// that the user does not see.
        /// </summary>
        MDFXCB_FILE = 0x1000,
        // Other names of the fields above.
        PatInfo_Name = Name, PatientName = Name, PatInfo_Gender = Sex, PatientSex = Sex,
        /// <summary>
        /// Aliases add no codes; when one code has several names, Enum.GetName may return any of
        /// them, so a field's title can come from an alias.
        /// </summary>
        PatInfo_ID = Code, PatientDBID = Code, ED_ID = Code, ED_DiagnosisIRB = Diagnosis, ED_DateBirth = BirthDate,
        ReferenceDate = ExpDate, ED_DateRec = ExpDate, Date = ExpDate, ReferenceTime = ExpTime, ED_TimeRec = ExpTime, Time = ExpTime,
        InternalLastName = Surname,
        // Names the callers use for the fields above.
        Patient_Name = Name, ID = Code, PatientId = Code, PersonId = Code,
        DateOfBirth = BirthDate, PatientDateOfBirth = BirthDate, Gender = Sex, PatientGender = Sex,
        Pass = Passport, Direct = Direction, Date2 = DeceaseHistory, History = DeceaseHistory, Job2 = Profession, Res = Reserved,
        ExamDate = ExpDate, StartDate = ExpDate, RecordingDate = ExpDate, UID_PATIENT_STUDY_DATE = ExpDate,
        ExamTime = ExpTime, StartTime = ExpTime, RecordingStartTime = ExpTime, UID_PATIENT_STUDY_TIME = ExpTime,
        UID_PATIENT_AGE_YEARS = Age, Diag = Diagnosis, PreDiag = PrimDiagnose, Comments = Comment, Doctor = DoctorName,
        /// <summary>
        /// Weight3 gives Coeff's code and Head gives Edist's: go by the value, not the name.
        /// </summary>
        Weight2 = Weight, Weight3 = Coeff, Head = Edist, Hertz_S = SPressure, Hertz_D = DPressure,
        /// <summary>
        /// DocumentPath and ExaminationFileName share the service code 0x1000.
        /// </summary>
        National = ExamCode, FirstName = FName, UID_PATIENT_SURNAME = Surname, DocumentPath = MDFXCB_FILE, ExaminationFileName = MDFXCB_FILE,
        // Names the WinHRV export uses.
        NAME = Name, BIRTH_DATE = BirthDate, GENDER = Sex, ADDRESS = Address, AN_NUMBER = Code, FINAL_DIAGNOSIS = Diagnosis, PRELIM_DIAGNOSIS = PrimDiagnose,
        // Names the MDFF import uses.
        Card = Code, Occupation = Profession, PreliminaryDiagnose = PrimDiagnose, Diagnose = Diagnosis, Document = Passport,
        // Names the WinEEG export and import use.
        PatientBirthDate = BirthDate, PatientAddress = Address, PatientCode = Code, Code2 = PrimDiagnose,
        PAT_NAME = Name, PAT_BIRTHDATE = BirthDate, PAT_SEX = Sex, PAT_ADDRESS = Address, PAT_PRELDIAG = PrimDiagnose, PAT_FINALDIAG = Diagnosis,
        HOSP_CODE = Code, RECORDING_DATE = ExpDate, RECORDING_TIME = ExpTime,
    }
}
