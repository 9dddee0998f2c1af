using System.Collections.Generic;
using Ralvidor.CommonData;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A calibration procedure offered in the calibration dialog: its commands, run in order.
    /// </summary>
    public class CalibrationScript : LibraryItem
    {
        public List<CalibrationScriptCommand> CommandList = new List<CalibrationScriptCommand>();
    }
}
