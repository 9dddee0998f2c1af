// Stand-in for DevExpress criteria language (DevExpress.Data.Filtering): parses criteria text with ? parameters and evaluates it over objects in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        public static implicit operator CriteriaOperator(string value) { return new OperandValue(value); }
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            return new CriteriaParser(criteria, parameters ?? new object[0]).ParseAll();
        }
        /// <summary>
        /// Always builds a GroupOperator, even when one operand or none is left after nulls are
        /// dropped, and an empty group evaluates true; DevExpress And and Or return a lone operand
        /// as it is and null when every operand is null.
        /// </summary>
        public static CriteriaOperator And(params CriteriaOperator[] operands) { return new GroupOperator(GroupOperatorType.And, operands); }
        public static CriteriaOperator And(IEnumerable<CriteriaOperator> operands) { return new GroupOperator(GroupOperatorType.And, operands.ToArray()); }
        public static CriteriaOperator Or(params CriteriaOperator[] operands) { return new GroupOperator(GroupOperatorType.Or, operands); }
        public static CriteriaOperator Or(IEnumerable<CriteriaOperator> operands) { return new GroupOperator(GroupOperatorType.Or, operands.ToArray()); }
        public static bool ReferenceEquals(CriteriaOperator a, CriteriaOperator b) { return object.ReferenceEquals(a, b); }
        public static string ToString(CriteriaOperator criteria) { return criteria == null ? string.Empty : criteria.ToString(); }
        /// <summary>
        /// Evaluation is built into each operator in this stub; DevExpress evaluates criteria
        /// through its ExpressionEvaluator, not through a method on the operator.
        /// </summary>
        public abstract object Evaluate(object obj);
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        public override object Evaluate(object obj) { return ObjectValue.Get(obj, PropertyName); }
        public override string ToString() { return "[" + PropertyName + "]"; }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        public override object Evaluate(object obj) { return Value; }
        public override string ToString() { return Value is string ? "'" + ((string)Value).Replace("'", "''") + "'" : Value is Guid ? "{" + Value + "}" : Convert.ToString(Value, CultureInfo.InvariantCulture); }
    }

    public class ConstantValue : OperandValue
    {
        public ConstantValue(object value) : base(value) { }
    }

    public class OperandParameter : OperandValue
    {
        public OperandParameter(string name, object value) : base(value) { ParameterName = name; }
        public string ParameterName { get; set; }
    }

    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type) : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        public override object Evaluate(object obj)
        {
            object a = LeftOperand == null ? null : LeftOperand.Evaluate(obj);
            object b = RightOperand == null ? null : RightOperand.Evaluate(obj);
            // The bitwise operator types fall through to the throw below, while DevExpress
            // evaluates them.
            switch (OperatorType)
            {
                case BinaryOperatorType.Equal: return Values.AreEqual(a, b);
                case BinaryOperatorType.NotEqual: return !Values.AreEqual(a, b);
                case BinaryOperatorType.Greater: return Values.Compare(a, b) > 0;
                case BinaryOperatorType.Less: return Values.Compare(a, b) < 0;
                case BinaryOperatorType.GreaterOrEqual: return Values.Compare(a, b) >= 0;
                case BinaryOperatorType.LessOrEqual: return Values.Compare(a, b) <= 0;
                case BinaryOperatorType.Like: return Values.Like(a, b);
                case BinaryOperatorType.Plus:
                    if (a is string || b is string) return Convert.ToString(a) + Convert.ToString(b);
                    return Convert.ToDecimal(a) + Convert.ToDecimal(b);
                case BinaryOperatorType.Minus: return Convert.ToDecimal(a) - Convert.ToDecimal(b);
                case BinaryOperatorType.Multiply: return Convert.ToDecimal(a) * Convert.ToDecimal(b);
                case BinaryOperatorType.Divide: return Convert.ToDecimal(a) / Convert.ToDecimal(b);
                case BinaryOperatorType.Modulo: return Convert.ToDecimal(a) % Convert.ToDecimal(b);
            }
            throw new NotSupportedException(OperatorType.ToString());
        }
        /// <summary>
        /// Only these types get symbols, so Multiply, Divide, Modulo, Like and the bitwise types
        /// print as enum names, as in [A] Multiply 2, which this parser can't read back; DevExpress
        /// writes *, /, % and the like.
        /// </summary>
        static readonly Dictionary<BinaryOperatorType, string> symbols = new Dictionary<BinaryOperatorType, string>
        {
            { BinaryOperatorType.Equal, "=" }, { BinaryOperatorType.NotEqual, "<>" }, { BinaryOperatorType.Greater, ">" }, { BinaryOperatorType.Less, "<" },
            { BinaryOperatorType.LessOrEqual, "<=" }, { BinaryOperatorType.GreaterOrEqual, ">=" }, { BinaryOperatorType.Plus, "+" }, { BinaryOperatorType.Minus, "-" }
        };
        /// <summary>The criteria text that parses back to this operator.</summary>
        public override string ToString() { string op; return LeftOperand + " " + (symbols.TryGetValue(OperatorType, out op) ? op : OperatorType.ToString()) + " " + RightOperand; }
    }

    public enum GroupOperatorType { And, Or }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands = new List<CriteriaOperator>(operands.Where(o => o is object)); }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) : this(type, operands.ToArray()) { }
        public GroupOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        public override object Evaluate(object obj)
        {
            if (OperatorType == GroupOperatorType.And) return Operands.All(o => Values.IsTrue(o.Evaluate(obj)));
            return Operands.Any(o => Values.IsTrue(o.Evaluate(obj)));
        }
        public override string ToString() { return "(" + string.Join(" " + OperatorType + " ", Operands) + ")"; }
    }

    public enum UnaryOperatorType { Not, IsNull, Minus, Plus, BitwiseNot }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
        public override object Evaluate(object obj)
        {
            object v = Operand.Evaluate(obj);
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return !Values.IsTrue(v);
                case UnaryOperatorType.IsNull: return v == null;
                case UnaryOperatorType.Minus: return -Convert.ToDecimal(v);
                // BitwiseNot returns the operand unchanged here, while DevExpress gives its
                // bitwise complement.
                default: return v;
            }
        }
        public override string ToString() { return OperatorType + "(" + Operand + ")"; }
    }

    public class NotOperator : UnaryOperator
    {
        public NotOperator(CriteriaOperator operand) : base(UnaryOperatorType.Not, operand) { }
    }

    public class NullOperator : UnaryOperator
    {
        public NullOperator(string propertyName) : base(UnaryOperatorType.IsNull, propertyName) { }
    }

    /// <summary>True when any item of the collection member fits the condition.</summary>
    public class ContainsOperator : CriteriaOperator
    {
        public ContainsOperator(string collectionProperty, CriteriaOperator condition) : this(new OperandProperty(collectionProperty), condition) { }
        public ContainsOperator(OperandProperty collectionProperty, CriteriaOperator condition) { CollectionProperty = collectionProperty; Condition = condition; }
        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator Condition { get; set; }
        public override object Evaluate(object obj)
        {
            IEnumerable items = CollectionProperty.Evaluate(obj) as IEnumerable;
            return items != null && items.Cast<object>().Any(i => CriteriaEvaluator.Fit(Condition, i));
        }
    }

    /// <summary>
    /// There is no ToString override here, nor on the contains and between operators, so they print
    /// their type name; DevExpress prints criteria text for them, such as [X] In (1, 2).
    /// </summary>
    public class InOperator : CriteriaOperator
    {
        public InOperator(CriteriaOperator left, IEnumerable<CriteriaOperator> operands) { LeftOperand = left; Operands = operands.ToList(); }
        public InOperator(string propertyName, IEnumerable values) : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v))) { }
        public CriteriaOperator LeftOperand { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        public override object Evaluate(object obj)
        {
            object v = LeftOperand.Evaluate(obj);
            return Operands.Any(o => Values.AreEqual(v, o.Evaluate(obj)));
        }
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator(string propertyName, object begin, object end) { Test = new OperandProperty(propertyName); Begin = new OperandValue(begin); End = new OperandValue(end); }
        public CriteriaOperator Test, Begin, End;
        public override object Evaluate(object obj)
        {
            object v = Test.Evaluate(obj);
            return Values.Compare(v, Begin.Evaluate(obj)) >= 0 && Values.Compare(v, End.Evaluate(obj)) <= 0;
        }
    }

    public enum FunctionOperatorType { Custom, IsNullOrEmpty, Trim, Len, Upper, Lower, Contains, StartsWith, EndsWith, IsNull, Iif, Concat, ToStr, Now, Today, LocalDateTimeToday, Substring }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator(string name, IEnumerable<CriteriaOperator> operands) { Name = name; Operands = operands.ToList(); }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) : this(type.ToString(), operands) { }
        public string Name { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        public override object Evaluate(object obj)
        {
            Func<int, object> arg = i => Operands[i].Evaluate(obj);
            Func<int, string> str = i => Convert.ToString(arg(i), CultureInfo.InvariantCulture) ?? "";
            // Any name not listed below throws, including custom functions; DevExpress evaluates
            // many more built-in functions and registered custom ones.
            switch (Name.ToLowerInvariant())
            {
                case "isnullorempty": return string.IsNullOrEmpty(Convert.ToString(arg(0)));
                case "trim": return arg(0) == null ? null : str(0).Trim();
                case "len": return str(0).Length;
                case "upper": return str(0).ToUpper();
                case "lower": return str(0).ToLower();
                case "contains": return str(0).IndexOf(str(1), StringComparison.Ordinal) >= 0;
                case "startswith": return str(0).StartsWith(str(1), StringComparison.Ordinal);
                case "endswith": return str(0).EndsWith(str(1), StringComparison.Ordinal);
                case "isnull": return Operands.Count == 1 ? arg(0) == null : (arg(0) ?? arg(1));
                case "iif": return Values.IsTrue(arg(0)) ? arg(1) : arg(2);
                case "concat": return string.Concat(Operands.Select((o, i) => str(i)));
                case "tostr": return str(0);
                case "isexacttype": return arg(0) != null && DevExpress.ExpressApp.XafTypesInfo.Instance.FindTypeInfo(arg(0).GetType()).FullName == str(1);
                case "now": return DateTime.Now;
                case "today": case "localdatetimetoday": return DateTime.Today;
                case "substring": return Operands.Count == 2 ? str(0).Substring(Convert.ToInt32(arg(1))) : str(0).Substring(Convert.ToInt32(arg(1)), Convert.ToInt32(arg(2)));
            }
            throw new NotSupportedException("Function " + Name);
        }
    }

    /// <summary>Answers whether an object fits a criteria.</summary>
    public static class CriteriaEvaluator
    {
        public static bool Fit(CriteriaOperator criteria, object obj)
        {
            return criteria == null || Values.IsTrue(criteria.Evaluate(obj));
        }
    }

    static class Values
    {
        public static bool IsTrue(object v) { return v is bool && (bool)v; }

        static bool IsNumber(object v)
        {
            return v is int || v is long || v is short || v is byte || v is uint || v is ulong || v is ushort || v is sbyte || v is decimal || v is double || v is float;
        }

        public static bool AreEqual(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            if (ReferenceEquals(a, b)) return true;
            XPBaseObject x = a as XPBaseObject, y = b as XPBaseObject;
            if (x != null || y != null)
                return x != null && y != null && Equals(x.Session.GetKeyValue(x), y.Session.GetKeyValue(y))
                    && (x.GetType().IsInstanceOfType(y) || y.GetType().IsInstanceOfType(x));
            if (a is Enum && b is string) return SameEnumValue((Enum)a, (string)b);
            if (b is Enum && a is string) return SameEnumValue((Enum)b, (string)a);
            if ((a is Enum || IsNumber(a)) && (b is Enum || IsNumber(b))) return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            return a.Equals(b);
        }

        /// <summary>An enum value against a member name: equal when the name stands for the same value.</summary>
        static bool SameEnumValue(Enum value, string name)
        {
            Type t = value.GetType();
            return Enum.IsDefined(t, name) && Convert.ToInt64(Enum.Parse(t, name)) == Convert.ToInt64(value);
        }

        public static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if ((a is Enum || IsNumber(a)) && (b is Enum || IsNumber(b))) return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            if (a is string || b is string) return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
            return ((IComparable)a).CompareTo(b);
        }

        public static bool Like(object a, object b)
        {
            if (a == null || b == null) return false;
            string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(b.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(a.ToString(), pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
    }

    /// <summary>Recursive descent parser of the criteria language.</summary>
    class CriteriaParser
    {
        readonly string text;
        readonly object[] parameters;
        int pos, paramIndex;

        public CriteriaParser(string text, object[] parameters) { this.text = text; this.parameters = parameters; }

        public CriteriaOperator ParseAll()
        {
            CriteriaOperator result = ParseOr();
            SkipSpaces();
            if (pos < text.Length) throw new FormatException("Unexpected '" + text.Substring(pos) + "' in criteria " + text);
            return result;
        }

        void SkipSpaces() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        bool Symbol(string s)
        {
            SkipSpaces();
            if (string.CompareOrdinal(text, pos, s, 0, s.Length) == 0) { pos += s.Length; return true; }
            return false;
        }

        bool Word(string w)
        {
            SkipSpaces();
            if (pos + w.Length <= text.Length && string.Compare(text, pos, w, 0, w.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (pos + w.Length == text.Length || !(char.IsLetterOrDigit(text[pos + w.Length]) || text[pos + w.Length] == '_')))
            {
                pos += w.Length;
                return true;
            }
            return false;
        }

        CriteriaOperator ParseOr()
        {
            CriteriaOperator left = ParseAnd();
            while (Word("or") || Symbol("||"))
                left = new GroupOperator(GroupOperatorType.Or, left, ParseAnd());
            return left;
        }

        CriteriaOperator ParseAnd()
        {
            CriteriaOperator left = ParseNot();
            while (Word("and") || Symbol("&&"))
                left = new GroupOperator(GroupOperatorType.And, left, ParseNot());
            return left;
        }

        CriteriaOperator ParseNot()
        {
            if (Word("not")) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            SkipSpaces();
            if (pos < text.Length && text[pos] == '!' && (pos + 1 >= text.Length || text[pos + 1] != '='))
            {
                pos++;
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            }
            return ParseComparison();
        }

        CriteriaOperator ParseComparison()
        {
            CriteriaOperator left = ParseAdditive();
            if (Word("is"))
            {
                bool not = Word("not");
                if (!Word("null")) throw new FormatException("NULL expected in " + text);
                CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
            }
            int save = pos;
            bool negate = Word("not");
            if (Word("in"))
            {
                Symbol("(");
                List<CriteriaOperator> list = new List<CriteriaOperator>();
                if (!Symbol(")"))
                {
                    do list.Add(ParseAdditive()); while (Symbol(","));
                    Symbol(")");
                }
                CriteriaOperator inOp = new InOperator(left, list);
                return negate ? new UnaryOperator(UnaryOperatorType.Not, inOp) : inOp;
            }
            if (Word("like"))
            {
                CriteriaOperator like = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Like);
                return negate ? new UnaryOperator(UnaryOperatorType.Not, like) : like;
            }
            pos = save;
            string[] ops = { "==", "=", "<>", "!=", "<=", ">=", "<", ">" };
            BinaryOperatorType[] types = { BinaryOperatorType.Equal, BinaryOperatorType.Equal, BinaryOperatorType.NotEqual, BinaryOperatorType.NotEqual,
                BinaryOperatorType.LessOrEqual, BinaryOperatorType.GreaterOrEqual, BinaryOperatorType.Less, BinaryOperatorType.Greater };
            for (int i = 0; i < ops.Length; i++)
                if (Symbol(ops[i]))
                    return new BinaryOperator(left, ParseAdditive(), types[i]);
            return left;
        }

        CriteriaOperator ParseAdditive()
        {
            CriteriaOperator left = ParsePrimary();
            while (true)
            {
                if (Symbol("+")) left = new BinaryOperator(left, ParsePrimary(), BinaryOperatorType.Plus);
                else if (Symbol("-")) left = new BinaryOperator(left, ParsePrimary(), BinaryOperatorType.Minus);
                else return left;
            }
        }

        CriteriaOperator ParsePrimary()
        {
            SkipSpaces();
            if (pos >= text.Length) throw new FormatException("Unexpected end of criteria " + text);
            char c = text[pos];
            if (c == '(')
            {
                pos++;
                CriteriaOperator inner = ParseOr();
                if (!Symbol(")")) throw new FormatException(") expected in " + text);
                return inner;
            }
            if (c == '?')
            {
                pos++;
                if (paramIndex >= parameters.Length) throw new FormatException("Missing parameter for criteria " + text);
                return new OperandValue(parameters[paramIndex++]);
            }
            if (c == '\'')
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                pos++;
                while (pos < text.Length)
                {
                    if (text[pos] == '\'')
                    {
                        if (pos + 1 < text.Length && text[pos + 1] == '\'') { sb.Append('\''); pos += 2; continue; }
                        pos++;
                        return new OperandValue(sb.ToString());
                    }
                    sb.Append(text[pos++]);
                }
                throw new FormatException("Unclosed string in " + text);
            }
            if (c == '{')
            {
                int end = text.IndexOf('}', pos);
                Guid g = new Guid(text.Substring(pos + 1, end - pos - 1));
                pos = end + 1;
                return new OperandValue(g);
            }
            if (c == '#')
            {
                int end = text.IndexOf('#', pos + 1);
                DateTime d = DateTime.Parse(text.Substring(pos + 1, end - pos - 1), CultureInfo.InvariantCulture);
                pos = end + 1;
                return new OperandValue(d);
            }
            if (char.IsDigit(c) || (c == '-' && pos + 1 < text.Length && char.IsDigit(text[pos + 1])))
            {
                int start = pos++;
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                string num = text.Substring(start, pos - start);
                // A literal with a point becomes decimal here; DevExpress reads 1.5 as double and
                // needs an m suffix for decimal, which this parser doesn't accept.
                if (num.Contains(".")) return new OperandValue(decimal.Parse(num, CultureInfo.InvariantCulture));
                return new OperandValue(int.Parse(num, CultureInfo.InvariantCulture));
            }
            if (c == '[')
            {
                int end = text.IndexOf(']', pos);
                string name = text.Substring(pos + 1, end - pos - 1);
                pos = end + 1;
                if (Symbol("[")) // collection condition: [Items][condition]
                {
                    CriteriaOperator cond = Symbol("]") ? null : ParseOr();
                    if (cond is object) Symbol("]");
                    if (cond == null && Symbol(".Count()")) return new AggregateOperand(name, Aggregate.Count);
                    Symbol(".Exists()");
                    return new ContainsOperator(name, cond);
                }
                return new OperandProperty(name);
            }
            if (char.IsLetter(c) || c == '_' || c == '^')
            {
                int start = pos;
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_' || text[pos] == '.' || text[pos] == '^')) pos++;
                string name = text.Substring(start, pos - start);
                switch (name.ToLowerInvariant())
                {
                    case "true": return new OperandValue(true);
                    case "false": return new OperandValue(false);
                    case "null": return new OperandValue(null);
                }
                if (Symbol("("))
                {
                    List<CriteriaOperator> args = new List<CriteriaOperator>();
                    if (!Symbol(")"))
                    {
                        do args.Add(ParseOr()); while (Symbol(","));
                        if (!Symbol(")")) throw new FormatException(") expected in " + text);
                    }
                    return new FunctionOperator(name, args);
                }
                return new OperandProperty(name);
            }
            throw new FormatException("Unexpected '" + c + "' in criteria " + text);
        }
    }
}
