using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A spatial filter over the input channels: a square matrix of ValidComponentCount rows, and
    /// for each input channel (by straight index) its row in the matrix, or -1.
    /// </summary>
    [Serializable]
    public class SpacialFilter : ICloneable
    {
        [XmlAttribute]
        public bool Enabled;
        [XmlAttribute]
        public int ChannelCount;
        public int[] MatrixIndex;
        public float[] Matrix;

        [XmlIgnore]
        public int ValidComponentCount
        {
            get { return Matrix == null ? 0 : (int)Math.Round(Math.Sqrt(Matrix.Length)); }
        }

        /// <summary>True when the filter fits the given number of input channels.</summary>
        public bool Validate(int InputChannelCount)
        {
            return MatrixIndex != null && Matrix != null && ChannelCount == InputChannelCount && MatrixIndex.Length == InputChannelCount;
        }

        /// <summary>The matrix to apply in the mode; the identity when the mode is off.</summary>
        public float[] GetOriginalMatrix(SpacialFilterMode Mode)
        {
            if (Mode != SpacialFilterMode.SpacialOff) return Matrix;
            int n = ValidComponentCount;
            var identity = new float[n * n];
            for (int i = 0; i < n; i++) identity[i * n + i] = 1;
            return identity;
        }

        /// <summary>A copy with its own index and matrix arrays.</summary>
        public object Clone()
        {
            var clone = (SpacialFilter)MemberwiseClone();
            clone.MatrixIndex = (int[])MatrixIndex?.Clone();
            clone.Matrix = (float[])Matrix?.Clone();
            return clone;
        }
    }
}
