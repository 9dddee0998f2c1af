/*
 * Lists file states; Locked shares Open's value 1 and is marked XmlIgnore.
 */
using System.Xml.Serialization;

namespace TaldaNor.Common.Tools
{
    public enum FileState
    {
        None,
        [XmlIgnore] Locked = Open,
        Open = 1,
        Close,
        NotFound,
    }
}
