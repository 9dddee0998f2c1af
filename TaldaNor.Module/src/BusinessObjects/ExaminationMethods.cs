/*
 * Defines examination parameters as key and value pairs. ExaminationParameterKey is a reusable
 * definition with a numeric id, name and description. ExaminationParameter stores a value under
 * such a key for one examination. The examination is kept only as its Guid key in the
 * "Examination" column and is resolved through the session on demand.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;

namespace TaldaNor.Module.BusinessObjects
{
    public class ExaminationParameterKey : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public ExaminationParameterKey(Session session)
            : base(session)
        {
        }
        private int id;
        public int Id
        {
            get { return id; }
            set { SetPropertyValue<int>("Id", ref id, value); }
        }
        private string hName;
        public string Name
        {
            get { return hName; }
            set { SetPropertyValue<string>("Name", ref hName, value); }
        }
        private string description;
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
    }

    public class ExaminationParameter : DevExpress.Persistent.BaseImpl.BaseObject
    {
        
        public ExaminationParameter(Session session)
            : base(session)
        {
        }

        private ExaminationParameterKey key;
        public ExaminationParameterKey Key
        {
            get { return key; }
            set { SetPropertyValue<ExaminationParameterKey>("Key", ref key, value); }
        }
        private string hName;
        public string Name
        {
            get { return hName; }
            set { SetPropertyValue<string>("Name", ref hName, value); }
        }
        private string _value;
        public string Value
        {
            get { return _value; }
            set { SetPropertyValue<string>("Value", ref _value, value); }
        }
        private TaldaNor.Module.DC.IExamination examination;
        /// <summary>
        /// The aliased persistent column holds the key, while this property caches the resolved
        /// examination object.
        /// </summary>
        [Aggregated, PersistentAlias("[Examination_Oid]")]
        public TaldaNor.Module.DC.IExamination Examination
        {
            get
            {
                // The examination is looked up once, and only when a key is stored; later reads
                // return the cached object.
                if (examination == null)
                    if (Examination_Oid != null)
                    {
                        examination = Session.GetObjectByKey<TaldaNor.Module.DC.IExamination>(Examination_Oid.Value);
                    }
                return examination;
            }
            set
            {
                examination = value;
                if (value == null)
                    Examination_Oid = null;
                else
                    Examination_Oid = (Guid)Session.GetKeyValue(value);
            }
        }
        /// <summary>
        /// Mapped to the column named "Examination" and hidden from the UI; the Examination
        /// property is the intended way to read and write it.
        /// </summary>
        [Persistent("Examination"), Browsable(false)]
        public Guid? Examination_Oid
        {
            get { return GetPropertyValue<Guid?>("Examination_Oid"); }
            set { SetPropertyValue<Guid?>("Examination_Oid", value); }
        }
    }
}
