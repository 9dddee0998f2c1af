/*
 * Computes per-channel info values such as impedance, DC level, body position, saturation, pulse
 * and biofeedback state, and copies them from input channels to view channels.
 * GetComplexDerPanelInfoValueMode folds the enabled and available derivation-panel modes into one
 * flag mask, and almost every other method reads that mask to decide which values are needed.
 * ResetInfoValues clears the stored values on input and view channels. RescanInfoValues either
 * hands back the change flags collected during input or, in browse mode, reads about one second of
 * samples per data source from the view tick and decodes them into channels. TranscodeInfoValues
 * then builds view-channel values from input-channel values through each base data source's
 * transcoder. InitInfoValues is a full reset of every mode slot followed by a rescan.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
    public partial class Session
    {
        /// <summary>
        /// Filters one mode flag against Parameters.Common_DerPanelInfoMode. For example, with the
        /// mask holding REFERENTIAL|BIPOLAR, asking for BIPOLAR passes the bit test and goes on to
        /// the availability check, while asking for SATURATION returns NONE at once. A mode value
        /// of NONE (zero) always passes the bit test, because anything AND 0 equals 0, so only the
        /// availability check can reject it.
        /// </summary>
        private DerivationPanelInfoValueMode GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode mode)
        {
            // A mode is supported only when every bit of it is enabled in the parameters and it is
            // also available; otherwise NONE is returned, which contributes no bits to an OR.
            if ((this.Parameters.Common_DerPanelInfoMode & mode) == mode)
            {
                // Availability is checked separately from the parameter mask, so a mode switched
                // on in the parameters can still be dropped when it is not available.
                if (!IsDerPanelInfoValueModeAvailable(mode))
                {
                    return DerivationPanelInfoValueMode.NONE;
                }
                return mode;
            }
            return DerivationPanelInfoValueMode.NONE;
        }

        /// <summary>
        /// The mask is rebuilt from scratch on every call, with one filter call and one
        /// availability check per individual mode, so parameter changes show up at once. For
        /// example, if only BIPOLAR and SATURATION are enabled and available, the result is
        /// BIPOLAR|SATURATION, and every other term adds nothing. Callers such as the rescan and
        /// the display properties call this again each time instead of caching the result.
        /// </summary>
        public DerivationPanelInfoValueMode GetComplexDerPanelInfoValueMode()
        {
            return DerivationPanelInfoValueMode.NONE |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.REFERENTIAL) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.BIPOLAR) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.LOW_FREQUENCY_CURRENT) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.DC_COMPENSATION) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.HIGH_FREQUENCY_CURRENT) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.DC_DISTRENBUTION) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.PATIENT_EARTH_RESISTANCE) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.SATURATION) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.PULSE) |
                GetSupportedDerPanelInfoValueMode(DerivationPanelInfoValueMode.IMPEDANCE);
        }

        /// <summary>
        /// For example, with flags set to AvailableAsHFValue only and the channel available, asking
        /// for HF returns true and asking for LF returns false. With flags equal to 0, any request
        /// returns the plain channel-available setting.
        /// </summary>
        public bool IsInfoValueDataAvailable(InfoValueChannelFlag Flag)
        {
            // Specific flags are tested only when flags were reported and the channel is
            // available. If no flags were reported, or the flag is not one of the three cases,
            // plain channel availability decides.
            if ((SharedParameters.Input_InfoValueChannelFlags != 0) && Parameters.Input_InfoValueChannelAvailable)
            {
                // Each case tests only its own bit of the shared integer mask. Any other flag
                // value falls through to the default and is treated like the no-flags case.
                switch (Flag)
                {
                    case InfoValueChannelFlag.AvailableAsHFValue:
                        return ((SharedParameters.Input_InfoValueChannelFlags & (int)InfoValueChannelFlag.AvailableAsHFValue) > 0);
                    case InfoValueChannelFlag.AvailableAsLFValue:
                        return ((SharedParameters.Input_InfoValueChannelFlags & (int)InfoValueChannelFlag.AvailableAsLFValue) > 0);
                    case InfoValueChannelFlag.AvailableAsComplete:
                        return ((SharedParameters.Input_InfoValueChannelFlags & (int)InfoValueChannelFlag.AvailableAsComplete) > 0);
                    default:
                        break;
                }
            }
            // This line is also reached when the channel is not available, and then it returns
            // false whatever the flags say.
            return Parameters.Input_InfoValueChannelAvailable;
        }

        /// <summary>
        /// Decides whether one mode must be computed, using both the mask and which data is
        /// actually present. BIPOLAR with HF data follows its mask bit. Without HF data, during
        /// input it follows DCCompensationPossible and ignores the mask bit; in browse mode it is
        /// false. LOW_FREQUENCY_CURRENT follows its mask bit only when LF data is present and is
        /// false otherwise. Every other mode follows its mask bit and ignores channel data.
        /// </summary>
        public bool InfoValueModeRequired(DerivationPanelInfoValueMode mode)
        {
            // The mask is built even when the BIPOLAR branch ends up not using it.
            DerivationPanelInfoValueMode ciMode = GetComplexDerPanelInfoValueMode();
            // When HF data is missing, BIPOLAR during input depends on whether DC compensation is
            // possible. In browse mode without HF data it is not required.
            if (mode == DerivationPanelInfoValueMode.BIPOLAR)
            {
                if (IsInfoValueDataAvailable(InfoValueChannelFlag.AvailableAsHFValue))
                {
                    return ((ciMode & mode) != 0);
                }
                else if (Parameters.Inputing)
                {
                    // This result depends only on the parameter, so BIPOLAR can be required during
                    // input even when it is missing from the mode mask.
                    return (Parameters.DCCompensationPossible);
                }
            }
            else if (mode == DerivationPanelInfoValueMode.LOW_FREQUENCY_CURRENT)
            {
                // Without LF data this branch falls through to the final false, even if the mode
                // bit is set.
                if (IsInfoValueDataAvailable(InfoValueChannelFlag.AvailableAsLFValue))
                {
                    return ((ciMode & mode) != 0);
                }
            }
            else
            {
                return ((ciMode & mode) != 0);
            }
            // Reached only for BIPOLAR in browse mode without HF data, or for
            // LOW_FREQUENCY_CURRENT without LF data.
            return false;
        }

        /// <summary>
        /// XmlIgnore keeps this computed property out of XML serialization. Body position is shown
        /// only when an accelerometer channel exists and either the BodyPos linked content is
        /// active or the body-position button is enabled.
        /// </summary>
        [XmlIgnore]
        public bool BodyPositionDataDisplayRequired
        {
            get
            {
                return
                    (Parameters.Input_AccelerometerChannelAvailable &&
                        (SharedParameters.LinkedContentActivated(LinkedContentType.BodyPos) || BodyPosButtonEnabled));
            }
        }

        /// <summary>
        /// Needs a saturation input channel. After that, either the PolseOxy linked content or the
        /// SATURATION mask bit is enough. The mask is only built when the channel exists.
        /// </summary>
        [XmlIgnore]
        public bool SaturationDataDisplayRequired
        {
            get
            {
                if (Parameters.Input_SaturationChannelAvailable)
                {
                    var ciMode = GetComplexDerPanelInfoValueMode();
                    return (
                        (SharedParameters.LinkedContentActivated(LinkedContentType.PolseOxy) ||
                        ((ciMode & DerivationPanelInfoValueMode.SATURATION) != 0)));
                }
                return false;
            }
        }

        /// <summary>
        /// Mirrors SaturationDataDisplayRequired, except that the gate is the pulse channel instead
        /// of the saturation channel.
        /// </summary>
        [XmlIgnore]
        public bool PulseDataDisplayRequired
        {
            get
            {
                if (Parameters.Input_PulseChannelAvailable)
                {
                    var ciMode = GetComplexDerPanelInfoValueMode();
                    // Pulse display is gated on the SATURATION mode bit, the same as saturation,
                    // since there is no separate pulse bit here.
                    return (
                        (SharedParameters.LinkedContentActivated(LinkedContentType.PolseOxy) ||
                        ((ciMode & DerivationPanelInfoValueMode.SATURATION) != 0)));
                }
                return false;
            }
        }

        /// <summary>
        /// Only the channel gate differs from the two properties above, so this always equals
        /// SaturationDataDisplayRequired || PulseDataDisplayRequired. For example, with only a
        /// pulse channel and PolseOxy active, it is true while the saturation property is false.
        /// </summary>
        [XmlIgnore]
        public bool PulseOrSaturationDataDisplayRequired
        {
            get
            {
                if (Parameters.Input_PulseChannelAvailable || Parameters.Input_SaturationChannelAvailable)
                {
                    var ciMode = GetComplexDerPanelInfoValueMode();
                    return (
                        (SharedParameters.LinkedContentActivated(LinkedContentType.PolseOxy) ||
                        ((ciMode & DerivationPanelInfoValueMode.SATURATION) != 0)));
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike saturation and pulse, biofeedback ignores the mode mask. It needs both the
        /// channel and the BiofeedbackControl linked content.
        /// </summary>
        [XmlIgnore]
        public bool BioFeedbackDataDisplayRequired
        {
            get
            {
                return (Parameters.Input_BioFeedbackChannelAvailable && SharedParameters.LinkedContentActivated(LinkedContentType.BiofeedbackControl));
            }
        }

        /// <summary>
        /// The returned type picks which of a channel's value slots is read or written. Input mode
        /// and browse mode keep separate values, so switching modes does not overwrite the other
        /// mode's values.
        /// </summary>
        public ChannelInfoValueType GetChannelInfoValueType()
        {
            if (Parameters.Inputing)
            {
                return ChannelInfoValueType.InputMode;
            }
            return ChannelInfoValueType.BrowseMode;
        }

        /// <summary>
        /// AnyMode clears both the input and browse slots before the rescan. The rescan runs with
        /// its default argument, so during input the collected change flags are not cleared, and
        /// its returned scope is discarded here.
        /// </summary>
        public void InitInfoValues()
        {
            ResetInfoValues(ChannelInfoValueType.AnyMode);
            this.RescanInfoValues();
        }

        /// <summary>
        /// Clears only the slot for the current mode, input or browse, leaving the other mode's
        /// values in place.
        /// </summary>
        public void ResetInfoValuesDetect()
        {
            ChannelInfoValueType CIType = GetChannelInfoValueType();
            ResetInfoValues(CIType);
        }

        /// <summary>
        /// The mask is computed once per reset and passed down, so every channel is reset against
        /// the same mode set.
        /// </summary>
        void ResetInfoValues(ChannelInfoValueType InfoType)
        {
            var complexInfoMode = GetComplexDerPanelInfoValueMode();
            ResetInfoValues(InfoType, complexInfoMode);
        }

        /// <summary>
        /// Input channels are reset first and view channels second. When the mask is NONE, only
        /// channels whose ValidateInfoValue returns true are touched.
        /// </summary>
        void ResetInfoValues(ChannelInfoValueType InfoType, DerivationPanelInfoValueMode complexInfoMode)
        {
            // Any active info mode forces every channel to be reset, not just those holding a
            // valid info value.
            bool clearDCCinfo = (DerivationPanelInfoValueMode.NONE != complexInfoMode);
            // Every input channel is checked; there is no filter by UID or data source here.
            foreach (InputCompositeChannel channel in Input.Channels)
            {
                if (channel.ValidateInfoValue() || clearDCCinfo)
                {
                    channel.ResetInfoValue(InfoType, complexInfoMode, true);
                }
            }
            // A null _activeView skips the view part, so a reset before any view exists affects
            // input channels only.
            if (_activeView != null)
            {
                foreach (AdvancedViewComposite viewMode in _activeView)
                {
                    // View entries without a channel list are skipped rather than treated as an
                    // error.
                    if (viewMode.Channels != null)
                    {
                        foreach (ViewCompositeChannel channel in viewMode.Channels)
                        {
                            if (channel.ValidateInfoValue() || clearDCCinfo)
                            {
                                // View channels also lose their display mode, so the stale values
                                // are not drawn until they are recomputed.
                                channel.InfoDisplayMode = InfoValueDisplayMode.None;
                                channel.ResetInfoValue(InfoType, complexInfoMode, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In component mode nothing is rescanned. During input, the changes already gathered by
        /// the input side are returned, and they are optionally cleared so the same change is
        /// reported only once. In browse mode the data is scanned directly.
        /// </summary>
        public InfoValuesScope RescanInfoValues(bool ClearInfoValuesChangeLevelEnabled = false)
        {
            // The result is a set of InfoValuesScope flags naming the kinds of values that
            // changed; Nothing means no change was detected.
            InfoValuesScope modifiedEntities = InfoValuesScope.Nothing;

            if (IsComponents)
            {//	Режим компонентов
                return InfoValuesScope.Nothing;
            }

            if (Parameters.Inputing)
            {//	Режим ввода
                // During input no sample data is read here. The flags accumulated in
                // Parameters.InfoValuesAssemblyLineChange since the last clear are returned as
                // they stand.
                modifiedEntities = Parameters.InfoValuesAssemblyLineChange;
                if (ClearInfoValuesChangeLevelEnabled)
                {
                    // The flags are copied before they are cleared, so this caller still receives
                    // them while the next caller starts from Nothing.
                    Parameters.InfoValuesAssemblyLineChange = InfoValuesScope.Nothing;
                }
            }
            else
            {
                // OR-ing onto Nothing is the same as plain assignment, so the result is whatever
                // the browse-mode scan reports.
                modifiedEntities |= RescanInfoValuesForInputComposite();
            }
            return modifiedEntities;
        }

        /// <summary>
        /// Finds or creates the scan entry for input_ds and attaches Channel to it. The lookup is a
        /// linear search comparing IDs, so two DataSource objects with the same ID share one entry,
        /// and the first such object becomes the entry's input_ds.
        /// </summary>
        void AddDataSourceScanParameters(List<DataSourceScanParameters> DSSPList,
            DataSource input_ds, InputCompositeChannel Channel)
        {
            DataSourceScanParameters DSSP = null;
            // Channels are grouped by data source ID, so each source is scanned once for all its
            // channels.
            foreach (DataSourceScanParameters dssp in DSSPList)
            {
                // Matching is by ID, not by reference.
                if(dssp.input_ds.ID == input_ds.ID)
                {
                    DSSP = dssp;
                    break;
                }
            }
            if(DSSP == null)
            {
                // A new entry is appended, so DSSPList keeps sources in the order their first
                // channel was met in Input.Channels, and they are scanned in that order.
                DSSP = new DataSourceScanParameters(input_ds);
                DSSPList.Add(DSSP);
            }
            if (DSSP != null)
            {
                // A nonzero EnumerationID marks the channel as still to be scanned. The scan loop
                // sets it to 0 once a value has been taken.
                Channel.EnumerationID = 1;
                DSSP.AddChannel(Channel);
            }
        }

        /// <summary>
        /// Works in two phases. The first walks Input.Channels, picks the special channels whose
        /// values are needed right now, and groups them by data source. The second reads, for each
        /// source, a window of roughly one second starting at Parameters.ViewTick and decodes
        /// info-channel codes, accelerometer words, saturation, pulse and biofeedback words into
        /// the matching channels, collecting InfoValuesScope flags for whatever changed.
        /// </summary>
        private InfoValuesScope RescanInfoValuesForInputComposite()
        {
            InfoValuesScope modifiedEntities = InfoValuesScope.Nothing;

            // A zero sample count means no data has been loaded, so nothing is scanned.
            if (Parameters.TotalExpandedSampleCountMax == 0)
            {//	Данные еще не загружены
                return modifiedEntities;
            }      

            if (DebugIV) AppTrace.Instance.WriteLine("RescanInfoValuesForInputComposite");

            // Each entry pairs one data source with the channels to be scanned from it.
            List<DataSourceScanParameters> DSSPList = new List<DataSourceScanParameters>();

            // ice serves as the decoder for info-channel codes. While it is null, no info-channel
            // code is decoded, even when such a channel is enumerated.
            InfoChannelElement ice = null;
            // DCCReq is true when either BIPOLAR or LOW_FREQUENCY_CURRENT is required, and it
            // gates both enumerating the info channel and marking ONLY_DATA at the end.
            bool DCCReq = InfoValueModeRequired(DerivationPanelInfoValueMode.BIPOLAR) ||
                InfoValueModeRequired(DerivationPanelInfoValueMode.LOW_FREQUENCY_CURRENT);
            if (DCCReq)
            {
                // BIPOLAR takes priority. It scans low-frequency elements, while
                // LOW_FREQUENCY_CURRENT alone scans high-frequency ones. If neither applies, ice
                // stays null and info channel codes are skipped.
                if (InfoValueModeRequired(DerivationPanelInfoValueMode.BIPOLAR))
                {
                    // Later branching reads ice.MasterDataType to choose between the
                    // high-frequency path (impedance values) and the low-frequency path (DC
                    // values).
                    ice = new InfoChannelElement(InfoChannelElementType.LowFrequency);
                }
                else if (InfoValueModeRequired(DerivationPanelInfoValueMode.LOW_FREQUENCY_CURRENT))
                {
                    ice = new InfoChannelElement(InfoChannelElementType.HighFrequency);
                }
            }

            // This starts true and becomes false as soon as one info channel lacks ONLY_DATA. Once
            // false, it enables the coding-mode marking in the scan loop and the ONLY_DATA marking
            // afterwards.
            bool allInfoChannelDataValid = true;
            foreach (InputCompositeChannel channel in Input.Channels)
            {
                // A DataIndex of -1 excludes the channel. Elsewhere the index is added to a
                // moment's row offset to address a matrix cell, so -1 could not be used there.
                if (channel.DataIndex != -1)
                {
                    bool enumerationRequired = false;
                    // The coding-mode check runs for every info channel with a data index, even
                    // when DCCReq is false.
                    if (channel.UID == UID.INFO_VALUE_CHANNEL_ID)
                    {
                        // A single info channel without ONLY_DATA is enough to switch on
                        // coding-mode detection during the scan.
                        if ((channel.CodingMode & (int)ChannelCodingMode.ONLY_DATA) == 0)
                        {
                            allInfoChannelDataValid = false;
                        }
                        if (DCCReq)//	Были запрошены какие-то данные
                        {
                            if (Parameters.Input_InfoValueChannelAvailable && ice != null)//	Канал доступен - видели его
                            {
                                if (DebugIV) AppTrace.Instance.WriteLine($"DCCReq to channel");
                                enumerationRequired = true;
                            }
                        }
                    }
                    else if (channel.UID == UID.ACCELEROMETER_ADDRESS)
                    {
                        if (BodyPositionDataDisplayRequired && Parameters.Input_AccelerometerChannelAvailable)
                        {
                            if (DebugIV) AppTrace.Instance.WriteLine($"Enumeration required to ACCEL_INFO_ADDRESS");
                            enumerationRequired = true;
                        }
                    }
                    else if (channel.UID == UID.SATURATION_CHANNEL_ID)
                    {
                        if (SaturationDataDisplayRequired && Parameters.Input_SaturationChannelAvailable)
                        {
                            if (DebugIV) AppTrace.Instance.WriteLine($"Enumeration required to SATURATION_INFO_ADDRESS");
                            enumerationRequired = true;
                        }
                    }
                    else if (channel.UID == UID.PULSE_CHANNEL_ID)
                    {
                        if (PulseDataDisplayRequired && Parameters.Input_PulseChannelAvailable)
                        {
                            if (DebugIV) AppTrace.Instance.WriteLine($"Enumeration required to PULSE_INFO_ADDRESS");
                            enumerationRequired = true;
                        }
                    }
                    else if (channel.UID == UID.BF_DATA_ADDRESS)
                    {
                        // Biofeedback is scanned only for live sessions, not reviews, and only
                        // when biofeedback parameters exist.
                        if (this.BioFeedbackDataDisplayRequired && !IsReview && Parameters.Input_BioFeedbackChannelAvailable && this.BFBParameters != null)
                        {
                            enumerationRequired = true;
                        }
                    }

                    // Only channels chosen above get EnumerationID set and join a scan entry. All
                    // others keep whatever EnumerationID they already had and are never attached
                    // to DSSPList.
                    if (enumerationRequired)
                    {
                        DataSource ds = Input.GetDataSource(channel.DataSourceID);

                        // When the data source ID does not resolve, the channel is left out
                        // silently and gets no value in this rescan.
                        if(ds != null)
                        {
                            AddDataSourceScanParameters(DSSPList, ds, channel);
                        }
                    }
                }
            }

            // This method is reached only from RescanInfoValues when not inputing, so every value
            // decoded here is written to the browse-mode slot.
            ChannelInfoValueType cit = ChannelInfoValueType.BrowseMode;
            // This counter also serves as the word index passed to BFBParameters.SetSessionData,
            // starting at 0.
            int dssp_entry_number = 0;
            foreach(DataSourceScanParameters dssp in DSSPList)
            {
                if (DebugIV) AppTrace.Instance.WriteLine($"  data source: {dssp.input_ds.ID}");

                if (dssp.input_ds != null)
                {
                    // Each data source is read as a cyclic matrix: momentCount moments (columns)
                    // of momentRows values each. A moment's values are stored next to each other,
                    // so the cell for a moment and channel is (moment % momentCount) * momentRows
                    // + DataIndex.
                    long momentCount = 0;
                    int momentRows = 0;
                    CyclicDataMatrix<int> I_Data = null;
                    CyclicDataMatrix<short> S_Data = null;

                    //	Data source оперирует полными сессионными тиками    
                    long ViewTick = Parameters.ViewTick;
                    // The type is kept in MDT for the biofeedback branch, which tests MDT, while
                    // the saturation and pulse branches read dssp.input_ds.DataType again.
                    MatrixDataType MDT = dssp.input_ds.DataType;

                    if (dssp.input_ds.DataType == MatrixDataType.ints)
                    {
                        I_Data = (CyclicDataMatrix<int>)dssp.input_ds.AccessMatrix();
                        momentCount = I_Data.Cols;
                        momentRows = I_Data.Rows;
                    }
                    else if (dssp.input_ds.DataType == MatrixDataType.shorts)
                    {
                        S_Data = (CyclicDataMatrix<short>)dssp.input_ds.AccessMatrix();
                        momentCount = S_Data.Cols;
                        momentRows = S_Data.Rows;
                    }
                    // This is the total number of cells in the ring. For example, 1000 moments of
                    // 32 rows give 32000, and dataIndex wraps back to the start on reaching it.
                    int momentLength = (int)(momentCount * momentRows);

                    //	Force check first_tic and last_tic here.
                    if (ViewTick < 0) ViewTick = 0;
                    // The scan window is one second of samples starting at the view tick. It is
                    // clamped to the end of the data, and where needed shifted back so it still
                    // spans a full second when enough data exists.
                    long last_tic = (ViewTick +  dssp.input_ds.SamplingFrequency);
                    // For example, with SamplingFrequency 250 and TotalExpandedSampleCount 1100, a
                    // ViewTick of 1000 gives last_tic 1250, clamped to 1100, and the window is
                    // 1000..1099, only 100 ticks.
                    if (last_tic > dssp.input_ds.TotalExpandedSampleCount)
                    {
                        last_tic = dssp.input_ds.TotalExpandedSampleCount;
                        if(ViewTick >= last_tic)
                        {
                            // Continuing the example, a ViewTick of 1200 is at or past the end, so
                            // it moves back to 1100 - 250 = 850 and the window becomes 850..1099,
                            // a full second.
                            ViewTick = last_tic - dssp.input_ds.SamplingFrequency;
                        }
                    }
                    // If the data holds less than a second, the window starts at 0 and last_tic is
                    // reset to one second, which can pass TotalExpandedSampleCount.
                    if (ViewTick < 0)
                    {
                        ViewTick = 0;
                        last_tic = dssp.input_ds.SamplingFrequency;
                    }
                    // An empty window ends the whole rescan, not just this data source, so later
                    // entries in DSSPList are not scanned.
                    if (ViewTick >= last_tic)
                    {
                        return modifiedEntities;
                    }

                    // first_tic takes the possibly shifted ViewTick, so the pre-pass below and the
                    // main loop both start from the same adjusted tick.
                    long first_tic = ViewTick;

                    //	Для данных, которые будут использоваться не сразу - нужно подгрузить Data Source для чтения
                    if (!Parameters.Inputing)
                    {
                        // In browse mode the data source has to be loaded for the tick range
                        // before its matrix is read. During input the data is already live in the
                        // buffer.
                        EnsureInputDataSourceTickRange(dssp.input_ds, first_tic, last_tic, false, true);
                    }

                    // This is the flat start index of the first moment. For example, with
                    // momentCount 1000, momentRows 32 and first_tic 2500, it is (2500 % 1000) * 32
                    // = 16000.
                    int dataIndex = (int)(first_tic % momentCount) * momentRows;

                    if (DebugIV) AppTrace.Instance.WriteLine($"   dataIndex = {dataIndex}");

                    // The offset belongs to the whole source. If a source held more than one
                    // enumerated info channel, the last one in SpecialChannels would set it for
                    // all of them.
                    int lastFoundValueOffset = 0;
                    // This pre-pass runs before the main loop because the look-back offset has to
                    // be known before any info-channel code in the window is read.
                    foreach (InputCompositeChannel channel in dssp.SpecialChannels)
                    {
                        // Only the info-value channel sets the look-back offset, and only when
                        // ViewTick is past zero; at tick 0 the offset stays 0. I_Data is
                        // dereferenced here, so this path expects an int-typed data source.
                        if (channel.EnumerationID != 0 && channel.UID == UID.INFO_VALUE_CHANNEL_ID && ViewTick > 0)
                        {
                            bool specialValueEncodingDetected = false;

                            // The operator order is ViewTick % momentCount, then multiplied by
                            // momentRows. This is the flat index of the first value of that moment
                            // in the cyclic matrix.
                            int infChanDataIndex = (int)(ViewTick % momentCount * momentRows);

                            // The code is read at the view tick itself, without any offset, to
                            // decide which look-back size fits.
                            int icValue = I_Data.data[infChanDataIndex + channel.DataIndex];
                            if (icValue != 0 && ice != null)
                            {
                                // Decode takes the channel's DeviceIndex, so the same code can
                                // decode differently depending on the device that produced it. A
                                // non-null result counts as recognized encoding.
                                if (ice.Decode(icValue, channel.DeviceIndex) != null)
                                {
                                    specialValueEncodingDetected = true;
                                }
                            }

                            if (specialValueEncodingDetected)
                            {
                                // With a decodable code at the view tick, the look-back window is
                                // the channel count scaled by 1.2, for example 40 channels give an
                                // offset of 48 ticks. Otherwise it is a whole second
                                // (SamplingFrequency ticks).
                                lastFoundValueOffset = (int)(Input.Channels.Count * 1.2f);
                            }
                            else
                            {
                                lastFoundValueOffset = dssp.input_ds.SamplingFrequency;
                            }

                            // The offset is capped at ViewTick so that moment - offset is never
                            // negative at the first tick.
                            if ((ViewTick - lastFoundValueOffset) < 0)
                            {
                                lastFoundValueOffset = (int)ViewTick;
                            }
                        }
                    }

                    if (DebugIV) AppTrace.Instance.WriteLine($"   lastFoundValueOffset = {lastFoundValueOffset}");

                    // caseCounter is used only in trace output, to show which tick in the window a
                    // coding-mode mark came from.
                    int caseCounter = 0;
                    // Walks one second of ticks, from first_tic up to but not including last_tic;
                    // dataIndex advances by one moment (momentRows values) per tick and wraps at
                    // momentLength, so the cyclic buffer is read as a ring without recomputing the
                    // modulo.
                    for (long moment = first_tic; moment < last_tic; moment++)
                    {
                        foreach (InputCompositeChannel channel in dssp.SpecialChannels)
                        {
                            // An EnumerationID of 0 means the channel already has its value for
                            // this rescan, so it is skipped for the remaining ticks.
                            if (channel.EnumerationID != 0)
                            {
                                if (channel.UID == UID.INFO_VALUE_CHANNEL_ID)
                                {
                                    // The info channel is read lastFoundValueOffset ticks behind
                                    // the current moment. A negative remainder from the modulo is
                                    // clamped to the first moment of the buffer rather than
                                    // wrapped.
                                    long infChanDataIndex = (moment - lastFoundValueOffset) % momentCount * momentRows;
                                    if (infChanDataIndex < 0) infChanDataIndex = 0;
                                    // The info channel always reads the int matrix, even when the
                                    // source is short-typed.
                                    int infoValueCode = I_Data.data[infChanDataIndex + channel.DataIndex];
                                    if (infoValueCode != 0 && ice != null)
                                    {
                                        // While any info channel still lacks the ONLY_DATA mark,
                                        // each decoded code adds a coding-mode flag to the
                                        // channel. The flag is the opposite band of the code's
                                        // type: a LowFrequency code sets ONLY_HF and a
                                        // HighFrequency code sets ONLY_LF.
                                        if (!allInfoChannelDataValid)
                                        {
                                            // GetDataType classifies the raw code without decoding
                                            // it into a value, so the marking works even for codes
                                            // that Decode later rejects.
                                            switch (ice.GetDataType(infoValueCode))
                                            {
                                                case InfoChannelElementType.LowFrequency:
                                                    {
                                                        if (DebugIV) AppTrace.Instance.WriteLine($"marked as 2 low freq (caseCounter={caseCounter})");
                                                        channel.CodingMode |= (int)ChannelCodingMode.ONLY_HF;
                                                    }
                                                    break;
                                                case InfoChannelElementType.HighFrequency:
                                                    {
                                                        if (DebugIV) AppTrace.Instance.WriteLine($"marked as 4 hi freq (caseCounter={caseCounter})");
                                                        channel.CodingMode |= (int)ChannelCodingMode.ONLY_LF;
                                                    }
                                                    break;
                                                case InfoChannelElementType.Complete:
                                                    {
                                                        if (DebugIV) AppTrace.Instance.WriteLine($"marked as 8 combined (caseCounter={caseCounter})");
                                                        // A Complete code sets COMBINED. Flags are OR-ed
                                                        // together, so one channel that meets several kinds
                                                        // of code in the same window can carry several marks
                                                        // at once.
                                                        channel.CodingMode |= (int)ChannelCodingMode.COMBINED;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }

                                        // Decoding runs whether or not the coding-mode marks were
                                        // updated above. A null result skips the code and scanning
                                        // goes on at the next tick.
                                        InfoChannelElement infoElement = ice.Decode(infoValueCode, channel.DeviceIndex);
                                        if (infoElement != null)
                                        {
                                            // The high-frequency branch stores impedance-type
                                            // values; the low-frequency branch below stores DC
                                            // values.
                                            if (ice.MasterDataType == InfoChannelElementType.HighFrequency)
                                            {
                                                // A code whose logical UID equals the one first
                                                // detected for this source means the sequence has
                                                // come round again. The channel's EnumerationID is
                                                // cleared, which stops further decoding for it in
                                                // this rescan.
                                                if (infoElement.LogicalUID != dssp.DetectedUID)
                                                {
                                                    // When IsLogicN holds, the value goes into the info
                                                    // channel's own primary slot, not into a channel
                                                    // looked up by the logical UID.
                                                    if (infoElement.LogicalUID.IsLogicN())
                                                    {
                                                        // SetValue reports whether the stored value changed,
                                                        // and only a Modified result raises the Impedance
                                                        // flag, so an unchanged value does not count as a
                                                        // change.
                                                        ChannelInfoValueState iis = channel.InfoValues.SetValue(cit, infoElement.ResultValue);
                                                        if (iis == ChannelInfoValueState.Modified)
                                                        {
                                                            modifiedEntities |= InfoValuesScope.Impedance;
                                                        }
                                                        if (DebugIV) AppTrace.Instance.WriteLine($"   IV: value {infoElement.ValueStr} for {infoElement.LogicalUID} (HF resistance)");
                                                    }
                                                    else
                                                    {
                                                        // A BION logical UID stores the value as the
                                                        // secondary value of its twin channel and marks that
                                                        // twin SPLITTED. Plain channels become UNITED only
                                                        // when they were not already SPLITTED.
                                                        if (infoElement.LogicalUID.IsBION())
                                                        {//	близкоимпедансная обработка требует анализа двух каналов
                                                            UID biuid1 = infoElement.LogicalUID.GetTwinUID();
                                                            // If no input channel has the twin UID, or it has no
                                                            // InfoValues, the decoded value is dropped without
                                                            // notice.
                                                            InputCompositeChannel channel1 = (InputCompositeChannel)Input.GetChannel(biuid1);
                                                            if (channel1 != null)
                                                            {
                                                                if (channel1.InfoValues != null)
                                                                {
                                                                    ChannelInfoValueState iis = channel1.InfoValues.SetValue(cit | ChannelInfoValueType.SecondaryValue, infoElement.ResultValue);
                                                                    if (iis == ChannelInfoValueState.Modified)
                                                                    {
                                                                        modifiedEntities |= InfoValuesScope.Impedance;
                                                                    }
                                                                    // SPLITTED is set even when SetValue found the value
                                                                    // unchanged, so the twin's mode reflects that a BION
                                                                    // code was seen.
                                                                    channel1.ImpedanceInfoMode = ChannelImpedanceInfoMode.SPLITTED;
                                                                    if (DebugIV) AppTrace.Instance.WriteLine($"   Value {infoElement.ValueStr} for {infoElement.LogicalUID} ({channel1.UID})");
                                                                } 
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Non-BION codes address the channel whose UID
                                                            // equals the logical UID and write its primary slot.
                                                            InputCompositeChannel channel1 = (InputCompositeChannel)Input.GetChannel(infoElement.LogicalUID);
                                                            if (channel1 != null)
                                                            {
                                                                if (channel1.InfoValues != null)
                                                                {
                                                                    ChannelInfoValueState iis = channel1.InfoValues.SetValue(cit, infoElement.ResultValue);
                                                                    if (iis == ChannelInfoValueState.Modified)
                                                                    {
                                                                        modifiedEntities |= InfoValuesScope.Impedance;
                                                                    }
                                                                    if (channel1.ImpedanceInfoMode != ChannelImpedanceInfoMode.SPLITTED)
                                                                    {
                                                                        channel1.ImpedanceInfoMode = ChannelImpedanceInfoMode.UNITED;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // A SpecialValue element is also written into the
                                                        // info channel's own secondary slot. This happens
                                                        // for both the BION path and the plain path.
                                                        if (infoElement.SpecialValue)
                                                        {//	Для каналов - специальное инфо по другому каналу
                                                            ChannelInfoValueState iis = channel.InfoValues.SetValue(cit | ChannelInfoValueType.SecondaryValue, infoElement.ResultValue);
                                                            if (iis == ChannelInfoValueState.Modified)
                                                            {
                                                                modifiedEntities |= InfoValuesScope.Impedance;
                                                            }
                                                            if (DebugIV) AppTrace.Instance.WriteLine($"   Value {infoElement.ValueStr} for {infoElement.LogicalUID} (source)");
                                                        }
                                                    }

                                                    // The first valid logical UID decoded becomes the
                                                    // marker for the end of the cycle. UID.AA serves as
                                                    // the "nothing detected yet" state.
                                                    if (dssp.DetectedUID == UID.AA && infoElement.Valid())
                                                    {
                                                        dssp.DetectedUID = infoElement.LogicalUID;
                                                    }
                                                }
                                                else
                                                {
                                                    // Meeting the first detected UID again ends the
                                                    // cycle. Any codes later in the window for this
                                                    // channel are ignored, and DetectedUID stays set on
                                                    // the entry.
                                                    channel.EnumerationID = 0;
                                                }
                                            }
                                            else if (ice.MasterDataType == InfoChannelElementType.LowFrequency)
                                            {
                                                // The low-frequency path uses the same cycle
                                                // detection as the high-frequency one: the first
                                                // valid logical UID is stored, and seeing it again
                                                // stops the channel.
                                                if (infoElement.LogicalUID != dssp.DetectedUID)
                                                {
                                                    InputCompositeChannel channel1 = (InputCompositeChannel)Input.GetChannel(infoElement.LogicalUID);
                                                    if (channel1 != null)
                                                    {
                                                        if (channel1.InfoValues != null)
                                                        {
                                                            // A low-frequency (DC) value is narrowed to float
                                                            // before it is stored and is reported as a DC
                                                            // change, not as impedance.
                                                            float fv = (float)infoElement.ResultValue;
                                                            ChannelInfoValueState iis = channel1.InfoValues.SetValue(cit, fv);
                                                            if (iis == ChannelInfoValueState.Modified)
                                                            {
                                                                modifiedEntities |= InfoValuesScope.DC;
                                                            }
                                                            // Unlike the high-frequency path, this always sets
                                                            // UNITED, overriding an earlier SPLITTED on the same
                                                            // channel.
                                                            channel1.ImpedanceInfoMode = ChannelImpedanceInfoMode.UNITED;
                                                        }
                                                    }
                                                    if (dssp.DetectedUID == UID.AA && infoElement.Valid())
                                                    {
                                                        dssp.DetectedUID = infoElement.LogicalUID;
                                                    }
                                                }
                                                else
                                                {
                                                    if (DebugIV) AppTrace.Instance.WriteLine($"   Value {infoElement.ValueStr} for {infoElement.LogicalUID} (DC)");
                                                    // The trace here reports the repeating code that
                                                    // ended the cycle; that value is not stored.
                                                    channel.EnumerationID = 0;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (channel.UID == UID.ACCELEROMETER_ADDRESS)
                                {
                                    // The accelerometer is read at the current tick through the
                                    // shared dataIndex and the int matrix. A zero word means no
                                    // sample, so the scan tries the next tick.
                                    uint accelW = (uint)I_Data.data[dataIndex + channel.DataIndex];
                                    if (accelW != 0)
                                    {
                                        GeneralizedBodyPosition LastBodyPosition = Parameters.ActiveBodyPosition;
                                        // The position is computed from the raw word alone.
                                        // SetActiveBodyPosition then decides whether it differs
                                        // from the stored one, and only then is BodyPos reported.
                                        GeneralizedBodyPosition IBP = BodyPositionCommon.CalculateteBodyPosition(accelW, null);
                                        if (Parameters.SetActiveBodyPosition(IBP, accelW))
                                        {
                                            modifiedEntities |= InfoValuesScope.BodyPos;
                                        }
                                        // Scanning stops at the first nonzero word, so the body
                                        // position comes from the earliest nonzero sample in the
                                        // window.
                                        channel.EnumerationID = 0;
                                    }
                                }
                                else if (channel.UID == UID.SATURATION_CHANNEL_ID)
                                {
                                    // For any data type other than ints or shorts, the value stays
                                    // 0 and is still stored.
                                    int saturationValue = 0;
                                    if (dssp.input_ds.DataType == MatrixDataType.ints)
                                    {
                                        saturationValue = I_Data.data[dataIndex + channel.DataIndex];
                                    }
                                    else if (dssp.input_ds.DataType == MatrixDataType.shorts)
                                    {
                                        saturationValue = S_Data.data[dataIndex + channel.DataIndex];
                                        // A short-typed source uses 16384 for "no reading". It is
                                        // stored as 0, so it is shown as having no value rather
                                        // than a real number.
                                        if (saturationValue == 16384)
                                        {
                                            saturationValue = 0;
                                        }
                                    }
                                    // Since EnumerationID is cleared right after this write,
                                    // saturation is taken from the first tick of the window only,
                                    // and a stored 0 is written like any other value.
                                    ChannelInfoValueState iis = channel.InfoValues.SetValue(cit, saturationValue);
                                    if (iis == ChannelInfoValueState.Modified)
                                    {
                                        modifiedEntities |= InfoValuesScope.Saturation;
                                    }
                                    channel.EnumerationID = 0;
                                }
                                else if (channel.UID == UID.PULSE_CHANNEL_ID)
                                {
                                    // Pulse follows the same rules as saturation: first tick of
                                    // the window only, and the 16384 short value is replaced with
                                    // 0.
                                    int pulseValue = 0;
                                    if (dssp.input_ds.DataType == MatrixDataType.ints)
                                    {
                                        pulseValue = I_Data.data[dataIndex + channel.DataIndex];
                                    }
                                    else if (dssp.input_ds.DataType == MatrixDataType.shorts)
                                    {
                                        pulseValue = S_Data.data[dataIndex + channel.DataIndex];
                                        if (pulseValue == 16384)
                                        {
                                            pulseValue = 0;
                                        }
                                    }
                                    ChannelInfoValueState iis = channel.InfoValues.SetValue(cit, pulseValue);
                                    if (iis == ChannelInfoValueState.Modified)
                                    {
                                        modifiedEntities |= InfoValuesScope.Pulse;
                                    }
                                    channel.EnumerationID = 0;
                                }
                                else if (channel.UID == UID.BF_DATA_ADDRESS)
                                {
                                    // The two matrix types are handled differently. Int sources
                                    // collect words first, while short sources decode at once
                                    // without reading any matrix cell.
                                    if (MDT == MatrixDataType.ints)
                                    {
                                        int val = I_Data.data[dataIndex + channel.DataIndex];
                                        // For int-typed sources, int.MaxValue marks an empty
                                        // biofeedback word. Three non-empty words collected across
                                        // moments are needed before DecodeSessionData runs for the
                                        // active probe, or for -1 when no probe is found.
                                        if (val != int.MaxValue)
                                        {
                                            // dssp_entry_number is declared outside the
                                            // data-source loop, so the count toward three carries
                                            // across data sources. It is also never reset after
                                            // reaching 3.
                                            BFBParameters.SetSessionData(val, dssp_entry_number++);
                                            // For example, three non-empty words at ticks 0, 5 and
                                            // 9 are stored as indexes 0, 1 and 2, and decoding
                                            // happens at the third. Empty words between them do
                                            // not advance the count.
                                            if (dssp_entry_number == 3)
                                            {
                                                int probeID = -1;
                                                // When no active probe is found, -1 is passed on as
                                                // the probe ID.
                                                ObsaNor.Depository.Occurrence op = LocateActiveProbe(false, 0L);
                                                if (op != null)
                                                {
                                                    probeID = op.ID;
                                                }
                                                if (BFBParameters.DecodeSessionData(probeID))
                                                {
                                                    modifiedEntities |= InfoValuesScope.BioFeedback;
                                                }
                                                // The channel stops only after a decode attempt,
                                                // whether DecodeSessionData returned true or false.
                                                channel.EnumerationID = 0;
                                            }
                                        }
                                    }
                                    else if (MDT == MatrixDataType.shorts)
                                    {
                                        int mInd = -1;
                                        // The short-typed path decodes on the first tick the
                                        // channel is visited, with no words stored through
                                        // SetSessionData.
                                        ObsaNor.Depository.Occurrence op = LocateActiveProbe(false, 0L);
                                        if (op != null)
                                        {
                                            mInd = op.ID;
                                        }
                                        if (BFBParameters.DecodeSessionData(mInd) == true)
                                        {
                                            modifiedEntities |= InfoValuesScope.BioFeedback;
                                        }
                                        channel.EnumerationID = 0;
                                    }                                    
                                }
                            }
                        }

                        // Moving one moment ahead per tick keeps dataIndex equal to (moment %
                        // momentCount) * momentRows. For example, with 32 rows and momentLength
                        // 32000, 31968 becomes 32000 and wraps to 0.
                        dataIndex += momentRows;
                        if (dataIndex >= momentLength)
                        {
                            dataIndex -= momentLength;
                        }
                        caseCounter++;
                    }

                    // After the scan, every info channel gets ONLY_DATA. On the next rescan
                    // allInfoChannelDataValid then stays true, so the coding-mode detection above
                    // does not repeat.
                    if (DCCReq && !allInfoChannelDataValid)
                    {
                        // The marking covers only the channels of this source's entry. Info
                        // channels in sources that were never scanned keep their current coding
                        // mode.
                        foreach (InputCompositeChannel channel in dssp.SpecialChannels)
                        {
                            if (channel.UID == UID.INFO_VALUE_CHANNEL_ID)
                            {
                                if ((channel.CodingMode & (int)ChannelCodingMode.ONLY_DATA) == 0)
                                {
                                    if (DebugIV) AppTrace.Instance.WriteLine("   Free ONLY_DATA mark for INFO_VALUE_CHANNEL_ID on tick pos=" + ViewTick);
                                    channel.CodingMode |= (int)ChannelCodingMode.ONLY_DATA;
                                }
                                else
                                {
                                    if (DebugIV) AppTrace.Instance.WriteLine("   Still valid ONLY_DATA for INFO_VALUE_CHANNEL_ID on tick pos=" + ViewTick);
                                }
                            }
                        }
                    }
                    if (DebugIV) AppTrace.Instance.WriteLine($"  DSSP iteration {dssp_entry_number} over {DSSPList.Count} codingMode {cit}");
                }
            }
            if (DebugIV) AppTrace.Instance.WriteLine($"  DSSP complete");
            return modifiedEntities;
        }

        /// <summary>
        /// Transcoding walks _activeView as it stands, with no null check here. The mask is
        /// computed once and shared by every base data source of every view entry.
        /// </summary>
        public void TranscodeInfoValues()
        {
            var complexInfoMode = GetComplexDerPanelInfoValueMode();

            foreach (AdvancedViewComposite TargetActiveView in _activeView)
            {
                foreach (DataSource view_ds in TargetActiveView.DataSources)
                {
                    // Only base data sources are transcoded, because derived IDs share the base's
                    // input channels.
                    if (view_ds.ID == DataSource.ExtractBaseID(view_ds.ID))
                    {//	Это базовый DS
                        TranscodeInfoValues(TargetActiveView, view_ds, complexInfoMode);
                    }
                }
            }
        }

        /// <summary>
        /// For one base data source, this fills each displayed emitter view channel from its input
        /// channel. IND and REF channels take the worst value over their contributing inputs under
        /// a comparison that depends on the mode. STB channels copy magnitudes. In the summing
        /// modes, the collected channels are corrected by the average magnitude at the end.
        /// </summary>
        void TranscodeInfoValues(AdvancedViewComposite TargetActiveView, DataSource view_ds, DerivationPanelInfoValueMode complexInfoMode)
        {
            if (DebugTranscodeIV) AppTrace.Instance.WriteLine($"     TranscodeInfoValues");
            Transcoder TN = view_ds.Trans;
            if (TN == null)
            {
                // A data source without a transcoder gets no view values, and its view channels
                // keep whatever they held.
                return;
            }

            InputCompositeChannel ivChannel_AA = null;
            // An index of -1 means the transcoder has no such common input, so the matching
            // channel stays null and is skipped during REF aggregation.
            if (TN.InputDataAAIndex != -1)
            {
                ivChannel_AA = Input.GetChannelByDataIndex(TN.InputDataAAIndex, view_ds.ID) as InputCompositeChannel;
            }
            InputCompositeChannel ivChannel_A1 = null;
            if (TN.InputDataA1Index != -1)
            {
                ivChannel_A1 = Input.GetChannelByDataIndex(TN.InputDataA1Index, view_ds.ID) as InputCompositeChannel;
            }
            InputCompositeChannel ivChannel_A2 = null;
            if (TN.InputDataA2Index != -1)
            {
                ivChannel_A2 = Input.GetChannelByDataIndex(TN.InputDataA2Index, view_ds.ID) as InputCompositeChannel;
            }

            // The slot follows the current mode, so transcoding during input reads and writes
            // input-mode values, and browse mode uses browse values.
            ChannelInfoValueType cit = GetChannelInfoValueType();

            // These accumulate only in the summing modes and are turned into an average after the
            // loop.
            double totalAbsLowFrequency = 0;
            int totalAbsLowFrequencyCI = 0;
            List<ViewCompositeChannel> lfcc = null;
            // jj indexes both the view's channel list and TN.tvd, so the transcoder entries are
            // expected to line up with the view's channels one for one.
            for (int jj = 0; jj < TargetActiveView.Channels.Count; jj++)
            {
                var vcc = (ViewCompositeChannel)TargetActiveView.Channels[jj];

                if (vcc.Display != 0)
                {
                    // View channels belonging to other data sources are left for their own call.
                    if (vcc.DataSourceID != view_ds.ID)
                        continue;

                    UTID chanculc = UIDDefaultsEx.GetType(vcc.UID);

                    // Only emitter-type channels get values. Other displayed types are skipped
                    // without their display mode being reset.
                    if (UIDDefaultsEx.IsEmitter(chanculc))
                    {
                        string baseViewDSID = DataSource.ExtractBaseID(view_ds.ID);
                        // The real channel is looked up by UID in the base source, since derived
                        // IDs share the base's input channels.
                        var realChannel = Input.GetChannel(vcc.UID, baseViewDSID);
                        if (realChannel != null)
                        {
                            if (realChannel.InfoValues != null)
                            {
                                // The validity result is only traced; it does not change what is
                                // computed.
                                bool infoValueValid = vcc.ValidateInfoValue();
                                if (DebugTranscodeIV) AppTrace.Instance.WriteLine($"     TranscodeInfoValues {vcc.UID.GetUIDString()} valid {infoValueValid}");
                                // The display mode is cleared before any early continue, so a
                                // skipped channel ends up showing no info value.
                                vcc.InfoDisplayMode = InfoValueDisplayMode.None;

                                // IND and REF channels are combined from several input channels
                                // into one worst-case value. STB channels copy their magnitude
                                // straight through.
                                if (chanculc == UTID.IND || chanculc == UTID.REF)
                                {
                                    if ((complexInfoMode & (DerivationPanelInfoValueMode.LOW_FREQUENCY_CURRENT)) > 0)
                                    {
                                        // In LOW_FREQUENCY_CURRENT mode, a source channel with no
                                        // impedance mode skips the view channel. Its stored values
                                        // are left untouched, but its display mode has already
                                        // been set to None.
                                        if (realChannel.ImpedanceInfoMode == ChannelImpedanceInfoMode.NONE)
                                        {
                                            // The view channel copies the NONE impedance mode
                                            // before it is skipped.
                                            vcc.ImpedanceInfoMode = ChannelImpedanceInfoMode.NONE;
                                            continue;
                                        }
                                    }
                                    else if ((complexInfoMode & (DerivationPanelInfoValueMode.HIGH_FREQUENCY_CURRENT | DerivationPanelInfoValueMode.PATIENT_EARTH_RESISTANCE | DerivationPanelInfoValueMode.PULSE | DerivationPanelInfoValueMode.IMPEDANCE)) > 0)
                                    {
                                        // For the high-frequency, earth, pulse and impedance
                                        // modes, absolute values are summed. The average is later
                                        // applied to every collected channel through CorrectValue.
                                        totalAbsLowFrequency += Math.Abs(realChannel.InfoValues.GetValue(cit));
                                        totalAbsLowFrequencyCI++;
                                        if (lfcc == null)
                                        {
                                            lfcc = new List<ViewCompositeChannel>();
                                        }
                                        lfcc.Add(vcc);
                                    }

                                    // aggrAbsIV collects the primary value and aggrAbsIVSI the
                                    // secondary one. The secondary stays 0 in BIPOLAR mode. Mode
                                    // precedence here is LOW_FREQUENCY_CURRENT first, then
                                    // BIPOLAR, then everything else.
                                    double aggrAbsIV = 0;
                                    double aggrAbsIVSI = 0;
                                    Func<double, double, double> CompareInfoValues = null;
                                    if ((complexInfoMode & DerivationPanelInfoValueMode.LOW_FREQUENCY_CURRENT) > 0)
                                    {
                                        aggrAbsIV = realChannel.InfoValues.GetValue(cit);
                                        aggrAbsIVSI = realChannel.InfoValues.GetValue(cit | ChannelInfoValueType.SecondaryValue);
                                        if (DebugTranscodeIV) AppTrace.Instance.WriteLine($"     GetValue = {aggrAbsIV} BI={vcc.ImpedanceInfoMode}");
                                        // In LF mode values keep their sign. A larger y replaces x
                                        // only when x is already positive, so a zero or negative
                                        // value holds.
                                        CompareInfoValues = (x, y) =>
                                        {
                                            // For example, x = 5 and y = 8 return 8, while x = -3
                                            // or x = 0 with y = 8 keep x, so a non-positive
                                            // starting value is never replaced.
                                            if (x > 0)
                                            {
                                                if (y > x)
                                                {
                                                    return y;
                                                }
                                            }
                                            return x;
                                        };
                                    }
                                    else if ((complexInfoMode & DerivationPanelInfoValueMode.BIPOLAR) > 0)
                                    {
                                        // The starting value is made absolute here, while the
                                        // lambda makes each new value absolute. For example, x = 4
                                        // and y = -7 return 7.
                                        aggrAbsIV = Math.Abs(realChannel.InfoValues.GetValue(cit));
                                        // The other modes compare magnitudes and keep the largest
                                        // absolute value seen.
                                        CompareInfoValues = (x, y) =>
                                        {
                                            y = Math.Abs(y);
                                            if (y > x)
                                            {
                                                return y;
                                            }
                                            return x;
                                        };
                                    }
                                    else
                                    {
                                        // Both slots start as magnitudes, but only the primary one
                                        // is combined with further inputs below; the secondary
                                        // stays the source channel's magnitude.
                                        aggrAbsIV = Math.Abs(realChannel.InfoValues.GetValue(cit));
                                        aggrAbsIVSI = Math.Abs(realChannel.InfoValues.GetValue(cit | ChannelInfoValueType.SecondaryValue));
                                        CompareInfoValues = (x, y) =>
                                        {
                                            y = Math.Abs(y);
                                            if (y > x)
                                            {
                                                return y;
                                            }
                                            return x;
                                        };
                                    }

                                    // The joint type decides which additional input channels are
                                    // folded into aggrAbsIV before the common reference inputs are
                                    // considered.
                                    switch (vcc.JointType)
                                    {
                                        case LeadJointType.ByPointFromSource:
                                            {
                                                // A point-from-source lead also considers its second
                                                // input channel, and only when the first already has
                                                // a positive value.
                                                if (aggrAbsIV > 0 && TN.tvd[jj].InputDataIndex2 != -1)
                                                {
                                                    // The second input channel is looked up within this
                                                    // view data source by its data index.
                                                    CompositeChannel channel2 = Input.GetChannelByDataIndex(TN.tvd[jj].InputDataIndex2, view_ds.ID);
                                                    if (channel2 != null && channel2.InfoValues != null)
                                                    {
                                                        aggrAbsIV = CompareInfoValues(aggrAbsIV, channel2.InfoValues.GetValue(cit));
                                                    }
                                                }
                                            }
                                            break;
                                        case LeadJointType.ReferentialType:
                                            {//	Несколько каналов должны иметь INFO
                                                if (chanculc == UTID.REF)
                                                {
                                                    // References to M1–M4 check every input channel that
                                                    // has a nonzero weight in this lead's row of the
                                                    // derivation matrix. For a non-simple matrix, the
                                                    // row starts at OwnIndexLineOffset.
                                                    if (vcc.REF_UID == UID.M1 || vcc.REF_UID == UID.M2 || vcc.REF_UID == UID.M3 || vcc.REF_UID == UID.M4)
                                                    {
                                                        // The matrix index is checked against the
                                                        // transcoder's matrix array, and an out-of-range
                                                        // index skips the reference aggregation without
                                                        // error.
                                                        int derive_matrixIndex = view_ds.Trans.tvd[jj].MatrixIndex;
                                                        if (derive_matrixIndex >= 0 && derive_matrixIndex < TN.m_data.Length)
                                                        {
                                                            var jim = TN.m_data[derive_matrixIndex];
                                                            int[] avIndex = jim.AvIndex;
                                                            // A null index table leaves aggrAbsIV as the source
                                                            // channel's value alone.
                                                            if (avIndex != null)
                                                            {
                                                                int[] weight_E = TN.m_data[derive_matrixIndex].Matrix_Link.w;

                                                                int dividerOfWeights = 0;
                                                                if (!TN.m_data[derive_matrixIndex].Matrix_Link.Simple)
                                                                {
                                                                    dividerOfWeights = TN.tvd[jj].OwnIndexLineOffset;
                                                                }
                                                                // Folding goes through a temporary and is written
                                                                // back once after the loop.
                                                                double bAggrAbsIV = aggrAbsIV;
                                                                // avIndex is read by input channel position, so it
                                                                // must have at least Input.Channels.Count entries.
                                                                // Negative entries are skipped.
                                                                for (int ii = 0; ii < Input.Channels.Count; ii++)
                                                                {
                                                                    if (avIndex[ii] >= 0)
                                                                    {
                                                                        if (weight_E[dividerOfWeights + avIndex[ii]] != 0)
                                                                        {
                                                                            // The channel is fetched by its position in
                                                                            // Input.Channels, matching the index used in
                                                                            // avIndex.
                                                                            CompositeChannel refChan1 = Input.GetChannelByIndex(ii);
                                                                            if (refChan1 != null)
                                                                            {
                                                                                if (refChan1.InfoValues != null)
                                                                                {
                                                                                    bAggrAbsIV = CompareInfoValues(bAggrAbsIV, refChan1.InfoValues.GetValue(cit));
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                }
                                                                aggrAbsIV = bAggrAbsIV;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        // A split lead adds no other inputs; only the common
                                        // reference inputs below can still change a REF value.
                                        case LeadJointType.Split:
                                            break;

                                        default:
                                            break;
                                    }

                                    // REF channels also take in the common reference inputs (AA,
                                    // A1, A2) that the transcoder says this lead uses. In LF mode
                                    // they also take the info channel's secondary value for the
                                    // channel's device.
                                    if (aggrAbsIV >= 0 && chanculc == UTID.REF)
                                    {
                                        // Each common input is considered only when its
                                        // involvement factor for this lead is nonzero and the
                                        // channel was resolved at the start.
                                        if (TN.tvd[jj].AAInvolveFactor != 0 && ivChannel_AA != null)
                                        {
                                            if (ivChannel_AA.InfoValues != null)
                                            {
                                                aggrAbsIV = CompareInfoValues(aggrAbsIV, ivChannel_AA.InfoValues.GetValue(cit));
                                            }
                                        }
                                        if (TN.tvd[jj].A1InvolveFactor != 0 && ivChannel_A1 != null)
                                        {
                                            if (ivChannel_A1.InfoValues != null)
                                            {
                                                aggrAbsIV = CompareInfoValues(aggrAbsIV, ivChannel_A1.InfoValues.GetValue(cit));
                                            }
                                        }
                                        if (TN.tvd[jj].A2InvolveFactor != 0 && ivChannel_A2 != null)
                                        {
                                            if (ivChannel_A2.InfoValues != null)
                                            {
                                                aggrAbsIV = CompareInfoValues(aggrAbsIV, ivChannel_A2.InfoValues.GetValue(cit));
                                            }
                                        }

                                        if ((complexInfoMode & DerivationPanelInfoValueMode.LOW_FREQUENCY_CURRENT) > 0 && realChannel != null && realChannel.DeviceIndex != -1)
                                        {
                                            // The per-device info channel is located through the
                                            // source channel's DeviceIndex.
                                            InputCompositeChannel infChannel = Input.GetChannel(UID.INFO_VALUE_CHANNEL_ID, realChannel.DeviceIndex);
                                            if (infChannel != null)
                                            {
                                                if (infChannel.InfoValues != null)
                                                {
                                                    var spcit = cit | ChannelInfoValueType.SecondaryValue;

                                                    // Only a valid secondary value is folded in, so an
                                                    // unset slot cannot change the result.
                                                    if (infChannel.InfoValues.IsValueValid(spcit))
                                                    {
                                                        double scannedSatourationValue = infChannel.InfoValues.GetValue(spcit);
                                                        aggrAbsIV = CompareInfoValues(aggrAbsIV, scannedSatourationValue);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // In BIPOLAR mode only the primary value is written. In the
                                    // other modes the secondary value is written too, holding the
                                    // magnitude from the source channel.
                                    if ((complexInfoMode & DerivationPanelInfoValueMode.BIPOLAR) > 0)
                                    {
                                        // The secondary slot is not written here, so it keeps
                                        // whatever the reset or an earlier transcode left there.
                                        vcc.InfoValues.SetValue(cit, aggrAbsIV);
                                    }
                                    else
                                    {
                                        vcc.InfoValues.SetValue(cit, aggrAbsIV);
                                        vcc.InfoValues.SetValue(cit | ChannelInfoValueType.SecondaryValue, aggrAbsIVSI);
                                    }
                                    // The view channel copies the source's impedance mode so that
                                    // display code can tell split values from united ones.
                                    vcc.ImpedanceInfoMode = realChannel.ImpedanceInfoMode;
                                    // Undetermined replaces the None set earlier, marking the
                                    // channel as holding a freshly computed value.
                                    vcc.InfoDisplayMode = InfoValueDisplayMode.Undetermined;
                                    if (DebugTranscodeIV) AppTrace.Instance.WriteLine($"     {vcc.UID.GetUIDString()} CalculatedIV = {aggrAbsIV} DIM.{InfoValueDisplayMode.Undetermined}");
                                }
                                else if (chanculc == UTID.STB)
                                {
                                    // Without the SATURATION bit, an STB channel keeps display
                                    // mode None and its stored values are left unchanged.
                                    if ((complexInfoMode & DerivationPanelInfoValueMode.SATURATION) > 0 && realChannel.InfoValues != null)
                                    {
                                        double rscanVal = realChannel.InfoValues.GetValue(cit);
                                        // Both the primary and secondary values are stored as
                                        // magnitudes, with no aggregation over other inputs.
                                        vcc.InfoValues.SetValue(cit, Math.Abs(rscanVal));
                                        var SI_Cit = cit | ChannelInfoValueType.SecondaryValue;
                                        double siscanVal = realChannel.InfoValues.GetValue(SI_Cit);
                                        vcc.InfoValues.SetValue(SI_Cit, Math.Abs(siscanVal));
                                        vcc.InfoDisplayMode = InfoValueDisplayMode.Undetermined;
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // Channels are collected only in the summing modes, so the average divides by their
            // count. A zero count or a zero average leaves values unchanged.
            if (totalAbsLowFrequencyCI != 0)
            {
                // The average can only be taken after the loop, once every collected channel has
                // been seen. For example, magnitudes 2, 4 and 6 sum to 12, and 12 / 3 = 4 is
                // passed to CorrectValue for each of the three channels.
                double averageDCSum = (totalAbsLowFrequency / totalAbsLowFrequencyCI);
                if (lfcc != null)
                    foreach (ViewCompositeChannel ch in lfcc)
                    {
                        if (averageDCSum != 0)
                            ch.InfoValues.CorrectValue(cit, averageDCSum);
                    }
            }
        }    
    }
}
