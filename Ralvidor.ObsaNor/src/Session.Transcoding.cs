/*
 * Converts samples from an input data source into the float matrix of a view data source, through
 * a Transcoder object stored on both sources. PrepareTranscodingData builds that Transcoder once
 * per view source. It binds the input and output buffers, fills per-line calibration records (tid)
 * and per-view-channel records (tvd) with line indexes and referent factors, and precomputes
 * weight data for any average referent matrices. It sets Valid last. TranscodeDataSourceData must
 * come after it, since it skips a transcoder that is not Valid. It runs the transcoder over a tick
 * range, then decodes encoded channels in a second pass. TransferDataSourceData copies channels
 * with only numeric conversion, and the last two methods switch and check derivation panel info
 * modes in Parameters.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using System.Threading.Tasks;

namespace Ralvidor.ObsaNor
{
	public partial class Session
	{
		/// <summary>
		/// Builds or reuses the Transcoder on a_view_ds and fills it for the current input channels
		/// and the channels of TargetActiveView. It returns early with Valid false when the source
		/// is in Transfer or Idle mode, when the view data is not float, when the output matrix is
		/// null, or when the input source cannot be found.
		/// </summary>
		private void PrepareTranscodingData(AdvancedViewComposite TargetActiveView, DataSource a_view_ds)
		{
			// The Transcoder is created once and reused, so fields that are not reset below keep
			// their values from an earlier preparation.
			if (a_view_ds.Trans == null)
				a_view_ds.Trans = new Transcoder();
			Transcoder trans = a_view_ds.Trans;

			//---------------------------------------------------------------
			trans.Valid = false;
			// Valid was cleared just above, so every early return leaves the transcoder unusable
			// and TranscodeDataSourceData skips it.
			if (a_view_ds.DataProcessMode == DataSourceProcessMode.Transfer || a_view_ds.DataProcessMode == DataSourceProcessMode.Idle)
				return;

			CyclicDataMatrix<float> out_m_float = null;

			//---------------------------------------------------------------
			trans.view_ds = a_view_ds;
			// Only float output is supported. Any other view data type returns here.
			if (a_view_ds.DataType == MatrixDataType.floats)
			{
				out_m_float = (CyclicDataMatrix<float>)a_view_ds.AccessMatrix();
				if (out_m_float == null) return;
				trans.out_data_float = out_m_float.data;
			}
			else
				return;

			//---------------------------------------------------------------
			string vid = a_view_ds.ID;
			// sid is the full view ID and is used to find the input source and channels. vbid is
			// the base ID, which input channels are matched against.
			string sid = vid, vbid = DataSource.ExtractBaseID(vid);

			//---------------------------------------------------------------
			DataSource input_ds = Input.GetDataSource(sid);  // updated 09.01.2012;
			if (input_ds == null)
				return;
			trans.input_ds = input_ds;
			// The input source is linked to the same Transcoder object, so both sources share one
			// instance.
			input_ds.Trans = trans;
			//---------------------------------------------------------------
			CyclicDataMatrix<short> in_m_short = null;
			CyclicDataMatrix<int> in_m_int = null;
			CyclicDataMatrix<float> in_m_float = null;


			// Only the buffer that matches the input data type is bound. The other in_data fields
			// are not touched here.
			trans.RawDataType = input_ds.DataType;
			if (input_ds.DataType == MatrixDataType.shorts)
			{
				in_m_short = (CyclicDataMatrix<short>)input_ds.AccessMatrix();
				trans.in_data_short = in_m_short.data;
			}
			else if (input_ds.DataType == MatrixDataType.ints)
			{
				in_m_int = (CyclicDataMatrix<int>)input_ds.AccessMatrix();
				trans.in_data_int = in_m_int.data;
			}
			else if (input_ds.DataType == MatrixDataType.floats)
			{
				in_m_float = (CyclicDataMatrix<float>)input_ds.AccessMatrix();
				trans.in_data_float = in_m_float.data;
			}
			//---------------------------------------------------------------
			int Acount = GetAverageMatrixCount();
			trans.SetDataSizes(Acount, Input.Channels.Count, TargetActiveView.Channels.Count);
			// tid has one entry per input line and is indexed by a channel's DataIndex, not by its
			// position in Input.Channels. Every line starts with calibration disabled, so lines
			// that no channel claims stay uncalibrated.
			trans.tid = new Transcode_InputData[input_ds.Lines];
			for (int i = 0; i < trans.tid.Length; i++)
				trans.tid[i].CalibrationEnabled = false;

			//---------------------------------------------------------------
			trans.InputDataA1Index = -1;
			InputCompositeChannel in_channel_a1 = null;
			trans.InputDataA2Index = -1;
			InputCompositeChannel in_channel_a2 = null;
			trans.InputDataAAIndex = -1;
			InputCompositeChannel in_channel_aa = null;
			bool need_output_inversion = false;
			
			//----------------------
			trans.RefMode = ReferentOperationMode.Unknown;
			ReferentOperationMode eeg_ref_mode = ReferentOperationMode.Unknown;

			// Only composite input channels of the same base source, with a DataIndex inside tid,
			// are recorded.
			for (int i = 0; i < Input.Channels.Count; i++)
			{
				InputCompositeChannel inch = Input.Channels[i] as InputCompositeChannel;
				if (inch == null)
					continue;
				if (DataSource.ExtractBaseID(inch.DataSourceID) != vbid)
					continue;
				int a = inch.DataIndex;
				if (a < 0 || a >= trans.tid.Length)
					continue;
				UTID t = UIDDefaultsEx.GetType(inch.UID);
				trans.tid[a].StraightIndex = i;
				trans.tid[a].uid = inch.UID;
				// Calibration is enabled only for eeg, emg and emg_hi lines.
				trans.tid[a].CalibrationEnabled = (t == UTID.eeg || t == UTID.emg || t == UTID.emg_hi);
				trans.tid[a].UnitsPerSample = inch.UnitsPerSample;
				// When correction is disabled, gain and offset are both 0, and a CalGain of 0 is
				// ignored below.
				if (EnableGainAndOffsetCorrection)
				{
					trans.tid[a].CalGain = inch.CalGain;
					trans.tid[a].CalOffset = inch.CalOffset;
				}
				else
				{
					trans.tid[a].CalGain = 0;
					trans.tid[a].CalOffset = 0;
				}

				// GainCorrectionFactor is UnitsPerSample multiplied by CalGain when CalGain is
				// nonzero. Example: UnitsPerSample 0.5 with CalGain 2 gives 1.0, and with CalGain
				// 0 it gives 0.5.
				trans.tid[a].GainCorrectionFactor = trans.tid[a].UnitsPerSample;
				if (trans.tid[a].CalGain != 0)
					trans.tid[a].GainCorrectionFactor *= trans.tid[a].CalGain;

				// Referent channels record their line index and set RefMode. The last referent met
				// in channel order decides it. The AA channel's offset is negated, and a
				// Normal-aligned AA later flips the AA result sign of every view channel.
				switch (inch.UID)
				{
					case UID.REF_AA:
						in_channel_aa = inch;
						trans.tid[a].CalOffset = -inch.CalOffset;
						if (in_channel_aa.Align == GenericAlign.Normal)
							need_output_inversion = true;
						trans.InputDataAAIndex = in_channel_aa.DataIndex;
						trans.RefMode = ReferentOperationMode.A1A2_AA;
						break;
					case UID.REF_A1:
						in_channel_a1 = inch;
						trans.InputDataA1Index = in_channel_a1.DataIndex;
						trans.RefMode = inch.RefMode;
						break;
					case UID.REF_A2:
						in_channel_a2 = inch;
						trans.InputDataA2Index = in_channel_a2.DataIndex;
						trans.RefMode = inch.RefMode;
						break;
				}
				// While no referent has set RefMode, the RefMode of the latest EEG channel that is
				// not AveragedRef is kept as the fallback.
				if (trans.RefMode == ReferentOperationMode.Unknown && t == UTID.eeg && inch.RefMode != ReferentOperationMode.AveragedRef)
					eeg_ref_mode = inch.RefMode;
			}

			// Desired average mode
			UID ProcessingModeSelectedRefUID = UID._Gui_TriLead;
			// The mode is resolved in steps. Auto or Unknown takes the EEG fallback. A mode that
			// is still Unknown becomes None. A1A2_AA without an AA channel also becomes None.
			if (trans.RefMode == ReferentOperationMode.Auto || trans.RefMode == ReferentOperationMode.Unknown)
				trans.RefMode = eeg_ref_mode;
			if (trans.RefMode == ReferentOperationMode.Unknown)
				trans.RefMode = ReferentOperationMode.None;
			if (trans.RefMode == ReferentOperationMode.A1A2_AA && trans.InputDataAAIndex == -1)
				trans.RefMode = ReferentOperationMode.None;
			// ProcessingModeSelectedRefUID stays _Gui_TriLead unless the mode is single-electrode
			// or A1/A2 averaged. It names the referent whose ala leads skip referent subtraction
			// below.
			if (trans.RefMode.ProcessingMode() == ReferentOperationMode.SingleElectrode)
				ProcessingModeSelectedRefUID = trans.RefMode.GetUID();
			else if (trans.RefMode == ReferentOperationMode.A1_Averaged)
				ProcessingModeSelectedRefUID = UID.REF_A1;
			else if (trans.RefMode == ReferentOperationMode.A2_Averaged)
				ProcessingModeSelectedRefUID = UID.REF_A2;

			// Bit j of AverageEncounterMask is set for each average matrix j that some view
			// channel uses.
			trans.AverageEncounterMask = 0;
			trans.EncodedChannelsPresent = false;
			//---------------------------------------------------------------
			trans.tvd = new Transcode_ViewData[TargetActiveView.Channels.Count];
			// Each entry first gets the unused values (-1 indexes, 0 factors and offset), so
			// channels skipped by the checks below still have defined values.
			for (int c = 0; c < TargetActiveView.Channels.Count; c++)
			{
				ViewCompositeChannel vch = (ViewCompositeChannel)TargetActiveView.Channels[c];
				trans.tvd[c].uid = vch.UID;
				trans.tvd[c].MatrixIndex = -1;
				trans.tvd[c].OwnIndexLineOffset = 0;
				trans.tvd[c].InputDataIndex = -1;
				trans.tvd[c].InputDataIndex2 = -1;
				trans.tvd[c].A1InvolveFactor = 0;
				trans.tvd[c].A2InvolveFactor = 0;
				trans.tvd[c].AAInvolveFactor = 0;

				trans.tvd[c].AAInvolveResultFactor = 0;


				// Only channels bound to this view source are transcoded. The others keep the
				// default ProcessMode of the new array.
				if (vch.DataSourceID != vid)
					continue;
				trans.tvd[c].ProcessMode = ViewDataProcessMode.Transcode;

				InputCompositeChannel inch = Input.GetChannel(vch.UID, sid);

				if (inch == null)
					continue;
				// DataIndex is set only when a matching input channel exists in this source.
				trans.tvd[c].DataIndex = vch.DataIndex;
				UTID t = UIDDefaultsEx.GetType(vch.UID);
				// ied_dr channels copy their input line. With CodingMode 1 they are decoded
				// instead. Saturation and CHR channels get decoder setup sized by the input
				// BytesPerSample, and EncodedChannelsPresent turns on the decode pass in
				// TranscodeDataSourceData.
				if (t == UTID.ied_dr)
				{
					trans.tvd[c].InputDataIndex = inch.DataIndex;
					if (inch.CodingMode == 1)
					{
						trans.tvd[c].ProcessMode = ViewDataProcessMode.Decode;
						if (vch.UID == UID.iedf_Saturation)
							trans.InitSaturation(trans.input_ds.BytesPerSample);
						if (vch.UID == UID.iedf_CHRFlag)
							trans.InitCHR(trans.input_ds.BytesPerSample);

						trans.EncodedChannelsPresent = true;
					}
				}
				else if (t == UTID.eeg)
				{
					LeadJointType jt = vch.JointType;
					switch (jt)
					{
						// ala leads use the active electrode line and, when its input channel
						// exists in this source, the reference electrode line.
						case LeadJointType.ala:
							trans.tvd[c].InputDataIndex = inch.DataIndex;

							// In single-electrode or A1/A2-averaged mode, a lead referred to the
							// selected referent keeps only its own input.
							if (ProcessingModeSelectedRefUID != UID._Gui_TriLead && vch.REF_UID == ProcessingModeSelectedRefUID)
								break; // no CAR when calculated in>ref mode

							InputCompositeChannel inch3 = Input.GetChannel(vch.REF_UID, sid);  // search only in the same row group

							if (inch3 == null || t != UTID.eeg && t != UTID.emg)
								break;

							// InputDataIndex2 is the input line of the reference electrode.
							trans.tvd[c].InputDataIndex2 = inch3.DataIndex;
							// In A1A2_AA mode, only leads whose two electrodes differ in alignment
							// involve AA. The factor is +1 when the active electrode is Normal and
							// -1 otherwise. Equal alignments leave it at 0.
							if (trans.RefMode == ReferentOperationMode.A1A2_AA && inch.Align != inch3.Align)
								// Controls that channels i and ii are different
								trans.tvd[c].AAInvolveFactor =
									inch.Align == GenericAlign.Normal
										? 1
										: -1; // For the channels to subtract AA reference
							// A lead whose active UID is the selected referent drops its own line
							// and keeps only the reference line.
							if (vch.UID == ProcessingModeSelectedRefUID)
								trans.tvd[c].InputDataIndex = -1; // No data by currently processed channnel is needed
							break;
						// Default and external references take their A1, A2 and AA factors from
						// GetInvolveFactors. Averaged, weighted, local and source-derivation
						// references look up an average matrix. Any other reference keeps only its
						// own input.
						case LeadJointType.Referential:
							trans.tvd[c].InputDataIndex = inch.DataIndex;
							if (vch.REF_UID == UID._Default || vch.REF_UID == UID.REF_ExA2 || vch.REF_UID == UID.REF_Ex || vch.REF_UID == UID.REF_ExA1)
							{
								UIDDefaultsEx.ReferentInvolveFactors involve = UIDDefaultsEx.GetInvolveFactors(vch.UID, vch.REF_UID, inch.Align, trans.RefMode);
								trans.tvd[c].AAInvolveFactor = involve.AAInvolveFactor;
								trans.tvd[c].A1InvolveFactor = involve.A1InvolveFactor;
								trans.tvd[c].A2InvolveFactor = involve.A2InvolveFactor;
								break;
							}
							if (vch.REF_UID != UID.REF_AveragedRef && vch.REF_UID != UID.REF_WeightedAveragedRef && vch.REF_UID != UID.REF_LocalAveragedRef && vch.REF_UID != UID.REF_SourceDerivation)
								break;

							// The matrix must exist at an index in range. For a non-simple matrix,
							// the lead's row offset into w is its index times OverallSize.
							// Example: index 3 with OverallSize 20 gives 60. A negative result,
							// such as index -1 giving -20, means the lead is not in the matrix, so
							// no matrix is assigned.
							int this_a_index = UIDDefaultsEx.GetAverageReferentMatrixIndex(vch.REF_UID);
							if (this_a_index >= 0 && this_a_index < matrix.Length &&
								matrix[this_a_index] != null)
							{
								bool index_found = true;
								if (!matrix[this_a_index].Simple)
								{
									trans.tvd[c].OwnIndexLineOffset =
										matrix[this_a_index].GetIndex(vch.UID) * matrix[this_a_index].OverallSize;
									if (trans.tvd[c].OwnIndexLineOffset < 0)
										index_found = false;
								}
								else
									trans.tvd[c].OwnIndexLineOffset = 0;
								if (index_found)
								{
									trans.tvd[c].MatrixIndex = this_a_index;
									trans.AverageEncounterMask |= (1 << this_a_index);
								}
							}

							// In A1A2_AA mode, matrix leads get a sign only: -1 for Normal, +1 for
							// Reverse, 0 otherwise. The final pass below replaces the result
							// factor using this sign.
							if (trans.tvd[c].MatrixIndex != -1)
							{
								if (trans.RefMode == ReferentOperationMode.A1A2_AA)
									if (inch.Align == GenericAlign.Normal)
										trans.tvd[c].AAInvolveFactor = -1f;
									else if (inch.Align == GenericAlign.Reverse)
										trans.tvd[c].AAInvolveFactor = 1f;
									else
										trans.tvd[c].AAInvolveFactor = 0f;
								// In order not to think about it, in the processing of the lead, the sign of subtracting the
								// average referent (its result) changes to the opposite if AA_OUTPUT = true
							}
							break;
						// Leads of this joint type use their own input line only.
						case LeadJointType._eeg_emg:
							trans.tvd[c].InputDataIndex = inch.DataIndex;
							break;
					}
				}
				else if (Ralvidor.Essentials.UIDDefaultsEx.IsEmitter(t))
				{
					LeadJointType jt = vch.JointType;
					switch (jt)
					{
						case LeadJointType.ala:
							trans.tvd[c].InputDataIndex = inch.DataIndex;
							InputCompositeChannel ch2 = Input.GetChannel(vch.REF_UID, vid);

							if (ch2 != null)
								trans.tvd[c].InputDataIndex2 = ch2.DataIndex;
							break;
						case LeadJointType._eeg_emg:
							trans.tvd[c].InputDataIndex = inch.DataIndex;
							break;
					}
				}

				// The result factor starts equal to AAInvolveFactor and is negated for every
				// channel when the AA channel is Normal-aligned.
				trans.tvd[c].AAInvolveResultFactor = trans.tvd[c].AAInvolveFactor;
				if (need_output_inversion)
				{
					// Different components are subtracted to obtain outgoing channels.
					// AA_Output is then given positive meaning.
					trans.tvd[c].AAInvolveResultFactor =
						-trans.tvd[c].AAInvolveResultFactor;
				}
			}
			// Average matrix data is prepared only when at least one view channel uses a matrix.
			// Each matrix's link, index table and counters are reset first.
			if (trans.AverageEncounterMask > 0)
			{
				for (int j = 0; j < trans.m_data.Length; j++)
				{
					trans.m_data[j].Matrix_Link = matrix[j];
					for (int q = 0; q < trans.m_data[j].AvIndex.Length; q++)
						trans.m_data[j].AvIndex[q] = 0;
					trans.m_data[j].AverageN = 0;
					trans.m_data[j].AverageNL = 0;
					trans.m_data[j].AverageNR = 0;
				}
				// For each input channel position c, alignment is stored as -1 for Normal, +1 for
				// Reverse and 0 otherwise, and AvIndex is set to -1 for every matrix. Only EEG
				// channels in used matrices then get their matrix index. In simple matrices, a
				// channel counts only if its row-0 weight is nonzero, and it is tallied into
				// AverageN and, by side, into AverageNL or AverageNR.
				for (int c = 0; c < Input.Channels.Count; c++)
				{
					// below go a little brotherhood with indexes
					InputCompositeChannel x = (InputCompositeChannel)Input.Channels[c];
					GenericAlign align = x.Align;

					trans.InputChannelAlign[c] = 0;
					if (align == GenericAlign.Normal)
						trans.InputChannelAlign[c] = -1;
					else if (align == GenericAlign.Reverse)
						trans.InputChannelAlign[c] = 1;

					trans.InputChannelDataIndex[c] = x.DataIndex;
					for (int j = 0; j < trans.m_data.Length; j++)
						trans.m_data[j].AvIndex[c] = -1;
					if (UIDDefaultsEx.GetType(x.UID) != UTID.eeg)
						continue;
					for (int j = 0; j < trans.m_data.Length; j++)
					{
						if ((trans.AverageEncounterMask & (1 << j)) <= 0)
							continue;
						int IW = matrix[j].GetIndex(x.UID);
						if (IW == -1)
							continue;
						if (matrix[j].Simple)
						{
							if (matrix[j].GetWeight(0, IW) == 0)
								continue;
							trans.m_data[j].AvIndex[c] = IW;
							if (align == GenericAlign.Normal)
								trans.m_data[j].AverageNL++;
							else if (align == GenericAlign.Reverse)
								trans.m_data[j].AverageNR++;
							trans.m_data[j].AverageN++;
						}
						else
							trans.m_data[j].AvIndex[c] = IW;
						// In trasnscode we iterate only for non-zero values
					}
				}
				// A simple matrix in A1A2_AA mode gives a Normal-side lead NR/N and a Reverse-side
				// lead -NL/N. Example: N 20, NL 8, NR 10 gives 0.5 and -0.4. Otherwise the factor
				// is 0. This replaces the inversion applied above.
				for (int c = 0; c < TargetActiveView.Channels.Count; c++)
				{
					int j = trans.tvd[c].MatrixIndex;
					if (j == -1)
						continue;
					// normal average (simple matrix)

					if (matrix[j].Simple)
					{
						if (trans.RefMode == ReferentOperationMode.A1A2_AA)
						{
							if (trans.m_data[j].AverageN > 0)
							{
								if (trans.tvd[c].AAInvolveFactor < 0)  // Align = Normal, Left
									trans.tvd[c].AAInvolveResultFactor = ((float)trans.m_data[j].AverageNR) / trans.m_data[j].AverageN;
								else if (trans.tvd[c].AAInvolveFactor > 0)
									trans.tvd[c].AAInvolveResultFactor = -((float)trans.m_data[j].AverageNL) /
																		 trans.m_data[j].AverageN;
							}
							else
								trans.tvd[c].AAInvolveResultFactor = 0;
						}
						else
							trans.tvd[c].AAInvolveResultFactor = 0;
						continue;
					}
					// A weighted matrix sums the weights in the lead's row for every input channel
					// in the matrix, split into left (Normal) and right (Reverse) totals.
					int[] cp_w = matrix[j].w;
					int sr = 0;
					float gainL = 0, gainR = 0, gain = 0;
					for (; sr < trans.InputChannelCount; sr++)
					{
						int dd = trans.m_data[j].AvIndex[sr];
						if (dd < 0) continue;
						int ddd = trans.tvd[c].OwnIndexLineOffset + dd;
						int wd = cp_w[ddd];
						if (wd == 0) continue;

						if (trans.InputChannelAlign[sr] == -1)
							gainL += wd;
						else if (trans.InputChannelAlign[sr] == 1)
							gainR += wd;
						gain += wd;
					}
					// Example: gainL 600, gainR 200 and gain 1000 give an AA result of 0.2, A1 or
					// A2 averaged 1.0, and A1 and A2 0.5 each in Averaged_A1A2_AA. Other modes
					// keep their factors.
					switch (trans.RefMode.ProcessingMode())
					{
						case ReferentOperationMode.A1A2_AA:
							trans.tvd[c].AAInvolveResultFactor = (gainL - gainR) / 2000.0f;
							break;
						case ReferentOperationMode.A1_Averaged:
							trans.tvd[c].A1InvolveFactor = gain / 1000.0f;
							break;
						case ReferentOperationMode.A2_Averaged:
							trans.tvd[c].A2InvolveFactor = gain / 1000.0f;
							break;
						case ReferentOperationMode.Averaged_A1A2_AA:
							trans.tvd[c].A1InvolveFactor = trans.tvd[c].A2InvolveFactor = gain / 2000.0f;
							break;
					}
				}
			}
			// Valid is set only after every array has been filled.
			trans.Valid = true;
		}

		/// <summary>
		/// Transcodes the ticks from ticstart up to, but not including, ticstop. When not inputing,
		/// it first makes sure the input source holds that range.
		/// </summary>
		private void TranscodeDataSourceData(AdvancedViewComposite TargetActiveView, DataSource view_ds, long ticstart, long ticstop)
		{
			Transcoder tr = view_ds.Trans;
			if (tr == null) return;
			if (!tr.Valid) return;

			// this insertion is originated from Editing mode behaivour change
			if (!Parameters.Inputing)
				EnsureInputDataSourceTickRange(tr.input_ds, ticstart, ticstop, false, true);


			int scrambledInputMatrixLength = (int)(tr.input_ds.WindowSamples * tr.input_ds.Lines);
			int scrambledOutputMatrixLength = (int)(tr.view_ds.WindowSamples * tr.view_ds.Lines);

			int out_line_stride = tr.view_ds.Lines;
			int outer = (int)(ticstart % tr.view_ds.WindowSamples * out_line_stride);

			int in_line_stride = tr.input_ds.Lines;
			int inner = (int)(ticstart % tr.input_ds.WindowSamples * in_line_stride);

			int matrixCount = GetAverageMatrixCount();

			// The flag is set just before it is checked, so the parallel path is taken whenever
			// ProcessMode is Play.
			Parameters.MultiThreadingEnabled = true;

			if (Parameters.MultiThreadingEnabled && ProcessMode == (int)DataProcessMode.Play)
			{
				if (ProcessMode == (int)DataProcessMode.Play)
				{
					// Each parallel iteration computes its own offsets from ticstart + j and
					// allocates its own scratch arrays, so iterations share no scratch state.
					// Average arrays are created only when some matrix is used.
					Parallel.For(0, ticstop - ticstart,
						j =>
						{
							int _outer = (int)((ticstart + j) % tr.view_ds.WindowSamples * out_line_stride);
							int _inner = (int)((ticstart + j) % tr.input_ds.WindowSamples * in_line_stride);


							Transcode_TicData ticData = default(Transcode_TicData);
							ticData.CalibratedInputValues = new float[tr.tid.Length];
							if (tr.AverageEncounterMask > 0)
							{
								ticData.AverageCalculated = new bool[matrixCount];
								ticData.AverageValue = new float[matrixCount];
							}
							tr.TranscodeTic(ticData, _inner, _outer);
						});
				}
			}
			else
			{
				int _outer = outer;
				int _inner = inner;


				// The sequential path reuses one set of scratch arrays and clears the average
				// flags and values before each tick.
				Transcode_TicData ticData = default(Transcode_TicData);
				ticData.CalibratedInputValues = new float[tr.tid.Length];
				ticData.AverageCalculated = new bool[matrixCount];
				ticData.AverageValue = new float[matrixCount];
				for (long tic = ticstart; tic++ < ticstop;
				)
				{
					if (tr.AverageEncounterMask > 0)
					{
						for (int m = 0; m < matrixCount; m++)
						{
							ticData.AverageCalculated[m] = false;
							ticData.AverageValue[m] = 0;
						}
					}
					tr.TranscodeTic(ticData, _inner, _outer);
					_outer += tr.view_ds.Lines;
					if (_outer >= scrambledOutputMatrixLength)
						_outer -= scrambledOutputMatrixLength;

					_inner += tr.input_ds.Lines;
					if (_inner >= scrambledInputMatrixLength)
						_inner -= scrambledInputMatrixLength;
				} //foreach output sample (tic)
			}


			// Encoded channels are decoded in a separate sequential pass over the same range after
			// transcoding, starting again from the first offsets.
			if (tr.EncodedChannelsPresent)
			{
				Transcode_TicData ticData = default(Transcode_TicData);
				ticData.CalibratedInputValues = new float[tr.tid.Length];
				int _outer = outer;
				int _inner = inner;

				for (long tic = ticstart; tic++ < ticstop;
				)
				{
					tr.DecodeChannels(ticData, _inner, _outer, scrambledOutputMatrixLength);
					_outer += tr.view_ds.Lines;
					if (_outer >= scrambledOutputMatrixLength)
						_outer -= scrambledOutputMatrixLength;

					_inner += tr.input_ds.Lines;
					if (_inner >= scrambledInputMatrixLength)
						_inner -= scrambledInputMatrixLength;
				} //foreach output sample (tic)
			}
		}

		/// <summary>
		/// Copies each view channel's samples straight from its input line, converting between
		/// short, int and float without calibration or referents. It returns when the base ID is
		/// empty or the input source is missing. The circular stride and wrap use the matrices'
		/// Rows and Cols.
		/// </summary>
		private void TransferDataSourceData(AdvancedViewComposite TargetActiveView, DataSource view_ds, long ticstart, long ticstop)
		{
			string vbid = DataSource.ExtractBaseID(view_ds.ID);
			if (vbid == "")
				return;

			DataSource input_ds = Input.GetDataSource(vbid);  // updated 09.01.2012;
			if (input_ds == null)
				return;
			CyclicDataMatrix<short> in_m_short = null;
			CyclicDataMatrix<int> in_m_int = null;
			CyclicDataMatrix<float> in_m_float = null;
			int in_lines = 0;
			long in_cols = 0;
			MatrixDataType in_type = input_ds.DataType;
			if (input_ds.DataType == MatrixDataType.shorts)
			{
				in_m_short = (CyclicDataMatrix<short>)input_ds.AccessMatrix();
				in_cols = in_m_short.Cols;
				in_lines = in_m_short.Rows;
			}
			else if (input_ds.DataType == MatrixDataType.ints)
			{
				in_m_int = (CyclicDataMatrix<int>)input_ds.AccessMatrix();
				in_cols = in_m_int.Cols;
				in_lines = in_m_int.Rows;
			}
			else if (input_ds.DataType == MatrixDataType.floats)
			{
				in_m_float = (CyclicDataMatrix<float>)input_ds.AccessMatrix();
				in_cols = in_m_float.Cols;
				in_lines = in_m_float.Rows;
			}
			// The total element count of the input matrix is the point where the input offset
			// wraps back to 0.
			int scrambled_in_m = (int)(in_cols * in_lines);

			if (!Parameters.Inputing)
				EnsureInputDataSourceTickRange(input_ds, ticstart, ticstop, false, true);

			CyclicDataMatrix<short> out_m_short = null;
			CyclicDataMatrix<int> out_m_int = null;
			CyclicDataMatrix<float> out_m_float = null;
			int out_lines = 0;
			long out_cols = 0;
			MatrixDataType out_type = view_ds.DataType;
			if (view_ds.DataType == MatrixDataType.shorts)
			{
				out_m_short = (CyclicDataMatrix<short>)view_ds.AccessMatrix();
				out_lines = out_m_short.Rows;
				out_cols = out_m_short.Cols;
			}
			else if (view_ds.DataType == MatrixDataType.ints)
			{
				out_m_int = (CyclicDataMatrix<int>)view_ds.AccessMatrix();
				out_lines = out_m_int.Rows;
				out_cols = out_m_int.Cols;
			}
			else if (view_ds.DataType == MatrixDataType.floats)
			{
				out_m_float = (CyclicDataMatrix<float>)view_ds.AccessMatrix();
				out_lines = out_m_float.Rows;
				out_cols = out_m_float.Cols;
			}
			int scrambled_out_m = (int)(out_cols * out_lines);

			TransferViewData[] tvd = new TransferViewData[TargetActiveView.Channels.Count];
			InputCompositeChannel inch = null;
			for (int c = 0; c < TargetActiveView.Channels.Count; c++)
			{
				ViewCompositeChannel vch = (ViewCompositeChannel)TargetActiveView.Channels[c];
				tvd[c].uid = vch.UID;
				tvd[c].InputDataIndex = -1;

				// Channels of other sources, or with no input channel or an input index of -1, are
				// skipped and copy nothing.
				if (vch.DataSourceID != view_ds.ID)
					continue;
				inch = Input.GetChannel(vch.UID, vbid);
				if (inch == null)
					continue;
				tvd[c].DataIndex = vch.DataIndex;
				tvd[c].InputDataIndex = inch.DataIndex;
				if (tvd[c].InputDataIndex == -1)
					continue;
				// Both offsets are recomputed for each channel from ticstart, so every channel
				// walks the full range independently.
				int l = (int)(ticstart % out_cols * out_lines);
				int _l = (int)(ticstart % in_cols * in_lines);
				// Each input and output type pair has its own loop. Float values cast to short or
				// int are truncated toward zero. With an input or output type outside these three,
				// nothing is copied.
				if (in_type == MatrixDataType.floats)
				{
					if (out_type == MatrixDataType.shorts)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_short.data[l + tvd[c].DataIndex] =
								(short)in_m_float.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
					else if (out_type == MatrixDataType.ints)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_int.data[l + tvd[c].DataIndex] = (int)in_m_float.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
					else if (out_type == MatrixDataType.floats)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_float.data[l + tvd[c].DataIndex] = in_m_float.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
				}
				else if (in_type == MatrixDataType.shorts)
				{
					if (out_type == MatrixDataType.shorts)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_short.data[l + tvd[c].DataIndex] =
								in_m_short.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
					else if (out_type == MatrixDataType.ints)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_int.data[l + tvd[c].DataIndex] = in_m_short.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
					else if (out_type == MatrixDataType.floats)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_float.data[l + tvd[c].DataIndex] = in_m_short.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
				}
				else if (in_type == MatrixDataType.ints)
				{
					if (out_type == MatrixDataType.shorts)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_short.data[l + tvd[c].DataIndex] =
								(short)in_m_int.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
					else if (out_type == MatrixDataType.ints)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_int.data[l + tvd[c].DataIndex] = in_m_int.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
					else if (out_type == MatrixDataType.floats)
					{
						for (long tic = ticstart; tic < ticstop; tic++)
						{
							out_m_float.data[l + tvd[c].DataIndex] = in_m_int.data[_l + tvd[c].InputDataIndex];
							l += out_lines;
							if (l >= scrambled_out_m)
								l -= scrambled_out_m;
							_l += in_lines;
							if (_l >= scrambled_in_m)
								_l -= scrambled_in_m;
						}
					}
				}
			}//for
		}

		/// <summary>
		/// Toggles mode in Common_DerPanelInfoMode. If any of its bits are already set, those bits
		/// are cleared. Otherwise the whole value group or mode group that mode belongs to is
		/// cleared before mode is set, so turning on one value mode turns off the others in its
		/// group. Both branches return true.
		/// </summary>
		public bool SwitchDerPanelInfoMode(DerivationPanelInfoValueMode mode)
		{
			bool changed = false;
			if ((Parameters.Common_DerPanelInfoMode & mode) > 0)
			{
				Parameters.Common_DerPanelInfoMode &= ~mode; // minus bit
				changed = true;
			}
			else
			{
				if ((mode & DerivationPanelInfoValueMode._value_wrdmask) > 0)
					Parameters.Common_DerPanelInfoMode &= ~DerivationPanelInfoValueMode._value_wrdmask;
				else if ((mode & DerivationPanelInfoValueMode._mode_wrdmask) > 0)
					Parameters.Common_DerPanelInfoMode &= ~DerivationPanelInfoValueMode._mode_wrdmask;
				Parameters.Common_DerPanelInfoMode |= mode; // plus (with possibly) minus
				changed = true;
			}
			return changed;
		}

		/// <summary>
		/// Impedance is never available while the test signal is active. During input, or with no
		/// visible data, it also needs online measurement, commutation, impedance data and no
		/// restrictions. Otherwise it needs only impedance data.
		/// </summary>
		public bool IsDerPanelInfoValueModeAvailable(DerivationPanelInfoValueMode mode)
		{
			switch (mode)
			{
				case DerivationPanelInfoValueMode.Impedance:
					if (TestSignalActive)
						return false;
					bool aif = IsInfoValueDataAvailable(InfoValueChannelFlag.Impedance);
					return (Parameters.Inputing || !Parameters.IsVisibleDataPresent)
						? (Parameters.ImpedanceOnlinePossible && Parameters.ImpedanceCommutationAllowed && aif &&
						   Parameters.ImpedanceRestrictions == ImpedanceRestrictionCode.None)
						: aif;
				// DC signal depends on compensation being possible during input or with no visible
				// data, and on recorded DC data otherwise.
				case DerivationPanelInfoValueMode.DCsignal:
					return (Parameters.Inputing ||
							!Parameters.IsVisibleDataPresent)
						? Parameters.DCCompensationPossible
						: IsInfoValueDataAvailable(InfoValueChannelFlag.DCSignal);
				case DerivationPanelInfoValueMode.SaturationOrPulse:
					return Parameters.Input_SaturationChannelAvailable || Parameters.Input_PulseChannelAvailable;
				// Any other mode is available only during input or with no visible data, and only
				// when there is no impedance data or the test signal is active.
				default:
					bool iaf = IsInfoValueDataAvailable(InfoValueChannelFlag.Impedance);
					return (Parameters.Inputing || !Parameters.IsVisibleDataPresent) && (!iaf || TestSignalActive);
			}
		}
	}
}
