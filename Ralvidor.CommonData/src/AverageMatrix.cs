using System;
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Weights of an average reference over the registered contacts. A simple matrix is one row
    /// of weights shared by all leads; otherwise each contact has its own row.
    /// </summary>
    [Serializable]
    public class AverageMatrix : LibraryItem
    {
        public bool Simple = true;
        public AverageMatrixMode Mode = AverageMatrixMode.AverageMatrix;
        /// <summary>The contacts the matrix is deployed on, in index order; null before deployment.</summary>
        public List<UID> UIDs;
        /// <summary>The weights: OverallSize values when simple, else OverallSize rows of OverallSize.</summary>
        public int[] w;

        public bool IsDeployed { get { return UIDs != null; } }

        public int OverallSize { get { return UIDs == null ? 0 : UIDs.Count; } }

        /// <summary>Deploys the matrix on the contacts, each weighed 1000, the full weight the transcoder divides by.</summary>
        public void DeployMatrixArray(List<UID> RegisteredUIDList)
        {
            if (RegisteredUIDList == null)
            {
                UIDs = null;
                w = null;
                return;
            }
            UIDs = new List<UID>(RegisteredUIDList);
            int n = UIDs.Count;
            w = new int[Simple ? n : n * n];
            for (int i = 0; i < w.Length; i++) w[i] = 1000;
        }

        public int GetIndex(UID uid)
        {
            return UIDs == null ? -1 : UIDs.IndexOf(uid);
        }

        public override object Clone()
        {
            AverageMatrix result = (AverageMatrix)base.Clone();
            if (UIDs != null) result.UIDs = new List<UID>(UIDs);
            if (w != null) result.w = (int[])w.Clone();
            return result;
        }

        public int GetWeight(int Row, int Col)
        {
            if (w == null) return 0;
            int index = Simple ? Col : Row * OverallSize + Col;
            return index >= 0 && index < w.Length ? w[index] : 0;
        }
    }
}
