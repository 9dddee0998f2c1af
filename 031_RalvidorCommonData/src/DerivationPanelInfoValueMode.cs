namespace Ralvidor.CommonData
{
    /// <summary>
    /// What the derivation panel shows beside each channel.
    /// </summary>
    public enum DerivationPanelInfoValueMode
    {
        None = 0,
        FullDescription = 1,
    }
}
