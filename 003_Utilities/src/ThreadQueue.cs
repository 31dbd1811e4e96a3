namespace Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Diagnostics;
    using System.Threading;

    public class ThreadQueue<T> : IDisposable where T : class
    {
        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        public bool isDisposed;

        private readonly string name;

        // These are the core variables associated with the thread-driven behaviors.

        // The thread itself that will process thread items, unless the queue has been shut off.
        private readonly Thread thread;

        // A synchronization event that signals that there is something to be moved.
        private AutoResetEvent addedEvent;

        // The queue - this object will be locked when it's being accessed/manipulated.
        private Queue<T> queue;

        // Set to true to shut things down.
        private bool shuttingDown;

        // The action performed on each dequeued item.
        private readonly Action<T> action;

        // The item being processed at the moment
        private T currentItem;

        // When asserted causes the thread to be paused and shut itself up.
        private bool isPaused;

        /// <summary>
        /// This event is raised each time the queue becomes empty after items are processed.
        /// </summary>
        public event EventHandler<EventArgs> OnQuiescentAfterProcessing;

        /// <summary>
        /// Construct a ThreadQueue instance.
        /// </summary>
        /// <param name="action">
        /// The action to be performed when items are dequeued. This is the ONLY method for performing such an action, it is undiscoverable in any other way.
        /// </param>
        /// <param name="name">
        /// A convenience name for this queue, to be used for debugging, but with no other effect.
        /// </param>
        /// <param name="threadPriority">
        /// How to set the priority of the thread. Default is normal, go figure.
        /// </param>
        public ThreadQueue(Action<T> action, string name = null, ThreadPriority threadPriority = ThreadPriority.Normal)
        {
            this.name = !string.IsNullOrEmpty(name) ? name : "(Unnamed)";
            this.action = action;

            if (action == null)
            {
                throw new Exception("An action must be provided when constructing a ThreadQueue.");
            }

            this.addedEvent = new AutoResetEvent(false);

            this.queue = new Queue<T>();

            this.thread = new Thread(this.ThreadLoop) { IsBackground = true, Priority = threadPriority, Name = this.name };

            this.thread.Start();
        }

        /// <summary>
        /// Clear everything out of the queue.
        /// </summary>
        public void Clear()
        {
            lock (this.queue)
            {
                this.queue.Clear();
            }
        }

        /// <summary>
        /// Pause it; pause is manifested by the item not being inserted into the queue, and thus the thread not actually seeing it does exist.
        /// </summary>
        /// <param name="isPaused">
        /// True if paused is to be set; false if the thread (normally) is to be resumed. The act of resuming causes the addedEvent to be set, since
        /// there might be an item in the queue.
        /// </param>
        public void Pause(bool isPaused)
        {
           this.isPaused = isPaused;

            if (!isPaused)
            {
                lock (this.queue)
                {
                    if (this.queue.Count > 0)
                    {
                        this.addedEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Remove the given list of items from the queue.
        /// </summary>
        /// <param name="items">
        /// The items - T[] array that contains the list of items to be removed from the queue, if they are in the queue at the moment that is.
        /// </param>
        public void RemoveItem(IList items)
        {
            if (items != null && items.Count > 0)
            {
                var newQueue = new Queue<T>();
                lock (this.queue)
                {
                    while (this.queue.Count > 0)
                    {
                        var item = this.queue.Dequeue();
                        if (!items.Contains(item))
                        {
                            newQueue.Enqueue(item);
                        }
                    }

                    // The kept items go back into the same queue, which is also the lock that AddItem and the thread take.
                    foreach (var item in newQueue)
                    {
                        this.queue.Enqueue(item);
                    }
                }
            }
        }

        public int Count
        {
            get
            {
                var ret = 0;
                lock (this.queue)
                {
                    ret = this.queue.Count;
                }

                return ret;
            }
        }

        /// <summary>
        /// Remove a particular item from the queue. Done through a temporary call to RemoveItem()!
        /// </summary>
        /// <param name="item">
        /// The item - T object representing the item to be removed from the queue if it's in there.
        /// </param>
        public void RemoveItem(T item)
        {
            this.RemoveItem(new T[] { item });
        }

        /// <summary>
        /// AddItem allows us to put a list of items into the queue.
        /// </summary>
        /// <param name="items">
        /// A samll array of items to be put into the queue.
        /// </param>
        /// <param name="clearQueueFirst">
        /// If this is asserted, clears the queue first.
        /// </param>
        public void AddItem(T[] items, bool clearQueueFirst = false)
        {
            lock (this.queue)
            {
                if (clearQueueFirst)
                {
                    this.queue.Clear();
                }

                foreach (T item in items)
                {
                    this.queue.Enqueue(item);
                }
            }
            if (!isPaused)
                addedEvent.Set();
        }

        /// <summary>
        /// AddItem allows us to put an item into the queue
        /// </summary>
        /// <param name="item">
        /// The item - T object to be placed in the queue.
        /// </param>
        /// <param name="clearQueueFirst">
        /// If this is asserted, clears the queue first.
        /// </param>
        public void AddItem(T item, bool clearQueueFirst = false)
        {
            this.AddItem(new T[] { item }, clearQueueFirst);
        }

        /// <summary>
        /// Shutdown the thread itself.
        /// Set a flag, signal the event, and rely on the thread itself to wake up 
        /// and see the flag is set and we're closin' up the shop. 
        /// </summary>
        /// <param name="blockingCall">
        /// If set to true, call to the thread's Join() method with the given timeout.
        /// </param>
        /// <param name="timeout">
        /// Will be passed to the .Join() method of the thread (Timeout.Infinite by default).
        /// </param>
        public void Shutdown(bool blockingCall = false, int timeout = Timeout.Infinite)
        {
            // set the shutdown thing...
            this.shuttingDown = true;

            // ...avoid being caught with an un-dequeued item in the queue
            this.addedEvent.Set();

            if (blockingCall)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                this.thread.Join(timeout);
                sw.Stop();
                var ms = sw.Elapsed;
            }
        }

        /// <summary>
        /// The thread loop function.
        /// </summary>
        private void ThreadLoop()
        {
            bool keepGoing = false;
            while (!this.shuttingDown)
            {
                T item = null;

                // this cares about the outer layer of the thread, the loopy thing!
                // waits forever if addedEvent is not set.
                keepGoing = true;
                this.addedEvent.WaitOne();

                while (!this.shuttingDown & keepGoing)
                {
                    item = null;

                    // lock temporarily to dequeue the item; the lock can be kinda slow because
                    // of the crappy acquire/release paradigm. So this gets done once.
                    lock (this.queue)
                    {
                        if (this.queue.Count > 0)
                        {
                            item = this.queue.Dequeue();
                            this.currentItem = item;
                        }
                        else
                        {
                            keepGoing = false;
                        }
                    } // Exit queue-lock sequence

                    // Takes all the time in world...
                    if (item != null)
                    {
                        try
                        {
                            if (this.action != null)
                            {
                                this.action(item);
                            }

                            lock (this.queue)
                            {
                                this.currentItem = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine("Exception caught while processing a ThreadQueue item: " + ex);
                        }
                    }
                } // Exit inner loop

                // On exiting the loop which has processed all items...
                if (!this.shuttingDown)
                {
                    // Signal all subscribers that we have processed all queue entries at least once
                    try
                    {
                        if (this.OnQuiescentAfterProcessing != null)
                        {
                            this.OnQuiescentAfterProcessing(this, new EventArgs());
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine("Exception caught while shutting down the ThreadQueue: " + ex);
                    }
                }
            } // End of outer loop
        }

        /// <summary>
        /// Gets the item that is currently dequeued.  Handy for knowing what's actually in 
        /// progress, as opposed to been removed from the queue, but not yet progressed.
        /// </summary>
        public T CurrentItem
        {
            get
            {
                lock (this.queue)
                {
                    return this.currentItem;
                }
            }
        }

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            this.Dispose(true);

            //For XFxCop reasons, but really it is irrelevant as we don't use finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            UtilityMethods.DisposeImplementation(disposing, ref this.isDisposed, null, () => { }, null);
        }
    }
}
