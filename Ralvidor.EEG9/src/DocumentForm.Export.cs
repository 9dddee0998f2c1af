using System.Windows.Forms;

using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	internal partial class DocumentForm
	{
		/// <summary>
		/// The application menu's Export: the export wizard asks for the format, its options, the
		/// interval and the file, and ExportManager exports that interval of the active session.
		/// </summary>
		public void ExportDialog()
		{
			Session session = GetActiveSession();
			if ((DocumentFile == null) || (session == null))
				return;
			using (ExportWizardDlg dialog = new ExportWizardDlg())
			{
				dialog.Setup(session, Config.Data.ExportPar, DocumentFile.DocumentFileName);
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				ExportManager.StartExport(DocumentFile, session, dialog.Params, dialog.GetOccurrenceList(), ExternalAppMode);
			}
		}
	}
}
