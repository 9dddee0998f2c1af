/*
 * Lists the coding modes of a channel as values 0 to 3.
 */
namespace Ralvidor.CommonData
{
    public enum ChannelCodingMode
    {
        ONLY_DATA = 0,
        ONLY_HF = 1,
        ONLY_LF = 2,
        COMBINED = 3,
    }
}
