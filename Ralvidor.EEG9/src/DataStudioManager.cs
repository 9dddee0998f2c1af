/*
 * Bridges a document form to an external database process. Commands and uploaded files go to that
 * process over a WCF named pipe, and its exit is watched so open documents can be closed. Execute
 * picks the wire command for each inner command. SendCommand opens a short-lived channel per call,
 * and UploadFile streams a file through a progress-reporting wrapper inside a cancellable
 * background task. Failures on either path, including fault codes returned by the service, become
 * EEG9ErrorCode values, and Execute reports them through ErrorManager. The linked process and the
 * map from exam GUIDs to forms are static, so every instance of this manager shares them.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.SharedTypes;
using WeifenLuo.WinFormsUI.Docking;
using Nostrum.XDynamicModule;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Windows.Forms;
using NLog;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
    internal class DataStudioManager : ExternalApplicationManager
    {
        /// <summary>
        /// Execute itself sends only FileOpened, FileClosed, OpenConclusionFile and
        /// InsertIntoConclusionFile. Any other text reaches the service through the SendMessage
        /// case, which forwards whatever string it is given.
        /// </summary>
        public class CommunicationCommand
        {
            public const string FileOpened = "FileOpened";
            public const string FileClosed = "FileClosed";
            public const string FileOpenError = "FileOpenError";
            public const string FileIsBackToWork = "FileIsBackToWork";
            public const string FileResume = "FileResume";
            public const string ProcessStarted = "ProcessStarted";
            public const string ProcessExited = "ProcessExited";
            public const string ProcessTerminate = "Terminate";
            public const string OpenConclusionFile = "OpenConclusionFile";
            public const string InsertIntoConclusionFile = "InsertIntoConclusionFile";
        }

        /// <summary>
        /// The exam this manager addresses when no GUID is passed. It stays Guid.Empty until
        /// SetExamGuid is called, and each sending case in Execute does nothing while the GUID it
        /// receives is empty.
        /// </summary>
        internal Guid ExamGuid = Guid.Empty;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The one linked database process, shared by all instances. LinkToProcess sets it only
        /// while it is null, and UnlinkFromProcess clears it, so a second link attempt returns
        /// false and keeps the current process.
        /// </summary>
        private static System.Diagnostics.Process DatabaseProcess = null;
        /// <summary>
        /// Maps each exam GUID to the first form registered for it in SetExamGuid. Later
        /// registrations of the same GUID are ignored, and this class never removes entries.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<Guid, DocumentForm> DatabaseForms
            = new System.Collections.Generic.Dictionary<Guid, DocumentForm>();

        /// <summary>
        /// Local named-pipe endpoint. SendCommand and UploadFile each build a new
        /// NetNamedPipeBinding and channel to it on every call.
        /// </summary>
        private const string CommunicationUri = "net.pipe://localhost/Communication/Pipe";
       
        private ChannelFactory<ICommunicationService> commandFactory;
        private ChannelFactory<ICommunicationService> streamFactory;

        /// <summary>
        /// Returns 0 when no process is linked, so ToString and logging can use it without a null
        /// check.
        /// </summary>
        public int ProcessId { get { int Id = 0; if (DatabaseProcess != null) { Id = DatabaseProcess.Id; } return Id; } }

              
        public DataStudioManager(DocumentForm owner) : base(owner)
        {
            Mode = ExternalApplicationMode.DATABASE;
        }

        /// <summary>
        /// Set only by Activate with a nonzero process id and cleared by Deactivate. While it is
        /// false, the Execute overload without a GUID drops every command.
        /// </summary>
        private bool isActive = false;
        public override bool IsActive { get { return isActive; } }

        protected override void Activate(int ExternalAppProcessID)
        {         
            logger.Debug("DataStudioManager::Activate(...) " + ExternalAppProcessID);
            // Zero counts as no process: the manager stays inactive and no link is attempted, even
            // though LinkToProcess would fall back to the parent process for zero.
            if (ExternalAppProcessID != 0)
            {
                if (DebugMessages)
                {
                    string str = "DataStudioManager.Activate(" + ExternalAppProcessID.ToString() + ")";
                    logger.Trace(str);
                    System.Windows.Forms.MessageBox.Show(str);                    
                }
                // isActive is set whatever LinkToProcess returns, for example when another
                // instance already linked a process and the call returns false.
                LinkToProcess(ExternalAppProcessID);
                isActive = true;                
            }
        }
      

        public override void SetExamGuid(Guid examGuid)
        {
            logger.Debug("DataStudioManager::SetExamGuid(...) " + examGuid);
            if (DebugMessages)
            {
                string str = "DataStudioManager.SetExamGuid(" + examGuid.ToString() + ")";
                System.Windows.Forms.MessageBox.Show(str);
            }           
            ExamGuid = examGuid;
            // The ContainsKey guard keeps Add from throwing when several managers or repeated
            // calls set the same exam. The first owner stays mapped.
            if (!DatabaseForms.ContainsKey(ExamGuid))
            {
                DatabaseForms.Add(ExamGuid, owner);
            }          
        }

        public override Guid GetExamGuid() 
        {            
            return ExamGuid;
        }

        public override void Deactivate()
        {
            logger.Debug("DataStudioManager::Deactivate() " + ProcessId + " "+ ExamGuid);
            if (DebugMessages)
            {
                string str = "DataStudioManager.Dectivate(). Current params: ProcessID= " + ProcessId.ToString() + " GUID " + ExamGuid.ToString();
                System.Windows.Forms.MessageBox.Show(str);                
            }
            isActive = false;
        }

        /// <summary>
        /// Only ShowExternalAppWindow is handled, and it brings the linked process's main window
        /// forward. Res is never assigned, so the result is always null.
        /// </summary>
        public override object DoVerb(string command, params object[] arguments)
        {          
            logger.Debug("DataStudioManager::DoVerb(...)");
            object Res = null;
            if (command == InnerCommands.ShowExternalAppWindow)
            {
                ShowDatabaseWindow();
            }
            else
            {
                logger.Debug("Unknown external manager command " + command);
            }
            
            return Res;
        }

        public override void Execute(string command, params object[] arguments)
        {
            if (DebugMessages)
            {
                System.Windows.Forms.MessageBox.Show("Execute(). " + command + " " + ExamGuid.ToString());
            }
            // An inactive manager drops the command instead of forwarding it with its stored GUID.
            if (!IsActive)
            {
                return;
            }
            Execute(command, ExamGuid, arguments);                
        }


        /// <summary>
        /// Routes one inner command to the pipe and stores the outcome in the inherited ErrorCode.
        /// After the switch, any code other than ERR_NO_ERROR is reported through ErrorManager,
        /// whether SendCommand or UploadFile returned it or it came from an exception.
        /// </summary>
        public override void Execute(string command, Guid examGuid_, params object[] args)
        {
            string parameters = "";
            if (args != null && args.Length > 0)
            {
                // The arguments are joined only for the log line. For example, args { "a.rtf",
                // true } log as "a.rtf True", because each object is formatted with ToString.
                parameters = string.Join(" ", args);
            }
            logger.Debug("Execute(...) " + command + " " + examGuid_ + " " + parameters);
            if (DebugMessages)
            {               
                System.Windows.Forms.MessageBox.Show("Execute(). " + command + "   " + examGuid_ + " " + parameters);
            }

            try
            {
                switch (command)
                {
                    case InnerCommands.SendFileOpened:
                        {
                            if (examGuid_ != Guid.Empty)
                            {
                                ErrorCode = SendCommand(examGuid_, CommunicationCommand.FileOpened);                            
                            }
                            break;
                        }
                    case InnerCommands.SendFileClosed:
                        {
                            if (examGuid_ != Guid.Empty)
                            {
                                ErrorCode = SendCommand(examGuid_, CommunicationCommand.FileClosed);
                            }
                            break;
                        }
                    case InnerCommands.OpenConclusion:
                        {
                            if (examGuid_ != Guid.Empty)
                            {
                                // args[0] must be a string file name. A missing argument throws
                                // IndexOutOfRangeException, another type throws
                                // InvalidCastException, and both are caught below.
                                string conclusionFileName = (string)args[0];
                                ErrorCode = SendCommand(examGuid_, CommunicationCommand.OpenConclusionFile, new string[] { conclusionFileName });                            
                            }
                            break;
                        }
                    case InnerCommands.InsertIntoConclusion:
                        {
                            if (examGuid_ != Guid.Empty)
                            {
                                string reportFileName = "";
                                string signaturesFileName = "";
                                bool isLocked = false;
                                // Three arguments are read as report file, lock flag and
                                // signatures file; args[1] must be a bool or the cast throws. With
                                // any other count both names stay empty strings and the command is
                                // still sent.
                                if (args.Length == 3)
                                {
                                    reportFileName = args[0] as string;
                                    isLocked = (bool)args[1];
                                    signaturesFileName = args[2] as string;
                                }
                                // The service receives the two file names in this order: report
                                // first, signatures second.
                                ErrorCode = SendCommand(examGuid_, CommunicationCommand.InsertIntoConclusionFile, new string[] { reportFileName, signaturesFileName });                            
                            }
                            break;
                        }                
                    case InnerCommands.SendMessage:
                        {
                            if (examGuid_ != Guid.Empty)
                            {
                                string str = "";
                                object[] param = null;
                                // With one argument the text is sent with null parameters, which
                                // SendCommand replaces with this process's id. With two, the
                                // second must be an object array, or 'as' turns it into null. Any
                                // other count throws ArgumentException, which the catch below
                                // turns into an error code.
                                if (args.Length == 2)
                                {
                                    str = args[0] as string;
                                    param = args[1] as object[];                            
                                }
                                else if (args.Length == 1)
                                {
                                    str = args[0] as string;
                                }
                                else
                                {
                                    throw new ArgumentException("args.Length == " + args.Length);
                                }
                                
                                ErrorCode = SendCommand(examGuid_, str, param);                          
                            }
                            break;
                        }
                    case InnerCommands.UploadData:
                        {
                            if (examGuid_ != Guid.Empty)
                            {
                                // args[0] must be a FileInfo. The upload runs under a progress
                                // meter, and its returned code becomes ErrorCode.
                                FileInfo fileInfo = (FileInfo)args[0];
                                ErrorCode = UploadFile(examGuid_, fileInfo);                         
                            }
                            break;
                        }
                    case InnerCommands.SendData:
                        {                        
                            break;
                        }
                    case InnerCommands.UploadContent:
                        {                        
                            break;
                        }
                    default:
                        {
                            logger.Debug("Unknown external manager command " + command);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // The exception is first mapped with GetEncodedExceptionCode. When that gives -1,
                // the generic send error is used instead.
                ErrorCode = (EEG9ErrorCode)(int)CommonProc.GetEncodedExceptionCode(ex);
                if ((int)ErrorCode == -1)
                {
                    ErrorCode = EEG9ErrorCode.ERR_SENDCOMMAND_ERROR;
                }
            }
            if (ErrorCode != EEG9ErrorCode.ERR_NO_ERROR)
            {                
                ErrorManager.ProcessError(ErrorCode);
            }
        }

        /// <summary>
        /// Sends one text message over a new named-pipe channel and returns a code instead of
        /// throwing. An aborted channel or any unexpected exception gives ERR_SENDCOMMAND_ERROR, a
        /// timeout gives ERR_TRANSFERDATA_SEND_TIMEOUT, no listening endpoint gives
        /// ERR_SENDCOMMAND_NOT_FOUND, and a uint fault detail from the service goes through
        /// ConvertDBCode.
        /// </summary>
        public EEG9ErrorCode SendCommand(Guid guid, string message, object[] param = null)
        {
            EEG9ErrorCode res = EEG9ErrorCode.ERR_NO_ERROR;
            
            string str = "DataStudioManager.SendCommand " + message + " for " + guid;
            if (param != null && param.Length > 0)
            {
                // Only the first parameter is appended to the log line, with no separator before
                // it.
                str += param[0].ToString();
            }
            logger.Debug(str);

            if (DebugMessages)
            {
                System.Windows.Forms.MessageBox.Show(str);                
            }

            ICommunicationService channel = null;

            try
            {                
                var address = new EndpointAddress(CommunicationUri);
                var serviceBinding = new NetNamedPipeBinding();
                // The request body is streamed. A send that takes longer than 15 seconds throws
                // TimeoutException, which is caught below.
                serviceBinding.TransferMode = TransferMode.StreamedRequest;
                serviceBinding.SendTimeout = TimeSpan.FromSeconds(15);

                // Without parameters, the service receives this process's id as the only argument,
                // for example { 4120 }.
                if (param == null)
                {
                    int currentProcessId = Process.GetCurrentProcess().Id;
                    param = new object[] { currentProcessId };
                }

                // A new channel is created for every call instead of using the instance factories,
                // so each command opens and tears down its own pipe connection.
                channel = ChannelFactory<ICommunicationService>.CreateChannel(serviceBinding, address);                
                channel.SendTextMessage(guid, message, param);
                res = EEG9ErrorCode.ERR_NO_ERROR;
            }
            catch (CommunicationObjectAbortedException)
            {
                res = EEG9ErrorCode.ERR_SENDCOMMAND_ERROR;
            }
            catch (System.TimeoutException timeoutEx)
            {
                logger.Debug(timeoutEx);                
                res = EEG9ErrorCode.ERR_TRANSFERDATA_SEND_TIMEOUT;
            }
            catch (EndpointNotFoundException)
            {                
                res = EEG9ErrorCode.ERR_SENDCOMMAND_NOT_FOUND;
            }
            catch (FaultException<uint> faultEx)
            {
                logger.Error(faultEx);
                res = ConvertDBCode(faultEx.Detail);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                res = EEG9ErrorCode.ERR_SENDCOMMAND_ERROR;
            }
            finally
            {
                // Close can throw on a faulted channel. Abort then releases the channel without
                // the graceful shutdown, so the exception from Close does not escape SendCommand.
                if (channel != null)
                {
                    try
                    {
                        ((IClientChannel)channel).Close();
                    }
                    catch (Exception closeEx)
                    {
                        logger.Debug(closeEx);
                        ((IClientChannel)channel).Abort();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Streams a file to the service inside a cancellable progress task. The task body sets the
        /// captured Code from the outcome, BeginTask and EndTask are called in that order, and Code
        /// is returned after them. Cancelling the meter aborts the channel, so the in-progress
        /// upload ends with an error instead of running to completion.
        /// </summary>
        private EEG9ErrorCode UploadFile(Guid guid, FileInfo fileInfo)
        {
            EEG9ErrorCode Code = EEG9ErrorCode.ERR_NO_ERROR;

            logger.Debug("UploadFile guid=" + guid + " fileInfo=" + fileInfo.ToString());

            BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();            
            launcher.SetTask(() =>
                {
                    launcher.UpdateCulture();
                    launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetProgress, 0L, null);
                    
                    ProgressStream stream = null;
                   
                    try
                    {
                        var fileStream = File.OpenRead(fileInfo.FullName);
                        stream = new ProgressStream(fileStream);
                        int progress = 0; // чтобы не выполнять одно и тоже действие

                        stream.BytesMoved += (o, a) =>
                        {
                            // A zero-length file reports no progress, which avoids dividing by
                            // zero. For example, position 512000 of length 1024000 gives 50. The
                            // meter is sent a new value only when the whole percent changes, so it
                            // is updated at most once per percent.
                            if (a.StreamLength > 0)
                            {
                                int percentComplete = (int)(a.StreamPosition * 100d / a.StreamLength);
                                if (progress != percentComplete)
                                {
                                    progress = percentComplete;                                     
                                    launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetProgress, progress);
                                }
                            }                            
                        };

                        ICommunicationService channel = null;
                        try
                        {
                            var address = new EndpointAddress(CommunicationUri);
                            // No message size limit and an unbounded send timeout let large files
                            // stream for as long as needed. A cancel from the meter or a service
                            // error can still end the transfer early.
                            var serviceBinding = new NetNamedPipeBinding
                            {
                                MaxReceivedMessageSize = Int64.MaxValue,
                                TransferMode = TransferMode.StreamedRequest,                                
                                SendTimeout = TimeSpan.MaxValue
                            };
                            
                            channel = ChannelFactory<ICommunicationService>.CreateChannel(serviceBinding, address);

                            // Aborting the channel from the cancel handler makes the UploadData
                            // call in progress fail. That failure is caught by the outer handlers
                            // below.
                            launcher.EventProgressMeterCancelled += (o, a) =>
                            {
                                if (channel != null)
                                {
                                    ((IClientChannel)channel).Abort();
                                }
                            };

                            // The service receives the exam GUID as context, the file name without
                            // its directory, and the wrapped stream. Each read the transfer makes
                            // from that stream raises BytesMoved and can move the meter.
                            DataInfo dataInfo = new DataInfo()
                            {
                                Context = guid,
                                FileName = fileInfo.Name,
                                Length = fileInfo.Length,
                                ByteStream = stream
                            };

                            channel.UploadData(dataInfo);

                            Code = EEG9ErrorCode.ERR_NO_ERROR;
                        }
                        finally
                        {                            
                            // This Close runs before the outer catch blocks. If Close itself
                            // throws, that exception replaces any earlier one and is mapped by the
                            // outer handlers.
                            if (channel != null)
                            {
                                ((IClientChannel)channel).Close();
                            }
                        }
                    }
                    catch (CommunicationObjectAbortedException)
                    {
                        Code = EEG9ErrorCode.ERR_SENDCOMMAND_ERROR;
                    }
                    catch (FaultException<uint> faultEx)
                    {
                        logger.Error(faultEx);                        
                        Code = ConvertDBCode(faultEx.Detail);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);                        
                        Code = EEG9ErrorCode.ERR_SENDCOMMAND_ERROR;
                    }
                    finally
                    {
                        // The wrapper's Close also closes the FileStream, so the file handle is
                        // released on every path once the file was opened.
                        if (stream != null)
                        {
                            stream.Close();
                        }
                    }

                    // The meter is hidden after every outcome, because the catch blocks above
                    // record a code and do not rethrow.
                    launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Hide, 0);
                });
            
            launcher.BeginTask(ProgressOptions.Cancellable | ProgressOptions.ManualControl, Strings.DocumentForm_SendDataToDataBase_Title, null);
            launcher.EndTask();                        
            
            return Code;
        }

        /// <summary>
        /// Maps a service fault detail to a workstation code. DATABASE_UNKNOWN_ERROR and any
        /// unlisted value both become ERR_DATADATABASE_CONTEXT_PROCESSING_ERROR.
        /// </summary>
        private EEG9ErrorCode ConvertDBCode(uint dbCode)
        {
            EEG9ErrorCode res = EEG9ErrorCode.ERR_DATADATABASE_CONTEXT_PROCESSING_ERROR;
            switch (dbCode)
            {
                case DataStudioCode.DATABASE_PRIVATE_CONTEXT_NOT_EXIST:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_PRIVATE_CONTEXT_NOT_EXIST;
                        break;
                    }
                case DataStudioCode.DATABASE_NEW_EXAM_INSERT_ERROR:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_NEW_EXAM_INSERT_ERROR;
                        break;
                    }
                case DataStudioCode.DATABASE_PRIVATO_LOCK_CREATE_ERROR:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_PRIVATO_LOCK_CREATE_ERROR;
                        break;
                    }                                  
                case DataStudioCode.DATABASE_UNKNOWN_ERROR:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_CONTEXT_PROCESSING_ERROR;
                        break;
                    }
                case DataStudioCode.DATABASE_CATALOG_TREE_EXIST:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_CATALOG_TREE_EXIST;
                        break;
                    }
                case DataStudioCode.DATABASE_STATUS_DATA_EQUIPMENT_ERROR:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_STATUS_DATA_EQUIPMENT_ERROR;
                        break;
                    }
                case DataStudioCode.DATABASE_ERROR_UPLOADING_FILE:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_ERROR_UPLOADING_FILE;
                        break;
                    }
                case DataStudioCode.DATABASE_PRIVATE_CONTEXT_NOT_EXIST_DB_EXIST:
                    {
                        res = EEG9ErrorCode.ERR_DATADATABASE_PRIVATE_CONTEXT_NOT_EXIST_DB_EXIST;
                        break;
                    }
                case DataStudioCode.DATABASE_APPLICATION_IS_NOT_CONNECTED:
                    {                        
                        res = EEG9ErrorCode.ERR_DATADATABASE_APPLICATION_IS_NOT_CONNECTED;
                        break;
                    }
                default:
                    break;
            }

            return res;
        }

        //Communication with DataStudio        
        public static bool LinkToProcess(int processId = 0)
        {            
            logger.Trace("LinkToProcess(...)");
            bool res = false;
            // Links only once: while a process is held, the call returns false and keeps it. A
            // positive id selects that process, and zero or a negative id falls back to the parent
            // process through Win32. A failed lookup is logged and leaves the field null, so the
            // call returns false.
            if (DatabaseProcess == null)
            {
                try
                {
                    if (processId > 0)
                    {
                        DatabaseProcess = Process.GetProcessById(processId);
                    }
                    else
                    {
                        DatabaseProcess = Win32.GetParentProcess();
                    }
                }
                catch (Exception exc)
                {
                    logger.Error(exc);                    
                }

                if (DatabaseProcess != null)
                {
                    // EnableRaisingEvents must be true for Exited to fire. The handler then
                    // unlinks the process and asks the user whether to close the documents.
                    DatabaseProcess.EnableRaisingEvents = true;
                    DatabaseProcess.Exited += DatabaseProcess_Exited;
                    res = true;
                    logger.Debug("Link to database process id" + DatabaseProcess.Id);
                }
            }

            return res;
        }
    
        /// <summary>
        /// Process.Exited is raised on a thread-pool thread. The prompt is therefore sent to the
        /// main form with BeginInvoke when that form needs it, and runs on the raising thread
        /// otherwise.
        /// </summary>
        private static void DatabaseProcess_Exited(object sender, EventArgs e)
        {
            logger.Debug("Database process exited");
            // Unlinking first clears the static field, so a later Activate can link a new process.
            UnlinkFromProcess();
            Form uiForm = InstanceCoordinator.CoordinatedInstanceApplication.MainForm;
            if (uiForm != null && uiForm.InvokeRequired)
            {
                uiForm.BeginInvoke(new Action(CloseAllDocuments));
            }
            else
            {
                CloseAllDocuments();
            }
        }

        /// <summary>
        /// Removes the Exited handler and releases the Process object. Clearing the field is what
        /// lets LinkToProcess link again.
        /// </summary>
        public static void UnlinkFromProcess()
        {
            logger.Trace("UnlinkFromProcess()");
            if (DatabaseProcess != null)
            {
                DatabaseProcess.Exited -= DatabaseProcess_Exited;
                DatabaseProcess.Close();
                DatabaseProcess = null;
                logger.Debug("Database process is null");
            }
        }

        public static void ShowDatabaseWindow()
        {
            logger.Trace("ShowDatabaseWindow()");
            // Does nothing when no process is linked.
            if (DatabaseProcess != null)
            {                
                IntPtr processHandle = DatabaseProcess.MainWindowHandle;                
                Win32.RevealForm(processHandle);
            }
        }

        private static void CloseAllDocuments()
        {
            // Yes closes every document form through the form manager.
            DialogResult result = MBox.Show(Strings.ErrorMsg_Database_DatabaseProcessHasBeenClosed_Warning, String.Empty, System.Drawing.SystemIcons.Error, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                Program.FormManager.CloseAllDocumentForms();
            }
            else
            {
                var docForms = Program.FormManager.GetVisibleForUserForms(true);
            }
        }
      

        /// <summary>
        /// Appends the exam GUID and the process id, which is 0 when no process is linked, to the
        /// base description.
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append(base.ToString());
            str.Append(" ExamGUID:"); str.Append(this.ExamGuid);
            str.Append(" ProcessID:"); str.Append(this.ProcessId);
            return str.ToString();
        }

        /// <summary>
        /// Pass-through stream that raises BytesMoved after every Read and Write with the inner
        /// stream's length and position. UploadFile uses this to turn the service's reads into
        /// percentages without knowing how the transport reads.
        /// </summary>
        private class ProgressStream : Stream
        {
            private Stream stream;

            public ProgressStream(Stream stream)
            {
                if (stream == null)
                {
                    throw new ArgumentNullException("stream");
                }

                this.stream = stream;
            }

            public event EventHandler<ProgressStreamEventArgs> BytesMoved;             

            private void OnBytesMoved(int bytesMoved, bool isRead)
            {                
                var handler = BytesMoved;
                if (handler != null)                
                {
                    // Length and Position are read after the transfer, so Position already
                    // includes the bytes just moved. A non-seekable inner stream would throw
                    // NotSupportedException here.
                    handler(this, new ProgressStreamEventArgs(bytesMoved, this.stream.Length, this.stream.Position, isRead));
                }
            }

            public override bool CanRead
            {
                get
                {
                    return this.stream.CanRead;
                }
            }

            public override bool CanSeek
            {
                get
                {
                    return this.stream.CanSeek;
                }
            }

            public override bool CanWrite
            {
                get
                {
                    return this.stream.CanWrite;
                }
            }

            public override void Flush()
            {
                this.stream.Flush();
            }

            public override long Length
            {
                get
                {
                    return this.stream.Length;
                }
            }

            public override long Position
            {
                get
                {
                    return this.stream.Position;
                }

                set
                {
                    this.stream.Position = value;
                }
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // A read of 0 bytes at the end of the stream still raises the event, with the
                // position equal to the length.
                var bytesRead = this.stream.Read(buffer, offset, count);
                this.OnBytesMoved(bytesRead, true);
                return bytesRead;
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                return this.stream.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                this.stream.SetLength(value);
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                this.stream.Write(buffer, offset, count);
                // The requested count is reported, because the inner Write does not return how
                // many bytes it wrote.
                this.OnBytesMoved(count, false);
            }

            /// <summary>
            /// Closing the wrapper closes the inner stream first, then runs the base Stream close.
            /// </summary>
            public override void Close()
            {
                this.stream.Close();
                base.Close();
            }
        }

        /// <summary>
        /// A snapshot of one transfer: the bytes moved, the inner length and position afterwards,
        /// and whether the transfer was a read. The values can only be set through the constructor.
        /// </summary>
        private class ProgressStreamEventArgs : EventArgs
        {
            public ProgressStreamEventArgs() { }

            public ProgressStreamEventArgs(int bytesMoved, long streamLength, long streamPosition, bool wasRead)
                : this()
            {
                this.BytesMoved = bytesMoved;
                this.StreamLength = streamLength;
                this.StreamPosition = streamPosition;
                this.WasRead = wasRead;
            }

            public int BytesMoved { get; private set; }

            public long StreamLength { get; private set; }

            public long StreamPosition { get; private set; }

            public bool WasRead { get; private set; }
        }
        
    }    

}
