using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.Security {
    /// <summary>
    /// What the logon form asks for: the employee, chosen among the active ones, and the password.
    /// </summary>
    [DomainComponent]
    public class CustomLogonParameters {
        [Browsable(false)]
        public IObjectSpace ObjectSpace { get; set; }

        [DataSourceProperty("AvailableUsers")]
        public Employee Employee { get; set; }

        [PasswordPropertyText(true)]
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// The active employees of the object space the logon form reads.
        /// </summary>
        [Browsable(false)]
        public XPCollection<Employee> AvailableUsers {
            get {
                XPObjectSpace os = ObjectSpace as XPObjectSpace;
                return os == null ? null : new XPCollection<Employee>(os.Session, CriteriaOperator.Parse("[IsActive]"));
            }
        }

        public void Reset() {
            Employee = null;
            Password = string.Empty;
        }
    }
}
