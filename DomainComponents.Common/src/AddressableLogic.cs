/*
 * Attaches domain logic to IAddressable, whose construction hook does nothing, so both aggregated
 * addresses start unset.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;

namespace DomainComponents.Common
{
     [DomainLogic(typeof(IAddressable))]
     public class AddressableLogic
     {
         public static void AfterConstruction(IAddressable addressable)
         {
             return;
         }

     }
}
