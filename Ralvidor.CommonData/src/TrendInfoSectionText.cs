/*
 * Draws one text laid out in the overlap of Rect and Area. SetText and SetAlarmMode return true
 * only when the stored value actually changes. The text turns red for any alarm mode other than
 * Off or Normal, but only while the section is enabled; a disabled section takes the grey of
 * CurrentTextColor.
 */
using System.Drawing;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An info section showing one text; an alarm draws it in red.
    /// </summary>
    public class TrendInfoSectionText : TrendInfoSectionBase
    {
        public string Text = string.Empty;
        public ValueAlarmMode AlarmMode = ValueAlarmMode.Off;

        /// <summary>True when the text changed.</summary>
        public bool SetText(string Text)
        {
            // Null is stored as empty, so setting null on an empty text reports no change.
            Text = Text ?? string.Empty;
            if (Text == this.Text)
                return false;
            this.Text = Text;
            return true;
        }

        /// <summary>True when the alarm mode changed.</summary>
        public bool SetAlarmMode(ValueAlarmMode AlarmMode)
        {
            if (AlarmMode == this.AlarmMode)
                return false;
            this.AlarmMode = AlarmMode;
            return true;
        }

        protected Color AlarmedTextColor
        {
            get { return AlarmMode == ValueAlarmMode.Off || AlarmMode == ValueAlarmMode.Normal || !Enabled ? CurrentTextColor : Color.Red; }
        }

        public override void Draw(Graphics g, Rectangle Area, StringFormat Format)
        {
            if (!Visible)
                return;
            using (SolidBrush b = new SolidBrush(AlarmedTextColor))
                g.DrawString(Text, Font, b, Rectangle.Intersect(Rect, Area), Format);
        }
    }
}
