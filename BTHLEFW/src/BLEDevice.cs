/*
 * Wraps one Bluetooth LE device, found by address, on top of the Windows GATT API. Connect runs
 * BeginConnectAsync from a worker thread and blocks until an event is set or a timeout passes.
 * BeginConnectAsync creates the device and CreateServiceList records every service and its
 * characteristics in an in-memory list. Read, Write, Subscribe and Unsubscribe look up
 * characteristics in that list, so they find nothing until a connect has filled it. Each then runs
 * an async void worker, optionally on a new thread, which records its outcome in a
 * TransmitOperation. Subscribed characteristics are kept under caller-chosen integer codes, and
 * their notifications are forwarded with that code to the handler given to Connect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;
using System.Diagnostics;
using Windows.Storage.Streams;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Windows.Security.Cryptography;

namespace BTHLEFW
{
    public partial class BLEDevice
    {
        /// <summary>
        /// Both version numbers are compile-time constants, exposed again through instance
        /// properties; together they read as version 3.3.
        /// </summary>
        public  const int majorVersion = 3;
        public const int minorVersion = 3;

        /// <summary>
        /// Returns the constant rather than a field, so every instance reports the same value.
        /// </summary>
        public int MajorVersion
        {
            get
            {
                return majorVersion;
            }
        }
        public int MinorVersion
        {
            get
            {
                return minorVersion;
            }
        }

        /// <summary>
        /// Bit flags: each log line tests its own flag with a bitwise AND, so several categories
        /// can be enabled together by combining flags.
        /// </summary>
        public BLEDeviceDebugLevel DebugLevel = BLEDeviceDebugLevel.None;
        /// <summary>
        /// Written by the connect worker thread and read by callers on other threads, hence
        /// volatile; it holds the outcome of the last Connect, starting at Unknown.
        /// </summary>
        private volatile BLEErrorState _errorState = BLEErrorState.Unknown;

        /// <summary>
        /// Supplies the Bluetooth address used by BeginConnectAsync; stays null with the
        /// parameterless constructor, which makes Connect fail at once with ConnectDescriptionFail.
        /// </summary>
        private BLEDeviceDescription Desc = null;
        /// <summary>
        /// Assigned inside BeginConnectAsync once FromBluetoothAddressAsync returns; Online,
        /// CreateServiceList and OnConnectionStatusChanged each test it for null first.
        /// </summary>
        private BluetoothLEDevice _bledevice = null;
        /// <summary>
        /// True for the whole time the connect thread runs, including the wait; Online reports
        /// false while it is set even if the link is already up.
        /// </summary>
        private volatile bool ConnectionInProgress = false;

        /// <summary>
        /// Filled by CreateServiceList, one entry per discovered service with its characteristics;
        /// every lookup by UUID or name walks it in discovery order, and DestroyServiceList
        /// disposes and nulls it.
        /// </summary>
        private List<ServiceDescription> GATTServiceList_ { get; set; } = null;
        /// <summary>
        /// Maps the caller's integer code to a subscribed characteristic; created on the first
        /// successful subscribe and set back to null by UnsubscribeAll.
        /// </summary>
        private Dictionary<int, GattCharacteristic> _subscribedCharList = null;
        /// <summary>
        /// Guards the dictionary in the unsubscribe paths and in OnValueChanged, where
        /// notifications arrive on threads other than the caller's.
        /// </summary>
        private readonly object _subscribedLock = new object();

        /// <summary>
        /// Receives every forwarded notification; BeginConnectAsync adds the handler passed to
        /// Connect each time it creates a device object.
        /// </summary>
        private event CharacteristicValueChangedEventHandler characteristicChanged = null;

        /// <summary>
        /// Signals that BeginConnectAsync has finished, since that async void method cannot be
        /// awaited; Connect resets it before each attempt and waits on it. Only the constructor
        /// taking a description creates it.
        /// </summary>
        private readonly System.Threading.ManualResetEvent EventCompleted;
        /// <summary>
        /// Upper bound in milliseconds for each polled WinRT call in CreateServiceList, checked by
        /// CheckAsyncOperationStatus; it applies separately to every call, not to the whole
        /// connect.
        /// </summary>
        int CheckAsyncOperationTimeOut = 3000;

        /// <summary>
        /// Leaves Desc and EventCompleted null; Connect on such an instance returns false with
        /// ConnectDescriptionFail.
        /// </summary>
        public BLEDevice()
        {
            
        }

        /// <summary>
        /// Public view of the last connect outcome; the class itself mostly writes the backing
        /// field directly rather than going through the private setter.
        /// </summary>
        public BLEErrorState ErrorState { 
            get
            {
                return _errorState;
            }
            private set
            {
                _errorState = value;
            }
        }

        //--------------------------------------------------------
        public BLEDevice(BLEDeviceDescription Desc)
        {
            this.Desc = Desc;
            // Created unsignaled so the first wait in Connect blocks until BeginConnectAsync sets
            // it.
            EventCompleted = new System.Threading.ManualResetEvent(false);
        }

        //----------------------------------------------------
        public void Destroy()
        {
            Disconnect(true, OperationFlags.InSeparateThread);
        }

        //--------------------------------------------------
        public bool Online
        {
            get
            {
                // With no device object, the device counts as offline without any call into WinRT.
                if (_bledevice != null)
                {
                    Debug.WriteLine("ConnectionInProgress " + ConnectionInProgress.ToString() + " _bledevice.ConnectionStatus  " + _bledevice.ConnectionStatus.ToString());
                    // Example: during Connect, ConnectionInProgress is true, so this returns false
                    // even when ConnectionStatus already reads Connected; only after the connect
                    // thread's finally clears the flag can it return true.
                    return (ConnectionInProgress == false) && (_bledevice.ConnectionStatus == BluetoothConnectionStatus.Connected);
                }
                else return false;
            }
        }

        //--------------------------------------------------
        public Boolean Connect( CharacteristicValueChangedEventHandler characteristicChanged, int timeOut = 3000, bool Cached = false)
        {
            // Blocks the caller until the worker thread finishes, which is after at most about
            // timeOut milliseconds of waiting, then returns op.Success. Cached selects
            // BluetoothCacheMode.Cached instead of Uncached for both service and characteristic
            // discovery.
            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0) Debug.WriteLine("BLEDevice.Connect()");

            // Checked before the thread is created, so an instance built with the parameterless
            // constructor never reaches the null EventCompleted.
            if (Desc == null)
            {
                _errorState = BLEErrorState.ConnectDescriptionFail;
                return false;
            }

            // One operation object carries the result from BeginConnectAsync back to this method
            // and, through op.Success, to the caller.
            var op = new TransmitOperation(0);

            Thread thread = new Thread(() =>
            {
                try
                {

                // Set inside the try so the finally clears it on every exit from the worker,
                // including an exception.
                ConnectionInProgress = true;
                _errorState = BLEErrorState.ConnectInProgress;

                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.Connect() Task Enter");
                // Reset before starting the attempt so a signal left by an earlier Connect does
                // not end this wait early.
                EventCompleted.Reset();
                // Returns at its first await, well before discovery completes, because it is async
                // void; the event below is the only sign that it finished.
                BeginConnectAsync(op, characteristicChanged, Cached);
                // with Connect - always wait
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.Connect() SyncOperation waiting to complete");
                System.Threading.ManualResetEvent[] events = { EventCompleted };
                // The boolean result is discarded; a timeout is recognised afterwards by op still
                // being marked in progress.
                System.Threading.WaitHandle.WaitAll(events, timeOut);
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.Connect() SyncOperation waiting to complete. finished");
                if (op.ErrorState != BLEErrorState.OK)
                {
                    // Example: discovery takes longer than timeOut, the wait returns with op still
                    // AsyncOperationInProgress, and the attempt is reported as ConnectUnknownFail.
                    // BeginConnectAsync keeps running in the background and may still fill the
                    // service list afterwards.
                    if (op.ErrorState == BLEErrorState.AsyncOperationInProgress)
                        op.ErrorState = BLEErrorState.ConnectUnknownFail;
                }
                // Copies the final outcome to the public ErrorState so callers can see why Connect
                // returned false.
                _errorState = op.ErrorState;
                if (op.ErrorState == BLEErrorState.OK)
                {
                    if ((DebugLevel & BLEDeviceDebugLevel.DeviceOperationSuccess) > 0) Debug.WriteLine("BLEDevice.Connect() Success");
                }
                else
                {
                    if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.Connect() Result: " + op.ErrorState.ToString());
                }
                }finally
                {
                    // Cleared even if logging or the wait throws, so Online is not stuck reporting
                    // false after a failed attempt.
                    ConnectionInProgress = false;
                }
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.Connect() Task Exit");
            });
            thread.Start();
            // Join makes Connect synchronous for the caller; the new thread only hosts the
            // blocking wait.
            thread.Join();// wait for complete
            return op.Success;

        } //Connect()
        
        //--------------------------------------------------
        async void BeginConnectAsync(TransmitOperation op, CharacteristicValueChangedEventHandler characteristicChanged, bool Cached)
        {
            // Creates the WinRT device for Desc.Address, hooks the notification handler and
            // connection-status logging, then runs the synchronous CreateServiceList. On every
            // exit except a null op it sets EventCompleted so Connect's wait can end.
            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0) Debug.WriteLine("BLEDevice.BeginConnectAync()");

            if (op == null)
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.BeginConnectAync() operation null");
                return;
            }
            // Marks op in progress; if no later branch replaces that state with an error, the
            // check near the end turns it into success.
            op.SetInProgress();

            try // connectph
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.BeginConnectAync() Create BluetoothLEDevice");
                // Awaited, so the rest of this method runs after the call completes, possibly on a
                // different thread from the one Connect started.
                _bledevice = await BluetoothLEDevice.FromBluetoothAddressAsync(Desc.Address);
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.BeginConnectAync() Create BluetoothLEDevice Success!!!");

                if (_bledevice != null)
                {
                    // Adds the handler passed to Connect; calling Connect again on the same
                    // instance adds the same handler again, and each notification then reaches it
                    // once per addition.
                    this.characteristicChanged += characteristicChanged;
                    _bledevice.ConnectionStatusChanged += OnConnectionStatusChanged;
                    // CreateServiceList blocks this continuation while it polls the WinRT calls;
                    // on failure it has already written the specific error into op.
                    if (CreateServiceList(op, Cached) == false)
                    {
                        if (EventCompleted != null) EventCompleted.Set();
                        return; //ErrorState is set in subprogram
                    }
                    
                }
                else
                {
                    if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.BeginConnectAync() Create fail");
                    // A null result from FromBluetoothAddressAsync leaves op with this error,
                    // which Connect passes through unchanged.
                    op.ErrorState = BLEErrorState.ConnectDeviceCreateFail;
                }//创建_bledevice失败
            }
            catch (Exception e)
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.BeginConnectAync() Exception: " + e.ToString());
                // Any exception, including one thrown inside CreateServiceList, ends up here as
                // ConnectException and still reaches the signal below.
                op.ErrorState = BLEErrorState.ConnectException;
            }

            // Only an operation that no branch marked as failed becomes a success here. Example:
            // discovery returns true with no error written, op still reads
            // AsyncOperationInProgress, and SetReady moves it to ready so Connect sees OK.
            if (op.ErrorState == BLEErrorState.AsyncOperationInProgress)
            {
                op.SetReady();
            }

            // This is reached on every path except an early return. A failing CreateServiceList
            // sets the event itself before returning early.
            if (EventCompleted != null) EventCompleted.Set();
        }

        //-----------------------------------------------
        private GattCharacteristic GetSubscribedChars(int Code)
        {
            // Returns the characteristic subscribed under Code, or null when nothing is subscribed
            // yet or the code is unused; the subscribe worker uses it to refuse duplicate codes.
            if (_subscribedCharList != null)
            {
                GattCharacteristic _Chars = null;
                if (_subscribedCharList.TryGetValue(Code, out _Chars))
                {
                    return _Chars;
                }
            }
            return null;
        }

        //-----------------------------------------------
        private GattDeviceService GetServiceFromList(Guid UUID)
        {
            // Linear search by service UUID that returns the first match's service, or null before
            // Connect or after DestroyServiceList.
            if (GATTServiceList_ != null)
            {
                foreach (var Desc in GATTServiceList_)
                {
                    if (Desc.UUID == UUID) return Desc.Service;
                }
            }
            return null;
        }

        //-----------------------------------------------
        private GattCharacteristic GetCharacteristicFromList(Guid CharUUID)
        {
            // Searches every service's characteristics in discovery order; if two services expose
            // the same characteristic UUID, the one in the earlier service is returned.
            if (GATTServiceList_ != null)
            {
                foreach (var Desc in GATTServiceList_)
                {
                    if (Desc.CharsList != null)
                    {
                        foreach (var CharDesc in Desc.CharsList)
                        {
                            if (CharDesc.UUID == CharUUID) return CharDesc.Characteristic;
                        }
                    }
                }
            }
            return null;
        }

        //-----------------------------------------------
        private GattCharacteristic GetCharacteristicFromList(string Name)
        {
            // Same search keyed by name. Descriptions are built with each characteristic's
            // UserDescription, so two characteristics with the same user description resolve to
            // the first one found.
            if (GATTServiceList_ != null)
            {
                foreach (var Desc in GATTServiceList_)
                {
                    if (Desc.CharsList != null)
                    {
                        foreach (var CharDesc in Desc.CharsList)
                        {
                            if (CharDesc.Name == Name) return CharDesc.Characteristic;
                        }
                    }
                }
            }
            return null;
        }

        //----------------------------------------------
        private void AddGATTServiceToList(ServiceDescription serviceDesc)
        {
            // Ignores null descriptions and creates the list on first use, so CreateServiceList
            // can add entries without any setup.
            if (serviceDesc == null) return;
            if (GATTServiceList_ == null) GATTServiceList_ = new List<ServiceDescription>();
            GATTServiceList_.Add(serviceDesc);
        }

        //------------------------------------------------------------------------------
        private bool CreateServiceList(TransmitOperation op, bool Cached)
        {
            // Runs synchronously: each WinRT call is started, given a short pause, then polled by
            // CheckAsyncOperationStatus instead of awaited. Returns true once all services and
            // their characteristics are recorded, or false with op.ErrorState set by the failure
            // that stopped it.
            if (_bledevice == null) { op.ErrorState = BLEErrorState.ServicesDeviceDisappear; return false; }

            if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.CreateServiceList() Getting Service List. Cached " + Cached.ToString());
            if (_bledevice == null) { op.ErrorState = BLEErrorState.ServicesDeviceDisappear; return false; }

            // The same cache mode is used for services here and for characteristics below.
            var gattservicesOperation = _bledevice.GetGattServicesAsync(Cached? BluetoothCacheMode.Cached : BluetoothCacheMode.Uncached);
            Thread.Sleep(10);
            // False means the call was still running after CheckAsyncOperationTimeOut; a finished
            // call of any status passes here and is classified below.
            if (CheckAsyncOperationStatus(gattservicesOperation) == false)
            {
                op.ErrorState = BLEErrorState.ServicesRetrieveTimeout;
                return false;
            }

            if (gattservicesOperation.Status == Windows.Foundation.AsyncStatus.Completed)
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.CreateServiceList() gattservicesOperation.Status == Windows.Foundation.AsyncStatus.Completed");
                
                // Results are read only when the status is Completed; the other statuses are
                // mapped in the final else branch.
                var serv_results = gattservicesOperation.GetResults();
                Thread.Sleep(100);

                if (serv_results != null)
                {
                    if (serv_results.Status == GattCommunicationStatus.Success)
                    {
                        if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.CreateServiceList() serv_results.Status == GattCommunicationStatus.Success");

                        if (serv_results.Services != null)
                        {
                            if (serv_results.Services.Count > 0)
                            {
                                // Each service is opened, described and added to the list, and
                                // only then are its characteristics fetched. A failure on a later
                                // service therefore leaves the earlier services, and the failing
                                // one, already in the list.
                                foreach (GattDeviceService service in serv_results.Services)
                                {
                                    // The open call is neither polled nor awaited; after a 100 ms
                                    // pause its current status is only logged, and discovery
                                    // continues whatever it reports.
                                    IAsyncOperation<GattOpenStatus> openstatus = service.OpenAsync(GattSharingMode.SharedReadAndWrite);
                                    Thread.Sleep(100);
                                    if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.CreateServiceList() Service OpenAsync Status: " + openstatus.Status.ToString());

                                    // The printable name comes from Utilities and becomes the
                                    // service description's name.
                                    string sName = Utilities.GetServiceName(service);
                                    if ((DebugLevel & BLEDeviceDebugLevel.Success) > 0)
                                    {
                                        Debug.WriteLine("SERVICE: " + service.Uuid.ToString()
                                        + " sName " + sName
                                        + " Session.Status=" + service.Session.SessionStatus.ToString());
                                    }

                                    // The characteristic list is created empty before the fetch,
                                    // so a service whose fetch fails still has a non-null list for
                                    // the lookups.
                                    ServiceDescription sDesc = new ServiceDescription(sName, service);
                                    sDesc.CharsList = new List<CharsDescription>();
                                    AddGATTServiceToList(sDesc);

                                    IAsyncOperation<GattCharacteristicsResult> characterOperation = service.GetCharacteristicsAsync(Cached ? BluetoothCacheMode.Cached : BluetoothCacheMode.Uncached);
                                    Thread.Sleep(10);
                                    // A characteristic fetch still running after the timeout
                                    // aborts the whole discovery, not just this service.
                                    if (CheckAsyncOperationStatus(characterOperation) == false)
                                    {
                                        op.ErrorState = BLEErrorState.CharsRetrieveTimeout;
                                        return false;
                                    }

                                    // characteristic
                                    if (characterOperation.Status == Windows.Foundation.AsyncStatus.Completed)
                                    {
                                        var chars = characterOperation.GetResults();
                                        if (chars != null)
                                        {
                                            if (chars.Status == GattCommunicationStatus.Success)
                                            {
                                                if (chars.Characteristics != null)
                                                {
                                                    if (chars.Characteristics.Count > 0)
                                                    {
                                                        foreach (GattCharacteristic c in chars.Characteristics)
                                                        {
                                                            // Keeps UUID, user description and the
                                                            // characteristic object together; Read, Write and
                                                            // Subscribe later take this object from the list.
                                                            CharsDescription cDesc = new CharsDescription(c.Uuid, c.UserDescription, c);
                                                            sDesc.CharsList.Add(cDesc);

                                                            if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0)
                                                            {
                                                                Debug.WriteLine("CHARS: " + c.UserDescription + " " + c.Uuid.ToString() + " "
                                                                + c.CharacteristicProperties.ToString());
                                                            }
                                                        }// foreach characteristics на данном сервисе
                                                    }
                                                    else
                                                    {// GetCharacteristicsAsync chars.Count == 0
                                                        // A service reporting zero characteristics stops
                                                        // discovery and fails the connect, even if other
                                                        // services remain.
                                                        op.ErrorState = BLEErrorState.CharsNone;
                                                        return false;
                                                    }
                                                }
                                                else
                                                {// GetCharacteristicsAsync chars null
                                                    op.ErrorState = BLEErrorState.CharsNull;
                                                    return false;
                                                }
                                            }
                                            else//GetCharacteristicsAsync Status != GattCommunicationStatus.Success
                                            {
                                                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.CreateServiceList() Chars Result Status: " + chars.Status.ToString());
                                                // This branch records the error without returning,
                                                // so the loop goes on to the next service. Connect
                                                // still fails, because op no longer reads
                                                // AsyncOperationInProgress and BeginConnectAsync
                                                // then skips SetReady.
                                                switch (chars.Status)
                                                {
                                                    case GattCommunicationStatus.ProtocolError:
                                                        op.ErrorState = BLEErrorState.CharsProtocolFail;
                                                        break;
                                                    case GattCommunicationStatus.AccessDenied:
                                                        op.ErrorState = BLEErrorState.CharsAccessDenied;
                                                        break;
                                                    case GattCommunicationStatus.Unreachable:
                                                    default:
                                                        op.ErrorState = BLEErrorState.CharsUnreachable;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    else //characterOperation.Status != Windows.Foundation.AsyncStatus.Completed
                                    {
                                        // Canceled and Error each get their own code; the default
                                        // covers any remaining status.
                                        switch (characterOperation.Status)
                                        {
                                            case AsyncStatus.Canceled:
                                                op.ErrorState = BLEErrorState.CharsOperationCancelled;
                                                break;
                                            case AsyncStatus.Error:
                                            default:
                                                op.ErrorState = BLEErrorState.CharsOperationError;
                                                break;
                                        }
                                        return false;
                                    }// GetCharacteristicsAsync Error Status
                                    // The service object stays open while its description is in
                                    // the list. DestroyServiceList disposes it later.

                                }//foreach (GattDeviceService service in serv_results.Services) 
                            }
                            else //GetServicesAsync Services.Count == 0
                            {
                                // A device exposing no services at all counts as a failed connect.
                                op.ErrorState = BLEErrorState.ServicesNone;
                                return false;
                            }
                        }
                        else //GetServicesAsync Services == null
                        {
                            op.ErrorState = BLEErrorState.ServicesNull;
                            return false;
                        }
                    }
                    else//GetServicesAsync result.status != GattCommunicationStatus.Success
                    {
                        if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.CreateServiceList() Services Result Status: " + serv_results.Status.ToString());
                        // Maps the GATT status of the services result; Unreachable and any status
                        // not listed share ServicesUnreachable.
                        switch (serv_results.Status)
                        {
                            case GattCommunicationStatus.ProtocolError:
                                op.ErrorState = BLEErrorState.ServicesProtocolFail;
                                break;
                            case GattCommunicationStatus.AccessDenied:
                                op.ErrorState = BLEErrorState.ServicesAccessDenied;
                                break;
                            case GattCommunicationStatus.Unreachable:
                            default:
                                op.ErrorState = BLEErrorState.ServicesUnreachable;
                                break;
                        }

                        return false;
                    }// Service Result Error
                }
                else // GetGattServicesAsync result == null
                {
                    op.ErrorState = BLEErrorState.ServicesNoResults;
                    return false;
                }
            }
            else // gattservicesOperation failed
            {
                // Reached when the services call finished as Canceled or Error; a call still
                // Started was already rejected by the timeout check above.
                switch (gattservicesOperation.Status)
                {
                    case AsyncStatus.Canceled:
                        op.ErrorState = BLEErrorState.ServicesOperationCancelled;
                        break;
                    case AsyncStatus.Error:
                    default:
                        op.ErrorState = BLEErrorState.ServicesOperationError;
                        break;
                }
                return false;
            }// GetGattServicesAsync Error Status
            // Reaching here means every service was processed; op may still carry a characteristic
            // status error recorded in the loop.
            return true;

        } // CreateServiceList()

        //---------------------------------------------------------------
        private void DestroyServiceList()
        {
            // Disposes each service through its description and drops the list, so later lookups
            // return null until a new Connect fills it again.
            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0) Debug.WriteLine("BLEDevice.DestroyServiceList()");
            if (GATTServiceList_ != null)
            {
                foreach (var Desc in GATTServiceList_)
                {
                    Desc.DisposeService();
                }
                GATTServiceList_.Clear();
                GATTServiceList_ = null;
            }
        } //DestroyServiceList()

        //------------------------------------------------------
        async void _readCharacteristic(GattCharacteristic Char, TransmitOperation op)
        {
            // Reads the characteristic value and copies it into a new op.ByteBuffer. Success needs
            // a Success status and a non-empty value; each failure is written to op.ErrorState
            // instead of being thrown.
            GattReadResult result = null;

            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0)
            {
                if (Char != null) Debug.WriteLine("BLEDevice.readCharacteristic() " + Char.Uuid.ToString());
                else Debug.WriteLine("BLEDevice.readCharacteristic() Char is NULL");
            }

            // With no op there is nowhere to record a result, so the read is skipped.
            if (op == null)
            {
                return;
            }

            // Recorded before SetInProgress, so op shows this error directly.
            if (Char == null)
            {
                op.ErrorState = BLEErrorState.ReadCharsNull;
                return;
            }

            op.SetInProgress();
            try
            {
                // Because this method is async void, a caller running it on its own thread sees
                // that thread end here; the read finishes later in a continuation.
                result = await Char.ReadValueAsync();
            }
            catch (Exception e)
            {
                op.ErrorState = BLEErrorState.ReadUnknownError;
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.readCharacteristic() Exception " + e.ToString());
                return;
            }
            if (result != null)
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0) Debug.WriteLine("BLEDevice.readCharacteristic() result " + result.Status.ToString());
                if (result.Status == GattCommunicationStatus.Success)
                {
                    if (result.Value != null)
                    {
                        var arrBuf = result.Value.ToArray();
                        // A zero-length value counts as failure. Example: a read returning 0 bytes
                        // yields ReadBufferNull and op.ByteBuffer is left as it was.
                        if (arrBuf != null && arrBuf.Length > 0)
                        {
                            // A fresh array sized to the value, so the buffer kept in op does not
                            // depend on the WinRT buffer.
                            op.ByteBuffer = new byte[arrBuf.Length];
                            arrBuf.CopyTo(op.ByteBuffer, 0);
                            op.SetReady();
                            if ((DebugLevel & BLEDeviceDebugLevel.DeviceOperationSuccess) > 0) Debug.WriteLine("BLEDevice.readCharacteristic() Success");
                        }
                        else
                        {
                            op.ErrorState = BLEErrorState.ReadBufferNull;
                            if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.readCharacteristic() result.Value Buffer null or empty");

                        }
                        arrBuf = null;
                    }
                    else
                    {
                        op.ErrorState = BLEErrorState.ReadValueNull;
                        if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.readCharacteristic() result.Value null");
                    }
                }
                else
                {
                    // Each listed GATT failure gets its own code; any other status becomes
                    // ReadUnknownError.
                    switch (result.Status)
                    {
                        case GattCommunicationStatus.Unreachable:
                            op.ErrorState = BLEErrorState.ReadUnreachable;
                            break;
                        case GattCommunicationStatus.AccessDenied:
                            op.ErrorState = BLEErrorState.ReadAccessDenied;
                            break;
                        case GattCommunicationStatus.ProtocolError:
                            op.ErrorState = BLEErrorState.ReadProtocolError;
                            break;
                        default:
                            op.ErrorState = BLEErrorState.ReadUnknownError;
                            break;
                    }
                    if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.readCharacteristic() Error result Status " + result.Status.ToString());
                }
            }
            else
            {
                op.ErrorState = BLEErrorState.ReadResultNull;
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.readCharacteristic() result null");
            }
            result = null;
        }//ReadCharacteristic()

        //------------------------------------------------------
        void ReadCharacteristic(GattCharacteristic Char, TransmitOperation op, OperationFlags Flags)
        {
            // Flags choose where the async worker starts: on a new thread, optionally joined, or
            // on the caller's thread. In each case the worker returns at its first await, so
            // completion has to be read from op.
            if (Flags.InSeparateThread())
            {
                Thread thread = new Thread(() =>
                    {
                        _readCharacteristic(Char, op);
                    });
                thread.Start();
                // Join waits only until the worker reaches its first await, not for the read
                // itself.
                if (Flags.ThreadJoin()) thread.Join();
            }
            else
            {
                _readCharacteristic(Char, op);
            }
        }//ReadCharacteristic()

        //-------------------------------------------------------
        public void Read(Guid CharUUID, TransmitOperation op, OperationFlags Flags)
        {
            // An unknown UUID, including any call made before Connect, does nothing: op is not
            // touched and no error is recorded.
            GattCharacteristic Char = null;
            Char = GetCharacteristicFromList(CharUUID);
            if (Char != null) ReadCharacteristic(Char, op, Flags);
        } //Read()

        //-------------------------------------------------------
        public void Read(string UserDescription, TransmitOperation op, OperationFlags Flags)
        {
            // Looks up by user description; the first characteristic with a matching name is read.
            GattCharacteristic Char = null;
            Char = GetCharacteristicFromList(UserDescription);
            if (Char != null) ReadCharacteristic(Char, op, Flags);
        } //Read()

        //---------------------------------------------------------
        public void Read(ushort shortCharID, TransmitOperation op, OperationFlags Flags)
        {
            // Expands a 16-bit id onto the Bluetooth base UUID; for example 0x2A00 becomes
            // 00002a00-0000-1000-8000-00805f9b34fb.
            var uuid = BluetoothUuidHelper.FromShortId(shortCharID);
            Read(uuid, op, Flags);
        } //Read()

        //-------------------------------------------------------
        public void Read(Guid CharUUID, byte[] Data, OperationFlags Flags)
        {
            // Uses its own operation and copies the read bytes into Data from index 0, so Data
            // must be at least as long as the value.
            TransmitOperation op = new TransmitOperation();
            Read(CharUUID, op, Flags);
            // Waits on op only in the separate-thread-and-join mode and only when the
            // characteristic exists; in the other modes the copy below may run before the read
            // finishes and find ByteBuffer still null.
            if (Flags.InSeparateThread() && Flags.ThreadJoin() && GetCharacteristicFromList(CharUUID) != null) WaitForComplete(op);
            // When no bytes arrived, Data is left as it was.
            if (op.ByteBuffer != null) op.ByteBuffer.CopyTo(Data, 0);
        } //Read()

        //------------------------------------------------------
        async void _writeCharacteristic(GattCharacteristic Char, TransmitOperation op, OperationFlags Flags)
        {
            // Sends op.ByteBuffer to the characteristic. WriteWithResponse selects the GATT write
            // type; WriteWithResult selects whether the returned status is examined and mapped to
            // an error code.
            IBuffer buf = null;
            GattWriteOption curOption;
            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0)
            {
                if (Char != null) Debug.WriteLine("BLEDevice.writeCharacteristic() " + Char.Uuid.ToString() + " Flags: " + Flags.ToString());
                else Debug.WriteLine("BLEDevice.writeCharacteristic() Char is NULL");
            }

            if (op == null)
            {
                return;
            }

            if (Char == null)
            {
                op.ErrorState = BLEErrorState.WriteCharsNull;
                return;
            }

            // Wraps op.ByteBuffer in a WinRT buffer; the Write overload taking a byte array stores
            // the caller's array in op, so that array should stay unchanged until the write
            // completes.
            buf = CryptographicBuffer.CreateFromByteArray(op.ByteBuffer);
            if (buf == null)
            {
                op.ErrorState = BLEErrorState.WriteBufferNull;
                return;
            }

            // Defaults to write without response; only the WriteWithResponse flag switches it.
            curOption = GattWriteOption.WriteWithoutResponse;
            if ((Flags & OperationFlags.WriteWithResponse) > 0)
                curOption = GattWriteOption.WriteWithResponse;

            op.SetInProgress();

            try
            {
                // Only this branch inspects the GATT status. Example: a write rejected with
                // AccessDenied sets WriteAccessDenied here.
                if ((Flags & OperationFlags.WriteWithResult) > 0)
                {
                    GattWriteResult result = await Char.WriteValueWithResultAsync(buf, curOption);
                    if (result.Status == GattCommunicationStatus.Success)
                    {
                        if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.writeCharacteristic() WriteValue success. Setting READY");
                        op.SetReady();
                        if ((DebugLevel & BLEDeviceDebugLevel.DeviceOperationSuccess) > 0) Debug.WriteLine("BLEDevice.writeCharacteristic() WriteValue success");

                    }
                    else
                    {
                        switch (result.Status)
                        {
                            case GattCommunicationStatus.Unreachable:
                                op.ErrorState = BLEErrorState.WriteUnreachable;
                                break;
                            case GattCommunicationStatus.AccessDenied:
                                op.ErrorState = BLEErrorState.WriteAccessDenied;
                                break;
                            case GattCommunicationStatus.ProtocolError:
                                op.ErrorState = BLEErrorState.WriteProtocolError;
                                break;
                            default:
                                op.ErrorState = BLEErrorState.WriteUnknownError;
                                break;
                        }
                        if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.writeCharacteristic() WriteValue Error: " + result.Status.ToString());
                    }// result.Status != GattCommunicationStatus.Success
                }
                else //not WriteWithResult
                {
                    // On this path only an exception marks the operation as failed; once the
                    // awaited write returns, op is set ready.
                    await Char.WriteValueAsync(buf, curOption);
                    op.SetReady();
                }//not WriteWithResult
            }
            catch (Exception e)
            {
                // Covers exceptions from either write call; op keeps WriteException as its final
                // state.
                op.ErrorState = BLEErrorState.WriteException;
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.writeCharacteristic() Exception " + e.ToString());
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }//catch
        }//WriteCharacteristic()
        
        //-------------------------------------------------------
        void WriteCharacteristic(GattCharacteristic Char, TransmitOperation op, OperationFlags Flags)
        {
            // Same threading choices as ReadCharacteristic; a joined thread still ends at the
            // worker's first await.
            if (Flags.InSeparateThread())
            {
                Thread thread = new Thread(() =>
                {
                	_writeCharacteristic(Char, op, Flags);
                });
                thread.Start();
                if (Flags.ThreadJoin()) thread.Join();
            }
            else
            {
                _writeCharacteristic(Char, op, Flags);
            }
        }//WriteAnyChar

        //-------------------------------------------------------
        public bool Write(Guid CharUUID, TransmitOperation op, OperationFlags Flags)
        { // с записью данных через структуру
            // Returns true whether or not the characteristic was found or the write succeeded; the
            // outcome is only available through op.
            GattCharacteristic Char = null;
            Char = GetCharacteristicFromList(CharUUID);
            if (Char != null) WriteCharacteristic(Char, op, Flags);
            return true;
        } //Write()
        
        //-------------------------------------------------------
        public bool Write(Guid CharUUID, byte[] Data, OperationFlags Flags)
        { // так можно записать ByteArray
            TransmitOperation op = new TransmitOperation();
            // The caller's array is stored by reference, not copied.
            op.ByteBuffer = Data;
            bool bRes = Write(CharUUID, op, Flags);
            return bRes;
        } //Write()
        
        //--------------------------------------------------------------
        public void Write(string UserDescription, TransmitOperation op, OperationFlags Flags)
        {
            // Name lookup variant; an unknown name leaves op untouched.
            GattCharacteristic Char = null;
            Char = GetCharacteristicFromList(UserDescription);
            if (Char != null) WriteCharacteristic(Char, op, Flags);
        } //Write()


        //------------------------------------------------
        private bool SubscribedCharsExists(GattCharacteristic _Chars)
        {
            // Tests by characteristic object, so one characteristic cannot be subscribed under a
            // second code.
            if (_subscribedCharList != null)
            {
                return _subscribedCharList.ContainsValue(_Chars);
            }

            return false;
        }

        //------------------------------------------------
        private GattCharacteristic GetSubscribedChars(Guid UUID)
        {
            if (_subscribedCharList != null)
            {
                // When no entry matches, FirstOrDefault yields a default pair whose Value is null,
                // so null is returned.
                return _subscribedCharList.FirstOrDefault(x => x.Value.Uuid == UUID).Value;
            }

            return null;
        }

        //------------------------------------------------------------
        async void _subscribeCharascteristic(GattCharacteristic Char, int Code, TransmitOperation op)
        {
            // Enables notifications by writing the client configuration descriptor, then records
            // the characteristic under Code and hooks OnValueChanged. It stops early, without
            // touching the device, when op is null, Char is null, Code is taken, or Char is
            // already subscribed.
            GattCharacteristic _Char;
            GattClientCharacteristicConfigurationDescriptorValue configDescriptorValue;

            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0)
            {
                if (Char != null) Debug.WriteLine("BLEDevice.subscribeCharacteristic() " + Char.Uuid.ToString());
                else Debug.WriteLine("BLEDevice.subscribeCharacteristic() Char is NULL");
            }

            if (op == null)
            {
                return;
            }


            if (Char == null)
            {
                op.ErrorState = BLEErrorState.SubscribeCharsNull;
                return;
            }

            // Example: subscribing a second characteristic with code 5 while code 5 is taken gives
            // SubscribeCodeExists and writes nothing to the device.
            _Char = GetSubscribedChars(Code);
            if (_Char != null)
            {
                op.ErrorState = BLEErrorState.SubscribeCodeExists;
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() Code already subscribed: " + Code.ToString());
                return;
            }

            if (SubscribedCharsExists(Char) == true)
            {
                op.ErrorState = BLEErrorState.SubscribeCharsExists;
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() Chars already subscribed with Code " + Code.ToString());
                return;
            }

            op.SetInProgress();

            if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic(). GetDescriptor()");
            // The descriptor value is chosen by Utilities from the characteristic before the
            // write.
            configDescriptorValue = Utilities.GetGattClientCharacteristicConfigurationDescriptorValue(Char);

            try
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() WriteDescriptor()");
                var writeResult = await Char.WriteClientCharacteristicConfigurationDescriptorAsync(configDescriptorValue);

                if (writeResult == GattCommunicationStatus.Success)
                {
                    if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() status = Success");

                    // The entry is added only after the device accepted the descriptor write, so a
                    // failed write leaves no entry; Code was checked free above.
                    if (_subscribedCharList == null) _subscribedCharList = new Dictionary<int, GattCharacteristic>();
                    _subscribedCharList.Add(Code, Char);

                    if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() assign EVENT");
                    // The handler is attached after the dictionary entry exists, because
                    // OnValueChanged ignores senders it cannot find there.
                    Char.ValueChanged += OnValueChanged;

                    if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() Setting READY");
                    op.SetReady();// ErrorState = Ok; Opstatus = Ready;
                    if ((DebugLevel & BLEDeviceDebugLevel.DeviceOperationSuccess) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() Subscribe Success !!!");
                }
                else
                {
                    switch (writeResult)
                    {
                        case GattCommunicationStatus.Unreachable:
                            op.ErrorState = BLEErrorState.SubscribeUnreachable;
                            break;
                        case GattCommunicationStatus.AccessDenied:
                            op.ErrorState = BLEErrorState.SubscribeAccessDenied;
                            break;
                        case GattCommunicationStatus.ProtocolError:
                            op.ErrorState = BLEErrorState.SubscribeProtocolError;
                            break;
                        default:
                            op.ErrorState = BLEErrorState.SubscribeUnknownError;
                            break;
                    }
                    if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() WriteDescriptor() Error: " + writeResult.ToString());
                } //writeResult.Status Error
            }
            catch (Exception e)
            {
                op.ErrorState = BLEErrorState.SubscribeException;
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.subscribeCharacteristic() Exception: " + e.ToString());
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
        }

        //----------------------------------------------------------
        void subscribeCharascteristic(GattCharacteristic Char, int Code, TransmitOperation op, OperationFlags Flags)
        {
            // Same threading choices as ReadCharacteristic.
            if (Flags.InSeparateThread())
            {
                Thread thread = new Thread(() =>
                    {
                        _subscribeCharascteristic(Char, Code, op);
                    });
                thread.Start();
                if (Flags.ThreadJoin()) thread.Join();
            }
            else
            {
                _subscribeCharascteristic(Char, Code, op);
            }
        }//subscribeCharascteristic

        //--------------------------------------------------
        public void Subscribe(Guid charUUID, int Code, OperationFlags Flags)
        { // асинхронно, без опроса результат. можно запустить в отдельном потоке потом джойнить
            // если не будет отловлен из очереди GattCharacteristic.ValueChanged, то что-то пойдёт не так
            var Char = GetCharacteristicFromList(charUUID);
            // The operation is local, so the caller cannot see whether the subscribe succeeded; a
            // missing characteristic ends as SubscribeCharsNull inside this op.
            TransmitOperation op = new TransmitOperation();
            subscribeCharascteristic(Char, Code, op, Flags);
        } //Subscribe()

        //--------------------------------------------------
        public void Subscribe(string UserDescription, int Code, OperationFlags Flags)
        { // асинхронно, без опроса результата. можно запустить в отдельном потоке потом джойнить
            // если не будет отловлен из очереди GattCharacteristic.ValueChanged, то что-то пойдёт не так
            var Char = GetCharacteristicFromList(UserDescription);
            // Same as the UUID form but looked up by user description; the outcome also stays in a
            // local operation.
            TransmitOperation op = new TransmitOperation();
            subscribeCharascteristic(Char, Code, op, Flags);
        } //Subscribe()

        //-----------------------------------------------------------
        async void _unsubscribeCharascteristic(GattCharacteristic Char, TransmitOperation op)
        {
            // Writes None to the client configuration descriptor, and only after the device
            // accepts it removes the dictionary entry and detaches OnValueChanged. On failure the
            // entry and handler stay, so notifications keep being forwarded.
            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0)
            {
                if (Char != null) Debug.WriteLine("BLEDevice.unsubscribeCharacteristic() " + Char.Uuid.ToString());
                else Debug.WriteLine("BLEDevice.unsubscribeCharacteristic() Char is NULL");
            }

            if (op == null)
            {
                return;
            }

            if (Char == null)
            {
                op.ErrorState = BLEErrorState.SubscribeCharsNull;
                return;
            }

            GattClientCharacteristicConfigurationDescriptorValue configDescriptorNone = GattClientCharacteristicConfigurationDescriptorValue.None;


            try
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.unsubscribeCharacteristic() WriteDescriptorAsync()");
                var WriteDescg = await Char.WriteClientCharacteristicConfigurationDescriptorAsync(configDescriptorNone);
                if (WriteDescg == GattCommunicationStatus.Success)
                {
                    if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.unsubscribeCharacteristic() WriteDescriptorAsync() Succ");
                    lock (_subscribedLock)
                    {
                        if (_subscribedCharList != null)
                        {
                            // Matches by object. Example: a characteristic with no entry gives a
                            // default pair with a null Value, which differs from Char, so nothing
                            // is removed.
                            KeyValuePair<int, GattCharacteristic> kv = _subscribedCharList.FirstOrDefault(x => x.Value == Char);
                            if (kv.Value == Char)
                            {
                                _subscribedCharList.Remove(kv.Key);
                            }
                        }
                    }
                    // Detached after the entry is gone; a notification arriving in between is
                    // dropped by the lookup in OnValueChanged.
                    Char.ValueChanged -= OnValueChanged;
                    op.SetReady();
                }
                else
                {
                    switch (WriteDescg)
                    {
                        case GattCommunicationStatus.Unreachable:
                            op.ErrorState = BLEErrorState.SubscribeUnreachable;
                            break;
                        case GattCommunicationStatus.AccessDenied:
                            op.ErrorState = BLEErrorState.SubscribeAccessDenied;
                            break;
                        case GattCommunicationStatus.ProtocolError:
                            op.ErrorState = BLEErrorState.SubscribeProtocolError;
                            break;
                        default:
                            op.ErrorState = BLEErrorState.SubscribeUnknownError;
                            break;
                    }
                    if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.unsubscribeCharacteristic() WriteDescriptorAsync Error: " + WriteDescg.ToString());
                }//writeResult.Status Error
            }
            catch (Exception e)
            {
                op.ErrorState = BLEErrorState.SubscribeException;
                if ((DebugLevel & BLEDeviceDebugLevel.Error) > 0) Debug.WriteLine("BLEDevice.Unsubscribe() Exception: " + e.ToString());
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
        }

        //--------------------------------------------------------
        void unsubscribeCharascteristic(GattCharacteristic Char, TransmitOperation op, OperationFlags Flags)
        {
            if (Flags.InSeparateThread())
            {
                Thread thread = new Thread(() =>
                    {
                        _unsubscribeCharascteristic(Char, op);
                    });
                thread.Start();
                if (Flags.ThreadJoin()) thread.Join();
            }
            else
            {
                _unsubscribeCharascteristic(Char, op);
            }
        }//unsubscribeCharascteristic()

        //---------------------------------------------------
        public void Unsubscribe(Guid CharUUID, OperationFlags Flags)
        {
            // Looks only among subscribed characteristics; an unsubscribed UUID gives null and the
            // worker records SubscribeCharsNull in a local op.
            var Char = GetSubscribedChars(CharUUID);
            TransmitOperation op = new TransmitOperation();
            unsubscribeCharascteristic(Char, op, Flags);
        }
        //---------------------------------------------------
        //-----------------------------------------------------------------
        public void Unsubscribe(string UserDescription, OperationFlags Flags)
        {
            // Looks in the full service list, so a characteristic that was never subscribed still
            // gets None written to its descriptor.
            GattCharacteristic Char = GetCharacteristicFromList(UserDescription);
            TransmitOperation op = new TransmitOperation();
            unsubscribeCharascteristic(Char, op, Flags);
        }

        //-------------------------------------------------
        public void UnsubscribeAll(OperationFlags Flags)
        {
            if ((DebugLevel & BLEDeviceDebugLevel.Functions) > 0) Debug.WriteLine("BLEDevice.UnsubscribeAll()");
            // Snapshot of the subscribed characteristics, taken under the lock, so the loops below
            // do not iterate the dictionary that the workers modify.
            List<GattCharacteristic> CharsList = new List<GattCharacteristic>();

            lock (_subscribedLock)
            {
                if (_subscribedCharList == null) return;
                foreach (var pair in _subscribedCharList)
                {
                    CharsList.Add(pair.Value);
                }
            }

            // One operation shared by all workers; its final state is whatever the last worker
            // wrote, and it is not returned to the caller.
            TransmitOperation op = new TransmitOperation(0);
            // Each worker returns at its first await, so even a joined thread finishes before the
            // descriptor writes do.
            if (Flags.InSeparateThread())
            {
                Thread thread = new Thread(() =>
                {
                    foreach (var Char in CharsList)
                    {
                        _unsubscribeCharascteristic(Char, op);
                    }
                });
                thread.Start();
                if (Flags.ThreadJoin()) thread.Join();
            }
            else
            {
                foreach (var Char in CharsList)
                {
                    _unsubscribeCharascteristic(Char, op);
                }
            }

            // The dictionary is emptied and nulled right away, without waiting for the workers;
            // their later removals find it null and skip, and OnValueChanged drops further
            // notifications.
            lock (_subscribedLock)
            {
                if (_subscribedCharList != null)
                {
                    _subscribedCharList.Clear();
                    _subscribedCharList = null;
                }
            }
            if ((DebugLevel & BLEDeviceDebugLevel.DeviceOperationSuccess) > 0) Debug.WriteLine("BLEDevice.unsubscribeCharacteristic() UnsubscribeAll Success");
        }
        //-----------------------------------------------------
        private void OnConnectionStatusChanged(BluetoothLEDevice sender, object args)
        {
            // Only logs the new status; it changes no state.
            if (_bledevice != null)
            {
                if ((DebugLevel & BLEDeviceDebugLevel.Async) > 0) Debug.WriteLine("BLEDevice.OnConnectionStatusChanged. CURRENT STATUS: " + _bledevice.ConnectionStatus.ToString());
            }
        }

        //---------------------------------------------------------------
        private void OnValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            // Notifications whose sender has no entry, or that arrive after the dictionary is
            // cleared or nulled, are ignored.
            KeyValuePair<int, GattCharacteristic> temp;
            // The lookup runs under the lock because notifications arrive on threads other than
            // the caller's while subscribe and unsubscribe change the dictionary.
            lock (_subscribedLock)
            {
                if (_subscribedCharList == null) return;
                temp = _subscribedCharList.FirstOrDefault(a => a.Value == sender);
            }
            // A sender that is not found yields a default pair with a null Value, so notifications
            // from unknown or removed characteristics return here.
            if (temp.Value != sender) return;

            IBuffer bufValue = args.CharacteristicValue;
            DateTimeOffset timeSpan = args.Timestamp;

            if (bufValue != null)
            {
                byte[] data = bufValue.ToArray();

                if (characteristicChanged != null)
                {
                    // The Key is the code given to Subscribe. Example: a characteristic subscribed
                    // with code 7 produces events carrying 7 together with its UUID, the bytes and
                    // the notification timestamp.
                    int code = temp.Key;
                    characteristicChanged(this, new CharacteristicValueChangedEventArgs(sender.Uuid, code, data, timeSpan));
                }
                else Debug.WriteLine("!!!Invoking NULL. no event funciton!!!!!!!!!!!!!!!!!!!!");
            }// if bufValue != NULL
        }
        //-------------------------------------------------------------
        private bool WaitForComplete(TransmitOperation op)
        {
            // Blocks inside TransmitOperation until op finishes, then returns op.Success.
            op.WaitForComplete();
            return op.Success;
        }
        //-----------------------------------------------
        private bool CheckAsyncOperationStatus(IAsyncInfo res)
        {
            // A call that has already left Started returns true at once, whatever its outcome.
            if (res.Status == AsyncStatus.Started)
            {
                Stopwatch sw = new Stopwatch();
                sw.Restart();
                // Spins on the status without sleeping, keeping this thread busy for up to
                // CheckAsyncOperationTimeOut, 3000 ms by default, per call.
                while (res.Status == AsyncStatus.Started)
                {
                    if (sw.ElapsedMilliseconds > CheckAsyncOperationTimeOut)
                    {
                        return false;
                    }
                }
            }
            // True means only that the call is no longer running; callers tell Completed, Canceled
            // and Error apart themselves.
            return true;
        }
    }
}
