using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// Library of gradient scales.
    /// </summary>
    public class GradientScaleLibrary : LibraryBase<GradientScale>
    {
        public GradientScaleLibrary()
        {
            Version = 100;
            OrderFileEnabled = true;
        }

        /// <summary>The first scale usable for the given type, or null.</summary>
        public GradientScale GetAnyItem(GradientScaleTypeFlag TypeFlag)
        {
            foreach (GradientScale scale in itemlist)
                if ((scale.TypeFlags & TypeFlag) != 0) return scale;
            return null;
        }

        /// <summary>
        /// Makes Scale the library's scale named by CompactFileName. When that file is missing
        /// and Substitute is set, the first scale of the type takes its place, and both refs
        /// change. True when the scale or the name changed.
        /// </summary>
        public bool CheckScale(ref GradientScale Scale, ref string CompactFileName, bool Substitute, GradientScaleTypeFlag TypeFlag, GradientDeployMode DeployMode, double ThresholdValue = 0)
        {
            GradientScale found = GetLibraryItem_ByFileName(CompactFileName, false);
            if (found == null && Substitute)
                found = GetAnyItem(TypeFlag);
            if (found == null)
                return false;
            bool changed = !ReferenceEquals(found, Scale) || found.Parameters.CompactFileName != CompactFileName;
            Scale = found;
            CompactFileName = found.Parameters.CompactFileName;
            return changed;
        }
    }
}
