using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace Zebra.Entities
{
    /// <summary>
    /// Abstract base for the typed entity collections; each subclass only fixes T. It wraps a
    /// List&lt;T&gt; and exposes it to data binding through IList, ITypedList and IListSource. It
    /// is not thread-safe.
    /// </summary>
    [Serializable]
    public abstract class EntityCollection<T> :
        ICollection<T>, IList<T>, 
        System.Collections.IList, ITypedList, IListSource
    {
        #region Fields

        /// <summary>
        /// The only storage; every member reads or writes this list, so item order is insertion
        /// order unless Insert or the indexer change it.
        /// </summary>
        List<T> _list;

        #endregion

        #region Constructor

        public EntityCollection()
        {
            _list = new List<T>();

        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds all items of the list to the entities collection.
        /// </summary>
        /// <param name="list">List of T.</param>
        public void AddList(IList<T> list)
        {
            // A null list is ignored rather than rejected, so AddList(null) is a no-op.
            if (list != null)
            {
                // Items go through Add, so a subclass sees each one added in order; duplicates and
                // nulls are kept.
                foreach (T item in list)
                    Add(item);
            }
        }

        /// <summary>
        /// Returns a string that represents the entity type in this collection.
        /// </summary>
        /// <returns>A string that represents the entity type in this collection.</returns>
        public override string ToString()
        {
            // Names the element type, not the contents, so debugger and binding displays show the
            // same text for any number of items.
            return typeof(T).FullName;
        }

        #endregion

        #region ICollection<T> Members

        /// <summary>
        /// Returns the number of entities.
        /// </summary>
        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            _list.Clear();
        }

        #endregion

        #region IList<T> Members

        /// <summary>
        /// Gets or sets the entity at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the element to get or set.
        /// </param>
        /// <returns>A Entity with the specified index.</returns>
        public T this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException from List<T> for an index outside 0..Count-1.
                return _list[index];
            }
            set
            {
                _list[index] = value;
            }
        }

        /// <summary>
        /// Inserts an item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The Entity to insert.</param>
        public void Insert(int index, T item)
        {
            // Index may equal Count to append; anything larger or negative throws.
            _list.Insert(index, item);
        }

        /// <summary>
        /// Removes the Entity at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Provides an ienumerable interface to the collection.
        /// </summary>
        /// <returns>An enumerator of the T.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Count is captured once, so the enumerator is bounded by the size at the first
            // MoveNext. Removing items during enumeration can throw; adding items is not seen.
            int count = Count;
            int index = 0;
            while (index < count)
            {
                yield return _list[index];
                index++;
            }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// Determines whether the collection contains an element.
        /// </summary>
        /// <param name="item">The element to search for in the IList.</param>
        /// <returns>
        /// true if the T contains the element; otherwise, false.
        /// </returns>
        public bool Contains(T item)
        {
            // Uses the default equality of T, so for entity classes without an Equals override
            // this is reference identity.
            return IndexOf(item) >= 0;
        }

        /// <summary>
        /// Adds a element to the collection
        /// </summary>
        /// <param name="item">The entity to add.</param>
        public void Add(T item)
        {
            // Add appends by inserting at Count, so all additions go through Insert.
            Insert(Count, item);
        }

        /// <summary>
        /// Removes the entity from the collection.
        /// </summary>
        /// <param name="item">The entity to remove.</param>
        public bool Remove(T item)
        {
            // Only the first equal item is removed; later duplicates stay.
            int index = IndexOf(item);
            if (index >= 0)
            {
                RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copys the entityCollection contents to a preexisting array.
        /// </summary>
        /// <param name="array" />
        public void CopyTo(T[] array)
        {
            CopyTo(array, 0);
        }

        #endregion

        #region List<T> Methods

        /// <summary>
        /// Searches for an Entity that matches the conditions defined by the specified predicate,
        /// and returns the first occurrence within the entire EntityCollection.
        /// </summary>
        /// <param name="predicate">A System.Predicate method to select the entity.</param> 
        /// <returns>A Entity that match the condition.</returns>
        public T Find(Predicate<T> predicate)
        {
            // Unlike FindAll, a null predicate is not checked here and throws
            // NullReferenceException. With no match the result is default(T), null for the entity
            // classes.
            foreach (T item in _list)
            {
                if (predicate(item))
                    return item;
            }

            return default(T);
        }

        /// <summary>
        /// Retrieves all Entities that match the conditions defined by the specified
        /// predicate.
        /// </summary>
        /// <param name="predicate">A System.Predicate method to select entities.</param>
        /// <returns>The Entities that match the conditions defined by the
        /// specified predicate.</returns>
        public IEnumerable<T> FindAll(Predicate<T> predicate)
        {
            // Because this is an iterator, the null check and the search both run only when
            // enumeration starts, not when FindAll is called.
            if (predicate == null)
                throw new ArgumentNullException("predicate");

            foreach (T item in _list)
            {
                if (predicate(item))
                    yield return item;
            }
        }

        /// <summary>
        /// Searches for an Entity that matches the conditions defined by the specified predicate,
        /// and returns the zero-based index of the first occurrence within the entire EntityCollection.
        /// </summary>
        /// <param name="predicate">A System.Predicate method to select the entity.</param> 
        /// <returns>A zero-based index of a Entity that matches the conditions defined by the
        /// specified predicate, if found; otherwise, –1.</returns>
        public int FindIndex(Predicate<T> predicate)
        {
            // Returns the position counted in list order; -1 means no match, including on an empty
            // collection.
            int index = 0;
            foreach (T item in _list)
            {
                if (predicate(item))
                    return index;
                index++;
            }

            return -1;
        }

        /// <summary>
        /// Determines whether the EntityCollection contains entities that match the conditions defined by 
        /// the specified predicate. 
        /// </summary>
        /// <param name="predicate">The System.Predicate method that defines the conditions to search.</param>
        /// <returns>true if the EntityCollection contains one or more entities that match the conditions defined by 
        /// the specified predicate; otherwise, false.</returns>
        public virtual bool Exists(Predicate<T> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");

            foreach (T item in _list)
            {
                if (predicate(item))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether every element in the EntityCollection matches the conditions defined by the
        /// specified predicate.
        /// </summary>
        /// <param name="predicate">The System.Predicate<T> delegate that defines the conditions to check against
        /// the elements.</param>
        /// <returns>true if every element in the EntityCollection matches the conditions defined by the specified
        /// predicate; otherwise, false.</returns>
        public virtual bool TrueForAll(Predicate<T> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");

            foreach (T item in _list)
            {
                if (!predicate(item))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Counts Entities that satify the positive conditions defined by  the specified predicate
        /// </summary>
        /// <param name="predicate">A System.Predicate delegate</param>
        /// <returns>Number of elements that satisfy positive conditions</returns>
        public int CountWhere(Predicate<T> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");

            int count = 0;
            foreach (T item in _list)
                if (predicate(item))
                    count++;

            return count;
        }

        /// <summary>
        /// Finds the last.
        /// </summary>
        /// <param name="predicate">A System.Predicate delegate</param>
        /// <returns>Last item matching</returns>
        public T FindLast(Predicate<T> predicate)
        {
            // Walks backwards so the first hit is the last match; an empty collection returns
            // default(T).
            for (int i = _list.Count - 1; i >= 0; --i)
            {
                T item = _list[i];
                if (predicate(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Finds the index of the last matching item.
        /// </summary>
        /// <param name="predicate">Function for determining a match</param>
        /// <returns>Index of last matching item; -1 if none match</returns>
        public int FindLastIndex(Predicate<T> predicate)
        {
            for (int i = _list.Count - 1; i >= 0; --i)
            {
                if (predicate(_list[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Searches for the specified Entity and returns the zero-based index of 
        /// the first occurrence within the entire EntityCollection.
        /// </summary>
        /// <param name="item">The entity to locate in the EntityCollection.</param>
        /// <returns>The zero-based index of the first occurrence of item within the entire
        /// EntityCollection, if found; otherwise, –1.</returns>
        public int IndexOf(T item)
        {
            int index = 0;
            foreach (T t in _list)
            {
                // Matching uses EqualityComparer<T>.Default, so null can be searched for and
                // matches a null element.
                if (EqualityComparer<T>.Default.Equals(t, item))
                {
                    return index;
                }
                index++;
            }
            return -1;

        }

        /// <summary>
        /// Searches for the specified Entity and returns the zero-based index of 
        /// the last occurrence within the entire EntityCollection.
        /// </summary>
        /// <param name="item">The entity to locate in the EntityCollection.</param>
        /// <returns>The zero-based index of the last occurrence of item within the entire
        /// EntityCollection, if found; otherwise, –1.</returns>
        public int LastIndexOf(T item)
        {
            for (int i = _list.Count - 1; i >= 0; --i)
            {
                if (EqualityComparer<T>.Default.Equals(_list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Copy elements to the specified array object which should be one-dimensional. 
        /// </summary>
        /// <param name="array">An Array object that is the destination</param>
        /// <param name="arrayIndex">An Integer indicating where to begin the copy</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            int size = Count;
            // An empty collection returns before any argument check, so a null or too-small array
            // is accepted when there is nothing to copy.
            if (size == 0)
                return;

            if (array == null)
                throw new ArgumentNullException("Null dest array");

            // Count comes from List<T>, so this branch cannot be taken.
            if (size < 0)
                throw new ArgumentOutOfRangeException("Out of range count");

            if (arrayIndex < 0)
                throw new ArgumentOutOfRangeException("Negative arrayIndex");

            // The target must hold every item from arrayIndex on; for example 3 items need
            // array.Length - arrayIndex >= 3, so a 5-slot array allows arrayIndex up to 2.
            if (arrayIndex >= array.Length || size > (array.Length - arrayIndex))
                throw new ArgumentException("Array to small arrayIndex");

            int destIndex = arrayIndex;
            int counter = 0;
            foreach (T item in this)
            {
                if (counter >= size)
                    break;

                array[destIndex] = item;
                destIndex++;
                counter++;
            }
        }

        /// <summary>
        /// Copies the elements of the EntityCollection to a new array.
        /// </summary>
        /// <returns>An array containing copies of the elements of the EntityCollection.</returns>
        public T[] ToArray()
        {
            // Count and the copy both read the same list, so the array is filled exactly; an empty
            // collection gives an empty array.
            T[] result = new T[Count];
            CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// The collection is always writable; IList.IsReadOnly forwards here.
        /// </summary>
        bool ICollection<T>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Retrieves all the entities that match the conditions defined by the predicate and removes them
        /// from the collection.
        /// </summary>
        /// <param name="predicate">The System.Predicate delegate for Entities to remove</param>
        /// <returns>ICollection of removed  Entities if any; empty collection otherwise.</returns>
        public ICollection<T> RemoveAll(Predicate<T> predicate)
        {
            if (predicate == null)
                throw new ArgumentNullException("predicate");

            // j is the last write slot for kept items and i the read slot; kept items are shifted
            // down in place so their order is preserved.
            int j = -1, i = 0, count = _list.Count;
            List<T> removed = new List<T>();
            for (; i < count; i++)
            {
                T entity = _list[i];
                if (predicate(entity))
                {
                    // Removed items are collected in original order and returned, empty when
                    // nothing matched.
                    removed.Add(entity);
                }
                else
                {
                    j++;
                    if (j != i)
                        _list[j] = entity;
                }
            }
            // j becomes the count of kept items; the tail from j to the old end holds stale
            // entries.
            j++;
            if (j < count)
            {
                // Tail entries are removed from the end so each RemoveAt shifts nothing; for
                // example 5 items with 2 kept removes indexes 4, 3, 2.
                for (; j < count; count--)
                    _list.RemoveAt(count - 1);
            }

            return removed;
        }

        /// <summary>
        /// Performs the specified action on each element of the EntityCollection.
        /// </summary>
        /// <param name="action">Action<T> delegate to perform on each element.</param>
        public void ForEach(Action<T> action)
        {

            if (action == null)
                throw new ArgumentNullException("action");

            // Changing the collection inside the action makes the List<T> enumerator throw
            // InvalidOperationException.
            foreach (T item in _list)
                action(item);
        }
        #endregion

        #region ICollection Members

        /// <summary>
        /// Non-generic copy for binding code; the same rules as the typed CopyTo apply, and
        /// SetValue throws if the array element type cannot hold T.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            int size = Count;
            if (size == 0)
                return;

            if (array == null)
                throw new ArgumentNullException("array");

            if (index < 0)
                throw new ArgumentOutOfRangeException("Non negative index");

            if (index >= array.Length || size > (array.Length - index))
                throw new ArgumentException("Array to small index");

            int counter = 0;
            foreach (object item in this)
            {
                if (counter >= size)
                    break;

                array.SetValue(item, index);
                index++;
                counter++;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the ICollection is synchronized (thread-safe).
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the ICollection.
        /// </summary>
        public object SyncRoot
        {
            // Returns the collection itself as the lock object; nothing here takes the lock.
            get { return this; }
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Forwards to the typed enumerator so both views share the same Count snapshot rule.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            using (IEnumerator<T> iter = GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    yield return iter.Current;
                }
            }
        }

        #endregion

        #region IList Members

        int System.Collections.IList.Add(object value)
        {
            int index = Count;
            // The cast throws InvalidCastException for a value that is not a T; the returned index
            // is the old Count.
            Insert(index, (T)value);
            return index;
        }

        void System.Collections.IList.Clear()
        {
            Clear();
        }

        bool System.Collections.IList.Contains(object value)
        {
            // A value of another type yields false instead of a cast exception; null is allowed
            // because T is a reference type for every shown entity.
            return ((value is T) || (value == null)) && Contains((T)value);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            if ((value is T) || value == null)
                return IndexOf((T)value);
            return -1;
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return false; }
        }

        bool System.Collections.IList.IsReadOnly
        {
            get { return ((ICollection<T>)this).IsReadOnly; }
        }

        void System.Collections.IList.Remove(object value)
        {
            // A value of the wrong type is ignored without an error.
            if ((value is T) || value == null)
                Remove((T)value);
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (T)value;
            }
        }

        #endregion

        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Binding columns come from the properties of T, not from the items, so an empty list
            // still shows its columns.
            return TypeDescriptor.GetProperties(typeof(T));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            // For example an element type Zebra.Entities.ZJob gives the list name
            // Zebra.Entities.ZJobCollection.
            return string.Format("{0}Collection", typeof(T).FullName);
        }

        #endregion

        #region IListSource Members

        public bool ContainsListCollection
        {
            // False tells binding that this object is itself the list, not a list of lists.
            get { return false; }
        }

        public System.Collections.IList GetList()
        {
            return this;
        }

        #endregion
    }
}
