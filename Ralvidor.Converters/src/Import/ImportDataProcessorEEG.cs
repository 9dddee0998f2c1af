/*
 * Converts an EEG recording into a session model and binary sample data inside the target
 * document. PreProcessData runs CreateHeader, which passes the source stream to ParseFile.
 * ParseFile reads the header, checks the version, and reads the channel and optional blocks.
 * ProcessHeader then builds patient and session info, hardware identity, input channels, the data
 * source, the view montage and all occurrences. TransferData must run afterwards, because it reads
 * samples through the loader, file model and session built there. It reads samples in chunks,
 * widens 3-byte samples, negates the ear-reference channel, remaps event bits, stamps stimuli and
 * writes each chunk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.CommonData.ERP;

using Ralvidor.Essentials;

using Ralvidor.Hardware;


using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

using Ralvidor.Converters.WinEEG;

namespace Ralvidor.Converters.Import
{
	/// <summary>
	/// Implements Import algorithms for EEG formats
	/// </summary>
	public class ImportDataProcessorEEG : ImportBase
	{
		/// <summary>
		/// Set by CheckVersion from the masked resource version through ExportImportService. It is
		/// later used for the resource identification and for the UID lookups of range occurrences.
		/// </summary>
		int version = 0;
		/// <summary>
		/// Width of one sample in the output matrix. It becomes 4 when the source stores 3-byte
		/// samples, which Decode widens, and 2 otherwise.
		/// </summary>
		int BytesPerSample;

		/// <summary>
		/// Hardware resource description, created in ProcessHeader as a Resource_EEG. Per-UID
		/// filters, alignment, units and bit depth for the input channels are queried from it.
		/// </summary>
		Resource_MultiChannel DataResource;

		/// <summary>
		/// Kept after header parsing because TransferData reads the raw sample blocks through the
		/// same loader.
		/// </summary>
		EEGFileLoader eegLoader;
		/// <summary>
		/// Created in ProcessHeader and used again by the probe and label handlers to turn fixed
		/// byte fields into strings.
		/// </summary>
		EEGStringReader stringReader;
		/// <summary>
		/// Parsed file model that all later steps read from: header, examination, channels, view,
		/// probes, artifacts, ranges, labels, stimuli and ERP trials.
		/// </summary>
		WinEEGFile winEEGFile;

		/// <summary>
		/// Resource versions for which the input referent stored in the file's view block is
		/// converted and kept. ProcessHeader checks hwItem.Resource_Version against this list. For
		/// any other version, the referent is derived only from the view's RefMode.
		/// </summary>
		private int[] inputReferentMaintainVersion = new int[]
      {65,66,67,
      70,71,72,
      73,74,75,
      76,92,93,
      94,95,96,
	  97,98,100,
	  120};

		public ImportDataProcessorEEG(

		string SourceFileName, string DestinationFileName, ImportTypeParametersBase Params = null) : base(SourceFileName, DestinationFileName, Params)
		{
		}

		/// <summary>
		/// The base class must accept the stream first. An exception thrown while building the
		/// header is reported as a corrupted data file rather than propagated.
		/// </summary>
		public override bool PreProcessData(bool StandardMode)
		{
			if (!base.PreProcessData(StandardMode)) return false;

			bool DebugMode = base.DebugMode;

			bool retCode = false;

			try
			{
				retCode = CreateHeader();
			}
			catch (Exception)
			{
				ErrorCode = EEG9ErrorCode.EEG9LibError_CorruptedDataFile;
				return false;

			}

			return retCode;
		}
		#region EEGStudio convert services

		/// <summary>
		/// Probe MORF header
		/// </summary>
		/// <returns></returns>
		private bool CreateHeader()
		{
			// sourcestream is provided by the base class. All header work, including the error
			// codes, happens in ParseFile.
			return ParseFile(sourcestream);
		}
		#endregion
	
		/// <summary>
		/// Check whether file version is supported by converter
		/// <param name="winEegVersion">EEG file version</param>
		/// </summary>
		private bool CheckVersion(short winEegVersion)
		{
			// Only the low seven bits carry the version number. For example, a raw value of 0x9E
			// gives 0x1E, which is 30 and inside the accepted 16 to 48 range.
			int ver = winEegVersion & 0x7f;

			// Check whether version is in a difference  range
			version = ExportImportService.GetEEGStudioVersion(ver);

			bool DebugMode = base.DebugMode;

			// The version field has already been updated at this point, even when the range check
			// below rejects the file.
			if (ver < 16) return false;
			if (ver > 48) return false;

			return true;
		}

		/// <summary>
		/// Parse File version
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		private bool ParseFile(Stream stream)
		{

			// Each stage below runs only if the previous one succeeded: header, version check,
			// channels, optional blocks, then ProcessHeader. An unsupported version returns at
			// once with its own error code. Any other failure, including a swallowed exception,
			// leaves retCode false and is reported as a corrupted file.
			eegLoader = new EEGFileLoader(stream);

			winEEGFile = new WinEEGFile();

			bool retCode = false;

			try
			{


				if (eegLoader.ReadHeader(winEEGFile))
				{
					if (!CheckVersion(winEEGFile.Header.ResourceVersion))
					{
						ErrorCode = EEG9ErrorCode.EEG9LibError_UnsupportedVersion;
						return false;
					}

					if (eegLoader.ReadChannels(winEEGFile))
					{
						if (eegLoader.ReadOptional(winEEGFile))
						{
							retCode = ProcessHeader();
						}
					}
				}
			}
			catch (Exception ex)
			{
			}
			if(!retCode) ErrorCode = EEG9ErrorCode.EEG9LibError_CorruptedDataFile;

			return retCode;


		} 
		 
		/// <summary>
		/// Process Header MORF File
		/// </summary>
		/// <returns></returns>
		private  unsafe bool ProcessHeader()
		{

			// The string reader is keyed by the full, unmasked resource version, because the
			// encoding of the fixed-size text fields depends on it.
			stringReader = new EEGStringReader(winEEGFile.Header.ResourceVersion);

			session = new Session();


			DataResource = new Resource_EEG();

			try
			{
				if (TargetGARLARADoc != null)
				{

					// Records the source format name together with the raw resource version in the
					// target document.
					TargetGARLARADoc.root.ApplicationDescription = string.Format("{0} V: {1}", "WinEEG", winEEGFile.Header.ResourceVersion);

				} // if( TargetGARLARADoc != null )

				#region Pat Info

				PatInfo = new PatientInformation();

				// Each Examination text field is a fixed-size byte buffer. fixed pins it so that a
				// pointer can be passed to ReadString for the duration of the call.
				fixed (byte* patientCode = winEEGFile.Examination.PatientCode)
					PatInfo.SetValue(PatInfoID.HOSP_CODE, stringReader.ReadString(patientCode));
				fixed (byte* authorName = winEEGFile.Examination.Name)
					PatInfo.SetValue(PatInfoIDEx.AUTHOR_CODE, stringReader.ReadString(authorName));
				fixed (byte* examDate = winEEGFile.Examination.Date)
					PatInfo.SetValue(PatInfoID.RECORDING_DATE, stringReader.ReadString(examDate));
				fixed (byte* examTime = winEEGFile.Examination.Time)
					PatInfo.SetValue(PatInfoID.RECORDING_TIME, stringReader.ReadString(examTime));
				fixed (byte* patientName = winEEGFile.Examination.PatientName)
					PatInfo.SetValue(PatInfoID.PAT_NAME, stringReader.ReadString(patientName));
				fixed (byte* patientBirthDate = winEEGFile.Examination.PatientBirthDate)
					PatInfo.SetValue(PatInfoID.PAT_BIRTHDATE, stringReader.ReadString(patientBirthDate));
				fixed (byte* patientGender = winEEGFile.Examination.PatientGender)
					PatInfo.SetValue(PatInfoID.PAT_SEX, stringReader.ReadString(patientGender));
				fixed (byte* patientAddress = winEEGFile.Examination.PatientAddress)
					PatInfo.SetValue(PatInfoID.PAT_ADDRESS, stringReader.ReadString(patientAddress));
				fixed (byte* preliminaryDiagnose = winEEGFile.Examination.PatientPreliminaryDiagnose)
					PatInfo.SetValue(PatInfoID.PAT_PRELDIAG, stringReader.ReadString(preliminaryDiagnose));
				fixed (byte* finalDiagnose = winEEGFile.Examination.PatientDiagnose)
					PatInfo.SetValue(PatInfoID.PAT_FINALDIAG, stringReader.ReadString(finalDiagnose));


				// The patient record is copied into the target only when a target document exists,
				// but PatInfo itself is always filled.
				if (TargetGARLARADoc != null) TargetGARLARADoc.SetPatientInformation(PatInfo);
				#endregion

				#region Session Info
				SessionInformation sesInfo = new SessionInformation();

				// The exam date is parsed from the RECORDING_DATE and RECORDING_TIME values set
				// above, so this step must follow the patient block. DateTime.MinValue marks an
				// unknown stop time.
				System.DateTime dt = PatInfo.GetExamDate_DateTime();
				sesInfo.RegisterDateTime = dt;
				sesInfo.SetStartDateTime(dt);
				sesInfo.StopDateTime = DateTime.MinValue;

				session.Info = sesInfo;

				#endregion
				#region Session Hardware info

				session.HardwareInfo = new List<HardwareInformation>();

				// The resource identification never goes below 28. For example, a version of 20 is
				// identified as 28, while 30 stays 30.
				if (version >= 28)
					DataResource.SetIdentification(VendorID.VendorID_Ralvidor, version);
				else
					DataResource.SetIdentification(VendorID.VendorID_Ralvidor, 28);

				HardwareInformation hwItem = new HardwareInformation();
				hwItem.Name = DataResource.GetDeviceName();
				hwItem.HardwareClass = HardwareClassID.EEGClass;

				// The hardware item carries the unclamped version, and its Resource_Version drives
				// every later UID and alignment lookup.
				hwItem.SetParameters(VendorID.VendorID_Ralvidor, version);

				session.AddHardwareInfo(hwItem);

				// Later decides whether misvariant A1/A2 view IDs are rewritten to their short
				// forms, which happens only when the index is 0.
				int alignIndex = Transformer.GetAlignIndex(hwItem.Resource_Version);
				#endregion

				session.Input = new InputComposite();
				BytesPerSample = 2;
				int samplingFrequency = 500;

				bool monopolarRefMode = false;

				// A source with 3 bytes per sample maps to 4-byte output. Any other width maps to
				// 2. This overrides the default of 2 set a few lines above.
				BytesPerSample = winEEGFile.Header.BytesPerSample == 3 ? 4 : 2;

				samplingFrequency = winEEGFile.Header.SamplingFrequency;

				// RefMode 0 marks monopolar referencing. This flag is consulted only for versions
				// that are not in inputReferentMaintainVersion.
				monopolarRefMode = (winEEGFile.ViewComposite.RefMode == 0);

				// parse again input bindings to ensure that
				// at least proper channel alignents are constructed

				// CAUTION:
				// indexes are not proper and will not be evaluated in
				// the scope of this method, they will be re-calculated
				// on view channel parsing

				ReferentOperationMode irm = unchecked((ReferentOperationMode)0xfffd0000);



				// For listed versions the stored referent is converted. If the resource does not
				// support it, average-ear (AAR) or common-average (CAR) referencing falls back to
				// its alternate variant when that variant is supported. Other unsupported modes
				// are kept unchanged.
				if (inputReferentMaintainVersion.Contains(hwItem.Resource_Version))
				{
					irm = ExportImportService.ConvertReferent((InputReferent)winEEGFile.ViewComposite.InputReferent);


					bool isClassic = false, isFourBlock = false;

					// isClassic is passed as false. The resource returns its supported referent
					// modes, and isFourBlock is only an output here.
					List<ReferentOperationMode> referentList = DataResource.GetSupportedReferentOperationModeListEx(isClassic, out isFourBlock);

					if (referentList != null)
						if (referentList.Contains(irm) == false)
						{
							if (irm == ReferentOperationMode.IROP_eegRefAAR && referentList.Contains(ReferentOperationMode.IROP_eegRefAARalt))
								irm = ReferentOperationMode.IROP_eegRefAARalt;

							if (irm == ReferentOperationMode.IROP_eegRefCAR && referentList.Contains(ReferentOperationMode.IROP_eegRefCARalt))
								irm = ReferentOperationMode.IROP_eegRefCARalt;

						}

				}
				else
				{
					/// Merlin calculates average reference as a monopolar thing completely
					/// use it's output as additional identification factor
					if (monopolarRefMode)
						irm = ReferentOperationMode.IROP_eegRefMonopolar;
					else
						irm = ReferentOperationMode.None;
				}

				// Sequential data index, so that each input channel's DataIndex matches its column
				// position in the source sample frames.
				int ind = 0;

				/* signal ver == 43 -> A1/A2 separated */
				bool a1found = false;
				// These flags record whether A1 and A2 arrived as real input channels. When they
				// did not, placeholder channels are added after the loop for versions that support
				// active A1/A2.
				bool a2found = false;

				// Translates the hardware resource version into the EEGResourceVersion that
				// VersionConsts checks for active A1/A2 support.
				EEGResourceVersion resourceVersion = ExportImportService.GetEEGResourceVersion(hwItem.Resource_Version);
				// Every input channel and placeholder is bound to the data source with ID 0.
				string ds = DataSource.ConstructID(0);
				#region Fill Input Channels
				// Unmapped channels get consecutive virtual UIDs starting at VIRTUAL_LINEAR_BASE.
				// For example, two unknown channels get the base value and the base value plus
				// one, so they never collide.
				UID activeVirtualUID = UID.VIRTUAL_LINEAR_BASE; // this is for channels missing in UID list
				foreach (EEGChannel eegItem in winEEGFile.EEGChannels)
				{
					// The channel code is mapped first. If that yields only VIRTUAL, a guess from
					// the code and channel name is tried, and the guess is accepted unless it is
					// VIRTUAL_UNDEFINED.
					UID EEG9UID = Transformer.GetEeg9Uid(eegItem.Code, hwItem.Resource_Version);

					if (EEG9UID == UID.VIRTUAL)
					{
						UID hiResolv = Transformer.GuessHighUIDByName(eegItem.Code, eegItem.ChannelName);

						if (hiResolv != UID.VIRTUAL_UNDEFINED)
							EEG9UID = hiResolv;

					}

					#region Fix A1/A2/AAR
					// A1/A2 base IDs are switched to their ALT forms, so the resource lookups
					// below use the ALT entries. For versions with active A1/A2 support they are
					// switched back to BASE before incorporation.
					if (EEG9UID == UID.A1_BASE)
						EEG9UID = UID.A1_ALT;

					else if (EEG9UID == UID.A2_BASE)
						EEG9UID = UID.A2_ALT;

					if (EEG9UID == UID.VIRTUAL)
					{
						EEG9UID = activeVirtualUID++;
					}
				#endregion

					InputCompositeChannel chan = new InputCompositeChannel(EEG9UID);
					chan.DataIndex = ind++;

					// !!! get filter index!
					int hpassIndex = eegItem.HighPass;

					if ((hpassIndex < 0) || (hpassIndex >= Transformer.HighPass.Length)) hpassIndex = 0;

					// The hardware filters come from the resource, looked up by UID and sampling
					// frequency, rather than from the filter codes stored in the file.
					chan.HighPass = DataResource.Interface_GetHighHardwareFilter(chan.UID, samplingFrequency);
					
					int lpassIndex = eegItem.LowPass;

					if ((lpassIndex < 0)|| (lpassIndex >= Transformer.LowPass.Length)) lpassIndex = 0;

					chan.LowPass = DataResource.Interface_GetLowHardwareFilter(chan.UID, samplingFrequency);
					chan.Notch = DataResource.Interface_GetNotchHardwareFilter(chan.UID, samplingFrequency);

					chan.RefMode = irm;
					chan.Align = (GenericAlign)DataResource.GetGenericAlign(chan.UID);

					chan.Units = MeasureUnits.Microvolts;

					chan.FilterSetIndex = DataResource.Interface_GetFilterSetIndex_(chan.UID, samplingFrequency);


					// A non-positive units-per-sample value is replaced by 1, which keeps the
					// calibration division below finite.
					float unitsPerSample = DataResource.Interface_GetUnitsPerSample(EEG9UID);

					if (unitsPerSample <= 0) unitsPerSample = 1;

					chan.UnitsPerSample = unitsPerSample;

					chan.BitsPerSample = DataResource.Interface_GetBitsPerSample(chan.UID);

					// The file calibration is normalised by units per sample. For example, -0.5
					// divided by 0.25 gives -2. The gain then becomes 2, and ProcessIndex becomes
					// 1 (polarity inversion) only for KNOWN UIDs. A zero result becomes 1.
					float calibrationFactor = ((float)eegItem.Calibration) / unitsPerSample;

					if (calibrationFactor == 0) calibrationFactor = 1;

					chan.ProcessIndex = 0;

					if (calibrationFactor < 0)
					{
						calibrationFactor *= -1;

						// leave processIndex by default as normal one
						// 1 is polarity inversion, as a new user request !!
						if (UIDDefaultsEx.GetType(chan.UID) == UTID.KNOWN)
						{
							chan.ProcessIndex = 1;
						}

					}

					chan.CalGain = calibrationFactor;// normalization parameter ( see Hardware Specifications )

					// The baseline offset is cast to int, which truncates any fractional part.
					chan.CalOffset = (int)eegItem.BaselineOffset;

					// A blank channel name from the file keeps the default name of the channel
					// object.
					if (string.IsNullOrWhiteSpace(eegItem.ChannelName) == false)
						chan.Name = eegItem.ChannelName;


					chan.DataSourceID = ds;

					double phi = eegItem.Phi;
					double theta = eegItem.Theta;

					phi = chan.UID.GetPhi(); theta = chan.UID.GetTheta();

					// The electrode is registered in the commutation at the angular position
					// stored for the channel UID, under that UID's default name.
					Electrode ael = new Electrode(chan.UID);
					ael.Coords = new Coordinate(phi, theta);

					session.Input.Commutation.IncorporateElectrode(ael, UIDDefaultsEx.GetDefaultUIDName(chan.UID));

					// This is false only for the deprecated average-reference UID when irm has the
					// value zero. In that case the channel is turned into VIRTUAL_UNDEFINED below.
					bool checkA1A2V43 = (chan.UID != UID.REF_AVERAGE_DEPRECATED || irm != 0);

					// Restores the BASE IDs that were switched to ALT above and records which ears
					// were seen.
					if (VersionConsts.SupportsActiveA1A2(resourceVersion))
					{
						if (chan.UID == UID.A1_ALT)
						{
							chan.UID = UID.A1_BASE;
							a1found = true;
						}

						if (chan.UID == UID.A2_ALT)
						{
							chan.UID = UID.A2_BASE;
							a2found = true;
						}
					}

					// The channel keeps its DataIndex even when its UID becomes VIRTUAL_UNDEFINED,
					// so the sample column positions do not shift.
					if ((checkA1A2V43 == false) || ((chan.UID == UID.REF_AVERAGE_DEPRECATED) && VersionConsts.SupportsActiveA1A2(resourceVersion)))
					{
						chan.UID = UID.VIRTUAL_UNDEFINED;
					}


					session.Input.IncorporateChannel(chan);


				}
				#endregion

				// The missing ear channels are added with Registered set to 0 and no DataIndex
				// assigned, carrying the same referent mode and data source as the real channels.
				if (VersionConsts.SupportsActiveA1A2(resourceVersion))
				{
					if (a1found == false)
					{
						InputCompositeChannel chan = new InputCompositeChannel(UID.A1_BASE);

						chan.RefMode = irm;
						chan.DataSourceID = ds;
						chan.Registered = 0;
						session.Input.IncorporateChannel(chan);
					}

					if (a2found == false)
					{
						InputCompositeChannel chan = new InputCompositeChannel(UID.A2_BASE);

						chan.RefMode = irm;
						chan.DataSourceID = ds;
						chan.Registered = 0;
						session.Input.IncorporateChannel(chan);
					}
				}
				session.Input.State = ProcessingSecureState.HasSetupValues;



				#region Data Source
				// The matrix element type follows BytesPerSample: 4 gives 32-bit elements, and
				// anything else gives 16-bit elements. A header sampling frequency of 0 falls back
				// to 500 Hz.
				MatrixDataType mdt = MatrixDataType.MatrixElement_16;

				if (BytesPerSample == 4) mdt = MatrixDataType.MatrixElement_32;

				if (samplingFrequency == 0) samplingFrequency = 500;

				DataSource matrixDataSource = new DataSource(mdt, samplingFrequency);

				session.Input.AddDataSource(matrixDataSource);

				// Lines is the header channel count and TotalExpandedSampleCount is the tick
				// count. Both are set before DeployMatrixWindow is called.
				matrixDataSource.Lines = winEEGFile.Header.ChannelsCount;
				matrixDataSource.TotalExpandedSampleCount = winEEGFile.Header.TicksCount;

				matrixDataSource.DeployMatrixWindow();

				#endregion


				#region Fill View

				// fill all views!
				ViewSelector viewSelector = new ViewSelector(winEEGFile.ViewComposite, this.winEEGFile.HeaderExtentions);

				// The groups are cleared so that the majority vote after this loop counts only the
				// groups produced by this montage.
				session.View = new ViewComposite();

				session.View.GroupManager.Groups.Clear();

				// Each montage row produces one view channel and one candidate lead group holding
				// that row's gain, filters and inversion.
				for (int i = 0; i < viewSelector.GetChannelCount(); i++)
				{
					LeadGroup dfxGroup = new LeadGroup();
					ViewCompositeChannel dfxChannel = new ViewCompositeChannel();

					int activeElectrode = viewSelector.GetActiveElectrode(i);
					int referent = viewSelector.GetReferent(i);
					byte gain = viewSelector.GetGain(i);
					byte lowpass = viewSelector.GetLowPassIndex(i);
					byte highpass = viewSelector.GetHighPassIndex(i);
					byte filter = viewSelector.GetNotchIndex(i);
					byte disp = viewSelector.GetDisplayed(i);
					byte colr = viewSelector.GetColorIndex(i);

					// The active electrode and referent codes go through the same UID mapping as
					// the input channels. inputChannel stays null when no input channel has that
					// UID.
					dfxChannel.UID = Transformer.GetEeg9Uid(activeElectrode, hwItem.Resource_Version);
					dfxChannel.REF_UID = Transformer.GetEeg9Uid(referent, hwItem.Resource_Version); // add reference to view

					InputCompositeChannel inputChannel = session.Input.GetChannel(dfxChannel.UID);

					//Hack for UIDs 17,18 REF Alt -> view with depending on input align
					if ((dfxChannel.REF_UID == UID.Empty))
					{
						// An empty referent is derived from the input mode. AAR or AARalt gives
						// AAR. Monopolar gives AAR, or A1 for left-aligned inputs and A2 for
						// right-aligned inputs. The A1 and A2 modes give A1 and A2.
						if ((irm == ReferentOperationMode.IROP_eegRefAAR) ||
							(irm == ReferentOperationMode.IROP_eegRefAARalt))
						{
							dfxChannel.REF_UID = UID.AAR;
						}
						if (irm == ReferentOperationMode.IROP_eegRefMonopolar)
						{
							dfxChannel.REF_UID = UID.AAR;
							if (inputChannel != null)
							{
								if (inputChannel.Align == GenericAlign.G_ALIGN_LEFT) dfxChannel.REF_UID = UID.A1_BASE;
								if (inputChannel.Align == GenericAlign.G_ALIGN_RIGHT) dfxChannel.REF_UID = UID.A2_BASE;

							}
						}

						if (irm == ReferentOperationMode.IROP_eegRefA1)
							dfxChannel.REF_UID = UID.A1_BASE;
						if (irm == ReferentOperationMode.IROP_eegRefA2)
							dfxChannel.REF_UID = UID.A2_BASE;
					}

					// For every non-USER UID other than the deprecated average, the referent is
					// reset to VIRTUAL_NONDETERMINED. Before that, an A1-A2 or A2-A1 pair
					// collapses to the deprecated average UID, and with active A1/A2 support BASE
					// ears become ALT.
					if (dfxChannel.UID != UID.REF_AVERAGE_DEPRECATED)
					{
						if (UIDDefaultsEx.GetType(dfxChannel.UID) != UTID.USER)
						{
							#region UID.AAR remap skip
							if (((dfxChannel.UID == UID.A1_BASE && dfxChannel.REF_UID == UID.A2_BASE)) ||
								((dfxChannel.UID == UID.A2_BASE && dfxChannel.REF_UID == UID.A1_BASE)))
							{
								dfxChannel.UID = UID.REF_AVERAGE_DEPRECATED;

							}
							#endregion
							if (VersionConsts.SupportsActiveA1A2(resourceVersion))
							{
								#region A1_ALT & A2_ALT remap skip
								if ((dfxChannel.UID == UID.A1_BASE))
								{
									dfxChannel.UID = UID.A1_ALT;
								}
								if (dfxChannel.UID == UID.A2_BASE)
								{
									dfxChannel.UID = UID.A2_ALT;
								}
								#endregion
							}
							dfxChannel.REF_UID = UID.VIRTUAL_NONDETERMINED;
						}
					}
					else
					{
						dfxChannel.REF_UID = UID.VIRTUAL_NONDETERMINED;
					}

					#region Fix shortened & misvarianted IDs
					// This applies only when alignIndex is 0.
					if (alignIndex == 0)
					{
						if (dfxChannel.UID == UID.A1_MISVARIANT) dfxChannel.UID = UID.A1_SHORT;
						if (dfxChannel.UID == UID.A2_MISVARIANT) dfxChannel.UID = UID.A2_SHORT;

					}
					#endregion
					// filter IDs

					string chName = UIDDefaultsEx.GetDefaultUIDName(dfxChannel.UID);
					#region Channel Name
					// The input channel's name, when one is found, replaces the default UID name.
					if (inputChannel != null)
					{
						chName = inputChannel.Name;
					}

					dfxChannel.Name = chName;

					// The referent suffix is "-AA" for AAR and nothing for VIRTUAL_NONDETERMINED.
					// Any other referent adds "-" followed by its UID text.
					if (string.Equals(dfxChannel.REF_UID.ToString(), string.Empty) == false)
					{
						if (dfxChannel.REF_UID == UID.AAR)
						{
							dfxChannel.Name += "-AA";
						}
						else if (dfxChannel.REF_UID == UID.VIRTUAL_NONDETERMINED)
						{


						}
						else
							dfxChannel.Name += "-" + dfxChannel.REF_UID.ToString();
					}
					#endregion


					#region Filter Setups

					// write data into filters
					var currGroupChannel = dfxGroup;

					// The gain index is reversed: 0 becomes GainCode 35, and 35 becomes 0. Values
					// of 36 and above leave the group's default gain.
					if (gain >= 0 && gain < 36)
						currGroupChannel.Gain = (GainCode)(35 - gain);

					// The low cut is computed from the file's high-pass index and the masked
					// version. The high cut indexes EegHighCutFreq directly with the file's
					// low-pass index.
					currGroupChannel.LowCut.Freq = Transformer.GetLowCutValue(highpass, winEEGFile.Header.ResourceVersion & (0x7f));
					currGroupChannel.HighCut.Freq = Transformer.EegHighCutFreq[lowpass];


					// A notch is set only when the old code maps to a soft filter. All three
					// filters are then snapped to the nearest supported coefficient set.
					SoftFilter? sfx = Transformer.GetSoftFilterByOldCode(filter);

					if (sfx != null) currGroupChannel.Notch = (SoftFilter)sfx;

					FilterCoefficientManager.GetNearest(FilterCoefficientManager.FilterType.NF, ref currGroupChannel.Notch);
					FilterCoefficientManager.GetNearest(FilterCoefficientManager.FilterType.HF, ref currGroupChannel.HighCut);
					FilterCoefficientManager.GetNearest(FilterCoefficientManager.FilterType.LF, ref currGroupChannel.LowCut);


					if (inputChannel != null)
					{
						// A channel whose calibration was negative for a known UID is shown
						// inverted.
						currGroupChannel.Inverted = (inputChannel.ProcessIndex == 1);
					}
					currGroupChannel.SensitivityLocked = false;

					// An identical existing group is reused through its ID. Otherwise, -1 leads to
					// a fresh individual ID. The channel takes whatever ID the manager reports
					// after incorporation.
					currGroupChannel.ID = session.View.GroupManager.GetGroupID(currGroupChannel);

					if (currGroupChannel.ID == -1)
						currGroupChannel.ID = session.View.GroupManager.GenerateIndividualID();

					// check for existing groups with same ID and different specifications!
					session.View.GroupManager.IncorporateGroup(currGroupChannel);
					dfxChannel.GroupID = session.View.GroupManager.GetGroupID(currGroupChannel);

					#endregion

					// Colour index 0 stays 0, and every other index is converted through
					// ExportImportService.
					dfxChannel.Display = disp;

					if (colr == 0)
						dfxChannel.Color = 0;
					else
						dfxChannel.Color = ExportImportService.IndexToColor(colr);

					session.View.AddChannel(dfxChannel);

				}

				// The group with the highest RefCount becomes group 0. Because the comparison is
				// strict, the first group reaching the maximum wins ties. Channels that pointed at
				// that group are renumbered to 0.
				int bestid = -1; int bestvotes = 0;
				// remap common groups


				foreach (LeadGroup group in session.View.GroupManager.Groups)
				{
					if (group.RefCount > bestvotes)
					{
						bestvotes = group.RefCount;
						bestid = group.ID;

					}
				}

				LeadGroup xg = session.View.GroupManager.GetGroup(bestid, true);
				foreach (ViewCompositeChannel chan in session.View.Channels)
				{
					if (chan.GroupID == xg.ID) chan.GroupID = 0;
				}

				xg.ID = 0;

				// An empty montage name is replaced by a fixed default name.
				session.Parameters.SpeedIndex = viewSelector.GetSpeedCode();

				session.View.Parameters.Name = viewSelector.GetMontageName();

				if (string.IsNullOrEmpty(session.View.Parameters.Name)) session.View.Parameters.Name = "WinEEG Montage";

				#endregion


				#region Probes

				// Occurrences are added in this order: probes, artifacts, ranges, labels, ERP
				// test, then stimuli.
				foreach (EEGProbe eegItem in winEEGFile.EEGProbes)
				{
					AddProbe(session, eegItem, samplingFrequency);
				}
				#endregion

				#region Artifacts
				foreach (WinEEG.EEGArtifact eegItem in winEEGFile.EEGArtifacts)
				{
					AddArtifact(session, eegItem, samplingFrequency);
				}
				#endregion

				#region Ranges
				foreach (WinEEG.EEGRange eegItem in winEEGFile.EEGRanges)
				{
					AddRange(session, eegItem, samplingFrequency);
				}
				#endregion

				#region Labels
				foreach (WinEEG.EEGLabel eegItem in winEEGFile.EEGLabels)
				{
					AddLabel(session, eegItem, samplingFrequency);
				}
				#endregion

				#region ERP Test
				// The ERP test is built from the trial type tables before the stimuli are turned
				// into trial occurrences.
				LoadErpTest();
				#endregion

				#region Stims
				// A snapshot list allows removal during the loop. Stimuli with a non-zero code
				// become ERP trial occurrences and are dropped from the file model. Code-0 stimuli
				// stay for WriteStims during TransferData.
				foreach (WinEEG.EEGStim eegItem in winEEGFile.EEGStims.Where(x => x.Code != 0).ToList())
				{
					AddErpStims(session, eegItem, samplingFrequency);
					winEEGFile.EEGStims.Remove(eegItem);
				}
				#endregion
				// Keeps an independent copy of the imported montage as the original view.
				session.ViewOriginal = (ViewComposite)session.View.Clone();
			}
			catch (System.Exception ex)
			{
				// Any exception while building the session makes the header fail. ParseFile then
				// sets the corrupted-file error.
				return false;


			}
			// Success now depends on the base class finalising the target header from the session.
			return ConcludeDestinationGARLARAHeader(session);

		}


		/// <summary>
		/// Transfer data from
		/// </summary>
		/// <returns></returns>
		protected override bool TransferData()
		{
			// Requires the session, file model and loader prepared by ProcessHeader.
			if (TargetGARLARADoc == null) return false;

			// A chunk holds 240 seconds of frames (30 times 8). For example, 500 Hz with 19
			// channels at 2 bytes gives 500*30*8*19*2 = 4,560,000 bytes. This is always a whole
			// number of frames, so every chunk starts on a frame boundary.
			long chunkSize = (long)winEEGFile.Header.SamplingFrequency * 30 * 8 * winEEGFile.Header.ChannelsCount * winEEGFile.Header.BytesPerSample;

			// Non-positive channel counts or sample widths, negative tick counts, and chunk sizes
			// that are zero or exceed int range are all reported as a corrupted file.
			if (winEEGFile.Header.ChannelsCount <= 0 || winEEGFile.Header.BytesPerSample <= 0 || winEEGFile.Header.TicksCount < 0 ||
				chunkSize <= 0 || chunkSize > int.MaxValue)
			{
				ErrorCode = EEG9ErrorCode.EEG9LibError_CorruptedDataFile;
				return false;
			}

			int CHUNK = (int)chunkSize;
			// The total byte count of the raw data is ticks times channels times bytes per sample,
			// computed in ulong to avoid overflow.
			ulong LENGTH = (ulong)winEEGFile.Header.TicksCount;
			LENGTH *= (ulong)winEEGFile.Header.ChannelsCount;
			LENGTH *= (ulong)winEEGFile.Header.BytesPerSample;


			// Ceiling division. For example, 10,000,000 bytes in 4,560,000-byte chunks gives 2,
			// plus 1 for the 880,000-byte remainder, so count is 3. When the length is 0, no chunk
			// is written and false is returned.
			ulong count = LENGTH / (ulong)CHUNK;

			if ((long)count * CHUNK != (long)LENGTH) count++;


			FireProgressMeterCommand(ProgressMeterCommand.Initialize, (long)count);

			DataSource matrixDataSource = session.Input.GetDataRelatedDataSource();


			string BinaryDataFile = session.GetBinaryFileName(matrixDataSource);


			List<EEGStim> eegStims = winEEGFile.EEGStims;


			// The data column of the deprecated average-ear channel, or -1 when it is absent, in
			// which case ReverseEarsByteBlock does nothing.
			InputCompositeChannel cc = session.Input.GetChannel(UID.REF_AVERAGE_DEPRECATED, matrixDataSource.ID);

			int earRefMergeIndex = cc == null ? -1 : cc.DataIndex;


			// The data column of the event channel, or -1. CorrectEventByteBlock acts only on
			// positive indices.
			InputCompositeChannel dbm = session.Input.GetChannel(UID.DBM, matrixDataSource.ID);

			int evControlIndex = dbm == null ? -1 : dbm.DataIndex;
			
			
		

			// After this loop DataStop equals the total length: every full chunk plus the final
			// remainder.
			int DataStart = 0;
			int DataStop = 0;

			for (int i = 0; i < (int)count; i++)
			{
				if (i != (int)count - 1)
				{
					DataStop += CHUNK;
				}
				else
				{

					DataStop += (int)(LENGTH - (count - 1) * (ulong)CHUNK);
				}
			}

			bool retCode = false;

			for (int i = 0; i < (int)count; i++)
			{


				byte[] iDataBytes = new byte[CHUNK];

				// Size of the final partial chunk. For the example above this is 880,000 bytes.
				int restCount = (int)(LENGTH - (count - 1) * (ulong)CHUNK);

				byte[] iDataBytes2 = new byte[restCount];


				retCode = false;

				if (i != (int)count - 1)
				{
					// Chunk i starts at DataOffset + CHUNK*i in the source.
					iDataBytes = eegLoader.Read(CHUNK * i + winEEGFile.Header.DataOffset, CHUNK);
					
					byte[] gBuf4 = null;

					// Only 3-byte data is widened. Otherwise gBuf refers to the same array as
					// iDataBytes, so the in-place ear and event fixes below change the bytes that
					// are written.
					if (winEEGFile.Header.BytesPerSample == 3)
					{ 
						gBuf4 = Decode(iDataBytes, winEEGFile.Header.BytesPerSample);
					}
					byte[] gBuf = gBuf4 != null ? gBuf4 : iDataBytes;

					 // The offsets use the data source's sample width and line count, which match
					 // the decoded buffer rather than the raw 3-byte layout.
					 ReverseEarsByteBlock(ref gBuf, earRefMergeIndex, matrixDataSource.BytesPerSample, matrixDataSource.Lines);
					 CorrectEventByteBlock(ref gBuf, evControlIndex, matrixDataSource.BytesPerSample, matrixDataSource.Lines);

					 if (gBuf4 == null)
					 {
						 // The fourth argument receives DataStart before it is advanced, and the
						 // fifth receives the advanced value. DataStart therefore counts output
						 // bytes, widened ones included.
						 WriteStims(iDataBytes, eegStims, session, DataStart, DataStart += iDataBytes.Length, DataStop);
						 retCode = TargetGARLARADoc.WriteToBinary(matrixDataSource, iDataBytes, iDataBytes.Length) == GARLARADocument.WriteToBinaryError.WroteNormally;
					 }
					 else
					 {
						 WriteStims(gBuf4, eegStims, session, DataStart, DataStart += gBuf4.Length, DataStop);
						 retCode = TargetGARLARADoc.WriteToBinary(matrixDataSource, gBuf4, gBuf4.Length) == GARLARADocument.WriteToBinaryError.WroteNormally;
					 }
						
					// A failed write or a cancellation stops the loop. Cancellation makes the
					// method return false.
					if (retCode == false || Cancelled) break;

					FireProgressMeterCommand(ProgressMeterCommand.Increment);
				}
				else
				{

					
					// The final chunk is read at the same stride, with the computed remainder
					// length.
					iDataBytes2 = eegLoader.Read(CHUNK * (int)((int)count - 1) + winEEGFile.Header.DataOffset, restCount);

					byte[] gBuf4 = null;

					if (winEEGFile.Header.BytesPerSample == 3)
					{
						gBuf4 = Decode(iDataBytes2, winEEGFile.Header.BytesPerSample);
					}
					byte[] gBuf2 = gBuf4 != null ? gBuf4 : iDataBytes2;


					 ReverseEarsByteBlock(ref gBuf2, earRefMergeIndex, matrixDataSource.BytesPerSample, matrixDataSource.Lines);
					 CorrectEventByteBlock(ref gBuf2, evControlIndex, matrixDataSource.BytesPerSample, matrixDataSource.Lines);

					 if (gBuf4 == null)
					 {
						 WriteStims(iDataBytes2, eegStims, session, DataStart, DataStart += iDataBytes2.Length, DataStop);
						 retCode = TargetGARLARADoc.WriteToBinary(matrixDataSource, iDataBytes2, iDataBytes2.Length) == GARLARADocument.WriteToBinaryError.WroteNormally;
					 }
					 else
					 {
						 WriteStims(gBuf4, eegStims, session, DataStart, DataStart += gBuf4.Length, DataStop);
						 retCode = TargetGARLARADoc.WriteToBinary(matrixDataSource, gBuf4, gBuf4.Length) == GARLARADocument.WriteToBinaryError.WroteNormally;
					 }

					if (retCode == false || Cancelled) break;

					FireProgressMeterCommand(ProgressMeterCommand.Increment);
				}



			}


			if (Cancelled)
				return false;

			return retCode;

		}

		/// <summary>
		/// Add Artifact
		/// </summary>
		/// <param name="_session"></param>
		/// <param name="_artifact"></param>
		private void AddArtifact(Session _session, WinEEG.EEGArtifact _artifact, int samplingFrequency)
		{

			// Times are in milliseconds and are converted to sample positions. For example, 2500
			// ms at 500 Hz gives sample 1250. The artifact spans from start to start plus
			// duration.
			long start = MulDiv(_artifact.StartTime, samplingFrequency);
			long stop = MulDiv(_artifact.StartTime + _artifact.Duration, samplingFrequency);

			GraphicOccurrence occu = new GraphicOccurrence(GlobalOccurrenceType.Artifact, start, stop, IntervalVisibilityState.ShowIndend | IntervalVisibilityState.ShowPoints);

			occu.BackColor = 4290493439U;
			occu.TextColor = 4278190267U;
			occu.FrameColor = 4278190267U;
			occu.Name = "Artifact";
			occu.LinkMode = LabelLinkMode.VisibleLinkOnlyOnScroller;
			occu.DispStyle = OccurrenceDisplayStyle.Classic;

			_session.AddOccurrenceToDepository(occu);
		}
		/// <summary>
		/// Add single Label (Notice)
		/// </summary>
		/// <param name="_session"></param>
		/// <param name="_label"></param>
		private unsafe void AddLabel(Session _session, WinEEG.EEGLabel _label, int _samplingFrequency)
		{

			bool DebugMode = base.DebugMode;

			long start = MulDiv(_label.StartTime, _samplingFrequency);
			long stop = MulDiv(_label.StartTime + _label.Duration, _samplingFrequency);

			GraphicOccurrence occu = new GraphicOccurrence(GlobalOccurrenceType.Note);
			occu.ExpandedOffset = start;
			occu.BackColor = 4287664272U;
			occu.FrameColor = 4278190080U;
			occu.TextColor = 4278190080U;

			string nastr;

			// Begin-record and end-record labels get straight links in classic style, and
			// begin-record labels are also placed on layer 1.
			switch (_label.Type)
			{
				case (short)LabelType.LABEL_BEGIN_RECORD:
				case (short)LabelType.LABEL_END_RECORD:
					nastr = stringReader.ReadString(_label.Caption);
					occu.LinkMode = LabelLinkMode.Straight;
					occu.DispStyle = OccurrenceDisplayStyle.Classic;
					if (_label.Type == (short)LabelType.LABEL_BEGIN_RECORD)
						occu.Layer = 1;
					break;

				default:
					nastr = stringReader.ReadString(_label.Caption);

					occu.DispStyle = OccurrenceDisplayStyle.SimpleClassic;
					occu.LinkMode = LabelLinkMode.Straight;

					// A TopPosition of 0 links only on the scroller, and values above 500 link
					// only on the occurrence. Values in between set the altitude to
					// TopPosition*50/3, so 30 gives 500.
					if (_label.TopPosition == 0)
						occu.LinkMode = LabelLinkMode.VisibleLinkOnlyOnScroller;
					else
						if (_label.TopPosition > 500)
							occu.LinkMode = LabelLinkMode.VisibleLinkOnlyOnOccurrence;
						else
							occu.Altitude = (int)(_label.TopPosition * 50 / 3);





					break;
			}

			// An empty caption is shown as "none".
			if (string.IsNullOrEmpty(nastr)) nastr = "none";
			occu.Name = occu.Text = nastr;

			_session.AddOccurrenceToDepository(occu);

		}

		/// <summary>
		/// Add Probe
		/// </summary>
		/// <param name="_session"></param>
		/// <param name="_probe"></param>
		private unsafe void AddProbe(Session _session, WinEEG.EEGProbe _probe, int samplingFrequency)
		{
			var last = _session.Depository.Occurrences.LastOrDefault(x => x.GlobalType == GlobalOccurrenceType.UserMark);

			long start = MulDiv(_probe.StartTime, samplingFrequency);

			GraphicOccurrence occu = new GraphicOccurrence(GlobalOccurrenceType.UserMark);
			occu.ExpandedOffset = start;

			// Names that are empty or start with %PROBE become a single space.
			string nastr = stringReader.ReadString(_probe.Name);

			if (string.IsNullOrEmpty(nastr) == false)
			{
				if (nastr.StartsWith("%PROBE")) nastr = " ";
			}
			else nastr = " ";

			occu.Name = occu.Text = nastr;

			// make visible less objects on view
			occu.DispStyle = OccurrenceDisplayStyle.Classic;


			occu.BackColor = 4287664272U;
			occu.TextColor = 4278190080U;
			occu.FrameColor = 4278190080U;
			occu.LinkMode = LabelLinkMode.Straight;

			// The first h:m:s group found in the name becomes AbsoluteDateTime and is removed from
			// Name. For example, "Eyes 10:15:30" leaves Name as "Eyes ". Text keeps the full
			// string, and TryParse gives the current date at that time of day.
			Regex regex = new Regex(@"(?<date>\d+:\d+:\d+)");
			Match m = regex.Match(occu.Name);

			if (m.Success)
			{
				DateTime dt;

				if (DateTime.TryParse(m.Groups["date"].Value, out dt))
				{
					occu.AbsoluteDateTime = dt;
					occu.Name = occu.Name.Replace(m.Groups["date"].Value, string.Empty);
				}

			}


			_session.AddOccurrenceToDepository(occu);
		}
		/// <summary>
		/// Add Range occurrence (with two Alteration Points - Start and Stop!)
		/// </summary>
		/// <param name="_session"></param>
		/// <param name="_range"></param>
		private void AddRange(Session _session, WinEEG.EEGRange _range, int samplingFrequency)
		{

			// The range becomes a note spanning start to start plus duration, linked to its active
			// electrode and referent.
			long start = MulDiv(_range.StartTime, samplingFrequency);
			long stop = MulDiv(_range.StartTime + _range.Duration, samplingFrequency);

			GraphicOccurrence occu = new GraphicOccurrence(GlobalOccurrenceType.Note, start, stop, IntervalVisibilityState.ShowIndend | IntervalVisibilityState.ShowPoints);
			occu.DispStyle = OccurrenceDisplayStyle.SimpleClassic;
			occu.BackColor = 4294954188U;
			occu.TextColor = 4278190080U;
			occu.FrameColor = 4294901760U;
			occu.LinkMode = LabelLinkMode.OnOccurrence;

			// These lookups use the version field set by CheckVersion, not the hardware resource
			// version.
			occu.Link_UID = Transformer.GetEeg9Uid(_range.ActiveElectrode, version);
			occu.Link_RUID = Transformer.GetEeg9Uid(_range.Referent, version);

			// When no text is set, the name and text become the active UID and the referent UID
			// joined by "-".
			if (String.IsNullOrEmpty(occu.Text))
				occu.Name = occu.Text = occu.Link_UID.ToString() + "-" + occu.Link_RUID.ToString();

			_session.AddOccurrenceToDepository(occu);
		}

		/// <summary>
		/// Write Stims with corresponded forming of matrix along given channels
		/// </summary>
		/// <param name="SourceBlock"></param>
		/// <param name="eegStims"></param>
		/// <param name="curSession"></param>
		/// <returns></returns>
		private void WriteStims(byte[] SourceBlock, List<EEGStim> eegStims, Session curSession, int DataStart, int DataStop, int fullLength)
		{

			//update samples in stims
			List<EEGStim>.Enumerator enumerator = eegStims.GetEnumerator();

			// Handled stimuli are collected and removed after the loop, because changing the list
			// while enumerating it would invalidate the enumerator.
			List<EEGStim> removables = new List<EEGStim>();

			// Stimuli are handled in list order until AddStims returns false. That stimulus and
			// all later ones remain in the list for later chunks, and the handled ones are
			// removed.
			while (enumerator.MoveNext() && AddStims(curSession, enumerator.Current, winEEGFile.Header.SamplingFrequency, DataStart, DataStop, fullLength, SourceBlock))
			{

				removables.Add(enumerator.Current);
			}

			foreach (EEGStim removable in removables)
			{
				eegStims.Remove(removable);
			}
		}
		private bool AddStims(Session _session, WinEEG.EEGStim _stim, int _samplingFrequency, int DataStart, int DataStop, int fullLength = 0, byte[] DestBlock = null)
		{

			// The stimulus start time is converted from milliseconds to a sample index.
			long start = MulDiv(_stim.StartTime, _samplingFrequency);

			// doesn't affect on Calcs
			if (_stim.Code == 4) return true;

			InputCompositeChannel eventChannel = _session.Input.GetChannel(UID.DBM);

			// Without an event channel every stimulus counts as handled, so the list empties on
			// the first chunk.
			if (eventChannel == null) return true;

			int lineIndex = eventChannel.DataIndex;

			DataSource matrixDataSource = _session.Input.GetDataRelatedDataSource();

			DataMatrixBase matrix = matrixDataSource.AccessMatrix();

			DataEvent status = DataEvent.Stimulus;
			int insertDataCount = 0;
			byte[] writeDataBuffer = null;

			// The stimulus marker is encoded at the matrix element width. Other matrix types leave
			// the count at 0 and the buffer null.
			switch (matrixDataSource.DataType)
			{
				case MatrixDataType.MatrixElement_32:
					insertDataCount = 4;	// bytes
					writeDataBuffer = BitConverter.GetBytes((int)status);
					break;

				case MatrixDataType.MatrixElement_16: 
					insertDataCount = 2;	// bytes
					writeDataBuffer = BitConverter.GetBytes((short)status);
					break;
				case MatrixDataType.MatrixElement_FLOAT:
					insertDataCount = 4;	// bytes
					writeDataBuffer = BitConverter.GetBytes((float)(uint)status);
					break;
			}


			long iSampleOffsetWithinBlock = (start * (long)matrix.Rows + lineIndex) * insertDataCount;
			iSampleOffsetWithinBlock -= DataStart;

			// Only an offset inside the current block is written. Otherwise the method returns
			// false, which ends the current WriteStims pass.
			if (iSampleOffsetWithinBlock >= 0 && iSampleOffsetWithinBlock < DestBlock.Length)
			{
				Buffer.BlockCopy(writeDataBuffer, 0, DestBlock, (int)iSampleOffsetWithinBlock, insertDataCount);
			}
			else return false;

            return true;
		}
		#region ERP Test
		/// <summary>
		/// ERP Stim
		/// </summary>
		/// <param name="_session"></param>
		/// <param name="_stim"></param>
		/// <param name="_samplingFrequency"></param>
		private bool AddErpStims(Session _session, WinEEG.EEGStim _stim, int _samplingFrequency)
		{

			// The stimulus start time becomes the trial occurrence's sample offset.
			long start = MulDiv(_stim.StartTime, _samplingFrequency);

			// doesn't affect on Calcs
			if (_stim.Code == 0) return false;

			OccurrenceTemplate template = new OccurrenceTemplate()
			{
				GlobalType = GlobalOccurrenceType.ERPTrial,
				DispStyle = OccurrenceDisplayStyle.SimpleClassic,
				BackColor = 4294967040U,
				FrameColor = 4292730333U,
				TextColor = 4278190080U
			};
			// The number of ERP trial occurrences already present gives this trial's zero-based ID
			// and its one-based number in the text.
			int count = _session.Depository.Occurrences.OfType<ERPTrialOccurrence>().Count();

			short tl = 0;

			// The label comes from the trial at the same position when one exists, and is 0
			// otherwise. For example, the third stimulus with label 7 reads "3 (7)".
			if ( winEEGFile.EEGTrials.Count > count )
			{
				tl = winEEGFile.EEGTrials[count].TrialLabel;
			}
			template.Text = string.Format("{0} ({1})", count + 1, tl);
			ERPTrialOccurrence erp = new ERPTrialOccurrence(template);

			erp.LinkMode = LabelLinkMode.Straight;


			erp.Script = "test";

			erp.ID = count;
			erp.TestName = "test";
			erp.ExpandedOffset = start;
			erp.Name = "erptrial";
			erp.TextColor = 4278190080U;
			_session.AddOccurrenceToDepository(erp);

			return true;
		}

		/// <summary>
		/// Load ERP Test from tests and Trial With stimulus
		/// </summary>
		private void LoadErpTest()
		{

			// A test is created only when trial types exist. Otherwise the loop body never runs
			// and nothing is added.
			Test test = null;

			// check at least once something!
			if (winEEGFile.EEGTrialTypes.Count > 0)
			{
				test = new Test();

				test.Name = "test";
			}

			int id = 0;
			foreach (EEGTrialType eegTrialType in winEEGFile.EEGTrialTypes)
			{
				// IndexOf returns the first equal entry in the list, and that position serves as
				// both the trial ID and the key for matching EEGTrials.
				int index = winEEGFile.EEGTrialTypes.IndexOf(eegTrialType);

				Trial erpTrial = new Trial();

				erpTrial.Exposition = (int)eegTrialType.Length;
				erpTrial.ID = index.ToString();

				// The label is taken from the first trial of this type.
				if (winEEGFile.EEGTrials.Any(x => x.TrialType == index))
				{
					erpTrial.Label = winEEGFile.EEGTrials.FirstOrDefault(x => x.TrialType == index).TrialLabel;
				}

				// workarround for WinEEG4 ERP Issue
				for (int j = 0; j < eegTrialType.StimulusCount / 2; j++)
				{
					if (winEEGFile.EEGTrialStims.Count > id)
						erpTrial.Images.Add(new Stimulus()
						{
							StartTime = (int)winEEGFile.EEGTrialStims[id].StartTime,
							Exposition = (int)winEEGFile.EEGTrialStims[id].ExpositionTime,
							ID = winEEGFile.EEGTrialStims[id].Code.ToString()
						});

					id += 1;
				}


				test.Trials.Add(erpTrial);
			}

			// ValidateERPRoot is called before the test is appended to ERProot.
			if (test != null && TargetGARLARADoc != null)
			{
				// ensure ERP branch!
				TargetGARLARADoc.ValidateERPRoot();

				// add test
				TargetGARLARADoc.ERProot.Tests.Add(test);
			}
		}
		#endregion
		#region Utility Methods
		/// <summary>
		/// sample timing factors
		/// </summary>
		/// <param name="startTime"></param>
		/// <param name="_samplingFrequency"></param>
		/// <returns></returns>
		private long MulDiv(int startTime, int _samplingFrequency)
		{
			// Converts milliseconds to samples, truncating toward zero. For example, 1234 ms at
			// 256 Hz gives 315.904, which becomes 315.
			return (long)((double)startTime / 1000.0 * _samplingFrequency);
		}

		public static byte[] Decode(byte[] iBlockBinaryData, int iSampleBytes)
		{
			// Output holds 4 bytes for each whole input sample, and sample k is written at 4k,
			// because j + plusIndex equals 3k + k.
			byte[] nDataByte = new byte[(iBlockBinaryData.Length / iSampleBytes) * 4];
			int plusIndex = 0;

			for (int j = 0; j < iBlockBinaryData.Length; j += iSampleBytes)
			{
				try
				{
					// The three little-endian bytes are placed in the top 24 bits, and the
					// arithmetic shift right by 8 sign-extends them. For example, FE FF FF becomes
					// 0xFFFFFE00, shifts to -2, and is written as FE FF FF FF.
					int nDataInt = (iBlockBinaryData[j + 2] << 24) + (iBlockBinaryData[j + 1] << 16) + (iBlockBinaryData[j] << 8);

					nDataInt >>= 8;

					nDataByte[j + plusIndex + 3] = (byte)((nDataInt & 0xff000000) >> 24);
					nDataByte[j + plusIndex + 2] = (byte)((nDataInt & 0x00ff0000) >> 16);
					nDataByte[j + plusIndex + 1] = (byte)((nDataInt & 0x0000ff00) >> 8);
					nDataByte[j + plusIndex + 0] = (byte)((nDataInt & 0x000000ff));

					plusIndex++;
				}
				catch (Exception ee)
				{
					ee.ToString();
				}
			}
			return nDataByte;
		}

		/// <summary>
		/// Negates one channel's sample in every frame of the block, in place.
		/// </summary>
		public static void ReverseEarsByteBlock(ref byte[] iBlockBinaryData, int iEarsDataIndex, int iDecodeStep, int iChannelsCount)
		{
			// The -1 "not found" value skips the pass.
			if (iEarsDataIndex >= 0)
			{
				// The block must start on a frame boundary. A byte position matches when its
				// offset within the frame equals channel index times width. For example, width 2,
				// 19 channels and index 3 give positions 6, 44, 82 and so on.
				for (int j = 0; j < iBlockBinaryData.Length; j++)
				{
					try
					{
						if (j % (iDecodeStep * iChannelsCount) == iEarsDataIndex * (iDecodeStep))
						{
							byte[] nBuf = new byte[iDecodeStep];

							for (int g = 0; g < iDecodeStep; g++)
							{
								nBuf[g] = iBlockBinaryData[j + g];
							}

							// BitConverter uses the platform byte order, both when reading and
							// writing the value. Widths other than 2 or 4 leave d at 0 and write
							// nothing back.
							int d = 0;
							if (iDecodeStep == 2)
							{
								d = BitConverter.ToInt16(nBuf, 0);
							}
							else if (iDecodeStep == 4)
							{
								d = BitConverter.ToInt32(nBuf, 0);
							}

							d = -1 * d;

							byte[] res = BitConverter.GetBytes(d);

							// For 2-byte samples only the two low bytes of the negated int are
							// stored.
							if (iDecodeStep == 2)
							{
								iBlockBinaryData[j] = res[0];
								iBlockBinaryData[j + 1] = res[1];
							}
							else if (iDecodeStep == 4)
							{
								for (int q = 0; q < res.Length; q++)
								{
									iBlockBinaryData[j + q] = res[q];
								}
							}
						}
					}
					catch (Exception ee)
					{
						ee.ToString();
					}
				}
			}
		}

		public static void CorrectEventByteBlock(ref byte[] _blockBinaryData, int _eventPos, int _decodeStep, int _channelsCount)
		{
			// Index 0 and the -1 not-found value both skip the pass. Only a positive event column
			// is rewritten.
			if (_eventPos > 0)
			{
				for (int j = 0; j < _blockBinaryData.Length; j++)
				{
					try
					{
						if (j % (_decodeStep * _channelsCount) == _eventPos * (_decodeStep))
						{
							for (int g = 0; g < _decodeStep; g++)
							{
								byte tempBuf = _blockBinaryData[j + g];

								// Each non-zero byte of the event sample is remapped: bit 0
								// becomes 0x02, bit 1 becomes 0x04, and all other bits are
								// dropped. For example, 0x03 becomes 0x06, and 0x04 becomes 0x00.
								if (tempBuf != 0)
								{
									byte blockEvents = 0;

									if ((tempBuf & 0x01) != 0)
									{
										blockEvents |= 0x02;
									}
									if ((tempBuf & 0x02) != 0)
									{
										blockEvents |= 0x04;
									}

									_blockBinaryData[j + g] = blockEvents;
								}
							}
						}
					}
					catch (Exception ee)
					{
						ee.ToString();
					}
				}
			}
		}
        #endregion

	}
}
