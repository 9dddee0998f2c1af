using System;
using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Time line marks computed for one area (ID) at a width, a limit and an origin, kept so
    /// that they are not computed again while these stay.
    /// </summary>
    public class TimePointDrawData : ICloneable
    {
        public int ID;
        public int AreaWidth;
        public int AreaLimit;
        public long OriginOffset;
        public List<TimeDrawPoint> PointList;

        public TimePointDrawData(int ID, int AreaWidth, int AreaLimit, long OriginOffset, List<TimeDrawPoint> PointList)
        {
            this.ID = ID;
            this.AreaWidth = AreaWidth;
            this.AreaLimit = AreaLimit;
            this.OriginOffset = OriginOffset;
            this.PointList = PointList;
        }

        public object Clone()
        {
            TimePointDrawData result = (TimePointDrawData)MemberwiseClone();
            if (PointList != null) result.PointList = new List<TimeDrawPoint>(PointList);
            return result;
        }
    }
}
