/*
 * Keeps a process-wide cache that pairs each electrode group with a 16x16 glyph bitmap drawn from
 * its letter, color and pattern. Check is run with a group manager: it marks every cached link
 * inactive, then CheckGroup adds or updates a link for each group in the manager, marks it active
 * and redraws its glyph when it is new, its letter or color changed, or it has no bitmap. GetImage
 * and DrawImageTo then pick an image by group ID: fixed resource images for internal, inverted and
 * unknown IDs, and the cached glyph for user-defined groups. Nothing is ever removed from the
 * cache, so it only grows while the program runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData.Composite;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// This class is used as a cross-controls resource for storing and using glyphs used for group marking.
    /// The class has no storage/retrieve capabilities. Currently stored glyphs are valid while the the program runs only.
    /// A user can change glyphs colors.
    /// For internal and user-defined groups all their properties are unique.
    /// </summary>
    public static class GroupGlyphResource
    {
        /// <summary>
        /// Created lazily by CheckGroup on the first new group and left null until then; every
        /// lookup treats null as an empty cache. Links are appended and never removed.
        /// </summary>
        static List<ElectrodeGroupGlyphLink> list;

        /// <summary>
        /// Checks and updates the resource contents.
        /// The method will be called for each group marking.
        /// </summary>
        [Obsolete("Use Check(ElectrodeGroupManager GroupMan) instead.")]
        public static void Check(CommutationProfile Commutation)
        {
            // A null profile is ignored; otherwise the work is passed to the manager-based
            // overload.
            if (Commutation == null) return;
            
            Check(Commutation.GroupManager);
        }

        /// <summary>
        /// Returns the instance of a group thas has the same parameters.
        /// Null if no such group exist.
        /// </summary>
        public static ElectrodeGroup GetGroup(ElectrodeGroup Group)
        {
            // Matches with TheSame rather than by ID, and returns the cached object rather than
            // the argument; the first match wins.
            if (list != null)
            {
                foreach (ElectrodeGroupGlyphLink item in list)
                {
                    if (item.Group.TheSame(Group)) return item.Group;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by ID that returns the first link found, or null when the cache is empty
        /// or has no such ID.
        /// </summary>
        private static ElectrodeGroupGlyphLink GetGroupGlyphLink(int GroupID)
        {
            if (list != null)
            {
                foreach (ElectrodeGroupGlyphLink item in list)
                {
                    if (item.Group.ID == GroupID)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public static ElectrodeGroup GetElectrodeGroupInstance(int GroupID)
        {
            // The ID's common type decides where the group comes from: None yields null, the
            // inverted type a new group, internal IDs a new group with a fixed letter and color,
            // and user-defined IDs the cached object.
            GroupCommonType GroupType = GroupCommon.GetGroupCommonType(GroupID);

            ElectrodeGroup grp = null;

            switch (GroupType)
            {
                case GroupCommonType.None:
                    return null;
                case GroupCommonType.CommonInverted:
                    grp = new ElectrodeGroup(-1, "*", Color.LightGray);
                    break;
                 case GroupCommonType.Internal:
                    // Internal IDs other than 1 to 4 match no case here, so grp stays null and
                    // null is returned.
                    switch (GroupID)
                    {
                        case 1:
                            grp = new ElectrodeGroup(1, "1", Color.Red);
                            break;
                        case 2:
                            grp = new ElectrodeGroup(2, "2", Color.Blue);
                            break;
                        case 3:
                            grp = new ElectrodeGroup(3, "3", Color.Fuchsia);
                            break;
                        case 4:
                            grp = new ElectrodeGroup(4, "4", Color.DarkGreen);
                            break;
                    }
                    break;
                 case GroupCommonType.UserDefined:
                    // This is the cached instance itself, not a copy, so any change the caller
                    // makes to it also changes the cache.
                    ElectrodeGroupGlyphLink link = GetGroupGlyphLink(GroupID);
                    if (link != null) grp = link.Group;
                    break;
            }

            return grp;
        }

        /// <summary>
        /// Checks and updates the resource contents.
        /// The method will be called for each group marking.
        /// </summary>
        public static void Check(ElectrodeGroupManager GroupMan)
        {
            // A null manager or group list returns before the active flags are reset, so the
            // previous active state is kept.
            if (GroupMan == null) return;
            if (GroupMan.Groups == null) return;
            
            // Clearing every flag first means that afterwards only groups from this manager that
            // passed CheckGroup are active; links for groups missing from the manager stay cached
            // but inactive, and GetImage with ActiveOnly set skips them.
            if (list != null)
            {
                foreach (ElectrodeGroupGlyphLink link in list)
                {
                    link.Active = false;
                }
            }

            foreach (ElectrodeGroup grp in GroupMan.Groups)
            {
                CheckGroup(grp);                
            }
        }

        /// <summary>
        /// Adds or refreshes the cache entry for one group, then marks it active and redraws its
        /// glyph when needed.
        /// </summary>
        private static void CheckGroup(ElectrodeGroup group)
        {
            if (group == null) return;

            int GroupID = group.ID;

            // A group in the NonExistent state is left out before any lookup, so it is not added,
            // stays inactive and gets no glyph.
            if (group.State == GroupCommonState.NonExistent) return;

            bool GlyphChanged = false;
            
            ElectrodeGroupGlyphLink ggl = GetGroupGlyphLink(GroupID);

            if (ggl != null)
            {
                bool NeedTo = true;

                // Only the letter and the color, compared as packed values from ToUint, decide
                // whether the stored group is updated; the pattern is not compared here.
                if (ggl.Group.GlyphLetter == group.GlyphLetter && ggl.Group.GlyphColor.ToUint() == group.GlyphColor.ToUint())
                {
                    NeedTo = false;
                }

                if (NeedTo)
                {
                    ggl.Group.GlyphLetter = group.GlyphLetter;
                    ggl.Group.GlyphColor = group.GlyphColor;
                    GlyphChanged = true;
                }
            }
            else
            {
                // The link stores the result of Group.Clone(), so later updates are written to
                // that stored object rather than to the manager's group.
                ggl = new ElectrodeGroupGlyphLink(group);
                if (list == null) list = new List<ElectrodeGroupGlyphLink>();
                list.Add(ggl);
                GlyphChanged = true;
            }


            if (ggl != null)
            {
                ggl.Active = true;

                // A missing bitmap forces a redraw even when letter and color are unchanged, for
                // example when an earlier bitmap creation left Glyph null.
                if (ggl.Glyph == null) GlyphChanged = true;

                if (GlyphChanged) CreateImage(ggl);
            }
        }

        /// <summary>
        /// Draws the glyph into the link's bitmap, reusing an existing bitmap and painting over it.
        /// The background and a second shape come from the pattern; the letter goes on top, then
        /// the corner marks.
        /// </summary>
        private static void CreateImage(ElectrodeGroupGlyphLink link)
        {
            if (link == null) return;

            Size sz = new Size(16, 16);

            if (link.Glyph == null)
            {
                // Glyph is passed by ref so the helper can assign the new bitmap; if it stays
                // null, the later null check skips all drawing.
                GraphicUtility.CreateBitmapDelicate(ref link.Glyph, sz, PixelFormat.Format32bppArgb, false);
            }

            if (link.Glyph != null)
            {
                using (Graphics g = Graphics.FromImage(link.Glyph))
                {
                    // Two shades are made from the group color with GetDissolveColor against
                    // opaque black, at factors 10 and 40. Most patterns come in pairs that swap
                    // which shade fills the background and which draws the shape.
                    uint baseColor = (uint)link.Group.GlyphColor.ToUint();
                    uint baseColor10 = GraphicUtility.GetDissolveColor(0xFF000000u, baseColor, 10, true);
                    uint baseColor40 = GraphicUtility.GetDissolveColor(0xFF000000u, baseColor, 40, true);

                    int P = link.Group.GlyphPattern;

                    switch (P)
                    {
                        // Patterns 8 and 9 draw a circle inscribed in the 15x15 area, one shade on
                        // the other.
                        case 8:

                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }

                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillEllipse(sb, new Rectangle(0, 0, sz.Width - 1, sz.Height - 1));
                            }
                            break;
                        case 9:

                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }

                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillEllipse(sb, new Rectangle(0, 0, sz.Width - 1, sz.Height - 1));
                            }
                            break;
                        // The ellipse is 30x30 from the origin, so only its upper-left quarter
                        // falls inside the 16x16 bitmap and shows as a rounded corner.
                        case 7:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillEllipse(sb, new Rectangle(0, 0, sz.Width * 2 - 2, sz.Height * 2 - 2));
                            }
                            break;
                        // Pattern 0 and any value not listed splits the glyph into a top half in
                        // one shade and a bottom half in the other, each 8 pixels high.
                        case 0:
                        default:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height / 2));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, sz.Height / 2, sz.Width, sz.Height / 2));
                            }
                            break;
                        // Patterns 1 and 5 draw a horizontal band 6 pixels high starting at row
                        // 16/2-3 = 5, so it covers rows 5 to 10.
                        case 1:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, sz.Height / 2 - 3, sz.Width, 6));
                            }
                            break;
                        case 5:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, sz.Height / 2 - 3, sz.Width, 6));
                            }
                            break;
                        // Patterns 2 and 3 fill from (3,3) with size 13x13, which reaches the
                        // right and bottom edges and leaves a 3-pixel border only at the top and
                        // left.
                        case 2:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(3, 3, sz.Width - 3, sz.Height - 3));
                            }
                            break;
                        case 3:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(3, 3, sz.Width - 3, sz.Height - 3));
                            }
                            break;
                        // Patterns 6 and 4 draw a vertical band 6 pixels wide starting at column
                        // 5, the horizontal band turned sideways.
                        case 6:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(sz.Width / 2 - 3, 0, 6, sz.Height));
                            }
                           break;
                        case 4:
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor10))))
                            {
                                g.FillRectangle(sb, new Rectangle(0, 0, sz.Width, sz.Height));
                            }
                            using (SolidBrush sb = new SolidBrush(Color.FromArgb((int)(baseColor40))))
                            {
                                g.FillRectangle(sb, new Rectangle(sz.Width / 2 - 3, 0, 6, sz.Height));
                            }
                            break;
                    }

                    // Centered, non-wrapping, non-trimming format used only to measure the letter;
                    // the draw call itself passes a point and no format.
                    StringFormat s = new StringFormat();
                    s.Alignment = StringAlignment.Center;
                    s.LineAlignment = StringAlignment.Near;
                    s.Trimming = StringTrimming.None;
                    s.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap;
                    
                    using (Font fnt = new Font("Segoe UI", 7.5f, FontStyle.Regular))
                    {
                        SizeF SF = g.MeasureString(link.Group.GlyphLetter, fnt, 100, s);

                        using (SolidBrush sb = new SolidBrush(Color.White))
                        {
                            // The cast applies before the division, so a letter 7.3 wide gives
                            // (int)(16-7.3) = 8, then 8/2 + 1 = 5; a letter wider than the glyph
                            // gives a negative X.
                            int X = (int)(sz.Width - SF.Width) / 2 + 1;
                            int Y = (int)(sz.Height - SF.Height) / 2;
                            
                            g.DrawString(link.Group.GlyphLetter, fnt, sb, X, Y);
                        }
                    }

                    s.Dispose();

                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                    // Half-transparent white pen. Each line starts on a corner pixel and runs
                    // outward past the bitmap edge, so at most the corner pixels are lightened.
                    using (Pen pen = new Pen(Color.FromArgb(128, 255, 255, 255), 1.0f))
                    {
                        g.DrawLine(pen, 0, 0, 0, -2);
                        g.DrawLine(pen, sz.Width - 1, 0, sz.Width - 1, -2);
                        g.DrawLine(pen, 0, sz.Height - 1, 0, sz.Height + 1);
                        g.DrawLine(pen, sz.Width - 1, sz.Height - 1, sz.Width - 1, sz.Height + 1);
                    }
                }
            }
        }

        /// <summary>
        /// One cache entry: the stored group, its drawn bitmap, and whether the last Check found
        /// the group in the manager.
        /// </summary>
        private class ElectrodeGroupGlyphLink
        {
            public ElectrodeGroup Group;
            public Bitmap Glyph;
            public bool Active;

            public ElectrodeGroupGlyphLink(ElectrodeGroup Group)
            {
                this.Group = Group.Clone() as ElectrodeGroup;
                Glyph = null;
                Active = false;
            }

            /// <summary>
            /// Text for debugging that shows the group, the bitmap size and pixel format when
            /// present, and the active flag.
            /// </summary>
            public override string ToString()
            {
                if (Glyph != null)
                {
                    return Group.ToString() + " " + Glyph.Width.ToString() + "x" + Glyph.Height.ToString() + " " + Glyph.PixelFormat.ToString() + " ACTIVE " + Active.ToString();
                }
                else
                {
                    return Group.ToString() + " glyph null  ACTIVE " + Active.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the standard image associated with the given GroupID.
        /// </summary>
        public static Image GetStandardImage(int GroupID)
        {
            // Passes no cloning and no active filter, so an inactive user-defined group still
            // yields its cached glyph.
            return GetImage(GroupID, false, false);
        }

        /// <summary>
        /// Returns the image associated with the given GroupID.
        /// </summary>
        public static Bitmap GetImage(int GroupID, bool Cloned, bool ActiveOnly)
        {
            // Picks the image by the ID's common type; None and unknown types return null instead
            // of the unknown-group image.
            GroupCommonType Type = GroupCommon.GetGroupCommonType(GroupID);
            switch (Type)
            {
                case GroupCommonType.None:
                default:
                    return null;
                case GroupCommonType.Internal:
                    switch (GroupID)
                    {
                        case 1:
                            return global::Ralvidor.GARLARAView.Properties.Resources.ChannelGroup1_16; 
                        case 2:
                            return global::Ralvidor.GARLARAView.Properties.Resources.ChannelGroup2_16; 
                        case 3:
                            return global::Ralvidor.GARLARAView.Properties.Resources.ChannelGroup3_16; 
                        case 4:
                            return global::Ralvidor.GARLARAView.Properties.Resources.ChannelGroup4_16; 
                    }
                    break;
                case GroupCommonType.CommonInverted:
                    return global::Ralvidor.GARLARAView.Properties.Resources.ChannelGroupInd_16;
                case GroupCommonType.UserDefined:
                    // A user-defined ID of 16 always gets a fixed resource image, before the cache
                    // is searched.
                    if (GroupID == 16)
                    {
                        return global::Ralvidor.GARLARAView.Properties.Resources.ChannelGroupComm_16;
                    }
                    ElectrodeGroupGlyphLink link = GetGroupGlyphLink(GroupID);
                    if (link != null)
                    {
                        // An inactive link is returned only when ActiveOnly is false; otherwise
                        // the method falls through to the unknown-group image.
                        if ((link.Active) || (!ActiveOnly))
                        {
                            // A clone is a separate bitmap that the caller owns; without Cloned
                            // the shared cached bitmap is returned and must not be disposed by the
                            // caller.
                            if (Cloned)
                            {
                                return link.Glyph.Clone() as Bitmap;
                            }
                            return link.Glyph;
                        }
                    }
                    break;
            }

            // Reached by internal IDs outside 1 to 4 and by user-defined IDs with no usable link.
            return global::Ralvidor.GARLARAView.Properties.Resources.ChannelGroup_Unknown; 
        }

        /// <summary>
        /// Draws the glyph unscaled at (x, y), asking only for active links and without cloning.
        /// </summary>
        public static void DrawImageTo(Graphics g, int x, int y, int GroupID)
        {
            Bitmap b = GetImage(GroupID, false, true);

            if (b != null)
            {
                b.SetResolution(96, 96); // Без этого при увеличении зума, картинка (Bitmap) размывается!
                g.DrawImageUnscaled(b, x, y);

                ElectrodeGroupGlyphLink link = GetGroupGlyphLink(GroupID);
                // The bitmap is disposed unless it is the cached glyph of this ID's link, so the
                // shared glyph stays usable for later draws while other returned images are
                // released.
                if (link == null || !ReferenceEquals(b, link.Glyph)) b.Dispose();
            }
        }
    }
}
