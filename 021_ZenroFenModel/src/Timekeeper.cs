using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenroFen.Model
{
    /// <summary>
    /// Used to provide a timestamp for any method it wraps - 
    /// the wrapping method must create this class at the beginning of the method using (...) {...}
    /// syntax.
    /// </summary>
    public class Timekeeper : IDisposable
    {
        /// <summary>
        /// The stopwatch used internally to get the time from the start of the method
        /// to the end of that method.
        /// </summary>
        private Stopwatch stopwatch;

        /// <summary>
        /// The calling method, automatically filled in by the C# compiler.
        /// </summary>
        private string callingMethod;

        /// <summary>
        /// Used to enable/disable the timestamp in the release build.
        /// </summary>
        private bool isEnabled;

        /// <summary>
        /// This creates the stopwatch if this instance is enabled.
        /// </summary>
        /// <param name="enabled">True if the elapsed time should be measured and logged.</param>
        /// <param name="callingMethod">The calling method (filled in automatically).</param>
        public Timekeeper(bool enabled,  [CallerMemberName] string callingMethod = null)
        {
            isEnabled = enabled; 
            this.callingMethod = callingMethod;
            if (callingMethod is null)
            {
                this.callingMethod = "(null)"; 
            }
            if (enabled)
            {
                stopwatch = new Stopwatch(); 
                stopwatch.Start();
            }
        }

        /// <summary>
        /// Log any elapsed time accrued during the stopwatch.
        /// </summary>
        public void Dispose()
        {
            if (isEnabled)
            {
                stopwatch.Stop();
                string str = String.Format("Timekeeper: {0}: took: {1} : ms.", callingMethod, stopwatch.ElapsedMilliseconds);
                logger.Info(str);
            }
        }

        static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
