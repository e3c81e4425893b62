/*
 * Each item has a PropertyChanged handler attached while it is in the collection. The handler is
 * added on insert or replace and removed on replace, remove or clear, so items that leave the
 * collection stop raising changes for it.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Ixbenix.Helper
{
    /// <summary>
    /// An ObservableCollection that also reports a change when a property of one of its items
    /// changes, as a Replace of that item.
    /// </summary>
    public class TrulyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            // Subscribing per insert means an item inserted twice gets two handlers and raises two
            // Replace events for each property change.
            item.PropertyChanged += Item_PropertyChanged;
        }

        protected override void SetItem(int index, T item)
        {
            // The outgoing item is detached before base replaces it, because after that call
            // this[index] is already the new item.
            this[index].PropertyChanged -= Item_PropertyChanged;
            base.SetItem(index, item);
            item.PropertyChanged += Item_PropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            this[index].PropertyChanged -= Item_PropertyChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Every item is detached before base clears, since the Reset raised by ClearItems
            // lists no removed items to detach from afterwards.
            foreach (var item in this)
                item.PropertyChanged -= Item_PropertyChanged;
            base.ClearItems();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IndexOf gives the first matching position, so an item held twice is reported at its
            // first index; old and new item are the same object.
            var index = IndexOf((T)sender);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, index));
        }
    }
}
