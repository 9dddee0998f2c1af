using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of the recording time correction.
    /// </summary>
    [Serializable]
    public class TimeCorrectionSettings : ICloneable
    {
        public void SetDefaults()
        {
        }

        public void Validate()
        {
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
