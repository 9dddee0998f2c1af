/*
 * A header mode counts as extended when any high-nibble bit is set.
 */
namespace Ralvidor.Essentials.Smart
{
    public static class HeaderModeExtentions
    {
        public static bool IsExtended (this SmartHeaderMode mode)
        {
            return ((byte)mode & 0xF0)>0;
        }
    }
}
