using Ralvidor.Essentials;
using System;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Представляет информацию о Label для собственно текста использует DataBlock из файла.
    /// </summary>
    class MDFFLabel
    {
        /// <summary>Link modes in the order of LabelLinkMode: time, channel, montage, map.</summary>
        public const int LinkModeAll = 1;
        public const int LinkModeSelect = 2;
        public const int LinkModeRecord = 3;

        /// <summary>
        /// The label text itself is not stored here. It stays in the file's data block, and Offset
        /// and Length locate it.
        /// </summary>
        public string Name;
        public UInt32 BackColor;
        public UInt32 TextColor;
        public byte Style;
        public bool Intervalled;
        public bool Underground;
        public int LinkMode;
        /// <summary>
        /// Channel the label is bound to. Its meaning depends on LinkMode.
        /// </summary>
        public UID channellinkUID;
        public int Alt1;
        public int Alt2;
        public DateTime AbsoluteTime;
        public long Offset;
        public long Length;
        /// <summary>
        /// Debug form of the label: name, style, link mode, linked channel, then Alt1 and Alt2.
        /// </summary>
        public override string ToString()
        {
            return Name + " st:" + Style.ToString() + " lm:" + LinkMode.ToString() + " " + channellinkUID.ToString() + " alt:" + Alt1.ToString() + " " + Alt2.ToString() ;
        }
    }
}
