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
        /// <summary>The mixing matrix: row of an input channel, column of a component.</summary>
        public float[] MixingMatrix;

        public SpacialFilter()
        {
        }

        /// <summary>
        /// A filter from an ICA solution: the separating matrix (components from channels) and
        /// the mixing matrix (channels from components), both row after row, each kept when its
        /// flag says so.
        /// </summary>
        public SpacialFilter(int[] MatrixIndex, double[] Separating, double[] Mixing, bool KeepSeparating, bool KeepMixing)
        {
            this.MatrixIndex = MatrixIndex;
            this.ChannelCount = MatrixIndex.Length;
            if (KeepSeparating) this.Matrix = Array.ConvertAll(Separating, x => (float)x);
            if (KeepMixing) this.MixingMatrix = Array.ConvertAll(Mixing, x => (float)x);
        }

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

        /// <summary>
        /// The weight of a component on each input channel (its column of the mixing matrix),
        /// 0 on channels outside the filter; null without a mixing matrix or such component.
        /// </summary>
        public float[] GetComponentWeights(int ComponentIndex)
        {
            int n = ValidComponentCount;
            if (MixingMatrix == null || MatrixIndex == null || ComponentIndex < 0 || ComponentIndex >= n) return null;
            var weights = new float[MatrixIndex.Length];
            for (int i = 0; i < weights.Length; i++)
                if (MatrixIndex[i] != -1) weights[i] = MixingMatrix[MatrixIndex[i] * n + ComponentIndex];
            return weights;
        }

        /// <summary>
        /// The energy of a component over the input channels: the sum of its squared weights;
        /// 0 without such a component.
        /// </summary>
        public double GetEnergy(int ComponentIndex)
        {
            float[] weights = GetComponentWeights(ComponentIndex);
            double energy = 0;
            if (weights != null)
                foreach (float w in weights) energy += (double)w * w;
            return energy;
        }

        /// <summary>
        /// The selector state of an input channel's component: 1 while its row of the matrix
        /// passes anything, 0 when the row is all zero, -1 when the channel is outside the filter.
        /// </summary>
        public int GetComponentState(int ChannelIndex)
        {
            int n = ValidComponentCount;
            if (MatrixIndex == null || ChannelIndex < 0 || ChannelIndex >= MatrixIndex.Length) return -1;
            int row = MatrixIndex[ChannelIndex];
            if (row < 0 || row >= n) return -1;
            for (int j = 0; j < n; j++)
                if (Matrix[row * n + j] != 0) return 1;
            return 0;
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
