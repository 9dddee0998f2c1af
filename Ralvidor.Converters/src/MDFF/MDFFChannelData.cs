/*
 * Holds one channel's name, UID and its High, Low and Notch values, and ToString shows only the
 * ID.
 */
using Ralvidor.Essentials;
using System.Linq;
using System.Text;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Базовый класс информации о канале.
    /// </summary>
    class MDFFChannelData
    {
        public string Name;
        public UID ID;
        public double High, Low, Notch;
        public override string ToString()
        {
            System.Text.StringBuilder sb = new StringBuilder();
            sb.Append(ID);
            return sb.ToString();
        }
    }

}
