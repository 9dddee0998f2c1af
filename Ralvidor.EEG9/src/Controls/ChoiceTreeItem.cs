/*
 * Holds one node of a tree of checkable entries: display text, grayed, checked and expanded flags,
 * and a child collection. Whether a node can be checked may depend on whether multiple selection
 * is allowed. Enumerating a node walks its whole subtree depth-first, with the node itself first,
 * so one foreach reaches every descendant.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// Элемент данных для построения дерева с возможностью множественного выбора
    /// </summary>
    public class ChoiceTreeItem : IEnumerable<ChoiceTreeItem>
    {
        //Отображаемое значение элемента
        public string UserValue;

        //Неактивный
        public bool Grayed;

        //Выбранный
        public bool Checked;

        //Раскрытый
        public bool Expanded;

        //Available for check
        public bool Checkable_;
        
        //Hack to join "PowerSpectrumGroup" and "Band" items
        public bool Checkable_OnlyIfMulti;

        /// <summary>
        /// Returns false whenever Checkable_ is false. When Checkable_ is true,
        /// Checkable_OnlyIfMulti makes the result follow MultiAllowed; otherwise the result is
        /// true.
        /// </summary>
        public bool IsCheckable(bool MultiAllowed)
        {
            if (Checkable_)
            {
                if (Checkable_OnlyIfMulti)
                    return MultiAllowed;
                else
                    return true;
            }

            return false;
        }
        
        //Вложенные пункты
        public ObservableCollection<ChoiceTreeItem> Children { get; private set; }

        private void SetDefaults()
        {
            UserValue = "";
            Grayed = false;
            Checked = false;
            Expanded = false;
            Checkable_ = false;
            Checkable_OnlyIfMulti = false;
        }

        public ChoiceTreeItem()
        {
            Children = new ObservableCollection<ChoiceTreeItem>();
            SetDefaults();
        }

        /// <summary>
        /// SetDefaults runs first so that the arguments override its values, and the remaining
        /// flags stay false.
        /// </summary>
        public ChoiceTreeItem(string user_value, bool _Checkable = false, bool _Checked = false)
        {
            Children = new ObservableCollection<ChoiceTreeItem>();
            SetDefaults();
            UserValue = user_value;
            Checkable_ = _Checkable;
            Checked = _Checked;
        }

        public IEnumerator<ChoiceTreeItem> GetEnumerator()
        {
            // The whole subtree is copied into a list when enumeration starts, which fixes the
            // yielded order at that point: a root with children A (holding A1) and B yields root,
            // A, A1, B.
            List<ChoiceTreeItem> list = new List<ChoiceTreeItem>();
            _helper(this, list);
            foreach (var item in list)
                yield return item;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<ChoiceTreeItem>)this).GetEnumerator();
        }

        private static void _helper(ChoiceTreeItem root, List<ChoiceTreeItem> list)
        {
            list.Add(root);
            foreach (var child in root.Children)
                _helper(child, list);
        }
    }
}
