/*
 * Drives the records program through its start-up windows and checks the outcome. The tests cover
 * a first start that creates a database, logon with a password, choosing a user at logon, the exit
 * confirmation, and moving to another database. Each test builds a RecordsProgram and registers
 * OnWindow handlers for the windows it expects, in the order they appear, before Start or
 * FirstStart opens them. The handlers fill in fields and accept, and values captured inside them
 * are asserted once the program has returned. FirstStart and Listed are shared with the other test
 * classes, which do their work inside FirstStart's main-window callback.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Templates;
using TaldaNor.DBUpdater;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Templates;
using TaldaNor.Win;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>
    /// All the records test classes share this collection, so xUnit runs their tests one after
    /// another and never two programs at once.
    /// </summary>
    [Collection("Records")]
    public class StartTests
    {
        /// <summary>
        /// First start: the database dialog adds a new database, the program creates it and asks
        /// for the organization and the first doctor, then shows the main window.
        /// </summary>
        internal static void FirstStart(RecordsProgram program, System.Action<MainFormTemplate> inMainWindow)
        {
            // The handlers must be registered before Start, because Start is what opens the
            // windows they answer. The last handler closes the main window, and the assertions in
            // callers run only after that.
            NewDatabase(program, "Clinic", program.DatabaseFile, "City Clinic", inMainWindow);
            program.Start();
        }

        /// <summary>The next database dialog adds a new database; its organization and doctor are given, then its main window opens.</summary>
        static void NewDatabase(RecordsProgram program, string name, string file, string organization, System.Action<MainFormTemplate> inMainWindow)
        {
            // The first handler answers the database dialog. It adds an entry with the given name
            // and file, and the OK result closes the dialog so that the program goes on to create
            // that database.
            program.OnWindow<DatabasesManagmentDialog>(d =>
            {
                d.AddDatabase(name, file);
                d.DialogResult = DialogResult.OK;
            });
            // The popup's current object holds the values the new database asks for. The employee
            // is always named "Doctor", and the first-start test later looks up an Employee by
            // that user name and checks it has the Doctor built-in role.
            program.OnWindow<CustomPopupForm>(f =>
            {
                UserSuppliedValues values = (UserSuppliedValues)f.Frame.View.CurrentObject;
                values.Organization = organization;
                values.Employee = "Doctor";
                f.Accept();
            });
            // The callback runs first, while the main window is still open. Closing afterwards
            // goes through the exit confirmation; the close test shows that message twice when the
            // callback closes the window once itself.
            program.OnWindow<MainFormTemplate>(f =>
            {
                inMainWindow(f);
                f.Close();
            });
        }

        /// <summary>
        /// Looks up a dashboard item of the main window by its id and returns the objects of the
        /// list view in that item's nested frame. The main window's view must be a DashboardView
        /// and the item a DashboardViewItem, or a cast fails.
        /// </summary>
        internal static List<object> Listed(MainFormTemplate main, string itemId)
        {
            DashboardViewItem item = (DashboardViewItem)((DashboardView)main.Frame.View).FindItem(itemId);
            return ViewControls.Objects((DevExpress.ExpressApp.ListView)item.Frame.View).Cast<object>().ToList();
        }

        /// <summary>
        /// The callback captures the window caption, the logged-on user and the patient list while
        /// the main window is open; the asserts follow once FirstStart has returned.
        /// </summary>
        [Fact]
        public void FirstStartCreatesTheDatabaseAndAsksForOrganizationAndDoctor()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                string user = null, caption = null;
                List<object> patients = null;
                FirstStart(program, main =>
                {
                    caption = main.Text;
                    user = SecuritySystem.CurrentUserName;
                    patients = Listed(main, "wsPatients");
                });
                Assert.True(File.Exists(program.DatabaseFile));
                Assert.Equal("Doctor", user);
                // The check is a prefix match, so text after the organization name in the caption
                // doesn't matter.
                Assert.StartsWith("City Clinic", caption);
                // A freshly created database already lists exactly one patient; other tests rely
                // on this single sample patient.
                Assert.Single(patients);
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                {
                    Assert.Equal("City Clinic", OrganizationLogic.GetInstance(os).OrganizationName);
                    // Finds the employee by its user name through a criteria string parsed at run
                    // time.
                    Employee doctor = os.FindObject<Employee>(DevExpress.Data.Filtering.CriteriaOperator.Parse("UserName = 'Doctor'"));
                    // Only roles of type ExtendedSecurityRole are searched for the "Doctor"
                    // built-in identifier.
                    Assert.Contains(doctor.Roles.OfType<ExtendedSecurityRole>(), r => r.BuiltInIdentifier == "Doctor");
                }
            }
        }

        /// <summary>
        /// The soft types are registered while plug-ins load at start, so an empty callback is
        /// enough before querying them.
        /// </summary>
        [Fact]
        public void TheProgramLoadsThePluginsAndRegistersTheirSoftTypes()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                FirstStart(program, main => { });
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Equal(new[] { "EEG Studio", "EEG Synapse", "WinEEG" }, os.GetObjects<ExaminationSoftType>().Select(t => t.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void LogonAsksForThePasswordAgainUntilItIsRight()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                FirstStart(program, main => { });
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                {
                    // A password is set and committed so that the next start must ask for it.
                    os.FindObject<Employee>(DevExpress.Data.Filtering.CriteriaOperator.Parse("UserName = 'Doctor'")).SetPassword("secret");
                    os.CommitChanges();
                }
                // The application from the first start is disposed before Start runs again, and
                // the logon handler below answers the form of this second start.
                program.Application.Dispose();
                string user = null;
                program.OnWindow<CustomPopupForm>(f =>
                {
                    TaldaNor.Module.Security.CustomLogonParameters logon = (TaldaNor.Module.Security.CustomLogonParameters)f.Frame.View.CurrentObject;
                    logon.Password = "wrong";
                    f.Accept();
                    // A wrong password must leave the logon form open for another try.
                    Assert.True(f.Visible);
                    logon.Password = "secret";
                    // The second Accept, with the right password, lets the main window open.
                    f.Accept();
                });
                program.OnWindow<MainFormTemplate>(f =>
                {
                    user = SecuritySystem.CurrentUserName;
                    f.Close();
                });
                program.Start();
                Assert.Equal("Doctor", user);
                // The mismatch message is expected exactly once, for the single wrong attempt.
                Assert.Single(program.Messages, m => m == "CustomAuthenticationExceptionPasswordMismatch");
            }
        }

        /// <summary>The logon form lists the active users by name; the one chosen there logs on with its password.</summary>
        [Fact]
        public void UserChosenAtLogonFromTheListIsLoggedOn()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                FirstStart(program, main => { });
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                {
                    // Two employees now have passwords: the first-start doctor and a newly created
                    // nurse.
                    os.FindObject<Employee>(DevExpress.Data.Filtering.CriteriaOperator.Parse("UserName = 'Doctor'")).SetPassword("doctor");
                    Employee nurse = os.CreateObject<Employee>();
                    nurse.UserName = "Nurse";
                    nurse.SetPassword("nurse");
                    os.CommitChanges();
                }
                program.Application.Dispose();
                List<string> users = null;
                string user = null;
                program.OnWindow<CustomPopupForm>(f =>
                {
                    object logon = f.Frame.View.CurrentObject;
                    // Reaches the Employee property through TypeDescriptor so that its converter
                    // supplies the names the form offers.
                    System.ComponentModel.PropertyDescriptor employee = System.ComponentModel.TypeDescriptor.GetProperties(logon)["Employee"];
                    // Captures the offered user names before one of them is chosen.
                    users = WorkspaceTests.Choices(employee);
                    WorkspaceTests.Choose(logon, employee, "Nurse");
                    ((TaldaNor.Module.Security.CustomLogonParameters)logon).Password = "nurse";
                    f.Accept();
                });
                program.OnWindow<MainFormTemplate>(f =>
                {
                    user = SecuritySystem.CurrentUserName;
                    f.Close();
                });
                program.Start();
                // An Administrator user is offered besides the two employees set up above; sorting
                // makes the order irrelevant.
                Assert.Equal(new[] { "Administrator", "Doctor", "Nurse" }, users.OrderBy(u => u));
                Assert.Equal("Nurse", user);
            }
        }

        /// <summary>
        /// Trace: Close with No queued leaves the window visible, and the first confirmation
        /// message is recorded. Yes is then queued, so NewDatabase's own Close exits after a second
        /// confirmation.
        /// </summary>
        [Fact]
        public void ClosingTheMainWindowAsksBeforeTheProgramExits()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                bool stayedOpen = false;
                FirstStart(program, main =>
                {
                    // Each queued answer is consumed by one confirmation box, so it must be queued
                    // before the Close that asks.
                    program.Answers.Enqueue(DialogResult.No);
                    main.Close();
                    stayedOpen = main.Visible;
                    program.Answers.Enqueue(DialogResult.Yes);
                });
                Assert.True(stayedOpen);
                // Two confirmations are expected: one from the refused close and one from the
                // final close.
                Assert.Equal(2, program.Messages.Count(m => m == "ApplicationExitConfirmation"));
            }
        }

        /// <summary>
        /// The config manager moves the program to another database: after the exit confirmation
        /// the database dialog adds a new one, which is created with its organization and doctor,
        /// and the main window opens on it.
        /// </summary>
        [Fact]
        public void ConfigManagerMovesTheProgramToANewDatabase()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                // The second database lives in its own folder under the program folder.
                string second = Path.Combine(program.Folder, "Databases", "Second", "Second.mdb");
                string caption = null;
                FirstStart(program, main =>
                {
                    // Registers the database, popup and main-window handlers for the second
                    // database before the action that leads to them. The caption of the new main
                    // window is captured.
                    NewDatabase(program, "Second", second, "Second Clinic", f => caption = f.Text);
                    // Answers the exit confirmation that comes before the database dialog.
                    program.Answers.Enqueue(DialogResult.Yes);
                    // Clicks the config manager action's toolbar item as a user would, instead of
                    // executing the action directly.
                    WorkspaceTests.ToolbarItem(main, main.Frame.GetController<TaldaNor.Module.Win.Controllers.DatabaseTransferController>().Actions[TaldaNor.Module.Win.Controllers.DatabaseTransferController.ConfigurationManagerActionId]).PerformClick();
                });
                // The file being on disk shows that the second database was created.
                Assert.True(File.Exists(second));
                Assert.StartsWith("Second Clinic", caption);
            }
        }
    }
}
