/*
 * Checks AddRange on an ObservableCollection: items are appended in order with one Add
 * notification each, and a null range or a null collection throws ArgumentNullException.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Ixbenix.Helper;
using Xunit;

namespace Ixbenix.Tests
{
    public class ObservableCollectionExtensionsTests
    {
        [Fact]
        public void AddRangeAddsEachItemWithItsOwnChangeAndRejectsNull()
        {
            var collection = new ObservableCollection<int> { 1 };
            var added = 0;
            collection.CollectionChanged += (_, e) => { if (e.Action == NotifyCollectionChangedAction.Add) added++; };

            collection.AddRange(new[] { 2, 3 });

            Assert.Equal(new[] { 1, 2, 3 }, collection);
            // Two new items give two Add events; the item added before the handler was attached
            // raised none here.
            Assert.Equal(2, added);
            Assert.Throws<ArgumentNullException>(() => collection.AddRange(null));
            Assert.Throws<ArgumentNullException>(() => ((ObservableCollection<int>)null).AddRange(new[] { 1 }));
        }
    }
}
