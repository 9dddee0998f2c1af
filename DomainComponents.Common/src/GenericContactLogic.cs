/*
 * Holds the construction hook and the computed summary for contacts.
 */
using System;
using DevExpress.ExpressApp.DC;

namespace DomainComponents.Common
{
    [DomainLogic(typeof(IContact))]
    public class GenericContactLogic
    {
        /// <summary>
        /// Starts all four stored text fields as empty strings instead of null, so string
        /// formatting and comparisons see text.
        /// </summary>
        public static void AfterConstruction(IContact contact)
        {
            contact.MainPhone = string.Empty;
            contact.E_mail = string.Empty;
            contact.Address = string.Empty;
            contact.ContactDescription = string.Empty;
        }
        /// <summary>
        /// Joins phone and email with a space and trims the result; with an empty phone only the
        /// email remains, and a null contact gives an empty string.
        /// </summary>
        public static string Get_ContactInformation(IContact contact)
        {
            string result = string.Empty;
            if (contact != null)
            {
                result = string.Format("{0} {1}", contact.MainPhone, contact.E_mail);
            }

            return result.TrimStart().TrimEnd();
        }
    }
}
