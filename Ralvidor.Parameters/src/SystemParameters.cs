/*
 * Holds application-wide settings that XmlSerializer saves and loads; XmlElement and XmlAttribute
 * attributes give many fields short names. Several enum fields are marked XmlIgnore and are stored
 * instead through int or uint proxy properties, so they are written as plain numbers. The
 * IParametersBase Validate repairs out-of-range selections and counts and creates any nested
 * parameter objects that are missing. Clone makes a memberwise copy and then deep-copies six
 * nested objects. Helper methods turn the raw fields into working values: channel volumes from the
 * balance flags, filter option masks from the notch mode, and grid-snap sample counts from the
 * sampling frequency.
 */
namespace Ralvidor.Parameters
{
    using Ralvidor.CommonData;
    using Ralvidor.CommonData.Composite;
    using Ralvidor.Essentials;
    using Ralvidor.Essentials.Filtering;
    using Ralvidor.Hardware;
    using System;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [Serializable]
    public class SystemParameters : IParametersBase, ICloneable
    {
        [XmlElement(ElementName="SDI")]
        public bool SingleDocumentInputModule = true;
        [XmlElement(ElementName="FormsMax")]
        public int FormsMaxCount = 4;
        [XmlElement(ElementName="DockMode")]
        public DockModes DockMode;
        [XmlElement(ElementName="StoreDockLayout")]
        public bool StoreDockLayoutEnabled = true;
        [XmlElement(ElementName="StoreFullScreen")]
        public bool StoreFullScreenEnabled = true;
        [XmlElement(ElementName="WeightedMatrixName")]
        public string WeightedMatrixCompactFileName = "";
        [XmlElement(ElementName="ResetView")]
        public int ResetOnLoadView = 1;
        [XmlElement(ElementName="ResetZoom")]
        public int ResetOnLoadZoom = 1;
        [XmlElement(ElementName="ResetMarkers")]
        public int ResetOnLoadMarkers = 1;
        [XmlIgnore]
        public VerticalScaleInteractionMode VertScaleInterface = VerticalScaleInteractionMode.Wheel;
        [XmlElement(ElementName="ScreenSaver")]
        public bool ScreenSaverEnabled;
        [XmlElement(ElementName="ITRefCritical")]
        public int ReferentImpedanceCriticalValue = 30;
        [XmlElement(ElementName="ITRefCriticalWarning")]
        public bool ReferentImpedanceCriticalWarningEnabled;
        /// <summary>
        /// Saved as an int through _ImpedanceElectrodeNameMode. Unlike the other proxied enums,
        /// Validate does not check this value.
        /// </summary>
        [XmlIgnore]
        public ElectrodeNameMode ImpedanceElectrodeNameMode = ElectrodeNameMode.SingleLoadedStimuli;
        [XmlElement(ElementName="ShowImpValues")]
        public bool ShowImpValues;
        /// <summary>
        /// It has no XmlElement attribute, so XmlSerializer uses the field name as the element
        /// name. Clone deep-copies it.
        /// </summary>
        public DeviceDescriptionDepository DevDescDepository;
        [XmlElement(ElementName="SyncChannelsEnabled")]
        public bool SyncChannelsEnabled = true;
        public int CalibrationMode = 1;
        public bool CheckStopDateTime = true;
        [XmlElement(ElementName="SmartStandBy")]
        public int SmartDeviceStandByTimeOutMinutes;
        [XmlElement(ElementName="ImpRecord")]
        public bool ImpedanceRecordingEnabled;
        [XmlElement(ElementName="SmartAIRMBit")]
        public int SmartAIRMBitOverride;
        [XmlElement(ElementName="CounterDebug")]
        public int CounterDebugMode;
        [XmlElement(ElementName="MirrorRecord")]
        public bool RecordMirroringEnabled = true;
        [XmlElement(ElementName="RestoreSynchronization")]
        public int RestoreSynchronizationEnabled = 1;
        [XmlAttribute(AttributeName="BatteryPercent")]
        public bool ShowBatteryPercents;
        [XmlElement(ElementName="TestBuild")]
        public bool TestBuild;
        [XmlElement(ElementName="Reanimate")]
        public bool ReanimateInputEnabled = true;
        [XmlAttribute(AttributeName="InstantLabels")]
        public bool LabelInstantPlacementEnabled;
        [XmlAttribute(AttributeName="ExamCount")]
        public int ExaminationsCount = 1;
        [XmlAttribute(AttributeName="ErrorTickAmends")]
        public bool InvolveTickMissAmends;
        [XmlAttribute(AttributeName="ErrorBeep")]
        public bool InputErrorBeepEnabled;
        [XmlAttribute(AttributeName="ErrorDataLevel")]
        public bool InvolveDataErrorLevel = true;
        /// <summary>
        /// Proxy that stores FIRFilteringChannelTypeSet as the uint attribute Channels. Both
        /// accessors cast the same field, so the two members always agree.
        /// </summary>
        [XmlAttribute(AttributeName="Channels")]
        public uint _FIRFilteringChannelTypeSet
        {
            get
            {
                return (uint) this.FIRFilteringChannelTypeSet;
            }
            set
            {
                this.FIRFilteringChannelTypeSet = (UTID) value;
            }
        }
        /// <summary>
        /// Defaults to UTID.ECG and is only persisted through the Channels proxy above.
        /// </summary>
        [XmlIgnore]
        public UTID FIRFilteringChannelTypeSet = UTID.ECG;
        [XmlElement(ElementName="Paralleling")]
        public bool ProcessMultiThreadingEnabled = true;
        [XmlElement(ElementName="Volume_Locked")]
        public bool AudioStimDevBallanceLocked;
        [XmlElement(ElementName="Volume_Reversed")]
        public bool AudioStimDevBallanceReversed;
        [XmlElement(ElementName="Phono_Reversed")]
        public bool PhonoChannelsReversed;
        [XmlElement(ElementName="Volume_Left")]
        public int AudioStimDevVolume_Left = 0x0000FFFF;
        [XmlElement(ElementName="Volume_Right")]
        public int AudioStimDevVolume_Right = 0x0000FFFF;
        [XmlElement(ElementName="PhotoStimProg")]
        public string FlashStimProgCompactFileName;
        [XmlElement(ElementName="PhonoStimProg")]
        public string AudioStimProgCompactFileName;
        /// <summary>
        /// Validate restores 60 when this value is 0 or negative.
        /// </summary>
        [XmlElement(ElementName="StimFreqMax")]
        public int FlashStimulationFrequencyMax = 60;
        [XmlElement(ElementName="PlugInInput")]
        public string PlugInCompactFileName_Input;
        [XmlElement(ElementName="PlugInOther")]
        public string PlugInCompactFileName_Other;
        /// <summary>
        /// Marked XmlIgnore and has no proxy, so it is not saved and returns to its default after a
        /// load.
        /// </summary>
        [XmlIgnore]
        public CommutationProfileCode CommnutationProfileCodeOverride;
        [XmlElement(ElementName="ScenarioProg")]
        public string ScenarioProgCompactFileName;
        [XmlElement(ElementName="CommandLineProcess")]
        public string CommandLineProcessEx;
        [XmlElement(ElementName="CommandLineInput")]
        public string CommandLineInputEx;
        [XmlElement(ElementName="ERPConfigured")]
        public bool ERPConfigured;
        [XmlElement(ElementName="ErpEnabled")]
        public bool ErpEnabled = true;
        [XmlElement(ElementName="ERP2WinEEGOffset")]
        public float ERP2WinEEGOffset;
        [XmlElement(ElementName="WinEEGExportCompability")]
        public bool WinEEGExportCompability;
        [XmlElement(ElementName="TransferArtifacts")]
        public bool TransferArtifacts;
        [XmlElement(ElementName="TransferMode")]
        public LSLDataTransferMode LSLTransferMode;
        [XmlElement(ElementName="MontageShowAllChannels")]
        public bool MontageShowAllChannels;
        [XmlElement(ElementName="PairsShowAllChannels")]
        public bool PairsShowAllChannels;
        [XmlElement(ElementName="BrainMasterDevicePassKey")]
        public string BrainMasterDevicePassKey;
        [XmlElement(ElementName="BrainMasterSerialNumber")]
        public string BrainMasterSerialNumber;
        [XmlElement(ElementName="LslInletName")]
        public string LslInletName = "RalvidorInlet";
        [XmlElement(ElementName="LslInletEnabled")]
        public bool LslInletEnabled;
        [XmlElement(ElementName="LslInletCorrection")]
        public bool LslInletCorrection = true;
        [XmlElement(ElementName="LslProcessingDelay")]
        public int LslProcessingDelay = 10;
        [XmlElement(ElementName="FrameQueue")]
        public bool FrameDelayedQueueEnabled;
        [XmlElement(ElementName="SmartCompatibleHeader")]
        public bool SmartCompatibleHeader;
        /// <summary>
        /// Private, so XmlSerializer neither writes nor reads it. It is true by default and is read
        /// only by IsSmartExtendedHeaderEnabled.
        /// </summary>
        [XmlIgnore]
        private bool ExtendedHeaderSupportEnabled = true;
        [XmlElement(ElementName="DefaultFont")]
        public string DefaultFontFamily = "Arial";
        [XmlElement(ElementName="AutoMasterAsSecondary")]
        public bool AutoDetectSecondaryFromMaster;
        /// <summary>
        /// Static, so one value is shared by every instance. XmlSerializer skips it and Clone does
        /// not copy it. GetActiveFiltersOptions reads it to add WideNotch.
        /// </summary>
        [XmlIgnore]
        public static bool WideNotchEnabled;
        /// <summary>
        /// Saved as an int through _NotchInterfaceMode under the element NotchMode.
        /// </summary>
        [XmlIgnore]
        public NotchModeInterfaceSelection NotchInterfaceMode;
        /// <summary>
        /// Backing field for CustomNotchFilter. Clone copies this reference as it is, so the copy
        /// shares the same SoftFilter and does not register it again.
        /// </summary>
        private SoftFilter _customNotchFilter;
        [XmlElement(ElementName="GroupDepository")]
        public ElectrodeGroupManager ElectrodeGroupDepository;
        /// <summary>
        /// Saved as an int through _SpeedModeInterface. Validate replaces it with Speed25 when it
        /// has neither the Speed15 bit nor the Speed30 bit.
        /// </summary>
        [XmlIgnore]
        public SpeedModeInterfaceSelectionMode SpeedModeInterface = SpeedModeInterfaceSelectionMode.Speed25;
        public CalibrationParameters CalibrationPar;
        /// <summary>
        /// Length of a grid step in seconds. GetSleepStageGridSnap uses 30 instead whenever this
        /// value is 0 or less, or above 3600.
        /// </summary>
        public double SleepStageSnapSeconds_ = 30.0;
        public TimeCorrectionParameters TimeCorrPar;
        [XmlElement(ElementName="TrendsEnabled")]
        public bool TrendsGlobalEnabled = true;
        [XmlElement(ElementName="ForcedOnline")]
        public bool ForcedOnlineTrendsEnabled = true;
        /// <summary>
        /// UserFeedbackPars and RegistrationPars share a type. Validate creates each one, with its
        /// own ProjectId, when it is missing.
        /// </summary>
        public UserFeedbackParameters UserFeedbackPars;
        public UserFeedbackParameters RegistrationPars;
        [XmlElement(ElementName="FeatureDetectErp")]
        public bool ProtectorFeatureDetectErpEnabled = true;
        [XmlElement(ElementName="FeatureDetectVideo")]
        public bool ProtectorFeatureDetectVideoEnabled = true;
        [XmlElement(ElementName="FeatureDetectMCS")]
        public bool ProtectorFeatureDetectMCSEnabled = true;
        [XmlElement(ElementName="FeatureDetectBrainMaster")]
        public bool ProtectorFeatureDetectBrainMasterEnabled;
        [XmlElement(ElementName="FeatureDetectAdvancedImport")]
        public bool ProtectorFeatureDetectAdvancedImportEnabled = true;
        /// <summary>
        /// Not saved. When false, IsAnyFeaturesDetectEnabled returns false whatever the five detect
        /// flags hold.
        /// </summary>
        [XmlIgnore]
        public bool ProtectorFeatureDetectAllowed = true;
        public string UpdateHost = "ftp://203.0.113.10";
        public string SupportServiceHost = "http://license.example/SRV/UserSupportService.svc";
        [XmlIgnore]
        public bool FirstRunWizardAllowed = true;
        [XmlAttribute(AttributeName="FirstRun")]
        public bool FirstRun = true;
        [XmlElement(ElementName="Wizard")]
        public bool FirstRunWizardShow = true;
        [XmlElement(ElementName="WizardDevice")]
        public bool FirstRunWizardDeviceConfigured;
        [XmlElement(ElementName="WizardView")]
        public bool FirstRunWizardViewConfigured;
        [XmlElement(ElementName="WizardErp")]
        public bool FirstRunWizardERPConfigured;
        [XmlElement(ElementName="WizardInput")]
        public bool FirstRunWizardInputConfigured;
        [XmlElement(ElementName="WizardLicense")]
        public bool FirstRunWizardLicenseConfigured;
        [XmlElement(ElementName="InfoShowServiceFields")]
        public bool CaseInfoShowServiceFieldsEnabled;

        /// <summary>
        /// When the balance is locked, both channels use the Left volume. When it is unlocked and
        /// reversed, the channels swap. The lock takes precedence over the reversal. For example,
        /// with Left=100 and Right=200, reversed gives left 200 and right 100, and locked gives 100
        /// for both.
        /// </summary>
        public int GetVolumeLeft()
        {
            return (!this.AudioStimDevBallanceLocked ? (!this.AudioStimDevBallanceReversed ? this.AudioStimDevVolume_Left : this.AudioStimDevVolume_Right) : this.AudioStimDevVolume_Left);
        }

        /// <summary>
        /// Mirrors GetVolumeLeft, so the pair always gives either the stored volumes, the swapped
        /// volumes, or Left twice.
        /// </summary>
        public int GetVolumeRight()
        {
            return (!this.AudioStimDevBallanceLocked ? (!this.AudioStimDevBallanceReversed ? this.AudioStimDevVolume_Right : this.AudioStimDevVolume_Left) : this.AudioStimDevVolume_Left);
        }

        /// <summary>
        /// Returns true only when the compatible header is off and extended support is on.
        /// SmartVersion 0x5c always gets false.
        /// </summary>
        public bool IsSmartExtendedHeaderEnabled(int SmartVersion)
        {
            return ((!this.SmartCompatibleHeader && this.ExtendedHeaderSupportEnabled) && (SmartVersion != 0x5c));
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an IParametersBase
        /// reference. It repairs values in place and builds missing nested objects, so it changes
        /// this instance.
        /// </summary>
        void IParametersBase.Validate(bool ForceReset)
        {
            // Any notch value other than exactly Powerline50 or Powerline60, including 0 or other
            // combinations, becomes Powerline50_60.
            if ((this.NotchInterfaceMode != NotchModeInterfaceSelection.Powerline50) && (this.NotchInterfaceMode != NotchModeInterfaceSelection.Powerline60))
            {
                this.NotchInterfaceMode = NotchModeInterfaceSelection.Powerline50_60;
            }
            // A value with neither the Speed15 nor the Speed30 bit is replaced by Speed25 alone,
            // which discards any other bits it held.
            if ((this.SpeedModeInterface & (SpeedModeInterfaceSelectionMode.Speed15|SpeedModeInterfaceSelectionMode.Speed30)) == ((SpeedModeInterfaceSelectionMode) 0))
            {
                this.SpeedModeInterface = SpeedModeInterfaceSelectionMode.Speed25;
            }
            // A value with neither the Scroll nor the Arrows bit is replaced by Wheel alone.
            if ((this.VertScaleInterface & (VerticalScaleInteractionMode.Scroll|VerticalScaleInteractionMode.Arrows)) == ((VerticalScaleInteractionMode) 0))
            {
                this.VertScaleInterface = VerticalScaleInteractionMode.Wheel;
            }
            // CalibrationPar is validated only when it exists. Unlike TimeCorrPar and the feedback
            // objects, it is not created when null.
            if (this.CalibrationPar != null)
            {
                this.CalibrationPar.Validate();
            }
            if (this.TimeCorrPar != null)
            {
                this.TimeCorrPar.Validate();
            }
            else
            {
                // A missing TimeCorrPar is built and given defaults, so after Validate it is never
                // null.
                this.TimeCorrPar = new TimeCorrectionParameters();
                this.TimeCorrPar.SetDefaults();
            }
            if (this.FlashStimulationFrequencyMax <= 0)
            {
                this.FlashStimulationFrequencyMax = 60;
            }
            if (this.SmartDeviceStandByTimeOutMinutes <= 0)
            {
                this.SmartDeviceStandByTimeOutMinutes = 120;
            }
            if (this.UserFeedbackPars != null)
            {
                this.UserFeedbackPars.Validate();
            }
            else
            {
                // A missing object is created with a fixed ProjectId and TrackerId 9. An existing
                // one is validated instead and keeps its own values.
                this.UserFeedbackPars = new UserFeedbackParameters { ProjectId = "user-feedback", TrackerId = 9 };
            }
            if (this.RegistrationPars != null)
            {
                this.RegistrationPars.Validate();
            }
            else
            {
                this.RegistrationPars = new UserFeedbackParameters { ProjectId = "user-registration", TrackerId = 9, Subject = "User registration" };
            }
        }

        /// <summary>
        /// MemberwiseClone copies value fields and shares references. CalibrationPar,
        /// DevDescDepository, TimeCorrPar, both feedback objects and ElectrodeGroupDepository then
        /// get their own Clone copies, so changing them in the copy leaves this instance alone.
        /// Strings and the custom notch filter stay shared.
        /// </summary>
        public object Clone()
        {
            SystemParameters parameters = (SystemParameters) base.MemberwiseClone();
            if (this.CalibrationPar != null)
            {
                parameters.CalibrationPar = this.CalibrationPar.Clone() as CalibrationParameters;
            }
            else
            {
                parameters.CalibrationPar = null;
            }
            if (this.DevDescDepository != null)
            {
                parameters.DevDescDepository = this.DevDescDepository.Clone() as DeviceDescriptionDepository;
            }
            else
            {
                parameters.DevDescDepository = null;
            }
            if (this.TimeCorrPar != null)
            {
                parameters.TimeCorrPar = this.TimeCorrPar.Clone() as TimeCorrectionParameters;
            }
            else
            {
                parameters.TimeCorrPar = null;
            }
            if (this.UserFeedbackPars != null)
            {
                parameters.UserFeedbackPars = this.UserFeedbackPars.Clone() as UserFeedbackParameters;
            }
            else
            {
                parameters.UserFeedbackPars = null;
            }
            if (this.RegistrationPars != null)
            {
                parameters.RegistrationPars = this.RegistrationPars.Clone() as UserFeedbackParameters;
            }
            else
            {
                parameters.RegistrationPars = null;
            }
            if (this.ElectrodeGroupDepository != null)
            {
                parameters.ElectrodeGroupDepository = this.ElectrodeGroupDepository.Clone() as ElectrodeGroupManager;
            }
            else
            {
                parameters.ElectrodeGroupDepository = null;
            }
            return parameters;
        }

        /// <summary>
        /// Uses the stored notch mode. The overload below only reads it and leaves the field
        /// unchanged.
        /// </summary>
        public FilterListOptions GetActiveFiltersOptions()
        {
            return this.GetActiveFiltersOptions(this.NotchInterfaceMode);
        }

        public FilterListOptions GetActiveFiltersOptions(NotchModeInterfaceSelection NotchInterfaceMode_)
        {
            // FIR, IIR and CustomNotch are always included. The notch bits are added from the mode
            // below.
            FilterListOptions options = FilterListOptions.FIRFilters | FilterListOptions.IIRFilters | FilterListOptions.CustomNotch;
            if (WideNotchEnabled)
            {
                options |= FilterListOptions.WideNotch;
            }
            // Works on a local copy, so the same normalization that Validate applies is done
            // without changing the stored setting.
            NotchModeInterfaceSelection notchMode = NotchInterfaceMode_;
            if ((notchMode != NotchModeInterfaceSelection.Powerline50) && (notchMode != NotchModeInterfaceSelection.Powerline60))
            {
                notchMode = NotchModeInterfaceSelection.Powerline50_60;
            }
            // Notch50 and Notch60 are added for each Powerline50 or Powerline60 bit that the
            // normalized mode carries. For example, Powerline60 adds only Notch60.
            if ((notchMode & NotchModeInterfaceSelection.Powerline50) != 0)
            {
                options |= FilterListOptions.Notch50;
            }
            if ((notchMode & NotchModeInterfaceSelection.Powerline60) != 0)
            {
                options |= FilterListOptions.Notch60;
            }
            return options;
        }

        /// <summary>
        /// Every assignment, including the one XmlSerializer makes while loading, passes the new
        /// filter to FilterCoefficientManager.AssignCustomFilter. A null value is passed on as it
        /// is.
        /// </summary>
        [XmlElement(ElementName="CustomNotch")]
        public SoftFilter CustomNotchFilter
        {
            get
            {
                return this._customNotchFilter;
            }
            set
            {
                this._customNotchFilter = value;
                FilterCoefficientManager.AssignCustomFilter(this._customNotchFilter);
            }
        }

        public SpeedModeInterfaceSelectionMode GetActiveSpeedModeInterface(SpeedModePermissions Permissions)
        {
            // The stored selection is checked against the given permissions by the
            // ValidateSpeedModeInterfaceSelectionMode extension, and that method's result is
            // returned.
            return this.SpeedModeInterface.ValidateSpeedModeInterfaceSelectionMode(Permissions);
        }

        /// <summary>
        /// Converts the snap interval into a sample count. The product is computed in double, so
        /// large frequencies do not overflow int. For example, 250 Hz × 30 s gives 7500.0, which
        /// CommonProc.FloorDown turns into the long result.
        /// </summary>
        public long GetSleepStageGridSnap(int SamplingFrequency)
        {
            double v = this.SleepStageSnapSeconds_;
            if ((v <= 0.0) || (v > 3600.0))
            {
                v = 30.0;
            }
            return CommonProc.FloorDown((double) (SamplingFrequency * v));
        }

        public long GetViewTickGridSnap(SpeedCode SpeedCode, int SamplingFrequency)
        {
            // Only sweep speed codes get a grid. Every other speed code returns 0.
            if (SpeedCode.IsSweep())
            {
                return this.GetSleepStageGridSnap(SamplingFrequency);
            }
            return 0L;
        }

        /// <summary>
        /// With the default field values, the four flags set to true make this return true as long
        /// as detection is allowed.
        /// </summary>
        public bool IsAnyFeaturesDetectEnabled()
        {
            return (this.ProtectorFeatureDetectAllowed && (((this.ProtectorFeatureDetectBrainMasterEnabled || this.ProtectorFeatureDetectAdvancedImportEnabled) || this.ProtectorFeatureDetectErpEnabled) || this.ProtectorFeatureDetectMCSEnabled || this.ProtectorFeatureDetectVideoEnabled));
        }

        /// <summary>
        /// Int proxy for VertScaleInterface. The cast accepts any integer on load, and Validate
        /// later repairs values that lack the Scroll or Arrows bits.
        /// </summary>
        [XmlElement(ElementName="VertScaleMode")]
        public int _VertScaleMode
        {
            get
            {
                return (int) this.VertScaleInterface;
            }
            set
            {
                this.VertScaleInterface = (VerticalScaleInteractionMode) value;
            }
        }

        /// <summary>
        /// The element name ElectodeNameMode is written exactly as it appears here. Changing it
        /// would stop older XML files from loading this value.
        /// </summary>
        [XmlElement(ElementName="ElectodeNameMode")]
        public int _ImpedanceElectrodeNameMode
        {
            get
            {
                return (int) this.ImpedanceElectrodeNameMode;
            }
            set
            {
                this.ImpedanceElectrodeNameMode = (ElectrodeNameMode) value;
            }
        }

        /// <summary>
        /// Int proxy for NotchInterfaceMode. Any integer is accepted on load and normalized later
        /// by Validate.
        /// </summary>
        [XmlElement(ElementName="NotchMode")]
        public int _NotchInterfaceMode
        {
            get
            {
                return (int) this.NotchInterfaceMode;
            }
            set
            {
                this.NotchInterfaceMode = (NotchModeInterfaceSelection) value;
            }
        }

        /// <summary>
        /// Int proxy for SpeedModeInterface. Validate and GetActiveSpeedModeInterface handle values
        /// that are not permitted.
        /// </summary>
        [XmlElement(ElementName="SpeedModeInterface")]
        public int _SpeedModeInterface
        {
            get
            {
                return (int) this.SpeedModeInterface;
            }
            set
            {
                this.SpeedModeInterface = (SpeedModeInterfaceSelectionMode) value;
            }
        }

        /// <summary>
        /// SameTab is 0, so it is the value of DockMode when nothing sets it.
        /// </summary>
        public enum DockModes
        {
            SameTab,
            OppositeTab
        }

        /// <summary>
        /// Several names share a value. MontageSignals, Processed and ViewDataTransfer are all 0;
        /// Raw and CalibratedRawSignals are 1; RawNormalized and CompositesTransferNormalized are
        /// 2. Code that compares names or switches on these values therefore cannot tell the
        /// aliases apart.
        /// </summary>
        public enum LSLDataTransferMode
        {
            [XmlIgnore] MontageSignals = Processed,
            Processed = 0,
            ViewDataTransfer = Processed,
            Raw = 1,
            RawNormalized,
            CalibratedRawSignals = Raw,
            CompositesTransferNormalized = RawNormalized
        }
    }
}
