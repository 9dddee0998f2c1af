/*
 * Extends the stored report with three hidden fields: a built-in identifier, plus AllowToEdit and
 * ShowInView, which both default to true. When AllowToEdit is false, an appearance rule disables
 * the Delete and ShowReportDesigner actions. OnDeleting also throws a localized user-friendly
 * exception, so deletion from code is refused as well.
 */
using System;

using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;

using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Validation;
using System.ComponentModel;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Module.Reports {
    [AppearanceAttribute("DisableCustomReportDataEditActions", AppearanceItemType = "Action", TargetItems = "Delete, ShowReportDesigner", Enabled = false, Criteria = "AllowToEdit = false")]
    public class CustomReportData : ReportData {
        public CustomReportData(Session session) : base(session) { }
        /// <summary>
        /// Starts as an empty string, so a report created at runtime has no identifier unless one
        /// is assigned.
        /// </summary>
        string builtInIdentifier = string.Empty;
        [Browsable(false)]
        public string BuiltInIdentifier {
            get { return builtInIdentifier; }
            set { SetPropertyValue<string>("BuiltInIdentifier", ref builtInIdentifier, value); }
        }
        bool allowToEdit = true;
        [Browsable(false)]
        public bool AllowToEdit {
            get { return allowToEdit; }
            set { SetPropertyValue<bool>("AllowToEdit", ref allowToEdit, value); }
        }
        bool showInView = true;
        [Browsable(false)]
        public bool ShowInView {
            get { return showInView; }
            set { SetPropertyValue<bool>("ShowInView", ref showInView, value); }
        }
        /// <summary>
        /// The base handler runs first; the exception then aborts the deletion with the
        /// SecuredObjectDelAttempt text from the Exceptions localization group.
        /// </summary>
        protected override void OnDeleting() {
            base.OnDeleting();
            if (!AllowToEdit)
                throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions", "SecuredObjectDelAttempt"));
        }
    }
}
