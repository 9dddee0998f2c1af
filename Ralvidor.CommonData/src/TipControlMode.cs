namespace Ralvidor.CommonData
{
    /// <summary>
    /// When and how a control shows its tool tip.
    /// </summary>
    public enum TipControlMode
    {
        Absolute = 0,
        Activate = 1,
        Default = 2,
        Disable = 3,
        Dynamic = 4,
        Hot = 5,
        Static = 6,
        TipIfStack = 7,
    }
}
