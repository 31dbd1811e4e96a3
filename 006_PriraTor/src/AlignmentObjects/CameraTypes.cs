using System.Collections.Generic;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// List of Camera types used for the Sensor.
    /// </summary>
    public enum CameraTypes
    {
        /// <summary>
        /// Belrirel Vision device dependency will be used for this sensor.
        /// </summary>
        BelrirelVision
    }
}
