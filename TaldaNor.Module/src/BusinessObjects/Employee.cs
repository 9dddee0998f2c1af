/*
 * Extends the security system's user with profile fields (function, specialization, department,
 * permission to write conclusions) and guards deletion. The class-level appearance rules read
 * AllowToDelete: when it is false, the UserName, IsActive and Roles editors and the Delete action
 * are disabled. Inactive employees are shown struck out in gray in list views, and new items
 * cannot be created inline. OnDeleting runs its checks in a fixed order and stops at the first one
 * that fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.ConditionalAppearance;

namespace TaldaNor.Module.BusinessObjects
{
    // Specify more UI options using a declarative approach (http://documentation.devexpress.com/#Xaf/CustomDocument3146).
    [NavigationItem(true, GroupName = "Administration")]
    [DefaultClassOptions]
    [VisibleInReports]
    [ImageName("BO_Employee")]
    [Appearance("DisableEmployeeFields", TargetItems = "UserName, IsActive,Roles", Enabled = false, Criteria = "AllowToDelete=false")]
    [Appearance("DisableEmployeeActions", AppearanceItemType = "Action", TargetItems = "Delete", Enabled = false, Criteria = "AllowToDelete = false")]
    [Appearance("ActiveColoredInListView", AppearanceItemType = "ViewItem", TargetItems = "*", Criteria = "IsActive = false", Context = "ListView",
        FontStyle = FontStyle.Strikeout, FontColor = "Gray")]
    [CreatableItem(false)]
    public class Employee : SecuritySystemUser, IAuthenticationStandardUser
    {        
        /// <summary>
        /// These fields start with defaults, so a new account may be deleted and may write
        /// conclusions until it is changed.
        /// </summary>
        private string function = string.Empty;
        private string specialization = string.Empty;
        private bool permitToConclusion = true;
        private bool allowToDelete = true;
        private string builtInIdentifier = string.Empty;

        public Employee(Session session)
            : base(session)
        {
        }

        [Browsable(false)]
        public string BuiltInIdentifier 
        {
            get { return builtInIdentifier; }
            set { SetPropertyValue<string>("BuiltInIdentifier", ref builtInIdentifier, value); }
        }
        public string Function 
        {
            get { return function; }
            set { SetPropertyValue<string>("Function", ref function, value); }
        }
        /// <summary>
        /// Views, criteria and change notifications all use the property name as spelled here, and
        /// it also names the stored column. Renaming it changes all of them.
        /// </summary>
        public string Spetialization 
        {
            get { return specialization; }
            set { SetPropertyValue<string>("Spetialization", ref specialization, value); }
        }

        /// <summary>
        /// Hidden from the UI, yet it drives both appearance rules and the first check in
        /// OnDeleting. Setting it to false locks the account's key fields and blocks its deletion.
        /// </summary>
        [Browsable(false)]
        public bool AllowToDelete
        {
            get { return allowToDelete; }
            set { SetPropertyValue<bool>("AllowToDelete", ref allowToDelete, value); }
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
        }

        /// <summary>
        /// Unlike the other properties this is an auto-property, so assigning it bypasses
        /// SetPropertyValue and raises no change notification. ExplicitLoading marks the reference
        /// for explicit loading.
        /// </summary>
        [Persistent, ExplicitLoading]
        public IDepartment Department { get; set; }

        public bool PermitToConclusion
        {
            get { return permitToConclusion; }
            set { SetPropertyValue<bool>("PermitToConclusion", ref permitToConclusion, value); }
        }

        /// <summary>
        /// Each check throws a UserFriendlyException with localized text, so the deletion stops at
        /// the first check that fails.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            // The flag is tested first, so a protected account is refused before any query runs.
            if (!AllowToDelete)
                throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Exceptions", "SecuredObjectDelAttempt"));
            // An account cannot delete itself; the current user id is cast to Guid, so a session
            // with no user in it would make this cast throw.
            if (Oid == (Guid)SecuritySystem.CurrentUserId)
                throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Exceptions", "CurrentUserDeleteDetected"));
            
            // Deletion is refused while any examination refers to this employee as examiner,
            // asserter or user.
            XPCollection<TaldaNor.Module.DC.IExamination> emplJobList = new XPCollection<TaldaNor.Module.DC.IExamination>(Session,
                CriteriaOperator.Or(CriteriaOperator.Parse("[Examiner] = ?", this),
                CriteriaOperator.Parse("[AssertedBy] = ?", this),
                CriteriaOperator.Parse("[User] = ?", this)));
            // Count loads the matching examinations from the session. A single match, for example
            // one examination where this employee is only the asserter, is enough to refuse the
            // deletion.
            if (emplJobList != null && emplJobList.Count>0)
                    throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "RelatedObjectsDelWarning"));
            // Patients linked through User also block deletion.
            XPCollection<IPatient> emplPatientList = new XPCollection<IPatient>(Session,
                CriteriaOperator.Parse("[User] = ?", this));
            if (emplPatientList != null && emplPatientList.Count > 0)
                throw new UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "RelatedObjectsDelWarning"));
            
            // The department link is cleared only after every check has passed.
            Department = null;
        }
    }
}
