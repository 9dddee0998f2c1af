using System;
using Ralvidor.Essentials;
using Ralvidor.EEG9.Controls;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Tells which choice a UID selector took, and at which index (-1 for none).
    /// </summary>
    public class UIDSelectorChangeEventArgs : EventArgs
    {
        public ChannelConfigSelectionEx Selection { get; private set; }

        public int Index { get; private set; }

        public UID SelectedUID
        {
            get { return Selection.uid; }
        }

        public UIDSelectorChangeEventArgs(ChannelConfigSelectionEx Selection, int Index)
        {
            this.Selection = Selection;
            this.Index = Index;
        }
    }
}
