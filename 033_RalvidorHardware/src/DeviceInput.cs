// Stands in for the amplifier HAL's input device: no device is ever found or connected here.
using System;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A device that delivers input data (an EEG amplifier and its peers). Without the HAL it
    /// never opens, so input never starts and no data, memory or record state is read.
    /// </summary>
    public class DeviceInput : DeviceBase
    {
        /// <summary>The protocol driver of the opened device; none here.</summary>
        public object Protocol;

        public bool Connected;

        public bool IsStarted { get; private set; }

        /// <summary>Checks that the driver library for a protocol is at hand; none is.</summary>
        public bool CheckProtocolLibrary(DeviceDescription Description)
        {
            return false;
        }

        public bool Start()
        {
            return false;
        }

        public void Stop()
        {
            IsStarted = false;
        }

        public bool Scan()
        {
            return false;
        }

        public bool Grab(int Ticks)
        {
            return false;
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
