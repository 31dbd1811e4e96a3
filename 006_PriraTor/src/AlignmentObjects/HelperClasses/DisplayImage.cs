/*
 * Pairs a bitmap with the Xform_3d_type transform that goes with it; both are fixed at
 * construction, and only this assembly can create one.
 */
using Bitmap = System.Drawing.Bitmap;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    public class DisplayImage
    {
        public Bitmap Bitmap { get; }
        public ScanPackHelper.Xform_3d_type Transform { get; }

        internal DisplayImage(Bitmap bitmap, ScanPackHelper.Xform_3d_type transform)
        {
            Bitmap = bitmap;
            Transform = transform;
        }
    }
}
