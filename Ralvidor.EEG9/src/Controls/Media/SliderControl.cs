/*
 * Draws a horizontal or vertical slider track with a filled part and a round pointer that show
 * Value within MinValue..MaxValue, and lets the user set Value by pressing and dragging.
 * UpdateRect computes the track rectangle _rect from the client size and Direction. OnPaint reads
 * _rect and the clamped relative position to draw, and UpdateValue maps a mouse point back through
 * _rect to a value. Mouse input and code changes both go through the Value setter, which clamps,
 * raises ValueChanged and repaints.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Elegant.Ui;
using Control = System.Windows.Forms.Control;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.Controls.Media
{
	public class SliderControl : Control
	{
		#region Fields

		/// <summary>
		/// The track is inset by HorizontalOffset at both ends in either direction, so a control
		/// 236 px wide gets a 220 px track.
		/// </summary>
		public const int HorizontalOffset = 8;
		public const int VerticalOffset = 8;
		/// <summary>
		/// ScrollHeight is the track thickness in both directions, and the pointer circle is
		/// SliderSize across.
		/// </summary>
		public const int ScrollHeight = 5;
		public const int ScrollWidth = 5;
		public const int SliderSize = 12;

		public const int RectRadius = 3;

		/// <summary>
		/// Assigned once in the constructor; ToolTip reads and writes its Text.
		/// </summary>
		public readonly ScreenTipData ScreenTip = null;

		public readonly Color MainBack = Color.FromArgb(74, 77, 78);
		/// <summary>
		/// Each _Disabled color keeps its base RGB with alpha 51, about 20% opacity, and OnPaint
		/// picks it when Enabled is false.
		/// </summary>
		public readonly Color MainBack_Disbled = Color.FromArgb(51, 74, 77, 78);

		public readonly Color SliderOutline = Color.FromArgb(219, 222, 222);
		public readonly Color SliderOutline_Disabled = Color.FromArgb(51, 219, 222, 222);
		public readonly Color SliderBack = Color.FromArgb(74, 77, 78);
		public readonly Color SliderBack_Disabled = Color.FromArgb(51, 74, 77, 78);

		public readonly Color SliderSelectedOutline = Color.FromArgb(44, 211, 252);
		public readonly Color SliderSelectedBack = Color.FromArgb(32, 154, 184);

		public readonly Color ScrollRightOutline = Color.FromArgb(219, 222, 222);
		public readonly Color ScrollRightOutline_Disabled = Color.FromArgb(51, 219, 222, 222);
		public readonly Color ScrollLeftBack = Color.FromArgb(167, 170, 173);
		public readonly Color ScrollLeftBack_Disabled = Color.FromArgb(51, 167, 170, 173);
		public readonly Color ScrollMainColor = Color.FromArgb(110, 114, 115);
		public readonly Color ScrollMainColor_Disabled = Color.FromArgb(51, 110, 114, 115);

		private SlideDirection direction = SlideDirection.LeftToRight;

		private int _min = 0;
		private int _max = 100;
		protected int _value;
		/// <summary>
		/// When true, the pointer is drawn only while the mouse is over the control.
		/// </summary>
		private bool hidePointer = false;

		/// <summary>
		/// Track rectangle in client coordinates, rebuilt by UpdateRect; painting and mouse mapping
		/// both need it to be current.
		/// </summary>
		private Rectangle _rect;
		private bool mouseEnter;
		/// <summary>
		/// True between mouse down and mouse up, so OnMouseMove changes Value only while a button
		/// is held.
		/// </summary>
		private bool _keyDown;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor
		public SliderControl()
			: base()
		{
			InitializeComponent();
			this.ScreenTip = new ScreenTipData(this);

			// Clicking does not take focus because the control is not selectable. Double buffering
			// with AllPaintingInWmPaint and UserPaint lets OnPaint draw everything without
			// flicker, and ResizeRedraw repaints on every size change.
			this.SetStyle(ControlStyles.Selectable, false);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			// We don't need ControlStyles.Opaque because of we want to show control's shadow.

			this.BackColor = MainBack;
			// Runs after InitializeComponent has set the default size and after its back color has
			// been replaced, so _rect matches the initial client area.
			UpdateRect();
		}
		#endregion

		#region Properties
		public string ToolTip
		{
			get
			{
				// Returns an empty string when there is no ScreenTip.
				string result = "";
				if (this.ScreenTip != null)
				{
					result = this.ScreenTip.Text;
				}
				return result;
			}
			set
			{
				// Writes only when the text actually changes.
				if (this.ScreenTip != null && this.ScreenTip.Text != value)
				{
					this.ScreenTip.Text = value;
				}
			}
		}

		public SlideDirection Direction
		{
			get
			{
				return direction;
			}

			// _rect is recomputed here as well as in the constructor and OnResize, so a new
			// Direction takes effect at once.
			set
			{
				direction = value;
				UpdateRect();
				this.Invalidate();
			}
		}

		public int MinValue
		{
			get
			{
				return _min;
			}

			// Changing the range neither re-clamps the current Value nor repaints.
			set
			{
				_min = value;
			}
		}

		public int MaxValue
		{
			get
			{
				return _max;
			}

			set
			{
				_max = value;
			}
		}

		public int Value
		{
			get
			{
				return _value;
			}

			set
			{
				// The incoming value is clamped into MinValue..MaxValue before it is stored; with
				// 0..100, setting 130 stores 100.
				if (_value != value)
				{
					if (value > this.MaxValue)
					{
						this._value = MaxValue;
					}
					else if (value < this.MinValue)
					{
						this._value = MinValue;
					}
					else
					{
						this._value = value;
					}
					this.OnValueChanged(this._value);
					this.Invalidate();
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gives the fraction of the range covered by Value: Min 0, Max 100 and Value 25 give 0.25.
		/// Float division means equal Min and Max yield NaN or infinity instead of throwing.
		/// </summary>
		public float GetRelativeValue()
		{
			return (float)(_value - MinValue) / (float)(MaxValue - MinValue);
		}

		public bool HidePointer
		{
			get
			{
				return this.hidePointer;
			}
			set
			{
				this.hidePointer = value;
			}
		}
		#endregion

		#region events
		public event Action<object,int> ValueChanged;

		/// <summary>
		/// Passes this control as sender along with the stored, clamped value.
		/// </summary>
		protected virtual void OnValueChanged(int val)
		{
			if (ValueChanged != null)
				{ValueChanged((object)this,val );}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// _rect is rebuilt before base.OnResize, so the new size is in place before any handler
		/// runs.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			UpdateRect();
			this.Invalidate();

			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// pos is clamped to 0..1, so a Value outside the range, for example after MinValue or
			// MaxValue changes, still draws inside the track.
			double pos = (double)(this.Value - MinValue) / (double)(MaxValue - MinValue);

			if (pos > 1)
				pos = 1;
			else if (pos < 0)
				pos = 0;

			GraphicsPath right_rect = null;
			GraphicsPath left_rect = null;

			try
			{
				bool showPointer = !this.hidePointer || this.mouseEnter;
				Rectangle pointer = Rectangle.Empty;
				// Horizontal: the fill grows from the left edge of _rect and the pointer is
				// centred on the fill's right end. On a 236x42 control _rect is (8,18,220,5), so
				// pos 0.5 gives a 110 px fill and a pointer at x 112, y 14.
				if (this.Direction == SlideDirection.LeftToRight)
				{
					Rectangle tempRect = this._rect;
					right_rect = GraphicUtility.GetEllipticalRect(tempRect
						, RectRadius, 0, RectRadius, 0);

					if (pos >= 0)
					{
						int left = _rect.X;
						int top = _rect.Y;
						int width = (int)(_rect.Width * pos);
						int height = _rect.Height;
						// A zero-width fill (pos 0) leaves left_rect null, so only the track is
						// drawn.
						if (width > 0 && height > 0)
						{
							Rectangle r = new Rectangle(left, top, width, height);
							left_rect = GraphicUtility.GetEllipticalRect(r
								, RectRadius, 0, RectRadius, 0);
						}
					}

					if (showPointer)
					{
						int x = _rect.X + (int)(_rect.Width * pos) - SliderControl.SliderSize / 2;
						int y = _rect.Y - 3;

						pointer = new Rectangle(x, y - 1, SliderControl.SliderSize, SliderControl.SliderSize);
					}
				}
				else
				{
					// Vertical: the fill grows upward from the bottom of _rect, so its top y is
					// the bottom edge minus the fill height. The pointer is centred on that top
					// edge, and the +2 puts its centre at _rect.X + 2, the middle of the 5 px
					// track.
					right_rect = GraphicUtility.GetEllipticalRect(_rect
						, 0, RectRadius, 0, RectRadius);

					int x = 0;
					int y = 0;
					if (pos >= 0)
					{
						int width = _rect.Width;
						int height = (int)(_rect.Height * pos);

						x = _rect.X;
						y = _rect.Height - height + _rect.Y;

						if (width > 0 && height > 0)
						{
							left_rect = GraphicUtility.GetEllipticalRect(new Rectangle(x, y, width, height)
								, 0, RectRadius, 0, RectRadius);
						}

					}

					if (showPointer)
					{
						x = x - SliderControl.SliderSize / 2 + 2;
						y = y - SliderControl.SliderSize / 2;
						pointer = new Rectangle(x, y - 1, SliderControl.SliderSize, SliderControl.SliderSize);
					}
				}

				Graphics g = e.Graphics;
				g.SmoothingMode = SmoothingMode.Default;
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;

				// Draw order matters: the full track first, then the fill over it, then the
				// pointer on top.
				if (right_rect != null)
				{
					Color color1 = this.Enabled ? this.ScrollMainColor : this.ScrollMainColor_Disabled;
					using (SolidBrush brush = new SolidBrush(color1))
					{
						g.FillPath(brush, right_rect);
					}
				}

				if (left_rect != null)
				{
					Color color2 = this.Enabled ? this.ScrollLeftBack : this.ScrollLeftBack_Disabled;
					using (SolidBrush brush = new SolidBrush(color2))
					{
						g.FillPath(brush, left_rect);
					}
				}

				// The pointer is skipped when disabled, so only enabled colors are needed for it;
				// smoothing switches to HighQuality just for the circle.
				if (showPointer && this.Enabled && !pointer.IsEmpty)
				{
					g.SmoothingMode = SmoothingMode.HighQuality;
					g.PixelOffsetMode = PixelOffsetMode.Default;
					using (SolidBrush brush = new SolidBrush(this.SliderBack))
					{
						g.FillEllipse(brush, pointer);
					}

					using (Pen pen = new Pen(this.SliderOutline))
					{
						g.DrawEllipse(pen, pointer);
					}
				}
			}
			finally
			{
				// The paths are disposed even if drawing throws.
				if (right_rect != null)
					{right_rect.Dispose();}

				if (left_rect != null)
					{left_rect.Dispose();}
			}
			base.OnPaint(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
		}

		/// <summary>
		/// Entering and leaving toggle mouseEnter and repaint, which shows or hides the pointer
		/// when HidePointer is set.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			this.mouseEnter = true;
			this.Cursor = Cursors.Hand;
			this.Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.mouseEnter = false;
			this.Cursor = Cursors.Default;
			this.Invalidate();

			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press only arms dragging. The value follows each move while the button is held and
			// is set once more on release, so a plain click takes effect on mouse up.
			this._keyDown = true;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			this._keyDown = false;
			UpdateValue(e.Location);
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_keyDown)
			{
				UpdateValue(e.Location);
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Maps a client point to a value through _rect, with the cast truncating toward zero.
		/// Points beyond the track give ratios outside 0..1, which the Value setter clamps. With
		/// _rect (8,18,220,5), x 118 gives ratio 0.5 and Value 50 for 0..100.
		/// </summary>
		private void UpdateValue(Point location)
		{
			if (this.Direction == SlideDirection.LeftToRight)
			{
				double ratio = (double)(location.X - _rect.X) / (double)_rect.Width;
				this.Value = MinValue + (int)(ratio * (MaxValue - MinValue));
			}
			else if (Direction == SlideDirection.BottomToTop)
			{
				// The vertical ratio is inverted so the top of the track is MaxValue: in the
				// 26x135 volume slider _rect spans y 8 to 127, so y 8 gives 100 and y 127 gives 0.
				double ratio = (double)(location.Y - _rect.Y) / (double)_rect.Height;

				this.Value = MinValue + (int)((1.0 - ratio) * (MaxValue - MinValue));
			}
		}

		/// <summary>
		/// Centres a track ScrollHeight thick along the control, inset HorizontalOffset at each
		/// end; any other Direction value leaves _rect unchanged.
		/// </summary>
		private void UpdateRect()
		{
			if (this.Direction == SlideDirection.LeftToRight)
			{
				int w = this.ClientRectangle.Width - HorizontalOffset * 2;
				int h = ScrollHeight;

				int left = (this.ClientRectangle.Width - w) / 2;
				int top = (this.ClientRectangle.Height - h) / 2;

				_rect = new Rectangle(left, top, w, h);
			}
			else if (Direction == SlideDirection.BottomToTop)
			{
				int width = ScrollHeight;
				int height = this.ClientRectangle.Height - HorizontalOffset * 2;

				int left = (this.ClientRectangle.Width - width) / 2;
				int top = (this.ClientRectangle.Height - height) / 2;

				_rect = new Rectangle(left, top, width, height);
			}
		}
		#endregion

		#region Life_Cycle
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// These are designer-style defaults, and the constructor replaces the back color
		/// afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.BackColor = System.Drawing.Color.LightSkyBlue;
			this.Name = "ScrollControl";

			this.Size = new System.Drawing.Size(236, 42);

			this.ResumeLayout(false);
		}
		#endregion
	}
}
