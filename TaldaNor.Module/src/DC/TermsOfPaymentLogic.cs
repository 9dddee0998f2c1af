/*
 * Domain logic for payment terms: new records get empty Name and Desctiption instead of null, and
 * deletion is refused with a localized UserFriendlyException while any patient still refers to the
 * terms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    [DomainLogic(typeof(ITermsOfPayment))]
    public class TermsOfPaymentLogic
    {
        /// <summary>
        /// New payment terms start with empty strings rather than null.
        /// </summary>
        public static void AfterConstruction(ITermsOfPayment payment)
        {
            payment.Name = string.Empty;

            payment.Desctiption = string.Empty;
        }

        /// <summary>
        /// Deletion is refused while any patient references these payment terms through
        /// TermsOfPayment. The check queries the object space.
        /// </summary>
        public static void OnDeleting(ITermsOfPayment payment, IObjectSpace objectSpace)
        {
            // The terms object must be a DCBaseObject, or reading Oid throws; its Oid is the key
            // the filter matches.
            Guid paymentID = (payment as DCBaseObject).Oid;

            // The criterion follows each patient's TermsOfPayment reference to its Oid.
            CriteriaOperator directFilter = new BinaryOperator("TermsOfPayment.Oid", paymentID);
            if (!object.ReferenceEquals(directFilter, null))
            {
                IList<IPatient> retVal = objectSpace.GetObjects<IPatient>(directFilter);
                // One referencing patient is enough to block deletion.
                if (retVal != null && retVal.Any() )
                {
                    // The text comes from the Messages group under RelatedObjectsDelWarning, the
                    // same key SendByOrganizationLogic uses.
                    throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages", "RelatedObjectsDelWarning"));
                }
            }
        }
    }
}
