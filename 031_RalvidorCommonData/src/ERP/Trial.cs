using System;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>One trial of an evoked-potential test: the stimuli presented together.</summary>
    [Serializable]
    public class Trial
    {
        public string ID;
        /// <summary>The code that labels the trial.</summary>
        public short Label;
        /// <summary>How long the trial lasts, in milliseconds.</summary>
        public int Exposition;
        /// <summary>The stimuli presented in the trial.</summary>
        public System.Collections.Generic.List<Stimulus> Images = new System.Collections.Generic.List<Stimulus>();
    }
}
