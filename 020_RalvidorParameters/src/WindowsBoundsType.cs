using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	/// <summary>
	/// Values are implicit and sequential, so inserting or reordering members renumbers every
	/// member after the change.
	/// </summary>
	public enum WindowsBoundsType
	{
		/// <summary>
		/// First member is zero, so an unset or default value reads as Unknown.
		/// </summary>
		Unknown,
		NewCaseDlg,
		ComputeWizardDlg,
		ExportWizardDlg,
		PublishParamDlg,
		PrintDlg,
		TimeDlg,
		PlayListAudio,
		PlayListPictures,
		ImpedanceWizardDlg,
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

		DocForm,
		AppOptionsDlg,
		ControlPanelOptions = 21,
		BiofeedbackScenarioEditForm = 22,
		Processing = 23,
		PlayList = 24,
		PublishDlg = 25,
		CaseInformationDlgEx = 26,
		ImpedanceWizard = 27,
		AmbulatoryWizard = 28,
		BioWizard = 29,
		Generic = 30,
		DlgSourceLocalizationSettings = 31,
		DlgArtifactActionSettings = 32,
		DlgBioFeedbackRestSettings = 33,
		DlgBioFeedbackSettings = 34,
		Print = 35,
	}
}
