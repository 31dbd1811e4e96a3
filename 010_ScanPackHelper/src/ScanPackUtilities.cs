using System;
using System.Threading;

namespace ScanPackHelper
{
    public static class ScanPackUtilities
    {
        /// <summary>
        /// The scanpack function will occasionally fail for no discernible reason.  A repeated attempt to run the
        /// the function will usually succeed. This function lets you specify the number of times to retry the
        /// function and a delay between tries, in milliseconds.
        /// </summary>
        public static SPK_RC RetryScanPack(Func<SPK_RC> func, int maxRetries, int delay)
        {
            SPK_RC retVal = SPK_RC.SPK_OPERATION_OK;

            int retryCount = 0;
            bool firstTime = true;
            do
            {
                if (!firstTime)
                {
                    Thread.Sleep(delay);
                }
                firstTime = false;

                if (func != null)
                {
                    retVal = func();
                }
                if (retVal == SPK_RC.SPK_OPERATION_OK)
                {
                    break;
                }
            } while (retryCount++ < maxRetries);

            return retVal;
        }

    }
}
