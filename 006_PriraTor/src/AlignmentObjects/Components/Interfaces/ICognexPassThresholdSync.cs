/*
 * Declares one call that pushes a pass threshold into the Cognex tool.
 */
namespace PriraTor.AlignmentObjects.Components.Interfaces
{
    interface ICognexPassThresholdSync
    {
        void SyncPassThresholdToCognex();
    }
}
