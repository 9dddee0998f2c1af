namespace Ralvidor.Hardware.Common
{
    /// <summary>
    /// How the input data flow is paced.
    /// </summary>
    public enum DataFlowControlMode
    {
        None = 0,
        Full = 1,
        Damper = 2,
        RunningAverage = 3,
        TripleShrink = 4,
    }
}
