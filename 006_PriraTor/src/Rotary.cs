/*
 * Reads and writes the rotary configuration of one scanner handle through three properties:
 * Enable, Radius and Width. Each getter fetches a fresh Rotary_Config_type with GetRotaryConfig
 * and returns one field. Each setter does a read-modify-write: it fetches the current config,
 * changes one field and sends the whole struct back with SetRotaryConfig, so setting one property
 * resends the other two as the device reported them. Every setter therefore makes two native
 * calls, and a failure in either one is rethrown as a LibraryException prefixed "RotaryConfig
 * Parameter error:".
 */
using System;
using ScanPackHelper;

namespace PriraTor
{
    public class Rotary
    {
        /// <summary>
        /// Handle shared by all the calls. Every accessor rejects 0 with "no scanner connected"
        /// before calling the library.
        /// </summary>
        private uint sdh;
        public Rotary( uint sdh )
        {
            this.sdh = sdh;
        }

        public bool Enable
        {
            get
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Rotary_Config_type RotaryConfig = new Rotary_Config_type ();

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    var rc = ScanPackLib.GetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                    // The native field is numeric, and any nonzero value reads as true; for
                    // example, both 1 and 5 give true.
                    return (RotaryConfig.Enable != 0);
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RotaryConfig Parameter error:\n" + e.Message );
                }
            }

            set
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Rotary_Config_type RotaryConfig = new Rotary_Config_type();

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    // The existing config is read first so that Radius and Width are sent back
                    // unchanged. A freshly built struct would send their default values instead.
                    var rc = ScanPackLib.GetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                    // Only 1 or 0 is ever written, even if the device had reported some other
                    // nonzero value.
                    if ( value )
                        RotaryConfig.Enable = 1;
                    else
                        RotaryConfig.Enable = 0;

                    // The modified struct goes back by ref. A non-OK code here throws after the
                    // earlier read has already succeeded.
                    rc = ScanPackLib.SetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RotaryConfig Parameter error:\n" + e.Message );
                }
            }
        }

        public float Radius
        {
            get
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Rotary_Config_type RotaryConfig = new Rotary_Config_type();

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    var rc = ScanPackLib.GetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                    // The value is returned as stored in the config, with no unit conversion or
                    // range check.
                    return RotaryConfig.Radius;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RotaryConfig Parameter error:\n" + e.Message );
                }
            }

            set
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Rotary_Config_type RotaryConfig = new Rotary_Config_type();

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    var rc = ScanPackLib.GetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                    // No range check is made here. A zero or negative radius is passed to
                    // SetRotaryConfig as given, and whether it is accepted depends only on that
                    // call's return code.
                    RotaryConfig.Radius = value;

                    rc = ScanPackLib.SetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RotaryConfig Parameter error:\n" + e.Message );
                }
            }
        }

        public float Width
        {
            get
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Rotary_Config_type RotaryConfig = new Rotary_Config_type();

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    var rc = ScanPackLib.GetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                    // Like Radius, Width comes from a fresh GetRotaryConfig on every read.
                    return RotaryConfig.Width;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RotaryConfig Parameter error:\n" + e.Message );
                }
            }

            set
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Rotary_Config_type RotaryConfig = new Rotary_Config_type();

                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    var rc = ScanPackLib.GetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                    // Same read-modify-write as Radius: Enable and Radius are sent back exactly as
                    // they were read.
                    RotaryConfig.Width = value;

                    rc = ScanPackLib.SetRotaryConfig( sdh, ref RotaryConfig );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.GetRotaryConfig: " + ret );

                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RotaryConfig Parameter error:\n" + e.Message );
                }
            }
        }
    }
}
