/*
 * Persists an examination method with a numeric code and a short name, and links it to examination
 * soft types through a many-to-many association. When a method is deleted, examinations and
 * MethodsAndPrograms records that point to it have that reference set to null.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;

namespace TaldaNor.Module.BusinessObjects
{
    /// <summary>
    /// With deferred deletion off, XPO removes the row immediately instead of marking it deleted.
    /// </summary>
    [DeferredDeletion(false)]
    public class ExaminationMethodic : XPObject
    {
        private uint code;
        public uint Code
        {
            get { return code; }
            set { SetPropertyValue<uint>("Code", ref code, value); }
        }

        private string hName;
        /// <summary>
        /// Names are limited to 64 characters in the database column.
        /// </summary>
        [Size(64)]
        public string Name
        {
            get { return hName; }
            set { SetPropertyValue<string>("Name", ref hName, value); }
        }

        /// <summary>
        /// Paired with ExaminationSoftType.Methodics; both sides are collections, so XPO keeps the
        /// links in an intermediate table.
        /// </summary>
        [Association]
        public XPCollection<ExaminationSoftType> SoftTypes
        {
            get { return GetCollection<ExaminationSoftType>("SoftTypes"); }
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();
            // Loads every examination whose ExaminationMethodic is this object so the reference
            // can be cleared before the row is deleted.
            DevExpress.Xpo.XPCollection<TaldaNor.Module.DC.IExamination> exams = new DevExpress.Xpo.XPCollection<TaldaNor.Module.DC.IExamination>
                (Session, DevExpress.Data.Filtering.CriteriaOperator.Parse("[ExaminationMethodic] = ?", this));
            if (exams != null)
                foreach (TaldaNor.Module.DC.IExamination e in exams)
                    e.ExaminationMethodic = null;

            DevExpress.Xpo.XPCollection<MethodsAndPrograms> mp = new DevExpress.Xpo.XPCollection<MethodsAndPrograms>
                (Session, DevExpress.Data.Filtering.CriteriaOperator.Parse("[Method] = ?", this));
            if (exams != null)
                foreach (MethodsAndPrograms e in mp)
                    e.Method = null;
        }
        public ExaminationMethodic(Session session) : base(session) { } // constructor
        
    }
}
