/*
 * Checks examinations on a fresh RecordsApplication per test, logged on automatically, and opens a
 * new object space for each step so that every step reads what the one before committed. The first
 * test takes an examination from creation through InProgress and busy to Completed. It then
 * deletes the patient and expects no examinations to remain. The other two tests check that a
 * patient's busy flag follows its examination once the patient is refreshed, and that a marker
 * file in ExaminationLogic.OpenedExaminationsDirectory makes its examination busy when UpdateState
 * runs and is deleted when that busy state is cleared.
 */
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using TaldaNor.Module.DC;
using Xunit;

namespace Program.Tests.Records
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so these tests never overlap on
    /// static state such as Config.Data or the shared marker directory.
    /// </summary>
    [Collection("Records")]
    public class ExaminationTests
    {
        [Fact]
        public void ExaminationBelongsToItsPatientAndChangesStatus()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IPatient patient = os.CreateObject<IPatient>();
                    patient.LastName = "Petrova";
                    IExamination examination = os.CreateObject<IExamination>();
                    examination.Patient = patient;
                    // Status is read before anything sets it, so Registered is the value a new
                    // examination starts with.
                    Assert.Equal(ExaminationStatus.Registered, examination.Status);
                    // The examiner is expected without being set: it is the Administrator that the
                    // automatic logon signed in as.
                    Assert.Equal("Administrator", examination.Examiner.UserName);
                    // The cast is needed because IExamination does not expose Oid. The conclusion
                    // file is already tied to its examination before the first commit.
                    Assert.Equal(((DCBaseObject)examination).Oid, examination.ConclusionFile.OwnerId);
                    os.CommitChanges();
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    // The patient is found through the database by last name, not taken from the
                    // first space, so this also checks what the commit stored.
                    IPatient patient = os.FindObject<IPatient>(CriteriaOperator.Parse("[LastName] = ?", "Petrova"));
                    IExamination examination = patient.Examinations.Single();
                    // The moniker is expected to begin with "PET", the examination's code and an
                    // underscore, whatever follows.
                    Assert.StartsWith("PET" + examination.ObjectCode + "_", examination.Moniker);
                    examination.Status = ExaminationStatus.InProgress;
                    examination.IsBusy = true;
                    // The marker named by the examination's Oid is checked before CommitChanges,
                    // so setting IsBusy writes it at once.
                    Assert.True(File.Exists(Path.Combine(ExaminationLogic.OpenedExaminationsDirectory, ((DCBaseObject)examination).Oid.ToString())));
                    os.CommitChanges();
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IExamination examination = os.GetObjects<IExamination>(new DevExpress.Data.Filtering.BinaryOperator("Status", ExaminationStatus.InProgress)).Single();
                    // The patient's flag is true only because its examination was committed busy
                    // in the previous space.
                    Assert.True(examination.Patient.HasIsBusyExaminations);
                    examination.IsBusy = false;
                    examination.Status = ExaminationStatus.Completed;
                    os.CommitChanges();
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IPatient patient = os.FindObject<IPatient>(CriteriaOperator.Parse("[LastName] = ?", "Petrova"));
                    // With the examination committed not busy, the patient reads as not busy.
                    Assert.False(patient.HasIsBusyExaminations);
                    Assert.Equal(ExaminationStatus.Completed, patient.Examinations.Single().Status);
                    os.Delete(patient);
                    os.CommitChanges();
                }
                // Deleting the patient is expected to take its examination with it, leaving none
                // at all.
                using (IObjectSpace os = app.CreateObjectSpace())
                    Assert.Empty(os.GetObjects<IExamination>());
            }
        }

        /// <summary>A patient read again once its examination is no longer busy is no longer busy either (it may be deleted).</summary>
        [Fact]
        public void PatientReadAgainAfterItsExaminationEndsIsNotBusy()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IExamination examination = os.CreateObject<IExamination>();
                    examination.Patient = os.CreateObject<IPatient>();
                    examination.Patient.LastName = "Busy";
                    examination.IsBusy = true;
                    os.CommitChanges();
                }
                // The workspace stays open while another space changes the data underneath it.
                using (IObjectSpace workspace = app.CreateObjectSpace())
                {
                    IPatient patient = workspace.FindObject<IPatient>(CriteriaOperator.Parse("[LastName] = ?", "Busy"));
                    Assert.True(patient.HasIsBusyExaminations);
                    using (IObjectSpace os = app.CreateObjectSpace())
                    {
                        os.GetObjects<IExamination>().Single().IsBusy = false;
                        os.CommitChanges();
                    }
                    // Without Refresh the workspace would keep its cached patient, and the flag
                    // would still read true.
                    workspace.Refresh();
                    Assert.False(patient.HasIsBusyExaminations);
                }
            }
        }

        /// <summary>
        /// A marker another run left makes its examination busy at the start, as that run wrote it;
        /// cleared here, the examination is free and the marker gone.
        /// </summary>
        [Fact]
        public void MarkerOfAnotherRunIsFoundAsItIsAndGoesWithTheBusyState()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                // The key is kept outside the first space because the marker path and the later
                // lookup both need it.
                System.Guid id;
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IExamination examination = os.CreateObject<IExamination>();
                    examination.Patient = os.CreateObject<IPatient>();
                    os.CommitChanges();
                    id = ((DCBaseObject)examination).Oid;
                }
                string marker = Path.Combine(ExaminationLogic.OpenedExaminationsDirectory, id.ToString());
                // The directory may not exist yet in this run; CreateDirectory does nothing when
                // it already does.
                Directory.CreateDirectory(ExaminationLogic.OpenedExaminationsDirectory);
                string[] written = { "rec.garlara", System.Guid.Empty.ToString(), "Doctor" };
                File.WriteAllLines(marker, written);
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    // UpdateState is expected to set IsBusy on each examination whose Oid names a
                    // marker file.
                    ExaminationLogic.UpdateState(os);
                    IExamination examination = os.GetObjectByKey<IExamination>(id);
                    Assert.True(examination.IsBusy);
                    // The marker's lines are compared as written, so UpdateState only reads the
                    // file and does not rewrite it.
                    Assert.Equal(written, File.ReadAllLines(marker));
                    // The space is disposed without a commit. The marker still disappears, so
                    // clearing IsBusy removes it at once.
                    examination.IsBusy = false;
                }
                Assert.False(File.Exists(marker));
            }
        }
    }
}
