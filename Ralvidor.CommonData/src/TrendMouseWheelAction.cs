namespace Ralvidor.CommonData
{
    /// <summary>
    /// What the mouse wheel does over a trend slot.
    /// </summary>
    public enum TrendMouseWheelAction
    {
        None = 0,
        ChangeScale = 1,
        ChangeSecondaryScale = 2,
    }
}
