using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Event data of one number, whose meaning the event gives.
    /// </summary>
    public class ParametricEventArgs : EventArgs
    {
        public long Param;

        public ParametricEventArgs(long Param)
        {
            this.Param = Param;
        }
    }
}
