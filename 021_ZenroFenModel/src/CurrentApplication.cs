/*
 * Lazily created, process-wide singleton that stores a Dispatcher; Dispatcher stays null until
 * SetDispatcher is called.
 */
using NLog;
using System.Windows.Threading;

namespace ZenroFen.Model
{
    public class CurrentApplication
    {
        private static object syncLock = new object();
        private static CurrentApplication instance = null;

        public Dispatcher Dispatcher { get; private set; }

        private CurrentApplication() { }
        public static CurrentApplication Instance
        {
            get
            {
                // Every read takes the lock, so concurrent first callers still create exactly one
                // instance.
                lock (syncLock)
                {
                    if (instance == null)
                    {
                        instance = new CurrentApplication();
                    }

                    return instance;
                }
            }
        }
        public void SetDispatcher(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }
    }
}
