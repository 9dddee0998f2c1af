/*
 * Shows the latest pulse rate and oxygen saturation readings of a session in a dockable panel,
 * with a warning banner under each value when it cannot be read. Controls are built lazily by
 * CreateInternalControls, and most methods do nothing until that has run. Updating is a two-step
 * sequence: PrepareParameters reads the values from the session's composite channels into fields
 * and reports the panel state, then SetParameters stores that state and pushes both values into
 * the labels. When the panel becomes visible, the parent document form is asked to refresh it.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9.Dialogs
{
    //*******************************************************************
    internal partial class PulseOxyForm : DockableForm
    {
        /// <summary>
        /// Chooses the measure units used to format and label the value in SetValue.
        /// </summary>
        private enum ValueType
        {
            Pulse,
            Saturation
        }

        /// <summary>
        /// Set after the first DPI scaling so that later TuneView calls do not scale the form
        /// again.
        /// </summary>
        private bool scaled = false;
        //------------------------------------------------------------------
        //-- Values
        //------------------------------------------------------------------
        private const string UnavailableValue = "--";
        /// <summary>
        /// -1 means no reading; SetValue then shows "--" and a warning instead of a number.
        /// </summary>
        private int PulseValue = -1;
        private int SaturationValue = -1;
        //------------------------------------------------------------------
        public PulseOxyForm(DocumentForm ParentDocForm)
            :base ( parentDocForm:ParentDocForm)
        {
            //-- Event handler
            VisibleDockStateChangedEvent += new VisibleDockStateChangedEventHandler (OnVisibleDockStateChangedEvent);
        }
        //------------------------------------------------------------------
        //-- Forces window controls creation 
        public override void CreateInternalControls ()
        {
            // Guards against building the designer controls twice when this is called repeatedly.
            if (!InternalControlsCreated)
            {
                InitializeComponent ();
            
                //-- Switch all children to No focus to prevent mouse wheel issue
                DisableChildrenFocus (this);

                CreateContents ();
                //-- Flag
                InternalControlsCreated = true;
                // Runs after the flag is set because TuneView only updates the captions and tips
                // of created controls.
                TuneView ();
            }
        }
        //------------------------------------------------------------------
        public override void TuneView ()
        {
            //-- Form text 
            Text = Strings.PulseOxyDialog_Caption;

            //-- Back color
            BackColor = Skin.GetPanelBackColor ();
            
            // Caption and back colour can be set before creation; the child controls cannot.
            if (InternalControlsCreated)
            {
                if (!scaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    scaled = true;
                }

                separatorPulseTitle.Text = Strings.PulseOxyDialog_separatorPulse;
                separatorSatTitle.Text = Strings.PulseOxyDialog_separatorSaturation;

                labelPulse.ScreenTip.Text = Strings.PulseOxyDialog_PulseValue_Tip;
                labelSaturation.ScreenTip.Text = Strings.PulseOxyDialog_SaturationValue_Tip;
            }
        }
        //------------------------------------------------------------------
        //-- Creates controls inside the form
        private void CreateContents ()
        {
        }
        //------------------------------------------------------------------
        public override void DestroyAllContents ()
        {
            for (int i = Controls.Count - 1; i >= 0; i--) Controls[i].Dispose ();
            Controls.Clear (); //-- Destroys all child controls
        }
        //------------------------------------------------------------------
        public override void UpdateContents ()
        {
            bool form_is_created = this.InternalControlsCreated;
        }
        //------------------------------------------------------------------
        private void OnVisibleDockStateChangedEvent (object sender, VisibleDockStateChangedEventArgs e)
        {
            // Showed mirrors the dock visibility whether or not the controls exist yet.
            Showed = e.VisibleState;

            // Only a visible panel with created controls is refreshed; a hidden one keeps its
            // stale values until shown again.
            if (InternalControlsCreated && e.VisibleState && ParentDocForm!=null)
            {
                //-- Need parameters update
                ParentDocForm.UpdatePulseOxyInfoPanel (true);
                Activate ();
            }
        }
        //------------------------------------------------------------------
        //-- Prepares the values if session is available
        public void PrepareParameters(Session session, bool RescanValuesEnabled, ref InfoPanelContentState panelstate)
        {
            // Defaults to Blank and -1 values, so an early return or a null session leaves the
            // panel in the no-session state.
            panelstate = InfoPanelContentState.Blank;

            //-- Last values
            PulseValue = -1;
            SaturationValue = -1;

            // Without controls nothing is read, even with a session present.
            if (!InternalControlsCreated) return;

            if (session!=null) {

                //-- Need to rescan values
                if (RescanValuesEnabled) session.RescanInfoValues (false);

                // The same info value type is applied to both channels.
                var valueType = session.GetChannelInfoValueType ();
                // Input if the session is currently acquiring, otherwise View; SetValue uses this
                // to pick the warning text.
                panelstate = session.Parameters.Inputing ? InfoPanelContentState.Input : InfoPanelContentState.View;

                //-- Need to show saturation 
                if (session.SaturationDataDisplayRequired) {

                    //-- Get saturation channel
                    var satc = session.Input.GetChannel (UID.DeviceCompositeChannel_2) as InputCompositeChannel;
                    if (satc!=null) {
                        // Saturation comes from composite channel 2; if the channel is missing or
                        // not an InputCompositeChannel, the value stays -1.
                        SaturationValue = (int) (satc.InfoValues.GetValue (valueType));               
                    }
                }

                //-- Need to show pulse
                if (session.PulseDataDisplayRequired)
                {
                    //-- Get pulse channel
                    var pulsec = session.Input.GetChannel(UID.DeviceCompositeChannel_1) as InputCompositeChannel;
                    if (pulsec!=null) {
                        // Pulse comes from composite channel 1, with the same fallback to -1.
                        PulseValue = (int) (pulsec.InfoValues.GetValue (valueType));
                    }
                }
            }
        }
        //------------------------------------------------------------------
        private void SetValue (ValueType type, int Value, Elegant.Ui.Label labelValue, Elegant.Ui.Label labelUnits,
            Elegant.Ui.Panel panelWarning, Elegant.Ui.Label labelWarning)
        {
            string stringValue, stringUnits;

            // Only a value of exactly -1 counts as unavailable; any other number, including 0, is
            // formatted and shown.
            if (Value!=-1) {
                //-- Value
                stringValue = UnavailableValue;
                stringUnits = "";

                // stringValue and stringUnits start as "--" and empty, so a ValueType without a
                // branch here still fills the labels.
                if (type == ValueType.Pulse) {
                    stringValue = UnitFactorConvert.ShowValue (Value, MeasureUnits.BPM, -1);
                    stringUnits = UnitFactorConvert.GetUnitName (MeasureUnits.BPM);
                }
                else if (type == ValueType.Saturation) {
                    stringValue = UnitFactorConvert.ShowValue (Value, MeasureUnits.Percent, -1);
                    stringUnits = UnitFactorConvert.GetUnitName (MeasureUnits.Percent);
                }

                //-- Update labels
                labelValue.Text = stringValue;
                labelUnits.Text = stringUnits;

                //-- Warning panel hidden
                panelWarning.Visible = false;
            }
            else {
                //-- Warning text
                string warningText = null;

                // For example, a session in View mode without channel 2 gets the
                // missing-mandatory-channel message on the saturation banner only. A state outside
                // these three leaves the banner text null.
                if (PanelState==InfoPanelContentState.Blank) {
                    warningText = Strings.MeasureDlg_State_NoSession;
                }
                else if (PanelState==InfoPanelContentState.Input) {
                    warningText = Strings.PulseOxyDialog_Warning_NoSensor;    
                }
                else if (PanelState==InfoPanelContentState.View) {
                    warningText = Strings.MeasureDlg_State_NoMandatoryChannel;
                }

                //-- Set warning
                labelValue.Text = UnavailableValue;
                labelUnits.Text = "";
                labelWarning.Text = warningText;
                //-- Warning panel visible
                panelWarning.Visible = true;
            }
        }
        //------------------------------------------------------------------
        //-- Set updates
        public void SetParameters (InfoPanelContentState panelstate) 
        {
            // Stored before the created check so the state is known to later calls.
            panelstate_ = panelstate;

            if (!InternalControlsCreated) return;

            // Uses the values left by the last PrepareParameters call, so that method must run
            // first to show current readings.
            SetValue (ValueType.Pulse, PulseValue, labelPulse, labelPulseUnits, panelPulse, labelPulseBanner);
            SetValue (ValueType.Saturation, SaturationValue, labelSaturation, labelSaturationUnits, panelSat, labelSaturationBanner);
        }
        //------------------------------------------------------------------
    }
}
