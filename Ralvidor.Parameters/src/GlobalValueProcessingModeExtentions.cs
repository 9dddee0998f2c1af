/*
 * Adds an extension test that is true when the mode value has any bit of PoweAmpMask set.
 */
namespace Ralvidor.Parameters
{
    public static class GlobalValueProcessingModeExtentions
    {
        public static bool IsPowerAmpRelated(this GlobalValueProcessingMode value)
        {
            return ((value & GlobalValueProcessingMode.PoweAmpMask) != 0);
        }
    }
}
