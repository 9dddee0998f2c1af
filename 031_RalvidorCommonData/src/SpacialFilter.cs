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

        /// <summary>The energy a component puts on the input channels: the sum of its squared weights; 0 when unknown.</summary>
        public double GetEnergy(int ComponentIndex)
        {
            float[] weights = GetComponentWeights(ComponentIndex);
            double energy = 0;
            if (weights != null)
                foreach (float w in weights) energy += (double)w * w;
            return energy;
        }

        /// <summary>1 for a component the filter holds (all of its components are in use), -1 for none.</summary>
        public int GetComponentState(int ComponentIndex)
        {
            return (ComponentIndex >= 0 && ComponentIndex < ValidComponentCount) ? 1 : -1;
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
