/*
 * Extension helpers for library items. They find thumbnail images and test whether a montage view
 * or a commutation profile fits the hardware resources. GetThumbnail picks its source by item
 * type. Only its last branch, for other item types, uses the size mode, and that branch goes
 * through GetThumbnailID to rewrite an underscore-separated resource name to its 16- or 32-pixel
 * form. The session overload of CompatibleWith only reduces the session to its input and defers to
 * the input overload.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

#endregion
namespace Ralvidor.EEG9
{
    public static class LibraryExtensions
    {
        /// <summary> Разбирает идентификационную строку пиктограммы и возвращает идентификационную строку для запрашиваемого размера. </summary>
        internal static String GetThumbnailID(this String ID, LibraryItemThumbnailSizeMode SizeMode)
        {
            // Если запрошен точный размер пиктограммы, то нет смысла преобразовывать идентификационную строку пиктограммы
            if (SizeMode == LibraryItemThumbnailSizeMode.Exact)
            {
                // Exact skips all parsing, so the ID comes back unchanged here even when it is
                // null or empty.
                return ID;
            }

            if (string.IsNullOrEmpty(ID) == true)
            {
                return null;
            }

            // The base name is the first two underscore-separated parts, and a third part, if
            // there is one, is the size. For example, A_B_16 splits into A, B and 16.
            string[] a = ID.Split(new char[] { '_' });
            // If the third part already matches the requested size (32 for Large, 16 for Small),
            // the whole ID is returned as it is, including any parts after the third. For example,
            // A_B_32_x asked as Large stays A_B_32_x.
            if (a.Length > 2)
            {
                if (SizeMode == LibraryItemThumbnailSizeMode.Large)
                {
                    if (a[2] == "32")
                    {
                        return ID;
                    }
                }
                else if (SizeMode == LibraryItemThumbnailSizeMode.Small)
                {
                    if (a[2] == "16")
                    {
                        return ID;
                    }
                }
            }

            // Otherwise the first two parts are joined again with the requested size, and any
            // later parts are dropped. For example, A_B_16 asked as Large gives A_B_32, and A_B
            // asked as Small gives A_B_16.
            if (a.Length > 1)
            {
                if (SizeMode == LibraryItemThumbnailSizeMode.Large)
                    return string.Format("{0}_{1}_32", a[0], a[1]);
                else if (SizeMode == LibraryItemThumbnailSizeMode.Small)
                    return string.Format("{0}_{1}_16", a[0], a[1]);
            }
            // An ID without an underscore, or a size mode that is neither Large nor Small, gives
            // null.
            return null;
        }

        /// <summary>
        /// Returns the item's image, or null. The preset, plug-in, montage and gradient branches
        /// ignore SizeMode.
        /// </summary>
        internal static Image GetThumbnail(this LibraryItem item, LibraryItemThumbnailSizeMode SizeMode = LibraryItemThumbnailSizeMode.Exact)
        {
            Image img = null;
            if (item != null)
            {
                if (item is PresenterDescription)
                {
                    // An external thumbnail takes priority over the resource named in
                    // Parameters.Thumbnail.
                    Image ExternalThumbnail = (item as PresenterDescription).ExternalThumbnail;
                    if (ExternalThumbnail != null)
                    {
                        return ExternalThumbnail;
                    }

                    // GetObject returns null for an unknown name, and the as-cast turns a resource
                    // that is not an image into null as well.
                    String t = item.Parameters.Thumbnail;
                    if (string.IsNullOrEmpty(t) == false)
                        return Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(t) as Image;
                    else
                        return null;
                }
                else if (item is PlugInDescription)
                {
                    // The plug-in whose ServiceID is "process" gets a built-in icon. Every other
                    // plug-in returns its external thumbnail, which can be null.
                    if (item.Parameters.ServiceID == "process")
                        return Properties.Resources.PlugInProcess_32;
                    else
                        return (item as PlugInDescription).ExternalThumbnail;
                }
                else if (item is ViewComposite)
                {
                    String t = item.Parameters.Thumbnail;
                    if (string.IsNullOrEmpty(t) == false)
                        img = Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(t) as Image;

                    // A montage with no thumbnail name, or with a name that finds no image, falls
                    // back to the default montage icon.
                    if (img == null)
                    {
                        img = Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject("MontageDefault_32") as Image;
                    }
                }
                else if (item is GradientScale)
                {
                    GradientScale gs = item as GradientScale;

                    // A service scale with a nonzero threshold has the threshold text drawn on its
                    // thumbnail. Any other scale is drawn on the same background with no text.
                    if ((gs.IsService == true) && (gs.ThresholdValue != 0))
                    {
                        return gs.GetThumbnail(Ralvidor.EEG9.Properties.Resources.GradientBack_32, gs.ThresholdValue.ToString());
                    }
                    else
                    {
                        return gs.GetThumbnail(Ralvidor.EEG9.Properties.Resources.GradientBack_32, (string)null);
                    }
                }
                else
                {
                    String t = item.Parameters.Thumbnail;
                    if (string.IsNullOrEmpty(t) == false)
                    {
                        if (SizeMode == LibraryItemThumbnailSizeMode.Exact)
                        {
                            img = Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(t) as Image;
                        }
                        else if ((SizeMode & LibraryItemThumbnailSizeMode.Large) > 0)
                        {    // Большая пиктограмма
                            // The mode is tested bitwise with Large first, so a value that has
                            // both bits set gets the 32-pixel resource. A name that cannot be
                            // rewritten gives null without a lookup.
                            String LargeThumbnailID = GetThumbnailID(t, LibraryItemThumbnailSizeMode.Large);
                            img = (LargeThumbnailID == null) ? null : Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(LargeThumbnailID) as Image;
                            return img;
                        }
                        else if ((SizeMode & LibraryItemThumbnailSizeMode.Small) > 0)
                        {    // Маленькая пиктограмма
                            // Same path as Large, but with the 16-pixel form of the name.
                            String SmallThumbnailID = GetThumbnailID(t, LibraryItemThumbnailSizeMode.Small);
                            img = (SmallThumbnailID == null) ? null : Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(SmallThumbnailID) as Image;
                            return img;
                        }
                    }
                }
            }
            // The montage branch and the Exact lookup of the last branch return their image here.
            // A null item, or an empty thumbnail name in the last branch, gives null.
            return img;
        }

        internal static bool CompatibleWith(this ViewComposite view, Session session, Ralvidor.Hardware.Resource_MultiChannel mainresource)
        {
            // Without a session, the check runs against no input, which the overload below treats
            // as electrode configuration 0.
            if (session != null)
            {
                return CompatibleWith(view, session.Input, mainresource);
            }
            else
            {
                return CompatibleWith(view, (InputComposite)null, mainresource);
            }
        }

        internal static bool CompatibleWith(this ViewComposite view, InputComposite Input, Ralvidor.Hardware.Resource_MultiChannel mainresource)
        {
            // A null view is always incompatible.
            bool ViewCompatible = false;
            if (view != null)
            {
                if (mainresource != null)
                {
                    // With a hardware resource, the resource itself decides whether it supports
                    // the view's electrode configuration together with the input's configuration.
                    ViewCompatible = mainresource.SupportsElectrodeConfiguration(view.ElectrodeConfig, Input == null ? 0 : Input.ElectrodeConfig);
                }
                else
                {
                    // Здесь может быть null, для виртуальных устройств (например "Обработка файлов"),
                    // для них совместимыми считаем только те профили, содержащие цепи, которые никуда не подключены.
                    ViewCompatible = (view.ElectrodeConfig == 0);
                }
            }
            return ViewCompatible;
        }

        /// <summary> Определяет совместимость профиля коммутации с главными ресурсами каналов. </summary>
        internal static bool CompatibleWith(this CommutationProfile profile, List<Ralvidor.Hardware.Resource_MultiChannel> masterresources)
        {
            // A profile fits only if it has exactly one code per master resource and each resource
            // matches the code at the same index. A null profile, a null list or a count mismatch
            // gives false; for example, 2 resources against 3 codes is false. An empty list with
            // an empty code list passes, because the loop never runs.
            if ((profile != null) && (masterresources != null))
            {
                List<CommutationProfileCode> profile_code_list = profile.Codes.GetProfileCodeList();

                if (masterresources.Count == profile_code_list.Count)
                {
                    bool ctrl_result = true;
                    for (int c = 0; c < masterresources.Count; c++)
                    {
                        CommutationProfileCode profile_code = profile_code_list[c];
                        bool channel_compat = masterresources[c].MatchProfileCode(profile_code);
                        if (channel_compat == false)
                        {
                            ctrl_result = false;
                            // The check stops at the first resource that does not match its code.
                            break;
                        }
                    }
                    return ctrl_result;
                }
            }
            return false;
        }
    }
}
