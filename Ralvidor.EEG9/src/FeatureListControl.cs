/*
 * Lays out a list of title and value entries as text rows in an off-screen bitmap, then paints
 * that bitmap as the control's surface. SetList stores the list and usually calls Render. Render
 * first measures every entry, then draws each one left to right, or right to left, while moving
 * shared cursors passed by ref through the Drawitem and DrawSign helpers. It then grows the
 * control's Height to the tallest picture drawn so far. OnPaint only copies the bitmap, so any
 * change to the entries appears after the next Render.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Рисование списка для вывода характеристик анализа ЭЭГ
	/// </summary>
	public class FeatureListControl : UserControl
	{
		/// <summary>
		/// Tallest picture height reached so far. Render only raises it and uses it as the lowest
		/// canvas height, so the control never shrinks by itself.
		/// </summary>
		public int LastHeight;
		public int BaseFontSize = 8;
		public string FontName = "Segoe UI";

		private List<FeatureListElementBase> FeatureList = new List<FeatureListElementBase>();
		private Bitmap ShadowBmp; // теневая картинка для рисования
		/// <summary>
		/// Overwritten on every Render with the widest measured title. CenterTabbed titles end at
		/// this x and their values start there.
		/// </summary>
		private int CenterX = 300; // позиция колонки результатов

		#region IMPLEMENTATION

		public FeatureListControl()
		{
			BaseFontSize = 8;
			// The control paints its whole area itself in OnPaint from ShadowBmp, which acts as
			// the buffer. Built-in double buffering and resize redraw are therefore off, and
			// OnResize re-renders instead.
			this.SetStyle(ControlStyles.Selectable, false);
			this.SetStyle(ControlStyles.ResizeRedraw, false);
			this.SetStyle(ControlStyles.Opaque, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.White;
			this.ForeColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Disposing and nulling the bitmap makes OnPaint fall back to clearing the control with
		/// BackColor.
		/// </summary>
		private void DestroyShadow()
		{
			if (ShadowBmp != null)
			{
				ShadowBmp.Dispose();
				ShadowBmp = null;
			}
		}

		#endregion

		#region EXTERNAL INTERFACE

		/// <summary> Если надо корректно освободить ресурсы немедленно, а не ждать GC </summary>
		public void Destroy()
		{
			// Frees only the bitmap. The list, LastHeight and CenterX are kept.
			DestroyShadow();
		}

		/// <param name="RenderEnabled"> Если false, вызвать Render в другом месте </param>
		public void SetList(List<FeatureListElementBase> FeatureList, bool RenderEnabled = true)
		{
			// The caller's list is stored by reference, so SetListItemTitle and SetListItemValue
			// change the caller's items, and so does the FlowBreak change in Render.
			this.FeatureList = FeatureList;
			// Setting a null or empty list frees the picture. OnPaint then fills the control with the
			// background colour, and the control keeps its height.
			if (FeatureList == null || FeatureList.Count == 0)
			{
				DestroyShadow();
				return;
			}
			if (RenderEnabled)
				Render();
		}

		/// <summary> Можно вызывать SetListItemXXX перед каждым вызовом Render </summary>
		public void SetListItemTitle(int Index, string Text)
		{
			// An index out of range, or a missing list, is ignored silently. The new text appears
			// only after the next Render.
			if (FeatureList != null && Index >= 0 && Index < FeatureList.Count)
				FeatureList[Index].TitleItem.Text = Text;
		}

		public void SetListItemValue(int Index, string Text)
		{
			if (FeatureList != null && Index >= 0 && Index < FeatureList.Count)
				FeatureList[Index].ValueItem.Text = Text;
		}

		/// <summary> Разместить текстовые статистики на шаблон </summary>
		public void Render()
		{
			if (FeatureList == null)
				return;

			// Rough height of two font-size units per entry: 10 entries at size 8 give 160.
			int CanvasHeightPre = (int)(FeatureList.Count * BaseFontSize * 2.0f); // Предварительная высота холста

			// Если потеряли много высоты, то восстановить высоту
			if (CanvasHeightPre < LastHeight)
				CanvasHeightPre = LastHeight;

			int CanvasWidth = ClientRectangle.Width;
			// With an empty list and LastHeight still 0, or a control of zero width, nothing is
			// drawn and the old bitmap stays.
			if (CanvasHeightPre == 0 || CanvasWidth == 0)
				return;

			GraphicUtility.CreateBitmapDelicate(ref ShadowBmp, new Size(CanvasWidth, CanvasHeightPre), PixelFormat.Format32bppArgb, false);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			// NoWrap keeps each measured and drawn text on one line.
			sf.FormatFlags = StringFormatFlags.NoWrap;

			int VisualHeight = 0;
			int MaxTitleWidth = 0; // Ширина самого широкого заголовка

			float FontHeight = 0; // Высота текста с размерами по умолчанию
			float SpaceWidth = 0; // Ширина пробела
			float QuarterSpaceWidth = 0; // Половина ширины пробела

			using (Graphics g = Graphics.FromImage(ShadowBmp))
			{
				#region Измерения

				using (Font fnt = new Font(FontName, BaseFontSize, FontStyle.Regular))
				{
					// The width of a "0" is the spacing unit. With a 6 px digit, QuarterSpaceWidth
					// is 3 px.
					SizeF szSpace = g.MeasureString("0", fnt, CanvasWidth, sf);
					SpaceWidth = szSpace.Width;
					FontHeight = szSpace.Height;
					QuarterSpaceWidth = SpaceWidth / 2;

					FeatureListElementBase PrevItem = null;
					foreach (FeatureListElementBase item in FeatureList)
					{
						if (item.TitleItem != null && !string.IsNullOrEmpty(item.TitleItem.Text))
						{
							item.TitleItem.Size = g.MeasureString(item.TitleItem.Text, fnt, CanvasWidth, sf);
							// Определяем размер загаловка для выравнивания колонки результатов
							if (item.TitleItem.Size.Width > MaxTitleWidth)
								MaxTitleWidth = (int)item.TitleItem.Size.Width;
						}
						if (!string.IsNullOrEmpty(item.ValueItem.Text))
							item.ValueItem.Size = g.MeasureString(item.ValueItem.Text, fnt, CanvasWidth, sf);

						// Связка записей в одну строку
						if (item.KeepLine && PrevItem != null) // Если нельзя переносить строку, то нечего рвать записи
							PrevItem.FlowBreak = false;
						PrevItem = item;
					}
				}
				// The widest title, for example 120 px, becomes the column x used by CenterTabbed
				// entries and by LeftTabbed titles.
				CenterX = MaxTitleWidth;
				#endregion

				#region Рисование

				Rectangle RC = new Rectangle(0, 0, ShadowBmp.Width, ShadowBmp.Height);
				using (SolidBrush BckgrndBrush = new SolidBrush(BackColor))
					g.FillRectangle(BckgrndBrush, RC);

				float LeftX = 0; // Левая позиция
				float RightX = CanvasWidth; // Правая позиция
				float Y = 0; // Позиция
				// Once an entry has a coloured band, HeightElement becomes 1.2 times the font
				// height (15 becomes 18) and stays at that for the rest of the pass.
				int HeightElement = (int)FontHeight;

				foreach (FeatureListElementBase Item in FeatureList)
				{
					if (Item.AnyTextPresent)
					{
						if (Item.BackColor != Color.Transparent)
						{
							using (SolidBrush BGBrush = new SolidBrush(Item.BackColor))
							{
								HeightElement = (int)(FontHeight * 1.2f);
								Rectangle rr = new Rectangle(0, (int)Y, CanvasWidth, HeightElement);
								g.FillRectangle(BGBrush, rr);
							}
						}

						// The indent of three digit widths adds to LeftX and lasts until the next
						// FlowBreak resets the row.
						if (Item.Tabbed)
							LeftX += SpaceWidth * 3.0f;

						if (Item.Bracketed == true)
						{
							Drawitem(false, g, "(", FeatureListAlign.SnapLeft, FontStyle.Regular, Color.Transparent, sf, CanvasWidth, HeightElement, ref LeftX, ref RightX, ref Y);
						}
						// Right-aligned entries are built from the right edge leftward: value, a 2
						// px gap if a value was drawn, sign image, title, then a half-digit gap
						// before the next entry on the row.
						if (Item.Align == FeatureListAlign.Right)
						{
							if (Drawitem(false, g, Item.Align, Item.ValueItem, sf, CanvasWidth, HeightElement, ref LeftX, ref RightX, ref Y))
								RightX -= 2;
							DrawSign(false, g, Item.Align, Item.ValueItem, HeightElement, ref LeftX, ref RightX, ref Y);
							Drawitem(true, g, Item.Align, Item.TitleItem, sf, CanvasWidth, HeightElement, ref LeftX, ref RightX, ref Y);
							RightX -= QuarterSpaceWidth;
						}
						else
						{
							// Left-style entries go rightward: title, a half-digit gap if a title
							// was drawn, sign image, value.
							if (Drawitem(true, g, Item.Align, Item.TitleItem, sf, CanvasWidth, HeightElement, ref LeftX, ref RightX, ref Y))
								LeftX += QuarterSpaceWidth;
							DrawSign(false, g, Item.Align, Item.ValueItem, HeightElement, ref LeftX, ref RightX, ref Y);
							Drawitem(false, g, Item.Align, Item.ValueItem, sf, CanvasWidth, HeightElement, ref LeftX, ref RightX, ref Y);
						}

						if (Item.Bracketed == true)
						{
							Drawitem(false, g, ")", FeatureListAlign.SnapRight, FontStyle.Regular, Color.Transparent, sf, CanvasWidth, HeightElement, ref LeftX, ref RightX, ref Y);
						}
					}

					// Only a FlowBreak moves Y down. Entries without one continue on the same row.
					// An entry with no text acts as a spacer of half a row.
					if (Item.FlowBreak)
					{
						if (Item.AnyTextPresent)
							Y += FontHeight;
						else
							Y += FontHeight / 2;
						LeftX = 0;
						RightX = CanvasWidth;
					}
				}

				// Height comes from Y, so a final row that doesn't end with FlowBreak adds no
				// height.
				VisualHeight = (int)Y; // Определение высоты конечной картинки
				#endregion
			}
			sf.Dispose();

			if (VisualHeight > LastHeight)
				LastHeight = VisualHeight;
			// Setting Height can raise OnResize, which calls Render again. That second pass leaves
			// LastHeight as it is.
			Height = LastHeight;
			// Refresh repaints at once, and OnPaint copies the new bitmap.
			this.Refresh();
		}

		// FOR COLORED TEXT
		private bool Drawitem(bool Title, Graphics g, FeatureListAlign Align, FeatureListItem item, StringFormat sf, int width, int BoundsHeight, ref float lx, ref float rx, ref float y)
		{
			// A missing item returns false, so the caller adds no gap after it.
			if (item == null)
				return false;
			return Drawitem(Title, g, item.Text, Align, item.FontStyle, item.Color, sf, width, BoundsHeight, ref lx, ref rx, ref y);
		}

		private bool DrawSign(bool Title, Graphics g, FeatureListAlign Align, FeatureListItem item, float BoundsHeight, ref float lx, ref float rx, ref float y)
		{
			if (item == null)
				return false;

			if (item.SignImage == null)
				return false;

			// Почему-то, если загрузить Image2PNG из ресурсов, то рисуется оно выше, чем нужно. Это явно исправлением resolution до 96, как раньше было прописано
			Bitmap bmpTemp = item.SignImage as Bitmap;
			bmpTemp.SetResolution(96, 96);

			// Each sign is drawn square, width by width, scaled by the system factor, from the
			// top-left 16×16 pixels of the image.
			float SignWidth = item.SignImage.Width * SizingAndSpacing.systemScaleFactor;
			// Centres the sign vertically in the row: bounds 18 and sign 16 give y + 1.
			float SignY = y + CommonProc.CeilUp((BoundsHeight - SignWidth) / 2);

			if (Align == FeatureListAlign.Right)
			{
				// On the right side, the cursor moves left before drawing. On the left side, the
				// sign is drawn first and the cursor then moves past it.
				rx = rx - SignWidth;
				g.DrawImage(item.SignImage, new Rectangle((int)rx, (int)SignY, (int)SignWidth, (int)SignWidth), new Rectangle(0, 0, 16, 16), System.Drawing.GraphicsUnit.Pixel);
			}
			else
			{
				g.DrawImage(item.SignImage, new Rectangle((int)lx, (int)SignY, (int)SignWidth, (int)SignWidth), new Rectangle(0, 0, 16, 16), System.Drawing.GraphicsUnit.Pixel);
				lx = lx + SignWidth;
			}
			return true;
		}

		// FOR COLORED TEXT
		private bool Drawitem(bool Title, Graphics g, string Text, FeatureListAlign Align, FontStyle fs, Color Col, StringFormat sf, int width, int BoundsHeight, ref float lx, ref float rx, ref float y)
		{
			if (string.IsNullOrEmpty(Text))
				return false;
			SizeF sz;

			using (Font ft = new Font(FontName, BaseFontSize, fs))
			{
				float OffsetX = 0;
				// Sets the anchor x and the alignment of the shared StringFormat for this call.
				// Far makes the text end at the anchor, Near makes it start there, and Center
				// centres it on the anchor.
				switch (Align)
				{
					case FeatureListAlign.Left:
						OffsetX = lx;
						sf.Alignment = StringAlignment.Near;
						break;
					case FeatureListAlign.LeftTabbed:
						if (Title == true)
						{
							OffsetX = lx;
							sf.Alignment = StringAlignment.Near;
						}
						else
						{
							OffsetX = lx;
							sf.Alignment = StringAlignment.Near;
						}
						break;
					case FeatureListAlign.Right:
						OffsetX = rx;
						sf.Alignment = StringAlignment.Far;
						break;
					case FeatureListAlign.CenterTabbed:
						if (Title == true)
						{
							OffsetX = CenterX;
							sf.Alignment = StringAlignment.Far;
						}
						else
						{
							OffsetX = CenterX;
							sf.Alignment = StringAlignment.Near;
						}
						break;
					case FeatureListAlign.SnapLeft:
						sz = g.MeasureString(Text, ft, width, sf);
						OffsetX = lx;
						OffsetX += (int)sz.Width;
						sf.Alignment = StringAlignment.Center;
						break;
					case FeatureListAlign.SnapRight:
						sz = g.MeasureString(Text, ft, width, sf);
						OffsetX = lx;
						sf.Alignment = StringAlignment.Center;
						break;
				}
				if (Col == Color.Transparent)
					Col = SystemColors.ControlText;
				using (SolidBrush FntBrush = new SolidBrush(Col))
				{
					// This measurement, made after the alignment is set, gives the height for
					// vertical centring and the width for moving the cursor.
					sz = g.MeasureString(Text, ft, 1000, sf);

					// Centres the text in the row and rounds down: y 30, bounds 18 and text height
					// 15 give 31.5, which becomes 31.
					int cy = CommonProc.FloorDown(y + BoundsHeight / 2.0f - sz.Height / 2);

					g.DrawString(Text, ft, FntBrush, OffsetX, cy, sf);
				}
			}

			// A width of 40.3 gives 42, so neighbouring texts never touch.
			float width2 = CommonProc.CeilUp(sz.Width) + 1; // Округление вверх для выравнивания неоднородностей размера
			switch (Align)
			{
				case FeatureListAlign.Left:
					lx = lx + width2;
					break;
				case FeatureListAlign.LeftTabbed:
					// A tabbed title moves the left cursor to the title column, so the value that
					// follows starts at CenterX plus a half-digit gap.
					if (Title == true)
						lx = CenterX;
					else
						lx = lx + width2;
					break;
				case FeatureListAlign.Right:
					// Right-aligned text moves the right cursor leftward by the width it used.
					rx = rx - width2;
					break;
				case FeatureListAlign.CenterTabbed:
					if (Title == true)
						lx = CenterX;
					else
						lx = lx + width2;
					break;
				case FeatureListAlign.SnapLeft:
					lx = lx + width2;
					break;
				case FeatureListAlign.SnapRight:
					lx = lx + width2;
					break;
			}
			return true;
		}

		/// <summary> Результат окна в виде строчек текста </summary>
		public string GetTextPresentation()
		{
			StringBuilder sb = new StringBuilder();
			// Writes one line per entry that has text and a title, as "title value", with "-" for
			// a null value. A missing list gives an empty string.
			foreach (FeatureListElementBase item in FeatureList ?? new List<FeatureListElementBase>())
				if (item.AnyTextPresent && !string.IsNullOrEmpty(item.TitleItem.Text))
				{
					sb.AppendFormat("{0} {1}", item.TitleItem.Text, item.ValueItem.Text == null ? "-" : item.ValueItem.Text);
					sb.AppendLine("");
				}
			return sb.ToString();
		}

		/// <summary> Получить копию нарисованной картинки, например для вывода на печать. Вызывать после Render </summary>
		/// <param name="Bmp"> Битмап для копирования </param>
		public bool GetPicturePresentation(ref Bitmap Bmp)
		{
			try
			{
				// Before the first Render, or after Destroy, ShadowBmp is null. Reading its size
				// throws inside the try, so the method sets Bmp to null and returns false.
				GraphicUtility.CreateBitmapDelicate(ref Bmp, ShadowBmp.Width, ShadowBmp.Height, PixelFormat.Format32bppArgb, false);
			}
			catch (System.Exception)
			{
				Bmp = null;
				return false;
			}
			using (Graphics g = Graphics.FromImage(Bmp))
			{
				g.DrawImageUnscaled(ShadowBmp, 0, 0);
			}
			return true;
		}

		#endregion

		#region RENDERING METHODS

		protected override void OnResize(System.EventArgs e)
		{
			// Re-renders so the bitmap matches the new width. Render also resets CenterX and the
			// row layout.
			Render();
		}

		/// <summary>
		/// Left empty because OnPaint covers the whole area, so the control is not cleared before
		/// the bitmap is drawn.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (ShadowBmp != null)
			{
				// The bitmap is copied unscaled at its own size. Any area it doesn't cover keeps
				// its previous pixels, since the control is opaque.
				e.Graphics.DrawImageUnscaled(ShadowBmp, 0, 0);
			}
			else
			{
				e.Graphics.Clear(BackColor);
			}
		}
		#endregion
	}
}
