/*
 * Holds commutation profile names as string constants, each a lowercase key such as "smarttouch32"
 * or "smart64_x_d". Constants whose names end in _Dual have values ending in "_d", and the _X_
 * variants end in "_x_d". Code that names a profile can use these members instead of literals.
 * Because they are const, their values are compiled into each caller, so a changed value reaches a
 * caller only after that caller is rebuilt.
 */
namespace Ralvidor.ObsaNor
{
    public static class CommutationCommon
    {
        public const string CommProfileSmartMCSCAP = "smartbci_mcscap";
        public const string CommProfileSmartElectroCap = "smartbci_electrocap";
        public const string CommProfileSmartTouch16 = "smarttouch16";
        public const string CommProfileSmartTouch24 = "smarttouch24";
        public const string CommProfileSmartTouch32 = "smarttouch32";
        public const string CommProfileSmartTouch64 = "smarttouch64";
        public const string CommProfileBFB2 = "smartbfb2";
        public const string CommProfileBFB6 = "smartbfb6";
        public const string CommProfileBFB8 = "smartbfb8";
        public const string CommProfileBFB_Dual = "bfb_d";
        public const string CommProfileSmart6_Dual = "smart6_d";
        public const string CommProfileSmart24_Dual = "smart24_d";
        public const string CommProfileSmart32_Dual = "smart32_d";
        public const string CommProfileSmart64_Dual = "smart64_d";
        public const string CommProfileSmart6_X_Dual = "smart6_x_d";
        public const string CommProfileSmart24_X_Dual = "smart24_x_d";
        public const string CommProfileSmart32_X_Dual = "smart32_x_d";
        public const string CommProfileSmart64_X_Dual = "smart64_x_d";
        public const string CommProfileMCSEMG_Dual = "mcsemg_d";
    }
}
