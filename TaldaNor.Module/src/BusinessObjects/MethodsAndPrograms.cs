/*
 * Persistent pairing of an examination method with a soft type taken from that method's active
 * soft types, plus a free-text description. Name is computed on read from the method name and
 * description. Because Method posts immediately and clears SoftType whenever it changes outside
 * loading, the soft type shown always belongs to the current method. Both Method and SoftType are
 * required on save.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo.Metadata;
using DevExpress.Persistent.BaseImpl;
using TaldaNor.Module.DC;

namespace TaldaNor.Module.BusinessObjects
{
	[DefaultClassOptions]
	[CreatableItem(false)]
	[DeferredDeletion(false)]
	[XafDefaultProperty("Name")]

	public class MethodsAndPrograms : BaseObject
	{
		private string description;
		private ExaminationSoftType softType;

		private ExaminationMethodic method;

		[Browsable(false)]
		public string Name
		{
			get
			{
				// Method "EEG" with description "sleep" gives "EEG sleep"; only a description
				// gives a leading space; neither gives an empty string.
				string name = "";
				if (Method != null)
				{
					name = Method.Name;
				}
				if (!string.IsNullOrWhiteSpace(Description))
				{
					name = name + " " + Description;
				}
				return name;
			}
		}

		/// <summary>
		/// ImmediatePostData sends the new Method to the object as soon as the editor changes. The
		/// SoftType reset and its refreshed lookup therefore take effect before the user saves.
		/// </summary>
		[ImmediatePostData]
		[RuleRequiredField("RuleRequiredField for MethodsAndPrograms.Method", DefaultContexts.Save, "Method field type must be specified!")]
		public ExaminationMethodic Method
		{
			get { return method; }
			set
			{
				// Changing Method outside of loading clears SoftType because the allowed soft types depend
				// on the method, so set Method before SoftType.
				if (SetPropertyValue("Method", ref method, value) && !IsLoading)
					SoftType = null;
			}
		}

		/// <summary>
		/// The choices come from the current Method's SoftTypes, filtered to IsActive, and the list
		/// is empty while Method is null.
		/// </summary>
		[DataSourceProperty("Method.SoftTypes", DataSourcePropertyIsNullMode.SelectNothing)]
		[DataSourceCriteria("IsActive = true")]
		[RuleRequiredField("RuleRequiredField for MethodsAndPrograms.SoftType", DefaultContexts.Save, "SoftType field must be specified!")]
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

		public string Description
		{
			get { return description; }
			set { SetPropertyValue("Description", ref description, value); }
		}


		public override void AfterConstruction()
		{
			base.AfterConstruction();

			Description = string.Empty;
		}

		protected override void OnDeleting()
		{
			base.OnDeleting();
		}

		public MethodsAndPrograms(Session session)
			: base(session)
		{
		}
	}
}
