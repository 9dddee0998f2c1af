using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs.Wizard;
using Ralvidor.EEG9.Managers;
using Ralvidor.ObsaNor;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The document's own commands: its case information, the conclusion written over a template,
	/// the database program that started the workstation, and the video marker over the EEG.
	/// </summary>
	internal partial class DocumentForm
	{
		partial void RegisterDocumentCommands()
		{
			Register("INFO", delegate { ShowCaseInformation(); }, delegate (Command cmd) { cmd.Enabled = DocumentFile != null; });
			Register("CONC_TPL", delegate { OpenConclusionTemplate(); },
				delegate (Command cmd) { cmd.Enabled = (DocumentFile != null) && (Program.ConclusionTemplateList.ActiveItem is ConclusionTemplate); });
			Register("DATABASE", delegate { ExternalAppManager.DoVerb(InnerCommands.ShowExternalAppWindow); },
				delegate (Command cmd) { cmd.Enabled = (ExternalAppManager != null) && (ExternalAppManager.Mode == ExternalApplicationMode.DataStudio) && ExternalAppManager.IsActive; });
			Register("VID_MARKER", delegate { MediaMan.SwitchMediaMarkerState(); },
				delegate (Command cmd) { cmd.Enabled = MediaMan.BoundSession != null; cmd.Checked = cmd.Enabled && MediaMan.BoundSession.Parameters.OverlayMarkerMode != 0; });

			// The media manager follows the session of the document's EEG window while it is open; its
			// playback ends before (a scroll ending on the view's thread may end it too, not after).
			DocumentOpened += delegate { MediaMan.LinkSession(GetOriginalEegWindow(GetActiveSession())); };
			DocumentClosed += delegate { MediaMan.TerminatePlayback(); MediaMan.UnlinkSession(MediaMan.BoundSession); };
		}

		/// <summary>The case information: the wizard's pages of the patient, the sessions and the impedances, read from the document.</summary>
		private void ShowCaseInformation()
		{
			WizardDlg dialog = new WizardDlg(this);
			try
			{
				ResourceManager resources = new ResourceManager(GetActiveDocumentWindow(true).GetBoundSession(), Config.Data.InputDefPar, Program.CommProfileList, false);
				if (dialog.SetUp(WizardGlobalMode.Information, resources, WizardPageType.Default, DocumentFile.GetPatientInformation()))
					dialog.ShowDialog(this);
			}
			finally
			{
				dialog.Destroy();
				dialog.Dispose();
			}
		}

		/// <summary>Opens the active conclusion template over the active session, as a document window of its own.</summary>
		private void OpenConclusionTemplate()
		{
			ConclusionTemplateWindow window = new ConclusionTemplateWindow(this, GetActiveDocumentWindow(true).GetBoundSession().ID, (ConclusionTemplate)Program.ConclusionTemplateList.ActiveItem);
			window.Show(dockPanel, DockState.Document);
			UpdateCommands();
		}
	}
}
