/*
 * Names four filter modes with the fixed values zero to three.
 */
namespace Ralvidor.CommonData
{
    public enum SpacialFilterMode
    {
        SpacialAsComponents = 0,
        SpacialOff = 1,
        LocalXYZ = 2,
        HighPassFilter = 3,
    }
}
