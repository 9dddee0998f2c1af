/*
 * Represents a conclusion document held in the file-system store, optionally tied to an
 * examination session through SessionIndex and SessionId. When XPO loads the object, OnLoaded
 * builds the item key from the type name and template type and computes the display text that
 * VisibleName returns; before that first load the display text stays empty. Deleting the file
 * first detaches it from every object that still references it.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using TaldaNor.FileSystemData.BusinessObjects;
using System.ComponentModel;
using System.IO;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Module.BusinessObjects
{
    public class ConclusionFile : FileSystemStoreObject
    {
        public ConclusionFile(Session session) : base(session) { }

        private string name = string.Empty;
        [Browsable(false)]
        public int SessionIndex
        {
            get { return sessionIndex; }
            set { SetPropertyValue("SessionIndex", ref sessionIndex,value); }
        }
        /// <summary>
        /// -1 marks a file with no session; OnLoaded appends a session suffix only when this is 0
        /// or more.
        /// </summary>
        private int sessionIndex = -1;
        
        [Browsable(false)]
        public string SessionId 
        {
            get { return sessionId; }
            set { SetPropertyValue("SessionId", ref sessionId,value); }
        }
        private string sessionId = "";
        
        TemplateType templateType;
        public TemplateType TemplateType 
        {
            get { return templateType; }
            set { SetPropertyValue<TemplateType>("TemplateType", ref templateType,value); }
        }
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name,value); }
        }
        private string visibleName = "";

        public override  FileType FileType
        {
            get { return FileType.Conclusion; }
        }
        public override string VisibleName
        {
            get { return visibleName; }
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            string ext = Path.GetExtension(FileName);
            string itemKeyName = GetType().FullName;
            string itemKeyPath = itemKeyName;
            // Template files get a key one level deeper than custom files, e.g. the full type name
            // followed by a backslash and the template name, while TemplateType.None leaves just
            // the type name.
            if (templateType != TemplateType.None)
            {
                itemKeyPath += @"\" + templateType.ToString();
            }


            itemKey = itemKeyPath;
            // Each later step overrides the earlier one: localized default, then FileName for
            // custom files, then a non-empty Name, then the session suffix. For example Name
            // "Report" with sessionIndex 0 gives "Report (Session 1)", with "Session" taken from
            // the localized text.
            visibleName = CaptionHelper.GetLocalizedText("VisibledNames", "Conclusion");

            if (templateType == TemplateType.None)//is a custom file
            {
                visibleName = FileName;
            }
            if (!string.IsNullOrEmpty(name))
            {                
                visibleName = name;
            }
            if (sessionIndex >= 0)
            {
                // Stored indexes are zero-based, but the caption shows a one-based session number.
                int sn = sessionIndex + 1;
                string s = CaptionHelper.GetLocalizedText("VisibledNames", "Session");
                visibleName = string.Format("{0} ({1} {2})", visibleName, s, sn);
            }
        }
        /// <summary>
        /// Every persistent property that holds this file is set to null on each referencing
        /// object, so none is left pointing at a deleted file.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();

            foreach (object obj in Session.CollectReferencingObjects(this))
            {
                foreach (XPMemberInfo property in Session.GetClassInfo(obj).PersistentProperties)
                {
                    // The type check skips properties whose declared type could not hold this
                    // object before the value is read and compared by reference.
                    if (property.MemberType.IsAssignableFrom(GetType()) && ReferenceEquals(property.GetValue(obj), this))
                    {
                        property.SetValue(obj, null);
                    }
                }
            }
        }
        protected override void OnDeleted()
        {
            base.OnDeleted();
        }
    }
}
