/*
 * Declares the stored status codes of an examination and the domain-component interface for an
 * examination record. The record links a patient, staff, attached files, sessions and parameters,
 * and adds free-text clinical fields. The module registers the interface as the entity
 * "IExamination". Its appearance rules read Status and the computed IsBusy and IsEmptyOrCorrupted
 * members to lock fields, restyle list rows or disable actions for each shown object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using TaldaNor.Module.Controllers;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.BusinessObjects;
using System.Xml.Serialization;
using DC=TaldaNor.Module.DC;


namespace TaldaNor.Module.DC
{
	/// <summary>
	/// Values are not in declaration order, and stored records hold these numbers, so an existing
	/// value must never be renumbered.
	/// </summary>
	public enum ExaminationStatus
	{
        /// <summary>
        /// Added and Created equal Registered (0), so ToString on 0 may return any of the three
        /// names.
        /// </summary>
        [XmlIgnore] Added = Registered,
        [XmlIgnore] Created = Registered,
        Registered = 0,
        InProgress = 1,
        /// <summary>
        /// No member has the value 2, so casting 2 to this enum yields a value that Enum.IsDefined
        /// rejects.
        /// </summary>
        Paused = 3,
        Completed = 4,
        Dropped = 5,
        Restarted = 9,
        Corrupted = 10,
        Viewed = 6,
        Approved = 7,
        Archived = 8,
        Uploaded = 11,
        RecordOnCard = 12,
        Busy = 13,
        SolvingIssue = 14,
        NotAnalysed = 15,
        AnalysisPlanned = 16,
        Downloaded = 17,
        ErrorLoading = 18,
        /// <summary>
        /// These names are aliases: InputSuspended is 3, Badly 10, Ambulatory 12, Recording 1,
        /// ClosedWithNoData 5 and Successfully 4.
        /// </summary>
        InputSuspended = Paused,
        Badly = Corrupted,
        Ambulatory = RecordOnCard,
        Recording = InProgress,
        ClosedWithNoData = Dropped,
        Successfully = Completed,
	}

	// The italic Status rule matches Status 0, which Added and Created share with Registered. The
	// action rule requires a current object, so with no object selected it leaves delete, open and
	// export enabled.
	[DomainComponent]
	[DeferredDeletion(false)]
    [XafDisplayName("Examination")]
    [DefaultClassOptions]
    [CreatableItem(false)]
    [VisibleInReports]
    [Appearance("DisableIfBusy", Context = "DetailView", TargetItems = "ChangeTheStatus,AssertedBy,LastEpisodeTime,HealthCondition,Examiner,SentBy,ExaminationSoftType,ExaminationType,Device,Anamnesis,Drugs,Description,VisitType,Diagnosis,Height, Weight,BPressure, LinearStatuses, Department, ExaminationNotes.Notes", Enabled = false, Criteria = "IsBusy")]

    

    [Appearance("ExaminationRowFontStyleStrikeout", AppearanceItemType = "ViewItem", TargetItems = "*", Context = "ListView", FontStyle = FontStyle.Strikeout, Criteria = "IsEmptyOrCorrupted")]
    [Appearance("ExaminationRowColor", AppearanceItemType = "ViewItem", TargetItems = "*", Context = "ListView", BackColor = "LightYellow", FontColor = "Black", Criteria = "IsBusy")]

    [Appearance("StatusCellFontStyleBold", AppearanceItemType = "ViewItem", TargetItems = "Status", Context = "ListView", FontStyle = FontStyle.Bold, Criteria = "IsBusy")]
    [Appearance("StatusCellFontStyleItalic", AppearanceItemType = "ViewItem", TargetItems = "Status", Context = "ListView", FontStyle = FontStyle.Italic, Criteria = "Status = 'Registered'")]
    [Appearance("ExaminationDisableIfNullOrBusy", AppearanceItemType = "Action", TargetItems = "DeleteExaminationAction, OpenExaminationAction, ExportExaminationAction", Enabled = false, Criteria = "This is not null AND IsBusy")]
 
	public interface IExamination:ISerialDataObject
	{
		// Aggregated makes the file part of the examination, so it is saved and deleted with it.
		// NoForeignKey stops XPO from creating a database foreign-key constraint for the
		// reference.
		[DevExpress.ExpressApp.DC.Aggregated]
        [DevExpress.Xpo.NoForeignKey]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
		ExaminationFile ExaminationFile { get; set; }
        [DevExpress.ExpressApp.DC.Aggregated]
        [DevExpress.Xpo.NoForeignKey]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
		ConclusionFile ConclusionFile { get; set; }
        // Attachments is separate from Files below.
        IList<FileSystemStoreObject> Attachments { get; }
        // Sessions and parameters are aggregated, so they are edited inside the examination and
        // deleted with it.
        [DevExpress.ExpressApp.DC.Aggregated]
        IList<ExaminationSession> Sessions { get; }
        [DevExpress.ExpressApp.DC.Aggregated]
        IList<DC.IExaminationParameters> ExaminationParameters { get; }
		// Status is stored as its number, which is why ExaminationStatus values must keep their
		// numbers.
		ExaminationStatus Status { get; set; }
		// The "g" format shows the short date with hours and minutes but no seconds, in the
		// current culture.
		[DevExpress.Xpo.Custom("DisplayFormat", "{0:g}")]
		[XafDisplayName("Start")]
		DateTime TimeStart { get; set; }
		[Browsable(false)]
		DateTime TimeStop { get; set; }
        // Saving an examination without a patient fails validation in the Save context.
        [RuleRequiredField("RuleRequiredField for IExamination.Patient", DefaultContexts.Save)]
		[LookupEditorMode(DevExpress.Persistent.Base.LookupEditorMode.AllItemsWithSearch)]
		IPatient Patient { get; set; }
		[XafDisplayName("Last episode")]
		DateTime LastEpisodeTime { get; set; }
		[XafDisplayName("Health condition")]
		HealthCondition HealthCondition { get; set; }
		// AllowEdit False only locks the editor in the UI; code can still assign an examiner.
		[DevExpress.Xpo.Custom("AllowEdit", "False")]
		Employee Examiner { get; set; }
		[XafDisplayName("Asserted by")]
		Employee AssertedBy { get; set; }
		[XafDisplayName("Sent by")]
		ISendByOrganization SentBy { get; set; }
		// Like Patient, the software type must be set before a save passes validation.
		[RuleRequiredField("RuleRequiredField for IExamination.ExaminationSoftType", DefaultContexts.Save)]
		[XafDisplayName("Software")]
		ExaminationSoftType ExaminationSoftType { get; set; }
		ExaminationMethodic ExaminationMethodic { get; set; }
        
		[XafDisplayName("Patient age")]
		[DevExpress.Xpo.Custom("AllowEdit", "False")]
        [NonPersistentDc]
		string PatientAge { get; }
		// Unlimited size maps these texts to a large text column instead of the default string
		// length.
		[FieldSize(FieldSizeAttribute.Unlimited)]
		string Anamnesis { get; set; }
		[FieldSize(FieldSizeAttribute.Unlimited)]
		string Drugs { get; set; }
		[FieldSize(FieldSizeAttribute.Unlimited)]
		string Description { get; set; }
		VisitType VisitType { get; set; }
		// Strings without FieldSize get the default XPO length of 100 characters.
		string Diagnosis { get; set; }
		string Height { get; set; }
		string Weight { get; set; }
		string BPressure { get; set; }
		string Device { get; set; }
		
		// DisableIfBusy reaches into this nested object through the path ExaminationNotes.Notes.
		[DevExpress.ExpressApp.DC.Aggregated]
		IExaminationNotes ExaminationNotes {get;set;}
        [Browsable(false)]
		string ExternalId { get; set; }
        // IsBusy is not persisted, so it exists only for the current session and is false again
        // after a reload.
        [Browsable(false)]
        [NonPersistentDc]
        bool IsBusy { get; set; }
        // Marked Obsolete, so every use of this member raises a compiler warning.
        [Obsolete]
        [Browsable(false)]
        bool IsPopulatedConclusion { get; set; }
        [Browsable(false)]
        bool AllowEmptyOrNotExistsFile { get; set; }
        [Browsable(false)]
        IList<FileSystemStoreObject> Files { get; }
        // The members from here down are computed and never stored, so they cannot be used in
        // criteria evaluated by the database.
        [NonPersistentDc]
        [Browsable(false)]
        string Moniker { get; }
        [NonPersistentDc]
        [Browsable(false)]
        string FileMoniker { get; }
        // This value drives the strikeout style of list rows.
        [NonPersistentDc]
        [Browsable(false)]
        bool IsEmptyOrCorrupted { get; }
        [NonPersistentDc]
        [Browsable(false)]
        string AttacmentsPath { get; }
        [NonPersistentDc]
        [Browsable(false)]
        string CodePath { get; }
    }
}
