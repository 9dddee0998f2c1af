using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of the screen area drawn for the photo sensor of an ERP test.
    /// </summary>
    [Serializable]
    public class PhotoSensor
    {
    }
}
