namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// How a gallery entry is shown and treated; tested as flags.
    /// </summary>
    [System.Flags]
    public enum GalleryValueFlags : uint
    {
        None = 0,
        Enabled = 0x1,
        Locked = 0x2,
        Separator = 0x4,
        DoNotSort = 0x8,
        DrawHeaderText = 0x10,
        Expose = 0x20,
        Include = 0x40,
        InnerUse = 0x80,
        IsDefault = 0x100,
        LargeSuggested = 0x200,
        NameAsUserValue = 0x400,
        NotReadOnly = 0x800,
        NotValid = 0x1000,
        PreferedForGroup = 0x2000,
        Read = 0x4000,
        RibbonDropDownGallery = 0x8000,
        Service = 0x10000,
        SetSolidTextColor = 0x20000,
        /// <summary>An entry drawn with contrast, which can be chosen (the channel selectors' view and scheme entries).</summary>
        SupportsContrast = Enabled | 0x40000,
        UserValue = 0x80000,
        /// <summary>A validated entry, which can be chosen (the channel selectors' electrodes).</summary>
        Validated = Enabled | 0x100000,
        ImpedanceControl = 0x200000,
        Default = Enabled,
    }
}
