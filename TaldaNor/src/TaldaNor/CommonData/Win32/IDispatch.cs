using System.Runtime.InteropServices;

namespace TaldaNor.CommonData.Win32 {
    /// <summary>
    /// COM's IDispatch, as AccessibleObjectFromWindow hands it back.
    /// </summary>
    [ComImport, Guid("00020400-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDispatch {
    }
}
