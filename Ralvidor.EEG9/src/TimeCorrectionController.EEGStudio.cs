/*
 * Collects time-correction nodes during a capture session and turns them into the session's stored
 * time information. Start reads starting tick offsets from the session and, when correction is
 * enabled, prepares the session's TimeInfo, a Rectifier over its NodesEx list and the node
 * spacing, then sets Active. AddTick builds a flagged node for each incoming tick, passes the
 * spaced ones to the rectifier and may post a label and a view update to the capture window. Stop
 * runs PostProcessNodes, which copies the kept nodes into Nodes with offsets applied and writes
 * the totals. All three take the NodeKeeper lock.
 */
using System;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Hardware;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Depository = Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9
{
    public class TimeCorrectionController
    {
        /// <summary>
        /// True only between a Start that ran with correction enabled and the next Stop; AddTick
        /// and Stop do nothing while it is false.
        /// </summary>
        public bool Active { get; private set; }

        bool DebugMode;
        Parameters.TimeCorrectionParameters Par;
        /// <summary>
        /// Lock object that serializes Start, AddTick and Stop, so the node list and tick counters
        /// do not change while being post-processed.
        /// </summary>
        object NodeKeeper = new object();

        public TimeCorrectionController(Parameters.TimeCorrectionParameters Par) { this.Par = Par; }

        /// <summary>
        /// Last input tick count seen by AddTick, including its ConserveTicks; added to
        /// InitialStartInputTicks for the stored total.
        /// </summary>
        long _InputTicks;
        /// <summary>
        /// Last recorded tick count seen while recording, taken before ConserveTicks is subtracted.
        /// </summary>
        long _RecordedTicks;

        /// <summary>
        /// Offsets that continue counting from earlier totals of the session; node input ticks get
        /// this added only in PostProcessNodes, while recorded ticks get it in AddTick.
        /// </summary>
        public long InitialStartInputTicks { get; private set; }
        public long InitialStartRecordedTicks { get; private set; }

        Ralvidor.ObsaNor.DataSource EventDataSource;

        int EventDataIndex = -1;
        int SamplingFrequency = 1000;

        public void Start(Ralvidor.ObsaNor.Session session, Ralvidor.Hardware.Resource_MultiChannel resource)
        {
            // A second Start while active keeps the running state and its nodes.
            if (Active) return;

            Active = false;
            lock (NodeKeeper)
            {
                if (DebugMode)
                {
                    Par.Enabled = true;
                    Par.Settings.Portion = 2;
                    Par.Settings.SmoothingLevel = 16;
                    Par.Settings.SpreadLevel = 10;
                    Par.Settings.KeyDistanceMin = 1;
                    Par.Settings.StoreRedundant = true;
                    Par.Settings.StoreMonitored = false;
                    Par.Settings.StoreFiltered = true;
                    Par.Settings.NodeOccurrencesEnabled = true;
                }

                // Offsets are reset first, so a null session leaves them at zero and the
                // controller inactive.
                InitialStartInputTicks = 0l; InitialStartRecordedTicks = 0l;
                if (session == null) return;
                if (session.Depository.TimeInfo != null)
                {
                    InitialStartInputTicks  = session.Depository.TimeInfo.InputTicks;
                    InitialStartRecordedTicks = session.Depository.TimeInfo.RecordedTicks;

                    // If the stored recorded total does not match the session's locked sample
                    // count, both offsets fall back to that count, so input and recorded ticks
                    // start from the same value.
                    if (InitialStartRecordedTicks != session.Parameters.LockedTotalExpandedSampleCountMax)
                        InitialStartInputTicks = InitialStartRecordedTicks = session.Parameters.LockedTotalExpandedSampleCountMax;
                }
                else {
                    InitialStartInputTicks  = 
                    InitialStartRecordedTicks = session.Parameters.LockedTotalExpandedSampleCountMax;
                }

                _InputTicks = 0;
                _RecordedTicks = 0;

                this.resource = resource;

                // With correction disabled, Active stays false and session is not stored, so Stop
                // will not post-process anything.
                if (Par.Enabled)
                {
                    this.session = session;
                    if (session == null) return;

                    InputCompositeChannel TimeCorrectionAssetChannel = session.Input.GetChannel(UID.TimeCorrectionAsset);
                    EventDataSource = null;
                    if (TimeCorrectionAssetChannel != null)
                    {
                        EventDataIndex = TimeCorrectionAssetChannel.DataIndex;
                        if (EventDataIndex != -1)
                            EventDataSource = session.Input.GetDataSource(TimeCorrectionAssetChannel.DataSourceID);
                    }

                    SamplingFrequency = (int)resource.EmitterFactory.SamplingFrequency;
                    if (session.Depository.TimeInfo == null)
                    {
                        session.Depository.TimeInfo = new TimeCorrectionInfo(SamplingFrequency);
                        
                    }

                    session.Depository.TimeInfo.UpdateSettings(Par.Settings);
                    session.Depository.TimeInfo.Validate();
                    // Extended nodes from a previous run are cleared, while the finished Nodes
                    // list is not, so PostProcessNodes appends to it.
                    session.Depository.TimeInfo.NodesEx.Clear();
                    session.Depository.TimeInfo.Complete = false;

                    // Node spacing in ticks: a Portion of 2 at 1000 Hz gives 2000 ticks between
                    // input-mode nodes.
                    TickPortion = CommonData.CommonProc.FloorDown(Par.Settings.Portion * SamplingFrequency);
                    // A KeyDistanceMin of 1 becomes 1000 milliseconds for the rectifier.
                    KeyDistanceMillisecondsMin = Par.Settings.KeyDistanceMin * 1000;
                    rectifier = new Rectifier(session.Depository.TimeInfo.NodesEx, Par.Settings.SmoothingLevel, Par.Settings.SpreadLevel, KeyDistanceMillisecondsMin);
                    // The first input-mode node is taken once input ticks reach one portion.
                    InputTickTarget = TickPortion;
                    Active = true;
                }
            }
        }

        int TickPortion;
        long InputTickTarget;

        int KeyDistanceMillisecondsMin;

        public void AddTick(DateTime ReceiveDateTime, DeviceInput device, long InputTicks, long RecordedTicks, long ConserveTicks, Depository.Occurrence LinkedOccurrence, RecordSwitchState RecSwitchState, TimeAnalyseMode mode)
        {
            if (!Active) return;
            lock (NodeKeeper)
            {
                if (!Active) return;
                bool KeyFlag = (ReceiveDateTime == DateTime.MinValue);
                TimeNodeFlags Flags = 0;

                // Record start and stop become key events analysed as external, which takes them
                // past the spacing check below.
                if (RecSwitchState == RecordSwitchState.RecordStart)
                {
                    Flags|= TimeNodeFlags.Receive|TimeNodeFlags.Key|TimeNodeFlags.Exact;
                    Flags |= TimeNodeFlags.RecSwitched;
                    mode = TimeAnalyseMode.External;
                    Program.DeviceController.CaptureSession.Info.LastRecStartDateTime = ReceiveDateTime;
                }
                else if (RecSwitchState == RecordSwitchState.RecordStop)
                {
                    Flags |= TimeNodeFlags.Receive | TimeNodeFlags.Key | TimeNodeFlags.Stop;
                    mode = TimeAnalyseMode.External;
                }

                if (RecSwitchState.IsRecording())
                    Flags |= TimeNodeFlags.Recording;
                else Flags |= TimeNodeFlags.NotRecording;

                // A zero input tick count is treated as external, so it is not held back by the
                // spacing check.
                if (InputTicks == 0) mode = TimeAnalyseMode.External;

                // Ticks without device sync are marked as received externally and then handled
                // like any external tick.
                if (mode == TimeAnalyseMode.NoDeviceSync)
                {
                    Flags |= TimeNodeFlags.External;
                    Flags |= TimeNodeFlags.Receive;
                    mode = TimeAnalyseMode.External;
                }

                // Local copies shadow the properties for the rest of the method.
                long InitialStartInputTicks = this.InitialStartInputTicks;
                long InitialStartRecordedTicks = this.InitialStartRecordedTicks;

                TimeNodeEx node = null;
                long TimeTicks = 0;
                long TimeRecTicks = 0;
                // _InputTicks includes the conserved ticks, while the node below uses the raw
                // InputTicks.
                _InputTicks = InputTicks + ConserveTicks;
                // Outside recording, _RecordedTicks keeps its last value and the node is marked
                // RecSwitched.
                if (RecSwitchState.IsRecording())
                {
                    _RecordedTicks = (long)RecordedTicks;
                    RecordedTicks -= (long)ConserveTicks;
                }
                else Flags |= TimeNodeFlags.RecSwitched;

                // Example: RecordedTicks 5000, ConserveTicks 200 and an offset of 10000 give a
                // node RecTicks of 14800, while _RecordedTicks stays 5000.
                TimeRecTicks = (long)RecordedTicks + InitialStartRecordedTicks;
                TimeTicks = InputTicks;

                node = new TimeNodeEx(Flags, TimeTicks, TimeRecTicks, ReceiveDateTime, ReceiveDateTime);

                // Input-mode nodes are thinned: with a portion of 2000 and target 2000, a tick at
                // 1500 is dropped, and one at 2100 is added and moves the target to 4100; any
                // other mode is added at once and also moves the target.
                if (InputTicks >= InputTickTarget || mode != TimeAnalyseMode.Input)
                {
                    rectifier.AddSmoothNode(node);

                    if (Par.Settings.NodeOccurrencesEnabled)
                    {
                        Depository.GraphicOccurrence occ = new Depository.GraphicOccurrence();
                        occ.GlobalType = GlobalOccurrenceType.Label;
                        occ.DispStyle = OccurrenceDisplayStyle.MarkedFromTopLeftCorner;
                        occ.LinkMode = LabelLinkMode.ExpandedOffset;
                        occ.BackColor = 0xFFFF0000u;
                        occ.TextColor = 0xFFFFFFFFu;
                        occ.ExpandedInputOffset = node.InputTicks;
                        occ.ExpandedOffset = node.RecTicks;

                        occ.Text = node.RecTicks.ToString() + " T: " + node.ExactTime.ToDetailedTimeString(false) + "  " + node.Flags.Describe();

                        occ.AbsoluteDateTime = DateTime.MinValue;
                        occ.SetDefaultAttributes();

                        Program.DeviceController.CaptureSession.Parameters.DefaultOccurrence = (Depository.GraphicOccurrence)occ.Clone();

                        ViewOperationEx Operation = ViewOperationEx.FocusView;
                        Operation |= ViewOperationEx.FitHorzToData;

                        // BeginInvoke posts the view update to the window's UI thread without
                        // waiting for it while NodeKeeper is still held.
                        Program.DeviceController.CaptureEegWindow.BeginInvoke(new System.Windows.Forms.MethodInvoker(()=>
                            Program.DeviceController.CaptureEegWindow.FirePerformViewOperation(Operation, 0,0, true)));
                    }

                    InputTickTarget = InputTicks + TickPortion;
                }
            }
        }

        Rectifier rectifier;
        Resource_MultiChannel resource;
        Session session;
        
        void PostProcessNodes()
        {
            // Runs under NodeKeeper from Stop and needs session and its TimeInfo, which Start sets
            // up when correction is enabled.
            foreach (TimeNodeEx n in session.Depository.TimeInfo.NodesEx)
            {
                TimeNode n1 = new TimeNode(n);
                // Input ticks get the start offset here; RecTicks already carry it from AddTick.
                n1.InputTicks = InitialStartInputTicks + n.InputTicks;
                n1.RecTicks = n.RecTicks;
                bool StoreNode = true;

                // Checks run in order and any one drops the node: redundant nodes without
                // StoreRedundant, not-recording nodes without StoreMonitored, and nodes lacking
                // the Filtered flag without StoreFiltered.
                if (((n.Flags & TimeNodeFlags.Redundant) > 0) && !Par.Settings.StoreRedundant) StoreNode = false;
                if (StoreNode && ((n.Flags & TimeNodeFlags.NotRecording) > 0) && !Par.Settings.StoreMonitored) StoreNode = false;
                if (StoreNode && ((n.Flags & TimeNodeFlags.Filtered) == 0) && !Par.Settings.StoreFiltered) StoreNode = false;

                if (StoreNode)
                {
                    session.Depository.TimeInfo.Nodes.Add(n1);
                }
            }

            // Totals are the start offsets plus the last counters, which a later Start reads back
            // as its offsets.
            session.Depository.TimeInfo.InputTicks = this.InitialStartInputTicks + this._InputTicks;
            session.Depository.TimeInfo.RecordedTicks = this.InitialStartRecordedTicks + this._RecordedTicks;

            session.Depository.TimeInfo.Complete = true;
        }

        /// <summary>
        /// Does nothing unless Start activated correction; otherwise finalizes TimeInfo once.
        /// </summary>
        public void Stop()
        {
            if (!Active) return;
            lock (NodeKeeper)
            {
                if (!Active) return;
                if (session == null) return;

                // Active is cleared under the lock, so an AddTick or a second Stop waiting on
                // the lock does nothing once the post-processing is done.
                Active = false;
                PostProcessNodes();
            }
        }
    }
}
