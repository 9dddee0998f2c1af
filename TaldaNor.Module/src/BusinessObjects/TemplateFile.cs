/*
 * Template file stored through the file-system storage base class, with a hidden association to
 * the TemplatesHolder that owns it. It carries a hidden preset id, a deletion flag and a template
 * type, plus an editable name and source file path. FileType always reports Template. Objects
 * created through AfterConstruction start as deletable Custom templates. The three static GUIDs
 * are fixed preset identifiers of the same type as PresetId.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo.Metadata;
using TaldaNor.FileSystemData.BusinessObjects;
using DevExpress.Persistent.BaseImpl;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.Model;

namespace TaldaNor.Module.BusinessObjects
{
    public class TemplateFile : FileSystemStoreObject
    {
        private TemplatesHolder owner;
        [Browsable(false)]
        public Guid PresetId { get; set; }
        [Browsable(false)]
        public bool allowToDel { get; set; }
        [Browsable(false)]
        public TemplateType TemplateType
        {
            get { return templateType; }
            set { SetPropertyValue<TemplateType>("TemplateType", ref templateType, value); }
        }

        /// <summary>
        /// The None initializer is overwritten by Custom in AfterConstruction for new objects and
        /// by the stored value when an existing object loads.
        /// </summary>
        private TemplateType templateType = TemplateType.None;

        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        private string name = string.Empty;

        public string SourceFile
        {
            get { return sourceFile; }
            set { SetPropertyValue<string>("SourceFile", ref sourceFile, value); }
        }

        private string sourceFile = string.Empty; 


        private string visibleName = "";
        public static readonly Guid ConclusionPresetId = new Guid("B7A8EDCA-8EA4-4EFA-B650-E1C6D01455A5");
        public static readonly Guid PatientsDiaryPresetId = new Guid ("E7D88481-C558-4619-A8C7-4382901B68E8");
        public static readonly Guid BFBTemplatePresetId = new Guid("64D8DA7F-0256-4960-9684-5D7D49C92FEC");



        public TemplateFile(Session session) : base(session) { }


        /// <summary>
        /// The template type is written to the field directly, so no change notification is raised
        /// for it during construction.
        /// </summary>
        public override void AfterConstruction()
        {
            allowToDel = true;
            templateType = TemplateType.Custom;
            base.AfterConstruction();  
        }

        public override string VisibleName
        {
            get {
                
                return base.VisibleName; 
            }
        }

        /// <summary>
        /// Overridden to a constant, so every TemplateFile reports itself as a template whatever
        /// was stored.
        /// </summary>
        public override TaldaNor.FileSystemData.BusinessObjects.FileType FileType
        {
            get { return TaldaNor.FileSystemData.BusinessObjects.FileType.Template; }
        }
        /// <summary>
        /// This is the single-owner side of the TemplatesHolder.Templates association. That
        /// collection is aggregated, so deleting the holder also deletes its templates.
        /// </summary>
        [Browsable(false), Association]
        public TemplatesHolder Owner
        {
            get
            {
                return owner;
            }
            set { SetPropertyValue("Owner", ref owner, value); }
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The base VisibleName is captured once the persisted values are in place.
            visibleName = base.VisibleName;
        }

    }
}
