using System;

using ScanPackHelper;

namespace PriraTor
{
    /// <summary>User Port C</summary>
    public class PortC
    {
        private uint sdh;
        public PortC( uint sdh )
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

                    var rc = ScanPackLib.spk_get_port_c( sdh, 0, ref pValue );
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.spk_get_port_c: " + (SPK_RC)rc );

                    return pValue;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "PortCGet error:\n" + e.Message );
                }
            }
        }
    }
}
