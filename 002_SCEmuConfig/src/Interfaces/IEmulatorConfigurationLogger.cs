/*
 * The dialog casts its main form to this interface and applies CurrentUICulture to its resources
 * before handing the logger on.
 */
using System;

namespace SCEmuConfig.Interfaces
{
    public interface IEmulatorConfigurationLogger
    {
        void LogMsgEmulatorConfiguration(String msg);
        System.Globalization.CultureInfo CurrentUICulture { get; }
    }
}
