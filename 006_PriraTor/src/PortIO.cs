/*
 * Exposes hardware values behind one scanner handle: PortA reads a port value, PortB reads and
 * writes one, and LaserInfo returns the laser model and serial number. Each class stores only the
 * handle it gets in its constructor and makes a native call on every property access. Any non-OK
 * SPK_RC is turned into a LibraryException with a context prefix, and any exception raised inside
 * is wrapped again with the property's own prefix.
 */
using System;

using ScanPackHelper;

namespace PriraTor
{
    public class PortA
    {
        /// <summary>
        /// Scanner handle. A value of 0 makes Value throw "no scanner connected" before any native
        /// call.
        /// </summary>
        private uint sdh;
        public PortA( uint sdh )
        {
            this.sdh = sdh;
        }

        public uint Value
        {
            get
            {
                try
                {
                    var ret = (SPK_RC)0;
                    uint pValue = 0;

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    // The second argument is fixed at 0. pValue receives the port value through
                    // the ref parameter and is returned only when the call reports
                    // SPK_OPERATION_OK.
                    var rc = ScanPackLib.spk_get_port_a( sdh, 0, ref pValue );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.spk_get_port_a: " + ret );

                    return pValue;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "PortAGet error:\n" + e.Message );
                }
            }
        }

    }


    public class PortB
    {
        private uint sdh;
        public PortB( uint sdh )
        {
            this.sdh = sdh;
        }


        public uint Value
        {
            get
            {
                try
                {
                    var ret = (SPK_RC)0;
                    uint pValue = 0;

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );


                    // This uses the same pattern as PortA, with the same fixed 0 argument.
                    var rc = ScanPackLib.spk_get_port_b( sdh, 0, ref pValue );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.spk_get_port_b: " + ret );

                    return pValue;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "PortBGet error:\n" + e.Message );
                }
            }
            // Writes value with spk_write_port_b, using the same fixed 0 argument as the getter.
            // The written value is not read back afterward.
            set
            {
                try
                {
                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    var rc = ScanPackLib.spk_write_port_b( sdh, 0, value );
                    var ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.spk_write_port_b: " + ret );
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "PortB Set error:\n" + e.Message );
                }
            }
        }


    }


    public class LaserInfo
    {
        private uint sdh;

        public LaserInfo( uint sdh )
        {
            this.sdh = sdh;
        }

        /// <summary>
        /// Fetches the whole description on every call, so Model and SN each make their own native
        /// call. There is no zero-handle check here, so the outcome for handle 0 depends only on
        /// the return code of GetLaserDescription.
        /// </summary>
        LaserDescription GetDescription()
        {
            try
            {
                var ret = (SPK_RC)0;
                LaserDescription s = new LaserDescription();

                // s is an out parameter, so the value from the initializer above is replaced by
                // whatever the native call writes.
                var rc = ScanPackLib.GetLaserDescription( sdh, out s );
                ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.GetLaserDescription: " + ret );

                return s;
            }
            catch ( Exception e )
            {
                throw new LibraryException( "Laser description error:\n" + e.Message );
            }
        }

        public string Model
        {
            get 
            {
                try
                {
                    // Errors from GetDescription arrive already prefixed with "Laser description
                    // error:" and gain a second prefix here.
                    return GetDescription().Model;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "Laser Model error:\n" + e.Message );
                }
            }
        }

        public string SN
        {
            get
            {
                try
                {
                    return GetDescription().SN;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "Laser SN error:\n" + e.Message );
                }
            }
        }

    }


}
