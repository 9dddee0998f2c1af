namespace Ralvidor.CommonData
{
    /// <summary>
    /// Alarm state of a trend value.
    /// </summary>
    public enum ValueAlarmMode
    {
        Normal = 0,
        Off = 1,
    }
}
