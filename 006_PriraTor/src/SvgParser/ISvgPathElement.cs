/*
 * Declares the callback an element receives when its path has been updated.
 */
namespace PriraTor.SvgParser
{
    internal interface ISvgPathElement
    {
        void OnPathUpdated();
    }
}
