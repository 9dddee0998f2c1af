/*
 * Runs a Lidgren UDP server as a process-wide singleton that streams feedback to connected
 * clients. It sends per-source data samples, system status, training settings, system info and
 * source names, each as an int message type followed by typed fields. Create builds the single
 * instance, which also redirects Console output to a log file; Start opens the server, and Stop or
 * Destroy shuts it down. Incoming traffic is drained either by a received callback or by calling
 * Update, and both routes go through HandleMsg, which logs library messages, answers new
 * connections and dispatches RPC data messages to the RPC_Manager. Every send method does nothing
 * until Start has run and at least one client is connected.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;

using Lidgren.Network;
namespace ObreRen
{    
    public class AlnoTia
    {               
        /// <summary>
        /// Static, so its subscribers outlive Destroy; it receives every formatted entry that Log
        /// writes, after the entry has gone to Console.
        /// </summary>
        public static event SelreroGlobals.Event_String OnLogEntry;
        /// <summary>
        /// Raised from HandleMsg after a client reaches Connected and the system info and source
        /// names have been sent; Destroy clears its subscribers.
        /// </summary>
        public event SelreroGlobals.Event_Empty OnClientConnected;

        public static bool Created { get; private set; }

        private static AlnoTia _instance;
        public static AlnoTia Instance
        {
            get
            {
                // Throws instead of creating lazily, because the constructor needs the id, name
                // and source count that only Create supplies.
                if (_instance == null)
                    throw new System.Exception("AlnoTia.Instance - Create MUST be called first!");

                return _instance;
            }
        }        

        //public constructor
        public static void Create(SelreroGlobals.SystemID id, string systemName, int numberOfSources = 8, bool useCallback = true)
        {
            // A second Create while an instance exists is ignored along with its arguments, so
            // Destroy must run before new settings take effect.
            if (_instance == null)
            {
                _instance = new AlnoTia(id, systemName, numberOfSources, useCallback);
                Created = true;
            }
        }

        public static void Destroy()
        {
            Created = false;

            if (_instance != null)
            {
                // Stop sends an Exit status to connected clients before the server shuts down.
                _instance.Stop();
                _instance.OnClientConnected = null;
                _instance = null;
            }
        }

        public static void AddLogCallback(SelreroGlobals.Event_String callback)
        {
            OnLogEntry += callback;
        }

        public static void RemoveLogCallback(SelreroGlobals.Event_String callback)
        {
            OnLogEntry -= callback;
        }

        //Debug logging
        public bool LogSendData = false;

        /// <summary>
        /// Holds the log file writer once Console output has been redirected to it; stays null when
        /// the old file could not be deleted or the new one could not be opened.
        /// </summary>
        TextWriter _logStream;
        /// <summary>
        /// _logCount is the whole seconds elapsed since construction, used as the timestamp prefix
        /// in Log; _logPreviousTime marks the tick up to which those seconds have been counted.
        /// </summary>
        private long _logCount = 0;
        private long _logPreviousTime = DateTime.UtcNow.Ticks;        

        /// <summary>
        /// Maps each SourceID to its display name; its Count is sent as the number of sources and
        /// bounds which IDs SetSourceName accepts. It is locked while written or enumerated.
        /// </summary>
        private Dictionary<SelreroGlobals.SourceID, string> _sourceNames = new Dictionary<SelreroGlobals.SourceID, string>();
        
        private RPC_Manager _rpcManager = new RPC_Manager();

        private NetServer _server;
        
        //Received messages are handled through a callback instead of being polled in Update
        private bool _useCallback = false;

        private AlnoTia(SelreroGlobals.SystemID id, string name, int maxSources, bool useCallback)
        {
            ID = id;
            Name = name;

            //Redirect standard output
            try
            {
                // The log goes to CommonApplicationData/selrero/AlnoTia.log and is recreated on
                // each construction.
                var rootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string subpath = Path.Combine(rootPath, "selrero");

                if (!Directory.Exists(subpath))
                    Directory.CreateDirectory(subpath);                

                subpath = Path.Combine(subpath, "AlnoTia.log");
                
                _logStream = null;
                bool success = true;
                
                // An old log that cannot be deleted leaves Console output unredirected rather than
                // appending to the old file.
                if (File.Exists(subpath))
                {
                    try
                    {
                        File.Delete(subpath);
                    }
                    catch (Exception)
                    {
                        success = false;
                    }
                }

                if (success)
                {
                    try
                    {
                        // AutoFlush pushes each Console line to the file at once, so entries
                        // already written are not held back in the buffer if the writer is never
                        // closed.
                        _logStream = new StreamWriter(new FileStream(subpath, FileMode.Create));
                        ((StreamWriter)_logStream).AutoFlush = true;
                    }
                    catch
                    {
                        success = false;
                    }
                }

                if (success && _logStream != null)
                {
                    Console.SetOut(_logStream);
                }                
            }
            catch { }
            
            // Logging still runs when redirection failed; entries then go to the original Console
            // output and to OnLogEntry.
            Log(DateTime.Now.ToString());
            Log("Build " + SelreroGlobals.BUILD);

            // Names are created for at most eight sources: a request for 12 yields IDs 0 to 7.
            // Zero or a negative count yields none, which makes every SetSourceName call a no-op.
            if (maxSources > 8)
                maxSources = 8;

            for (int i = 0; i < maxSources; i++)
            {
                // The default name is the enum member's ToString, or the number itself when
                // SourceID has no member with that value.
                _sourceNames[(SelreroGlobals.SourceID)i] = ((SelreroGlobals.SourceID)i).ToString();
            }

            _useCallback = useCallback;
        }

        ~AlnoTia()
        {
            // Restores Console output to a fresh stdout writer so later writes no longer target
            // the log file.
            if (_logStream != null)
            {
                //Redirect back to standard output
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput()));
                _logStream = null;
            }
        }

        public string Name
        {
            get;
            private set;
        }       

        public SelreroGlobals.SystemID ID
        {
            get;
            private set;
        }

        private string SelreroFolder
        {
            get
            {
                // Base folder for the launcher lookup; LauncherEXE appends launcher/Selrero
                // Launcher.exe to it.
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selrero");
            }
        }

        private string LauncherEXE
        {
            get
            {
                return Path.Combine(SelreroFolder, Path.Combine("launcher", "Selrero Launcher.exe"));                
            }
        }
                
        //Make Connection and Send Message Methods
        public bool Start()
        {
            try
            {
                // Listens on fixed port 20435, and clients must use the same application
                // identifier for Lidgren to accept their handshake.
                NetPeerConfiguration config = new NetPeerConfiguration("AlnoTia");
                config.Port = 20435;
                _server = new NetServer(config);

                if (_useCallback)
                {
                    //The received callback is posted through the current synchronization context
                    if (SynchronizationContext.Current == null)
                    {
                        // A plain SynchronizationContext posts to the thread pool, so when no
                        // context exists, for example on a console thread, MsgCallback runs on
                        // pool threads rather than on the calling thread.
                        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                    }

                    _server.RegisterReceivedCallback(MsgCallback);
                }
                _server.Start();

                
                Log("Server Started");
                
                
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as the port already being in use, is logged and reported as
                // false rather than thrown.
                Log("Start() -> " + e.ToString());
                return false;
            }
        }

        public void Stop()
        {
            //Has Peer Started?
            if (_server != null)
            {
                SendStatus(SelreroGlobals.Status.Exit);//This will only send a message if a Connection Exists

                // The Exit status above is queued while connections still exist; Shutdown then
                // sends this reason string to peers as they disconnect.
                _server.Shutdown(Name + " shutting down.");

                if (_useCallback)
                { 
                    _server.UnregisterReceivedCallback(MsgCallback);
                }

                // Clearing _server turns every later send method and Update into a no-op until
                // Start creates a new server.
                _server = null;

                Log("Server shutdown");
            }
        }

        /// <summary>
        /// Sends the data generated by a specified source
        /// </summary>
        /// <param name="source">SourceID of the sender</param>
        /// <param name="threshold"></param>
        /// <param name="amplitude"></param>
        public void SendData(SelreroGlobals.SourceID source, double threshold, double amplitude)
        {
            if (_server != null && _server.ConnectionsCount > 0)
            {
                NetOutgoingMessage message = _server.CreateMessage();
                // Wire layout is an int message type, an int source, a double threshold and a
                // double amplitude, and the client must read them in this order.
                message.Write((int)SelreroGlobals.FeedbackMessageType.Data);
                message.Write((int)source);
                message.Write(threshold);
                message.Write(amplitude);
                // UnreliableSequenced on channel 1 drops any sample that arrives after a newer
                // one, and keeps this high-rate stream apart from the reliable channel 0 traffic.
                _server.SendMessage(message, _server.Connections, NetDeliveryMethod.UnreliableSequenced, 1);
                

                //Log Info
                if (LogSendData)
                {
                    Log(string.Format("S:{0} T:{1} A:{2}", source, threshold, amplitude));
                }
            }
        }

        /// <summary>
        /// Sends the current state of the system
        /// </summary>
        /// <param name="status">The internal status of the system</param>
        public void SendStatus(SelreroGlobals.Status status)
        {
            if (_server != null && _server.ConnectionsCount > 0)
            {
                NetOutgoingMessage message = _server.CreateMessage();
                message.Write((int)SelreroGlobals.FeedbackMessageType.Status);
                message.Write((int)status);

                // ReliableOrdered on channel 0 is shared with training settings, system info and
                // source names, so clients receive all of these in send order.
                _server.SendMessage(message, _server.Connections, NetDeliveryMethod.ReliableOrdered, 0);

                Log("Sent " + status.ToString());
            }
        }

        /// <summary>
        /// Sends the training settings of a source
        /// </summary>
        /// <param name="source">The source ID the settings apply to</param>
        /// <param name="trueWhen">When the training condition counts as met</param>
        /// <param name="tType">The training type</param>
        /// <param name="upperRange">Upper range value</param>
        /// <param name="lowerRange">Lower range value</param>
        public void SetTrainigInfo(SelreroGlobals.SourceID source, SelreroGlobals.TrueWhen trueWhen,  SelreroGlobals.TrainingType tType = SelreroGlobals.TrainingType.Proportional, double upperRange = 0, double lowerRange = 0)
        {
            if (_server != null && _server.ConnectionsCount > 0)
            {
                NetOutgoingMessage message = _server.CreateMessage();
                message.Write((int)SelreroGlobals.FeedbackMessageType.Request);
                message.Write((int)source);
                // The training type is written before trueWhen, the reverse of the parameter
                // order, so the reader follows this layout: type, source, training type, trueWhen,
                // upper, lower.
                message.Write((int)tType);
                message.Write((int)trueWhen);
                message.Write(upperRange);
                message.Write(lowerRange);

                _server.SendMessage(message, _server.Connections, NetDeliveryMethod.ReliableOrdered, 0);

                Log(string.Format("S:{0} Type:{1} True:{2} UR:{3} LR:{4}", source, tType, trueWhen, upperRange, lowerRange));
            }
        }

        public void SetSourceName(SelreroGlobals.SourceID source, string name)
        {
            // Only IDs below the number of names created in the constructor are accepted; with
            // eight names, source 8 or higher is ignored without a log entry.
            if (_sourceNames != null && (int)source < _sourceNames.Count)
            {
                lock (_sourceNames)
                {
                    _sourceNames[source] = name;
                }

                Log(string.Format("Set Source Name {0} - {1}", source, name));

                // Every accepted rename rebroadcasts the whole name list to all clients.
                SendSourceNames();
            }
        }

        public void Update()
        {
            //Allows the Polling to be done on the Update Thread
            if (_server == null)
                return;

            NetIncomingMessage msg;
            // Drains every queued message per call, since ReadMessage returns null once the queue
            // is empty.
            while ((msg = _server.ReadMessage()) != null)
            {
                HandleMsg(msg);
            }
        }        

        public void AddRPC(RPC rpc)
        {
            _rpcManager.Add(rpc);
        }

        public void RemoveRPC(RPC rpc)
        {
            _rpcManager.Remove(rpc);
        }

        public bool IsSelreroLauncherInstalled()
        {
            // Only checks that the file exists, and StartSelreroLauncher can still report false if
            // the process fails to start.
            return File.Exists(LauncherEXE);            
        }

        public bool StartSelreroLauncher()
        {
            try
            {
                Process.Start(LauncherEXE);
            }
            catch(Exception e)
            {
                Log(e.ToString());
                return false;
            }

            return true;
        }

        private void SendSourceNames()
        {
            if (_server != null && _server.ConnectionsCount > 0)
            {
                NetOutgoingMessage message = _server.CreateMessage();
                //Source Names
                message.Write((int)SelreroGlobals.FeedbackMessageType.SourceNames);            
            
                // The lock keeps SetSourceName from changing the dictionary while it is
                // enumerated, which would throw.
                lock (_sourceNames)
                {
                    //Write out the number of sources
                    message.Write(_sourceNames.Count);

                    //Write out each name
                    foreach (var kvp in _sourceNames)
                    {
                        message.Write(kvp.Value);
                    }
                }

                _server.SendMessage(message, _server.Connections, NetDeliveryMethod.ReliableOrdered, 0);

                Log("Sent Source Names");
            }
        }

        private void Log(string entry)
        {
            // Only whole seconds are counted. With 2.7 s elapsed, 2 is added to _logCount and
            // _logPreviousTime advances by 2 s, so the remaining 0.7 s carries into the next call.
            long elapsedSeconds = (DateTime.UtcNow.Ticks - _logPreviousTime) / TimeSpan.TicksPerSecond;
            _logCount += elapsedSeconds;

            // The prefix is the running elapsed time, so 65 counted seconds print as 00:01:05
            // followed by the entry.
            entry = string.Format("{0} - {1}", new TimeSpan(0, 0, (int)_logCount), entry);

            Console.WriteLine(entry);

            _logPreviousTime += elapsedSeconds * TimeSpan.TicksPerSecond;

            if (OnLogEntry != null)
                OnLogEntry(entry);
        }

        private void MsgCallback(object peer)
        {            
            // Reads one message per callback invocation; the object passed by the library is the
            // NetServer itself.
            var msg = (peer as NetServer).ReadMessage();

            if (msg != null)
            {
                HandleMsg(msg);
            }
        }

        private void HandleMsg(NetIncomingMessage msg)
        {
            switch (msg.MessageType)
            {
                case NetIncomingMessageType.VerboseDebugMessage:
                case NetIncomingMessageType.DebugMessage:
                case NetIncomingMessageType.WarningMessage:
                case NetIncomingMessageType.ErrorMessage:
                    Log(msg.ReadString());                
                    break;                
                case NetIncomingMessageType.StatusChanged:
                    // The StatusChanged payload is a status byte followed by a reason string.
                    NetConnectionStatus status = (NetConnectionStatus)msg.ReadByte();                
                    var reason = msg.ReadString();
                    Log(string.Format("Connetion Status {0} Reason: {1}", status, reason));                    

                    if (status == NetConnectionStatus.Connected)
                    {                        
                        // Sends to every connection, not only the new one, so clients that are
                        // already connected receive the system info and names again.
                        SendSystemInfo(msg.SenderEndPoint);

                        //If something needs to know about a new client connecting
                        if (OnClientConnected != null)                        
                            OnClientConnected();                        
                    }   
                    break;                        
                case NetIncomingMessageType.Data:
                    int dump0;
                    // ReadInt32 with an out value returns false when fewer than 32 bits remain, so
                    // short messages are skipped. Data messages of any type other than RPC are
                    // ignored.
                    if (msg.ReadInt32(out dump0) && dump0 == (int)SelreroGlobals.FeedbackMessageType.RPC)
                    {
                        ProcessRPC(msg);
                    }                    
                    break;
                default:
                    // Logs only the type and size, without reading the payload.
                    Log("Unhandled type: " + msg.MessageType.ToString() + " " + msg.LengthBytes.ToString() + " bytes");                    
                    break;
            }
        }

        private void SendSystemInfo(System.Net.IPEndPoint newCon)
        {
            if (_server != null && _server.ConnectionsCount > 0)
            {
                NetOutgoingMessage message = _server.CreateMessage();
                //System Name
                message.Write((int)SelreroGlobals.FeedbackMessageType.SystemInfo);

                // SystemInfo layout is an int type, an int system ID, the name string, an int
                // source count and the build's minor revision.
                message.Write((int)ID);
                message.Write(Name);            

                //Write out the number of sources
                message.Write(_sourceNames.Count);

                //Write out the version number
                message.Write(SelreroGlobals.BUILD.MinorRevision);

                _server.SendMessage(message, _server.Connections, NetDeliveryMethod.ReliableOrdered, 0);

                Log(string.Format("Sent System Name {0}", Name));

                // Source names follow on the same reliable ordered channel, so clients get them
                // after the system info.
                SendSourceNames();
            }
        }
        
        private void ProcessRPC(NetIncomingMessage msg)
        {
            // After the type int, the RPC layout is a name string and an int flag. When the flag
            // is positive, an int byte length follows, then that many bytes holding a serialized
            // object array.
            string rpcName = msg.ReadString();

            Log("Called RPC: " + rpcName);

            object[] rpcArgs = null;
            // A flag of zero or less means no arguments, and Execute receives null.
            if (msg.ReadInt32() > 0)
            {
                int arrayLen = msg.ReadInt32();

                rpcArgs = (object[])Utilities.ByteArrayToObject(msg.ReadBytes(arrayLen));
            }

            // When Execute reports failure the call is only logged, and the sender gets no reply.
            if (!_rpcManager.Execute(rpcName, rpcArgs))
            {
                Log("Unkown RPC command: " + rpcName);
            }
        }
    }    
}
