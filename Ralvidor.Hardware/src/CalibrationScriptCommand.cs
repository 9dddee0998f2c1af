namespace Ralvidor.Hardware
{
    /// <summary>
    /// A step of a calibration script: the command, how many times it runs, the text shown
    /// while it runs, a message the user must confirm first ('|'-separated lines), the time it
    /// takes (ms) and a value of its own (the channel set to select, the target level).
    /// </summary>
    public class CalibrationScriptCommand
    {
        public ScriptCommandID CommandID;
        public int Repeat;
        public string Text;
        public string TextMessage;
        public int Interval;
        public int Value;

        public CalibrationScriptCommand(ScriptCommandID CommandID, int Repeat, string Text = null, string TextMessage = null, int Interval = 0, int Value = 0)
        {
            this.CommandID = CommandID;
            this.Repeat = Repeat;
            this.Text = Text;
            this.TextMessage = TextMessage;
            this.Interval = Interval;
            this.Value = Value;
        }
    }
}
