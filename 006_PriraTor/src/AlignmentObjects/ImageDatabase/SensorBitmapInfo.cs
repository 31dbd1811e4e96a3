/*
 * Pairs a bitmap with the GUID of the sensor it belongs to; both values can still be set after
 * construction.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using System;

namespace PriraTor.AlignmentObjects.ImageDatabase
{
    public class SensorBitmapInfo
    {
        public SensorBitmapInfo(BitmapInfo bitmapInfo, Guid sensorGUID)
        {
            BitmapInfo = bitmapInfo;
            SensorGUID = sensorGUID;
        }

        public BitmapInfo BitmapInfo { get; set; }
        public Guid SensorGUID { get; set; }
    }
}
