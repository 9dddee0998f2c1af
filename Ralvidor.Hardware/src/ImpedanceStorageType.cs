namespace Ralvidor.Hardware
{
    /// <summary>
    /// How impedance readings are stored with a recording.
    /// </summary>
    public enum ImpedanceStorageType
    {
        None = 0,
        SinglePoint = 1,
        MultiplePoints = 2,
        Monitoring = 3,
    }
}
