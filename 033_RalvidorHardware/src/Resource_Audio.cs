using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The resource of a sound stimulator.
    /// </summary>
    [Serializable]
    public class Resource_Audio : Resource_Base
    {
        public AudioCapabilitiesFlags AudioCapabilities;

        public AudioCapabilitiesFlags GetAudioCapabilities()
        {
            return AudioCapabilities;
        }
    }
}
