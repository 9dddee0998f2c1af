namespace Ralvidor.CommonData
{
    public enum TailClusterState
    {
        Deleted = 0,
    }
}
