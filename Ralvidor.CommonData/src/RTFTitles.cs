namespace Ralvidor.CommonData
{
    /// <summary>The header lines a publication writes above its contents.</summary>
    public class RTFTitles
    {
        public string Caption;
        public string Probes;
        public string Interval;
        public string MethodDescription;
        public string SessionDetails;
        public string AmplitudeScale;
        public bool Label_Position_Calc;
        public bool Label_Amplitude_Calc;
        public bool CollapsedState;
    }
}
