/*
 * Starts a new person identity card with no type selected and empty info text.
 */
using DevExpress.ExpressApp.DC;

namespace DomainComponents.Common
{
    [DomainLogic(typeof(IPersonIdentityCard))]
    public class PersonIdentityCardLogic
    {
        public static void AfterConstruction(IPersonIdentityCard card)
        {
            card.IdentityCardType = null;
            card.IdentifyCardInfo = string.Empty;
        }
    }
}
