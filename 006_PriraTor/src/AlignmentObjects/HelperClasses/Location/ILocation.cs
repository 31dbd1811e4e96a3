/*
 * Describes a location as a point and an effective point, a dimension count, an optional reference
 * offset and a 3D transformation matrix. Browsable(false) hides the marked properties from
 * property-grid editors.
 */
using System.ComponentModel;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.Location
{
    public interface ILocation
    {
        IPoint Point { get; }
        [Browsable(false)]
        IPoint EffectivePoint { get; }
        [Browsable(false)]
        int Dimensions { get; }
        bool UseReferenceOffset { get; }
        int ReferenceOffset { get; }
        [Browsable(false)]
        Xform_3d_type TransformationMatrix { get; }
    }
}
