// Stand-in for Windows.Devices.Bluetooth: a BluetoothLEDevice is a connection to one of the stand-in devices of StandInDevices.
using System;
using System.Linq;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth
{
    public enum BluetoothConnectionStatus
    {
        Disconnected,
        Connected,
    }

    public enum BluetoothCacheMode
    {
        Cached,
        Uncached,
    }

    public static class BluetoothUuidHelper
    {
        /// <summary>
        /// The 16- or 32-bit id placed in the Bluetooth base UUID 00000000-0000-1000-8000-00805F9B34FB.
        /// </summary>
        public static Guid FromShortId(uint shortId)
        {
            return new Guid(shortId, 0x0000, 0x1000, 0x80, 0x00, 0x00, 0x80, 0x5F, 0x9B, 0x34, 0xFB);
        }
    }

    public sealed class BluetoothLEDevice : IDisposable
    {
        private readonly StandInDevice device;
        private BluetoothConnectionStatus status = BluetoothConnectionStatus.Disconnected;

        private BluetoothLEDevice(StandInDevice device)
        {
            this.device = device;
        }

        public ulong BluetoothAddress { get { return device.Address; } }

        public string Name { get { return device.Name; } }

        public BluetoothConnectionStatus ConnectionStatus { get { return status; } }

        public event TypedEventHandler<BluetoothLEDevice, object> ConnectionStatusChanged;

        /// <summary>
        /// Null when no device with this address is in range.
        /// </summary>
        public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
        {
            return new AsyncOperation<BluetoothLEDevice>(() =>
            {
                StandInDevice device = StandInDevices.All.FirstOrDefault(d => d.Address == bluetoothAddress);
                return device == null ? null : new BluetoothLEDevice(device);
            });
        }

        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync()
        {
            return GetGattServicesAsync(BluetoothCacheMode.Cached);
        }

        /// <summary>
        /// The cache mode is ignored: both modes give the same service list from the stub's device.
        /// </summary>
        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync(BluetoothCacheMode cacheMode)
        {
            return GetServices(s => true);
        }

        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesForUuidAsync(Guid serviceUuid, BluetoothCacheMode cacheMode)
        {
            return GetServices(s => s.Uuid == serviceUuid);
        }

        // Asking for services connects to the device, as GATT access does.
        private IAsyncOperation<GattDeviceServicesResult> GetServices(Func<GattDeviceService, bool> which)
        {
            return new AsyncOperation<GattDeviceServicesResult>(() =>
            {
                if (device.Disposed(this))
                    return new GattDeviceServicesResult(GattCommunicationStatus.Unreachable, null);
                SetStatus(BluetoothConnectionStatus.Connected);
                return new GattDeviceServicesResult(GattCommunicationStatus.Success, device.Services.Where(which).Select(s => s.For(this)).ToList());
            });
        }

        private void SetStatus(BluetoothConnectionStatus value)
        {
            if (status == value)
                return;
            status = value;
            ConnectionStatusChanged?.Invoke(this, null);
        }

        public void Dispose()
        {
            device.Release(this);
            SetStatus(BluetoothConnectionStatus.Disconnected);
        }
    }
}
