using System;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The impedance of one electrode (kOhm): where it sits in the device and the record, and how
    /// it stands against the threshold.
    /// </summary>
    public class ImpedanceElement : InfoChannelElement
    {
        public string Name;
        public int UIDIndex;
        public int RecordIndex;
        public int HardwareIndex;
        public bool PresentInMontage;
        public bool HardwareReferent;
        /// <summary>Whether the value is above the critical threshold; null while not yet measured against it.</summary>
        public bool? Over_Critical;
        public double PreliminaryValue;

        public ImpedanceElement()
            : base(InfoChannelElementType.Impedance)
        {
            DataType = InfoChannelElementType.Impedance;
        }

        /// <summary>An element read from a code word of the record's impedance channel.</summary>
        public ImpedanceElement(int Code)
            : this()
        {
            InfoChannelElement decoded = Decode(Code, 0);
            if (decoded != null)
            {
                LogicalUID = decoded.LogicalUID;
                Active = decoded.Active;
                SpecialValue = decoded.SpecialValue;
                ResultValue = decoded.ResultValue;
            }
        }

        public ImpedanceElement(UID LogicalUID, int UIDIndex, int RecordIndex, int HardwareIndex)
            : this()
        {
            this.LogicalUID = LogicalUID;
            this.UIDIndex = UIDIndex;
            this.RecordIndex = RecordIndex;
            this.HardwareIndex = HardwareIndex;
            Active = true;
        }

        /// <summary>A measured value; a referent's value is the device's hardware referent.</summary>
        public ImpedanceElement(UID LogicalUID, double ResultValue, bool HardwareReferent)
            : this()
        {
            this.LogicalUID = LogicalUID;
            this.ResultValue = ResultValue;
            this.HardwareReferent = HardwareReferent;
            Active = true;
        }
    }
}
