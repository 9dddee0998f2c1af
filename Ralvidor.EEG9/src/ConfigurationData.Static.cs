/*
 * Turns configuration values, enum codes and device state into localized display text for the EEG
 * application's user interface, and finds library files on disk. Many members are switches that
 * map an enum or a parameter type to a resource string from Strings or CommonStrings. Several also
 * read shared globals, namely Config.Data (language, culture, print field list) and
 * Program.TestModeEnabled, so the same input can give different text as those settings change.
 * Some methods build on others. The power and recording-state texts call the battery, device-name
 * and recording-length helpers, and device names pass through DecodeLocalizedString to resolve
 * %KEY markers. GetDescription also writes back into the parameter object it describes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.EEG9.BioFeedback;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Media.Player;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Static extension class with no state of its own beyond one constant. Results depend on the
    /// arguments, the resource tables, the global configuration and, for the library helpers, the
    /// file system.
    /// </summary>
    public static class ConfigExtentions
    {
        /// <summary>
        /// Overload for callers that hold an ObjectDescriptionFormat. Its integer value is
        /// forwarded as Param, so it only affects IndicesCalcParameters, where 0 and 1 select a
        /// sensitivity entry.
        /// </summary>
        internal static string GetDescription(this CalcParametersBase Params, ObjectDescriptionFormat Format)
        {
            return GetDescription(Params, (Int32)Format);
        }

        /// <summary>
        /// Builds a one-line summary by testing the runtime type of Params in a fixed order, and
        /// the first matching branch wins. A type that derives from a class tested earlier
        /// therefore gets that class's text. Each setting is written as a label, a space, a value
        /// and then ". ". An unknown enum or index prints "-". A Params that matches no branch, or
        /// a MeasureCalcParameters, gives an empty string. Param is read only in the indices
        /// branch.
        /// </summary>
        internal static string GetDescription(this CalcParametersBase Params, Int32 Param = 0)
        {
            StringBuilder sb = new StringBuilder();
            if (Params is CorrelationCalcParameters)
            {
                CorrelationCalcParameters par = Params as CorrelationCalcParameters;

                // The calculation-method label is followed by the FFT or concurrent mode name. Any
                // other mode has no default case, so nothing is written between ": " and the
                // period, which gives "label: . ".
                sb.Append(Strings.CorrelationOptionsPage_labelCalcMethod_Text); sb.Append(": ");
                switch (par.CalculationMode)
                {
                    case CorrelationCalculationMode.CCM_FFT: sb.Append(Strings.CorrelationOptionsPage_radioButtonFFT_Text); break;
                    case CorrelationCalculationMode.CCM_CONCURRENT: sb.Append(Strings.CorrelationOptionsPage_radioButtonConv_Text); break;
                }
                sb.Append(". ");

                // This overwrites the parameter object, making the resolution index always follow
                // the window width index before it is printed. Epoch index 2 (4 s) therefore
                // always reports 0.25 Hz.
                par.PrecisionIndex = par.WindowWidthIndex;
                sb.Append(Strings.SpectrumOptionsPage_radioButtonEpoch_Text); sb.Append(" ");
                // The format puts the number before the localized seconds unit, so index 3
                // produces "8 " followed by CommonStrings.Sec.
                String epochFormula = "{0} " + CommonStrings.Sec;
                // Index n stands for a 2^n second epoch, with 0..4 giving 1..16 s. Any other value
                // prints "-".
                switch (par.WindowWidthIndex)
                {
                    case 0: sb.AppendFormat(epochFormula, 1); break;
                    case 1: sb.AppendFormat(epochFormula, 2); break;
                    case 2: sb.AppendFormat(epochFormula, 4); break;
                    case 3: sb.AppendFormat(epochFormula, 8); break;
                    case 4: sb.AppendFormat(epochFormula, 16); break;
                    // An out-of-range epoch index prints "-". Because PrecisionIndex was just set
                    // to the same value, the resolution below also prints "-".
                    default: sb.Append("-"); break;
                }
                sb.Append(". ");

                sb.Append(Strings.SpectrumOptionsPage_radioButtonResolution_Text); sb.Append(" ");
                String resoFormula = "{0} " + CommonStrings.Herz;
                // Resolution is 1/2^n Hz, the inverse of the epoch length, so index 3 gives an 8 s
                // epoch and 0.125 Hz.
                switch (par.PrecisionIndex)
                {
                    case 0: sb.AppendFormat(resoFormula, 1); break;
                    case 1: sb.AppendFormat(resoFormula, 0.5); break;
                    case 2: sb.AppendFormat(resoFormula, 0.25); break;
                    case 3: sb.AppendFormat(resoFormula, 0.125); break;
                    case 4: sb.AppendFormat(resoFormula, 0.0625); break;
                    default: sb.Append("-"); break;
                }
                sb.Append(". ");
            }
            else if (Params is SpectrumCalcParameters || Params is CoherenceCalcParameters)
            {
                SpectrumCalcParameters par = Params as SpectrumCalcParameters;
                // As in the correlation branch, the resolution is forced to match the window width
                // on the passed object.
                par.PrecisionIndex = par.WindowWidthIndex;

                // This branch writes four settings in order: the window function, the epoch length
                // with overlap in parentheses, and then the resolution.
                sb.Append(Strings.SpectrumOptionsPage_labelWindow_Text); sb.Append(" ");
                // Each of the six listed FFT window types maps to its localized name. Any other
                // value prints "-".
                switch (par.WindowType)
                {
                    case FFTWindowType.Window_Blackman:
                        sb.Append(Strings.SpectrumOptionsPage_WindowName_Blackman);
                        break;
                    case FFTWindowType.Window_Hamming:
                        sb.Append(Strings.SpectrumOptionsPage_WindowName_Hamming);
                        break;
                    case FFTWindowType.Window_Hann:
                        sb.Append(Strings.SpectrumOptionsPage_WindowName_Hann);
                        break;
                    case FFTWindowType.Window_Kaiser:
                        sb.Append(Strings.SpectrumOptionsPage_WindowName_Kaiser);
                        break;
                    case FFTWindowType.Window_Square:
                        sb.Append(Strings.SpectrumOptionsPage_WindowName_Square);
                        break;
                    case FFTWindowType.Window_Triangle:
                        sb.Append(Strings.SpectrumOptionsPage_WindowName_Triangle);
                        break;
                    default:
                        sb.Append("-");
                        break;
                }
                sb.Append(". ");

                sb.Append(Strings.SpectrumOptionsPage_radioButtonEpoch_Text); sb.Append(" ");
                String epochFormula = "{0} " + CommonStrings.Sec;
                // Uses the same 2^n second mapping as the correlation branch, but no ". " follows
                // here, because the overlap text in parentheses comes before the period. For
                // example, index 1 with OverlapMode 1 reads "2 <sec> (<overlap_50 text>). ".
                switch (par.WindowWidthIndex)
                {
                    case 0: sb.AppendFormat(epochFormula, 1); break;
                    case 1: sb.AppendFormat(epochFormula, 2); break;
                    case 2: sb.AppendFormat(epochFormula, 4); break;
                    case 3: sb.AppendFormat(epochFormula, 8); break;
                    case 4: sb.AppendFormat(epochFormula, 16); break;
                    default: sb.Append("-"); break;
                }

                sb.Append(" (");
                // OverlapMode 0 selects the no-overlap text and 1 selects the overlap_50 text. Any
                // other value prints "-" inside the parentheses.
                switch (par.OverlapMode)
                {
                    case 0: sb.Append(Strings.SpectrumOptionsPage_overlap_No); break;
                    case 1: sb.Append(Strings.SpectrumOptionsPage_overlap_50); break;
                    default: sb.Append("-"); break;
                }
                sb.Append("). ");

                sb.Append(Strings.SpectrumOptionsPage_radioButtonResolution_Text); sb.Append(" ");
                String resoFormula = "{0} " + CommonStrings.Herz;
                // PrecisionIndex now equals WindowWidthIndex, so the resolution printed is always
                // 1 divided by the epoch printed just before. For example, a 16 s epoch is paired
                // with 0.0625 Hz.
                switch (par.PrecisionIndex)
                {
                    case 0: sb.AppendFormat(resoFormula, 1); break;
                    case 1: sb.AppendFormat(resoFormula, 0.5); break;
                    case 2: sb.AppendFormat(resoFormula, 0.25); break;
                    case 3: sb.AppendFormat(resoFormula, 0.125); break;
                    case 4: sb.AppendFormat(resoFormula, 0.0625); break;
                    default: sb.Append("-"); break;
                }
                sb.Append(". ");
            }
            else if (Params is IndicesCalcParameters)
            {
                IndicesCalcParameters par = Params as IndicesCalcParameters;
                sb.Append(Strings.IndexOptionsPage_Sens_Text);
                // Param selects which sensitivity entry to show. Any value other than 0 or 1
                // prints the label without a number.
                switch (Param)
                {
                    case 0: sb.Append(" "); sb.Append(par.Sensitivity[0].ToString("")); break;
                    case 1: sb.Append(" "); sb.Append(par.Sensitivity[1].ToString("")); break;
                }
                sb.Append(". ");
            }
            else if (Params is AmpMappingCalcParameters)
            {
                AmpMappingCalcParameters par = Params as AmpMappingCalcParameters;

                // Amplitude maps print the time step and the actual total count exactly as
                // StringBuilder.Append formats them, with no unit added.
                sb.Append(Strings.AmplitudeMapsOptionsPage_labelTimeStep_Text); sb.Append(" ");
                sb.Append(par.Step);
                sb.Append(". ");

                sb.Append(Strings.AmplitudeMapsOptionsPage_labelCount_Text); sb.Append(" ");
                sb.Append(par.ActualTotalCount);
                sb.Append(". ");
            }
            else if (Params is MeasureCalcParameters)
            {
                // Measure parameters add no text, so the method returns an empty string for them.
                MeasureCalcParameters par = Params as MeasureCalcParameters;
                sb.Append("");
            }

            return sb.ToString();
        }

        #region Languages

        /// <summary>
        /// Maps the language ID to the text shown for that language in the language combo box. Each
        /// listed language has its own resource string.
        /// </summary>
        public static String ResourceItemName(this LanguageParameters pars)
        {
            switch (pars.LangID)
            {
                case LanguageID.Default:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Default_Item;
                    }
                case LanguageID.English:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_English_Item;
                    }
                case LanguageID.Russian:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Russian_Item;
                    }
                case LanguageID.Ukrainian:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Ukrainian_Item;
                    }
                case LanguageID.Bulgarian:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Bulgarian_Item;
                    }
                case LanguageID.Polish:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Polish_Item;
                    }
                case LanguageID.French:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_French_Item;
                    }
                case LanguageID.German:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_German_Item;
                    }
                case LanguageID.Spanish:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Spanish_Item;
                    }
                case LanguageID.Portugal:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Portugal_Item;
                    }
                case LanguageID.Japanese:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Japanese_Item;
                    }
                case LanguageID.Chineese:
                    {
                        return Strings.GeneralOptionsPage_ComboBoxLanguage_Chineese_Item;
                    }
                // Languages without a display item return null, and callers must skip or replace
                // them.
                default: return null;
            }
        }

        /// <summary>
        /// str must not be null, because IndexOf is called on it directly.
        /// </summary>
        public static Boolean IsEncoded(String str)
        {
            // Any '%' counts as an encoded marker, including one that does not start a known key.
            return (str.IndexOf("%") != -1);
        }

        /// <summary>
        /// Expands %KEY markers in device and resource names into localized text and repeats until
        /// no '%' is left. Null or empty input is returned unchanged. Several keys depend on
        /// Config.Data. %PULSE, %PHOTO and %PHONO use Cyrillic words when IsCyrillicLanguage is
        /// set, while %NVX uses its Russian name only when the language is exactly Russian. For
        /// example, "%SERIAL: 5" collects the key "%SERIAL", stops at the colon, and becomes the
        /// short serial label followed by ": 5".
        /// </summary>
        public static String DecodeLocalizedString(this String name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return name;
            }

            String res = name;
            Boolean found = false;

            // Each pass handles the first '%' only, and the loop repeats until no '%' remains.
            // Because the default case turns every '%' into '_', an unknown key always ends the
            // loop.
            do
            {
                found = false;

                // Only the first remaining '%' is examined on each pass. Later markers are handled
                // on later passes, unless Replace has already removed them.
                Int32 ind = res.IndexOf("%");
                if (ind != -1)
                {
                    String key = "";

                    // The key is '%' plus the run of uppercase A–Z letters after it. For example,
                    // "%EEG-4" gives the key "%EEG", and "%eeg" gives just "%", which falls to the
                    // default case.
                    do
                    {
                        // The leading '%' is always taken, and only the characters after it are
                        // tested. A '%' at the very end of the string therefore gives the key "%"
                        // and falls to the default case.
                        key += res[ind].ToString();
                        ind += 1;
                    }
                    while ((ind < res.Length) && ((res[ind] >= 'A') && (res[ind] <= 'Z')));

                    // String.Replace swaps every copy of the key, not just the one found. For
                    // example, "%EEG %EEG" is fully resolved in one pass, while "%RALVIDOR %EEG"
                    // needs two passes.
                    switch (key)
                    {
                        // Matching is exact and case-sensitive on the whole collected run. "%EEGX"
                        // is collected as "%EEGX", is not a listed key, and so goes to the default
                        // case rather than being read as %EEG followed by X.
                        case "%RALVIDOR":
                            res = res.Replace(key, DeviceDetectorCommon.String_VendorRalvidor);
                            break;
                        case "%MKS":
                            res = res.Replace(key, DeviceDetectorCommon.String_VendorMCS);
                            break;
                        case "%EEG":
                            res = res.Replace(key, Strings.Devices_TypeName_EEG);
                            break;
                        case "%PULSE":
                            res = res.Replace(key, Config.Data.IsCyrillicLanguage ? "ПУЛЬС" : "PULSE");
                            break;
                        case "%SENSOR":
                            res = res.Replace(key, Strings.Devices_TypeName_Sensor);
                            break;
                        case "%NVX":
                            res = res.Replace(key, (Config.Data.Language == LanguageID.Russian) ? "Нейровизор БММ" : "NVX");
                            break;
                        case "%FSS":
                            res = res.Replace(key, "FSS");
                            break;
                        case "%PHOTO":
                            res = res.Replace(key, Config.Data.IsCyrillicLanguage ? "ФОТО" : "PHOTO");
                            break;
                        case "%PHONO":
                            res = res.Replace(key, Config.Data.IsCyrillicLanguage ? "ФОНО" : "PHONO");
                            break;
                        case "%PORT":
                            res = res.Replace(key, Strings.Devices_TypeName_Flash_Portable);
                            break;
                        case "%STAT":
                            res = res.Replace(key, Strings.Devices_TypeName_Stationary);
                            break;
                        case "%ART":
                            res = res.Replace(key, CommonStrings.Artifact);
                            break;
                        case "%PROBE":
                            // %PROBE is replaced by a single space rather than removed, so the
                            // words around it stay apart.
                            res = res.Replace(key, " ");
                            break;
                        case "%ERROR":
                            res = res.Replace(key, CommonStrings.Error);
                            break;
                        case "%VERSION":
                            res = res.Replace(key, Strings.HardwareOptionsPage_DeviceVersion_Short);
                            break;
                        case "%SERIAL":
                            res = res.Replace(key, Strings.HardwareOptionsPage_DeviceSerialNumber_Short);
                            break;
                        case "%INTERNAL":
                            // %INTERNAL shows its name with an underscore in place of the percent
                            // sign, like the default case, but only this key is touched and other
                            // markers in the string remain decodable.
                            res = res.Replace(key, "_INTERNAL");
                            break;
                        case "%TEST":
                            res = res.Replace(key, CommonStrings.Common_TestSignal);
                            break;
                        default:
                            // This replaces all '%' signs in the string, including ones that start
                            // valid keys later in the text. Those keys are then left as "_NAME"
                            // and are never substituted.
                            res = res.Replace("%", "_");
                            break;
                    }

                    // This is set after any replacement, so the outer loop makes one more pass to
                    // look for the next '%'. The loop ends on the first pass that finds none.
                    found = true;
                }
            }
            while (found);

            return res;
        }

        #endregion

        #region File filters

        /// <summary>
        /// The comparison is exact and case-sensitive, and the extension must include the leading
        /// dot. For example, ".XML" is rejected.
        /// </summary>
        public static Boolean IsSupportedConfigurationExtention(String ext)
        {
            // Accepts configuration (.xml, .cal, .calx), text (.txt, .rtf), image and .wav
            // extensions. A null ext returns false, because string == compares null without
            // throwing.
            return
                (ext == ".xml") || (ext == ".cal") || (ext == ".calx") ||
                (ext == ".txt") || (ext == ".rtf") ||
                (ext == ".bmp") || (ext == ".png") ||
                (ext == ".jpg") || (ext == ".jpe") ||
                (ext == ".jpeg") || (ext == ".gif") ||
                (ext == ".wav");
        }

        /// <summary>
        /// Returns the paths from BasePath followed by those from the language-specific extra
        /// folder, as Directory.GetFiles produces them. Subfolders are not searched, and the order
        /// within each folder is not guaranteed to be sorted. Directory.GetFiles throws if a folder
        /// cannot be read or does not exist, so a non-empty extra path has to name a real folder.
        /// </summary>
        public static List<String> GetLibraryFiles(String BasePath)
        {
            List<String> files = new List<String>();
            // Null is returned for a missing or failed path, while an existing folder with no
            // files gives an empty list. Callers must handle both cases.
            if (String.IsNullOrEmpty(BasePath) || (!CommonProc.CheckPath(BasePath, true)))
            {
                return null;
            }

            String[] dir = Directory.GetFiles(BasePath);
            if (dir != null)
            {
                files.AddRange(dir);
            }

            // Files from the language-specific extra folder are added after the base folder's
            // files. Duplicates are not removed.
            String extraPath = LanguageData.GetLibraryExtraPath(BasePath, false, true, true);
            if (!String.IsNullOrEmpty(extraPath))
            {
                String[] extradir = Directory.GetFiles(extraPath);
                if (extradir != null)
                {
                    files.AddRange(extradir);
                }
            }
            return files;
        }

        /// <summary>
        /// Builds the path of the "_list" file inside the language-specific extra folder but does
        /// not check that the file exists. It returns null when BasePath is empty, when CheckPath
        /// rejects it, or when no extra path is available.
        /// </summary>
        public static String GetLibraryOrderFile(String BasePath)
        {
            List<String> files = new List<String>();
            if (String.IsNullOrEmpty(BasePath) || (!CommonProc.CheckPath(BasePath, true)))
            {
                return null;
            }

            String extraPath = LanguageData.GetLibraryExtraPath(BasePath, false, true, true);
            if (!String.IsNullOrEmpty(extraPath))
            {
                // Path.Combine returns extraPath itself when it is rooted, so BasePath only
                // matters when the extra path is relative.
                String ordFile = Path.Combine(BasePath, extraPath, "_list");
                return ordFile;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Maps an examination method to a caption. The EEG-type methods use localized strings,
        /// Universal, CFM, PSG and REO are fixed untranslated text, and unmapped IDs give
        /// "Unknown".
        /// </summary>
        public static String GetExaminationIDName(ExaminationMethodId ExamID)
        {
            switch (ExamID)
            {
                case ExaminationMethodId.UniversalData: return "Universal";
                case ExaminationMethodId.SimpleEEG: return Strings.DocumentForm_ExamID_Caption_EEG;
                case ExaminationMethodId.AmbulatoryEEG: return Strings.DocumentForm_ExamID_Caption_AmbEEG;
                case ExaminationMethodId.BFB: return Strings.DocumentForm_ExamID_Caption_BFB;
                case ExaminationMethodId.VideoEEGRecord: return Strings.DocumentForm_ExamID_Caption_VideoEEG;
                case ExaminationMethodId.VEP: return Strings.DocumentForm_ExamID_Caption_ErpEEG;
                case ExaminationMethodId.CFM: return "CFM";
                case ExaminationMethodId.PolySomnoGraphy: return "PSG";
                case ExaminationMethodId.Reoenceaphalography: return "REO";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Gives the localized row label for a session information field. Fields without a label
        /// return an empty string, not null.
        /// </summary>
        public static String GetStardardSessionInfoName(SessionInfoFieldID id)
        {
            switch (id)
            {
                case SessionInfoFieldID.SessionUIDS: return Strings.CaseInformation_Session_ChannelUIDS;
                case SessionInfoFieldID.TotalChannels: return Strings.CaseInformation_Session_ChannelCount;
                case SessionInfoFieldID.DigitizationRate: return Strings.CaseInformation_Session_SamplingFrequency;
                case SessionInfoFieldID.ElectrodeArray: return Strings.CaseInformation_Session_ElectrodesType;
                case SessionInfoFieldID.SessionLength: return Strings.CaseInformation_Session_DataCount;
                case SessionInfoFieldID.SessionBaseTime: return Strings.CaseInformation_Session_TotalTime;
                case SessionInfoFieldID.SessionOptTime: return Strings.CaseInformation_Session_TargetTime;
                case SessionInfoFieldID.SampleSize: return Strings.CaseInformation_Session_BytesPerSample;
                case SessionInfoFieldID.SampleBits: return Strings.CaseInformation_Session_BitsPerSample;
                case SessionInfoFieldID.SampleUnits: return Strings.CaseInformation_Session_UnitsPerSample;
                case SessionInfoFieldID.InputRange: return Strings.CaseInformation_Session_InputRange;
                case SessionInfoFieldID.SessionErrors: return Strings.CaseInformation_Session_Errors;
                case SessionInfoFieldID.AccelChannelDel: return Strings.CaseInformation_Session_AccelerometerChannel;
                case SessionInfoFieldID.EDFDataPacking: return Strings.CaseInformation_Session_DataCompression;
                case SessionInfoFieldID.SessionImpedances: return Strings.CaseInformation_Session_ImpedanceData;
                case SessionInfoFieldID.SessionDC: return Strings.CaseInformation_Session_DCData;
                case SessionInfoFieldID.ComponentCondition: return Strings.CaseInformation_Session_BatteryData;
                case SessionInfoFieldID.LeadReferenceDel: return Strings.CaseInformation_Session_Reference;
                case SessionInfoFieldID.ActualInfoLocation: return Strings.CaseInformation_Session_ActualFileLocation;
                case SessionInfoFieldID.SessionName: return Strings.CaseInformation_Session_Name;
                case SessionInfoFieldID.SessionRegisterTime: return Strings.CaseInformation_Session_RegisterTime;
                case SessionInfoFieldID.LastOpenTimestamp: return Strings.CaseInformation_Session_LastOpenTime;
                case SessionInfoFieldID.RecordingOpenTimestamp: return Strings.CaseInformation_Session_RecordStartTime;
                case SessionInfoFieldID.RecordingCloseTimestamp: return Strings.CaseInformation_Session_RecordStopTime;
                case SessionInfoFieldID.RecordEndCause: return Strings.CaseInformation_Session_CardRecordStopCause;
                case SessionInfoFieldID.AppVersion: return Strings.CaseInformation_Session_ApplicationVersion;
                case SessionInfoFieldID.OriginalMontageName: return Strings.CaseInformation_Session_OriginalMontageName;
                case SessionInfoFieldID.OriginalCommutation: return Strings.CaseInformation_Session_CommutationName;
                case SessionInfoFieldID.MediaTrackList: return Strings.CaseInformation_Session_MediaTracks;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns a display name for a reference mode. Fixed modes map straight to resource
        /// strings, while the three symmetric modes and every other mode are resolved from Input by
        /// DiscoverCustomDetailedReferentName_. printUIDS is read from Program.TestModeEnabled on
        /// every call, so output for those modes can differ between test mode and normal mode.
        /// </summary>
        public static String GetReferentModeName(this ReferentOperationMode refmode, InputComposite Input, Boolean FullName)
        {
            Boolean printUIDS = Program.TestModeEnabled;
            switch (refmode)
            {
                case ReferentOperationMode.UndefinedRef:
                    return Strings.InputParametersPage_Ref_Unassigned;
                case ReferentOperationMode.InvalidRef:
                    return Strings.InputParametersPage_Ref_Invalid;
                case ReferentOperationMode.UnusedRef:
                    return Strings.InputParametersPage_Ref_Unused;
                case ReferentOperationMode.NotAppliedRef:
                    return Strings.InputParametersPage_Ref_Undetermined;
                case ReferentOperationMode.ReferentJoinerMode:
                    return Strings.InputParametersPage_Ref_Joined;
                case ReferentOperationMode.ReferentExcludeMode:
                    return Strings.InputParametersPage_Ref_Separated;
                case ReferentOperationMode.ReferentGrounded:
                    return Strings.InputParametersPage_Ref_Grounded;

                case ReferentOperationMode.RefSym_Ref1:
                case ReferentOperationMode.RefSym_Ref2:
                case ReferentOperationMode.RefSym_Ref3:
                    // The full UID list is printed only in test mode and only when a full name is
                    // requested.
                    return UIDNameExtentions.DiscoverCustomDetailedReferentName_(refmode, Input, Strings.InputParametersPage_Ref_LinkedElectrodes, printUIDS && FullName);
                case ReferentOperationMode.EqlRef:
                    return Strings.InputParametersPage_Ref_RefElectrode;
                // Any remaining mode is treated as a single electrode reference. The full name
                // wraps it in the "electrode" format string, and the short name is the bare
                // electrode name without UIDs.
                default:
                    if (FullName)
                    {
                        // The last argument allows UIDs only in test mode. In normal mode both
                        // inner calls are identical, so the full and short names differ only by
                        // the Ref_Electrode wrapper.
                        return String.Format(Strings.InputParametersPage_Ref_Electrode, UIDNameExtentions.DiscoverCustomDetailedReferentName_(refmode, Input, "", printUIDS));
                    }
                    else
                    {
                        return UIDNameExtentions.DiscoverCustomDetailedReferentName_(refmode, Input, "", false);
                    }
            }
        }

        public static String GetReferentModeNameTip(this ReferentOperationMode refmode, InputComposite Input)
        {
            // These five modes have their own tooltip text. All other modes build the tooltip from
            // the full mode name under a common heading.
            switch (refmode)
            {
                case ReferentOperationMode.UndefinedRef:
                    return Strings.InputParametersPage_Ref_Unassigned_Tip;
                case ReferentOperationMode.InvalidRef:
                    return Strings.InputParametersPage_Ref_Invalid_Tip;
                case ReferentOperationMode.UnusedRef:
                    return Strings.InputParametersPage_Ref_Unused_Tip;
                case ReferentOperationMode.NotAppliedRef:
                    return Strings.InputParametersPage_Ref_Undetermined_Tip;
                case ReferentOperationMode.ReferentGrounded:
                    return Strings.InputParametersPage_Ref_Grounded_Tip;
            }
            // A full name is requested, so in test mode the tooltip can include UIDs. For
            // RefSym_Ref1 the result is the heading, a colon, a line break, and then the
            // linked-electrodes name.
            String mode_name = GetReferentModeName(refmode, Input, true);
            return String.Format("{0}:\n{1}", Strings.MontagesOptionsPage_RefIcon_Tip, mode_name);
        }

        /// <summary>
        /// Produces a longer description for the listed modes. Unlike the name and tooltip methods,
        /// modes such as InvalidRef, UnusedRef, NotAppliedRef and the single-electrode modes return
        /// an empty string here. Several texts append a notation hint in parentheses after '|', and
        /// that '|' becomes a newline below. The symmetric modes pass printUIDS directly, with no
        /// FullName switch.
        /// </summary>
        public static String GetReferentModeNameDescription(ReferentOperationMode refmode, InputComposite Input)
        {
            Boolean printUIDS = Program.TestModeEnabled;
            String res = null;
            switch (refmode)
            {
                case ReferentOperationMode.UndefinedRef:
                    res = Strings.InputParametersPage_Ref_Unassigned_Desc;
                    break;
                case ReferentOperationMode.ReferentJoinerMode:
                    res = String.Format("{0} | ({1})", Strings.InputParametersPage_Ref_Joined_Desc, Strings.InputParametersPage_Ref_DenotedByRef);
                    break;
                case ReferentOperationMode.ReferentExcludeMode:
                    res = Strings.InputParametersPage_Ref_Separated_Desc;
                    break;
                case ReferentOperationMode.ReferentGrounded:
                    res = Strings.InputParametersPage_Ref_Grounded_Desc; ;
                    break;
                case ReferentOperationMode.RefSym_Ref1:
                case ReferentOperationMode.RefSym_Ref2:
                    {
                        // Only Ref1 and Ref2 get the DenotedByAA hint. Ref3 in the next case uses
                        // the same linked-electrodes text without it, so its result contains no
                        // '|'.
                        res = String.Format("{0} | ({1})", UIDNameExtentions.DiscoverCustomDetailedReferentName_(refmode, Input, Strings.InputParametersPage_Ref_LinkedElectrodes_Desc, printUIDS), Strings.InputParametersPage_Ref_DenotedByAA);
                        break;
                    }
                case ReferentOperationMode.RefSym_Ref3:
                    res = UIDNameExtentions.DiscoverCustomDetailedReferentName_(refmode, Input, Strings.InputParametersPage_Ref_LinkedElectrodes_Desc, printUIDS);
                    break;
                case ReferentOperationMode.EqlRef:
                    res = String.Format("{0} | ({1})", Strings.InputParametersPage_Ref_Ref_Desc, Strings.InputParametersPage_Ref_DenotedByRef);
                    break;
                default:
                    return "";
            }

            if (!String.IsNullOrEmpty(res))
            {
                // '|' marks a line break in the description text. Modes not listed return ""
                // before this point.
                return res.Replace("|", "\n");
            }
            return "";
        }

        #region Configuration extensions

        /// <summary>
        /// Maps a band grid validation error to its localized message.
        /// </summary>
        public static String GetBandsErrorDescription(this BandGridError error)
        {
            switch (error)
            {
                case BandGridError.DuplicateName: return Strings.BandrangesOptionsPage_Error_DuplicateName;
                case BandGridError.DuplicateRange: return Strings.BandrangesOptionsPage_Error_DuplicateRange;
                case BandGridError.InvalidRange: return Strings.BandrangesOptionsPage_Error_InvalidRange;
                case BandGridError.NameNotSet: return Strings.BandrangesOptionsPage_Error_NameNotSet;
                case BandGridError.NoEnabledFormula: return Strings.BandrangesOptionsPage_Error_NoFormulaEnabled;
                case BandGridError.NoFormula: return Strings.BandrangesOptionsPage_Error_NoFormula;
                case BandGridError.ContainsFormula: return Strings.BandrangesOptionsPage_Error_ContainsExpression;
                // Unmapped errors fall back to the enum member name.
                default: return error.ToString();
            }
        }

        /// <summary>
        /// Returns the message for a montage lead error. DeviceMode selects the in-device wording
        /// when true, which is the default, and the in-file wording when false. It only matters for
        /// PrimaryAbsent and SecondaryAbsent. Unlisted joint types get the generic unknown-error
        /// text.
        /// </summary>
        public static String GetMontageErrorDescription(this LeadJointType jointtype, Int32 DeviceIndex = -1, Boolean DeviceMode = true)
        {
            switch (jointtype)
            {
                case LeadJointType.MeasureMode:
                    return Strings.MontagesOptionsPage_Error_CommonCoincide;
                case LeadJointType.PureCommon:
                    return Strings.MontagesOptionsPage_Error_NoDerivation;
                case LeadJointType.ComputedCommon:
                    return Strings.MontagesOptionsPage_Error_CommonDeviceMismatch;
                case LeadJointType.UserDefinedCommon:
                    return Strings.MontagesOptionsPage_Error_CommonTypeCombinationInvalid;
                case LeadJointType.PrimaryAbsent:
                    if (DeviceMode)
                    {
                        return Strings.MontagesOptionsPage_Error_PrimaryAbsentInDevice;
                    }
                    else
                    {
                        return Strings.MontagesOptionsPage_Error_PrimaryAbsentInFile;
                    }
                case LeadJointType.PrimaryInvalid:
                    return Strings.MontagesOptionsPage_Error_PrimaryInvalid;
                case LeadJointType.PrimaryReferent:
                    return Strings.MontagesOptionsPage_Error_PrimaryIsReferent;
                case LeadJointType.PrimaryUndefined:
                    return Strings.MontagesOptionsPage_Error_PrimaryNotAssigned;
                case LeadJointType.PrimaryNotRegistered:
                    return Strings.MontagesOptionsPage_Error_PrimaryNotRegistered;
                case LeadJointType.CommonReferentUndefined:
                    return Strings.MontagesOptionsPage_Error_CommonReferentNotSelected;
                case LeadJointType.MercedesUndefined:
                    // These reuse the common-referent message, filling its placeholder with "1" or
                    // "2".
                    return string.Format(Strings.MontagesOptionsPage_Error_CommonReferentNotSelected, "1");
                case LeadJointType.DrllUndefined:
                    return string.Format(Strings.MontagesOptionsPage_Error_CommonReferentNotSelected, "2");
                case LeadJointType.ReferentChannelAbsent:
                    return Strings.MontagesOptionsPage_Error_ReferentChannelAbsent;
                case LeadJointType.ReferentChannelNotRegistered:
                    return Strings.MontagesOptionsPage_Error_ReferentChannelNotRegistered;
                case LeadJointType.ReferentInvalid:
                    return Strings.MontagesOptionsPage_Error_RerefentInvalid;
                case LeadJointType.SecondaryAbsent:
                    if (DeviceMode)
                    {
                        return Strings.MontagesOptionsPage_Error_SecondaryAbsentInDevice;
                    }
                    else
                    {
                        return Strings.MontagesOptionsPage_Error_SecondaryAbsentInFile;
                    }
                case LeadJointType.SecondaryInvalid:
                    return Strings.MontagesOptionsPage_Error_SecondaryInvalid;
                case LeadJointType.SecondaryUndefined:
                    return Strings.MontagesOptionsPage_Error_SecondaryNotAssigned;
                case LeadJointType.SecondaryNotRegistered:
                    return Strings.MontagesOptionsPage_Error_SecondaryNotRegistered;
                default:
                    return Strings.MontagesOptionsPage_Error_CommonUnknown;
            }
        }

        /// <summary>
        /// Pair errors use the same messages as montage errors. This overload forwards all three
        /// arguments, but both DeviceIndex and DeviceMode must be supplied.
        /// </summary>
        public static String GetPairsErrorDescription(this LeadJointType jointtype, Int32 DeviceIndex, Boolean DeviceMode)
        {
            return GetMontageErrorDescription(jointtype, DeviceIndex, DeviceMode);
        }

        /// <summary>
        /// Maps an electrode grid error to its message. Only the two referent errors use
        /// DeviceIndex, and unlisted errors fall back to the enum member name.
        /// </summary>
        public static String GetElectrodesErrorDescription(this ElectrodeGridError error, Int32 DeviceIndex)
        {
            switch (error)
            {
                case ElectrodeGridError.ElectrodeRoleNotSet:
                    return Strings.CommutationsOptionsPage_Error_RoleNotSet;
                case ElectrodeGridError.InvalidCrossTypeRole:
                    return Strings.CommutationsOptionsPage_Error_InvalidCrossType;
                case ElectrodeGridError.InvalidReferentRole:
                    return Strings.CommutationsOptionsPage_Error_InvalidRefType;
                case ElectrodeGridError.InvalidSameTypeRole:
                    return Strings.CommutationsOptionsPage_Error_InvalidSameType;
                case ElectrodeGridError.ReferentNotComply:
                    // DeviceIndex −1 means no specific device. Otherwise the device number is
                    // shown 1-based, so index 0 is shown as "#1".
                    if (DeviceIndex == -1)
                    {
                        return Strings.CommutationsOptionsPage_Error_ReferentNotCompatible;
                    }
                    else
                    {
                        return Strings.CommutationsOptionsPage_Error_ReferentNotCompatible + " #" + (DeviceIndex + 1);
                    }
                case ElectrodeGridError.ReferentNotSelected:
                    if (DeviceIndex == -1)
                    {
                        return Strings.CommutationsOptionsPage_Error_ReferentNotSelected;
                    }
                    else
                    {
                        return Strings.CommutationsOptionsPage_Error_ReferentNotSelected + " #" + (DeviceIndex + 1);
                    }
                case ElectrodeGridError.DeviceNotSelected:
                    return Strings.CommutationsOptionsPage_Error_DeviceNotSelected;
                case ElectrodeGridError.ElectrodeCoordCollapse:
                    return Strings.CommutationsOptionsPage_Error_CoordCollapse;
                case ElectrodeGridError.ElectrodeCoordTooClose:
                    return Strings.CommutationsOptionsPage_Error_CoordTooClose;
                case ElectrodeGridError.DuplicateElectrodeNames:
                    return Strings.CommutationsOptionsPage_Error_DuplicateNames;
                case ElectrodeGridError.DuplicateRole:
                    return Strings.CommutationsOptionsPage_Error_DuplicateRole;
                case ElectrodeGridError.NameEmpty:
                    return Strings.CommutationsOptionsPage_Error_EmptyName;
                default:
                    return error.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Length in characters above which GetPatientDescription shortens the patient name when
        /// name reduction is allowed.
        /// </summary>
        const Int32 PatientNameMaxLength = 50;

        /// <summary>
        /// Joins selected patient fields into one line, in the order of
        /// Config.Data.PrintPar.PatInfoIDCodeList. Fields are separated by ", ", or by a single
        /// space for the exam/clinic and date/time pairs. Most fields use their stored text, but
        /// name, birth date, age, sex, exam type and study date and time are reformatted. A null
        /// patinfo or a null field list gives an empty string. For example, the list [name, sex,
        /// study date, study time] with a male patient "A B" gives "A B, M, &lt;date&gt;
        /// &lt;time&gt;".
        /// </summary>
        public static String GetPatientDescription(this PatientInformation patinfo, Session session, Boolean AllowNameReduction = false)
        {
            StringBuilder sb = new StringBuilder();
            if (patinfo != null)
            {
                // Read once before the loop. It is used only when StudyDate or StudyTime appears
                // in the list.
                DateTime test = patinfo.GetExamDateTime(true);
                if (Config.Data.PrintPar.PatInfoIDCodeList != null)
                {
                    UInt32 prev_id = 0;
                    // Fields appear in the order of the print settings list. prev_id tracks the
                    // field just written so that related pairs can be joined with a space instead
                    // of ", ".
                    foreach (Int32 lid in Config.Data.PrintPar.PatInfoIDCodeList)
                    {
                        // List entries are Int32 codes. They are cast to UInt32 so they can be
                        // compared with PatientInformationFields values and passed to GetValue.
                        UInt32 locID = (UInt32)lid;
                        String str = patinfo.GetValue(locID);

                        // Comma separation is the default. Only the exam/clinic and date/time
                        // adjacency checks below switch it to a single space.
                        Boolean shiftarrows = true;

                        if (locID == (UInt32)PatientInformationFields.PatName)
                        {
                            if (String.IsNullOrEmpty(str))
                            {
                                str = CommonStrings.Pat_UnknownPatient;
                            }
                            else if (AllowNameReduction)
                            {
                                // While the name is longer than 50 characters and has more than
                                // two words, the second-to-last word is dropped on each pass. For
                                // example, "A B C D" becomes "A B D", then "A D". The first and
                                // last words are always kept, so a long name of two words or fewer
                                // is left as it is.
                                while (str.Length > PatientNameMaxLength)
                                {
                                    List<String> words = CommonProc.SplitToWords(str);
                                    // Stops once the name can no longer shrink. Without this, the
                                    // loop would never end for a long name of one or two words.
                                    if ((words.Count == 0) || (words.Count <= 2))
                                    {
                                        break;
                                    }

                                    StringBuilder newval = new StringBuilder();
                                    // Copies every word except the last two, then adds the last
                                    // word, so each pass drops exactly one word and joins the rest
                                    // with single spaces.
                                    for (Int32 i = 0; i < words.Count - 2; i++)
                                    {
                                        newval.AppendFormat("{0} ", words[i]);
                                    }
                                    newval.AppendFormat("{0}", words[words.Count - 1]);
                                    str = newval.ToString();
                                }
                            }
                        }

                        if (locID == (UInt32)PatientInformationFields.DateOfBirth)
                        {
                            // The birth date is always rebuilt from its DateTime value in the
                            // short date format of the current thread culture, replacing whatever
                            // GetValue returned.
                            str = patinfo.GetBirthDate_DateTime().ToShortDateString();
                        }
                        if (locID == (UInt32)PatientInformationFields.SessionAge)
                        {
                            // The age text comes from GetPatientAgeString, which falls back to the
                            // unknown-age text when no usable age exists.
                            str = GetPatientAgeString(patinfo, session);
                        }
                        if (locID == (UInt32)PatientInformationFields.Sex)
                        {
                            if (!String.IsNullOrEmpty(str))
                            {
                                // Only the first character of the sex field is shown.
                                str = str.Substring(0, 1);
                            }
                        }
                        if (locID == (UInt32)PatientInformationFields.ExamID)
                        {
                            ExaminationMethodId id1 = ExaminationMethodId.SimpleEEG;
                            id1 = patinfo.GetExaminationID();

                            // The ID is shown as its caption text. For example, VEP prints the
                            // ErpEEG caption string.
                            str = ConfigExtentions.GetExaminationIDName(id1);
                        }
                        // Clinic placed right after the examination type is joined with a space,
                        // not a comma.
                        if ((locID == (UInt32)PatientInformationFields.ExamClinic) && (prev_id == (UInt32)PatientInformationFields.ExamID))
                        {
                            shiftarrows = false;
                        }
                        // Study date and time come from GetExamDateTime; when that is
                        // DateTime.MinValue, the stored field text is used instead. Date and time
                        // that appear next to each other, in either order, are joined with a
                        // space.
                        if ((locID == (UInt32)PatientInformationFields.StudyDate) && (test != DateTime.MinValue))
                        {
                            // ToShortDateString and ToLongTimeString follow the current thread
                            // culture, not Config.Data.CurrentCultureInfo.
                            str = test.ToShortDateString();

                            if (prev_id == (UInt32)PatientInformationFields.StudyTime)
                            {
                                shiftarrows = false;
                            }
                        }
                        if ((locID == (UInt32)PatientInformationFields.StudyTime) && (test != DateTime.MinValue))
                        {
                            str = test.ToLongTimeString();

                            if (prev_id == (UInt32)PatientInformationFields.StudyDate)
                            {
                                shiftarrows = false;
                            }
                        }
                        // Empty fields are skipped entirely, so no stray separators are left
                        // behind.
                        if (!String.IsNullOrEmpty(str))
                        {
                            // No separator goes before the first non-empty field, so the result
                            // never starts with ", ".
                            if (sb.Length > 0)
                            {
                                if (shiftarrows)
                                {
                                    sb.Append(", ");
                                }
                                else
                                {
                                    sb.Append(" ");
                                }

                            }

                            sb.Append(str);
                        }

                        // prev_id is updated even for skipped empty fields. A study date followed
                        // by an empty field and then the study time is therefore joined with ", ",
                        // not a space.
                        prev_id = locID;
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Formats the patient's age at the given session. A null PatInfo, a null age, or an age of
        /// 200 years or more gives the unknown-age text.
        /// </summary>
        public static String GetPatientAgeString(this PatientInformation PatInfo, Session session)
        {
            if (PatInfo != null)
            {
                DateDiff age = PatInfo.GetPatientAge(session);

                // Ages of 200 years or more are treated as unset and shown as unknown age.
                if ((age != null) && (age.Years < 200))
                {
                    // Both extra values are passed through to the age formatter unchanged.
                    String pos1 = ((PatInfo != null) ? PatInfo.GetValue((PatInfoIDEx)4102) : "");
                    String pos2 = ((PatInfo != null) ? PatInfo.GetValue((PatInfoIDEx)4103) : "");

                    return age.ToAgeString(pos1, pos2);
                }
            }

            return CommonStrings.Pat_UnknownAge;
        }

        /// <summary>
        /// Maps a power-supply state to its document-form tooltip. UndefinedSupply and any unlisted
        /// state return an empty string, which GetPowerDescriptionText treats as nothing to show.
        /// </summary>
        public static String GetBatteryIndicatorTooltip(PowerSupplyMode mode)
        {
            switch (mode)
            {
                case PowerSupplyMode.UndefinedSupply:
                    break;
                case PowerSupplyMode.BatteryCondition_High:
                    return Strings.DocumentForm_BatteryHigh;
                case PowerSupplyMode.BatteryCondition_Used:
                    return Strings.DocumentForm_BatteryUsed;
                case PowerSupplyMode.WiredSupply_AC:
                    return Strings.DocumentForm_BatteryWiredAC;
                case PowerSupplyMode.WiredSupply_USB:
                    return Strings.DocumentForm_BatteryWiredUSB;
                case PowerSupplyMode.DischargedBattery:
                    return Strings.DocumentForm_BatteryCharging;
                case PowerSupplyMode.BatteryCondition_Low:
                    return Strings.DocumentForm_BatteryLow;
                case PowerSupplyMode.BatteryCondition_Med:
                    return Strings.DocumentForm_BatteryMed;
                case PowerSupplyMode.BatteryCondition_Critical:
                    return Strings.DocumentForm_BatteryCritical;
            }
            return "";
        }

        #region Media tool tipes

        /// <summary>
        /// Maps a media file validation result to a localized message. The two empty-list codes
        /// share one message, and any other code returns an empty string.
        /// </summary>
        public static String GetFileValidateErrorString(this MediaFileErrorCode error)
        {
            switch (error)
            {
                case MediaFileErrorCode.FileListEmpty:
                case MediaFileErrorCode.FileListIdEmpty: return Strings.BioPresentationWindow_Error_File_EmptyList;
                case MediaFileErrorCode.FileDoesNotExists: return Strings.BioPresentationWindow_Error_File_NotExists;
                case MediaFileErrorCode.FileLoadError: return Strings.BioPresentationWindow_Error_File_NotLoaded;
                case MediaFileErrorCode.FileNotSelected: return Strings.BioPresentationWindow_Error_File_NotSelected;
            }
            return "";
        }

        /// <summary>
        /// Builds the message for a media presenter error. The picture, audio and video variants of
        /// the same failure share the generic file messages from GetFileValidateErrorString, and
        /// the media kind appears only in the optional prefix. Game errors have their own texts,
        /// and unmapped codes show the enum member name.
        /// </summary>
        public static String GetPresenterErrorString(this PresenterErrorCode error, Boolean AppendMediaType)
        {
            String res = "";
            switch (error)
            {
                // OK always returns an empty string, even if AppendMediaType is set.
                case PresenterErrorCode.OK:
                    return "";
                case PresenterErrorCode.PictureFileListEmpty:
                case PresenterErrorCode.AudioFileListEmpty:
                case PresenterErrorCode.VideoFileListEmpty:
                    res = GetFileValidateErrorString(MediaFileErrorCode.FileListEmpty);
                    break;
                case PresenterErrorCode.PictureFileNotSelected:
                case PresenterErrorCode.AudioFileNotSelected:
                case PresenterErrorCode.VideoFileNotSelected:
                    res = GetFileValidateErrorString(MediaFileErrorCode.FileNotSelected);
                    break;
                case PresenterErrorCode.PictureFileDoesNotExists:
                case PresenterErrorCode.AudioFileDoesNotExists:
                case PresenterErrorCode.VideoFileDoesNotExists:
                    res = GetFileValidateErrorString(MediaFileErrorCode.FileDoesNotExists);
                    break;
                case PresenterErrorCode.PictureFileLoadError:
                case PresenterErrorCode.AudioFileLoadError:
                case PresenterErrorCode.VideoFileLoadError:
                    res = GetFileValidateErrorString(MediaFileErrorCode.FileLoadError);
                    break;

                case PresenterErrorCode.GameVersionInvalid:
                    res = Strings.BioPresentationWindow_Error_LibraryVersionFail;
                    break;
                case PresenterErrorCode.GameVideoSystemError:
                    res = Strings.BioPresentationWindow_Error_GraphicsFail;
                    break;
                case PresenterErrorCode.GameResourceError:
                    res = Strings.BioPresentationWindow_Error_GameResourceFail;
                    break;
                case PresenterErrorCode.GameMediaFoundationError:
                    res = Strings.BioPresentationWindow_Error_MediaFoundationFail;
                    break;
                case PresenterErrorCode.GameFileNotFound:
                    res = Strings.BioPresentationWindow_Error_GameFileNotFound;
                    break;

                case PresenterErrorCode.GameFileLoadError:
                    res = Strings.BioPresentationWindow_Error_GameFileLoadError;
                    break;
                default:
                    res = error.ToString();
                    break;
            }

            StringBuilder sb = new StringBuilder();

            if (AppendMediaType)
            {
                // Only one prefix is added. When an error code matches more than one mask, the
                // checks are tried in the order audio, picture, video, game.
                if ((error & PresenterErrorCode.AudioMask) != 0)
                {
                    sb.AppendFormat("{0}: ", Strings.BioPresentationWindow_ErrorPrefix_Audio);
                }
                else if ((error & PresenterErrorCode.PictureMask) != 0)
                {
                    sb.AppendFormat("{0}: ", Strings.BioPresentationWindow_ErrorPrefix_Image);
                }
                else if ((error & PresenterErrorCode.VideoMask) != 0)
                {
                    sb.AppendFormat("{0}: ", Strings.BioPresentationWindow_ErrorPrefix_Video);
                }
                else if ((error & PresenterErrorCode.GameMask) != 0)
                {
                    sb.AppendFormat("{0}: ", Strings.BioPresentationWindow_ErrorPrefix_Game);
                }
            }

            sb.Append(res);

            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Подготовка строки описания устройства
        /// </summary>
        public static String GetPowerDescriptionText(DeviceDescription DevDesc, Boolean AddDevDescEnabled)

        {
            // Null is returned for a missing description or resource. This differs from the empty
            // string returned when no power text applies or device text is turned off.
            if (DevDesc == null)
            {
                return null;
            }
            Resource_Base chDev = DevDesc.Resource;
            if (chDev == null)
            {
                return null;
            }

            // Only the low byte of the power mode is read. When bit 0x80 is set, the remaining
            // seven bits are shown as a percentage. For example, 0xCB gives 0xCB & ~0x80 = 75,
            // which is shown as "75 %".
            Int32 code = (Int32)chDev.PowerMode & 0xFF;

            String name = "";
            if ((code & 0x80) > 0)
            {
                // Clearing the flag bit leaves a value from 0 to 127, which is printed as it is.
                Int32 percent = code & (~0x80);
                // A flagged value with zero percent returns null rather than an empty string, so
                // callers can tell "no reading" apart from "nothing to show".
                if (percent == 0)
                {
                    return null; //Не определен
                }
                name = String.Format("{0} %", percent);
            }
            else
            {
                // Without the 0x80 flag, the mode is mapped to a fixed battery or wired-supply
                // tooltip instead.
                name = ConfigExtentions.GetBatteryIndicatorTooltip(chDev.PowerMode.Condition());
            }

            String resStr = "";
            if (!String.IsNullOrWhiteSpace(name))
            {
                // An empty string is returned whenever AddDevDescEnabled is false, even if a power
                // state was found.
                if (AddDevDescEnabled)
                {
                    // The trimmed device text from GetLocalizedDeviceDescription is followed by a
                    // colon and the power text, for example "<device name> Version: <version> S/n:
                    // <serial>: 75 %".
                    resStr = String.Format("{0}: {1}", GetLocalizedDeviceDescription(DevDesc).Trim(), name);
                }
            }

            return resStr;
        }


        /// <summary>
        /// Formats elapsed recording time, given in seconds, for the memory-card state text,
        /// optionally against a limit. ShortModeEnabled leaves out the title so the result can
        /// follow a state label. RecordLengthLimit is positive for a bounded recording, negative
        /// for an open-ended one, and zero to show the elapsed time alone.
        /// </summary>
        public static String GetRecordingLengthDescription(this Int32 RecordLength, Int32 RecordLengthLimit, Boolean ShortModeEnabled)
        {
            StringBuilder sb = new StringBuilder();
            Int32 time = 0;
            // Offset and SecHidden are always set, and the branch below adds either MinPresent or
            // MinHidden.
            ShowTimeOptions stOption = ShowTimeOptions.Offset | ShowTimeOptions.SecHidden;
            // At 60 seconds or more, the time is rounded down to whole minutes and seconds are
            // hidden. For example, 125 s is integer-divided to 2 and multiplied by 60, giving 120.
            // Below 60, the raw seconds are used.
            if (RecordLength >= 60)
            {
                stOption |= ShowTimeOptions.MinPresent;
                // Integer division has already dropped the remainder before FloorDown is applied.
                // For example, 179 / 60 = 2, so 179 s is shown as 2 minutes.
                time = CommonProc.FloorDown(RecordLength / 60) * 60;
            }
            else
            {
                stOption |= ShowTimeOptions.MinHidden;
                time = RecordLength;
            }


            // A positive limit shows "elapsed / limit" text, with the limit also rounded down to
            // whole minutes.
            if (RecordLengthLimit > 0)
            {
                String formula = Strings.HardwareOptionsPage_MemoryCardState_RecBounds;
                if (!ShortModeEnabled)
                {
                    formula = String.Format("{0} {1}", Strings.HardwareOptionsPage_MemoryCardState_RecOnTitle, formula);
                }
                else
                {
                    // Short mode leaves out the title and starts with ": ", so the text can be
                    // appended straight after a state label, as GetRecordingStateDescription does.
                    formula = ": " + formula;
                }

                // The limit is rounded down in the same way, so a limit under 60 s becomes 0. For
                // example, 45 s is shown as zero minutes.
                Int32 tlim = CommonProc.FloorDown(RecordLengthLimit / 60) * 60;
                ShowTimeOptions stLOption = ShowTimeOptions.Offset | ShowTimeOptions.MinPresent | ShowTimeOptions.SecHidden;

                // The RecBounds resource is filled with the elapsed time first and the limit
                // second, both rendered by ShowTimeOffset in whole minutes when they reach 60 s or
                // more.
                sb.AppendFormat(formula,
                    CommonProc.ShowTimeOffset(time, stOption, ShowTimeMode.High, true, true),
                    CommonProc.ShowTimeOffset(tlim, stLOption, ShowTimeMode.High, true, true));
            }
            else
            {
                String formula = "{0}";
                if (!ShortModeEnabled)
                {
                    formula = String.Format("{0} {1}", Strings.HardwareOptionsPage_MemoryCardState_RecOnTitle, formula);
                }
                else
                {
                    formula = ": " + formula;
                }

                // A negative limit means no bound and adds "..." after the elapsed time. A limit
                // of zero shows the elapsed time alone.
                if (RecordLengthLimit < 0)
                {
                    formula = formula + "...";
                }

                // With a limit of 0 and short mode, this gives ": " plus the time. For example, 45
                // s is shown as raw seconds with minutes hidden.
                sb.AppendFormat(formula, CommonProc.ShowTimeOffset(time, stOption, ShowTimeMode.High, true, true));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the memory-card or ambulatory recording state text for the document form. It
        /// returns null for a null session or when input is not allowed, and an empty string for
        /// unmapped non-ambulatory card states. For example, Writing_DataBuffering with
        /// RecordLength 125 and limit 0 gives the in-progress text, then ": ", then 120 s shown in
        /// minutes.
        /// </summary>
        public static String GetRecordingStateDescription(Session session, InternalParametersStatus paramStatus)
        {
            String res = null;
            if (session != null)
            {
                Boolean gotparams = false;

                // Null is returned when the session does not allow input. Only the in-progress
                // card state and ambulatory AMB_ON get elapsed-time details appended.
                if (session.Parameters.InputAllowed)
                {
                    // IsAmbulant decides what is reported. Non-ambulatory sessions show the
                    // mirrored card state, and ambulatory sessions show the examination mode
                    // itself.
                    if (!session.Parameters.ExamMode.IsAmbulant())
                    {
                        switch (session.Parameters.RecMirroringState)
                        {
                            case RelativeCardRecordState.Device_NotPresent: res = Strings.DocumentForm_SDCard_Unavailable; break;
                            case RelativeCardRecordState.Error_UnassignedValue: res = Strings.DocumentForm_SDCard_Unknown; break;
                            case RelativeCardRecordState.Writing_Archive: res = Strings.DocumentForm_SDCard_Closed; break;
                            case RelativeCardRecordState.Writing_DataBuffering: res = Strings.DocumentForm_SDCard_InProgress; gotparams = true; break;
                            case RelativeCardRecordState.Writing_DataSized: res = Strings.DocumentForm_SDCard_Ready; break;
                            default:
                                res = "";
                                break;
                        }
                    }
                    else
                    {
                        switch (session.Parameters.ExamMode)
                        {
                            case SessionExaminationMode.AMB_ON: res = Strings.DocumentForm_SDCard_Amb_On; gotparams = true; break;
                            case SessionExaminationMode.AMB_OFF: res = Strings.DocumentForm_SDCard_Amb_Off; break;
                            default:
                            // Any ambulatory mode other than ON or OFF is reported as unknown.
                            case SessionExaminationMode.AMB_UNDEFINED: res = Strings.DocumentForm_SDCard_Amb_Unknown; break;
                        }
                    }
                }

                // paramStatus may be null, and then the state text is returned without any time.
                if (gotparams && (paramStatus != null))
                {
                    res = String.Format("{0}{1}", res, GetRecordingLengthDescription(paramStatus.RecordLength, paramStatus.RecordLengthLimit, true));
                }
            }
            return res;
        }

        /// <summary>
        /// Builds a device label from the decoded device name plus the fixed English " Version:"
        /// and " S/n:" fields when a resource exists. Otherwise it uses only the decoded driver
        /// name.
        /// </summary>
        public static String GetLocalizedDeviceDescription(DeviceDescription DevDesc)
        {
            if (DevDesc != null)
            {
                StringBuilder sb = new StringBuilder();

                if (DevDesc.Resource != null)
                {
                    // Device names may contain %KEY markers, so they are decoded before being
                    // shown.
                    sb.Append(DecodeLocalizedString(DevDesc.Resource.GetDeviceName()));

                    sb.AppendFormat(" Version: {0}", DevDesc.Resource.Version);
                    sb.AppendFormat(" S/n: {0}", DevDesc.Resource.SerialNumber);
                }
                else
                {
                    sb.Append(DecodeLocalizedString(DevDesc.GetDeviceDriverName(false)));
                }

                return sb.ToString();
            }
            // A null description shows "-" rather than an empty string.
            return "-";
        }

        /// <summary>
        /// Installs GetResouceString_ as the processor's string lookup delegate, so the processor
        /// resolves resource IDs through this assembly's Strings table and the configured culture.
        /// Assigning with '=' replaces any delegate set earlier.
        /// </summary>
        public static void LinkResource(this DataProcessorBase processor)
        {
            processor.GetResourceString = new GetString(GetResouceString_);
        }

        /// <summary>
        /// ResourceManager.GetString throws if ResourceID is null, so callers of the delegate must
        /// pass a non-null ID.
        /// </summary>
        private static String GetResouceString_(String ResourceID)
        {
            // Lookups use the configured UI culture, not the thread culture. A missing resource
            // gives null.
            return Strings.ResourceManager.GetString(ResourceID, Config.Data.CurrentCultureInfo);
        }
    }
}
