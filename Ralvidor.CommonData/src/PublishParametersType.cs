/*
 * Names the kind of publication a parameter set belongs to, stored as an unsigned value. Plain
 * types run from 1 to 23, and Undefined is an alias of None. SLICE_LAYOUT is a separate bit
 * (0x100), and PUBLISH_SLICE_LAYOUT_SINGLE (0x101) is that bit combined with 1, so masking with
 * SLICE_LAYOUT tells slice layouts from the rest.
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a publication goes; types that carry the SLICE_LAYOUT bit publish a slice layout.
    /// </summary>
    public enum PublishParametersType : uint
    {
        None = 0,
        PUBLISH_IMAGE_BMP = 1,
        PUBLISH_IMAGE_JPG = 2,
        PUBLISH_IMAGE_METAFILE = 3,
        PUBLISH_SLIDE_VIEW = 4,
        Undefined = None,
        RTDPrintEquivalent = 5,
        WholeArrange = 6,
        MeasureForm = 7,
        PWRParameters = 8,
        QuickAnalysis = 9,
        EYE = 10,
        BIOFEEDBACK = 11,
        BioReport = 12,
        Processing_Spectral_Chart_Parameters = 13,
        Processing_Spectral_Table_Parameters = 14,
        Processing_Correlation_Chart_Parameters = 15,
        Processing_Correlation_Table_Parameters = 16,
        Processing_Coherence_Chart_Parameters = 17,
        Processing_Coherence_Table_Parameters = 18,
        Processing_Impedance_Chart_Parameters = 19,
        Processing_Impedance_Table_Parameters = 20,
        Processing_Rsr_Chart_Parameters = 21,
        Processing_Rsr_Table_Parameters = 22,
        Processing_Synchronization_Tables = 23,
        SLICE_LAYOUT = 0x100,
        PUBLISH_SLICE_LAYOUT_SINGLE = 0x101,
    }
}
