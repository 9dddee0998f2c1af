/*
 * Validates a list of electrode positions and keeps a cloned copy for later map work, reporting
 * the outcome through ErrorCode. AssignParameters clears the previous list, clamps the shrink
 * factor, then copies and checks each coordinate in turn; Recalculate is an empty hook for
 * subclasses. Callers read ErrorCode after a false return, and ResetErrorCode sets it back to OK.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvidor.Processing
{
    public class MapStructureSupport
    {
        public MapStructureSupport()
        {
        }


        protected Essentials.MapErrorCode errorCode;
        public Essentials.MapErrorCode ErrorCode
        {
            get { return errorCode; }
            private set { errorCode = value; }
        }

        public void ResetErrorCode()
        {
            errorCode = Essentials.MapErrorCode.OK;
        }

        public List<Coordinate> ActiveCoordList_ = new List<Coordinate>();

        public Double ActiveElectrodeShrinkFactor = 0;


        public virtual Boolean AssignParameters(List<Coordinate> CoordList, Double ElectrodeShrinkFactor, Int32 Resolution, Int32 Precision)
        {
            Boolean ret = false;
            Boolean tightNeighbouringFound = false;
            Boolean coincideNeighbouringFound = false;
            ErrorCode = Essentials.MapErrorCode.OK;
            ActiveCoordList_.Clear();
            // The shrink factor is clamped to 0.2..1.0, so 0.1 becomes 0.2 and 1.5 becomes 1.0.
            ActiveElectrodeShrinkFactor = ElectrodeShrinkFactor;
            if (ActiveElectrodeShrinkFactor < 0.2) ActiveElectrodeShrinkFactor = 0.2;
            if (ActiveElectrodeShrinkFactor > 1.0) ActiveElectrodeShrinkFactor = 1.0;

            if (CoordList.Count < 1)
            {
                ErrorCode = Essentials.MapErrorCode.NotEnoughPoints;
                return false;
            }

            for (Int32 i = 0; i < CoordList.Count; i++)
            {
                ActiveCoordList_.Add((Coordinate)CoordList[i].Clone());
                // Theta and Phi must both lie in 0..180; the first coordinate outside that range
                // returns at once, leaving ActiveCoordList_ holding the clones made up to and
                // including it.
                if (ActiveCoordList_[i].Phi < 0.0 || ActiveCoordList_[i].Phi > 180.0 || ActiveCoordList_[i].Theta < 0.0 || ActiveCoordList_[i].Theta > 180.0)
                {
                    ErrorCode = Essentials.MapErrorCode.InvalidParameters;
                    return false;
                }
                if (i > 0)
                {
                    // Check coincide and tight
                    for (Int32 j = (i - 1); j >= 0; j--)
                    {
                        // Each new point is compared with the earlier ones using AlmostEqual with
                        // tolerance argument 2.0 on both angles. The scan for that point stops at
                        // the first close match: exact equality marks it coincident, and anything
                        // else marks it tight.
                        if ((CommonProc.AlmostEqual(ActiveCoordList_[j].Theta, ActiveCoordList_[i].Theta, 2.0)) && (CommonProc.AlmostEqual(ActiveCoordList_[j].Phi, ActiveCoordList_[i].Phi, 2.0)))
                        {
                            if ((ActiveCoordList_[j].Phi == ActiveCoordList_[i].Phi) && (ActiveCoordList_[j].Theta == ActiveCoordList_[i].Theta))
                            {
                                coincideNeighbouringFound = true;
                                break;
                            }
                            else
                            {
                                tightNeighbouringFound = true;
                                break; // Breaking for cycle
                            }
                        }
                    }
                }
            }

            // All points are checked before the flags are read, and tight is reported ahead of
            // coincide when both occur.
            if (tightNeighbouringFound)
            {
                ErrorCode = Essentials.MapErrorCode.ElectrodesTight;
                return false;
            }

            if (coincideNeighbouringFound)
            {
                ErrorCode = Essentials.MapErrorCode.ElectrodesCoincide;
                return false;
            }
            ret = true;
            return ret;
        }

        public virtual void Recalculate()
        {
        }


    }
}
