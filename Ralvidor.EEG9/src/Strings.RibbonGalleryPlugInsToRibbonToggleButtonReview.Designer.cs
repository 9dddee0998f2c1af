namespace Ralvidor.EEG9 {
    using System;
    
    
    public partial class Strings {
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Not selected&gt;.
        /// </summary>
        public static string Ribbon_galleryPlugIns_NotSelected {
            get {
                return ResourceManager.GetString("Ribbon_galleryPlugIns_NotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of available plug-ins.
        /// </summary>
        public static string Ribbon_GalleryPlugIns_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPlugIns_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active plug-in {0}.
        /// </summary>
        public static string Ribbon_GalleryPlugInsSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPlugInsSelected_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active probe {0}.
        /// </summary>
        public static string Ribbon_GalleryProbeListSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryProbeListSelected_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Probe is using&gt;.
        /// </summary>
        public static string Ribbon_GalleryProbes_ProbeNotSelected_Item {
            get {
                return ResourceManager.GetString("Ribbon_GalleryProbes_ProbeNotSelected_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Probes.
        /// </summary>
        public static string Ribbon_GalleryProbes_Text {
            get {
                return ResourceManager.GetString("Ribbon_GalleryProbes_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of probes suitable for use.
        /// </summary>
        public static string Ribbon_GalleryProbes_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryProbes_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A list of allowed amplification factors.
        /// </summary>
        public static string Ribbon_GallerySens_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySens_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sens. (All).
        /// </summary>
        public static string Ribbon_gallerySensAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_gallerySensAll_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sens. (Main).
        /// </summary>
        public static string Ribbon_gallerySensMain_Text {
            get {
                return ResourceManager.GetString("Ribbon_gallerySensMain_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amplification factor for the current signal {0}.
        /// </summary>
        public static string Ribbon_GallerySensSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySensSelected_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        public static string Ribbon_GallerySingleBand_Common {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBand_Common", resourceCulture);
            }
        }
        
        public static string Ribbon_GallerySingleBand_FIROverride {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBand_FIROverride", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string Ribbon_GallerySingleBand_Manual_Text {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBand_Manual_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Whole.
        /// </summary>
        public static string Ribbon_GallerySingleBand_Whole_Text {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBand_Whole_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower frequency of the filter band.
        /// </summary>
        public static string Ribbon_GallerySingleBandFrom_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBandFrom_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower frequency of the filter band is {0}.
        /// </summary>
        public static string Ribbon_GallerySingleBandFromSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBandFromSelected_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From:.
        /// </summary>
        public static string Ribbon_GallerySingleBandPopupFrom_Text {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBandPopupFrom_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To::.
        /// </summary>
        public static string Ribbon_GallerySingleBandPopupTo_Text {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBandPopupTo_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of permissible combinations of lower and upper cut-off frequencies of FFT filter.
        /// </summary>
        public static string Ribbon_GallerySingleBands_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBands_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single band for the current signal {0}.
        /// </summary>
        public static string Ribbon_GallerySingleBandsSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBandsSelected_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper frequency of the filter band.
        /// </summary>
        public static string Ribbon_GallerySingleBandTo_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBandTo_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper frequency of the filter band in {0}.
        /// </summary>
        public static string Ribbon_GallerySingleBandToSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySingleBandToSelected_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Examination speed (mm/sec) depending on the range.
        /// </summary>
        public static string Ribbon_GallerySpd_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySpd_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current examination speed {0} mm/sec.
        /// </summary>
        public static string Ribbon_GallerySpdSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GallerySpdSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Proc_ThresholdScale_ValueName_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_ThresholdScale_ValueName_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Examination speed.
        /// </summary>
        public static string Ribbon_gallerySpeed_TimeFactor_Text {
            get {
                return ResourceManager.GetString("Ribbon_gallerySpeed_TimeFactor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed (TimeSweep).
        /// </summary>
        public static string Ribbon_gallerySpeed_TimeSweep_Text {
            get {
                return ResourceManager.GetString("Ribbon_gallerySpeed_TimeSweep_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeline.
        /// </summary>
        public static string Ribbon_Group_Trends_TimeLine {
            get {
                return ResourceManager.GetString("Ribbon_Group_Trends_TimeLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sounds.
        /// </summary>
        public static string Ribbon_GroupAcoustic_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupAcoustic_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ambulator control.
        /// </summary>
        public static string Ribbon_GroupAmbComplete_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupAmbComplete_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ambulator.
        /// </summary>
        public static string Ribbon_GroupAmbInput_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupAmbInput_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marking artifacts.
        /// </summary>
        public static string Ribbon_GroupArtifactsMark_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupArtifactsMark_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bands.
        /// </summary>
        public static string Ribbon_GroupBands_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupBands_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chunks.
        /// </summary>
        public static string Ribbon_GroupChunks_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupChunks_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communication.
        /// </summary>
        public static string Ribbon_GroupCommunications_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupCommunications_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Components.
        /// </summary>
        public static string Ribbon_GroupComponents_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupComponents_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compute.
        /// </summary>
        public static string Ribbon_GroupCompute_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupCompute_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documentation.
        /// </summary>
        public static string Ribbon_GroupDocForms_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupDocForms_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Epochs.
        /// </summary>
        public static string Ribbon_GroupEpochs_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupEpochs_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ERP.
        /// </summary>
        public static string Ribbon_GroupERP_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupERP_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FIRs.
        /// </summary>
        public static string Ribbon_GroupFIRs_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupFIRs_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formatting.
        /// </summary>
        public static string Ribbon_GroupFormat_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupFormat_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scaling.
        /// </summary>
        public static string Ribbon_GroupFormatScaling_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupFormatScaling_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zooming.
        /// </summary>
        public static string Ribbon_GroupFormatZooming_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupFormatZooming_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constants.
        /// </summary>
        public static string Ribbon_GroupIndModes_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupIndModes_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input.
        /// </summary>
        public static string Ribbon_GroupInput_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupInput_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labels.
        /// </summary>
        public static string Ribbon_GroupLabels_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupLabels_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Markers.
        /// </summary>
        public static string Ribbon_GroupMarkers_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupMarkers_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recognition.
        /// </summary>
        public static string Ribbon_GroupMeasureSet_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupMeasureSet_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Montages.
        /// </summary>
        public static string Ribbon_GroupMontage_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupMontage_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ralvidor-001/002 settings.
        /// </summary>
        public static string Ribbon_GroupPhotic_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupPhotic_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plugins.
        /// </summary>
        public static string Ribbon_GroupPlugIns_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupPlugIns_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Results.
        /// </summary>
        public static string Ribbon_GroupResults_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupResults_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single band.
        /// </summary>
        public static string Ribbon_GroupSingleBand_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupSingleBand_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sleep Stages.
        /// </summary>
        public static string Ribbon_GroupSleepStages_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupSleepStages_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spikes.
        /// </summary>
        public static string Ribbon_GroupSpikes_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupSpikes_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools.
        /// </summary>
        public static string Ribbon_GroupTools_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupTools_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string Ribbon_GroupUnits_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupUnits_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User customization.
        /// </summary>
        public static string Ribbon_GroupUserSettings_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupUserSettings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View modes.
        /// </summary>
        public static string Ribbon_GroupViewMode_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupViewMode_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panels.
        /// </summary>
        public static string Ribbon_GroupViewPanels_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupViewPanels_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows.
        /// </summary>
        public static string Ribbon_GroupViewWindows_Text {
            get {
                return ResourceManager.GetString("Ribbon_GroupViewWindows_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map with artifacts.
        /// </summary>
        public static string Ribbon_ICA_Mode_Excluded {
            get {
                return ResourceManager.GetString("Ribbon_ICA_Mode_Excluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtered map.
        /// </summary>
        public static string Ribbon_ICA_Mode_Filtered {
            get {
                return ResourceManager.GetString("Ribbon_ICA_Mode_Filtered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map without artifacts.
        /// </summary>
        public static string Ribbon_ICA_Mode_Original {
            get {
                return ResourceManager.GetString("Ribbon_ICA_Mode_Original", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forms in which topographic maps of components are displayed.
        /// </summary>
        public static string Ribbon_ICA_Mode_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ICA_Mode_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase the amplification factor (Keyboard: [.] or [&gt;], + [Ctrl] to definitive).
        /// </summary>
        public static string Ribbon_IncSens_Tip {
            get {
                return ResourceManager.GetString("Ribbon_IncSens_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase the rate of examination (Keyboard: [,] or [&lt;], + [Ctrl] to maximum).
        /// </summary>
        public static string Ribbon_IncSpeed_Tip {
            get {
                return ResourceManager.GetString("Ribbon_IncSpeed_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting the number of an displayed chunk.
        /// </summary>
        public static string Ribbon_LabelChunkNumber_Tip {
            get {
                return ResourceManager.GetString("Ribbon_LabelChunkNumber_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change zoom value.
        /// </summary>
        public static string Ribbon_LabelZoomValue_Tip {
            get {
                return ResourceManager.GetString("Ribbon_LabelZoomValue_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the file transfer dialog.
        /// </summary>
        public static string Ribbon_launcherDataTransfer_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherDataTransfer_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the form of changing ERP.
        /// </summary>
        public static string Ribbon_launcherERPCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherERPCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of artifacts.
        /// </summary>
        public static string Ribbon_launcherLibraryArtifactsCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryArtifactsCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the dialog of editing sounds.
        /// </summary>
        public static string Ribbon_launcherLibraryAudioCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryAudioCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of bands.
        /// </summary>
        public static string Ribbon_launcherLibraryBandsCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryBandsCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the form of changing epoch conclusion.
        /// </summary>
        public static string Ribbon_launcherLibraryConclusionCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryConclusionCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of filters.
        /// </summary>
        public static string Ribbon_launcherLibraryFIRCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryFIRCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Flash Dialog.
        /// </summary>
        public static string Ribbon_launcherLibraryFlashCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryFlashCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of amplifiers.
        /// </summary>
        public static string Ribbon_launcherLibraryHardwareCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryHardwareCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of labels.
        /// </summary>
        public static string Ribbon_launcherLibraryLabelsCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryLabelsCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of montages.
        /// </summary>
        public static string Ribbon_launcherLibraryMontageCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryMontageCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of pairs.
        /// </summary>
        public static string Ribbon_launcherLibraryPairsCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryPairsCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the report of changing list of plug-ins.
        /// </summary>
        public static string Ribbon_launcherLibraryPluginsCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherLibraryPluginsCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open the dialog of editing video files.
        /// </summary>
        public static string Ribbon_launcherVideoCustomize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_launcherVideoCustomize_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color scales.
        /// </summary>
        public static string Ribbon_Proc_Appearance_GroupGradientScales {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_GroupGradientScales", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maps.
        /// </summary>
        public static string Ribbon_Proc_Appearance_GroupMap {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_GroupMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plots.
        /// </summary>
        public static string Ribbon_Proc_Appearance_GroupPlots {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_GroupPlots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tables.
        /// </summary>
        public static string Ribbon_Proc_Appearance_GroupTables {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_GroupTables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electrodes.
        /// </summary>
        public static string Ribbon_Proc_Appearance_MapElectrode {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_MapElectrode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displaying the marks of electrodes location on the map.
        /// </summary>
        public static string Ribbon_Proc_Appearance_MapElectrode_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_MapElectrode_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Head contour.
        /// </summary>
        public static string Ribbon_Proc_Appearance_MapHeadCountour {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_MapHeadCountour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displaying a head diagram on a map.
        /// </summary>
        public static string Ribbon_Proc_Appearance_MapHeadCountour_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_MapHeadCountour_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical scale.
        /// </summary>
        public static string Ribbon_Proc_Appearance_MapVerticalScale {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_MapVerticalScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displaying a vertical scale on a map.
        /// </summary>
        public static string Ribbon_Proc_Appearance_MapVerticalScale_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_MapVerticalScale_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By all channels.
        /// </summary>
        public static string Ribbon_Proc_Appearance_NormGlobal_Text {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_NormGlobal_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The factor of map normalization for all channels.
        /// </summary>
        public static string Ribbon_Proc_Appearance_NormGlobal_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_NormGlobal_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Each map.
        /// </summary>
        public static string Ribbon_Proc_Appearance_NormLocal_Text {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_NormLocal_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A factor of each map normalization.
        /// </summary>
        public static string Ribbon_Proc_Appearance_NormLocal_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_NormLocal_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maps normalization.
        /// </summary>
        public static string Ribbon_Proc_Appearance_NormTitle {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_NormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contour.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotContour {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotContour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displaying plot contour.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotContour_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotContour_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Proc_Appearance_PlotFillMode_Bands {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_Bands", resourceCulture);
            }
        }
        
        public static string Ribbon_Proc_Appearance_PlotFillMode_Gradient {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_Gradient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotFillMode_Horizontal {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_Horizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid color.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotFillMode_None {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_None", resourceCulture);
            }
        }
        
        public static string Ribbon_Proc_Appearance_PlotFillMode_Smart {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_Smart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plot shape interpolation.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotFillMode_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Proc_Appearance_PlotFillMode_Title {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotFillMode_Vertical {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotFillMode_Vertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolation.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotInterpolation {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotInterpolation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding interpolation to the plot visualization.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotInterpolation_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotInterpolation_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical scale.
        /// </summary>
        public static string Ribbon_Proc_Appearance_PlotVerticalScale {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_PlotVerticalScale", resourceCulture);
            }
        }
        
        public static string Ribbon_Proc_Appearance_TableAutoSize {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_TableAutoSize", resourceCulture);
            }
        }
        
        public static string Ribbon_Proc_Appearance_TableAverage {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_TableAverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display of table with the stretch for average values of the column.
        /// </summary>
        public static string Ribbon_Proc_Appearance_TableAverage_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_TableAverage_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By minimum and maximum.
        /// </summary>
        public static string Ribbon_Proc_Appearance_TableMinMax {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_TableMinMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display of table with the stretch relative to minimum and maximum value of the column.
        /// </summary>
        public static string Ribbon_Proc_Appearance_TableMinMax_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Proc_Appearance_TableMinMax_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Threshold.
        /// </summary>
        public static string Ribbon_Proc_ThresholdScale_ValueName {
            get {
                return ResourceManager.GetString("Ribbon_Proc_ThresholdScale_ValueName", resourceCulture);
            }
        }
        
        public static string Ribbon_ResponceTime_Label_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ResponceTime_Label_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Examination speed.
        /// </summary>
        public static string Ribbon_SliderZoom_NextButton_Tip {
            get {
                return ResourceManager.GetString("Ribbon_SliderZoom_NextButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying examination time to a clipboard.
        /// </summary>
        public static string Ribbon_ribbonGroupCopy_Text {
            get {
                return ResourceManager.GetString("Ribbon_ribbonGroupCopy_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Examination speed.
        /// </summary>
        public static string Ribbon_SliderZoom_PreviousButton_Tip {
            get {
                return ResourceManager.GetString("Ribbon_SliderZoom_PreviousButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Examination speed, in {0}.
        /// </summary>
        public static string Ribbon_SliderZoom_Thumb_Tip {
            get {
                return ResourceManager.GetString("Ribbon_SliderZoom_Thumb_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic flagging artifacts.
        /// </summary>
        public static string Ribbon_SplitButtonAutomaticMark_Text {
            get {
                return ResourceManager.GetString("Ribbon_SplitButtonAutomaticMark_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change the  display of chunk {0}.
        /// </summary>
        public static string Ribbon_SplitButtonChartModeButton_Tip {
            get {
                return ResourceManager.GetString("Ribbon_SplitButtonChartModeButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change the chunk {0} display mode.
        /// </summary>
        public static string Ribbon_SplitButtonChartModeList_Tip {
            get {
                return ResourceManager.GetString("Ribbon_SplitButtonChartModeList_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional features.
        /// </summary>
        public static string Ribbon_TabPageAddOn_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageAddOn_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ambulator.
        /// </summary>
        public static string Ribbon_TabPageAmbulatoryControl_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageAmbulatoryControl_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static string Ribbon_TabPageComponentsLayout_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageComponentsLayout_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Home.
        /// </summary>
        public static string Ribbon_TabPageMain_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageMain_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maping settings.
        /// </summary>
        public static string Ribbon_TabPageProcessingAppearance_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageProcessingAppearance_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating settings.
        /// </summary>
        public static string Ribbon_TabPageProcessingModes_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageProcessingModes_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video.
        /// </summary>
        public static string Ribbon_TabPageVideo_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageVideo_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display parameters.
        /// </summary>
        public static string Ribbon_TabPageView_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageView_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating parameters.
        /// </summary>
        public static string Ribbon_TabPageWork_Text {
            get {
                return ResourceManager.GetString("Ribbon_TabPageWork_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complete.
        /// </summary>
        public static string Ribbon_ToggleButtonAmbComlpete_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonAmbComlpete_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completion.
        /// </summary>
        public static string Ribbon_ToggleButtonAmbComplete_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonAmbComplete_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor.
        /// </summary>
        public static string Ribbon_ToggleButtonAmbMonitor_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonAmbMonitor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable/disable monitoring of the ambulator activity.
        /// </summary>
        public static string Ribbon_ToggleButtonAmbMonitor_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonAmbMonitor_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amp.
        /// </summary>
        public static string Ribbon_toggleButtonAmplitude_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonAmplitude_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Showing the display of amplitude topography.
        /// </summary>
        public static string Ribbon_toggleButtonAmplitude_Tip {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonAmplitude_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable/disable test Ralvidor-002 with fast waves.
        /// </summary>
        public static string Ribbon_ToggleButtonFastWaves_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonFastWaves_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trials wave test Ralvidor-002.
        /// </summary>
        public static string Ribbon_ToggleButtonFastWaves_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonFastWaves_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extern.
        /// </summary>
        public static string Ribbon_toggleButtonIndModeExtr_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonIndModeExtr_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero.
        /// </summary>
        public static string Ribbon_toggleButtonIndModeZero_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonIndModeZero_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The left marker.
        /// </summary>
        public static string Ribbon_ToggleButtonLeftMarker_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonLeftMarker_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string Ribbon_ToggleButtonManual_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonManual_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amplitude between markers.
        /// </summary>
        public static string Ribbon_toggleButtonMeasureSetAmp {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonMeasureSetAmp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different between markers.
        /// </summary>
        public static string Ribbon_toggleButtonMeasureSetDiff {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonMeasureSetDiff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency of signal.
        /// </summary>
        public static string Ribbon_toggleButtonMeasureSetFreq {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonMeasureSetFreq", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signal level between the left and right markers.
        /// </summary>
        public static string Ribbon_toggleButtonMeasureSetLeftRight {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonMeasureSetLeftRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean between markers.
        /// </summary>
        public static string Ribbon_toggleButtonMeasureSetMean {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonMeasureSetMean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum and maximum between markers.
        /// </summary>
        public static string Ribbon_toggleButtonMeasureSetMinMax {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonMeasureSetMinMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard deviation between markers.
        /// </summary>
        public static string Ribbon_toggleButtonMeasureSetStdDev {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonMeasureSetStdDev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor.
        /// </summary>
        public static string Ribbon_ToggleButtonMonitor_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonMonitor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mouse.
        /// </summary>
        public static string Ribbon_ToggleButtonMouse_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonMouse_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percent.
        /// </summary>
        public static string Ribbon_toggleButtonPercent_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonPercent_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Showing the display of a percentage map.
        /// </summary>
        public static string Ribbon_toggleButtonPercent_Tip {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonPercent_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include reaction for photic.
        /// </summary>
        public static string Ribbon_toggleButtonPhoticStart_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonPhoticStart_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power.
        /// </summary>
        public static string Ribbon_toggleButtonPower_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonPower_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Showing the display of power topography.
        /// </summary>
        public static string Ribbon_toggleButtonPower_Tip {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonPower_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record.
        /// </summary>
        public static string Ribbon_ToggleButtonRecord_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonRecord_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File logging.
        /// </summary>
        public static string Ribbon_ToggleButtonRecordMirroring_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonRecordMirroring_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switching on/off recording the session in file.
        /// </summary>
        public static string Ribbon_ToggleButtonRecordMirroring_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonRecordMirroring_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation.
        /// </summary>
        public static string Ribbon_toggleButtonRelation_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonRelation_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File reading.
        /// </summary>
        public static string Ribbon_ToggleButtonReview_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonReview_Text", resourceCulture);
            }
        }
    }
}
