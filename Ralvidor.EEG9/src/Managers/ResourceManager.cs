/*
 * Works out which multichannel acquisition resources are in play and builds the engaged input from
 * them. The resources can come from live input devices, from detected compatible device
 * descriptions, from hardware info saved in a session file, from a caller-supplied override list,
 * or from a single dummy EEG resource. EngageInput and EngageInputImp decide between file mode and
 * device mode and fetch resources through GetResourceListInternal. They then configure each
 * resource's emitter factory in EngageResources, pick or adapt a commutation profile, and record
 * the result through SetEngagedResources. Later queries read that stored state: engaged and master
 * resources, referent kits, sampling frequency, electrode name modes and device-mode flags. The
 * static UpdateFilterContainer separately sizes a filter container from a session's channels or
 * from the detected main device.
 */
#pragma warning disable CS0162

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Hardware;
using Ralvidor.Parameters;
using NLog;
using System.Xml.Serialization;
using Ralvidor.Media;
using Ralvidor.Essentials.Smart;


namespace Ralvidor.EEG9.Managers
{
    /// <summary>
    /// Keeps state between an engage call and later queries, so the engaged-resource getters return
    /// null and CurrentEngageMode stays Auto until one of the engage methods has run.
    /// </summary>
    public class ResourceManager
    {
        /// <summary>
        /// A null session is allowed here: IsInputSecured, GetSpeedModePermissions,
        /// GetMasterSamplingFrequency and the referent-kit core check it and fall back to
        /// InputDefPar or defaults.
        /// </summary>
        public Session session { get; private set; }
        public InputDefaultParameters InputDefPar { get; private set; }
        public CommutationProfileLibrary CommutationLibrary {get; private set;}
        
        /// <summary>
        /// Only swaps the defaults and the profile library; the engaged resources, EngagedInput and
        /// mode flags keep their values until the next engage call uses the new references.
        /// </summary>
        public void UpdateReferences(InputDefaultParameters InputDefPar_, CommutationProfileLibrary CommutationLibrary)
        {
            InputDefPar = InputDefPar_;
            this.CommutationLibrary = CommutationLibrary;
        } 


        /// <summary>
        /// Passed through to CommutationLibrary.GetValidProfile whenever device mode has to choose
        /// a profile itself.
        /// </summary>
        private bool AutoSyncLibraries;

        /// <summary>
        /// Overwritten by UpdateElectrodeNameMode with the user's preference or a supported
        /// fallback; the initial Branded value only holds until that first call.
        /// </summary>
        public ElectrodeNameMode ActiveElectrodeNameMode { get; set;} = ElectrodeNameMode.Branded;

        /// <summary>
        /// Set to File or Device by the engage methods. While it is still Auto,
        /// GetMasterSamplingFrequency and GetCurrentReferentKit take their non-file paths.
        /// </summary>
        private EngageInputMode CurrentEngageMode = EngageInputMode.Auto;

        public ResourceManager(Session session, InputDefaultParameters InputDefPar,
                               CommutationProfileLibrary CommutationLibrary,
                               bool AutoSyncLibraries = true)
        {
            this.session = session;

            this.InputDefPar = InputDefPar;
            this.CommutationLibrary = CommutationLibrary;
            this.AutoSyncLibraries = AutoSyncLibraries;
        }
       
        

       
        /// <summary>
        /// Reset to false at the start of every engage and set true only when a resource list was
        /// obtained and engaged, so it reflects the latest engage call only.
        /// </summary>
        private bool HardwareResourcesPresent { get; set;} = false;
        /// <summary>
        /// In Auto engage mode this value decides file mode versus device mode, because a secured
        /// session input means recorded data is being viewed.
        /// </summary>
        public bool IsInputSecured 
        {
            get
            {
                return session != null && session.Input.IsSecured();
            }
        }
       
 
        /// <summary>
        /// True after a successful engage, or whenever the session input is secured, even if no
        /// engage has happened yet.
        /// </summary>
        public bool IsDevicePresentOrInputSecured 
        {
            get
            {
             return HardwareResourcesPresent || IsInputSecured;
            }
        }
        /// <summary>
        /// Without a session every speed mode is permitted; otherwise the session parameters
        /// decide.
        /// </summary>
        public SpeedModePermissions GetSpeedModePermissions()
        {
            if (session != null)
            {
                return session.Parameters.GetSpeedModePermissions();
            }
            return SpeedModePermissions.All;
        }
        /// <summary>
        /// Reads only the BFB bit of GlobalDeviceMode, which SetEngagedResources adds when an
        /// engaged EEG resource is a Smart device in bio mode.
        /// </summary>
        public bool ShowAllUIDsSupported
        {
            get 
            {
                return (GlobalDeviceMode & GlobalDeviceModeFlags.BFB) > GlobalDeviceModeFlags.UNKNOWN;
            }
        }

        /// <summary>
        /// The getter reads false when the feature is unsupported or no electrode space exists yet.
        /// The setter silently drops the value in those same cases, so a set may not be visible on
        /// the next get.
        /// </summary>
        public bool ShowAllUIDs 
        {
            get 
            {
                return ShowAllUIDsSupported && electrodeSpace?.Show_AllUIDs == true;
            }
        
            set 
            {
                if (ShowAllUIDsSupported && electrodeSpace != null)
                {
                    electrodeSpace.Show_AllUIDs = value;
                }
        
            }
        }
       
        /// <summary>
        /// Wraps each override resource in its own description of hardware class _EEG, whatever the
        /// resource's actual type, and leaves the other description fields at their constructor
        /// values.
        /// </summary>
        private List<DeviceDescription> GetDeviceDescriptionsFromOverride()
        {
            List<DeviceDescription> result = new List<DeviceDescription>();
            foreach (var res in ResourceListOverride)
            {
                DeviceDescription descr = new DeviceDescription(HardwareClassID._EEG);
                descr.Resource = res as Resource_MultiChannel;
                result.Add(descr);
            }
            return result;
        }

        /// <summary>
        /// Convenience overload for callers that do not need to know whether an internal pulse
        /// channel was detected.
        /// </summary>
        private List<DeviceDescription> GetCompatibleDeviceDescriptions()
        {
            bool InternalPulseInvolved = false;
            return GetCompatibleDeviceDescriptions(ref InternalPulseInvolved);
        }
        /// <summary>
        /// Only the detector path writes InternalPulseDetected. When an override is active, the
        /// flag keeps whatever value the caller passed in.
        /// </summary>
        private List<DeviceDescription> GetCompatibleDeviceDescriptions(ref bool InternalPulseDetected)
        {
            if (!ResourcesAreOverriden)
            {
                return DeviceDetector.GetCompatibleDeviceDescriptionList(InputDefPar, out InternalPulseDetected);
            }
            return GetDeviceDescriptionsFromOverride();
        }
        /// <summary>
        /// The first description in the compatible list is treated as the main device; null comes
        /// back when detection yields no list or an empty one.
        /// </summary>
        private DeviceDescription GetMainCompatibleDeviceDescription()
        {
            List<DeviceDescription> list =GetCompatibleDeviceDescriptions();
            if (list!=null && list.Count>0)
            {
                return list[0];
            }
            return null;
        }
        
        
        /// <summary>
        /// Bits are only ever added with OR inside SetEngagedResources; only the two engage methods
        /// reset this back to UNKNOWN before adding new bits.
        /// </summary>
        public GlobalDeviceModeFlags GlobalDeviceMode {get; private set;} = GlobalDeviceModeFlags.UNKNOWN;
        /// <summary>
        /// True only when more than one master resource is engaged.
        /// </summary>
        public bool DualDeviceMode {get; private set;} = false;
        /// <summary>
        /// Taken from the last Smart bio-mode EEG resource found during SetEngagedResources; false
        /// when none is engaged.
        /// </summary>
        public bool AutomaticReferents {get; private set;} = false;
        
          /// <summary>
          /// Stores the engaged list and derives the master sub-list and three summary values from
          /// it. For example, one Smart EEG resource in bio mode plus a Pulse resource gives
          /// GlobalDeviceMode BFB|PULSE and DualDeviceMode false. This method does not clear
          /// GlobalDeviceMode itself; callers reset it first so bits from a previous engage do not
          /// remain.
          /// </summary>
          private void SetEngagedResources(List<Resource_MultiChannel> _engagedHardwareResources)
        {
            engagedResources_ = _engagedHardwareResources;
            master_engagedResources = ResourceCommon.ExtractMasterResources(engagedResources_);
            DualDeviceMode = false;
            if (master_engagedResources != null)
            {
                // Two master devices, for example two EEG amplifiers, give a count of 2 and so
                // switch DualDeviceMode on.
                DualDeviceMode = master_engagedResources.Count>1;
            }

            AutomaticReferents = false;
            if (engagedResources_ != null)
            {
                // Null entries are skipped by the cast check. Resources that are neither EEG nor
                // Pulse add no mode bit.
                foreach (IHardwareResource res in engagedResources_)
                {
                    Resource_MultiChannel res_MultiChannel = res as Resource_MultiChannel;
                    if (res_MultiChannel != null)
                    {
                        if(res_MultiChannel is Resource_EEG)
                        {
                            if (SmartConst.IsSmartInBioMode(res_MultiChannel.Version))
                            {
                                // Assigned rather than combined, so with several bio-mode EEG
                                // resources the last one in list order decides.
                                AutomaticReferents =  res_MultiChannel.IsAutomaticReferentSupported();
                                GlobalDeviceMode |= GlobalDeviceModeFlags.BFB;
                            }
                            else
                            {
                                GlobalDeviceMode |= GlobalDeviceModeFlags.EEG;
                            }
                        }
                        else if (res_MultiChannel is Resource_Pulse)
                        {
                            GlobalDeviceMode |= GlobalDeviceModeFlags.PULSE;
                        }
                    }
                }
            }
        
            
        }
        /// <summary>
        /// Full engaged list in the order EngageResources produced it; null before any engage or
        /// when the last engage obtained no resources.
        /// </summary>
        private List<Resource_MultiChannel> engagedResources_;
        /// <summary>
        /// Subset of engagedResources_ holding only master-class resources, recomputed on every
        /// SetEngagedResources call.
        /// </summary>
        private List<Resource_MultiChannel> master_engagedResources;

        /// <summary>
        /// Chooses between the master-only list and the full list; both may be null.
        /// </summary>
        private List<Resource_MultiChannel> GetEngagedResources(bool MasterMode)
        {
            if (MasterMode)
            {
                return master_engagedResources;
            }
            return engagedResources_;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that modifies it changes this manager's
        /// engaged state.
        /// </summary>
        public List<Resource_MultiChannel> GetAllEngagedResources()
        {
            return engagedResources_;
        }
        /// <summary>
        /// Bounds-checked lookup: a negative or too-large index, or a call before any engage,
        /// yields null instead of throwing.
        /// </summary>
        public Resource_MultiChannel GetAllEngagedResource(int Index)
        {
            if (engagedResources_ != null && Index>=0 && Index<engagedResources_.Count)
            {
                return engagedResources_[Index];
            }
            return null;
        }
        

        public List<Resource_MultiChannel> GetMasterEngagedResources()
        {
            return master_engagedResources;
        }
        /// <summary>
        /// Echoes the index when it is valid for the master list, otherwise -1. With two masters, 1
        /// returns 1 and 2 returns -1.
        /// </summary>
        public int GetMasterEngagedResourceIndex(int Index)
        {
            if (master_engagedResources != null && Index>=0 && Index<master_engagedResources.Count)
            {
                return Index;
            }
            return -1;
        }

        public Resource_MultiChannel GetMasterEngagedResource(int Index)
        {
            if (master_engagedResources != null && Index>=0 && Index<master_engagedResources.Count)
            {
                return master_engagedResources[Index];
            }
            return null;
        }
        /// <summary>
        /// The master at position 0 is treated as the main device by GetCommonPolyName,
        /// GetMainAppearanceResource and the commutation-system validation.
        /// </summary>
        public Resource_MultiChannel GetMainMasterEngagedResource()
        {
            return GetMasterEngagedResource(0);
        }
        
        
       
        

       

        

        /// <summary>
        /// Configures the emitter factory of each non-null resource and returns them in input
        /// order. This happens only when the device controller is idle or the caller forces it.
        /// Otherwise the list from the live input devices is returned and Resources is ignored.
        /// DeviceIndex is the position in the input list, nulls included: [EEG, null, Pulse] yields
        /// two resources with DeviceIndex 0 and 2.
        /// </summary>
        private List<Resource_MultiChannel> EngageResources(List<Resource_MultiChannel> Resources, 
                                                            CommutationProfile Commutation,
                                                            ReferentKit refKit,
                                                            InputDataType EmitterFactoryDataType,
                                                            bool InternalPulseInvolved,
                                                            bool ForcedNonDeviceResources)
        {
            List<Resource_MultiChannel> result = new List<Ralvidor.Hardware.Resource_MultiChannel>();
            
            // A device that is not idle is already running with its own configuration, so it is
            // not reconfigured here unless file or override input forces the non-device path.
            if (Program.DeviceController.IsIdle || ForcedNonDeviceResources)
            {    
                for (int j=0; j<Resources.Count; j++)
                {
                    int Index = j; 
                    Resource_MultiChannel Resource = Resources[j];
                    if (Resource != null)
                    {
                        HardwareClassID hardwareClass = ResourceCommon.GetHardwareClassByResourceType(Resource);
                        if (hardwareClass.IsMaster())
                        {
                            // The referent mode is requested for the resource's position in the
                            // input list, then validated against the defaults, the resource itself
                            // and the commutation before use.
                            ReferentOperationMode refMode = refKit.GetMode(Index);
                            Resource.DeviceIndex = j;
                            Resource.EmitterFactory.SamplingFrequency = 1000; //This value is only relevant to the filter indexing

                            
                            Resource.EmitterFactory.RefMode = ResourceCommon.ValidateReferentOperationMode(InputDefPar, refMode, Resource, Index, Commutation);
                            
                            // A null commutation disables both impedance and accelerometer
                            // channels; the accelerometer also needs the resource to report that
                            // it is possible.
                            bool ImpedanceEnabled = Commutation != null && Commutation.GetImpedanceEnabled();
                            bool ShortingEnabled = false; //cannot be engaged if device is not engaged
                            bool AccelerometerEnabled = Commutation != null && Commutation.GetAccelerometerEnabled() && Resource.IsAccelerometerPossible;

                            // Sync channels follow the global system parameters and do not depend
                            // on the resource or the commutation.
                            bool SynchroChannelEnabled = Config.Data.SysPar.SyncChannelsEnabled;

                            bool ReferentialStartSelectionEnabled = false;


                            bool PulseOxyEnabled = InternalPulseInvolved; //cannot apply to a stopped device. Only relevant for beginning of work
                            // Clears every extra-channel flag first, so flags from an earlier
                            // engage of the same resource object cannot remain switched on.
                            Resource.EmitterFactory.ResetExtraChannelConfigState();
                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.EnableAccelerometer, AccelerometerEnabled);
                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.EnableSynchro, SynchroChannelEnabled);
                                
                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.EnableReferentialSelection, ReferentialStartSelectionEnabled);
                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.EnablePulseOxy, PulseOxyEnabled);
                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.EnableCompression, false); //compression is not applicable here


                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.EnableImpedance, ImpedanceEnabled);
                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.ChangeReferentModeOnFly, ShortingEnabled);
                            Resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.EnableImpedanceOptimization, false);

                            // Runs after RefMode and all extra-channel flags are set, so the
                            // factory is populated from this call's configuration.
                            Resource.PopulateEmitterFactory(true, EmitterFactoryDataType);

                            
                            result.Add(Resource);
                        }
                        else
                        {
                            // Non-master resources get only the index and sampling frequency, a
                            // device-controlled referent mode and cleared extra-channel flags
                            // before population.
                            Resource.DeviceIndex = j;
                            Resource.EmitterFactory.SamplingFrequency = 1000; //This value is only relevant to the filter indexing
                            Resource.EmitterFactory.RefMode = ReferentOperationMode.DeviceControlled; 
                            Resource.EmitterFactory.ResetExtraChannelConfigState();
                            Resource.PopulateEmitterFactory(true, EmitterFactoryDataType);
                            result.Add(Resource);
                        }
                    }
                }
            }
            else
            {
                // Whatever is currently attached to the device controller is returned as-is.
                result = ResourceCommon.GetResourcesFromInputDevices();
            }
            return result;
        }

        
        /// <summary>
        /// Takes the resources recorded in the session file and, for each one, substitutes the
        /// currently engaged resource with the same Vendor, Version and SerialNumber, keeping the
        /// live object for a matching device. Example: file lists A(serial 1) and B(serial 2), and
        /// the engaged list holds B' with serial 2, so the result is [A, B']. The first match in
        /// the engaged list wins.
        /// </summary>
        private List<Resource_MultiChannel> GetSubstResourcesFromFileHardwareInfo()
        {
            List<Resource_MultiChannel> actResources = GetEngagedResources(false);

            List<Resource_MultiChannel>  fileResources = ResourceCommon.GetResourcesFromFileHardwareInfo(session);

            if (fileResources != null && fileResources.Count>0)
            {
                //Trying to adapt some parameters - imp time at least if possible 
                for (int j=0; j<fileResources.Count; j++)
                {
                    Resource_MultiChannel fileRes = fileResources[j];

                    if (actResources != null)
                    {
                        foreach (Resource_MultiChannel res in actResources)
                        {
                            if (res != null && res.Vendor == fileRes.Vendor && res.Version == fileRes.Version && res.SerialNumber == fileRes.SerialNumber)
                            {
                                fileResources[j] = res;
                                break;
                            }
                        }
                    }
                }
            }

            // When the file lists no hardware, the currently engaged resources are returned
            // instead; they may be null before any engage.
            if (fileResources.Count == 0)
            {
                return actResources;
            }
            return fileResources;
        }
        /// <summary>
        /// Rebuilds the substituted list on every call, so the index refers to file order and each
        /// lookup repeats the file read and the matching.
        /// </summary>
        private Resource_MultiChannel GetSubstResourceFromFileHardwareInfo(int Index)
        {
            List<Resource_MultiChannel> resources = GetSubstResourcesFromFileHardwareInfo();
            if (resources != null && Index >=0 && Index<resources.Count)
            {
                 return resources[Index];
            }
            return null;
        }

        /// <summary>
        /// One-element list holding Resource_EEG.DummyResource, used so that an empty resource list
        /// can still produce an input structure.
        /// </summary>
        private List<Resource_MultiChannel> GetDummyResources()
        {
            List<Resource_MultiChannel> dummyResources = new List<Resource_MultiChannel>();

            Resource_MultiChannel dummyRes = Resource_EEG.DummyResource;
            dummyResources.Add(dummyRes);

            return dummyResources;
        }
        
     

        /// <summary>
        /// Same selection as GetResourcesFromDeviceDescriptions, reduced to master resources; the
        /// pulse-detection result is discarded.
        /// </summary>
        public List<Resource_MultiChannel> GetMasterResourcesFromDeviceDescriptions(DeviceDescriptionEngageMode DevEngageMode)
        {
            bool InternalPulseInvolved = false;
            List<Resource_MultiChannel> result = GetResourcesFromDeviceDescriptions(DevEngageMode, ref InternalPulseInvolved);
            return ResourceCommon.ExtractMasterResources(result);
        }
        /// <summary>
        /// Starts from the controller's busy state: Active forces the live device list, Idle forces
        /// detected descriptions, and any other mode keeps the busy state. A missing or empty
        /// device list always forces descriptions, so Active with no attached devices still returns
        /// description-based resources. The ref flag is not written on either path.
        /// </summary>
        public List<Resource_MultiChannel> GetResourcesFromDeviceDescriptions(DeviceDescriptionEngageMode DevEngageMode, ref bool InternalPulseInvolved)
        {
            List<Resource_MultiChannel> result = new List<Ralvidor.Hardware.Resource_MultiChannel>();
               
            bool UseDeviceList = false; 

            UseDeviceList = Program.DeviceController.IsBusy;

            if (DevEngageMode == DeviceDescriptionEngageMode.Active)
            {
                UseDeviceList = true;
            }
            else if (DevEngageMode == DeviceDescriptionEngageMode.Idle)
            {
                UseDeviceList = false;
            }

            if (Program.DeviceController.DeviceList == null)
            {
                UseDeviceList = false;
            }
            else if (Program.DeviceController.DeviceList.Count == 0)
            {
                UseDeviceList = false;
            }

                
            if (UseDeviceList)
            {
                return ResourceCommon.GetResourcesFromInputDevices();
            }
            
            
            // Always true at this point, because the device-list branch has already returned.
            if (!UseDeviceList)
            {
                List<DeviceDescription> descriptions = GetCompatibleDeviceDescriptions();
                result =  ResourceCommon.GetResourcesFromDeviceDescriptions(descriptions);
            }
            return result;
        }


        /// <summary>
        /// Convenience overload that discards whether an internal pulse channel is involved.
        /// </summary>
        public List<Resource_MultiChannel> GetResourceListInternal(bool FileMode, bool DefaultResourceAllowed)
        {
            bool InternalPulseInvolved = false;
            return GetResourceListInternal(FileMode, DefaultResourceAllowed, ref InternalPulseInvolved);
        }

        /// <summary>
        /// An active override list takes priority over everything else. Without one, file mode uses
        /// the file's hardware info with live substitutes, and device mode uses Auto selection. A
        /// null result becomes an empty list, and an empty list becomes the dummy resource when
        /// allowed. Example: file mode with no recorded hardware and nothing engaged gives [dummy
        /// EEG].
        /// </summary>
        public List<Resource_MultiChannel> GetResourceListInternal(bool FileMode, bool DefaultResourceAllowed, ref bool InternalPulseInvolved)
        {
            List<Resource_MultiChannel> result = null;
            
            if (!ResourcesAreOverriden)
            {
                if (FileMode)
                {
                    // File mode always enables the dummy fallback, so file-based input never ends
                    // up with an empty resource list unless an override is set.
                    DefaultResourceAllowed = true; //Protection against SambexResources for files-based input
                    result = GetSubstResourcesFromFileHardwareInfo();
                }
                else
                {
                    result = GetResourcesFromDeviceDescriptions(DeviceDescriptionEngageMode.Auto, ref InternalPulseInvolved);
                }
            }
            else
            {
                result = ResourceListOverride;
            }
            
            
            if (result == null)
            {
                result = new List<Resource_MultiChannel>();
            }

            // An override list is never empty here, since ResourcesAreOverriden needs at least one
            // entry, so only the detected or file paths reach the dummy fallback.
            if (DefaultResourceAllowed && result.Count == 0)
            {
                result = GetDummyResources();
                
            }
           
            return result;
        }

        /// <summary>
        /// Null until UpdateElectrodeSpace first runs; ShowAllUIDs reads false and ignores writes
        /// until then.
        /// </summary>
        public ElectrodeSpace electrodeSpace {get; private set;}

        /// <summary>
        /// Creates the electrode space once and repopulates the same instance on later calls with
        /// the new type and subtype filters.
        /// </summary>
        public void UpdateElectrodeSpace(UTID TypeFilter, USTID SubTypeFilter)
        {
            if (electrodeSpace == null)
            {
                electrodeSpace = new ElectrodeSpace();
            }
            electrodeSpace.Populate(TypeFilter, SubTypeFilter);
        }
        

        /// <summary>
        /// Derives the default polygraphic name from the main master resource; null when nothing is
        /// engaged.
        /// </summary>
        public string GetCommonPolyName()
        {
            IHardwareResource hardwareResource = GetMasterEngagedResource(0);
            if (hardwareResource != null)
            {
                return UID.Polygraphic.DiscoverName(hardwareResource, UIDNameType.Default);
            }
            return null;

        }


        /// <summary>
        /// Bit set of name modes the current hardware and commutation allow, written together with
        /// ActiveElectrodeNameMode.
        /// </summary>
        public ElectrodeNameMode SupportedElectrodeNameModes {get; private set;}

        /// <summary>
        /// Builds the supported set and then picks the active mode. Branded is supported if any
        /// engaged electrode has a name or a physical UID that differs from its logical UID.
        /// Numeric is supported unless numbering is device-controlled, and OneBased when the
        /// numeric mode can be switched on. The stored preference is kept if it overlaps the set;
        /// otherwise the first of Numeric, Branded, OneBased that is supported wins. Example:
        /// supported Numeric|OneBased with preference Branded yields Numeric.
        /// </summary>
        public void UpdateElectrodeNameMode(CommutationProfile Commutation)
        {
            ElectrodeNameMode supported = ElectrodeNameMode.None;
            AppearanceResource? app = GetMainAppearanceResource();

            // Without an engaged main resource with appearance data, or without a commutation, the
            // supported set stays empty and becomes Branded below.
            if (app != null  && Commutation!=null)
            {
                bool NamesRegistered = false;
                
                foreach (var e in Commutation.Electrodes)
                {
                    if (e.State == ElectrodeState.Engaged)
                    {
                        if (e.Name != null) //Name defined
                        {
                            NamesRegistered = true;
                            break;
                        }
                        else
                        {
                            if (e.PhysicalUID != e.LogicalUID)
                            {
                                NamesRegistered = true;
                                break;
                            }
                        }
                    }
                }

                if (NamesRegistered)
                {
                    supported |= ElectrodeNameMode.Branded;
                }

                ElectrodeNumericMode numericMode = app.Value.NumericMode;
                if (numericMode  != ElectrodeNumericMode.DeviceControlled)
                {
                    supported |= ElectrodeNameMode.Numeric;
                    
                }
                    
                if (numericMode.CanBeON())
                {
                    supported |= ElectrodeNameMode.OneBased;
                }
            }

            // An empty set is never stored; Branded is always available as the last resort.
            if (supported == ElectrodeNameMode.None)
            {
                supported = ElectrodeNameMode.Branded;
            }

            // The configured preference is only read here; the chosen fallback is not written back
            // to the configuration.
            ElectrodeNameMode personalMode = Config.Data.SysPar.ImpedanceElectrodeNameMode;
                            
            
            // A preference with several bits is kept whole if any one of its bits is supported.
            if ((personalMode & supported) == 0)
            {
                if ((supported & ElectrodeNameMode.Numeric) > 0)
                {
                    personalMode = ElectrodeNameMode.Numeric;
                }
                else if ((supported & ElectrodeNameMode.Branded) > 0)
                {
                    personalMode = ElectrodeNameMode.Branded;
                }
                else if ((supported & ElectrodeNameMode.OneBased) > 0)
                {
                    personalMode = ElectrodeNameMode.OneBased;
                }
                
            }

            ActiveElectrodeNameMode = personalMode;
            SupportedElectrodeNameModes = supported;
        }
        
     
       
     
        /// <summary>
        /// In file mode this is the session's own Input object; in device mode it is a new
        /// composite built by the engage call. Null after a failed engage or before any engage.
        /// </summary>
        public InputComposite EngagedInput {get; private set;}

        /// <summary>
        /// An empty override list counts as no override, so detection or file hardware info is used
        /// instead.
        /// </summary>
        public bool ResourcesAreOverriden 
        {
            get
            {
                return ResourceListOverride != null && ResourceListOverride.Count>0;
            }
        }
        /// <summary>
        /// Replaced by every EngageInput call, and the overloads without a list pass null, which
        /// clears an earlier override. EngageInputImp leaves it untouched.
        /// </summary>
        private List<Resource_MultiChannel> ResourceListOverride = null;

        /// <summary>
        /// Auto defers to IsInputSecured; Device and File force the result either way.
        /// </summary>
        private bool GetFileMode(EngageInputMode EngageMode)
        {
            bool FileMode = IsInputSecured; //File mode 
            if (EngageMode == EngageInputMode.Device)
            {
                FileMode = false;
            }
            else if (EngageMode == EngageInputMode.File)
            {
                FileMode = true;
            }
            return FileMode;
        }
        /// <summary>
        /// Engages without an override and without a preselected commutation; the chosen profile is
        /// not returned to the caller.
        /// </summary>
        public InputComposite EngageInput(InputDataType DataType,
                                                EngageInputMode EngageMode, bool DefaultResourceAllowed = false)
        {
            CommutationProfile SelectedCommutation = null;
            CommutationProfile ResultingCommutation = null;
            return EngageInput(DataType, EngageMode, null, DefaultResourceAllowed, ref SelectedCommutation, ref ResultingCommutation); 
        }
        /// <summary>
        /// Same as the full overload with no override list. SelectedCommutation may be replaced
        /// when it does not fit the resources.
        /// </summary>
        public InputComposite EngageInput(InputDataType DataType,
                                                EngageInputMode EngageMode, bool DefaultResourceAllowed,
                                                ref CommutationProfile SelectedCommutation,
                                                ref CommutationProfile ResultingCommutation)
        {
            return EngageInput(DataType, EngageMode, null, DefaultResourceAllowed, ref SelectedCommutation, ref ResultingCommutation); 
        }
        /// <summary>
        /// File mode reuses the session's input and a copy of its commutation and configures
        /// resources without building a new structure. Device mode keeps SelectedCommutation only
        /// if it fits the master resources, otherwise asks the library. It then validates the
        /// electrode system, configures resources with the default referent kit and builds a fresh
        /// InputComposite. Both paths finish by recording the engaged resources.
        /// </summary>
        public InputComposite EngageInput(InputDataType DataType,
                                                EngageInputMode EngageMode, 
                                                List<Resource_MultiChannel> ResourceListOverride, 
                                                bool DefaultResourceAllowed, 
                                                ref CommutationProfile SelectedCommutation, 
                                                ref CommutationProfile ResultingCommutation)
        {
            // Clears the previous results first, so an engage that obtains no resources leaves
            // EngagedInput, the presence flag and the device-mode bits empty rather than stale.
            EngagedInput = null;
            ResultingCommutation = null;

            HardwareResourcesPresent = false;
            GlobalDeviceMode = GlobalDeviceModeFlags.UNKNOWN;
            // Must be stored before GetResourceListInternal runs, since ResourcesAreOverriden
            // reads this field to choose the source.
            this.ResourceListOverride = ResourceListOverride;
            List<Resource_MultiChannel> Resources = null;
            List<Resource_MultiChannel> engagedResources = null;
            


            bool FileMode = IsInputSecured; //File mode 
            if (EngageMode == EngageInputMode.Device)
            {
                FileMode = false;
            }
            else if (EngageMode == EngageInputMode.File)
            {
                FileMode = true;
            }


            // Emitter factories are always populated with Auto here; the caller's DataType is used
            // only by CreateStructure in device mode.
            InputDataType dataType = InputDataType.Auto;
            bool InternalPulseInvolved = false;

            Resources = GetResourceListInternal(FileMode, DefaultResourceAllowed, ref InternalPulseInvolved);
            
            

            if (FileMode)
            {
                CurrentEngageMode = EngageInputMode.File;

                if (session != null)
                {
                    if (session.Input.Commutation != null)
                    {
                        // ResultingCommutation gets a Clone of the session's profile, not the
                        // session's own reference.
                        ResultingCommutation = session.Input.Commutation.Clone() as CommutationProfile;
                    }
                    EngagedInput = session.Input;
                }
                


                if (Resources != null)
                {
                    // Pulse involvement in file mode is recomputed from whether the session input
                    // has a PulseOxy channel, replacing what resource detection reported.
                    InternalPulseInvolved = false;
                    if (EngagedInput != null)
                    {
                        InternalPulseInvolved = EngagedInput.GetChannel(UID.PulseOxy) != null;
                    }

                    // An explicit File mode or an override list forces resource configuration. In
                    // Auto mode with a secured input, a busy controller makes EngageResources
                    // return the live device resources instead.
                    bool ForcedNonDeviceResources = EngageMode == EngageInputMode.File;
                    if (ResourceListOverride != null)
                    {
                        ForcedNonDeviceResources = true;
                    }

                    ReferentKit refKit = session.GetReferentKit();
                    List<Resource_MultiChannel> res = EngageResources(Resources, ResultingCommutation, refKit, dataType, InternalPulseInvolved, ForcedNonDeviceResources);
                    engagedResources = res;
                    HardwareResourcesPresent = true; //so as something can be interpreted
                }
            }
            else
            {
                CurrentEngageMode = EngageInputMode.Device;

                
                EngagedInput = new InputComposite();

                List<Resource_MultiChannel> masterResources = ResourceCommon.ExtractMasterResources(Resources); 
                // A preselected profile that does not match the master resources is dropped, so
                // the library picks a compatible one below.
                if (SelectedCommutation != null && !SelectedCommutation.CompatibleWith(masterResources))
                {
                    SelectedCommutation = null; //to be re-evaluated
                }
                
                
                if (SelectedCommutation == null && CommutationLibrary != null)
                {
                    SelectedCommutation = CommutationLibrary.GetValidProfile(masterResources, InputDefPar, AutoSyncLibraries);
                }
                    

                CommutationProfile commutation = SelectedCommutation;
                // The profile's electrode system is checked against the first master resource and
                // may be replaced by one that resource supports.
                commutation.SetCommSystem(GetValidCommutationElectrodeSystem(masterResources, commutation));

                if (Resources != null)
                {
                    // Device mode takes referent modes from the defaults, while file mode uses the
                    // session's recorded referent kit.
                    ReferentKit refKit = InputDefPar.GetReferentKit();
                    List<Resource_MultiChannel> resList = EngageResources(Resources, commutation, refKit, dataType, InternalPulseInvolved, false);

                    
                    List<IHardwareResource> iResources = ResourceCommon.ToHardwareResourceList(resList);

                    // The structure is built before the physical electrodes are updated, because
                    // that update works on the channels the structure creates.
                    EngagedInput.CreateStructure(iResources, commutation, DataType, CreateInputFlags.BasicVersion);
                    EngagedInput.UpdatePhysicalElectrodes();

                    engagedResources = resList;
                    HardwareResourcesPresent = true;
                }

                // In device mode the returned profile is the same object as SelectedCommutation.
                ResultingCommutation = commutation;
            }

            // Runs last so GlobalDeviceMode, DualDeviceMode and AutomaticReferents describe this
            // call's resources; engagedResources stays null when no list was obtained.
            SetEngagedResources(engagedResources);

            return EngagedInput;
        }
        /// <summary>
        /// Variant that uses the fixed 24-bit integer data type for both emitter population and
        /// structure creation. File mode is decided by IsInputSecured alone, and
        /// ResourceListOverride is left as it is. Unlike EngageInput, file mode builds a new
        /// InputComposite from a copy of the session's commutation instead of reusing
        /// session.Input. Device mode always lets the library choose the profile, because
        /// SelectedCommutation starts null.
        /// </summary>
        public InputComposite EngageInputImp(bool DefaultResourceAllowed)
        {
            InputDataType dataType = InputDataType.DataInt32_24Bit;
            EngagedInput = null;
            CommutationProfile SelectedCommutation = null;
            CommutationProfile ResultingCommutation = null;
            HardwareResourcesPresent = false;
            GlobalDeviceMode = GlobalDeviceModeFlags.UNKNOWN;

            List<Resource_MultiChannel> Resources = null;
            List<Resource_MultiChannel> engagedResources = null;
            


            bool FileMode = IsInputSecured;


            

            InputDataType defaultDataType = InputDataType.DataInt32_24Bit;
            bool InternalPulseInvolved = false;
            Resources = GetResourceListInternal(FileMode, DefaultResourceAllowed, ref InternalPulseInvolved);
            
            

            if (FileMode)
            {
                CurrentEngageMode = EngageInputMode.File;

                if (session != null)
                {
                    if (session.Input.Commutation != null)
                    {
                        ResultingCommutation = session.Input.Commutation.Clone() as CommutationProfile;
                    }
                }

                // The electrode system of the copied session profile is validated against the
                // first master resource before the structure is built.
                List<Resource_MultiChannel> masterResources = ResourceCommon.ExtractMasterResources(Resources);
                CommutationProfile commutation = ResultingCommutation;
                commutation.SetCommSystem(GetValidCommutationElectrodeSystem(masterResources, commutation));


                if (Resources != null)
                {

                    // Pulse involvement is always switched off in this file-mode path, whatever
                    // the session input contains.
                    InternalPulseInvolved = false;

                    // Always forced, so resources are configured from the file's hardware info
                    // even when the device controller is busy.
                    bool ForcedNonDeviceResources = true;


                    CurrentEngageMode = EngageInputMode.File;
                    EngagedInput = new InputComposite();


                    ReferentKit refKit = session.GetReferentKit();
                    List<Resource_MultiChannel> res = EngageResources(Resources, ResultingCommutation, refKit, defaultDataType, InternalPulseInvolved, ForcedNonDeviceResources);
                    List<IHardwareResource> iResources = ResourceCommon.ToHardwareResourceList(res);
                    EngagedInput.CreateStructure(iResources, commutation, dataType, CreateInputFlags.BasicVersion);

                    EngagedInput.UpdatePhysicalElectrodes();


                    engagedResources = res;
                    HardwareResourcesPresent = true; //so as something can be interpreted
                }
            }
            else
            {
                CurrentEngageMode = EngageInputMode.Device;

                
                EngagedInput = new InputComposite();

                List<Resource_MultiChannel> masterResources = ResourceCommon.ExtractMasterResources(Resources); 
                if (SelectedCommutation != null && !SelectedCommutation.CompatibleWith(masterResources))
                {
                    SelectedCommutation = null; //to be re-evaluated
                }
                
                
                if (SelectedCommutation == null && CommutationLibrary != null)
                {
                    SelectedCommutation = CommutationLibrary.GetValidProfile(masterResources, InputDefPar, AutoSyncLibraries);
                }
                    

                CommutationProfile commutation = SelectedCommutation;
                commutation.SetCommSystem(GetValidCommutationElectrodeSystem(masterResources, commutation));

                if (Resources != null)
                {
                    ReferentKit refKit = InputDefPar.GetReferentKit();
                    List<Resource_MultiChannel> resList = EngageResources(Resources, commutation, refKit, defaultDataType, InternalPulseInvolved, false);

                    
                    List<IHardwareResource> iResources = ResourceCommon.ToHardwareResourceList(resList);
                    EngagedInput.CreateStructure(iResources, commutation, dataType, CreateInputFlags.BasicVersion);
                    EngagedInput.UpdatePhysicalElectrodes();

                    engagedResources = resList;
                    HardwareResourcesPresent = true;
                }

                ResultingCommutation = commutation;
            }

            SetEngagedResources(engagedResources);

            return EngagedInput;
        }
       
       
       /// <summary>
       /// Same kit as GetCurrentReferentKit, with REF channel states refreshed from the engaged
       /// input when there is one.
       /// </summary>
       public ReferentKitEx GetCurrentReferentKitWithRefStates()
       {
            ReferentKitEx kit = GetCurrentReferentKit();
            if (EngagedInput != null)
            {
                kit.UpdateREFChannelStates(EngagedInput);    
            }
            
            return kit;
       }
       /// <summary>
       /// Uses the mode of the last engage, the engaged input's commutation when available, and the
       /// NoShorting override.
       /// </summary>
       public ReferentKitEx GetCurrentReferentKit()
       {
            CommutationProfile comm = null;
            if (EngagedInput != null)
            {
                comm = EngagedInput.Commutation;
            }

            ReferentOverrideFlags flags = ReferentOverrideFlags.NoShorting;
            return GetCurrentReferentKit(CurrentEngageMode, comm, flags);
       }

        /// <summary>
        /// Same as the parameterless form, but with the engage mode chosen by the caller instead of
        /// the stored one.
        /// </summary>
        public ReferentKitEx GetCurrentReferentKit(EngageInputMode EngageMode)
       {
             CommutationProfile comm = null;
            if (EngagedInput != null)
            {
                comm = EngagedInput.Commutation;
            }
            ReferentOverrideFlags flags = ReferentOverrideFlags.NoShorting;

            return GetCurrentReferentKit(EngageMode, comm, flags);
       }

        /// <summary>
        /// Lets the caller supply the commutation and override flags while keeping the stored
        /// engage mode.
        /// </summary>
        public ReferentKitEx GetCurrentReferentKit(CommutationProfile Commutation, ReferentOverrideFlags flags)
        {

            return GetCurrentReferentKit(CurrentEngageMode, Commutation, flags);
        }
       
       /// <summary>
       /// File mode with a session returns the session's referent kit. Otherwise one validated mode
       /// is added for each master description that carries a Resource_MultiChannel, keyed by its
       /// position j in the full description list, non-masters included. An empty or null result
       /// becomes a single DeviceControlled kit. Validate runs on every path.
       /// </summary>
       private ReferentKitEx GetCurrentReferentKit(EngageInputMode EngageMode, CommutationProfile Commutation, ReferentOverrideFlags flags)
        {
            ReferentKitEx kit = null;
             


            if (EngageMode == EngageInputMode.File  && session != null)
            {
                kit = session.GetReferentKit();
            }
            else
            {
                kit = new ReferentKitEx();
                List<DeviceDescription> descriptions = GetCompatibleDeviceDescriptions();

                if (descriptions != null && descriptions.Count>0)
                {

                    for (int j=0; j<descriptions.Count; j++)
                    {
                        
                        if (descriptions[j].HardwareClass.IsMaster())
                        {
                            Resource_MultiChannel resource = descriptions[j].Resource as Resource_MultiChannel;
                            
                            if (resource != null)
                            {
                                // The default referent mode is looked up by description position,
                                // so it lines up with the indices used by EngageResources.
                                ReferentOperationMode refMode =  InputDefPar.GetRefMode(j);
                                ReferentOperationMode validatedRefMode = ResourceCommon.ValidateReferentOperationMode(InputDefPar, refMode, resource, j, Commutation, flags);
                                kit.Add(validatedRefMode, j);
                            }
                        }
                    
                    }
                }
                
            }
            
            // Highlighted UIDs are updated only for kits that actually hold entries; the
            // DeviceControlled fallback skips that step.
            if (kit == null || kit.Count == 0)
            {
                 kit = new ReferentKitEx(ReferentOperationMode.DeviceControlled);
            }
            else
            {
                kit.UpdateHighlightedUIDs();                      
            }

            kit.Validate();

            return kit;

        }

        /// <summary>
        /// Reads EngagedInput.Commutation, so an engage must have produced an input before this is
        /// called.
        /// </summary>
        public List<ReferentOperationMode> GetLogicalSupportedReferentOperationModeList(Resource_MultiChannel Resource, int DeviceIndex, ref bool FreeReferentsInvolved)
        {
            CommutationProfile commutation = EngagedInput.Commutation;

            return ResourceCommon.GetLogicalSupportedReferentOperationModeList(InputDefPar, Resource, DeviceIndex, commutation, ref FreeReferentsInvolved);
        }
        
       

        /// <summary>
        /// In file mode the rate recorded in the session wins; otherwise, including before any
        /// engage, the configured default rate is returned.
        /// </summary>
        public double GetMasterSamplingFrequency()
        {
            if (CurrentEngageMode == EngageInputMode.File  && session != null)
            {
                return session.Parameters.MasterSamplingFrequency;
            }
            else
            {
                return InputDefPar.SamplingFrequency;
            }
        }
        

        /// <summary>
        /// The nominal rate is the first entry in the order the resource returns them, taken before
        /// sorting. Example: [500, 250, 1000] gives NominalFrequency 500 and the list [250, 500,
        /// 1000]. With no compatible device, an empty list and 0 come back.
        /// </summary>
        public List<double> GetSamplingFrequencyList(ref double NominalFrequency)
        {
            List<double> SFreqList = new List<double> ();
            NominalFrequency = 0;

            DeviceDescription descr =  GetMainCompatibleDeviceDescription();
            if (descr != null)
            {

                 Resource_MultiChannel resource = descr.Resource as Resource_MultiChannel;

                 SFreqList = resource.GetSamplingFrequencyList(descr.ProtocolClass, 
                                                               false, 
                                                               Program.TestModeEnabled);
               
             
                if (SFreqList != null && SFreqList.Count>0)
                {
                    NominalFrequency = SFreqList[0];
                }
                
                SFreqList.Sort();
            }
            return SFreqList;
        }
        /// <summary>
        /// Each gain is multiplied by 2 &lt;&lt; bitsPerSample, which is 2 to the power
        /// bitsPerSample+1. With 24 bits that is 33554432, so a gain of 0.1 gives 3355443.2. Only
        /// channel 1's sample width is used for all gains. Null comes back when there is no
        /// compatible device or it has no gain support.
        /// </summary>
        public List<double> GetHardGainSpreadList()
        {
            DeviceDescription descr =  GetMainCompatibleDeviceDescription();
            if (descr != null)
            {
                Resource_MultiChannel resource = descr.Resource as Resource_MultiChannel;
                if(resource != null && resource.IsGainsSupported)
                {
                    List<double> spreadList = new List<double>();
                    double[] gainList = resource.GetHardGainUnitsPerSampleList().ToArray();
                    int bitsPerSample = resource.Interface_GetBitsPerSample(UID.Ch1);
                    foreach(double gain in gainList)
                    {
                        double spread = gain * (2 << bitsPerSample);
                        spreadList.Add(spread);
                    }
                    return spreadList;
                }
            }

            return null;
        }

        /// <summary>
        /// Queries the main detected device, not the engaged resources, so the answer can differ
        /// from what is engaged; false when nothing is detected.
        /// </summary>
        public bool ShortingControlAvailable()
        {
            DeviceDescription descr =  GetMainCompatibleDeviceDescription();
            if (descr != null)
            {
                Resource_MultiChannel resource = descr.Resource as Resource_MultiChannel;
                if (resource != null)
                {
                   return resource.IsShortingSupported;
                }
            }
            return false;
        }
        /// <summary>
        /// Same detection-based probe as ShortingControlAvailable, for the alternate impedance
        /// probing capability.
        /// </summary>
        public bool ImpedanceAlternateProbingModeSupported()
        {
            DeviceDescription descr =  GetMainCompatibleDeviceDescription();
            if (descr != null)
            {
                Resource_MultiChannel resource = descr.Resource as Resource_MultiChannel;
                if (resource != null)
                {
                   return resource.IsImpedanceAlternateProbingSupported;
                }
            }
            return false;
        }
        /// <summary>
        /// Same detection-based probe, for data compression support.
        /// </summary>
        public bool DataCompressionSupported()
        {
            DeviceDescription descr =  GetMainCompatibleDeviceDescription();
            if (descr != null)
            {
                Resource_MultiChannel resource = descr.Resource as Resource_MultiChannel;
                if (resource != null)
                {
                   return resource.IsDataCompressionSupported;
                }
            }
            return false;
        }
        

        /// <summary>
        /// Validates against the main engaged master, so before any engage the profile's own system
        /// is returned unchanged.
        /// </summary>
        public CommutationElectrodeSystem GetValidCommutationElectrodeSystem(CommutationProfile commutation)
        {
            Resource_MultiChannel mainMasterEngagedResource = GetMainMasterEngagedResource();
            return GetValidCommutationElectrodeSystem(mainMasterEngagedResource, commutation);
        }

        
        /// <summary>
        /// Only the first master resource is considered; a null or empty list behaves as no
        /// resource.
        /// </summary>
        public CommutationElectrodeSystem GetValidCommutationElectrodeSystem(List<Resource_MultiChannel> masterResources, CommutationProfile commutation)
        {
            Resource_MultiChannel masterResource = null;
            if (masterResources != null && masterResources.Count>0)
            {
                masterResource = masterResources[0];
            }
            return GetValidCommutationElectrodeSystem(masterResource, commutation);
        }

        /// <summary>
        /// A null commutation gives Monopolar. Otherwise ValidateSettings adjusts the profile
        /// itself before its electrode system is read, and a present resource may replace that
        /// system with one it supports.
        /// </summary>
        public CommutationElectrodeSystem GetValidCommutationElectrodeSystem(Resource_MultiChannel Resource, CommutationProfile commutation)
        {
            CommutationElectrodeSystem result = CommutationElectrodeSystem.Monopolar;
            if (commutation != null)
            {
                commutation.ValidateSettings();
                
                if (Resource != null)
                {
                    return Resource.ValidateElectrodeSystem(commutation.GetCommSystem());
                }
                else
                {
                    return commutation.GetCommSystem();
                }
            }
            return result;
        }

        /// <summary>
        /// Scans the session's emitter channels for the highest filter set index and the highest
        /// low-pass value, and takes the nominal rate from the data source. With no emitter
        /// channels and a config given, it uses the detected main device's validated nominal rate
        /// and its channel-1 hardware filter values. A still-negative index becomes 1. The rate is
        /// truncated to int, so 499.9 becomes 499.
        /// </summary>
        public static FilterContainer UpdateFilterContainer(Session session, Config config = null,  bool Forced = false)
        {
            int MaxFSetIndex = -1;
            double MaxHFGather = 0;
            
            double NominalFrequency = 0;
            if (session != null)
            {
                foreach (InputCompositeChannel ch in session.Input.Channels)
                {
                    if (ch.UID.IsEmitter())
                    {
                        if (ch.FilterSetIndex > MaxFSetIndex)
                        {
                            MaxFSetIndex = ch.FilterSetIndex;
                        }
                        if(ch.LowPass > MaxHFGather)
                        {
                            MaxHFGather = ch.LowPass;
                        }
                    }
                }
                ObsaNor.DataSource dSrc = session.Input.GetDataRelatedDataSource();
                if (dSrc != null)
                {
                    NominalFrequency = dSrc.SamplingFrequency;
                }
            }

            // The device fallback applies only when no emitter channel set an index, including the
            // case of no session at all.
            if (MaxFSetIndex == -1 && config != null)
            {
                DeviceDescription descr =  DeviceDetector.GetMainCompatibleDeviceDescription(config.InputDefPar);
                if (descr != null)
                {

                    Resource_MultiChannel resource = descr.Resource as Resource_MultiChannel;
                    if (resource != null)
                    {
                        NominalFrequency = resource.ValidateSamplingFrequency(config.InputDefPar.SamplingFrequency,descr.ProtocolClass, SamplingFrequencyMode.Nominal, Program.TestModeEnabled);
                        
                        MaxFSetIndex = resource.Interface_GetFilterSetIndex_(UID.Ch1, NominalFrequency);
                        MaxHFGather = resource.Interface_GetLowHardwareFilter(UID.Ch1, NominalFrequency);
                    }
                }
            }

            if (MaxFSetIndex < 0)
            {
                MaxFSetIndex = 1;
            }

            // Options come from the global configuration data, not from the config argument, which
            // only feeds the device fallback.
            FilterListOptions flo = Config.Data.SysPar.GetActiveFiltersOptions();


            if (session != null)
            {
                    
                // A secured session uses the notch interface mode recorded in its parameters when
                // choosing filter options.
                if (session.Input.IsSecured())
                {
                    flo = Config.Data.SysPar.GetActiveFiltersOptions((NotchModeInterfaceSelection)session.Parameters.NotchInterfaceMode);
                
                }

                // With a session, the session's shared filter container is repopulated and
                // returned, so every holder of that container sees the new filters.
                session.SharedParameters.Filters.Populate((int)NominalFrequency,
                                                       MaxFSetIndex,
                                                       MaxHFGather,
                                                       Forced,
                                                       flo);
                return session.SharedParameters.Filters;
            }
            else
            {
                // Without a session, a new container is built each time and the Forced argument
                // has no effect; NotchComboEnabled is passed as true.
                FilterContainer filterContainer = new FilterContainer();
                
                
                filterContainer.Populate((int)NominalFrequency, 
                                         MaxFSetIndex, 
                                         MaxHFGather, 
                                         NotchComboEnabled:true,
                                         flo);
                return filterContainer;
            }
        }


        /// <summary>
        /// Appearance data of the main master resource; null before any engage or when no master is
        /// engaged.
        /// </summary>
        public AppearanceResource? GetMainAppearanceResource()
        {
            AppearanceResource? result = null;
            Resource_MultiChannel mainRes = GetMainMasterEngagedResource();
            if (mainRes != null)
            {
                result = mainRes.GetAppearance();
            }
            return result;
        }
        /// <summary>
        /// Produces a single line with the object's hash code in eight hex digits and the current
        /// engage mode, for example "RESMAN= 0012AB34 EngageMode= File".
        /// </summary>
        public override string ToString()
        {

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("RESMAN= " + GetHashCode().ToString("X8") + " EngageMode= " + CurrentEngageMode.ToString());
            
            return sb.ToString();
        }
    }
}
