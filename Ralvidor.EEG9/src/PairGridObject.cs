using System.ComponentModel;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// One row of the pairs grid: two electrodes (primary and secondary UID) whose channels a
    /// calculation takes together, and the pair's name.
    /// </summary>
    class PairGridObject : GridEditor.UIDGridEditorObject
    {
        [Browsable(false)]
        public string Name;
    }
}
