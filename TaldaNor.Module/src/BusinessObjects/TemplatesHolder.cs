/*
 * Container that owns every TemplateFile through an aggregated association. GetInstance returns
 * the first holder in the session or creates and saves one, and the internal constructor keeps
 * other assemblies on that path. CodePath derives a name from the holder's Oid.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;

namespace TaldaNor.Module.BusinessObjects
{
    public class TemplatesHolder : BaseObject
    {
        internal TemplatesHolder(Session session) : base(session) { }

        public static TemplatesHolder GetInstance(Session session)
        {
            // A null criteria matches any holder, so the first one found is returned.
            CriteriaOperator criteria = null;
            TemplatesHolder holder = session.FindObject<TemplatesHolder>(criteria);
            if (holder == null)
            {
                holder = new TemplatesHolder(session);
                holder.Save();
            }
            return holder;
        }

        public string CodePath
        {
            // For example, an Oid of 3f2504e0-4f89-11d3-9a0c-0305e82c3301 gives
            // "Templates_3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            get { return "Templates_" + Oid.ToString(); }
        }

        [Association, Aggregated]
        public XPCollection<TemplateFile> Templates
        {
            get { return GetCollection<TemplateFile>("Templates"); }
        }
    }
}
