/*
 * Holds a file name and an integer icon index together as one value.
 */
namespace TaldaNor.Common.Tools
{
    public struct EmbeddedIconInfo
    {
        public string FileName;
        public int IconIndex;
    }
}
