/*
 * Discovery result for a DirectShow device, always tagged DShow, with the device's index and path
 * next to the name the base class keeps.
 */
namespace MediaLibraryContracts
{
    public class DShowDiscoveryInfo : DiscoveryInfo
    {
        public DShowDiscoveryInfo(string name, int index, string devicePath)
            : base(Type.DShow, name)
        {
            Index = index;
            DivicePath = devicePath;
        }

        public int Index { get; private set; }
        public string DivicePath { get; private set; }
    }
}
