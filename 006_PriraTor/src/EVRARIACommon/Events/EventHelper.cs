using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PriraTor.EVRARIACommon.Events
{
    #region EventHelper class

    public static class EventHelper
    {
        #region private methods

        /// <summary>
        /// Fires an event using Invoke to the ui thread when InvokeRequired is true,
        /// on a per subscriber basis. This method returns when all subscribers
        /// have processed the event.
        /// </summary>
        /// <param name="del">The delegate holding the subscribers</param>
        /// <param name="args">The list of argumnets for the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UnsafeSyncFire( Delegate del, params object[] args )
        {
            if( del == null ) return;

            foreach( Delegate d in del.GetInvocationList() )
            {
                InvokeDelegate( d, args );
            }
        }

        /// <summary>
        /// Fires an event using BeginInvoke to the ui thread when InvokeRequired is true,
        /// on a per subscriber basis. This methods returns immediately.
        /// </summary>
        /// <param name="del">The delegate holding the subscribers</param>
        /// <param name="args">The list of argumnets for the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UnsafeAsyncFire( Delegate del, params object[] args )
        {
            if( del == null ) return;

            AsyncMethod async = InvokeDelegate;

            // The AsyncCallback gets called (on the thread pool) when the method
            // returns; this lets us clean up.
            AsyncCallback callback = delegate( IAsyncResult asyncResult )
            {
                asyncResult.AsyncWaitHandle.Close();
            };

            foreach( Delegate d in del.GetInvocationList() )
            {
                async.BeginInvoke( d, args, callback, null );
            }
        }

        private delegate void AsyncMethod( Delegate del, params object[] args );

        private static void InvokeDelegate( Delegate del, object[] args )
        {
            var sync = del.Target as ISynchronizeInvoke;
            if( sync != null )
            {
                if( sync.InvokeRequired )
                {
                    if( sync is Control )
                    {
                        sync.Invoke( del, args );
                    }
                    else
                    {
                        sync.BeginInvoke( del, args );
                    }
                }
                else
                {
                    del.DynamicInvoke( args );
                }
            }
            else
            {
                del.DynamicInvoke( args );
            }
        }

        #endregion

        #region generic synchronous fire methods

        /// <summary>
        /// Fires an event using Invoke to the ui thread when InvokeRequired is true,
        /// on a per subscriber basis. This method returns when all subscribers
        /// have processed the event.
        /// </summary>
        /// <param name="del">The delegate holding the subscribers</param>
        public static void SyncFire(GenericDelegate del)
        {
            UnsafeSyncFire(del);
        }

        public static void SyncFire<T>(GenericDelegate<T> del, T t)
        {
            UnsafeSyncFire(del, t);
        }

        public static void SyncFire<T, U>(GenericDelegate<T, U> del, T t, U u)
        {
            UnsafeSyncFire(del, t, u);
        }

        public static void SyncFire<T, U, V>(GenericDelegate<T, U, V> del, T t, U u, V v)
        {
            UnsafeSyncFire(del, t, u, v);
        }

        public static void SyncFire<T, U, V, W>(GenericDelegate<T, U, V, W> del, T t, U u, V v, W w)
        {
            UnsafeSyncFire(del, t, u, v, w);
        }

        public static void SyncFire<T, U, V, W, X>(GenericDelegate<T, U, V, W, X> del, T t, U u, V v, W w, X x)
        {
            UnsafeSyncFire(del, t, u, v, w, x);
        }

        #endregion

        #region specific synchronous fire methods

        public static void SyncFire(PropertyChangedEventHandler del, object sender, PropertyChangedEventArgs e)
        {
            UnsafeSyncFire(del, sender, e);
        }

        public static void SyncFire(EventHandler del, object sender, EventArgs e)
        {
            UnsafeSyncFire(del, sender, e);
        }

        public static void SyncFire(ListChangedEventHandler del, object sender, ListChangedEventArgs e)
        {
            UnsafeSyncFire(del, sender, e);
        }

        #region direct calls

        public static void SyncFireDirect<T>(GenericDelegate<T> del, T t)
        {
            if (del == null) return;

            foreach (GenericDelegate<T> d in del.GetInvocationList())
            {
                var sync = d.Target as ISynchronizeInvoke;
                if (sync != null && sync.InvokeRequired)
                {
                    if (sync is Control)
                    {
                        sync.Invoke(d, new object[] {t});
                    }
                    else
                    {
                        sync.BeginInvoke(d, new object[] {t});
                    }
                }
                else
                {
                    d.Invoke(t);
                }
            }
        }

        #endregion

        #endregion

        #region generic asynchronous fire methods

        /// <summary>
        /// Fires an event using BeginInvoke to the ui thread when InvokeRequired is true,
        /// on a per subscriber basis. This methods returns immediately.
        /// </summary>
        /// <param name="del">The delegate holding the subscribers</param>
        public static void AsyncFire(GenericDelegate del)
        {
            UnsafeAsyncFire(del);
        }

        public static void AsyncFire<T>(GenericDelegate<T> del, T t)
        {
            UnsafeAsyncFire(del, t);
        }

        public static void AsyncFire<T, U>(GenericDelegate<T, U> del, T t, U u)
        {
            UnsafeAsyncFire(del, t, u);
        }

        public static void AsyncFire<T, U, V>(GenericDelegate<T, U, V> del, T t, U u, V v)
        {
            UnsafeAsyncFire(del, t, u, v);
        }

        public static void AsyncFire<T, U, V, W>(GenericDelegate<T, U, V, W> del, T t, U u, V v, W w)
        {
            UnsafeAsyncFire(del, t, u, v, w);
        }

        public static void AsyncFire<T, U, V, W, X>(GenericDelegate<T, U, V, W, X> del, T t, U u, V v, W w, X x)
        {
            UnsafeAsyncFire(del, t, u, v, w, x);
        }

        #endregion

        #region specific asynchronous fire methods

        public static void AsyncFire(PropertyChangedEventHandler del, object sender, PropertyChangedEventArgs e)
        {
            UnsafeAsyncFire(del, sender, e);
        }

        public static void AsyncFire(EventHandler del, object sender, EventArgs e)
        {
            UnsafeAsyncFire(del, sender, e);
        }

        public static void AsyncFire(ListChangedEventHandler del, object sender, ListChangedEventArgs e)
        {
            UnsafeAsyncFire(del, sender, e);
        }

        #endregion
    }

    #endregion
}
