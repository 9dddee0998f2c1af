// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Collections.Generic;

namespace Elegant.Ui
{
    /// <summary>The ribbon: a row of tab headers, the current tab page (a row of groups) below.</summary>
    public class Ribbon : TabStrip<RibbonTabPage>
    {
        private readonly Dictionary<Gallery, GalleryItemHeightMeasurementMode> heightModes = new Dictionary<Gallery, GalleryItemHeightMeasurementMode>();

        public event EventHandler CurrentTabPageChanged;

        public PageCollection<RibbonTabPage> TabPages { get { return Pages; } }

        public RibbonTabPage CurrentTabPage
        {
            get { return Current; }
            set { Current = value; }
        }

        public bool AllowMinimizing { get; set; }
        public bool ApplicationButtonEnabled { get; set; }
        public bool ApplicationButtonVisible { get; set; }
        public bool AutoHide { get; set; }
        public bool CustomTitleBarEnabled { get; set; }
        public bool QuickAccessToolbarCustomizationDialogEnabled { get; set; }
        public bool QuickAccessToolbarCustomizationEnabled { get; set; }
        public bool QuickAccessToolbarDropDownVisible { get; set; }
        public QuickAccessToolbarPlacementMode QuickAccessToolbarPlacementMode { get; set; }

        /// <summary>
        /// In this stub the mode is only stored and never read, so it changes no gallery's item
        /// heights, unlike the library, where it sets how gallery items are measured.
        /// </summary>
        public void SetGalleryItemHeightMeasurementMode(Gallery gallery, GalleryItemHeightMeasurementMode mode)
        {
            heightModes[gallery] = mode;
        }

        protected override void OnCurrentChanged(EventArgs e)
        {
            CurrentTabPageChanged?.Invoke(this, e);
        }
    }
}
