using System;
using Ralvidor.Essentials.Smart;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// State of a device's memory card and battery as the device reports it.
    /// </summary>
    public class InternalParametersStatus : ICloneable
    {
        public InternalStorageState StorageState;
        public int UpdateMode;
        public bool MemoryInfoValid;
        public long TotalClusters;
        public long FreeClusters;
        public long BytesPerCluster;
        public int BytesPerTick;
        public int BatteryPercent;
        public bool RecordLengthEnabled;
        public int RecordLength;
        public int RecordLengthLimit;
        public ReferentBitArray refBitArray;
        public ElectrodeHardwareFlags ElectrodeFlags;
        public bool BatteryAvailable;
        /// <summary>Minutes without input before the device goes to stand-by.</summary>
        public int StandByTimeOut;

        /// <summary>A card is in and usable.</summary>
        public bool StorageAvailable
        {
            get { return (StorageState & (InternalStorageState.On | InternalStorageState.Off)) != 0; }
        }

        /// <summary>Share of the card in use (%).</summary>
        public int CardLoadPercent
        {
            get { return TotalClusters > 0 ? (int)(100 * (TotalClusters - FreeClusters) / TotalClusters) : 0; }
        }

        /// <summary>Seconds of recording the free space of the card holds.</summary>
        public double GetFreeSeconds(int SamplingFrequency)
        {
            return GetSeconds(SamplingFrequency, FreeClusters);
        }

        /// <summary>Seconds of recording that Clusters hold at a sampling frequency (BytesPerTick bytes a tick).</summary>
        public double GetSeconds(int SamplingFrequency, long Clusters)
        {
            if (SamplingFrequency <= 0 || BytesPerTick <= 0)
            {
                return 0;
            }
            return (double)(Clusters * BytesPerCluster) / ((long)BytesPerTick * SamplingFrequency);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
