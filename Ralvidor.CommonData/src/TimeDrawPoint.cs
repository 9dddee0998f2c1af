using System;

namespace Ralvidor.CommonData
{
    /// <summary>A mark of the time line at a pixel position, with its text and width.</summary>
    [Serializable]
    public class TimeDrawPoint
    {
        public TimePointDrawDataType datatype;
        public int X;
        public int Width;
        public string Text;

        public TimeDrawPoint(TimePointDrawDataType datatype, int X)
        {
            this.datatype = datatype;
            this.X = X;
        }
    }
}
