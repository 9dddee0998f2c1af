// Stands in for the amplifier HAL's input device: only a simulator connects, its input a generated signal, each lead's impedance a fixed value.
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
    /// the event channel; each lead measures an impedance of SimulatedImpedance kOhm. No memory or
    /// record state is read.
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

        /// <summary>The resource's emitters are its inputs in frame order; the clock starts.</summary>
        public bool Start()
        {
            Resource_MultiChannel resource = ActiveDeviceDescription != null ? ActiveDeviceDescription.Resource as Resource_MultiChannel : null;
            if (!IsPowered || resource == null)
            {
                return false;
            }
            resource.PopulateEmitterFactory(true, resource.DataType);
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
            for (int j = 0; j < ticks; j++)
            {
                double t = (ticksDelivered + j) / frequency;
                for (int i = 0; i < channels; i++)
                {
                    EmitterDescription emitter = resource.EmitterFactory.GetEmitterDescription(i);
                    buffer.DataOut[j * channels + i] = emitter.UID == UID.EVENT ? 0 :
                        (int)Math.Round(50.0 / resource.UnitsPerSample * Math.Sin(2 * Math.PI * (10.0 * t + i / 19.0)));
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
            return false;
        }

        public bool SwitchTestSignal(bool State, bool Prestopped)
        {
            return false;
        }

        public bool SwitchStimulation(StimulationSettings Settings, DeviceAux AuxDevice)
        {
            return false;
        }

        public SwitchImpedanceResult SwitchImpedanceState(bool State)
        {
            return SwitchImpedanceResult.NotChanged;
        }

        public InternalParametersStatus WaitForStableInternalStatus(bool Active, InternalStorageState States)
        {
            return new InternalParametersStatus { StorageState = InternalStorageState.NotFound };
        }

        public SwitchRecordResult SwitchInternalRecordStateOn(SmartHeaderMode Mode, DateTime Start, byte[] Header, int TimeLengthSeconds, DeviceLongOperationCallBack CallBack)
        {
            return SwitchRecordResult.CardNotAppeared;
        }

        public SwitchRecordResult SwitchInternalRecordStateOff()
        {
            return SwitchRecordResult.CardNotAppeared;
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
