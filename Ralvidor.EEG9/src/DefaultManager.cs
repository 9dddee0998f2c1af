/*
 * Implements the manager that Create returns for modes other than WebEEG and DataStudio. It opens
 * a conclusion file with an external program and can signal another running instance through a
 * window message. Execute acts on one command string and DoVerb answers one query; both only log
 * any other command. Activate only marks the manager active, and Deactivate only logs.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Win32API;
using NLog;
using System;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Ralvidor.EEG9
{
    class DefaultManager : ExternalApplicationManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();


        public DefaultManager(DocumentForm owner)
            : base(owner)
        {
            Mode = ExternalApplicationMode.Default;
        }

        protected override void Activate(int ExternalAppProcessID)
        {
            logger.Debug("Activate(...)");
            IsActive = true;
        }


        public override void Deactivate()
        {
            logger.Debug("Deactivate()");
        }

        public override void Execute(string command, params object[] arguments)
        {
            this.Execute(command, Guid.Empty, arguments);

        }

        public override void Execute(string command, Guid examGuid_, params object[] arguments)
        {
            logger.Debug("Execute(...)");
            // Insert_Into_Conclusion needs exactly three arguments: the file path, a bool choosing
            // whether to work on a copy, and a third value that is not read here. Any other
            // argument count, or an empty path, does nothing.
            if (command == ExternalAppManagerCommand.Insert_Into_Conclusion)
            {
                string File = string.Empty;
                string fileTemp = string.Empty;
                bool NeedToLock = false;
                string report = "";
                if (arguments.Length == 3)
                {
                    File = (string)arguments[0];
                    NeedToLock = (bool)arguments[1];
                    if (!string.IsNullOrEmpty(File))
                    {
                        // When the bool is true, the file is copied to a new temporary .rtf name
                        // under the default data path, and the copy is opened instead of the
                        // original.
                        if (NeedToLock)
                        {
                            // Создать во временном каталоге
                            fileTemp = CommonProc.GenerateTemporaryFileName(PathParameters.DefaultDataPath, ".rtf", false);
                            System.IO.File.Copy(File, fileTemp);
                        }
                        else { fileTemp = File; }
                        using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                        {
                            // Disposing the Process object at the end of the using block only
                            // releases its handle; the program that was started keeps running.
                            process.StartInfo = new System.Diagnostics.ProcessStartInfo(fileTemp);
                            process.Start();
                        }
                    }
                }
            }
            else
            {
                logger.Debug("Unknown external manager command " + command);
            }
        }

        public override object DoVerb(string command, params object[] arguments)
        {
            logger.Trace("DoVerb(...)");
            object result = null;
            if (command == ExternalAppManagerCommand.Ask_Other_Instance)
            {
                // Ask_Other_Instance needs a caption string followed by a uint message code; other
                // types make these casts throw. The caller receives the boxed bool from
                // SendMessageToOtherInstance.
                string AppName = (string)arguments[0];
                uint MessageCode = (uint)arguments[1];
                result = SendMessageToOtherInstance(AppName, MessageCode);

            }
            else
            {
                logger.Debug("Unknown external manager command " + command);

            }

            return result;
        }

        /// <summary>
        /// Returns true only when QuadInstanceApplication.TryToOpen succeeds for the name, a window
        /// with exactly that caption exists, and that window answers the message with 1.
        /// SendMessage waits for that answer, and any other reply, 0 included, gives false.
        /// </summary>
        bool SendMessageToOtherInstance(string InstanceName, uint MessageCode)
        {
            logger.Trace("SendMessageToOtherInstance(...)");
            bool res = false;
            if (QuadInstanceApplication.TryToOpen(InstanceName))
            {
                IntPtr foundWindow = Win32.FindWindowByCaption(IntPtr.Zero, InstanceName);
                if (foundWindow != IntPtr.Zero)
                {
                    int result = (int)Win32.SendMessage(foundWindow, MessageCode, 0, 0);
                    if (result == 1)
                    {
                        res = true;
                    }
                }
            }

            return res;
        }


    }





}
