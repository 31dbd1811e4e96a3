/*
 * Point contract with change notification and equality, conversion to and combination with
 * Xform_3d_type transforms, and deep copying.
 */
using PriraTor.EVRARIACommon.Events;
using ScanPackHelper;
using System;
using System.ComponentModel;

namespace PriraTor.AlignmentObjects.HelperClasses.Point
{
    public interface IPoint : INotifyPropertyChanged, IEquatable<IPoint>
    {
        Xform_3d_type ConvertToXform3dType();
        IPoint GetTransformedPoint(Xform_3d_type transformation);
        Xform_3d_type GetCombinedTransformation(Xform_3d_type transformation);
        IPoint DeepCopy();
    }
}
