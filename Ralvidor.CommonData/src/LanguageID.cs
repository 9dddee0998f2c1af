namespace Ralvidor.CommonData
{
    /// <summary>
    /// Application language. The short names (ENG, RUS, RU, UKR) and Auto are other names of the
    /// full ones; ISC stands for the installed system culture.
    /// </summary>
    public enum LanguageID
    {
        Default = 0,
        Auto = Default,
        English = 1,
        ENG = English,
        Russian = 2,
        RUS = Russian,
        RU = Russian,
        Ukrainian = 3,
        UKR = Ukrainian,
        Bulgarian = 4,
        Polish = 5,
        French = 6,
        German = 7,
        Spanish = 8,
        Portugal = 9,
        Japanese = 10,
        Chineese = 11,
        BEL = 12,
        ISC = 13,
    }
}
