using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A device protocol that can short its electrodes together (to settle the inputs).
    /// </summary>
    public interface IShortable
    {
        void ShortElectrodes(List<UID> Electrodes);
    }
}
