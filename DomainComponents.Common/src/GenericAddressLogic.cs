/*
 * Builds the display text for a generic address from its stored parts.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;

namespace DomainComponents.Common
{
    [DomainLogic(typeof(IGenericAddress))]
    public class GenericAddressLogic
    {
        /// <summary>
        /// Joins Zip, Country, State, City and Street with single spaces and trims the ends. An
        /// empty Zip therefore loses its leading space, while empty middle parts leave doubled
        /// spaces. A null address yields an empty string.
        /// </summary>
        public static string Get_Address(IGenericAddress address)
        {
            string result = string.Empty;
            if (address != null)
            {
                result = string.Format("{0} {1} {2} {3} {4}", address.Zip, address.Country, address.State, address.City, address.Street);
            }
            return result.TrimStart().TrimEnd();
        }
    }
}
