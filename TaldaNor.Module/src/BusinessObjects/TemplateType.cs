/*
 * Defines the numbered kinds of template. Real kinds are 0 to 3, and each other name is an alias
 * that resolves to one of those numbers, so parsing any alias by name yields the same stored value
 * as its target.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Editors;


using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Model;
using System.Xml.Serialization;


namespace TaldaNor.Module.BusinessObjects
{
    /// <summary>
    /// None is -1, so it stays outside the 0–3 range of real template kinds.
    /// </summary>
    public enum TemplateType
    {
			[XmlIgnore] ConclusionPreset = Conclusion,
			[XmlIgnore] ConclusionTitle = Conclusion,
			[XmlIgnore] Конклюзия = Conclusion,
    		[ImageName("Conclusion")]
			Conclusion = 0,
			/// <summary>
			/// Aliases share Conclusion's value 0, so ToString on 0 is not guaranteed to return
			/// "Conclusion". Compare values, never names.
			/// </summary>
			CONCLUSION_RESOLUTION = Conclusion,
			WordTemplate = Conclusion,
           None = -1,
			[XmlIgnore] DiaryPreset = PatientDiary,
			[ImageName("BOReport2")]
		    PatientDiary =1,
			[ImageName("BOReport3")]
		    Custom = 2,
			[ImageName("Conclusion")]
			BFBTemplate = 3,
			PatientsDiary = PatientDiary,
			PatientsDairy = PatientDiary,
			BfbTemplate = BFBTemplate,
			DIARY_RESOLUTION = PatientDiary,
			ActiveExamDiary = PatientDiary
    }
}
