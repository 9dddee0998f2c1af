/*
 * Layout rectangle for one electrode arrangement section. It keeps proportional bounds in the
 * p-prefixed fields beside absolute Left, Top, Width and Height, plus a section type, a rect type
 * and a short name. ToString prints both coordinate sets.
 */
namespace Ralvidor.EEG9.Controls.HeadControl_
{
    using System.Linq;
    using System.Text;
    using Ralvidor.CommonData;
    using Ralvidor.Essentials;
    using NLog;
    using ElegantUi = Elegant.Ui;

    public class HeadElectrodeLayoutRect
    {
        public float pLeft = 0.0f;
        public float pTop = 0.0f;
        public float pRight = 1.0f;
        public float pBottom = 1.0f;
        public float pWidth = 1.0f;
        public float pHeight = 1.0f;

        public HeadLayoutRectType RectType { get; set; }

        public ElectrodeArrangeSectionType SectionType { get; private set; } = ElectrodeArrangeSectionType.Unknown;

        public string ShortName { get; private set; } = "?";

        public float pWidthExtentFactor_ = 1;
        public float pHeightExtentFactor_ = 1;

        public float Left;
        public float Top;
        public float Width;
        public float Height;

        public float AlingTop = -1;
        public float SafeLeft;
        public float SafeRight;

        public bool HighlightedBackground;

        public HeadElectrodeLayoutRect(ElectrodeArrangeSectionType sectionType, HeadLayoutRectType RectType)
        {
            SectionType = sectionType;
            this.RectType = RectType;
            // Proportional size is narrowed to 0.01 here, while pLeft through pBottom keep their 0
            // to 1 defaults.
            pWidth = 0.01f;
            pHeight = 0.01f;
            pHeightExtentFactor_ = 1;
            pWidthExtentFactor_ = 1;
            HighlightedBackground = false;

            // GetServiceName returns an empty string for every section, so the "?" default is
            // replaced by "".
            ShortName = GetServiceName(sectionType);
        }

        private string GetServiceName(ElectrodeArrangeSectionType sectionType)
        {
            string RetVal = "";

            return RetVal;
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(SectionType);
            s.Append(" ");
            s.Append(RectType);
            s.Append(" ");
            s.Append(ShortName);
            // Ranges print as start-end with the size in brackets; for example Left 10 and Width
            // 30 give "X : 10-40 : [30]".
            s.AppendFormat(" pX : {0}-{1} : [{2}]", pLeft, pRight, pWidth);
            s.AppendFormat(" X : {0}-{1} : [{2}]", Left, Left + Width, Width);
            s.AppendFormat("   pY : {0}-{1} : [{2}]", pTop, pBottom, pHeight);
            s.AppendFormat(" Y : {0}-{1} : [{2}]", Top, Top + Height, Height);

            return s.ToString();
        }
    }
}
