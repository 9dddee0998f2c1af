using System;

namespace Ralvidor.CommonData
{
    /// <summary>A scroll position: the visible begin and end within the overall length, and the page.</summary>
    public class ScrollPositionBoundsDual
    {
        public double Begin;
        public double End;
        public double Overall;
        public double Page;

        public ScrollPositionBoundsDual()
        {
        }

        public ScrollPositionBoundsDual(double Begin, double End, double Overall)
        {
            this.Overall = Overall;
            SetParameters_(Begin, End);
        }

        /// <summary>Begin and end; the page is the span between them.</summary>
        public void SetParameters_(double Begin, double End)
        {
            this.Begin = Begin;
            this.End = End;
            this.Page = End - Begin;
        }
    }
}
