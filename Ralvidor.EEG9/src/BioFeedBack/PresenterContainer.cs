/*
 * Hosts the feedback display for one media slot. The display is a cached off-screen bitmap
 * (shadow) holding what the current presenter, the rest presenter or a fallback colour drew for
 * the stage. A stage banner is drawn over it during Pause and Rest, and an error strip is docked
 * at the bottom. Stage changes from SetStageParameters, value changes from Adjust and resizes all
 * lead to Render, which redraws the shadow and refreshes the control. UpdateLayout first decides
 * whether the linked presenter's own control is shown in place of the shadow. The error strip's
 * button opens settings or error details through the manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9.Controls;
using Ralvidor.ObsaNor;
using System.Drawing.Text;
using Ralvidor.Win32API;
using Ralvidor.Media;
using System.IO.Compression;
using PresentationFoundation = Elegant.Ui;


namespace Ralvidor.EEG9.BioFeedback
{
	internal  class PresenterContainer : Control
	{
		bool DebugMode = false;
		/// <summary>
		/// Where DrawBanner places the banner: centred both ways, or at the left edge seven eighths
		/// of the way down the render area.
		/// </summary>
		private enum BannerPositionMode
		{
			Center = 0,
			BottomLeft,
		}
		/// <summary>
		/// Error text and the error strip's button action, built by GetErrorParameters and read by
		/// UpdateErrorControl.
		/// </summary>
		struct ErrorParameters
		{
			public string ErrorTipText;
			public PresenterErrorButtonMode ErrorButtonMode;
			public ErrorParameters(string ErrorTipText, PresenterErrorButtonMode ErrorButtonMode)
			{
				this.ErrorTipText = ErrorTipText;
				this.ErrorButtonMode = ErrorButtonMode;
			}
			public override string ToString()
			{
				// An empty or null text prints as a dash, whatever the button mode.
				if (!string.IsNullOrEmpty(ErrorTipText))
					return ErrorTipText + " " + this.ErrorButtonMode.ToString();
				else
					return "-";
			}
		}

		/// <summary>
		/// Read by CheckBannerBitmap for the bitmap width and by DrawBanner for the position.
		/// </summary>
		private BannerPositionMode bannerMode = BannerPositionMode.BottomLeft;
		private Color BannerBackColor = Color.White;
		private Color BannerForeColor = Color.Red;
		/// <summary>
		/// Client size the banner bitmap was built for; empty when no banner is current, which
		/// forces a rebuild at the next check.
		/// </summary>
		private Size SizeForBanner = Size.Empty;
		public bool DropShadowEnabled = true;

		public MediaWindowMode WindowMode;
		/// <summary>
		/// Slot number passed to the manager when switching full screen.
		/// </summary>
		public int MediaIndex;

		private BioFeedbackManager bfbMan;

		private bool Initializing;
		private Bitmap shadow;
		/// <summary>
		/// Shadow sides are rounded up to multiples of this, so small resizes reuse the same
		/// bitmap.
		/// </summary>
		private const int ShadowAlign = 64;
		private Bitmap bannerBitmap;
		/// <summary>
		/// Text the banner bitmap was rendered from; compared on each check to detect a stage text
		/// change.
		/// </summary>
		private string currentBannerText;
		private Font BannerFont;

		Button button1;

		private System.ComponentModel.IContainer components;
		private IntegratedErrorTipControl ErrorControl;
		private ErrorControlButtonMode errorButtonMode;

		 const bool MultiMonitorEnabled = false;

		NOACTIVATE_FlowLayoutPanel screensPanel;
		Elegant.Ui.Popup popup;
		internal PresenterContainer()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The container mode's numeric value becomes the media index.
		/// </summary>
		internal PresenterContainer(BioFeedbackManager bfbMan, PresenterContainerMode Mode)
			: this(bfbMan, (int)Mode)
		{
		}
		internal PresenterContainer(BioFeedbackManager bfbMan, int MediaIndex = 0)
		{
			try
			{
				this.Initializing = true;
				this.bfbMan = bfbMan;
				this.MediaIndex = MediaIndex;

				InitializeComponent();

				InitializeFrameControls();

				// With Opaque and AllPaintingInWmPaint no background is erased, so OnPaint must
				// cover the whole client area itself.
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.Opaque, true);
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				SetStyle(ControlStyles.ResizeRedraw, true);
				SetStyle(ControlStyles.Selectable, false);
				BackColor = Color.Black;
				this.Resize += new EventHandler(OnResize);
				// WndProc passes hit tests through only when this is set; it starts off.
				this.TransparentHitEnabled = false;
			}
			finally
			{
				this.Initializing = false;
			}
		}

		/// <summary>
		/// Releases the shadow, the banner bitmap and its font, and drops the error strip
		/// reference.
		/// </summary>
		internal void DestroyContents()
		{
			DestroyShadow();
			DestroyBanner();
			DestroyErrorControl();
		}

		public void Localize()
		{
		}

		private int GetRenderHeight()
		{
			// Presenters draw only above a visible error strip: a client 300 high with a strip 42
			// high gives 258.
			int H = ClientSize.Height;
			if (ErrorControl != null && ErrorControl.Visible)
				H -= ErrorControl.Height;
			return H;
		}

		/// <summary>
		/// Returns true only when a new, blank shadow was created, which callers treat as needing a
		/// full redraw.
		/// </summary>
		private bool CheckShadowSize()
		{
			// Each side becomes the next multiple of 64 strictly above it: a 300×200 client gives
			// 320×256, since 300/64 = 4 and 200/64 = 3, each plus one, times 64.
			var Scale = new Size((ClientSize.Width / ShadowAlign + 1) * ShadowAlign, (ClientSize.Height / ShadowAlign + 1) * ShadowAlign);
			bool ShadowCreated = true;
			if (shadow != null)
			{
				if (shadow.Width == Scale.Width && shadow.Height == Scale.Height)
					ShadowCreated = false;
			}
			if (ShadowCreated)
			{
				DestroyShadow();
				shadow = new Bitmap(Scale.Width, Scale.Height);
				return true;
			}
			return false;
		}
		private void DestroyShadow()
		{
			GraphicUtility.DestroyBitmapDelicate(ref shadow);
		}
		private void DestroyBannerFont()
		{
			if (BannerFont != null)
			{
				BannerFont.Dispose();
				BannerFont = null;
			}
		}

		private bool CheckBannerBitmap()
		{
			// Outside Pause and Rest the bitmap is kept, but its recorded size is cleared, so a
			// later Pause or Rest sees a size mismatch and rebuilds it.
			if (PresenterstageType != FeedbackProcessStageType.Pause && PresenterstageType != FeedbackProcessStageType.Rest)
			{
				SizeForBanner = Size.Empty;
				return false;
			}
			string text = null;
			if (bfbMan != null)
			{
				// With no manager the text stays null, and no bitmap is produced.
				OccurrenceTemplate tmpl = bfbMan.GetStageOccurrenceTemplate(PresenterstageType, false);
				text = tmpl.Text;
			}

			var editableRect = this.ClientRectangle;
			bool Recreate = false;
			if (bannerBitmap != null)
			{
				if (currentBannerText != text)
					Recreate = true;
				if (editableRect.Size != SizeForBanner)
					Recreate = true;
			}
			else
				Recreate = true;

			// The old bitmap is released first; with empty text nothing replaces it, yet the
			// method still returns true.
			if (Recreate)
			{
				GraphicUtility.DestroyBitmapDelicate(ref bannerBitmap);
				bannerBitmap = null;
				SizeForBanner = Size.Empty;
				if (!string.IsNullOrEmpty(text))
				{
					DestroyBannerFont();
					// Font size is 5% of the smaller client side, clamped to 6..48: 300×200 gives
					// 10, 100×80 gives 6 (from 4), 1200×1000 gives 48 (from 50).
					int Size = (int)editableRect.Height;
					if (editableRect.Width < Size)
						Size = (int)editableRect.Width;
					float FontSize = (float)Size * 5.0f / 100.0f;
					if (FontSize < 6)
						FontSize = 6;
					if (FontSize > 48)
						FontSize = 48;
					BannerFont = new Font("Segoe UI", FontSize);
					var UpText = text.ToUpper();
					StringFormat SF = new StringFormat();
					SF.Alignment = StringAlignment.Center;
					SF.LineAlignment = StringAlignment.Center;
					SF.FormatFlags = StringFormatFlags.NoWrap;
					SizeF TextSize = SizeF.Empty;
					// Text is measured on a Graphics over the shadow bitmap, so CheckShadowSize
					// must have run first, as Render and UpdateLayout do.
					using (SF)
					using (var g = Graphics.FromImage(shadow))
					{
						TextSize = g.MeasureString(UpText, BannerFont, 1000, SF);
					}
					try
					{
						BannerBackColor = Color.FromArgb(172, 48, 48, 48);
						BannerForeColor = Color.FromArgb(248, 215, 215, 215);
						// Offset is the font size in scaled pixels; Center pads one offset each
						// side, BottomLeft adds eight offsets of width, and the text starts one
						// offset in.
						int Offset = SizingAndSpacing.ScaledPixels(FontSize);
						if (bannerMode == BannerPositionMode.Center)
							bannerBitmap = new Bitmap((int)TextSize.Width + Offset * 2, (int)TextSize.Height);
						else if (bannerMode == BannerPositionMode.BottomLeft)
							bannerBitmap = new Bitmap((int)TextSize.Width + Offset * 8, (int)TextSize.Height);
						using (var g = Graphics.FromImage(bannerBitmap))
						{
							g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
							using (SolidBrush BB = new SolidBrush(BannerBackColor))
								g.FillRectangle(BB, new Rectangle(0, 0, bannerBitmap.Width, bannerBitmap.Height));
							using (SolidBrush FB = new SolidBrush(BannerForeColor))
								g.DrawString(UpText, BannerFont, FB, (float)Offset, 0);
						}
						// Text and size are recorded only after a successful draw, so a failure
						// leaves SizeForBanner empty and the next check tries again.
						currentBannerText = text;
						SizeForBanner = editableRect.Size;

					}
					catch (Exception ex)
					{
					}
				}
			}
			return Recreate;
		}

		private void DrawBanner(Graphics g, Rectangle destRect)
		{
			// The banner is drawn only while the stage is Pause or Rest and a bitmap exists.
			if (PresenterstageType == FeedbackProcessStageType.Pause || PresenterstageType == FeedbackProcessStageType.Rest)
				if (currentBannerText != null && bannerBitmap != null)
				{
					int x = destRect.Left;
					int y = 0;
					if (bannerMode == BannerPositionMode.Center)
					{
						x = (int)((destRect.Width - bannerBitmap.Width) / 2);
						y = destRect.Top + (destRect.Height - bannerBitmap.Height) / 2;
					}
					else if (bannerMode == BannerPositionMode.BottomLeft)
						y = destRect.Top + (int)((float)(destRect.Height - bannerBitmap.Height) * 7 / 8);
					g.DrawImage(bannerBitmap, x, y);
				}
		}

		private void DestroyBanner()
		{
			DestroyBannerFont();
			GraphicUtility.DestroyBitmapDelicate(ref bannerBitmap);
		}

		/// <summary>
		/// Creates a hidden toggle button anchored top-right, which calls FullScreenButton_Click.
		/// </summary>
		private void InitializeComponent()
		{
			try
			{
				this.SuspendLayout();
				// 
				// button1
				// 
				button1 = new Button();
				button1.Location = new System.Drawing.Point(3, 70);
				button1.Name = "button1";
				button1.Size = new System.Drawing.Size(48, 48);
				button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				button1.TabIndex = 0;
				button1.Text = "<>";
				button1.UseVisualStyleBackColor = true;
				button1.Click += new EventHandler(button1_Click);
				button1.Visible = false;
				this.Controls.Add(button1);

				//
				// PresenterContainer
				// 
				this.Name = "PresenterContainer";
				this.Size = new System.Drawing.Size(300, 300);
				button1.BringToFront();
			}
			finally
			{
				this.ResumeLayout(false);
			}
		}
		/// <summary>
		/// The cached bitmaps and banner font are not released here but through DestroyContents.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeFrameControls()
		{
			try
			{
				SuspendLayout();
				// The strip is docked at the bottom, 42 scaled pixels high, and hidden at
				// creation.
				this.ErrorControl = new IntegratedErrorTipControl(true);
				this.ErrorControl.Visible = true;
				this.ErrorControl.Dock = System.Windows.Forms.DockStyle.Bottom;
				this.ErrorControl.Height = SizingAndSpacing.ScaledPixels(42);
				this.ErrorControl.OnButtonClick += ErrorControl_OnButtonClick;
				this.ErrorControl.SendToBack();
				this.ErrorControl.Visible = false;
				this.Controls.Add(this.ErrorControl);
				MouseDown += new MouseEventHandler(PresenterContainer_MouseDown);
				// The MouseUp handler is attached to MouseDown, so the context menu opens when the
				// right button is pressed.
				MouseDown += new MouseEventHandler(PresenterContainer_MouseUp);
			}
			finally
			{
				this.ResumeLayout(false);
			}
		}

		private void DestroyErrorControl()
		{
			// Only the field is cleared; afterwards UpdateErrorControl does nothing and
			// GetRenderHeight stops subtracting the strip.
			if (ErrorControl != null)
			{
				ErrorControl = null;
			}
		}

		private void FullScreenButton_Click(object sender, EventArgs e)
		{
			// Full-screen state is detected from the parent form's type: if it is not the
			// full-screen form the slot moves to the primary screen, otherwise a null screen is
			// passed.
			bool FFull = (bfbMan.GetContainerParentForm(this) is BiofeedbackPresenterFullScreenForm);
			if (!FFull)
			{
				var screens = Screen.AllScreens;
				if (screens != null)
				{
					bfbMan.SwitchPresenterFullScreenState(MediaIndex, Screen.PrimaryScreen, true);
				}
			}
			else
			{
				bfbMan.SwitchPresenterFullScreenState(MediaIndex, null, true);
			}
		}

		private void screenButton_Click(object o, EventArgs e)
		{
		}

		private void SettingsButton_Click(object o, EventArgs e)
		{
		}

		private void ShowPopup(Control control, Point point)
		{

			// Toggles: a visible popup is hidden and the call returns; otherwise it is shown above
			// point, raised by its preferred height plus 2 pixels.
			if (popup == null)
			{
				popup = new Elegant.Ui.Popup();
				popup.AllowShadow = false;
				popup.AllowAnimation = false;
			}
			if (popup != null)
			{
				popup.Child = control;
				if (popup.Visible)
				{
					popup.Visible = false;
					return;
				}
				point.Y -= 2 + popup.PreferredSize.Height;
				popup.PlacementOffset = new Size(point);
				popup.ShowWithoutOwner();
			}
		}
		private void HidePopup()
		{
			if (popup != null && !popup.IsDisposed && popup.Visible)
			{
				popup.Hide();
			}
		}

		/// <summary>
		/// Builds a flat, red, auto-sized button marked non-selectable, with tags kept in Tag.
		/// </summary>
		private Button CreateButton(string name, object tags)
		{
			Button button = new Button();
			button.AutoSize = true;
			button.BackColor = Color.Red;
			button.FlatAppearance.BorderColor = Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(114)))), ((int)(((byte)(115)))));
			button.FlatAppearance.BorderSize = 0;
			button.FlatStyle = FlatStyle.Flat;
			button.Font = new System.Drawing.Font("Segoe UI", 11.25F);
			button.ForeColor = System.Drawing.Color.WhiteSmoke;
			button.Location = new System.Drawing.Point(25, 25);
			button.Margin = new Padding(1);
			button.Size = new System.Drawing.Size(25, 25);
			button.TabIndex = 0;
			button.Text = name;
			button.UseVisualStyleBackColor = false;
			button.Tag = tags;
			CommonProc.SetStyleSelectable(button, false);
			return button;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			FullScreenButton_Click(sender, e);
		}

		void PaintBackground(Graphics g)
		{
			// When the presenter's control is shown, black is filled beneath it; otherwise the
			// shadow is copied unscaled from the top-left, and the part beyond the client is
			// clipped.
			if (LinkedContentVisible)
			{
				using (SolidBrush SB = new SolidBrush(Color.Black))
					g.FillRectangle(SB, ClientRectangle);
			}
			else if (shadow != null && DropShadowEnabled)
				g.DrawImageUnscaled(shadow, 0, 0);
			else
			{
				// With neither, only test mode paints: the presenter's overlay text on a white box
				// at (150,150), 10% wider than the text.
				if (Program.TestModeEnabled)
				{
					string msg = null;
					if (bfbMan != null && bfbMan.CurrentPresenter != null)
						msg = bfbMan.CurrentPresenter.GetOverlayText();
					if (!string.IsNullOrEmpty(msg))
					{
						using (var font = new System.Drawing.Font("System", 36))
						{
							SizeF size = g.MeasureString(msg, font);
							var destRect = new Rectangle(150, 150, (int)((float)size.Width * 1.1f), (int)size.Height);
							using (var WB = new SolidBrush(Color.White))
								g.FillRectangle(WB, destRect);
							g.DrawString(msg, font, System.Drawing.Brushes.DarkBlue, destRect);
						}
					}
				}
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			PaintBackground(e.Graphics);
		}

		private void OnResize(object sender, EventArgs e)
		{
			// Forced, so the shadow and banner follow the new size.
			Render(true);
		}
		private void PresenterContainer_MouseDown(object sender, MouseEventArgs e)
		{
		}

		private void PresenterContainer_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				bfbMan.docForm.ContextMan.ShowPresenterContextMenu(this);
				return;
			}
		}
		bool _transparentHitEnabled;
		public bool TransparentHitEnabled
		{
			get { return _transparentHitEnabled; }
			set
			{
				_transparentHitEnabled = value;
			}
		}
		const int WM_NCHITTEST = 0x84;
		const int HTTRANSPARENT = (-1);

		protected override void WndProc(ref Message m)
		{
			// With transparent hits on, WM_NCHITTEST answers HTTRANSPARENT, so clicks reach the
			// window beneath.
			if (_transparentHitEnabled && m.Msg == WM_NCHITTEST)
				m.Result = (IntPtr)HTTRANSPARENT;
			else
			{
				if (m.Msg == 0x87)	//0x0087 = WM_GETDLGCODE
				{
					base.WndProc(ref m);
					// The base result for WM_GETDLGCODE is kept and 0x81 is ORed into it.
					m.Result = new IntPtr((int)(0x81) | (int)m.Result);
					return;
				}
				// Other messages go to the keyboard manager first and reach the base only if it
				// declines them.
				if (KeyboardManager.TryToProcessKeyboardOrWheelMessage(bfbMan.docForm, m))
					return;
					else
				base.WndProc(ref m);
			}
		}
		IBioFeedbackControl bfbControl = null;
		/// <summary>
		/// Set by UpdateLayout; true while the presenter's control is shown, which makes
		/// PaintBackground fill black instead of copying the shadow.
		/// </summary>
		bool LinkedContentVisible;

		//<--===============================================PRESENTER
		private FeedbackProcessStageType PresenterstageType
		{
			get
			{
				// Read from the manager on every access, not from last_presenterstageType, so it
				// may differ from the stage SetStageParameters received, such as Idle forced by a
				// null session.
				return bfbMan.PresenterStageType;
			}
		}
		public void Render(bool Forced)
		{
			bool Rebuilt = false;
			// An unforced call redraws only when the shadow had to be recreated; otherwise it
			// returns without even a Refresh.
			if (CheckShadowSize())
				Rebuilt = true;
			if (Forced || Rebuilt)
				CheckBannerBitmap();
			if (!Forced && !Rebuilt) return;
			using (var g = Graphics.FromImage(shadow))
			{
				Color baseColor = Color.Transparent;
				Rectangle RRect = new Rectangle(0, 0, ClientRectangle.Width, GetRenderHeight());
				bool RenderedAlready = false;
				if (bfbMan.CurrentPresenter != null)
				{
					bool dynamicStageEnabled = bfbMan.CurrentPresenter.Props.RenderEnabled;
					// In Edge stage the current presenter owns the frame: it draws only when
					// RenderEnabled, else the frame is black, and the rest presenter is not asked.
					if (PresenterstageType == FeedbackProcessStageType.Edge)
					{
						if (dynamicStageEnabled)
							bfbMan.CurrentPresenter.Draw(g, RRect);
						else
							baseColor = Color.Black;
						RenderedAlready = true;
					}
					else
					{
						if (bfbMan.CurrentPresenter.CanSupportStageType(PresenterstageType))
						{
							bfbMan.CurrentPresenter.Draw(g, RRect);
							RenderedAlready = true;
						}
					}
				}
				bool bannerDrawn = false;
				// The rest presenter covers stages the current presenter doesn't support; its
				// banner follows unless its common parameters turn ShowStageBanner off.
				if (!RenderedAlready && bfbMan.RestPresenter != null)
				{
					if (bfbMan.RestPresenter.CanSupportStageType(PresenterstageType))
					{
						bfbMan.RestPresenter.Draw(g, RRect);
						bannerDrawn = true;
						var pp = bfbMan.RestPresenter.Description.PresenterParameters as PresenterParametersCommon;
						if (pp != null)
							if (!pp.ShowStageBanner)
								bannerDrawn = false;
						RenderedAlready = true;
					}
				}
				if (!RenderedAlready)
				{
					// Fallback when nobody drew: Edge crimson, Rest and End black, any other stage
					// light slate grey.
					if (PresenterstageType == FeedbackProcessStageType.Edge)
						baseColor = Color.Crimson;
					else if (PresenterstageType == FeedbackProcessStageType.Rest)
						baseColor = Color.Black;
					else if (PresenterstageType == FeedbackProcessStageType.End)
						baseColor = Color.Black;
					else
						baseColor = Color.LightSlateGray;
				}

				// A fill colour is set only when no presenter drew, so fill and presenter drawing
				// never share a frame; Transparent means no fill.
				if (baseColor != Color.Transparent)
					using (var SB = new SolidBrush(baseColor)) g.FillRectangle(SB, ClientRectangle);
				if (bannerDrawn)
					DrawBanner(g, RRect);
			}
			// Repaints at once, so PaintBackground copies the new shadow.
			Refresh();
		}

		public void Link(BasePresenter _presenter)
		{
			if (_presenter != null)
			{
				// The control is added hidden and in front; UpdateLayout decides later whether it
				// becomes visible.
				IBioFeedbackControl _bfbControl = _presenter.BFBControl;
				if (_bfbControl != null)
				{
					Control control = _bfbControl as Control;
					if (control != null)
					{
						try
						{
							this.SuspendLayout();
							control.Visible = false;
							this.Controls.Add(control);
							control.BringToFront();
						}
						finally
						{
							this.ResumeLayout();
						}
					}
				}
				bfbControl = _bfbControl;
			}
			else
			{
				bfbControl = null;
			}
		}

		public void Unlink()
		{
			if (bfbControl != null)
			{
				Control control = bfbControl as Control;
				if (control != null)
				{
					// Removing the control does not dispose it.
					Controls.Remove(control);
				}
			}
			bfbControl = null;
		}

		private void ErrorControl_OnButtonClick(object sender, EventArgs e)
		{
			// PresenterErrorButtonMode.None has no case here, so a click in that mode does
			// nothing.
			switch (ErrorButtonMode)
			{
				case PresenterErrorButtonMode.LaunchScenarioSettings:
					bfbMan.ShowScenarioSettingsForm();
					return;
				case PresenterErrorButtonMode.LaunchPresenterSettings:
					bfbMan.ShowPresenterSettingsForm();
					return;
				case PresenterErrorButtonMode.LaunchLicenseSettings:
					bfbMan.ShowLicenseSettingsForm();
					return;
				case PresenterErrorButtonMode.ErrorDetails:
					if (bfbMan.CurrentPresenter != null)
					{
						var detailsText = bfbMan.CurrentPresenter.GetFormattedError(false, true);
						InfoDlg Dlg = new InfoDlg(detailsText);
						Dlg.ShowDialog();
					}
					return;
			}
		}

		//<=== BIOFEEDBACK
		public void UpdateLayout()
		{
			bool FeedbackDrawn = false;
			if (bfbControl != null)
			{
				bool FeedbackValid = false;
				if (bfbMan.CurrentPresenter != null)
				{
					// The control is shown only if the presenter is valid for display, supports
					// the stage, and the manager is not restricted.
					if (bfbMan.CurrentPresenter.IsValidForVisible())
					{
						if (PresenterstageType == FeedbackProcessStageType.Edge)
						{
							if (bfbMan.CurrentPresenter.CanSupportStageType(PresenterstageType))
								FeedbackValid = true;
						}
						else
						{
							if (bfbMan.CurrentPresenter.CanSupportStageType(PresenterstageType))
								FeedbackValid = true;
						}
					}
				}
				if (FeedbackValid && !bfbMan.Restricted)
					FeedbackDrawn = true;
				else
					FeedbackDrawn = false;
				Control c = bfbControl as Control;
				c.Visible = FeedbackDrawn;
			}
			// With no linked control this stays false, so the shadow is painted.
			LinkedContentVisible = FeedbackDrawn;
			// CheckBannerBitmap measures on the shadow, so CheckShadowSize must come first.
			CheckShadowSize();
			CheckBannerBitmap();
			UpdateErrorControl();

			if (bfbMan.CurrentPresenter != null)
			{
				bfbMan.CurrentPresenter.RenderSpecialEffect();
			}

			Render(true);
		}

		PresenterErrorButtonMode ErrorButtonMode;

		public void UpdateErrorControl()
		{
			ErrorParameters err;
			if (ErrorControl != null)
			{
				err = this.GetErrorParameters();
				ErrorButtonMode = err.ErrorButtonMode;
				bool ToggleButtonVisible = ErrorButtonMode != PresenterErrorButtonMode.None;
				bool ButtonEnabled = false;
				var ErrorPresent = !string.IsNullOrEmpty(err.ErrorTipText);

				bool IsFeedbackStageLevelAdjustmentSupported = true;
				// Classic presenters hide the toggle button and get no button text, tip or enabled
				// state, even with an error present.
				if (bfbMan.CurrentPresenter!=null)
				if (bfbMan.CurrentPresenter.Description.PType == BioFeedbackPresenterType.Classic)
				{
					IsFeedbackStageLevelAdjustmentSupported = false;
					ToggleButtonVisible = false;
				}

				string ButtonText = null;
				string ButtonTip = null;
				if (ErrorPresent & IsFeedbackStageLevelAdjustmentSupported)
				{
					// Settings modes use the settings text; ErrorDetails and None use the details
					// text; scenario settings get no tip and are enabled only when available.
					if (ErrorButtonMode == PresenterErrorButtonMode.LaunchScenarioSettings)
					{
						ButtonEnabled = bfbMan.AreScenarioSettingsAvailable;
						ButtonText = Strings.BioPresentationWindow_buttonSettings_Text;
					}
					else if (ErrorButtonMode == PresenterErrorButtonMode.LaunchPresenterSettings)
					{
						ButtonEnabled = bfbMan.ArePresenterSettingsAvailable;
						ButtonText = Strings.BioPresentationWindow_buttonSettings_Text;
						ButtonTip = Strings.BioPresentationWindow_buttonSettings_Tip;
					}
					else if (ErrorButtonMode == PresenterErrorButtonMode.ErrorDetails)
					{
						ButtonEnabled = true;
						ButtonText = Strings.BioPresentationWindow_buttonDetails_Text;
						ButtonTip = Strings.BioPresentationWindow_buttonDetails_Tip;
					}
					else if (ErrorButtonMode == PresenterErrorButtonMode.LaunchLicenseSettings)
					{
						ButtonEnabled = true;
						ButtonText = Strings.BioPresentationWindow_buttonSettings_Text;
						ButtonTip = Strings.BioPresentationWindow_buttonLicenseSettings_Tip;
					}
					else if (ErrorButtonMode == PresenterErrorButtonMode.None)
					{
						ButtonEnabled = true;
						ButtonText = Strings.BioPresentationWindow_buttonDetails_Text;
						ButtonTip = Strings.BioPresentationWindow_buttonDetails_Tip;
					}
				}
				ErrorControl.UpdateStateEx(ErrorPresent, err.ErrorTipText,ToggleButtonVisible, ButtonEnabled, ButtonText, ButtonTip);
			}
		}

		public void Adjust(float FeedbackValue, float EdgeValue)
		{
			bool NeedRender = false;
			// Values are compared with the last one that caused a render: from 0.50, a step to
			// 0.505 within the 0.01 tolerance leaves Old at 0.50, so 0.515 is measured against
			// 0.50.
			if (FeedbackValueOld != FeedbackValue)
			{
				if (!CommonProc.AlmostEqual(FeedbackValueOld, FeedbackValue, 0.01f))
				{
					NeedRender = true;
					FeedbackValueOld = FeedbackValue;
				}
			}
			if (EdgeValueOld != EdgeValue)
			{
				if (!CommonProc.AlmostEqual(EdgeValueOld, EdgeValue, 0.01f))
				{
					NeedRender = true;
					EdgeValueOld = EdgeValue;
				}
			}

			// Current values are stored on every call, whether or not a render follows.
			this.FeedbackValue = FeedbackValue;
			this.EdgeValue = EdgeValue;

			// Render(false) itself redraws only when the shadow had to be recreated.
			if (NeedRender)
				Render(false);
		}

		FeedbackProcessStageType last_presenterstageType;
		public void SetStageParameters(ObsaNor.Session session, FeedbackProcessStageType _presenterstageType, bool Forced)
		{
			if (session == null)
			{
				// A null session forces Idle, so a session change alone can trigger a layout
				// update.
				_presenterstageType = FeedbackProcessStageType.Idle;
			}
			// A stage change or Forced runs a full UpdateLayout; otherwise only an unforced
			// Render.
			if ((last_presenterstageType != _presenterstageType) | Forced)
			{
				last_presenterstageType = _presenterstageType;
				UpdateLayout();
			}
			else
				Render(false);
		}

		private ErrorParameters GetErrorParameters()
		{
			string strErr = null;
			PresenterErrorButtonMode errBtn = PresenterErrorButtonMode.None;

			// A restricted manager overrides every other error and offers license settings.
			if (bfbMan.Restricted)
			{
				strErr = Strings.MeasureDlg_State_Restricted;
				return new ErrorParameters(strErr, PresenterErrorButtonMode.LaunchLicenseSettings);
			}
			{
				var sb = new System.Text.StringBuilder();
				bool hasValidCondition = false;
				if (bfbMan.CurrentPresenter != null)
				{
					// Only in Edge stage with a current presenter is that presenter's error
					// reported.
					if (bfbMan.PresenterStageType == FeedbackProcessStageType.Edge)
					{
						hasValidCondition = true;
					}
				}
				bool errorProcessed = false;
				if (hasValidCondition)
				{
					var errType = bfbMan.CurrentPresenter.GetPresenterErrorType();
					// Settings errors include exception text and open presenter settings;
					// Exception opens details; other types get no button action.
					bool includeException = errType == BasePresenter.PresenterErrorType.Settings;

					string txt = bfbMan.CurrentPresenter.GetFormattedError(true, includeException);

					if (txt != null)
					{
						sb.Append(txt);
						switch (errType)
						{
							case BasePresenter.PresenterErrorType.Exception:
								errBtn = PresenterErrorButtonMode.ErrorDetails;
								break;
							case BasePresenter.PresenterErrorType.Settings:
								errBtn = PresenterErrorButtonMode.LaunchPresenterSettings;
								break;
							default:
								errBtn = PresenterErrorButtonMode.None;
								break;
						}
						errorProcessed = true;
					}
				}
				if (!errorProcessed)
				{
					// Without a presenter error, Pause and Rest report the rest presenter's error,
					// with presenter settings as the action.
					if ((bfbMan.PresenterStageType == FeedbackProcessStageType.Rest) || (bfbMan.PresenterStageType == FeedbackProcessStageType.Pause))
					{
						if (bfbMan.RestPresenter != null)
						{
							string txt1 = bfbMan.RestPresenter.GetFormattedError(true, true);
							if (txt1 != null)
							{
								sb.Append(txt1);
								errBtn = PresenterErrorButtonMode.LaunchPresenterSettings;
							}
						}
					}
				}
				// With no error this is an empty string, not null, which UpdateErrorControl treats
				// as no error.
				strErr = sb.ToString();
			}


			return new ErrorParameters(strErr, errBtn);
		}

		#region AdaptOnTheFly
		private float FeedbackValue = 0;
		/// <summary>
		/// Last values that caused a render in Adjust; both start at 0.
		/// </summary>
		private float FeedbackValueOld = 0;
		private float EdgeValue = 0;
		private float EdgeValueOld = 0;
		#endregion

	}
}
