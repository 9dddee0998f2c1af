/*
 * Supplies the creation, lookup and deletion rules of the IDepartment domain component. A new
 * department is marked deletable and attached to an existing organization. Three lookups find the
 * employees, patients and examinations whose Department is this department, and OnDeleting uses
 * them to refuse removing a department that is still referenced or marked as not deletable.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Data.Filtering;
using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(IDepartment))]
    public class DepartmentLogic
    {
        // Implements the logic for the IDepartment domain component.

        public static void AfterConstruction(IDepartment department, IObjectSpace objectSpace) {
            // New departments start deletable; OnDeleting refuses them only after something clears
            // allowTodel.
            department.allowTodel = true;

            // A null criteria matches any IOrganization, so with several organizations which one
            // is assigned is not decided here; with none, Organization stays unset.
            IOrganization organization = objectSpace.FindObject<IOrganization>(null);
            if (organization != null)
            {
                department.Organization = organization;
            }
        }

        public static IList<Employee> Get_Employees(IDepartment department, IObjectSpace objectSpace)
        {
            // The same [Department] = ? parameter filter is used for the patient and examination
            // lookups below.
            CriteriaOperator criteria = CriteriaOperator.Parse("[Department] = ?", department);
            return objectSpace.GetObjects<Employee>(criteria);
        }

        public static IList<IPatient> Get_RegisteredPatient(IDepartment department, IObjectSpace objectSpace)
        {
            CriteriaOperator criteria = CriteriaOperator.Parse("[Department] = ?", department);
            return objectSpace.GetObjects<IPatient>(criteria);
        }

        public static IList<IExamination> Get_RegisteredExamination(IDepartment department, IObjectSpace objectSpace)
        {
            CriteriaOperator criteria = CriteriaOperator.Parse("[Department] = ?", department);
            return objectSpace.GetObjects<IExamination>(criteria);
        }

        public static void OnDeleting(IDepartment department, IObjectSpace objectSpace) {
            // Checks run in order: protection flag, then employees, patients, examinations. The
            // first failure throws, so the user sees a single message even when several kinds of
            // records refer to the department, and the exception stops the deletion.
            if(!department.allowTodel) throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions", "SecuredObjectDelAttempt"));
            
            IList<Employee> employee = Get_Employees(department, objectSpace);
            if(employee != null && employee.Count > 0) throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Messages", "RelatedObjectsDelWarning"));

            IList<IPatient> patient = Get_RegisteredPatient(department, objectSpace);
            if (patient != null && patient.Count > 0) throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Messages", "RelatedObjectsDelWarning"));

            IList<IExamination> examination = Get_RegisteredExamination(department, objectSpace);
            if (examination != null && examination.Count > 0) throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Messages", "RelatedObjectsDelWarning"));
        }
    }
}
