using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A scrolled window [Begin, End] inside an overall range [0, Overall]; Page is its length, kept
    /// between the page limits. BeginMax, when positive, caps Begin.
    /// </summary>
    public class ScrollPositionBoundsDual : ICloneable
    {
        /// <summary>Overall range of a virtual scroll, for which no real length is known.</summary>
        public const double VirtualOverall = 100000.0;

        public double Begin;
        public double End;
        public double Overall;
        public double BeginMax;
        public double BeginMin;

        private double PageMin;
        private double PageMax;

        public ScrollPositionBoundsDual()
        {
        }

        public ScrollPositionBoundsDual(double Begin, double End, double Overall)
        {
            this.Begin = Begin;
            this.End = End;
            this.Overall = Overall;
        }

        public double Page { get { return End - Begin; } }

        public void Reset()
        {
            Begin = End = Overall = BeginMax = BeginMin = PageMin = PageMax = 0.0;
        }

        /// <summary>The whole virtual range, shown at once.</summary>
        public void ResetForVirtual()
        {
            Reset();
            End = Overall = VirtualOverall;
        }

        public void SetParameters_(double Begin, double End)
        {
            SetParameters_(Begin, false, End, false);
        }

        /// <summary>Sets the window; a bound marked for validation is brought into [0, Overall].</summary>
        public void SetParameters_(double Begin, bool ValidateBegin, double End, bool ValidateEnd)
        {
            if (ValidateBegin)
                Begin = Math.Max(0.0, Math.Min(Begin, Overall));
            if (ValidateEnd)
                End = Math.Max(0.0, Math.Min(End, Overall));
            this.Begin = Begin;
            this.End = End;
        }

        public void SetPageLimits(double Min, double Max)
        {
            PageMin = Min;
            PageMax = Max;
        }

        /// <summary>Page brought into the page limits; Default when no limits are set.</summary>
        public double ValidatePage(double Page, double Default)
        {
            if (PageMax <= 0.0)
                return Default;
            return Math.Max(PageMin, Math.Min(Page, PageMax));
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
