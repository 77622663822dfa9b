// Stand-in for NData's EZData.Collection and Collection<T> (the NData library is not here): a list of
// item contexts with a selection. Removal and clearing are announced before the list changes, an
// insertion once the item is in place, a selection change once the new index is set.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EZData
{
    public abstract class Collection
    {
        public event Action<int, Context> OnItemInsert;
        public event Action<int> OnItemRemove;
        public event Action OnItemsClear;
        public event Action OnSelectionChange;

        private int _selectedIndex = -1;

        public int SelectedIndex { get { return _selectedIndex; } }

        public abstract int ItemsCount { get; }

        public abstract Context GetBaseItem(int index);

        public void SelectItem(int index)
        {
            if (index < -1 || index >= ItemsCount) index = -1;
            if (index == _selectedIndex) return;
            _selectedIndex = index;
            if (OnSelectionChange != null) OnSelectionChange();
        }

        protected void RaiseInsert(int position, Context item)
        {
            if (OnItemInsert != null) OnItemInsert(position, item);
        }

        protected void RaiseRemove(int position)
        {
            if (OnItemRemove != null) OnItemRemove(position);
        }

        protected void RaiseClear()
        {
            if (OnItemsClear != null) OnItemsClear();
        }

        // Keeps the selection on the same item after the item at position left the list; when the
        // selected item itself left, the next one is selected (autoSelect) or none.
        protected void OnRemoved(int position, bool autoSelect)
        {
            if (position < _selectedIndex) { _selectedIndex--; return; }
            if (position > _selectedIndex) return;
            _selectedIndex = autoSelect ? Math.Min(position, ItemsCount - 1) : -1;
            if (OnSelectionChange != null) OnSelectionChange();
        }

        protected void OnCleared()
        {
            if (_selectedIndex < 0) return;
            _selectedIndex = -1;
            if (OnSelectionChange != null) OnSelectionChange();
        }
    }

    public class Collection<T> : Collection where T : Context
    {
        private readonly List<T> _items = new List<T>();
        private readonly bool _autoSelect;

        public Collection() : this(false) { }

        /// <param name="autoSelect">Keeps an item selected while the collection has any.</param>
        public Collection(bool autoSelect)
        {
            _autoSelect = autoSelect;
        }

        public ReadOnlyCollection<T> Items { get { return _items.AsReadOnly(); } }

        public int Count { get { return _items.Count; } }

        public override int ItemsCount { get { return _items.Count; } }

        public override Context GetBaseItem(int index) { return _items[index]; }

        public T GetItem(int index) { return _items[index]; }

        public void Add(T item)
        {
            _items.Add(item);
            RaiseInsert(_items.Count - 1, item);
            if (_autoSelect && SelectedIndex < 0) SelectItem(_items.Count - 1);
        }

        public void Insert(int position, T item)
        {
            _items.Insert(position, item);
            RaiseInsert(position, item);
        }

        public void Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0) return;
            RaiseRemove(index);
            _items.RemoveAt(index);
            OnRemoved(index, _autoSelect);
        }

        public void Clear()
        {
            RaiseClear();
            _items.Clear();
            OnCleared();
        }
    }
}
