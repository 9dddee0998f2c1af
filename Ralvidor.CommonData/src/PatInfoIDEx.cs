namespace Ralvidor.CommonData
{
    /// <summary>Extended codes of the patient and examination fields, beyond <see cref="PatInfoID"/>.</summary>
    public enum PatInfoIDEx : uint
    {
        PatientID = 0x0101,
        DiseaseHistoryText = 0x0102,
        DeviceID = 0x0104,
        ExaminationSamplingFrequency = 0x010f,
 StudyCode = ExaminationID,
        ExaminationID = 0x0201,
        _ExaminationState = 0x0202,
        _ExaminationDescription = 0x0203,
        Guid = 0x0f00,
        DoctorName = 0x1003,
        Organization = 0x1004,
        ProcessId = 0x1005,
        AgeFormat = 0x1006,
        AgeFormatEx = 0x1007,
        DateFormat = 0x1008,
        BirthDateFormat = 0x1009,
        TextPath = 0x100a,
        ConclusionDOC = 0x100b,
        ConclusionPDF = 0x100c,
        DoctorSignFile = 0x100d,
        DoctorStampFile = 0x100e,
        StimulationParameters = 0x100f,
        StimulationParametersText = 0x1010,
        AlternateMediaPath = 0x1020,
        /// <summary>The place of the examination, written into the EDF+ recording field.</summary>
        PatInfoEx_CustomLocalization = 0x1011,
        // Other names of the fields.
        PatInfoEx_LastName = PatInfoID.Surname, PatientBirthDateFormat = BirthDateFormat, StudyGUID = Guid,        ExaminationMethodId = 0x1021,
        dx32Epoch = 0x1022,
        ExaminationUID = Guid,
        Institution = Organization,
        AgeYearTypos = 0x1023,
        AgeMonthTypos = 0x1024,
        Exam_AgeYearsWord = AgeYearTypos,
        Exam_AgeMonthsWord = AgeMonthTypos,
        // The records program's process, which its plug-in writes as ProcessId and EEGStudio links to.
        DataStudioID = ProcessId,
        // The examination fields the SmartEEG recording keeps.
        ExaminationGUID = Guid,
        ExaminationDescription = 0x1026,
        ExaminationType = 0x1027,
        Org_Name = Organization,
        Doctor_Name = DoctorName,
        DoctorSignPhoto_FileName = DoctorSignFile,
        DoctorStampPhoto_FileName = DoctorStampFile,
        ConclusionDocFileName = ConclusionDOC,
        ConclusionPdfFileName = ConclusionPDF,
        /// <summary>The full name (surname, name, patronymic), as the WinHRV export writes it.</summary>
        SURNAME_NAME_FATHERSNAME = PatInfoID.Name,
        /// <summary>How the name is shown (the MDFF import's name flags).</summary>
        Initials = 0x1012,
        /// <summary>The examination's name in the file it came from.</summary>
        HistoryFileName = 0x1013,
        /// <summary>The examination's card code (the WinEEG examination name).</summary>
        PatientExaminationCardCode = 0x1014,
        /// <summary>The code of the examination's author.</summary>
        AUTHOR_CODE = 0x1015,
    }
}
