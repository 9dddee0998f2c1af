/*
 * Hosts three children: a BodyPosControl filling the form, an error-tip strip docked at the
 * bottom, and an accelerometer readout panel shown only in test mode. CreateInternalControls
 * builds the children once and DestroyAllContents tears them down. PrepareParameters reads the
 * session into BodyPosition, GValue and the panel state. SetParameters then passes these to the
 * body control, redraws it and picks the error-tip message, so it relies on PrepareParameters
 * having run first. The dock-visibility handler keeps Showed current, which the body control
 * checks before rendering.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.ObsaNor;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls;

namespace Ralvidor.EEG9.Dialogs
{
	internal class BodyPosForm : DockableForm
	{
		private BodyPosControl              BodyControl;
		private IntegratedErrorTipControl   ErrorControl;   //! A new integrated control
		private GeneralizedBodyPosition     BodyPosition;
		/// <summary>
		/// Packed accelerometer reading from the session; UpdateDependentControls splits it into
		/// three components for the test-mode label.
		/// </summary>
		private UInt32                      GValue;

        public BodyPosForm(DocumentForm ParentDocForm)
            : base(ParentDocForm)
        {
			VisibleDockStateChangedEvent += new VisibleDockStateChangedEventHandler(OnVisibleDockStateChangedEvent);
		}

		// Controls should be created on demand for minimizing of memory usage, especially when graphics is involved.
		// Many controls could be created at the starting only, that are visible at once for the cycle of handling.
		// Creation of simple controls is relatively quick, but can be lazy also.
		public override void CreateInternalControls()
		{
			// The InternalControlsCreated guard means repeated calls build the children only once;
			// TuneView runs last and replaces the Cyan background with the skin colour.
			if(!this.InternalControlsCreated)
			{
				this.InitializeComponent();
				DisableChildrenFocus(this);
				this.BackColor = Color.Cyan;
				this.CreateContents();
                this.CreateErrorTipContol();
				this.InternalControlsCreated = true;
				this.TuneView();
			}
		}

		public override void TuneView()
		{
			this.Text = Strings.BodyPositionDlg_Caption;
			this.BackColor = Skin.GetPanelBackColor();
		}

		private void  CreateContents()
		{	
			this.BodyControl = new BodyPosControl();
			this.BodyControl.Dock = DockStyle.Fill;
			this.Controls.Add(this.BodyControl);

			// The accelerometer panel made by InitializeComponent is visible only in test mode.
			this.panelAccelerometer.Visible = Program.TestModeEnabled;
		}

		private void  DestroyBodyPosControl()
		{
			if(this.BodyControl != null)
			{
				this.BodyControl.Destroy();
				this.BodyControl.Dispose();
				this.BodyControl = null;
			}
		}


		//! Create integrated error tipping control
		private void CreateErrorTipContol()
		{
            this.ErrorControl = new IntegratedErrorTipControl(true);
			this.ErrorControl.Visible = true;
            this.ErrorControl.Dock = DockStyle.Bottom;
            // The strip height is 30 pixels scaled through SizingAndSpacing.
            this.ErrorControl.Height = SizingAndSpacing.ScaledPixels(30);
			this.Controls.Add(this.ErrorControl);
		}

		//! Destroy integrated error tipping control
		private void DestroyErrorTipControl()
		{
			if(this.ErrorControl != null)
			{
				this.ErrorControl.Dispose();
				this.ErrorControl = null;
			}
		}


		public override void  DestroyAllContents()
		{
			// Children are detached from the form before each is disposed; the body control's
			// Destroy frees its metafile and bitmap ahead of its Dispose.
			this.Controls.Clear();
			this.DestroyBodyPosControl();
			this.DestroyErrorTipControl();
			base.DestroyAllContents();
		}

		// Do any control updating in UpdateContents, except for the dimmed panel. The dimmed panel is to be updated in PrepareParameters and SetParameters.
		public override void  UpdateContents()
		{
			if(!this.InternalControlsCreated)
				return;
			// Redraw draws only while Showed is true.
			if(this.BodyControl != null)
				this.BodyControl.Redraw();
		}

		// Subscribe for VisibleDockStateChanged event for all DockableForm subclasses. Event on setting visibility to true or restoring from AutoHide mode.
		private void OnVisibleDockStateChangedEvent(object sender, VisibleDockStateChangedEventArgs e)
		{
			// BodyPosControl.Render checks Showed, so a hidden panel skips rendering. On becoming
			// visible with controls built, the parent document is asked to refresh the body
			// position info panel and this form is activated.
			this.Showed = e.VisibleState;

			if(this.InternalControlsCreated && e.VisibleState && this.ParentDocForm != null)
			{
				this.ParentDocForm.UpdateBodyPositionInfoPanel(true);
				this.Activate();
			}
		}



		//
		//--- Common DOCUMENT ---
		//

		public  void  PrepareParameters(Session session, bool RescanValuesEnabled, ref InfoPanelContentState panelstate)
		{
			// Because of this reset, an early return, a null session, or a session that does not
			// need body position data or whose input is not secured leaves BodyPosition and GValue
			// at 0; the panel state stays Blank only in the first two cases.
			this.BodyPosition = 0;
			this.GValue = 0;
			panelstate = InfoPanelContentState.Blank;

			if(!this.InternalControlsCreated)
				return;
			
			if(session != null)
			{
				if(RescanValuesEnabled)
					session.RescanInfoValues(false);

				// Input while the session is inputing, View otherwise.
				panelstate = session.Parameters.Inputing ? InfoPanelContentState.Input : InfoPanelContentState.View;

				if(session.BodyPositionDataDisplayRequired && session.Input.IsSecured())
				{
					BodyPosition = session.Parameters.ActiveBodyPosition;
					GValue = session.Parameters.AccelerometerValue;
				}
			}
		}

		private void  UpdateDependentControls()
		{
			uint  r, g, b;
			// Example: components 5, 120 and 255 show as "X: 005  Y: 120  Z: 255".
			GraphicUtility.SplitColor(this.GValue, out r, out g, out b);
			this.labelAccelerometer.Text = string.Format("X: {0:D3}  Y: {1:D3}  Z: {2:D3}", r, g, b);
		}

		public void SetParameters(InfoPanelContentState panelstate)
		{
			this.panelstate_ = panelstate;

			if(!this.InternalControlsCreated)
				return;
			
			if(this.BodyControl != null)
			{
				// BodyControl.SetParameters returns true on every path, so the redraw and the
				// error-tip update run on each call.
				bool  update = this.BodyControl.SetParameters(this.panelstate_, this.BodyPosition);

				if(update)
				{
					this.BodyControl.Redraw();

					// The panel below explains the nature of error in band data
					string  txt3 = null;

					// Without a picture the message follows the state: error flags in BodyPosition
					// give Undetermined, Input gives NoSensor, View gives NoChannel and Blank
					// gives NoSession; with a picture there is no message.
					if(this.BodyControl.IsPicturePresent == false)
					{
						if(this.panelstate_ != InfoPanelContentState.Blank)
						{
							if((this.BodyPosition & GeneralizedBodyPosition.ErrorMask) != 0)
								txt3 = Strings.BodyPositionDlg_Banner_Undetermined;
							else if(this.panelstate_ == InfoPanelContentState.Input)
								txt3 = Strings.BodyPositionDlg_Banner_NoSensor;
							else if(this.panelstate_ == InfoPanelContentState.View)
								txt3 = Strings.BodyPositionDlg_Banner_NoChannel;
						}
						else
							txt3 = Strings.MeasureDlg_State_NoSession;
					}
					else
						txt3 = null;

                    #region ERROR_TIPPING
                    // The first argument is true only when a message was chosen, so a shown
                    // picture passes false with null text.
                    if(this.ErrorControl != null)
                        this.ErrorControl.UpdateStateEx(txt3 != null, txt3, false, false, "", null);
                    #endregion

				}
			}

			// In test mode the accelerometer label is updated through the InstantMan
			// synchronization context; Send runs the delegate on that context and returns after it
			// finishes.
			if(Program.TestModeEnabled && ParentDocForm.InstantMan != null)
            {
                ParentDocForm.InstantMan.SyncContext.Send(
                    (context) =>
                    {
                        this.UpdateDependentControls();
                    }, null);
            }
		}

		#region Windows Form Designer generated code

		private IContainer components = null;
		/// <summary>
		/// Docked at the bottom with labelAccelerometer filling it; CreateContents sets its
		/// visibility.
		/// </summary>
		private Elegant.Ui.Panel panelAccelerometer;
		private Elegant.Ui.Label labelAccelerometer;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelAccelerometer = new Elegant.Ui.Panel();
			this.labelAccelerometer = new Elegant.Ui.Label();
			this.panelAccelerometer.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelAccelerometer
			// 
			this.panelAccelerometer.BorderStyle = (Elegant.Ui.PanelBorderStyle)1;
			this.panelAccelerometer.Controls.Add(this.labelAccelerometer);
			this.panelAccelerometer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelAccelerometer.Location = new System.Drawing.Point(0, 496);
			this.panelAccelerometer.Name = "panelAccelerometer";
			this.panelAccelerometer.Padding = new System.Windows.Forms.Padding(6, 3, 6, 3);
			this.panelAccelerometer.Size = new System.Drawing.Size(457, 29);
			this.panelAccelerometer.TabIndex = 0;
			this.panelAccelerometer.Text = "panel1";
			// 
			// labelAccelerometer
			// 
			this.labelAccelerometer.AutoSize = false;
			this.labelAccelerometer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelAccelerometer.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelAccelerometer.Location = new System.Drawing.Point(6, 3);
			this.labelAccelerometer.Margin = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.labelAccelerometer.Name = "labelAccelerometer";
			this.labelAccelerometer.Size = new System.Drawing.Size(443, 21);
			this.labelAccelerometer.TabIndex = 0;
			this.labelAccelerometer.Text = "Accel";
			this.labelAccelerometer.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// BodyPosForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(457, 525);
			this.Controls.Add(this.panelAccelerometer);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BodyPosForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "_BodyPosForm";
			this.panelAccelerometer.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

    }
}
