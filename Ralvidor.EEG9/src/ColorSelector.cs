/*
 * A popup color picker: the constructor builds an eight-column gallery of the standard color
 * matrix and then sizes the gallery, the inner panel and the control itself from the item height
 * and the button heights. Setup must run after construction and before the picker is shown,
 * because it sets the aux button text, re-applies localized captions and preselects the matching
 * color. All three ways of picking (a user click in the gallery, the aux button, or the system
 * color dialog) go through Select. Select stores SelectedColor, hides the popup and invokes OnOk.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Elegant.Ui;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
namespace Ralvidor.EEG9 {

	public class ColorSelector : UserControl
	{
		private Popup				popup;
		private Form				OwnerForm;
		private GalleryExt			galleryColor;
		private string AuxButtonText;
		/// <summary>
		/// Extra height added below the computed gallery rows so the last row is not clipped.
		/// </summary>
		private const int gap				= 4;
		/// <summary>
		/// Used as right_gap-5, giving 15 pixels of padding around the control and of margin around
		/// panelMain.
		/// </summary>
		private const int right_gap		= 20;
		//--- Public area ---
		public System.Action EditFinishedCallBack;
		/// <summary>
		/// Gallery data source; each entry wraps a ColorItem tagged with its category name, which
		/// the gallery groups by through ItemCategoryNamePropertyName.
		/// </summary>
		BindingList<GalleryValue<ColorItem>> ColorSource = new BindingList<GalleryValue<ColorItem>> { AllowEdit = true, AllowNew = true, AllowRemove = true };
		//--- Designer area ---
		private System.ComponentModel.IContainer components;
		private Elegant.Ui.Panel panelMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private Elegant.Ui.Button buttonAuxColor;
		private Elegant.Ui.Separator separator1;
		private Elegant.Ui.Button buttonMoreColor;
		public ColorSelector(Popup popup,Form owner,bool AuxVisible)
		{
			InitializeComponent();
            this.popup = popup;
            this.OwnerForm = owner;
            this.tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.None ;
            this.SuspendLayout();
			try
			{
				this.galleryColor = new GalleryExt();
				this.galleryColor.AutoScrollMinSize = new System.Drawing.Size(0, 0);
				this.galleryColor.Dock = System.Windows.Forms.DockStyle.None;
				this.galleryColor.ExpandButtonVisible = false;
				this.galleryColor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                this.galleryColor.ItemDrawMode = GalleryItemDrawMode.ContentAndText;
                this.galleryColor.ItemHeight = SizingAndSpacing.ScaledPixels(20);
                this.galleryColor.ItemWidth = SizingAndSpacing.ScaledPixels(20);
                this.galleryColor.Location = new System.Drawing.Point(0, 0);
                this.galleryColor.MinimumItemsInRowCount = 1;
                this.galleryColor.MinimumSize = new System.Drawing.Size(25, 0);
                this.galleryColor.Name = "galleryColor";
                this.galleryColor.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
                this.galleryColor.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
                this.galleryColor.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
                this.galleryColor.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
                this.galleryColor.Popup.PlacementMode = PopupPlacementMode.FollowingControl;
                this.galleryColor.Popup.RedirectKeyboardInputToChild = false;
                this.galleryColor.Popup.Size = new System.Drawing.Size(100, 100);
                this.galleryColor.Size = new System.Drawing.Size(203, 308);
                this.galleryColor.TabIndex = 0;
                this.galleryColor.TabStop = false;
                // Min and max per row are both 8, so each row always holds eight swatches.
                this.galleryColor.PopupMaximumItemsInRowCount = 8 ;	
                this.galleryColor.PopupMinimumItemsInRowCount = 8 ;	
                this.galleryColor.MaximumItemsInRowCount = 8;	
                this.galleryColor.MinimumItemsInRowCount = 8;
                this.galleryColor.Left=0;
                this.galleryColor.Top=0;
                this.galleryColor.UseVisualThemeForBackground = true;
                // Width follows from the fixed row length: with ItemWidth 20 this gives 8*20+2 =
                // 162.
                this.galleryColor.Width = galleryColor.MinimumItemsInRowCount *galleryColor.ItemWidth +2;
                this.galleryColor.Popup.Width = galleryColor.MinimumItemsInRowCount *galleryColor.ItemWidth  + 100;
                this.galleryColor.Popup.Height = galleryColor.Height  + 50;
				galleryColor.DataSource = this.ColorSource;
				// Tooltips show each entry's UserValue.
				this.galleryColor.ItemTooltipTextPropertyName = "UserValue";
				this.galleryColor.DrawItem += GalleryColor_DrawItem;
				this.galleryColor.SelectedItemChanged += GalleryColor_SelectedItemChanged;
				List<CategoryDescription> Categories = new List<CategoryDescription> {
						new CategoryDescription() { Name = "StandardColors", Caption = Strings.ColorDlg_Cat_StandardColors },
						new CategoryDescription() { Name = "RecentColors", Caption = Strings.ColorDlg_Cat_RecentColors },
				};
				galleryColor.FillCategory(Categories);
				galleryColor.ItemCategoryFilterDropDownVisible = false;
				galleryColor.ItemCategoryNamePropertyName ="Category";
				bool CustomsEnabled=false;
				int h=0;
				// Height allowance for one category header.
				int catH=26;
				// The lambda both fills ColorSource and totals the pixel height h that the gallery
				// needs.
				ColorSource.Populate(() => {
					{
						System.Drawing.Color[] colors=GraphicUtility.GetStandardColorMatrix();
						for(int i=0;i<colors.Length; i++)
						{
							ColorItem i_color=new ColorItem(colors[i],null,"StandardColors");
							GalleryValue<ColorItem> value= new GalleryValue<ColorItem>(i_color,"10-20",null,"StandardColors");
							ColorSource.Add(value);
						}
						h+=8*galleryColor.ItemHeight;
						h+=catH;
						if(CustomsEnabled)
						{
							System.Drawing.Color[] RecentColors= new System.Drawing.Color[3];
							for(int i=0;i<RecentColors.Length; i++)
							{
								ColorItem i_color=new ColorItem(colors[i],null,"RecentColors");
								GalleryValue<ColorItem> value= new GalleryValue<ColorItem>(i_color,"10-30",null,"RecentColors");
								ColorSource.Add(value);
							}
							h+=galleryColor.ItemHeight;
							h+=catH;
						}
					}
				}, true);
				buttonAuxColor.Visible =AuxVisible ;
				this.galleryColor.Height = h + gap;
				this.tableLayoutPanel1.Dock	= System.Windows.Forms.DockStyle.Fill;
				this.tableLayoutPanel1.BackColor=System.Drawing.Color.Transparent;
				this.tableLayoutPanel1.AutoSize
						= false;
				this.tableLayoutPanel1.Controls.Add(this.galleryColor, 0, 0);
				this.tableLayoutPanel1.SetColumnSpan(this.galleryColor, 2);
				this.Padding = new Padding(right_gap-5);
				this.panelMain.Padding = new Padding(0);
				this.panelMain.Margin = new Padding(right_gap-5);
				this.panelMain.BackColor =System.Drawing.Color.Transparent;
				// Panel width is the gallery width plus the panel padding and the gallery margins,
				// so that the gallery fits without scrolling.
				this.panelMain.Width =
					galleryColor.Width +
					panelMain.Padding.Left +
					panelMain.Padding.Right +
					galleryColor.Margin.Left +
					galleryColor.Margin.Right;
				this.panelMain.Height =
					galleryColor.Height +
					(buttonAuxColor.Visible?buttonAuxColor.Height:0) +
					buttonMoreColor.Height +
					panelMain.Padding.Top +
					panelMain.Padding.Bottom +
					galleryColor.Margin.Top +
					galleryColor.Margin.Bottom;
				this.panelMain.Height +=4;
				// The outer control is 2 pixels larger than the panel in each direction, leaving
				// room for its FixedSingle border.
				this.Width =
					panelMain.Width +
					2;
				this.Height =
					panelMain.Height+2 ;

				// Marks the gallery, buttons and panel as non-selectable controls, leaving only
				// the separator selectable.
				this.buttonMoreColor.SetStyle(ControlStyles.Selectable, false);
				this.buttonAuxColor.SetStyle(ControlStyles.Selectable, false);
				this.galleryColor.SetStyle(ControlStyles.Selectable, false);
				this.panelMain.SetStyle(ControlStyles.Selectable, false);
				this.separator1.SetStyle(ControlStyles.Selectable, true);
				//--- Finalize ---
				this.galleryColor.BringToFront();
			}
			finally
			{
				this.ResumeLayout();
			}
		}
		public System.Action OnOk{ get; set;}
		public System.Drawing.Color SelectedColor{ get; private set;}
		/// <summary>
		/// SelectedColor is stored before the popup is hidden and OnOk runs, so the callback can
		/// read the chosen color.
		/// </summary>
		void Select(Color color)
		{
			SelectedColor=color;
			this.popup.Hide();
			if(OnOk!=null)
				OnOk();
		}
		/// <summary>
		/// Preselects the first entry whose Color equals selectedColor; when none matches,
		/// FirstOrDefault yields null and no swatch is selected.
		/// </summary>
		public void Setup(Color selectedColor,string AuxButtonText)
		{
		    this.AuxButtonText=AuxButtonText;
			TuneView();
			this.galleryColor.SelectedItem = ColorSource.FirstOrDefault(x => x.Value.Color == selectedColor);
			this.Focus();
		}
		/// <summary>
		/// Paints each swatch by filling its content bounds grown by one pixel on every side, so an
		/// 18x18 area becomes 20x20. Items that are not GalleryValue or do not carry a ColorItem
		/// are left unpainted.
		/// </summary>
		void GalleryColor_DrawItem(object sender, GalleryDrawItemEventArgs e)
		{
			var galleryvalue = e.Item as GalleryValue;
			if(galleryvalue != null)
			{
				string UserValue=galleryvalue.UserValue;
				var colorItem = galleryvalue.GetValue() as ColorItem;
				if(colorItem != null)
				{
					using(var brush = new SolidBrush(colorItem.Color))
					{
						System.Drawing.Rectangle rect= e.ContentBounds;
						rect.Inflate(1,1);
						e.Graphics.FillRectangle(brush,rect);
					}
				}
			}
		}				
		//-------------------------------------------------
		// localize
		//
		// tune view for the current language
		//-------------------------------------------------
		public void TuneView()
		{
            // Layout stays suspended while captions change and is resumed with an immediate
            // relayout; the finally block resumes it even if localization throws.
            try
			{
                this.SuspendLayout();
				this.Localize();
				this.ResizeControls();
			}
			finally
			{
				this.ResumeLayout(true);
			}
		}
		//--- Localize ---
		void Localize()
        {
            this.buttonAuxColor.Text = this.AuxButtonText;
            this.buttonMoreColor.Text = Strings.ColorDlg_MoreColors;
            // Category captions are re-read from Strings by matching the category names used in
            // the constructor; UpdateItemCategories makes the gallery show the new captions.
            foreach(GalleryItemCategory cat in galleryColor.ItemCategories)
			{
				if(cat.Name=="StandardColors")
					cat.Caption = Strings.ColorDlg_Cat_StandardColors;
				else if(cat.Name=="RecentColors")
					cat.Caption = Strings.ColorDlg_Cat_RecentColors;
			}
			galleryColor.UpdateItemCategories();
        }
		//-------------------------------------------------
		// resize controls
		//
		// fit controls to a full data area
		//-------------------------------------------------
		void ResizeControls()
		{
		}
		/// <summary>
		/// Hides the popup without choosing a color; a null popup is ignored.
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			if(popup != null) popup.Hide();
		}
		
		//-------------------------------------------------
		// firem the "apply changes" event
		//-------------------------------------------------
		void FireApplyChanges()
		{
			// Calls EditFinishedCallBack only when a handler has been assigned.
			if(EditFinishedCallBack!=null)
				EditFinishedCallBack();
		}
		
		void buttonOtherColors_Click(object sender, EventArgs e)
		{
			ShowColorDialogEx();
		}
		
		void buttonAuxColor_Click(object sender, EventArgs e)
		{
			// The aux button always picks Color.Transparent, whatever its caption says.
			Select(Color.Transparent);
		}
		
		void GalleryColor_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			// Only clicks by the user commit a color, so the programmatic selection in Setup
			// neither closes the popup nor fires OnOk.
			if(e.CausedByUser)
			{
				var galleryvalue = galleryColor.SelectedItem as GalleryValue<ColorItem>;
				if(galleryvalue!= null)
				{
					var colorItem = galleryvalue.Value;
					if(colorItem != null)
					{
						Select(colorItem.Color);
					}
				}
			}
		}
				
		bool ShowColorDialogEx()
		{
			// The dialog starts from the current SelectedColor. An Empty result leaves the
			// selection and the popup untouched and returns false.
			Color color=Ralvidor.EEG9.Controls.ColorDropDownGallery.ShowSystemColorDialog(SelectedColor);
			if(color!=Color.Empty)
			{
				Select(color);
				return true;
			}
			return false;
		}
		
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit Dispose and only when it
			// exists; base disposal always follows.
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds the designer layout. Row 0 of tableLayoutPanel1 takes 100% of the height and
		/// stays empty here so the constructor can place the gallery there. Rows 1 to 3 hold the
		/// hidden separator, the aux button and the "more colors" button, each spanning both
		/// columns.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelMain = new Elegant.Ui.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonMoreColor = new Elegant.Ui.Button();
			this.separator1 = new Elegant.Ui.Separator();
			this.buttonAuxColor = new Elegant.Ui.Button();
			this.panelMain.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// panelMain
			this.panelMain.BackColor = System.Drawing.Color.Blue;
			this.panelMain.Controls.Add(this.tableLayoutPanel1);
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(572, 569);
			this.panelMain.TabIndex = 93;
			this.panelMain.Text = "panel1";
			this.panelMain.UseVisualThemeForBackground = false;
			// tableLayoutPanel1
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(128, 255, 128);
			this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.buttonMoreColor, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.separator1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.buttonAuxColor, 0, 2);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(16, 4);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(431, 368);
			this.tableLayoutPanel1.TabIndex = 0;
			// buttonMoreColor
			this.buttonMoreColor.BackColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.tableLayoutPanel1.SetColumnSpan(this.buttonMoreColor, 2);
			this.buttonMoreColor.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonMoreColor.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.buttonMoreColor.Id = "d7be324e-4f5c-4242-84cf-bf031f5c1538";
			this.buttonMoreColor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonMoreColor.ImageToTextSpace = 32;
			this.buttonMoreColor.Location = new System.Drawing.Point(2, 338);
			this.buttonMoreColor.Margin = new System.Windows.Forms.Padding(1);
			this.buttonMoreColor.Name = "buttonOthersColor";
			this.buttonMoreColor.Padding = new System.Windows.Forms.Padding(35, 4, 4, 4);
			this.buttonMoreColor.Size = new System.Drawing.Size(427, 28);
			this.buttonMoreColor.TabIndex = 3;
			this.buttonMoreColor.Text = "Other colors...";
			this.buttonMoreColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonMoreColor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonMoreColor.Click += new System.EventHandler(this.buttonOtherColors_Click);
			// separator1
			this.separator1.AutoSize = false;
			this.tableLayoutPanel1.SetColumnSpan(this.separator1, 2);
			this.separator1.Dock = System.Windows.Forms.DockStyle.Top;
			this.separator1.Id = "f0f2bac4-2408-4486-b3ac-a92e4224eff9";
			this.separator1.Location = new System.Drawing.Point(1, 299);
			this.separator1.Name = "separator1";
			this.separator1.Size = new System.Drawing.Size(429, 5);
			this.separator1.TabIndex = 2;
			this.separator1.Text = " ";
			this.separator1.Visible = false;
			// buttonAuxColor
			this.buttonAuxColor.BackColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.tableLayoutPanel1.SetColumnSpan(this.buttonAuxColor, 2);
			this.buttonAuxColor.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonAuxColor.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.buttonAuxColor.Id = "936650fd-5c29-4226-8fc0-99a3edeb3127";
			this.buttonAuxColor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAuxColor.ImageToTextSpace = 32;
			this.buttonAuxColor.Location = new System.Drawing.Point(2, 307);
			this.buttonAuxColor.Margin = new System.Windows.Forms.Padding(1);
			this.buttonAuxColor.Name = "buttonAuxColor";
			this.buttonAuxColor.Padding = new System.Windows.Forms.Padding(35, 4, 4, 4);
			this.buttonAuxColor.Size = new System.Drawing.Size(427, 28);
			this.buttonAuxColor.TabIndex = 0;
			this.buttonAuxColor.Text = "Aux color...";
			this.buttonAuxColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAuxColor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonAuxColor.Click += new System.EventHandler(this.buttonAuxColor_Click);
			// ColorSelector
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ColorSelector";
			this.Size = new System.Drawing.Size(741, 666);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
