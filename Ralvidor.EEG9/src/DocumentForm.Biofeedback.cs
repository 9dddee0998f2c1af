using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The biofeedback panels of the document form: the control panel, the presentation panel and
	/// the report; the biofeedback manager follows the session of a biofeedback examination.
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterBiofeedbackCommands()
		{
			Command.UpdateHandler DocumentOpen = delegate (Command cmd) { cmd.Enabled = DocumentFile != null; };
			Register("BFB_CONTROL", delegate { SwitchContentState(ContentType.BFBControlPanel); },
				delegate (Command cmd) { DocumentOpen(cmd); cmd.Checked = IsContentShowed(DockManager.GetContent(ContentType.BFBControlPanel, false)); });
			Register("BFB_PRESENTATION", delegate { BFBMan.SwitchPresentationWindowState(0); },
				delegate (Command cmd) { cmd.Enabled = BFBMan.BoundSession != null; cmd.Checked = IsContentShowed(DockManager.GetContent(ContentType.BFBPresentationPanel, false)); });
			Register("BFB_REPORT", delegate { CreateBiofeedbackReport(); }, DocumentOpen);

			DocumentOpened += delegate
			{
				Session session = GetActiveSession();
				if (session != null && session.Parameters.ExamMode.IsBiofeedback())
				{
					// The manager takes the session, then the instant measures' reset sets it up (the licence's BFB feature is checked there).
					BFBMan.Reset(session);
					InstantMan.Reset(session);
				}
			};
			DocumentClosed += delegate { BFBMan.UnlinkSession(); };
		}

		/// <summary>Writes the biofeedback report into the document's conclusion and hands it to the conclusion's application, as the picture copied there.</summary>
		private void CreateBiofeedbackReport()
		{
			string fileName = GenerateConclusionFileName();
			if (string.IsNullOrEmpty(fileName))
				return;
			BFBMan.PublishSetup(TrendMan);
			PublishManagerEx pman = new PublishManagerEx();
			if (pman.Launch_(BFBMan, PublishTarget.Conclusion, PublishDataFormat.Default, PublishFlags.Visual, fileName))
				pman.PostToExternalApplication(GetActiveSession(), ExternalAppManager, true);
		}

		/// <summary>The Operating parameters page's biofeedback group.</summary>
		private void CreateBiofeedbackGroups()
		{
			AddPage(Strings.Ribbon_TabPageWork_Text, null, Strings.Ribbon_GroupViewPanels_Text, new string[] { });
			AddControl(new Elegant.Ui.CheckBox(), controller["BFB_CONTROL"], Strings.Ribbon_CheckBoxBFBControlPanel_Text);
			AddControl(new Elegant.Ui.CheckBox(), controller["BFB_PRESENTATION"], Strings.Ribbon_CheckBoxBFBPresentationlPanel_Text);
			AddButton(controller["BFB_REPORT"], Strings.Ribbon_buttonBFBReport_Text);
		}
	}
}
