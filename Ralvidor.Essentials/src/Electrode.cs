using System;
using System.Collections.Generic;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// An electrode of a commutation: the logical UID it is shown as, the physical input
    /// (PhysicalUID) of the recording device DeviceIndex it is wired to, its name, state and
    /// position on the head.
    /// </summary>
    [Serializable]
    public class Electrode : ICloneable
    {
        public UID LogicalUID { get; set; }
        public UID PhysicalUID { get; set; }
        public int DeviceIndex { get; set; }
        public string Name { get; set; }
        public ElectrodeState State { get; set; }
        public int GroupID { get; set; }
        public Coordinate Coords { get; set; }
        public bool Default { get; set; }
        public bool HardwareReferent { get; set; }
        public string StandardPhysicalName { get; set; }

        /// <summary>For the XML serializer.</summary>
        public Electrode()
        {
        }

        /// <summary>
        /// The defaults of the UID: wired to the input of the same UID, enabled, with the default
        /// name and position; no position when the UID has none.
        /// </summary>
        public Electrode(UID LogicalUID)
            : this(LogicalUID, LogicalUID, 0, null, ElectrodeState.Enabled, 0)
        {
        }

        /// <summary>
        /// A null Name gives the default UID name.
        /// </summary>
        public Electrode(UID LogicalUID, UID PhysicalUID, int DeviceIndex, string Name, ElectrodeState State, int GroupID = 0)
        {
            this.LogicalUID = LogicalUID;
            this.PhysicalUID = PhysicalUID;
            this.DeviceIndex = DeviceIndex;
            this.State = State;
            this.GroupID = GroupID;
            this.Name = Name;
            // UIDs outside the defaults table (0 .. UIDValueMax-1) have no default name or position
            if ((int)LogicalUID < 0 || (int)LogicalUID >= UIDDefaultsEx.UIDValueMax) return;
            if (Name == null) this.Name = UIDDefaultsEx.GetDefaultUIDName(LogicalUID);
            float phi = UIDDefaultsEx.GetPhi(LogicalUID), theta = UIDDefaultsEx.GetTheta(LogicalUID);
            if (phi >= 0 && theta >= 0) Coords = new Coordinate(phi, theta);
        }

        /// <summary>
        /// A null Coords keeps the default position.
        /// </summary>
        public Electrode(UID LogicalUID, UID PhysicalUID, int DeviceIndex, string Name, ElectrodeState State, Coordinate Coords)
            : this(LogicalUID, PhysicalUID, DeviceIndex, Name, State)
        {
            if (Coords != null) this.Coords = Coords;
        }

        /// <summary>
        /// Phi and Theta of -1 keep the default position.
        /// </summary>
        public Electrode(UID LogicalUID, UID PhysicalUID, int DeviceIndex, string Name, ElectrodeState State, float Phi, float Theta)
            : this(LogicalUID, PhysicalUID, DeviceIndex, Name, State)
        {
            if (Phi >= 0 && Theta >= 0) Coords = new Coordinate(Phi, Theta);
        }

        /// <summary>
        /// Same wiring, name, state and position.
        /// </summary>
        public bool EqualTo(Electrode other)
        {
            if (other == null) return false;
            bool sameCoords = Coords == null ? other.Coords == null
                : other.Coords != null && Coords.Phi == other.Coords.Phi && Coords.Theta == other.Coords.Theta;
            return LogicalUID == other.LogicalUID && PhysicalUID == other.PhysicalUID && DeviceIndex == other.DeviceIndex
                && Name == other.Name && State == other.State && sameCoords;
        }

        /// <summary>
        /// An empty name takes the default UID name, a missing position the default one (a
        /// commutation keeps neither when they are the defaults).
        /// </summary>
        public void ValidateParameters()
        {
            if ((int)LogicalUID < 0 || (int)LogicalUID >= UIDDefaultsEx.UIDValueMax) return;
            if (string.IsNullOrEmpty(Name))
                Name = UIDDefaultsEx.GetDefaultUIDName(LogicalUID);
            float phi = UIDDefaultsEx.GetPhi(LogicalUID), theta = UIDDefaultsEx.GetTheta(LogicalUID);
            if (Coords == null && phi >= 0 && theta >= 0) Coords = new Coordinate(phi, theta);
        }

        public object Clone()
        {
            Electrode ret = (Electrode)MemberwiseClone();
            if (Coords != null) ret.Coords = (Coordinate)Coords.Clone();
            return ret;
        }

        /// <summary>
        /// The first electrode shown as uid; ValidateParameters fills its empty name and missing
        /// position (a commutation keeps neither where they are the defaults). When there is none,
        /// ValidateParameters gives a new electrode with the defaults of uid, otherwise null.
        /// </summary>
        public static Electrode GetElectrodeInstanceForLogical(List<Electrode> Electrodes, UID uid, bool ValidateParameters)
        {
            if (Electrodes != null)
            {
                foreach (Electrode el in Electrodes)
                {
                    if (el != null && el.LogicalUID == uid)
                    {
                        if (ValidateParameters) el.ValidateParameters();
                        return el;
                    }
                }
            }
            return ValidateParameters ? new Electrode(uid) : null;
        }

        /// <summary>
        /// The first electrode wired to input uid of device DeviceIndex; ValidateParameters fills
        /// its empty name. A commutation keeps only the electrodes that differ from their defaults
        /// (CommutationProfile.IncorporateElectrode), so an input it does not name gives the
        /// default electrode of uid, marked Default.
        /// </summary>
        public static Electrode GetElectrodeInstanceForPhysical(List<Electrode> Electrodes, UID uid, int DeviceIndex, bool ValidateParameters)
        {
            if (Electrodes != null)
            {
                foreach (Electrode el in Electrodes)
                {
                    if (el != null && el.PhysicalUID == uid && el.DeviceIndex == DeviceIndex)
                    {
                        if (ValidateParameters) el.ValidateParameters();
                        return el;
                    }
                }
            }
            Electrode ret = new Electrode(uid);
            ret.DeviceIndex = DeviceIndex;
            ret.Default = true;
            return ret;
        }

        /// <summary>
        /// As above; a default electrode takes the input's name from the device's resource.
        /// </summary>
        public static Electrode GetElectrodeInstanceForPhysical(List<Electrode> Electrodes, UID uid, int DeviceIndex, bool ValidateParameters, IHardwareResource Resource)
        {
            Electrode ret = GetElectrodeInstanceForPhysical(Electrodes, uid, DeviceIndex, ValidateParameters);
            if (!ret.Default) return ret;
            string name = Resource != null ? Resource.GetDeviceUIDName(uid, UIDNameType.Default) : null;
            if (!string.IsNullOrEmpty(name)) ret.Name = name;
            return ret;
        }

        public override string ToString()
        {
            return LogicalUID + "(" + PhysicalUID + ") " + Name + " " + State;
        }
    }
}
