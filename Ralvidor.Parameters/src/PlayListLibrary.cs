/*
 * Keeps a library of file playlists, each typed as sound or image. GenerateServiceItem builds two
 * empty service playlists by identifier. GetAnyItem finds the first non-service playlist of a
 * given type. Create builds a playlist from file names, derives a name when none is given and adds
 * the playlist to the library.
 */
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;

namespace Ralvidor.Parameters
{
    /// <summary>
    ///  Библиотека плэйлистов
    /// </summary> 
    public class PlayListLibrary : LibraryBase<FilePlayList>
    {
        #region Параметры и методы

        /// <summary>
        ///  Версия библиотеки
        /// </summary>
        public PlayListLibrary()
        {
            Version = 100;
            DefaultThumbnailName = null;
            this.CommandID = LibraryCommandID.Command_Playlist_Add;
        }

        public const string PlayList_SoundsEmpty = @"emptysounds";
        public const string PlayList_ImagesEmpty = @"emptyimages";

        /// <summary>
        /// Scans items in library order and returns the first one that is not a service item and
        /// has the requested type, or null if there is none.
        /// </summary>
        public FilePlayList GetAnyItem(PlayListType listType)
        {
            foreach (var item in this.itemlist)
            {
                if ((!item.IsService) && (item.ListType == listType))
                    return item;
            }

            return null;
        }

        /// <summary>
        /// The two known identifiers produce an empty playlist of sound or image type, named after
        /// the identifier. Any other identifier gets a new playlist whose type and name are not set
        /// here.
        /// </summary>
        public override FilePlayList GenerateServiceItem(string ServiceID)
        {
            FilePlayList res = new FilePlayList();

            switch (ServiceID)
            {
                case PlayList_SoundsEmpty:
                    {
                        res.ListType = PlayListType.Sound;
                        res.Parameters.Name = ServiceID;
                        res.Entries.Clear();
                    }
                    break;
                case PlayList_ImagesEmpty:
                    {
                        res.ListType = PlayListType.Image;
                        res.Parameters.Name = ServiceID;
                        res.Entries.Clear();
                    }
                    break;
            }

            return res;
        }

        /// <summary>
        ///  создание плэйлиста с заполнением всех данных и добавление его в библиотеку
        /// </summary>
        /// <param name="ItemName"></param>
        /// <param name="DefaultItemName"></param>
        /// <param name="ListType"></param>
        /// <param name="FileList"></param>
        /// <returns></returns>
        public FilePlayList Create(string ItemName, string DefaultItemName, PlayListType ListType, string[] FileList)
        {
            // An empty ItemName is replaced by the letters, apostrophes, spaces and underscores
            // kept from the first file name that yields any. For example, 'Track_01.mp3' gives
            // 'Track_', while '123.wav' yields nothing and the next file is tried. A name taken
            // from a file is not checked against existing library names.
            FilePlayList UList = new FilePlayList();

            UList.ListType = ListType;
            UList.Parameters.Name = ItemName;

            // если задали пустое имя, то будет сгенерировано имя вида "DefaultItemName_nnn"
            if (string.IsNullOrEmpty(UList.Parameters.Name))
            {
                // сделаем временное имя
                string tempname = "";

                // найдем имя по данным библиотеки
                if (FileList != null)
                    foreach (var fname in FileList)
                        if (!string.IsNullOrEmpty(fname))
                        {
                            // помещается только по первому имени
                            var tempn = new string(Path.GetFileNameWithoutExtension(fname).Where(c => char.IsLetter(c) || c == '\'' || c == ' ' || c == '_').ToArray());
                            if (!string.IsNullOrWhiteSpace(tempn))
                                tempname += tempn;

                            if (!string.IsNullOrWhiteSpace(tempname))
                                break;
                        }

                // если тупо пустое имя
                if (string.IsNullOrWhiteSpace(tempname))
                {
                    // Tries DefaultItemName_1, then _2 and so on, stopping at the first index for
                    // which GetLibraryItem_ByName finds no item.
                    int ix = 1;
                    while (true)
                    {
                        tempname = string.Format(@"{0}_{1}", DefaultItemName, ix);
                        if (this.GetLibraryItem_ByName(tempname) == null)
                            break;

                        ix++;
                    }
                }


                UList.Parameters.Name = tempname;
            }


            // заполняем список файлов
            UList.Entries.Clear();
            // Null or empty file names are left out, so the entry count can be smaller than
            // FileList.Length.
            if (FileList != null)
                foreach (var file in FileList)
                    if (!string.IsNullOrEmpty(file))
                        UList.Entries.Add(new FilePlayListElement(file));

            // The playlist is added with GenerateFileNameEnabled as its only flag, and the same
            // instance is returned to the caller.
            AddItemFlags flags = AddItemFlags.GenerateFileNameEnabled;
            AddItem(UList, flags);

            return UList;
        }

        #endregion
    }
}
