namespace Ralvidor.CommonData
{
    /// <summary>One value of an expression array: a fixed value or a calculated one, with its error state.</summary>
    public class Expression
    {
        public string Name;
        public double Value;

        public Expression()
        {
        }

        /// <summary>An expression of the array, read under the variable name VariableStr.</summary>
        public Expression(string ExpressionStr, string OriginalExpressionStr, string VariableStr, ExpressionArray Owner)
        {
            this.ExpressionStr = ExpressionStr;
            this.OriginalExpressionStr = OriginalExpressionStr;
            this.VariableStr = VariableStr;
            this.Owner = Owner;
            Name = VariableStr;
            ResetState();
        }

        /// <summary>The expression as it is calculated.</summary>
        public string ExpressionStr { get; set; }

        /// <summary>The expression as the user wrote it (the band's name when it has none).</summary>
        public string OriginalExpressionStr { get; set; }

        public string VariableStr { get; set; }

        public ExpressionArray Owner { get; private set; }

        public System.Drawing.Color Color { get; set; }

        /// <summary>Forgets the last value: the expression counts as not calculated.</summary>
        public void ResetState()
        {
            Value = 0;
            ErrorCode = ExpressionCoreErrorCode.NotExecuted;
        }
        public ExpressionCoreErrorCode ErrorCode { get; private set; }

        public void SetErrorCode(ExpressionCoreErrorCode Code)
        {
            ErrorCode = Code;
        }

        public void AssignFixedValue(double Value)
        {
            this.Value = Value;
            ErrorCode = ExpressionCoreErrorCode.None;
        }

        public virtual double Calculate()
        {
            return Value;
        }

        public static bool IsLetterChar(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        public static bool IsNumberChar(char c)
        {
            return char.IsDigit(c) || c == '.';
        }
    }
}
