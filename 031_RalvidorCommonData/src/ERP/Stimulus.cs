using System;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>One stimulus of a trial: its code, when it starts in the trial and how long it is shown (ms).</summary>
    [Serializable]
    public class Stimulus
    {
        public string ID;
        public int StartTime;
        public int Exposition;
    }
}
