/*
 * Builds one Expression for each band of a band set, read under the variable names X00, X01 and so
 * on, and keeps each band at the same index so Description can show its frequency range and
 * validity. Expression.GetExpressionEntryList looks variable names up here through
 * GetExpression_ByVariableName. Only Create fills the bands list, so expressions added with Add
 * alone have no band.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ralvidor.CommonData
{
    /// <summary>The expressions of a band set, one for each band, in band order.</summary>
    public class ExpressionArray
    {
        public List<Expression> Expressions = new List<Expression>();

        public bool ExpressionsPresent { get { return Expressions.Count > 0; } }

        /// <summary>How Description tells of the array.</summary>
        public ExpressionArrayDescriptionMode DescriptionMode;

        /// <summary>
        /// Runs beside Expressions: bands[i] belongs to Expressions[i]. Create adds to both lists
        /// in the same step to keep the indices equal.
        /// </summary>
        private readonly List<Band> bands = new List<Band>();

        public void Add(Expression expression)
        {
            Expressions.Add(expression);
        }

        /// <summary>
        /// One expression for each band of the set, read as X00, X01, ...; a band without an
        /// expression of its own stands for itself, by its name.
        /// </summary>
        public static ExpressionArray Create(BandSet Bands, ColumnEnabledState State, ExpressionArrayDescriptionMode Mode)
        {
            ExpressionArray array = new ExpressionArray();
            array.DescriptionMode = Mode;
            if (Bands == null)
                return array;
            for (int i = 0; i < Bands.Entries.Count; i++)
            {
                Band band = Bands.Entries[i];
                // A band with no expression of its own uses its name as the text, so
                // GetExpressionEntryList reads it as a single variable.
                string expression = string.IsNullOrEmpty(band.FullExpressionStr) ? band.Name : band.FullExpressionStr;
                // The variable name comes from the index with two digits: index 3 gives "X03" and
                // index 12 gives "X12". From index 100 on, the name has three digits.
                Expression item = new Expression(expression, band.Name, "X" + i.ToString("D2"), array);
                item.Color = band.Color.ToColor();
                array.Add(item);
                array.bands.Add(band);
            }
            return array;
        }

        /// <summary>The expression read under that variable name; Found tells whether there is one.</summary>
        public Expression GetExpression_ByVariableName(string VariableName, ref bool Found)
        {
            // The first match wins, so a later expression with the same variable name is never
            // found.
            Expression expression = Expressions.Find(x => x.VariableStr == VariableName);
            Found = expression != null;
            return expression;
        }

        /// <summary>The array told in words, as DescriptionMode asks.</summary>
        public string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < Expressions.Count; i++)
                {
                    // Expressions past the end of bands (added with Add) have no band, so they
                    // show no range.
                    Band band = (i < bands.Count) ? bands[i] : null;
                    // The invariant culture keeps the decimal point, so a band from 8 to 12.5
                    // gives "8-12.5".
                    string range = (band == null) ? "" : string.Format(CultureInfo.InvariantCulture, "{0}-{1}", band.From, band.To);
                    string text;
                    switch (DescriptionMode)
                    {
                        case ExpressionArrayDescriptionMode.RawValues:
                            text = (band == null) ? Expressions[i].ExpressionStr : range;
                            break;
                        case ExpressionArrayDescriptionMode.FULL_DEFAULTPARAMTERNAMES_VALIDATE:
                            text = Expressions[i].OriginalExpressionStr + ((band == null) ? "" : " (" + range + ")");
                            // A band whose EnabledState lacks the IsValid flag gets " !", for
                            // example "Alpha (8-13) !".
                            if (band != null && (band.EnabledState & ColumnEnabledState.IsValid) == 0)
                                text += " !";
                            break;
                        default:
                            text = Expressions[i].OriginalExpressionStr;
                            break;
                    }
                    if (sb.Length > 0)
                        sb.Append("; ");
                    sb.Append(text);
                }
                return sb.ToString();
            }
        }

        public Expression GetExpression(int Index)
        {
            // An index out of range gives null instead of throwing.
            return Index >= 0 && Index < Expressions.Count ? Expressions[Index] : null;
        }
    }
}
