/*
 * An exception the emulator raises itself, carrying the LocallyGeneratedErrorcodes value that
 * tells why.
 */
using System;

namespace ScanControllerEmulator.Exceptions
{
    public class ExceptionLocallyGenerated : Exception
    {
        public ExceptionLocallyGenerated(LocallyGeneratedErrorcodes locallyGeneratedErrorcode, string message = null, Exception innerException = null)
            : base(message ?? locallyGeneratedErrorcode.ToString(), innerException)
        {
            LocallyGeneratedErrorcode = locallyGeneratedErrorcode;
        }

        public LocallyGeneratedErrorcodes LocallyGeneratedErrorcode { get; private set; }
    }
}
