/*
 * Exception for a version string that cannot be used; the string is kept in VersionNumber. The
 * one-argument constructor builds its message by formatting the localized resource text with that
 * string, while the other constructors take the message as given.
 */
using FirmwareUpdateUtilities.Properties;
using System;

namespace FirmwareUpdateUtilities.Exceptions
{
  public class ExceptionInvalidVersionNumber : Exception
  {
    public string VersionNumber { get; private set; }
    public ExceptionInvalidVersionNumber(string versionNumber, string message, Exception inner) : base(message, inner)
    {
      this.VersionNumber = versionNumber;
    }
    public ExceptionInvalidVersionNumber(string versionNumber, string message) : this(versionNumber, message, null)
    {
    }

    public ExceptionInvalidVersionNumber(string versionNumber) : this(versionNumber, string.Format(Resources.FormatExceptionInvalidVersionNumber, versionNumber))
    {
    }
  }
}
