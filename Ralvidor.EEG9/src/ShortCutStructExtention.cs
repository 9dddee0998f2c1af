/*
 * Builds the text shown to the user for a ShortCutStruct. ToTextRepresentation joins the held
 * modifiers in the fixed order Ctrl, Alt, Shift, each followed by " + ", and ends with the key
 * name from ToSymbol. ToSymbol has fixed names for Caps Lock, the keypad and punctuation codes,
 * and passes every other code to a shared KeysConverter.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Ralvidor.CommonData;


namespace Ralvidor.EEG9
{
    /// <summary>
    /// Extentions for ShortCutStruct
    /// </summary>
    internal static class ShortCutStructExtention
    {
        /// <summary>
        /// True when no modifier flag is set, so the shortcut is the key code alone.
        /// </summary>
        public static bool IsSingleKey( this ShortCutStruct e )
        {
            return !e.shift && !e.alt && !e.ctrl;
        }
        public static string ToTextRepresentation( this ShortCutStruct e )
        {
            // A key code of zero or below means no key is set; the None text is returned and the
            // modifier flags are ignored.
            if( e.keyCode <= 0 )
                return CommonStrings.None;
            // The order does not depend on the field order; for example, ctrl and shift set with
            // code 65 give "Ctrl + Shift + " followed by ToSymbol(65).
            string Text = e.ctrl ? ( "Ctrl" + " + " ) : "";
            Text += e.alt ? (  "Alt" + " + " ) : "";
            Text += e.shift ? ( "Shift" + " + " ) :  "";
            Text += ToSymbol( e.keyCode );
            return Text;
        }
        /// <summary>
        /// One converter instance is shared by all calls, since ToSymbol is static.
        /// </summary>
        static KeysConverter kc= new KeysConverter();
        static string ToSymbol(int p)
        {
            switch( p )
            {
            case 20:
                return "Caps Lock";
            case 95:
                return kc.ConvertToString(p);
            case 96:
            case 97:
            case 98:
            case 99:
            case 100:
            case 101:
            case 102:
            case 103:
            case 104:
            case 105:
                // Key codes 96–105 give "Num 0" to "Num 9".
                return "Num" + " " + ( p - 96 ).ToString();
            // Keypad operator keys get a "Num" prefix, which sets them apart from the
            // main-keyboard symbols in cases 186 to 222.
            case 106:
                return "Num *";
            case 107:
                return "Num" + " " + "+";
            case 109:
                return "Num" + " " + "-";
            case 110:
                return "Num Del";
            case 111:
                return "Num /";
            case 186:
                return ";";
            case 187:
                return "=";
            case 188:
                return ",";
            case 189:
                return "-";
            case 190:
                return ".";
            case 191:
                return "/";
            case 192:
                return "`";
            case 219:
                return "[";
            case 220:
            // Codes 220 and 226 both show as a backslash.
            case 226:
                return "\\";
            case 221:
                return "]";
            case 222:
                return "'";
            default:
                return kc.ConvertToString(p);
            }
        }
    }
}
