namespace Ralvidor.Essentials
{
    /// <summary>
    /// Error of evaluating an expression.
    /// </summary>
    public enum ExpressionErrorCode
    {
        ExpressionIsNotDefined = 1,
    }
}
