/*
 * Play, the only mode, is zero and so the default value.
 */
namespace Ralvidor.CommonData
{
    public enum DataProcessMode
    {
        Play = 0,
    }
}
