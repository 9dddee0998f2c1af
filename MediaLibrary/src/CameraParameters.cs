/*
 * Bundles two time callbacks and a flag passed to GetCaptureDevice.
 */
using System;

namespace MediaLibrary
{
    public class CameraParameters
    {
        public Func<Int64, Int64> CorrectTime;

        public Action<DateTime> SetCameraStartTime;

        public Boolean UseCameraTime; 
    }
}
