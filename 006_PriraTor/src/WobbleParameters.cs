namespace PriraTor
{
    /// <summary>Parameter group for defining wobble on one scanner handle.</summary>
    public class WobbleParameters
    {
        private uint sdh;

        public WobbleParameters( uint sdh )
        {
            this.sdh = sdh;
        }
    }
}
