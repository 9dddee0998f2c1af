using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A photic stimulation program kept in the photic stimulation library.
    /// </summary>
    [Serializable]
    public class FlashStimProgram : StimProgram
    {
        /// <summary>Highest flash frequency a program may hold (Hz); the system settings set it.</summary>
        public static int FrequencyMax = 60;
    }
}
