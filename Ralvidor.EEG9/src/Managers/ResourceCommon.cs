/*
 * Builds lists of hardware resources, either from the hardware information recorded in a session
 * or from detected devices, and narrows them to master multichannel resources. It also converts
 * between HardwareInformation and DeviceDescription records. It also works out which referent
 * operation modes a master device can use. The modes a device reports are checked against the
 * electrodes connected in a commutation profile, and the result is used either to validate a
 * requested mode or to pick a default mode for each device. Master lists keep their source order,
 * so position 0 is treated as the main device, and list positions serve as device indexes when a
 * referent kit is built.
 */
using System;
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.Managers
{
	internal static class ResourceCommon
	{
		/// <summary>
		/// Uses hardware recorded in the session, but only when the session's input reports
		/// secured. Only a null result falls back to detected compatible devices, so a secured
		/// session with no recorded hardware yields an empty list rather than a detection. The
		/// result is then narrowed to master multichannel resources, and null is returned only when
		/// the chosen source gave null.
		/// </summary>
		public static List<Resource_MultiChannel> GetMasterResources(Session session, InputDefaultParameters InputDefPar)
		{
			List<Resource_MultiChannel> list = null;
			if (session != null && session.Input.IsSecured())
			{
				list = GetResourcesFromFileHardwareInfo(session);
			}
			if (list == null)
			{
				List<DeviceDescription> compatibleDeviceDescriptionList = DeviceDetector.GetCompatibleDeviceDescriptionList(InputDefPar);
				list = GetResourcesFromDeviceDescriptions(compatibleDeviceDescriptionList);
			}
			if (list != null)
			{
				return ExtractMasterResources(list);
			}
			return null;
		}

		/// <summary>
		/// Same as the two-argument form, but uses the input defaults held in the global
		/// configuration.
		/// </summary>
		public static List<Resource_MultiChannel> GetMasterResources(Session session)
		{
			return GetMasterResources(session, Config.Data.InputDefPar);
		}

		/// <summary>
		/// Rebuilds the whole master list on every call. An index outside the list, or a null list,
		/// gives null instead of an exception.
		/// </summary>
		public static Resource_MultiChannel GetMasterResource(Session session, InputDefaultParameters InputDefPar, int Index)
		{
			List<Resource_MultiChannel> masterResources = GetMasterResources(session, InputDefPar);
			if (masterResources != null && Index >= 0 && Index < masterResources.Count)
			{
				return masterResources[Index];
			}
			return null;
		}

		/// <summary>
		/// Index 0 is the main device because the master lists keep their source order.
		/// </summary>
		public static Resource_MultiChannel GetMainMasterResource(Session session, InputDefaultParameters InputDefPar)
		{
			return GetMasterResource(session, InputDefPar, 0);
		}

		public static Resource_MultiChannel GetMainMasterResource(Session session)
		{
			return GetMasterResource(session, Config.Data.InputDefPar, 0);
		}

		/// <summary>
		/// A null description list gives null here, because ExtractMasterResources passes null
		/// through.
		/// </summary>
		public static List<Resource_MultiChannel> GetMasterResourcesFromDeviceDescriptions(List<DeviceDescription> DevDescList)
		{
			List<Resource_MultiChannel> list = GetResourcesFromDeviceDescriptions(DevDescList);
			return ExtractMasterResources(list);
		}

		/// <summary>
		/// Turns each recorded hardware entry back into a resource object, skipping entries that
		/// are null or whose resource is not multichannel. Any non-null session gives a list,
		/// possibly empty, while a null session gives null.
		/// </summary>
		public static List<Resource_MultiChannel> GetResourcesFromFileHardwareInfo(Session session)
		{
			List<Resource_MultiChannel> list = null;
			if (session != null)
			{
				DataSource dataRelatedDataSource = session.Input.GetDataRelatedDataSource();
				List<HardwareInformation> allRecentHardwareInformation = session.GetAllRecentHardwareInformation();
				list = new List<Resource_MultiChannel>();
				foreach (HardwareInformation item in allRecentHardwareInformation)
				{
					if (item != null && (object)(item.CreateResource() as Resource_MultiChannel) is Resource_MultiChannel resource_MultiChannel)
					{
						// When the session has a data-related source, its sampling frequency
						// replaces the value in the new resource's emitter factory, so each
						// resource carries the session's sampling frequency.
						if (dataRelatedDataSource != null)
						{
							resource_MultiChannel.EmitterFactory.SamplingFrequency = dataRelatedDataSource.SamplingFrequency;
						}
						list.Add(resource_MultiChannel);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Null input gives null, not an empty list. Descriptions whose resource is not
		/// multichannel are dropped, and the order of the rest is kept.
		/// </summary>
		public static List<Resource_MultiChannel> GetResourcesFromDeviceDescriptions(List<DeviceDescription> DevDescList)
		{
			List<Resource_MultiChannel> list = null;
			if (DevDescList != null)
			{
				list = new List<Resource_MultiChannel>();
				foreach (DeviceDescription DevDesc in DevDescList)
				{
					if (DevDesc.Resource as Resource_MultiChannel is Resource_MultiChannel item)
					{
						list.Add(item);
					}
				}
			}
			return list;
		}

		public static List<Resource_MultiChannel> GetResourcesFromInputDevices()
		{
			List<DeviceDescription> deviceDescriptionsFromInputDevices = GetDeviceDescriptionsFromInputDevices();
			List<Resource_MultiChannel> resourcesFromDeviceDescriptions = GetResourcesFromDeviceDescriptions(deviceDescriptionsFromInputDevices);
			return resourcesFromDeviceDescriptions;
		}

		public static List<Resource_MultiChannel> GetMasterResourcesFromInputDevices()
		{
			List<DeviceDescription> deviceDescriptionsFromInputDevices = GetDeviceDescriptionsFromInputDevices();
			List<Resource_MultiChannel> masterResourcesFromDeviceDescriptions = GetMasterResourcesFromDeviceDescriptions(deviceDescriptionsFromInputDevices);
			return masterResourcesFromDeviceDescriptions;
		}

		/// <summary>
		/// Maps the hardware class to a resource type: EEG and EventEEG both become Resource_EEG,
		/// Pulse and Polygraph get their own types, and any other class gets a plain Resource_Base.
		/// Firmware version, device index and hierarchy are copied afterwards; the hierarchy is
		/// stored as an int code and cast back to DeviceLinkHierarchy.
		/// </summary>
		public static Resource_Base CreateResource(this HardwareInformation hi)
		{
			VendorID resource_Vendor = hi.Resource_Vendor;
			int resource_Version = hi.Resource_Version;
			string resource_SerialNumber = hi.Resource_SerialNumber;
			Resource_Base resource_Base = null;
			switch (hi.HardwareClass)
			{
			case HardwareClassID.EEG:
			case HardwareClassID.EventEEG:
				resource_Base = new Resource_EEG(resource_Vendor, resource_Version, resource_SerialNumber);
				break;
			case HardwareClassID.Pulse:
				resource_Base = new Resource_Pulse(resource_Vendor, resource_Version, resource_SerialNumber);
				break;
			case HardwareClassID.Polygraph:
				resource_Base = new Resource_Poly(resource_Vendor, resource_Version, resource_SerialNumber);
				break;
			default:
				resource_Base = new Resource_Base(resource_Vendor, resource_Version, resource_SerialNumber);
				break;
			}
			resource_Base.FirmwareVersionMajor = hi.Resource_FWMajor;
			resource_Base.FirmwareVersionMinor = hi.Resource_FWMinor;
			resource_Base.DeviceIndex = hi.DeviceIndex;
			resource_Base.Hierarchy = (DeviceLinkHierarchy)hi.HierachyCode;
			return resource_Base;
		}

		/// <summary>
		/// Always returns a list: empty for a null device list, otherwise one entry per device, in
		/// order, taken from each device's active description.
		/// </summary>
		public static List<DeviceDescription> GetDeviceDescriptionsFromInputDevices(List<DeviceInput> DeviceList)
		{
			List<DeviceDescription> list = new List<DeviceDescription>();
			if (DeviceList != null)
			{
				foreach (DeviceInput Device in DeviceList)
				{
					list.Add(Device.ActiveDeviceDescription);
				}
				return list;
			}
			return list;
		}

		/// <summary>
		/// Reads the device list of the program's global device controller.
		/// </summary>
		public static List<DeviceDescription> GetDeviceDescriptionsFromInputDevices()
		{
			return GetDeviceDescriptionsFromInputDevices(Program.DeviceController.DeviceList);
		}

		/// <summary>
		/// Returns the first active description, or null when no devices are listed.
		/// </summary>
		public static DeviceDescription GetMainDeviceDescriptionsFromInputDevices()
		{
			List<DeviceDescription> deviceDescriptionsFromInputDevices = GetDeviceDescriptionsFromInputDevices(Program.DeviceController.DeviceList);
			if (deviceDescriptionsFromInputDevices != null && deviceDescriptionsFromInputDevices.Count > 0)
			{
				return deviceDescriptionsFromInputDevices[0];
			}
			return null;
		}

		/// <summary>
		/// Keeps only the items that are Resource_EEG instances, in their original order; null
		/// input gives null.
		/// </summary>
		public static List<IHardwareResource> ExtractMasterHardwareResources<T>(List<T> list) where T : IHardwareResource
		{
			if (list == null)
			{
				return null;
			}
			List<IHardwareResource> result = new List<IHardwareResource>();
			foreach (T item in list)
			{
				if (item as Resource_EEG is Resource_EEG resource_EEG)
				{
					result.Add(resource_EEG);
				}
			}
			return result;
		}

		/// <summary>
		/// The checks run in the order shown and the first matching type wins; a null resource or
		/// any other type gives None.
		/// </summary>
		public static HardwareClassID GetHardwareClassByResourceType(Resource_Base resource)
		{
			if (resource != null)
			{
				if (resource is Resource_EEG)
				{
					return HardwareClassID.EEG;
				}
				if (resource is Resource_Pulse)
				{
					return HardwareClassID.Pulse;
				}
				if (resource is Resource_Poly)
				{
					return HardwareClassID.Polygraph;
				}
				if (resource is Resource_Audio)
				{
					return HardwareClassID.Audio;
				}
				if (resource is Resource_Flash)
				{
					return HardwareClassID.Flash;
				}
			}
			return HardwareClassID.None;
		}

		/// <summary>
		/// An item is kept only if the class derived from its runtime type counts as master and the
		/// item is also a Resource_MultiChannel. Order is preserved, which is what makes index 0
		/// the main device for GetMainMasterResource.
		/// </summary>
		public static List<Resource_MultiChannel> ExtractMasterResources<T>(List<T> list) where T : IHardwareResource
		{
			if (list == null)
			{
				return null;
			}
			List<Resource_MultiChannel> result = new List<Resource_MultiChannel>();
			foreach (T item in list)
			{
				if (GetHardwareClassByResourceType(item as Resource_Base).IsMaster())
				{
					Resource_MultiChannel resource_MultiChannel = item as Resource_MultiChannel;
					if (resource_MultiChannel != null)
					{
						result.Add(resource_MultiChannel);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Copies the items into a new list typed by the interface, so adding to the result does
		/// not change the source list; null stays null.
		/// </summary>
		public static List<IHardwareResource> ToHardwareResourceList(this List<Resource_MultiChannel> list)
		{
			if (list == null)
			{
				return null;
			}
			List<IHardwareResource> result = new List<IHardwareResource>();
			if (list.Count > 0)
			{
				foreach (Resource_MultiChannel item in list)
				{
					result.Add(item);
				}
				return result;
			}
			return result;
		}

		/// <summary>
		/// The resource is rebuilt through CreateResource, so the description gets a new resource
		/// object of the mapped type. The device name held in HardwareInformation is not read here.
		/// </summary>
		public static DeviceDescription ToDeviceDescription(this HardwareInformation hi)
		{
			if (hi == null)
			{
				return null;
			}
			return new DeviceDescription(hi.HardwareClass)
			{
				ProtocolClass = hi.ProtocolClass,
				ProtocolMode = hi.ProtocolMode,
				DriverName = hi.DriverDeviceName,
				DriverSerialNumber = hi.DriverSerialNumber,
				AdapterSerialNumber = hi.Adapter_SerialNumber,
				Resource = hi.CreateResource(),
				DataRate = (LowLevelConnectionDataRate)hi.DataRate
			};
		}

		/// <summary>
		/// Inverse of ToDeviceDescription: the resource fields are flattened into the record, the
		/// name comes from the resource, and the hierarchy and data rate enums are stored as ints.
		/// The description must carry a resource, since its fields are read directly.
		/// </summary>
		public static HardwareInformation ToHardwareInformation(this DeviceDescription description)
		{
			if (description == null)
			{
				return null;
			}
			return new HardwareInformation
			{
				HardwareClass = description.HardwareClass,
				ProtocolClass = description.ProtocolClass,
				ProtocolMode = description.ProtocolMode,
				Resource_Vendor = description.Resource.Vendor,
				Resource_Version = description.Resource.Version,
				Resource_SerialNumber = description.Resource.SerialNumber,
				Resource_FWMajor = description.Resource.FirmwareVersionMajor,
				Resource_FWMinor = description.Resource.FirmwareVersionMinor,
				Name = description.Resource.GetDeviceName(),
				DriverDeviceName = description.DriverName,
				DriverSerialNumber = description.DriverSerialNumber,
				Adapter_SerialNumber = description.AdapterSerialNumber,
				DeviceIndex = description.Resource.DeviceIndex,
				HierachyCode = (int)description.Resource.Hierarchy,
				DataRate = (int)description.DataRate
			};
		}

		/// <summary>
		/// Returns refMode unchanged when it is in the device's logically supported list. A null
		/// resource gives ERROR and a null supported list gives UNDEFINED. Unless the IgnoreBION
		/// flag is set, some unsupported modes are rejected with ERROR. Any other unsupported mode
		/// goes to GetReferentReplacement together with the supported list and the flags.
		/// </summary>
		public static ReferentOperationMode ValidateReferentOperationMode(this InputDefaultParameters InputDefPars, ReferentOperationMode refMode, Resource_MultiChannel resource, int DeviceIndex, CommutationProfile Commutation, ReferentOverrideFlags Flags = ReferentOverrideFlags.None)
		{
			if (resource == null)
			{
				return ReferentOperationMode.ERROR;
			}
			List<ReferentOperationMode> intelligentSupportedReferentOperationModeList = null;
			bool freeReferentsInvolved = false;
			intelligentSupportedReferentOperationModeList = GetLogicalSupportedReferentOperationModeList(InputDefPars, resource, DeviceIndex, Commutation, ref freeReferentsInvolved);
			if (intelligentSupportedReferentOperationModeList == null)
			{
				return ReferentOperationMode.UNDEFINED;
			}
			if (intelligentSupportedReferentOperationModeList.Contains(refMode))
			{
				return refMode;
			}
			// When free referents are involved, the original modes and the electrode and CC
			// override modes are rejected. When free referents are not involved, a mode carrying
			// the OVERRIDE_BION bit is rejected unless its encoded UID is M2.
			if ((Flags & ReferentOverrideFlags.IgnoreBION) == 0)
			{
				if (freeReferentsInvolved)
				{
					switch (refMode)
					{
					case ReferentOperationMode.ORIGINAL:
					case ReferentOperationMode.ORIGINAL_CC:
					case ReferentOperationMode.OVERRIDE_ELE_CC:
					case ReferentOperationMode.OVERRIDE_ELE:
					case ReferentOperationMode.OVERRIDE_CC:
						return ReferentOperationMode.ERROR;
					}
				}
				else if ((refMode & ReferentOperationMode.OVERRIDE_BION) != 0 && refMode.GetUID() != UID.M2)
				{
					return ReferentOperationMode.ERROR;
				}
			}
			return InputDefPars.GetReferentReplacement(refMode, intelligentSupportedReferentOperationModeList, Flags);
		}

		/// <summary>
		/// Convenience overload that discards whether free referents are involved.
		/// </summary>
		public static List<ReferentOperationMode> GetLogicalSupportedReferentOperationModeList(this InputDefaultParameters InputDefPar, Resource_MultiChannel Resource, int DeviceIndex, CommutationProfile CommProfile)
		{
			bool freeReferentsInvolved = false;
			return GetLogicalSupportedReferentOperationModeList(InputDefPar, Resource, DeviceIndex, CommProfile, ref freeReferentsInvolved);
		}

		/// <summary>
		/// Starts from the modes the device reports and, when a commutation profile is given, keeps
		/// or derives only the modes that the connected electrodes can serve. Without a profile,
		/// the list object returned by the resource is itself sorted and returned. A null resource
		/// or a null device list gives null; with a null resource, FreeReferentsInvolved keeps the
		/// value the caller passed in.
		/// </summary>
		public static List<ReferentOperationMode> GetLogicalSupportedReferentOperationModeList(this InputDefaultParameters InputDefPar, Resource_MultiChannel Resource, int DeviceIndex, CommutationProfile CommProfile, ref bool FreeReferentsInvolved)
		{
			if (Resource == null)
			{
				return null;
			}
			FreeReferentsInvolved = false;
			List<ReferentOperationMode> supportedReferentOperationModeListEx = Resource.GetSupportedReferentOperationModeListEx(true, out FreeReferentsInvolved);
			if (supportedReferentOperationModeListEx == null)
			{
				return null;
			}
			List<ReferentOperationMode> list = null;
			if (CommProfile != null)
			{
				list = new List<ReferentOperationMode>();
				foreach (ReferentOperationMode item in supportedReferentOperationModeListEx)
				{
					// Cases switch on the processing part of each item, but the full item is what
					// gets added.
					ReferentOperationMode processingMode = item.ProcessingMode();
					bool referentFound = false;
					UID referentUID = UID.UNDEFINED;
					UID candidateUID = UID.UNDEFINED;
					switch (processingMode)
					{
					// A BION override encodes a target UID. Frontal and mastoid references become
					// M1_BION and M2_BION when the device supports those, and otherwise stay
					// unchanged. Any other unsupported UID survives only if it is a BION UID whose
					// twin the device supports.
					case ReferentOperationMode.OVERRIDE_BION:
						candidateUID = item.GetUID();
						if (candidateUID == UID.FRONTAL_REF)
						{
							if (Resource.IsSupported(UID.M1_BION))
							{
								candidateUID = UID.M1_BION;
							}
						}
						else if (candidateUID == UID.MASTOID_REF)
						{
							if (Resource.IsSupported(UID.M2_BION))
							{
								candidateUID = UID.M2_BION;
							}
						}
						else if (!Resource.IsSupported(candidateUID))
						{
							if (candidateUID.IsBION())
							{
								UID twinUID = candidateUID.GetTwinUID();
								if (!Resource.IsSupported(twinUID))
								{
									candidateUID = UID.UNDEFINED;
								}
							}
							else
							{
								candidateUID = UID.UNDEFINED;
							}
						}
						break;
					// Added without any electrode check, as are ORIGINAL, ORIGINAL_CC and
					// OVERRIDE_CC below.
					case ReferentOperationMode.OVERRIDE_ELE:
						list.Add(item);
						break;
					// The FREE, M1 and M2 overrides only name a candidate UID here; a mode is
					// added further down only if a matching electrode is found.
					case ReferentOperationMode.OVERRIDE_FREE:
						if (Resource.IsSupported(UID.FREE))
						{
							candidateUID = UID.FREE;
						}
						break;
					case ReferentOperationMode.OVERRIDE_M1:
						if (Resource.IsSupported(UID.M1_BION))
						{
							candidateUID = UID.M1_BION;
						}
						break;
					case ReferentOperationMode.OVERRIDE_M2:
						if (Resource.IsSupported(UID.M2_BION))
						{
							candidateUID = UID.M2_BION;
						}
						break;
					// Combined M1/M2 modes are kept only if OVERRIDE_M1 and OVERRIDE_M2 are
					// already in the result, so they depend on earlier items in the device's list
					// having added those modes.
					case ReferentOperationMode.OVERRIDE_M1_M2:
					case ReferentOperationMode.OVERRIDE_M1_M2_CC:
						if (list.Contains(ReferentOperationMode.OVERRIDE_M1) && list.Contains(ReferentOperationMode.OVERRIDE_M2))
						{
							list.Add(item);
						}
						break;
					// The ECG override is offered only for device index 0, the main device.
					case ReferentOperationMode.OVERRIDE_ECG:
						if (DeviceIndex == 0)
						{
							list.Add(item);
						}
						break;
					case ReferentOperationMode.ORIGINAL:
					case ReferentOperationMode.ORIGINAL_CC:
					case ReferentOperationMode.OVERRIDE_CC:
						list.Add(item);
						break;
					}
					if (candidateUID != UID.UNDEFINED)
					{
						referentFound = false;
						Electrode electrode = null;
						if (CommProfile != null)
						{
							// For a BION candidate, the physical electrode is looked up by the
							// candidate's twin UID. The electrode must be connected and carry a
							// specific logical UID, not the generic ELECTRODE.
							bool isBion = candidateUID.IsBION();
							UID electrodePhysical = (isBion ? candidateUID.GetTwinUID() : candidateUID);
							electrode = Electrode.GetElectrodeInstanceForPhysical(CommProfile.Electrodes, electrodePhysical, DeviceIndex, true);
							if (electrode != null && electrode.State == ElectrodeState.Connected && electrode.LogicalUID != UID.ELECTRODE)
							{
								// An electrode typed Freereference is taken by its logical UID. A
								// CustomElectrode counts only as FREE when the device reports
								// OVERRIDE_FREE and the electrode's logical UID is FREE. If the
								// device does not report OVERRIDE_FREE, a CustomElectrode is used
								// by its own logical UID (the twin UID for a BION candidate), but
								// only when free referents are not involved.
								switch (UIDDefaultsEx.GetType(electrode.LogicalUID))
								{
								case UTID.Freereference:
									referentUID = electrode.LogicalUID;
									referentFound = true;
									break;
								case UTID.CustomElectrode:
								{
									if (FreeReferentsInvolved)
									{
										if (supportedReferentOperationModeListEx.Contains(ReferentOperationMode.OVERRIDE_FREE) && electrode.LogicalUID == UID.FREE)
										{
											referentUID = electrode.LogicalUID;
											referentFound = true;
										}
									}
									else if (supportedReferentOperationModeListEx.Contains(ReferentOperationMode.OVERRIDE_FREE))
									{
										if (electrode.LogicalUID == UID.FREE)
										{
											referentUID = electrode.LogicalUID;
											referentFound = true;
										}
									}
									else
									{
										referentUID = (isBion ? electrode.LogicalUID.GetTwinUID() : electrode.LogicalUID);
										referentFound = true;
									}
									break;
								}
								}
							}
						}
					}
					// The found UID is turned into a mode: M1_BION gives OVERRIDE_M1 and M2_BION
					// gives OVERRIDE_M2. FREE gives OVERRIDE_FREE only when free referents are
					// involved or the item was OVERRIDE_FREE; anything else becomes a custom mode
					// built from the UID. For example, a FREE electrode accepted for an
					// OVERRIDE_BION item while free referents are not involved yields a custom
					// mode rather than OVERRIDE_FREE.
					if (referentFound)
					{
						ReferentOperationMode referentMode = ReferentOperationMode.ERROR;
						switch (referentUID)
						{
						case UID.M1_BION:
							referentMode = ReferentOperationMode.OVERRIDE_M1;
							break;
						case UID.M2_BION:
							referentMode = ReferentOperationMode.OVERRIDE_M2;
							break;
						default:
							if (referentUID == UID.FREE && (FreeReferentsInvolved || item == ReferentOperationMode.OVERRIDE_FREE))
							{
								referentMode = ReferentOperationMode.OVERRIDE_FREE;
							}
							else
							{
								referentMode = ReferentForge.CreateCustomReferentOperationMode(referentUID);
							}
							break;
						}
						// Several items can resolve to the same mode, so duplicates are skipped.
						if (!list.Contains(referentMode))
						{
							list.Add(referentMode);
						}
					}
				}
			}
			else
			{
				list = supportedReferentOperationModeListEx;
			}
			// Sorting orders the modes by their enum values in both branches, so index 0 holds the
			// lowest value.
			list.Sort();
			return list;
		}

		/// <summary>
		/// Picks one referent mode for each detected master device and stores the set as the
		/// referent kit; a null parameter set leaves everything unchanged. Devices come from fresh
		/// detection, not from a session, and each device's list position is used as its device
		/// index.
		/// </summary>
		public static void SelectDefaultReferents(InputComposite Input, InputDefaultParameters InputPar)
		{
			if (InputPar == null)
			{
				return;
			}
			// Preference order: for each device, the first entry of this list found in its
			// supported list wins. The BION entries are built by OR-ing the OVERRIDE_BION flag
			// with a UID value.
			List<ReferentOperationMode> list = new List<ReferentOperationMode>();
			list.Add(ReferentOperationMode.OVERRIDE_ELE);
			list.Add(ReferentOperationMode.OVERRIDE_FREE);
			list.Add(ReferentOperationMode.OVERRIDE_CC);
			list.Add(ReferentOperationMode.ORIGINAL);
			list.Add(ReferentOperationMode.ORIGINAL_CC);
			list.Add(ReferentOperationMode.OVERRIDE_M1_M2);
			list.Add(ReferentOperationMode.OVERRIDE_M1_M2_CC);
			list.Add(ReferentOperationMode.OVERRIDE_M1);
			list.Add(ReferentOperationMode.OVERRIDE_M2);
			list.Add(ReferentOperationMode.OVERRIDE_BION | (ReferentOperationMode)UID.M2);
			list.Add(ReferentOperationMode.OVERRIDE_BION | (ReferentOperationMode)UID.FREE);
			list.Add(ReferentOperationMode.OVERRIDE_BION | (ReferentOperationMode)UID.FREE_BION);
			list.Add(ReferentOperationMode.OVERRIDE_BION | (ReferentOperationMode)UID.FREE_2);
			list.Add(ReferentOperationMode.OVERRIDE_BION | (ReferentOperationMode)UID.FREE_2_BION);
			List<DeviceDescription> compatibleDeviceDescriptionList = DeviceDetector.GetCompatibleDeviceDescriptionList(InputPar);
			List<Resource_MultiChannel> masterResourcesFromDeviceDescriptions = GetMasterResourcesFromDeviceDescriptions(compatibleDeviceDescriptionList);
			ReferentKitEx referentKitEx = new ReferentKitEx();
			if (masterResourcesFromDeviceDescriptions != null)
			{
				for (int i = 0; i < masterResourcesFromDeviceDescriptions.Count; i++)
				{
					Resource_MultiChannel resource_MultiChannel = masterResourcesFromDeviceDescriptions[i];
					// Input is dereferenced here, so it must be non-null whenever a master device
					// is found. A null commutation profile means the device's own mode list is
					// used unfiltered.
					List<ReferentOperationMode> logicalSupportedReferentOperationModeList = GetLogicalSupportedReferentOperationModeList(InputPar, resource_MultiChannel, i, Input.Commutation);
					ReferentOperationMode referentOperationMode = ReferentOperationMode.ERROR;
					// A null supported list gives UNDEFINED and an empty one leaves ERROR. A
					// non-empty list with no preferred entry falls back to its first,
					// lowest-sorted mode.
					if (logicalSupportedReferentOperationModeList != null)
					{
						if (logicalSupportedReferentOperationModeList.Count > 0)
						{
							foreach (ReferentOperationMode item in list)
							{
								if (!logicalSupportedReferentOperationModeList.Contains(item))
								{
									continue;
								}
								referentOperationMode = item;
								break;
							}
							if (referentOperationMode == ReferentOperationMode.ERROR)
							{
								referentOperationMode = logicalSupportedReferentOperationModeList[0];
							}
						}
					}
					else
					{
						referentOperationMode = ReferentOperationMode.UNDEFINED;
					}
					referentKitEx.Add(referentOperationMode, i);
				}
			}
			// With no master device, a single ERROR entry for device 0 is stored, so the kit is
			// never empty when Validate runs.
			if (referentKitEx.Count == 0)
			{
				referentKitEx.Add(ReferentOperationMode.ERROR, 0);
			}
			referentKitEx.Validate();
			InputPar.SetReferentKit(referentKitEx);
		}

		public static void TestReferentSupport()
		{
		}
	}
}
