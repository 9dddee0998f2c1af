namespace Ralvidor.CommonData
{
    /// <summary>States of a tail cluster beyond open (0) and collapsed (1).</summary>
    public enum TailClusterState
    {
        Deleted = 2,
    }
}
