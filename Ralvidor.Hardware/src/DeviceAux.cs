// Stands in for the HAL's auxiliary device (stimulators): only the simulated stimulators connect.
using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// An auxiliary device: a photic or sound stimulator. Without the HAL only a simulated one
    /// opens: it takes the sounds written to it and plays them into nothing; its stimuli reach
    /// the amplifier's event channel (DeviceInput.SwitchStimulation).
    /// </summary>
    public class DeviceAux : DeviceBase
    {
        public bool Play(int Index)
        {
            return IsPowered;
        }

        public void SetVolume(int Left, int Right)
        {
        }

        public bool WriteMemory(byte[] Data, int Length, int Offset)
        {
            return IsPowered;
        }
    }
}
