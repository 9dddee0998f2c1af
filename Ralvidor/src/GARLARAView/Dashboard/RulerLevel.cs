using System;
using System.Linq;
using System.Text;
using System.Drawing;

namespace Ralvidor.GARLARAView.Dashboard
{
    // Представление одной черты в шкале
    /// New: можно расширить, добавив атрибуты см. шаблон RulerLevelAttributes с двумя заполненными именами.
    public struct RulerLevel
    {
        public string Name;  // Имя отметки.
        public Color NameColor;   // Цвет имени - без него осмысленного рисования не будет.
        public int Y1;    // координата отметки начальная (конечная, координата общая для обоих точек). 
        public int Y2;    // координата отметки конечная.
        public Color LevelColor;  // цвет отметки.
        public RulerLevelAttributes Attributes;   // атрибуты отметки:

        /// <summary>
        /// A single-point mark: both ends at Y, black mark, all attributes, and an empty name
        /// colour.
        /// </summary>
        public RulerLevel(string Name, int Y)
        {
            this.Name = Name;
            this.NameColor = Color.Empty;
            this.Y1 = Y;
            this.Y2 = Y;
            this.LevelColor = Color.Black;
            this.Attributes = RulerLevelAttributes.All;
        }

        public RulerLevel(string Name, Color NameColor, int Y)
        {
            this.Name = Name;
            this.NameColor = NameColor;
            this.Y1 = Y;
            this.Y2 = Y;
            this.LevelColor = Color.Black;
            this.Attributes = RulerLevelAttributes.All;
        }

        public RulerLevel( string Name, int Y1, int Y2, Color LevelColor, RulerLevelAttributes Attributes )
        {
            this.Name = Name;
            this.NameColor = Color.Empty;
            this.Y1 = Y1;
            this.Y2 = Y2;
            this.LevelColor = LevelColor;
            this.Attributes = Attributes;
        }

        public RulerLevel(string Name, Color NameColor, int Y1, int Y2, Color LevelColor, RulerLevelAttributes Attributes)
        {
            this.Name = Name;
            this.NameColor = NameColor;
            this.Y1 = Y1;
            this.Y2 = Y2;
            this.LevelColor = LevelColor;
            this.Attributes = Attributes;
        }

        public override String ToString()
        {
            StringBuilder ss = new StringBuilder();
            // Attributes are written as two hex digits of their low byte, e.g. "Zero 10-20 0F".
            ss.Append(Name+" "+Y1.ToString()+ "-" + Y2.ToString() + " " +((byte)Attributes).ToString("X2"));

            return ss.ToString();
        }   // конец ToString

    }   // конец struct RulerLevel
}   // конец namespace Ralvidor.GARLARAView.Dashboard
