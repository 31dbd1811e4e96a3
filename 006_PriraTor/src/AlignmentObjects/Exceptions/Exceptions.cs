/*
 * Defines two exception types that carry only a message: one for a required object that is null,
 * and one for a camera operation that fails.
 */
using System;

namespace PriraTor.AlignmentObjects.Exceptions
{
    /// <summary>
    /// Thrown when a required object is null
    /// </summary>
    public class ObjectIsNullException : Exception
    {
        public ObjectIsNullException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when a camera operation fails
    /// </summary>
    public class CameraException : Exception
    {
        public CameraException(string message) : base(message)
        {
        }
    }
}
