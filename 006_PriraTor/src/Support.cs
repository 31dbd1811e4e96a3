using System;
using System.IO;

namespace PriraTor
{
    /// <summary>Helpers shared by the scanner and the raster builders.</summary>
    public class Support
    {
        /// <summary>Relative marking speed in percent for an optimization choice.</summary>
        protected float RelativeSpeed(Optimization opt)
        {
            switch (opt)
            {
                case Optimization.Speed: return 100f;
                case Optimization.Quality: return 50f;
                default: return 75f;
            }
        }

        /// <summary>The fill kind of a fill: vectors or points, its grid and its direction.</summary>
        internal eFillType GetFillType(bool vectors, FillProperties fill)
        {
            int t = (vectors ? 0 : 6) + 2 * (int)fill.Type;
            if (fill.Direction == FillDirection.BiDirection)
                t++;
            return (eFillType)t;
        }

        /// <summary>Folder of the files shipped with the library (the dither tile).</summary>
        protected string SupportFilesPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportFiles");
        }
    }
}
