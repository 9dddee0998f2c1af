namespace Ralvidor.EEG9.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Ralvidor.EEG9.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap AppIconInput_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AppIconInput_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap AppIcon_24
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AppIcon_24", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap AppIcon_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AppIcon_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap AppUpdate_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AppUpdate_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ArtifactAutoMark_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ArtifactAutoMark_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Asymmetry_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Asymmetry_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_ArrowDown
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_ArrowDown", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_ArrowUp
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_ArrowUp", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_Calibrate_32_
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_Calibrate_32_", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_Rest_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_Rest_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_Stop_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_Stop_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_Training_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_Training_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_audio_dis
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_audio_dis", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_audio_over
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_audio_over", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BFB_audio_under
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BFB_audio_under", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BackgroundRalvidor
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BackgroundRalvidor", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Band_Unknown
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Band_Unknown", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Bands_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Bands_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BosScen_Blue_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BosScen_Blue_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap BosScen_Green_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BosScen_Green_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ButtonClose_7
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonClose_7", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ButtonOptions_7
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonOptions_7", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Cal_filewrite
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Cal_filewrite", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Cal_memread
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Cal_memread", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Cal_memwrite
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Cal_memwrite", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CapturePanel_camera1a
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CapturePanel_camera1a", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CapturePanel_camera1a_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CapturePanel_camera1a_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CapturePanel_ir
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CapturePanel_ir", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CapturePanel_ir_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CapturePanel_ir_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CapturePanel_rec
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CapturePanel_rec", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CapturePanel_rec_act
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CapturePanel_rec_act", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CapturePanel_rec_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CapturePanel_rec_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CaseInfo_PatData_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CaseInfo_PatData_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CaseInfo_SessionData_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CaseInfo_SessionData_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ChannelHidden_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChannelHidden_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ChannelsGroupAll_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChannelsGroupAll_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ChannelsHideAll_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChannelsHideAll_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ChannelsShowAll_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChannelsShowAll_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ChannelsShowEEG_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChannelsShowEEG_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ColorSelectFrame_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ColorSelectFrame_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CommandLink_19
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CommandLink_19", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CopyScreenToClipboard_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CopyScreenToClipboard_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CopyToClipboard_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CopyToClipboard_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CopyToClipboard_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CopyToClipboard_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap CopyToConclusion_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CopyToConclusion_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Count
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Count", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Decrease_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Decrease_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap DerModeDc
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DerModeDc", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap DerModeImp
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DerModeImp", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap DerModePulse
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DerModePulse", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap DerivationResetOffset_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DerivationResetOffset_16", resourceCulture))); }
        }

        internal static System.Drawing.Icon EEGStudioInput
        {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("EEGStudioInput", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ERPCalibration_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ERPCalibration_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ERPCalibration_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ERPCalibration_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ERP_EditIP
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ERP_EditIP", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ERP_IpNotChecked
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ERP_IpNotChecked", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_Artefact
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_Artefact", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_Epoch
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_Epoch", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_EpochBegin
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_EpochBegin", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_EpochEnd
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_EpochEnd", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_Error
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_Error", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_ExtEvent
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_ExtEvent", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_Label
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_Label", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_PhonoStim
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_PhonoStim", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_PhotoStim
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_PhotoStim", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_Probe
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_Probe", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_SleepStage
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_SleepStage", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap EventType_Spikes
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("EventType_Spikes", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap FilterHighPass_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FilterHighPass_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap FilterLowPass_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FilterLowPass_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap FilterNotch_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FilterNotch_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap FirGraphAmp_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FirGraphAmp_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap FirGraphImp_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FirGraphImp_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Firmware_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Firmware_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap FormulaDown_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FormulaDown_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap FormulaUp_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FormulaUp_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Gain_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Gain_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap GradientBack_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GradientBack_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap GuardantKey_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GuardantKey_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap HardwareCheckOff_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("HardwareCheckOff_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap HardwareCheckOn_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("HardwareCheckOn_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap HardwareRescan_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("HardwareRescan_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap HardwareSlaveCheckOff_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("HardwareSlaveCheckOff_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap HardwareSlaveCheckOn_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("HardwareSlaveCheckOn_16", resourceCulture))); }
        }

        internal static byte[] Head
        {
            get { return ((byte[])(ResourceManager.GetObject("Head", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap HorSeparator
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("HorSeparator", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap IcaRecalculate_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("IcaRecalculate_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ImpedanceTitle_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ImpedanceTitle_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Impedance_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Impedance_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Increase_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Increase_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap IndexLocalExtremum_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("IndexLocalExtremum_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap IndexZeroCross_16_Bold
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("IndexZeroCross_16_Bold", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap KeyFeatureDisabled
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("KeyFeatureDisabled", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap KeyFeatureEnabled
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("KeyFeatureEnabled", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap KeyFeatureError
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("KeyFeatureError", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemAddFull_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemAddFull_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemAddSeparator_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemAddSeparator_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemAdd_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemAdd_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemCopy_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemCopy_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemDefault_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemDefault_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemDelete_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemDelete_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemDown_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemDown_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemEdit_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemEdit_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemExport_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemExport_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemImport_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemImport_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemModifiedMark_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemModifiedMark_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItemUp_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItemUp_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItem_Auth_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItem_Auth_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItem_DeleteAll_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItem_DeleteAll_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItem_Primary_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItem_Primary_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItem_Secondary_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItem_Secondary_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItem_Settings_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItem_Settings_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap LibraryItem_Shuffle_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LibraryItem_Shuffle_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap License_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("License_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MediaSettings_full_screen
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MediaSettings_full_screen", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MediaSettings_full_screen_exit
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MediaSettings_full_screen_exit", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MediaSettings_pref
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MediaSettings_pref", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MediaSettings_sound
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MediaSettings_sound", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MediaSettings_sound_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MediaSettings_sound_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MediaSettings_soundless
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MediaSettings_soundless", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MediaSettings_soundless_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MediaSettings_soundless_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Media_Primary
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Media_Primary", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Media_Secondary
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Media_Secondary", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ModeGraph_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ModeGraph_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ModeLinks_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ModeLinks_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ModeMap_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ModeMap_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ModeTable_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ModeTable_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Monitor_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Monitor_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Monitor_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Monitor_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MoreMinus_9
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MoreMinus_9", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MorePlus_9
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MorePlus_9", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MoveByDelta_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MoveByDelta_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MoveByPage_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MoveByPage_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap MoveBySecond_1s_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MoveBySecond_1s_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap NavigatorTimer_Auto_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NavigatorTimer_Auto_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap NavigatorTimer_Manual_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NavigatorTimer_Manual_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap NavigatorTimer_Reset_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NavigatorTimer_Reset_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap NavigatorTimer_Start_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NavigatorTimer_Start_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap NavigatorTimer_Stop_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NavigatorTimer_Stop_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OffsetSlider_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OffsetSlider_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OpenFile_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OpenFile_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageAmpMapping_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageAmpMapping_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageBioProtocols_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageBioProtocols_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageCommutations
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageCommutations", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageConclusions_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageConclusions_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageCorrelation_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageCorrelation_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageEquipment_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageEquipment_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageFIRs_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageFIRs_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageFlashStim_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageFlashStim_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageIndices_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageIndices_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageInputParams_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageInputParams_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageLicenceKey_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageLicenceKey_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageMontageLibrary_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageMontageLibrary_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageOccurrences_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageOccurrences_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPagePairs_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPagePairs_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPagePlugins_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPagePlugins_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPagePrint_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPagePrint_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageSpectrum_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageSpectrum_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap OptionsPageVideo_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OptionsPageVideo_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Options_24
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Options_24", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Options_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Options_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PTZControl_zoom_minus
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PTZControl_zoom_minus", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PTZControl_zoom_minus_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PTZControl_zoom_minus_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PTZControl_zoom_plus
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PTZControl_zoom_plus", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PTZControl_zoom_plus_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PTZControl_zoom_plus_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PatientDatabase_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PatientDatabase_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Percent_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Percent_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PhotoProtocol00_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PhotoProtocol00_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlayList_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlayList_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_frame_next
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_frame_next", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_frame_next_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_frame_next_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_frame_prev
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_frame_prev", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_frame_prev_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_frame_prev_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_pause
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_pause", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_run
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_run", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_run_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_run_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_speed_left
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_speed_left", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_speed_left_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_speed_left_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_speed_right
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_speed_right", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlaybackPanel_speed_right_unav
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlaybackPanel_speed_right_unav", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PlugInProcess_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PlugInProcess_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap PrintScreen_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PrintScreen_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcCoherence_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcCoherence_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcCorrelation_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcCorrelation_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcIndice_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcIndice_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcMapping_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcMapping_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcMeasure_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcMeasure_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcSpectrum_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcSpectrum_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcTrends_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcTrends_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ProcessingWizard_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ProcessingWizard_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Protocol_Bluetooth_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Protocol_Bluetooth_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Protocol_Bridge_BGX_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Protocol_Bridge_BGX_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Protocol_Bridge_Bt122_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Protocol_Bridge_Bt122_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Protocol_Bridge_FTDI_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Protocol_Bridge_FTDI_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Protocol_Simulator_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Protocol_Simulator_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Protocol_TCPIP_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Protocol_TCPIP_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Protocol_USB_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Protocol_USB_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap RalvidorLogo
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RalvidorLogo", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap RatioMap_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RatioMap_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Recalculate_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Recalculate_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Recalculate_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Recalculate_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Record_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Record_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Record_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Record_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Ref_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Ref_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Ref_Invalid_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Ref_Invalid_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ResXResourceReader
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ResXResourceReader", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ResXResourceWriter
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ResXResourceWriter", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap SDCardBase_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SDCardBase_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap SDCardRecording_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SDCardRecording_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap SDCardUnknown_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SDCardUnknown_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap SamplingFreq_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SamplingFreq_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ScaleSetDefault_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ScaleSetDefault_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Scenario01_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Scenario01_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ScenarioPause_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ScenarioPause_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ScenarioStart_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ScenarioStart_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ScenarioStop_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ScenarioStop_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sens_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sens_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap SignAttention_12
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SignAttention_12", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap SignRecord_12
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SignRecord_12", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Error
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Error", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Fail
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Fail", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_ImpRestricted
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_ImpRestricted", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Info
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Info", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_InputDefault
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_InputDefault", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Locked
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Locked", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_NoPower
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_NoPower", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_NotDetected
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_NotDetected", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Ok
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Ok", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Pending
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Pending", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Problems
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Problems", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Sign_Warning
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Sign_Warning", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Spectrum_Amplitude_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Spectrum_Amplitude_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Spectrum_Power_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Spectrum_Power_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Spectrum_SQRAmplitude_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Spectrum_SQRAmplitude_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Speed_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Speed_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap StimCommonPause_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("StimCommonPause_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap StimCommonStart_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("StimCommonStart_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap StimCommonStop_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("StimCommonStop_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Stop_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Stop_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Stop_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Stop_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TableHeaderActive_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TableHeaderActive_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TableHeaderColor_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TableHeaderColor_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TableHeaderElectrodeRole_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TableHeaderElectrodeRole_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TableHeaderPassive_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TableHeaderPassive_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TableHeader_Group_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TableHeader_Group_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TimerManual_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TimerManual_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ToolManual_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ToolManual_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ToolMouse_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ToolMouse_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ToolZoom_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ToolZoom_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Tools
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Tools", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TopoHead_300
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TopoHead_300", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Transparent1x1
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Transparent1x1", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Transparent_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Transparent_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Transparent_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Transparent_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TreeCollapsed_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TreeCollapsed_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TreeExpanded_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TreeExpanded_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Trend_Recalc_16_png
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Trend_Recalc_16_png", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap UnhandledException_32
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("UnhandledException_32", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoCameraIcon
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoCameraIcon", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoCameraIconOff
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoCameraIconOff", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoPlayback16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoPlayback16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoScrollLeft
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoScrollLeft", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoStepBackward_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoStepBackward_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoStepForward_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoStepForward_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VidoeScrollRight
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VidoeScrollRight", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Wifi_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Wifi_16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap eye_16
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("eye_16", resourceCulture))); }
        }
    }
}
