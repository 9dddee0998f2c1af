/*
 * Holds, as plain public fields with no behavior, the settings for extracting a frame of a session
 * view: which overlays and markers show, the marker and epoch statuses, the frame size and four
 * edge shifts, the target session, a prior view position and the derivation panel layout.
 */
using Ralvidor.ObsaNor;
using System.Drawing;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// The class holds the parameters used for extracting a frame of a session view.
    /// </summary>
    public class FrameExtractParameters
    {
        public bool DerivationPanelEnabled = true;
        public bool ScaleMarkEnabled = true;
        public bool HideMarkers = true;
        public bool HideEpoches = true;
        public OccurrenceStatus OldMarkersStatus = OccurrenceStatus.Total;
        public OccurrenceStatus EpochesStatus = OccurrenceStatus.Total;
        public Size FrameSize;
        public int LeftShift;
        public int TopShift;
        public int RightShift;
        public int BottomShift;
        public bool FrameExtractionEnabled;
        public Session TargetSession;
        public int? OldViewX;

        public DerivationPanelLayoutParameters DerPanelLayoutParams;
    }
}
