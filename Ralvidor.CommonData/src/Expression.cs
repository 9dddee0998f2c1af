using System.Collections.Generic;
using System.Globalization;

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

        /// <summary>
        /// The expression's value from its entries: the terms (the variables' values, numbers) added,
        /// or taken away after a '-', those after the delimiter '/' making the divisor (as FormulaView
        /// draws them, the numerator's terms above the denominator's).
        /// </summary>
        public virtual double Calculate()
        {
            List<ExpressionEntry> entries = GetExpressionEntryList();
            if (entries == null)
            {
                SetErrorCode(ExpressionCoreErrorCode.ExpressionIsNotDefined);
                return Value = 0;
            }
            double[] sums = new double[2];
            int part = 0, sign = 1;
            bool divided = false;
            foreach (ExpressionEntry entry in entries)
            {
                if (entry.Code == OperationCode.opDelimiter)
                {
                    part = 1;
                    divided = true;
                    sign = 1;
                }
                else if (entry.Code == OperationCode.opOperator)
                    sign = (entry.Operator == '-') ? -1 : 1;
                else
                {
                    sums[part] += sign * ((entry.Code == OperationCode.opNumber) ? entry.fValue : entry.Exp.Value);
                    sign = 1;
                }
            }
            AssignFixedValue(divided ? sums[0] / sums[1] : sums[0]);
            return Value;
        }

        /// <summary>
        /// The expression's entries in the order written: variables (as the owner's expression of
        /// that name), numbers, operators and '/' as the delimiter; null for an empty expression.
        /// </summary>
        public List<ExpressionEntry> GetExpressionEntryList()
        {
            if (string.IsNullOrEmpty(ExpressionStr))
                return null;
            List<ExpressionEntry> list = new List<ExpressionEntry>();
            string s = ExpressionStr;
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                if (IsLetterChar(c))
                {
                    while (i < s.Length && (IsLetterChar(s[i]) || char.IsDigit(s[i])))
                        i++;
                    string name = s.Substring(start, i - start);
                    bool found = false;
                    Expression exp = (Owner == null) ? null : Owner.GetExpression_ByVariableName(name, ref found);
                    list.Add(new ExpressionEntry { Code = OperationCode.opVariable, Exp = exp ?? new Expression(name, name, name, Owner) });
                }
                else if (IsNumberChar(c))
                {
                    while (i < s.Length && IsNumberChar(s[i]))
                        i++;
                    list.Add(new ExpressionEntry { Code = OperationCode.opNumber, fValue = double.Parse(s.Substring(start, i - start), CultureInfo.InvariantCulture) });
                }
                else
                {
                    i++;
                    if (!char.IsWhiteSpace(c))
                        list.Add(new ExpressionEntry { Code = (c == '/') ? OperationCode.opDelimiter : OperationCode.opOperator, Operator = c });
                }
            }
            return list;
        }

        public static bool IsLetterChar(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        /// <summary>A digit, or the decimal point unless DigitsOnly (a variable name's characters).</summary>
        public static bool IsNumberChar(char c, bool DigitsOnly = false)
        {
            return char.IsDigit(c) || (!DigitsOnly && c == '.');
        }
    }
}
