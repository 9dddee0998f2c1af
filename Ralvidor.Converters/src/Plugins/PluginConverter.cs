/*
 * Two MEF-exported functions convert an MDFF or EEG file into a GARLARA file through the matching
 * import processor and return the output name on success or null on failure. Both run the import
 * through LaunchConverter.
 */
using Ralvidor.Converters.Import;
using Ralvidor.ObsaNor;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor.Depository;
using System;
using System.ComponentModel.Composition;

namespace Ralvidor.Converters.Plugins
{
    class PluginConverter
    {
        /// <summary>
        /// The string is the MEF contract name a host uses to find this method.
        /// </summary>
        [Export("MDFF2GARLARAConverter")]
        public string ConvertMDFF2GARLARA(string mdffFileName, string garlaraFileName)
        {
            // Writes a banner to the console only for the MDFF path.
            Console.WriteLine("======ConvertMDFF2GARLARA=======");
            ImportBase import = new ImportDataProcessorMDFF(mdffFileName, garlaraFileName, null);
            LaunchConverter(import);
            if (import.ErrorCode == EEG9ErrorCode.DoNothing)
            {
                return garlaraFileName;
            }
            return null;
        }

        [Export("EEG2GARLARAConverter")]
        public string ConvertEEG2GARLARA(string EegFileName, string GarlaraFileName)
        {  
            ImportBase import = new ImportDataProcessorEEG(EegFileName, GarlaraFileName, null);
            LaunchConverter(import);
            if (import.ErrorCode == EEG9ErrorCode.DoNothing)
            {
                return GarlaraFileName;
            }
            return null;
        }

        /// <summary>
        /// Processing runs only if initialization succeeds. ErrorCode is seeded with
        /// InvokeCancelRequiredForProcessor, and if no step replaces it, it is set to DoNothing,
        /// which the callers read as success.
        /// </summary>
        private void LaunchConverter(ImportBase import)
        {
            import.ErrorCode = EEG9ErrorCode.InvokeCancelRequiredForProcessor;
            if (import.InitializeFileProcessing())
            {
                import.ProcessDataInterval();
                import.FinalizeFileProcessing();
            }
            if (import.ErrorCode == EEG9ErrorCode.InvokeCancelRequiredForProcessor)
            {
                import.ErrorCode = EEG9ErrorCode.DoNothing;
            }
        }
    }
}
