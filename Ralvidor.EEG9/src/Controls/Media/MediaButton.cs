/*
 * A flat media-player button that paints its own background and a centered image. It keeps a
 * checked state with separate images and tooltips for the checked and unchecked states, and
 * exposes itself through IMediaButton by forwarding members to the base button. Setting Checked,
 * DefaultToolTip or CheckedToolTip refreshes the ScreenTip text. The mouse overrides record hover
 * and press flags, which OnPaint reads to choose the background color.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Elegant.Ui;
using Button = Elegant.Ui.Button;

namespace Ralvidor.EEG9.Controls.Media
{
    internal class MediaButton : Button, IMediaButton
    {
        public MediaButton()
        {
			this.ScreenTip = new Elegant.Ui.ScreenTipData(this);
			// With Selectable off, the button does not take keyboard focus when clicked.
			this.SetStyle(ControlStyles.Selectable, false);
        }
        
        #region IMediaButton Members

        bool IMediaButton.Enabled
        {
        	get { return base.Enabled; }
        	set { base.Enabled = value; }
        }
        
        public bool Checked
        {
            get
            {
                return _checked;
            }

            set
            {
                // Assigning the same value does nothing; a real change refreshes the tooltip and
                // schedules a repaint so the checked colors and image appear.
                if (_checked != value)
                {
                    _checked = value;
                    this.UpdateScreenTip();
                    this.Invalidate();
                }
            }
        }

        #endregion

        #region Implementation

        readonly public Color CheckColor = Color.FromArgb(147, 150, 151);
        readonly public Color SelectionColor = Color.FromArgb(147, 150, 151);
        readonly public Color HoverColor = Color.FromArgb(88, 92, 93);

        private bool _checked;

        public bool IsCheckable { get; set; }

        /// <summary>The WinForms style the designer sets; the button paints itself whatever it is.</summary>
        public new System.Windows.Forms.FlatStyle FlatStyle { get; set; }
        
        public Image DefaultImage { get; set; }
        public Image DefaultDisabledImage { get; set; }

        public Image CheckedImage { get; set; }
        public Image CheckedDisabledImage { get; set; }
        
		private string defaultToolTip = string.Empty;

		private string checkedToolTip = string.Empty;

		public string DefaultToolTip
		{
			get
			{
				return this.defaultToolTip;
			}
			set
			{
				if (this.defaultToolTip != value)
				{
					this.defaultToolTip = value;
					this.UpdateScreenTip();
				}
			}
		}

		public string CheckedToolTip
		{
			get
			{
				return this.checkedToolTip;
			}
			set
			{
				if (this.checkedToolTip != value)
				{
					this.checkedToolTip = value;
					this.UpdateScreenTip();
				}
			}
		}
		
		public readonly ScreenTipData ScreenTip;

		/// <summary>
		/// When checked, the checked tooltip is shown, falling back to the default one if it is
		/// null or empty. For example, DefaultToolTip "Play" with an empty CheckedToolTip shows
		/// "Play" in both states.
		/// </summary>
		private void UpdateScreenTip()
		{
			if (this.ScreenTip != null)
			{
				string checkedValue = this.CheckedToolTip;

				if (string.IsNullOrEmpty(checkedValue))
					checkedValue = this.DefaultToolTip;

				this.ScreenTip.Text = this._checked ? checkedValue : this.DefaultToolTip;
			}
		}

        /// <summary>
        /// Later checks override earlier ones: BackColor first, then CheckColor if the button is
        /// checked, checkable and enabled, then the press or hover color, and the focused color
        /// last. Only the clip rectangle is filled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;

            Color backColor = this.BackColor;

            if (this.Checked && this.IsCheckable && this.Enabled)
                backColor = CheckColor;

            if (this.mouseDown)
                backColor = this.SelectionColor;

            else if (this.mouseEnter)
                backColor = this.HoverColor;

            if (this.Focused)
				backColor = Color.Red;

            using (SolidBrush br = new SolidBrush(backColor))
                g.FillRectangle(br, pevent.ClipRectangle);

            Image image = this.Image;

            // Image is the fallback; a state's images replace it only when both the enabled and
            // the disabled variant for that state are set.
            if (!this.Checked)
            {
                if (this.DefaultImage != null && this.DefaultDisabledImage != null)
                    image = this.Enabled ? this.DefaultImage : this.DefaultDisabledImage;
            }
            else
            {
                if (this.CheckedImage != null && this.CheckedDisabledImage != null)
                    image = this.Enabled ? this.CheckedImage : this.CheckedDisabledImage;
            }

            if (image != null)
            {
                Rectangle rc = new Rectangle(0, 0, image.Width, image.Height);

                // Centering uses integer division: a 32×32 button with a 24×24 image gives X = Y =
                // 4. An image larger than the button gets negative offsets and is clipped on both
                // sides.
                rc.X = (this.Width - rc.Width) / 2;
                rc.Y = (this.Height - rc.Height) / 2;

                g.DrawImage(image, rc);
            }
        }

		/// <summary>
		/// Hover and press flags are set before the base handlers run, and within this class they
		/// are read only by OnPaint.
		/// </summary>
		protected bool mouseEnter;
		protected bool mouseDown;

		protected override void OnMouseEnter(EventArgs e)
		{
			this.mouseEnter = true;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.mouseEnter = false;
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			this.mouseDown = true;
			base.OnMouseDown(mevent);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			this.mouseDown = false;
			base.OnMouseUp(mevent);
		}

		#region Additional properties

		/// <summary>
		/// These explicit IMediaButton members pass straight to the base control, so state and
		/// handlers set through the interface act on the real button.
		/// </summary>
		bool IMediaButton.Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		object IMediaButton.Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}

		event EventHandler IMediaButton.Click
		{
			add { base.Click += value; }
			remove { base.Click -= value; }
		}

		event MouseEventHandler IMediaButton.MouseUp
		{
			add { base.MouseUp += value; }
			remove { base.MouseUp -= value; }
		}

		event MouseEventHandler IMediaButton.MouseDown
		{
			add { base.MouseDown += value; }
			remove { base.MouseDown -= value; }
		}

		#endregion
		#endregion
	}
}
