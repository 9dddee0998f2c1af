using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The resource of an auxiliary device (sensors joined to a main device).
    /// </summary>
    [Serializable]
    public class Resource_Auxiliary : Resource_Base
    {
        public AuxiliarySupportHardware AuxiliarySupport;

        public AuxiliarySupportHardware GetAuxiliarySupportHardwareCodes()
        {
            return AuxiliarySupport;
        }
    }
}
