using System;
using FirmwareUpdate.EventArguments;

namespace FirmwareUpdate.Interfaces
{
    public interface ICultureChanged
    {
        /// <summary>
        /// Raised when a new culture has been selected.
        /// </summary>
        event EventHandler<EventArgsCultureChanged> CultureChanged;
    }
}
