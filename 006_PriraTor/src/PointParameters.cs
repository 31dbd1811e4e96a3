namespace PriraTor
{
    /// <summary>Parameter group for defining points on one scanner handle.</summary>
    public class PointParameters
    {
        private uint sdh;

        public PointParameters( uint sdh )
        {
            this.sdh = sdh;
        }
    }
}
