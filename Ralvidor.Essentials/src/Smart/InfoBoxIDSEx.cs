using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Device identification with footers: the same leading fields as InfoBoxIDS.
    /// </summary>
    public class InfoBoxIDSEx : InfoBoxIDS
    {
        public InfoBoxIDSEx(Byte[] contents_, long DataLength) : base(contents_, DataLength) { }
    }
}
