using System;

using ScanPackHelper;

namespace PriraTor
{
    /// <summary>User Port F</summary>
    public class PortF
    {
        private uint sdh;
        public PortF( uint sdh )
        {
            this.sdh = sdh;
        }

        public uint Value
        {
            get
            {
                try
                {
                    uint pValue = 0;

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    var rc = ScanPackLib.spk_get_port_f( sdh, 0, ref pValue );
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.spk_get_port_f: " + (SPK_RC)rc );

                    return pValue;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "PortFGet error:\n" + e.Message );
                }
            }
        }

        /// <summary>Ready, active and error outputs as read on the port.</summary>
        public OutputSignalBits OutputSignals
        {
            get
            {
                return (OutputSignalBits)( Value & (uint)( OutputSignalBits.ReadyBit | OutputSignalBits.ActiveBit | OutputSignalBits.ErrorBit ) );
            }
        }
    }
}
