/*
 * Event data holding one InputConfigItemType value, set through the constructor and exposed as a
 * public field.
 */
using System;

namespace Ralvidor.EEG9.Controls
{
    public class InputConfigSelectedItemChangedEventArgs : EventArgs
    {
        public InputConfigItemType ItemType;

        public InputConfigSelectedItemChangedEventArgs(InputConfigItemType ItemType)
        {
            this.ItemType = ItemType;
        }
    }
}
