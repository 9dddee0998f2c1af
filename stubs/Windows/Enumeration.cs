// Stand-in for Windows.Devices.Enumeration: a device watcher that finds the stand-in devices of StandInDevices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Devices.Enumeration
{
    public enum DeviceInformationKind
    {
        Unknown,
        AssociationEndpoint,
    }

    public enum DeviceWatcherStatus
    {
        Created,
        Started,
        EnumerationCompleted,
        Stopped,
    }

    public class DeviceInformation
    {
        internal DeviceInformation(string id, string name, IReadOnlyDictionary<string, object> properties)
        {
            Id = id;
            Name = name;
            Properties = properties;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public IReadOnlyDictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// The AQS filter and kind are ignored, so every device of StandInDevices is reported,
        /// unlike Windows, which filters by the query.
        /// </summary>
        public static DeviceWatcher CreateWatcher(string aqsFilter, IEnumerable<string> additionalProperties, DeviceInformationKind kind)
        {
            return new DeviceWatcher(additionalProperties.ToList());
        }
    }

    public class DeviceInformationUpdate
    {
        public string Id { get; internal set; }
    }

    /// <summary>
    /// Start reports each stand-in device, with those of the requested properties that it has,
    /// then completes the enumeration.
    /// </summary>
    public class DeviceWatcher
    {
        private readonly List<string> requested;

        internal DeviceWatcher(List<string> requested)
        {
            this.requested = requested;
        }

        public DeviceWatcherStatus Status { get; private set; }

        public event TypedEventHandler<DeviceWatcher, DeviceInformation> Added;
        /// <summary>
        /// Updated and Removed are never raised here.
        /// </summary>
        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Updated;
        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Removed;
        public event TypedEventHandler<DeviceWatcher, object> EnumerationCompleted;
        public event TypedEventHandler<DeviceWatcher, object> Stopped;

        public void Start()
        {
            Status = DeviceWatcherStatus.Started;
            Task.Run(() =>
            {
                foreach (StandInDevice device in StandInDevices.All)
                {
                    var properties = device.Properties.Where(p => requested.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value);
                    Added?.Invoke(this, new DeviceInformation("BluetoothLE#" + device.AddressText, device.Name, properties));
                }
                Status = DeviceWatcherStatus.EnumerationCompleted;
                EnumerationCompleted?.Invoke(this, null);
            });
        }

        /// <summary>
        /// Status goes straight to Stopped and Stopped fires at once, unlike Windows, which passes
        /// through Stopping first.
        /// </summary>
        public void Stop()
        {
            Status = DeviceWatcherStatus.Stopped;
            Stopped?.Invoke(this, null);
        }
    }
}
