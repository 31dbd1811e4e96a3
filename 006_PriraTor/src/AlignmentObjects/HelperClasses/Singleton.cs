/*
 * Lazily creates one instance of T, thread-safely, on the first read of Instance, and calls T's
 * constructor even when that constructor is non-public.
 */
using PriraTor.EVRARIACommon;
using System;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// SINGLETON
    /// </summary>
    public class Singleton<T> : DisposeBase where T : class
    {
        protected Singleton() { }

        public static T Instance
        {
            get
            {
                return instance.Value;
            }
        }

        private static readonly Lazy<T> instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true), true);
    }
}
