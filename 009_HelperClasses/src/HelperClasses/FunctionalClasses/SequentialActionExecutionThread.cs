/*
 * Runs queued actions one at a time on one background thread, sleeping a fixed number of
 * milliseconds after every loop pass, whether or not an action ran. Callers add work through
 * Enqueue, which can refuse actions once a count limit is reached. Start creates the worker, and
 * Stop clears the keepGoing flag that both threads share. Flush works only after Stop: it joins
 * the worker and then discards the actions still queued.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace HelperClasses.FunctionalClasses
{
    public class SequentialActionExecutionThread
    {
        /// <summary>
        /// Passing this as queueCountLimit turns the limit off, and any other value turns it on.
        /// </summary>
        private static int NO_QUEUE_COUNT_LIMIT = -1;

        public int Count => delegateQueue.Count;

        private ConcurrentQueue<Action> delegateQueue;
        private int queueCountLimit;
        private int executionSeparationSleepTime;
        private bool useQueueCountLimit;
        private bool keepGoing;
        private Thread executionThread;

        public SequentialActionExecutionThread(int executionSeparationSleepTime)
            : this(NO_QUEUE_COUNT_LIMIT, executionSeparationSleepTime)
        {
        }

        public SequentialActionExecutionThread(int queueCountLimit, int executionSeparationSleepTime)
        {
            delegateQueue = new ConcurrentQueue<System.Action>();

            this.queueCountLimit = queueCountLimit;
            useQueueCountLimit = !(this.queueCountLimit == NO_QUEUE_COUNT_LIMIT);
            this.executionSeparationSleepTime = executionSeparationSleepTime;
        }

        public void Start()
        {
            keepGoing = true;

            executionThread = new Thread(ExecutionThread);
            executionThread.Name = "SequentialDelegateExecutionPool Execution Thread";
            executionThread.Start();
        }

        public void Stop(bool blockUntilStop)
        {
            keepGoing = false;

            if (blockUntilStop)
            {
                executionThread?.Join();
            }
        }

        /// <summary>
        /// Returns false and leaves the queue alone while the flag is still set. Otherwise it waits
        /// for the worker to exit, drops every remaining action, and returns true.
        /// </summary>
        public bool Flush()
        {
            if (keepGoing)
            {
                return false;
            }

            executionThread?.Join();

            while (!delegateQueue.IsEmpty)
            {
                Action action;
                delegateQueue.TryDequeue(out action);
            }

            return true;
        }

        public bool Enqueue(Action action)
        {
            // With a limit of 3 and three actions waiting, the call returns false and the action
            // is not kept.
            if (!useQueueCountLimit || (delegateQueue.Count < queueCountLimit))
            {
                delegateQueue.Enqueue(action);
                return true;
            }

            return false;
        }

        private void ExecutionThread()
        {
            Action action;

            // The flag is read only between passes, so after Stop the current action and its
            // following sleep still finish before the thread ends.
            while (keepGoing)
            {
                //
                // Dequeue and execute oldest item in queue
                //

                if (delegateQueue.TryDequeue(out action))
                {
                    try
                    {
                        // Exceptions are caught and dropped so that one failing action does not
                        // end the worker or halt the actions behind it.
                        action();
                    }
                    catch (Exception)
                    {
                        // Keep executing remaining queued actions
                    }
                }

                //
                // Sleep for execution separation time
                //

                Sleep();
            }
        }

        private void Sleep()
        {
            Thread.Sleep(executionSeparationSleepTime);
        }
    }
}
