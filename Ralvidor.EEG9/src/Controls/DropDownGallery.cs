/*
 * A gallery that sizes itself and its items from the item count and client area, and that can pass
 * size assignments through SizingAndSpacing.ScaledPixels. The ScaleBounds and ScaleItemsBounds
 * flags make the shadowing Width, Height, Size, MinimumSize, MaximumSize, ItemWidth and ItemHeight
 * setters scale what they receive. Turning a flag on or off re-assigns the current values so that
 * they are converted. Because these members are declared with new, scaling only applies when they
 * are called through a DropDownGallery reference. DefaultPreferedSizeMode decides whether
 * GetPreferredSize raises its result to MinimumSize; the constructor turns that mode on, so by
 * default there is no raising.
 */
using System;
using System.Linq;
using Elegant.Ui;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.Controls
{
    public class DropDownGallery : Gallery
    {
        protected const int DropSignWidth = 5;

        // Конструктор
        public DropDownGallery() : base()
        {
            // With this on, GetPreferredSize returns the base result unchanged until a caller
            // clears the flag.
            DefaultPreferedSizeMode = true;
            UseMnemonic = false;
        }

        // Установка размера по элементам
        public void SetSizeByItems()
        {
            // Only the GalleryInformativeness case at the IconAndText level is handled; for every
            // other informativeness or level the size stays as it is.
            if (Informativeness is GalleryInformativeness)
            {
                var l = (GalleryInformativenessLevel)InformativenessLevel;

                if (l == GalleryInformativenessLevel.IconAndText)
                {
                    if (Items.Count == 0)
                    {
                        // Assigned through the shadowing Height, so with ScaleBounds on this
                        // becomes ScaledPixels(1).
                        Height = 1;
                    }
                    else
                    {
                        // Leaves half an item of extra height: with ItemHeight 20 and 4 items, h =
                        // 80 + 10 = 90. The width stays at the current width unless that is
                        // narrower than ItemWidth + 10.
                        int h = ItemHeight * Items.Count + ItemHeight / 2;
                        int w = Math.Max(Width, ItemWidth + 10);
                        // Written to base.Size so that these values, already read as device
                        // pixels, are not scaled a second time.
                        base.Size = new System.Drawing.Size(w, h);
                    }
                }
            }
        }

        // Установка ItemWidth по размеру
        public static void SetItemWidthByGalleryWidth(Gallery gallery)
        {
            if (gallery.Informativeness is GalleryInformativeness)
            {
                var l = (GalleryInformativenessLevel)gallery.InformativenessLevel;
                if ((l == GalleryInformativenessLevel.IconAndText) && (gallery.Items.Count > 0))
                {

                    // Stacked height of all items. When the client area is taller than this, only
                    // 2 scaled pixels are taken off the width; otherwise 20 are. Example: a
                    // 200x100 client with ItemHeight 20 and 6 items gives mh = 120, which is not
                    // below 100, so w = 200 - ScaledPixels(20).
                    int mh = gallery.ItemHeight * gallery.Items.Count;
                    int w = (gallery.ClientSize.Height > mh) ? (gallery.ClientSize.Width - SizingAndSpacing.ScaledPixels(2))
                        : (gallery.ClientSize.Width - SizingAndSpacing.ScaledPixels(20));
                    // Falls back to the full client width if the margin leaves nothing positive.
                    // The assignment goes through a Gallery reference, so DropDownGallery's
                    // scaling ItemWidth setter is not used even for a DropDownGallery.
                    gallery.ItemWidth = (w > 0) ? w : gallery.ClientSize.Width;
                }
            }
        }

        // Установка ItemWidth по размеру
        public void SetItemWidthByGalleryWidth()
        {
            // Runs the same width calculation as the static overload on this instance.
            SetItemWidthByGalleryWidth(this);
        }

        /// <summary>
        /// Set to true by SetItemWidthForExpandedLayout and exposed through ExpandedLayout.
        /// </summary>
        private bool expandedLayout = false;
        // Режим раскрытой панели
        public bool ExpandedLayout
        {
            get { return expandedLayout; }
            set
            {
                expandedLayout = value;
            }
        }

        // Установка ширины в раскрытом виде
        public void SetItemWidthForExpandedLayout()
        {
            // Set before the informativeness checks, so the flag is raised even when no width
            // changes.
            expandedLayout = true;
            if (Informativeness is RibbonGroupGalleryInformativeness)
            {
                var l = (GalleryInformativenessLevel)InformativenessLevel;
                if ((l == GalleryInformativenessLevel.IconAndText) || (l == GalleryInformativenessLevel.IconAndSmallText))
                {
                    // A fixed item width of 60 scaled pixels for both icon-with-text levels;
                    // writing to base avoids scaling it again through ItemWidth.
                    base.ItemWidth = SizingAndSpacing.ScaledPixels(60);
                }
            }
            else if (Informativeness is GalleryInformativeness)
            {
                var l = (GalleryInformativenessLevel)InformativenessLevel;
                // Same rule as the static SetItemWidthByGalleryWidth, but the result goes straight
                // to base.ItemWidth.
                if ((l == GalleryInformativenessLevel.IconAndText) && (Items.Count > 0))
                {
                    int mh = ItemHeight * Items.Count;
                    int w = (ClientSize.Height > mh) ? (ClientSize.Width - SizingAndSpacing.ScaledPixels(2))
                        : (ClientSize.Width - SizingAndSpacing.ScaledPixels(20));
                    base.ItemWidth = (w > 0) ? w : ClientSize.Width;
                }
            }
        }



        // Свойство ScaleItemsBounds
        private bool sib = false;
        /// <summary>
        /// On a change, reads the current item size in device pixels and, if scaling was on,
        /// divides by systemScaleFactor to get logical units back. It then flips the flag and
        /// re-assigns through the setters, which scale again if the new flag is on. Example at
        /// factor 1.5: ItemWidth 90 with scaling on becomes 90 / 1.5 = 60 when turned off. The int
        /// cast truncates, so 91 would also give 60.
        /// </summary>
        public bool ScaleItemsBounds
        {
            get { return sib; }
            set
            {
                if (sib != value)
                {
                    var iw = ItemWidth;
                    var ih = ItemHeight;
                    if (sib)
                    {
                        iw = (int)(iw / SizingAndSpacing.systemScaleFactor);
                        ih = (int)(ih / SizingAndSpacing.systemScaleFactor);
                    }
                    sib = value;
                    ItemWidth = iw;
                    ItemHeight = ih;
                }
            }
        }

        // Property ItemHeight
        public new int ItemHeight
        {
            get { return base.ItemHeight; }
            // Values written are logical units when ScaleItemsBounds is on, but values read are
            // always base device pixels, so reading and writing back while scaling is on scales
            // the value again.
            set { base.ItemHeight = ScaleItemsBounds ? SizingAndSpacing.ScaledPixels(value) : value; }
        }

        // Property ItemWidth
        public new int ItemWidth
        {
            get { return base.ItemWidth; }
            set { base.ItemWidth= ScaleItemsBounds ? SizingAndSpacing.ScaledPixels(value) : value; }
        }


        // Свойство ScaleBounds
        private bool sb = false;
        /// <summary>
        /// Works like ScaleItemsBounds for the control's own bounds: all five values are converted
        /// back to logical units when scaling was on. They are then re-assigned through the
        /// shadowing setters after the flag flips.
        /// </summary>
        public bool ScaleBounds
        {
            get { return sb; }
            set
            {
                if(sb != value)
                {
                    var w = Width;
                    var h = Height;
                    var s = Size;
                    var m = MinimumSize;
                    var M = MaximumSize;
                    if (sb)
                    {
                        w = (int)(w / SizingAndSpacing.systemScaleFactor);
                        h = (int)(h / SizingAndSpacing.systemScaleFactor);
                        s = new System.Drawing.Size((int)(s.Width / SizingAndSpacing.systemScaleFactor), (int)(s.Height / SizingAndSpacing.systemScaleFactor));
                        m = new System.Drawing.Size((int)(m.Width / SizingAndSpacing.systemScaleFactor), (int)(m.Height / SizingAndSpacing.systemScaleFactor));
                        M = new System.Drawing.Size((int)(M.Width / SizingAndSpacing.systemScaleFactor), (int)(M.Height / SizingAndSpacing.systemScaleFactor));
                    }
                    sb = value;
                    Width = w; Height = h;
                    Size = s; MinimumSize = m; MaximumSize = M;
                }
            }
        }


        // Property Height
        public new int Height
        {
            get { return base.Height; }
            // As with ItemHeight, the setter takes logical units under ScaleBounds while the
            // getter returns device pixels.
            set { base.Height = ScaleBounds ? SizingAndSpacing.ScaledPixels(value) : value; }
        }

        // Property Width
        public new int Width
        {
            get { return base.Width; }
            set { base.Width = ScaleBounds ? SizingAndSpacing.ScaledPixels(value) : value; }
        }

        // Property Size
        public new System.Drawing.Size Size
        {
            get { return base.Size; }
            set
            {
                // With ScaleBounds on, each dimension is scaled on its own before it reaches
                // base.Size.
                if(!ScaleBounds)
                {
                    base.Size = value;
                }
                else
                {
                    var w = SizingAndSpacing.ScaledPixels(value.Width);
                    var h = SizingAndSpacing.ScaledPixels(value.Height);
                    base.Size = new System.Drawing.Size(w, h);
                }
            }
        }


        // Property MinimumSize
        public new System.Drawing.Size MinimumSize
        {
            get { return base.MinimumSize; }
            set
            {
                if (!ScaleBounds)
                {
                    base.MinimumSize = value;
                }
                else
                {
                    var w = SizingAndSpacing.ScaledPixels(value.Width);
                    var h = SizingAndSpacing.ScaledPixels(value.Height);
                    base.MinimumSize = new System.Drawing.Size(w, h); 
                }
            }
        }

        // Property MaximumSize
        public new System.Drawing.Size MaximumSize
        {
            get { return base.MaximumSize; }
            set
            {
                if (!ScaleBounds)
                {
                    base.MaximumSize = value;
                }
                else
                {
                    var w = SizingAndSpacing.ScaledPixels(value.Width);
                    var h = SizingAndSpacing.ScaledPixels(value.Height);
                    base.MaximumSize = new System.Drawing.Size(w, h);
                }
            }
        }

        // Режим по умолчанию preferedSize
        private bool dpf = false;
        /// <summary>
        /// Invalidates only when the value really changes.
        /// </summary>
        public bool DefaultPreferedSizeMode
        {
            get { return dpf; }
            set
            {
                if (dpf != value)
                {
                    dpf = value;
                    Invalidate();
                }
            }
        }

        // GetPreferredSize
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // With the default mode off, the base size is only ever raised to MinimumSize in each
            // dimension, never lowered. Example: base 50x10 with MinimumSize 80x24 gives 80x24.
            // MaximumSize is not applied here.
            var size = base.GetPreferredSize(proposedSize);
            if (!DefaultPreferedSizeMode)
            {
                if(size.Width < MinimumSize.Width)
                {
                    size.Width = MinimumSize.Width;
                }
                if (size.Height < MinimumSize.Height)
                {
                    size.Height = MinimumSize.Height;
                }
            }
            return size;
        }

    }
}
