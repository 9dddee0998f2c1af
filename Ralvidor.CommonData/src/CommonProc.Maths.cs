using System;
using System.Text;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>
        /// Real part of a·b, or of a·conj(b) when Conjugate is set (the cross-spectrum term).
        /// </summary>
        public static float Complex_Mul_Real(float ARe, float BRe, float AIm, float BIm, bool Conjugate)
        {
            return Conjugate ? ARe * BRe + AIm * BIm : ARe * BRe - AIm * BIm;
        }

        /// <summary>
        /// Imaginary part of a·b, or of a·conj(b) when Conjugate is set.
        /// </summary>
        public static float Complex_Mul_Imag(float ARe, float BRe, float AIm, float BIm, bool Conjugate)
        {
            return Conjugate ? AIm * BRe - ARe * BIm : ARe * BIm + AIm * BRe;
        }

        /// <summary>
        /// Makes sure Data holds at least Length items, allocating a new array when it is null or
        /// shorter; Clear zeroes a kept array.
        /// </summary>
        public static void MaintainArray<T>(ref T[] Data, int Length, bool Clear)
        {
            if (Data == null || Data.Length < Length)
                Data = new T[Length];
            else if (Clear)
                Array.Clear(Data, 0, Data.Length);
        }

        /// <summary>
        /// Seconds as [h:]mm:ss, with milliseconds when Options asks for them.
        /// </summary>
        public static string ShowTimeOffset(double Seconds, ShowTimeOptions Options, ShowTimeMode Mode = ShowTimeMode.Default, bool AllowZeroMinutes = false, bool Reserved = false)
        {
            bool ms = (Options & (ShowTimeOptions.DisplayMilliSeconds | ShowTimeOptions.ToMilliseconds | ShowTimeOptions.MillisecondsPrecise)) != 0;
            StringBuilder sb = new StringBuilder();
            if (Seconds < 0)
            {
                sb.Append('-');
                Seconds = -Seconds;
            }
            TimeSpan t = TimeSpan.FromMilliseconds(Math.Round(Seconds * 1000.0));
            if (t.TotalHours >= 1)
                sb.AppendFormat("{0}:", (int)t.TotalHours);
            sb.AppendFormat("{0:00}:{1:00}", t.Minutes, t.Seconds);
            if (ms)
                sb.AppendFormat(".{0:000}", t.Milliseconds);
            return sb.ToString();
        }

        /// <summary>The same, for callers that pass the options by reference.</summary>
        public static string ShowTimeOffset(double Seconds, ref ShowTimeOptions Options, ShowTimeMode Mode = ShowTimeMode.Default, bool AllowZeroMinutes = false, bool Reserved = false)
        {
            return ShowTimeOffset(Seconds, Options, Mode, AllowZeroMinutes, Reserved);
        }

        /// <summary>
        /// "start - stop" of two offsets in seconds; a missing stop shows the start alone.
        /// </summary>
        public static string ShowTimeInterval(double? Start, double? Stop, bool ShowBoth, bool LengthOnly, ref ShowTimeOptions Options, bool AllowZeroMinutes = false, bool Reserved = false)
        {
            if (LengthOnly && Start.HasValue && Stop.HasValue)
                return ShowTimeOffset(Stop.Value - Start.Value, Options);
            string s = Start.HasValue ? ShowTimeOffset(Start.Value, Options) : "";
            if (Stop.HasValue)
                s += " - " + ShowTimeOffset(Stop.Value, Options);
            return s;
        }

        /// <summary>
        /// The first local maximum (Sign +1) or minimum (Sign -1) of Data past Start, looking right
        /// (Direction 0 or more) or left (below 0); -1 where there is none.
        /// </summary>
        public static int GetExtremumPosition(double[] Data, int Sign, int Start, int Direction)
        {
            int step = Direction < 0 ? -1 : 1;
            for (int i = Start + step; i > 0 && i < Data.Length - 1; i += step)
                if (Sign * (Data[i] - Data[i - 1]) > 0 && Sign * (Data[i] - Data[i + 1]) >= 0)
                    return i;
            return -1;
        }
    }
}
