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

        /// <summary>
        /// Finishes an interrupted conversion of old XSC scale files (run in test mode only). No
        /// part of the program writes or reads the XSC format, so there is nothing to convert.
        /// </summary>
        public void ConvertXSCFiles()
        {
        }

        /// <summary>
        /// Builds the scales the library makes itself: "thresholdex", the impedance threshold scale
        /// (green up to the threshold, red above it, on the impedance ruler's logarithm of base 2.5);
        /// any other ID, as "default", a blue-green-yellow-red scale for any use.
        /// </summary>
        public override GradientScale GenerateServiceItem(string ServiceID)
        {
            GradientScale result = new GradientScale();
            result.Parameters.Name = ServiceID;
            if (ServiceID == "thresholdex")
            {
                result.TypeFlags = GradientScaleTypeFlag.Impedance;
                result.LogBase = 2.5;
                result.ThresholdValue = (int)ImpedanceCommon.ThresholdImpedanceDefault;
                result.Colors.Add(new ColorStorage(0xff00c000));
                result.Colors.Add(new ColorStorage(0xffff0000));
            }
            else
            {
                result.TypeFlags = GradientScaleTypeFlag.Standard | GradientScaleTypeFlag.Auto;
                result.Colors.Add(new ColorStorage(0xff0000ff));
                result.Colors.Add(new ColorStorage(0xff00ff00));
                result.Colors.Add(new ColorStorage(0xffffff00));
                result.Colors.Add(new ColorStorage(0xffff0000));
            }
            return result;
        }

        /// <summary>The first scale usable for the given type, or null.</summary>
        public GradientScale GetAnyItem(GradientScaleTypeFlag TypeFlag)
        {
            foreach (GradientScale scale in itemlist)
                if ((scale.TypeFlags & TypeFlag) != 0) return scale;
            return null;
        }

        /// <summary>
        /// Turns a threshold scale into two colours split at the threshold impedance (kOhm): up to
        /// it the scale's first colour, above it the last, placed on the impedance scale as the
        /// head draws it. A threshold of 0 leaves the plain gradient (for the scale's thumbnail).
        /// </summary>
        public static void TransformToThreshold(GradientScale Scale, int Threshold)
        {
            if (Scale == null)
                return;
            Scale.ThresholdValue = Threshold;
            Scale.DeployPalette(GradientDeployMode.ReschedulePalette);
            if (Threshold <= 0 || Scale.Colors.Count == 0)
                return;
            int split = ImpedanceCommon.ImpedanceValueToScaleIndex_(Threshold, Scale.LogBase, GradientScale.PaletteSize - 1);
            System.Drawing.Color below = Scale.Colors[0].ToColor();
            System.Drawing.Color above = Scale.Colors[Scale.Colors.Count - 1].ToColor();
            for (int i = 0; i < GradientScale.PaletteSize; i++)
            {
                System.Drawing.Color c = i <= split ? below : above;
                Scale.Palette[i] = c;
                Scale.PaletteUintImp[i] = (uint)c.ToArgb();
            }
        }

        /// <summary>
        /// Makes Scale the library's scale named by CompactFileName. When that file is missing
        /// and Substitute is set, the first scale of the type (else the first for any use, Auto)
        /// takes its place, and both refs change. True when the scale or the name changed.
        /// The impedance takes impedance scales only (the impedance control offers no other): its
        /// substitute is the threshold scale, made here when the library has none yet.
        /// </summary>
        public bool CheckScale(ref GradientScale Scale, ref string CompactFileName, bool Substitute, GradientScaleTypeFlag TypeFlag, GradientDeployMode DeployMode, double ThresholdValue = 0)
        {
            bool impedance = TypeFlag == GradientScaleTypeFlag.Impedance;
            GradientScale found = GetLibraryItem_ByFileName(CompactFileName, false);
            if (found != null && impedance && (found.TypeFlags & TypeFlag) == 0)
                found = null;
            if (found == null && Substitute)
                found = GetAnyItem(TypeFlag) ?? (impedance ? GetServiceItem("thresholdex", true, true, true) : GetAnyItem(GradientScaleTypeFlag.Auto));
            if (found == null)
                return false;
            bool changed = !ReferenceEquals(found, Scale) || found.Parameters.CompactFileName != CompactFileName;
            Scale = found;
            CompactFileName = found.Parameters.CompactFileName;
            return changed;
        }
    }
}
