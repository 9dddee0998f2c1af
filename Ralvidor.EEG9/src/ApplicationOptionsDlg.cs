/*
 * Runs the application options dialog. A left column of toggle buttons picks one settings page at
 * a time, and that page is shown in the right-hand content panel. Pages are built on first visit
 * by CreatePage, kept in Pages and in typed fields, and given the session's shared data. A caller
 * first calls Setup with the shared data and flags, then StartSession, which runs the modal dialog
 * and brackets it with SessionStarted and SessionOver on the created pages. SwitchPage does the
 * leave and save steps on the outgoing page and the tune, initialise and enter steps on the
 * incoming one; closing and applying reuse it with PageID.Unknown. Apply and Restore defaults pass
 * the shared data to caller-supplied delegates and then reload the pages.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Drawing;


using NLog;

using Ralvidor.Parameters;
using InputSetType = Ralvidor.Parameters.InputParametersSetType;
using Ralvidor.Processing;
using Ralvidor.MSOInterop;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Microsoft.Win32;
using Ralvidor.Hardware;


using GameContracts;
using Ralvidor.EEG9.Properties;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Protection;

namespace Ralvidor.EEG9
{
	// --------------------------------------------------------------------
	//								APPLICATION OPTIONS DIALOG
	// --------------------------------------------------------------------
	internal partial class ApplicationOptionsDlg : Form
	{
		// -------------
		//	Properties
		// -------------

		public ApplicationOptionsFlags Flags { get; private set; }

		/// <summary>
		/// Called by Apply with the shared data. A true result makes ApplySettings reload shortcuts
		/// and mark every page for reinitialisation. When null, Apply does nothing.
		/// </summary>
		public Func<ApplOptSessionSharedData,bool> ApplyAction { get; set; }
		/// <summary>
		/// Same contract as ApplyAction, but run by Restore defaults after the user confirms.
		/// </summary>
		public Func<ApplOptSessionSharedData,bool> DefaultAction { get; set; }
		/// <summary>
		/// Invoked from FormClosing only when the dialog closes with DialogResult.OK and the close
		/// was allowed.
		/// </summary>
		public Action<ApplOptSessionSharedData> OKAction { get; set; }
		/// <summary>
		/// Invoked from FormClosing only when the dialog closes with DialogResult.Cancel and the
		/// close was allowed.
		/// </summary>
		public Action<ApplOptSessionSharedData> CancelAction { get; set; }

		/// <summary>
		/// Handed to library pages as their shortcut-remap callback. It returns true only when the
		/// shortcut editor accepted the remap; on failure the editor's reason is shown in an error
		/// box here, so a page only has to check the result.
		/// </summary>
		public bool ShortсutRemapRequestHandler<T>(ShortCutStruct old, ShortCutStruct @new, LibraryInterface<T> lib) where T: LibraryItem, new()
		{
			// A new shortcut whose key code is 144 is refused at once, with no message and no call
			// to the editor.
			if (@new.keyCode == 144)
			{
				return false;
			}

			// The remap is registered under the command ID of the library the calling page edits.
			var result = SCEditor.RemapShortсut(old, @new, lib.Library.CommandID);
			if ( !result.IsSuccess )
			{
				Elegant.Ui.MessageBox.Show( this, result.FailReason, Strings.ApplicationOptionsDlg_ShortcutAssignment, Elegant.Ui.MessageBoxButtons.OK, Elegant.Ui.MessageBoxIcon.Error );
			}

			return result.IsSuccess;
		}
		/// <summary>
		/// Removal callback given to the same pages. Only the shortcut is passed on to the editor;
		/// the library argument is not read.
		/// </summary>
		public bool RemoveShortcutRequestHandler<T>(ShortCutStruct sh, LibraryInterface<T> lib) where T: LibraryItem, new()
		{
			var result = SCEditor.RemoveShortсut(sh);
			if ( !result.IsSuccess )
			{
				Elegant.Ui.MessageBox.Show( this, result.FailReason, Strings.ApplicationOptionsDlg_ShortcutRemoving, Elegant.Ui.MessageBoxButtons.OK, Elegant.Ui.MessageBoxIcon.Error );
			}
			return result.IsSuccess;
		}

		/// <summary>
		/// FormClosing sets this to whether the close was allowed. StartSession resets it to false
		/// before each modal run.
		/// </summary>
		public bool VisibleButInCloseNow { get; private set; }


		// ------------------
		//	Private members
		// ------------------
		private ShortcutEditor		SCEditor		= new ShortcutEditor();
		/// <summary>
		/// Language and theme captured at session start and after each apply. ApplySettings
		/// compares them with the config to detect a language or theme change.
		/// </summary>
		private Ralvidor.CommonData.LanguageID CurrentLanguage;
		private Config.VisualThemes			CurrentTheme;		

		/// <summary>
		/// Page now shown. PageID.Unknown means no page is current, which is the state SwitchPage
		/// leaves while closing or applying.
		/// </summary>
		private PageID CurrentPageID = PageID.General;

		/// <summary>
		/// Every page created so far, in creation order. Pages stay here across sessions, so each
		/// later StartSession notifies all of them.
		/// </summary>
		private List<ParametersPageBase> Pages = new List<ParametersPageBase>();
		private bool                     IsScaled;

		/// <summary>
		/// Set by Setup. StartSession dereferences it, so Setup must have been called with non-null
		/// data first.
		/// </summary>
		private ApplOptSessionSharedData AppSharedData;

		/// <summary>
		/// Cached page instances, each created by CreatePage at most once and also added to Pages.
		/// </summary>
		private GeneralOptionsPage		generalOptionsPage;
		private ViewOptionsPage			viewOptionsPage;
		private PrintOptionsPage		printOptionsPage;
		private MontagesOptionsPage		montagesOptionsPage;
		private AboutProgramPage		aboutProgramPage;
		private LabelsOptionsPage		labelsOptionsPage;
		private ArtifactsOptionsPage	artifactsOptionsPage;
		private BandRangesOptionsPage	bandrangesOptionsPage;
		private PluginOptionsPage		pluginsOptionsPage;
		private LicenseKeyOptionsPageEx	licenseKeyOptionsPage;
		private HardwareOptionsPageEx	hardwareOptionsPage;
		private VideoOptionsPage		videoOptionsPage;
		private InputOptionsPageEx		inputOptionsPage;
		private CommutationOptionsPage	commutationsOptionsPage;
		private FlashProgramOptionsPage	stimulationProgramsOptionsPage;
		private SoundsOptionPage		soundsOptionsPage;

		// ----------
		//	Methods
		// ----------

		internal ApplicationOptionsDlg()
		{
			// CreateDivider assigns the divider field and adds it to Controls before the designer
			// adds its panels.
			CreateDivider();
			InitializeComponent();

			// The form paints its whole surface itself (Opaque, UserPaint, all painting in
			// WM_PAINT), with double buffering off and no full redraw on resize.
			this.SetStyle(ControlStyles.ResizeRedraw, false);
			this.SetStyle(ControlStyles.Opaque, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// With Init true each navigation button gets its PageID as Tag; GetPageButton,
			// UpdatePageButtons and the click handler rely on those tags. AppSharedData is still
			// null here, so game and acquisition input sets count as not active.
			InitPageButtons(true);
		}


		/// <summary>
		/// Maps a page class to its PageID. A type not listed in PageTypeToPageID yields Unknown,
		/// which skips the button check and opens the dialog with no page selected.
		/// </summary>
		public DialogResult StartSession(DocumentForm ParentDocForm, Type startupPageType)
		{
			PageID pType = PageTypeToPageID(startupPageType);
			return StartSession(ParentDocForm, pType);
		}

		/// <summary>
		/// Returns false when the shared data is null; the flags are stored either way.
		/// </summary>
		public bool Setup(ApplOptSessionSharedData AppSharedData, ApplicationOptionsFlags Flags)
		{
			this.AppSharedData = AppSharedData;
			this.Flags = Flags;
			bool isSetupGood = this.AppSharedData != null;
			return isSetupGood;
		}

		public DocumentForm ParentDocForm { get; private set; }

		public DialogResult StartSession(DocumentForm ParentDocForm, PageID pageID)
		{
			this.ParentDocForm = ParentDocForm;
			
			// CloseAllowed and FormClosing read DialogResult, so the value left from an earlier
			// modal run is cleared.
			DialogResult=DialogResult.None;

			// Subscribes to licence feature changes for the length of the session; both the early
			// return and the normal path unsubscribe.
			Protector.Instance.EnabledChanged += 
				EnabledFeaturesChanged;

			CurrentPageID = pageID;
			if (CurrentPageID != PageID.Unknown)
			{
				var t = GetPageButton(CurrentPageID);
				// If the requested page's button is disabled, the session ends before the dialog
				// is shown and None is returned.
				if (t.Enabled == false)
				{
					Protector.Instance.EnabledChanged -= 
						EnabledFeaturesChanged;
					return DialogResult.None;
				}
			}

			CurrentLanguage = AppSharedData.conf.Language;
			CurrentTheme = AppSharedData.conf.VisualTheme;
			// The shortcut editor is reloaded from the user's shortcuts each session, so remaps
			// start from the saved state.
			SCEditor.FillFrom(AppSharedData.UserShortcuts);

			// State moves Openning, Working, Closing across the session. Each page is told of the
			// session and marked untuned and uninitialised, so SwitchPage redoes both on the first
			// visit.
			AppSharedData.ClearAffections();
			AppSharedData.State = AppOptionsState.Openning;
			foreach ( ParametersPageBase page in Pages )
			{
				page.SessionStarted(AppSharedData);
				page.PageInitialized = false;
				page.PageViewTuned = false;
			}

			VisibleButInCloseNow = false;
			// The closing handler is attached only while ShowDialog runs, so closing checks apply
			// only inside a session.
			FormClosing += ApplicationOptionsDlg_FormClosing;

			AppSharedData.State = AppOptionsState.Working;
			// Blocks until the dialog closes. The Shown handler makes the first switch to
			// CurrentPageID.
			DialogResult res = ShowDialog(ParentDocForm);

			FormClosing -= ApplicationOptionsDlg_FormClosing;

			Protector.Instance.EnabledChanged -= 
				EnabledFeaturesChanged;

			AppSharedData.State = AppOptionsState.Closing;

			// Every page in Pages, including ones created on demand during this session, gets
			// SessionOver.
			foreach ( ParametersPageBase p in Pages )
			{
				p.SessionOver();
			}
			return res;
		}

		/// <summary>
		/// Matches exact types only, so a subclass of a listed page gives Unknown. Some IDs
		/// returned here, such as Firs, Pairs and Spectrum, have no branch in CreatePage.
		/// </summary>
		public static PageID PageTypeToPageID(Type pageType)
		{
			if (pageType == typeof(GeneralOptionsPage))
			{
				return PageID.General;
			}
			if (pageType == typeof(ViewOptionsPage))
			{
				return PageID.View;
			}
			if (pageType == typeof(PrintOptionsPage))
			{
				return PageID.Print;
			}
			if(pageType == typeof(HardwareOptionsPageEx))
			{
				return PageID.Hardware;
			}
			if(pageType == typeof(InputOptionsPageEx))
			{
				return PageID.Input;
			}
			if (pageType == typeof(VideoOptionsPage))
			{
				return PageID.Video;
			}
			if (pageType == typeof(CommutationOptionsPage))
			{
				return PageID.Commutations;
			}
			if (pageType == typeof(MontagesOptionsPage))
			{
				return PageID.Montages;
			}
			if (pageType == typeof(LabelsOptionsPage))
			{
				return PageID.Labels;
			}
			if (pageType == typeof(FlashProgramOptionsPage))
			{
				return PageID.FlashPrograms;
			}
			if (pageType == typeof(SoundsOptionPage))
			{
				return PageID.Sound;
			}
			if (pageType == typeof(FirsOptionsPageEx))
			{
				return PageID.Firs;
			}
			if (pageType == typeof(PairsOptionsPage))
			{
				return PageID.Pairs;
			}
			if (pageType == typeof(BandRangesOptionsPage))
			{
				return PageID.Bands;
			}
			if (pageType == typeof(ConclusionTemplatesOptionsPage))
			{
				return PageID.Conclustions;
			}
			if (pageType == typeof(PluginOptionsPage))
			{
				return PageID.Plugins;
			}
			if (pageType == typeof(ArtifactsOptionsPage))
			{
				return PageID.Artifacts;
			}
			if (pageType == typeof(SpectrumOptionsPage))
			{
				return PageID.Spectrum;
			}
			if (pageType == typeof(IndexOptionsPage))
			{
				return PageID.Indices;
			}
			if (pageType == typeof(CorrelationOptionsPage))
			{
				return PageID.Correlation;
			}
			if (pageType == typeof(AmpMappingOptionsPage))
			{
				return PageID.Mapping;
			}
			if (pageType == typeof(ERPOptionsPage))
			{
				return PageID.Erp;
			}
			if (pageType == typeof(ERPTestEditorPage))
			{
				return PageID.ErpTests;
			}
			if (pageType == typeof(LicenseKeyOptionsPageEx))
			{
				return PageID.License;
			}
			if (pageType == typeof(AboutProgramPage))
			{
				return PageID.About;
			}
			return PageID.Unknown;
		}

		/// <summary>
		/// Returns the cached page for the ID or asks CreatePage for one. A newly created page gets
		/// SessionStarted here because it missed the call in StartSession. Null is returned for
		/// Unknown and for IDs CreatePage does not build.
		/// </summary>
		private ParametersPageBase GetPage(PageID ID)
		{
			if (ID == PageID.Unknown)
			{
				return null;
			}
			foreach ( ParametersPageBase pg in Pages )
			{
				if (pg.ID == ID)
				{
					return pg;
				}
			}
			ParametersPageBase newpg = CreatePage(ID);
			if (newpg != null)
			{
				newpg.SessionStarted(AppSharedData);
			}
			return newpg;
		}

		/// <summary>
		/// Finds the navigation button whose Tag equals the ID. Separators and untagged controls
		/// are skipped; null comes back when no button carries the ID.
		/// </summary>
		private Elegant.Ui.ToggleButton GetPageButton(PageID pageID)
		{
			foreach ( Control c in flowLayoutPanelNavigationGroup.Controls )
			{
				Elegant.Ui.ToggleButton button = c as Elegant.Ui.ToggleButton;
				if (button != null  &&  button.Tag!=null)
				{
					if ((PageID)button.Tag == pageID)
					{
						return button;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds each page at most once and stores it in its field and in Pages. Content panel
		/// layout is suspended while the page constructor runs and resumed in the finally block on
		/// every return path.
		/// </summary>
		private ParametersPageBase CreatePage(PageID id)
		{
			if (id==PageID.Unknown)
			{
				return null;
			}
			try
			{
				panelContent.SuspendLayout();

				if ( id == PageID.General )
				{
					if (generalOptionsPage == null)
					{
						generalOptionsPage = new GeneralOptionsPage(this);
						Pages.Add(generalOptionsPage);
					}
					return generalOptionsPage;
				}
				
				if ( id == PageID.View )
				{
					if (viewOptionsPage == null)
					{
						viewOptionsPage=new ViewOptionsPage(this);
						Pages.Add(viewOptionsPage);
					}
					return viewOptionsPage;
				}

				if ( id == PageID.Print )
				{
					if (printOptionsPage == null)
					{
						printOptionsPage=new PrintOptionsPage(this);
						Pages.Add(printOptionsPage);
					}
					return printOptionsPage;
				}
				
				if ( id == PageID.Montages)
				{
					if (montagesOptionsPage == null)
					{
						montagesOptionsPage=new MontagesOptionsPage(this, ShortсutRemapRequestHandler, RemoveShortcutRequestHandler);
						Pages.Add(montagesOptionsPage);
					}
					return montagesOptionsPage;
				}

				if ( id == PageID.About )
				{
					if (aboutProgramPage == null)
					{
						aboutProgramPage=new AboutProgramPage(this);
						Pages.Add(aboutProgramPage);
					}
					return aboutProgramPage;
				}

				if ( id == PageID.Labels )
				{
					if (labelsOptionsPage == null)
					{
						labelsOptionsPage=new LabelsOptionsPage(this, ShortсutRemapRequestHandler, RemoveShortcutRequestHandler);
						Pages.Add(labelsOptionsPage);
					}
					return labelsOptionsPage;
				}

				if (id == PageID.Artifacts)
				{
					if (artifactsOptionsPage == null)
					{
						artifactsOptionsPage = new ArtifactsOptionsPage(this);
						Pages.Add(artifactsOptionsPage);
					}
					return artifactsOptionsPage;
				}
				
				if ( id == PageID.Bands )
				{
					if (bandrangesOptionsPage == null)
					{
						bandrangesOptionsPage=new BandRangesOptionsPage(this, ShortсutRemapRequestHandler, RemoveShortcutRequestHandler);
						Pages.Add(bandrangesOptionsPage);
					}
					return bandrangesOptionsPage;
				}

				if (id == PageID.Plugins)
				{
					if (pluginsOptionsPage == null)
					{
						pluginsOptionsPage = new PluginOptionsPage(this, ShortсutRemapRequestHandler, RemoveShortcutRequestHandler);
						Pages.Add(pluginsOptionsPage);
					}
					return pluginsOptionsPage;
				}
				if (id == PageID.License)
				{
					if (id == PageID.License)
					{
						licenseKeyOptionsPage = new LicenseKeyOptionsPageEx(this);
						Pages.Add(licenseKeyOptionsPage);
					}
					return licenseKeyOptionsPage;
				}
				if(id == PageID.Hardware)
				{
					if(hardwareOptionsPage == null)
					{
						hardwareOptionsPage = new HardwareOptionsPageEx(this);
						Pages.Add(hardwareOptionsPage);
					}
					return hardwareOptionsPage;
				}
				if (id == PageID.Commutations)
				{
					if (commutationsOptionsPage == null)
					{
						// The commutations page gets null for both shortcut callbacks, unlike the
						// library pages.
						commutationsOptionsPage = new CommutationOptionsPage(this, null, null);
						Pages.Add(commutationsOptionsPage);
					}
					return commutationsOptionsPage;
				}
				if(id == PageID.Input)
				{
					if(inputOptionsPage == null)
					{
						inputOptionsPage = new InputOptionsPageEx(this);
						Pages.Add(inputOptionsPage);
					}
					return inputOptionsPage;
				}
				if (id == PageID.FlashPrograms)
				{
					if (stimulationProgramsOptionsPage == null)
					{
						stimulationProgramsOptionsPage = new FlashProgramOptionsPage(this, ShortсutRemapRequestHandler, RemoveShortcutRequestHandler);
						Pages.Add(stimulationProgramsOptionsPage);
					}
					return stimulationProgramsOptionsPage;
				}

				if ( id == PageID.Sound )
				{
					if (soundsOptionsPage == null)
					{
						soundsOptionsPage=new SoundsOptionPage(this);
						Pages.Add(soundsOptionsPage);
					}
					return soundsOptionsPage;
				}

				if (id == PageID.Video)
				{
					if (videoOptionsPage == null)
					{
						videoOptionsPage = new VideoOptionsPage(this);
						Pages.Add(videoOptionsPage);
					}
					return videoOptionsPage;
				}
			}
			finally
			{
				panelContent.ResumeLayout(false);
			}
			// Reached for IDs with no branch above; GetPage then returns null to its caller.
			return null;
		}

		/// <summary>
		/// Non-forced switch, so the current page may still refuse to be left.
		/// </summary>
		public void ExternalChangeCurrentPage(Type newPageType)
		{
			PageID id = PageTypeToPageID(newPageType);
			SwitchPage(id, false, false);
		}

		/// <summary>
		/// Two phases. Leaving: when the ID changes, the current page must agree through CanLeave
		/// unless forceSet is true; it then gets BeforePageLeave and, unless CancelSequence, saves
		/// its parameters. Entering: the new page is tuned once per view state, initialised once
		/// per data state, put in the content panel and entered. Returns false only when the old
		/// page refused, and the buttons then go back to the page that stays.
		/// </summary>
		public bool SwitchPage(PageID RequestedPageID, bool forceSet, bool CancelSequence)
		{
			ParametersPageBase oldPage=null;
			ParametersPageBase newPage=null;
			TableLayoutPanel newPageTableLayoutPanel=null;
			bool Success=true;

	
			// With the same ID the leave step is skipped, but the page is still entered again
			// below; Shown and ApplySettings rely on this to refresh the current page.
			if (CurrentPageID != RequestedPageID)
			{
				ParametersPageBase Opage=GetPage(CurrentPageID);
				oldPage=Opage;
				if (Opage != null)
				{
					if (forceSet || Opage.CanLeave(CancelSequence))
					{
						Opage.BeforePageLeave();
						if ( !CancelSequence )
						{
							Opage.SaveConfigParameters();
						}
					}
					else
					{
						Success=false;
					}
				}
			}

			if (Success)
			{
				// Button pressed states change before the new page is fetched or created.
				UpdatePageButtons(RequestedPageID);

				ParametersPageBase Npage=GetPage(RequestedPageID);
				newPage=Npage;

				if (Npage != null)
				{
					try
					{
						this.SuspendLayout();
						panelContent.SuspendLayout();


						if (Npage!=null)
						{
							Npage.BeginPageSwitch();
							Npage.SuspendLayout();

							TableLayoutPanel ntlp = Npage.GetTableLayoutPanel();
							newPageTableLayoutPanel=ntlp;
							if ( ntlp != null )
							{
								ntlp.SuspendLayout();
							}

							// PageViewTuned is cleared on a theme or language change, so TuneView
							// runs again, on a hidden page, after such an apply.
							if (!Npage.PageViewTuned)
							{
								if (Npage.Visible)
								{
									Npage.Hide();
								}
								Npage.TuneView();
								Npage.PageViewTuned=true;
							}
							// InitializePage is followed at once by ResetEditLevel, so loaded
							// values show as no edit for IgnoreChanges. BeforePageEnter gets true
							// only on this first entry after initialisation.
							if (!Npage.PageInitialized)
							{
								Npage.InitializePage();
								Npage.ResetEditLevel();
								Npage.PageInitialized=true;
								Npage.BeforePageEnter(true);
							}
							else
							{
								Npage.BeforePageEnter(false);
							}
						}

						CurrentPageID=RequestedPageID;

						// This branch runs only for a real new page. When switching to an ID with
						// no page, the old page stays in the content panel.
						if (oldPage!=null && Npage!=null)
						{
							oldPage.Hide();
							panelContent.Controls.Remove(oldPage);
						}
						if (Npage != null)
						{
							panelContent.Controls.Add(Npage);
							Npage.Dock = DockStyle.Fill;
							Npage.Show();

							// Docking is processed from the back of the z-order, so the
							// bottom-docked buttons row is placed first and the Fill-docked page
							// takes the space left above it.
							tableLayoutPanelButtons.SendToBack();
							Npage.BringToFront();
						}

					}
					finally
					{
						// EndPageSwitch runs after the form and panel resume layout, and explicit
						// PerformLayout calls then lay out form, panel, page and its table in that
						// order.
						this.ResumeLayout(false);
						panelContent.ResumeLayout(false);

			 			if (Npage!=null)
			 			{
			 				Npage.EndPageSwitch();

							Npage.ResumeLayout(false);

							if (newPageTableLayoutPanel != null)
							{
								newPageTableLayoutPanel.ResumeLayout(false);
							}
						}

						this.PerformLayout();
						panelContent.PerformLayout();

						if (Npage!=null)
						{
							Npage.PerformLayout();

							if (newPageTableLayoutPanel != null)
							{
								newPageTableLayoutPanel.PerformLayout();
							}
						}

					}
				}
				else
				{
					// No page object: the ID is still recorded, so Unknown becomes current and no
					// page is active.
					CurrentPageID=RequestedPageID;
				}

				if (Program.TestModeEnabled)
				{
					UpdateDebugInfo();
				}
				if (newPage != null)
				{
					// AfterPageEnter runs only after all layout for the switch has finished.
					newPage.AfterPageEnter();
				}
			}

			if (Success)
			{
				UpdateButtons();
			}
			else
			{
				// On refusal the pressed state returns to the button of the page that stays
				// current.
				UpdatePageButtons(CurrentPageID);
			}

			return Success;
		}

		/// <summary>
		/// Sets visibility and enabled state of every navigation button and separator from the
		/// running module, the active document's layout and the configured input set. Init true
		/// also tags buttons and makes them non-selectable. With Init false, a current page whose
		/// button became disabled forces a switch to General.
		/// </summary>
		public void InitPageButtons(bool Init)
		{
			DocumentForm df = Program.FormManager.ActiveDocumentForm;
			// -1 stands for no active document. Video is shown only for a document with a media
			// manager, method Deferred, outside the view and processing modules and with neither a
			// game nor an acquisition input set.
			ExaminationMethodId mid = unchecked((ExaminationMethodId)(-1));

			if (df != null)
			{
				mid = (ExaminationMethodId)df.LayoutID; //-1 for none active
			}

			bool IsGameSet = false;
			if (AppSharedData != null)
			{
				IsGameSet = AppSharedData.conf.InputDefPar.ActiveSetType == InputSetType.BCI	||
							AppSharedData.conf.InputDefPar.ActiveSetType == InputSetType.LowCost;
			}

			bool IsAcquisitionSet = false;
			if (AppSharedData != null)
			{
				IsAcquisitionSet = AppSharedData.conf.InputDefPar.ActiveSetType == InputSetType.Acquisition	||
							AppSharedData.conf.InputDefPar.ActiveSetType == InputSetType.AcquisitionPlusStim;
			}

			// These ERP flags stay false, so both ERP buttons and the ERP separator are hidden in
			// every case.
			bool Vis_ERP		= false;
			bool Vis_ERPEditor	= false;
			bool Vis_Video      = false;

			Vis_Video = (df != null) && (df.MediaMan != null) && !Program.IsViewModule && !Program.IsProcessingModule && !IsGameSet && !IsAcquisitionSet && (mid== ExaminationMethodId.Deferred);

			// The licence page button is shown only when Program.IsProtected is true.
			bool Vis_Licence		= Program.IsProtected;

			if (Init)
			{
				toggleButtonGeneral.Tag						=PageID.General;
				toggleButtonViewParams.Tag					=PageID.View;
				toggleButtonPrint.Tag						=PageID.Print;
				toggleButtonMontages.Tag					=PageID.Montages;
				toggleButtonAboutProgram.Tag				=PageID.About;
				toggleButtonLabels.Tag						=PageID.Labels;
				toggleButtonArtifacts.Tag					=PageID.Artifacts;
				toggleButtonPlugins.Tag						=PageID.Plugins;
				toggleButtonLicenseKey.Tag					=PageID.License;
				toggleButtonHardware.Tag					=PageID.Hardware;
				toggleButtonInputParameters.Tag				=PageID.Input;
				toggleButtonCommutations.Tag				=PageID.Commutations;
				toggleButtonStimulationPrograms.Tag			=PageID.FlashPrograms;
				toggleButtonSoundsLibrary.Tag				=PageID.Sound;
				toggleButtonERPOptions.Tag					=PageID.Erp;
				toggleButtonERPTestEditor.Tag				=PageID.ErpTests;
				toggleButtonVideo.Tag					    =PageID.Video;
				toggleButtonConclusionTemplate.Tag			=PageID.Conclustions;
				toggleButtonFirsLibrary.Tag					=PageID.Firs;
				toggleButtonSpectrum.Tag					=PageID.Spectrum;
				toggleButtonIndex.Tag						=PageID.Indices;
				toggleButtonAmplitudeMaps.Tag				=PageID.Mapping;
				toggleButtonBandranges.Tag					=PageID.Bands;
				toggleButtonCorrelation.Tag					=PageID.Correlation;
				toggleButtonCalcPairs.Tag					=PageID.Pairs;

				foreach ( Elegant.Ui.Control c in flowLayoutPanelNavigationGroup.Controls )
				{
					if (c is Elegant.Ui.ButtonBase)
					{
						// Navigation buttons are made non-selectable so they do not take focus.
						c.SetStyle(ControlStyles.Selectable, false);
					}
				}

			}

			try
			{
				panelContent.SuspendLayout();

				// Both flags are true only in the input module with an input set that is neither
				// game nor acquisition; hardware and input buttons follow them.
				bool Vis_Configuration	= Program.IsInputModule && !IsGameSet && !IsAcquisitionSet;
				bool Vis_Montgages		= Program.IsInputModule && !IsGameSet && !IsAcquisitionSet;

				toggleButtonGeneral.Enabled				    = toggleButtonGeneral.Visible				= true;
				toggleButtonViewParams.Enabled			    = toggleButtonViewParams.Visible			= true;
				toggleButtonPrint.Enabled				    = toggleButtonPrint.Visible					= true;
				toggleButtonMontages.Enabled			    = toggleButtonMontages.Visible				= true;
				toggleButtonAboutProgram.Enabled		    = toggleButtonAboutProgram.Visible			= true;
				toggleButtonLabels.Enabled				    = toggleButtonLabels.Visible				= !Program.IsViewModule;
				toggleButtonArtifacts.Enabled				= toggleButtonArtifacts.Visible				= !Program.IsViewModule;
				toggleButtonPlugins.Enabled				    = toggleButtonPlugins.Visible				= !Program.IsViewModule;
				toggleButtonLicenseKey.Enabled              = toggleButtonLicenseKey.Visible   			= Vis_Licence;
				toggleButtonHardware.Enabled				= toggleButtonHardware.Visible				= Vis_Montgages;
				toggleButtonInputParameters.Enabled		    = toggleButtonInputParameters.Visible		= Vis_Configuration;
				toggleButtonCommutations.Enabled            = toggleButtonCommutations.Visible			= Program.IsInputModule;
				toggleButtonStimulationPrograms.Enabled     = toggleButtonStimulationPrograms.Visible	= Program.IsInputModule && !IsGameSet && !IsAcquisitionSet;
				toggleButtonSoundsLibrary.Enabled           = toggleButtonSoundsLibrary.Visible			= Program.IsInputModule && !IsGameSet && !IsAcquisitionSet;
				toggleButtonERPOptions.Enabled			    = toggleButtonERPOptions.Visible			= Vis_ERP;
				toggleButtonERPTestEditor.Enabled		    = toggleButtonERPTestEditor.Visible			= Vis_ERPEditor;
				toggleButtonVideo.Enabled				    = toggleButtonVideo.Visible					= Vis_Video;
				toggleButtonConclusionTemplate.Enabled      = toggleButtonConclusionTemplate.Visible	= Program.IsProcessingModule;
				toggleButtonFirsLibrary.Enabled				= toggleButtonFirsLibrary.Visible			= Program.IsProcessingModule;
				toggleButtonSpectrum.Enabled				= toggleButtonSpectrum.Visible				= Program.IsProcessingModule;
				toggleButtonIndex.Enabled					= toggleButtonIndex.Visible					= Program.IsProcessingModule;
				toggleButtonAmplitudeMaps.Enabled			= toggleButtonAmplitudeMaps.Visible			= Program.IsProcessingModule;
				toggleButtonBandranges.Enabled			    = toggleButtonBandranges.Visible			= !Program.IsViewModule;
				toggleButtonCorrelation.Enabled			    = toggleButtonCorrelation.Visible			= Program.IsProcessingModule;
				toggleButtonCalcPairs.Enabled			    = toggleButtonCalcPairs.Visible				= Program.IsProcessingModule;

				pictureBoxPrintSeparator.Visible            = true; 
				pictureBoxHardwarelSeparator.Visible		= Vis_Montgages || Vis_Configuration || Vis_Video;
				pictureBoxLibrariesSeparator.Visible		= Program.IsProcessingModule || (Program.IsViewModule && Vis_Licence);
				pictureBoxERPSeparator.Visible				= Vis_ERP;
				pictureBoxLicenseSeparator.Visible			= Vis_Licence;
				// In the view module with a licence the libraries separator shows and this one
				// hides; in every other case this separator shows.
				pictureBoxProcessSeparator.Visible			= !Program.IsViewModule || !Vis_Licence;
			}
			finally
			{
				panelContent.ResumeLayout(false);
				panelContent.PerformLayout();
			}

			if (!Init)
			{
				Elegant.Ui.ToggleButton Btn = GetPageButton(CurrentPageID);
				// A missing button, as for Unknown, counts as fine; only a found but disabled
				// button forces the switch to General.
				if (!(Btn == null || Btn.Enabled))
				{
					SwitchPage(PageID.General, true, false);
				}
			}
		}

		/// <summary>
		/// Presses exactly the button tagged with the target and releases all others; Unknown
		/// leaves pressed states untouched. In a selective session the whole left column and
		/// Restore defaults are hidden.
		/// </summary>
		public void UpdatePageButtons(PageID TargetPageID)
		{
			if (TargetPageID != PageID.Unknown)
			{
				foreach ( Control group in flowLayoutPanelNavigationGroup.Controls )
				{
					Elegant.Ui.ToggleButton Btn = group as Elegant.Ui.ToggleButton;
					if (Btn != null)
					{
						bool Idle=false;
						if (Btn.Tag!=null)
						{
							Idle=((PageID)Btn.Tag==TargetPageID);
						}
						Btn.Pressed = Idle;
					}
				}
			}

			bool IsSessionMode					= (Flags & ApplicationOptionsFlags.SelectiveSession) > 0;

			panelPageButtons.Visible = !IsSessionMode;
			panelCategories.Visible = !IsSessionMode;
			buttonDefault.Visible = !IsSessionMode;
		}

		/// <summary>
		/// Lists initialised pages whose edit level is not None. Eight IDs use localised captions;
		/// any other page is named by its enum value. With ShowAlert, one unsaved-changes message
		/// is shown and true is returned only when it closes with OK; in every other case the
		/// result is true.
		/// </summary>
		private bool IgnoreChanges(bool ShowAlert)
		{

			ParametersPageBase InitialPage=null;
			StringBuilder strb=new StringBuilder();
			bool DataChanged=false;

			foreach ( ParametersPageBase pg in Pages )
			{
				if (pg.PageInitialized)
				{
					PageEditLevel lev = pg.GetEditLevel();
					if (lev != PageEditLevel.None)
					{
						string PageName=null;
						switch ( pg.ID )
						{
						case PageID.Montages:
							{
								PageName=Strings.MontagesOptionsPage_Caption;
								break;
							}
						case PageID.Commutations:
							{
								PageName=Strings.CommutationsOptionsPage_Caption;
								break;
							}
						case PageID.FlashPrograms:
							{
								PageName=Strings.StimulationOptionsPage_Caption;
								break;
							}
						case PageID.Bands:
							{
								PageName=Strings.BandrangesOptionsPage_Caption;
								break;
							}
						case PageID.Firs:
							{
								PageName=Strings.FirsOptionsPage_Caption;
								break;
							}
						case PageID.Pairs:
							{
								PageName=Strings.PairsOptionsPage_Caption;
								break;
							}
						case PageID.Spectrum:
							{
								PageName=Strings.SpectrumOptionsPage_Caption;
								break;
							}
						case PageID.Correlation:
							{
								PageName=Strings.CorrelationOptionsPage_Caption;
								break;
							}
						default:
							{
								PageName=pg.ID.ToString();
								break;
							}
						}				
						if (!string.IsNullOrEmpty(PageName))
						{
							// Two edited pages A and B give "\n-A\n-B", and a line break is
							// appended before the message is shown.
							strb.AppendFormat("\n-{0}", PageName);
							DataChanged=true;
						}
					}
					if (pg.ID == CurrentPageID)
					{
						InitialPage=pg;
					}
				}
			}

			if (DataChanged)
			{
				if (ShowAlert)
				{
					strb.AppendLine("");

					int ret = ErrorManager.ProcessError( EEG9ErrorCode.API_UnsavedChanges, strb.ToString(), null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true );
					return ret == (int)DialogResult.OK;
				}
			}
			return true;
		}

		/// <summary>
		/// On Cancel the user is first asked about unsaved edits. Then a switch to Unknown runs,
		/// with CancelSequence skipping the save on cancel; on OK the current page can still refuse
		/// through CanLeave and keep the dialog open.
		/// </summary>
		private bool CloseAllowed()
		{
			bool CancelSeq = DialogResult == DialogResult.Cancel;
			if (CancelSeq)
			{
				if (!IgnoreChanges(true))
				{
					return false;
				}
			}
			bool SwitchAllowed = SwitchPage(PageID.Unknown, false, CancelSeq);
			return SwitchAllowed;
		}

		/// <summary>
		/// Each close attempt in a session passes through here. Only an allowed close runs the OK
		/// or Cancel delegate. Window bounds are stored even when the close is refused.
		/// </summary>
		private void ApplicationOptionsDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			bool CloseAllowedNow = CloseAllowed();

			VisibleButInCloseNow = CloseAllowedNow;

			if (CloseAllowedNow)
			{
				if (DialogResult == DialogResult.OK)
				{
					if (OKAction != null)
					{
						OKAction(AppSharedData);
					}
				}
				else if (DialogResult == DialogResult.Cancel)
				{
					if (CancelAction != null)
					{
						CancelAction(AppSharedData);
					}
				}
			}

			e.Cancel = !CloseAllowedNow;

			Config.Data.LayoutPar.StoreWindowsBoundsAttributes( this, WindowsBoundsType.ControlPanelOptions, false );
		}

		/// <summary>
		/// The current page validates through CanSave(false); a refusal stops Apply without any
		/// message from here.
		/// </summary>
		private void buttonApply_Click(object sender, EventArgs e)
		{
			ParametersPageBase Npage=GetPage(CurrentPageID);
			if (Npage != null)
			{
				if (!Npage.CanSave(false))
				{
					return;
				}
			}
			ApplySettings(ApplyAction);
		}

		/// <summary>
		/// Needs a Yes to the confirmation. IgnoreChanges with false shows nothing and returns
		/// true, so it does not stop the restore.
		/// </summary>
		private void buttonDefault_Click(object sender, EventArgs e)
		{
			DialogResult r = MBox.ShowSplitted(Strings.ErrorMsg_AskRestoreDefaults, SystemIcons.Warning,
				MessageBoxButtons.YesNo, MBoxFlags.RTL);
			if (r != DialogResult.Yes)
			{
				return;
			}
			if (!IgnoreChanges(false))
			{
				return;
			}
			ApplySettings(DefaultAction);
		}

		/// <summary>
		/// Buttons without a Tag are ignored; the switch is not forced, so the current page may
		/// refuse.
		/// </summary>
		private void navigationToggleButton_Click(object sender, EventArgs e)
		{
			Elegant.Ui.ToggleButton b = sender as Elegant.Ui.ToggleButton;
			if (b != null)
			{
				if (b.Tag != null)
				{
					PageID pID = (PageID)b.Tag;
					SwitchPage(pID, false, false);
				}
			}
		}

		private void ApplicationOptionsDlg_Shown(object sender, EventArgs e)
		{
			// Forced switch on first show. CurrentPageID already equals the target, so no leave
			// step runs and the page is simply entered.
			SwitchPage(CurrentPageID, true, false);
		}

		/// <summary>
		/// Invoke runs the refresh on the dialog's UI thread and blocks the raiser until it
		/// finishes: buttons are re-evaluated, every page updates licence-dependent controls, then
		/// Apply and Restore defaults are re-enabled or disabled.
		/// </summary>
		private void EnabledFeaturesChanged(
			object sender,
			EnabledFeaturesChangedEventArgs e)
		{
			this.Invoke(new Action(() =>
			{
				InitPageButtons(false);
				foreach (var page in Pages)
				{
					page.UpdateLicenseDependentControls();
				}

				UpdateButtons();
			}));
			
		}

		/// <summary>
		/// TuneView runs before restoring saved bounds, which are given a 1200 by 770 fallback
		/// rectangle and the system scale factor. Any page already in the content panel is hidden;
		/// the Shown handler later shows the current one.
		/// </summary>
		private void ApplicationOptionsDlg_Load(object sender, EventArgs e)
		{
			TuneView();
			Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(
				this, 
				WindowsBoundsType.ControlPanelOptions, 
				new Rectangle(0, 0, 1200, 770),
				SizingAndSpacing.systemScaleFactor );

			foreach(Control c in panelContent.Controls)
			{
				if( c is ParametersPageBase)
				{
					c.Hide();
				}
			}
		}

		/// <summary>
		/// Applies the skin panel colour, localises texts and then sizes the navigation column,
		/// since sizing measures the localised texts. Runs on load and after a language or theme
		/// change.
		/// </summary>
		public void TuneView()
		{
			tableLayoutPanelButtons.BackColor = Color.Transparent;
			Color color = Skin.GetPanelBackColor();
			this.BackColor = color;
			panelContent.BackColor = color;
			separatorPageButtons.BackColor = color;

			Localize();
			EqualizeButtons( true );

			IsScaled = true;
		}

		/// <summary>
		/// The column width comes from the widest navigation button text and the Restore defaults
		/// text, the latter measured with a 500-pixel layout width. Separators lose docking and get
		/// 8 scaled pixels less than buttons.
		/// </summary>
		public void EqualizeButtons(bool workOnVisibleOnly = false)
		{
			try
			{
				SuspendLayout();

				float MaxWidth=0;
				float StringS, StringW;
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Near;
				format.Trimming = StringTrimming.None;
				using(Graphics g=flowLayoutPanelNavigationGroup.CreateGraphics())
				{
					foreach ( Elegant.Ui.Control c in flowLayoutPanelNavigationGroup.Controls )
					{
						if (c is Elegant.Ui.ButtonBase)
						{
							SizeF NewSize=g.MeasureString(((Control)c).Text, ((Control)c).Font);
							StringW=NewSize.Width;
							if (StringW>MaxWidth)
							{
								MaxWidth=StringW;
							}
						}
					}
					// DrawString uses string formatting, include this code
					SizeF SF=g.MeasureString(buttonDefault.Text, buttonDefault.Font, 500, format);
					StringW=SF.Width;
					if (StringW>MaxWidth)
					{
						MaxWidth=StringW;
					}
				}
				format.Dispose();

				StringS = MaxWidth;
				// If ScaledPixels returns its argument unchanged and the widest text is 150.0
				// wide, buttons get 166, separators 158, the column 170 and the outer panel 188.
				int finalWidth = Ralvidor.CommonData.CommonProc.FloorDown(StringS) + SizingAndSpacing.ScaledPixels( 16 );

				foreach ( Elegant.Ui.Control c in flowLayoutPanelNavigationGroup.Controls )
				{
					if(c is Elegant.Ui.ButtonBase)
					{
						((Control)c).Width = finalWidth;
					}
					else
					{
						((Control)c).Dock = DockStyle.None;
						((Control)c).Width = finalWidth - SizingAndSpacing.ScaledPixels( 8 );
					}
				}

				flowLayoutPanelNavigationGroup.Width =
					finalWidth + SizingAndSpacing.ScaledPixels( 2 ) + SizingAndSpacing.ScaledPixels( 2 );

				panelPageButtons.Width = 
					flowLayoutPanelNavigationGroup.Width + 
					SizingAndSpacing.ScaledPixels( 16 ) +
					SizingAndSpacing.ScaledPixels( 2 );
			}
			finally
			{
				ResumeLayout(true);
			}
		}

		/// <summary>
		/// In a normal session Apply is always enabled; in a selective session only when the page
		/// allows it, and with no page it keeps its state. Restore defaults needs an idle device,
		/// no selective session, no disabling flag and a parent document whose capabilities are not
		/// None and include neither PlayNow nor RestoreCurrentTest.
		/// </summary>
		private void UpdateButtons()
		{
			bool IsSelectiveSession=(Flags&ApplicationOptionsFlags.SelectiveSession)>0;
			bool IsDefaultsRestoringDisabled=(Flags&ApplicationOptionsFlags.DisableDefaultsRestoring)>0;

			ParametersPageBase page=GetPage(CurrentPageID);
			if (page!=null)
			{
				buttonApply.Enabled = page.ApplyAvailable || !IsSelectiveSession;
			}

			bool StatusAllowsRestorDefaults = false;
			if (ParentDocForm != null && ParentDocForm.Capabilities != GlobalInterfaceCapabilities.None)
			{
				bool ControllerIsAnalysingActiveTest = ((ParentDocForm.Capabilities & GlobalInterfaceCapabilities.PlayNow) > 0)  ||  ((ParentDocForm.Capabilities & GlobalInterfaceCapabilities.RestoreCurrentTest) > 0);
				StatusAllowsRestorDefaults = !ControllerIsAnalysingActiveTest;
			}

			buttonDefault.Enabled = Program.DeviceController.IsIdle && !IsSelectiveSession && !IsDefaultsRestoringDisabled && StatusAllowsRestorDefaults;
		}


		/// <summary>
		/// Buttons not assigned here keep their designer text, which EqualizeButtons then measures
		/// as is.
		/// </summary>
		private void Localize()
		{
			Text				    = Strings.ApplicationOptionsDlg_Caption;

			buttonOK.Text			= CommonStrings.Common_OK;
			buttonCancel.Text		= CommonStrings.Common_Cancel;
			buttonDefault.Text		= Strings.ApplicationOptionsDlg_buttonDefault_Text;
			buttonApply.Text		= CommonStrings.Common_Apply;

			buttonOK.ScreenTip.Text					= Strings.ApplicationOptionsDlg_buttonOK_Tip;
			buttonCancel.ScreenTip.Text				= Strings.ApplicationOptionsDlg_buttonCancel_Tip;
			buttonDefault.ScreenTip.Text			= Strings.ApplicationOptionsDlg_buttonDefault_Tip;
			buttonApply.ScreenTip.Text			    = Strings.ApplicationOptionsDlg_ButtonApplyElements_Tip;

			toggleButtonConclusionTemplate.Text		= Strings.ApplicationOptionsDlg_ToggleButtonConclusionTemplates_Text;
			toggleButtonPlugins.Text				= Strings.ApplicationOptionsDlg_ToggleButtonPlugins_Text;

			toggleButtonGeneral.Text				= Strings.ApplicationOptionsDlg_ToggleButtonGeneral_Text;
			toggleButtonLabels.Text					= Strings.ApplicationOptionsDlg_ToggleButtonLabels_Text;
			toggleButtonArtifacts.Text				= Strings.ApplicationOptionsDlg_ToggleButtonArtifacts_Text;
			toggleButtonLicenseKey.Text				= Strings.ApplicationOptionsDlg_ToggleButtonLicenseKey_Text;
			toggleButtonPrint.Text					= Strings.ApplicationOptionsDlg_ToggleButtonPrint_Text;
			toggleButtonAboutProgram.Text			= Strings.ApplicationOptionsDlg_ToggleButtonAboutProgram_Text;
			toggleButtonViewParams.Text				= Strings.ApplicationOptionsDlg_ToggleButtonViewParams_Text;
			toggleButtonMontages.Text				= Strings.ApplicationOptionsDlg_ToggleButtonMontages_Text;
			toggleButtonBandranges.Text				= Strings.ApplicationOptionsDlg_ToggleButtonBandRanges_Text;
			toggleButtonCommutations.Text			= Strings.ApplicationOptionsDlg_ToggleButtonCommutations_Text;
			toggleButtonInputParameters.Text		= Strings.ApplicationOptionsDlg_ToggleButtonInputParameters_Text;
			toggleButtonHardware.Text				= Strings.ApplicationOptionsDlg_ToggleButtonDevices_Text;
			toggleButtonStimulationPrograms.Text	= Strings.ApplicationOptionsDlg_ToggleButtonStimulationPrograms_Text;
			toggleButtonSoundsLibrary.Text			= Strings.ApplicationOptionsDlg_ToggleButtonSoundLibrary_Text;
			toggleButtonERPOptions.Text				= Strings.ApplicationOptionsDlg_ToggleButtonERP_Text;
			toggleButtonERPTestEditor.Text			= Strings.ApplicationOptionsDlg_ToggleButtonERPEditor_Text;
			toggleButtonVideo.Text			        = Strings.ApplicationOptionsDlg_ToggleButtonVideo_Text;

			toggleButtonConclusionTemplate.ScreenTip.Text   = Strings.ApplicationOptionsDlg_ToggleButtonConclusionTemplates_Tip;
			toggleButtonPlugins.ScreenTip.Text              = Strings.ApplicationOptionsDlg_ToggleButtonPlugins_Tip;

			toggleButtonGeneral.ScreenTip.Text              = Strings.ApplicationOptionsDlg_ToggleButtonGeneral_Tip;
			toggleButtonLabels.ScreenTip.Text               = Strings.ApplicationOptionsDlg_ToggleButtonLabels_Tip;
			toggleButtonArtifacts.ScreenTip.Text            = Strings.ApplicationOptionsDlg_ToggleButtonArtifacts_Tip;
			toggleButtonLicenseKey.ScreenTip.Text           = Strings.ApplicationOptionsDlg_ToggleButtonLicenseKey_Tip;
			toggleButtonPrint.ScreenTip.Text                = Strings.ApplicationOptionsDlg_ToggleButtonPrint_Tip;
			toggleButtonAboutProgram.ScreenTip.Text         = Strings.ApplicationOptionsDlg_ToggleButtonAboutProgram_Tip;
			toggleButtonViewParams.ScreenTip.Text           = Strings.ApplicationOptionsDlg_ToggleButtonViewParams_Tip;
			toggleButtonMontages.ScreenTip.Text             = Strings.ApplicationOptionsDlg_ToggleButtonMontages_Tip;
			toggleButtonBandranges.ScreenTip.Text           = Strings.ApplicationOptionsDlg_ToggleButtonBandRanges_Tip;
			toggleButtonCommutations.ScreenTip.Text         = Strings.ApplicationOptionsDlg_ToggleButtonCommutations_Tip;
			toggleButtonInputParameters.ScreenTip.Text      = Strings.ApplicationOptionsDlg_ToggleButtonInputParameters_Tip;
			toggleButtonHardware.ScreenTip.Text             = Strings.ApplicationOptionsDlg_ToggleButtonDevices_Tip;
			toggleButtonStimulationPrograms.ScreenTip.Text  = Strings.ApplicationOptionsDlg_ToggleButtonStimulationPrograms_Tip;
			toggleButtonSoundsLibrary.ScreenTip.Text        = Strings.ApplicationOptionsDlg_ToggleButtonSoundLibrary_Tip;
			toggleButtonERPOptions.ScreenTip.Text           = Strings.ApplicationOptionsDlg_ToggleButtonERP_Tip;
			toggleButtonERPTestEditor.ScreenTip.Text        = Strings.ApplicationOptionsDlg_ToggleButtonERPEditor_Tip;
			toggleButtonVideo.ScreenTip.Text                = Strings.ApplicationOptionsDlg_ToggleButtonVideo_Tip;
		}

		/// <summary>
		/// One-pixel divider docked to the left edge of the form, kept out of the tab order.
		/// </summary>
		private void CreateDivider()
		{
			divider = new Divider(false);
			divider.Width = 1;
			divider.Dock = DockStyle.Left;
			divider.TabStop = false;
			Controls.Add(divider);
		}

		/// <summary>
		/// A null action does nothing. The current page is left with a forced switch that saves its
		/// parameters, the action runs, and shortcuts reload on change. Every page's edit level is
		/// reset; on change each page is reinitialised at its next visit, and a forced switch back
		/// re-enters the remembered page. The wait cursor appears only after the action has
		/// returned.
		/// </summary>
		private void ApplySettings(Func<ApplOptSessionSharedData,bool> action)
		{
			if (action == null)
			{
				return;
			}

			Cursor CurCur = Cursor;
			PageID CurPageID = CurrentPageID;

			SwitchPage(PageID.Unknown, true, false);

			bool HasChanges= action(AppSharedData);

			try
			{
				Cursor = Cursors.WaitCursor;

				if (HasChanges)
				{
					SCEditor.FillFrom(AppSharedData.UserShortcuts);
				}

				// Example: same language but a new theme makes ThemeWasChanged true, so HasChanges
				// becomes true even when the action returned false.
				bool ThemeWasChanged = CurrentLanguage != AppSharedData.conf.Language ||
				                 !(CurrentTheme == AppSharedData.conf.VisualTheme);
				CurrentLanguage = AppSharedData.conf.Language;
				CurrentTheme = AppSharedData.conf.VisualTheme;

				HasChanges = HasChanges || ThemeWasChanged;

				AppSharedData.ClearAffections();

				foreach ( ParametersPageBase page in Pages )
				{
					if (HasChanges)
					{
						page.PageInitialized = false;
					}

					if (ThemeWasChanged)
					{
						page.PageViewTuned = false;
					}

					page.ResetEditLevel();
				}

				panelCategories.Refresh();

				if (ThemeWasChanged)
				{
					TuneView();
					InitPageButtons(false);
				}

				SwitchPage(CurPageID,true,false);
			}
			finally
			{
				Cursor = CurCur;
			}
		}

		/// <summary>
		/// Called from SwitchPage only in test mode; it shows the otherwise hidden label with input
		/// set and device text.
		/// </summary>
		public void UpdateDebugInfo()
		{
			labelHardwareResource.Visible = true;
			labelHardwareResource.Text = GetHardwareResourceSubTitle();
		}

		/// <summary>
		/// Gives "(INPUT SET=" plus the active set name and ") ", then each resource's text, or NO
		/// DEVICE SELECTED for an empty list, then "+ (I.PULSE)" when requested. A null list adds
		/// no device text, and outside test mode the result is empty.
		/// </summary>
		private string GetHardwareResourceSubTitle()
		{
			StringBuilder o = new StringBuilder();
			if (Program.TestModeEnabled)
			{
				bool PulseRequested = false;
				List<Resource_MultiChannel> rs =
					AppSharedData.ResMan.GetResourcesFromDeviceDescriptions(DeviceDescriptionEngageMode.Selected, ref PulseRequested);

				o.Append("(INPUT SET=" + AppSharedData.conf.InputDefPar.ActiveSetType.ToString() + ") ");

				if (rs != null)
				{
					if (rs.Count > 0)
					{
						foreach ( Resource_MultiChannel r in rs )
						{
							if (r != null)
							{
								o.Append(r.ToString() + "  ");
							}
						}
					}
					else
					{
						o.Append("NO DEVICE SELECTED");
					}
				}
				if (PulseRequested)
				{
					o.Append("+ (I.PULSE)");
				}
			}

			return o.ToString();
		}
	}
}
