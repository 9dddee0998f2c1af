// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.ObjectModel;

namespace Elegant.Ui
{
    /// <summary>The pages of a tab control or ribbon: each page added becomes a child of the owner.</summary>
    public class PageCollection<T> : Collection<T> where T : System.Windows.Forms.Control
    {
        private readonly System.Windows.Forms.Control owner;

        internal PageCollection(System.Windows.Forms.Control owner)
        {
            this.owner = owner;
        }

        public void AddRange(T[] pages)
        {
            foreach (T p in pages)
                Add(p);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Controls.Add(item);
            owner.PerformLayout();
            owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            owner.Controls.Remove(this[index]);
            base.RemoveItem(index);
            owner.PerformLayout();
            owner.Invalidate();
        }
    }
}
