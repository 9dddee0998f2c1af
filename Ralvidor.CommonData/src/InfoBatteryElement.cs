using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A battery level (percent) as an info channel element of one device.
    /// </summary>
    public class InfoBatteryElement : InfoChannelElement
    {
        public InfoBatteryElement(UID LogicalUID, int DeviceIndex)
            : base(InfoChannelElementType.Battery)
        {
            DataType = InfoChannelElementType.Battery;
            this.LogicalUID = LogicalUID;
            this.DeviceIndex = DeviceIndex;
            Active = true;
        }
    }
}
