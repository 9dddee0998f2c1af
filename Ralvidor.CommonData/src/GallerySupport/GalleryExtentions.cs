using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Elegant.Ui;

namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// Filling, emptying and searching the lists of gallery entries that galleries are bound to.
    /// </summary>
    public static class GalleryExtentions
    {
        /// <summary>
        /// Empties the list (freeing the old thumbnails with disposeObject) and lets Fill add the
        /// entries; the bound gallery hears of one reset at the end, not of each entry. With
        /// measureImageSize the gallery sizes its images from the entries' thumbnails, which the
        /// Elegant.Ui stand-in's gallery always does on a reset.
        /// </summary>
        public static void Populate<TItem>(this BindingList<TItem> source, Action Fill, bool disposeObject = false, bool measureImageSize = false) where TItem : GalleryValue
        {
            bool raise = source.RaiseListChangedEvents;
            source.RaiseListChangedEvents = false;
            try
            {
                source.CleanUp(disposeObject);
                if (Fill != null)
                    Fill();
            }
            finally
            {
                source.RaiseListChangedEvents = raise;
                source.ResetBindings();
            }
        }

        /// <summary>Empties the list; with disposeObject the entries' thumbnails are freed too.</summary>
        public static void CleanUp<TItem>(this BindingList<TItem> source, bool disposeObject = false) where TItem : GalleryValue
        {
            if (source == null)
                return;
            if (disposeObject)
            {
                foreach (TItem item in source)
                {
                    if (item != null && item.Thumbnail != null)
                    {
                        item.Thumbnail.Dispose();
                        item.Thumbnail = null;
                    }
                }
            }
            source.Clear();
        }

        /// <summary>The first entry that matches, else the first entry; null for an empty list.</summary>
        public static TItem FirstOrDefaultOrFirst<TItem>(this BindingList<TItem> source, Func<TItem, bool> predicate) where TItem : GalleryValue
        {
            return source.FirstOrDefault(predicate) ?? source.FirstOrDefault();
        }

        /// <summary>The gallery's categories become those described, in their order.</summary>
        public static void FillCategory(this Gallery gallery, List<CategoryDescription> Categories)
        {
            gallery.ItemCategories.Clear();
            FillUpdateCategory(gallery, Categories);
        }

        /// <summary>
        /// Adds the described categories the gallery lacks and sets the caption and state of those
        /// it has, by name.
        /// </summary>
        public static void FillUpdateCategory(this Gallery gallery, List<CategoryDescription> Categories)
        {
            if (Categories == null)
                return;
            foreach (CategoryDescription description in Categories)
            {
                GalleryItemCategory category = gallery.ItemCategories.OfType<GalleryItemCategory>().FirstOrDefault(x => x.Name == description.Name);
                if (category == null)
                {
                    category = new GalleryItemCategory(description.Name, description.Caption);
                    gallery.ItemCategories.Add(category);
                }
                category.Caption = description.Caption;
                category.Expanded = description.Expanded || !description.Expandable;
            }
            gallery.UpdateItemCategories();
        }

        /// <summary>The first entry that matches, else the last entry; null for an empty list.</summary>
        public static TItem FirstOrDefaultOrLast<TItem>(this BindingList<TItem> source, Func<TItem, bool> predicate) where TItem : GalleryValue
        {
            return source.FirstOrDefault(predicate) ?? source.LastOrDefault();
        }
    }
}
