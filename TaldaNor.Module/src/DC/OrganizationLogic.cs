/*
 * Domain logic for IOrganization. It keeps a single organization record that callers get through
 * GetInstance, finds departments by a criteria query, and blocks deleting the organization.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Security;
using TaldaNor.Configuration;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(IOrganization))]
    public class OrganizationLogic
    {
        /// <summary>
        /// Returns the first organization the object space finds (a null criteria matches any).
        /// When none exists it creates one with empty name and id and no logo. The new object is
        /// not committed here, so it stays new until the caller's object space commits.
        /// </summary>
        public static IOrganization GetInstance(IObjectSpace objectSpace)
        {
            IOrganization organizationObj = objectSpace.FindObject<IOrganization>(null);
            if (organizationObj == null)
            {
                organizationObj = objectSpace.CreateObject<IOrganization>();
                organizationObj.OrganizationName = string.Empty;
                organizationObj.OrganizationId = string.Empty;
                organizationObj.Logo = null;
            }
            return organizationObj;
        }

        /// <summary>
        /// Returns the departments whose Department property equals the given organization.
        /// </summary>
        public static IList<IDepartment> Get_Departments(IOrganization organization, IObjectSpace objectSpace)
        {
            DevExpress.Data.Filtering.CriteriaOperator criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("[Department] = ?", organization);
            return objectSpace.GetObjects<IDepartment>(criteria);
        }

        /// <summary>
        /// Deletion is refused in every case, which keeps the record GetInstance relies on.
        /// </summary>
        public static void OnDeleting(IOrganization organization)
        {
            throw new UserFriendlyException(@"This object cannot be deleted.");
        }
    }
}
