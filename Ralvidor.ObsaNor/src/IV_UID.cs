/*
 * Associates a channel UID with its list position, device index and referent index, which all
 * default to -1. Clone makes a shallow copy, and ToString prints the UID with both indices.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using Essentials;

    public class IV_UID : ICloneable
    {
        public UID uid = UID.UnknownChannel;
        public int DeviceIndex = -1;
        public int Index = -1;
        public int ReferentIndex = -1;
        public bool Affected;

        public IV_UID(UID uid, int Index = -1)
        {
            this.uid = uid;
            this.DeviceIndex = -1;
            this.Index = Index;
            this.ReferentIndex = -1;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            return this.uid.ToString() + " Index=" + this.Index.ToString() +
                    " RefIndex=" + this.ReferentIndex.ToString();
        }
    }
}
