/*
 * Draws a body-position picture or a status banner into an off-screen bitmap, and copies that
 * bitmap to the screen on paint. SetParameters stores the panel state. When the position changes,
 * LoadPicture turns that position's resource bytes into a Metafile. Redraw is called by the
 * hosting form and on resize: it runs Render to rebuild shadowbmp, then Refresh so OnPaint copies
 * the bitmap unscaled. Render works only inside a BodyPosForm that reports Showed, and Destroy is
 * what frees the metafile and bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.Dialogs
{
	public class BodyPosControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Margin in pixels left on every side of the client area around the picture; a 270x268
		/// client gives a 230x228 drawing area.
		/// </summary>
		private int                 padding = 20;
		private InfoPanelContentState _panelstate;
		private GeneralizedBodyPosition  position;
		/// <summary>
		/// Natural size of the loaded metafile; Render scales from it and skips the picture while
		/// it is Empty.
		/// </summary>
		private SizeF                 psize;
		private Metafile              pic;
		private Bitmap                shadowbmp;
		/// <summary>
		/// True while Render rebuilds shadowbmp; OnPaint does not copy the bitmap while it is set.
		/// </summary>
		private bool                  drawing;

		public  static Color          BackGroundCol = Color.White;

		/// <summary>
		/// Background of the last rendered frame, which OnPaint applies to this control and its
		/// parent; it stays Black until a Render reaches the end of its drawing.
		/// </summary>
		private Color                 PaintBackColor = Color.Black;

		private const int             Align = 32;

		public BodyPosControl()
		{
			this.InitializeComponent();
			this.BackColor = BackGroundCol; 
			this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);		
			this.SetStyle(System.Windows.Forms.ControlStyles.Opaque, true);			
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.psize = SizeF.Empty;
		}

		public void Destroy()
		{
			// The hosting form calls this before Dispose, so both GDI objects are released there.
			GraphicUtility.DestroyBitmapDelicate(ref this.shadowbmp);

			if(this.pic != null)
			{
				this.pic.Dispose();
				this.pic = null;
			}
		}

		public GeneralizedBodyPosition  Position
		{
			get
			{
				return position;
			}
		}

		/// <summary>
		/// The panel state is always stored, but the picture is reloaded only when the position
		/// differs, so a change of panel state alone keeps the picture already loaded. Returns true
		/// on every path.
		/// </summary>
		public bool  SetParameters(InfoPanelContentState panelstate, GeneralizedBodyPosition position_)
		{
			bool  invalidate_and_load_pic = false;

			_panelstate = panelstate;

			if(position != position_)
			{
				this.position = position_;
				this.LoadPicture();											// The picture is selected by key
				invalidate_and_load_pic = true;
			}

			return true;
		}

		private byte[]  GetResourceData(GeneralizedBodyPosition pos, ref SizeF size)
		{
			// A Blank panel gets no data, so LoadPicture leaves pic null and Render draws the
			// banner instead.
			if(_panelstate == InfoPanelContentState.Blank)
				return null;

			return PlotViewCommon.GetBodyPosData(pos);
		}

		public bool  IsPicturePresent
		{
			get
			{
				return this.pic != null;
			}
		}

		private void  LoadPicture()
		{
			byte[]  data = this.GetResourceData(this.position, ref this.psize);

			// The old metafile is released before the new one is made; when no data comes back,
			// pic stays null and psize keeps its previous value.
			if(this.pic != null)
			{
				this.pic.Dispose();
				this.pic = null;
			}
			if(data != null)
				using(var  s = new System.IO.MemoryStream(data))
				{
					this.pic = new Metafile(s);
					this.psize = new SizeF(this.pic.Width, this.pic.Height);	// means picture will be scaled to this size
				}
		}

		private  void  Render()
		{
			// Nothing is drawn unless the parent is a BodyPosForm whose Showed is true; returning
			// here keeps the previous shadowbmp.
			BodyPosForm  popup = this.Parent as BodyPosForm;

			if(popup != null)
			{
				if(!popup.Showed)
					return;
			}
			else
				return;

			try
			{
				drawing = true;
				this.SuspendLayout();

				// The old bitmap is released before the size checks, so an empty drawing area or a
				// zero-sized picture leaves shadowbmp null and OnPaint fills with the error
				// colour.
				if(this.shadowbmp != null)
				{
					this.shadowbmp.Dispose();
					this.shadowbmp = null;
				}

				Rectangle  rc = ClientRectangle;
				Rectangle  drawingarea = new Rectangle(this.padding, this.padding, rc.Width - this.padding*2, rc.Height - this.padding*2);

				if(drawingarea.Width <= 0 || drawingarea.Height <= 0)
					return;

				// Gray stays the background when a picture is drawn, or when the state is neither
				// Blank nor an error; PaintBackColor takes this value at the end.
				Color  bgcolor = Color.Gray;

				Bitmap  bmp = null;
				GraphicUtility.CreateBitmapDelicate(ref bmp, rc.Width, rc.Height, PixelFormat.Format32bppArgb, false);

				if(bmp != null)
				{
					using(Graphics  g = Graphics.FromImage(bmp))
					{
						if(this.pic != null && this.psize != SizeF.Empty)
						{
							using(var  brush = new SolidBrush(BackGroundCol))
								g.FillRectangle(brush, this.ClientRectangle);

							if(psize.Height > 0 && psize.Width > 0)
							{
								int  pw, ph;	   // picture width and height
								int  px, py;	   // picture x and y

								// The longer side of the picture fills the drawing area, unless
								// the other side would then overflow it, and the other side keeps
								// the aspect ratio. A height-only fit could overflow the width for
								// wide pictures.
								if(psize.Height < psize.Width)
								{
									// Example: a 400x200 picture in a 230x228 area gives pw 230,
									// ph 115, px 20 and py 20 + (152 - 115) = 57, so the picture's
									// bottom sits at two thirds of the area height; a taller
									// picture is top-aligned.
									pw = drawingarea.Width;	// picture width
									ph = (int)(psize.Height * pw / psize.Width);	
									if(ph <= 0)
									{
										g.Dispose();
										bmp.Dispose();
										return;
									}
									if(ph > drawingarea.Height)
									{
										ph = drawingarea.Height;
										pw = (int)(psize.Width * ph / psize.Height);
									}
									px = drawingarea.Left + (drawingarea.Width - pw)/2;	// picture x
									py = drawingarea.Top + Math.Max(0, (int)(2.0*drawingarea.Height/3 - ph)); // picture y
								}
								else
								{
									// Square and tall pictures are fitted by height first.
									// Example: 200x400 in a 230x228 area gives ph 228, pw 114, px
									// 20 + 58 = 78 and py 20.
									ph = drawingarea.Height;
									pw = (int)(psize.Width * ph / psize.Height);
									if(pw <= 0)
									{
										g.Dispose();
										bmp.Dispose();
										return;
									}
									
									if(pw > drawingarea.Width)
									{
										pw = drawingarea.Width;
										ph = (int)(psize.Height * pw / psize.Width);
									}
									py = drawingarea.Top;	// picture y
									px = drawingarea.Left + (int)((drawingarea.Width - pw)/2);	// picture x
								}

								if(pw > 0 && ph > 0)
									g.DrawImage(pic, new Rectangle(px, py, pw, ph));
							}
						}
						else
						{
							string  txt1 = null;	// Banner

							// Blank uses the no-session colour with no local banner, while
							// position flags under ErrorMask use the error colour and the error
							// banner.
							if(this._panelstate == InfoPanelContentState.Blank)
								bgcolor = EegConst.WindowNoSessionColor;
							else if((this.position & GeneralizedBodyPosition.ErrorMask) != 0)
							{
								bgcolor = EegConst.WindowErrorColor;
								txt1 = Strings.BodyPositionDlg_Banner_Frame_Error;
							}

							using(var  brush = new SolidBrush(bgcolor))
							{
								g.FillRectangle(brush, this.ClientRectangle);
								// The banner text is the local banner string, or this control's
								// Text property when there is none.
								if(txt1 == null)
									txt1 = this.Text;
								if(txt1 != null)
									using(var  txtbrush = new SolidBrush(Color.White))
									using(var  font = new Font("Segoe UI", 12, FontStyle.Regular))
									{
										// The text is centred in the whole client rectangle, not
										// in the padded drawing area.
										SizeF  size = g.MeasureString(txt1, font);
										g.DrawString(txt1, font, txtbrush, (this.ClientRectangle.Width - size.Width)/2, (this.ClientRectangle.Height - size.Height)/2);
									}
							}
						}//else
						PaintBackColor = bgcolor;
					}// using (Graphics  g = 
				} // bmp != null
				// shadowbmp now owns the bitmap; the next Render or Destroy frees it.
				this.shadowbmp = bmp; // may be null, too
			}
			finally
			{
				// This runs on the early returns too, so layout is resumed and drawing cleared
				// however Render exits.
				ResumeLayout(true);
				drawing = false;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			System.Windows.Forms.Control  parent = this.Parent;

			if(parent != null)
			{
				// The hosting form's background is set to match the last rendered frame.
				parent.BackColor = PaintBackColor;
				this.BackColor = PaintBackColor;
			}

			if(this.shadowbmp != null)
			{
				if(!drawing && this.shadowbmp.Width > 0 && this.shadowbmp.Height > 0)
					e.Graphics.DrawImageUnscaled(this.shadowbmp, 0, 0);
			}
			else
			{
				// With no bitmap, only the clip rectangle is filled with the error colour.
				using(var  br = new SolidBrush(EegConst.WindowErrorColor))
					e.Graphics.FillRectangle(br, e.ClipRectangle);
			}
		}

		/// <summary>
		/// Left empty because, with Opaque and AllPaintingInWmPaint set, OnPaint covers the control
		/// itself and no background is erased first.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnResize(EventArgs e)
		{
			this.Redraw();
		}

		public void  Redraw()
		{
			// Render rebuilds the bitmap off-screen; Refresh then repaints at once so OnPaint
			// copies the new bitmap.
			if(this.IsDisposed || this.Disposing)
				return;

			this.Render();
			this.Refresh();
		}

		#region Component Designer generated code

		private IContainer components = null;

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
			this.SuspendLayout();
			// 
			// BodyPosControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "BodyPosControl";
			this.Size = new System.Drawing.Size(270, 268);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
