namespace Ralvidor.Hardware
{
    /// <summary>
    /// Resource versions of the head boxes (Resource_Base.Version) that have a commutation of
    /// their own.
    /// </summary>
    public static class Hardware_BoxVersion
    {
        public const int Version34 = 34;
        public const int Version100 = 100;
        public const int SMART24_V3 = 101;
        public const int SMART32_V2 = 102;
        public const int SMART64_V2 = 103;
        public const int BFB2_SMART24BF_V2 = 104;
        public const int BFB6_V1 = 105;
        public const int BFB8_V1 = 106;
        public const int SMART16_V4 = 107;
    }
}
