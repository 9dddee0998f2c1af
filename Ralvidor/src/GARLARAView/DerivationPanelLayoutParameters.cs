using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// This class is a sort of struct that contains all layout parapeters of the derivation panel.
    /// </summary>
    public class DerivationPanelLayoutParameters
    {
        /// <summary>
        /// All areas (regardless the size) are visible.
        /// </summary>
        public bool NamesAreaVisible;

        /// <summary>
        /// All areas (regardless the size) are visible.
        /// </summary>
        public bool RulerAreaVisible;

        /// <summary>
        /// All areas (regardless the size) are visible.
        /// </summary>
        public bool SelectorsAreaVisible;

        /// <summary>
        /// All areas (regardless the size) are visible.
        /// </summary>
        public bool InfoAreaVisible;

        /// <summary>
        /// All areas (regardless the size) are visible.
        /// </summary>
        public bool InfoAreaExtraVisible;

        /// <summary>
        /// All areas (regardless the size) are visible.
        /// </summary>
        public bool ColorAreaVisible;

        /// <summary>
        /// All areas (regardless the size) are visible.
        /// </summary>
        public bool GroupAreaVisible;

        /// <summary>
        /// All signs are visible regardless the size.
        /// </summary>
        public bool SignsVisible;

        /// <summary>
        /// The subtitles are shown always.
        /// </summary>
        public bool SubTitlesVisible;

        /// <summary>
        /// Effective only in the HiMarkCorrectionSelectionModeOn state.
        /// </summary>
        public int ThresholdValue = -1;

        /// <summary>
        /// Tells that the color elements (if any) are visible.
        /// </summary>
        public bool ColorsEnabled;

        /// <summary>
        /// Tells that the overlay mode (if any) is visible.
        /// </summary>
        public bool OverlayModeEnabled;

        /// <summary>
        /// If null, the mode is inactive, othewise it is the active scale.
        /// </summary>
        public GradientScale ActiveScale;

        /// <summary>
        /// If null, the mode is inactive, othewise it is the active scale.
        /// This option is specific for ICA spectrum brain mapping
        /// </summary>
        public GradientScale ActiveICAScale;
    }
}
