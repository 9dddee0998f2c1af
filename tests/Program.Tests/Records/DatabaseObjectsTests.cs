/*
 * Checks the records database: the built-in objects a fresh database is seeded with, the items the
 * appearance rules disable on built-in or locked objects, and that protected or referenced objects
 * cannot be deleted. Each test opens its own RecordsApplication and object spaces in using blocks,
 * so all of them are disposed when the test ends.
 */
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DomainComponents.Common;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using TaldaNor.Module.Reports;
using Xunit;

namespace Program.Tests.Records
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other, so these tests do not
    /// touch the database at the same time.
    /// </summary>
    [Collection("Records")]
    public class DatabaseObjectsTests
    {
        [Fact]
        public void NewDatabaseHoldsTheBuiltInObjectsOnce()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                // Seeds the built-in objects through the updater module before any object is read.
                app.Modules.FindModule<TaldaNor.DBUpdater.DBUpdaterModule>().CreateDatabaseObjects();
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    // Single throws unless exactly one employee exists, so a second seeding that
                    // added a duplicate would fail here.
                    Employee admin = os.GetObjects<Employee>().Single();
                    Assert.Equal("Administrator", admin.UserName);
                    // The built-in administrator's password is empty.
                    Assert.True(admin.ComparePassword(""));
                    Assert.False(admin.AllowToDelete);
                    Assert.Equal("Administrators", admin.Roles.Cast<ExtendedSecurityRole>().Single().Name);
                    // The identifiers are sorted before the comparison, so the order in which they
                    // are fetched does not matter.
                    Assert.Equal(new[] { "Administrator", "Doctor", "Technician" },
                        os.GetObjects<ExtendedSecurityRole>().Select(r => r.BuiltInIdentifier).OrderBy(s => s));
                    Assert.Equal(new[] { "Birth certificate", "Passport" },
                        os.GetObjects<IIdentifyCardType>().Select(c => c.DocumentName).OrderBy(s => s));
                    Assert.Equal(2, os.GetObjects<ITermsOfPayment>().Count);
                    // The ? in the criteria is bound to ConclusionPreset, and the template found
                    // must point to a file that exists on disk.
                    TemplateFile conclusion = os.FindObject<TemplateFile>(CriteriaOperator.Parse("TemplateType = ?", TemplateType.ConclusionPreset));
                    Assert.True(File.Exists(conclusion.RealFileName));
                    // Three templates in all: the conclusion preset and two others.
                    Assert.Equal(3, os.GetObjects<TemplateFile>().Count);
                    Assert.Equal("BaseSequence", os.GetObjects<DBNumerator>().Single().Name);
                }
            }
        }

        // The job: the built-in administrator, its role and a report kept from editing show their
        // protected fields and Delete (the report's designer too) disabled.
        [Fact]
        public void BuiltInObjectsShowTheirProtectedItemsDisabled()
        {
            using (RecordsApplication app = new RecordsApplication())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Employee admin = os.FindObject<Employee>(CriteriaOperator.Parse("UserName = 'Administrator'"));
                // Equal compares sequences, so the disabled items must come back in exactly this
                // order.
                Assert.Equal(new[] { "UserName", "IsActive", "Roles" }, AppearanceController.DisabledItems(admin, "ViewItem", "DetailView", null));
                Assert.Equal(new[] { "Delete" }, AppearanceController.DisabledItems(admin, "Action", "DetailView", null));
                ExtendedSecurityRole role = os.FindObject<ExtendedSecurityRole>(CriteriaOperator.Parse("BuiltInIdentifier = 'Administrator'"));
                // Contains, rather than Equal, lets the role have other disabled items besides
                // Name.
                Assert.Contains("Name", AppearanceController.DisabledItems(role, "ViewItem", "DetailView", null));
                Assert.Equal(new[] { "Delete" }, AppearanceController.DisabledItems(role, "Action", "DetailView", null));
                // The report is never committed; turning off AllowToEdit is enough to disable
                // Delete and the designer in a list view.
                CustomReportData report = os.CreateObject<CustomReportData>();
                report.AllowToEdit = false;
                Assert.Equal(new[] { "Delete", "ShowReportDesigner" }, AppearanceController.DisabledItems(report, "Action", "ListView", null));
            }
        }

        [Fact]
        public void ProtectedAndReferencedObjectsAreNotDeleted()
        {
            using (RecordsApplication app = new RecordsApplication())
            {
                app.LogonAutomatically();
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    // Delete itself throws, before any commit, for the built-in administrator and
                    // its role.
                    Assert.Throws<UserFriendlyException>(() => os.Delete(os.FindObject<Employee>(CriteriaOperator.Parse("UserName = 'Administrator'"))));
                    Assert.Throws<UserFriendlyException>(() => os.Delete(os.FindObject<ExtendedSecurityRole>(CriteriaOperator.Parse("BuiltInIdentifier = 'Administrator'"))));
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IIdentifyCardType passport = os.FindObject<IIdentifyCardType>(CriteriaOperator.Parse("DocumentName = 'Passport'"));
                    IPatient patient = os.CreateObject<IPatient>();
                    patient.LastName = "Sidorov";
                    patient.IdentityCardType = passport;
                    // The patient is committed first, so the passport is already referenced when
                    // its delete is tried.
                    os.CommitChanges();
                    Assert.Throws<UserFriendlyException>(() => os.Delete(passport));
                }
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    IIdentifyCardType unused = os.FindObject<IIdentifyCardType>(CriteriaOperator.Parse("DocumentName = 'Birth certificate'"));
                    // Nothing references the birth certificate, so its delete and commit succeed.
                    os.Delete(unused);
                    os.CommitChanges();
                    // Of the two seeded card types, only the passport remains.
                    Assert.Equal(1, os.GetObjects<IIdentifyCardType>().Count);
                }
            }
        }
    }
}
