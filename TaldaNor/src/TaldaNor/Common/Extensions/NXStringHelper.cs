/*
 * Parses and fills strings: reads key=value pairs, pulls the first number or a named parameter out
 * of text, and fills templates with property values read by reflection. Every method builds its
 * own Regex per call and shares no state. SpFormatObject finds the placeholders and hands each one
 * to SpInlineFormat, which walks the property path, formats the value, and removes the piece when
 * the value is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TaldaNor.Common.Extensions
{
    public class NXStringHelper
    {
        /// <summary>
        /// Evaluation is lazy and nothing runs until the result is enumerated; null or empty input
        /// yields no pairs. Quotes and spaces are kept, so a=1, b="x,y" yields (a, 1) and ( b,
        /// "x,y"), and a piece with no '=' is skipped.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> EnumParameters(string source)
        {
            if (String.IsNullOrEmpty(source))
                yield break;

            var regex = new Regex(@"((?:""[^""]*""|[^=,])*)=((?:""[^""]*""|[^=,])*)");
            foreach (Match match in regex.Matches(source))
                yield return new KeyValuePair<string, string>(match.Groups[1].Value, match.Groups[2].Value);
        }

        /// <summary>
        /// Returns false and default(T) when the text contains no digit. A match that cannot
        /// convert throws instead: "12.5 mm" with T as int yields "12.5", which Convert.ChangeType
        /// rejects with a FormatException.
        /// </summary>
        public static bool FindArgumentValue<T>(string source, out T result)
        {
            result = default(T);
            // Takes the first run of digits, dots and commas that contains a digit; conversion uses
            // the current culture, so which separator is decimal depends on it.
            var reg = new Regex(@"[\d.,]*\d[\d.,]*");
            var math = reg.Match(source);
            if (math.Success)
            {
                result = (T) Convert.ChangeType(math.Value, typeof (T), null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// From string type '... DataBase=SampleDb ...' get param value after '=' char
        /// </summary>
        /// <param name="parameterName">parameter name</param>
        /// <param name="source">source string</param>
        public static string GetParamByName(string parameterName, string source)
        {
            // The value runs only over word characters, ':', '\', '.' and '-'. For "Server=host
            // DataBase=SampleDb;User=x" and DataBase, the match is DataBase=SampleDb and the
            // result is SampleDb; an absent name returns an empty string.
            var regex = new Regex(String.Format(@"{0}=[\w:\\.\-]+", parameterName));
            var math = regex.Match(source);
            if (!math.Success) 
                return "";

            var substringIndex = math.Value.IndexOf('=') + 1;
            return math.Value.Substring(substringIndex, math.Value.Length - substringIndex).Trim();
        }

        /// <summary>
        /// Format full string
        /// </summary>
        /// <param name="source">source object</param>
        /// <param name="sourceString">string for format</param>
        /// <returns>String </returns>
        private static String SpInlineFormat(Object source, string sourceString)
        {
            String outputResultString = sourceString;
            var regeXpars =
                new Regex(@"\((?<text>.*)\{(?<property>[^:!]*)\}\)|\((?<text>.*)\{(?<property>[^:!]*):(?<format>[^!]*)\}\)|\((?<text>.*)\{(?<property>[^:!]*):(?<format>[^!]*)!(?<null>.*)\}\)|\((?<text>.*)\{(?<property>[^:!]*)!(?<null>.*)\}\)");
            foreach (Match match in regeXpars.Matches(sourceString))
            {
                String text = "";
                Object obj = source;
                if (regeXpars.GroupNumberFromName("text") >= 0)
                {
                    text = match.Groups[regeXpars.GroupNumberFromName("text")].Value;
                }
                if (regeXpars.GroupNumberFromName("property") >= 0)
                {
                    var property = match.Groups[regeXpars.GroupNumberFromName("property")].Value;
                    // A missing property makes GetProperty return null and the call throw; the
                    // catch rethrows this as an Exception naming the whole path. A null value
                    // partway along ends the walk with obj null.
                    try
                    {
                        foreach (var item in property.Split('.'))
                        {
                            if (obj == null)
                                break;

                            obj = obj.GetType().GetProperty(item).GetValue(obj, null);
                        }
                    }
                    catch
                    {
                        throw new Exception(String.Format("Ошибка получения значения свойства объекта : {0}", property));
                    }
                }
                // A null or empty value removes the whole piece, text included, so "(cost
                // {Price})" vanishes when Price is null.
                if (obj == null || Convert.ToString(obj) == String.Empty)
                {
                    outputResultString = outputResultString.Replace(match.Value, "");
                    continue;
                }
                if (regeXpars.GroupNumberFromName("format") >= 0 &&
                    match.Groups[regeXpars.GroupNumberFromName("format")].Value != String.Empty)
                {
                    var format = match.Groups[regeXpars.GroupNumberFromName("format")].Value;
                    // Replace swaps every copy of the piece at once. With Price 12.5, "(cost
                    // {Price:F2})" becomes "cost 12.50", with the decimal separator taken from the
                    // current culture.
                    outputResultString = outputResultString.Replace(match.Value, text + String.Format("{0:" + format + "}", obj));
                }
                else
                {
                    outputResultString = outputResultString.Replace(match.Value, text + Convert.ToString(obj));
                }
            }
            // Strips the leading '#' that SpFormatObject's first pass leaves on each piece, along
            // with any '#' in the text or the values.
            outputResultString = outputResultString.Replace("#", "");
            return outputResultString;
        }

        /// <summary>
        /// Форматирование объекта по строке расширения
        /// </summary>
        /// <param name="source">
        /// Объект подлежащий обработке
        /// </param>
        /// <param name="extension">
        /// Строка, определяющая правила форматирования
        /// </param>
        public static String SpFormatObject(Object source, String extension)
        {
            if (source == null) return "";
            String resultString = extension;

            // The first pass handles #(text{property}) pieces. The second pass rescans the result
            // and wraps each bare {property} in parentheses so it fits SpInlineFormat's pattern
            // with empty text. With Name "Bolt" and Count 3, "Item {Name}#( x{Count})" becomes
            // "Item {Name} x3" and then "Item Bolt x3".
            var regeX = new Regex(@"#\([^#]*\{[^\}]*\}\)");
            foreach (Match match in regeX.Matches(extension))
            {
                resultString = resultString.Replace(match.Value, SpInlineFormat(source, match.Value));
            }
            extension = resultString;
            regeX = new Regex(@"\{[^\}]*\}");
            foreach (Match match in regeX.Matches(extension))
            {
                resultString = resultString.Replace(match.Value, SpInlineFormat(source, "(" + match.Value + ")"));
            }
       
            return resultString;
        }
    }
}
