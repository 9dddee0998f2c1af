using System.Collections.Generic;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// Keys pressed on the amplifier's keypad, waiting to be handled in order (the HAL fills it).
    /// </summary>
    public class DeviceKeyboard
    {
        private readonly Queue<KeyState> keys = new Queue<KeyState>();

        public bool Idle { get { return keys.Count == 0; } }

        public KeyState ExtractKey()
        {
            return keys.Dequeue();
        }
    }
}
