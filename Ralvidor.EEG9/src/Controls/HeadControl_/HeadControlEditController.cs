/*
 * Turns mouse events from a HeadControl into editing gestures on an electrode map: dragging from
 * one electrode to another to propose a new connection, dragging one end of the selected
 * connections onto a different electrode, and dragging a draggable electrode to new spherical
 * angles. Assigning Control hooks its ExtMouseDown, ExtMouseMove and ExtMouseUp events, and each
 * event is forwarded to whichever singleton state object is current. The states read and write the
 * controller's fields, call its helpers and switch CurrentState. A proposed pair is checked by
 * GetConnectionBetweenOne against the rule list set through UpdateRules, and only electrodes on
 * connections flagged Selected can be re-targeted or moved. The controller never changes the rule
 * list; results leave only through the EventNewConnection, EventEditConnection and
 * EventEditElectrodeEx events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

#region !! DEPENDENCIES

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Win32API;


#endregion !! DEPENDENCIES

namespace Ralvidor.EEG9.Controls.HeadControl_ {

    /// <summary>
    /// Holds all per-gesture data in its own fields; the nested state classes keep none and receive
    /// the controller as a parameter on every call.
    /// </summary>
    internal sealed class HeadControlEditController {

        #region !! FIELDS


        /// <summary>
        /// How CheckElectrodeLocation snaps a dragged electrode: None keeps the projected angles,
        /// Round snaps both to a step of 5, and Grid snaps inside bands taken from UIDDefaultsEx.
        /// The electrode drag only ever picks Grid, or None while Shift is held.
        /// </summary>
        public enum ElectrodeSnapMode { None = 0, Round, Grid }


        private bool DebugMessages = false;
        HeadControl control;


        /// <summary>
        /// Electrode the current gesture started on: the source of a new connection or the
        /// electrode being moved. UID.Invalid when no such gesture is under way.
        /// </summary>
        private UID FirstUID_ = UID.Invalid;
        /// <summary>
        /// Connection end being dragged in EditConnection state; every selected connection touching
        /// it is re-targeted together.
        /// </summary>
        private UID PrimaryUID_ = UID.Invalid;
        /// <summary>
        /// Decided per electrode by IsElectrodeDraggable when a move starts; when false the move
        /// state is still entered, but mouse moves draw nothing and no event fires.
        /// </summary>
        private bool ElectrodeDraggable = true;

        /// <summary>
        /// Identifies a state object for ToString; the behaviour itself lives in the state
        /// subclasses.
        /// </summary>
        public enum GraphicEditorStateMode { Unknown, Free, EditConnection, NewConnection, EditElectrode }


        /// <summary>
        /// Base for the gesture states. Each subclass keeps one static instance shared by every
        /// controller, so a state must hold no data of its own. Events a subclass does not override
        /// fall to the empty virtual handlers.
        /// </summary>
        private abstract class GraphicEditorState {

            /// <summary>
            /// Set once, by each subclass constructor.
            /// </summary>
            public HeadControlEditController.GraphicEditorStateMode Mode {
                get { return _mode; }
                set { _mode = value; }
            }

            public virtual void OnMouseMove(HeadControlEditController editor, MouseEventArgs e) { }
            public virtual void OnMouseDown(HeadControlEditController editor, MouseEventArgs e) { }
            public virtual void OnMouseUp(HeadControlEditController editor, MouseEventArgs e) { }


            public override string ToString() {
                return Mode.ToString();
            }


            public HeadControlEditController.GraphicEditorStateMode _mode;

        }

        /// <summary>
        /// Idle state: only a left-button press on a visible electrode can start a gesture, and
        /// only while the control has editing enabled.
        /// </summary>
        private class FreeState : GraphicEditorState {

            public FreeState() {
                Mode = HeadControlEditController.GraphicEditorStateMode.Free;
            }

            public static GraphicEditorState Instance { get { return instance; } }

            public override void OnMouseDown(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;

                // GetVisibleUIDAt gives UID.Invalid when nothing is under the cursor, which ends
                // the press here.
                UID HoveredUID = editor.control.GetVisibleUIDAt(e.Location);
                if(HoveredUID == UID.Invalid) return;

                // A press on an end of a selected connection, when that electrode may be a second
                // electrode, starts re-targeting; any other press tries to start a new connection
                // from it.
                if (editor.Control.EditMode == HeadEditMode.EditConnection) {
                   
                    if (editor.SelectedConnections.Any(c => c.ActiveUID == HoveredUID || c.PassiveUID == HoveredUID) &&
                        editor.IsEnableSecondElectrode(HoveredUID)) {
                        editor.TryToSwitchToEditConnectionInstance(HoveredUID);
                    } else {
                        editor.TryToSwitchToNewConnectionInstance(HoveredUID);
                    }

                }else if(editor.Control.EditMode == HeadEditMode.EditElectrode && e.Clicks == 1) {
                    // Only electrodes on a selected connection can be moved, and a press with more
                    // than one click is ignored.
                    if(editor.SelectedConnections.Any(c=>c.ActiveUID == HoveredUID || c.PassiveUID == HoveredUID)) {
                        editor.TryToSwitchToEditElectrodeInstance(HoveredUID);
                    }
                }

            }

            private static GraphicEditorState instance = new FreeState();
        }


        /// <summary>
        /// Active while the user drags a line from FirstUID_ toward a possible second electrode.
        /// </summary>
        private class NewConnectionState : GraphicEditorState {
            public NewConnectionState() {
                Mode = HeadControlEditController.GraphicEditorStateMode.NewConnection;
            }

            public static GraphicEditorState Instance { get { return instance; } }

            public override void OnMouseMove(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;


                UID hoveredUID = editor.control.GetVisibleUIDAt(e.Location);

                // Hovering the start electrode or empty space clears the highlight. Another
                // electrode becomes the candidate only when it differs from the one already
                // active, so resting on the same electrode does not recheck it on every move.
                if(editor.FirstUID_ != hoveredUID) {
                    bool displayNewConnection = false;
                    if((hoveredUID != UID.Invalid) &&
                       (hoveredUID != editor.ActiveUID)) {

                        displayNewConnection = true;
                    }

                    if(hoveredUID != UID.Invalid) {
                        if(displayNewConnection) {
                            editor.SetActiveUIDForNewConnection(hoveredUID);
                        }
                    } else {
                        editor.ResetActiveUID();
                    }
                } else {
                    editor.ResetActiveUID();
                }

                // The line colour follows Control.ActiveUIDValid as last set by
                // SetActiveUIDForNewConnection.
                var CurrentElectrodeEditMode = editor.Control.ActiveUIDValid ? ElectrodeEditHighlightMode.DestinationValid : ElectrodeEditHighlightMode.DestinationInvalid;
                editor.Control.DrawDynamicEditingLine(editor.FirstPoint, e.Location, CurrentElectrodeEditMode);
                editor.Control.Redraw();
            }
            public override void OnMouseUp(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;

                var hoveredUID = editor.control.GetVisibleUIDAt(e.Location);

                // The hover highlight is cleared before deciding. In EditConnection mode the
                // editor then moves to EditConnectionState rather than FreeState, so the next
                // press is handled there.
                editor.ResetActiveUID();

                if(editor.Control.EditMode == HeadEditMode.EditConnection) {
                    editor.ClearEditingLayers();
                    editor.CurrentState = HeadControlEditController.EditConnectionState.Instance;
                    editor.Control.Redraw();
                }

                // CreateNewConnection reads FirstUID_, so the start electrode is reset only after
                // it runs. A release over empty space or over a rejected pair fires nothing.
                if(hoveredUID != UID.Invalid) {
                    editor.CreateNewConnection(hoveredUID);
                }

                editor.FirstUID_ = UID.Invalid;
                editor.FirstPoint = Point.Empty;
            }


            private static GraphicEditorState instance = new NewConnectionState();
        }

        /// <summary>
        /// Active after a press on an end of a selected connection; dragging moves that end, for
        /// every selected connection that touches it, onto another electrode.
        /// </summary>
        private class EditConnectionState : GraphicEditorState {
            public EditConnectionState() {
                Mode = HeadControlEditController.GraphicEditorStateMode.EditConnection;
            }


            public static GraphicEditorState Instance { get { return instance; } }

            public override void OnMouseDown(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;

                var HoveredUid = editor.control.GetVisibleUIDAt(e.Location);
                if(HoveredUid == UID.Invalid) return;

                if(editor.Control.EditMode == HeadEditMode.EditConnection) {

                    // Same choice as in FreeState, so a press in this state can start another
                    // re-targeting or a new connection.
                    if(editor.SelectedConnections.Any(connection => connection.ActiveUID == HoveredUid || connection.PassiveUID == HoveredUid) &&
                        editor.IsEnableSecondElectrode(HoveredUid)
                        ) {
                        editor.TryToSwitchToEditConnectionInstance(HoveredUid);
                    } else {
                        editor.TryToSwitchToNewConnectionInstance(HoveredUid);
                    }
                }
            }

            public override void OnMouseMove(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;

                if(editor.Control.EditMode == HeadEditMode.EditConnection) {

                    var hoveredUID = editor.control.GetVisibleUIDAt(e.Location);

                    // Over the dragged electrode or over empty space the highlight is cleared;
                    // over another electrode it is valid only if that electrode could connect to
                    // every other end in SecondaryUIDs.
                    if(editor.PrimaryUID_ != hoveredUID) {
                        bool displayNewConnection = false;
                        if((hoveredUID != UID.Invalid) &&
                           (hoveredUID != editor.ActiveUID)) {
                            displayNewConnection = true;
                        }

                        if(hoveredUID != UID.Invalid) {
                            if(displayNewConnection) {
                                editor.SetActiveUIDForMultiple(hoveredUID, false, editor.SecondaryUIDs);
                            }
                        } else {
                            editor.ResetActiveUID();
                        }
                    } else {
                        editor.ResetActiveUID();
                    }


                    var CurrentElectrodeEditMode = editor.Control.ActiveUIDValid ? ElectrodeEditHighlightMode.DestinationValid : ElectrodeEditHighlightMode.DestinationInvalid;
                    // One line runs from the cursor to each other end. SecondaryPoints is a
                    // deferred LINQ query, so the positions are read from the control again on
                    // each draw.
                    editor.Control.DrawDynamicEditingLines(e.Location, editor.SecondaryPoints, CurrentElectrodeEditMode);
                    editor.Control.Redraw();
                }
            }

            public override void OnMouseUp(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;

                if(editor.Control.EditMode == HeadEditMode.EditConnection) {
                    var hoveredUID = editor.control.GetVisibleUIDAt(e.Location);
                    // A release over an electrode when no end is being dragged drops the gesture
                    // data and returns without clearing layers or firing an event.
                    if(hoveredUID != UID.Invalid) {
                        if(editor.PrimaryUID_ == UID.Invalid) {
                            editor.SecondaryUIDs = null;
                            editor.SecondaryPoints = null;
                            hoveredUID = UID.Invalid;
                            editor.PrimaryUID_ = UID.Invalid;
                            return;
                        }
                    }
                    editor.ResetActiveUID();

                    if(editor.Control.EditMode == HeadEditMode.EditConnection) {
                        editor.ClearEditingLayers();
                        editor.CurrentState = EditConnectionState.Instance;
                        editor.Control.Redraw();
                    }

                    // A release over empty space arrives here with hoveredUID invalid;
                    // EditConnection decides what is reported.
                    editor.EditConnection(editor.PrimaryUID_, hoveredUID);

                    editor.PrimaryUID_ = UID.Invalid;
                    editor.SecondaryUIDs = null;
                    editor.SecondaryPoints = null;
                }

            }


            private static GraphicEditorState instance = new EditConnectionState();
        }

        /// <summary>
        /// Active while a selected electrode is being moved; the latest snapped angles are kept in
        /// destinationTheta and destinationPhi.
        /// </summary>
        private class EditElectrodeState : GraphicEditorState {
            public EditElectrodeState() {
                Mode = HeadControlEditController.GraphicEditorStateMode.EditElectrode;
            }


            public static GraphicEditorState Instance { get { return instance; } }


            /// <summary>
            /// A press does nothing here; FreeState already set the move up on the press that
            /// entered this state.
            /// </summary>
            public override void OnMouseDown(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;
                if(e.Clicks != 1) return;
            }

            public override void OnMouseMove(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;


                // Grid snapping is the default, and free placement applies while
                // Win32.AsyncShiftPressed reports Shift held.
                if(editor.Control.EditMode == HeadEditMode.EditElectrode && editor.FirstUID_ != UID.Invalid && editor.ElectrodeDraggable) {
                    var ElectrodeSnapMode = HeadControlEditController.ElectrodeSnapMode.Grid;
                    if(Win32.AsyncShiftPressed) {
                        ElectrodeSnapMode = HeadControlEditController.ElectrodeSnapMode.None;
                    }


                    // The ref arguments write the snapped angles straight into the controller's
                    // destination fields, which OnMouseUp reports later. Only the highlight is
                    // drawn here; Redraw is not called.
                    Point pnt = editor.CheckElectrodeLocation(editor.FirstUID_, e.Location, ElectrodeSnapMode, ref editor.destinationTheta, ref editor.destinationPhi);
                    editor.FirstPoint = pnt;
                    editor.Control.DrawEditElectrodeHighlight(editor.FirstUID_, pnt, ElectrodeEditHighlightMode.DestinationValid);
                }
            }

            public override void OnMouseUp(HeadControlEditController editor, MouseEventArgs e) {
                if(!editor.Control.EditEnabled) return;
                if(e.Button != MouseButtons.Left) return;
                if(e.Clicks != 1) return;

                if(editor.Control.EditMode == HeadEditMode.EditElectrode && editor.FirstUID_ != UID.Invalid) {
                    editor.ClearEditingLayers();
                    editor.CurrentState = HeadControlEditController.FreeState.Instance;
                    editor.Control.Redraw();
                    // An event fires only when the electrode is draggable and its angles differ
                    // from those read at the start, so a click without movement reports nothing.
                    if (editor.ElectrodeDraggable && editor.CoordinatesChanged ) {
                        editor.FireEditElectrodeEx(editor.FirstUID_, editor.destinationTheta, editor.destinationPhi );
                    }
                }

                editor.FirstUID_ = UID.Invalid;
                editor.FirstPoint = Point.Empty;
            }


            private static GraphicEditorState instance = new EditElectrodeState();
        }


        /// <summary>
        /// Current gesture state; every mouse event from the control is passed to it, and the
        /// handlers replace it to move between gestures.
        /// </summary>
        private HeadControlEditController.GraphicEditorState _CurrentState;

        /// <summary>
        /// Start of the line in a new-connection gesture, or the last snapped position while an
        /// electrode is moved.
        /// </summary>
        Point FirstPoint;
        /// <summary>
        /// Far ends of the selected connections touching PrimaryUID_; null outside a re-targeting
        /// gesture.
        /// </summary>
        IEnumerable<UID> SecondaryUIDs;
        IEnumerable<Point> SecondaryPoints;

        /// <summary>
        /// -1 marks angles as unknown. The source pair holds the electrode's angles when a move
        /// starts and the destination pair the latest snapped angles; CoordinatesChanged compares
        /// them.
        /// </summary>
        double sourceTheta = -1;
        double sourcePhi = -1;
        double destinationTheta = -1;
        double destinationPhi = -1;


        #endregion !! FIELDS

        // ---

        #region !! CONSTRUCTION

        public HeadControlEditController() {
            // Starts idle with empty rule lists, so checks made before UpdateRules find no
            // existing connections.
            CurrentState = FreeState.Instance;

            ConnectionDescriptions = new List<ConnectionDescription>();
            SelectedConnections = new List<ConnectionDescription>();
        }

        #endregion !! CONSTRUCTION

        #region !! PROPERTIES

        /// <summary>
        /// Moves the three mouse subscriptions from the old control to the new one, so the
        /// controller listens to at most one control, and assigning null detaches it. The editing
        /// helpers call members of Control directly.
        /// </summary>
        public HeadControl Control {
            get { return control; }
            set {
                if(control != null) {
                    control.ExtMouseDown -= Control_ExtMouseDown;
                    control.ExtMouseUp -= Control_ExtMouseUp;
                    control.ExtMouseMove -= Control_ExtMouseMove;
                }
                control = value;
                if(control != null) {
                    control.ExtMouseDown += Control_ExtMouseDown;
                    control.ExtMouseUp += Control_ExtMouseUp;
                    control.ExtMouseMove += Control_ExtMouseMove;
                }
            }
        }

        #endregion !! PROPERTIES

        // ---

        #region !! EVENTS

        public event EventHandler<NewConnectionEventArgs> EventNewConnection;
        /// <summary>
        /// Raised when an edit-connection drag ends: OldUID is the dragged end and NewUID the
        /// target. NewUID alone is UID.Invalid for a release over empty space, and both are
        /// UID.Invalid when the target was rejected.
        /// </summary>
        public event EventHandler<EditConnectionEventArgs> EventEditConnection;

        /// <summary>
        /// Raised when a draggable electrode is released at changed angles, carrying the snapped
        /// theta and phi.
        /// </summary>
        public event EventHandler<EditElectrodeEventArgsEx> EventEditElectrodeEx;

        #endregion !! EVENTS

        // ---

        #region !! LOCAL PROPERTIES

        public List<ConnectionDescription> ConnectionDescriptions { get; private set; }
        /// <summary>
        /// UpdateRules replaces both lists rather than changing them; SelectedConnections holds
        /// only the rules flagged Selected and limits which electrodes can be edited.
        /// </summary>
        public List<ConnectionDescription> SelectedConnections { get; private set; }

        /// <summary>
        /// Copies the given rules, so later changes to the caller's sequence are not seen here.
        /// </summary>
        public void UpdateRules(IEnumerable<ConnectionDescription> connections) {
            this.ConnectionDescriptions = new List<ConnectionDescription>(connections);
            this.SelectedConnections = ConnectionDescriptions.Where(description => description.Selected).ToList();
        }

        private GraphicEditorState CurrentState {

            get {
                return _CurrentState;
            }

            set {
                _CurrentState = value;
            }
        }

        #endregion !! LOCAL PROPERTIES

        // --- MODE NEW CONNECTION - MOUSE UP

        #region !! SETUP MODE_NEW_CONNECTION

        private void SetUpNewConnectionState(UID uid) {
            // FirstPoint becomes Point.Empty when the electrode has no visible item or no
            // coordinates.
            FirstUID_ = uid;
            FirstPoint = GetPointByElectrodeUID(uid);

            Control.DrawEditElectrodeHighlight(HeadControlLayerType.EditHighlight, uid, ElectrodeEditHighlightMode.SourceValid);
            Control.Redraw();

        }

        /// <summary>
        /// A start is allowed when IsEnableStartEditing accepts it. An electrode that can never be
        /// a second electrode finishes at once: a one-electrode connection is reported with
        /// SecondUID as UID.Invalid and the editor stays idle. Any other accepted electrode begins
        /// the drag. A refused start leaves the state unchanged.
        /// </summary>
        private void TryToSwitchToNewConnectionInstance(UID FirstUID) {
            if(IsEnableStartEditing(FirstUID)) {
                if(!IsEnableSecondElectrode(FirstUID)) {
                    FireNewConnection(FirstUID, UID.Invalid);

                    CurrentState = FreeState.Instance;
                } else {
                    SetUpNewConnectionState(FirstUID);

                    CurrentState = NewConnectionState.Instance;
                }
            }
        }

        #endregion !! SETUP MODE_NEW_CONNECTION

        #region !! CREATE NEW CONNECTION

        /// <summary>
        /// Pairs the start electrode from FirstUID_ with the release target. The pair must check as
        /// OK with inverted duplicates allowed, so A to B may be proposed while B to A exists,
        /// unless an average referent is involved.
        /// </summary>
        private void CreateNewConnection(UID uid) {
            UID FirstUID = this.FirstUID_;
            UID SecondUID = uid;

            if(FirstUID != UID.Invalid && SecondUID != UID.Invalid) {

                bool OnePairEnable = GetConnectionBetweenOne(FirstUID, SecondUID, true) == ElectrodeConnectionState.OK;

                if(OnePairEnable) {
                    FireNewConnection(FirstUID, SecondUID);
                }
            }
        }

        /// <summary>
        /// Only notifies subscribers; the proposed connection is not added to
        /// ConnectionDescriptions here.
        /// </summary>
        private void FireNewConnection(UID FirstUID, UID SecondUID = UID.Invalid) {
            if(EventNewConnection != null) {
                EventNewConnection.Invoke(this, new NewConnectionEventArgs { FirstUID = FirstUID, SecondUID = SecondUID });
            }
        }


        #endregion !! CREATE NEW CONNECTION

        // --- MODE EDIT_CONNECTION - MOUSE UP

        #region !! SETUP MODE_EDIT_CONNECTION

        private void SetupEditConnectionState(UID uid) {
            PrimaryUID_ = uid;

            // GetEditableUIDs gives the far ends of every selected drawable connection that
            // touches uid; SecondaryPoints maps them lazily to screen points.
            SecondaryUIDs = GetEditableUIDs(uid);
            SecondaryPoints = SecondaryUIDs.Select(uid_ => GetPointByElectrodeUID(uid_));

            Control.DrawEditElectrodeHighlight(HeadControlLayerType.EditHighlight, PrimaryUID_, ElectrodeEditHighlightMode.SourceValid);
            Control.Redraw();
        }

        /// <summary>
        /// Enters re-targeting without further checks; both callers have already found uid on a
        /// selected connection and allowed as a second electrode.
        /// </summary>
        private void TryToSwitchToEditConnectionInstance(UID uid) {
            SetupEditConnectionState(uid);
            CurrentState = EditConnectionState.Instance;
        }

        #endregion !! SETUP MODE_EDIT_CONNECTION

        #region !! EDIT CONNECTION

        /// <summary>
        /// Nothing is reported when there was no dragged end or the release was on that same
        /// electrode. A new target is accepted only if it may be a second electrode and could
        /// connect to every other end: dragging A of selected A-B and A-C onto D needs both D-B and
        /// D-C to be OK. A rejected target is reported with both UIDs invalid.
        /// </summary>
        private void EditConnection(UID PrimaryUID, UID NewPrimaryUID) {
            if(PrimaryUID != UID.Invalid && PrimaryUID != NewPrimaryUID) {

                if(NewPrimaryUID == UID.Invalid) {
                    FireEditConnection(NewPrimaryUID, PrimaryUID);
                    return;
                }

                if(IsEnableSecondElectrode(NewPrimaryUID) && IsEnableConnectionBetweenMany(NewPrimaryUID, GetEditableUIDs(PrimaryUID))) {
                    FireEditConnection(NewPrimaryUID, PrimaryUID);
                    return;
                }

                FireEditConnection(UID.Invalid, UID.Invalid);



            }
        }

        /// <summary>
        /// Passes the current SelectedConnections list along with the two UIDs.
        /// </summary>
        private void FireEditConnection(UID NewUID, UID OldUID) {
            if(EventEditConnection != null) {
                EventEditConnection.Invoke(this, new EditConnectionEventArgs { NewUID = NewUID, OldUID = OldUID, Connections = SelectedConnections });
            }
        }

        #endregion !! EDIT CONNECTION

        //--- EDIT ELECTRODE
        #region ! EDIT ELECTRODE

        public bool CoordinatesChanged {
            get {
                // True only when the start angles were read (neither is -1) and either destination
                // angle differs. Start (30, 90) with destination (30, 90) gives false; destination
                // (35, 90) gives true. For a non-draggable electrode the start angles stay -1, so
                // it is false.
                return ( this.sourceTheta != -1 && this.sourcePhi != -1 && ( (this.sourceTheta != this.destinationTheta) || ( this.sourcePhi != this.destinationPhi) ));
            }
        }

        /// <summary>
        /// Starts a move. For a draggable electrode its current angles are copied into both source
        /// and destination, so CoordinatesChanged stays false until a move snaps elsewhere; without
        /// a visible item they stay -1. The highlight marks the source valid or invalid by
        /// draggability.
        /// </summary>
        private void SetupEditElecterodeInstance(UID uid, bool electrodeDraggable) {
            FirstUID_ = uid;

            FirstPoint = new Point(100, 100);

            this.ElectrodeDraggable = electrodeDraggable;

            double theta = -1;
            double phi = -1;

            if( this.ElectrodeDraggable ) {
                var uidItem = control.GetVisibleUIDItem(uid);
                if(uidItem != null ) {
                    theta = uidItem.Coords.Theta;
                    phi = uidItem.Coords.Phi;
                }
            }

            this.sourceTheta = this.destinationTheta = theta;
            this.sourcePhi = this.destinationPhi = phi;


            var ElectrodeDraggableMode = this.ElectrodeDraggable ? ElectrodeEditHighlightMode.SourceValid : ElectrodeEditHighlightMode.SourceInvalid;
            Control.DrawEditElectrodeHighlight(HeadControlLayerType.EditHighlight, uid, ElectrodeDraggableMode);
            Control.Redraw();

        }

        /// <summary>
        /// A non-draggable electrode still enters the move state, with an invalid highlight, so the
        /// press is taken but no drag follows.
        /// </summary>
        private void TryToSwitchToEditElectrodeInstance(UID uid) {
            if(uid == UID.Invalid) return;

            bool ElectrodeDraggable = IsElectrodeDraggable(uid);
            SetupEditElecterodeInstance(uid, ElectrodeDraggable);
            CurrentState = EditElectrodeState.Instance;
        }

        private void FireEditElectrodeEx(UID uid, double Theta, double Phi) {
            if(EventEditElectrodeEx != null) {
                EventEditElectrodeEx.Invoke(this, new EditElectrodeEventArgsEx {
                    uid = uid,
                    Theta = Theta,
                    Phi = Phi,
                }
                );
            }
        }

        #endregion !! EDIT ELECTRODE


        #region !! COMMON

        /// <summary>
        /// Reads the control's hover highlight, which the states treat as the current candidate
        /// target.
        /// </summary>
        public UID ActiveUID {
            get { return Control.ActiveUID; }
        }

        private void ResetActiveUID() {
            Control.ActiveUID = UID.Invalid;
        }

        /// <summary>
        /// Highlights a candidate second electrode for a new connection, valid only when the pair
        /// with FirstUID_ checks as OK. An invalid UID or the start electrode itself leaves the
        /// highlight unchanged.
        /// </summary>
        private void SetActiveUIDForNewConnection(UID uid) {
            if(uid == UID.Invalid) return;
            bool UIDIsValid = false;

            if(uid != FirstUID_) {
                if(GetConnectionBetweenOne(FirstUID_, uid, true) ==ElectrodeConnectionState.OK) {
                    UIDIsValid = true;
                }

                Control.ActiveUID = uid;
                Control.ActiveUIDValid = UIDIsValid;
            }
        }

        /// <summary>
        /// Highlights a candidate target for a dragged end. A null or empty list leaves the
        /// highlight as it was; otherwise it is valid only when uid could connect to every
        /// electrode in the list.
        /// </summary>
        private void SetActiveUIDForMultiple(UID uid, bool First, IEnumerable<UID> SecondaryUIDList) {
            if(SecondaryUIDList == null) return;
            if(uid == UID.Invalid) return;

            bool UIDIsValid = false;

            if(SecondaryUIDList.Count() > 0) {

                if(IsEnableConnectionBetweenMany(uid, SecondaryUIDList)) {
                    UIDIsValid = true;
                }

                Control.ActiveUID = uid;
                Control.ActiveUIDValid = UIDIsValid;

            }
        }



        /// <summary>
        /// Both public entry points end any gesture the same way. Neither calls Redraw, so the
        /// cleared layers show on the control's next redraw.
        /// </summary>
        public void DisableEditing() {
            ClearEditing();
        }


        public void CancelEditing() {
            ClearEditing();
        }

        private void ClearEditingLayers() {
            Control.ClearDynamicEditingLinesLayer_();
            Control.ClearEditHighlightLayer_();
        }

        /// <summary>
        /// Resets the gesture data and returns to FreeState. The angle fields and
        /// ElectrodeDraggable keep their values; each new move sets them again.
        /// </summary>
        private void ClearEditing() {
            FirstUID_ = UID.Invalid;
            FirstPoint = Point.Empty;
            PrimaryUID_ = UID.Invalid;
            SecondaryUIDs = null;
            SecondaryPoints = null;

            ResetActiveUID();

            ClearEditingLayers();

            CurrentState = FreeState.Instance;
        }

        /// <summary>
        /// True only when every pair (FirstUid, uid) checks as OK with inverted duplicates allowed;
        /// a null or empty list gives true. Every pair is checked, even after one fails.
        /// </summary>
        private bool IsEnableConnectionBetweenMany(UID FirstUid, IEnumerable<UID> UIDs) {
            bool IsEnableConnectionBetweenMany = true;
            if(UIDs != null) {
                foreach(var uid in UIDs) {
                    bool EnableConnectionBetweenTwo = GetConnectionBetweenOne(FirstUid, uid, true) == ElectrodeConnectionState.OK;
                    IsEnableConnectionBetweenMany &= EnableConnectionBetweenTwo;
                }
            }

            return IsEnableConnectionBetweenMany;
        }

        /// <summary>
        /// Only UIDs of type Electrode whose subtype has the DraggableElectrode bit set can be
        /// moved.
        /// </summary>
        private bool IsElectrodeDraggable( UID FirstUID ) {
            var electrodeType = UIDDefaultsEx.GetType(FirstUID);
            if(electrodeType == UTID.Electrode ) {
                var electrodeSubtype = FirstUID.GetSubType();
                return ( (electrodeSubtype & USTID.DraggableElectrode) != 0 );
            }
            else
                return false;
        }

        /// <summary>
        /// Selected connections A-B, C-A and D-E with SelectedUID A give B and C: the far ends of
        /// drawable connections touching A, with duplicates removed by Union and A itself filtered
        /// out. The result is a deferred query over the list that SelectedConnections held at call
        /// time.
        /// </summary>
        private IEnumerable<UID> GetEditableUIDs(UID? SelectedUID) {
            IEnumerable<UID> UIDs = null;

            if(SelectedConnections != null) {
                var SelectedActiveAndPassive = SelectedConnections.Where(c => c.IsDrawableAsLine).Select(c => new { Active = c.ActiveUID, Passive = c.PassiveUID });
                var OnlySelectedUID = SelectedActiveAndPassive.Where(t => t.Active == SelectedUID || t.Passive == SelectedUID);
                var Active = OnlySelectedUID.Select(c => c.Active);
                var Passive = OnlySelectedUID.Select(c => c.Passive);
                UIDs = Active.Union(Passive).Where(c => c != SelectedUID);
            }

            return UIDs; 
        }

        /// <summary>
        /// Screen position of a visible electrode, truncated to whole pixels; Point.Empty when the
        /// control has no visible item for it or the item has no coordinates.
        /// </summary>
        private Point GetPointByElectrodeUID(UID uid) {
            var uidItem = Control.GetVisibleUIDItem(uid);

            if(uidItem == null) return Point.Empty;
            if(uidItem.Coords == null) return Point.Empty;

            return new Point((int)uidItem.Coords.X, (int)uidItem.Coords.Y);
        }

        #endregion !! COMMON

        #region !! COORDINATES CONVERSION

        /// <summary>
        /// Converts a cursor point to angles on the head sphere and back to the point that will be
        /// shown. The point is first made relative to the head centre, shifted by HeadYShift, then
        /// inverse-projected with the corrected head radius.
        /// </summary>
        public Point CheckElectrodeLocation(UID uid, Point pnt, ElectrodeSnapMode SnapMode, ref double result_theta, ref double result_phi) {

            double projection_theta = 0;
            double projection_phi = 0;
            double temp_x = pnt.X - control.HeadCenterX;
            double temp_y = pnt.Y - (control.HeadCenterY + control.HeadYShift);

            CoordinateTransformation.LambertProjectionToSphere((double)Control.HeadRCorrected, temp_x, temp_y, ref projection_theta, ref projection_phi);

            // Grid mode keeps an angle at or beyond 0 or 180 as it is, and snaps any other angle
            // inside the band between two successive default values. Theta and phi are searched
            // independently in the same loop over rows 1 to 10.
            if(SnapMode == ElectrodeSnapMode.Grid) {
                double theta = -1;
                double phi = -1;
                if((projection_theta <= 0) || (projection_theta >= 180)) {
                    theta = projection_theta;
                }
                if((projection_phi <= 0) || (projection_phi >= 180)) {
                    phi = projection_phi;
                }

                int CountRows = 10;
                int endCycle = CountRows + 1;
                double rowPhi_End = UIDDefaultsEx.GetDefaultPhi(0);
                double rowTheta_Start = UIDDefaultsEx.GetDefaultThetaGrid(0);
                int indexStep = 1;
                for(int rowIndex = 1; rowIndex < endCycle; rowIndex += indexStep) {
                    if(theta == -1) {
                        double rowTheta_End = UIDDefaultsEx.GetDefaultThetaGrid(rowIndex);
                        // The first band from GetDefaultThetaGrid(i-1) up to
                        // GetDefaultThetaGrid(i) that holds the projection fixes theta, and later
                        // rows skip it. The result is FloorDown(projection / halfPart + 0.5) times
                        // halfPart, half the band width: in a band 10 wide, 33.2 gives halfPart 5
                        // and FloorDown(7.14) * 5. If no band holds it, theta stays -1.
                        if(projection_theta >= rowTheta_Start && projection_theta < rowTheta_End) {
                            double halfPart = Math.Abs(rowTheta_End - rowTheta_Start) / 2.0;
                            theta = CommonProc.FloorDown((projection_theta / halfPart) + 0.5) * halfPart;
                        }

                        rowTheta_Start = rowTheta_End;
                    }


                    if(phi == -1) {
                        double rowPhi_Start = UIDDefaultsEx.GetDefaultPhi(rowIndex);
                        // Same search for phi over successive GetDefaultPhi values, with its own
                        // band bounds and width.
                        if(projection_phi >= rowPhi_End && projection_phi < rowPhi_Start) {
                            double halfPart = Math.Abs(rowPhi_Start - rowPhi_End) / 2.0;
                            phi = CommonProc.FloorDown((projection_phi / halfPart) + 0.5) * halfPart;
                        }
                        rowPhi_End = rowPhi_Start;
                    }
                }

                projection_theta = theta;
                projection_phi = phi;

            }else if(SnapMode == ElectrodeSnapMode.Round) {
                // Round mode applies the same formula to both angles with a fixed step of 5.
                double RoundingBase = 5.0;
                projection_theta = CommonProc.FloorDown((projection_theta / RoundingBase) + 0.5) * RoundingBase;
                projection_phi = CommonProc.FloorDown((projection_phi / RoundingBase) + 0.5) * RoundingBase;
            }



            double x = 0.0; double y = 0.0;
            // The forward projection takes phi before theta, the reverse of the order in which the
            // inverse call fills them. The result is moved back from head-centred to control
            // coordinates, truncated to whole pixels.
            CoordinateTransformation.SphereToLambertProjection((double)Control.HeadRCorrected, projection_phi, projection_theta, ref x, ref y);

            result_theta = projection_theta;
            result_phi = projection_phi;

            Point ret = new Point((int)x + control.HeadCenterX, (int)y + (control.HeadCenterY + control.HeadYShift));

            return ret;
        }

        #endregion !! COORDINATES CONVERSION

        #region !! UID CONNECTION CALCULATING


        /// <summary>
        /// An electrode used in no rule can always start a connection; one already in a rule may
        /// start another only if its type allows it to be a second electrode.
        /// </summary>
        private bool IsEnableStartEditing(UID uid) {
            HeadControlEditController controller = this;
            var OnUidSource = false;
            foreach(var description in ConnectionDescriptions) {
                if(description.ActiveUID == uid ||
                    description.PassiveUID == uid) {
                    OnUidSource = true;
                    break;
                }
            }

            return !OnUidSource || controller.IsEnableSecondElectrode(uid);
        }

        /// <summary>
        /// Operational or constant references, averages and comments may only stand alone; every
        /// other type may be one end of a two-electrode connection.
        /// </summary>
        private bool IsEnableSecondElectrode(UID uid) {
            var type = UIDDefaultsEx.GetType(uid);
            switch(type) {
            case UTID.RefOperational:
            case UTID.RefConstant:
            case UTID.Average:
            case UTID.Comment:
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in this order and the first failure wins: invalid UIDs, stand-alone types,
        /// the rule for two referent-average types, self-connection, then duplicates among all
        /// ConnectionDescriptions, not only the selected ones. Because the type checks come first,
        /// pairing a reference with itself gives InvalidAsFirst, not Self.
        /// </summary>
        private ElectrodeConnectionState GetConnectionBetweenOne(UID first, UID second, bool InvertedDuplicateAllowed) {

            if(first == UID.Invalid) {
                return ElectrodeConnectionState.InvalidAsFirst;
            }
            if(second == UID.Invalid) {
                return ElectrodeConnectionState.InvalidAsSecond;
            }

            ElectrodeConnectionState ret = ElectrodeConnectionState.OK;

            UTID type1 = UIDDefaultsEx.GetType(first);
            UTID type2 = UIDDefaultsEx.GetType(second);

            switch(type1) {
            case UTID.RefOperational:
            case UTID.RefConstant:
            case UTID.Average:
            case UTID.Comment:
                return ElectrodeConnectionState.InvalidAsFirst;
            }


            switch(type2) {
            case UTID.RefOperational:
            case UTID.RefConstant:
            case UTID.Average:
            case UTID.Comment:
                return ElectrodeConnectionState.InvalidAsSecond;
            }

            if((type1 == UTID.ReferentunAverage) || (type2 == UTID.ReferentunAverage)) {
                bool BothReferentAverage = ((type1 == UTID.ReferentunAverage) && (type2 == UTID.ReferentunAverage));

                // Two referent-average electrodes may be joined only when at least one of them is
                // A1 or A2; any other such pair is an Error.
                if(BothReferentAverage) {
                    if((first != UIDDefaults.A1) && (second != UIDDefaults.A2) &&
                        (first != UIDDefaults.A2) && (second != UIDDefaults.A1)
                       ) {
                        return ElectrodeConnectionState.Error;
                    }
                }

                bool AverageReferent1 = first.IsAverageReferent();
                bool AverageReferent2 = second.IsAverageReferent();

                // An average referent on either side also forbids the reverse of an existing pair.
                if(AverageReferent1 || AverageReferent2) {
                    InvertedDuplicateAllowed = false;
                }
            }

            if(first == second) {
                return ElectrodeConnectionState.Self;
            }

            var FirstElectrode = first;
            var SecondElectrode = second;

            bool alreadyExist = false;
            bool isNormalExist = false;
            bool isInvertedExists = false;

            // With an existing rule A to B, a request A to B gives StraightExists; B to A gives OK
            // when inverted duplicates are allowed and StraightExists otherwise.
            foreach(var rule in ConnectionDescriptions) {

                if(rule.ActiveUID == FirstElectrode && rule.PassiveUID == SecondElectrode) {
                    isNormalExist = true;
                }

                if(rule.ActiveUID == SecondElectrode && rule.PassiveUID == FirstElectrode) {
                    isInvertedExists = true;
                }
            }


            if(!InvertedDuplicateAllowed) {
                if(isInvertedExists) {
                    alreadyExist = true;
                }
            }

            if(isNormalExist) {
                alreadyExist = true;
            }

            if(alreadyExist) {
                return ElectrodeConnectionState.StraightExists;
            }

            return ret;
        }



        #endregion !! UID CONNECTION CALCULATING

        #region ! EventHandlers

        /// <summary>
        /// Each control event goes to the state current when it arrives; a handler that switches
        /// CurrentState affects only later events.
        /// </summary>
        void Control_ExtMouseDown(object sender, MouseEventArgs e) {
            CurrentState.OnMouseDown(this, e);
        }

        void Control_ExtMouseMove(object sender, MouseEventArgs e) {
            CurrentState.OnMouseMove(this, e);
        }

        void Control_ExtMouseUp(object sender, MouseEventArgs e) {
            CurrentState.OnMouseUp(this, e);
        }
        #endregion ! EventHandlers

    }
}
