/*
 * Prepares a detector for editing from a bitmap, or returns an error message, then takes
 * AfterUiEdit once editing ends.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;

namespace PriraTor.AlignmentObjects.Components.Interfaces
{
    public interface ICognexDetector
    {
        string DeserializationError { get; }
        bool TryPrepareForEditing(BitmapInfo inputBitmapInfo, out string errorMessage);
        void AfterUiEdit();
    }
}
