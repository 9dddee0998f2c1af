// Stand-in for Windows.Devices.Bluetooth.GenericAttributeProfile: the services and characteristics of a stand-in device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Windows.Devices.Bluetooth;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    public enum GattCommunicationStatus
    {
        Success,
        Unreachable,
        ProtocolError,
        AccessDenied,
    }

    [Flags]
    public enum GattCharacteristicProperties : uint
    {
        None = 0,
        Read = 1,
        WriteWithoutResponse = 2,
        Write = 4,
        Notify = 8,
        Indicate = 16,
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        None,
        Notify,
        Indicate,
    }

    public enum GattWriteOption
    {
        WriteWithResponse,
        WriteWithoutResponse,
    }

    public enum GattSharingMode
    {
        Unspecified,
        Exclusive,
        SharedReadOnly,
        SharedReadAndWrite,
    }

    public enum GattOpenStatus
    {
        Unspecified,
        Success,
    }

    public enum GattProtectionLevel
    {
        Plain,
        AuthenticationRequired,
        EncryptionRequired,
        EncryptionAndAuthenticationRequired,
    }

    public enum GattSessionStatus
    {
        Closed,
        Active,
    }

    public sealed class GattSession
    {
        public GattSessionStatus SessionStatus { get; internal set; }
        public bool MaintainConnection { get; set; }
        public bool CanMaintainConnection { get { return true; } }
    }

    public sealed class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(GattCommunicationStatus status, IReadOnlyList<GattDeviceService> services)
        {
            Status = status;
            Services = services;
        }

        public GattCommunicationStatus Status { get; private set; }
        public IReadOnlyList<GattDeviceService> Services { get; private set; }
    }

    public sealed class GattCharacteristicsResult
    {
        internal GattCharacteristicsResult(GattCommunicationStatus status, IReadOnlyList<GattCharacteristic> characteristics)
        {
            Status = status;
            Characteristics = characteristics;
        }

        public GattCommunicationStatus Status { get; private set; }
        public IReadOnlyList<GattCharacteristic> Characteristics { get; private set; }
    }

    public sealed class GattReadResult
    {
        internal GattReadResult(GattCommunicationStatus status, IBuffer value)
        {
            Status = status;
            Value = value;
        }

        public GattCommunicationStatus Status { get; private set; }
        public IBuffer Value { get; private set; }
    }

    public sealed class GattWriteResult
    {
        internal GattWriteResult(GattCommunicationStatus status)
        {
            Status = status;
        }

        public GattCommunicationStatus Status { get; private set; }
    }

    public sealed class GattValueChangedEventArgs
    {
        internal GattValueChangedEventArgs(IBuffer value)
        {
            CharacteristicValue = value;
            Timestamp = DateTimeOffset.Now;
        }

        public IBuffer CharacteristicValue { get; private set; }
        public DateTimeOffset Timestamp { get; private set; }
    }

    public sealed class GattDeviceService : IDisposable
    {
        private readonly List<GattCharacteristic> characteristics;

        internal GattDeviceService(Guid uuid, params GattCharacteristic[] characteristics)
        {
            Uuid = uuid;
            this.characteristics = new List<GattCharacteristic>(characteristics);
            Session = new GattSession();
        }

        /// <summary>
        /// The service as one connection sees it: its characteristics are that connection's.
        /// </summary>
        internal GattDeviceService For(BluetoothLEDevice connection)
        {
            return new GattDeviceService(Uuid, characteristics.Select(c => new GattCharacteristic(c, connection)).ToArray());
        }

        public Guid Uuid { get; private set; }
        public GattSession Session { get; private set; }
        public GattSharingMode SharingMode { get; private set; }

        /// <summary>
        /// The sharing mode is stored and the open always succeeds, unlike Windows, which can
        /// refuse a mode that another client holds.
        /// </summary>
        public IAsyncOperation<GattOpenStatus> OpenAsync(GattSharingMode sharingMode)
        {
            return new AsyncOperation<GattOpenStatus>(() =>
            {
                SharingMode = sharingMode;
                Session.SessionStatus = GattSessionStatus.Active;
                return GattOpenStatus.Success;
            });
        }

        public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsAsync()
        {
            return GetCharacteristicsAsync(BluetoothCacheMode.Cached);
        }

        /// <summary>
        /// The cache mode is ignored; the service's own characteristic list comes back with
        /// Success.
        /// </summary>
        public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsAsync(BluetoothCacheMode cacheMode)
        {
            return new AsyncOperation<GattCharacteristicsResult>(() => new GattCharacteristicsResult(GattCommunicationStatus.Success, characteristics));
        }

        public void Dispose()
        {
            Session.SessionStatus = GattSessionStatus.Closed;
        }
    }

    /// <summary>
    /// A characteristic holding a value: read gives it, write replaces it, and while notifications
    /// or indications are on, the device sends it every 50 ms with a running sample number in
    /// its first four bytes. Each connection has its own, sharing the device's value; a released
    /// connection's characteristics reach the device and its handlers no more.
    /// </summary>
    public sealed class GattCharacteristic
    {
        private readonly GattCharacteristic own;
        private readonly BluetoothLEDevice connection;
        private byte[] value;
        private Timer notifier;
        private int sample;

        internal GattCharacteristic(Guid uuid, string userDescription, GattCharacteristicProperties properties, byte[] value)
        {
            Uuid = uuid;
            UserDescription = userDescription;
            CharacteristicProperties = properties;
            this.value = value;
            own = this;
        }

        internal GattCharacteristic(GattCharacteristic own, BluetoothLEDevice connection)
            : this(own.Uuid, own.UserDescription, own.CharacteristicProperties, null)
        {
            this.own = own;
            this.connection = connection;
            Device = own.Device;
        }

        internal StandInDevice Device { get; set; }

        public Guid Uuid { get; private set; }
        public string UserDescription { get; private set; }
        public GattCharacteristicProperties CharacteristicProperties { get; private set; }
        /// <summary>
        /// The protection level is kept but never checked on reads or writes.
        /// </summary>
        public GattProtectionLevel ProtectionLevel { get; set; }

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        public IAsyncOperation<GattReadResult> ReadValueAsync()
        {
            return new AsyncOperation<GattReadResult>(() =>
            {
                GattCommunicationStatus status = Check(GattCharacteristicProperties.Read);
                return new GattReadResult(status, status == GattCommunicationStatus.Success ? new Storage.Streams.Buffer(Value) : null);
            });
        }

        /// <summary>
        /// The value must be this stub's Storage.Streams.Buffer: Write casts to it, so any other
        /// IBuffer makes the operation end in Error, unlike Windows, which accepts any IBuffer.
        /// </summary>
        public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value, GattWriteOption writeOption)
        {
            return new AsyncOperation<GattCommunicationStatus>(() => Write(value, writeOption));
        }

        public IAsyncOperation<GattWriteResult> WriteValueWithResultAsync(IBuffer value, GattWriteOption writeOption)
        {
            return new AsyncOperation<GattWriteResult>(() => new GattWriteResult(Write(value, writeOption)));
        }

        public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            return new AsyncOperation<GattCommunicationStatus>(() =>
            {
                // Nothing is written to a device: Notify and Indicate start the same timer once
                // their property is present, and None stops it.
                switch (clientCharacteristicConfigurationDescriptorValue)
                {
                    case GattClientCharacteristicConfigurationDescriptorValue.Notify:
                        return Notify(Check(GattCharacteristicProperties.Notify));
                    case GattClientCharacteristicConfigurationDescriptorValue.Indicate:
                        return Notify(Check(GattCharacteristicProperties.Indicate));
                    default:
                        GattCommunicationStatus status = Check(GattCharacteristicProperties.None);
                        if (status == GattCommunicationStatus.Success)
                            StopNotifying();
                        return status;
                }
            });
        }

        private byte[] Value
        {
            get { lock (own) return (byte[])own.value.Clone(); }
        }

        private GattCommunicationStatus Check(GattCharacteristicProperties needed)
        {
            if (Device.Disposed(connection))
                return GattCommunicationStatus.Unreachable;
            return (CharacteristicProperties & needed) == needed ? GattCommunicationStatus.Success : GattCommunicationStatus.ProtocolError;
        }

        private GattCommunicationStatus Write(IBuffer buffer, GattWriteOption writeOption)
        {
            GattCommunicationStatus status = Check(writeOption == GattWriteOption.WriteWithResponse ? GattCharacteristicProperties.Write : GattCharacteristicProperties.WriteWithoutResponse);
            if (status == GattCommunicationStatus.Success)
                lock (own)
                    own.value = ((Storage.Streams.Buffer)buffer).ToArray();
            return status;
        }

        private GattCommunicationStatus Notify(GattCommunicationStatus status)
        {
            // A second request while the timer runs keeps the first timer.
            if (status == GattCommunicationStatus.Success && notifier == null)
                notifier = new Timer(_ => SendSample(), null, 50, 50);
            return status;
        }

        private void SendSample()
        {
            if (Device.Disposed(connection))
            {
                StopNotifying();
                return;
            }
            // If the value is shorter than four bytes, only its length of the sample number is
            // copied, so a 2-byte value gets the number's first two bytes.
            byte[] bytes = Value;
            byte[] number = BitConverter.GetBytes(Interlocked.Increment(ref sample));
            Array.Copy(number, bytes, Math.Min(number.Length, bytes.Length));
            try
            {
                ValueChanged?.Invoke(this, new GattValueChangedEventArgs(new Storage.Streams.Buffer(bytes)));
            }
            catch (Exception)
            {
                // A client's failing handler does not stop the device.
            }
        }

        private void StopNotifying()
        {
            Timer timer = notifier;
            notifier = null;
            if (timer != null)
                timer.Dispose();
        }
    }
}
