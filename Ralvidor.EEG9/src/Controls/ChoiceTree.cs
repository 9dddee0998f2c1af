/*
 * Tree items that carry a typed payload: ChoiceTreeItem<T> adds a Value of type T and passes the
 * display text and the checkable and checked flags to its base. IntervalTreeItem fixes T to
 * Occurrence and adds an ItemType tag, which each non-default constructor sets.
 */
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9.Controls
{
    internal sealed class IntervalTreeItem : ChoiceTreeItem<Occurrence>
    {
        public IntervalTreeItemType ItemType { get; set; }

        public IntervalTreeItem() : base() { }
        /// <summary>
        /// Builds an item with no Occurrence attached (Value stays null), so only its ItemType and
        /// text identify it.
        /// </summary>
        public IntervalTreeItem(IntervalTreeItemType item_type, string user_value, bool _Checkable=false, bool _Checked=false) 
            : base(null, user_value, _Checkable, _Checked)
        {
            ItemType = item_type;
        }

        public IntervalTreeItem(IntervalTreeItemType item_type, Occurrence occ, string user_value, bool _Checkable = false, bool _Checked = false)
            : base(occ,  user_value, _Checkable, _Checked)
        {
            ItemType = item_type;
        }
    }

    internal class ChoiceTreeItem<T> : ChoiceTreeItem
    {
        public T Value { get; set; }
        public ChoiceTreeItem() : base() { }
        public ChoiceTreeItem(T value, string user_value, bool _Checkable = false, bool _Checked = false) :
            base(user_value, _Checkable, _Checked)
        {
            Value = value;
        }
    }
}
