/*
 * Declares the handler signature for log events: a sender plus LogEventArgs carrying the text and
 * message type.
 */
namespace Utilities.Logging
{
    public delegate void LogEventHandler(object source, LogEventArgs e);
}
