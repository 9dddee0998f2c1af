namespace Ralvidor.CommonData
{
    /// <summary>
    /// How biofeedback channels are assigned.
    /// </summary>
    public enum ChannelAppointmentMode
    {
        Unknown = 0,
        Classic = 1,
        Bipolar = 2,
        AddAll = 3,
        ArdsHumAsm = 4,
    }
}
