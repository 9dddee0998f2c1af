/*
 * Lists restricted features, each with an explicit number from 0 to 11, so reordering the members
 * keeps their values.
 */
namespace Ralvidor.EEG9.Protection
{
    internal enum RestrictedFeatures : uint
    {
        RALVIDOR_USING = 0,
        ADVANCED_IMPORT = 1,
        BRAIN_MASTER_USING = 2,
        MKS_USING = 3,
        MATLAB_EXPORT = 4,
        WINEEG_EXPORT = 5,
        ERP = 6,
        VIDEO = 7,
        TRENDS = 8,
        BFB = 9,
        CFM = 10,
        FARMED = 11
    }
}
