using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a presenter's play list takes its files from. FixedFile is a flag combined with a
    /// colour (PictureWhite, PictureBlack); Flags lets the XML keep such a pair.
    /// </summary>
    [Flags]
    public enum PresenterPlayListCustomizationMode
    {
        Disabled = 0,
        NoData = Disabled,

        /// <summary>The presenter's default file or list.</summary>
        PlayList_DefaultList = 1,
        DefaultAlways = PlayList_DefaultList,

        /// <summary>One file the user chose (CustomFileName).</summary>
        PictureFileCustom = 2,
        File = PictureFileCustom,

        /// <summary>A list of the play list library (LibraryItemFileName).</summary>
        PlayList_Library = 3,
        LibraryFile = PlayList_Library,
        IndirectFileNameUse = PlayList_Library,

        Library_Editing = 4,
        AutomaticBackground = 5,
        NotShow = 6,
        CanShow = 7,
        Original = 8,
        BackgroundSettJView1 = 9,

        PictureWhite = 0x10,
        PictureBlack = 0x20,
        FixedFile = 0x100,
    }
}
