// Business-layer stand-in.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A record's list seen through a narrower item type (a template's lines as template lines):
    /// reads and writes go to the record's own list.
    /// </summary>
    public class ListView<TItem, TView> : IList<TView> where TView : TItem
    {
        private readonly IList<TItem> _items;

        public ListView(IList<TItem> items)
        {
            _items = items;
        }

        public TView this[int index]
        {
            get { return (TView)_items[index]; }
            set { _items[index] = value; }
        }

        public int Count => _items.Count;

        public bool IsReadOnly => _items.IsReadOnly;

        public void Add(TView item) => _items.Add(item);

        public void Clear() => _items.Clear();

        public bool Contains(TView item) => _items.Contains(item);

        public void CopyTo(TView[] array, int arrayIndex) => this.ToList().CopyTo(array, arrayIndex);

        public IEnumerator<TView> GetEnumerator() => _items.OfType<TView>().GetEnumerator();

        public int IndexOf(TView item) => _items.IndexOf(item);

        public void Insert(int index, TView item) => _items.Insert(index, item);

        public bool Remove(TView item) => _items.Remove(item);

        public void RemoveAt(int index) => _items.RemoveAt(index);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
