/*
 * Shows a dialog for picking a band set and editing publish parameters of one parameter type,
 * working on a clone of the stored item until the user accepts. The constructor binds the gallery
 * to a binding list and adds a base-parameters control to the layout, after which Setup must run
 * before the form is shown, since it chooses the active item, fills the gallery and tunes the
 * view. On Load the saved window bounds are applied and the height is set by parameter type.
 * Closing with OK writes the clone back to the configuration together with the gallery's band
 * choice, and then the window bounds are stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Dialogs
{
	internal partial class PublishParamdDlgEx : Form
	{
		public PublishParamdDlgEx()
		{
			InitializeComponent();
			// Binding here lets every later Populate or Add on the list show up in the gallery.
			galleryBands.DataSource = BandsGallerySource;
			galleryBands.ItemTooltipTextPropertyName = "UserValue";
			// This needs tableLayoutPanel, so it must follow InitializeComponent; the control goes
			// into row 3, the only percent-sized row, spanning both columns.
			CreateBaseParamControl();
		}

		private void CreateBaseParamControl()
		{
			BaseParamControl = new PublishBaseParamsControl();
			BaseParamControl.Size = new Size(300, 200);
			BaseParamControl.Dock = DockStyle.Fill;
			BaseParamControl.Margin = new Padding(0, 7, 14, 0);
			tableLayoutPanel.SetColumnSpan(BaseParamControl, 2);
			tableLayoutPanel.Controls.Add(BaseParamControl, 0, 3);
		}

		private void PublishParamdDlg_Load(object sender, EventArgs e)
		{
			// Bounds are restored with a 410x310 default, then the height is replaced: 400 scaled
			// pixels for EYE and 300 for any other type.
			Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, Ralvidor.Parameters.WindowsBoundsType.PublishDlg, new Rectangle(0, 0, 410, 310), SizingAndSpacing.systemScaleFactor);
			if (SetType==PublishParametersType.EYE)
			{
				Height = SizingAndSpacing.ScaledPixels(400);
			}
			else
			{
				Height = SizingAndSpacing.ScaledPixels(300);
			}
		}
		
		/// <summary>
		/// ActiveParams must be set before PopulateAndSelectBands and TuneView, because both read
		/// it; cloning keeps the stored item unchanged if the dialog is cancelled.
		/// </summary>
		public bool Setup(PublishParametersType SetType, PublishTarget Target)
		{
			this.SetType = SetType;
			this.Target = Target;
			ActiveParamSetIndex = Config.Data.PublishPar.GetParametersItemIndex(SetType, true);
			PublishParametersItem item = Config.Data.PublishPar.GetParametersItemByIndex(ActiveParamSetIndex);
			ActiveParams = item.Clone() as PublishParametersItem;
			BaseParamControl.Setup(ActiveParams, Target);
			PopulateAndSelectBands();
			TuneView();
			UpdateButtons();
			// Clears any result left over from an earlier showing; the method returns true in
			// every case.
			DialogResult = DialogResult.None;
			return true;
		}

		public void TuneView()
		{
			try
			{
				SuspendLayout();
				tableLayoutPanel.SuspendLayout();
				
#pragma warning disable CS0618 // Type or member is obsolete
				// Band controls follow BandsVisible, but the edit button ends up hidden whatever
				// that value is, because the later assignment wins.
				separatorPublishParameters.Visible = false;
				separatorBands.Visible = ActiveParams.BandsVisible;
				galleryBands.Visible = ActiveParams.BandsVisible;
				buttonEditBands.Visible = ActiveParams.BandsVisible;
				tableLayoutPanel.SetColumnSpan(galleryBands, 2);
				buttonEditBands.Visible = false;
#pragma warning restore CS0618 // Type or member is obsolete
				// Ensures DPI scaling happens only once, even when TuneView runs again on the same
				// form.
				if (!PageScaled)
				{
					SizingAndSpacing.ScaleFormDpi(this);
					PageScaled = true;
				}		

				Localize();
				tableLayoutPanelButtons.BackColor = Color.Transparent;
				BackColor = Skin.GetPanelBackColor();
				
				ResizeControls();
			}
			finally
			{
				tableLayoutPanel.ResumeLayout();
				ResumeLayout();
			}
		}

		private void ResizeControls()
		{
			BaseParamControl.ResizeControls();
		}

		private void Localize()
		{
			Text = Strings.PublishDlg_Caption;
			if (Program.TestModeEnabled)
			{
				Text += "   [" + ActiveParams.SetType.ToString() + "]";
			}
			separatorBands.Text = Strings.PublishDlg_separatorBands;
			buttonOK.Text = Ralvidor.CommonData.CommonStrings.Common_OK;
			buttonCancel.Text = Ralvidor.CommonData.CommonStrings.Common_Cancel;
			BaseParamControl.Localize();
		}

		private void UpdateButtons()
		{
			// Guards against re-entry; the finally block resets the flag even on the early return
			// for null ActiveParams.
			if (UpdatingButtons)
			{
				return;
			}

			try
			{
				UpdatingButtons = true;
				
				if (ActiveParams == null)
				{
					return;
				}

				BaseParamControl.UpdateButtons();
			}
			finally
			{
				UpdatingButtons = false;
			}
		}

		public string GetBandsetCompactFileName()
		{
			// Returns null when nothing is selected, when the selection is not a band-set entry,
			// or when that entry holds no set.
			if (galleryBands.SelectedItem is GalleryValue<BandSet> galleryValue)
			{
				BandSet set = galleryValue.Value;

				if (set != null)
				{
					return set.Parameters.CompactFileName;
				}
			}

			return null;
		}

		/// <summary>
		/// Вывод в список всех полос доступных для транслирования и определение текущего значения
		/// </summary>
		private void PopulateAndSelectBands()
		{
			// The placeholder image is cloned only on the first call and kept for later ones.
			if (galleryBands.SelectedIsNullImage == null)
			{
				galleryBands.SelectedIsNullImage = (Image)Resources.Band_Unknown.Clone();
			}
			galleryBands.SelectedIsNullText = Strings.Ribbon_galleryBands_NotSelected;			
			// The service set comes first, followed by every non-service set that has the Advanced
			// flag.
			BandsGallerySource.Populate(() =>
			{
				// создаем быстрый доступ к сервисной полосе
				BandSet service = Program.BandSetList.GetServiceItem("bfb", false);
				if (service != null)
				{
					BandsGallerySource.Add(new GalleryValue<BandSet>(service,
						service.Parameters.Name,
						service.GetThumbnail(LibraryItemThumbnailSizeMode.Exact)));
				}
				foreach (BandSet item in Program.BandSetList)
				{
					if (!item.IsService && (item.SetType & BandSetType.Advanced) > 0)
					{
						BandsGallerySource.Add(new GalleryValue<BandSet>(item, item.Parameters.Name, item.GetThumbnail(LibraryItemThumbnailSizeMode.Exact)));
					}
				}
			}, true);
			string CurrentBandsCompactFileName = ActiveParams.BandsCompactFilename;
			GalleryValue<BandSet> SelectedBandSetItem = null;
			// Looks up the entry whose compact file name matches the stored one.
			SelectedBandSetItem = BandsGallerySource.FirstOrDefaultOrFirst(x => x.Value.Parameters.CompactFileName == CurrentBandsCompactFileName);
			galleryBands.SelectedItem = SelectedBandSetItem;
			// With a single entry, for example only the service set, the user has nothing to
			// choose from, so the gallery is disabled.
			galleryBands.Enabled = BandsGallerySource.Count > 1;

		}
		
		private void buttonEditBands_Click(object sender, EventArgs e)
		{
			// The options page opens only when an active document form exists.
			DocumentForm form = Program.FormManager.ActiveDocumentForm;
			if (form != null)
			{
				form.ShowApplicationOptions(typeof(BandRangesOptionsPage), ApplicationOptionsFlags.Single);
			}
		}
		
		private void PoblishParamdDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A failed save cancels the close, leaving the dialog open and the bounds unsaved.
			if (DialogResult == DialogResult.OK && !SaveParameters())
			{
				e.Cancel = true;
				return;
			}

			Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, Ralvidor.Parameters.WindowsBoundsType.PublishDlg, false);
			
		}

		private bool SaveParameters()
		{
			// Writes the clone back to the configuration, then sets its bands file name from the
			// gallery, which can be null.
			Config.Data.PublishPar.UpdateParametersItem(ActiveParams);
			ActiveParams.BandsCompactFilename = GetBandsetCompactFileName();
			return true;
		}
		
		private PublishBaseParamsControl BaseParamControl;
		private PublishParametersItem ActiveParams;
		private PublishParametersType SetType;
		private PublishTarget Target;
		/// <summary>
		/// Holds -1 until Setup looks up the real index.
		/// </summary>
		private int ActiveParamSetIndex = -1;
		private bool PageScaled = false;
		private bool UpdatingButtons = false;
		
		// список полос
		private BindingList<GalleryValue<BandSet>> BandsGallerySource = new BindingList<GalleryValue<BandSet>>()
		{
			AllowEdit = true,
			AllowNew = true,
			AllowRemove = true,
		};
	}
}
