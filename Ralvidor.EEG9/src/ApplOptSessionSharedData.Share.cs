using Ralvidor.CommonData;
using Ralvidor.EEG9.Managers;
using Ralvidor.Parameters;
using System.Collections.Generic;
namespace Ralvidor.EEG9
{
    /// <summary>
    /// This structure is an intermediate that is used while app option session is
    /// performed and before the session is committed (ended) with either accepting
    /// or denial of the experiments made.
    /// </summary>
    /// <remarks>
    /// The content of this structure is composed of cloned copies of the actual parameters of the app.
    /// </remarks>
    internal sealed class ApplOptSessionSharedData
    {
        public HashSet<ShortCutCommand> UserShortcuts { get; set; }
        public Config conf { get; set; }
        public ResourceManager ResMan;
        /// <summary>
        /// SelectorScope.invalid means no complex selector update is pending; ClearAffections
        /// restores it.
        /// </summary>
        public SelectorScope ComplexUpdateSelectorScope;
        public bool RendererAffected;
        /// <summary>
        /// Resets the pending display-update flags, leaving no renderer update and an invalid
        /// selector scope, without touching any settings.
        /// </summary>
        public void ClearAffections()
        { 
            RendererAffected = false; 
            ComplexUpdateSelectorScope = SelectorScope.invalid; 
        }
        public AudioStimProgLibrary AudioStimLib { get; set; }
        public ConclusionTemplateLibrary ConclusionTemplateLib { get; set; }
        public PlugInDescriptionLibrary PlugInLib { get; set; }
        public BandSetLibrary BandSetLib { get; set; }
        public FirSpecificationLibrary FirsLib { get; set; }
        public OccurrenceTemplateLibrary OccurrenceTemplateLib { get; set; }
        public FlashStimProgLibrary FlashStimLib { get; set; }
        public MontageLibrary MontageLib { get; set; }
        public CommutationProfileLibrary CommutationsLib { get; set; }
        public PairSetLibrary PairSetLib { get; set; }

        public bool AutoDeviceSelection { get; set; }

        public bool ManufacturersPopulated;

        /// <summary>
        /// Copies each member from src by plain assignment, so for reference types both instances
        /// then share the same objects rather than separate copies. RendererAffected,
        /// ComplexUpdateSelectorScope, ManufacturersPopulated and State are not copied and keep
        /// this instance's values.
        /// </summary>
        public void FillFrom(ApplOptSessionSharedData src)
        {
            conf = src.conf;
            ResMan = src.ResMan;
            BandSetLib = src.BandSetLib;
            PlugInLib = src.PlugInLib;
            ConclusionTemplateLib = src.ConclusionTemplateLib;
            FirsLib = src.FirsLib;
            OccurrenceTemplateLib = src.OccurrenceTemplateLib;
            FlashStimLib = src.FlashStimLib;
            MontageLib = src.MontageLib;
            CommutationsLib = src.CommutationsLib;
            AudioStimLib = src.AudioStimLib;

            PairSetLib = src.PairSetLib;
            CommutationsLib = src.CommutationsLib;
            UserShortcuts = src.UserShortcuts;
            AutoDeviceSelection = src.AutoDeviceSelection;
        }

        /// <summary>
        /// Every new instance starts in the Working state.
        /// </summary>
        public AppOptionsState State = AppOptionsState.Working;
    }
}
