using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	internal partial class DocumentForm
	{
		/// <summary>
		/// The application menu's Export: asks for the file and its format (the enabled formats of
		/// the export parameters, the last used one chosen) and exports the active session's whole
		/// record through ExportManager.
		/// </summary>
		public void ExportDialog()
		{
			Session session = GetActiveSession();
			if ((DocumentFile == null) || (session == null))
				return;
			ExportParameters pars = Config.Data.ExportPar;
			ExportTypeParametersBase active = pars.GetActiveExportTypeParameters();
			List<ExportTypeParametersBase> formats = pars.ParamList.FindAll(delegate (ExportTypeParametersBase par) { return par.Enabled; });
			ExportTypeParametersBase Params;
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = string.Join("|", formats.ConvertAll(delegate (ExportTypeParametersBase par) { return par.DataType + " (*" + par.DefaultExtention + ")|*" + par.DefaultExtention; }).ToArray());
				dialog.FilterIndex = formats.IndexOf(active) + 1;
				if ((pars.RecentPath != null) && (pars.RecentPath.Count > 0))
					dialog.InitialDirectory = pars.RecentPath[0];
				dialog.FileName = Path.GetFileNameWithoutExtension(DocumentFile.DocumentFileName);
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				Params = formats[dialog.FilterIndex - 1];
				Params.FullFileName = dialog.FileName;
				pars.ActiveExportType = Params.DataType;
				pars.UpdateRecentPath(Path.GetDirectoryName(dialog.FileName));
			}
			// The whole record, as the interval tree's Entire item gives it.
			GraphicOccurrence wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax,
				IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
			ExportManager.StartExport(DocumentFile, session, Params, new List<Occurrence> { wholeRecord }, ExternalAppMode);
		}
	}
}
