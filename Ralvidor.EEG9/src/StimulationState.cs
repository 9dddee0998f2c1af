/*
 * Defines two data types. InputInitParameters bundles the settings for initializing input; its
 * defaults are set in the field initializers and again in the constructor, so both places must
 * change together. UserButtonPressedEventArgs carries a user button state with its tick count and
 * time.
 */
using System;
using System.Text;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    public class InputInitParameters
    {
        public Ralvidor.Essentials.InputDataType OverallInputDataType = InputDataType.Unknown;       
        public bool RecordMode = false;
        public bool TestSignalMode = false;
        public bool SetDefaultOccurrence = true;
        public DeviceListOpenMode DevListOpenMode = DeviceListOpenMode.All;
        public StimulationState StimState = StimulationState.Off;
        /// <summary>
        /// Starts at -1 together with StimState Off.
        /// </summary>
        public int StimProgramEntryIndex = -1;

        public bool CaptureEEGWindowMode = false;
        public InputInitParameters()
        {
            this.OverallInputDataType = InputDataType.Unknown;        
            this.RecordMode = false;
            this.TestSignalMode = false;
            this.SetDefaultOccurrence = true;
            this.DevListOpenMode = DeviceListOpenMode.All;
            this.StimState = StimulationState.Off;
            this.StimProgramEntryIndex = -1;
            this.CaptureEEGWindowMode = false;
        }

       /// <summary>
       /// Writes the data type, device list mode, record flag, default-occurrence flag, and
       /// stimulation state with its index on four lines. TestSignalMode, CaptureEEGWindowMode and
       /// OverallInputDataType's pairing with others are as shown; the two modes are not printed.
       /// </summary>
       public override string ToString()
        {
            StringBuilder Str = new StringBuilder();

            Str.AppendLine("DataType: " + OverallInputDataType.ToString() + " Dlist: " + DevListOpenMode.ToString());
            Str.AppendLine("Rec: " + RecordMode.ToString());
            Str.AppendLine("SefOcc: " + SetDefaultOccurrence.ToString());
            Str.AppendLine("StimState: " + StimState.ToString() + " StimIndex: " + StimProgramEntryIndex.ToString());

            return Str.ToString();
        }
    }

    public class UserButtonPressedEventArgs : EventArgs
    {
        public UserButtonFlags ButtonFlags;
        public long Tick;
        public DateTime PressTime;

        /// <summary>
        /// LeftPressed tests Button2 and RightPressed tests Button1. Both are true when ButtonFlags
        /// holds both bits.
        /// </summary>
        public bool LeftPressed { get { return (ButtonFlags & UserButtonFlags.Button2) != 0; } }
        public bool RightPressed { get { return (ButtonFlags & UserButtonFlags.Button1) != 0; } }

        public UserButtonPressedEventArgs(UserButtonFlags ButtonFlags, long Tick, DateTime PressTime)
        {
            this.ButtonFlags = ButtonFlags;
            this.Tick = Tick;
            this.PressTime = PressTime;
        }
    }
}
