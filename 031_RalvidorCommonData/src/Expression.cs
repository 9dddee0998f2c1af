namespace Ralvidor.CommonData
{
    /// <summary>One value of an expression array: a fixed value or a calculated one, with its error state.</summary>
    public class Expression
    {
        public string Name;
        public double Value;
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
