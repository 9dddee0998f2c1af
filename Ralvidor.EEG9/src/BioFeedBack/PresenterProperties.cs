/*
 * Holds a presenter's display options together with the last feedback value, edge and edge
 * percent, each stored only when ValueChanged reports a real change. The three values start at -1
 * and ResetFeedbackParameters sets them back to -1, so the first update after construction or a
 * reset always reports a change.
 */
namespace Ralvidor.EEG9.BioFeedback
{
    public class PresenterProperties
    {
        public bool TransparentMouseContainer;

        public PresenterWindowMode WindowMode;

        public bool WindowAvailable
        {
            get
            {
                // WindowMode is treated as flags; any set Unavailable bit makes the window
                // unavailable.
                return ((WindowMode & PresenterWindowMode.Unavailable) == 0);
            }
        }

        public bool SupportsSettings = true;
        public bool SupportsFullScreen = true;

        public bool RenderEnabled = true;

        private const float FeedbackValueSensitivity = 0.001f;

        private float fbValue = -1f;
        public float FeedbackValue { get { return fbValue; } }

        public static bool FeedbackValueChanged(float p1, float p2)
        {
            return ValueChanged(p1, p2, FeedbackValueSensitivity);
        }
        
        /// <summary>
        /// Uses a much finer tolerance than FeedbackValueChanged, so almost any new value is
        /// stored; returns true when it was.
        /// </summary>
        public bool UpdateFeedbackValue(float newFeedbackValue)
        {
            if (ValueChanged(newFeedbackValue, fbValue, 0.000001f))
            {
                fbValue = newFeedbackValue;
                return true;
            }
            return false;
        }
        
        private const float FeedbackEdgeSensitivity = 0.01f;

        private float fbEdge = -1f;
        public float Edge { get { return fbEdge; } }

        private float fbEdgePercent = -1f;
        public float EdgePercent { get { return fbEdgePercent; } }

        public static bool FeedbackEdgeChanged(float p1, float p2)
        {
            return ValueChanged(p1, p2, FeedbackEdgeSensitivity);
        }

        public bool UpdateEdge(float newEdge)
        {
            if (ValueChanged(newEdge, Edge, 0.000001f))
            {
                fbEdge = newEdge;
                return true;
            }
            return false;
        }

        public bool UpdateEdgePercent(float newEdgePercent)
        {
            // Unlike the edge, the edge percent uses the coarser edge sensitivity of 0.01.
            if (ValueChanged(newEdgePercent, fbEdgePercent, FeedbackEdgeSensitivity))
            {
                fbEdgePercent = newEdgePercent;
                return true;
            }
            return false;
        }

        public void ResetFeedbackParameters()
        {
            this.fbValue = -1;
            this.fbEdge = -1;
            this.fbEdgePercent = -1;
        }

        /// <summary>
        /// Exactly equal values never count as changed, and values that AlmostEqual judges apart
        /// always do. Values it judges near count as changed only when exactly one of them is 0 or
        /// 1. For example, if AlmostEqual treats 0.995 and 1 as near at 0.01, a move from 0.995 to
        /// 1 is still reported, so the ends of the range are always reached.
        /// </summary>
        private static bool ValueChanged(float p1, float p2, float Sensitivity)
        {
            if (p1 != p2)
            {
                if (Ralvidor.CommonData.CommonProc.AlmostEqual(p1, p2, Sensitivity))
                {
                    if (p1 == 1f && p2 != 1f)
                    {
                        return true;
                    }
                    if (p1 != 1f && p2 == 1f)
                    {
                        return true;
                    }
                    if (p1 == 0f && p2 != 0f)
                    {
                        return true;
                    }
                    if (p1 != 0f && p2 == 0f)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
    }
}
