using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        private static string Num(double Value, string Format)
        {
            return Value.ToString(Format, CultureInfo.InvariantCulture);
        }

        /// <summary>A frequency in Hz ("0.53 Hz"), the units only if asked.</summary>
        private static string ShowHz(double Freq, bool ShowUnits)
        {
            string text = Num(Freq, "0.###");
            return ShowUnits ? text + " Hz" : text;
        }

        /// <summary>A high-pass (low cut) setting: its frequency, and with ShowTimeConstant the time constant 1/(2πf) in seconds; an unset one is "None".</summary>
        public static string ShowHighPass(this SoftFilter Filter, bool ShowUnits, bool ShowTimeConstant)
        {
            if (!Filter.Defined) return CommonStrings.None;
            string text = ShowHz(Filter.Freq, ShowUnits);
            if (ShowTimeConstant)
                text += " (" + Num(1.0 / (2 * Math.PI * Filter.Freq), "0.###") + " " + CommonStrings.Sec + ")";
            return text;
        }

        public static string ShowHighPass(double Freq, FilterFlags Flags, bool ShowTimeConstant)
        {
            return ShowHighPass(new SoftFilter(Freq, 0, Flags), true, ShowTimeConstant);
        }

        /// <summary>A low-pass (high cut) setting: its frequency; an unset one is "None".</summary>
        public static string ShowLowPass(this SoftFilter Filter, bool ShowUnits)
        {
            return Filter.Defined ? ShowHz(Filter.Freq, ShowUnits) : CommonStrings.None;
        }

        public static string ShowLowPass(double Freq, bool ShowUnits)
        {
            return ShowLowPass(new SoftFilter(Freq), ShowUnits);
        }

        /// <summary>A notch setting: its frequency, ± its width where it has one; an unset one is "None".</summary>
        public static string ShowNotch(this SoftFilter Filter, bool ShowUnits)
        {
            if (!Filter.Defined) return CommonStrings.None;
            string text = Num(Filter.Freq, "0.###");
            if (Filter.Delta > 0) text += "±" + Num(Filter.Delta, "0.###");
            return ShowUnits ? text + " Hz" : text;
        }

        /// <summary>The mains frequencies notch filters are grouped by in a gallery.</summary>
        private static readonly double[] NotchMainsFrequencies = { 50, 60 };

        /// <summary>The gallery category of a notch filter: its mains frequency, or "None" for the unset one.</summary>
        public static string GetNotchCategory(SoftFilter Filter)
        {
            if (!Filter.Defined) return CommonStrings.None;
            double mains = NotchMainsFrequencies[0];
            foreach (double f in NotchMainsFrequencies)
                if (Math.Abs(Filter.Freq - f) < Math.Abs(Filter.Freq - mains)) mains = f;
            return ShowHz(mains, true);
        }

        /// <summary>The gallery categories of the notch filters: "None", then each mains frequency.</summary>
        public static List<CategoryDescription> GetNotchCatagoryList()
        {
            var result = new List<CategoryDescription> { new CategoryDescription(CommonStrings.None, CommonStrings.None, false, true) };
            foreach (double f in NotchMainsFrequencies)
                result.Add(new CategoryDescription(ShowHz(f, true), ShowHz(f, true), false, true));
            return result;
        }

        public static string ShowSamplingFrequency(double Freq, bool ShowUnits)
        {
            return ShowHz(Freq, ShowUnits);
        }

        /// <summary>The speed as the seconds a screen shows ("10 s").</summary>
        public static string ShowSpeed(SpeedCode Code)
        {
            return Num(Code.SpeedCodeToSpeedFactor(), "0.###") + " " + CommonStrings.Sec;
        }

        /// <summary>A size in bytes with the binary prefix that keeps it under 1024 ("1.5 GB").</summary>
        public static string ShowBytes(long Bytes, bool ShowUnits)
        {
            string[] names = { "B", "KB", "MB", "GB", "TB" };
            double value = Bytes;
            int i = 0;
            while (Math.Abs(value) >= 1024 && i < names.Length - 1)
            {
                value /= 1024;
                i++;
            }
            string text = Num(value, i == 0 ? "0" : "0.#");
            return ShowUnits ? text + " " + names[i] : text;
        }

        /// <summary>The resolution of an input (µV a sample step), with its gain factor before it when asked.</summary>
        public static string ShowUnitsPerSample(int GainFactor, float UnitsPerSample, bool ShowGain)
        {
            string text = Num(UnitsPerSample, "0.####") + " µV";
            return ShowGain ? "x" + GainFactor.ToString(CultureInfo.InvariantCulture) + ": " + text : text;
        }

        /// <summary>The span an input records (µV, or mV from 1000 µV), with its gain factor before it when asked.</summary>
        public static string ShowDynamicRange(int GainFactor, double MaximumValue, bool ShowUnits, bool ShowGain)
        {
            string text = Math.Abs(MaximumValue) >= 1000
                ? Num(MaximumValue / 1000, "0.##") + (ShowUnits ? " mV" : "")
                : Num(MaximumValue, "0.##") + (ShowUnits ? " µV" : "");
            return ShowGain ? "x" + GainFactor.ToString(CultureInfo.InvariantCulture) + ": " + text : text;
        }

        /// <summary>The share of time a biofeedback stage stayed past its edge, in percent.</summary>
        public static string ShowBFBEdgePercent(double Percent, bool ShowUnits)
        {
            string text = Percent.ToString("0", CultureInfo.InvariantCulture);
            return ShowUnits ? text + "%" : text;
        }

        /// <summary>Shortens Text, ending it with "...", until it fits Width in the control's font.</summary>
        public static void FitString(ref string Text, Control control, int Width)
        {
            FitString2(ref Text, control, Width);
        }

        /// <summary>Switches the Selectable style of a control (off: clicking it does not take the focus).</summary>
        public static void SetStyleSelectable(Control control, bool Selectable)
        {
            MethodInfo setStyle = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);
            setStyle.Invoke(control, new object[] { ControlStyles.Selectable, Selectable });
        }

        /// <summary>The words of a text, split at white space.</summary>
        public static List<string> SplitToWords(string Text)
        {
            return new List<string>((Text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>Two lists hold the same strings in the same order (two nulls are the same).</summary>
        public static bool AreTheSame(List<string> A, List<string> B)
        {
            if (A == null || B == null) return A == B;
            if (A.Count != B.Count) return false;
            for (int i = 0; i < A.Count; i++)
                if (A[i] != B[i]) return false;
            return true;
        }

        /// <summary>The larger of the two magnitudes.</summary>
        public static double GetAbsMax(double A, double B)
        {
            return Math.Max(Math.Abs(A), Math.Abs(B));
        }

        /// <summary>Widens Min and Max to take in Value.</summary>
        public static void CheckMinMax(double Value, ref double Min, ref double Max)
        {
            if (Value < Min) Min = Value;
            if (Value > Max) Max = Value;
        }

        /// <summary>
        /// The index of the local extremum of Values nearest to Index (the index itself when it is
        /// one): a maximum for Sign 1, a minimum for -1, either for 0; -1 when there is none.
        /// </summary>
        public static int GetNearestExtremumPosition(double[] Values, int Index, int Sign)
        {
            if (Values == null || Index < 0 || Index >= Values.Length) return -1;
            for (int d = 0; d < Values.Length; d++)
            {
                if (IsExtremum(Values, Index - d, Sign)) return Index - d;
                if (IsExtremum(Values, Index + d, Sign)) return Index + d;
            }
            return -1;
        }

        private static bool IsExtremum(double[] Values, int i, int Sign)
        {
            if (i <= 0 || i >= Values.Length - 1) return false;
            double v = Values[i], l = Values[i - 1], r = Values[i + 1];
            bool max = v >= l && v >= r && (v > l || v > r);
            bool min = v <= l && v <= r && (v < l || v < r);
            return Sign > 0 ? max : Sign < 0 ? min : (max || min);
        }

        /// <summary>Milliseconds in stopwatch ticks, scaled by the speed factor (the inverse of StopWatchTicksToMilliseconds).</summary>
        public static long MillisecondsToStopWatchTicks(long Milliseconds, double SpeedFactor)
        {
            return (long)(Milliseconds * System.Diagnostics.Stopwatch.Frequency / (1000.0 * SpeedFactor));
        }

        /// <summary>The code an exception (or one it wraps) was raised under; 0xFFFFFFFF when it carries none.</summary>
        public static uint GetEncodedExceptionCode(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                EncodedException encoded = e as EncodedException;
                if (encoded != null) return encoded.Code;
            }
            return 0xFFFFFFFF;
        }

        /// <summary>The code and text an exception (or one it wraps) was raised with; 0xFFFFFFFF and its message when it carries no code.</summary>
        public static void RetrieveEncodedExceptionData(Exception ex, out uint Code, out string Text)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                EncodedException encoded = e as EncodedException;
                if (encoded != null)
                {
                    Code = encoded.Code;
                    Text = encoded.Text;
                    return;
                }
            }
            Code = 0xFFFFFFFF;
            Text = ex == null ? null : ex.Message;
        }
    }
}
