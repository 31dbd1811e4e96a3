/*
 * Declares what a detector driver exposes over a VisionPro result type. It returns the best result
 * with its score and location, and the input image. It also turns Xform_3d_type or Point3d inputs
 * into the 2D linear transforms and unit vector used for the expected location and the search
 * region.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.Implementation;
using ScanPackHelper;
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.AlignmentObjects.CognexDrivers.Interfaces
{
    public interface ICognexDetectorDriver<TResult> where TResult : CogObjectBase
    {
        TResult GetBestResult();
        ICogImage GetInputImage();
        CogTransform2DLinear GetExpectedLocation(Xform_3d_type inputLocation);
        void SetExpectedLocation(CogTransform2DLinear expectedLocation, bool showPopupWarning);
        CogTransform2DLinear GetResultLocation(TResult bestResult);
        CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation);
        double GetScore(TResult result);
        Point2d GetUnitVector(Xform_3d_type inputLocation);
    }
}
