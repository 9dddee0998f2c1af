/*
 * Defines a referring organization as an XAF domain component, shown by its name. It is physically
 * deleted rather than soft-deleted.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using TaldaNor.Common;
using DevExpress.Persistent.Validation;

namespace TaldaNor.Module.DC {
    [DomainComponent]
    [XafDefaultProperty("OrganizationName")]
    [DeferredDeletion(false)]
    public interface ISendByOrganization {
        [XafDisplayName("OrganizationName")]        
        [RuleRequiredField("RuleRequiredField for ISendByOrganization.OrganizationName", DefaultContexts.Save, "Organization name must be specified!")]
        string OrganizationName { get; set; }
        [FieldSize(-1)]
        string Desctiption { get; set; }
    } 
}
