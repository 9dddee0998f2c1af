using System;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// Settings of a biofeedback session.
    /// </summary>
    [Serializable]
    public class BiofeedbackParameters : ICloneable
    {
        /// <summary>The lead the device runs biofeedback on, as its session data words last told.</summary>
        public Ralvidor.Essentials.UID PrimaryUID;
        public Ralvidor.Essentials.UID SecondaryUID;
        public int ProbeID = -1;
        private int[] sessionData = new int[3];

        /// <summary>Keeps one of the three session data words (primary contact, secondary contact, spare).</summary>
        public void SetSessionData(int Value, int Index)
        {
            if (Index >= 0 && Index < sessionData.Length) sessionData[Index] = Value;
        }

        /// <summary>Takes the collected words over; true when the lead or the probe changed.</summary>
        public bool DecodeSessionData(int ProbeID)
        {
            var primary = (Ralvidor.Essentials.UID)sessionData[0];
            var secondary = (Ralvidor.Essentials.UID)sessionData[1];
            bool changed = primary != PrimaryUID || secondary != SecondaryUID || ProbeID != this.ProbeID;
            PrimaryUID = primary;
            SecondaryUID = secondary;
            this.ProbeID = ProbeID;
            return changed;
        }

        public object Clone()
        {
            var clone = (BiofeedbackParameters)MemberwiseClone();
            clone.sessionData = (int[])sessionData.Clone();
            return clone;
        }
    }
}
