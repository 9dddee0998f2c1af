/*
 * Shows four drop-down galleries for a channel's sensitivity, high-pass, low-pass and notch
 * settings, each bound in the constructor to its own BindingList of GalleryValue wrappers. Setup
 * must come first: it stores ResMan and the option flags, fills the sensitivity list, then calls
 * PopulateAndSelectFilters. That method rebuilds each filter list named in the options and
 * pre-selects the entry matching ResMan.InputDefPar. Only a notch change is written back to
 * InputDefPar at once; the other values are read by callers through the Get methods. Destroy
 * clears all four lists and releases ResMan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;
using Elegant.Ui;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.CommonData.GallerySupport;

namespace Ralvidor.EEG9.Controls
{
    public partial class ChannelParamControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by Setup; PopulateAndSelectFilters and the notch change handler both read
        /// InputDefPar through it, so neither works before Setup or after Destroy.
        /// </summary>
        ResourceManager ResMan;
        bool EditEnabled = true;
        /// <summary>
        /// Flag set from Setup; PopulateAndSelectFilters tests its needLowerPass, needHighPass and
        /// needNorchFilter bits to decide which lists to fill or clear.
        /// </summary>
        InputControlOptions options;
        /// <summary>
        /// Backing list for gallerySensitivity; it is filled by DocumentForm.PopulateSensGallery
        /// rather than in this class.
        /// </summary>
        System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<Ralvidor.CommonData.GainCode>> SensGallerySource =
            new System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<Ralvidor.CommonData.GainCode>>()
            { AllowEdit = true, AllowNew = true, AllowRemove = true };

        System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<SoftFilter>> LowPassGallerySource =
            new System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<SoftFilter>>()
            { AllowEdit = true, AllowNew = true, AllowRemove = true };
        System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<SoftFilter>> HighPassGallerySource =
            new System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<SoftFilter>>()
            { AllowEdit = true, AllowNew = true, AllowRemove = true };
        System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<SoftFilter>> NotchGallerySource =
            new System.ComponentModel.BindingList<Ralvidor.CommonData.GallerySupport.GalleryValue<SoftFilter>>()
            { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// Binding happens once here; later calls only change the list contents, which the
        /// galleries pick up through the BindingList.
        /// </summary>
        public ChannelParamControl()
        {
            InitializeComponent();
            gallerySensitivity.DataSource = SensGallerySource;
            // Property names on GalleryValue that the gallery reads for grouping (Category) and
            // for each item's tooltip (UserValue); the same pair is used for all four galleries.
            gallerySensitivity.ItemCategoryNamePropertyName = "Category";
            gallerySensitivity.ItemTooltipTextPropertyName = "UserValue";

            galleryNotchFilters.DataSource = NotchGallerySource;
            galleryNotchFilters.ItemCategoryNamePropertyName = "Category";
            galleryNotchFilters.ItemTooltipTextPropertyName = "UserValue";

            galleryLowPassFilters.DataSource = LowPassGallerySource;
            galleryLowPassFilters.ItemCategoryNamePropertyName = "Category";
            galleryLowPassFilters.ItemTooltipTextPropertyName = "UserValue";

            galleryHighPassFilters.DataSource = HighPassGallerySource;
            galleryHighPassFilters.ItemCategoryNamePropertyName = "Category";
            galleryHighPassFilters.ItemTooltipTextPropertyName = "UserValue";
        }

        public void Setup(ResourceManager ResMan, FilterListOptions FiltersOptions, InputControlOptions options)
        {
            this.ResMan = ResMan;
            this.EditEnabled = (options & InputControlOptions.IsReadOnly) > 0;
            this.options = options;

            DocumentForm.PopulateSensGallery(gallerySensitivity, SensGallerySource);

            if ((options & InputControlOptions.needSensitivity) > 0)
            {
                // First throws InvalidOperationException when no entry has Category "Value" and a
                // Value equal to InputDefPar.Sens, so the populated list must contain the stored
                // gain.
                GalleryValue<GainCode> sel = SensGallerySource.First(x => (x.Category == "Value") && (ResMan.InputDefPar.Sens == x.Value));

                gallerySensitivity.SelectedItem = sel;

                // A gallery is enabled only while EditEnabled holds and InputDefPar does not
                // restrict the matching item.
                gallerySensitivity.Enabled = (EditEnabled) &&
                    (!ResMan.InputDefPar.IsRestricted(InteractiveItemType.t_Sens));
            }

            PopulateAndSelectFilters(FiltersOptions);
        }

        public void PopulateAndSelectFilters(FilterListOptions FiltersOptions)
        {
            // The filter lists are rebuilt from FiltersOptions on every call, so calling this
            // again after the options change refreshes all three galleries.
            int ChannelNumber = 0;
            FilterContainer fcontainer = new FilterContainer();
            fcontainer.Populate(0, ChannelNumber, 0, true, FiltersOptions);

            if ((this.options & InputControlOptions.needLowerPass) > 0)
            {
                // The lambda fills the list, with ShowLowPass supplying each entry's display text.
                LowPassGallerySource.Populate(() =>
                {
                    foreach (SoftFilter curLo in fcontainer.LowPassList)
                        LowPassGallerySource.Add(new GalleryValue<SoftFilter>(curLo,
                            curLo.ShowLowPass(true)));
                }, true);

                // Selects the entry whose filter equals the stored low-pass setting, using
                // FirstOrDefaultOrLast for the case where none matches.
                GalleryValue<SoftFilter> selLP = LowPassGallerySource.FirstOrDefaultOrLast(x => x.Value == ResMan.InputDefPar.LowPass);
                galleryLowPassFilters.SelectedItem = selLP;
                galleryLowPassFilters.Enabled = (EditEnabled) &&
                    (!ResMan.InputDefPar.IsRestricted(InteractiveItemType.t_LowCut));
            }
            else
            {
                // When the flag is absent the list is cleared, so GetLowPass then finds no
                // selection and returns default(SoftFilter).
                LowPassGallerySource.CleanUp(true);
            }

            if ((this.options & InputControlOptions.needHighPass) > 0)
            {
                HighPassGallerySource.Populate(() =>
                {
                    foreach (SoftFilter curHi in fcontainer.HighPassList)
                        HighPassGallerySource.Add(new GalleryValue<SoftFilter>(curHi,
                            curHi.ShowHighPass(true, true)));
                }, true);

                GalleryValue<SoftFilter> selHF = HighPassGallerySource.FirstOrDefaultOrLast(x => x.Value == ResMan.InputDefPar.HighPass);
                galleryHighPassFilters.SelectedItem = selHF;
                galleryHighPassFilters.Enabled = (EditEnabled) &&
                    (!ResMan.InputDefPar.IsRestricted(InteractiveItemType.t_LowCut));
            }
            else
            {
                HighPassGallerySource.CleanUp(true);
            }

            if ((this.options & InputControlOptions.needNorchFilter) > 0)
            {
                // Categories are registered on the gallery before the items, and each notch item
                // gets its category from GetNotchCategory.
                List<CategoryDescription> lstCat = CommonProc.GetNotchCatagoryList();
                galleryNotchFilters.FillCategory(lstCat);
                NotchGallerySource.Populate(() =>
                {
                    foreach (SoftFilter curNotch in fcontainer.NotchList)
                    {
                        string curCategory = CommonProc.GetNotchCategory(curNotch);
                        NotchGallerySource.Add(new GalleryValue<SoftFilter>(curNotch,
                            curNotch.ShowNotch(true), categoryName: curCategory));
                    }
                }, true);

                // First tries an exact match with the stored notch filter.
                GalleryValue<SoftFilter> Sel = NotchGallerySource.FirstOrDefault(x => x.Value == ResMan.InputDefPar.Notch);
                // Fallback when the stored notch is not listed but has a positive frequency: the
                // first listed filter with the same Delta and Flags is used. For example, a stored
                // filter at frequency 60 that is absent from the list, with the same Delta and
                // Flags as a listed filter at 50, selects the 50 entry.
                if ((Sel == null) && (ResMan.InputDefPar.Notch.Freq > 0))
                {
                    SoftFilter target_filt = new SoftFilter(0);
                    foreach (SoftFilter filt in fcontainer.NotchList)
                    {
                        if (filt.Delta == ResMan.InputDefPar.Notch.Delta)
                            if (filt.Flags == ResMan.InputDefPar.Notch.Flags)
                            {
                                target_filt = filt;
                                break;
                            }
                    }

                    // Freq > 0 is the test that the loop replaced the initial SoftFilter(0) with a
                    // listed filter.
                    if (target_filt.Freq > 0)
                    {
                        Sel = NotchGallerySource.FirstOrDefault(x => x.Value == target_filt);
                    }
                }

                if (Sel == null)
                {
                    // Last resort is the first entry; BindingList's indexer throws
                    // ArgumentOutOfRangeException if the notch list is empty.
                    Sel = NotchGallerySource[0];
                }

                galleryNotchFilters.SelectedItem = Sel;
                galleryNotchFilters.Enabled = (EditEnabled) &&
                    (!ResMan.InputDefPar.IsRestricted(InteractiveItemType.t_LowCut));
            }
            else
            {
                NotchGallerySource.CleanUp(true);
            }
        }

        /// <summary>
        /// Clears every list and drops ResMan; the control needs Setup again before any method that
        /// reads ResMan.
        /// </summary>
        public void Destroy()
        {
            SensGallerySource.CleanUp(true);
            LowPassGallerySource.CleanUp(true);
            HighPassGallerySource.CleanUp(true);
            NotchGallerySource.CleanUp(true);
            ResMan = null;
        }

        public void ResizeControls()
        {
            // Only these two galleries are resized here; the high-pass and low-pass galleries keep
            // the item widths set in InitializeComponent.
            SizingAndSpacing.SetFixedTextDropDownGalleryItemSize(gallerySensitivity, 70);
            SizingAndSpacing.SetFixedTextDropDownGalleryItemSize(galleryNotchFilters, 140);
        }

        public void Localize()
        {
            // Each label gets its localized caption with a colon appended, e.g. a caption of
            // "Notch" shows "Notch:".
            labelSensitivity.Text = string.Format("{0}:", CommonStrings.Param_Sensitivity);
            labelLowPass.Text = string.Format("{0}:", CommonStrings.Param_LFF);
            labelHighPass.Text = string.Format("{0}:", CommonStrings.Param_HFF);
            labelNotch.Text = string.Format("{0}:", CommonStrings.Param_Notch);

            // The chained assignment gives a label and its gallery the same screen tip.
            labelSensitivity.ScreenTip.Text = gallerySensitivity.ScreenTip.Text = Strings.ChannelMenuDlg_LabelSens_Tip;
            labelHighPass.ScreenTip.Text = galleryHighPassFilters.ScreenTip.Text = Strings.ChannelMenuDlg_LabelHighPass_Tip;
            labelLowPass.ScreenTip.Text = galleryLowPassFilters.ScreenTip.Text = Strings.ChannelMenuDlg_LabelLowerPass_Tip;
            labelNotch.ScreenTip.Text = galleryNotchFilters.ScreenTip.Text = Strings.ChannelMenuDlg_LabelNotch_Tip;
        }

        /// <summary>
        /// Wired in InitializeComponent; it writes the chosen notch straight into
        /// ResMan.InputDefPar, unlike the other galleries. A null or
        /// non-GalleryValue&lt;SoftFilter&gt; selection leaves the stored notch as it was.
        /// </summary>
        private void galleryNotchFilters_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            GalleryValue<SoftFilter> selected = galleryNotchFilters.SelectedItem as GalleryValue<SoftFilter>;
            if (selected != null)
                ResMan.InputDefPar.Notch = selected.Value;
        }

        public GainCode GetSensitivity()
        {
            if (gallerySensitivity.SelectedItem != null)
            {
                GalleryValue<GainCode> sens = (GalleryValue<GainCode>)gallerySensitivity.SelectedItem;
                if (sens != null)
                    return sens.Value;
            }
            // With nothing selected the result is GainCode.g0_5, not a value taken from
            // InputDefPar.
            return GainCode.g0_5;
        }

        public SoftFilter GetLowPass()
        {
            if (galleryLowPassFilters.SelectedItem != null)
            {
                GalleryValue<SoftFilter> lo = (GalleryValue<SoftFilter>)galleryLowPassFilters.SelectedItem;
                if (lo != null)
                    return lo.Value;
            }
            // With nothing selected, for example when the low-pass list was cleared,
            // default(SoftFilter) is returned.
            return default(SoftFilter);
        }
        public SoftFilter GetHighPass()
        {
            if (galleryHighPassFilters.SelectedItem != null)
            {
                GalleryValue<SoftFilter> lo = (GalleryValue<SoftFilter>)galleryHighPassFilters.SelectedItem;
                if (lo != null)
                    return lo.Value;
            }
            return default(SoftFilter);
        }
        public SoftFilter GetNotch()
        {
            if (galleryNotchFilters.SelectedItem != null)
            {
                GalleryValue<SoftFilter> lo = (GalleryValue<SoftFilter>)galleryNotchFilters.SelectedItem;
                if (lo != null)
                    return lo.Value;
            }
            return default(SoftFilter);
        }
    }
}
