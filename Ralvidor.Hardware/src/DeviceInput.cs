// Stands in for the amplifier HAL's input device: only a simulator connects, its input a generated signal (or its test signal), each lead's impedance a fixed value, the stimuli of a connected simulated stimulator marked on its event channel; a simulated recorder's card records as it is switched.
using System;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A device that delivers input data (an EEG amplifier and its peers). Without the HAL only a
    /// simulator opens: started, it delivers as many ticks as the time since its start holds, a
    /// sine on each lead (a 10 Hz alpha of 50 uV, shifted a little from lead to lead) and zero on
    /// the event channel; each lead measures an impedance of SimulatedImpedance kOhm. Its test
    /// signal is a 1 Hz square of 50 uV on each lead; while a stimulator it drives stimulates,
    /// each flash (at the flash frequency) or each sound (every period) sets the stimulus bits
    /// 0x101 on the event channel. A simulated recorder's card tells its status and switches its
    /// recording on and off; any other device has no card.
    /// </summary>
    public class DeviceInput : DeviceBase
    {
        /// <summary>The protocol driver of the opened device; none here.</summary>
        public object Protocol;

        public bool Connected;

        /// <summary>The impedance (kOhm) each lead of a simulated device measures.</summary>
        public const double SimulatedImpedance = 5;

        public bool IsStarted { get; private set; }

        /// <summary>Checks that the driver library for a protocol is at hand; none is.</summary>
        public bool CheckProtocolLibrary(DeviceDescription Description)
        {
            return false;
        }

        private System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
        private long ticksDelivered;
        private bool testSignal;
        private StimulationSettings stimulation;
        private long stimulationStart;

        /// <summary>The resource's emitters are its inputs in frame order; the clock starts.</summary>
        public bool Start()
        {
            Resource_MultiChannel resource = ActiveDeviceDescription != null ? ActiveDeviceDescription.Resource as Resource_MultiChannel : null;
            if (!IsPowered || resource == null)
            {
                return false;
            }
            resource.PopulateEmitterFactory(true, resource.DataType);
            // Each emitter takes its entry of the device's calibration.
            if (ActiveDeviceDescription.Calibration != null)
            {
                ActiveDeviceDescription.Calibration.Organize(resource, false, false);
            }
            resource.InputHardwareChannelCountExternal = resource.EmitterFactory.EmitterCount;
            if (resource.ImpedanceArray == null)
            {
                resource.ImpedanceArray = new ImpedanceElementArray(null, null);
                for (int i = 0; i < resource.SupportedUIDs.Count; i++)
                {
                    if (resource.SupportedUIDs[i] != UID.EVENT)
                    {
                        resource.ImpedanceArray.Add(new ImpedanceElement(resource.SupportedUIDs[i], i, i, i));
                    }
                }
                resource.ImpedanceArray.PrepareIndices();
            }
            resource.deviceStartTime = DateTime.Now;
            ticksDelivered = 0;
            testSignal = resource.TestSignal;
            stimulation = null;
            clock.Restart();
            IsStarted = true;
            return true;
        }

        public void Stop()
        {
            clock.Stop();
            IsStarted = false;
        }

        /// <summary>The ticks due since the start and not grabbed yet, at most TicksMax.</summary>
        public bool Scan()
        {
            if (!IsStarted)
            {
                return false;
            }
            Resource_MultiChannel resource = (Resource_MultiChannel)ActiveDeviceDescription.Resource;
            long due = (long)(clock.Elapsed.TotalSeconds * resource.EmitterFactory.SamplingFrequency) - ticksDelivered;
            resource.DataBuffer.TicksReady = (int)Math.Min(due, resource.DataBuffer.TicksMax > 0 ? resource.DataBuffer.TicksMax : due);
            resource.DataBuffer.TicksTotalReady = resource.DataBuffer.TicksReady;
            resource.deviceCurrentTime = DateTime.Now;
            if (resource.ImpedanceArray != null)
            {
                foreach (ImpedanceElement element in resource.ImpedanceArray)
                {
                    element.ResultValue = SimulatedImpedance;
                }
            }
            return true;
        }

        /// <summary>Fills DataOut with Ticks ticks (all ready ones when 0), channel by channel in frame order.</summary>
        public bool Grab(int Ticks)
        {
            if (!IsStarted)
            {
                return false;
            }
            Resource_MultiChannel resource = (Resource_MultiChannel)ActiveDeviceDescription.Resource;
            InputDataBuffer buffer = resource.DataBuffer;
            int ticks = Ticks > 0 ? Ticks : buffer.TicksReady;
            int channels = resource.InputHardwareChannelCountExternal;
            if (buffer.DataOut.Length < ticks * channels)
            {
                buffer.DataOut = new int[ticks * channels];
            }
            double frequency = resource.EmitterFactory.SamplingFrequency;
            // Ticks between two stimuli: a flash period, or a sound's repeat period (0: once).
            long stimulusTicks = stimulation == null ? 0 : stimulation.AuxType == StimulationAuxType.Flash ?
                (stimulation.Frequency > 0 ? (long)Math.Round(frequency / stimulation.Frequency) : 0) : (long)(stimulation.Period * frequency);
            for (int j = 0; j < ticks; j++)
            {
                double t = (ticksDelivered + j) / frequency;
                long sinceStimulation = ticksDelivered + j - stimulationStart;
                bool stimulus = stimulation != null && sinceStimulation >= 0 && (stimulusTicks > 0 ? sinceStimulation % stimulusTicks == 0 : sinceStimulation == 0);
                for (int i = 0; i < channels; i++)
                {
                    EmitterDescription emitter = resource.EmitterFactory.GetEmitterDescription(i);
                    double microvolts = testSignal ? (t % 1.0 < 0.5 ? 50.0 : -50.0) : 50.0 * Math.Sin(2 * Math.PI * (10.0 * t + i / 19.0));
                    buffer.DataOut[j * channels + i] = emitter.UID == UID.EVENT ? (stimulus ? 0x101 : 0) : (int)Math.Round(microvolts / resource.UnitsPerSample);
                }
            }
            ticksDelivered += ticks;
            buffer.TicksReceived = ticks;
            return true;
        }

        public bool ReadMemory(ref byte[] Data)
        {
            return false;
        }

        public bool SwitchTestSignalSupported()
        {
            Resource_MultiChannel resource = ActiveDeviceDescription != null ? ActiveDeviceDescription.Resource as Resource_MultiChannel : null;
            return resource != null && resource.TestSignalSupport != TestSignalSupportMode.None;
        }

        public bool SwitchTestSignal(bool State, bool Prestopped)
        {
            if (!IsStarted || !SwitchTestSignalSupported())
            {
                return false;
            }
            testSignal = State;
            return true;
        }

        /// <summary>The connected stimulator starts (from the next tick) or stops stimulating.</summary>
        public bool SwitchStimulation(StimulationSettings Settings, DeviceAux AuxDevice)
        {
            if (!IsStarted || AuxDevice == null || !AuxDevice.IsPowered)
            {
                return false;
            }
            stimulation = Settings.Mode == StimMode.Off ? null : Settings;
            stimulationStart = ticksDelivered;
            return true;
        }

        public SwitchImpedanceResult SwitchImpedanceState(bool State)
        {
            return SwitchImpedanceResult.NotChanged;
        }

        /// <summary>The status of a recorder's card (also the description's), else no card.</summary>
        public InternalParametersStatus WaitForStableInternalStatus(bool Active, InternalStorageState States)
        {
            InternalParametersStatus card = SimulatedCard();
            if (card == null)
            {
                return new InternalParametersStatus { StorageState = InternalStorageState.Unknown };
            }
            ActiveDeviceDescription.ParamStatus = (InternalParametersStatus)card.Clone();
            return (InternalParametersStatus)ActiveDeviceDescription.ParamStatus.Clone();
        }

        /// <summary>A recorder's card, not recording, takes the header in one block and records for TimeLengthSeconds.</summary>
        public SwitchRecordResult SwitchInternalRecordStateOn(SmartHeaderMode Mode, DateTime Start, byte[] Header, int TimeLengthSeconds, DeviceLongOperationCallBack CallBack)
        {
            InternalParametersStatus card = SimulatedCard();
            if (card == null)
            {
                return SwitchRecordResult.CardNotAppeared;
            }
            if (card.StorageState != InternalStorageState.Off)
            {
                return SwitchRecordResult.CardAlreadyOn;
            }
            if (CallBack != null)
            {
                CallBack(DeviceLongOperationStage.Init, 0);
                CallBack(DeviceLongOperationStage.Setup, 1);
                CallBack(DeviceLongOperationStage.BlockWrite, 0);
                CallBack(DeviceLongOperationStage.Complete, 0);
            }
            card.StorageState = InternalStorageState.On;
            card.RecordLengthEnabled = true;
            card.RecordLengthLimit = TimeLengthSeconds;
            return SwitchRecordResult.CardTurnedOn;
        }

        /// <summary>A recorder's card stops recording.</summary>
        public SwitchRecordResult SwitchInternalRecordStateOff()
        {
            InternalParametersStatus card = SimulatedCard();
            if (card == null)
            {
                return SwitchRecordResult.CardNotAppeared;
            }
            if (card.StorageState != InternalStorageState.On)
            {
                return SwitchRecordResult.CardAlreadyOff;
            }
            card.StorageState = InternalStorageState.Off;
            card.RecordLengthEnabled = false;
            return SwitchRecordResult.CardTurnedOff;
        }

        public void AbortRecordInit()
        {
        }

        public void FirmwareReset(DeviceDescription Description)
        {
        }

        public bool FirmwareUpdateBegin(DeviceDescription Description, string FileName, DeviceLongOperationCallBack CallBack)
        {
            return false;
        }

        public void FirmwareUpdateProcess()
        {
        }

        public void FirmwareUpdateEnd()
        {
        }
    }
}
