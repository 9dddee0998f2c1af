/*
 * Pairs an ElectrodeNameMode value with a name string; the constructor fills both public fields,
 * which stay writable afterwards.
 */
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.Controls
{
    internal struct ElectrodeNameModeSelection
    {
        public ElectrodeNameMode Mode;
        public string Name;

        public ElectrodeNameModeSelection(ElectrodeNameMode Mode, string Name)
        {
            this.Mode = Mode;
            this.Name = Name;
        }
    }
}
