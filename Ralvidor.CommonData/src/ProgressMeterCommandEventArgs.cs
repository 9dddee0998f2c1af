using System;

namespace Ralvidor.CommonData
{
    /// <summary>A command to a progress meter: show, advance, hide..., with its value and text.</summary>
    public class ProgressMeterCommandEventArgs : EventArgs
    {
        public ProgressMeterCommandEventArgs(ProgressMeterCommand Command, long Value, string Text)
        {
            this.Command = Command;
            this.Value = Value;
            this.Text = Text;
        }

        public ProgressMeterCommand Command { get; private set; }

        public long Value { get; private set; }

        public string Text { get; private set; }
    }
}
