using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>The expressions of a band set, one for each band, in band order.</summary>
    public class ExpressionArray
    {
        public List<Expression> Expressions = new List<Expression>();

        public bool ExpressionsPresent { get { return Expressions.Count > 0; } }

        public Expression GetExpression(int Index)
        {
            return Index >= 0 && Index < Expressions.Count ? Expressions[Index] : null;
        }
    }
}
