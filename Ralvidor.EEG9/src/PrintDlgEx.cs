/*
 * Shows a print dialog where the user picks an installed printer, edits its driver settings and
 * page options, and chooses intervals and occurrences from a tree; on OK the choices are written
 * to Config.Data.PrintPar and to the interval preferences. Callers construct it, call Setup with a
 * session and preferences, show it, then read IntervalPrefs and GetOccurrenceList. Setup fills the
 * tree and the printer gallery. FormClosing runs SaveParameters when the result is OK and keeps
 * the dialog open if nothing is selected. Page orientation passes between the config, the
 * orientation field and psSettings, with 0 meaning landscape and any other value portrait.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Controls;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Ralvidor.Win32API;

using Panel = Elegant.Ui.Panel;

namespace Ralvidor.EEG9
	{
	public partial class PrintDlgEx : Form
		{
		/// <summary>
		/// Orientation code shared with Config.Data.PrintPar.OrientationMode: 0 means landscape,
		/// anything else portrait.
		/// </summary>
		private int orientation;
		private IntervalTreeView Tree;
		/// <summary>
		/// Editable so that Populate and CleanUp can add and remove printer entries; it is the
		/// gallery's data source.
		/// </summary>
		private readonly BindingList<GalleryValue<string>> PrinterSelectorSource = new BindingList<GalleryValue<string>>() {AllowEdit = true, AllowNew = true, AllowRemove = true};
		private List<Occurrence> occList;
		/// <summary>
		/// Created in Setup; CollectPrinters and ShowPrinterProperties both change its PrinterName.
		/// </summary>
		private PrinterSettings psSettings;
		/// <summary>
		/// Guards the DPI scaling in TuneView so that calling Setup again does not scale the form a
		/// second time.
		/// </summary>
		private bool PageScaled;
		/// <summary> のボタンが押されたことを示します。</summary>
		private const int IDOK= 1;
		//-----------------------------------------------------------------------------
		// Внешние интерфейсы
		//-----------------------------------------------------------------------------
		public Action TunePrintOptions { get; set; }
		//-----------------------------------------------------------------------------
		// Конструктор/Деструктор
		//-----------------------------------------------------------------------------
		internal PrintDlgEx()
			{
			// InitializeComponent must run first, because CreateContents adds the tree to
			// panelTreeView, which it creates.
			InitializeComponent();
			CreateContents();
			this.galleryPrinters.DataSource = this.PrinterSelectorSource;
			this.galleryPrinters.ItemTooltipTextPropertyName = "UserValue";
			}
		private void CreateContents()
			{
			try
				{
				SuspendLayout();
				Tree = new IntervalTreeView	{Dock=DockStyle.Fill, Margin = new Padding(0)};
				panelTreeView.Controls.Add(Tree);
				}
			finally
				{
				ResumeLayout();
				}
			}
		/// <summary>
		/// Null until SaveParameters has run, which happens only when the dialog closes with OK.
		/// </summary>
		public List<Occurrence> GetOccurrenceList()
			{
			return occList;
			}
		//-----------------------------------------------------------------------------
		// События формы
		//-----------------------------------------------------------------------------
		private void PrintDlg_Load(object sender, EventArgs e)
			{
			// Restores the size and position saved by StoreWindowsBoundsAttributes in FormClosing,
			// adjusted by the system scale factor.
			Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, WindowsBoundsType.Print, SizingAndSpacing.systemScaleFactor);
			}
		//-----------------------------------------------------------------------------
		// Настройка формы
		//-----------------------------------------------------------------------------
		public IntervalPreferences IntervalPrefs { get; private set; }

		public void Setup (Session session, IntervalPreferences IntervalPrefs)
			{
			// The dialog keeps the result of Clone, not the caller's object, and the tree edits
			// that copy.
			this.IntervalPrefs = IntervalPrefs.Clone () as IntervalPreferences;
			var ff = IntervalChoiceTreeOptions.Intervals | IntervalChoiceTreeOptions.Occurrences | IntervalChoiceTreeOptions.StimulationObjects | IntervalChoiceTreeOptions.SubTypes;
			this.Tree.IntervalPossibilities = IntervalSelectionPossibilities.InOneSegment;
			this.Tree.Populate (session, this.IntervalPrefs, ff);
			// Must exist before CollectPrinters, which assigns each printer name to it.
			psSettings = new PrinterSettings ();
			Localize ();
			TuneView ();
			orientation = Config.Data.PrintPar.OrientationMode;
			// For example, a stored mode of 1 gives portrait and a mode of 0 gives landscape.
			psSettings.DefaultPageSettings.Landscape=(orientation == 0);
			CollectPrinters ();
			// Resets the result so that a previous OK or Cancel does not carry over when the same
			// instance is shown again.
			this.DialogResult = DialogResult.None;
			}

		private void Localize()
			{
			this.Text = Strings.PrintDlg_Window_Title;
			this.labelHeader.Text = Strings.PrintDlg_Caption;
			this.separatorPrinterSelection.Text = Strings.PrintDlg_separatorPrinter;
			this.separatorIntervalSelection.Text = Strings.PrintDlg_separatorInterval;
			this.buttonPrint.Text = Strings.PrintDlg_buttonPrint_Text;
			this.buttonCancel.Text = Strings.PrintDlg_buttonCancel_Text;
			this.buttonPrint.ScreenTip.Text = Strings.PrintDlg_buttonPrint_Tip;
			this.buttonCancel.ScreenTip.Text = Strings.PrintDlg_buttonCancel_Tip;
			this.labelPrinterName.Text = Strings.PrintDlg_labelPrinterName_Text;
			this.galleryPrinters.ScreenTip.Text = Strings.PrintDlg_galleryPrinters_Tip;
			this.buttonParameters.Text = Strings.PrintDlg_buttonParameters_Text;
			this.buttonParameters.ScreenTip.Text = Strings.PrintDlg_buttonParameters_Tip;
			this.buttonPrinterProperties.Text = Strings.PrintDlg_buttonPrinterProperties_Text;
			this.buttonPrinterProperties.ScreenTip.Text = Strings.PrintDlg_buttonPrinterProperties_Tip;
			}

		private void TuneView()
			{
			if (PageScaled == false)
				{
				SizingAndSpacing.ScaleFormDpi (this);
				PageScaled = true;
				}
			this.tableLayoutPanelButtons.BackColor = Color.Transparent;
			BackColor = Skin.GetPanelBackColor ();
			}

		private void PrintDlg_FormClosing(object sender, FormClosingEventArgs e)
			{
			// If the result is OK but nothing could be saved, the close is cancelled and the user
			// stays in the dialog; the saved bounds and the gallery are then left untouched.
			if ((this.DialogResult == DialogResult.OK) && (this.SaveParameters () == false))
				{
				e.Cancel = true;
				return;
				}
			Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, WindowsBoundsType.Print, false);
			GalleryExtentions.CleanUp (this.PrinterSelectorSource, true);
			this.galleryPrinters.SelectedItem = null;
			}

		private bool SaveParameters()
			{
			// The tree result is stored before it is checked, so after a failed check occList may
			// be null or empty and OccSelectionList stays null.
			this.occList = Tree.GetOccurrenceList();
			this.IntervalPrefs.PrefferedIntervalSelection = Tree.SelectionMode;
			this.IntervalPrefs.OccSelectionList = null;
			if ((this.occList == null) || (this.occList.Count < 1))
				{
				MBox.Show(Strings.ExportWizard_Msg_NoInterval, "", SystemIcons.Error);
				return false;
				}
			IntervalPrefs.OccSelectionList = new List<OccurrenceSelection>();
			foreach (Occurrence occ in occList)
				{
				var gocc = occ as GraphicOccurrence;
				// Graphic occurrences are recorded by their Text and all others by their Name.
				var text = (gocc == null) ? occ.Name : gocc.Text;
				var os = new OccurrenceSelection(occ.GlobalType, text, occ.ExpandedOffset);
				if (occ.Tail != null)
					{
					os.ExpandedOffsetStart = occ.Tail.ExpandedOffsetStart;
					os.ExpandedOffsetStop = occ.Tail.ExpandedOffsetStop;
					}
				this.IntervalPrefs.OccSelectionList.Add(os);
				}

			Config.Data.PrintPar.OrientationMode = orientation;
			if (this.galleryPrinters.SelectedItem != null)
				{
				Config.Data.PrintPar.PrinterName = ((GalleryValue<string>)this.galleryPrinters.SelectedItem).Value;
				}
			// After the first successful print, later dialogs in the same process select the
			// configured printer.
			ForceDefaultPrinterUsing = false;
			return true;
			}
		private void buttonPrinterProperties_Click(object sender, EventArgs e)
			{
			if (this.galleryPrinters.SelectedItem == null) return;
			string PrinterName = ((GalleryValue<string>)this.galleryPrinters.SelectedItem).Value;
			ShowPrinterProperties (PrinterName);
			}

		private void buttonParameters_Click(object sender, EventArgs e)
			{
			// Writes the current orientation first so the TunePrintOptions callback starts from
			// it, then reads back whatever the callback leaves.
			Config.Data.PrintPar.OrientationMode=orientation;
			if (TunePrintOptions != null)
				{
				TunePrintOptions ();
				}
			orientation=Config.Data.PrintPar.OrientationMode;
			psSettings.DefaultPageSettings.Landscape = (orientation == 0);
			}

		private void CollectPrinters()
			{
			int configPrinterIndex = -1;
			int defaultPrinterIndex = -1;
			this.galleryPrinters.SelectedItem = null;

			// Populate printers selector
			PrinterSelectorSource.Populate(() =>
				{
				try
				    {
				    for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
				        {
				        var printerName = PrinterSettings.InstalledPrinters[i];
				        PrinterSelectorSource.Add(new GalleryValue<String>(printerName, printerName, null, null, null, GalleryValueFlags.SetSolidTextColor));

				        // The configured printer is matched only after a save has cleared
				        // ForceDefaultPrinterUsing.
				        if (printerName == Config.Data.PrintPar.PrinterName && ForceDefaultPrinterUsing == false)
				            {
				            configPrinterIndex = i;
				            }
				        // Each installed printer is assigned in turn so IsDefaultPrinter can be
				        // tested; afterwards psSettings points at the last printer listed, until
				        // ShowPrinterProperties points it at the selected one.
				        psSettings.PrinterName = printerName;
				        if (psSettings.IsDefaultPrinter)
				            {
				            defaultPrinterIndex = i;
				            }
				        }
				    }
				catch (Exception)
				    {
					}
				}, true);

			// The configured printer wins, then the system default. For example, with printers A,
			// B (default) and C, and C configured, index 2 is selected; if no name matches, index
			// 1 is.
			if ((configPrinterIndex != -1) && (PrinterSelectorSource.Count > configPrinterIndex))
				{
				this.galleryPrinters.SelectedItem = PrinterSelectorSource[configPrinterIndex];
				}
			else if ((defaultPrinterIndex != -1) && (PrinterSelectorSource.Count > configPrinterIndex))
				{
				this.galleryPrinters.SelectedItem = PrinterSelectorSource[defaultPrinterIndex];
				}
			else
				{
				// With no printer selected, the properties button is disabled, and
				// buttonPrinterProperties_Click returns early anyway.
				this.buttonPrinterProperties.Enabled = false;
				}
			}

		/// <summary>
		/// Static, so it is shared by every instance of the dialog for the lifetime of the process.
		/// </summary>
		private static bool ForceDefaultPrinterUsing = true;

		private void ShowPrinterProperties(string PrinterName)
			{
			var phDevMode1 = IntPtr.Zero;
			var phDevMode2 = IntPtr.Zero;
			try
				{
				var hWnd = this.Handle;
				psSettings.PrinterName = PrinterName;
				// GetHdevmode returns a global memory handle; it is locked to get the DEVMODE
				// pointer, and the finally block unlocks and frees it.
				phDevMode1 = psSettings.GetHdevmode(psSettings.DefaultPageSettings);
				var pDevMode = Win32.GlobalLock (phDevMode1);
				// A call with mode 0 only returns the buffer size needed for the output DEVMODE,
				// which is then allocated.
				var Response = Win32.DocumentProperties (hWnd, IntPtr.Zero, PrinterName, IntPtr.Zero, pDevMode, 0);
				phDevMode2 = Marshal.AllocHGlobal (Response);
				// Shows the driver's properties dialog, which starts from pDevMode and writes into
				// phDevMode2; the settings are applied only when the user confirms with OK.
				if (IDOK == Win32.DocumentProperties (hWnd, IntPtr.Zero, PrinterName, phDevMode2, pDevMode, (int)(Win32.DM_PROMPT + Win32.DM_IN_BUFFER + Win32.DM_OUT_BUFFER)))
					{
					psSettings.SetHdevmode (phDevMode2);
					psSettings.DefaultPageSettings.SetHdevmode (phDevMode2);
					}
				}
			finally
				{
				if (phDevMode1 != IntPtr.Zero)
					{
					Win32.GlobalUnlock (phDevMode1);
					Win32.GlobalFree (phDevMode1);
					}
				if (phDevMode2 != IntPtr.Zero)
					{
					Marshal.FreeHGlobal (phDevMode2);
					}
				// Runs in finally, so orientation is taken from psSettings even if the dialog was
				// cancelled or a call failed.
				orientation = psSettings.DefaultPageSettings.Landscape ? 0 : 1;
				}
			}

		}
	}
