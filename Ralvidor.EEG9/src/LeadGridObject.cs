using System.ComponentModel;
using System.Drawing;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// One row of the montage grid: a lead (primary minus secondary electrode) with its name, colour
    /// and group. A row from PolyLine is a separator.
    /// </summary>
    class LeadGridObject : GridEditor.UIDGridEditorObject
    {
        public string Name { get; set; }

        /// <summary>The name the user gave; null while the name follows the electrodes.</summary>
        [Browsable(false)]
        public string UserName;

        public Color ElementColor { get; set; }

        public int Group { get; set; }

        public bool IsSeparator()
        {
            return PrimaryUID == UID.PolyLine;
        }
    }
}
