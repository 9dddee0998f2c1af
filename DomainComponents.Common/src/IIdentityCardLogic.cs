/*
 * Guards deletion of identity card types. A new type starts out deletable. OnDeleting first
 * rejects types flagged as protected, then queries the object space and rejects any type still
 * referenced by a person's identity card. Both refusals raise a UserFriendlyException with
 * localized text, which cancels the delete.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Data.Filtering;

namespace DomainComponents.Common
{
    [DomainLogic(typeof(IIdentifyCardType))]
    public class IIdentityCardLogic
    {
        /// <summary>
        /// New types are deletable by default; protection comes only from setting allowTodel to
        /// false elsewhere.
        /// </summary>
        public static void AfterConstruction(IIdentifyCardType cardType)
        {
            cardType.allowTodel = true;
        }
        /// <summary>
        /// The flag is checked before the query, so protected types are refused without a database
        /// lookup. A single referencing card is enough to block the delete.
        /// </summary>
        public static void OnDeleting(IIdentifyCardType cardType, IObjectSpace objectSpace)
        {
            if (!cardType.allowTodel)
            {
                throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions", "SecuredObjectDelAttempt"));
            }
            IList<IPersonIdentityCard> result = Get_PersonIdentityCards(cardType, objectSpace);
            if ( (result != null) && (result.Count > 0) )
            {
               throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Messages", "RelatedObjectsDelWarning"));
            }
        }
        /// <summary>
        /// Uses a parameterized criterion on the IdentityCardType reference, so the card type is
        /// passed as a value and not spliced into the criteria text.
        /// </summary>
        public static IList<IPersonIdentityCard> Get_PersonIdentityCards(IIdentifyCardType cardType, IObjectSpace objectSpace )
        {
            CriteriaOperator criterion = CriteriaOperator.Parse("[IdentityCardType] = ?", cardType);
            return objectSpace.GetObjects<IPersonIdentityCard>(criterion);
        }
    }
}
