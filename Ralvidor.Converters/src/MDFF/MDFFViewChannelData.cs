/*
 * Adds view settings to the base channel data: a reference UID, gain index, flags, color, shift
 * and a display value.
 */
using Ralvidor.Essentials;
using System;
using System.Linq;
using System.Text;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Объект, представляющий информацию о представлениянном канале.
    /// </summary>
    class MDFFViewChannelData : MDFFChannelData
    {
        public UID REF_ID;
        public int GainIndex;
        public int Flags;
        public UInt32 Color;
        public double GShift;
        public int Displayed; // реально не используется
        /// <summary>
        /// Joins the ID, GainIndex and Flags with single spaces. For example, GainIndex 3 and Flags
        /// 1 give "&lt;ID&gt; 3 1".
        /// </summary>
        public override string ToString()
        {
            StringBuilder res = new System.Text.StringBuilder();
            res.Append(ID);
            res.Append(" ");
            res.Append(GainIndex);
            res.Append(" ");
            res.Append(Flags);
            return res.ToString();
        }
    }
}
