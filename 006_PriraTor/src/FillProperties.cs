using System;

namespace PriraTor
{
    /// <summary>How a closed shape is filled (RasterList).</summary>
    public class FillProperties
    {
        public FillType Type { get; set; }
        public FillDirection Direction { get; set; }
        public VectorList OriginalVectorList { get; set; } = new VectorList();
    }
}
