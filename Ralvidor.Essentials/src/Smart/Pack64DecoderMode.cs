/*
 * Two decoder modes, C250 and C500; C250 is the zero default.
 */
namespace Ralvidor.Essentials.Smart
{
    public enum Pack64DecoderMode
    {
        C250,
        C500
    }
}
