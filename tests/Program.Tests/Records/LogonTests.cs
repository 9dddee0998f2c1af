/*
 * Checks CustomAuthentication as the application's logon. A wrong password must throw, and the
 * right one must sign in as that employee. Logon without asking must be offered only while the
 * Administrator has an empty password.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.Data.Filtering;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.Security;
using Xunit;

namespace Program.Tests.Records
{
    [Collection("Records")]
    public class LogonTests
    {
        [Fact]
        public void EmployeeLogsOnWithItsPassword()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    Employee doctor = os.CreateObject<Employee>();
                    doctor.UserName = "doctor";
                    doctor.SetPassword("secret");
                    os.CommitChanges();
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    Employee doctor = os.FindObject<Employee>(CriteriaOperator.Parse("UserName = 'doctor'"));
                    // The same authentication object takes new parameters after the failed
                    // attempt, and Logon then succeeds.
                    app.Authentication.SetLogonParameters(new CustomLogonParameters { Employee = doctor, Password = "wrong" });
                    Assert.Throws<AuthenticationException>(() => app.Logon());
                    app.Authentication.SetLogonParameters(new CustomLogonParameters { Employee = doctor, Password = "secret" });
                    app.Logon();
                    Assert.Equal("doctor", SecuritySystem.CurrentUserName);
                    // The current user id is expected to be the employee's Oid.
                    Assert.Equal(doctor.Oid, SecuritySystem.CurrentUserId);
                }
            }
        }

        [Fact]
        public void EmptyPasswordLogsOnWithoutAskingOnlyForTheOneActiveEmployee()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                // StartUp reads the employees of the fresh database, where the Administrator has
                // no password, so logon need not ask.
                using (IObjectSpace os = app.CreateObjectSpace())
                    app.Authentication.StartUp(os);
                Assert.False(app.Authentication.AskLogonParameters);
                app.Logon();
                Assert.Equal("Administrator", SecuritySystem.CurrentUserName);

                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    // The password is changed and committed in its own space before the fresh
                    // authentication reads the employees.
                    os.FindObject<Employee>(CriteriaOperator.Parse("UserName = 'Administrator'")).SetPassword("admin");
                    os.CommitChanges();
                }
                // A new instance is used because app.Authentication already decided during its own
                // StartUp; this one decides again from the changed database.
                CustomAuthentication fresh = new CustomAuthentication();
                using (IObjectSpace os = app.CreateObjectSpace())
                    fresh.StartUp(os);
                Assert.True(fresh.AskLogonParameters);
                // When asking, no employee is chosen in advance.
                Assert.Null(((CustomLogonParameters)fresh.LogonParameters).Employee);
            }
        }
    }
}
