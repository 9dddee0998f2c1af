using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The resource of a sound stimulator.
    /// </summary>
    [Serializable]
    public class Resource_Audio : Resource_Auxiliary
    {
        public AudioCapabilitiesFlags AudioCapabilities;

        /// <summary>Sound is played while the caller waits.</summary>
        public bool PlaySync;

        public AudioCapabilitiesFlags GetAudioCapabilities()
        {
            return AudioCapabilities;
        }
    }
}
