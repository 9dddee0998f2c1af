// Stands in for the HAL's auxiliary device (stimulators): no device is ever found or connected here.
using System;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// An auxiliary device: a photic or sound stimulator. Without the HAL it never opens.
    /// </summary>
    public class DeviceAux : DeviceBase
    {
        public bool Play(int Index)
        {
            return false;
        }

        public void SetVolume(int Left, int Right)
        {
        }

        public bool WriteMemory(byte[] Data, int Length, int Offset)
        {
            return false;
        }
    }
}
