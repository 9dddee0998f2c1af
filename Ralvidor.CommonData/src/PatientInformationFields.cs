namespace Ralvidor.CommonData
{
    /// <summary>The patient fields a printout's header names, under their codes of PatInfoID.</summary>
    public enum PatientInformationFields : uint
    {
        PatName = PatInfoID.Name,
        DateOfBirth = PatInfoID.BirthDate,
        Sex = PatInfoID.Sex,
        SessionAge = PatInfoID.Age,
        ExamID = PatInfoID.ExamCode,
        ExamClinic = PatInfoID.Direction,
        StudyDate = PatInfoID.ExpDate,
        StudyTime = PatInfoID.ExpTime,
    }
}
