namespace Ralvidor.CommonData
{
    /// <summary>One entry of an expression, in the order written: its kind, and the variable's expression, the number or the operator.</summary>
    public class ExpressionEntry
    {
        public OperationCode Code;
        public Expression Exp;
        public double fValue;
        public char Operator;
    }
}
