/*
 * Shared registration members for serially numbered records: replication id, numerator, number,
 * codes, department and registering user. The interface itself is not persisted; types that
 * inherit it store these members.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using TaldaNor.Common;
using TaldaNor.Module.BusinessObjects;
using DevExpress.Persistent.Base;

namespace TaldaNor.Module.DC {
    [DomainComponent]
    [XafDisplayName("Registration")]
    [NonPersistentDc]
    public interface ISerialDataObject  {
        /// <summary>
        /// The unique index rejects two records with the same replication id.
        /// </summary>
        [IndexedAttribute(Unique = true)]
        [Browsable(false)]
        Guid ReplicationId { get; set; }
        [Browsable(false)]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        DBNumerator Numerator { get; set; }
        [Browsable(false)]
        [FieldSize(128)]
        string NumeratorExpression { get; set; }

        /// <summary>
        /// The `g` format shows the general short date plus short time, without seconds.
        /// </summary>
        [CustomAttribute("DisplayFormat", "{0:g}")]
        [CustomAttribute("AllowEdit", "False")]
        [XafDisplayName("Registered")]
        DateTime RegDate { get; set; }

        [Browsable(false)]
        int Number { get; set; }

        [FieldSize(64)]
        string RegCode { get; set; }
        [FieldSize(64)]
        string ObjectCode { get; set; }

        IDepartment Department { get; set; }

        [CustomAttribute("AllowEdit", "False")]
        Employee User { get; set; }

        [NonPersistentDc]
        [Browsable(false)]
        string ClassFullName { get; }
    }
}
