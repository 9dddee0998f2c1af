using Ralvidor.Essentials;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Channel ids of the MDFF input chunk that do not map to the UID of the same number.
    /// </summary>
    enum EEGID
    {
        ID_Pg = UID.PG1,
    }
}
