/*
 * Runs one throwaway pass of a minimal pipeline: a file sensor feeding an edge detector, plus a
 * further detector on the same sensor when the licence check passes. Sensors are prepared and
 * executed first, detectors are prepared next, and the whole temporary object then executes. The
 * object is disposed when the method returns.
 */
using System;
using System.Threading.Tasks;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    public static class ColdStartHelper
    {
        public static void ColdStart()
        {
            using var tempAlignmentObject = new AlignmentObject();

            SensorFile sensorFile = new SensorFile("sensorFile", Guid.NewGuid());
            DetectorEdge detectorEdge = new DetectorEdge("detectorEdge", Guid.NewGuid());
            detectorEdge.RegisterInputComponent(sensorFile);

            tempAlignmentObject.AddComponent(sensorFile);
            tempAlignmentObject.AddComponent(detectorEdge);

            if (CognexLicenseHelper.FullyLicensed())
            {
                DetectorCognexPatMax detectorPatMax = new DetectorCognexPatMax("detectorPatMax", Guid.NewGuid());
                detectorPatMax.RegisterInputComponent(sensorFile);
                tempAlignmentObject.AddComponent(detectorPatMax);
            }

            foreach (SensorComponent sensorComponent in tempAlignmentObject.Sensors)
            {
                sensorComponent.PrepareColdStart();
                // Task.Run starts the work off the caller's synchronization context, and
                // GetAwaiter().GetResult() blocks until it ends, rethrowing a failure unwrapped
                // rather than inside an AggregateException.
                Task.Run(() => sensorComponent.ComponentExecutePrimary()).GetAwaiter().GetResult();
            }
            foreach (DetectorComponent detector in tempAlignmentObject.Detectors)
            {
                detector.PrepareColdStart();
            }

            Task.Run(() => tempAlignmentObject.ExecutePrimaryAsync(true)).GetAwaiter().GetResult();
        }
    }

}
