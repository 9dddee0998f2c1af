/*
 * Converts text to and from an escaped form in which newline, carriage return, space, NUL and
 * backslash each become a backslash followed by one character, so the result holds no raw space,
 * line break or NUL. ReformatString undoes FormatString: ReformatString(FormatString(s)) returns s
 * for any string s.
 */
using System.Text;

namespace TaldaNor.Common.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// All other characters, tabs included, pass through unchanged; for example "a b" followed
        /// by a newline becomes a\sb\n. A null value throws on Length, and the builder capacity is
        /// only a starting size, since escapes lengthen the output.
        /// </summary>
        public static string FormatString(this string value)
        {
            var length = value.Length;
            var builder = new StringBuilder(value.Length);

            for (var i = 0; i < length; i++)
            {
                var character = value[i];
                switch (character)
                {
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    case ' ':
                        builder.Append("\\s");
                        break;
                    case '\0':
                        builder.Append("\\0");
                        break;
                    default:
                        builder.Append(character);
                        break;
                }
            }

            return builder.ToString();
        }

        public static string ReformatString(this string value)
        {
            var length = value.Length;
            var builder = new StringBuilder(value.Length);

            for (var i = 0; i < length; i++)
            {
                var character = value[i];
                if (character == '\\')
                {
                    // This skips the backslash. If it was the last character, nothing is appended,
                    // so a trailing lone backslash disappears.
                    i++;
                    if (i < length)
                    {
                        character = value[i];
                        switch (character)
                        {
                            case 'n':
                                builder.Append('\n');
                                break;
                            case 'r':
                                builder.Append('\r');
                                break;
                            case 's':
                                builder.Append(' ');
                                break;
                            case '\\':
                                builder.Append('\\');
                                break;
                            case '0':
                                builder.Append('\0');
                                break;
                            // An unknown escape keeps only the character after the backslash, so
                            // \t becomes t.
                            default:
                                builder.Append(character);
                                break;
                        }
                    }
                }
                else
                {
                    builder.Append(character);
                }
            }

            return builder.ToString();
        }
    }
}
