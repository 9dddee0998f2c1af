// The devices in range of the stand-in radio: one pulse oximeter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace Windows
{
    internal static class StandInDevices
    {
        /// <summary>
        /// A pulse oximeter with its device information service and its own service: the PPG
        /// characteristic (read, notify) and a control characteristic (read, write).
        /// </summary>
        internal static readonly List<StandInDevice> All = new List<StandInDevice>
        {
            new StandInDevice(0x086BD70B7B60, "Elratro Oximeter", -58,
                new GattDeviceService(BluetoothUuidHelper.FromShortId(0x180A),
                    new GattCharacteristic(BluetoothUuidHelper.FromShortId(0x2A24), "Model Number", GattCharacteristicProperties.Read, Encoding.UTF8.GetBytes("OX-1")),
                    new GattCharacteristic(BluetoothUuidHelper.FromShortId(0x2A25), "Serial Number", GattCharacteristicProperties.Read, Encoding.UTF8.GetBytes("000001"))),
                new GattDeviceService(new Guid("46a970e0-0d5f-11e2-8b5e-0002a5d5c51b"),
                    new GattCharacteristic(new Guid("ec0a883a-4d24-11e7-b114-b2f933d5fe66"), "Elratro PPG", GattCharacteristicProperties.Read | GattCharacteristicProperties.Notify, new byte[8]),
                    new GattCharacteristic(new Guid("6f2c1f4e-5b7a-4d38-9d0e-3a1c5e7b9f21"), "Elratro Control", GattCharacteristicProperties.Read | GattCharacteristicProperties.Write | GattCharacteristicProperties.WriteWithoutResponse, new byte[1]))),
        };
    }

    internal class StandInDevice
    {
        private readonly HashSet<BluetoothLEDevice> released = new HashSet<BluetoothLEDevice>();

        public StandInDevice(ulong address, string name, int signalStrength, params GattDeviceService[] services)
        {
            Address = address;
            Name = name;
            Services = services.ToList();
            foreach (GattDeviceService service in services)
                foreach (GattCharacteristic characteristic in service.GetCharacteristicsAsync().AsTask().Result.Characteristics)
                    characteristic.Device = this;
            Properties = new Dictionary<string, object>
            {
                { "System.Devices.Aep.DeviceAddress", AddressText },
                { "System.Devices.Aep.SignalStrength", signalStrength },
                { "System.Devices.Aep.IsConnected", false },
                { "System.Devices.Aep.Bluetooth.Le.IsConnectable", true },
            };
        }

        public ulong Address { get; private set; }
        public string Name { get; private set; }
        public List<GattDeviceService> Services { get; private set; }
        public Dictionary<string, object> Properties { get; private set; }

        public string AddressText
        {
            get { return string.Join(":", BitConverter.GetBytes(Address).Take(6).Reverse().Select(b => b.ToString("x2"))); }
        }

        /// <summary>
        /// True for a disposed BluetoothLEDevice: its connection is released.
        /// </summary>
        public bool Disposed(BluetoothLEDevice connection)
        {
            lock (released)
                return released.Contains(connection);
        }

        /// <summary>
        /// Windows closes the link when a BluetoothLEDevice is disposed; here the object is only
        /// recorded, so Disposed answers true for it afterwards.
        /// </summary>
        public void Release(BluetoothLEDevice connection)
        {
            lock (released)
                released.Add(connection);
        }
    }
}
