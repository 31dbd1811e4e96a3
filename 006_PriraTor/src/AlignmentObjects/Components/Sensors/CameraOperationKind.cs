/*
 * Lists the operations a camera can be busy with; None (0) is the enum's default value.
 */
namespace PriraTor.AlignmentObjects.Components.Sensors
{
    public enum CameraOperationKind
    {
        None = 0,
        Connecting = 1,
        Reconfiguring = 2,
        AlignmentObject = 3,
        CanvasScan = 4,
        LiveView = 5,
        CameraFovCalibration = 6,
        SetCameraFov = 7,
        RotationAssist = 8,
    }
}
