using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Event data of a view operation asked of the views.
    /// </summary>
    public class ViewOperationEventArgs : EventArgs
    {
        public ViewOperationParameters Parameters;

        public ViewOperationEventArgs(ViewOperationParameters Parameters)
        {
            this.Parameters = Parameters;
        }

        public ViewOperationEventArgs(ViewOperationEx Mode, long Param1, long Param2, bool UpdatesEnabled)
            : this(new ViewOperationParameters { Operation = Mode, Param1 = Param1, Param = Param2, UpdatesEnabled = UpdatesEnabled })
        {
        }
    }
}
