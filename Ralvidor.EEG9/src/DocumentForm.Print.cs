using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9
{
	internal partial class DocumentForm
	{
		/// <summary>
		/// The print and copy commands of the active document window: printing through its print
		/// dialog or of its screen, its picture to the clipboard or the conclusion, and a copy of the
		/// document.
		/// </summary>
		partial void RegisterPrintCommands()
		{
			Command.UpdateHandler WindowOpen = delegate (Command cmd) { cmd.Enabled = GetActiveDocumentWindow(true) != null; };
			Register("PRINT", delegate { PrintDialog(); }, WindowOpen);
			Register("PRINTSCR", delegate { PrintIntervals(new List<Occurrence> { new Occurrence(GlobalOccurrenceType.SelectionScreen) }); }, WindowOpen);
			Register("COPY", delegate { PublishManagerEx.Launch(GetActiveDocumentWindow(true), PublishTarget.Clipboard, PublishDataFormat.Default, PublishFlags.Visual); }, WindowOpen);
			Register("COPYSCR", delegate { PublishManagerEx.Launch(GetActiveDocumentWindow(true), PublishTarget.Clipboard, PublishDataFormat.Default, PublishFlags.Visual | PublishFlags.Entire); }, WindowOpen);
			Register("COPYTOCONT", delegate { CopyToConclusion(); }, WindowOpen);
			Register("COPYDOC", delegate { CreateDocumentCopy(); }, delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null; });
		}

		/// <summary>
		/// Prints the intervals the print dialog picks from the active window's session; the
		/// dialog keeps the printer, the orientation and the options (its Parameters button) in
		/// the config.
		/// </summary>
		private void PrintDialog()
		{
			DocumentWindow window = GetActiveDocumentWindow(true);
			using (PrintDlgEx dlg = new PrintDlgEx())
			{
				dlg.TunePrintOptions = delegate { ShowApplicationOptions(typeof(PrintOptionsPage), ApplicationOptionsFlags.Single); };
				dlg.Setup(window.GetBoundSession(), Config.Data.PrintPar.IntervalPrefs);
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				Config.Data.PrintPar.IntervalPrefs = dlg.IntervalPrefs;
				PrintIntervals(dlg.GetOccurrenceList());
			}
		}

		/// <summary>Prints the active window over the intervals; a window that cannot print says why.</summary>
		private void PrintIntervals(List<Occurrence> Intervals)
		{
			DocumentWindow window = GetActiveDocumentWindow(true);
			window.ProcessMan.SetProcessIntervalOccurrenceList(Intervals);
			EEG9ErrorCode code = window.Print();
			if (code != EEG9ErrorCode.OK)
				ErrorManager.ProcessError(code);
		}

		/// <summary>Writes the active window's picture into the document's conclusion and hands it to the conclusion's application.</summary>
		private void CopyToConclusion()
		{
			string fileName = GenerateConclusionFileName();
			if (string.IsNullOrEmpty(fileName))
				return;
			DocumentWindow window = GetActiveDocumentWindow(true);
			PublishManagerEx pman = new PublishManagerEx();
			if (pman.Launch_(window, PublishTarget.Conclusion, PublishDataFormat.Native, PublishFlags.Visual, fileName))
				pman.PostToExternalApplication(window.GetBoundSession(), ExternalAppManager, true);
		}

		/// <summary>Writes the active session's whole record into a new document file the user names.</summary>
		private void CreateDocumentCopy()
		{
			Session session = GetActiveSession();
			ExportTypeParametersBase Params = Config.Data.ExportPar.GetParameters(ForeignDataFileType.GARLARA, true);
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = Strings.DocumentForm_CreateCopyDialog_Title;
				dialog.Filter = "GARLARA (*" + Params.DefaultExtention + ")|*" + Params.DefaultExtention;
				dialog.FileName = Path.GetFileNameWithoutExtension(DocumentFile.DocumentFileName);
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				Params.FullFileName = dialog.FileName;
			}
			GraphicOccurrence wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax,
				IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
			ExportManager.StartExport(DocumentFile, session, Params, new List<Occurrence> { wholeRecord }, ExternalAppMode);
		}
	}
}
