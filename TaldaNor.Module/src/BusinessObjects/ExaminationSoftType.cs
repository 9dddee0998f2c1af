/*
 * Describes an examination software type that pairs a stored record, with names, file extension,
 * method bits and linked methods, with a plug-in loaded at runtime. Process-wide static
 * dictionaries keyed by ExaminationSoftTypeId hold plug-in info objects and dynamic modules, so
 * every instance with the same id sees the same entry. IsActive, PlugInInfos and DynModule only
 * read these dictionaries. UpdatePlugInInfos and SetModule fill them and keep the first value
 * registered for an id. Deletion is refused when allowTodel is false or when examinations still
 * reference the type.
 */
using System;
using Nostrum.XDynamicModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using TaldaNor.Module.DC;
using System.Collections.Generic;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.ConditionalAppearance;
using System.ComponentModel;
using System.Security.Permissions;

namespace TaldaNor.Module.BusinessObjects
{
    [DefaultClassOptions]
    [NavigationItem(true, GroupName = "Administration")]
    [CreatableItem(false)]
    [Appearance("ExaminationSoftTypeDeteteRule", 
        AppearanceItemType="Action", TargetItems="Delete", Enabled=false, Criteria="allowTodel = false")]
    [Appearance("DisableExaminationSoftTypeNameEdit", TargetItems="Name,", Enabled = false, Criteria = "allowTodel=false")]
    
    [DeferredDeletion(false)]
    [ImageName("BO_Note")]
    [XafDefaultProperty("FullName")]
    public class ExaminationSoftType : BaseObject
    {
        [Browsable(false)]
        public bool allowTodel { get; set; }
        protected string hName;
        [Browsable(false)]
        [Size(64)]
        public string Name
        {
            get { return hName; }
            set { SetPropertyValue<string>("Name", ref hName, value); }
        }

        protected string hFullName;
        [Size(256)]
        public string FullName
        {
            get { return hFullName; }
            set { SetPropertyValue<string>("FullName", ref hFullName, value); }
        }

        protected Guid hModuleId;
        [Browsable(false)]
        public Guid ModuleId
        {
            get { return hModuleId; }
            set { SetPropertyValue<Guid>("ModuleId", ref hModuleId, value); }
        }

        protected Guid hExaminationSoftTypeId;
        [Browsable(false)]
        public Guid ExaminationSoftTypeId
        {
            get { return hExaminationSoftTypeId; }
            set { SetPropertyValue<Guid>("ExaminationSoftTypeId", ref hExaminationSoftTypeId, value); }
        }

        public uint ExaminationMethods
        {
            get { return GetPropertyValue<uint>("ExaminationMethods"); }
            set { SetPropertyValue<uint>("ExaminationMethods", value); }
        }        

        /// <summary>
        /// FieldSize limits the editor input to 6 characters.
        /// </summary>
        [FieldSize(6)]
        public string ExaminationFileExtension
        {
            get { return GetPropertyValue<string>("ExaminationFileExtension"); }
            set { SetPropertyValue<string>("ExaminationFileExtension", value); }
        }

        protected string hDescription;
        [Size(-1)]
        public string Description
        {
            get { return hDescription; }
            set { SetPropertyValue<string>("Description", ref hDescription, value); }
        }

        [Association]
        public XPCollection<ExaminationMethodic> Methodics
        {
            get { return GetCollection<ExaminationMethodic>("Methodics"); }            
        }
        
        /// <summary>
        /// Fixed identifier exposed for callers that need a well-known soft type id.
        /// </summary>
        public static Guid UnknownId = new Guid("{F10BE106-8CBE-4FF8-91E2-DBBDC55AB145}");
        /// <summary>
        /// Shared by all instances and never persisted, so registrations last only as long as the
        /// process and must be made again after a restart.
        /// </summary>
        private static Dictionary<Guid, object> plugInDict = new Dictionary<Guid, object>();
        [NonPersistent]
        [Browsable(false)]
        public object PlugInInfos
        {
            get
            {
                // Returns null when no plug-in info was registered for this type's id, including
                // for the default Guid.Empty.
                if (plugInDict.ContainsKey(hExaminationSoftTypeId))
                    return plugInDict[hExaminationSoftTypeId];
                else 
                return null;
            }
        }

        /// <summary>
        /// The type counts as active only after UpdatePlugInInfos has registered info for its id.
        /// </summary>
        [NonPersistent]
        [Browsable(false)]
        public bool IsActive
        {
            get
            {                
                return plugInDict.ContainsKey(hExaminationSoftTypeId);
            }
        }

        public static void UpdatePlugInInfos(Guid id, object obj)
        {
            // A second registration for the same id is ignored, so the first object passed stays
            // in place.
            if (!plugInDict.ContainsKey(id))
                plugInDict.Add(id, obj);
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Name = String.Empty;
            FullName = String.Empty;
            ExaminationFileExtension = String.Empty;
            ModuleId = Guid.Empty;
            ExaminationSoftTypeId = Guid.Empty;            
            Description = String.Empty;
            // New records may be deleted by default; records that must be protected need this set
            // to false.
            allowTodel = true;
        }
        
        protected override void OnDeleting()
        {
            base.OnDeleting();
            // The base deletion logic has already run when this check throws, and the exception
            // aborts the delete with a localized message.
            if (!allowTodel)
                throw new DevExpress.ExpressApp.UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Exceptions", "SecuredObjectDelAttempt"));
            // Any examination still referencing this type blocks deletion instead of having its
            // reference cleared.
            XPCollection<TaldaNor.Module.DC.IExamination> list = new XPCollection<TaldaNor.Module.DC.IExamination>(Session, DevExpress.Data.Filtering.CriteriaOperator.Parse("[ExaminationSoftType] = ?", this));
            if (list != null)
                if (list.Count > 0)
                    throw new DevExpress.ExpressApp.UserFriendlyException(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "RelatedObjectsDelWarning"));
        }       

        public ExaminationSoftType(Session session) : base(session) {}
        /// <summary>
        /// Kept separately from plugInDict; ClearModules empties only this dictionary, so
        /// PlugInInfos and IsActive are unaffected.
        /// </summary>
        private static Dictionary<Guid, IDynamicModule> dynModules = new Dictionary<Guid, IDynamicModule>();
        [Browsable(false)]
        [NonPersistent]
        public IDynamicModule DynModule
        {
            get
            {
                IDynamicModule result = null;
                if (dynModules.ContainsKey(hExaminationSoftTypeId))
                    result = dynModules[hExaminationSoftTypeId];
                return result;
            }            
        }
        public static void SetModule(Guid id, IDynamicModule module)
        {
            // As with plug-in info, the first module registered for an id is kept and later calls
            // for that id do nothing.
            if (!dynModules.ContainsKey(id))
                dynModules.Add(id, module);
        }
        /// <summary>
        /// Static lookup that gives the same result as DynModule without an instance and returns
        /// null for unknown ids.
        /// </summary>
        public static IDynamicModule GetModule(Guid id)
        {
            IDynamicModule result = null;            
            if (dynModules.ContainsKey(id))
                result = dynModules[id];
            return result;
        }
        public static void ClearModules()
        {
            dynModules.Clear();
        }
    }
}
