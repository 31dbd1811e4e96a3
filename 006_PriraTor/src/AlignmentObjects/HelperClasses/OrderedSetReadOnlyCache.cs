using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// Represents a collection of objects that can be individually accessed by index, 
    /// maintaining the order in which items were added and ensuring uniqueness.
    /// </summary>
    /// <typeparam name="T">The type of objects in the set.</typeparam>
    [Serializable]
    internal class OrderedSetReadOnlyCache<T> : List<T>, IDisposable, IDeserializationCallback
    {
        [NonSerialized]
        private IReadOnlyList<T> _readOnlyList;
        [NonSerialized]
        private bool _disposed;
        [NonSerialized]
        private HashSet<T> _membershipSet;

        /// <summary>
        /// Returns a read-only IList wrapper for the current collection.
        /// </summary>
        /// <returns>A read-only IList wrapper of the current list.</returns>
        internal IReadOnlyList<T> ReadOnlyList
        {
            get
            {
                ThrowIfDisposed();

                if (_readOnlyList == null)
                {
                    UpdateReadOnlyList();
                }

                return _readOnlyList;
            }
        }

        /// <summary>
        /// HashSet to keep track of items in the list, not updated in UpdateReadOnlyList
        /// </summary>
        private HashSet<T> MembershipSet 
        { 
            get
            {
                if (_membershipSet ==  null)
                {
                    _membershipSet = new HashSet<T>();
                    for (int i = 0; i < Count; i++)
                    {
                        _membershipSet.Add(this[i]);
                    }
                }
                return _membershipSet;
            }
        }

        /// <summary>
        /// Initializes a new instance of the OrderedSetReadOnlyCache class that is empty.
        /// </summary>
        internal OrderedSetReadOnlyCache()
            : base()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the OrderedSetReadOnlyCache class that contains the unique elements of the specified collection.
        /// </summary>
        /// <param name="collection">The collection whose elements are copied to the new list.</param>
        internal OrderedSetReadOnlyCache(System.Collections.Generic.IEnumerable<T> collection)
            : base()
        {
            Initialize();
            AddRange(collection);
        }

        /// <summary>
        /// Initializes a new instance of the OrderedSetReadOnlyCache class that is empty and has the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        internal OrderedSetReadOnlyCache(int capacity)
            : base(capacity)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the dispose flag and the HashSet used to track membership
        /// </summary>
        private void Initialize()
        {
            _disposed = false;
            _membershipSet = new HashSet<T>();
            _readOnlyList = null;
        }

        /// <summary>
        /// Adds an object to the end of the set if it is not already present.
        /// </summary>
        /// <param name="item">The object to be added to the set.</param>
        /// <returns>True if the item is added to the set; false if the item is already present.</returns>
        internal new Boolean Add(T item)
        {
            ThrowIfDisposed();

            // Check if the item is already in the set.
            // If it is, return false.
            if (!MembershipSet.Add(item))
            {
                return false;
            }

            // Add the item to the list.
            base.Add(item);

            // Mark the _readOnlyList object as dirty so it'll be
            // updated the next time it's called
            _readOnlyList = null;

            return true;
        }

        /// <summary>
        /// Adds a range of objects to the end of the set, preserving their order and ensuring uniqueness.
        /// </summary>
        /// <param name="collection">The collection whose objects should be added to the end of the set.</param>
        /// <returns>True if at least one item from the collection was added to the set; false otherwise.</returns>
        internal new Boolean AddRange(IEnumerable<T> collection)
        {
            ThrowIfDisposed();

            Boolean added = false;

            foreach (T item in collection)
            {
                if (MembershipSet.Add(item))
                {
                    base.Add(item);
                    added = true;
                }
            }

            if (added)
            {
                _readOnlyList = null;
            }

            return added;
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the set.
        /// </summary>
        /// <param name="item">The object to remove from the set.</param>
        /// <returns>true if item was successfully removed from the set; otherwise, false.</returns>
        internal new Boolean Remove(T item)
        {
            ThrowIfDisposed();

            if (!MembershipSet.Remove(item))
            {
                return false;
            }

            Boolean bItemRemoved = base.Remove(item);
            if (bItemRemoved)
            {
                _readOnlyList = null;
            }

            return bItemRemoved;
        }

        /// <summary>
        /// Removes all elements from the list that match the specified predicate.
        /// </summary>
        /// <param name="match">The predicate that defines the conditions of the elements to remove.</param>
        /// <returns>The number of elements removed from the list.</returns>
        internal new Int32 RemoveAll(Predicate<T> match)
        {
            ThrowIfDisposed();

            int numItemsRemoved = 0;

            for (int i = Count - 1; i >= 0; i--)
            {
                if (match(this[i]))
                {
                    MembershipSet.Remove(this[i]);
                    base.RemoveAt(i);
                    numItemsRemoved++;
                }
            }

            // Only update the _readonlyList if there are actually items removed.
            if (numItemsRemoved > 0)
            {
                _readOnlyList = null;
            }
            return numItemsRemoved;
        }

        /// <summary>
        /// Removes the element at the specified index from the list.
        /// </summary>
        /// <param name="index">The index of the element to remove.</param>
        internal new void RemoveAt(Int32 index)
        {
            ThrowIfDisposed();
            // Save the item at index before removing it from the list.
            T itemToRemove = this[index];

            // Remove the item from the list
            MembershipSet.Remove(itemToRemove);
            base.RemoveAt(index);
            _readOnlyList = null;
        }

        /// <summary>
        /// Removes a range of elements from the OrderedSetReadOnlyCache.
        /// </summary>
        /// <param name="index">The zero-based index of the first element to remove.</param>
        /// <param name="count">The number of elements to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if index or count are not within valid range.</exception>
        internal new void RemoveRange(Int32 index, Int32 count)
        {
            ThrowIfDisposed();

            // Remove objects from the HashSet used to track membership
            for (int i = 0; i < count; i++)
            {
                MembershipSet.Remove(this[index + i]);
            }

            base.RemoveRange(index, count);
            _readOnlyList = null;
        }

        /// <summary>
        /// Removes all elements from the OrderedSetReadOnlyCache.
        /// </summary>
        internal new void Clear()
        {
            ThrowIfDisposed();
            base.Clear();
            MembershipSet.Clear();
            _readOnlyList = null;
        }

        /// <summary>
        /// Inserts an element into the OrderedSetReadOnlyCache at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the element should be inserted.</param>
        /// <param name="item">The element to insert.</param>
        internal new Boolean Insert(Int32 index, T item)
        {
            ThrowIfDisposed();

            // if the item already exists, return false   
            if (!MembershipSet.Add(item))
            {
                return false;
            }

            // Perform the insertion operation
            base.Insert(index, item);
            _readOnlyList = null;

            return true;
        }

        /// <summary>
        /// Replaces the element at the specified index with a new element, 
        /// but only if the new element doesn't already exist in the current set, 
        /// otherwise the instruction is ignored
        /// </summary>
        /// <param name="elementToBeReplaced">Existing element to be replaced</param>
        /// <param name="replacement">New element to be used as replacement</param>
        internal Boolean Replace(T elementToBeReplaced, T replacement)
        {
            ThrowIfDisposed();

            // Default equality comparer used for all comparisons
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;

            // If the item already exists and is not the element we want to replace.
            // Return false with the Replace operation being ignored
            if (MembershipSet.Contains(replacement) && !comparer.Equals(elementToBeReplaced, replacement))
            {
                return false;
            }

            // Perform the replace operation
            for (int index = 0; index < Count; index++)
            {
                if (comparer.Equals(this[index], elementToBeReplaced))
                {
                    // Update the membership set before making any changes.
                    if (!comparer.Equals(this[index], replacement))
                    {
                        MembershipSet.Remove(this[index]);
                        MembershipSet.Add(replacement);
                    }
                    this[index] = replacement;
                    _readOnlyList = null;
                    return true;
                }
            }

            // Element to be replaced was not found
            return false;
        }

        /// <summary>
        /// Moves an element to a different index.
        /// </summary>
        /// <param name="item">The element to move to the destination index.</param>
        /// <param name="destinationIndex">The index to which to move the element.</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if destination index is less than zero or greater than the size of the set.</exception>
        /// <exception cref="ArgumentException">Thrown if item is not in the current set.</exception>
        internal void MoveElement(T item, Int32 destinationIndex)
        {
            ThrowIfDisposed();

            if (destinationIndex < 0 || destinationIndex >= this.Count)
            {
                throw new ArgumentOutOfRangeException(PriraTor.Properties.Resources.IndexOutOfRange);
            }

            if (!MembershipSet.Contains(item))
            {
                throw new ArgumentException(PriraTor.Properties.Resources.ElementDoesNotExistInCollection);
            }

            // Remove the existing instance of item.
            base.Remove(item);
            base.Insert(destinationIndex, item);
            _readOnlyList = null;
        }

        /// <summary>
        /// Re-populate _readOnlyList with the current state of the object
        /// </summary>
        private void UpdateReadOnlyList()
        {
            ThrowIfDisposed();
            _readOnlyList = this.AsReadOnly();
        }

        /// <summary>
        /// Dispose Pattern Implementation
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                base.Clear();
                _membershipSet?.Clear();
                _readOnlyList = null;
                _disposed = true;
            }
        }

        /// <summary>
        /// Throw exception if the object has already been disposed
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        public void OnDeserialization(object sender)
        {
            // Reset _disposed to off.
            _disposed = false;

            // Rebuild the HashSet
            RebuildMembershipSet();
        }

        internal void RebuildMembershipSet()
        {
            ThrowIfDisposed();
            _membershipSet = new HashSet<T>();
            for (int i = 0; i < Count; i++)
            {
                _membershipSet.Add(this[i]);
            }

            _readOnlyList = null;
        }
    }
}
