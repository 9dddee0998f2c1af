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


namespace TaldaNor.Module.BusinessObjects
{
    /// <summary>
    /// None is -1, so it stays outside the 0–3 range of real template kinds.
    /// </summary>
    public enum TemplateType
    {
           None = -1,
    		[ImageName("Conclusion")]
			Conclusion = 0,
			[ImageName("BOReport2")]
		    PatientDiary =1,
			[ImageName("BOReport3")]
		    Custom = 2,
			[ImageName("Conclusion")]
			BFBTemplate = 3,
			ConclusionPreset = Conclusion,
			DiaryPreset = PatientDiary,
			PatientsDiary = PatientDiary,
			PatientsDairy = PatientDiary,
			BfbTemplate = BFBTemplate,
			ConclusionTitle = Conclusion,
			Конклюзия = Conclusion,
			CONCLUSION_RESOLUTION = Conclusion,
			WordTemplate = Conclusion,
			DIARY_RESOLUTION = PatientDiary,
			ActiveExamDiary = PatientDiary
    }
}
