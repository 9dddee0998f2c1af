/*
 * Holds the table view's display switches for description, maximum, minimum and average, stored as
 * integer XML attributes that all start at 1. SetDefaults picks which switch to clear from the
 * ProcType held by the base class, so that value must be set first, for example through the
 * two-argument constructor. SetDefaults only ever clears a switch and never sets one back to 1.
 */
namespace Ralvidor.Parameters
{
    using Ralvidor.CommonData;
    using System.Xml.Serialization;

    [XmlType("AppearTables")]
    public class AppearanceParametersTables : AppearanceParametersBase
    {
        [XmlAttribute(AttributeName="Show_Description")]
        public int ShowDescription = 1;
        [XmlAttribute(AttributeName="Show_Max")]
        public int HighlightMaximum = 1;
        [XmlAttribute(AttributeName="Show_Min")]
        public int HighlightMinimum = 1;
        [XmlAttribute(AttributeName="Show_Average")]
        public int ShowAverage = 1;

        public AppearanceParametersTables()
        {
        }

        public AppearanceParametersTables(ProcessingType ProcType, GlobalProcessingViewMode ViewMode) : base(ProcType, ViewMode)
        {
        }

        public override object Clone()
        {
            return (AppearanceParametersTables) base.Clone();
        }

        public override void SetDefaults()
        {
            // Spectrum, Indices, Coherence and Correlation clear ShowAverage. Measurement clears
            // ShowDescription. InstantMeasuresMaps, and any type not listed here, leave all four
            // switches unchanged.
            switch (base.ProcType)
            {
                case ProcessingType.Spectrum:
                    this.ShowAverage = 0;
                    break;

                case ProcessingType.Indices:
                    this.ShowAverage = 0;
                    break;

                case ProcessingType.Measurement:
                    this.ShowDescription = 0;
                    break;

                case ProcessingType.Coherence:
                    this.ShowAverage = 0;
                    break;

                case ProcessingType.Correlation:
                    this.ShowAverage = 0;
                    break;

                case ProcessingType.InstantMeasuresMaps:
                    break;
            }
        }

        public override void Validate()
        {
        }
    }
}
