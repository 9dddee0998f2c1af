/*
 * Holds what is known of a channelled device as public fields that discovery code or XML
 * deserialization fills, and answers driver and UI queries from them. List getters hand out
 * copies, so callers cannot change the offered contacts, frequencies or gains through them. An
 * empty list stands for a device nothing is known of: frequency checks then pass the request
 * through and the contact list comes back null. PopulateEmitterFactory turns the contacts into
 * emitter descriptions. It takes rate and referent mode from the factory, and sample format and
 * filters from the Interface_ getters, which give one resource-wide value whatever the uid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A device resource with input channels: the contacts it offers, the sampling frequencies,
    /// gains and referent modes it supports, and the state the device last reported. A resource
    /// read from a recording knows only what the recording tells of it.
    /// </summary>
    [Serializable]
    public class Resource_MultiChannel : Resource_Base, IHardwareResource
    {
        /// <summary>Contacts the device offers.</summary>
        public List<UID> SupportedUIDs = new List<UID>();

        /// <summary>Sampling frequencies the device offers (Hz), ascending.</summary>
        public List<double> SamplingFrequencies = new List<double>();

        /// <summary>Hardware gains (units per sample) the device offers.</summary>
        public List<double> HardGainUnitsPerSample = new List<double>();

        /// <summary>Referent modes the device offers.</summary>
        public List<ReferentOperationMode> ReferentOperationModes = new List<ReferentOperationMode>();

        /// <summary>
        /// Sample format every channel gets, since the Interface_ getters return these whatever uid
        /// is asked for.
        /// </summary>
        public int BitsPerSample = 24;
        public int BytesPerSample = 4;
        public float UnitsPerSample = 1f;
        public double HighHardwareFilter;
        public double LowHardwareFilter;
        public double NotchHardwareFilter;
        public int BioMode;

        public AppearanceResource Appearance;
        /// <summary>
        /// Starts at ALL_DEFAULT, the code MatchProfileCode accepts from any resource.
        /// </summary>
        public CommutationProfileCode ProfileCode = CommutationProfileCode.ALL_DEFAULT;
        public AuxiliarySupportHardware AuxiliarySupport;
        public StimulatorSupportModes StimulationSupport;
        public TestSignalSupportMode TestSignalSupport;

        public bool IsDummy;
        public bool IsAccelerometerPossible;
        public bool IsImpedanceThresholdSupported;
        public bool IsGainsSupported;
        public bool IsShortingSupported;
        public bool IsImpedanceAlternateProbingSupported;
        public bool IsDataCompressionSupported;
        public bool PolyToEEGSupported;
        public bool ImpedanceTestSupported;
        public bool AutomaticReferentSupported;
        public bool ROMSupported;
        public bool CalibrationFileSupported;
        public bool StorageSupported;

        /// <summary>
        /// The fields marked XmlIgnore are run-time state kept out of XML; a resource read back
        /// gets a fresh factory and data buffer from these initializers and default values for the
        /// rest.
        /// </summary>
        [XmlIgnore]
        public EmitterDescriptionFactory EmitterFactory = new EmitterDescriptionFactory();
        [XmlIgnore]
        public ImpedanceElementArray ImpedanceArray;
        [XmlIgnore]
        public ImpedanceRestrictionCode ImpedanceRestrictions;
        [XmlIgnore]
        public DCValueArray DCArray;
        [XmlIgnore]
        public InputDataBuffer DataBuffer = new InputDataBuffer();
        [XmlIgnore]
        public DeviceKeyboard Keyboard;
        [XmlIgnore]
        public InputDataType DataType;
        [XmlIgnore]
        public int InputHardwareChannelCountExternal;
        [XmlIgnore]
        public int FrontLedThesholdValue;
        [XmlIgnore]
        public int FrontLedRequestThesholdValue;
        [XmlIgnore]
        public int EdgeLedState;
        [XmlIgnore]
        public int StandByTimeOutMinutes = -1;
        [XmlIgnore]
        public PowerSupplyMode OldPowerMode;
        [XmlIgnore]
        public int BatteryStatusLowChangeTickCount;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to read a resource back.
        /// </summary>
        public Resource_MultiChannel()
        {
        }

        public Resource_MultiChannel(VendorID Vendor, int Version, string SerialNumber)
            : base(Vendor, Version, SerialNumber)
        {
        }

        /// <summary>
        /// Counts the offered contacts, so a device nothing is known of reports zero channels.
        /// </summary>
        public int GetNominalChannelCount()
        {
            return SupportedUIDs.Count;
        }

        public AppearanceResource GetAppearance()
        {
            return Appearance;
        }

        public CommutationProfileCode GetCommutationProfileCode()
        {
            return ProfileCode;
        }

        /// <summary>A profile made for any box fits; otherwise the codes must agree.</summary>
        public bool MatchProfileCode(CommutationProfileCode Code)
        {
            // The test is one-sided: a resource holding ALL_DEFAULT still rejects the code of a
            // specific box, while ALL_DEFAULT or Undefined passed in matches any resource.
            return Code == CommutationProfileCode.ALL_DEFAULT || Code == CommutationProfileCode.Undefined || Code == ProfileCode;
        }

        public bool IsPolyToEEGSupported()
        {
            return PolyToEEGSupported;
        }

        public bool IsImpedanceTestSupported()
        {
            return ImpedanceTestSupported;
        }

        public bool IsAutomaticReferentSupported()
        {
            return AutomaticReferentSupported;
        }

        public bool IsROMSupported()
        {
            return ROMSupported;
        }

        public bool IsCalibrationFileSupported()
        {
            return CalibrationFileSupported;
        }

        /// <summary>
        /// Overrides the base answer of false with the StorageSupported field.
        /// </summary>
        public override bool IsStorageSupported()
        {
            return StorageSupported;
        }

        public AuxiliarySupportHardware GetAuxiliarySupportHardwareCodes()
        {
            return AuxiliarySupport;
        }

        public StimulatorSupportModes GetStimulationSupportModes()
        {
            return StimulationSupport;
        }

        public TestSignalSupportMode GetTestSignalSupportMode()
        {
            return TestSignalSupport;
        }

        /// <summary>
        /// The referent modes offered; Interactive tells whether the user picks the referents
        /// (free referents are among the modes).
        /// </summary>
        public List<ReferentOperationMode> GetSupportedReferentOperationModeListEx(bool IncludeDefault, out bool Interactive)
        {
            // Interactive is set first so that the empty case, which returns null rather than an
            // empty list, also leaves it false.
            Interactive = false;
            if (ReferentOperationModes.Count == 0)
            {
                return null;
            }
            List<ReferentOperationMode> result = new List<ReferentOperationMode>(ReferentOperationModes);
            // Interactive follows from the count alone: two or more modes give true, a single mode
            // gives false. The list is a copy, so callers may edit it.
            Interactive = result.Count > 1;
            return result;
        }

        public List<double> GetSamplingFrequencyList(ProtocolClassID ProtocolClass, bool Extended, bool TestMode)
        {
            // Returns a fresh copy of SamplingFrequencies for any protocol class and flags, so
            // changes by the caller stay local.
            return new List<double>(SamplingFrequencies);
        }

        /// <summary>
        /// The offered frequency that stands for the requested one: the requested one itself when
        /// offered (or when nothing is known of the device), else the nearest offered.
        /// </summary>
        public double ValidateSamplingFrequency(double Frequency, ProtocolClassID ProtocolClass, SamplingFrequencyMode Mode, bool TestMode)
        {
            // Contains compares doubles exactly, so a request of 499.9 against an offered 500
            // falls to the nearest search below.
            if (SamplingFrequencies.Count == 0 || SamplingFrequencies.Contains(Frequency))
            {
                return Frequency;
            }
            // Example: offered 250, 500 and 1000 with a request of 600 give distances 350, 100 and
            // 400, so 500 is returned. OrderBy is stable, so on a tie such as 750 the earlier
            // entry, 500, wins.
            return SamplingFrequencies.OrderBy(f => Math.Abs(f - Frequency)).First();
        }

        public List<double> GetHardGainUnitsPerSampleList()
        {
            return new List<double>(HardGainUnitsPerSample);
        }

        /// <summary>The contacts offered; null when nothing is known of the device (no limit).</summary>
        public List<UID> GetSupportedUIDList(InputDataType DataType)
        {
            // Empty gives null, read by callers as no limit; IsSupported still answers false for
            // every uid in that case.
            return SupportedUIDs.Count == 0 ? null : new List<UID>(SupportedUIDs);
        }

        public bool IsSupported(UID uid)
        {
            return SupportedUIDs.Contains(uid);
        }

        public bool IsSupported(UID uid, InputDataType DataType)
        {
            return SupportedUIDs.Contains(uid);
        }

        public bool IsUIDSupported(UID? uid, InputDataType DataType)
        {
            // A null uid answers false without touching the list.
            return uid.HasValue && IsSupported(uid.Value, DataType);
        }

        /// <summary>The contact a logical UID is wired to on this device: the same one here.</summary>
        public UID GetRemappedUID(UID uid)
        {
            return uid;
        }

        public bool SupportsElectrodeConfiguration(ElectrodeConfiguration ViewConfig, ElectrodeConfiguration InputConfig)
        {
            // A zero ViewConfig accepts any input configuration; any other value must equal
            // InputConfig exactly.
            return ViewConfig == 0 || ViewConfig == InputConfig;
        }

        public CommutationElectrodeSystem ValidateElectrodeSystem(CommutationElectrodeSystem System)
        {
            return System;
        }

        /// <summary>
        /// One emitter a contact the device offers, in the device's frame order, with the
        /// factory's rate and referent mode and the resource's sample format and filters.
        /// </summary>
        public void PopulateEmitterFactory(bool Clear, InputDataType DataType)
        {
            // Without Clear the new emitters are appended after those the factory already holds,
            // so two calls without it give each contact twice.
            if (Clear)
            {
                EmitterFactory.ClearEmitters();
            }
            this.DataType = DataType;
            // The loop index i, the contact's position in SupportedUIDs, is passed to each
            // EmitterDescription together with DeviceIndex.
            for (int i = 0; i < SupportedUIDs.Count; i++)
            {
                UID uid = SupportedUIDs[i];
                // The rate is read from the factory, so its SamplingFrequency must be set before
                // this call; it also drives the filters and the filter set index.
                double frequency = EmitterFactory.SamplingFrequency;
                EmitterFactory.Add(new EmitterDescription(uid, i, DeviceIndex)
                {
                    SamplingFrequency = frequency,
                    BytesPerSample = Interface_GetBytesPerSample(uid),
                    BitsPerSample = Interface_GetBitsPerSample(uid),
                    UnitsPerSample = Interface_GetUnitsPerSample(uid),
                    HardLowPass = Interface_GetLowHardwareFilter(uid, frequency),
                    HardHighPass = Interface_GetHighHardwareFilter(uid, frequency),
                    HardNotch = Interface_GetNotchHardwareFilter(uid, frequency),
                    FilterSetIndex = Interface_GetFilterSetIndex_(uid, frequency),
                    Align = GetGenericAlign(uid),
                    RefMode = EmitterFactory.RefMode,
                });
            }
        }

        public void ResetImpedanceRestrictions()
        {
            // Clears every restriction flag at once.
            ImpedanceRestrictions = ImpedanceRestrictionCode.None;
        }

        public void ClearPowerModes()
        {
            // Resets the previous mode too, so PowerMode and OldPowerMode agree again at Disabled.
            PowerMode = PowerSupplyMode.Disabled;
            OldPowerMode = PowerSupplyMode.Disabled;
        }

        public int Interface_GetBitsPerSample(UID uid)
        {
            return BitsPerSample;
        }

        public int Interface_GetBytesPerSample(UID uid)
        {
            return BytesPerSample;
        }

        public float Interface_GetUnitsPerSample(UID? uid)
        {
            return UnitsPerSample;
        }

        public int Interface_GetFilterSetIndex_(UID uid, double SamplingFrequency)
        {
            // Example: frequencies 250, 500 and 1000 with a rate of 500 give index 1; a rate not
            // in the list makes IndexOf return -1, which Max raises to 0.
            return Math.Max(0, SamplingFrequencies.IndexOf(SamplingFrequency));
        }

        public double Interface_GetHighHardwareFilter(UID uid, double SamplingFrequency)
        {
            return HighHardwareFilter;
        }

        public double Interface_GetLowHardwareFilter(UID uid, double SamplingFrequency)
        {
            // Zero means no stored low-pass, so a quarter of the rate is used: 1000 Hz gives 250
            // Hz.
            return LowHardwareFilter != 0 ? LowHardwareFilter : SamplingFrequency / 4;
        }

        public double Interface_GetNotchHardwareFilter(UID uid, double SamplingFrequency)
        {
            return NotchHardwareFilter;
        }

        public int GetGenericAlign(UID uid)
        {
            // Every contact gets GenericAlign.None.
            return (int)GenericAlign.None;
        }

        public int GetBioMode()
        {
            return BioMode;
        }

        /// <summary>The uid's standard name; the alternates the UID table holds (signal, impedance, ...) by the name type.</summary>
        public string GetDefaultUIDName(UID uid, UIDNameType NameType)
        {
            // Name types from Signal to Appearance pass their own number to the UID table; any
            // other type passes 0, the standard name.
            return UIDDefaultsEx.GetDefaultUIDName(uid, NameType >= UIDNameType.Signal && NameType <= UIDNameType.Appearance ? (int)NameType : 0);
        }

        public string GetDeviceUIDName(UID uid, UIDNameType NameType)
        {
            // Uses the UID's enum text, so the device name does not depend on NameType.
            return uid.ToString();
        }

        public EmitterDescriptionFactory GetEmitterFactory()
        {
            return EmitterFactory;
        }
    }
}
