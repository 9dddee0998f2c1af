/*
 * Declares the terms-of-payment domain component that IPatient references, with a name that must
 * be filled before saving and a free-text description.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using TaldaNor.Common;
using DevExpress.Persistent.Validation;

namespace TaldaNor.Module.DC {
    /// <summary>
    /// Deleted immediately, not soft-deleted; patients referencing it are affected.
    /// </summary>
    [DomainComponent]
    [XafDefaultProperty("Name")]
    [DeferredDeletion(false)]
    public interface ITermsOfPayment {
        /// <summary>
        /// Validation rejects a save in the default Save context while Name is empty; Name is also
        /// the default property that lists and lookups show.
        /// </summary>
        [XafDisplayName("Name")]           
        [RuleRequiredField("RuleRequiredField for ITermsOfPayment.Name", DefaultContexts.Save, "Terms of payment name must be specified!")]
        string Name { get; set; }
        /// <summary>
        /// Stored as unlimited-length text, like the description of ISendByOrganization.
        /// </summary>
        [FieldSize(-1)]
        string Desctiption { get; set; }
    }
}
