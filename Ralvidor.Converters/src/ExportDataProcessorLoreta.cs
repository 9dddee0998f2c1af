/*
 * Exports the supported EEG electrodes to a plain-text voltage file and then runs a chain of
 * external LORETA tools over it. PrepareEnvironment resolves the tool folder. PreProcessData
 * checks the session and montage, picks the output names, confirms the four executables exist and
 * writes the electrode list. WriteData is called per interval and appends rows of samples to a
 * stream it opens lazily. PostProcessData closes that stream and starts three tools in order,
 * passing the same .xyz and .tm names between steps, while DestroyUselessFiles removes the
 * electrode and voltage files after a cancel or error.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Converters.Export;
using Ralvidor.Converters.Export.Services;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Converters
{
	public class ExportDataProcessorLoreta: ExportDataProcessorBase
	{
		/// <summary>
		/// Set by an as cast in the constructor, so it is null when ActiveParams is another
		/// parameter type.
		/// </summary>
		private ExportTypeParametersLoreta LoretaParams;
		private string ElectrodesFileName;
		private string TFlabelsFileName;
		private string VoltageFilename;
		private string ElCoordFilename;
		private string TransfMatFilename;
		private string Voltage2LORETAFilename;
		private string LORETAviewerFilename;
		private string XyzFilename;
		private string TMFNFilename;

		public ExportDataProcessorLoreta(string FileName,
		                                          Session session,
		                                              ExportTypeParametersBase export_parameters,
		                                              GARLARADocument garlaraDoc)
			: base(FileName, session, export_parameters, garlaraDoc)
		{
			LoretaParams = ActiveParams as ExportTypeParametersLoreta;
		}

		public override bool PrepareEnvironment()
		{
			// Either branch sets loretaAppFolder before the base call; a failed search returns
			// early and skips base.PrepareEnvironment entirely.
			if (LoretaParams.FindPluginPath)
			{
				if (!AppService.FindAppDirectory("LORETA", out loretaAppFolder))
				{
					ErrorCode = EEG9ErrorCode.Error_LoretaAppNotFound;
					return false;
				}
			}
			else
				loretaAppFolder = LoretaParams.PluginPath;
			
			return base.PrepareEnvironment();
		}
		

		const string DeletingError = "Loreta Export: Error while deleting aditional file ";

		#region Check outside environment
		public override bool PreProcessData(bool StandardMode) 
		{
			// For FileName C:\data\rec.edf these become rec_electrodes.txt, rec.txt,
			// rec.lor.TFlabels, rec.xyz and rec.tm in C:\data; the locals XyzFilename and
			// TMFNFilename shadow the fields until they are copied back at the end.
			string Electrodes_file_name = GetDescriptionFileName(FileName, "_electrodes", ".txt");
			string Voltage_file_name = GetDescriptionFileName(FileName, string.Empty, ".txt");
			string TFlabels_file_name = GetDescriptionFileName(FileName, ".lor", ".TFlabels");
			string XyzFilename = GetDescriptionFileName(FileName, string.Empty, ".xyz");
			string TMFNFilename = GetDescriptionFileName(FileName, string.Empty, ".tm");

			// The lambda states the failing case, here fewer than two Poly and EEG channels, along
			// with the error code to record.
			if (!ExportImportService.Check(() =>  ExportImportService.GetPolyAndEegChannel(session).Count < 2, EEG9ErrorCode.Error_NoPolyAndEeg, ref ErrorCode))
				return false;

			if (!ExportImportService.Check(() => !ExportImportService.CheckLoretaMontage(session.ActiveView), EEG9ErrorCode.Error_LoretaMontageCheck, ref ErrorCode))
				return false;


			// Without this option, existing files with these names are overwritten by File.Create
			// later.
			if (LoretaParams.EnableCreateOwnFileName)
			{
				Electrodes_file_name = GetUniqueFileName(Electrodes_file_name); 
				TFlabels_file_name = GetUniqueFileName(TFlabels_file_name);
				Voltage_file_name = GetUniqueFileName(Voltage_file_name); 
				XyzFilename = GetUniqueFileName(XyzFilename); 
				TMFNFilename = GetUniqueFileName(TMFNFilename); 
			}

			// Returns false without setting ErrorCode, unlike the executable checks below.
			if (String.IsNullOrEmpty(loretaAppFolder))
			{
				MessageBox.Show("Service Application path is not available");
				return false;
			}

			// The tools are checked in turn; the first missing one stops the export with
			// Error_LinkedFileNotFound and its path in ErrorMessage.
			ElCoordFilename = CheckExecutable(Path.Combine(loretaAppFolder, @"030-ElCoord\TalElCM01.exe"));
			if (ElCoordFilename == null)
				return false;

			TransfMatFilename = CheckExecutable(Path.Combine(loretaAppFolder, @"070-TransfMat\LORETAoperator1.exe"));
			if (TransfMatFilename == null)
				return false;

			Voltage2LORETAFilename = CheckExecutable(Path.Combine(loretaAppFolder,@"081-Voltage2LORETA\Voltage2LORETA.exe"));
			if (Voltage2LORETAFilename == null)
				return false;

			LORETAviewerFilename = CheckExecutable(Path.Combine(loretaAppFolder, @"091-LORETAviewer&3Dsurf\LORETA_KEY_Viewer02.exe"));
			if (LORETAviewerFilename == null)
				return false;



			// Only channels whose UID is in LoretaSupportedElectrodes count; none returns false
			// with no error code set.
			List<Wrapper> included_chanels = GetIncludedChanels( ProcessWrappersList); // existing channles to export
			if (included_chanels.Count == 0)
			{
				return false;
			}



			// One line per channel, in the same order WriteData writes its columns, since both
			// filter ProcessWrappersList the same way.
			WriteElectrodes(Electrodes_file_name, included_chanels);

			if (LoretaParams.ExportLables)
				WriteTFlabels(TFlabels_file_name);

			// all OK
			this.ElectrodesFileName = Electrodes_file_name;
			// Names reach the fields only after every check passed; an early return leaves them
			// null, which DestroyUselessFiles tests before deleting.
			this.TFlabelsFileName = TFlabels_file_name;
			this.VoltageFilename = Voltage_file_name;

			this.XyzFilename = XyzFilename;
			this.TMFNFilename = TMFNFilename;

			return true;
		}

		private string CheckExecutable(string filename)
		{
			if (!File.Exists(filename))
			{
				ErrorCode = EEG9ErrorCode.Error_LinkedFileNotFound;
				ErrorMessage = filename;
				return null;
			}
			return filename;
		}

		#endregion

		#region write items

		private void WriteTFlabels(string tFlabels_filename)
		{
			// Two labels in ASCII, with no newline after the second.
			using (StreamWriter f = new StreamWriter(File.Create(tFlabels_filename), Encoding.ASCII))
			{
				f.WriteLine("Left");
				f.Write("Right");
			}
		}

		private static void WriteElectrodes(string file_name, ICollection<Wrapper> to_process)
		{
			using (StreamWriter f = new StreamWriter(File.Create(file_name), Encoding.ASCII))
			{
				foreach (Wrapper W in to_process)
				{
					f.WriteLine(UIDDefaultsEx.GetDefaultUIDName(W.channel_.UID, 0));
				}
			}
		}
		#endregion
		
		#region Post Process

		public override bool PostProcessData()
		{
			if (fs != null)
				fs.Dispose();

			if (!ProccessService.Start(ElCoordFilename, false, true, new string[] { CommonProc.IncludeQuotes(ElectrodesFileName), CommonProc.IncludeQuotes(XyzFilename) }))
				return false;
			if (!ProccessService.Start(TransfMatFilename, false, true, new string[] { CommonProc.IncludeQuotes(XyzFilename), CommonProc.IncludeQuotes(TMFNFilename) }))
				return false;
			// The last two arguments are the literal "1" and FrameCount, the number of rows
			// WriteData wrote in total.
			if (!ProccessService.Start(Voltage2LORETAFilename, false, true, new string[] { CommonProc.IncludeQuotes(VoltageFilename), CommonProc.IncludeQuotes(TMFNFilename), CommonProc.IncludeQuotes(FileName), "1", FrameCount.ToString() }))
				return false;
			
			return true;
		}
		#endregion

		#region processing with data

		protected override bool WriteData(TickInterval interval) 
		{

			// Opened on the first interval and reused by later calls; PostProcessData disposes it
			// so the file is flushed before the tools read it.
			if (fs == null)
				fs = new FileStream(VoltageFilename, FileMode.Create, FileAccess.Write);

			StringBuilder line = new StringBuilder();
			List<Wrapper> to_process = GetIncludedChanels(ProcessWrappersList);
			// FrameCount limits rows across all intervals: with 6500 already written and an
			// interval of 100, only 19 more rows are written and the rest are dropped while the
			// method still returns true.
			for (long i = 0; (i < interval.Length) && (FrameCount < 6519); i++)
			{
				foreach (Wrapper wrapper in to_process)
				{
					// A wrapper without a data box adds no column, so that row has fewer values
					// than the electrodes file has lines.
					var box = wrapper.GetDataBox();
					if (box != null)
					{
						float val = box.union.data_float[i];
						line.Append(GetStringFromFloat(val));
						line.Append(" ");
					}
				}
				FrameCount++;
				line.Append(Environment.NewLine);
			}
			// convert string to stream
			byte[] byteArray = Encoding.ASCII.GetBytes(line.ToString().ToCharArray());
			fs.Write(byteArray, 0, byteArray.Length);
			return true;
		}


		private static string GetStringFromFloat(float num)
		{
			// Fixed-point with en-CA digits: -12.3456 becomes "-12.35", always with a dot
			// separator whatever the machine culture.
			return num.ToString(specifier,culture);
		}

		static string specifier = "F";
		static CultureInfo culture = null;
		private string loretaAppFolder;
		private Stream fs;
		private int FrameCount;

		static ExportDataProcessorLoreta()
		{
			var temp = CultureInfo.CreateSpecificCulture("en-CA");
			culture = temp;
		}

		/// <summary>
		/// Only membership is tested here; output order follows ProcessWrappersList, not this list.
		/// </summary>
		static HashSet<UID> LoretaSupportedElectrodes = new HashSet<UID>
		{
			UID.UID_ELECTRODE_Fp1,UID.UID_ELECTRODE_F3,UID.UID_ELECTRODE_C3,UID.UID_ELECTRODE_P3,UID.UID_ELECTRODE_O1,UID.UID_ELECTRODE_F7,UID.UID_ELECTRODE_T7,UID.UID_ELECTRODE_P7,UID.UID_ELECTRODE_Fz,UID.UID_ELECTRODE_Cz,
			UID.UID_ELECTRODE_Pz,UID.UID_ELECTRODE_Fp2,UID.UID_ELECTRODE_F4,UID.UID_ELECTRODE_C4,UID.UID_ELECTRODE_P4,UID.UID_ELECTRODE_O2,UID.UID_ELECTRODE_F8,UID.UID_ELECTRODE_T8,UID.UID_ELECTRODE_P8,UID.UID_ELECTRODE_Oz,
			UID.UID_ELECTRODE_FT9,UID.UID_ELECTRODE_TP10
		};

		private static List<Wrapper> GetIncludedChanels(ICollection<Wrapper> all)
		{
			List<Wrapper> to_process = new List<Wrapper>();

			foreach (Wrapper chan in all)
			{
				if (LoretaSupportedElectrodes.Contains(chan.channel_.UID))
					to_process.Add(chan);
			}
			return to_process;
		}

		/// <summary>
		/// Nothing is created here; the voltage file is opened on the first WriteData call.
		/// </summary>
		public override bool CreateFile() 
		{
			return true;
		}

		protected override void DestroyUselessFiles()
		{
			// Only the electrode and voltage files are removed; the label, .xyz and .tm files
			// stay, and any delete exception is swallowed.
			if (Cancelled || ErrorCode != EEG9ErrorCode.NoError)
			{
				try
				{
					// destroy non valid file
					if (ElectrodesFileName != null)
						File.Delete(ElectrodesFileName);
				
					if (VoltageFilename != null)
						File.Delete(VoltageFilename);
				}
				catch (Exception)
				{
				
				}
			}
		}

		#region file names
		static string GetDescriptionFileName(string data_file_name, string suffix, string ext)
		{
			const char dot = '.';
			// ext must be non-empty; "txt" and ".txt" give the same result.
			if (ext[0] != dot)
				ext = dot + ext;

			return Path.Combine(Path.GetDirectoryName(data_file_name), Path.GetFileNameWithoutExtension(data_file_name) + suffix + ext);
		}
		/// <summary>
		/// If rec.xyz exists this tries rec_0.xyz, then rec_1.xyz, and so on, returning the first
		/// free name.
		/// </summary>
		static string GetUniqueFileName(string file_name)
		{
			if (!File.Exists(file_name))
				return file_name;

			string path = Path.GetDirectoryName(file_name);
			string file = Path.GetFileNameWithoutExtension(file_name);
			string ext = Path.GetExtension(file_name);
			int i = 0;
			do
			{
				file_name = Path.Combine(path, String.Format("{0}_{1}{2}", file, i++, ext));
			} while (File.Exists(file_name));
			return file_name;
		}
		#endregion

		/// <summary>
		/// Orders strings with the culture-sensitive String.Compare.
		/// </summary>
		class StringComparer : IComparer<string>
		{
			#region IComparer<string> Members

			public int Compare(string A, string B)
			{
				return String.Compare(A, B);
			}

			#endregion
		}



		#endregion


	}
}
