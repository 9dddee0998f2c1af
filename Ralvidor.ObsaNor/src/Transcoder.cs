/*
 * Turns one tick of raw multichannel samples into calibrated values and then into display channel
 * values. TranscodeTic reads short, int or float samples at input_tic and applies per-channel
 * offset and gain. It then optionally mixes the channels through the matrix built by
 * SetSpacialFilter. Finally it writes each Transcode view channel into out_data_float at view_tic,
 * as a difference of two inputs plus average-referent and AA, A1 or A2 terms. DecodeChannels fills
 * Decode view channels by passing raw values through the decoders created by InitSaturation and
 * InitCHR. SetDataSizes and the tid, tvd and data arrays must be set before either method runs.
 */
using System;
using System.Linq;
using Ralvidor.CommonData;
using MS = Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
    internal class Transcoder
    {
        /// <summary>
        /// Selects which raw array, in_data_short, in_data_int or in_data_float, TranscodeTic and
        /// DecodeChannels read.
        /// </summary>
        internal MatrixDataType RawDataType = MatrixDataType.shorts;
        internal bool Valid = false;
        internal MS::ReferentOperationMode RefMode = MS::ReferentOperationMode.Participant;
        internal DataSource input_ds;
        internal int[] in_data_int = null;
        internal short[] in_data_short = null;
        internal float[] in_data_float = null;
        private int MatrixCount = 4;
        /// <summary>
        /// Positions within TransTic.CalibratedInputValues of the AA, A1 and A2 inputs that
        /// TranscodeTic adds into view channels.
        /// </summary>
        internal int InputDataAAIndex;
        internal int InputDataA1Index;
        internal int InputDataA2Index;
        internal DataSource view_ds;
        internal short[] out_data_short = null;
        internal float[] out_data_float = null;
        internal Transcode_ViewData[] tvd = null;
        internal Transcode_InputData[] tid = null;
        /// <summary>
        /// Any value above zero enables the average-referent step for view channels that have a
        /// matrix index.
        /// </summary>
        internal int AverageEncounterMask = 0;
        /// <summary>
        /// Maps each input channel to its slot in CalibratedInputValues for the average sums;
        /// SetDataSizes sizes it.
        /// </summary>
        internal int[] InputChannelDataIndex = null;
        internal int[] InputChannelAlign = null;
        internal int InputChannelCount = 0;
        internal int ViewChannelCount = 0;
        internal bool EncodedChannelsPresent = false;
        internal Transcode_MatrixData[] m_data = null;
        /// <summary>
        /// Decoders for saturation and CHARACTA channels; each is created on the first Init call,
        /// then reused and cleared on later calls.
        /// </summary>
        MS::BunchValueBase sat = null;
        MS::BunchValueBase chr = null;
        const int SatBunchIndex = 2;
        const int CHRBunchIndex = 2;

        /// <summary>
        /// A BytesPerSample of 2 builds a short decoder and any other value an int decoder.
        /// DecodeChannels uses a decoder only when its element type matches RawDataType and writes
        /// 0 otherwise. An existing decoder keeps its type even if BytesPerSample changes; only
        /// Clear runs.
        /// </summary>
        public void InitSaturation(int BytesPerSample)
        {
            if (BytesPerSample == 2)
            {
                if (this.sat == null)
                {
                    this.sat = new MS::BunchValue<short, MS::BunchOperations_short>(CHRBunchIndex + 3, 25, 0);
                }
            }
            else
            {
                if (this.sat == null)
                {
                    this.sat = new MS::BunchValue<int, MS::BunchOperations_int>(CHRBunchIndex + 3, 25, 0);
                }
            } 
            if (this.sat != null)
            {
                this.sat.Clear();
            }
        }

        /// <summary>
        /// Same scheme as InitSaturation for the CHARACTA decoder, with its own constructor
        /// arguments.
        /// </summary>
        public void InitCHR(int BytesPerSample)
        {
            if (BytesPerSample == 2)
            {
                if (this.chr == null)
                {
                    this.chr = new MS::BunchValue<short, MS::BunchOperations_short>(CHRBunchIndex + 4, 25, 0);
                }
            }
            else
            {
                if (this.chr == null)
                {
                    this.chr = new MS::BunchValue<int, MS::BunchOperations_int>(CHRBunchIndex + 4, 25, 0);
                }
            }
            if (this.chr != null)
            {
                this.chr.Clear();
            }
        }

        /// <summary>
        /// Square channel-mixing matrix stored row by row, with one row and one column per tid
        /// entry; null means TranscodeTic does no spatial mixing.
        /// </summary>
        float[] SpacialM;
        public void SetSpacialFilter(SpacialFilter spacial, SpacialFilterMode SpacialMode)
        {
            // Cleared first, so a null filter turns spatial mixing off.
            SpacialM = null;
            if (spacial == null)
            {
                return;
            }

            float[] OriginalMatrix = spacial.GetOriginalMatrix(SpacialMode);

            // Maps each input channel to its row and column in the filter's original matrix, or -1
            // when the channel has no straight index. The loop runs over view_ds.Trans.tid, which
            // must not be longer than this.tid.
            int[] MatrixIndex = new int[this.tid.Length];

            for (int i = 0; i < view_ds.Trans.tid.Length; i++)
            {
                MatrixIndex[i] = -1;
                int straightIndex = view_ds.Trans.tid[i].StraightIndex;
                if (straightIndex != -1)
                {
                    MatrixIndex[i] = spacial.MatrixIndex[straightIndex];
                }
            }

            // Starts as the identity, so a channel without a filter entry keeps a pass-through
            // row.
            float[] Matrix = new float[MatrixIndex.Length * MatrixIndex.Length];

            for (int i = 0; i < MatrixIndex.Length; i++)
            {
                Matrix[i * MatrixIndex.Length + i] = 1;
            }

            bool CrossChannelsPresent = true;
            for (int i = 0; i < MatrixIndex.Length; i++)
            {
                // Row class read by TranscodeTic: 0 outputs zero, 1 copies the channel itself, and
                // 2 mixes all channels. This starting value is overwritten in the same iteration
                // because CrossChannelsPresent is true.
                this.tid[i].SpacialAffectionLineState = 8888;
                int ChannelMatrixIndex = MatrixIndex[i];
                if (ChannelMatrixIndex != -1)
                {
                    // A mapped channel takes its entries from the original matrix for every mapped
                    // column, including its diagonal. Columns of unmapped channels stay 0. Rows of
                    // the original matrix are ValidComponentCount entries wide.
                    for (int j = 0; j < MatrixIndex.Length; j++)
                    {
                        int matrixIndex = MatrixIndex[j];
                        if (matrixIndex != -1)
                        {
                            Matrix[i * MatrixIndex.Length + j] = OriginalMatrix[ChannelMatrixIndex * spacial.ValidComponentCount + matrixIndex];
                        }
                    }
                }

                if (CrossChannelsPresent == true)
                {
                    this.tid[i].SpacialAffectionLineState = 0;

                    int ind = i * this.tid.Length;
                    // A unit diagonal with zeros elsewhere is a pure pass-through and gets class
                    // 1, except in HighPassFilter mode, where it gets class 0 and the channel
                    // outputs zero.
                    if (Matrix[ind + i] == 1)
                    {
                        bool DiagOnly = true;
                        for (int j = 0; j < this.tid.Length; j++)
                        {
                            if (j != i)
                            {
                                if (Matrix[ind + j] != 0)
                                {
                                    DiagOnly = false;
                                    break;
                                }
                            }
                        }
                        if (DiagOnly)
                        {
                            if (SpacialMode == SpacialFilterMode.HighPassFilter)
                            {
                                this.tid[i].SpacialAffectionLineState = 0;
                            }
                            else
                            {
                                this.tid[i].SpacialAffectionLineState = 1;
                            }
                            continue;
                        }
                    }

                    // Otherwise any nonzero entry gives class 2, and an all-zero row stays class
                    // 0. Example: row [0.5, -0.5, 0] gives 2, [2, 0, 0] gives 2, and [0, 0, 0]
                    // gives 0.
                    for (int j = 0; j < this.tid.Length; j++)
                    {
                        if (Matrix[ind + j] != 0)
                        {
                            this.tid[i].SpacialAffectionLineState = 2;
                            break;
                        }
                    }
                }
            }
            // The matrix is published only after every row is classified, so TranscodeTic never
            // sees a row without its class.
            SpacialM = Matrix;
        }

        /// <summary>
        /// Average-referent step for view channel ch at output offset tic. For a simple matrix, one
        /// weighted sum per matrix is cached in TransTic and shared by every channel that uses that
        /// matrix. For other matrices, each channel uses its own weight row starting at
        /// OwnIndexLineOffset.
        /// </summary>
        internal void CalculateAverageReferent(int ch, long tic, Transcode_TicData TransTic)
        {
            int matrixIndex = this.tvd[ch].MatrixIndex;
            float Average = 0;
            int j;
            if (this.m_data[matrixIndex].Matrix_Link.Simple == true)
            {
                // Once the flag is set, the cached sum is reused for every later channel with this
                // matrix until the flag is cleared.
                if (TransTic.AverageCalculated[matrixIndex] == false)
                {
                    // Prepare average calculation variables
                    int[] avIdx = this.m_data[matrixIndex].AvIndex;
                    int[] wArr = this.m_data[matrixIndex].Matrix_Link.w;
                    Average = 0;
                    j = 0;
                    if (avIdx != null)
                        for (; j < this.InputChannelCount; j++)
                            if (avIdx[j] >= 0 && wArr[avIdx[j]] != 0) // Если канал отсутствует, то Idx = -1
                                Average += wArr[avIdx[j]] * TransTic.CalibratedInputValues[InputChannelDataIndex[j]];
                    TransTic.AverageValue[matrixIndex] = Average;
                    TransTic.AverageCalculated[matrixIndex] = true;
                }

                if (m_data[matrixIndex].AverageN > 0)
                {
                    // Subtracts the sum divided by 1000 and by AverageN from the value
                    // TranscodeTic already wrote. Example: a weighted sum of 6000 with AverageN 3
                    // subtracts 6000/1000/3 = 2. An AverageN of zero or less skips the step.
                    out_data_float[tic + this.tvd[ch].DataIndex] -= TransTic.AverageValue[matrixIndex] / 1000.0f / this.m_data[matrixIndex].AverageN;
                }
            }
            else
            {
                int[] avIdx = this.m_data[matrixIndex].AvIndex;
                int[] wArr = this.m_data[matrixIndex].Matrix_Link.w;
                int MatrixElementOffset = this.tvd[ch].OwnIndexLineOffset;
                Average = 0;
                j = 0;
                if (avIdx != null)
                    for (; j < this.InputChannelCount; j++)
                        if (avIdx[j] >= 0 && wArr[MatrixElementOffset + avIdx[j]] != 0) // Если канал отсутствует, то Idx = -1
                            Average += wArr[MatrixElementOffset + avIdx[j]] * TransTic.CalibratedInputValues[InputChannelDataIndex[j]];
                // In the non-simple case, the output is overwritten with the weighted row sum
                // divided by 1000, replacing the difference that TranscodeTic wrote earlier.
                out_data_float[tic + this.tvd[ch].DataIndex] = Average / 1000.0f;
            }
        }

        /// <summary>
        /// Replaces m_data and the per-channel index arrays, so matrix data set before this call is
        /// lost and must be filled in afterwards.
        /// </summary>
        internal void SetDataSizes(int MatrixCount, int InputChannelCount, int ViewChannelCount)
        {
            this.MatrixCount = MatrixCount;
            this.InputChannelCount = InputChannelCount;
            this.ViewChannelCount = ViewChannelCount;
            this.InputChannelDataIndex = new int[InputChannelCount];
            this.InputChannelAlign = new int[InputChannelCount];
            this.m_data = new Transcode_MatrixData[MatrixCount];
            for (int i = 0; i < MatrixCount; i++)
            {
                this.m_data[i].AvIndex = new int[InputChannelCount];
            }
        }

        /// <summary>
        /// Processes one tick: channel j of the input sits at input_tic + j, and view channel ch is
        /// written at view_tic + its DataIndex.
        /// </summary>
        internal unsafe void TranscodeTic(Transcode_TicData TransTic, long input_tic, long view_tic)
        {
            if (SpacialM != null)
            {
                // With a filter, calibrated values go into a local buffer first, so the matrix
                // reads the unmixed value of every channel while TransTic is being written.
                float[] CalibratedInputValues = new float[this.tid.Length];

                // Преобразовать данные в КАТУ.
                // Convert data into microVolts
                if (this.RawDataType == MatrixDataType.shorts)
                {
                    // A missing input array for the selected type returns before anything is
                    // written for this tick.
                    if (this.in_data_short == null)
                    {
                        return;
                    }

                    for (int j = 0; j < this.tid.Length; j++)
                    {
                        if (this.tid[j].CalibrationEnabled)
                        {
                            // Example: raw 1200 with CalOffset 200 and GainCorrectionFactor 0.5
                            // gives (1200 - 200) * 0.5 = 500.
                            CalibratedInputValues[j] = (this.in_data_short[input_tic + j] - this.tid[j].CalOffset) * this.tid[j].GainCorrectionFactor;
                        }
                        else
                        {
                            CalibratedInputValues[j] = in_data_short[input_tic + j];
                        }
                    }
                }
                else if (this.RawDataType == MatrixDataType.ints)
                {
                    if (this.in_data_int == null)
                    {
                        return;
                    }

                    for (int j = 0; j < this.tid.Length; j++)
                    {
                        if (this.tid[j].CalibrationEnabled)
                        {
                            CalibratedInputValues[j] = (this.in_data_int[input_tic + j] - this.tid[j].CalOffset) * this.tid[j].GainCorrectionFactor;
                        }
                        else
                        {
                            CalibratedInputValues[j] = in_data_int[input_tic + j];
                        }
                    }
                }
                else if (this.RawDataType == MatrixDataType.floats)
                {
                    if (this.in_data_float == null)
                    {
                        return;
                    }

                    // Float samples are copied without offset or gain, and only for
                    // calibration-enabled channels; the others stay 0 in the new local buffer.
                    for (int i = 0; i < this.tid.Length; i++)
                    {
                        if (this.tid[i].CalibrationEnabled)
                        {
                            CalibratedInputValues[i] = in_data_float[input_tic + i];
                        }
                    }
                }
                for (int i = 0; i < this.tid.Length; i++)
                {
                    if (this.tid[i].CalibrationEnabled)
                    {
                        // Class 2 forms the dot product of matrix row i with all local values,
                        // reading both arrays through fixed pointers.
                        switch (this.tid[i].SpacialAffectionLineState)
                        {
                            //if this line contains no significant weights
                            //the result for the channel is zero
                            case 0:
                                TransTic.CalibratedInputValues[i] = 0;
                                break;

                            //if this line contain only self affection without other significant weights
                            //it only need to copy data from current channel
                            case 1:
                                TransTic.CalibratedInputValues[i] = CalibratedInputValues[i];
                                break;

                            //if there are affections from others channels
                            //it needs standard processing with convolution
                            default:
                                TransTic.CalibratedInputValues[i] = 0;
                                fixed (float* civ_local = &CalibratedInputValues[0],
                                       MatrixPtr = &SpacialM[i * this.tid.Length])
                                {
                                    for (int k = 0; k < this.tid.Length; k++)
                                    {
                                        TransTic.CalibratedInputValues[i] += *(MatrixPtr + k) * *(civ_local + k);
                                    }
                                }
                                break;

                        }
                    }
                    else
                    {
                        // Channels with calibration disabled are never mixed: class 1 copies the
                        // uncalibrated value, and every other class writes 0.
                        switch (tid[i].SpacialAffectionLineState)
                        {
                            case 0:
                                TransTic.CalibratedInputValues[i] = 0;
                                break;

                            case 1:
                                TransTic.CalibratedInputValues[i] = CalibratedInputValues[i];
                                break;

                            default:
                                TransTic.CalibratedInputValues[i] = 0;
                                break;
                        }
                    }
                }
            }
            else
            {
                // Преобразовать данные в КАТУ.
                // Convert data into microVolts
                if (this.RawDataType == MatrixDataType.shorts)
                {
                    if (this.in_data_short == null)
                    {
                        return;
                    }

                    for (int j = 0; j < this.tid.Length; j++)
                    {
                        if (this.tid[j].CalibrationEnabled)
                        {
                            TransTic.CalibratedInputValues[j] = (this.in_data_short[input_tic + j] - this.tid[j].CalOffset) * this.tid[j].GainCorrectionFactor;
                        }
                        else
                        {
                            TransTic.CalibratedInputValues[j] = in_data_short[input_tic + j];
                        }
                    }
                }
                else if (this.RawDataType == MatrixDataType.ints)
                {
                    if (this.in_data_int == null)
                    {
                        return;
                    }

                    for (int j = 0; j < this.tid.Length; j++)
                    {
                        if (this.tid[j].CalibrationEnabled)
                        {
                            TransTic.CalibratedInputValues[j] = (this.in_data_int[input_tic + j] - this.tid[j].CalOffset) * this.tid[j].GainCorrectionFactor;
                        }
                        else
                        {
                            TransTic.CalibratedInputValues[j] = in_data_int[input_tic + j];
                        }
                    }
                }
                else if (this.RawDataType == MatrixDataType.floats)
                {
                    if (this.in_data_float == null)
                    {
                        return;
                    }

                    for (int j = 0; j < this.tid.Length; j++)
                    {
                        // Without a filter, float channels with calibration disabled keep whatever
                        // TransTic already holds.
                        if (this.tid[j].CalibrationEnabled)
                        {
                            TransTic.CalibratedInputValues[j] = in_data_float[input_tic + j];
                        }
                    }
                }
            }

            // Builds each Transcode view channel from input one minus input two, where a missing
            // index counts as 0, then applies the average step, then adds either the AA term or
            // the A1 and A2 terms. Example: with no average step or AA factor, inputs 40 and 15
            // with A1 value 10 and A1InvolveFactor 0.5 give 40 - 15 + 5 = 30.
            for (int ch = 0; ch < this.ViewChannelCount; ch++)
            {
                if (this.tvd[ch].ProcessMode == ViewDataProcessMode.Transcode)
                {
                    // A channel with neither input index is skipped, so its output slot keeps its
                    // previous value.
                    if (this.tvd[ch].InputDataIndex != -1 || this.tvd[ch].InputDataIndex2 != -1)
                    {
                        // calculate referent
                        if (this.tvd[ch].InputDataIndex != -1)
                        {
                            this.out_data_float[view_tic + this.tvd[ch].DataIndex] = TransTic.CalibratedInputValues[this.tvd[ch].InputDataIndex];
                        }
                        else
                        {
                            this.out_data_float[view_tic + this.tvd[ch].DataIndex] = 0;
                        }
                        if (this.tvd[ch].InputDataIndex2 != -1)
                            this.out_data_float[view_tic + this.tvd[ch].DataIndex] -= TransTic.CalibratedInputValues[this.tvd[ch].InputDataIndex2];

                        // The average step runs after the difference is written, because the
                        // simple case subtracts from that value and the other case replaces it.
                        if (this.AverageEncounterMask > 0 && this.tvd[ch].MatrixIndex != -1)
						{
							this.CalculateAverageReferent(ch, view_tic, TransTic);
						}
						// involve AA
						if (this.tvd[ch].AAInvolveResultFactor != 0)
						{
							// A nonzero AA factor excludes the A1 and A2 terms for this channel.
							this.out_data_float[view_tic + this.tvd[ch].DataIndex] += TransTic.CalibratedInputValues[this.InputDataAAIndex] * this.tvd[ch].AAInvolveResultFactor;
						}
						// получить и просуммировать A1
						else
						{
							if (this.tvd[ch].A1InvolveFactor != 0)
							{
								this.out_data_float[view_tic + this.tvd[ch].DataIndex] += TransTic.CalibratedInputValues[this.InputDataA1Index] * this.tvd[ch].A1InvolveFactor;
							}
							// получить и просуммировать A2
							if (this.tvd[ch].A2InvolveFactor != 0)
							{
								this.out_data_float[view_tic + this.tvd[ch].DataIndex] += TransTic.CalibratedInputValues[this.InputDataA2Index] * this.tvd[ch].A2InvolveFactor;
							}
						}
                    }
                }
            }
        }

        /// <summary>
        /// Decode channels pass one raw sample through the CHARACTA or saturation decoder; any
        /// other uid, or a decoder of the wrong element type, gives 0. Only short and int raw data
        /// are handled here, so float input leaves Decode channels unwritten.
        /// </summary>
        public void DecodeChannels(Transcode_TicData TransTic, long input_tic, long view_tic, int ViewMatrixSize)
        {
            int ch;
            short svalue;
            if (RawDataType == MatrixDataType.shorts)
            {
                for (ch = 0; ch < ViewChannelCount; ch++)
                {
                    if (tvd[ch].ProcessMode == ViewDataProcessMode.Decode)
                        if (tvd[ch].InputDataIndex != -1)
                        {
                            svalue = 0;
                            switch (tvd[ch].uid)
                            {
                                case MS::UID.CHARACTA:
                                    if (chr is MS::IBunchDecodeCaller<short>)
                                        svalue = (chr as MS::IBunchDecodeCaller<short>).DecodeValue(in_data_short[input_tic + tvd[ch].InputDataIndex], 2);
                                    break;
                                case MS::UID.SATURATION:
                                    if (sat is MS::IBunchDecodeCaller<short>)
                                        svalue = (sat as MS::IBunchDecodeCaller<short>).DecodeValue(in_data_short[input_tic + tvd[ch].InputDataIndex], 2);
                                    break;
                                default:
                                    break;
                            }
                            // The decoded value is stored as a float in the view channel's slot,
                            // so 0 is written even when no decoder applied.
                            out_data_float[view_tic + tvd[ch].DataIndex] = svalue;
                        }
                }
            }
            else if (RawDataType == MatrixDataType.ints)
            {
                for (ch = 0; ch < ViewChannelCount; ch++)
                {
                    if (tvd[ch].ProcessMode == ViewDataProcessMode.Decode)
                        if (tvd[ch].InputDataIndex != -1)
                        {
                            int value = 0;
                            switch (tvd[ch].uid)
                            {
                                case MS::UID.CHARACTA:
                                    if (chr is MS::IBunchDecodeCaller<int>)
                                        value = (chr as MS::IBunchDecodeCaller<int>).DecodeValue(in_data_int[input_tic + tvd[ch].InputDataIndex], 2);
                                    break;
                                case MS::UID.SATURATION:
                                    if (sat is MS::IBunchDecodeCaller<int>)
                                        value = (sat as MS::IBunchDecodeCaller<int>).DecodeValue(in_data_int[input_tic + tvd[ch].InputDataIndex], 2);
                                    break;
                                default:
                                    break;
                            }
                            out_data_float[view_tic + tvd[ch].DataIndex] = value;
                        }
                }
            }
        }
    }
}
