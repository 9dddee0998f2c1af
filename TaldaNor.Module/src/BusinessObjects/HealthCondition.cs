/*
 * Persistent health condition with a required name of up to 64 characters and an unlimited
 * description. The allowTodel flag drives two Appearance rules: when it is false, the Name editor
 * and the Delete action are disabled. OnDeleting enforces the same flag. It also refuses to delete
 * any condition that an IExamination still references through its HealthCondition property. Both
 * refusals use localized messages.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using System.ComponentModel;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.ConditionalAppearance;
using TaldaNor.Module.DC;
using TaldaNor.Module;

namespace TaldaNor.Module.BusinessObjects {
    [DefaultClassOptions]
    [DefaultProperty("Name")]
    [DeferredDeletion(false)]
    [CreatableItem(false)]
    [Appearance("DisableHealthConditionNameEdit", TargetItems = "Name,", Enabled = false, Criteria = "allowTodel=false") ]
    [Appearance("HealthConditionDeteteRule", AppearanceItemType = "Action", TargetItems = "Delete", Enabled=false, Criteria = "allowTodel = false")]

    public class HealthCondition : BaseObject  {
        protected HealthCondition hParent;
        protected string hName;
        protected string hDescription;

		[Browsable(false)]
		public bool allowTodel { get; set; }

        [RuleRequiredField("RuleRequiredField for HealthCondition.Name", DefaultContexts.Save, "Condition's name must be specified!")]
        [Size(64)]
        public string Name {
            get { return hName; }
            set { SetPropertyValue("Name", ref hName, value); }
        }
        [Size(SizeAttribute.Unlimited)]
        public string Description {
            get { return hDescription; }
            set { SetPropertyValue("Description", ref hDescription, value); }
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
            // New objects start with empty strings instead of nulls. An empty Name still fails the
            // required-field rule on save, so the user must enter one.
            Name = string.Empty;
            Description = string.Empty;
			allowTodel = true;
        }
		protected override void OnDeleting()
		{
			base.OnDeleting();
			if (!allowTodel)
				throw new UserFriendlyException(CaptionHelper.GetLocalizedText(@"Exceptions", @"SecuredObjectDelAttempt"));

			// The ? placeholder binds this object, so the query matches examinations whose
			// HealthCondition is this condition.
			var imds = new XPCollection<IExamination>(Session, CriteriaOperator.Parse(@"[HealthCondition] = ?", this));
			if (imds != null && imds.Count > 0)
			{
				throw new UserFriendlyException(CaptionHelper.GetLocalizedText(@"Messages", @"RelatedObjectsDelWarning"));
			}
		}

        public HealthCondition(Session session)
            : base(session)
        {
        }
    }
}
