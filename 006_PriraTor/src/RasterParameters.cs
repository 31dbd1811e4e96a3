using System;

using ScanPackHelper;

namespace PriraTor
{
    /// <summary>Parameter group for defining raster scan on one scanner handle.</summary>
    public class RasterParameters
    {
        private uint sdh;

        public RasterParameters( uint sdh )
        {
            this.sdh = sdh;
        }

        ScanPackLib.Raster_params_type Read()
        {
            var p = new ScanPackLib.Raster_params_type();
            var rc = ScanPackLib.spk_get_raster_parameters( sdh, ref p );
            if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                throw new LibraryException( "Error calling ScanPackLib.spk_get_raster_parameters: " + (SPK_RC)rc );
            return p;
        }

        /// <summary>Number of pixels per scan line.</summary>
        public int PixelCount
        {
            get
            {
                try
                {
                    return Read().PixelCount;
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RasterParameters PixelCount error:\n" + e.Message );
                }
            }
            set
            {
                try
                {
                    var p = Read();
                    p.PixelCount = value;
                    var rc = ScanPackLib.spk_set_raster_parameters( sdh, ref p );
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.spk_set_raster_parameters: " + (SPK_RC)rc );
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "RasterParameters PixelCount error:\n" + e.Message );
                }
            }
        }
    }
}
