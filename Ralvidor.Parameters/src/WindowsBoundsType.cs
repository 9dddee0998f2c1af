/*
 * Names the windows and dialogs a bounds setting can refer to; several members are aliases sharing
 * another member's numeric value.
 */
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
	public enum WindowsBoundsType
	{
		Unknown,
		NewCaseDlg,
		ComputeWizardDlg,
		ExportWizardDlg,
		PublishParamDlg,
		PrintDlg,
		TimeDlg,
		PlayListAudio,
		PlayListPictures,
		[XmlIgnore] ImpedanceWizard = ImpedanceWizardDlg,
		/// <summary>
		/// The explicit 9 is required because the alias above takes its value from this member, so
		/// neither could otherwise be computed.
		/// </summary>
		ImpedanceWizardDlg = 9,
		InfoWizardDlg,
		AmbulatoryWizardDlg,
		BiofeedbackWizardDlg,
		//---- bio-feedback --------
		BiofeedbackScenarioDlg,
		BFB_MediaSettingsDlg,
		BFB_ScreenFadeSettingsDlg,
		BFB_GameSettingsDlg,
		BFB_VideoSettingsDlg,
		BFB_RestSettingsDlg,
		BioWizard = BiofeedbackWizardDlg,

		/// <summary>
		/// After BioWizard (12), an implicit value would be 13 and clash with
		/// BiofeedbackScenarioDlg; 19 resumes after BFB_RestSettingsDlg (18).
		/// </summary>
		DocForm = 19,
		AppOptionsDlg,
		ControlPanelOptions,
		Processing,
		PlayList,
		CaseInformationDlgEx,
		Generic,
		DlgSourceLocalizationSettings,
		DlgArtifactActionSettings,
		DlgBioFeedbackSettings,
		// Other names of the windows above.
		BiofeedbackScenarioEditForm = BiofeedbackScenarioDlg,
		AmbulatoryWizard = AmbulatoryWizardDlg,
		DlgBioFeedbackRestSettings = BFB_RestSettingsDlg,
		Print = PrintDlg,
		PublishDlg = PublishParamDlg,
	}
}
