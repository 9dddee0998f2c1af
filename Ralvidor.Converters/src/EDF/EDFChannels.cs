/*
 * Converts between EDFChannel objects and the fixed-width text that describes channels, where each
 * of ten fields is stored for every channel before the next field starts. ToList slices that text
 * by field and by channel. ToByteArray pads values with ToStringFormat_ and rejoins the columns in
 * the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralvidor.Converters.EDF
{
    public static class EDFChannels
    {
        /// <summary>
        /// These are the field widths in order. They sum to 256, the chanStructLength, which is the
        /// number of characters one channel occupies.
        /// </summary>
        private static int[] fields = { 16, 80, 8, 8, 8, 8, 8, 80, 8, 32 };
        public static int chanStructLength = 256;
        static List<EDFChannel> channels;

        /// <summary>
        /// s must hold at least 256 * ns characters, or Substring throws. Numbers are trimmed and
        /// parsed with the invariant culture, so a blank or malformed number throws a
        /// FormatException.
        /// </summary>
        public static List<EDFChannel> ToList(string s, int ns)
        {
            int field = 0;
            List<EDFChannel> channels = new List<EDFChannel>();
            EDFChannel edfChannel;
            System.Globalization.CultureInfo cc = System.Globalization.CultureInfo.InvariantCulture;
            // c[f] is where field f's column starts: with ns = 2, c[1] = 16*2 = 32 and c[2] = 32 +
            // 80*2 = 192.
            int[] c = new Int32[fields.Length];
            {
                c[0] = 0;
                for (int i = 1; i < c.Length; i++)
                {
                    c[i] = (fields[i - 1] * ns) + c[i - 1];
                }
            }

            for (int i = 0; i < ns; i++)
            {
                field = 0;
                edfChannel = new EDFChannel();
                // Channel i's field f starts at c[f] + fields[f] * i. In each line below, ++field
                // runs before fields[field] is read, so both see the new index.
                edfChannel.name = s.Substring(c[field] + (fields[field] * i), fields[field]).TrimEnd();
                edfChannel.electrodeType = s.Substring(c[++field] + (fields[field] * i), fields[field]).TrimEnd();
                edfChannel.physDimension = s.Substring(c[++field] + (fields[field] * i), fields[field]).TrimEnd();
                edfChannel.physMin = float.Parse(s.Substring(c[++field] + (fields[field] * i), fields[field]).Trim(), cc);
                edfChannel.physMax = float.Parse(s.Substring(c[++field] + (fields[field] * i), fields[field]).Trim(), cc);
                edfChannel.digMin = int.Parse(s.Substring(c[++field] + (fields[field] * i), fields[field]).Trim(), cc);
                
                edfChannel.digMax = int.Parse(s.Substring(c[++field] + (fields[field] * i), fields[field]).Trim(), cc);
                edfChannel.filterParams = s.Substring(c[++field] + (fields[field] * i), fields[field]).TrimEnd();
                edfChannel.samplesPerBlock = int.Parse(s.Substring(c[++field] + (fields[field] * i), fields[field]).Trim(), cc);
                edfChannel.reserved = s.Substring(c[++field] + (fields[field] * i), fields[field]).TrimEnd();
                channels.Add(edfChannel);
            }
            return channels;
        }

        /// <summary>
        /// Pads with symb or truncates to exactly p characters, so ("uV", 8) gives "uV" followed by
        /// six spaces. A null s throws.
        /// </summary>
        public static string ToStringFormat_(string s, int p, char symb = ' ')
        {
            char[] res = new char[p];
            char[] chars = s.ToCharArray();
            for (int i = 0; i < p; i++)
            {
                res[i] = i < s.Length ? chars[i] : symb;
            }
            return new string(res);
        }

        /**
         *  Возвращает байты структуры EDF + channes для записи в файл
         */
        public static byte[] ToByteArray(List<EDFChannel> channelList)
        {
            // One builder per field gathers that field for all channels, so joining them in index
            // order gives the layout ToList reads.
            StringBuilder[] s = new StringBuilder[10];
            for (int i = 0; i < 10; i++) s[i] = new StringBuilder();

            for (int i = 0; i < channelList.Count; i++)
            {
                s[0].Append(ToStringFormat_(channelList[i].name, 16, ' '));
                s[1].Append(ToStringFormat_(channelList[i].electrodeType, 80, ' '));
                s[2].Append(ToStringFormat_(channelList[i].physDimension, 8, ' '));
                s[3].Append(ToStringFormat_(channelList[i].physMin.ToString().Replace(',', '.'), 8, ' '));
                s[4].Append(ToStringFormat_(channelList[i].physMax.ToString().Replace(',', '.'), 8, ' '));
                s[5].Append(ToStringFormat_(channelList[i].digMin.ToString(), 8, ' '));
                s[6].Append(ToStringFormat_(channelList[i].digMax.ToString(), 8, ' '));
                // Filter text is built from highCut and lowCut rather than from filterParams, and
                // the reserved column is written as spaces only.
                s[7].Append(ToStringFormat_("HP:" + channelList[i].highCut.ToString() + "Hz" + " " + "LP:" + channelList[i].lowCut.ToString() + "Hz", 80, ' '));
                s[8].Append(ToStringFormat_(channelList[i].samplesPerBlock.ToString(), 8, ' '));
                s[9].Append(ToStringFormat_("", 32, ' '));
            }

            for (int i = 1; i < 10; i++)
            {
                s[0].Append(s[i]);
            }
            // The bytes match the 256-per-channel layout only when the encoding for code page 0
            // uses one byte per character.
            return Encoding.GetEncoding(0).GetBytes(s[0].ToString().ToCharArray());
        }
    }
}
