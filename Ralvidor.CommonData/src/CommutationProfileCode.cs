namespace Ralvidor.CommonData
{
    /// <summary>
    /// Identifies a montage (commutation profile) and the head box it is made for; Undefined
    /// (no override in the system settings) is the default.
    /// </summary>
    public enum CommutationProfileCode
    {
        Undefined = 0,
        None = 0,
        ActiveByDefault = 1,
        NONE = 2,
        ALL_NONE = 3,
        ALL_DEFAULT = 4,
        SMART16 = 16,
        SMART24 = 24,
        SMART32 = 32,
        SMART64 = 64,
        BFB2 = 102,
        BFB6 = 106,
        BFB8 = 108,
        EniAsEni = 200,
        EniAsEni16 = 216,
        EniAsEni24 = 224,
        BipAsBip6 = 306,
        Bip2AsBip2 = 402,
        Bip2AsBip8 = 408,
    }
}
