/*
 * Keeps two zoom factors in ZoomValues, indexed 0 and 1, together with their defaults in
 * DefZoomValues and a Min_..Max_ range. Depth selects which index Reset restores. Validate repairs
 * the arrays, orders the range and clamps the current values. SerializeAsString packs the six
 * numbers into one space-separated string and returns null when all six equal the built-in
 * defaults. DeserializeAsString reads such a string back, and falls back to the built-in defaults
 * unless it finds all six numbers.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class ZoomParameter : ICloneable
    {
        public const double Factor=1.1;
        public const double LightFactor = 1.02;
        public const int DepthCount= 2;
        public bool Enabled = true;
        /// <summary>
        /// Not range-checked here. Reset indexes the arrays with it, so it must be 0 or 1.
        /// </summary>
        private int depth;
        public double[] ZoomValues = new double[2];
        public double[] DefZoomValues = new double[2];

        /// <summary>
        /// The initial range is 0.5..6.0, taken from the static defaults below.
        /// </summary>
        public double Min_ = DefaultMinValue;
        public double Max_ = DefaultMaxValue;

        public void SetParameters(double ZoomDefFactor, double ZoomDefMagnifiedFactor, double ZoomMin, double ZoomMax)
        {
            DefZoomValues[0] = ZoomDefFactor;       //Масштаб по умолчанию
            DefZoomValues[1] = ZoomDefMagnifiedFactor;////Масштаб сценария по умолчанию

            //Минимальный и максимальный масштабирующий коэффициент

             Min_ = ZoomMin;
             Max_ = ZoomMax;
            

            // Validate runs before the copy, so the current values take the repaired defaults; the
            // copied values are not clamped to Min_..Max_ again afterwards.
            Validate();

            for (int i = 0; i < ZoomValues.Length; i++)
            {
                ZoomValues[i] = DefZoomValues[i];
            }
        }
        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }
        public void Reset()
        {
            ZoomValues[depth] = DefZoomValues[depth];
        }
        /// <summary>
        /// Сериализация в строку в виде  0.5 3 0.5 3 0.5 8
        /// </summary>
        /// <returns></returns>
        internal string SerializeAsString()
        {
            // The output is null when ZoomValues and DefZoomValues both equal 1.1 and 2.2 and the
            // range is 0.5..6. Otherwise the form is "z0 z1 d0 d1 min max". For example,
            // ZoomValues {1.5, 2.2} with everything else at the defaults gives "1.5 2.2 1.1 2.2
            // 0.5 6". ToString uses the current culture, so the decimal separator may be a comma.
            bool defVal = true;
            for (int i = 0; i < DefaultDefZoomValues.Length; i++)
            {
                if (ZoomValues[i] != DefaultDefZoomValues[i] || DefZoomValues[i] != DefaultDefZoomValues[i])
                {
                    defVal = false;
                    break;
                }
            }
            if (defVal)
            {
                if (Max_ != DefaultMaxValue || Min_ != DefaultMinValue)
                {
                    defVal = false;
                }
            }
            if (!defVal)
            {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < ZoomValues.Length; i++)
                {
                    sb.Append(ZoomValues[i].ToString());
                    sb.Append(" ");
                }

                for (int i = 0; i < DefZoomValues.Length; i++)
                {
                    sb.Append(DefZoomValues[i].ToString());
                    sb.Append(" ");
                }

                sb.Append(Min_.ToString());
                sb.Append(" ");
                sb.Append(Max_.ToString());

                return sb.ToString();
            }
            return null;
        }
        internal void DeserializeAsString(string Str)
        {
            if (string.IsNullOrEmpty(Str))
                return;

            // Everything is set to the built-in defaults first, so a string that fails partway
            // never leaves a mix of old and new values.
            for (int i = 0; i < DefaultDefZoomValues.Length; i++)
            {
                ZoomValues[i] = DefaultDefZoomValues[i];
                DefZoomValues[i] = DefaultDefZoomValues[i];
            }
            Min_ = DefaultMinValue;
            Max_ = DefaultMaxValue;

            int valId = 0;
            bool flushValue = false;

            string Value = "";
            for (int i = 0; i < Str.Length; i++)
            {
                // Only digits, '.' and ',' go into a number. Any other printable character ends
                // the number, so a '-' sign or an exponent letter works as a separator and the
                // sign is lost. A control character stops parsing.
                if ((Str[i] >= '0' && Str[i] <= '9') || (Str[i] == '.') || (Str[i] == ','))
                {
                    Value += Str[i];
                    flushValue = false;
                }
                else
                {
                    if (Str[i] < ' ')   // but not space
                        break;
                    flushValue = true;
                }
                // Forces the last number to be read even when no separator follows it.
                if (i == (Str.Length - 1))
                {
                    flushValue = true;
                }
                if (flushValue && !string.IsNullOrEmpty(Value))
                {
                    double val = 0d;
                    // The parse uses the current culture. If it fails, parsing stops and the check
                    // below restores the defaults.
                    if (!double.TryParse(Value, out val))
                        break;

                    switch (valId)
                    {
                        case (0):
                            ZoomValues[0] = val;
                            break;
                        case (1):
                            ZoomValues[1] = val;
                            break;

                        case (2):
                            DefZoomValues[0] = val;
                            break;
                        case (3):
                            DefZoomValues[1] = val;
                            break;

                        case (4):
                            Min_ = val;
                            break;
                        case (5):
                            Max_ = val;
                            break;
                    }

                    valId++;
                    // Text after the sixth number is ignored.
                    if (valId == 6)
                        break;

                    Value = "";
                }
            }

            // With fewer than six numbers, for example "1.5 2.2", all six values go back to the
            // built-in defaults.
            if (valId != 6)
            {
                for (int i = 0; i < DefaultDefZoomValues.Length; i++)
                {
                    ZoomValues[i] = DefaultDefZoomValues[i];
                    DefZoomValues[i] = DefaultDefZoomValues[i];
                }
                Min_ = DefaultMinValue;
                Max_ = DefaultMaxValue;
            }

        }

        public void Validate()
        {
            // An array that is missing or the wrong length is replaced by a zeroed one, which the
            // loop below then fills with defaults because 0 counts as non-positive.
            if ((ZoomValues == null) || (ZoomValues.Length != 2))
                ZoomValues = new double[2];

            if ((DefZoomValues == null) || (DefZoomValues.Length != 2))
                DefZoomValues = new double[2];

            for (int i = 0; i < ZoomValues.Length; i++)
            {
                if (ZoomValues[i] <= 0)
                    ZoomValues[i] = DefaultDefZoomValues[i];

                if (DefZoomValues[i] <= 0)
                    DefZoomValues[i] = DefaultDefZoomValues[i];
            }
            ///////////Сортировка по возрастанию
            if (Min_ > Max_)
            {
                double TempMax = Min_;
                Min_ = Max_;
                Max_ = TempMax;
            }
            ////Ф-ция обрезки ( ограничения ) значения(в данном случае масшт. коэф.) в диапазоне минимального и максимального
            for (int i = 0; i < ZoomValues.Length; i++)
                Ralvidor.CommonData.CommonProc.Ensure(ref ZoomValues[i], Min_, Max_);
        }

        /// <summary>
        /// Built-in defaults for indices 0 and 1, used by Validate, by both string conversions and
        /// by the null-result check.
        /// </summary>
        internal static double[] DefaultDefZoomValues =
            {
                1.1,
                2.2,
            };
        static double DefaultMinValue = 0.5;  //Минимальный 
        static double DefaultMaxValue = 6.0;   //Максимальный 

        public ZoomParameter()
        {

        }
        ///Клонирует класс ZoomParameter
        public Object Clone()
        {
            // The arrays are copied element by element so the clone does not share them; depth,
            // Enabled and the range are copied by MemberwiseClone.
            ZoomParameter tc = MemberwiseClone() as ZoomParameter;

            if (ZoomValues != null)
            {
                tc.ZoomValues = new double[ZoomValues.Length];
                for (int i = 0; i < ZoomValues.Length; i++)
                    tc.ZoomValues[i] = ZoomValues[i];
            }

            if (DefZoomValues != null)
            {
                tc.DefZoomValues = new double[DefZoomValues.Length];
                for (int i = 0; i < DefZoomValues.Length; i++)
                    tc.DefZoomValues[i] = DefZoomValues[i];
            }

            return tc;
        }

        public override string ToString()
        {
            // Debug text such as "1.1 2.2  - 0", giving both current factors and then the depth.
            return ZoomValues[0].ToString() + " " + ZoomValues[1].ToString() + "  - " + depth.ToString();
        }
    }
}
