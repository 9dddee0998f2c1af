/*
 * Persistent examination type that pairs a required methodic with a required soft type and adds an
 * optional free-text description. The soft type can only be picked from the chosen methodic's
 * active soft types. Name is computed on each read from the methodic and description rather than
 * stored. New objects start with deletion allowed, and OnDeleting refuses to delete an object
 * whose allowTodel flag is false.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo.Metadata;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using TaldaNor.Module.DC;


namespace TaldaNor.Module.BusinessObjects
{
	[Obsolete()]
	[DefaultClassOptions()]
	[CreatableItem(false)]
	[DeferredDeletion(false)]
	[XafDefaultProperty("Name")]

	public class ExaminationType : BaseObject
	{

		[Browsable(false)]
		public bool allowTodel { get; set; }

		private string description;
		private ExaminationSoftType softType;

		private ExaminationMethodic methodic;

		[Browsable(false)]
		public string Name
		{
			get
			{
				// Name is built from what is set: methodic "ECG" with description "rest" gives
				// "ECG rest"; no methodic with description "rest" gives " rest", with a leading
				// space; neither gives an empty string.
				string name = "";
				if (Methodic != null)
				{
					name = Methodic.Name;
				}
				if (!string.IsNullOrWhiteSpace(Description))
				{
					name = name + " " + Description;
				}
				return name;
			}
		}

		public string Description
		{
			get { return description; }
			set { SetPropertyValue("Description", ref description, value); }
		}

		/// <summary>
		/// The lookup lists the selected Methodic's SoftTypes, filtered to active ones, and shows
		/// nothing until a Methodic is chosen.
		/// </summary>
		[DataSourceProperty("Methodic.SoftTypes", DataSourcePropertyIsNullMode.SelectNothing)]
		[DataSourceCriteria("IsActive = true")]
		[RuleRequiredField("RuleRequiredField for SoftType", DefaultContexts.Save, "SoftType of examination's type must be specified!")]

		public ExaminationSoftType SoftType
		{
			get
			{
				return softType;
			}
			set
			{
				SetPropertyValue("SoftType", ref softType, value);
			}
		}

		[RuleRequiredField("RuleRequiredField for Methodic", DefaultContexts.Save, "Methodic of examination's type must be specified!")]
		public ExaminationMethodic Methodic
		{
			get { return methodic; }
			set { SetPropertyValue("Methodic", ref methodic, value); }
		}


		public override void AfterConstruction()
		{
			base.AfterConstruction();
			Description = string.Empty;
			allowTodel = true;
		}

		protected override void OnDeleting()
		{
			base.OnDeleting();
			// The check runs after base.OnDeleting, and a protected object raises a localized
			// message instead of being deleted.
			if (!allowTodel)
				throw new UserFriendlyException(CaptionHelper.GetLocalizedText(@"Exceptions", @"SecuredObjectDelAttempt"));
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();
		}

		public ExaminationType(Session session)
			: base(session)
		{
		}
	}
}
