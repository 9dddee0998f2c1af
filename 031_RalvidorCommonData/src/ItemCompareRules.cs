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
    }
}
