/*
 * Names the layouts a time can be written in as text; Default is the same value as DEFAULT, so
 * either name matches the other.
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// Layout of a time written as text.
    /// </summary>
    public enum ShowTimeMode
    {
        AbsoluteMode = 0,
        BeforeRec = 1,
        DEFAULT = 2,
        Default = DEFAULT,
        FromTen = 4,
        Full = 5,
        FullIfNotShort = 6,
        H24 = 7,
        HH_MM_SS = 8,
        High = 9,
        LessEq3600Linear = 10,
        Normal = 11,
        Numeric = 12,
        Seconds = 13,
        Short = 14,
        Symbols = 15,
        Time = 16,
        tmAbs = 17,
    }
}
