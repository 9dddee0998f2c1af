using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A sound stimulation program kept in the sound stimulation library.
    /// </summary>
    [Serializable]
    public class AudioStimProgram : StimProgram
    {
    }
}
