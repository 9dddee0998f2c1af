using System;
using System.Drawing;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where the square for the photo sensor of an ERP test is drawn: its indents from the
    /// screen corner and its size.
    /// </summary>
    [Serializable]
    public class PhotoSensor
    {
        public double IndentX;
        public double IndentY;
        public Size SensorSize;
    }
}
