/*
 * Checks patient records. One test creates a patient and then finds it by name, builds its full
 * name, edits it and deletes it, committing and reopening a space between steps. The other checks
 * how an unnamed patient displays and that patient numbers follow on from the built-in sample
 * patient.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using TaldaNor.Module.DC;
using Xunit;

namespace Program.Tests.Records
{
    [Collection("Records")]
    public class PatientTests
    {
        [Fact]
        public void PatientIsCreatedFoundEditedAndDeleted()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IPatient patient = os.CreateObject<IPatient>();
                    // The spaces around the name are trimmed by the commit, so the name reads back
                    // as "Ivanov".
                    patient.LastName = "  Ivanov ";
                    patient.FirstName = "Petr";
                    os.CommitChanges();
                    Assert.Equal("Ivanov", patient.LastName);
                    // The sample patient holds number 1, so this patient is number 2, written
                    // zero-padded to six digits.
                    Assert.Equal("000002", patient.ObjectCode);
                }
                // The data store is reset between sessions; the saved patient must still be found
                // afterwards.
                DataStore.Reset();

                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IPatient found = os.FindObject<IPatient>(CriteriaOperator.Parse("[LastName] = ? And [FirstName] = ?", "Ivanov", "Petr"));
                    Assert.NotNull(found);
                    // FullName joins last and first names with a single space, and adds the middle
                    // name once it is set.
                    Assert.Equal("Ivanov Petr", found.FullName);
                    // The patient's user is the Administrator who was logged on when it was
                    // created.
                    Assert.Equal("Administrator", found.User.UserName);
                    found.MiddleName = "Sergeevich";
                    os.CommitChanges();
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IPatient found = os.GetObjects<IPatient>(new BinaryOperator("MiddleName", "Sergeevich")).Single();
                    Assert.Equal("Ivanov Petr Sergeevich", found.FullName);
                    os.Delete(found);
                    os.CommitChanges();
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                    Assert.Empty(os.GetObjects<IPatient>(CriteriaOperator.Parse("[LastName] = ?", "Ivanov")));
            }
        }

        [Fact]
        public void PatientWithoutNameShowsItsCodeAndNumbersFollowOn()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    os.CreateObject<IPatient>().LastName = "A";
                    os.CreateObject<IPatient>();
                    os.CommitChanges();
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    // Trim inside the criterion also treats a last name of only spaces as missing;
                    // Single requires exactly one such patient.
                    IPatient unnamed = os.GetObjects<IPatient>(CriteriaOperator.Parse("IsNullOrEmpty(Trim(LastName))")).Single();
                    // With no last name, FullName ends with the patient's code in parentheses.
                    Assert.EndsWith("(" + unnamed.ObjectCode + ")", unnamed.FullName);
                    // The sample patient and the two new ones give 1, 2 and 3. They are sorted
                    // because GetObjects promises no order.
                    Assert.Equal(new[] { 1, 2, 3 }, os.GetObjects<IPatient>().Select(p => p.Number).OrderBy(n => n));
                }
            }
        }
    }
}
