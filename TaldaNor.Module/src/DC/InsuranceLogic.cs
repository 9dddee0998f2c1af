/*
 * Domain logic for IInsurance. It lets new insurance records be deleted by default and refuses
 * deletion while the flag is off or while any patient still refers to the record.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(IInsurance))]
    public class InsuranceLogic
    {
        public static void AfterConstruction(IInsurance insurance)
        {
            // New records start deletable. A record whose flag is later cleared can no longer be
            // removed.
            insurance.allowTodel = true;
        }
        /// <summary>
        /// Both checks throw a UserFriendlyException with localized text. The flag is checked
        /// first, so a protected record reports the protected-object message even when patients
        /// also refer to it.
        /// </summary>
        public static void OnDeleting(IInsurance insurance, IObjectSpace objectSpace)
        {

            if (!insurance.allowTodel)
                throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Exceptions", "SecuredObjectDelAttempt"));

            IList<IPatient> retVal = Get_Patients(insurance, objectSpace);
            if (retVal != null && retVal.Count > 0)
            {
                throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText(@"Messages", "RelatedObjectsDelWarning"));
            }
        }

        /// <summary>
        /// Loads every patient whose Insurance reference equals this record. OnDeleting uses it to
        /// refuse deletion while the list is not empty.
        /// </summary>
        public static IList<IPatient> Get_Patients(IInsurance insurance, IObjectSpace objectSpace)
        {
            DevExpress.Data.Filtering.CriteriaOperator criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("[Insurance] = ?", insurance);
            return objectSpace.GetObjects<IPatient>(criteria);
        }
    }
}
