/*
 * Provides a pattern matcher's training image, plus an event raised whenever that image is
 * updated.
 */
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.EVRARIACommon.Events;

namespace PriraTor.AlignmentObjects.Components.Interfaces
{
    interface IPatternMatcher
    {
        event GenericDelegate TrainingImageUpdated;
        DisplayImage GetTrainingImage();
    }
}
