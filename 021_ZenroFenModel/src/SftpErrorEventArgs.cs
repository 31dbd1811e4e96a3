/*
 * Carries an SFTP client error and how long the connection had been open.
 */
using System;

namespace ZenroFen.Model
{
    public class SftpErrorEventArgs : EventArgs
    {
        public TimeSpan TotalConnectionOpenTime { get; set; }
        public Exception Exception { get; set; }
    }
}
