namespace Ralvidor.Hardware
{
    /// <summary>
    /// A key of the amplifier's keypad and whether it went down or up.
    /// </summary>
    public struct KeyState
    {
        public KeyCode Code;

        public bool Pressed;
    }
}
