/*
 * Adds a sequence to an ObservableCollection one item at a time, so each addition raises its own
 * change notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ixbenix.Helper
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Both arguments are checked before any item is added, so a null argument leaves the
            // collection untouched.
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
