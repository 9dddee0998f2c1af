using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Набор точек и пера для рисования одной линии филлера.
    /// </summary>
    public class FillerLineDrawSet
    {
        public List<Point> list;   // точки линии
        public int Index;
        public Pen pen;   // перо рисования
        public bool DoubleWidth;   // удвоенная ширина линии

        public Point LastPoint { get { return _LastPoint; } set { _LastPoint = value; } }

        /// <summary>
        /// Освобождает список точек и перо.
        /// </summary>
        public void Destroy()
        {
            // After Destroy both the points and the pen are null, so the set cannot be drawn until
            // they are replaced.
            list = null;
            if (pen != null)
            {
                pen.Dispose();
                pen = null;
            }
        }

        public Point _LastPoint = Point.Empty;

        public FillerLineDrawSet()
        {
        }
    }   // Конец класса FillerLineDrawSet
}   // Конец namespace Ralvidor.GARLARAView.Dashboard
