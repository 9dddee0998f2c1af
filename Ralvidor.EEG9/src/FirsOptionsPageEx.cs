/*
 * Runs an options page for editing a library of FIR filter specifications and choosing the one
 * that is applied. The constructor builds a LibraryInterface that links the high-pass, low-pass,
 * window and order controls, the filter gallery and the list buttons to the current
 * FirSpecification in both directions. InitializePage engages input, settles the master sampling
 * rate, then limits the visible filters and the cut-off ranges to that rate before selecting the
 * library's input item. Each change of current item, and each Recalculate click, runs
 * FirFilterCalculator and redraws the graph control. FilterActive holds the on/off choice until
 * SaveConfigParameters turns it into the library's output item, while updatingControls lets the
 * bind delegates fill controls without the ValueChanged handler counting it as an edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.CommonData.Filtering;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.SharedTypes;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Managers;
using System.Drawing;
using System.ComponentModel;

namespace Ralvidor.EEG9
{
 /// <summary>
 /// The page lifecycle is spread over base-class overrides: the constructor does the wiring,
 /// InitializePage reads session data, TuneView handles scaling and captions, CanLeave and CanSave
 /// validate, SaveConfigParameters commits, and SessionOver drops the library.
 /// </summary>
 internal class FirsOptionsPageEx : ParametersPageBase
 {   
  const string s_AmpFC = "K(f)";
  const string s_freq = "f, {0}";
  const string s_ImpFC = "h(t)";
  const string s_time = "t, {0}";

  /// <summary>
  /// The list of orders offered in the order gallery. An order that is stored but not in this list
  /// shows no selected item.
  /// </summary>
  public static int[] StandardOrders =
    new int[] { 32,64,96, 128, 192, 256, 320,384, 448, 512, 640, 768, 896, 1024 };

   /// <summary>
   /// Set to the session library in InitializePage and back to null in SessionOver. Its CurrentItem
   /// is the filter being edited, and most members read it.
   /// </summary>
   LibraryInterface<FirSpecification> li;
   FilterGraphControl graphControl;
   /// <summary>
   /// Only the two toggle handlers change this value and pass it to the graph control.
   /// UpdateButtons reads it to set the toggle states and the graph header text.
   /// </summary>
   FilterGraphControlMode Mode;
   /// <summary>
   /// Set true only inside the numeric bind delegates, and always inside try/finally. If assigning
   /// Value throws, later user edits are still reported.
   /// </summary>
   bool updatingControls;               
   /// <summary>
   /// The on/off choice for applying the current filter. CanLeaveItem, UpdateButtons and
   /// SaveConfigParameters read it, and only InitializePage and the switch button set it.
   /// </summary>
   bool FilterActive; // ástšś˙ˇťďéá íę, ŕ çŕ÷ĺě ęîýôôűéőŕ ÷ňîáűő ňóň ęŕďŕňüń˙

   /// <summary>
   /// The rate in Hz that new filters take, that visible filters must match exactly, and that
   /// designed filters are calculated at. After InitializePage it is never zero.
   /// </summary>
   double MasterSamplingFrequency;

   /// <summary>
   /// Empty until TuneView fills it. The window bind delegate looks up entries here by value, so an
   /// item shown before TuneView gets no selection.
   /// </summary>
   BindingList<GalleryValue<FFTWindowType>> WindowTypeSelectorSource = 
     new BindingList<GalleryValue<FFTWindowType>>() 
        { 
          AllowEdit = true,
          AllowNew = true,
          AllowRemove = true
        };

   /// <summary>
   /// Filled in TuneView with one entry per StandardOrders value. The order bind delegate matches
   /// the validated order against these entries.
   /// </summary>
   BindingList<GalleryValue<int>> OrderSelectorSource = 
     new BindingList<GalleryValue<int>>()
        { AllowEdit = true,
          AllowNew = true,
          AllowRemove = true
        };


  #region (==> generated code)

  /// <summary>
  /// Gives the base class the root table created by the designer, which holds every section of the
  /// page.
  /// </summary>
  public override TableLayoutPanel GetTableLayoutPanel()
  {
    return tableLayoutPanelMain;
  }

   /// <summary>
   /// remap and remove are optional and are passed only to the shortcut text box wrapper.
   /// </summary>
   public FirsOptionsPageEx(ApplicationOptionsDlg AppOptDlg,
     ShortсutRemapDelegate<FirSpecification> remap = null,
     ShortCutRemoveDelegate<FirSpecification> remove = null):
     base(AppOptDlg, true)
    {
      // Must come first, because every control handed to the library interface below is created
      // here.
      InitializeComponent();
      // Scales the designer item height by the system factor. ResizeControls later sets it again
      // to 36 times the factor.
      galleryFilters.ItemHeight = (int)( galleryFilters.ItemHeight * SizingAndSpacing.systemScaleFactor);

      #region creating Library interface - extention for strongly typed itens

      // The factory for new library items. A new filter takes the current master rate, which binds
      // it to the rate filter used in InitializePage. The defaults are HighPass 12, LowPass 8 and
      // Order 640.
      li = new LibraryInterface<FirSpecification>(
        () =>
        {
          // MasterSamplingFrequency is read when an item is created, not when the lambda is built.
          // Filters added after InitializePage therefore carry the validated rate and remain
          // visible.
          return new FirSpecification()
          {
            Parameters = new LibraryItemParameters()
            {
              Name = Strings.FirsOptionsPage_NewFilter,
              Status = LibraryItemStatus.Default,
              Thumbnail = "Fir_04"
            },
            HighPass = 12,
            LowPass = 8,
            Order = 640,
            SamplingFrequency = MasterSamplingFrequency,
            NormalizeAmplitude = true
          };
        }
      )
      {
        // A provisional filter. InitializePage replaces it once the sampling rate is known.
        VisibleItems = (x) => !x.IsService,
        ButtonAdd = buttonAddFilter,
        ButtonCopy = buttonCopyFilter,
        ButtonDelete = buttonDeleteFilter,
        ButtonMoveDown = buttonMoveDownFilter,
        ButtonMoveUp = buttonMoveUpFilter,
        GalleryIcon = galleryIcon,
        GalleryLibrary = galleryFilters,
        TextBoxName = textBoxFilterName,
        TextBoxShortcut = new TextBoxShortcutWrapper<FirSpecification>(textBoxFilterShortcut, remap, remove),
        IconPattern = "Fir_{0}",
        ParentControl = this
      };


      // Each Bind takes three delegates. The first copies the item into the control, the second
      // resets the control when there is no item, and the third copies the control back into the
      // item.
      li.Bind<NumericUpDownExt>(
         numericUpDownHighPass,
        (c, i) =>
        {
          // updatingControls stops ValueChanged from reporting a user edit while the control is
          // being filled from the item. The else branch refreshes the text when the value is
          // unchanged, because assigning an equal Value raises no event and would leave stale
          // edited text.
          try
          {
            updatingControls = true;
            decimal v = (decimal)i.HighPass;
            if (v != c.Value)
              c.Value = v;
            else
              c.UpdateText();
          }
          finally
          {
            updatingControls = false;
          }           
        },
        c =>
        {
          try
          {
            updatingControls = true;
            // Resetting to 0 is also done under the guard, so clearing the page is not reported as
            // an edit.
            c.Value = 0;
          }
          finally
          {
            updatingControls = false;
          }           
        },
        (c, i) => i.HighPass = (double)c.Value
      );

      // Same pattern as the high-pass binding, applied to LowPass.
      li.Bind<NumericUpDownExt>(
         numericUpDownLowPass,
        (c, i) =>
        {
          try
          {
            updatingControls = true;
            decimal v = (decimal)i.LowPass;
            if (v != c.Value)
              c.Value = v;
            else
              c.UpdateText();
          }
          finally
          {
            updatingControls = false;
          }           
        },
        c =>
        {
          try
          {
            updatingControls = true;
            c.Value = 0;
          }
          finally
          {
            updatingControls = false;
          }           
        },
        (c, i) => i.LowPass = (double)c.Value
      );

      li.Bind<TextDropDownGallery>(
        galleryOrder,
        (c, i) =>
        {
          // Only designed filters snap the order to a valid standard value and select it in the
          // gallery. Filters with preloaded coefficients show their raw order, which may not be in
          // StandardOrders.
          if (i.PreCalcState == ExternalCoefficientsState.Unknown)
          {
            // The result of ValidateOrder is what gets displayed, so the control may show a
            // different number than the stored Order.
            int v = FirSpecification.ValidateOrder(i.Order);
            // FirstOrDefault returns null when v is not one of the gallery entries. That clears
            // the selection, while the next line still shows v as text.
            c.SelectedItem = OrderSelectorSource.FirstOrDefault(x => x.Value == v);
            c.Text = v.ToString();              
          }
          else 
            c.Text = i.Order.ToString();   ;
          // Forces a repaint so the header shows the new text even when the selection is
          // unchanged.
          c.Invalidate();
        },
        c =>
        {
          // Clearing both text and selection leaves no stale order visible when no filter is
          // current.
          c.Text = "";
          c.SelectedItem = null;
          c.Invalidate();
        },
        (c, i) =>
        {
          // The order is written back only for designed filters and only when a gallery item is
          // selected. Text that is typed in but not in the list is ignored.
          if (i.PreCalcState == ExternalCoefficientsState.Unknown)
          {
            // Is null when nothing is selected, and then the stored Order is kept.
            var item = c.SelectedItem as GalleryValue<int>;
            if (item != null)
            {
              i.Order = item.Value;
            }
          }
        }
      );

      li.Bind<TextDropDownGallery>(
        galleryWindow,
        (c, i) =>
        {
          // Preloaded coefficients carry no known window, so the selection is cleared and a
          // placeholder text is shown instead.
          if (i.PreCalcState == ExternalCoefficientsState.Unknown)
          {
            // If the validated type has no entry in the gallery, FirstOrDefault yields null and
            // nothing is selected.
            FFTWindowType v = FirSpecification.ValidateWindowType(i.WindowType); 
            c.SelectedItem = WindowTypeSelectorSource.FirstOrDefault(x => x.Value == v);
          }
          else
          {
            c.SelectedItem = null;
            c.Text = Strings.FirsOptionsPage_labelWindow_Type_Unknown;
          }
        },
        c =>
        {
          // Only the selection is cleared here. Any text set earlier, such as the unknown-window
          // placeholder, stays.
          c.SelectedItem = null;
        },
        (c, i) =>
        {
          // With no selection the stored WindowType is left unchanged. This covers preloaded
          // filters, whose selection the fill delegate clears.
          if ( c.SelectedItem != null)
            i.WindowType = ((GalleryValue<FFTWindowType>)c.SelectedItem).Value;
        }
      );

      // Before the switch, the old item's status is reset. After the switch, the new item is
      // recalculated and drawn.
      li.BeforeCurrentItemChanged += li_BeforeCurrentItemChanged;
      li.AfterCurrentItemChanged +=li_AfterCurrentItemChanged;
 
      #endregion creating Library interface

      // Both drop-downs read their items from the binding lists. ItemTooltipTextPropertyName names
      // the property used for each item's tooltip.
      galleryWindow.DataSource = WindowTypeSelectorSource;
      galleryWindow.ItemTooltipTextPropertyName = "UserValue";
      galleryOrder.DataSource = OrderSelectorSource;
      galleryOrder.ItemTooltipTextPropertyName = "UserValue";

      // Leaving the current gallery item is never vetoed. Validation happens only when the page is
      // left or saved.
      galleryFilters.CanLeaveCurrentItem += galleryFilters_CanLeaveCurrentItem;
      // The graph is created after the bindings. RecalculateAndRender and the toggle handlers
      // check graphControl for null, so a call made earlier only skips drawing.
      CreateControls();
      ProcessControls(this);
    }

    /// <summary>
    /// Always allows the selection to move, so an invalid filter never locks the library list.
    /// </summary>
    void galleryFilters_CanLeaveCurrentItem(object sender, GalleryExt.CanLeaveCurrentItemEventArgs e)
    {
      // Setting Canceled to false on every call means no filter state can hold the selection.
      e.Canceled = false;
    }
 

    /// <summary>
    /// The graph is created in code and placed at column 2, row 4, spanning two rows below the
    /// graph header. Layout is suspended so that only one pass runs.
    /// </summary>
    void CreateControls()
    {
      try
      {
        tableLayoutPanelMain.SuspendLayout(); 

        graphControl = new FilterGraphControl();
        // The 100×200 bounds are only a starting size, because Dock Fill replaces them once layout
        // resumes.
        graphControl.SetBounds(0, 0, 100, 200);
        graphControl.Dock = DockStyle.Fill;
        graphControl.BackColor = Skin.GetPanelBackColor();
        graphControl.Margin = new Padding(14, 0, 12, 7);
        // Row 4 is the only percent-sized row, so spanning rows 4 and 5 lets the graph take the
        // spare height under the header table in row 3.
        tableLayoutPanelMain.SetRowSpan(graphControl, 2);
        tableLayoutPanelMain.Controls.Add(graphControl, 2, 4);
        graphControl.UpdateShadow();
      }
      finally
      {
        tableLayoutPanelMain.ResumeLayout();
      }
    } 

    /// <summary>
    /// Must run before the page is used for a session, because it sets the library, the rate, the
    /// control ranges and the current item. It depends on the same order each time.
    /// </summary>
    public override void InitializePage()
    {
      // Input is engaged before the master rate is read, because the rate and the secured state
      // both come from the engaged resources.
      AppSharedData.ResMan.EngageInput(InputDataType.Any, EngageInputMode.Auto);

      // May be null. It is used only in the branch for input that is not secured.
      var rstms = AppSharedData.ResMan.GetMainMasterEngagedResource();

      // The library is assigned before the icon gallery and the main gallery are populated,
      // because both read from it.
      li.Library = AppSharedData.FirsLib;
      // AfterPageEnter repeats this call each time the page is shown, so the item width follows
      // the gallery's current size.
      GalleryExt.SetGalleryItemWidth(galleryFilters);

      var f = AppSharedData.ResMan.GetMasterSamplingFrequency();

      // With secured input the device rate is used as is. Otherwise it is passed through the
      // master resource's validation for filtering. If there is no master resource the rate stays
      // at its previous value, and the zero check below covers that case.
      if (AppSharedData.ResMan.IsInputSecured)
        MasterSamplingFrequency = f;
      else
      {
        if (rstms != null)
          MasterSamplingFrequency = rstms.ValidateSamplingFrequency(f, ProtocolClassID.Invalid, SamplingFrequencyMode.Filtering, Program.TestModeEnabled);
      }      

      // A zero rate would make the Nyquist limit below zero and break the coefficient calculation,
      // so 250 Hz is used as a fallback. With 250 Hz both cut-off fields allow up to 124.9 Hz.
      if( MasterSamplingFrequency == 0)
        MasterSamplingFrequency = 250;

      if (Program.TestModeEnabled)
        labelCaption.Text = labelCaption.Text = Strings.FirsOptionsPage_Caption + "   (" + MasterSamplingFrequency.ToString() + " Гц )";
      
      // Replaces the constructor's filter. Only filters designed for the current master sampling
      // frequency are listed, because coefficients computed for one rate do not fit another.
      li.VisibleItems = (fir) => !fir.IsService || Program.TestModeEnabled ? fir.SamplingFrequency == MasterSamplingFrequency : false;

      // The icon gallery is filled before the main gallery environment is set up for the library's
      // input item.
      li.PopulateIconsGallery();      
      li.UpdateMainGalleryEnvironment(li.Library.InItem);
      
      // Only a stored EEG value selects EEG only, and every other value selects All. On save, All
      // writes EEG_EMG, so any other stored value becomes EEG_EMG.
      if (AppSharedData.conf.SysPar.FIRFilteringChannelTypeSet == UTID.EEG)
        radioButtonEEGOnly.Checked = true;
      else
        radioButtonAll.Checked = true;
      
      // The sampling-frequency label is hidden. In test mode the rate appears in the caption
      // instead.
      labelSamplingFrequency.Visible = false;

      // The cut-offs must stay below Nyquist (half the sampling rate). For 500 Hz this gives 250,
      // and after subtracting 0.1 the maximum is 249.9. Subtracting 0.1 keeps it strictly below
      // Nyquist at the controls' one-decimal precision.
      decimal maxVal = (decimal)( MasterSamplingFrequency / 2 );
      // Can only trigger for a negative rate, because zero was replaced by 250 above. The limit
      // then becomes 99.9.
      if (maxVal <=0)
        maxVal = 100;
      maxVal -= 0.1M;
      numericUpDownLowPass.Maximum = maxVal;
      numericUpDownLowPass.Minimum = 0;
      numericUpDownHighPass.Maximum = maxVal;
      numericUpDownHighPass.Minimum = 0;

      // The library's input item becomes the current selection. If there is none, nothing is
      // selected.
      var r = li.Library.InItem as FirSpecification;
      // Passing null leaves no current item, so the bind delegates clear the controls and the
      // buttons stay in their designer state.
      li.SetCurrentItem(r);
      // Filtering starts as on only if the library already holds an active item and the input is
      // secured. This matches the rule that the switch is enabled only for secured input.
      FilterActive = (r != null) && AppSharedData.ResMan.IsInputSecured;
      UpdateButtons();
    }

    /// <summary>
    /// Runs on each entry to the page, unlike InitializePage's call, which runs once per session
    /// setup.
    /// </summary>
    public override void AfterPageEnter()
    {
      GalleryExt.SetGalleryItemWidth(galleryFilters);
    }

     /// <summary>
     /// The choice made on the page reaches the library only here. Before this, FilterActive and
     /// the selection affect nothing outside the page.
     /// </summary>
     public override void SaveConfigParameters()
    {
      if (li.Library != null && li.CurrentItem != null )
      {
        // Lets the library commit pending edits and reset the old item's status before the item
        // becomes the output. Without it, values still sitting in the controls would not reach the
        // saved item.
        li.FireBeforeCurrentItemChanged();
        li.CurrentItem.Parameters.Status = LibraryItemStatus.Default;

        // Setting OutItem is what applies filtering. A null OutItem switches filtering off even
        // though a filter is selected.
        if (FilterActive)
          li.Library.OutItem = li.CurrentItem;
        else
          li.Library.OutItem = null;
      }
      else
        li.Library.OutItem = null;

      // EEG only saves EEG, and All saves EEG_EMG. The radio state set in InitializePage is
      // written back unconditionally.
      AppSharedData.conf.SysPar.FIRFilteringChannelTypeSet = radioButtonEEGOnly.Checked ? UTID.EEG : UTID.EEG_EMG;
      // Flags the spectrum filtering selector and range for a refresh. It uses OR so that flags
      // raised by other pages are kept.
      AppSharedData.ComplexUpdateSelectorScope |=
        SelectorScope.SpectrumFilteringSelector | SelectorScope.SpectrumFilteringRange;
    }

    /// <summary>
    /// Unlike InitializePage, this does not change FilterActive or the controls.
    /// </summary>
    public override void SessionOver()
    {
      // The reference is dropped when the session ends, so the page no longer holds a library that
      // belongs to a finished session.
      li.Library = null;
    }
    /// <summary>
    /// Saving uses the same rule as leaving, so a cancel sequence can always save and otherwise the
    /// current filter must calculate.
    /// </summary>
    public override bool CanSave(bool CancelSequence)
    {
      return CanLeave(CancelSequence);
    }

    /// <summary>
    /// Leaving the page is blocked only while filtering is on and a designed filter fails to
    /// calculate. Filters with preloaded coefficients are accepted without a check, and the error
    /// box is shown only for designed filters.
    /// </summary>
    bool CanLeaveItem()
    {
      // Passing false to RecalculateAndRender runs the calculation only for its result, so a check
      // on leaving does not redraw the graph.
      bool res = true;

      if (FilterActive == true)
      {
        var fs = li.CurrentItem;

        if (fs != null)
        {
          if (fs.PreCalcState == ExternalCoefficientsState.Unknown)
          {
            res = RecalculateAndRender(false);
          }
          else if (fs.PreCalcState == ExternalCoefficientsState.Ipp)
          {
            // íŕ÷ŕëüíűĺ ęîýôôčöčĺíňű ęŕđňčíęó č íŕ ęâŕíňčëű íĺ ňđĺáóţň 
            res = true;
          }
          else
          {
            // ďîęŕ íč÷åăî
            res = true;
          } 
        }
        // res can only be false after a recalculation of a non-null item, so fs is not null here.
        if (res == false)
        {
          if (fs.PreCalcState == ExternalCoefficientsState.Unknown)
          {
            MBox.ShowSplitted(Strings.FirsOptionsPage_CalcError_Text, SystemIcons.Error);
          }
          return false;
        }
      }
      return true;
    }

    public override bool CanLeave(bool CancelSequence)
    {
      // A cancel sequence always lets the page close, so a failing filter never traps the user
      // when they discard changes.
      return (CancelSequence || CanLeaveItem());
    }


    /// <summary>
    /// Order matters: the gallery sources and Localize set text before ResizeControls measures
    /// labels and buttons from that text.
    /// </summary>
    public override void TuneView()
    {
      try
      {
        SuspendLayout();

        // DPI scaling runs only once per page. A second pass would scale controls that are already
        // scaled.
        if (PageScaled == false)
        {
          SizingAndSpacing.ScaleFormDpi(this);
          PageScaled = true;
        }

        // The gallery sources are rebuilt each time the view is tuned, so their captions follow
        // the current language.
        WindowTypeSelectorSource.Populate(() =>
        {
          // Five window types, added in this order. The bind delegate matches entries by Value, so
          // the order only affects how they are shown.
          WindowTypeSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Square,
            Strings.SpectrumOptionsPage_WindowName_Square, null, null, null, GalleryValueFlags.Enabled));

          WindowTypeSelectorSource.Add(new GalleryValue<FFTWindowType>( FFTWindowType.Triangular,
            Strings.SpectrumOptionsPage_WindowName_Triangle, null, null, null, GalleryValueFlags.Enabled));

          WindowTypeSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Blackman ,
            Strings.SpectrumOptionsPage_WindowName_Blackman, null, null, null, GalleryValueFlags.Enabled));

          WindowTypeSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Hamming ,
            Strings.SpectrumOptionsPage_WindowName_Hamming, null, null, null, GalleryValueFlags.Enabled));

          WindowTypeSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Hanning,
            Strings.SpectrumOptionsPage_WindowName_Hann, null, null, null, GalleryValueFlags.Enabled));
        }, true);

        OrderSelectorSource.Populate(() =>
        {
          // Adds 14 entries, each captioned with its number, for example 640 shown as "640".
          foreach (var o in StandardOrders)
          {
            OrderSelectorSource.Add(new GalleryValue<int>(o, o.ToString(), null, null, null, GalleryValueFlags.Enabled));
          }
        }, true);

        Localize();
        ResizeControls();
      }
      finally
      {
        ResumeLayout(false);
      }
    }

    /// <summary>
    /// Labels are first sized to their own text, then each group is set to a common width so its
    /// fields line up in a column. The groups are the library fields and the characteristic fields.
    /// </summary>
    void ResizeControls()
    {
      SizingAndSpacing.SetLabelWidth(labelFilterIcon, true);
      SizingAndSpacing.SetLabelWidth(labelFilterName, true);
      SizingAndSpacing.SetLabelWidth(labelFilterShortcut, true);
      SizingAndSpacing.SetLabelWidth(labelHighPass, true);
      SizingAndSpacing.SetLabelWidth(labelLowPass, true);
      SizingAndSpacing.SetLabelWidth(labelOrder, true);
      SizingAndSpacing.SetLabelWidth(labelSpacer, true);
      SizingAndSpacing.SetLabelWidth(labelWindowType, true);

      Elegant.Ui.Control[] lc = new Elegant.Ui.Label[] { labelFilterIcon, labelFilterName, labelFilterShortcut};
      SizingAndSpacing.EqualizeControlsWidth(lc, true);

      lc = new Elegant.Ui.Label[] { labelHighPass, labelLowPass, labelOrder, labelSpacer, labelWindowType };
      SizingAndSpacing.EqualizeControlsWidth(lc, true);

      SizingAndSpacing.SetRadioWidth(radioButtonAll);
      SizingAndSpacing.SetRadioWidth(radioButtonEEGOnly);
      var rb = new Elegant.Ui.RadioButton[] { radioButtonAll, radioButtonEEGOnly };
      SizingAndSpacing.EqualizeControlsWidth(rb, true);

      // Scales the order cell size. At a factor of 1.5, 50×24 becomes 75×36.
      galleryOrder.ItemWidth  = (int)(SizingAndSpacing.systemScaleFactor * 50F);
      galleryOrder.ItemHeight  = (int)(SizingAndSpacing.systemScaleFactor * 24F);

      SizingAndSpacing.SetButtonBaseWidth(buttonRecalculate, true, 75);

      SizingAndSpacing.SetTextDropDownGalleryWidth(galleryOrder, true, false);
      // The window gallery matches the Recalculate button width, and its items are 10 px narrower
      // to leave room for the popup frame.
      galleryWindow.Width = buttonRecalculate.Width;
      galleryWindow.ItemWidth = galleryWindow.Width - 10;
      // Overrides the constructor's scaled height with a fixed 36 units. At a factor of 1.25 that
      // is 45 pixels.
      galleryFilters.ItemHeight = (int)(36F * SizingAndSpacing.systemScaleFactor);
    }
    
    /// <summary>
    /// Runs from TuneView, so every caption and tooltip is reloaded from the current Strings each
    /// time the view is tuned. Separators are invalidated so their new text is painted.
    /// </summary>
    void Localize()
    {
      labelCaption.Text = Strings.FirsOptionsPage_Caption;

      separatorFIRLibrary.Text = Strings.FirsOptionsPage_separatorFIRLibrary_Text;
      separatorFIRLibrary.Invalidate();
      separatorCharacteristics.Text = Strings.FirsOptionsPage_separatorChars_Text;
      separatorCharacteristics.Invalidate();
      separatorOtherOptions.Text = Strings.FirsOptionsPage_separatorOtherOptions_Text;
      separatorOtherOptions.Invalidate();
      textBoxFilterShortcut.ScreenTip.Text = Strings.FirsOptionsPage_textBoxFilterShortcut_Tip;
      textBoxFilterName.ScreenTip.Text = Strings.FirsOptionsPage_textBoxFilterName_Tip;
      galleryIcon.ScreenTip.Text = Strings.FirsOptionsPage_galleryIcon_Tip;

      labelLowPass.Text = Strings.FirsOptionsPage_LabelLowPass_Text;
      numericUpDownLowPass.ScreenTip.Text = Strings.FirsOptionsPage_numericUpDownLowPass_Tip;
      labelHighPass.Text = Strings.FirsOptionsPage_LabelHighPass_Text;
      numericUpDownHighPass.ScreenTip.Text = Strings.FirsOptionsPage_numericUpDownHighPass_Tip;
      labelOrder.Text = Strings.FirsOptionsPage_LabelOrder_Text;
      galleryOrder.ScreenTip.Text = Strings.FirsOptionsPage_galleryOrders_Tip;
      labelWindowType.Text = Strings.FirsOptionsPage_labelWindow_Text;
      galleryWindow.ScreenTip.Text = Strings.FirsOptionsPage_galleryWindow_Tip;

      labelFilterName.Text = Strings.ApplicationOptionsDlg_labelName;
      labelFilterShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;
      labelFilterIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;

      buttonRecalculate.Text = Strings.FirsOptionsPage_ButtonRecalculate_Text;
      buttonRecalculate.ScreenTip.Text = Strings.FirsOptionsPage_buttonRecalculate_Tip;

      radioButtonAll.Text = Strings.FirsOptionsPage_radioButtonAll_Text;
      radioButtonAll.ScreenTip.Text = Strings.FirsOptionsPage_radioButtonAll_Tip;
      radioButtonEEGOnly.Text = Strings.FirsOptionsPage_radioButtonEEGOnly_Text;
      radioButtonEEGOnly.ScreenTip.Text = Strings.FirsOptionsPage_radioButtonEEGOnly_Tip;

      toggleButtonAmpGraph.ScreenTip.Text = Strings.FirsOptionsPage_PeakFrequencyCharacteristic;
      toggleButtonImpGraph.ScreenTip.Text = Strings.FirsOptionsPage_ImpulseCharacteristic;

      buttonSwitchFilteringOn.Text = Strings.FirsOptionsPage_ButtonFilertingOn_Text;
      buttonSwitchFilteringOn.ScreenTip.Text = Strings.FirsOptionsPage_ButtonFilertingOn_Tip;

      buttonAddFilter.ScreenTip.Text = Strings.FirsOptionsPager_buttonAddFilter_Tip;
      buttonCopyFilter.ScreenTip.Text = Strings.FirsOptionsPage_buttonCopyFilter_Tip;
      buttonMoveUpFilter.ScreenTip.Text = Strings.FirsOptionsPage_buttonMoveUpFilter_Tip;
      buttonMoveDownFilter.ScreenTip.Text = Strings.FirsOptionsPage_buttonMoveDownFilter_Tip;
      buttonDeleteFilter.ScreenTip.Text = Strings.FirsOptionsPage_buttonDeleteFilter_Tip;
    }

    /// <summary>
    /// Leaving an item resets its status to Default, so only the current item keeps a non-default
    /// status.
    /// </summary>
    void li_BeforeCurrentItemChanged(object sender, EventArgs e)
    {
      // Still refers to the item being left, because this handler runs before the library
      // switches.
      FirSpecification old = li.CurrentItem;

      if (old != null)
        old.Parameters.Status = LibraryItemStatus.Default;
    }
    /// <summary>
    /// Runs after every switch, including to null, so the graph is cleared when nothing is
    /// selected.
    /// </summary>
    void li_AfterCurrentItemChanged(object sender, EventArgs e)
    {
      RecalculateAndRender(true);
      UpdateButtons();
    }
    /// <summary>
    /// Recalculates from the values currently typed in, because RecalculateAndRender flushes the
    /// controls into the item first.
    /// </summary>
    void buttonRecalculate_Click(object sender, EventArgs e)
    {
      RecalculateAndRender(true);
      UpdateButtons();
    }

    /// <summary>
    /// Recomputes the current filter. Designed filters are calculated from their specification at
    /// the master rate. Filters with preloaded coefficients only get their magnitude response. Any
    /// other state counts as a failure. With RenderEnabled false the graph is left alone, which
    /// lets the leave check validate without redrawing. A null current item still renders, so the
    /// graph is cleared.
    /// </summary>
    bool RecalculateAndRender(bool RenderEnabled)
    {
      // A null current item leaves Res true and g null. Designed filters get their result from
      // CalculateFilterParamIpp, preloaded ones from CalculateMagnitudeResponse, and other states
      // get false.
      bool Res = true;

      FirFilterCalculator g = null;
      FirSpecification fs = li.CurrentItem;
      if (li.CurrentItem != null)
      {
        // Flushes the control values into the item before calculating, so the graph reflects what
        // is currently typed in.
        li.FireBeforeCurrentItemChanged();
        g = new FirFilterCalculator();

        if (fs.PreCalcState == ExternalCoefficientsState.Unknown)
        {
          Res = g.CalculateFilterParamIpp(fs, MasterSamplingFrequency);
        }
        else if (fs.PreCalcState == ExternalCoefficientsState.Ipp)
        {
          Res = g.CalculateMagnitudeResponse(fs, fs.preloadedCoef, false);
        }
        else
        {
          Res = false;
        }
      }

      if (RenderEnabled == true && graphControl != null)
      {
        // The graph receives the item, the calculator (or null) and the success flag together, so
        // a failed calculation is drawn with Res false instead of being skipped.
        graphControl.SetSettings(fs, g, MasterSamplingFrequency, Res);
        graphControl.Render();
      }
      return Res;
    } 

    /// <summary>
    /// Runs after every item change, recalculation, mode switch and switch click, so control states
    /// always follow the latest state.
    /// </summary>
    public void UpdateButtons()
    {
      FirSpecification fs = li.CurrentItem;

      toggleButtonAmpGraph.Pressed = Mode == FilterGraphControlMode.Amp;
      toggleButtonImpGraph.Pressed = Mode == FilterGraphControlMode.Imp;

      // If Mode is neither Amp nor Imp, the header keeps its previous text.
      if (Mode == FilterGraphControlMode.Amp)
        separatorFilterGraph.Text = Strings.FirsOptionsPage_PeakFrequencyCharacteristic;
      if (Mode == FilterGraphControlMode.Imp)
        separatorFilterGraph.Text = Strings.FirsOptionsPage_ImpulseCharacteristic;
      separatorFilterGraph.Invalidate();

      // Graph mode buttons need an item to show, so both are disabled when there is no current
      // item.
      toggleButtonAmpGraph.Enabled = toggleButtonImpGraph.Enabled = fs != null;

      if (fs != null)
      {
        // Only designed filters can be edited. Filters with preloaded coefficients have fixed
        // parameters, so the editing controls and Recalculate are disabled. With no current item
        // the enabled states are left as they were.
        bool B = (fs.PreCalcState == ExternalCoefficientsState.Unknown);
        galleryOrder.Enabled = B;
        galleryWindow.Enabled = B;
        numericUpDownLowPass.Enabled = B;
        numericUpDownHighPass.Enabled = B;
        buttonRecalculate.Enabled = B;
        buttonRecalculate.Enabled = B;
      }

      // The filtering switch can be used only with secured input, whatever filter is selected.
      buttonSwitchFilteringOn.Enabled = AppSharedData.ResMan.IsInputSecured;
      // Pressed shows FilterActive even when the switch is disabled, so an active state loaded in
      // InitializePage stays visible.
      buttonSwitchFilteringOn.Pressed = FilterActive;
    }
    
    /// <summary>
    /// CausedByUser filters out selections made by the bind delegate, so only clicks mark the page
    /// as edited.
    /// </summary>
    private void galleryOrders_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
    {
      if (e.CausedByUser)
      {
        // Copies the tooltip text into the gallery text so the header shows the plain order
        // number.
        var g = galleryOrder.SelectedItem as GalleryItem;
        if (g != null)
        {
          // dealing with nuisance of gallyer Text section in front "  "
          // It's better to set the Text on click opening
          galleryOrder.Text = g.TooltipText;
        }
        // Only marks the page edited. The new order reaches the item when the library flushes the
        // controls.
        CoreFilterParameterChanged();
      }
    }
    /// <summary>
    /// The same user-only rule as the order gallery.
    /// </summary>
    private void galleryWindow_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
    {
      if (e.CausedByUser)
      {
        CoreFilterParameterChanged();
      }
    }
    /// <summary>
    /// Changes made by code while the controls are being filled are ignored. Only user edits mark
    /// the page as edited.
    /// </summary>
    private void numericUpDown_ValueChanged(object sender, EventArgs e)
    {
      // Both numeric controls share this handler, which the designer attaches to their
      // ValueChanged events.
      if (!updatingControls)
        CoreFilterParameterChanged();
    }

    void CoreFilterParameterChanged()
    {
      // The level passed here states that a parameter of a library entry changed. It does not
      // trigger a recalculation, which waits for Recalculate or an item switch.
      EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
    }



    #region (==> Buttons)
    /// <summary>
    /// Switching the graph mode only redraws. It does not recalculate, because the calculator
    /// results already cover both views.
    /// </summary>
    private void toggleButtonAmpGraph_Click(object sender, EventArgs e)
    {
      // Only Mode changes. The existing calculator results are drawn again in the other view.
      Mode = FilterGraphControlMode.Amp;

      if (graphControl != null)
      {
        graphControl.Mode = Mode;
        graphControl.Render();
      }
      UpdateButtons();
    }

    private void toggleButtonImpGraph_Click(object sender, EventArgs e)
    {
      Mode = FilterGraphControlMode.Imp;

      if (graphControl != null)
      {
        graphControl.Mode = Mode;
        graphControl.Render();
      }
      UpdateButtons();
    }

    /// <summary>
    /// This only records the choice. It takes effect when the page is saved.
    /// </summary>
    private void toggleButtonSwitchFilteringOn_Click(object sender, EventArgs e)
    {
      // Reads Pressed after the toggle has already flipped it on click, so the flag follows the
      // button's new state.
      FilterActive = buttonSwitchFilteringOn.Pressed;
      UpdateButtons();
    }


    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Designer container. Dispose releases it only when it was created.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Elegant.Ui.Label labelFilterName;
    private Elegant.Ui.TextBox textBoxFilterName;
    private Elegant.Ui.Label labelFilterIcon;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
    private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryIcon;
    private Elegant.Ui.Label labelFilterShortcut;
    private Elegant.Ui.TextBox textBoxFilterShortcut;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFilterProperties;
    private Elegant.Ui.Label labelSpacer;
    private Elegant.Ui.Separator separatorOtherOptions;
    private Elegant.Ui.Separator separatorFIRLibrary;
    private GalleryExt galleryFilters;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelUpDownDelete;
    private Elegant.Ui.Button buttonMoveUpFilter;
    private Elegant.Ui.Button buttonMoveDownFilter;
    private Elegant.Ui.Button buttonDeleteFilter;
    private Elegant.Ui.Button buttonAddFilter;
    private Elegant.Ui.Button buttonCopyFilter;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelOptions;
    private Elegant.Ui.RadioButton radioButtonEEGOnly;
    private Elegant.Ui.RadioButton radioButtonAll;
    private Elegant.Ui.Separator separatorCharacteristics;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFilterSettings;
    private Elegant.Ui.Label labelLowPass;
    private Ralvidor.EEG9.Controls.TextDropDownGallery galleryWindow;
    private Elegant.Ui.Label labelHighPass;
    private NumericUpDownExt numericUpDownLowPass;
    private Elegant.Ui.Label labelWindowType;
    private Ralvidor.EEG9.Controls.TextDropDownGallery galleryOrder;
    private Elegant.Ui.Label labelOrder;
    private NumericUpDownExt numericUpDownHighPass;
    private Elegant.Ui.Label labelSamplingFrequency;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelGraph;
    private Elegant.Ui.Button buttonRecalculate;
    private Elegant.Ui.ToggleButton toggleButtonImpGraph;
    private Elegant.Ui.ToggleButton toggleButtonAmpGraph;
    private Elegant.Ui.Separator separatorFilterGraph;
    private Elegant.Ui.Label labelCaption;
    private Elegant.Ui.ToggleButton buttonSwitchFilteringOn;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFilterOn;

    /// <summary>
    /// Disposes the designer container on explicit disposal, then lets the base class finish.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Each BeginInit and SuspendLayout at the top is paired with an EndInit or
    /// ResumeLayout at the end. Main table cell (2,4) is left empty here, because CreateControls
    /// places the graph there.
    /// </summary>
    private void InitializeComponent()
    {
      labelFilterName = new Elegant.Ui.Label();
      textBoxFilterName = new Elegant.Ui.TextBox();
      labelFilterIcon = new Elegant.Ui.Label();
      galleryIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
      tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
      separatorOtherOptions = new Elegant.Ui.Separator();
      separatorCharacteristics = new Elegant.Ui.Separator();
      flowLayoutPanelFilterProperties = new System.Windows.Forms.FlowLayoutPanel();
      labelFilterShortcut = new Elegant.Ui.Label();
      textBoxFilterShortcut = new Elegant.Ui.TextBox();
      labelSpacer = new Elegant.Ui.Label();
      labelCaption = new Elegant.Ui.Label();
      galleryFilters = new GalleryExt();
      separatorFIRLibrary = new Elegant.Ui.Separator();
      flowLayoutPanelUpDownDelete = new System.Windows.Forms.FlowLayoutPanel();
      buttonAddFilter = new Elegant.Ui.Button();
      buttonCopyFilter = new Elegant.Ui.Button();
      buttonMoveUpFilter = new Elegant.Ui.Button();
      buttonMoveDownFilter = new Elegant.Ui.Button();
      buttonDeleteFilter = new Elegant.Ui.Button();
      flowLayoutPanelFilterSettings = new System.Windows.Forms.FlowLayoutPanel();
      labelLowPass = new Elegant.Ui.Label();
      numericUpDownLowPass = new NumericUpDownExt();
      labelHighPass = new Elegant.Ui.Label();
      numericUpDownHighPass = new NumericUpDownExt();
      labelWindowType = new Elegant.Ui.Label();
      galleryWindow = new Ralvidor.EEG9.Controls.TextDropDownGallery();
      labelOrder = new Elegant.Ui.Label();
      galleryOrder = new Ralvidor.EEG9.Controls.TextDropDownGallery();
      buttonRecalculate = new Elegant.Ui.Button();
      labelSamplingFrequency = new Elegant.Ui.Label();
      flowLayoutPanelOptions = new System.Windows.Forms.FlowLayoutPanel();
      radioButtonEEGOnly = new Elegant.Ui.RadioButton();
      radioButtonAll = new Elegant.Ui.RadioButton();
      tableLayoutPanelGraph = new System.Windows.Forms.TableLayoutPanel();
      toggleButtonImpGraph = new Elegant.Ui.ToggleButton();
      toggleButtonAmpGraph = new Elegant.Ui.ToggleButton();
      separatorFilterGraph = new Elegant.Ui.Separator();
      flowLayoutPanelFilterOn = new System.Windows.Forms.FlowLayoutPanel();
      buttonSwitchFilteringOn = new Elegant.Ui.ToggleButton();
      ((System.ComponentModel.ISupportInitialize)(galleryIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(galleryIcon.Popup)).BeginInit();
      tableLayoutPanelMain.SuspendLayout();
      flowLayoutPanelFilterProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(galleryFilters)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(galleryFilters.Popup)).BeginInit();
      flowLayoutPanelUpDownDelete.SuspendLayout();
      flowLayoutPanelFilterSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownLowPass)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownHighPass)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(galleryWindow)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(galleryWindow.Popup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(galleryOrder)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(galleryOrder.Popup)).BeginInit();
      flowLayoutPanelOptions.SuspendLayout();
      tableLayoutPanelGraph.SuspendLayout();
      flowLayoutPanelFilterOn.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelFilterName
      // 
      labelFilterName.AutoSize = false;
      labelFilterName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      labelFilterName.Location = new System.Drawing.Point(0, 0);
      labelFilterName.Name = "labelFilterName";
      labelFilterName.Size = new System.Drawing.Size(72, 23);
      labelFilterName.TabIndex = 0;
      labelFilterName.Text = "Name";
      labelFilterName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // textBoxFilterName
      // 
      flowLayoutPanelFilterProperties.SetFlowBreak(textBoxFilterName, true);
      textBoxFilterName.Id = "83224d9d-2112-4103-8fc2-d840a4d55c48";
      textBoxFilterName.Location = new System.Drawing.Point(73, 0);
      textBoxFilterName.Margin = new System.Windows.Forms.Padding(1, 0, 21, 4);
      textBoxFilterName.Name = "textBoxFilterName";
      textBoxFilterName.Size = new System.Drawing.Size(125, 23);
      textBoxFilterName.TabIndex = 0;
      textBoxFilterName.TextEditorWidth = 119;
      // 
      // labelFilterIcon
      // 
      labelFilterIcon.AutoSize = false;
      labelFilterIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      labelFilterIcon.Location = new System.Drawing.Point(0, 54);
      labelFilterIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 14);
      labelFilterIcon.Name = "labelFilterIcon";
      labelFilterIcon.Size = new System.Drawing.Size(72, 23);
      labelFilterIcon.TabIndex = 4;
      labelFilterIcon.Text = "Icon";
      labelFilterIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // galleryIcon
      // 
      galleryIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
      galleryIcon.DefaultPreferedSizeMode = true;
      galleryIcon.DisableInactiveTextStyle = false;
      galleryIcon.DrawHeaderFromSelected = true;
      galleryIcon.DrawItemInfoInHeader = true;
      galleryIcon.ExpandButtonVisible = false;
      galleryIcon.ExpandedLayout = false;
      flowLayoutPanelFilterProperties.SetFlowBreak(galleryIcon, true);
      galleryIcon.HeaderImage = null;
      galleryIcon.HeaderText = null;
      galleryIcon.Id = "3f1a6d08-e5cf-4223-8b39-a3bff70f0b22";
      galleryIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
      galleryIcon.ItemCategoryFilterDropDownVisible = false;
      galleryIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
      galleryIcon.ItemHeight = 40;
      galleryIcon.ItemWidth = 40;
      galleryIcon.Location = new System.Drawing.Point(72, 54);
      galleryIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 20);
      galleryIcon.MaximumItemsInRowCount = 4;
      galleryIcon.MaxInRibbonTextLength = 100;
      galleryIcon.MinimumItemsInRowCount = 4;
      galleryIcon.Name = "galleryIcon";
      galleryIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
      galleryIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
      galleryIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
      galleryIcon.Popup.RedirectKeyboardInputToChild = false;
      galleryIcon.Popup.Size = new System.Drawing.Size(100, 100);
      galleryIcon.PopupMaximumItemsInRowCount = 4;
      galleryIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
      galleryIcon.ScaleBounds = false;
      galleryIcon.ScaleItemsBounds = true;
      galleryIcon.SelectedIsNullImage = null;
      galleryIcon.SelectedIsNullText = null;
      galleryIcon.Size = new System.Drawing.Size(52, 40);
      galleryIcon.TabIndex = 2;
      galleryIcon.UseMnemonic = false;
      // 
      // tableLayoutPanelMain
      // 
      tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
      tableLayoutPanelMain.ColumnCount = 3;
      tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.94989F));
      tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52.05011F));
      tableLayoutPanelMain.Controls.Add(separatorOtherOptions, 0, 6);
      tableLayoutPanelMain.Controls.Add(separatorCharacteristics, 2, 1);
      tableLayoutPanelMain.Controls.Add(flowLayoutPanelFilterProperties, 0, 5);
      tableLayoutPanelMain.Controls.Add(labelCaption, 0, 0);
      tableLayoutPanelMain.Controls.Add(galleryFilters, 0, 2);
      tableLayoutPanelMain.Controls.Add(separatorFIRLibrary, 0, 1);
      tableLayoutPanelMain.Controls.Add(flowLayoutPanelUpDownDelete, 1, 2);
      tableLayoutPanelMain.Controls.Add(flowLayoutPanelFilterSettings, 2, 2);
      tableLayoutPanelMain.Controls.Add(flowLayoutPanelOptions, 0, 7);
      tableLayoutPanelMain.Controls.Add(tableLayoutPanelGraph, 2, 3);
      tableLayoutPanelMain.Controls.Add(flowLayoutPanelFilterOn, 2, 7);
      tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
      tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
      tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
      tableLayoutPanelMain.Name = "tableLayoutPanelMain";
      tableLayoutPanelMain.RowCount = 9;
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tableLayoutPanelMain.Size = new System.Drawing.Size(916, 702);
      tableLayoutPanelMain.TabIndex = 0;
      // 
      // separatorOtherOptions
      // 
      separatorOtherOptions.AutoSize = false;
      tableLayoutPanelMain.SetColumnSpan(separatorOtherOptions, 2);
      separatorOtherOptions.Dock = System.Windows.Forms.DockStyle.Top;
      separatorOtherOptions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      separatorOtherOptions.Id = "6fa63c5e-8ac0-42c6-a20c-3b56e8bdce96";
      separatorOtherOptions.Location = new System.Drawing.Point(14, 603);
      separatorOtherOptions.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
      separatorOtherOptions.Name = "separatorOtherOptions";
      separatorOtherOptions.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      separatorOtherOptions.Size = new System.Drawing.Size(443, 22);
      separatorOtherOptions.TabIndex = 112;
      separatorOtherOptions.Text = "_Channel Mode";
      // 
      // separatorCharacteristics
      // 
      separatorCharacteristics.AutoSize = false;
      separatorCharacteristics.Dock = System.Windows.Forms.DockStyle.Top;
      separatorCharacteristics.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      separatorCharacteristics.Id = "7ec7c219-f728-4959-9c0b-3451fa7929a9";
      separatorCharacteristics.Location = new System.Drawing.Point(471, 49);
      separatorCharacteristics.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
      separatorCharacteristics.Name = "separatorCharacteristics";
      separatorCharacteristics.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      separatorCharacteristics.Size = new System.Drawing.Size(431, 22);
      separatorCharacteristics.TabIndex = 113;
      separatorCharacteristics.Text = "_Filter Chanracteristics";
      // 
      // flowLayoutPanelFilterProperties
      // 
      flowLayoutPanelFilterProperties.Controls.Add(labelFilterName);
      flowLayoutPanelFilterProperties.Controls.Add(textBoxFilterName);
      flowLayoutPanelFilterProperties.Controls.Add(labelFilterShortcut);
      flowLayoutPanelFilterProperties.Controls.Add(textBoxFilterShortcut);
      flowLayoutPanelFilterProperties.Controls.Add(labelFilterIcon);
      flowLayoutPanelFilterProperties.Controls.Add(galleryIcon);
      flowLayoutPanelFilterProperties.Controls.Add(labelSpacer);
      flowLayoutPanelFilterProperties.Dock = System.Windows.Forms.DockStyle.Top;
      flowLayoutPanelFilterProperties.Location = new System.Drawing.Point(28, 489);
      flowLayoutPanelFilterProperties.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
      flowLayoutPanelFilterProperties.Name = "flowLayoutPanelFilterProperties";
      flowLayoutPanelFilterProperties.Size = new System.Drawing.Size(394, 100);
      flowLayoutPanelFilterProperties.TabIndex = 2;
      // 
      // labelFilterShortcut
      // 
      labelFilterShortcut.AutoSize = false;
      labelFilterShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      labelFilterShortcut.Location = new System.Drawing.Point(0, 27);
      labelFilterShortcut.Name = "labelFilterShortcut";
      labelFilterShortcut.Size = new System.Drawing.Size(72, 23);
      labelFilterShortcut.TabIndex = 2;
      labelFilterShortcut.Text = "Shortcut";
      labelFilterShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // textBoxFilterShortcut
      // 
      textBoxFilterShortcut.AcceptsReturn = true;
      textBoxFilterShortcut.AcceptsTab = true;
      flowLayoutPanelFilterProperties.SetFlowBreak(textBoxFilterShortcut, true);
      textBoxFilterShortcut.Id = "b3e911d7-c886-4b28-9e16-be6fbe8e41f2";
      textBoxFilterShortcut.Location = new System.Drawing.Point(73, 27);
      textBoxFilterShortcut.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
      textBoxFilterShortcut.Name = "textBoxFilterShortcut";
      textBoxFilterShortcut.Size = new System.Drawing.Size(125, 23);
      textBoxFilterShortcut.TabIndex = 1;
      textBoxFilterShortcut.TextEditorWidth = 119;
      textBoxFilterShortcut.WordWrap = false;
      // 
      // labelSpacer
      // 
      labelSpacer.AutoSize = false;
      labelSpacer.Location = new System.Drawing.Point(0, 114);
      labelSpacer.Name = "labelSpacer";
      labelSpacer.Size = new System.Drawing.Size(28, 23);
      labelSpacer.TabIndex = 18;
      // 
      // labelCaption
      // 
      labelCaption.AutoSize = false;
      labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
      labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      tableLayoutPanelMain.SetColumnSpan(labelCaption, 3);
      labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
      labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
      labelCaption.ImageToTextSpace = 11;
      labelCaption.Location = new System.Drawing.Point(0, 0);
      labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
      labelCaption.Name = "labelCaption";
      labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
      labelCaption.Size = new System.Drawing.Size(916, 42);
      labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageFIRs_32)});
      labelCaption.TabIndex = 0;
      labelCaption.Text = "_Filters options.";
      labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // galleryFilters
      // 
      galleryFilters.AutoScrollMinSize = new System.Drawing.Size(0, 0);
      galleryFilters.Dock = System.Windows.Forms.DockStyle.Fill;
      galleryFilters.ExpandButtonVisible = false;
      galleryFilters.Id = "5928f51b-41dc-4e93-9edc-5b4d854e0428";
      galleryFilters.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
      galleryFilters.ItemHeight = 40;
      galleryFilters.ItemWidth = 40;
      galleryFilters.Location = new System.Drawing.Point(28, 78);
      galleryFilters.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
      galleryFilters.MaximumItemsInRowCount = 1;
      galleryFilters.MinimumItemsInRowCount = 1;
      galleryFilters.MinimumSize = new System.Drawing.Size(100, 0);
      galleryFilters.Name = "galleryFilters";
      galleryFilters.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
      galleryFilters.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
      galleryFilters.Popup.RedirectKeyboardInputToChild = false;
      galleryFilters.Popup.Size = new System.Drawing.Size(100, 100);
      tableLayoutPanelMain.SetRowSpan(galleryFilters, 3);
      galleryFilters.Size = new System.Drawing.Size(394, 397);
      galleryFilters.TabIndex = 0;
      // 
      // separatorFIRLibrary
      // 
      separatorFIRLibrary.AutoSize = false;
      tableLayoutPanelMain.SetColumnSpan(separatorFIRLibrary, 2);
      separatorFIRLibrary.Dock = System.Windows.Forms.DockStyle.Top;
      separatorFIRLibrary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      separatorFIRLibrary.Id = "abaaa5bf-a3a9-4389-9595-16a285a98b6d";
      separatorFIRLibrary.Location = new System.Drawing.Point(14, 49);
      separatorFIRLibrary.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
      separatorFIRLibrary.Name = "separatorFIRLibrary";
      separatorFIRLibrary.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      separatorFIRLibrary.Size = new System.Drawing.Size(443, 22);
      separatorFIRLibrary.TabIndex = 113;
      separatorFIRLibrary.Text = "_Filter Library";
      // 
      // flowLayoutPanelUpDownDelete
      // 
      flowLayoutPanelUpDownDelete.AutoSize = true;
      flowLayoutPanelUpDownDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      flowLayoutPanelUpDownDelete.Controls.Add(buttonAddFilter);
      flowLayoutPanelUpDownDelete.Controls.Add(buttonCopyFilter);
      flowLayoutPanelUpDownDelete.Controls.Add(buttonMoveUpFilter);
      flowLayoutPanelUpDownDelete.Controls.Add(buttonMoveDownFilter);
      flowLayoutPanelUpDownDelete.Controls.Add(buttonDeleteFilter);
      flowLayoutPanelUpDownDelete.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      flowLayoutPanelUpDownDelete.Location = new System.Drawing.Point(429, 92);
      flowLayoutPanelUpDownDelete.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
      flowLayoutPanelUpDownDelete.Name = "flowLayoutPanelUpDownDelete";
      tableLayoutPanelMain.SetRowSpan(flowLayoutPanelUpDownDelete, 3);
      flowLayoutPanelUpDownDelete.Size = new System.Drawing.Size(28, 166);
      flowLayoutPanelUpDownDelete.TabIndex = 1;
      // 
      // buttonAddFilter
      // 
      buttonAddFilter.Id = "c176fe41-0566-4778-a905-22bdc06de232";
      buttonAddFilter.Location = new System.Drawing.Point(0, 0);
      buttonAddFilter.Name = "buttonAddFilter";
      buttonAddFilter.Size = new System.Drawing.Size(28, 28);
      buttonAddFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
      buttonAddFilter.TabIndex = 0;
      // 
      // buttonCopyFilter
      // 
      buttonCopyFilter.Id = "17bfbbc2-9cb5-4c34-b022-e318f96c79f6";
      buttonCopyFilter.Location = new System.Drawing.Point(2, 35);
      buttonCopyFilter.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
      buttonCopyFilter.Name = "buttonCopyFilter";
      buttonCopyFilter.Size = new System.Drawing.Size(24, 24);
      buttonCopyFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
      buttonCopyFilter.TabIndex = 1;
      // 
      // buttonMoveUpFilter
      // 
      buttonMoveUpFilter.Id = "3189c2af-e092-4ae5-b4c1-12a211d8e83f";
      buttonMoveUpFilter.Location = new System.Drawing.Point(2, 73);
      buttonMoveUpFilter.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
      buttonMoveUpFilter.Name = "buttonMoveUpFilter";
      buttonMoveUpFilter.Size = new System.Drawing.Size(24, 24);
      buttonMoveUpFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
      buttonMoveUpFilter.TabIndex = 2;
      // 
      // buttonMoveDownFilter
      // 
      buttonMoveDownFilter.Id = "215d078f-960f-4c72-8ea9-43f41c85f173";
      buttonMoveDownFilter.Location = new System.Drawing.Point(2, 104);
      buttonMoveDownFilter.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
      buttonMoveDownFilter.Name = "buttonMoveDownFilter";
      buttonMoveDownFilter.Size = new System.Drawing.Size(24, 24);
      buttonMoveDownFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
      buttonMoveDownFilter.TabIndex = 3;
      // 
      // buttonDeleteFilter
      // 
      buttonDeleteFilter.Id = "968dad4b-fe49-4ebd-b2c2-e16b2dd9971a";
      buttonDeleteFilter.Location = new System.Drawing.Point(2, 142);
      buttonDeleteFilter.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
      buttonDeleteFilter.Name = "buttonDeleteFilter";
      buttonDeleteFilter.Size = new System.Drawing.Size(24, 24);
      buttonDeleteFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
      buttonDeleteFilter.TabIndex = 4;
      // 
      // flowLayoutPanelFilterSettings
      // 
      flowLayoutPanelFilterSettings.AutoSize = true;
      flowLayoutPanelFilterSettings.Controls.Add(labelLowPass);
      flowLayoutPanelFilterSettings.Controls.Add(numericUpDownLowPass);
      flowLayoutPanelFilterSettings.Controls.Add(labelHighPass);
      flowLayoutPanelFilterSettings.Controls.Add(numericUpDownHighPass);
      flowLayoutPanelFilterSettings.Controls.Add(labelWindowType);
      flowLayoutPanelFilterSettings.Controls.Add(galleryWindow);
      flowLayoutPanelFilterSettings.Controls.Add(labelOrder);
      flowLayoutPanelFilterSettings.Controls.Add(galleryOrder);
      flowLayoutPanelFilterSettings.Controls.Add(buttonRecalculate);
      flowLayoutPanelFilterSettings.Controls.Add(labelSamplingFrequency);
      flowLayoutPanelFilterSettings.Location = new System.Drawing.Point(485, 78);
      flowLayoutPanelFilterSettings.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
      flowLayoutPanelFilterSettings.Name = "flowLayoutPanelFilterSettings";
      flowLayoutPanelFilterSettings.Size = new System.Drawing.Size(277, 155);
      flowLayoutPanelFilterSettings.TabIndex = 3;
      // 
      // labelLowPass
      // 
      labelLowPass.AutoSize = false;
      labelLowPass.Location = new System.Drawing.Point(0, 0);
      labelLowPass.Name = "labelLowPass";
      labelLowPass.Size = new System.Drawing.Size(48, 23);
      labelLowPass.TabIndex = 8;
      labelLowPass.Text = "Low pass";
      labelLowPass.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // numericUpDownLowPass
      // 
      numericUpDownLowPass.BannerTextStyle = System.Drawing.FontStyle.Regular;
      numericUpDownLowPass.DecimalPlaces = 1;
      flowLayoutPanelFilterSettings.SetFlowBreak(numericUpDownLowPass, true);
      numericUpDownLowPass.Id = "459e2421-96df-4371-b649-8d3ce1ffc826";
      numericUpDownLowPass.Increment = new decimal(new int[] {
        1,
        0,
        0,
        65536});
      numericUpDownLowPass.Location = new System.Drawing.Point(49, 0);
      numericUpDownLowPass.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
      numericUpDownLowPass.Name = "numericUpDownLowPass";
      numericUpDownLowPass.ProcessTabAsKey = false;
      numericUpDownLowPass.Size = new System.Drawing.Size(75, 23);
      numericUpDownLowPass.TabIndex = 0;
      numericUpDownLowPass.TextEditorWidth = 52;
      numericUpDownLowPass.ValueChanged += new System.EventHandler(numericUpDown_ValueChanged);
      // 
      // labelHighPass
      // 
      labelHighPass.AutoSize = false;
      labelHighPass.Location = new System.Drawing.Point(0, 27);
      labelHighPass.Name = "labelHighPass";
      labelHighPass.Size = new System.Drawing.Size(57, 23);
      labelHighPass.TabIndex = 10;
      labelHighPass.Text = "High pass";
      labelHighPass.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // numericUpDownHighPass
      // 
      numericUpDownHighPass.BannerTextStyle = System.Drawing.FontStyle.Regular;
      numericUpDownHighPass.DecimalPlaces = 1;
      flowLayoutPanelFilterSettings.SetFlowBreak(numericUpDownHighPass, true);
      numericUpDownHighPass.Id = "0a1b4bd3-a487-42e8-8ec9-12cbc035bee8";
      numericUpDownHighPass.Increment = new decimal(new int[] {
        1,
        0,
        0,
        65536});
      numericUpDownHighPass.Location = new System.Drawing.Point(58, 27);
      numericUpDownHighPass.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
      numericUpDownHighPass.Name = "numericUpDownHighPass";
      numericUpDownHighPass.ProcessTabAsKey = false;
      numericUpDownHighPass.Size = new System.Drawing.Size(75, 23);
      numericUpDownHighPass.TabIndex = 1;
      numericUpDownHighPass.TextEditorWidth = 52;
      numericUpDownHighPass.ValueChanged += new System.EventHandler(numericUpDown_ValueChanged);
      // 
      // labelWindowType
      // 
      labelWindowType.AutoSize = false;
      labelWindowType.Location = new System.Drawing.Point(0, 54);
      labelWindowType.Name = "labelWindowType";
      labelWindowType.Size = new System.Drawing.Size(57, 23);
      labelWindowType.TabIndex = 14;
      labelWindowType.Text = "Window";
      labelWindowType.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // galleryWindow
      // 
      galleryWindow.AutoEllipsis = true;
      galleryWindow.AutoScrollMinSize = new System.Drawing.Size(0, 0);
      galleryWindow.CustomOwnerDraw = true;
      galleryWindow.DefaultPreferedSizeMode = true;
      galleryWindow.DrawHeaderFromSelected = true;
      galleryWindow.ExpandButtonVisible = false;
      galleryWindow.ExpandedLayout = false;
      flowLayoutPanelFilterSettings.SetFlowBreak(galleryWindow, true);
      galleryWindow.HeaderText = null;
      galleryWindow.Id = "4b3b8ef2-c32e-4e0f-b2be-2a2977214e8a";
      galleryWindow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      galleryWindow.ImageToTextSpace = 0;
      galleryWindow.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
      galleryWindow.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
      galleryWindow.ItemCategoryFilterDropDownVisible = false;
      galleryWindow.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
      galleryWindow.ItemHeight = 24;
      galleryWindow.ItemWidth = 110;
      galleryWindow.Location = new System.Drawing.Point(58, 54);
      galleryWindow.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
      galleryWindow.Name = "galleryWindow";
      galleryWindow.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
      galleryWindow.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
      galleryWindow.Popup.RedirectKeyboardInputToChild = false;
      galleryWindow.Popup.Size = new System.Drawing.Size(100, 100);
      galleryWindow.PopupMaximumItemsInRowCount = 1;
      galleryWindow.PopupMinimumItemsInRowCount = 1;
      galleryWindow.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
      galleryWindow.ScaleBounds = false;
      galleryWindow.ScaleItemsBounds = true;
      galleryWindow.Size = new System.Drawing.Size(120, 24);
      galleryWindow.TabIndex = 2;
      galleryWindow.Text = "galleryWindow";
      galleryWindow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      galleryWindow.UseMnemonic = false;
      galleryWindow.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(galleryWindow_SelectedItemChanged);
      // 
      // labelOrder
      // 
      labelOrder.AutoSize = false;
      labelOrder.Location = new System.Drawing.Point(0, 82);
      labelOrder.Name = "labelOrder";
      labelOrder.Size = new System.Drawing.Size(30, 23);
      labelOrder.TabIndex = 16;
      labelOrder.Text = "Order";
      labelOrder.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // galleryOrder
      // 
      galleryOrder.AutoEllipsis = true;
      galleryOrder.AutoScrollMinSize = new System.Drawing.Size(0, 0);
      galleryOrder.CustomOwnerDraw = true;
      galleryOrder.DefaultPreferedSizeMode = true;
      galleryOrder.DrawHeaderFromSelected = true;
      galleryOrder.ExpandButtonVisible = false;
      galleryOrder.ExpandedLayout = false;
      flowLayoutPanelFilterSettings.SetFlowBreak(galleryOrder, true);
      galleryOrder.HeaderText = null;
      galleryOrder.Id = "2fbf4fde-e909-4db8-a1fa-86fe3f67dd6a";
      galleryOrder.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
      galleryOrder.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
      galleryOrder.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
      galleryOrder.ItemCategoryFilterDropDownVisible = false;
      galleryOrder.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
      galleryOrder.ItemHeight = 24;
      galleryOrder.ItemWidth = 50;
      galleryOrder.Location = new System.Drawing.Point(31, 82);
      galleryOrder.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
      galleryOrder.MaximumItemsInRowCount = 4;
      galleryOrder.Name = "galleryOrder";
      galleryOrder.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
      galleryOrder.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
      galleryOrder.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
      galleryOrder.Popup.RedirectKeyboardInputToChild = false;
      galleryOrder.Popup.Size = new System.Drawing.Size(100, 100);
      galleryOrder.PopupMaximumItemsInRowCount = 3;
      galleryOrder.PopupMinimumItemsInRowCount = 3;
      galleryOrder.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
      galleryOrder.ScaleBounds = false;
      galleryOrder.ScaleItemsBounds = false;
      galleryOrder.Size = new System.Drawing.Size(75, 23);
      galleryOrder.TabIndex = 3;
      galleryOrder.Text = "zzz";
      galleryOrder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      galleryOrder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      galleryOrder.UseMnemonic = false;
      galleryOrder.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(galleryOrders_SelectedItemChanged);
      // 
      // buttonRecalculate
      // 
      buttonRecalculate.DescriptionToTextSpace = 5;
      buttonRecalculate.Enabled = false;
      buttonRecalculate.Id = "8bbc3e20-3aee-4a1e-9f9a-2245a2c5f138";
      buttonRecalculate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      buttonRecalculate.ImageToTextSpace = 5;
      buttonRecalculate.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
      buttonRecalculate.Location = new System.Drawing.Point(0, 116);
      buttonRecalculate.Margin = new System.Windows.Forms.Padding(0, 7, 0, 14);
      buttonRecalculate.Name = "buttonRecalculate";
      buttonRecalculate.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
      buttonRecalculate.Size = new System.Drawing.Size(132, 25);
      buttonRecalculate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Recalculate_16)});
      buttonRecalculate.TabIndex = 4;
      buttonRecalculate.Text = "Recalculate";
      buttonRecalculate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      buttonRecalculate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      buttonRecalculate.Click += new System.EventHandler(buttonRecalculate_Click);
      // 
      // labelSamplingFrequency
      // 
      labelSamplingFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      flowLayoutPanelFilterSettings.SetFlowBreak(labelSamplingFrequency, true);
      labelSamplingFrequency.Location = new System.Drawing.Point(132, 109);
      labelSamplingFrequency.Name = "labelSamplingFrequency";
      labelSamplingFrequency.Size = new System.Drawing.Size(145, 15);
      labelSamplingFrequency.TabIndex = 114;
      labelSamplingFrequency.Text = "_SamplingFrequncy: 000 Hz";
      // 
      // flowLayoutPanelOptions
      // 
      flowLayoutPanelOptions.Controls.Add(radioButtonEEGOnly);
      flowLayoutPanelOptions.Controls.Add(radioButtonAll);
      flowLayoutPanelOptions.Dock = System.Windows.Forms.DockStyle.Top;
      flowLayoutPanelOptions.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      flowLayoutPanelOptions.Location = new System.Drawing.Point(28, 632);
      flowLayoutPanelOptions.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
      flowLayoutPanelOptions.Name = "flowLayoutPanelOptions";
      flowLayoutPanelOptions.Size = new System.Drawing.Size(394, 50);
      flowLayoutPanelOptions.TabIndex = 5;
      // 
      // radioButtonEEGOnly
      // 
      radioButtonEEGOnly.Id = "1d4d313a-b41f-48e3-806c-a7376593daac";
      radioButtonEEGOnly.Location = new System.Drawing.Point(0, 0);
      radioButtonEEGOnly.Name = "radioButtonEEGOnly";
      radioButtonEEGOnly.RadioGroupName = "Area";
      radioButtonEEGOnly.Size = new System.Drawing.Size(104, 24);
      radioButtonEEGOnly.TabIndex = 0;
      radioButtonEEGOnly.Text = "EEG only";
      // 
      // radioButtonAll
      // 
      radioButtonAll.Id = "6891249e-f5e0-4e81-923a-12da6f14b4dc";
      radioButtonAll.Location = new System.Drawing.Point(0, 24);
      radioButtonAll.Name = "radioButtonAll";
      radioButtonAll.RadioGroupName = "Area";
      radioButtonAll.Size = new System.Drawing.Size(104, 24);
      radioButtonAll.TabIndex = 1;
      radioButtonAll.Text = "All";
      // 
      // tableLayoutPanelGraph
      // 
      tableLayoutPanelGraph.ColumnCount = 4;
      tableLayoutPanelGraph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableLayoutPanelGraph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 4F));
      tableLayoutPanelGraph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tableLayoutPanelGraph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tableLayoutPanelGraph.Controls.Add(toggleButtonImpGraph, 3, 0);
      tableLayoutPanelGraph.Controls.Add(toggleButtonAmpGraph, 2, 0);
      tableLayoutPanelGraph.Controls.Add(separatorFilterGraph, 0, 0);
      tableLayoutPanelGraph.Dock = System.Windows.Forms.DockStyle.Top;
      tableLayoutPanelGraph.Location = new System.Drawing.Point(457, 247);
      tableLayoutPanelGraph.Margin = new System.Windows.Forms.Padding(0, 0, 14, 7);
      tableLayoutPanelGraph.Name = "tableLayoutPanelGraph";
      tableLayoutPanelGraph.RowCount = 1;
      tableLayoutPanelGraph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableLayoutPanelGraph.Size = new System.Drawing.Size(445, 28);
      tableLayoutPanelGraph.TabIndex = 4;
      // 
      // toggleButtonImpGraph
      // 
      toggleButtonImpGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      toggleButtonImpGraph.Id = "4ca9cc64-18fb-469d-aeae-96e1f179fd17";
      toggleButtonImpGraph.Location = new System.Drawing.Point(421, 0);
      toggleButtonImpGraph.Name = "toggleButtonImpGraph";
      toggleButtonImpGraph.Size = new System.Drawing.Size(24, 24);
      toggleButtonImpGraph.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.FirGraphImp_16)});
      toggleButtonImpGraph.TabIndex = 1;
      toggleButtonImpGraph.Click += new System.EventHandler(toggleButtonImpGraph_Click);
      // 
      // toggleButtonAmpGraph
      // 
      toggleButtonAmpGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      toggleButtonAmpGraph.Id = "72bbcd3d-1b55-428e-bf53-a2ed04b6ac29";
      toggleButtonAmpGraph.Location = new System.Drawing.Point(393, 0);
      toggleButtonAmpGraph.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
      toggleButtonAmpGraph.Name = "toggleButtonAmpGraph";
      toggleButtonAmpGraph.Size = new System.Drawing.Size(24, 24);
      toggleButtonAmpGraph.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.FirGraphAmp_16)});
      toggleButtonAmpGraph.TabIndex = 0;
      toggleButtonAmpGraph.Click += new System.EventHandler(toggleButtonAmpGraph_Click);
      // 
      // separatorFilterGraph
      // 
      separatorFilterGraph.AutoSize = false;
      separatorFilterGraph.Dock = System.Windows.Forms.DockStyle.Top;
      separatorFilterGraph.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      separatorFilterGraph.Id = "c075694b-5a7f-4283-a6f1-d41781f2d5eb";
      separatorFilterGraph.Location = new System.Drawing.Point(14, 2);
      separatorFilterGraph.Margin = new System.Windows.Forms.Padding(14, 2, 0, 5);
      separatorFilterGraph.Name = "separatorFilterGraph";
      separatorFilterGraph.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      separatorFilterGraph.Size = new System.Drawing.Size(375, 21);
      separatorFilterGraph.TabIndex = 0;
      separatorFilterGraph.TabStop = false;
      separatorFilterGraph.Text = "_Filter Graph";
      // 
      // flowLayoutPanelFilterOn
      // 
      flowLayoutPanelFilterOn.AutoSize = true;
      flowLayoutPanelFilterOn.Controls.Add(buttonSwitchFilteringOn);
      flowLayoutPanelFilterOn.Dock = System.Windows.Forms.DockStyle.Fill;
      flowLayoutPanelFilterOn.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      flowLayoutPanelFilterOn.Location = new System.Drawing.Point(471, 632);
      flowLayoutPanelFilterOn.Margin = new System.Windows.Forms.Padding(14, 0, 0, 0);
      flowLayoutPanelFilterOn.Name = "flowLayoutPanelFilterOn";
      flowLayoutPanelFilterOn.Size = new System.Drawing.Size(445, 50);
      flowLayoutPanelFilterOn.TabIndex = 114;
      // 
      // buttonSwitchFilteringOn
      // 
      buttonSwitchFilteringOn.DescriptionToTextSpace = 5;
      buttonSwitchFilteringOn.Enabled = false;
      buttonSwitchFilteringOn.Id = "945d69df-0de3-4b88-8882-ecbd75f02060";
      buttonSwitchFilteringOn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      buttonSwitchFilteringOn.ImageToTextSpace = 5;
      buttonSwitchFilteringOn.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
      buttonSwitchFilteringOn.Location = new System.Drawing.Point(228, 0);
      buttonSwitchFilteringOn.Margin = new System.Windows.Forms.Padding(0, 0, 14, 14);
      buttonSwitchFilteringOn.Name = "buttonSwitchFilteringOn";
      buttonSwitchFilteringOn.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
      buttonSwitchFilteringOn.Size = new System.Drawing.Size(203, 25);
      buttonSwitchFilteringOn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
        new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Recalculate_16)});
      buttonSwitchFilteringOn.TabIndex = 4;
      buttonSwitchFilteringOn.Text = "_Filtering On";
      buttonSwitchFilteringOn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      buttonSwitchFilteringOn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      buttonSwitchFilteringOn.Click += new System.EventHandler(toggleButtonSwitchFilteringOn_Click);
      // 
      // FirsOptionsPageEx
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Transparent;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.Controls.Add(tableLayoutPanelMain);
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "FirsOptionsPageEx";
      this.Size = new System.Drawing.Size(916, 702);
      ((System.ComponentModel.ISupportInitialize)(galleryIcon.Popup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(galleryIcon)).EndInit();
      tableLayoutPanelMain.ResumeLayout(false);
      tableLayoutPanelMain.PerformLayout();
      flowLayoutPanelFilterProperties.ResumeLayout(false);
      flowLayoutPanelFilterProperties.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(galleryFilters.Popup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(galleryFilters)).EndInit();
      flowLayoutPanelUpDownDelete.ResumeLayout(false);
      flowLayoutPanelFilterSettings.ResumeLayout(false);
      flowLayoutPanelFilterSettings.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownLowPass)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(numericUpDownHighPass)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(galleryWindow.Popup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(galleryWindow)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(galleryOrder.Popup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(galleryOrder)).EndInit();
      flowLayoutPanelOptions.ResumeLayout(false);
      tableLayoutPanelGraph.ResumeLayout(false);
      flowLayoutPanelFilterOn.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    #endregion (==> generated code)

  }
}
