/*
 * Builds the importer that matches a foreign data file type and runs it as a background job with
 * progress. CreateConverter picks the converter class, fills shared import parameters from
 * configuration and returns the dialog title through a ref argument. LaunchConverter then runs
 * initialize, process and finalize on the converter and publishes the outcome in the static
 * ResultErrorCode and ResultErrorMessage. Those two fields are shared by all callers and hold the
 * result of the most recent launch.
 */
using System.Linq;

using NLog;
using Ralvidor.CommonData;
using Ralvidor.Processing;
using Ralvidor.Essentials;
using Ralvidor.Converters.Import;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
    public class ImportManager
    {
        public static EEG9ErrorCode ResultErrorCode = EEG9ErrorCode.Success;
        public static string ResultErrorMessage = "";

        private static IProgressAffordable ProgressControl = null;

        private static bool CheckConditions(ImportBase converter)
        {
            bool bOK = true;
            return bOK;
        }

        /// <summary>
        /// Runs the converter (open the files, convert, close them) in the background with the
        /// progress the options ask for. ResultErrorCode and ResultErrorMessage tell how it ended:
        /// Success, Cancelled when the user broke it off, or the converter's error.
        /// </summary>
        public static void LaunchConverter(ImportBase converter, string Title, ProgressOptions Options)
        {
            // Clears any error left from an earlier run, so a reused converter does not report a
            // stale failure.
            converter.ErrorCode = EEG9ErrorCode.Success;
            converter.ErrorMessage = "";
            if (CheckConditions(converter))
            {
                DataProcessManager.RunInBackground(converter, () =>
                {
                    if (converter.InitializeFileProcessing())
                    {
                        converter.ProcessDataInterval();
                        converter.FinalizeFileProcessing();
                    }
                    else if (converter.ErrorCode == EEG9ErrorCode.Success)
                    {
                        // An initialization failure that set no error of its own is forced to
                        // ERROR, so the result can never read Success when nothing was converted.
                        converter.ErrorCode = EEG9ErrorCode.ERROR;
                    }
                }, Options, Title, ProgressControl);
            }
            // A user cancel takes precedence over whatever error code the converter set.
            ResultErrorCode = converter.Cancelled ? EEG9ErrorCode.Cancelled : converter.ErrorCode;
            ResultErrorMessage = converter.ErrorMessage;
        }

        public static ImportBase CreateConverter(ForeignDataFileType FileType, string SourceFile, string TargetGarlaraFile,
            ExternalApplicationMode ExternalAppMode, ref string Title)
        {
            ImportBase converter = null;
            // Every converter shares these parameters: the fragmented block length and the free
            // disk space needed for the target file, both read from the tuning configuration.
            ImportTypeParametersBase typePar = new ImportTypeParametersBase(FileType);
            typePar.GARLARAFragmentedBlockSeconds = Config.Data.TunePar.FragmentedBlockSeconds;
            typePar.FileCreate_FreeDiskSpace_Bytes = Config.Data.TunePar.FileCreate_Import_FreeDiskSpace_Bytes;
            switch (FileType)
            {
                case ForeignDataFileType.CloudRawEEG:
                    converter = new ImportDataProcessorEEG(SourceFile, TargetGarlaraFile, typePar);
                    Title = Strings.Import_ImportFromWinEEG_Caption;
                    break;
                case ForeignDataFileType.MDFF:
                    converter = new ImportDataProcessorMDFF(SourceFile, TargetGarlaraFile, typePar);
                    Title = Strings.Import_ImportFromMDFF_Caption;
                    break;
                case ForeignDataFileType.EDF:
                    {
                        EDFImportMode edfMode = EDFImportMode.ApplyMappingTable;
                        ObsaNor.ViewComposite montage = null;
                        // For this mode, channels are mapped to a model montage instead of the
                        // mapping table.
                        if (ExternalAppMode == ExternalApplicationMode.NeuroloadResearch) //if NLR
                        {
                            edfMode = EDFImportMode.MapToModel;
                            var nl = Program.MontageList.Where(x => x.Parameters.ServiceID == "evox").ToList();
                            if (nl != null)
                            {
                                // Picks the "evox" montage with the lowest Rating. The strict
                                // less-than keeps the first of any ties, so ratings 5, 2, 2 select
                                // the second item.
                                int prior = int.MaxValue;
                                foreach (var item in nl)
                                {
                                    if (item.Parameters.Rating < prior)
                                    {
                                        prior = item.Parameters.Rating;
                                        montage = item;
                                    }
                                }
                            }
                            // Falls back to the list's own service lookup when no montage carries
                            // the "evox" service ID.
                            if (montage == null)
                                montage = Program.MontageList.GetServiceItem("evox", true, true, true);
                        }
                        converter = new ImportDataProcessorEDF(SourceFile, TargetGarlaraFile, typePar, edfMode, montage);
                        Title = Strings.Import_ImportFromEDF_Caption;
                    }
                    break;
                case ForeignDataFileType.CloudRec:
                    converter = new ImportDataProcessorREC(SourceFile, TargetGarlaraFile, typePar);
                    Title = Strings.Import_ImportFromREC_Caption;
                    break;
                case ForeignDataFileType.SmartEEG:
                    converter = new ImportDataProcessorSmartEEG(SourceFile, TargetGarlaraFile, typePar, Program.CommProfileList.ToList());
                    Title = Strings.Import_ImportFromSmartEEG_Caption;
                    break;
                // A firmware package is recognised but handled elsewhere, so null is returned
                // without an error report.
                case ForeignDataFileType.FirmwarePackage:
                    return null; //it is not an exception case!
                // Both this case and the next report an error and return a null converter. Any
                // file type with no case here returns null silently, and Title is left untouched.
                case ForeignDataFileType.Undefined:
                    ErrorManager.ProcessError(EEG9ErrorCode.UnknownImportForeignFileType);
                    break;
                case ForeignDataFileType.Unsupported:
                    ErrorManager.ProcessError(EEG9ErrorCode.ImportConvertersNotImplemented);
                    break;
            }
            return converter;
        }
    }
}
