/*
 * Gives index-shifted access to a caller's uint array: index i reads and writes element i + 1, so
 * indexer[0] is errorInfo[1] and indexer[1] is errorInfo[2]. The array is held by reference, so
 * writes land directly in the response data it came from.
 */
using System.Diagnostics;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// At first glance, this gives the appearance of being unnecessary. However, it's useful because it allows
    /// the uint[] to receive the address of the null terminator, which starts the error status block on the controller.
    /// Throughout the data structures referenced by the tutorial, the error status block appears in the third word of data,
    /// but because we add a dummy word to the end of the array, the error status words show up in the second data word of
    /// our responses. Furthermore, this mechanism makes it possible for us to allocate EciResponse.data with an exact size of the
    /// number of data words in the response and nothing more. Dummy data words are distracting.
    ///
    /// Additionally, this provides a point of abstraction from the relative indexing into the data array.
    /// </summary>
    public class EciResponseErrorInfoIndexer
    {
        private uint [] errorInfo
        {
            get;
            set;
        }

        public EciResponseErrorInfoIndexer(uint [] errorInfo)
        {
            this.errorInfo = errorInfo;
        }

        /// <summary>
        /// The Debug.Assert checks run only in debug builds; in release builds only the array's own
        /// bounds check applies, throwing IndexOutOfRangeException when i + 1 reaches the array
        /// length.
        /// </summary>
        public uint this [int i]
        {
            get { Debug.Assert(i < errorInfo.Length);  Debug.Assert(i < 3, "System error. Error status only contains two words."); return errorInfo[i + 1]; }
            set { Debug.Assert(i < errorInfo.Length); Debug.Assert(i < 3, "System error."); errorInfo[i + 1] = value; }
        }
    }
}
