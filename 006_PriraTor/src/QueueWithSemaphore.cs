using System.Collections.Concurrent;
using System.Threading;

namespace PriraTor
{
    /// <summary>
	/// Thread-safe queue with a semaphore counting the available items.
	/// </summary>
    /// <typeparam name="T">The type of items stored in the queue.</typeparam>
    public class QueueWithSemaphore<T>
    {
        private readonly ConcurrentQueue<T> _queue = new ConcurrentQueue<T>();
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(0); // Initial count = 0
        private int _pendingCount;

        /// <summary>
		/// Gets the approximate number of pending items in the queue.
		/// </summary>
        public int PendingCount => Volatile.Read(ref _pendingCount);

        /// <summary>
		/// Adds an item to the queue.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <returns>The added item.</returns>
		public T Queue(T item)
        {
            _queue.Enqueue(item);
            Interlocked.Increment(ref _pendingCount);
            _semaphore.Release(); // Increment semaphore count to signal that an item is available
            return item;
        }

        /// <summary>
		/// Attempts to dequeue an item without blocking (returns immediately).
		/// </summary>
		/// <param name="item">The dequeued item, or default if queue is empty.</param>
		/// <returns>True if an item was dequeued; false if queue was empty.</returns>
		public bool TryDequeue(out T item)
        {
            if (_semaphore.Wait(0))
            {
                if (_queue.TryDequeue(out item))
                {
                    Interlocked.Decrement(ref _pendingCount);
                    return true;
                }
                _semaphore.Release(); // Roll back the semaphore
            }

            item = default(T);
            return false;
        }

        /// <summary>
		/// Retrieves the first item in the queue without removing it.
		/// </summary>
		/// <param name="item">The first item, or default if queue is empty.</param>
		/// <returns>True if item was retrieved; false if queue was empty.</returns>
        public bool TryPeek(out T item)
        {
            return _queue.TryPeek(out item);
        }

        /// <summary>
        /// Clears all items from the queue and resets the internal count.
        /// </summary>
        public void Clear()
        {
            // Clear the queue
            while (_queue.TryDequeue(out _)) { Interlocked.Decrement(ref _pendingCount); }

            // Reset the semaphore count to 0
            while (_semaphore.CurrentCount > 0)
                _semaphore.Wait(0);
        }
    }
}
