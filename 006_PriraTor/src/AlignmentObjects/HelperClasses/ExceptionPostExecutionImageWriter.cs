/*
 * Exception whose messages gain a fixed prefix, so "disk full" becomes
 * "ExceptionPostExecutionImageWriter: disk full".
 */
using System;
using System.Runtime.Serialization;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal class ExceptionPostExecutionImageWriter : Exception
    {
        private const string formatHeader = "ExceptionPostExecutionImageWriter: {0}";

        /// <summary>
        /// Private, so code outside the class cannot create one without a message.
        /// </summary>
        private ExceptionPostExecutionImageWriter() : base() 
        { }

        internal ExceptionPostExecutionImageWriter(string message) : base(string.Format(formatHeader, message))
        { }
        internal ExceptionPostExecutionImageWriter(string message, Exception innerException) : base(string.Format(formatHeader, message), innerException)
        { }
        /// <summary>
        /// Restores the stored message as is, without adding the prefix again.
        /// </summary>
        internal ExceptionPostExecutionImageWriter(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        { }
    }
}
