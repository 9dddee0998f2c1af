/*
 * Turns mouse events from a HeadControl into electrode and connection selection events, using two
 * shared state objects, Free and Pressed. Setting Control subscribes to the control's
 * ExtMouseDown, ExtMouseUp and ExtMouseMove events, and each handler passes the event to the
 * current state. The state may record the press point or switch the controller to the other state.
 * A left press released within 3 pixels hit-tests an electrode present in the rules, then a
 * connection line, and otherwise reports an unselect. A double click hit-tests any visible
 * electrode. UpdateRules fills the electrode set and the connection pairs that these hit tests
 * read, so it must be called with the current connections.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Ralvidor.Media;
using System.Drawing.Drawing2D;

namespace Ralvidor.EEG9.Controls.HeadControl_
{
    internal sealed class HeadControlSelectController
    {
        public static bool DebugMessages;
        /// <summary>
        /// Labels each state object and is what State.ToString returns.
        /// </summary>
        public enum GraphicEditorSelectStateMode
        {
            Unknown,
            Free,
            Pressed,
        }

        /// <summary>
        /// Location of the last single left press. A release compares it with a 3-pixel tolerance,
        /// and a double click compares it for exact equality.
        /// </summary>
        private Point first_point;
        private State _CurrentState;

        public event EventHandler<ElectrodeSelectedEventArgs> EventElectrodeSelected;
        public event EventHandler<ConnectionSelectedEventArgs> EventConnectionSelected;

        public HeadControlSelectController()
        {
            // Every controller starts in Free, so the first press is always handled by FreeState.
            CurrentState = FreeState.Instance;
        }

        /// <summary>
        /// The base handlers do nothing, so an event that a state does not override is ignored
        /// while in that state.
        /// </summary>
        private abstract class State
        {
            public GraphicEditorSelectStateMode _mode;

            public GraphicEditorSelectStateMode Mode
            {
                get { return _mode; }
                set { _mode = value; }
            }

            public virtual void OnMouseMove(HeadControlSelectController selector, MouseEventArgs e)
            {
            }

            public virtual void OnMouseDown(HeadControlSelectController selector, MouseEventArgs e)
            {
            }

            public virtual void OnMouseUp(HeadControlSelectController selector, MouseEventArgs e)
            {
            }

            public override string ToString()
            {
                return Mode.ToString();
            }
        }
        private class FreeState : State
        {
            public FreeState()
            {
                Mode = GraphicEditorSelectStateMode.Free;
            }
            /// <summary>
            /// One shared instance serves every controller: the press point and the current state
            /// live on the controller, not on the state object.
            /// </summary>
            private static State instance = new FreeState();
            public static State Instance { get { return instance; } }

            public override void OnMouseDown(HeadControlSelectController selector, MouseEventArgs e)
            {
                // When selection is disabled, presses are ignored entirely, including the
                // right-click unselect.
                if (!selector.Control.SelectEnabled)
                    return;

                if (e.Button == MouseButtons.Left)
                {
                    // A single press only records the point and arms Pressed; the selection
                    // happens on release.
                    if (e.Clicks == 1)
                    {
                        selector.first_point = e.Location;
                        selector.CurrentState = PressedState.Instance;
                    }
                    else
                    {
                        // The second press must land exactly on the recorded point, with no
                        // tolerance. The first press of the pair was already released, so its
                        // single-click selection has already fired.
                        if (e.Location == selector.first_point)
                        {
                            selector.FireProcessMouseClickAtPoint(selector.first_point, true);
                        }
                    }

                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right click clears the selection, reported as a null connection event.
                    selector.NotifyOnUnselect();
                }
            }

            public override void OnMouseMove(HeadControlSelectController selector, MouseEventArgs e)
            {
                if (!selector.Control.SelectEnabled)
                {
                    return;
                }
            }
        }
        private class PressedState : State
        {
            public PressedState()
            {
                Mode = GraphicEditorSelectStateMode.Pressed;
            }
            private static State instance = new PressedState();
            public static State Instance { get { return instance; } }

            /// <summary>
            /// In Connections mode, any movement while pressed cancels the pending click without
            /// selecting anything. In other modes movement is allowed and only the release distance
            /// matters.
            /// </summary>
            public override void OnMouseMove(HeadControlSelectController selector, MouseEventArgs e)
            {
                if (selector.Control.SelectMode == HeadSelectMode.Connections)
                    selector.CurrentState = FreeState.Instance;
            }

            public override void OnMouseUp(HeadControlSelectController selector, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // The controller returns to Free before the distance check, so a release that
                    // is too far still resets the state. For example, a press at (100,100)
                    // released at (103,97) selects, while a release at (104,100) does nothing.
                    selector.CurrentState = FreeState.Instance;
                    if (selector.AlmostMatch(e.Location, selector.first_point, 3))
                    {
                        selector.FireProcessMouseClickAtPoint(selector.first_point, false);
                    }
                }
            }
        }

        private State CurrentState
        {
            get { return _CurrentState; }
            set { _CurrentState = value; }
        }

        /// <summary>
        /// Rebuilds both lookup collections from scratch, so the previous rules are discarded.
        /// </summary>
        public void UpdateRules(IEnumerable<ConnectionDescription> connections)
        {
            FillConnections(connections);
            FillElectrodes(connections);
        }

        List<Tuple<UID, UID>> Connections = new List<Tuple<UID, UID>>();
        private void FillConnections(IEnumerable<ConnectionDescription> connections)
        {
            Connections.Clear();
            foreach (var conn in connections)
            {
                Tuple<UID, UID> existingConnection = null;
                // Orders each pair by UID so that A–B and B–A normalise to the same tuple for the
                // duplicate check.
                if (conn.ActiveUID < conn.PassiveUID)
                    existingConnection = new Tuple<UID, UID>(conn.ActiveUID, conn.PassiveUID);
                else
                    existingConnection = new Tuple<UID, UID>(conn.PassiveUID, conn.ActiveUID);
                // Pairs joining an electrode to itself are dropped, and duplicates are found by a
                // linear scan of the pairs kept so far.
                if (existingConnection.Item1 != existingConnection.Item2 &&
                    Connections.FirstOrDefault(x => x.Item1 == existingConnection.Item1 && x.Item2 == existingConnection.Item2) == null)
                    Connections.Add(existingConnection);
            }
        }
        HashSet<UID> Electrodes = new HashSet<UID>();

        private void FillElectrodes(IEnumerable<ConnectionDescription> connections)
        {
            // Every endpoint is added, including those of self-pairs and of montage reference
            // UIDs, so single-click electrode hits accept them.
            Electrodes.Clear();
            foreach (var conn in connections)
            {
                Electrodes.Add(conn.ActiveUID);
                Electrodes.Add(conn.PassiveUID);
            }
        }

        private HeadControl control;

        public HeadControl Control
        {
            get
            {
                return control;
            }
            set
            {
                // Detaching from the old control first stops its events from reaching this
                // controller; assigning null leaves the controller detached.
                if (control != null)
                {
                    Control.ExtMouseDown -= new MouseEventHandler(Control_ExtMouseDown);
                    Control.ExtMouseUp -= new MouseEventHandler(Control_ExtMouseUp);
                    Control.ExtMouseMove -= new MouseEventHandler(Control_ExtMouseMove);
                }
                control = value;
                if (control != null)
                {
                    Control.ExtMouseDown += new MouseEventHandler(Control_ExtMouseDown);
                    Control.ExtMouseUp += new MouseEventHandler(Control_ExtMouseUp);
                    Control.ExtMouseMove += new MouseEventHandler(Control_ExtMouseMove);
                }
            }
        }

        private void FireProcessMouseClickAtPoint(Point pt, bool DoubleClick)
        {
            if (DoubleClick)
            {
                // A double click accepts any visible electrode, even one absent from the rules.
                // When nothing is hit, no event is raised, not even an unselect.
                var u = GetUnderlyingUIDItem(pt, false);
                if (u != null)
                {
                    NotifyOnElectrodeSelection(u, true);
                    return;
                }
            }
            else
            {
                // For a single click, electrodes take priority over connection lines, and a miss
                // on both clears the selection.
                var uidItem = GetUnderlyingUIDItem(pt, true);
                if (uidItem != null)
                {
                    NotifyOnElectrodeSelection(uidItem, false);
                    return;
                }

                var connection = GetUnderlyingConnection(pt);
                if (connection != null)
                {
                    NotifyOnConnectionSelection(connection.Item1, connection.Item2, false);
                    return;
                }
                NotifyOnUnselect();
            }
        }

        private UIDItem GetUnderlyingUIDItem(Point pt, bool PresentOnly)
        {
            // The control's radius detection factor widens the hit area. The result is then
            // filtered by the PresentOnly rule against the electrode set.
            var result = Control.GetVisibleUIDItemAt(pt, (float)control.ElectrodeRadiusDetectionFactor);
            if (result != null)
            {
                if (!PresentOnly || Electrodes.Contains(result.uid))
                    return result;
            }
            return null;
        }

        private Tuple<UID, UID> GetUnderlyingConnection(Point pt)
        {
            // When lines overlap, the first matching pair in the list order wins.
            return
                Connections.FirstOrDefault(x => IsPointOnConnection(pt, x));
        }

        private bool IsPointOnConnection(Point pt, Tuple<UID, UID> connection)
        {
            var uidItem1 = connection.Item1;
            var uidItem2 = connection.Item2;

            // Pairs that involve the CAR or reference montage UIDs have no drawn line here, so
            // clicks never hit them.
            if (uidItem1 == UID.CAR_MONTAGE_UID ||
                uidItem1 == UID.REFEREENCE_MONTAGE_UID)
                return false;
            if (uidItem2 == UID.CAR_MONTAGE_UID ||
                uidItem2 == UID.REFEREENCE_MONTAGE_UID)
                return false;

            var uid1 = Control.GetVisibleUIDItem(uidItem1);

            if (uid1 == null || uid1.Coords == null)
                return false;
            var pt1 = (PointF)uid1.GetPoint();

            // A position equal to the origin is treated as unplaced, so such a connection cannot
            // be hit.
            if (pt1 == Point.Empty)
                return false;
            var uid2 = Control.GetVisibleUIDItem(uidItem2);

            if (uid2 == null || uid2.Coords == null)
                return false;
            var pt2 = (PointF)uid2.GetPoint();

            if (pt2 == Point.Empty)
                return false;

            var result = IsPointOnSegment(pt, new Tuple<PointF, PointF>(pt1, pt2));

            return result;
        }
        /// <summary>
        /// Builds a band of half the line thickness around the segment and tests the point against
        /// it. A steep segment is widened horizontally; otherwise it is widened vertically. For
        /// example, the segment (0,0)–(10,40) with thickness 4 is steep (40 &gt; 10), giving the
        /// corners (-2,0), (2,0), (12,40) and (8,40).
        /// </summary>
        private bool IsPointOnSegment(Point pt, Tuple<PointF, PointF> segment)
        {
            GraphicsPath path = null;

            float th = control.ConnectionLineThickness / 2;
            if (Math.Abs(segment.Item2.Y - segment.Item1.Y) > Math.Abs(segment.Item2.X - segment.Item1.X))
            {
                var pt1 = new PointF(segment.Item1.X - th, segment.Item1.Y);
                var pt2 = new PointF(segment.Item1.X + th, segment.Item1.Y);
                var pt3 = new PointF(segment.Item2.X + th, segment.Item2.Y);
                var pt4 = new PointF(segment.Item2.X - th, segment.Item2.Y);
                var pts = new[] { pt1, pt2, pt3, pt4 };
                var types = new[] { (byte)PathPointType.Start, (byte)PathPointType.Line, (byte)PathPointType.Line, (byte)(PathPointType.Line | PathPointType.CloseSubpath) };
                path = new GraphicsPath(pts, types);
            }
            else
            {
                var pt1 = new PointF(segment.Item1.X, segment.Item1.Y + th);
                var pt2 = new PointF(segment.Item1.X, segment.Item1.Y - th);
                var pt3 = new PointF(segment.Item2.X, segment.Item2.Y - th);
                var pt4 = new PointF(segment.Item2.X, segment.Item2.Y + th);
                var pts = new[] { pt1, pt2, pt3, pt4 };
                var types = new[] { (byte)PathPointType.Start, (byte)PathPointType.Line, (byte)PathPointType.Line, (byte)(PathPointType.Line | PathPointType.CloseSubpath) };
                path = new GraphicsPath(pts, types);
            }
            // The path is disposed after the single visibility test.
            using (path)
                return path.IsVisible(pt);
        }

        private void NotifyOnElectrodeSelection(UIDItem uidItem, bool DoubleClick)
        {
            // The event is raised only when there are subscribers.
            if (EventElectrodeSelected != null)
            {
                EventElectrodeSelected(this, new ElectrodeSelectedEventArgs(uidItem, DoubleClick));
            }
        }

        private void NotifyOnConnectionSelection(UID uid1, UID uid2, bool DoubleClick)
        {
            if (EventConnectionSelected != null)
            {
                EventConnectionSelected(this, new ConnectionSelectedEventArgs(uid1, uid2, DoubleClick));
            }
        }
        /// <summary>
        /// Unselect is sent through the connection event with null event args, so its handlers must
        /// accept a null argument.
        /// </summary>
        private void NotifyOnUnselect()
        {
            if (EventConnectionSelected != null)
            {
                EventConnectionSelected(this, null);
            }
        }

        /// <summary>
        /// All three mouse handlers only forward to the current state, which decides what the event
        /// means.
        /// </summary>
        private void Control_ExtMouseDown(object sender, MouseEventArgs e)
        {
            CurrentState.OnMouseDown(this, e);
        }

        private void Control_ExtMouseMove(object sender, MouseEventArgs e)
        {
            CurrentState.OnMouseMove(this, e);
        }

        private void Control_ExtMouseUp(object sender, MouseEventArgs e)
        {
            CurrentState.OnMouseUp(this, e);
        }

        /// <summary>
        /// Checks a square, not a circle: each axis may differ by up to Gap inclusive. For example,
        /// with Gap 3, (10,10) and (13,7) match, while (10,10) and (14,10) do not.
        /// </summary>
        private bool AlmostMatch(Point pt1, Point pt2, int Gap)
        {
            if (pt2.X > pt1.X + Gap)
                return false;
            if (pt2.X < pt1.X - Gap)
                return false;
            if (pt2.Y > pt1.Y + Gap)
                return false;
            if (pt2.Y < pt1.Y - Gap)
                return false;
            return true;
        }
    }
}
