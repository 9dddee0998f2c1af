namespace Ralvidor.CommonData
{
    [System.Flags]
    public enum ProgressAdvanceMode
    {
        None = 0,
        Processing = 1 << 0,
        Subprocessing = 1 << 1,
    }
}
