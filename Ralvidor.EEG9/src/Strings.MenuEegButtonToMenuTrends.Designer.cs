namespace Ralvidor.EEG9 {
    public partial class Strings {

        public static string Menu_EegButton_ArtSwitch {
            get {
                return ResourceManager.GetString("Menu_EegButton_ArtSwitch", resourceCulture);
            }
        }

        public static string Menu_EegButton_ConvertTolabel {
            get {
                return ResourceManager.GetString("Menu_EegButton_ConvertTolabel", resourceCulture);
            }
        }

        public static string Menu_EegButton_ConvertTolabel_Customize {
            get {
                return ResourceManager.GetString("Menu_EegButton_ConvertTolabel_Customize", resourceCulture);
            }
        }

        public static string Menu_EegButton_ConvertTolabel_NoLabels {
            get {
                return ResourceManager.GetString("Menu_EegButton_ConvertTolabel_NoLabels", resourceCulture);
            }
        }

        public static string Menu_EegButton_ConvertTolabel_Title {
            get {
                return ResourceManager.GetString("Menu_EegButton_ConvertTolabel_Title", resourceCulture);
            }
        }

        public static string Menu_EegButton_CreateLabel {
            get {
                return ResourceManager.GetString("Menu_EegButton_CreateLabel", resourceCulture);
            }
        }

        public static string Menu_EegButton_CreateRPeak {
            get {
                return ResourceManager.GetString("Menu_EegButton_CreateRPeak", resourceCulture);
            }
        }

        public static string Menu_EegButton_CreateSpike {
            get {
                return ResourceManager.GetString("Menu_EegButton_CreateSpike", resourceCulture);
            }
        }

        public static string Menu_EegButton_MarkAsArtifact {
            get {
                return ResourceManager.GetString("Menu_EegButton_MarkAsArtifact", resourceCulture);
            }
        }

        public static string Menu_EegButton_MarkAsEpoch {
            get {
                return ResourceManager.GetString("Menu_EegButton_MarkAsEpoch", resourceCulture);
            }
        }

        public static string Menu_EegButton_MarkersOff {
            get {
                return ResourceManager.GetString("Menu_EegButton_MarkersOff", resourceCulture);
            }
        }

        public static string Menu_EegButton_Remove {
            get {
                return ResourceManager.GetString("Menu_EegButton_Remove", resourceCulture);
            }
        }

        public static string Menu_EegButton_RemoveMark {
            get {
                return ResourceManager.GetString("Menu_EegButton_RemoveMark", resourceCulture);
            }
        }

        public static string Menu_EegButton_Rename {
            get {
                return ResourceManager.GetString("Menu_EegButton_Rename", resourceCulture);
            }
        }

        public static string Menu_EegButton_Select {
            get {
                return ResourceManager.GetString("Menu_EegButton_Select", resourceCulture);
            }
        }

        public static string Menu_EegButton_Split {
            get {
                return ResourceManager.GetString("Menu_EegButton_Split", resourceCulture);
            }
        }

        public static string Menu_EegButton_TelescopeMode {
            get {
                return ResourceManager.GetString("Menu_EegButton_TelescopeMode", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Artifact {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Artifact", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Components {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Components", resourceCulture);
            }
        }

        public static string Menu_EegTitle_EEG {
            get {
                return ResourceManager.GetString("Menu_EegTitle_EEG", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Epoch {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Epoch", resourceCulture);
            }
        }

        public static string Menu_EegTitle_ErpStim {
            get {
                return ResourceManager.GetString("Menu_EegTitle_ErpStim", resourceCulture);
            }
        }

        public static string Menu_EegTitle_ErpTrial {
            get {
                return ResourceManager.GetString("Menu_EegTitle_ErpTrial", resourceCulture);
            }
        }

        public static string Menu_EegTitle_ExtEvent {
            get {
                return ResourceManager.GetString("Menu_EegTitle_ExtEvent", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Label {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Label", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Markers {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Markers", resourceCulture);
            }
        }

        public static string Menu_EegTitle_MediaSegment {
            get {
                return ResourceManager.GetString("Menu_EegTitle_MediaSegment", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Probe {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Probe", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Rpeak {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Rpeak", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Spike {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Spike", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Stim {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Stim", resourceCulture);
            }
        }

        public static string Menu_EegTitle_Unknown {
            get {
                return ResourceManager.GetString("Menu_EegTitle_Unknown", resourceCulture);
            }
        }

        public static string Menu_Grid_Assign {
            get {
                return ResourceManager.GetString("Menu_Grid_Assign", resourceCulture);
            }
        }

        public static string Menu_Grid_AssignDefault {
            get {
                return ResourceManager.GetString("Menu_Grid_AssignDefault", resourceCulture);
            }
        }

        public static string Menu_Grid_AssignDefaultX {
            get {
                return ResourceManager.GetString("Menu_Grid_AssignDefaultX", resourceCulture);
            }
        }

        public static string Menu_Grid_AssignStraightX {
            get {
                return ResourceManager.GetString("Menu_Grid_AssignStraightX", resourceCulture);
            }
        }

        public static string Menu_Grid_Color {
            get {
                return ResourceManager.GetString("Menu_Grid_Color", resourceCulture);
            }
        }

        public static string Menu_Grid_Delete {
            get {
                return ResourceManager.GetString("Menu_Grid_Delete", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_Add {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_Add", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_AddFromDepository {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_AddFromDepository", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_AddTo {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_AddTo", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_Cat_Electrode {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_Cat_Electrode", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_Cat_Standard {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_Cat_Standard", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_SetElectrodeGroup {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_SetElectrodeGroup", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_SetIndividualGroup {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_SetIndividualGroup", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_SetMasterGroup {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_SetMasterGroup", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_SetStandardGroup {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_SetStandardGroup", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_Settings {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_Settings", resourceCulture);
            }
        }

        public static string Menu_Grid_Groups_Unmark {
            get {
                return ResourceManager.GetString("Menu_Grid_Groups_Unmark", resourceCulture);
            }
        }

        public static string Menu_Grid_ReferentDefault {
            get {
                return ResourceManager.GetString("Menu_Grid_ReferentDefault", resourceCulture);
            }
        }

        public static string Menu_Grid_Referents {
            get {
                return ResourceManager.GetString("Menu_Grid_Referents", resourceCulture);
            }
        }

        public static string Menu_Grid_ReferentTo {
            get {
                return ResourceManager.GetString("Menu_Grid_ReferentTo", resourceCulture);
            }
        }

        public static string Menu_Grid_Select {
            get {
                return ResourceManager.GetString("Menu_Grid_Select", resourceCulture);
            }
        }

        public static string Menu_Grid_Select_All {
            get {
                return ResourceManager.GetString("Menu_Grid_Select_All", resourceCulture);
            }
        }

        public static string Menu_Grid_Select_EEG {
            get {
                return ResourceManager.GetString("Menu_Grid_Select_EEG", resourceCulture);
            }
        }

        public static string Menu_Grid_Select_Left {
            get {
                return ResourceManager.GetString("Menu_Grid_Select_Left", resourceCulture);
            }
        }

        public static string Menu_Grid_Select_None {
            get {
                return ResourceManager.GetString("Menu_Grid_Select_None", resourceCulture);
            }
        }

        public static string Menu_Grid_Select_Right {
            get {
                return ResourceManager.GetString("Menu_Grid_Select_Right", resourceCulture);
            }
        }

        public static string Menu_Grid_Select_X {
            get {
                return ResourceManager.GetString("Menu_Grid_Select_X", resourceCulture);
            }
        }

        public static string Menu_Grid_Using {
            get {
                return ResourceManager.GetString("Menu_Grid_Using", resourceCulture);
            }
        }

        public static string Menu_Grid_Using_All {
            get {
                return ResourceManager.GetString("Menu_Grid_Using_All", resourceCulture);
            }
        }

        public static string Menu_Grid_Using_None {
            get {
                return ResourceManager.GetString("Menu_Grid_Using_None", resourceCulture);
            }
        }

        public static string Menu_Main_ButtomImport_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtomImport_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonCaseInformation_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonCaseInformation_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonCloseDocument_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonCloseDocument_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonCreateCopy_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonCreateCopy_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonCreateDocument_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonCreateDocument_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonExport_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonExport_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonFeedback_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonFeedback_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonLicense_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonLicense_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonOpenDatabase_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonOpenDatabase_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonOpenDocument_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonOpenDocument_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonOpenFileStorage_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonOpenFileStorage_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonPrint_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonPrint_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonRefuseChanges_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonRefuseChanges_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ButtonUpdate_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ButtonUpdate_Text", resourceCulture);
            }
        }

        public static string Menu_Main_buttonUpdateIsAvailable_Text {
            get {
                return ResourceManager.GetString("Menu_Main_buttonUpdateIsAvailable_Text", resourceCulture);
            }
        }

        public static string Menu_Main_ExitButton_Text {
            get {
                return ResourceManager.GetString("Menu_Main_ExitButton_Text", resourceCulture);
            }
        }

        public static string Menu_Main_OptionsButton_Text {
            get {
                return ResourceManager.GetString("Menu_Main_OptionsButton_Text", resourceCulture);
            }
        }

        public static string Menu_Main_RecentDocuments_Caption {
            get {
                return ResourceManager.GetString("Menu_Main_RecentDocuments_Caption", resourceCulture);
            }
        }

        public static string Menu_Presenter_FullScreen {
            get {
                return ResourceManager.GetString("Menu_Presenter_FullScreen", resourceCulture);
            }
        }

        public static string Menu_Presenter_Restart {
            get {
                return ResourceManager.GetString("Menu_Presenter_Restart", resourceCulture);
            }
        }

        public static string Menu_Presenter_ScenarioSettings {
            get {
                return ResourceManager.GetString("Menu_Presenter_ScenarioSettings", resourceCulture);
            }
        }

        public static string Menu_Presenter_Settings {
            get {
                return ResourceManager.GetString("Menu_Presenter_Settings", resourceCulture);
            }
        }

        public static string Menu_ScrollButtonReviewReload_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollButtonReviewReload_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollFastScroll {
            get {
                return ResourceManager.GetString("Menu_ScrollFastScroll", resourceCulture);
            }
        }

        public static string Menu_ScrollLeft_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollLeft_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMaxScroll {
            get {
                return ResourceManager.GetString("Menu_ScrollMaxScroll", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByArtifacts {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByArtifacts", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByDelta {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByDelta", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByEpochs {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByEpochs", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByExtEvents_ {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByExtEvents_", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByOccurrences {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByOccurrences", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByProbes {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByProbes", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByScreens {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByScreens", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveBySeconds {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveBySeconds", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveBySpikes {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveBySpikes", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByStimLabels {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByStimLabels", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByUserEvents {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByUserEvents", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveByUserLabels {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveByUserLabels", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveMode_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveMode_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextArtifact_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextArtifact_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextDelta_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextDelta_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextEpoch_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextEpoch_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextExtEvent_Tip_ {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextExtEvent_Tip_", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextPage_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextPage_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextProbe_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextProbe_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextSecond_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextSecond_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextSpike_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextSpike_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextStimLabel_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextStimLabel_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextUserEvent_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextUserEvent_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveNextUserLabel_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveNextUserLabel_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevArtifact_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevArtifact_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevDelta_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevDelta_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevEpoch_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevEpoch_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevExtEvent_Tip_ {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevExtEvent_Tip_", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevPage_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevPage_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevProbe_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevProbe_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevSecond_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevSecond_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevSpike_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevSpike_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevStimLabel_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevStimLabel_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevUserEvent_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevUserEvent_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMovePrevUserLabel_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMovePrevUserLabel_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollMoveSelect_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollMoveSelect_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollRight_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollRight_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollSeparatorMoveByTitle {
            get {
                return ResourceManager.GetString("Menu_ScrollSeparatorMoveByTitle", resourceCulture);
            }
        }

        public static string Menu_ScrollSeparatorScrollModeTitle {
            get {
                return ResourceManager.GetString("Menu_ScrollSeparatorScrollModeTitle", resourceCulture);
            }
        }

        public static string Menu_ScrollTimeLeft_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollTimeLeft_Tip", resourceCulture);
            }
        }

        public static string Menu_ScrollTimeRight_Tip {
            get {
                return ResourceManager.GetString("Menu_ScrollTimeRight_Tip", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemAutoHide_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemAutoHide_Text", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemCloseAllButThis_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemCloseAllButThis_Text", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemDockable_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemDockable_Text", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemFloating_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemFloating_Text", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemGroupWithEEG_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemGroupWithEEG_Text", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemNewHorzGroup_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemNewHorzGroup_Text", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemNewVertGroup_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemNewVertGroup_Text", resourceCulture);
            }
        }

        public static string Menu_StripTabs_ToolStripMenuItemTabbed_Text {
            get {
                return ResourceManager.GetString("Menu_StripTabs_ToolStripMenuItemTabbed_Text", resourceCulture);
            }
        }

        public static string Menu_Telescope_StretchDown {
            get {
                return ResourceManager.GetString("Menu_Telescope_StretchDown", resourceCulture);
            }
        }

        public static string Menu_Telescope_StretchUp {
            get {
                return ResourceManager.GetString("Menu_Telescope_StretchUp", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_10hour {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_10hour", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_10min {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_10min", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_10sec {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_10sec", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_1hour {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_1hour", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_1min {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_1min", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_2hour {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_2hour", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_30min {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_30min", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_30sec {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_30sec", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_5hour {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_5hour", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_AbsoluteTime {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_AbsoluteTime", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_All {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_All", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_Custom {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_Custom", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_None {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_None", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_TimePerCM {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_TimePerCM", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_TimePerScreen {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_TimePerScreen", resourceCulture);
            }
        }

        public static string Menu_Timeline_Mode_Xsec {
            get {
                return ResourceManager.GetString("Menu_Timeline_Mode_Xsec", resourceCulture);
            }
        }

        public static string Menu_Trends_button_Clone {
            get {
                return ResourceManager.GetString("Menu_Trends_button_Clone", resourceCulture);
            }
        }

        public static string Menu_Trends_button_ExportDataToFile {
            get {
                return ResourceManager.GetString("Menu_Trends_button_ExportDataToFile", resourceCulture);
            }
        }

        public static string Menu_Trends_button_MoveDown {
            get {
                return ResourceManager.GetString("Menu_Trends_button_MoveDown", resourceCulture);
            }
        }

        public static string Menu_Trends_button_MoveUp {
            get {
                return ResourceManager.GetString("Menu_Trends_button_MoveUp", resourceCulture);
            }
        }

        public static string Menu_Trends_button_Recalculate {
            get {
                return ResourceManager.GetString("Menu_Trends_button_Recalculate", resourceCulture);
            }
        }

        public static string Menu_Trends_button_Recalculate_Input_Tip {
            get {
                return ResourceManager.GetString("Menu_Trends_button_Recalculate_Input_Tip", resourceCulture);
            }
        }

        public static string Menu_Trends_button_Recalculate_View_Tip {
            get {
                return ResourceManager.GetString("Menu_Trends_button_Recalculate_View_Tip", resourceCulture);
            }
        }

        public static string Menu_Trends_button_RecalculateAll {
            get {
                return ResourceManager.GetString("Menu_Trends_button_RecalculateAll", resourceCulture);
            }
        }

        public static string Menu_Trends_button_Remove {
            get {
                return ResourceManager.GetString("Menu_Trends_button_Remove", resourceCulture);
            }
        }

        public static string Menu_Trends_button_RemoveOthers {
            get {
                return ResourceManager.GetString("Menu_Trends_button_RemoveOthers", resourceCulture);
            }
        }

        public static string Menu_Trends_button_ResetScale {
            get {
                return ResourceManager.GetString("Menu_Trends_button_ResetScale", resourceCulture);
            }
        }

        public static string Menu_Trends_button_TrendsOn {
            get {
                return ResourceManager.GetString("Menu_Trends_button_TrendsOn", resourceCulture);
            }
        }

        public static string Menu_Trends_button_TrendsTimeLine {
            get {
                return ResourceManager.GetString("Menu_Trends_button_TrendsTimeLine", resourceCulture);
            }
        }

        public static string Menu_Trends_Channel_BaseView {
            get {
                return ResourceManager.GetString("Menu_Trends_Channel_BaseView", resourceCulture);
            }
        }

        public static string Menu_Trends_Channel_Input {
            get {
                return ResourceManager.GetString("Menu_Trends_Channel_Input", resourceCulture);
            }
        }

        public static string Menu_Trends_Channel_Matrix {
            get {
                return ResourceManager.GetString("Menu_Trends_Channel_Matrix", resourceCulture);
            }
        }

        public static string Menu_Trends_Channel_View {
            get {
                return ResourceManager.GetString("Menu_Trends_Channel_View", resourceCulture);
            }
        }

        public static string Menu_Trends_Dlg_ExportDataToFile_Title {
            get {
                return ResourceManager.GetString("Menu_Trends_Dlg_ExportDataToFile_Title", resourceCulture);
            }
        }

        public static string Menu_Trends_Export {
            get {
                return ResourceManager.GetString("Menu_Trends_Export", resourceCulture);
            }
        }

        public static string Menu_Trends_separatorCommon_Title {
            get {
                return ResourceManager.GetString("Menu_Trends_separatorCommon_Title", resourceCulture);
            }
        }

        public static string Menu_Trends_separatorGlobal_Title {
            get {
                return ResourceManager.GetString("Menu_Trends_separatorGlobal_Title", resourceCulture);
            }
        }

        public static string Menu_Trends_separatorPanels {
            get {
                return ResourceManager.GetString("Menu_Trends_separatorPanels", resourceCulture);
            }
        }

        public static string Menu_Trends_separatorParameters_Title {
            get {
                return ResourceManager.GetString("Menu_Trends_separatorParameters_Title", resourceCulture);
            }
        }

        public static string Menu_Trends_separatorTimeLime_Title {
            get {
                return ResourceManager.GetString("Menu_Trends_separatorTimeLime_Title", resourceCulture);
            }
        }

        public static string Menu_Trends_separatorTrend_Title {
            get {
                return ResourceManager.GetString("Menu_Trends_separatorTrend_Title", resourceCulture);
            }
        }

        public static string Menu_Trends_TimeLinePanel {
            get {
                return ResourceManager.GetString("Menu_Trends_TimeLinePanel", resourceCulture);
            }
        }
    }
}
