/*
 * The calculation state of one expression; NO_ERROR equals None.
 */
namespace Ralvidor.CommonData
{
    public enum ExpressionCoreErrorCode
    {
        None = 0,
        NO_ERROR = None,
        NotExecuted = 1,
        ExpressionIsNotDefined = 2,
    }
}
