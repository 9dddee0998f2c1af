namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a click on an ICA component's channel label does to it.
    /// </summary>
    public enum ICAOperation
    {
        Switch = 0,
        JiggleSingle = 1,
    }
}
