/*
 * Names three array layouts; their values follow declaration order from zero.
 */
namespace Ralvidor.Processing
{
    public enum FibreArrayMode
    {
        Linear,
        Square,
        Triangle,
    }
}
