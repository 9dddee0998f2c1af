namespace Ralvidor.CommonData
{
    /// <summary>
    /// What an entry of an expression is: a number, a variable, an operator, or the delimiter ('/')
    /// between the numerator and the denominator.
    /// </summary>
    public enum OperationCode
    {
        opNumber = 0,
        opVariable,
        opOperator,
        opDelimiter
    }
}
