/*
 * Holds the colors and fonts for plot views as an XML-serializable parameter set built on the
 * graphics appearance settings. The field initializers give one starting color set. SetDefaults
 * then sets the three fonts and, depending on the inherited ProcType, overwrites the background,
 * plot, ruler, grid, title, contour, axis and flood colors. Clone starts from the base copy and
 * gives the copy its own ColorStorage objects for BackColor and the eight plot colors, so editing
 * the copy's colors leaves this object's colors unchanged.
 */
using Declarations = System.Drawing;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Wf = System.Windows.Forms;

namespace Ralvidor.Parameters
{
    // ============================================================================
    [XmlType("AppearPlots")]
    public class AppearanceParametersPlots : AppearanceParametersGraphics
    {
        /// <summary>
        /// These initial values apply until SetDefaults assigns others. FloodColor here differs
        /// from the value that every color-setting case in SetDefaults assigns.
        /// </summary>
        public ColorStorage EnvironmentBackColor = new ColorStorage(0);
        public ColorStorage PlotBackColor = new ColorStorage(0xFFF0F0F0);
        public ColorStorage RulerBackColor = new ColorStorage(0);
        public ColorStorage RulerTextColor = new ColorStorage(0xFF101010);
        public ColorStorage GridColor = new ColorStorage(0xFFE0E0E0);
        public ColorStorage ContourColor = new ColorStorage(0xFF000000);
        public ColorStorage AxisColor = new ColorStorage(0xFF202020);
        public ColorStorage FloodColor = new ColorStorage(0xFF627282);

        // ------------------------------------------------------------------------------
        public AppearanceParametersPlots() : base()
        {
        }

        public AppearanceParametersPlots(ProcessingType ProcType, GlobalProcessingViewMode ViewMode)
            : base(ProcType, ViewMode)
        {
        }

        // ------------------------------------------------------------------------------
        public override void SetDefaults()
        {
            // Fonts are set before the switch, so they are reset for every ProcType, including
            // Mapping, Measurement and any value that has no case.
            ScaleFontName = "Segoe UI";
            ScaleFontSize = 8;
            TitleFontName = "Segoe UI";
            TitleFontSize = 10;
            BigFontName = "Segoe UI";
            BigFontSize = 14;

            // The Spectrum, Indices and Coherence cases and the shared Correlation group differ
            // only in BackColor, PlotBackColor and TitleBackColor; the other colors get identical
            // values in each. Each assignment creates a new ColorStorage, so an object read from
            // one of these fields before the call keeps its old value.
            switch (ProcType)
            {

                case ProcessingType.Spectrum:
                    BackColor = new ColorStorage(0xFFFFFCFC);
                    EnvironmentBackColor = new ColorStorage(0);
                    PlotBackColor = new ColorStorage(0xFFFAF0F0);
                    RulerBackColor = new ColorStorage(0);
                    RulerTextColor = new ColorStorage(0xFF101010);
                    GridColor = new ColorStorage(0xFFE0E0E0);
                    TitleBackColor = new ColorStorage(0xFFBFA0A0);
                    TitleTextColor = new ColorStorage(0xFF000000);
                    ContourColor = new ColorStorage(0xFF000000);
                    AxisColor = new ColorStorage(0xFF202020);
                    FloodColor = new ColorStorage(0xFF808080);
                    break;

                case ProcessingType.Indices:
                    BackColor = new ColorStorage(0xFFFCFFFC);
                    EnvironmentBackColor = new ColorStorage(0);
                    PlotBackColor = new ColorStorage(0xFFF0FAF0);
                    RulerBackColor = new ColorStorage(0);
                    RulerTextColor = new ColorStorage(0xFF101010);
                    GridColor = new ColorStorage(0xFFE0E0E0);
                    TitleBackColor = new ColorStorage(0xFFA0BFA0);
                    TitleTextColor = new ColorStorage(0xFF000000);
                    ContourColor = new ColorStorage(0xFF000000);
                    AxisColor = new ColorStorage(0xFF202020);
                    FloodColor = new ColorStorage(0xFF808080);
                    break;
                case ProcessingType.Coherence:
                    BackColor = new ColorStorage(0xFFFFFFFC);
                    EnvironmentBackColor = new ColorStorage(0);
                    PlotBackColor = new ColorStorage(0xFFFAFAF0);
                    RulerBackColor = new ColorStorage(0);
                    RulerTextColor = new ColorStorage(0xFF101010);
                    GridColor = new ColorStorage(0xFFE0E0E0);
                    TitleBackColor = new ColorStorage(0xFFBFAFA0);
                    TitleTextColor = new ColorStorage(0xFF000000);
                    ContourColor = new ColorStorage(0xFF000000);
                    AxisColor = new ColorStorage(0xFF202020);
                    FloodColor = new ColorStorage(0xFF808080);
                    break;

                // Correlation, InstantMeasures and InstantMeasuresBFB fall through to one shared
                // color set.
                case ProcessingType.Correlation:
                case ProcessingType.InstantMeasures:
                case ProcessingType.InstantMeasuresBFB:
                //=============================================================================
                    BackColor = new ColorStorage(0xFFFFFCFF);
                    EnvironmentBackColor = new ColorStorage(0);
                    PlotBackColor = new ColorStorage(0xFFFAF0FA);
                    RulerBackColor = new ColorStorage(0);
                    RulerTextColor = new ColorStorage(0xFF101010);
                    GridColor = new ColorStorage(0xFFE0E0E0);
                    TitleBackColor = new ColorStorage(0xFFBFA0AF);
                    TitleTextColor = new ColorStorage(0xFF000000);
                    ContourColor = new ColorStorage(0xFF000000);
                    AxisColor = new ColorStorage(0xFF202020);
                    FloodColor = new ColorStorage(0xFF808080);
                    break;
                // Mapping and Measurement change no colors, so they keep the initializer values or
                // whatever was set before the call.
                case ProcessingType.Mapping:
                case ProcessingType.Measurement:
                    break;

            }
        }

        /// <summary>
        /// Accepts the current values without any checks or corrections.
        /// </summary>
        public override void Validate()
        {
        }
        public override object Clone()
        {
            // The cast succeeds only if base.Clone returns an object of this runtime type. Each
            // color field below must be non-null, since Clone is called on it directly, and the
            // copy receives a separate ColorStorage for each.
            AppearanceParametersPlots NewClass = (AppearanceParametersPlots)base.Clone();
            NewClass.BackColor = (ColorStorage)this.BackColor.Clone();
            NewClass.EnvironmentBackColor = (ColorStorage)this.EnvironmentBackColor.Clone();
            NewClass.PlotBackColor = (ColorStorage)this.PlotBackColor.Clone();
            NewClass.RulerBackColor = (ColorStorage)this.RulerBackColor.Clone();
            NewClass.RulerTextColor = (ColorStorage)this.RulerTextColor.Clone();
            NewClass.GridColor = (ColorStorage)this.GridColor.Clone();
            NewClass.ContourColor = (ColorStorage)this.ContourColor.Clone();
            NewClass.AxisColor = (ColorStorage)this.AxisColor.Clone();
            NewClass.FloodColor = (ColorStorage)this.FloodColor.Clone();
            return NewClass;
        }
    }

}
