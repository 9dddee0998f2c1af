namespace Ralvidor.CommonData
{
    [System.Flags]
    public enum RequiredBandsMode
    {
        Variables = 0,
        Expressions = 1 << 0,
        Full = 1 << 1,
        NotRequired = 1 << 2,
    }
}
