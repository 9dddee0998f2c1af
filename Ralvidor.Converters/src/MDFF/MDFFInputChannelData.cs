/*
 * Adds input channel settings to the base channel data: sample size and rate, data index, units
 * per sample and calibration offset and gains.
 */
using Ralvidor.Essentials;
using System.Linq;
using System.Text;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Расширенная информация о стандартном входном канале
    /// </summary>
    class MDFFInputChannelData : MDFFChannelData
    {
        public double Phi, Theta, R;
        public float UnitsPerSample;
        public int Align;
        public int FSI;
        public int DataIndex;
        public int BytesPerSample;
        public int SamplingFrequency;
        public double CalOffset;
        public double CalGain;
        public double CalGain2;
        /// <summary>
        /// Like the base version, this shows only the ID, so none of the fields added here appear
        /// in the text.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new StringBuilder();
            sb.Append(ID);
            return sb.ToString();
        }
    }

}
