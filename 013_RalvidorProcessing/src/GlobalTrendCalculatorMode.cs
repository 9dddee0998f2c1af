namespace Ralvidor.Processing
{
    /// <summary>
    /// Mode the global trend calculator runs in.
    /// </summary>
    public enum GlobalTrendCalculatorMode 
    {
        View,
        Input,
        InputInit,
    }
}
