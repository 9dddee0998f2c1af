using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>A time span choice of the trend time line: its mode and seconds.</summary>
    [Serializable]
    public class TrendTimeAperture
    {
        [XmlAttribute]
        public TrendTimeApertureMode Mode;

        [XmlAttribute]
        public double Seconds;

        public TrendTimeAperture()
        {
        }

        public TrendTimeAperture(TrendTimeApertureMode Mode, double Seconds)
        {
            this.Mode = Mode;
            this.Seconds = Seconds;
        }

        /// <summary>"Mode:Seconds", as a control's tag holds it.</summary>
        public string Encode()
        {
            return Mode + ":" + Seconds.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The aperture of an encoded string; Undefined where the string holds none.</summary>
        public static TrendTimeAperture Decode(string Code)
        {
            TrendTimeAperture result = new TrendTimeAperture();
            if (string.IsNullOrEmpty(Code)) return result;
            string[] parts = Code.Split(':');
            TrendTimeApertureMode mode;
            double seconds;
            if (parts.Length == 2 && Enum.TryParse(parts[0], out mode)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                result.Mode = mode;
                result.Seconds = seconds;
            }
            return result;
        }
    }
}
