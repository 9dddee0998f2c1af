namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Answer of a program asked to close.
    /// </summary>
    public enum ExitMode
    {
        Cancel = 0,
    }
}
