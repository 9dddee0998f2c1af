/*
 * Declares the XAF domain component interfaces for people, contacts, addresses and identity cards,
 * along with their enums. Attributes here control persistence, display names, field sizes,
 * validation and conditional appearance. Read-only non-persistent members such as Address,
 * ContactInformation and Age are filled in by the matching domain logic classes through their Get_
 * methods. Construction, saving and deleting hooks for these interfaces also live in those
 * classes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using System.Xml.Serialization;

namespace DomainComponents.Common
{
	#region DomainComponents

    #region Person
    /// <summary>
    /// NonPersistentDc on the interface means IAddressable is not stored as its own table; it only
    /// contributes its two address references to the components that inherit it.
    /// </summary>
    [DomainComponent, DeferredDeletion(false), NonPersistentDc]
    public interface IAddressable
    {
        /// <summary>
        /// Aggregated makes the address owned by the addressable object, so it is edited and
        /// deleted together with its owner.
        /// </summary>
        [DevExpress.ExpressApp.DC.Aggregated]
        IGenericAddress RegistrationAddress { get; set; }
        [DevExpress.ExpressApp.DC.Aggregated]
        IGenericAddress LivingAdress { get; set; }

    }

    [DomainComponent, DeferredDeletion(false), XafDefaultProperty("MainPhone")]
    public interface IContact
    {
        [XafDisplayName("Main Phone Number")]
        String MainPhone { get; set; }
        [XafDisplayName("Email")]
        String E_mail { get; set; }
        String Address { get; set; }
        [Browsable(false), FieldSize(FieldSizeAttribute.Unlimited)]
        String ContactDescription { get; set; }
        /// <summary>
        /// Computed by GenericContactLogic.Get_ContactInformation from the phone and email; it has
        /// no setter and is not stored.
        /// </summary>
        [NonPersistentDc, Browsable(false)]
        String ContactInformation { get; }

    }
    [DomainComponent, DeferredDeletion(false)]
    public interface IGenericAddress
    {
        /// <summary>
        /// Computed by GenericAddressLogic.Get_Address from the five stored parts below.
        /// </summary>
        [Browsable(false), NonPersistentDc]
        String Address { get; }
        [FieldSize(128)]
        String Street { get; set; }
        [FieldSize(128)]
        String City { get; set; }
        [FieldSize(128)]
        String State { get; set; }
        [FieldSize(128)]
        String Zip { get; set; }
        [FieldSize(128)]
        String Country { get; set; }

    }
    #endregion

    #region Person
    /// <summary>
    /// Several names share one value: Unknown and Undefine both equal None (0), and the last two
    /// members alias Male (1) and Female (2). XmlIgnore keeps Unknown out of XML serialization.
    /// </summary>
    public enum Gender { [XmlIgnore] Unknown = None, None = 0, Undefine = None, Male, Female, Мужской = Male, Женский = Female }
    public enum MartialStatus { None, Single, Married, Divorced, Widowed }

    /// <summary>
    /// The criteria rule trims LastName before testing it, so a name of only spaces fails on save
    /// even though the plain required-field rule on LastName would accept it.
    /// </summary>
    [DomainComponent, XafDefaultProperty("FullName"), DeferredDeletion(false),
        RuleCriteria("RuleRequiredField for IPerson.LastName trim", DefaultContexts.Save, "!IsNullOrEmpty(Trim(LastName))", CustomMessageTemplate = "Patient's last name must be specified!")]
    public interface IPerson
    {

        /// <summary>
        /// Read-only text filled by PersonLogic.Get_Age; AllowEdit False keeps editors from
        /// offering input.
        /// </summary>
        [XafDisplayName("Age")
        , CustomAttribute("AllowEdit", "False")
        , NonPersistentDc ]
        String Age { get; }
        [XafDisplayName("Last name"), FieldSize(128), RuleRequiredField("RuleRequiredField for IPerson.LastName", DefaultContexts.Save, CustomMessageTemplate = "Patient's last name must be specified!") ]
        String LastName { get; set; }
        [XafDisplayName("First name"), FieldSize(128)]
        String FirstName { get; set; }
        /// <summary>
        /// ImmediatePostData posts each edit at once, so PersonLogic.BeforeChange_Birthday can
        /// refresh the age while the user is still editing.
        /// </summary>
        [ImmediatePostData]
        DateTime Birthday { get; set; }
        Gender Gender { get; set; }
        [FieldSize(128), XafDisplayName("ID")]
        String ID { get; set; }
        [XafDisplayName("Middle name"), FieldSize(128)]
        String MiddleName { get; set; }
        [XafDisplayName("Martial status")]
        MartialStatus MartialStatus { get; set; }
        [FieldSize(100), XafDisplayName("Job title")]
        String JobTitle { get; set; }
        [FieldSize(100)]
        String PlaceOfEmployment { get; set; }
        /// <summary>
        /// The photo is loaded only when first accessed (Delayed), stored without a size limit, and
        /// converted to and from storage by ImageValueConverter.
        /// </summary>
        [Delayed(true), Size(SizeAttribute.Unlimited), ValueConverter(typeof(ImageValueConverter))]
        Image Photo { get; set; }
        
    }
    /// <summary>
    /// XafDefaultProperty names the stored text property
    /// IdentifyCardInfo.
    /// </summary>
    [DomainComponent, XafDefaultProperty("IdentifyCardInfo"), DeferredDeletion(false)]
    public interface IPersonIdentityCard
    {
        [XafDisplayName("Type")]
        IIdentifyCardType IdentityCardType { get; set; }
        [FieldSize(512)]
        String IdentifyCardInfo { get; set; }

    }

    #endregion

    #region xxx
    /// <summary>
    /// When allowTodel is false, both rules apply: DocumentName becomes read-only and the Delete
    /// action is disabled. IIdentityCardLogic.OnDeleting enforces the same flag on the server side.
    /// </summary>
    [DomainComponent, 
        Appearance("DisableDocumentNameEdit", TargetItems = "DocumentName,", Enabled = false, Criteria = "allowTodel=false" ),
        Appearance("IdentifyCardTypeDeleteRule", AppearanceItemType = "Action", Criteria = "allowTodel = false", Enabled = false, TargetItems = "Delete"),
        DeferredDeletion(false)]
    public interface IIdentifyCardType
    {
        [RuleRequiredField("RuleRequiredField for IIdentifyCardType.DocumentName", DefaultContexts.Save,
            CustomMessageTemplate = "Document name must be specified!")]
        String DocumentName { get; set; }

        /// <summary>
        /// Set to true by IIdentityCardLogic.AfterConstruction; it is hidden from the UI and drives
        /// the appearance rules above.
        /// </summary>
        [Browsable(false)]
        Boolean allowTodel { get; set; }
    }

    #endregion

    #endregion
}
