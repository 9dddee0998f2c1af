/*
 * Describes one horizontal band on the data-events trend: which event it stands for, its label,
 * its colour, whether it is shown, and its vertical placement. A graduation whose Name is null
 * acts as a separator, not as an event band. The constructor starts it hidden, unplaced and black,
 * and derives its Category from the assigned event. The layout code in FillerDataEventsEx then
 * fills in the visibility, position and Y values.
 */
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
    public class DataEventGraduation
    {
        public DataEventGraduation(DataEvent AssignedEvent, string Name, DataPlotElementType ElementType = DataPlotElementType.DataEvents)
        {
            this.AssignedEvent = AssignedEvent;
            this.Name = Name;
            this.ElementType = ElementType;
            // New graduations start hidden and unplaced. PositionIndex and Y1/Y2 stay -1 until the
            // layout pass assigns them.
            this.Visible = false;
            Color = 0xFF000000;
            YBase = 0;
            Y1 = -1;
            Y2 = -1;
            PercentLevel = 0;
            PositionIndex = -1;
            Style = DataEventGraduationStyle.SolidMiddle;
            // Category is fixed here from the assigned event. Separators use it to decide whether
            // they have anything to separate.
            Category = GetDataEventeCategory(AssignedEvent);
        }

        public DataEventCategory Category { get; private set; }

        /// <summary>
        /// Maps each listed event to its category; any event not named in a case, including
        /// combined flag values, falls to Unknown.
        /// </summary>
        DataEventCategory GetDataEventeCategory(DataEvent _event)
        {
            switch (_event)
            {
                case DataEvent.PhotoStim:
                case DataEvent.CPTsignal:
                case DataEvent.EventSignal1:
                case DataEvent.StimVocal:
                    return DataEventCategory.Stim;
                case DataEvent.AudioStimRight:
                case DataEvent.AudioStimLeft:
                case DataEvent.UserEvent0:
                case DataEvent.UserEvent1:
                case DataEvent.UserEvent2:
                case DataEvent.UserEvent3:
                case DataEvent.UserEvent4:
                case DataEvent.UserEvent5:
                    return DataEventCategory.UserButton;
                case DataEvent.AnyVideoAudioEvent:
                case DataEvent.EventSignal2:
                    return DataEventCategory.EventVideoAudio;
                case DataEvent.DriverSync1:
                    return DataEventCategory.EventSync;
            }
            return DataEventCategory.Unknown;
        }
        /// <summary>
        /// A null Name marks a separator, so callers that match graduations by event skip these
        /// entries.
        /// </summary>
        public bool IsSeparator { get { return Name == null; } }

        public DataEvent AssignedEvent;
        public string Name;
        public bool Visible;
        public uint Color;
        public DataPlotElementType ElementType;

        /// <summary>
        /// Band geometry in pixels relative to the top of the owning filler's virtual rectangle:
        /// YBase is the centre line, and Y1 and Y2 are the top and bottom edges.
        /// </summary>
        public int YBase;
        public int Y1;
        public int Y2;
        /// <summary>
        /// The band's position as a percentage of the height, computed from PositionIndex divided
        /// by the number of visible graduations.
        /// </summary>
        public double PercentLevel;

        public int PositionIndex = -1;
        public DataEventGraduationStyle Style = DataEventGraduationStyle.SolidMiddle;

        public override string ToString()
        {
            // The event value is printed as eight hex digits, which shows the flag bits directly.
            return ((int)AssignedEvent).ToString("X8") + " n=" + Name + " p=" + PositionIndex.ToString() +
            "YBase= " + YBase.ToString() + " y=" + Y1.ToString() + "-" + Y2.ToString();
        }
    }
}
