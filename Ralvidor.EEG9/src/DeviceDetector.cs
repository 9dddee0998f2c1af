/*
 * Enumerates hardware by vendor and protocol, identifies the devices it finds, sorts the resulting
 * descriptions into primary and secondary roles, and keeps their checked flags consistent in a
 * device selector. EnumerateHardwareLaunch turns options into EnumerateFlags and binds the static
 * depository from SystemParameters. It then calls EnumerateHardware, which calls EnumerateDevices,
 * which calls EnumerateProtocolDevices once per protocol; each of those queries a DeviceInput and
 * may merge its results through the depository. Identification runs from
 * IdentifyDeviceDescriptionList or IdentifyHardware through IdentifySingleHardware to Identify,
 * which opens, powers, identifies and closes the device. The compatibility helpers put a master
 * first and drop connectable companions, and the check-state helpers uncheck a competing device
 * before another is checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.Hardware;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Parameters;
using Ralvidor.SharedTypes;
using Ralvidor.Essentials;
using System.Threading.Tasks;

namespace Ralvidor.EEG9
{
    public static class DeviceDetector
    {

        public static bool DebugMode = false;

        /// <summary>
        /// Gates NATIVE enumeration for RALVIDOR and VCP_DEVICE, the PULSE and STIM_PHOTO
        /// simulation passes for vendor ANY, and the whole companion pass in EnumerateHardware.
        /// </summary>
        static bool ScanCompanionProtocolsEnabled = true;
        /// <summary>
        /// When true, enumeration runs inside a Task that is started and then waited on at once.
        /// The caller still blocks until it ends, and a failure inside it comes back from Wait as
        /// an AggregateException.
        /// </summary>
        static bool AsyncEnumerate = true;
        /// <summary>
        /// Same Task-and-Wait pattern as AsyncEnumerate, applied to Identify in
        /// IdentifySingleHardware.
        /// </summary>
        static bool AsyncIdentify = true;
        /// <summary>
        /// Bound by EnumerateHardwareLaunch from SystemParameters and shared by every later call.
        /// While it is null, the depository merge in EnumerateProtocolDevices is skipped and
        /// RemoveDeviceDescription returns false.
        /// </summary>
        static DeviceDescriptionDepository DevDescDepository = null;
        /// <summary>
        /// Created on the first AddCustomDeviceDescription call and reused by later calls, so
        /// dialog state set up by Setup carries over between uses.
        /// </summary>
        static AddressDlg addressDlg = null;

        /// <summary>
        /// Maps a vendor and a requested protocol to one or more EnumerateProtocolDevices calls,
        /// choosing the hardware class and the actual protocol for each, and concatenates every
        /// non-null result. It never returns null. Vendors or protocols that no case handles yield
        /// an empty list.
        /// </summary>
        private static List<DeviceDescription> EnumerateDevices(DeviceInput deviceInput, VendorID Vendor, ProtocolClassID ProtocolID, EnumerateFlags Flags)
        {
            List<DeviceDescription> CompleteDevDescList = new List<DeviceDescription>();

            // For simulation, the simulator's description list is loaded from tuning config before
            // the vendor switch runs, so the simulated devices reflect the current settings
            // whichever vendor case follows.
            if (ProtocolID == ProtocolClassID.SIMULATION)
            {
                Ralvidor.Hardware.Common.SimEnumerator.SimDescList = Ralvidor.EEG9.Config.Data.TunePar.SimDescList;
            }
            List<DeviceDescription> ProtocolDeviceDescList = null;
            switch (Vendor)
            {
                case VendorID.RALVIDOR:
                case VendorID.VCP_DEVICE:
                    {
                        switch (ProtocolID)
                        {
                            // SMARTUSB is enumerated every time. VCPUSB is added only when
                            // EnumerateRequest is set, which EnumerateHardwareLaunch does for
                            // RefreshUserAttach and StartupLoad.
                            case ProtocolClassID.SMARTUSB:
                                ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolClassID.SMARTUSB, Flags);
                                if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                // The bitwise test against zero is equivalent to HasFlag for this
                                // single flag.
                                if ((Flags & EnumerateFlags.EnumerateRequest) > 0)
                                {
                                    ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolClassID.VCPUSB, Flags);
                                    if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                }
                                break;
                            case ProtocolClassID.NATIVE:
                                if (ScanCompanionProtocolsEnabled)
                                {
                                    ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolClassID.NATIVE, Flags);
                                    if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                }
                                break;
                            // The bridge protocol list comes from FTDIChecker. A null list means
                            // nothing is enumerated and the adapters message is shown instead.
                            case ProtocolClassID.BRIDGED_1:
                                {
                                    // NATIVE serves as a "nothing found yet" marker. It is
                                    // overwritten only by a bridge protocol whose enumeration
                                    // returned at least one description.
                                    ProtocolClassID FoundProtocol = ProtocolClassID.NATIVE;
                                    List<ProtocolClassID> _UsedProtocolList = FTDIChecker.GetBridgeProtocolList();
                                    if (_UsedProtocolList != null)
                                    {
                                        foreach (ProtocolClassID _Protocol in _UsedProtocolList)
                                        {
                                            ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, _Protocol, Flags);
                                            if (ProtocolDeviceDescList != null && ProtocolDeviceDescList.Count > 0)
                                            {
                                                CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                                FoundProtocol = _Protocol;
                                            }
                                        }
                                        // Reached after trying every bridge protocol. If none of
                                        // them produced a description, FoundProtocol is still
                                        // NATIVE and the no-devices message appears.
                                        if (FoundProtocol == ProtocolClassID.NATIVE) MessageBox.Show("_No any SmartAIR devices found!");
                                    }
                                    else
                                    {
                                        MessageBox.Show("_No any SmartAIR Adapters found!");
                                    }
                                }
                                break;
                            // Any other protocol requested for these two vendors is passed through
                            // unchanged with an undefined hardware class.
                            default:
                                ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolID, Flags);
                                if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                break;
                        }
                        break;
                    }
                // STARLAB ties a hardware class to some protocols: NATIVE enumerates SENSORS and
                // VENDOR_EXT_PROTOCOL_1 enumerates STIM_PHOTO. A protocol not listed here matches
                // no case and adds nothing.
                case VendorID.STARLAB:
                    {
                        switch (ProtocolID)
                        {
                            case ProtocolClassID.NATIVE:
                                ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.SENSORS, ProtocolClassID.NATIVE, Flags);
                                if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                break;
                            case ProtocolClassID.VENDOR_EXT_PROTOCOL_1:
                                ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.STIM_PHOTO, ProtocolClassID.VENDOR_EXT_PROTOCOL_1, Flags, ExtentionButtons.StandardMask);
                                if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                break;
                            case ProtocolClassID.VENDOR_EXT_PROTOCOL_2:
                            case ProtocolClassID.SIMULATION:
                            case ProtocolClassID.VENDOR_EXT_PROTOCOL_3:
                                ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolID, Flags);
                                if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                break;
                        }
                        break;
                    }
                // For DEMO, every request other than SIMULATION is redirected to DEMO_NETWORK.
                case VendorID.DEMO:
                    {
                        if (ProtocolID == ProtocolClassID.SIMULATION)
                            ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolID, Flags);
                        else
                            ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolClassID.DEMO_NETWORK, Flags);
                        if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                        break;
                    }
                // CONTEC ignores the requested protocol and always uses CONTEC_SMART_PROTOCOL.
                case VendorID.CONTEC:
                    {
                        ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolClassID.CONTEC_SMART_PROTOCOL, Flags, ExtentionButtons.StandardMask);
                        if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                        break;
                    }
                case VendorID.HOME_MAC_EEG:
                    {
                        // HOME_MAC_EEG enumerates only when protocol 1 is requested; any other
                        // protocol yields an empty list.
                        if (ProtocolID == ProtocolClassID.HOME_MAC_PROTOCOL_1)
                        {
                            ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolClassID.HOME_MAC_PROTOCOL_1, Flags, ExtentionButtons.StandardMask);
                            if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                        }
                        break;
                    }
                case VendorID.PARADAYM:
                    {
                        // PARADAYM ignores the requested protocol and enumerates VCPLIB as
                        // STIM_AUDIO hardware.
                        ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.STIM_AUDIO, ProtocolClassID.VCPLIB, Flags, ExtentionButtons.StandardMask);
                        if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                        break;
                    }
                case VendorID.ANY:
                    {
                        // For vendor ANY only SIMULATION does anything. It runs an undefined-class
                        // pass and, when companion scanning is on, separate PULSE and STIM_PHOTO
                        // passes. The NATIVE companion pass from EnumerateHardware therefore adds
                        // nothing for ANY.
                        if (ProtocolID == ProtocolClassID.SIMULATION)
                        {
                            ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.UNDEFINED, ProtocolClassID.SIMULATION, Flags);
                            if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                            if (ScanCompanionProtocolsEnabled)
                            {
                                ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.PULSE, ProtocolClassID.SIMULATION, Flags);
                                if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                                ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.STIM_PHOTO, ProtocolClassID.SIMULATION, Flags);
                                if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                            }
                        }
                        break;
                    }
                case VendorID.CC_BIOSENSE:
                    {
                        // CC_BIOSENSE keeps the requested protocol but narrows enumeration to
                        // PULSE hardware.
                        ProtocolDeviceDescList = EnumerateProtocolDevices(deviceInput, Vendor, HardwareClassID.PULSE, ProtocolID, Flags);
                        if (ProtocolDeviceDescList != null) CompleteDevDescList.AddRange(ProtocolDeviceDescList);
                        break;
                    }
                // DSP_MODULE and SEMA are matched explicitly but enumerate nothing, so they return
                // the empty list.
                case VendorID.DSP_MODULE:
                    break;
                case VendorID.SEMA:
                    break;
            }
            return CompleteDevDescList;
        }

        /// <summary>
        /// Enumerates one protocol on the given DeviceInput. On a short-detect request for a
        /// long-detection protocol, it checks the protocol library instead. It returns null only
        /// when a BLE protocol cannot run on this OS. Otherwise it returns a list, which may be the
        /// depository's view rather than the freshly found devices. extentionButtons is used only
        /// when an error is reported.
        /// </summary>
        static List<DeviceDescription> EnumerateProtocolDevices(DeviceInput deviceInput, VendorID vendor, HardwareClassID HardwareClass, ProtocolClassID protocolClassID, EnumerateFlags Flags, ExtentionButtons extentionButtons = ExtentionButtons.StandardMask)
        {
            List<DeviceDescription> protocolDescriptions = new List<DeviceDescription>();
            bool isShortDetection = Flags.HasFlag(EnumerateFlags.ShortDetect);
            // Long-detection protocols are not enumerated on a short-detect request. Every other
            // protocol is always enumerated.
            bool doEnumerate = !isShortDetection;
            // Trace: with ShortDetect set and a long-detection protocol, doEnumerate stays false.
            // With ShortDetect and a quick protocol it becomes true, and without ShortDetect it is
            // true from the start.
            if (!protocolClassID.IsLongDetection())
            {
                doEnumerate = true;
            }
            if (doEnumerate && protocolClassID.RequiresBTHLELibrary())
            {
                bool bleSupported = false;
                // BLE support is taken as Windows NT with a major version of at least 10. The
                // check runs only when enumeration would happen, so a skipped long protocol never
                // shows this warning.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 10)
                {
                    bleSupported = true;
                }
                if (!bleSupported)
                {
                    MBox.Show(Strings.HardwareOptionsPage_BLE_Windows_Warning, "", SystemIcons.Error);
                    // Callers test for null before adding the result, so this return drops the
                    // protocol without adding anything.
                    return null;
                }
            }
            if (doEnumerate)
            {
                // For dongle protocols, CoreStock.KillAll is called before Enumerate so that its
                // effect is in place when enumeration starts.
                if (protocolClassID.IsDongle()) CoreStock.KillAll(protocolClassID);
                if (AsyncEnumerate == true)
                {
                    // The lambda captures protocolDescriptions, so the ref argument inside the
                    // task writes to the same variable that is read after Wait returns.
                    Task EnumerateTask = new Task(() =>
                    {
                        deviceInput.Enumerate(vendor, HardwareClass, protocolClassID, ref protocolDescriptions);
                    });
                    EnumerateTask.Start();
                    EnumerateTask.Wait();
                }
                else deviceInput.Enumerate(vendor, HardwareClass, protocolClassID, ref protocolDescriptions);
                // When a specific vendor is requested, descriptions whose resource reports a
                // different vendor are removed; descriptions with a null Resource are kept.
                // Example: a request for RALVIDOR that returns a CONTEC resource drops that entry.
                if (vendor != VendorID.ANY)
                {
                    if (protocolDescriptions != null) protocolDescriptions.RemoveAll(x => { if (x.Resource != null && x.Resource.Vendor != vendor) return true; else return false; });
                }
            }
            else if (isShortDetection)
            {
                // A long-detection protocol on a short-detect request gets no device list. A
                // throwaway description in INIT_WITHOUT_ENUMERATING mode lets CheckProtocolLibrary
                // set HALError, which the block below then reports.
                DeviceDescription deviceDesc = new DeviceDescription(HardwareClass, protocolClassID, ProtocolMode.INIT_WITHOUT_ENUMERATING);
                deviceInput.CheckProtocolLibrary(deviceDesc);
            }
            bool criticalErrorDetected = false;
            // Errors are reported only on short detection and only for protocols that need one of
            // the FTDI, low-level, BLE or NVX libraries. HALError after a full enumeration is not
            // reported here.
            if (isShortDetection && (protocolClassID.RequiresFTDILibrary() || protocolClassID.RequiresSmartLowLevelLibrary() || protocolClassID.RequiresBTHLELibrary() || protocolClassID.RequiresNVXLibrary()))
            {
                if (deviceInput.HALError.Code != HALErrorCode.HAL_NO_ERROR)
                {
                    string strDetails = "";
                    ErrorManager.ProcessError(deviceInput.HALError.Code, strDetails, extentionButtons);
                    // A user cancel is still passed to ErrorManager but does not count as
                    // critical. Any other error code blocks the depository merge below.
                    if (deviceInput.HALError.Code != (HALErrorCode)BaseErrorCode.UserCancel)
                    {
                        criticalErrorDetected = true;
                    }
                }
            }
            // The merge runs only for enumeration requests with a bound depository. The found
            // descriptions go in, then ExtractDevices replaces protocolDescriptions with what the
            // depository holds for this protocol.
            if (!criticalErrorDetected && Flags.HasFlag(EnumerateFlags.EnumerateRequest) && DevDescDepository != null)
            {
                if (protocolDescriptions != null) DevDescDepository.AddDevices(protocolDescriptions);
                DevDescDepository.ExtractDevices(protocolClassID, out protocolDescriptions);
            }
            return protocolDescriptions;
        }

        /// <summary>
        /// Runs the primary pass and, if asked, the companion pass on separate DeviceInput
        /// instances, and appends both into one list. It returns true whenever no exception
        /// escapes. The finally block restores the cursor even if enumeration throws.
        /// </summary>
        static bool EnumerateHardware(VendorID Vendor, ProtocolClassID ProtocolID, EnumerateFlags Flags, out List<DeviceDescription> ResultDevDescList)
        {
            try
            {
                // DoEvents pumps pending window messages so the UI repaints before the blocking
                // enumeration and the wait cursor take over.
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                ResultDevDescList = new List<DeviceDescription>();
                DeviceInput devInput = new DeviceInput();
                List<DeviceDescription> PrimaryDevDescList = EnumerateDevices(devInput, Vendor, ProtocolID, Flags);
                if (PrimaryDevDescList != null) ResultDevDescList.AddRange(PrimaryDevDescList);
                // The companion pass asks the same vendor for NATIVE devices. Example: vendor
                // RALVIDOR with SMARTUSB and Companions set enumerates SMARTUSB (plus VCPUSB on
                // requests) and then NATIVE.
                if (Flags.HasFlag(EnumerateFlags.Companions) && ScanCompanionProtocolsEnabled)
                {
                    List<DeviceDescription> CompanionDevDescList = new List<DeviceDescription>();
                    DeviceInput companionInput = new DeviceInput();
                    List<DeviceDescription> companionDevDescList = EnumerateDevices(companionInput, Vendor, ProtocolClassID.NATIVE, Flags);
                    CompanionDevDescList.AddRange(companionDevDescList);
                    if (CompanionDevDescList != null) ResultDevDescList.AddRange(CompanionDevDescList);
                }
                return true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Entry point for enumeration. It returns null only for a null SysPar; otherwise it
        /// returns the list from EnumerateHardware. The depository is created on SysPar if missing
        /// and bound to the static field, so its contents carry over between launches.
        /// </summary>
        public static List<DeviceDescription> EnumerateHardwareLaunch(VendorID Vendor, ProtocolClassID ProtocolID, EnumOptions options, HardwareType EnumHardType, SystemParameters SysPar)
        {
            if (SysPar == null) return null;
            if (SysPar.DevDescDepository == null) SysPar.DevDescDepository = new DeviceDescriptionDepository();
            DevDescDepository = SysPar.DevDescDepository;

            // Each option is compared by equality, so one option sets at most one of the first
            // four flags. The flags built here never include ShortDetect, so every protocol
            // reached through this path is fully enumerated.
            EnumerateFlags Flags = EnumerateFlags.None;
            if (options == EnumOptions.VendorUserSelect) Flags |= EnumerateFlags.VendorUserSwitch;
            if (options == EnumOptions.ProtocolUserSelect) Flags |= EnumerateFlags.ProtocolUserSwitch;
            if (options == EnumOptions.RefreshUserAttach) Flags |= EnumerateFlags.EnumerateRequest;
            if (options == EnumOptions.StartupLoad) Flags |= EnumerateFlags.EnumerateRequest;
            if (EnumHardType.HasFlag(HardwareType.Primary)) Flags |= EnumerateFlags.Primary;
            if (EnumHardType.HasFlag(HardwareType.Companions)) Flags |= EnumerateFlags.Companions;

            List<DeviceDescription> ResultDevDescList = null;
            // The boolean result is not used; the caller gets the list directly.
            bool res = EnumerateHardware(Vendor, ProtocolID, Flags, out ResultDevDescList);

            return ResultDevDescList;
        }

        /// <summary>
        /// Runs the identification sequence on one description: Open, PowerOn, Identify, PowerOff,
        /// Close. PowerOff runs only after a successful Identify, and Close runs whenever Open
        /// succeeded, even if power-on or identify failed. If Open fails, nothing else is
        /// attempted.
        /// </summary>
        static void Identify(DeviceInput deviceInput, DeviceDescription deviceDescription, bool ImmediateClose)
        {
            bool res = deviceInput.Open(deviceDescription);
            if (res)
            {
                if (deviceInput.PowerOn())
                {
                    var identifyResult = deviceInput.Identify(true);
                    if (identifyResult)
                    {
                        deviceInput.PowerOff();
                    }
                }
                deviceInput.Close(ImmediateClose);
            }
        }

        /// <summary>
        /// Identifies one device and returns true only if the description's State differs from its
        /// state before the call. Callers use that as the "something changed" signal. It returns
        /// false for a null description without touching the DeviceInput.
        /// </summary>
        public static bool IdentifySingleHardware(DeviceInput deviceInput, DeviceDescription devDesc)
        {
            if (devDesc == null) return false;
            // The state is saved before identification because it is compared afterwards and may
            // be restored.
            DeviceState PrevState = devDesc.State;

            if (AsyncIdentify == true)
            {
                Task IdentifyTask = new Task(() =>
                {
                    Identify(deviceInput, devDesc, true);
                });
                IdentifyTask.Start();
                IdentifyTask.Wait();
            }
            else
                Identify(deviceInput, devDesc, true);

            // An ERROR device left BUSY by the attempt is put back to ERROR. Example: ERROR
            // becomes BUSY, is reset to ERROR, and the method returns false. READY becoming BUSY
            // is kept, and the method returns true.
            if (devDesc.State == DeviceState.BUSY && PrevState == DeviceState.ERROR) devDesc.State = PrevState;

            // Only these four HAL codes are shown to the user here, with no extra buttons; other
            // error codes pass silently from this method.
            if (deviceInput.HALError.Code == HALErrorCode.WRONG_PROTOCOL_OR_BAUDRATE ||
                deviceInput.HALError.Code == HALErrorCode.INVALID_FTDID_MINIUSB_ID ||
                deviceInput.HALError.Code == HALErrorCode.TOO_OLD_SYSTEM_VERSION ||
                deviceInput.HALError.Code == HALErrorCode.TOO_OLD_ADAPTER_VERSION)
            {
                ExtentionButtons extentionButtons = ExtentionButtons.None;
                string str = null;
                ErrorManager.ProcessError(deviceInput.HALError.Code, str, extentionButtons);
            }

            return devDesc.State != PrevState;
        }

        /// <summary>
        /// Identifies one selector entry and refreshes its gallery value only when its state
        /// changed. Without Forced, it proceeds only when the device controller is idle and the
        /// entry is not BUSY, ERROR or READY. Forced skips both checks.
        /// </summary>
        public static bool IdentifyHardware(DeviceSelector DevSel, IDeviceDescriptionLink dlink, bool Forced)
        {
            if (dlink == null) return false;

            if (!Forced)
            {
                DeviceState currentState = dlink.GetState();
                if (Program.DeviceController.IsIdle)
                {
                    switch (currentState)
                    {
                        case DeviceState.BUSY:
                        case DeviceState.ERROR:
                        case DeviceState.READY:
                            return false;
                    }
                }
                else return false;
            }

            bool bRes = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DeviceInput deviceInput = new DeviceInput();
                // The link is cast to DeviceDescription. A link of another type becomes null,
                // which IdentifySingleHardware turns into false.
                bRes = IdentifySingleHardware(deviceInput, dlink as DeviceDescription);
                if (bRes) DevSel.UpdateGalleryValue(dlink);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return bRes;
        }

        /// <summary>
        /// For each link, decides whether to identify it and then runs IdentifySingleHardware on a
        /// fresh DeviceInput. Selection runs in this order: ALL mode, then matching primary or
        /// secondary bundle category, then NATIVE protocol. After that, long-identify,
        /// dependent-skip and busy devices are filtered out. The DebugMode parameter hides the
        /// static field of the same name.
        /// </summary>
        public static void IdentifyDeviceDescriptionList(List<IDeviceDescriptionLink> FullDevLinkList, DeviceDetectBundle PrimaryBundle, DeviceDetectBundle SecondaryBundle, HardwareIdentifyMode IdentifyMode_, bool DebugMode)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (FullDevLinkList != null)
                {
                    foreach (IDeviceDescriptionLink Link in FullDevLinkList)
                    {
                        DeviceInput deviceInput = new DeviceInput();
                        DeviceDescription devDesc = Link as DeviceDescription;
                        bool iden = false;

                        // ALL selects every link, so the bundle checks below are skipped.
                        if (!iden && IdentifyMode_.HasFlag(HardwareIdentifyMode.ALL))
                        {
                            iden = true;
                        }
                        if (!iden)
                        {
                            if (IdentifyMode_.HasFlag(HardwareIdentifyMode.PRIMARY) && PrimaryBundle.Valid)
                            {
                                // The primary and secondary checks pass true and false
                                // respectively to GetCategoryID, so each bundle is compared using
                                // the same mode on both sides.
                                if (PrimaryBundle.GetCategoryID(true) == Link.GetDeviceDetectBundle().GetCategoryID(true))
                                {
                                    iden = true;
                                }
                            }
                            if (IdentifyMode_.HasFlag(HardwareIdentifyMode.SECONDARY) && SecondaryBundle.Valid)
                            {
                                if (SecondaryBundle.GetCategoryID(false) == Link.GetDeviceDetectBundle().GetCategoryID(false))
                                {
                                    iden = true;
                                }
                            }
                        }
                        // Descriptions on the NATIVE protocol are selected even when no mode or
                        // bundle matched.
                        if (!iden && devDesc != null && devDesc.ProtocolClass == ProtocolClassID.NATIVE)
                        {
                            iden = true;
                        }
                        if (iden)
                        {
                            // Long-identify devices are identified only in FORCED mode and only
                            // when the link is CHECKED. Otherwise
                            // CoreStock.UpdateDeviceDescription is called on them and
                            // identification is cancelled.
                            if (IsLongIdentify(Link as DeviceDescription))
                            {
                                if (!(IdentifyMode_.HasFlag(HardwareIdentifyMode.FORCED) && Link.Flags.HasFlag(DeviceDescriptionLinkFlags.CHECKED)))
                                {
                                    CoreStock.UpdateDeviceDescription(Link as DeviceDescription);
                                    iden = false;
                                }
                            }

                            DeviceState PrevState = Link.GetState();
                            // A DEPENDENT-state link flagged SKIP_IDENTIFY is skipped unless it
                            // carries GENERIC_SIM or SIMULATOR, which keeps simulated dependents
                            // identifiable.
                            if (PrevState == DeviceState.DEPENDENT && !(Link.Flags.HasFlag(DeviceDescriptionLinkFlags.GENERIC_SIM) || Link.Flags.HasFlag(DeviceDescriptionLinkFlags.SIMULATOR)) && Link.Flags.HasFlag(DeviceDescriptionLinkFlags.SKIP_IDENTIFY))
                            {
                                iden = false;
                            }
                            if (iden)
                            {
                                // A device that is already BUSY is not identified again, and its
                                // state is left as is.
                                if (PrevState != DeviceState.BUSY)
                                {
                                    IdentifySingleHardware(deviceInput, Link as DeviceDescription);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the address dialog and, on OK, registers a manual network EEG description in
        /// SysPars' depository. It returns true only if the depository accepted it, and
        /// TargetDevDesc then receives the depository's out value. A failed Setup, a cancelled
        /// dialog or a missing depository leave the result false.
        /// </summary>
        public static bool AddCustomDeviceDescription(NetworkParameters NetPars, SystemParameters SysPars, ref DeviceDescription TargetDevDesc)
        {
            bool bResult = false;

            if (addressDlg == null) addressDlg = new AddressDlg();

            string addr_str = "";
            if (!string.IsNullOrEmpty(NetPars.LastManualLANDeviceAddress))
            {
                IPAddressParseError ipError = IPAddressParseError.Success;
                addr_str = DeviceDescriptionDepository.ValidateIPAddress(NetPars.LastManualLANDeviceAddress, true, ref ipError);
            }

            if (addressDlg.Setup(NetPars, AddressDialogOptions.IPSettingsEnabled, TargetDevDesc) && addressDlg.ShowDialog() == DialogResult.OK)
            {
                // Reassigning the parameter changes only the local reference. The clone is read
                // just below for the address the user entered.
                NetPars = addressDlg.ResultNetPars.Clone() as NetworkParameters;

                DeviceDescription newDevDesc = new DeviceDescription(HardwareClassID.EEG);
                newDevDesc.ProtocolClass = ProtocolClassID.NETWORK;
                // USER_BAUD_MANUAL makes this description long-identify if it is ever switched to
                // SIMULATION, per IsLongIdentify.
                newDevDesc.ProtocolMode = ProtocolMode.USER_BAUD_MANUAL;
                newDevDesc.Address = NetPars.LastManualLANDeviceAddress;
                newDevDesc.DriverSerialNumber = "";

                if (SysPars.DevDescDepository != null)
                {
                    bResult = SysPars.DevDescDepository.AddNewDeviceDescription(newDevDesc, out TargetDevDesc);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Removes a description from the static depository bound by the last
        /// EnumerateHardwareLaunch rather than from SysPar. It returns false for a null
        /// description, an unbound depository or a failed removal.
        /// </summary>
        public static bool RemoveDeviceDescription(SystemParameters SysPar, DeviceDescription DevDesc)
        {
            if (DevDesc == null) return false;
            if (DevDescDepository == null) return false;
            bool bResult = DevDescDepository.RemoveDeviceDescription(DevDesc);
            if (bResult)
            {
                IDeviceDescriptionLink dLink = DevDesc as IDeviceDescriptionLink;
                // After a successful removal, CHECKED is cleared so a removed device does not stay
                // selected in lists that still hold the instance.
                if (dLink != null && dLink.Flags.HasFlag(DeviceDescriptionLinkFlags.CHECKED))
                {
                    dLink.Flags &= ~DeviceDescriptionLinkFlags.CHECKED;
                }
            }
            return bResult;
        }

        #region CHECKBOX_ENABLING

        /// <summary>
        /// Rates SecondaryDesc relative to PrimaryDesc. With a master-class primary, the result
        /// depends on the secondary class and on the auxiliary hardware codes in the master's
        /// resource. PULSE or POLY primaries yield Master only when the secondary is a master
        /// class. Any other primary yields Unknown.
        /// </summary>
        public static CompabilityRole GetCompabilityRole(DeviceDescription PrimaryDesc, DeviceDescription SecondaryDesc)
        {
            if (PrimaryDesc == null || SecondaryDesc == null) return CompabilityRole.Undetermined;

            CompabilityRole Result = CompabilityRole.Unknown;
            if (PrimaryDesc.HardwareClass.IsMaster())
            {
                VendorID vendor = PrimaryDesc.Resource.Vendor;
                // A master whose resource vendor is VCP_DEVICE is rejected before the secondary
                // class is examined.
                if (vendor == VendorID.VCP_DEVICE)
                    return CompabilityRole.Incompatible;
                switch (SecondaryDesc.HardwareClass)
                {
                    case HardwareClassID.EEG:
                    case HardwareClassID.BFB:
                        Result = CompabilityRole.Master;
                        break;
                    case HardwareClassID.PULSE:
                        {
                            Resource_MultiChannel _MasterRes = PrimaryDesc.Resource as Resource_MultiChannel;
                            Resource_Pulse _SlaveRes = SecondaryDesc.Resource as Resource_Pulse;
                            // A non-NATIVE pulse device counts as a separate Slave. A NATIVE pulse
                            // device needs typed resources with known versions and the PULSE1 bit
                            // in the master's codes to be Connectable.
                            if (SecondaryDesc.ProtocolClass == ProtocolClassID.NATIVE)
                            {
                                if (_MasterRes != null && _SlaveRes != null)
                                {
                                    // A version of zero on either side means the capabilities are
                                    // not known yet, giving Undetermined rather than Incompatible.
                                    if (_MasterRes.Version > 0 && _SlaveRes.Version > 0)
                                    {
                                        AuxiliarySupportHardware HardwareCodes = _MasterRes.GetAuxiliarySupportHardwareCodes();
                                        if (HardwareCodes.HasFlag(AuxiliarySupportHardware.PULSE1)) Result = CompabilityRole.Connectable;
                                        else Result = CompabilityRole.Incompatible;
                                    }
                                    else Result = CompabilityRole.Undetermined;
                                }
                                else Result = CompabilityRole.Unknown;
                            }
                            else Result = CompabilityRole.Slave;
                            break;
                        }
                    case HardwareClassID.POLY:
                        Result = CompabilityRole.Slave;
                        break;

                    case HardwareClassID.STIM_PHOTO:
                    case HardwareClassID.STIM_AUDIO:
                        {
                            Resource_MultiChannel _MasterRes = PrimaryDesc.Resource as Resource_MultiChannel;
                            Resource_Auxiliary _SlaveRes = SecondaryDesc.Resource as Resource_Auxiliary;
                            if (_MasterRes != null && _SlaveRes != null)
                            {
                                if (_MasterRes.Version > 0 && _SlaveRes.Version > 0)
                                {
                                    AuxiliarySupportHardware MasterCodes = _MasterRes.GetAuxiliarySupportHardwareCodes();
                                    AuxiliarySupportHardware SlaveCodes = _SlaveRes.GetAuxiliarySupportHardwareCodes();
                                    // Stimulators are Connectable when master and slave codes
                                    // share any bit. Example: a master with PULSE1 and GSR and a
                                    // slave with only PULSE1 overlap, so the pair is Connectable.
                                    if ((SlaveCodes & MasterCodes) > 0)
                                        Result = CompabilityRole.Connectable;
                                    else
                                        Result = CompabilityRole.Incompatible;
                                }
                                else Result = CompabilityRole.Undetermined;
                            }
                            else Result = CompabilityRole.Unknown;
                            break;
                        }
                    case HardwareClassID.SENSORS:
                        {
                            Resource_MultiChannel _MasterRes = PrimaryDesc.Resource as Resource_MultiChannel;
                            // A master resource that is not multichannel leaves Result at Unknown.
                            if (_MasterRes == null) break;
                            if (_MasterRes.Version > 0)
                            {
                                AuxiliarySupportHardware HardwareCodes = _MasterRes.GetAuxiliarySupportHardwareCodes();
                                if (HardwareCodes.HasFlag(AuxiliarySupportHardware.GSR)) Result = CompabilityRole.Connectable;
                                else Result = CompabilityRole.Incompatible;
                            }
                            else Result = CompabilityRole.Undetermined;
                            break;
                        }
                    default:
                        {
                            Result = CompabilityRole.Incompatible;
                            break;
                        }
                }
            }
            else if (PrimaryDesc.HardwareClass == HardwareClassID.PULSE)
            {
                if (SecondaryDesc.HardwareClass.IsMaster()) Result = CompabilityRole.Master;
                else Result = CompabilityRole.Incompatible;
            }
            else if (PrimaryDesc.HardwareClass == HardwareClassID.POLY)
            {
                if (SecondaryDesc.HardwareClass.IsMaster()) Result = CompabilityRole.Master;
                else Result = CompabilityRole.Incompatible;
            }
            return Result;
        }

        /// <summary>
        /// Gives a device's role on its own, with no partner. EEG and BFB are Master, sensors and
        /// stimulators are Connectable. PULSE and POLY are Master only if their class reports
        /// IsMaster, otherwise Slave. Other classes and null give Undetermined.
        /// </summary>
        public static CompabilityRole GetGeneralRole(DeviceDescription Desc)
        {
            if (Desc == null) return CompabilityRole.Undetermined;

            switch (Desc.HardwareClass)
            {
                case HardwareClassID.EEG:
                case HardwareClassID.BFB: return CompabilityRole.Master;
                case HardwareClassID.PULSE:
                case HardwareClassID.POLY:
                    {
                        if (Desc.HardwareClass.IsMaster()) return CompabilityRole.Master;
                        return CompabilityRole.Slave;
                    }
                case HardwareClassID.SENSORS: return CompabilityRole.Connectable;
                case HardwareClassID.STIM_PHOTO:
                case HardwareClassID.STIM_AUDIO: return CompabilityRole.Connectable;
            }
            return CompabilityRole.Undetermined;
        }

        /// <summary>
        /// Sorts one description into the two lists by its general role: Master goes to primary,
        /// Slave and Connectable go to secondary, anything else is dropped. Clones are added so the
        /// lists do not share instances with the source. Both lists must be non-null.
        /// </summary>
        public static void ArrangeByRole(DeviceDescription DevDesc, List<DeviceDescription> PrimaryDevList, List<DeviceDescription> SecondaryDevList)
        {
            if (DevDesc == null) return;

            CompabilityRole role = GetGeneralRole(DevDesc);
            if (role == CompabilityRole.Master)
            {
                PrimaryDevList.Add(DevDesc.Clone() as DeviceDescription);
            }
            else if (role == CompabilityRole.Slave)
            {
                SecondaryDevList.Add(DevDesc.Clone() as DeviceDescription);
            }
            else if (role == CompabilityRole.Connectable)
            {
                SecondaryDevList.Add(DevDesc.Clone() as DeviceDescription);
            }
        }

        /// <summary>
        /// Reorders DevDescList in place so that the caller's list changes too, then builds the
        /// compatible subset. It returns null for a null or empty input.
        /// </summary>
        public static List<DeviceDescription> GetCompatibleDeviceDescriptionList(List<DeviceDescription> DevDescList, out bool InternalPulseDetected)
        {
            InternalPulseDetected = false;
            if (DevDescList == null) return null;
            if (DevDescList.Count == 0) return null;

            List<DeviceDescription> Result = new List<DeviceDescription>();
            if (DevDescList.Count > 1)
            {
                // Pairwise pass: a later master-class entry j swaps ahead of entry i when i is
                // semi-master, or when i is a dependent master and j is not dependent. Example:
                // [A, B] with A semi-master and B master becomes [B, A].
                for (int i = 0; i < DevDescList.Count; i++)
                {
                    for (int j = i + 1; j < DevDescList.Count; j++)
                    {
                        bool replace = false;
                        if (DevDescList[j].HardwareClass.IsMaster())
                        {
                            if (DevDescList[i].HardwareClass.IsSemiMaster()) replace = true;
                            else if (DevDescList[i].HardwareClass.IsMaster())
                            {
                                if (DevDescList[i].DependentDevice && !DevDescList[j].DependentDevice) replace = true;
                            }
                        }
                        if (replace)
                        {
                            DeviceDescription TransitDevDesc = DevDescList[j];
                            DevDescList[j] = DevDescList[i];
                            DevDescList[i] = TransitDevDesc;
                        }
                    }
                }
            }
            DeviceDescription MainDevDesc = null;
            for (int i = 0; i < DevDescList.Count; i++)
            {
                bool Add = true;
                // The first entry after reordering becomes the main device only if its general
                // role is Master or Slave. Otherwise it is dropped and, with MainDevDesc null,
                // every later entry is dropped too, giving an empty list.
                if (i == 0)
                {
                    CompabilityRole role = GetGeneralRole(DevDescList[i]);
                    if (role == CompabilityRole.Master || role == CompabilityRole.Slave)
                    {
                        MainDevDesc = DevDescList[i];
                    }
                    else Add = false;
                }
                else if (MainDevDesc != null)
                {
                    // Later entries are dropped only when Connectable to the main device, since
                    // they run through it. Every other role, including Incompatible and Unknown,
                    // is kept.
                    CompabilityRole CompRole = GetCompabilityRole(MainDevDesc, DevDescList[i]);
                    if (CompRole == CompabilityRole.Connectable)
                    {
                        Add = false;
                    }
                    // A Connectable PULSE entry is the one case that sets InternalPulseDetected.
                    // Example: a master whose codes include PULSE1 with a NATIVE pulse device sets
                    // the flag and omits the pulse entry.
                    if (DevDescList[i].HardwareClass == HardwareClassID.PULSE && CompRole == CompabilityRole.Connectable)
                    {
                        InternalPulseDetected = true;
                    }
                }
                else Add = false;
                if (Add)
                {
                    Result.Add(DevDescList[i]);
                }
            }
            return Result;
        }

        /// <summary>
        /// Convenience overload that discards the internal-pulse flag.
        /// </summary>
        public static List<DeviceDescription> GetCompatibleDeviceDescriptionList(this InputDefaultParameters InputDefPar)
        {
            bool InternalPulseDetected = false;
            return GetCompatibleDeviceDescriptionList(InputDefPar, out InternalPulseDetected);
        }

        public static List<DeviceDescription> GetCompatibleDeviceDescriptionList(this InputDefaultParameters InputDefPar, out bool InternalPulseDeteted)
        {
            InternalPulseDeteted = false;
            if (InputDefPar == null) return null;
            // Works on InputDefPar.MainDevDesc itself, so that list is reordered in place as a
            // side effect.
            return GetCompatibleDeviceDescriptionList(InputDefPar.MainDevDesc, out InternalPulseDeteted);
        }

        /// <summary>
        /// Returns the entry at Index in the compatible list, or null when the list is null or the
        /// index is negative or past its end.
        /// </summary>
        static DeviceDescription GetCompatibleDeviceDescription(this InputDefaultParameters InputDefPar, int Index)
        {
            bool InternalPulseDetected = false;
            if (InputDefPar == null) return null;
            List<DeviceDescription> CompatibleDevDescList = GetCompatibleDeviceDescriptionList(InputDefPar, out InternalPulseDetected);
            if (CompatibleDevDescList != null && Index < CompatibleDevDescList.Count && Index >= 0)
            {
                return CompatibleDevDescList[Index];
            }
            else return null;
        }

        public static DeviceDescription GetMainCompatibleDeviceDescription(this InputDefaultParameters InputDefPar)
        {
            // Index 0 is the main device chosen after reordering, or null if none qualified.
            return GetCompatibleDeviceDescription(InputDefPar, 0);
        }

        /// <summary>
        /// Primary mode lists EEG, BFB and POLY as expandable and expanded. Secondary mode lists
        /// five categories, each expanded according to its bit in the configured
        /// DevSelectorCatExpanded mask. POLY appears in both modes.
        /// </summary>
        public static List<CategoryDescription> GetCategories(bool PrimaryMode)
        {
            List<CategoryDescription> catList = new List<CategoryDescription>();

            if (PrimaryMode)
            {
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.EEG), GetCategoryName(HardwareClassID.EEG), true, true));
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.BFB), GetCategoryName(HardwareClassID.BFB), true, true));
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.POLY), GetCategoryName(HardwareClassID.POLY), true, true));
            }
            else
            {
                DeviceSelectorCategories ExpandList = Config.Data.TunePar.DevSelectorCatExpanded;
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.STIM_PHOTO), GetCategoryName(HardwareClassID.STIM_PHOTO), true, (ExpandList & DeviceSelectorCategories.STIM_PHOTO) > 0));
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.STIM_AUDIO), GetCategoryName(HardwareClassID.STIM_AUDIO), true, (ExpandList & DeviceSelectorCategories.STIM_AUDIO) > 0));
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.PULSE), GetCategoryName(HardwareClassID.PULSE), true, (ExpandList & DeviceSelectorCategories.PULSE) > 0));
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.POLY), GetCategoryName(HardwareClassID.POLY), true, (ExpandList & DeviceSelectorCategories.POLY) > 0));
                catList.Add(GetCategoryDescription(GetCategoryID(HardwareClassID.SENSORS), GetCategoryName(HardwareClassID.SENSORS), true, (ExpandList & DeviceSelectorCategories.SENSORS) > 0));
            }

            return catList;
        }

        /// <summary>
        /// The PrimaryMode argument does not affect the result; a null link yields "unknown".
        /// </summary>
        public static string GetCategoryID(IDeviceDescriptionLink dlink, bool PrimaryMode)
        {
            if (dlink != null)
            {
                return GetCategoryID(dlink.GetHardwareClassID());
            }
            return "unknown";
        }

        /// <summary>
        /// The ID wraps the enum name in underscores. Example: EEG gives "_EEG_".
        /// </summary>
        public static string GetCategoryID(HardwareClassID classID)
        {
            return "_" + classID.ToString() + "_";
        }
        /// <summary>
        /// Known classes map to localized captions. Any other class falls back to the same
        /// underscore form used for its category ID.
        /// </summary>
        static string GetCategoryName(HardwareClassID classID)
        {
            switch (classID)
            {
                case HardwareClassID.EEG: return Strings.HardwareOptionsPage_CategoryName_EEG;
                case HardwareClassID.BFB: return Strings.HardwareOptionsPage_CategoryName_BFB;
                case HardwareClassID.POLY: return Strings.HardwareOptionsPage_CategoryName_Poly;
                case HardwareClassID.PULSE: return Strings.HardwareOptionsPage_CategoryName_Pulse;
                case HardwareClassID.STIM_PHOTO: return Strings.HardwareOptionsPage_CategoryName_StimPhoto;
                case HardwareClassID.STIM_AUDIO: return Strings.HardwareOptionsPage_CategoryName_StimAudio;
                case HardwareClassID.SENSORS: return Strings.HardwareOptionsPage_CategoryName_Sensors;
            }
            return ("_" + classID.ToString() + "_");
        }

        /// <summary>
        /// Leaves Expandable and Expanded at their defaults.
        /// </summary>
        static CategoryDescription GetCategoryDescription(string _CatID, string _CatCaption)
        {
            return new CategoryDescription() { Caption = _CatCaption, Name = _CatID };
        }

        static CategoryDescription GetCategoryDescription(string _CatID, string _CatCaption, bool _Expandable, bool _Expanded)
        {
            return new CategoryDescription() { Caption = _CatCaption, Name = _CatID, Expandable = _Expandable, Expanded = _Expanded };
        }

        #endregion CHECKBOX_ENABLING





        /// <summary>
        /// Returns the first link in list order that is CHECKED and not DEPENDENT and whose class
        /// overlaps the mask bitwise. UNDEFINED matches any class. It returns null if no link
        /// qualifies.
        /// </summary>
        public static IDeviceDescriptionLink GetMainCheckedDevice(List<IDeviceDescriptionLink> DevList, HardwareClassID hardwareClass)
        {
            foreach (IDeviceDescriptionLink Link in DevList)
            {
                if (hardwareClass == HardwareClassID.UNDEFINED || (Link.GetHardwareClassID() & hardwareClass) > 0)
                {
                    if (!Link.Flags.HasFlag(DeviceDescriptionLinkFlags.DEPENDENT) && Link.Flags.HasFlag(DeviceDescriptionLinkFlags.CHECKED))
                    {
                        return Link;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Every link flagged DEPENDENT loses both CHECKED and DEPENDENT, so after this call no
        /// dependent selection remains in the list.
        /// </summary>
        public static void UncheckAllSlaves(List<IDeviceDescriptionLink> DevList)
        {
            foreach (IDeviceDescriptionLink Link in DevList)
            {
                if (Link.Flags.HasFlag(DeviceDescriptionLinkFlags.DEPENDENT))
                {
                    Link.Flags &= ~DeviceDescriptionLinkFlags.CHECKED;
                    Link.Flags &= ~DeviceDescriptionLinkFlags.DEPENDENT;
                }
            }
        }


        /// <summary>
        /// Returns NewState unchanged and works through side effects. When a link is checked as a
        /// main device, the current checked device of the competing class is unchecked first. All
        /// slaves are then unchecked, whatever NewState is. A link that is not a DeviceDescription
        /// returns false with no side effects.
        /// </summary>
        static bool GetCheckedState(List<IDeviceDescriptionLink> DevList, IDeviceDescriptionLink dlink, bool NewState, bool AsSlave)
        {
            DeviceDescription DevDesc = dlink as DeviceDescription;
            if (DevDesc == null) return false;

            if (DevList != null)
            {
                if (NewState == true)
                {
                    if (!AsSlave)
                    {
                        // A master replaces the current checked device found with the master mask,
                        // so only that previous master is cleared.
                        if (dlink.GetHardwareClassID().IsMaster())
                        {
                            HardwareClassID MasterID = HardwareClassIDExtentions.GetMasterDeviceMask();
                            IDeviceDescriptionLink CurrentMasterLink = GetMainCheckedDevice(DevList, MasterID);
                            if (CurrentMasterLink != null)
                            {
                                if (CurrentMasterLink.GetHardwareClassID().IsMaster())
                                {
                                    CurrentMasterLink.Flags &= ~DeviceDescriptionLinkFlags.CHECKED;
                                }
                            }
                        }
                        else
                        {
                            HardwareClassID HardwareClassID = dlink.GetHardwareClassID();
                            // Stimulator classes are widened to STIMULATOR, so the search mask
                            // covers the STIMULATOR class rather than the single stimulator class.
                            if (HardwareClassID.IsStimulator()) HardwareClassID = HardwareClassID.STIMULATOR;
                            IDeviceDescriptionLink CurrentLink = GetMainCheckedDevice(DevList, HardwareClassID);
                            if (CurrentLink != null)
                            {
                                CurrentLink.Flags &= ~DeviceDescriptionLinkFlags.CHECKED;
                            }
                        }
                    }
                }
            }
            UncheckAllSlaves(DevList);
            return NewState;
        }


        /// <summary>
        /// Toggles or forces a link's checked state and reports the outcome. The DEPENDENT flag
        /// records whether the link was checked through the dependent checkbox. NoChanges returns
        /// Unknown and touches nothing, and so does a null link.
        /// </summary>
        public static CheckedStateChange SwitchCheckState(DeviceSelector DevSel, IDeviceDescriptionLink dlink, DeviceSelectorCheckAction action, bool DependentCheckBoxPressed)
        {
            CheckedStateChange Result = CheckedStateChange.Unknown;
            if (action == DeviceSelectorCheckAction.NoChanges) return Result;

            if (dlink != null)
            {
                bool PrevChecked = false;
                // The link counts as previously checked only when its dependent-ness matches the
                // checkbox pressed. Example: CHECKED, not DEPENDENT, with the dependent box
                // pressed gives PrevChecked false, so a toggle checks it as DEPENDENT.
                if (dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.CHECKED))
                {
                    if ((dlink.Flags & DeviceDescriptionLinkFlags.DEPENDENT) == 0 && !DependentCheckBoxPressed)
                        PrevChecked = true;
                    else if ((dlink.Flags & DeviceDescriptionLinkFlags.DEPENDENT) > 0 && DependentCheckBoxPressed)
                        PrevChecked = true;
                }
                bool NewChecked = !PrevChecked;

                if (action == DeviceSelectorCheckAction.Check)
                {
                    NewChecked = true;
                }
                else if (action == DeviceSelectorCheckAction.UnCheck)
                {
                    NewChecked = false;
                }

                // GetCheckedState has already cleared every dependent link, this one included, so
                // the flags below are reapplied from scratch.
                bool LastState = GetCheckedState(DevSel.GetDevices(), dlink, NewChecked, DependentCheckBoxPressed);
                if (LastState == true)
                {
                    dlink.Flags |= DeviceDescriptionLinkFlags.CHECKED;
                    if (DependentCheckBoxPressed) dlink.Flags |= DeviceDescriptionLinkFlags.DEPENDENT;
                    Result = CheckedStateChange.WasChecked;
                }
                else
                {
                    dlink.Flags &= ~DeviceDescriptionLinkFlags.CHECKED;
                    dlink.Flags &= ~DeviceDescriptionLinkFlags.DEPENDENT;
                    Result = CheckedStateChange.WasUnchecked;
                }
                // DEPENDENT ends up set only when the link was checked through the dependent
                // checkbox; every other outcome clears it.
                if (LastState == true && DependentCheckBoxPressed == true)
                {
                    if (Result == CheckedStateChange.WasChecked)
                    {
                        dlink.Flags |= DeviceDescriptionLinkFlags.DEPENDENT;
                    }
                }
                else
                {
                    dlink.Flags &= ~DeviceDescriptionLinkFlags.DEPENDENT;
                }
            }
            return Result;
        }

        /// <summary>
        /// Runs only when AuxDevDesc exists and is empty. If some main device's vendor passes
        /// IsRalvidor, it adds a photo stimulator description. A NATIVE STIM_PHOTO device found by
        /// enumeration is used first, with a new default description as the fallback.
        /// </summary>
        public static bool CheckMandatoryAux()
        {
            bool bRetVal = false;
            if (Config.Data.InputDefPar.AuxDevDesc != null && Config.Data.InputDefPar.AuxDevDesc.Count == 0)
            {
                bool RequirementsExists = false;
                foreach (DeviceDescription _Desc in Config.Data.InputDefPar.MainDevDesc)
                {
                    // One main device whose vendor passes IsRalvidor is enough to require a photo
                    // stimulator entry. A main description with a null Resource throws here.
                    if (_Desc.Resource.Vendor.IsRalvidor())
                    {
                        RequirementsExists = true;
                        break;
                    }
                }

                if (RequirementsExists)
                {
                    DeviceAux DevA = new DeviceAux();

                    List<DeviceDescription> DevDescList = new List<DeviceDescription>();
                    // A fresh DeviceAux enumerates NATIVE photo stimulators from any vendor; only
                    // the first STIM_PHOTO entry is used.
                    DevA.Enumerate(VendorID.ANY, HardwareClassID.STIM_PHOTO, ProtocolClassID.NATIVE, ref DevDescList);
                    DeviceDescription PhotoAuxDevDesc = null;
                    if (DevDescList != null)
                    {
                        foreach (DeviceDescription _aux in DevDescList)
                        {
                            if (_aux.HardwareClass == HardwareClassID.STIM_PHOTO)
                            {
                                PhotoAuxDevDesc = _aux;
                                break;
                            }
                        }
                    }
                    if (PhotoAuxDevDesc == null)
                        PhotoAuxDevDesc = new DeviceDescription(HardwareClassID.STIM_PHOTO, ProtocolClassID.NATIVE);

                    if (PhotoAuxDevDesc != null)
                    {
                        // Vendor, version and DependentDevice are overwritten even on an
                        // enumerated description. A clone is stored, so the enumerated object is
                        // not shared with the config.
                        if (PhotoAuxDevDesc.Resource == null) PhotoAuxDevDesc.Resource = new Resource_Flash();
                        PhotoAuxDevDesc.Resource.Vendor = VendorID.RALVIDOR;
                        PhotoAuxDevDesc.Resource.Version = 1;
                        PhotoAuxDevDesc.DependentDevice = false;
                        Config.Data.InputDefPar.AuxDevDesc.Add(PhotoAuxDevDesc.Clone() as DeviceDescription);
                        bRetVal = true;
                    }
                }
            }
            // The result is true only when a photo stimulator description was added to
            // AuxDevDesc, so callers can learn from the return value whether the list changed.
            return bRetVal;
        }


        /// <summary>
        /// Keeps only the descriptions that implement IDeviceDescriptionLink and passes them, with
        /// the categories and bundles, to the selector's GetUpdatedDevList. A null input passes an
        /// empty list to the selector.
        /// </summary>
        public static List<IDeviceDescriptionLink> GetUpdatedDevList(DeviceSelector DevSel, List<DeviceDescription> devdesclist, List<string> catslist, List<DeviceDetectBundle> BundleList)
        {
            List<IDeviceDescriptionLink> Result = new List<IDeviceDescriptionLink>();
            if (devdesclist != null)
            {
                foreach (DeviceDescription d in devdesclist)
                {
                    IDeviceDescriptionLink _dlink = d as IDeviceDescriptionLink;
                    if (_dlink != null)
                    {
                        Result.Add(_dlink);
                    }
                }
            }
            List<IDeviceDescriptionLink> r = DevSel.GetUpdatedDevList(Result, catslist, true, BundleList);

            return r;
        }


        /// <summary>
        /// A SIMULATION description in any of the three user-baud modes counts as long-identify.
        /// Every other case is decided by the protocol class's IsLongIdentify.
        /// IdentifyDeviceDescriptionList uses this test to defer such devices unless they are
        /// forced and checked.
        /// </summary>
        public static bool IsLongIdentify(DeviceDescription deviceDescription)
        {
            if (deviceDescription.ProtocolClass == ProtocolClassID.SIMULATION)
            {
                if (deviceDescription.ProtocolMode == ProtocolMode.USER_BAUD_MANUAL ||
                    deviceDescription.ProtocolMode == ProtocolMode.USER_BAUD_ATTACH ||
                    deviceDescription.ProtocolMode == ProtocolMode.USER_BAUD_ENUMERABLE)
                {
                    return true;
                }
            }
            return deviceDescription.ProtocolClass.IsLongIdentify();
        }

    }
}
