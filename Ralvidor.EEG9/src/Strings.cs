/*
 * Exposes display text for the biofeedback settings dialog, the scenario editor, the presentation
 * window and the protocol dialog as 154 static read-only string properties. Each getter passes a
 * key and resourceCulture to ResourceManager.GetString and returns that result unchanged. The
 * getters share no state beyond those two members, keep no cache and need no call order, so every
 * read repeats the lookup. The properties are arranged in the order of their keys compared without
 * regard to case.
 */
namespace Ralvidor.EEG9
{
public partial class Strings {
    /// <summary>
    /// The getter passes the literal "Biofeedback_SettingsDlg_buttonRestSettings_Text" and the
    /// current resourceCulture value to ResourceManager.GetString on each read. Because nothing is
    /// stored here, a change to resourceCulture made between two reads shows up in the second read.
    /// </summary>
    public static string Biofeedback_SettingsDlg_buttonRestSettings_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonRestSettings_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_buttonRestSettings_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonRestSettings_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_buttonSelectFile_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonSelectFile_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_buttonSelectFile_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonSelectFile_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_buttonUpdate { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonUpdate", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_buttonUpdateDisplays_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonUpdateDisplays_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_buttonUpdateSounds_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonUpdateSounds_Tip", resourceCulture); } }
    
    /// <summary>
    /// Only a _Tip key exists for this check box in this class. Text and Tip keys are not always
    /// paired, so code reading a _Text variant must use a property that is actually declared.
    /// </summary>
    public static string Biofeedback_SettingsDlg_checkBoxUseRestForCalibration_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_checkBoxUseRestForCalibration_Tip", resourceCulture); } }
    
    /// <summary>
    /// The sort ignores case, so checkButtonMute follows checkBoxUseRestForCalibration. At the
    /// seventh character, 'u' after "checkB" comes after 'o'. CustomListAdd then follows because
    /// "cu" sorts after "ch".
    /// </summary>
    public static string Biofeedback_SettingsDlg_checkButtonMute_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_checkButtonMute_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_checkButtonMute_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_checkButtonMute_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_CustomListAdd { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_CustomListAdd", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DefaultFileName { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DefaultFileName", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DifficultyFactor_Dec_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DifficultyFactor_Dec_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DifficultyFactor_Inc_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DifficultyFactor_Inc_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DifficultyFactor_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DifficultyFactor_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DifficultyMax { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DifficultyMax", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DifficultyMin { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DifficultyMin", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionFactor_Dec_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionFactor_Dec_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionFactor_Inc_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionFactor_Inc_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionFactor_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionFactor_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionFactor_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionFactor_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Fade { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Fade", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Noise { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Noise", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_None { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_None", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Pixel { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Pixel", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Puzzle { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Puzzle", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Sine { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Sine", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_DistortionType_Wave { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_DistortionType_Wave", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_FactorMax { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_FactorMax", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_FactorMin { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_FactorMin", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_FaderDisabled { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_FaderDisabled", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_galleryAudioBackgroundMode_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_galleryAudioBackgroundMode_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_galleryAudioRestMode_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_galleryAudioRestMode_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_galleryAudioTrainMode_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_galleryAudioTrainMode_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_galleryDisplays_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_galleryDisplays_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_galleryPictureBackgroundMode_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_galleryPictureBackgroundMode_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_gallerySounds_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_gallerySounds_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_galleryVideoMode_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_galleryVideoMode_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_labelDifficulty { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_labelDifficulty", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_labelDisplayName { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_labelDisplayName", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_labelSoundName { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_labelSoundName", resourceCulture); } }
    
    /// <summary>
    /// The PictureFile_ keys come before PictureOff and PictureOfGame. Comparing "PictureF" with
    /// "PictureO" puts 'f' before 'o'. PictureOff then precedes PictureOfGame because "PictureOff"
    /// and "PictureOfG" differ first at 'f' versus 'g'.
    /// </summary>
    public static string Biofeedback_SettingsDlg_PictureFile_Black { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_PictureFile_Black", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_PictureFile_Custom { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_PictureFile_Custom", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_PictureFile_White { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_PictureFile_White", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_PictureOff { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_PictureOff", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_PictureOfGame { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_PictureOfGame", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_PictureOpen_Title { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_PictureOpen_Title", resourceCulture); } }
    
    /// <summary>
    /// The separator keys sort alphabetically by their suffix: DisplaySection, GameParameters,
    /// PictureParameters, SoundParameters, SoundsSection and VideoParameters. SoundParameters
    /// precedes SoundsSection because 'p' sorts before 's' after the shared "Sound".
    /// </summary>
    public static string Biofeedback_SettingsDlg_separatorDisplaySection { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_separatorDisplaySection", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_separatorGameParameters { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_separatorGameParameters", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_separatorPictureParameters { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_separatorPictureParameters", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_separatorSoundParameters { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_separatorSoundParameters", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_separatorSoundsSection { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_separatorSoundsSection", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_separatorVideoParameters { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_separatorVideoParameters", resourceCulture); } }
    
    /// <summary>
    /// The slider keys differ only in their middle segment, Game or Player, and each combines it
    /// with _Text or _Tip. The getter returns exactly what ResourceManager.GetString yields for
    /// this literal and culture, with no formatting or trimming applied here.
    /// </summary>
    public static string Biofeedback_SettingsDlg_sliderVolume_Game_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_sliderVolume_Game_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_sliderVolume_Game_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_sliderVolume_Game_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_sliderVolume_Player_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_sliderVolume_Player_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_sliderVolume_Player_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_sliderVolume_Player_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SoundFadeFactor_Dec_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundFadeFactor_Dec_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SoundFadeFactor_Inc_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundFadeFactor_Inc_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SoundFadeFactor_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundFadeFactor_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SoundFadeFactor_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundFadeFactor_Tip", resourceCulture); } }
    
    /// <summary>
    /// SoundFileCustom and SoundFileDefault sort before SoundOff and SoundOpen_Title. "SoundF"
    /// sorts before "SoundO", and within the second pair 'f' precedes 'p'.
    /// </summary>
    public static string Biofeedback_SettingsDlg_SoundFileCustom { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundFileCustom", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SoundFileDefault { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundFileDefault", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SoundOff { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundOff", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SoundOpen_Title { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SoundOpen_Title", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_SystemSounds { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_SystemSounds", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_textFileEdit_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_textFileEdit_Tip", resourceCulture); } }
    
    /// <summary>
    /// The dialog title key sorts among the other Biofeedback_SettingsDlg_ keys by its suffix.
    /// "Title" follows "textFileEdit" because, ignoring case, "ti" sorts after "te".
    /// </summary>
    public static string Biofeedback_SettingsDlg_Title { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_Title", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_VideoFadeFactor_Dec_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_VideoFadeFactor_Dec_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_VideoFadeFactor_Inc_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_VideoFadeFactor_Inc_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_VideoFadeFactor_Text { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_VideoFadeFactor_Text", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_VideoFadeFactor_Tip { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_VideoFadeFactor_Tip", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_VideoFileCustom { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_VideoFileCustom", resourceCulture); } }
    
    public static string Biofeedback_SettingsDlg_VideoOpen_Title { get { return ResourceManager.GetString("Biofeedback_SettingsDlg_VideoOpen_Title", resourceCulture); } }
    
    /// <summary>
    /// The key "Biofeedback_SettingsDlgRest_Title" follows every "Biofeedback_SettingsDlg_" key. At
    /// the position after "SettingsDlg", '_' (0x5F) is compared with lowercased 'r' (0x72), so all
    /// underscore keys come first.
    /// </summary>
    public static string Biofeedback_SettingsDlgRest_Title { get { return ResourceManager.GetString("Biofeedback_SettingsDlgRest_Title", resourceCulture); } }
    
    /// <summary>
    /// "BiofeedbackScenarioEditForm" sorts after "Biofeedback_SettingsDlgRest" because the twelfth
    /// characters compare as 's' (0x73) against '_' (0x5F) once case is folded.
    /// </summary>
    public static string BiofeedbackScenarioEditForm_ButtonAdd_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_ButtonAdd_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_buttonDelete_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_buttonDelete_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_buttonDown_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_buttonDown_Tip", resourceCulture); } }
    
    /// <summary>
    /// The key is passed exactly as written, with capital B and the spelling Dublicate, and it must
    /// match the stored entry's name in that form. Because the sort ignores case, ButtonDublicate
    /// sits between buttonDown and buttonUp: after "button", 'd','o' precedes 'd','u', which
    /// precedes 'u'.
    /// </summary>
    public static string BiofeedbackScenarioEditForm_ButtonDublicate_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_ButtonDublicate_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_buttonUp_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_buttonUp_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_CheckBoxBeep_Text { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_CheckBoxBeep_Text", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_CheckBoxBeep_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_CheckBoxBeep_Tip", resourceCulture); } }
    
    /// <summary>
    /// As with every property here, the string literal is the only link to the stored entry.
    /// Correcting the property name alone leaves the lookup on
    /// "BiofeedbackScenarioEditForm_Defaulttem".
    /// </summary>
    public static string BiofeedbackScenarioEditForm_Defaulttem { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_Defaulttem", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_LabelCalibration { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_LabelCalibration", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_LabelCaption { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_LabelCaption", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_LabelEntriesCount { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_LabelEntriesCount", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_LabelResting { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_LabelResting", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_LabelTraining { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_LabelTraining", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_NewItem { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_NewItem", resourceCulture); } }
    
    /// <summary>
    /// The Occ_ keys follow alphabetical order, Calibration, End, Resting and Training. This is
    /// key-sort order, not necessarily the order of the steps the names refer to.
    /// </summary>
    public static string BiofeedbackScenarioEditForm_Occ_Calibration { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_Occ_Calibration", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_Occ_End { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_Occ_End", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_Occ_Resting { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_Occ_Resting", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_Occ_Training { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_Occ_Training", resourceCulture); } }
    
    /// <summary>
    /// Ignoring case, separatorAdvanced sorts before SeparatorParameters and SeparatorScenarios
    /// because 'a' precedes 'p' and 's'. The differing initial capital has no effect on placement.
    /// </summary>
    public static string BiofeedbackScenarioEditForm_separatorAdvanced { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_separatorAdvanced", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_SeparatorParameters { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_SeparatorParameters", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_SeparatorScenarios { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_SeparatorScenarios", resourceCulture); } }
    
    /// <summary>
    /// Each Spin key has only a _Tip variant here. The four keys sort by their middle word:
    /// Calibration, Count, Resting and Training. Calibration precedes Count because "ca" sorts
    /// before "co".
    /// </summary>
    public static string BiofeedbackScenarioEditForm_SpinCalibration_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_SpinCalibration_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_SpinCount_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_SpinCount_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_SpinResting_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_SpinResting_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_SpinTraining_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_SpinTraining_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_textBoxName_Tip { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_textBoxName_Tip", resourceCulture); } }
    
    public static string BiofeedbackScenarioEditForm_Title { get { return ResourceManager.GetString("BiofeedbackScenarioEditForm_Title", resourceCulture); } }
    
    /// <summary>
    /// "BioPresentationWindow" sorts after every "Biofeedback" key. At the fourth character,
    /// lowercased 'p' (0x70) is compared with 'f' (0x66).
    /// </summary>
    public static string BioPresentationWindow_buttonDetails_Text { get { return ResourceManager.GetString("BioPresentationWindow_buttonDetails_Text", resourceCulture); } }
    
    public static string BioPresentationWindow_buttonDetails_Tip { get { return ResourceManager.GetString("BioPresentationWindow_buttonDetails_Tip", resourceCulture); } }
    
    public static string BioPresentationWindow_buttonLicenseSettings_Tip { get { return ResourceManager.GetString("BioPresentationWindow_buttonLicenseSettings_Tip", resourceCulture); } }
    
    public static string BioPresentationWindow_buttonSettings_Text { get { return ResourceManager.GetString("BioPresentationWindow_buttonSettings_Text", resourceCulture); } }
    
    public static string BioPresentationWindow_buttonSettings_Tip { get { return ResourceManager.GetString("BioPresentationWindow_buttonSettings_Tip", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_File_EmptyList { get { return ResourceManager.GetString("BioPresentationWindow_Error_File_EmptyList", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_File_NotExists { get { return ResourceManager.GetString("BioPresentationWindow_Error_File_NotExists", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_File_NotLoaded { get { return ResourceManager.GetString("BioPresentationWindow_Error_File_NotLoaded", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_File_NotSelected { get { return ResourceManager.GetString("BioPresentationWindow_Error_File_NotSelected", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_GameFileLoadError { get { return ResourceManager.GetString("BioPresentationWindow_Error_GameFileLoadError", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_GameFileNotFound { get { return ResourceManager.GetString("BioPresentationWindow_Error_GameFileNotFound", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_GameResourceFail { get { return ResourceManager.GetString("BioPresentationWindow_Error_GameResourceFail", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_GraphicsFail { get { return ResourceManager.GetString("BioPresentationWindow_Error_GraphicsFail", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_LibraryVersionFail { get { return ResourceManager.GetString("BioPresentationWindow_Error_LibraryVersionFail", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_MediaFoundationFail { get { return ResourceManager.GetString("BioPresentationWindow_Error_MediaFoundationFail", resourceCulture); } }
    
    public static string BioPresentationWindow_Error_ZukorNotInstalled { get { return ResourceManager.GetString("BioPresentationWindow_Error_ZukorNotInstalled", resourceCulture); } }
    
    /// <summary>
    /// ErrorPrefix_ keys follow all Error_ keys. After "Error", '_' (0x5F) sorts before lowercased
    /// 'p' (0x70).
    /// </summary>
    public static string BioPresentationWindow_ErrorPrefix_Audio { get { return ResourceManager.GetString("BioPresentationWindow_ErrorPrefix_Audio", resourceCulture); } }
    
    public static string BioPresentationWindow_ErrorPrefix_Game { get { return ResourceManager.GetString("BioPresentationWindow_ErrorPrefix_Game", resourceCulture); } }
    
    public static string BioPresentationWindow_ErrorPrefix_Image { get { return ResourceManager.GetString("BioPresentationWindow_ErrorPrefix_Image", resourceCulture); } }
    
    public static string BioPresentationWindow_ErrorPrefix_Video { get { return ResourceManager.GetString("BioPresentationWindow_ErrorPrefix_Video", resourceCulture); } }
    
    public static string BioPresentationWindow_Title { get { return ResourceManager.GetString("BioPresentationWindow_Title", resourceCulture); } }
    
    /// <summary>
    /// "BioProtocolDlg" sorts after "BioPresentationWindow" because, after the shared "BioPr", 'o'
    /// follows 'e'. Within the dialog, ButtonAdd with a capital B still sorts as "buttonadd" ahead
    /// of buttonCopy.
    /// </summary>
    public static string BioProtocolDlg_ButtonAddFormulaItem_Tip { get { return ResourceManager.GetString("BioProtocolDlg_ButtonAddFormulaItem_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_ButtonAddProtocol_Tip { get { return ResourceManager.GetString("BioProtocolDlg_ButtonAddProtocol_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_buttonCopyFormulaItem_Tip { get { return ResourceManager.GetString("BioProtocolDlg_buttonCopyFormulaItem_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_buttonDeleteFormulaItem_Tip { get { return ResourceManager.GetString("BioProtocolDlg_buttonDeleteFormulaItem_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_buttonDeleteProtocol_Tip { get { return ResourceManager.GetString("BioProtocolDlg_buttonDeleteProtocol_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_buttonDownFormulaItem_Tip { get { return ResourceManager.GetString("BioProtocolDlg_buttonDownFormulaItem_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_buttonDownProtocol_Tip { get { return ResourceManager.GetString("BioProtocolDlg_buttonDownProtocol_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_ButtonDublicateProtocol_Tip { get { return ResourceManager.GetString("BioProtocolDlg_ButtonDublicateProtocol_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_buttonUpFormulaItem_Tip { get { return ResourceManager.GetString("BioProtocolDlg_buttonUpFormulaItem_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_buttonUpProtocol_Tip { get { return ResourceManager.GetString("BioProtocolDlg_buttonUpProtocol_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_Caption { get { return ResourceManager.GetString("BioProtocolDlg_Caption", resourceCulture); } }
    
    /// <summary>
    /// The Criteria keys Above and Below are two independent lookups. Neither getter derives its
    /// text from the other.
    /// </summary>
    public static string BioProtocolDlg_Criteria_Above { get { return ResourceManager.GetString("BioProtocolDlg_Criteria_Above", resourceCulture); } }
    
    public static string BioProtocolDlg_Criteria_Below { get { return ResourceManager.GetString("BioProtocolDlg_Criteria_Below", resourceCulture); } }
    
    public static string BioProtocolDlg_Formula_NotAssigned { get { return ResourceManager.GetString("BioProtocolDlg_Formula_NotAssigned", resourceCulture); } }
    
    public static string BioProtocolDlg_galleryDeviceID_Tip { get { return ResourceManager.GetString("BioProtocolDlg_galleryDeviceID_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_galleryPrimaryID_Tip { get { return ResourceManager.GetString("BioProtocolDlg_galleryPrimaryID_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_gallerySecondaryID_Tip { get { return ResourceManager.GetString("BioProtocolDlg_gallerySecondaryID_Tip", resourceCulture); } }
    
    /// <summary>
    /// The column keys run ColMax, ColMax_Tip, ColMin, ColMin_Tip, Color_Tip and ColUsing_Tip.
    /// "Colm" precedes "Colo", which precedes "Colu", and a name sorts before the same name with
    /// "_Tip" added.
    /// </summary>
    public static string BioProtocolDlg_Grid_ColMax { get { return ResourceManager.GetString("BioProtocolDlg_Grid_ColMax", resourceCulture); } }
    
    public static string BioProtocolDlg_Grid_ColMax_Tip { get { return ResourceManager.GetString("BioProtocolDlg_Grid_ColMax_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_Grid_ColMin { get { return ResourceManager.GetString("BioProtocolDlg_Grid_ColMin", resourceCulture); } }
    
    public static string BioProtocolDlg_Grid_ColMin_Tip { get { return ResourceManager.GetString("BioProtocolDlg_Grid_ColMin_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_Grid_Color_Tip { get { return ResourceManager.GetString("BioProtocolDlg_Grid_Color_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_Grid_ColUsing_Tip { get { return ResourceManager.GetString("BioProtocolDlg_Grid_ColUsing_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_Grid_Role_Tip { get { return ResourceManager.GetString("BioProtocolDlg_Grid_Role_Tip", resourceCulture); } }
    
    /// <summary>
    /// The label keys follow the grid keys because "l" sorts after "g". Within them, labelCriteria
    /// precedes labelDerivation, and labelDerivation_Text precedes labelDerivationName_Text because
    /// '_' (0x5F) sorts before lowercased 'n' (0x6E).
    /// </summary>
    public static string BioProtocolDlg_labelCriteria_Text { get { return ResourceManager.GetString("BioProtocolDlg_labelCriteria_Text", resourceCulture); } }
    
    public static string BioProtocolDlg_labelCriteria_Tip { get { return ResourceManager.GetString("BioProtocolDlg_labelCriteria_Tip", resourceCulture); } }
    
    public static string BioProtocolDlg_labelDerivation_Text { get { return ResourceManager.GetString("BioProtocolDlg_labelDerivation_Text", resourceCulture); } }
    
    public static string BioProtocolDlg_labelDerivationName_Text { get { return ResourceManager.GetString("BioProtocolDlg_labelDerivationName_Text", resourceCulture); } }
    
    /// <summary>
    /// This is the last property, and like all the others it keeps no state and performs its lookup
    /// on every read. A key added after "BioProtocolDlg_labelDerivationName_Tip" in the same order
    /// would go below this line.
    /// </summary>
    public static string BioProtocolDlg_labelDerivationName_Tip { get { return ResourceManager.GetString("BioProtocolDlg_labelDerivationName_Tip", resourceCulture); } }
}
}
