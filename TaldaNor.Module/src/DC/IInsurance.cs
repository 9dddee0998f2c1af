/*
 * Declares an insurance domain component with a required name and a hidden allowTodel flag. When
 * that flag is false, two appearance rules disable the Delete action and the name editor. Deletion
 * is physical rather than deferred.
 */
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace TaldaNor.Module.DC
{

    [DomainComponent]
    [DeferredDeletion(false)]
    [Appearance("IInsuranceDeleteRule",
        AppearanceItemType = "Action",
        TargetItems = "Delete", Enabled = false,
        Criteria = "allowTodel = false")]
    [Appearance("DisableIsuranceNameEdit", TargetItems = "IsuranceName,",
    Enabled = false, Criteria = "allowTodel=false")]
    public interface IInsurance
    {
        [RuleRequiredField("RuleRequiredField for IInsurance.IsuranceName",
            DefaultContexts.Save, "Insurance name must be specified!")]
        string IsuranceName { get; set; }
        [Browsable(false)]
        bool allowTodel { get; set; }
    }
}
