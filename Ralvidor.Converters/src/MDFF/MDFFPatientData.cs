/*
 * Holds the examined person's details and the exam details as plain strings, one public field per
 * item.
 */
namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Представляет информацию об обследованном.
    /// </summary>
    class MDFFPatientData
    {
        public string Code, ExamName, ExamDate, ExamTime, FullName, BirthDate, Age, Gender, Address, Phone, Passport, Job, Occupation, Seniority, Direction, PreliminaryDiagnose, Diagnose, Document, Comment;
    }
}
