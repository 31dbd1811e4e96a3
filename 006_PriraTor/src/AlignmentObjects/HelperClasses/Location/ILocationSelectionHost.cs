/*
 * Runs an interactive location pick: begin with a callback that takes two doubles, optionally with
 * a preview size, resize the preview, then end.
 */
using System;

namespace PriraTor.AlignmentObjects.HelperClasses.Location
{
    public interface ILocationSelectionHost
    {
        void BeginLocationSelection(Action<double, double> onLocationSelected);
        void BeginLocationSelection(Action<double, double> onLocationSelected, float previewWidth, float previewHeight);
        void UpdateLocationSelectionDimensions(float previewWidth, float previewHeight);
        void EndLocationSelection();
    }
}
