/*
 * Declares the patient record for the DevExpress XAF domain-component model. It combines person,
 * contact, identity-card and serial-registration members with medical, insurance and payment
 * fields. The type attributes drive list-view styling and disable deleting a patient while
 * `HasIsBusyExaminations` is true. The calculated flags marked `NonPersistentDc` are not stored
 * and feed those rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DomainComponents.Common;
using TaldaNor.Common;
using TaldaNor.Module.BusinessObjects;
using DevExpress.Persistent.Validation;

namespace TaldaNor.Module.DC {
    [DomainComponent]
    [XafDisplayName("Patient")]
    [XafDefaultProperty("FullName")]
    [VisibleInReports]
    [DeferredDeletion(false)]
    [Appearance("FullNameCellFontStyleItalic", AppearanceItemType = "ViewItem", Criteria = "NameAreFilled = false", Context = "ListView", TargetItems = "FullName", FontStyle = FontStyle.Italic)]
    [Appearance("FullNameCellFontStyleBold", AppearanceItemType = "ViewItem", Criteria = "HasIsBusyExaminations = true", Context = "ListView", TargetItems = "FullName", FontStyle = FontStyle.Bold)]
    [Appearance("RowColor", AppearanceItemType = "ViewItem", Criteria = "HasIsBusyExaminations = true", Context = "ListView", TargetItems = "*", BackColor = "LightYellow", FontColor = "Black")]
    [Appearance("DeletePatientActionConditionalAppearance", AppearanceItemType = "Action", Criteria = "HasIsBusyExaminations", TargetItems = "DeletePatientAction", Enabled = false)]
    public interface IPatient : IPerson, IContact, IPersonIdentityCard, ISerialDataObject  {
        [XafDisplayName("Full name")]
        [NonPersistentDc]
        [CustomAttribute("AllowEdit", "False")]
        string FullName { get; }
        bool Archived { get; set; }
        
        /// <summary>
        /// `Aggregated` makes each examination part of the patient, so examinations are saved and
        /// deleted together with it.
        /// </summary>
        [DevExpress.ExpressApp.DC.Aggregated]
        IList<IExamination> Examinations { get; }

        [NonPersistentDc]
        [Browsable(false)]
        DateTime LastVisit { get; }

        /// <summary>
        /// A field size of -1 maps the column to unlimited-length text instead of the default
        /// string size.
        /// </summary>
        [FieldSize(-1)]
        string Drugs { get; set; }

        [FieldSize(-1)]
        string DiseaseHistory { get; set; }

        IInsurance Insurance { get; set; }
        ITermsOfPayment TermsOfPayment { get; set; }

        string SSN { get; set; }

        [FieldSize(-1)]
        string Notes {get; set; } 

        /// <summary>
        /// Caps `Diagnosis` at 512 characters in the database column.
        /// </summary>
        [FieldSize(512)]
        string Diagnosis { get; set; }
        string SentBy { get; set; }
        string Invalidism { get; set; }


        string Comment { get; set; }

        /// <summary>
        /// Calculated and hidden from the UI; nothing here is stored, so its value is recomputed on
        /// each read.
        /// </summary>
        [Browsable(false)]
        [NonPersistentDc]
        bool RuleRequiredFieldAreFilled { get; }

        [NonPersistentDc]
        bool HasIsBusyExaminations { get; }

        [Browsable(false)]
        [NonPersistentDc]
        bool NameAreFilled { get; }
        /// <summary>
        /// Takes one examination's id and its busy flag; `HasIsBusyExaminations` is the flag the
        /// appearance rules above read.
        /// </summary>
        void UpdateState(Guid examinationId, bool isBusy);
    }
}
