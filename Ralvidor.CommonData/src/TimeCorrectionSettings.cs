using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of the recording time correction: the portion of input (s) read per step, the
    /// least distance (s) between key nodes, how the nodes are smoothed and spread, which nodes
    /// are stored, and the scales of the time correction monitor.
    /// </summary>
    [Serializable]
    public class TimeCorrectionSettings : ICloneable
    {
        public double Portion;
        public int KeyDistanceMin;
        public int SmoothingLevel;
        public double SpreadLevel;
        public bool NodeOccurrencesEnabled;
        public bool StoreRedundant;
        public bool StoreMonitored;
        public bool StoreFiltered;
        public double xStretch;
        public double yStretch;
        public double kStretchCoarse;
        public double kStretchLight;
        public int XStart;

        public TimeCorrectionSettings()
        {
            SetDefaults();
        }

        public void SetDefaults()
        {
            Portion = 1.0;
            KeyDistanceMin = 10;
            SmoothingLevel = 3;
            SpreadLevel = 2.0;
            NodeOccurrencesEnabled = false;
            StoreRedundant = false;
            StoreMonitored = true;
            StoreFiltered = true;
            xStretch = 1.0;
            yStretch = 1.0;
            kStretchCoarse = 1.0;
            kStretchLight = 1.0;
            XStart = 0;
        }

        public void Validate()
        {
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
