namespace PriraTor
{
    /// <summary>Parameter group for defining vectors on one scanner handle.</summary>
    public class VectorParameters
    {
        private uint sdh;

        public VectorParameters( uint sdh )
        {
            this.sdh = sdh;
        }
    }
}
