namespace Ralvidor.Hardware
{
    /// <summary>
    /// How a new commutation is made for a device's electrodes.
    /// </summary>
    public enum CreateCommutationMode
    {
        CommutationDI = 0,
        CommutationDIParams = 1,
        CommutationE2NParams = 2,
        CommutationM2FParams = 3,
        CommutationEEGClipCombo = 4,
    }
}
