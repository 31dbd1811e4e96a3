using System;

namespace PriraTor
{
    /// <summary>Error raised by the library; each caller adds its own label to the message.</summary>
    public class LibraryException : Exception
    {
        public LibraryException(string message)
            : base(message)
        {
        }

        public LibraryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
