using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which parts of two library items a comparison looks at.
    /// </summary>
    [Flags]
    public enum ItemCompareRules : uint
    {
        None = 0,
        Thumbnail = 0x1,
        Name = 0x2,
        FileName = 0x4,
        ServiceID = 0x8,
        ID = 0x10,
        PTI = 0x20,
        Other = 0x40,
        ParameterSetLibraryCheck = Thumbnail | Name | ServiceID,
        ServiceItem = ServiceID,
        Status = 0x80,
        SortPriority = 0x100,
        Favorite = 0x200,
        Rating = 0x400,
        /// <summary>The library item's own parameters (name, thumbnail, flags, rating...).</summary>
        AllParameters = Thumbnail | Name | FileName | ServiceID | Status | SortPriority | Favorite | Rating,
        /// <summary>A montage's channels.</summary>
        ChannelSet = 0x800,
        /// <summary>A commutation profile's electrode functions and EEG channel codes.</summary>
        Functions = 0x1000,
        EEGChannelCodes = 0x2000,
        /// <summary>The item's content (electrodes, channels, tests) besides its parameters.</summary>
        CompareSubItems = 0x4000,
        /// <summary>The whole content, no parameter; with ExcludeName it tells an import's equal item.</summary>
        ExactCompare = CompareSubItems | ChannelSet | Functions | EEGChannelCodes | ID | PTI | Other,
        ExcludeName = 0x8000,
        /// <summary>The library item equal to a recording's: same content and name.</summary>
        Default = CompareSubItems | Name,
        /// <summary>The fallback when no item has the name: the same content.</summary>
        Reduced = CompareSubItems,
    }
}
