/*
 * Wraps the polygon parameters of one scanner handle as properties. Each getter fetches a fresh
 * parameter block through GetPolygonParameters and returns one field, so nothing is cached and
 * every read is a native call. The RPM setter reads the whole block, changes only DefaultRPM and
 * writes the block back. Every failure is rethrown as a LibraryException whose message adds the
 * caller's context, so nested failures stack messages such as "get RPM
 * error:\nGetPolygonParameters error:\nno scanner connected".
 */
using System;
using ScanPackHelper;

namespace PriraTor
{
    public class Polygon
    {
        /// <summary>
        /// Handle passed to every native call. It is set once in the constructor, and the value 0
        /// is treated as "no scanner connected".
        /// </summary>
        private uint sdh;
        public Polygon( uint sdh )
        {
            this.sdh = sdh;
        }

        public int FacetCount
        {
            get
            {
                try
                {
                    var Params = GetPolygonParameters( this.sdh );
                    return Params.FacetCount;

                }
                catch ( Exception e )
                {
                    // This wrapping adds a second prefix on top of the one GetPolygonParameters
                    // already adds.
                    throw new LibraryException( "get FacetCount error:\n" + e.Message );
                }
            }
        }

        public float RPM
        {
            get
            {
                try
                {
                    var Params = GetPolygonParameters( this.sdh );
                    return Params.DefaultRPM;

                }
                catch ( Exception e )
                {
                    throw new LibraryException( "get RPM error:\n" + e.Message );
                }
            }
            set
            {
                try
                {
                    if ( sdh == 0 )
                        throw new LibraryException( "no scanner connected" );

                    SPK_RC ret = (SPK_RC)0;


                    // This is a read-modify-write. Because the current block is fetched first,
                    // spk_set_polygon_parameters gets the device's existing FacetCount, velocity
                    // limits and EncoderCount instead of the defaults of a freshly built struct.
                    var Params = GetPolygonParameters( this.sdh );
                    Params.DefaultRPM = value;

                    // Params is passed by ref. Any return code other than SPK_OPERATION_OK becomes
                    // an exception that names the SPK_RC value.
                    var rc = ScanPackLib.spk_set_polygon_parameters( this.sdh, ref Params );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.spk_set_polygon_parameters: " + ret );


                }
                catch ( Exception e )
                {
                    throw new LibraryException( "set RPM error:\n" + e.Message );
                }
            }
        }

        public float MaxRPM
        {
            get
            {
                try
                {
                    var Params = GetPolygonParameters( this.sdh );
                    return Params.VelocityMaxRPM;

                }
                catch ( Exception e )
                {
                    throw new LibraryException( "get MaxVelocity error:\n" + e.Message );
                }
            }
        }
        public float MinRPM
        {
            get
            {
                try
                {
                    var Params = GetPolygonParameters( this.sdh );
                    return Params.VelocityMinRPM;

                }
                catch ( Exception e )
                {
                    throw new LibraryException( "get MinVelocity error:\n" + e.Message );
                }
            }

        }

        public int EncoderCount
        {
            get
            {
                try
                {
                    var Params = GetPolygonParameters( this.sdh );
                    return Params.EncoderCount;

                }
                catch ( Exception e )
                {
                    throw new LibraryException( "get EncoderCount error:\n" + e.Message );
                }
            }
        }


        /// <summary>
        /// Shared by all the getters and the RPM setter. It rejects a zero handle, fills a new
        /// Polygon_params_type through spk_get_polygon_parameters and returns it by value. Any
        /// non-OK code is thrown with its SPK_RC name.
        /// </summary>
        ScanPackLib.Polygon_params_type GetPolygonParameters(uint sdh)
        {
            try
            {
                if ( sdh == 0 )
                    throw new LibraryException( "no scanner connected" );

                var ret = (SPK_RC)0;
                ScanPackLib.Polygon_params_type params_type = new ScanPackLib.Polygon_params_type();
                var rc = ScanPackLib.spk_get_polygon_parameters( sdh, ref params_type );
                ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                {
                    throw new LibraryException( "spk_get_polygon_parameters error: " + ret );
                }

                return params_type;
            }
            catch ( Exception e )
            {
                throw new LibraryException( "GetPolygonParameters error:\n" + e.Message );
            }
        }


        /// <summary>
        /// Converts the current velocity into revolutions per minute using the Xx term of the
        /// work-to-actuator transform: rpm = 60 * velocity * Xx / (2π). For example, a velocity of
        /// 10 with Xx = 2 gives 60*10*2/6.283 ≈ 191. GetCurrentVelocity reads the transform again,
        /// so one call here reads it twice.
        /// </summary>
        float GetCurrentRpm()
        {
            SPK_RC ret;
            Xform_3d_type work2ActuactorXform = new Xform_3d_type();

            if ( sdh == 0 )
                throw new LibraryException( "no scanner connected" );

            var rc = ScanPackLib.spk_get_work_2_actuator_xform( this.sdh, ref work2ActuactorXform );
            ret = (SPK_RC)rc;
            if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
            {
                throw new LibraryException( "spk_get_work_2_actuator_xform error: " + ret );
            }

            // When Xx is zero the method returns 0 and never reaches the velocity formula.
            if ( work2ActuactorXform.Xx == 0 )
                return 0;

            return (float)( 60.0 * GetCurrentVelocity() * work2ActuactorXform.Xx / ( 2 * Math.PI ) );

        }


        /// <summary>
        /// Velocity is the raster pixel pitch times the pixel frequency; for example, a pitch of
        /// 0.01 at a frequency of 1000 gives 10. The transform is read only for its Xx check, and a
        /// zero Xx returns 0 the same way GetCurrentRpm does.
        /// </summary>
        float GetCurrentVelocity()
        {
            SPK_RC ret;
            Xform_3d_type work2ActuactorXform = new Xform_3d_type();
            ScanPackLib.Raster_params_type rasterParams = new ScanPackLib.Raster_params_type();

            if ( sdh == 0 )
                throw new LibraryException( "no scanner connected" );

            var rc = ScanPackLib.spk_get_work_2_actuator_xform( this.sdh, ref work2ActuactorXform );
            ret = (SPK_RC)rc;
            if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
            {
                throw new LibraryException( "spk_get_work_2_actuator_xform error: " + ret );
            }

            rc = ScanPackLib.spk_get_raster_parameters( this.sdh, ref rasterParams );
            ret = (SPK_RC)rc;
            if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
            {
                throw new LibraryException( "spk_get_raster_parameters error: " + ret );
            }

            if ( work2ActuactorXform.Xx == 0 )
                return 0;

            return (float)( rasterParams.PixelPitch * rasterParams.PixelFreq );
        }

    }
}
