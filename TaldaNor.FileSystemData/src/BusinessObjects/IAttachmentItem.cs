/*
 * Members a file item exposes for display: key, name and icon.
 */
using System.Drawing;

namespace TaldaNor.FileSystemData.BusinessObjects {
    public interface IAttachmentItem {
        string ItemKey { get; }
        string VisibleName { get; }
        Image AssociatedIcon { get; }
    }
}
