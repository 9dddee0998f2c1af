// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.

namespace Elegant.Ui
{
    /// <summary>The items of a gallery; its gallery rebuilds its item controls when they change.</summary>
    public class GalleryItemCollection : ListWithEvents<object>
    {
        private readonly Gallery owner;

        internal GalleryItemCollection(Gallery owner)
        {
            this.owner = owner;
        }

        public void AddRange(object[] items)
        {
            foreach (object o in items)
                base.InsertItem(Count, o);
            owner.ItemsChanged();
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            owner.ItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.ItemsChanged();
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            owner.ItemsChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.ItemsChanged();
        }
    }
}
