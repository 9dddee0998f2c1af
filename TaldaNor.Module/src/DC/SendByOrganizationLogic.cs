/*
 * Domain logic for ISendByOrganization. It starts new records with empty name and description and
 * refuses deletion while any examination refers to the organization through SentBy.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Validation;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Model;
using System.Security.Cryptography;
using DevExpress.Xpo.DB;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(ISendByOrganization))]
    public class SendByOrganizationLogic
    {
        public static void AfterConstruction(ISendByOrganization organization)
        {
            organization.OrganizationName = string.Empty;

            organization.Desctiption = string.Empty;
        }

        /// <summary>
        /// Filters examinations on SentBy.Oid equal to this record's key and throws a localized
        /// UserFriendlyException when at least one exists.
        /// </summary>
        public static void OnDeleting(ISendByOrganization organization, IObjectSpace objectSpace)
        {
            Guid paymentID = (organization as DCBaseObject).Oid;

            CriteriaOperator directFilter = new BinaryOperator("SentBy.Oid", paymentID);
            if (!object.ReferenceEquals(directFilter, null))
            {
                IList<IExamination> retVal = objectSpace.GetObjects<IExamination>(directFilter);
                if (retVal != null && retVal.Count > 0)
                {
                    throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages", "RelatedObjectsDelWarning"));
                }
            }
        }
    }
}
