using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Converters
{
	/// <summary>
	/// The sLORETA text input: the file itself holds one row a sample, one value (µV, dot
	/// decimal) a channel, separated and ended by a space; "name_electrodes.txt" beside it holds
	/// the channels' electrode names, one a line, in the same order. Only EEG and polygraphic
	/// channels go, at least two of them.
	/// </summary>
	public class ExportDataProcessorSLoreta : ExportDataProcessorBase
	{
		private List<Wrapper> included;

		public ExportDataProcessorSLoreta(string FileName,
		                                  Session session,
		                                  ExportTypeParametersBase export_parameters,
		                                  GARLARADocument garlaraDoc)
			: base(FileName, session, export_parameters, garlaraDoc)
		{
		}

		public override bool PreProcessData(bool StandardMode)
		{
			if (!ExportImportService.Check(() => ExportImportService.GetPolyAndEegChannel(session).Count < 2, EEG9ErrorCode.Error_NoPolyAndEeg, ref ErrorCode))
				return false;

			included = new List<Wrapper>();
			foreach (Wrapper W in ProcessWrappersList)
			{
				UTID type = UIDDefaultsEx.GetType(W.channel_.UID);
				if (type == UTID.Eeg || type == UTID.Poly)
					included.Add(W);
			}

			string electrodes = Path.Combine(Path.GetDirectoryName(FileName), Path.GetFileNameWithoutExtension(FileName) + "_electrodes.txt");
			using (StreamWriter f = new StreamWriter(File.Create(electrodes), Encoding.ASCII))
			{
				foreach (Wrapper W in included)
					f.WriteLine(UIDDefaultsEx.GetDefaultUIDName(W.channel_.UID, 0));
			}
			return true;
		}

		protected override bool WriteData(TickInterval interval)
		{
			StringBuilder line = new StringBuilder();
			for (long i = 0; i < interval.Length; i++)
			{
				foreach (Wrapper wrapper in included)
				{
					var box = wrapper.GetDataBox();
					if (box != null)
					{
						line.Append(box.union.data_float[i].ToString("F", CultureInfo.InvariantCulture));
						line.Append(" ");
					}
				}
				line.Append(Environment.NewLine);
			}
			byte[] bytes = Encoding.ASCII.GetBytes(line.ToString());
			stream.Write(bytes, 0, bytes.Length);
			return true;
		}
	}
}
