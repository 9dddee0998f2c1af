using System;
using System.Text;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// One recording channel of a device: its UID, its index in the device's sample frame and the
    /// running statistics of its values, for the whole recording (StatMsrValues) and for the
    /// display (DispMsrValues, which also tracks the FIR-filtered spread).
    /// </summary>
    [Serializable]
    public class EmitterDescription
    {
        public UID UID { get; set; }
        public int HardwareIndex { get; set; }
        public int DeviceIndex { get; set; }

        // sample format and the hardware filters of the channel
        public double SamplingFrequency { get; set; }
        public int BytesPerSample { get; set; } = 4;
        public int BitsPerSample { get; set; } = 24;
        public float UnitsPerSample { get; set; } = 1f;
        public int CodingMode { get; set; }
        public double HardLowPass { get; set; }
        public double HardHighPass { get; set; }
        public double HardNotch { get; set; }
        public int FilterSetIndex { get; set; }
        public int Align { get; set; }
        public ReferentOperationMode RefMode { get; set; } = ReferentOperationMode.Unassigned;

        // latest measured values
        public double ImpedanceResultValue { get; set; }
        public float InfoValue { get; set; }

        [NonSerialized]
        public Calibration.CalEntry CalEntryLink;

        [NonSerialized]
        public EmitterMeasureValueSet StatMsrValues = new EmitterMeasureValueSet(EmitterMeasureSetScope.All & ~EmitterMeasureSetScope.SpreadFir);
        [NonSerialized]
        public EmitterMeasureValueSet DispMsrValues = new EmitterMeasureValueSet(EmitterMeasureSetScope.All);

        public EmitterDescription(UID UID, int HardwareIndex = -1, int DeviceIndex = 0)
        {
            this.UID = UID;
            this.HardwareIndex = HardwareIndex;
            this.DeviceIndex = DeviceIndex;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(UID);
            sb.Append(" HW=");
            sb.Append(HardwareIndex);
            sb.Append(" D=");
            sb.Append(DeviceIndex);
            return sb.ToString();
        }
    }
}
