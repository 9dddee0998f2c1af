/*
 * Drives firmware maintenance of an attached device from the UI: flashing a file the user picks,
 * resetting the firmware, and checking an update service for a newer package. A flash goes through
 * WriteFile. It turns a package archive into a raw image file, opens a DeviceInput session with
 * FirmwareUpdateBegin, runs FirmwareUpdateProcess on a background task while a stage callback
 * drives the progress meter, and ends the session with FirmwareUpdateEnd. Reset and flash both
 * turn a nonzero HAL error into an EEG9ErrorCode and pass it to ErrorManager. The update check
 * names the main device's firmware through GetFirmwareFileName and runs its network calls inside a
 * modal progress form.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Windows.Forms;
using Ralvidor.Hardware;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Ralvidor.Converters.Import;

namespace Ralvidor.EEG9
{
    public class FirmwareUpdateManager
    {
        /// <summary>
        /// Outcome of GetFirmwareFileName; only OK lets the update check go on to query the update
        /// service.
        /// </summary>
        public enum GetFirmwareFileNameError
        {
            OK = 0,
            NoDevice,
            NotImplemented,
            NotSupported,
            Unknown
        }

        /// <summary>
        /// Returns false when there is no device or the user cancels the file dialog; otherwise
        /// returns WriteFile's result for the chosen path.
        /// </summary>
        public bool LaunchUpdate(DeviceDescription desc)
        {
            if (desc == null)
                return false;
            var ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                var manager = new FirmwareUpdateManager();
                return manager.WriteFile(desc, ofd.FileName);
            }
            return false;
        }

        public bool LaunchReset(DeviceDescription desc)
        {
            if (desc == null)
                return false;
            return Reset(desc);
        }

        /// <summary>
        /// Shows a modal marquee progress form and does all the work in its Shown handler, so the
        /// form is on screen while the service is queried. ShowDialog blocks until that handler
        /// calls Close, and only then is the form disposed. Returns true on every path.
        /// </summary>
        public bool LaunchCheckUpdates()
        {
            ProgressFormEx form = new ProgressFormEx
            {
                CloseEnabled = true,
                StartPosition = FormStartPosition.CenterParent,
                ControlBox = false
            };
            form.progressBar.MarqueeAnimationSpeed = 7;
            string taskCaption = "_Check updates...";
            string subCaption = "_Check for firmware updates...";
            ProgressOptions opt = ProgressOptions.ProgressMeter | ProgressOptions.SubCaption;
            IProgressAffordable prgAff = form as IProgressAffordable;
            prgAff.UpdateProgressText(subCaption, false);
            prgAff.InitializeEx(taskCaption, opt, null);
            // If no firmware name can be derived for the main device, nothing is shown and the
            // form simply closes.
            form.Shown += async (s, e) =>
            {
                string filename = "";
                DeviceDescription desc = DeviceDetector.GetMainCompatibleDeviceDescription(Config.Data.InputDefPar);
                var error = GetFirmwareFileName(desc, ref filename);
                if (error == GetFirmwareFileNameError.OK)
                {
                    try
                    {
                        var updateManager = new AppUpdateManager();
                        FirmawareInfo info = await updateManager.GetActualFirmwareInfoAsync(filename);
                        if (info != null)
                        {
                            string firmwareVersion = info.FirmwareVersion;

                            DialogResult askResult = MessageBox.Show(
                                $"New firmware version detected, download and upgrade now?",
                                "New Version", MessageBoxButtons.YesNo);
                            if (askResult == DialogResult.Yes)
                            {
                                byte[] bytes = await updateManager.GetFirmwareStreamAsync(info);
                                if (bytes != null)
                                {
                                    // The downloaded package is saved under a relative name, so it
                                    // lands in the process's current directory. A firmware type
                                    // "X" with version "1.2" gives "X_1.2.zip".
                                    string outputFile = info.FirmwareType + "_" + info.FirmwareVersion + ".zip";
                                    File.WriteAllBytes(outputFile, bytes);
                                    MessageBox.Show("OutputFile: " + outputFile);
                                }
                            }
                        }
                        else
                            MessageBox.Show("No actual firmware!");
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                }
                // Runs on every path through the handler. Without it the ShowDialog call below
                // would never return.
                form.Close();
            };
            form.ShowDialog();
            form.Dispose();
            return true;
        }

        /// <summary>
        /// The fixed name is assigned before any check, so callers get it back even when the result
        /// is NoDevice. All hardware versions in the break groups fall through to OK; the listed
        /// unimplemented ones give NotImplemented, and any version not listed gives NotSupported.
        /// </summary>
        public static GetFirmwareFileNameError GetFirmwareFileName(DeviceDescription devDesc, ref string filename)
        {
            filename = null;
            filename = "RalvidorBT_v2";
            if (devDesc == null)
                return GetFirmwareFileNameError.NoDevice;
            if (devDesc.Resource == null)
                return GetFirmwareFileNameError.NoDevice;

            GetFirmwareFileNameError error = GetFirmwareFileNameError.OK;
            switch (devDesc.Resource.Version)
            {
                case DeviceHardwareVersion.EEG8i:
                case DeviceHardwareVersion.EEG16i:
                case DeviceHardwareVersion.EEG16iV11:
                case DeviceHardwareVersion.EEG19iV11:
                case DeviceHardwareVersion.EEG21i:
                case DeviceHardwareVersion.EEG30iV11:
                    break;
                case DeviceHardwareVersion.EEG32iV11:
                case DeviceHardwareVersion.EEG32iV12:
                    break;
                case DeviceHardwareVersion.EEG63iV11:
                case DeviceHardwareVersion.EEG64iV11:
                    break;
                case DeviceHardwareVersion.EEG128iV11:
                    break;
                case DeviceHardwareVersion.TEST:
                    return GetFirmwareFileNameError.NotImplemented;
                case DeviceHardwareVersion.EEG8Elements:
                case DeviceHardwareVersion.EEG32iV13:
                case DeviceHardwareVersion.EEG12LTM32:
                case DeviceHardwareVersion.EEG6i:
                case DeviceHardwareVersion.EEG144i:
                case DeviceHardwareVersion.EEG64i:
                case DeviceHardwareVersion.EEG20i:
                    break;
                case DeviceHardwareVersion.USB16:
                case DeviceHardwareVersion.EEG8iV11:
                    return GetFirmwareFileNameError.NotImplemented;
                case DeviceHardwareVersion.EEG200i:
                    return GetFirmwareFileNameError.NotImplemented;
                case DeviceHardwareVersion.EEG48iV11:
                    return GetFirmwareFileNameError.NotImplemented;
                case DeviceHardwareVersion.AMPConstructor:
                    return GetFirmwareFileNameError.NotImplemented;
                default:
                    return GetFirmwareFileNameError.NotSupported;
            }
            return GetFirmwareFileNameError.OK;
        }

        /// <summary>
        /// Asks for confirmation first; a No answer returns false without touching the device.
        /// Returns true only when the reset left no HAL error and the completion message was shown.
        /// </summary>
        bool Reset(DeviceDescription description)
        {
            DialogResult result = MBox.ShowSplitted(Strings.ErrorMsg_Ask_Firmware_Reset,
                System.Drawing.SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.DisablePageBreak);
            if (result != DialogResult.Yes)
                return false;

            var device = new DeviceInput();
            device.FirmwareReset(description); 
            if (device.HALError.Code != HALErrorCode.None)
            {
                // The HAL code and core code are OR-ed into one EEG9ErrorCode. The richer report
                // that carries the device description is used only when the device reports an
                // active description.
                EEG9ErrorCode error = (EEG9ErrorCode)((int)device.HALError.Code | (int)device.HALError.CoreCode);
                if (device.ActiveDeviceDescription != null)
                    ErrorManager.ProcessError(device.ActiveDeviceDescription, error, device.HALError.Message);
                else
                    ErrorManager.ProcessError(device.HALError.Code);
            }
            else
            {
                MBox.ShowSplitted(Strings.ErrorMsg_Ask_Firmware_Reset_Complete,
                        System.Drawing.SystemIcons.Information, MessageBoxButtons.OK, MBoxFlags.DisablePageBreak);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false only when no usable firmware file could be resolved. After that it returns
        /// true, and device failures are reported through ErrorManager rather than through the
        /// return value.
        /// </summary>
        bool WriteFile(DeviceDescription description, string _FileName)
        {
            if (String.IsNullOrEmpty(_FileName))
            {
                ErrorManager.ProcessError(EEG9ErrorCode.GeneralError);
                return false;
            }

            string filename = ExtractFirmwareFilename(_FileName);
            if (String.IsNullOrEmpty(filename))
                return false;

            DeviceInput device = new DeviceInput();
            try
            {
                ProgressOptions opt = ProgressOptions.SubCaption | ProgressOptions.ProgressMeter | ProgressOptions.CancelEnabled;
                BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();
                int BlockCount = 0;
                // Receives the device's progress stages. BlockCount is captured from the Start
                // stage and then used to label each block. With Parameter 4 and BlockCount 10, the
                // label reads "5/10", because block numbers arrive zero-based.
                DeviceLongOperationCallBack callback = (DeviceLongOperationStage stage, int Parameter) =>
                {
                    string message = null;

                    switch (stage)
                    {
                        case DeviceLongOperationStage.Initialization:
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Indefinite, 0);
                            message = Strings.HardwareOptionsPage_FirmwareProgress_Init;
                            break;
                        case DeviceLongOperationStage.Start:
                            BlockCount = Parameter;
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetUpperRange, BlockCount);
                            break;
                        case DeviceLongOperationStage.BlockInProcess:
                            int CurrentBlockNumber = Parameter;
                            message = string.Format(Strings.HardwareOptionsPage_FirmwareProgress_WriteBlock, $"{CurrentBlockNumber + 1}/{BlockCount}");
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Increment, CurrentBlockNumber);
                            break;
                        case DeviceLongOperationStage.Complete:
                            message = Strings.HardwareOptionsPage_FirmwareProgress_WriteComplete;
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Conclude, 0);
                            break;
                    }

                    // Stages that set no text, such as Start, leave the current sub-caption
                    // unchanged.
                    if (!String.IsNullOrEmpty(message))
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SubCaptionText, message);
                };

                if (device.FirmwareUpdateBegin(description, filename, callback))
                {
                    // The task opens with a placeholder range of 100 in indefinite mode. The
                    // callback's Start stage later replaces it with the real block count.
                    bool bOK = launcher.SetTask(() =>
                    {
                        launcher.UpdateCulture();
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetUpperRange, 100);
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Indefinite, 0);
                        device.FirmwareUpdateProcess();
                    });
                    if (bOK)
                    {
                        launcher.BeginTask(opt, Strings.HardwareOptionsPage_FirmwareProgress_Title, null);
                        launcher.EndTask();
                    }
                }

                // Checked even when FirmwareUpdateBegin failed, so a failed start is reported the
                // same way as a failure during writing.
                if (device.HALError.Code != HALErrorCode.None)
                {
                    EEG9ErrorCode error = (EEG9ErrorCode)((int)device.HALError.Code | (int)device.HALError.CoreCode);
                    if (device.ActiveDeviceDescription != null)
                        ErrorManager.ProcessError(device.ActiveDeviceDescription, error, device.HALError.Message);
                    else
                        ErrorManager.ProcessError(device.HALError.Code);
                }
            }
            finally
            {
                // Ends the device session even when Begin failed or an exception escaped.
                device.FirmwareUpdateEnd();
            }
            return true;
        }

        /// <summary>
        /// Files that are not firmware packages pass through unchanged. For a package, only the
        /// first entry whose extension is .mtsr, .bfb, .bci or .bin is extracted, to a temporary
        /// file named once before the loop, and that path is returned. Extension matching ignores
        /// case because of ToLower.
        /// </summary>
        private string ExtractFirmwareFilename(string filename)
        {
            var type = ImportBase.GetFileType(filename, true);
            if (type == ForeignDataFileType.FirmwarePackage)
            {
                try
                {
                    using (ZipArchive archive = ZipFile.OpenRead(filename))
                    {
                        string extractedFileName = CommonProc.GenerateTemporaryFileName(PathParameters.TemporaryFilesPath, ".tmp", true);
                        foreach (ZipArchiveEntry ze in archive.Entries)
                        {
                            string ren = Path.GetExtension(ze.FullName).ToLower();
                            if (ren == ".mtsr" || ren == ".bfb" || ren == ".bci" || ren == ".bin")
                            {
                                ze.ExtractToFile(extractedFileName);
                                return extractedFileName;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure to open or extract the archive is shown to the user and yields
                    // null, which makes WriteFile stop without further reporting.
                    MessageBox.Show(ex.Message);
                    return null;
                }
                // Reached when no entry has a matching extension.
                ErrorManager.ProcessError(EEG9ErrorCode.FirmwarePackageUnknownFileInArchive);
                return null;
            }
            return filename;
        }
    }
}
