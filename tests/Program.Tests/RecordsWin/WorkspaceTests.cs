using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using TaldaNor.Module.Controllers;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Templates;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>The jobs of the main window's workspace: its patients and examinations lists and their actions.</summary>
    [Collection("Records")]
    public class WorkspaceTests
    {
        internal static Frame Item(MainFormTemplate main, string itemId)
        {
            return ((DashboardViewItem)((DashboardView)main.Frame.View).FindItem(itemId)).Frame;
        }

        [Fact]
        public void NewPatientIsSavedAndListedInTheWorkspace()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> patients = null;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        IPatient patient = (IPatient)f.Frame.View.CurrentObject;
                        patient.LastName = "Petrov";
                        patient.FirstName = "Ivan";
                        f.Frame.GetController<ModificationsController>().SaveAndCloseAction.DoExecute();
                    });
                    ((SimpleAction)Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionNewPatientId]).DoExecute();
                    patients = StartTests.Listed(main, "wsPatients");
                });
                Assert.Equal(2, patients.Count);
                Assert.Contains(patients.Cast<IPatient>(), p => p.LastName == "Petrov" && p.FirstName == "Ivan");
            }
        }
    }
}
