/*
 * Hosts a popup for a single EEG channel and for all channels of the view. The single-channel tab
 * covers the hide flag, the vertical offset in microvolts, moving the channel up or down, and the
 * embedded group parameter editor. The all-channels tab covers bulk show and hide and moving every
 * channel to group 0. The constructor builds the offset slider popup and the parameter editor
 * once. Setup must then bind a session and a channel before any handler runs. Handlers write into
 * the session's view channels and ask the owner form and EEG window to redraw. The
 * UpdatingControls flag keeps programmatic refreshes from writing back into the channel, and
 * hiding the popup drops the session reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;
using Ralvidor.EEG9.Managers;

using Elegant.Ui;

using Ralvidor.EEG9.Dialogs;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Popup menu for a single channel and for all channels of the view.
	/// </summary>
	public partial class ChannelMenuEx : System.Windows.Forms.UserControl
	{
	    /// <summary>
	    /// Hides the hosting popup if one was supplied; hiding it raises popupVisibleChanged, which
	    /// ends the session binding.
	    /// </summary>
	    public void HidePopup()
	    {
	        if (popup != null)
	            popup.Hide();
	    }

		/// <summary>
		/// The popup that hosts this control; its VisibleChanged event is the signal that the user
		/// has finished with the menu.
		/// </summary>
		private Popup popup;
		/// <summary>
		/// Null when the constructor's owner is not a DocumentForm; in that case the constructor
		/// stops early and the rest of the setup never happens.
		/// </summary>
		private DocumentForm OwnerForm;
        private LeadGroupParametersEditor paramEditor;
		/// <summary>
		/// Drop-down slider that mirrors numericUpDownOffset; the numeric box is the only path that
		/// writes the offset to channels.
		/// </summary>
		private OffsetSlider offsetSlider;
		private bool InteractivityEnabled;
		/// <summary>
		/// Gating flags recomputed by SetupControlStates for every Setup call and pushed to
		/// paramEditor and the local controls.
		/// </summary>
		private bool ParametersModifyEnabled;
		private bool HideEnabled;
		private bool InvertEnabled;
        /// <summary>
        /// Not reset at the start of SetupControlStates, so it keeps its earlier value when the
        /// session has no ActiveView.
        /// </summary>
        private UTID FirstUIDType;
		/// <summary>
		/// Enumeration ID passed to Setup; values of zero or below mean no single channel, only the
		/// all-channels tab.
		/// </summary>
		private int ChannelEnumerationID;
		/// <summary>
		/// Group of the current view channel; 0 when there is no channel, and 0 is the group that
		/// MakeShowMaster and MakeAllToMaster treat as master.
		/// </summary>
		private int groupID;
		/// <summary>
		/// Magnitude of the input channel's units per sample, 1 when no channel is bound.
		/// </summary>
		private float UPS;
        private float InputGate;
        /// <summary>
        /// Channel taken from session.View, as opposed to the ActiveView channel with the same
        /// enumeration ID that the offset handler also updates.
        /// </summary>
        private ViewCompositeChannel current_ViewChannel;
        private Session session;
        private bool MontageInteractivityEnabled = true;
        /// <summary>
        /// True while code, not the user, is changing the offset controls, so
        /// numericUpDownOffset_ValueChanged ignores those changes.
        /// </summary>
        private bool UpdatingControls;
        /// <summary>
        /// Measure units of the input channel, handed to the offset slider; stays Unknown until a
        /// channel is bound.
        /// </summary>
        private MeasureUnits Units = MeasureUnits.Unknown;

		public ChannelMenuEx(Popup popup, System.Windows.Forms.Form owner)
		{
			// Designer layout must exist first, because the slider below reads the numeric box's
			// designer bounds and the editor is added to tabChannel.
			InitializeComponent();

            this.popup = popup;
            this.OwnerForm = owner as DocumentForm;

            // Everything after this point needs DocumentForm members, so a different owner type
            // gets a bare control with no slider, no editor and no visibility handler.
            if (OwnerForm == null)
            {
                return;
            }

            this.AutoScaleMode = AutoScaleMode.Dpi;


            try
            {
                // Layout is suspended while paddings and the editor change, and the finally block
                // resumes it even if construction throws.
                SuspendLayout();
                this.Padding = new Padding(0);
                this.Margin = new Padding(0);
                panelMain.Padding = new Padding(0);
                panelMain.Margin = new Padding(0);

                tabChannel.Padding = new Padding(14, 14, 14, 14);
                tabChannel.Margin = new Padding(0,0,0,0);

                this.popup.VisibleChanged += new EventHandler(popupVisibleChanged);

                // The slider starts with the designer range of plus and minus one billion;
                // UpdateOffsetBounds narrows it to the group's range once Setup runs.
                offsetSlider = new OffsetSlider((int)numericUpDownOffset.Minimum, (int)numericUpDownOffset.Maximum, (int)numericUpDownOffset.Value);
                offsetSlider.EventValueChanged += new EventHandler<OffsetSlider.ValueChangedEventArgs>(offsetSlider_ValueChanged);

                // The slider lives in its own popup owned by the drop-down button; it opens at the
                // mouse point without animation and closes on a click on the drop-down.
                Popup offsetSliderPopup = new Popup(dropDownOffsetSlider);
                offsetSliderPopup.Child = offsetSlider;                
                offsetSliderPopup.HideByClickingOnParentControl = true;
                offsetSliderPopup.PlacementMode = PopupPlacementMode.MousePointBottom;
                offsetSliderPopup.AllowAnimation = false;
                offsetSliderPopup.HidingAnimationEnabled = false;
                offsetSliderPopup.Owner = dropDownOffsetSlider;
                dropDownOffsetSlider.Popup = offsetSliderPopup;
                offsetSliderPopup.HideByClickingOnParentControl = true;

                // paramEditor
                paramEditor = new LeadGroupParametersEditor();
                paramEditor.Dock = DockStyle.Top;
                paramEditor.InitDynamicUpdateEvents(OwnerForm);
                // The scaled top padding of 105 keeps the docked editor's content below the hide
                // checkbox and the offset row, which the designer places in the top 93 or so
                // pixels of the tab.
                int v = SizingAndSpacing.ScaledPixels(105);
                paramEditor.Padding = new Padding(0, v, 0, 0);
                paramEditor.Margin = new Padding(0);
                paramEditor.Height = SizingAndSpacing.ScaledPixels(350);
                // The control is sized as the editor height plus 70 scaled pixels, so the tab
                // strip and close button fit above it.
                Height = paramEditor.Height + SizingAndSpacing.ScaledPixels(70);
                paramEditor.ParameterChanged += new LeadGroupParameterChangedEventHandler(OnParameterChanges);

                this.tabChannel.Controls.Add(this.paramEditor);

                buttonUp.Visible = true;
                buttonDown.Visible = true;
            }
            finally
            {
                ResumeLayout();
            }

		}

		private bool IsIndividual
		{
			// Nonzero means the channel belongs to a group other than group 0.
			get { return groupID != 0; }
		}

        private ElectrodeGroupManager GetElectrodeGroupManager()
        {
            // Returns the group manager only when every link from session to Groups is non-null,
            // so PopulateGroups gets either a usable manager or null.
            if (session != null && session.Input != null && session.Input.Commutation != null && session.Input.Commutation.GroupManager != null && session.Input.Commutation.GroupManager.Groups != null)
                return session.Input.Commutation.GroupManager;
            else
                return null;
        }


        /// <summary>
        /// The order matters here. The session is stored first because every step reads it.
        /// SetupControlStates sets groupID and current_ViewChannel, which UpdateOffsetBounds and
        /// UpdateControlStates depend on. The offset bounds are set before UpdateControlStates
        /// copies the channel's shift into the numeric box, so a shift inside the new range is not
        /// rejected.
        /// </summary>
        public void Setup(Session session, int ChannelEnumID)
		{
		    this.session = session;
            TuneView();
            SetupControlStates(ChannelEnumID);
            
            // Filter lists are rebuilt from the session and the global config on every Setup, then
            // handed to the editor's filter selectors.
            FilterContainer fc = ResourceManager.UpdateFilterContainer(session, Config.Data, false);
            paramEditor.PopulateFilters(fc);

            paramEditor.PopulateGroups(GetElectrodeGroupManager());
 
			UpdateOffsetBounds();
            UpdateSelectors();
            UpdateControlStates();
			Focus();
		}

		private void TuneView()
		{
			// Texts are set before sizes, because ResizeControls measures the localized checkbox
			// text.
			Localize();
            ResizeControls();
		}

		private void Localize()
		{
            this.separatorOffset.Text = Strings.ChannelMenuDlg_Offset_Separator_Title;

            this.tabAll.Text = Strings.ChannelMenuDlg_TabAll_Text;
            this.checkBoxHide.Text = Strings.ChannelMenuDlg_CheckBoxHide_Text;
            this.checkBoxHide.ScreenTip.Text = Strings.ChannelMenuDlg_CheckBoxHide_Tip;

            // Builds the label from the localized word and the micro and volt symbols, so the unit
            // text follows CommonStrings.
            this.labelOffset.Text = Strings.ChannelMenuDlg_Offset_Label_Text + ", " + CommonData.CommonStrings.Micro + CommonData.CommonStrings.Volt + ":";
            // A single tooltip string is shared by the slider drop-down, the numeric box and the
            // label.
            string tooltip = this.dropDownOffsetSlider.ScreenTip.Text = this.numericUpDownOffset.ScreenTip.Text = Strings.ChannelMenuDlg_Offset_Tip;
            this.labelOffset.ScreenTip.Text = tooltip;


            this.buttonResetOffset.ScreenTip.Text = Strings.ChannelMenuDlg_OffsetReset_Tip;
            this.buttonUp.ScreenTip.Text = Strings.MontagesOptionsPage_buttonUpLead_Tip;
            this.buttonDown.ScreenTip.Text = Strings.MontagesOptionsPage_buttonDownLead_Tip;

			// Default texts for the all-channels buttons; SetupControlStates replaces the hide-all
			// text with a per-channel version when a channel is bound.
			this.buttonHideAllLeads.ScreenTip.Text = this.buttonHideAllLeads.Text = Strings.ChannelMenuDlg_ButtonHideAll_Text;
			this.buttonShowAllLeads.ScreenTip.Text = this.buttonShowAllLeads.Text = Strings.ChannelMenuDlg_ButtonShowAll_Text;
			this.buttonShowMasterLeads.ScreenTip.Text = this.buttonShowMasterLeads.Text = Strings.ChannelMenuDlg_ButtonShowEEG_Text;
			this.buttonAllToMasterLeads.ScreenTip.Text = this.buttonAllToMasterLeads.Text = Strings.ChannelMenuDlg_ButtonGroupAll_Text;

			this.buttonClose.ScreenTip.Text = Strings.ChannelMenuDlg_ButtonClose_Tip;


            paramEditor.Localize();
		}
        private void ResizeControls()
        {
            SizingAndSpacing.SetCheckBoxWidth(this.checkBoxHide);        
            numericUpDownOffset.ResizeControls();        
            paramEditor.ResizeControls();
        }



		#region Boring crap


		private void popupVisibleChanged(
			object sender, EventArgs e)
		{
			// Acts only when the popup becomes hidden. It fires the last active lead index to the
			// EEG window and then clears the session, after which UpdateControlStates returns
			// early and the offset handler does nothing.
			if (!popup.Visible)
			{
				EEGWindow EEGW = OwnerForm.GetOriginalEegWindow(session);
				if (EEGW != null)
				{
					int paramID = session.Parameters.LastActiveLeadPositionIndex;
					EEGW.FirePerformViewOperation(
						ViewOperationEx.ActiveLeadPositionIndexChanging, paramID, 0, true);

				}
				session = null;
			}
		}


		/// <summary>
		/// Shortens a name until its measured width fits Length. Each pass drops four characters
		/// and appends three dots, so the string shrinks by one character. "ABCDEFGH" becomes
		/// "ABCD...", then "ABC...", then "AB...". Names under four characters and null come back
		/// unchanged.
		/// </summary>
		private string GetCutString(string Name, float Length, Graphics g, Font f)
		{
			if (Name != null)
			{
				string buttonName = (string)Name.Clone();
				if (buttonName.Length < 4)
				{
					return buttonName;
				}

				while (g.MeasureString(buttonName, f).Width > Length)
				{
					buttonName = buttonName.Substring(0, buttonName.Length - 4) + "...";
				}
				return buttonName;
			}
			else return Name;

		}


		private void SetupControlStates(int channelEnumID)
		{
			// Resets every per-channel field first, so nothing from the previously shown channel
			// survives when the new ID names no channel.
			groupID = 0;
			current_ViewChannel = null;
			InteractivityEnabled = false;
			ParametersModifyEnabled = false;
			HideEnabled = false;
			InvertEnabled = false;
			UPS = 1;
            InputGate = 1;

			ChannelEnumerationID = channelEnumID;

			UID UID = Essentials.UID.ChannelGND;
			UID refUID = Essentials.UID.ChannelGND;
			string name = null;
		    // This Graphics object is used to measure the tab name and the checkbox width, and it
		    // is disposed once both are done.
		    Graphics g = this.CreateGraphics();
		    string tabName = "";

			if (ChannelEnumerationID > 0)
			{
				if (session.ActiveView != null)
				{
					// Name and type come from ActiveView, while current_ViewChannel below comes
					// from View, both looked up by the same enumeration ID.
					ViewCompositeChannel vc = session.ActiveView.GetChannelByEnumID(ChannelEnumerationID);
                    if (vc != null)
					{
						UID = vc.UID;
						refUID = vc.REF_UID;
						name = vc.Name;
					}                    
                    FirstUIDType = UIDDefaultsEx.GetType(UID);
				}
                if (session.View != null)
				{
					current_ViewChannel =
						session.View.GetChannelByEnumID(ChannelEnumerationID);
				}
                
			}
            
            // Montage editing, hiding included, is turned off when the view's service ID is
            // "devicedefault".
            MontageInteractivityEnabled = session.View.Parameters.ServiceID != "devicedefault";

			if (current_ViewChannel != null)
			{
				UID = current_ViewChannel.UID;
				refUID = current_ViewChannel.REF_UID;

                // Scaling data comes from the input channel whose UID matches the view channel.
                InputCompositeChannel ic = session.Input.GetChannel(UID);
                
                // A negative units-per-sample is flipped to its magnitude, so -0.5 gives 0.5.
                UPS = (ic.UnitsPerSample > 0) ? ic.UnitsPerSample : (-ic.UnitsPerSample);
                // Worked number: 16 bits at 0.5 units per sample gives 65536 * 0.5 = 32768 units.
                // The power of two is computed in double, so BitsPerSample of 32 or more does not wrap around.
                InputGate = (float)(Math.Pow(2, ic.BitsPerSample) * UPS);
                Units = ic.Units;

				groupID = current_ViewChannel.GroupID;

				// Telemetry channels get the offset controls and editor parameters disabled.
				ParametersModifyEnabled =
					(FirstUIDType != UIDTypeEx.Telemetry);
				// Interaction needs all three conditions: the data transfer server is not started,
				// montage interactivity is on, and no test signal is active.
				InteractivityEnabled =
					!DataTransfer.isServerStarted
					&& MontageInteractivityEnabled
					&& !session.SharedParameters.TestSignalActive;
                HideEnabled = MontageInteractivityEnabled;

				InvertEnabled =
					UIDDefaultsEx.IsInvertable(UID);

				// When the view channel has no name, one is derived from the channel and reference
				// UIDs against the session input.
				if (string.IsNullOrEmpty(name))
				{
					name = UID.DiscoverName(refUID, session.Input, null);
				}

                // The tab caption is cut to the hide-all button width minus 25 scaled pixels, so
                // the same name also fits in that button's formatted text.
                tabName = GetCutString(name,
    					this.buttonHideAllLeads.Width - SizingAndSpacing.ScaledPixels(25), 
                        g, this.Font);
			}

            
            SizingAndSpacing.SetCheckBoxWidth(this.checkBoxHide, g);
            g.Dispose(); 

            // Counts as displayed only when Display is exactly 1.
            var displayed = (current_ViewChannel != null) ? (current_ViewChannel.Display == 1) : false;

            if (session.View != null)
                paramEditor.SetupControlStates(session.View.GroupManager, groupID);

            paramEditor.ChannelDisplayed = displayed; 
            paramEditor.ParametersModifyEnabled = ParametersModifyEnabled;
            paramEditor.InteractivityEnabled = InteractivityEnabled;
            paramEditor.InvertEnabled = InvertEnabled;

            paramEditor.FilterSelectEnabled = OwnerForm.FilterSelectEnabled_External; 

            // Tabs are cleared and added again, so tabChannel exists only when a channel is bound
            // and tabAll is always the last tab.
            tabControlChannels.TabPages.Clear();
			if (current_ViewChannel != null)
			{
                tabChannel.Visible = true;
                tabChannel.Enabled = true;

				this.tabControlChannels.TabPages.Add(tabChannel);

                if (tabControlChannels.SelectedTabPage != tabChannel)
                    tabControlChannels.SelectedTabPage = tabChannel;
            
                tabChannel.Text = tabName;

                // With a channel bound, the hide-all button becomes "hide all except" this
                // channel, which matches MakeHideAll keeping the current channel visible.
                buttonHideAllLeads.ScreenTip.Text = 
                    buttonHideAllLeads.Text = 
                        string.Format(Strings.ChannelMenuDlg_ButtonHideAllExcept_Text, tabName);
			}
			else 
            {
                if (tabControlChannels.SelectedTabPage != tabAll)
                    tabControlChannels.SelectedTabPage = tabAll;
            
                 tabChannel.Text = "";
                 buttonHideAllLeads.Text = Strings.ChannelMenuDlg_ButtonHideAll_Text;
            }

            this.tabControlChannels.TabPages.Add(tabAll);


        }

        private void UpdateOffsetBounds()
        {
            // Does nothing when the group lookup returns null, and the numeric box keeps its
            // previous bounds.
            var lg = session.View.GroupManager.GetGroup(groupID, true);

            if (lg != null)
            {
                double lgdGainFactor = GainCodeExtentions.GainCodeToGainFactor(lg.Gain);
                // The range is ten times the group's gain factor, widened to the channel's current
                // shift if that is larger. A factor of 50 gives ±500, and a shift of -700 widens
                // it to ±700.
                double maxOffset = lgdGainFactor * 10;

                if (current_ViewChannel != null && Math.Abs(current_ViewChannel.GShift) > maxOffset)
                    maxOffset = Math.Abs(current_ViewChannel.GShift);


                try
                {
                    // Moving Minimum and Maximum can change the box's value, so this flag makes
                    // the value handler ignore that change instead of writing it into the channel.
                    UpdatingControls = true;

                    // The slider takes the configured plot polarity as -1 when minus is up and 1
                    // otherwise.
                    int pm = Config.Data.PlotPar.PolarityMinusUp ? -1 : 1;
                    

                    offsetSlider.SetParameters(0, -(int)(maxOffset), (int)(maxOffset), pm, Units);

                    numericUpDownOffset.Minimum = (int)(-(maxOffset));
                    numericUpDownOffset.Maximum = (int)(maxOffset);
                }
                finally
                {
                    UpdatingControls = false;
                }
            }
        }

        private void UpdateSelectors()
        {
            paramEditor.UpdateSelectors();
        }

		private void UpdateControlStates()
		{
            try
            {
                // The flag is set before the null check; the finally block clears it even on the
                // early return, but that return also skips paramEditor.UpdateControlStates.
                UpdatingControls = true;

                if (session == null)
                    return;

                var lg = session.View.GroupManager.GetGroup(groupID, true);

                var displayed = (current_ViewChannel != null) ? (current_ViewChannel.Display == 1) : false;

                // The hide checkbox is live only for a bound channel with interaction enabled;
                // when checked, it means Display is 0.
                if (current_ViewChannel != null && InteractivityEnabled)
                {
                    checkBoxHide.Enabled = HideEnabled;
                    checkBoxHide.Checked = HideEnabled && current_ViewChannel.Display == 0;

                    if (current_ViewChannel.Display == 0)
                    {
                        var icon = Properties.Resources.ChannelHidden_16;

                        if (icon != null)
                        {
                            // The hidden-channel icon is set to 96 DPI before it becomes the tab
                            // image.
                            icon.SetResolution(96, 96);
                            tabChannel.DefaultSmallImage = icon;
                        }
                    }
                    else
                        tabChannel.DefaultSmallImage = null;

                }
                else
                {
                    checkBoxHide.Enabled = false;
                    checkBoxHide.Checked = false;
                    tabChannel.DefaultSmallImage = null;
                }

                // Offset controls are enabled only for a displayed channel with interaction
                // enabled, and then only when parameters may be modified.
                if (displayed && InteractivityEnabled)
                {
                    dropDownOffsetSlider.Enabled = ParametersModifyEnabled;
                    numericUpDownOffset.Enabled = ParametersModifyEnabled;
                    buttonResetOffset.Enabled = ParametersModifyEnabled;

                    decimal currentShift = (decimal)current_ViewChannel.GShift;

                    // A shift outside the current bounds leaves the box at its old value, and the
                    // slider then follows the box, not the channel.
                    if (currentShift >= numericUpDownOffset.Minimum && currentShift <= numericUpDownOffset.Maximum)
                        numericUpDownOffset.Value = currentShift; // Устанавливает значение для TextBox

                    offsetSlider.SetValue((int)numericUpDownOffset.Value); // Изменяет значение на Slider в выпадающем списке


                    bool moveButtonsEnabled = true;
                    // With more than one positioned channel, each move button is enabled only if
                    // GetNextEnumID finds a visible neighbour in that direction.
                    if (session.Parameters.PositionedChannelCount > 1)
                    {
                        // Кнопки перемещения каналов
                        buttonUp.Enabled = (GetNextEnumID(session, current_ViewChannel.EnumerationID, -1) == -1) ? false : true;
                        buttonDown.Enabled = (GetNextEnumID(session, current_ViewChannel.EnumerationID, 1) == -1) ? false : true;

                        moveButtonsEnabled = false;
                    }

                    // Reached with the flag still true only when one or no channels are
                    // positioned, so neither move button is enabled.
                    if (moveButtonsEnabled)
                    {
                        buttonUp.Enabled = false;
                        buttonDown.Enabled = false;
                    }
                }
                else
                {
                    dropDownOffsetSlider.Enabled = false;
                    numericUpDownOffset.Enabled = false;
                    buttonResetOffset.Enabled = false;

                    // With no editable channel, both offset controls show zero.
                    numericUpDownOffset.Value = (decimal)0; // Устанавливает значение для TextBox
                    offsetSlider.SetValue(0); // Изменяет значение на Slider в выпадающем списке

                    buttonUp.Enabled = false;
                    buttonDown.Enabled = false;
                }
            }
            finally
            {
                UpdatingControls = false;
            }

            paramEditor.UpdateControlStates();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			if (popup != null)
			{
				popup.Hide();
			}
		}

		/// <summary>
		/// Handles edits from the parameter editor. A group change reassigns the channel, validates
		/// the groups, re-adopts the montage and fully updates the window and panels. Gain and lock
		/// changes recompute the offset range, which is derived from gain. Filter and invert
		/// changes reprocess the view data. Every case then refreshes the selectors and control
		/// states.
		/// </summary>
		public void OnParameterChanges(object sender, LeadGroupParameterChangedEventArgs Args)
		{
            LeadGroupParameterType paramType = Args.ParamType;

            switch (paramType)
            {
                case LeadGroupParameterType.GroupID:
			        {
					        int gr = Args.GroupID;
					        paramEditor.SetGroup(gr);
                            // Only the View channel's group is changed here; ValidateLeadGroups
                            // and AdoptMontage then apply the new grouping to the session.
                            current_ViewChannel.GroupID = gr;
                    
					        session.View.ValidateLeadGroups((ElectrodeGroupManager)null, false);
					        OwnerForm.AdoptMontage(session, false, false, false);

                            EEGWindow EEGW = OwnerForm.GetOriginalEegWindow(session);

                            if (EEGW != null)
                                EEGW.ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.All, DerivationsUpdateMode.All);

					        OwnerForm.UpdateInfoPanels(InfoPanelType.All, false, false, false);
					        OwnerForm.UpdateSelectors(SelectorScope.GroupParameters);
					        OwnerForm.UpdateCommands();
					    }
                        break; 
                    case LeadGroupParameterType.Gain:
                    case LeadGroupParameterType.SensLock:
                        // Runs before the redraw, so the offset range matches the new gain when
                        // the controls refresh below.
                        UpdateOffsetBounds();

				        EEGWindow EEGW1 = OwnerForm.GetOriginalEegWindow(session);

                        if (EEGW1 != null)
                            EEGW1.ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.None, DerivationsUpdateMode.All);

					     OwnerForm.UpdateSelectors(SelectorScope.GroupGains);
                        break;
                    case LeadGroupParameterType.LowFilter:
                    case LeadGroupParameterType.HighFilter:
                    case LeadGroupParameterType.NotchFilter:
                    case LeadGroupParameterType.Invert:
                    
                        // Filter and invert settings take effect only after the view data is
                        // processed again.
                        session.ProcessViewDataShell(true, true);

				        EEGWindow EEGW2 = OwnerForm.GetOriginalEegWindow(session);

                        if (EEGW2 != null)
                            EEGW2.ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.None, DerivationsUpdateMode.All);

					    OwnerForm.UpdateSelectors(SelectorScope.GroupFiltersAndInvert);
                        break;
            }

            UpdateSelectors();
            UpdateControlStates();
		}

        private void numericUpDownOffset_ValueChanged(object sender, EventArgs e)
        {
            // Ignores values set by code while the flag is up, and any change made before a
            // channel and session are bound.
            if (UpdatingControls)
                return;

            if (current_ViewChannel == null)
                return;

            if (session == null)
                return;

            if (session != null)
            {
                double shift = (double)numericUpDownOffset.Value;

                // The shift goes to both the View channel and the ActiveView channel with the same
                // enumeration ID; when the ActiveView channel is missing, the redraw and refresh
                // are skipped.
                current_ViewChannel.GShift = shift;
                ViewCompositeChannel vc = session.ActiveView.GetChannelByEnumID(ChannelEnumerationID);
                if (vc == null)
                    return;

                vc.GShift = shift;

                EEGWindow EEGW = OwnerForm.GetOriginalEegWindow(session);

                if (EEGW != null)
                    EEGW.ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.None, DerivationsUpdateMode.All);

                // Refreshing resets the box from the channel under the UpdatingControls flag, so
                // the flag is what stops this handler from running again.
                UpdateControlStates();
            }
        }

		private void offsetSlider_ValueChanged(object sender, OffsetSlider.ValueChangedEventArgs e)
		{
            // Slider values outside the box's bounds are dropped; accepted values go through the
            // numeric box's ValueChanged handler to reach the channels.
            if ((decimal)e.Value >= numericUpDownOffset.Minimum && (decimal)e.Value <= numericUpDownOffset.Maximum)
                numericUpDownOffset.Value = (decimal)e.Value; // Устанавливает значение для TextBox
		}

		private void buttonResetOffset_Click(object sender, EventArgs e)
		{
            // Uses the same numeric box path as a typed value, so resetting also writes to both
            // channels and redraws.
            numericUpDownOffset.Value = (decimal)0; 
		}

        private void checkBoxHide_Click(object sender, EventArgs e)
        {
            // Does not change Display here; it runs the owner's "LEADS_HIDE" command instead.
            OwnerForm.controller["LEADS_HIDE"].Execute();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            // -1 moves up and 1 moves down, the same direction convention as GetNextEnumID and
            // MoveSingle.
            OwnerForm.MoveChannel(-1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            OwnerForm.MoveChannel(1);
        }

		/// <summary>
		/// Создать монтаж "показать только указанный электрод"
		/// или "скрыть только указанный электрод"
		/// </summary>
		public void MakeHideSingle(Session TargetSession, ref int channelEnumID)
		{
			// Toggles the bound channel's Display flag. Hiding sets the field session's active
			// lead index to -1, and showing returns this channel's ID through channelEnumID. With
			// no channel, only the controls refresh.
			if (current_ViewChannel != null)
			{
				if (current_ViewChannel.Display != 0) // Пытаются скрыть
				{
					current_ViewChannel.Display = 0;
					session.Parameters.ActiveLeadPositionIndex = -1;
				}
				else // Пытаются показать
				{
					current_ViewChannel.Display = 1;
					channelEnumID = ChannelEnumerationID;
				}
			}

			UpdateControlStates();
		}

		/// <summary>
		/// Создать монтаж "скрыть все электроды"
		/// </summary>
		public void MakeHideAll(Session TargetSession)
		{
			// With a channel bound, every channel except it is hidden and the current one is
			// shown, so the checkbox and hidden icon are cleared. Without a channel, every channel
			// is hidden.
			if (current_ViewChannel != null)
			{
				foreach (ViewCompositeChannel vc in TargetSession.View.Channels)
				{
					vc.Display = (vc == current_ViewChannel) ? 1 : 0;
				}
				checkBoxHide.Checked = false;
				tabChannel.DefaultSmallImage = null;
			}
			else
			{
				foreach (ViewCompositeChannel vc in TargetSession.View.Channels)
				{
					vc.Display = 0;
				}
			}
			UpdateControlStates();
		}

		/// <summary>
		/// Создать монтаж "показать все электроды"
		/// </summary>
		public void MakeShowAll(Session TargetSession)
		{
			// Shows every channel of TargetSession's View and clears the active lead index to -1.
			foreach (ViewCompositeChannel vc in
				TargetSession.View.Channels)
			{
				vc.Display = 1;
			}
			TargetSession.Parameters.ActiveLeadPositionIndex = -1;
			UpdateControlStates();
		}

        /// <summary>
        /// Создать монтаж "показать только общие электроды"
        /// </summary>
        public void MakeShowMaster(Session TargetSession)
		{
			// Only channels in group 0 stay visible; every other group is hidden.
			foreach (ViewCompositeChannel vc in
				TargetSession.View.Channels)
			{
				vc.Display = (vc.GroupID == 0) ? 1 : 0;
			}
			TargetSession.Parameters.ActiveLeadPositionIndex = -1;
			UpdateControlStates();
		}


		/// <summary>
		/// Установить группу для всех электродов монтажа - "Общие электроды"
		/// </summary>
		public void MakeAllToMaster(Session TargetSession)
		{
			// Moves every channel to group 0 and resets the active lead index.
			foreach (ViewCompositeChannel vc in
				TargetSession.View.Channels)
			{
				vc.GroupID = 0;
			}
			TargetSession.Parameters.ActiveLeadPositionIndex = -1;


			// The field groupID is reset as well, so the editor and later offset bounds use group
			// 0.
			int p1 = groupID = 0;
            paramEditor.SetGroup(p1);


			OwnerForm.UpdateInfoPanels(InfoPanelType.All, false);
			OwnerForm.UpdateSelectors(SelectorScope.GroupParameters);
            paramEditor.UpdateSelectors();
            UpdateControlStates();
		}

        /// <summary>
        /// Finds the channel with ChannelID in ActiveView, then walks forward for Dir 1 or backward
        /// for any other Dir. It returns the first displayed channel with a valid JointType, or -1
        /// if there is none or the ID is absent. For enumeration IDs [3, 5, 7] with 5 hidden, going
        /// forward from 3 returns 7.
        /// </summary>
        private int GetNextEnumID(Session session, int ChannelID, int Dir)
        {
            ViewComposite vc = session.ActiveView;
            bool found = false;
            if (Dir == 1)
            {
                for (int i = 0; i < vc.Channels.Count; i++)
                {
                    ViewCompositeChannel cl = vc.Channels[i] as ViewCompositeChannel;
                    if (found == false)
                    {
                        if (cl.EnumerationID == ChannelID)
                            found = true;
                    }
                    else
                        if (cl.Display != 0 && cl.JointType.IsValid())
                            return cl.EnumerationID;
                }
            }
            else
            {
                for (int i = vc.Channels.Count - 1; i >= 0; --i)
                {
                    ViewCompositeChannel cl = vc.Channels[i] as ViewCompositeChannel;
                    if (found == false)
                    {
                        if (cl.EnumerationID == ChannelID)
                            found = true;
                    }
                    else
                        if (cl.Display != 0 && cl.JointType.IsValid())
                            return cl.EnumerationID;
                }
            }

            return -1;
        }

        /// <summary>
        /// Swaps the bound channel with its visible neighbour in TargetSession's View, and returns
        /// true only when a swap happens. For View [A3, B5, C7] with B bound and Dir 1, the
        /// neighbour is 7, indices 1 and 2 swap to give [A3, C7, B5], and channelEnumID becomes 7.
        /// </summary>
        public bool MoveSingle(Session TargetSession, int Dir, ref int channelEnumID)
        {
            bool result = false;
            if (current_ViewChannel != null)
            {
                // The neighbour is searched in ActiveView, but both positions are then resolved by
                // enumeration ID in View, and the swap is skipped when either one is missing
                // there.
                int channelIndex2 = GetNextEnumID(TargetSession, current_ViewChannel.EnumerationID, Dir);

                if (channelIndex2 != -1)
                {
                    int channelIndex1 = TargetSession.View.GetChannelIndexByEnumID(current_ViewChannel.EnumerationID);
                    int channelIndex = TargetSession.View.GetChannelIndexByEnumID(channelIndex2);

                    if (channelIndex1 != -1 && channelIndex != -1)
                    {
                        CompositeChannel swapChannel = TargetSession.View.Channels[channelIndex];

                        TargetSession.View.Channels[channelIndex] = TargetSession.View.Channels[channelIndex1];
                        TargetSession.View.Channels[channelIndex1] = swapChannel;

                        // swapChannel is the neighbour, so the ID returned is the neighbour's, not
                        // the moved channel's.
                        channelEnumID = swapChannel.EnumerationID;
                        result = true;
                    }
                }
                else
                {
                    // With no neighbour in that direction, the bound channel's own ID is returned
                    // and nothing moves.
                    channelEnumID = current_ViewChannel.EnumerationID; // Возвращаем текущее значение
                }
            }
            UpdateControlStates();

            return result;
        }

		#endregion // Boring crap

	}
}
