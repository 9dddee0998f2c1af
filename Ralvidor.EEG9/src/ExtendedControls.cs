/*
 * Extends UI-library controls with the behaviour this application needs, and adds two small data
 * types. GalleryExt raises CanLeaveCurrentItem before a click, Enter/Space or focus move would
 * change its selection, so a handler can veto the change. It also offers static helpers that size
 * and draw gallery items, swap a child control in place and pick item text colours.
 * ExpressionEditorControl edits a numeric column's expression as a fraction of summed variables:
 * SetColumn parses the stored string into slot lists and validates them against the ColumnManager,
 * then UpdateExpression writes the result back and UpdateControls re-selects the combos. A combo
 * change takes the same write-back path and raises EventExpressionChanged. NumericUpDownExt
 * normalises the decimal key and decides whether Tab is consumed, and RibbonExt ties its custom
 * title bar to having a non-zero size.
 */
namespace Ralvidor.EEG9 {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Integration;
	using Ralvidor.CommonData;

	/// <summary>
	/// Gallery whose selection changes first ask the CanLeaveCurrentItem subscribers; a handler
	/// that sets Canceled stops the change.
	/// </summary>
	public class GalleryExt
		: Elegant.Ui.Gallery
	{
		/// <summary>
		/// Canceled starts false, so an event whose handlers never touch it lets the change
		/// proceed.
		/// </summary>
		public sealed class CanLeaveCurrentItemEventArgs : EventArgs
		{
			public bool Canceled {get;set;}
			public CanLeaveCurrentItemEventArgs()
			{
				this.Canceled = false;
			}
		}


		public GalleryExt()
		{
		}

		/// <summary>
		/// For code that changes the selection itself: true when nobody subscribes, otherwise the
		/// negation of Canceled after every handler has run on the one shared args object, so the
		/// last handler to write Canceled decides.
		/// </summary>
		public bool AskCanChangeCurrentItem()
		{
			if (this.CanLeaveCurrentItem == null)
				return true;
			CanLeaveCurrentItemEventArgs x = new CanLeaveCurrentItemEventArgs();
			this.CanLeaveCurrentItem(this, x);
			return !x.Canceled;
		}

		public event EventHandler<GalleryExt.CanLeaveCurrentItemEventArgs> CanLeaveCurrentItem;


		/// <summary>
		/// Asks only when the pointer is over an item other than the selected one; on cancel the
		/// base handler is skipped, so the click selects nothing.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			GalleryExt.CanLeaveCurrentItemEventArgs x = new CanLeaveCurrentItemEventArgs();
			if (this.SelectedItem != this.HoveredItem && this.CanLeaveCurrentItem != null)
				this.CanLeaveCurrentItem(this, x);
			if (!x.Canceled)
				base.OnMouseDown(e);
		}


		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			GalleryExt.CanLeaveCurrentItemEventArgs x = new CanLeaveCurrentItemEventArgs();
			// Enter and Space activate the focused item control, so the veto is asked only when
			// that item differs from the current selection.
			if	(e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Space)
			{
				Elegant.Ui.GalleryItemControl c = Elegant.Ui.Control.FocusedControl as Elegant.Ui.GalleryItemControl;
				if (c != null && c.GalleryItem != null)
					if (this.SelectedItem != c.GalleryItem && this.CanLeaveCurrentItem != null)
						this.CanLeaveCurrentItem(this, x);
			}
			if (!x.Canceled)
				base.OnKeyDown(e);
		}


		/// <summary>
		/// Lets the base move focus first, then compares focus before and after. If focus landed on
		/// a gallery item other than the selected one, the veto is asked: on cancel focus goes back
		/// to the old item, otherwise the newly focused item becomes selected, so focus and
		/// selection move together. When focus is not on a gallery item, the key is reported
		/// unprocessed without calling the base.
		/// </summary>
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			Elegant.Ui.GalleryItemControl fc1 = Elegant.Ui.Control.FocusedControl as Elegant.Ui.GalleryItemControl;
			if (fc1 == null)
				return false;
			GalleryExt.CanLeaveCurrentItemEventArgs x = new CanLeaveCurrentItemEventArgs();
			bool res = base.ProcessDialogKey(keyData);
			// Unchanged focus means the key did not navigate, so there is nothing to select.
			if (fc1 != Elegant.Ui.Control.FocusedControl)
			{
				Elegant.Ui.GalleryItemControl fc2 = Elegant.Ui.Control.FocusedControl as Elegant.Ui.GalleryItemControl;
				if (fc2 == null || fc2.GalleryItem == null)
					return res;
				if (this.SelectedItem != fc2.GalleryItem)
				{
					if (this.CanLeaveCurrentItem != null)
					{
						this.CanLeaveCurrentItem(this, x);
					}
					if (x.Canceled && fc1 != null)
						fc1.Focus();
					else
						this.SelectedItem = fc2.GalleryItem;
				}
			}
			return res;
		}

		protected override void OnDrawItem(Elegant.Ui.GalleryDrawItemEventArgs e)
		{
			base.OnDrawItem(e);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
		}


		/// <summary>
		/// Makes items fill the gallery's width, leaving room for a scrollbar when the rows
		/// overflow. It counts items only in expanded categories, matching on either
		/// GalleryItem.CategoryName or GalleryValue.Category, and each category with items adds a
		/// scaled 22-pixel header. Example at scale 1: ItemHeight 30 with 5 items in 2 categories
		/// gives 5*30+2*22 = 194. A height of 180 then takes width minus 20, and a height of 200
		/// takes width minus 2.
		/// </summary>
		internal static void SetGalleryItemWidth(Elegant.Ui.Gallery gallery)
		{
			int categorySpacing = SizingAndSpacing.ScaledPixels(22);
			int totalGalleryItemCounter = 0;
			int categoryCounter = 0;
			if (gallery.ItemCategories != null)
			{
				if (gallery.ItemCategories.Count > 0)
				{
					foreach (Elegant.Ui.GalleryItemCategory ig in gallery.ItemCategories)
					{
						int galleyItemCounterForCategory = 0;
						if (ig.Expanded)
						{
							foreach (object x in gallery.Items)
							{
								string category = null;
								Elegant.Ui.GalleryItem ix = x as Elegant.Ui.GalleryItem;
								if (ix != null)
								{
									category = ix.CategoryName;
								}
								else
								{
									Ralvidor.CommonData.GallerySupport.GalleryValue ig2 = x as Ralvidor.CommonData.GallerySupport.GalleryValue;
									if (ig2 != null)
										category = ig2.Category;
								}
								if (category == ig.Name)
									galleyItemCounterForCategory++;
							}
						}
						totalGalleryItemCounter += galleyItemCounterForCategory;
						if (galleyItemCounterForCategory > 0)
						{
							categoryCounter ++;
						}
					}
				}
				else
					totalGalleryItemCounter = gallery.Items.Count;
			}
			int currentWidth = gallery.Width;
			int currentHeight = gallery.Height;
			// A gallery with zero size is skipped, and a computed width that is not positive is
			// never applied.
			if (currentWidth > 0 && currentHeight > 0)
			{
				int m = gallery.ItemHeight * totalGalleryItemCounter + categorySpacing * categoryCounter;
				if (m > currentHeight)
				{
					int x = currentWidth - SizingAndSpacing.ScaledPixels(20);
					if (x > 0)
						gallery.ItemWidth = x;
				}
				else
				{
					int x = currentWidth - SizingAndSpacing.ScaledPixels(2);
					if (x > 0)
						gallery.ItemWidth = x;
				}
			}
		}


		/// <summary>
		/// Draws one item row: an optional image at the left, vertically centred, then single-line
		/// text after a 4-pixel gap, trimmed with an ellipsis at the item's width. Returns the x
		/// where the drawn content ends: the image's right edge, or the text start plus its
		/// measured width. Returns 0 when nothing is drawn or g or gallery is null.
		/// </summary>
		internal static float DrawGalleryItem(Graphics g, Elegant.Ui.Gallery gallery, string text, Image image, System.Drawing.Color color)
		{
			if (g == null || gallery == null)
				return 0;
			int X1 = 0;
			int imageY = 0;
			int imageW = 0;
			float textX2X = 0;

			if (image != null)
			{
				X1 = SizingAndSpacing.ScaledPixels(4);
				// Centres the scaled image height inside ItemHeight; e.g. ItemHeight 30 with a
				// 16-pixel image at scale 1.5 gives (30-24)/2 = 3 before FloorDown.
				imageY = Ralvidor.CommonData.CommonProc.FloorDown((gallery.ItemHeight - image.Height * SizingAndSpacing.systemScaleFactor) / 2f);
				imageW = (int)(image.Width * SizingAndSpacing.systemScaleFactor);
				g.DrawImage(image, new Point(X1, imageY));
				textX2X = X1 + imageW;
			}
			if (!String.IsNullOrEmpty(text))
			{
				// Example at scale 1: a 16-pixel-wide image at x 4 ends at 20, so the text starts
				// at 24.
				int textX = X1 + imageW + SizingAndSpacing.ScaledPixels(4);
				int textY = Ralvidor.CommonData.CommonProc.FloorDown(((float)gallery.ItemHeight - (float)gallery.Font.Height)/2);
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Near;
				sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				// The rectangle runs from the text start to ItemWidth, so the ellipsis trims at
				// the item's right edge.
				Rectangle r = new Rectangle(textX, textY, gallery.ItemWidth - textX, gallery.ItemHeight);
				using (SolidBrush sb = new SolidBrush(color))
				{
					g.DrawString(text, gallery.Font, sb, r, sf);
				}
				sf.Dispose();
				// MeasureString measures the untrimmed text, so for long text the returned end can
				// exceed ItemWidth.
				textX2X = textX + g.MeasureString(text, gallery.Font).Width;
			}
			return textX2X;
		}

		/// <summary>
		/// Puts replacement at to_replace's position among parent's children, keeping the child
		/// order that docking and z-order depend on. It does this by copying the children to a
		/// list, substituting, clearing the collection and re-adding everything. Nothing happens
		/// when parent is null or to_replace is not a child, and Controls.Clear removes the old
		/// control without disposing it.
		/// </summary>
		internal static void ReplaceControl(Control parent, Control to_replace, Control replacement)
		{
			if (parent == null)
				return;
			//create list of controls
			List<Control> ctrlList = new List<Control>();
			//add each control to list
			foreach (Control control in parent.Controls)
				ctrlList.Add(control);
			int index = ctrlList.FindIndex(delegate(Control x) {return x == to_replace;});
			if (index < 0)
				return;
			//replace found item
			ctrlList[index] = replacement;
			//remove existing controls
			parent.Controls.Clear();
			//add new controls
			foreach (Control ctrl in ctrlList)
				parent.Controls.Add(ctrl);
		}


		static Color AccentColor = Color.FromArgb(255, 80, 80, 230);
		/// <summary>
		/// The disabled colour wins over the accent unless DisableNotAllowed is set, in which case
		/// a disabled item is drawn like an enabled one.
		/// </summary>
		public static Color GetItemColor_(bool enabled, bool accented, bool DisableNotAllowed)
		{
			if (!enabled && !DisableNotAllowed)
				return Skin.GetDisabledButtonFontColor();
			if (accented)
				return AccentColor;
			return Skin.GetLabelFontColor();
		}

	}


	/// <summary>
	/// One expression slot: the display title, the compact title and the variable ID written into
	/// the expression string; all three are empty for an unused slot.
	/// </summary>
	public class NameVarIDLink
	{
		public string Title = "";
		public string CompactTitle = "";
		public string VarID = "";
		public NameVarIDLink(string Title, string CompactTitle, string VarID)
		{
			this.Title = Title;
			this.CompactTitle = CompactTitle;
			this.VarID = VarID;
		}
		public NameVarIDLink()
		{
		}
	}


	/// <summary>
	/// Edits a numeric column's expression as a fraction: the variables picked in the three top
	/// combos are summed into the numerator, and the three bottom combos into the denominator.
	/// SetColumn must run first, because UpdateControls and UpdateExpression index ColumnMan.List
	/// with ExpressionColIndex.
	/// </summary>
	public class ExpressionEditorControl
		: Panel
	{
		/// <summary>
		/// A combo's Tag packs its row in bit 16 and its column in the low 16 bits; top combo 2 is
		/// 0x10002 and bottom combo 2 is 2.
		/// </summary>
		private const int TOP_COMBO = 0x10000;
		private const int BOTTOM_COMBO = 0;
		private const int POS_MASK = 0xFFFF;

		/// <summary>
		/// Hides the protected Control.SetStyle with a public method so outside code can set
		/// styles.
		/// </summary>
		public void SetStyle(ControlStyles flag, bool value)
		{
			base.SetStyle(flag, value);
		}


		/// <summary>
		/// Layout in scaled pixels; at scale 1, TotalWidth is 3*75 + (10+10)*2 + 5*2 = 275.
		/// </summary>
		private struct TagLayoutParams
		{
			public static readonly int ElementCount = 3;

			public static readonly bool ShowFormula = false;

			public static readonly int CommonComboWidth = SizingAndSpacing.ScaledPixels(75);
			public static readonly int CommonComboHeight = SizingAndSpacing.ScaledPixels(22);

			public static readonly int CommonLabelWidth = SizingAndSpacing.ScaledPixels(10);

			public static readonly int CommonShift = SizingAndSpacing.ScaledPixels(5);
			public static readonly int CommonTopTop = SizingAndSpacing.ScaledPixels(5);
			public static readonly int CommonBottomTop = SizingAndSpacing.ScaledPixels(45);

			public static readonly int SeparatorTop = SizingAndSpacing.ScaledPixels(35);
			public static readonly int SeparatorHeight = SizingAndSpacing.ScaledPixels(3);

			/// <summary>
			/// With ShowFormula false the height is 75: rows at 5 and 45, each 22 high, with the
			/// separator at 35 between them.
			/// </summary>
			public static readonly int TotalHeight = SizingAndSpacing.ScaledPixels(ShowFormula ? 95 : 75);
			public static readonly int TotalWidth = CommonComboWidth*ElementCount + 
				(CommonLabelWidth + CommonShift*2)*(ElementCount - 1) + CommonShift*2;

			/// <summary>
			/// Places a '+' label just right of its combo: CommonShift plus 2 to the right and 3
			/// down from the combo's top.
			/// </summary>
			public static Point GetLabelPosByCombo(Rectangle comboBounds)
			{
				int x_shift = SizingAndSpacing.ScaledPixels(2); 
				int y_shift = SizingAndSpacing.ScaledPixels(3); 
				return new Point(comboBounds.Right + CommonShift + x_shift, comboBounds.Top + y_shift);
			}
			/// <summary>
			/// Columns step by 75+10+10 = 95, giving left edges 5, 100 and 195 at scale 1; the last
			/// combo ends at 270, inside the 275 total.
			/// </summary>
			public static int GetLeftPosByVariableNum(int i)
			{
				int x = CommonShift + i*(CommonComboWidth + CommonLabelWidth + CommonShift*2);
				return x;
			}
		}


		/// <summary>
		/// The host itself is not selectable, so tab and focus do not stop on the host around each
		/// combo.
		/// </summary>
		private class MElementHost : ElementHost
		{
			public MElementHost()
			{
				this.SetStyle(ControlStyles.Selectable, false);
			}
		}
		private System.Windows.Controls.ComboBox[] comboTop;
		private System.Windows.Controls.ComboBox[] comboBottom;
		private Elegant.Ui.Label[] labelTop;
		private Elegant.Ui.Label[] labelBottom;
		private Elegant.Ui.Label labelExpr;
		private Elegant.Ui.Panel panelSeparator;

		/// <summary>
		/// One collection is the ItemsSource for all six combos; after PopulateControls, entry 0 is
		/// DummyBand, meaning "no variable".
		/// </summary>
		private ObservableCollection<ProcessingColumnNumeric> ExpressionValues = new ObservableCollection<ProcessingColumnNumeric>();
		private List<NameVarIDLink> TopList = new List<NameVarIDLink>();
		private List<NameVarIDLink> BottomList = new List<NameVarIDLink>();
		private ProcessingColumnBand DummyBand = new ProcessingColumnBand() {Title = string.Empty};
		/// <summary>
		/// Cleared during SetColumn so that loading a column raises no change event.
		/// </summary>
		private bool EnableFireExpressionChanged = true;
		/// <summary>
		/// -1 means no column is attached, so a selection change only updates the slot lists.
		/// </summary>
		private int ExpressionColIndex = -1;

		/// <summary>
		/// The panel is sized from the layout totals first, because the separator and the
		/// expression label copy this.Width.
		/// </summary>
		public ExpressionEditorControl()
		{
			this.SuspendLayout();
			this.Width = TagLayoutParams.TotalWidth;
			this.Height = TagLayoutParams.TotalHeight;

			CreateControls();
			labelExpr = new Elegant.Ui.Label();
			labelExpr.Parent = this;
			labelExpr.Dock = DockStyle.Bottom;
			labelExpr.Width = this.Width;
			this.Controls.Add(labelExpr);

			panelSeparator = new Elegant.Ui.Panel();
			panelSeparator.BorderStyle = Elegant.Ui.PanelBorderStyle.ThreeD;
			panelSeparator.Left = 0;
			panelSeparator.Top = TagLayoutParams.SeparatorTop;
			panelSeparator.Width = this.Width;
			panelSeparator.Height = TagLayoutParams.SeparatorHeight;
			this.Controls.Add(panelSeparator);

			this.ResumeLayout();
			this.Refresh();
		}


		/// <summary>
		/// For each column it builds a hosted top and bottom combo, a '+' label after every column
		/// but the last, and one empty slot in each list, so TopList and BottomList line up with
		/// the combo indices.
		/// </summary>
		private void CreateControls()
		{
			comboTop = new System.Windows.Controls.ComboBox[TagLayoutParams.ElementCount];
			comboBottom = new System.Windows.Controls.ComboBox[TagLayoutParams.ElementCount];
			labelTop = new Elegant.Ui.Label[TagLayoutParams.ElementCount];
			labelBottom = new Elegant.Ui.Label[TagLayoutParams.ElementCount];

			for (int i = 0; i < TagLayoutParams.ElementCount; i++)
			{
				int left = TagLayoutParams.GetLeftPosByVariableNum(i);

				comboTop[i] = new System.Windows.Controls.ComboBox();
				comboTop[i].Tag = TOP_COMBO
					| i;
				comboTop[i].Focusable = false;
				comboTop[i].IsEditable = false;
				comboTop[i].IsTabStop = false;
				comboTop[i].ItemsSource = ExpressionValues;
				comboTop[i].SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ExpressionEditorControl_SelectionChanged);
				MElementHost HI1 = new MElementHost();
				HI1.Left = left;
				HI1.Top = TagLayoutParams.CommonTopTop;
				HI1.Width = TagLayoutParams.CommonComboWidth;
				HI1.Height = TagLayoutParams.CommonComboHeight;
				HI1.Child = comboTop[i];
				this.Controls.Add(HI1);
				if (i != TagLayoutParams.ElementCount - 1)
				{
					labelTop[i] = new Elegant.Ui.Label();
					labelTop[i].Text = "+";
					labelTop[i].AutoSize = true;
					labelTop[i].Location = TagLayoutParams.GetLabelPosByCombo(HI1.Bounds);
					labelTop[i].Width = TagLayoutParams.CommonLabelWidth;
					this.Controls.Add(labelTop[i]);
				}

				comboBottom[i] = new System.Windows.Controls.ComboBox();
				comboBottom[i].Tag = BOTTOM_COMBO
					| i;
				comboBottom[i].Focusable = false;
				comboBottom[i].IsEditable = false;
				comboBottom[i].IsTabStop = false;
				comboBottom[i].ItemsSource = ExpressionValues;
				comboBottom[i].SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ExpressionEditorControl_SelectionChanged);
				HI1 = new MElementHost();
				HI1.Left = left;
				HI1.Top = TagLayoutParams.CommonBottomTop;
				HI1.Width = TagLayoutParams.CommonComboWidth;
				HI1.Height = TagLayoutParams.CommonComboHeight;
				HI1.Child = comboBottom[i];
				this.Controls.Add(HI1);
				if (i != TagLayoutParams.ElementCount - 1)
				{
					labelBottom[i] = new Elegant.Ui.Label();
					labelBottom[i].Text = "+";
					labelBottom[i].AutoSize = true;
					labelBottom[i].Location = TagLayoutParams.GetLabelPosByCombo(HI1.Bounds);
					labelBottom[i].Width = TagLayoutParams.CommonLabelWidth;
					this.Controls.Add(labelBottom[i]);
				}

				TopList.Add(new NameVarIDLink());
				BottomList.Add(new NameVarIDLink());
			}
		}


		/// <summary>
		/// Copies the selected band's variable ID and titles into the slot named by the combo's
		/// Tag; DummyBand or no selection empties the slot. It is ignored while UpdatingControls is
		/// set, so selections made by SetVariable do not feed back into the lists. Otherwise it
		/// rewrites the expression, re-syncs the combos, resets the expression state and raises the
		/// change event.
		/// </summary>
		private void ExpressionEditorControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (UpdatingControls)
				return;

			System.Windows.Controls.ComboBox CB = sender as System.Windows.Controls.ComboBox;
			if (CB != null)
			{
				int tag = (int)CB.Tag;
				bool TopComb = (tag & TOP_COMBO) != 0;
				int Pos = tag & POS_MASK;
				if (Pos < 0 || Pos > TagLayoutParams.ElementCount)
					return;


				ProcessingColumnBand Band = CB.SelectedItem as ProcessingColumnBand;
				string VarID = "";
				string Title = "";
				string CompactTitle = "";
				if (Band != DummyBand && Band != null)
				{
					VarID = Band.Expr.VariableStr;
					Title = Band.Title;
					CompactTitle = Band.CompactTitle;
				}
				if (TopComb)
				{
					TopList[Pos].VarID = VarID;
					TopList[Pos].Title = Title;
					TopList[Pos].CompactTitle = CompactTitle;
				}
				else
				{
					BottomList[Pos].VarID = VarID;
					BottomList[Pos].Title = Title;
					BottomList[Pos].CompactTitle = CompactTitle;
				}
				if (ExpressionColIndex < 0)
					return;
				UpdateExpression();
				UpdateControls();

				ProcessingColumnNumeric pc = ColumnMan.List[ExpressionColIndex] as ProcessingColumnNumeric;
				if (pc == null)
					return;
				pc.Expr.ResetState();

				if (EnableFireExpressionChanged)
					FireExpressionChanged();
			}
		}


		/// <summary>
		/// Stores the manager and index, then stops early for -1 or a column that is not numeric.
		/// Otherwise it loads the choices and parses the stored expression into top and bottom
		/// names. It then trims and validates both lists against the columns and writes the
		/// expression back, which normalises case and drops unknown names. Change events stay off
		/// for the whole load.
		/// </summary>
		public void SetColumn(ColumnManager ColumnMan, int ExpressionColIndex)
		{
			this.ColumnMan = ColumnMan;
			this.ExpressionColIndex = ExpressionColIndex;
			if (ExpressionColIndex == -1)
				return;
			ProcessingColumnNumeric pc = ColumnMan.List[ExpressionColIndex] as ProcessingColumnNumeric;
			if (pc == null)
				return;

			EnableFireExpressionChanged = false;
			PopulateControls();


			TopList.Clear();
			BottomList.Clear();

			List<string> T = new List<string>();
			List<string> B = new List<string>();
			// Each parsed name fills all three fields; ValidateVariables then replaces the titles
			// with those of the matching column.
			StringToArrays(pc.Expr.ExpressionStr, T, B);

			TopList.Clear();
			BottomList.Clear();
			foreach (string s in T)
				TopList.Add(new NameVarIDLink(s, s, s));
			foreach (string s in B)
				BottomList.Add(new NameVarIDLink(s, s, s));

			ValidateVariables(TopList);
			ValidateVariables(BottomList);

			UpdateExpression();
			UpdateControls();

			EnableFireExpressionChanged = true;
		}


		/// <summary>
		/// Pads the list with empty slots or trims it to exactly ElementCount. Each slot then takes
		/// the exact-case ID and titles of the first non-expression column whose VariableStr equals
		/// the slot's VarID ignoring case; a slot with no match is emptied. Example: "a" matching a
		/// column variable "A" becomes "A", and a fourth entry is dropped.
		/// </summary>
		public void ValidateVariables(List<NameVarIDLink> VarList)
		{
			int tmp = TagLayoutParams.ElementCount - VarList.Count;
			if (tmp > 0)
			{
				for (int i = 0; i < tmp; i++)
					VarList.Add(new NameVarIDLink("", "", ""));
			}
			else
				VarList.RemoveRange(TagLayoutParams.ElementCount, -tmp);

			for (int i = 0; i < TagLayoutParams.ElementCount; i++)
			{
				bool Found = false;
				foreach (ProcessingColumnNumeric pc in ColumnMan.List)
				{
					if (pc != null && !pc.ExpressionMode && pc.Expr != null && pc.Expr.VariableStr.ToUpper() == VarList[i].VarID.ToUpper())
					{
						Found = true;
						VarList[i].VarID = pc.Expr.VariableStr;
						VarList[i].Title = pc.Title;
						VarList[i].CompactTitle = pc.CompactTitle;
						break;
					}
				}
				if (!Found)
				{
					VarList[i].VarID = "";
					VarList[i].Title = "";
					VarList[i].CompactTitle = "";
				}
			}
		}


		/// <summary>
		/// Set while code changes combo selections, so the SelectionChanged handler ignores those
		/// changes.
		/// </summary>
		bool UpdatingControls = false;


		/// <summary>
		/// Selects the entry whose VariableStr equals VarID exactly (case-sensitive), scanning from
		/// 1 to skip DummyBand; an empty or unmatched ID selects entry 0. Does nothing while no
		/// choices are loaded.
		/// </summary>
		private void SetVariable(System.Windows.Controls.ComboBox combo, string VarID)
		{
			if (ExpressionValues.Count == 0)
				return;
			if (string.IsNullOrEmpty(VarID))
			{
				combo.SelectedIndex = 0;
				return;
			}
			for (int i = 1; i < combo.Items.Count; i++)
			{
				ProcessingColumnBand Band = combo.Items[i] as ProcessingColumnBand;
				if (Band.Expr.VariableStr == VarID)
				{
					combo.SelectedIndex = i;
					return;
				}
			}
			combo.SelectedIndex = 0;
		}


		/// <summary>
		/// Pushes the slot lists into the combos while UpdatingControls is set, and disables all
		/// combos when there are no choices.
		/// </summary>
		private void UpdateControls()
		{
			UpdatingControls = true;
			ProcessingColumnNumeric pc = ColumnMan.List[ExpressionColIndex] as ProcessingColumnNumeric;
			if (pc == null)
				return;

			if (pc.Expr != null)
			{
				for (int i = 0; i < TagLayoutParams.ElementCount; i++)
				{
					SetVariable(comboTop[i], TopList[i].VarID);
					SetVariable(comboBottom[i], BottomList[i].VarID);
				}
				labelExpr.Text = TagLayoutParams.ShowFormula ? pc.Expr.ExpressionStr : "";
			}
			else
			{
				for (int i = 0; i < TagLayoutParams.ElementCount; i++)
				{
					comboTop[i].SelectedItem = "";
					comboBottom[i].SelectedItem = "";
				}
				labelExpr.Text = "";
			}
			for (int i = 0; i < TagLayoutParams.ElementCount; i++)
			{
				comboTop[i].IsEnabled = ExpressionValues.Count > 0;
				comboBottom[i].IsEnabled = ExpressionValues.Count > 0;
			}
			UpdatingControls = false;
		}


		/// <summary>
		/// Stores the variable form, e.g. "(A + B) / (C)", as the column's expression and in the
		/// expression band link. The compact-title form, with a line break in place of the slash,
		/// becomes the column's Title and Description.
		/// </summary>
		private void UpdateExpression()
		{
			ProcessingColumnNumeric pc = ColumnMan.List[ExpressionColIndex] as ProcessingColumnNumeric;
			if (pc == null)
				return;

			string Expr = ArraysToString(TopList, BottomList, StringMode.AsVariable, false);
			pc.Expr.ExpressionStr = Expr;
			if (ColumnMan.ExpressionBandLink != null)
				ColumnMan.ExpressionBandLink.FullExpressionStr = Expr;
			pc.Title = ArraysToString(TopList, BottomList, StringMode.AsCompactTitle, true);
			pc.Description = pc.Title;
		}


		/// <summary>
		/// Rebuilds the choices as DummyBand followed by each non-expression column in list order,
		/// which keeps entry 0 as the "none" entry that SetVariable relies on.
		/// </summary>
		private void PopulateControls()
		{
			UpdatingControls = true;
			ProcessingColumnNumeric pc = ColumnMan.List[ExpressionColIndex] as ProcessingColumnNumeric;
			if (pc == null)
				return;


			ExpressionValues.Clear();
			ExpressionValues.Add(DummyBand);
			if (ColumnMan != null)
			{
				foreach (ProcessingColumnNumeric ProcBand in ColumnMan.List)
				{
					if (ProcBand != null && !ProcBand.ExpressionMode)
						ExpressionValues.Add(ProcBand);
				}
			}
			UpdatingControls = false;
		}


		public event EventHandler EventExpressionChanged = null;
		private void FireExpressionChanged()
		{
			if (EventExpressionChanged != null)
				EventExpressionChanged(this, new EventArgs());
		}


		/// <summary>
		/// Joins the field picked by Mode with " + ", skipping empty values; Multiple turns true
		/// once a second value is appended. Example: IDs "A", "" and "B" give "A + B" with Multiple
		/// true.
		/// </summary>
		public static string ValuesToString(List<NameVarIDLink> Values, StringMode Mode, bool AsTitle, ref bool Multiple)
		{
			Multiple = false;
			System.Text.StringBuilder S = new System.Text.StringBuilder();
			bool FirstVal = false;
			for (int i = 0; i < Values.Count; i++)
			{
				string cur = "";
				switch (Mode)
				{
					case StringMode.AsVariable:
						{
							cur = Values[i].VarID;
							break;
						}
					case StringMode.AsTitle:
						{
							cur = Values[i].Title;
							break;
						}
					case StringMode.AsCompactTitle:
						{
							cur = Values[i].CompactTitle;
							break;
						}
				}

				if (!String.IsNullOrEmpty(cur))
				{
					if (!FirstVal)
						FirstVal = true;
					else
					{
						S.Append(" + ");
						Multiple = true;
					}
					S.Append(cur);
				}
			}
			return S.ToString();
		}


		/// <summary>
		/// Variable form gives "0" when both sides are empty, "A + B" for a top side alone, "1 /
		/// (C)" for a bottom side alone and "(A + B) / (C)" for both. Title form uses a newline in
		/// place of " / " and brackets only the sides that hold several terms: "(A + B)\nC", or
		/// "1\nC" for a bottom side alone.
		/// </summary>
		public static string ArraysToString(List<NameVarIDLink> TopValues, List<NameVarIDLink> BottomValues, StringMode Mode, bool AsTitle)
		{
			string T = "";
			bool TM = false;
			if (TopValues.Count > 0)
				T = ValuesToString(TopValues, Mode, AsTitle, ref TM);

			string B = "";
			bool BM = false;
			if (BottomValues.Count > 0)
				B = ValuesToString(BottomValues, Mode, AsTitle, ref BM);

			System.Text.StringBuilder S = new System.Text.StringBuilder();
			bool ExpandT = !string.IsNullOrEmpty(T);
			bool ExpandB = !string.IsNullOrEmpty(B);

			if (!ExpandT && !ExpandB)
				return "0";
			else if (ExpandT && !ExpandB)
				S.Append(T);
			if (!ExpandT)
			{
				if (ExpandB)
				{
					if (AsTitle)
					{
						if (!BM)
						{
							S.Append("1\n");
							S.Append(B);
						}
						else
						{
							S.Append("1\n(");
							S.Append(B);
							S.Append(")");
						}
					}
					else
					{
						S.Append("1 / (");
						S.Append(B);
						S.Append(")");
					}
				}
			}
			if (ExpandT)
			{
				if (ExpandB)
				{
					if (AsTitle)
					{
						if (TM)
						{
							S.Append("(");
							S.Append(T);
							S.Append(")");
						}
						else
							S.Append(T);
						S.Append("\n");
						if (BM)
						{
							S.Append("(");
							S.Append(B);
							S.Append(")");
						}
						else
							S.Append(B);
					}
					else
					{
						S.Append("(");
						S.Append(T);
						S.Append(") / (");
						S.Append(B);
						S.Append(")");
					}
				}
			}

			return S.ToString();
		}


		/// <summary>
		/// Splits the expression into runs of characters accepted by Expression.IsNumberChar or
		/// IsLetterChar; any other character ends a run. Runs go to the top list until a '/' flips
		/// the side, and each further '/' flips it again. Returns true only when both sides get at
		/// least one run. Example: "(A + B) / (C)" gives top A, B and bottom C.
		/// </summary>
		public static bool StringToArrays(string Expr, List<string> TopValues, List<string> BottomValues)
		{
			if (TopValues == null)
				TopValues = new List<string>();
			if (BottomValues == null)
				BottomValues = new List<string>();

			TopValues.Clear();
			BottomValues.Clear();

			if (string.IsNullOrEmpty(Expr))
				return false;

			bool ToTop = true;
			string cur = "";
			bool InVar = false;
			char c;
			int i = 0;
			while (true)
			{
				if (i < Expr.Length)
					c = Expr[i++];
				else
					c = ' ';

				if	(!InVar)
				{
					if (Expression.IsNumberChar(c, true) || Expression.IsLetterChar(c))
					{
						InVar = true;
						cur = "";
					}
				}
				if	(InVar)
				{
					if	(!Expression.IsNumberChar(c, true) && !Expression.IsLetterChar(c))
					{
						if	(ToTop)
							TopValues.Add(cur);
						else
							BottomValues.Add(cur);
						InVar = false;
						cur = "";
					}
					else
					{
						cur = cur + c.ToString();
						continue;
					}
				}

				// The slash is checked after a run is closed, so "A/B" still puts A on top and B
				// on the bottom.
				if	(c == '/')
					ToTop = !ToTop;
				if	(i >= Expr.Length)
					break;
			}

			if	(BottomValues.Count == 0 || TopValues.Count == 0)
				return false;
			return true;
		}


		protected override void Dispose(bool disposing)
		{
            if (disposing && components != null)
                components.Dispose();

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ExpressionEditorControl
			// 
			this.Name = "ExpressionEditorControl";
			this.ResumeLayout(false);

		}

		#endregion

		private ColumnManager ColumnMan;
		private System.ComponentModel.IContainer components;
	}



	/// <summary>
	/// ProcessTabAsKey starts false, so Tab leaves the editor; set it true to make the editor's
	/// TextBox treat Tab as input.
	/// </summary>
	public class NumericUpDownExt : Elegant.Ui.NumericUpDown
	{
		public NumericUpDownExt()
			: base()
		{
			this.ProcessTabAsKey = false;
			this.KeyPress += new KeyPressEventHandler(NumericUpDownExt_KeyPress);
		}

		public void ResizeControls()
		{
		}

		/// <summary>
		/// Both '.' and ',' become the first character of the current culture's decimal
		/// separator, so either key types a valid decimal point.
		/// </summary>
		private void NumericUpDownExt_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '.' || e.KeyChar == ',')
				e.KeyChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
		}


		public bool ProcessTabAsKey { get; set; }


		/// <summary>
		/// Hooks the TextBox the base creates, so the Tab rule applies to the actual text field.
		/// </summary>
		protected override TextBox CreateEditor()
		{
			TextBox Result = base.CreateEditor();
			Result.PreviewKeyDown += tb_PreviewKeyDown;
			return Result;
		}

		private void tb_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Tab)
				e.IsInputKey = ProcessTabAsKey;
		}

		/// <summary>
		/// Flips Hexadecimal and back, so the setting ends as it began and only the side effects of
		/// the two property sets remain.
		/// </summary>
		public void UpdateText()
		{
			base.Hexadecimal = !base.Hexadecimal;
			base.Hexadecimal = !base.Hexadecimal;
		}
	}




	/// <summary>
	/// The custom title bar is turned on once the ribbon has a non-zero size and off when its width
	/// or height drops to zero; nothing changes in the designer.
	/// </summary>
	internal sealed class RibbonExt : Elegant.Ui.Ribbon
	{
		public RibbonExt()
		{
			this.SizeChanged += new EventHandler(RibbonExt_SizeChanged);
		}

		private void RibbonExt_SizeChanged(object sender, EventArgs e)
		{
			if (base.DesignMode)
				return;
			if (!base.CustomTitleBarEnabled && base.Width > 0 && base.Height > 0)
				base.CustomTitleBarEnabled = true;
			else
			{
				if (base.CustomTitleBarEnabled)
					if (base.Width == 0 || base.Height == 0)
						base.CustomTitleBarEnabled = false;
			}
		}
	}

	/// <summary>
	/// Public fields with no checks; each stays null or 0 unless whoever raises the event sets it.
	/// </summary>
	internal sealed class DataFlashedToDiskEventArgs : EventArgs
	{
		public Ralvidor.ObsaNor.GARLARADocument DataReciever;
		public Ralvidor.ObsaNor.Session SourceSession;
		public long LastWritedTick;
	}
}
