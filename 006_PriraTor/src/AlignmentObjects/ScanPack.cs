/*
 * Wraps static ScanPackLib calls behind one lazily created shared instance, and every call takes
 * the device handle Sdh from the caller. Most methods forward a single call, then either cast its
 * unsigned return code to SPK_RC or compare it with 0 to give a bool. Point arguments are copied
 * from Point3d into the library's Point_3d_type. ParkAt and WaitForFIFOToBeEmpty work as a pair:
 * parking queues a move, then the output FIFO is polled through GetSyncDomainStatus until its byte
 * count reaches zero. GetJacobianXform copies the library's 3x3 transform into a Transformation
 * matrix.
 */
using devDept.Geometry;
using PriraTor.AlignmentObjects.HelperClasses;
using ScanPackHelper;
using static ScanPackHelper.ScanPackLib;
using Point3d = PriraTor.AlignmentObjects.HelperClasses.Point.Point3d;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Singleton wrapper around ScanPack SDK calls for camera motion, strobe, and port control.
    /// </summary>
    internal class ScanPack
    {
        /// <summary>
        /// Created on the first read of Instance and never reset, so every caller shares the same
        /// object.
        /// </summary>
        private static ScanPack instance = null;
        private static readonly object scanPackLock = new object();

        public static ScanPack Instance
        {
            get
            {
                // The null check and the creation both run under the lock on every access, so two
                // threads reading Instance for the first time cannot create two objects.
                lock (scanPackLock)
                {
                    if (instance == null)
                    {
                        instance = new ScanPack();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Rate passed to spk_park on every ParkAt call; no code here changes it.
        /// </summary>
        private float parkRate = 0.5f;

        /// <summary>
        /// The exposure is converted from microseconds to seconds before the strobe, so 2000
        /// microseconds becomes 0.002. The calibration table is selected on every call.
        /// </summary>
        public void MoveAndStrobeCameraViaScanPack(uint Sdh, Point3d Pos, float exposureTimeUs, float minPeriod)
        {
            // Select a calibration table.  Only do this once after the application starts.
            SetCalibrationTable(Sdh, LASER_SELECT.NONE);
            // The library takes its own point struct, so the coordinates are copied field by
            // field.
            var pos = new Point_3d_type { x = Pos.X, y = Pos.Y, z = Pos.Z };
            // A strobe without a capture when the camera is stationary.  This may take minPeriod if longer than the exposure + overhead.
            spk_strobe_image(Sdh, 1f, ref pos, 6, exposureTimeUs / 1000000f, minPeriod);
        }

        /// <summary>
        /// Values are cast directly to uint for spk_set_trigger, so these numbers are what the
        /// library receives.
        /// </summary>
        public enum ProbeTriggerType
        {
            TriggerOnNextObject = 0,
            TriggerOnNextFrame = 1
        }

        /// <summary>
        /// Returns true only when the library reports return code 0.
        /// </summary>
        public bool SetProbeTrigger(uint Sdh, ProbeTriggerType triggerType)
        {
            return spk_set_trigger(Sdh, (uint)triggerType) == 0;
        }

        /// <summary>
        /// Queues a park move to parkAt at parkRate, and blocks until the output FIFO drains when
        /// waitForCompletion is true. The result reflects only the spk_park return code, not the
        /// wait.
        /// </summary>
        internal bool ParkAt(uint Sdh, Point3d parkAt, bool waitForCompletion = true)
        {
            var position = new Point_3d_type { x = parkAt.X, y = parkAt.Y, z = parkAt.Z };
            uint rc = spk_park(Sdh, parkRate, ref position);
            if (waitForCompletion)
            {
                // Polls with a 50 ms sleep between status reads.
                WaitForFIFOToBeEmpty(Sdh, true);
            }
            return rc == 0;
        }

        /// <summary>
        /// Polls the ScanPack output FIFO until it is drained. Uses spk_get_sync_domain_status
        /// to read the output byte count.
        /// </summary>
        internal void WaitForFIFOToBeEmpty(uint Sdh, bool sleep = true)
        {
            // There is no timeout. The loop ends only when a status read fails or the output byte
            // count is zero, so a FIFO that never drains keeps the caller here.
            while (true)
            {
                var status = new Bridge_status_t();
                // A failed status read also ends the wait, so returning does not prove the FIFO is
                // empty.
                if (GetSyncDomainStatus(Sdh, ref status) != SPK_RC.SPK_OPERATION_OK ||
                    status.OutByteCount == 0)
                {
                    break;
                }
                // With sleep set to false the loop polls without pausing.
                if (sleep)
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Returns WaitEventStatus from the bridge status, or 0 when the status read fails, so a 0
        /// result cannot tell a failure from a zero status.
        /// </summary>
        internal uint GetWaitStatus(uint Sdh)
        {
            var status = new Bridge_status_t();
            if (GetSyncDomainStatus(Sdh, ref status) == SPK_RC.SPK_OPERATION_OK)
            {
                return status.WaitEventStatus;
            }
            return 0;
        }

        public void Dryrun(uint Sdh, bool bEnable)
        {
            // The flag is inverted. Enabling dry run passes 0 to spk_stream_enable and disabling
            // it passes 1, so streaming is on only when dry run is off.
            spk_stream_enable(Sdh, (uint)(bEnable == false ? 1 : 0));
        }

        internal SPK_RC GetSyncDomainStatus(uint Sdh, ref Bridge_status_t bridgeStatus)
        {
            return (SPK_RC)spk_get_sync_domain_status(Sdh, ref bridgeStatus);
        }

        public SPK_RC SetPortC(uint Sdh, uint mask)
        {
            return (SPK_RC)spk_set_port_c(Sdh, mask);
        }

        internal SPK_RC SetPortCMessage(uint Sdh, uint mask)
        {
            return (SPK_RC)spk_set_port_c_msg(Sdh, mask);
        }

        internal SPK_RC ClearPortCMessage(uint Sdh, uint mask)
        {
            return (SPK_RC)spk_clear_port_c_msg(Sdh, mask);
        }

        /// <summary>
        /// The return code of spk_get_xy_3db_bandwidth is ignored, and 0.0 comes back if the call
        /// does not write the value.
        /// </summary>
        public float XY3dbBW(uint Sdh)
        {
            float bandWidth = 0.0f;

            // If you have c2c stream disabled and enabled, the scanner compensation bandwidth is reset
            // You can call this method to reset it after you reset your c2c flow.
            spk_get_xy_3db_bandwidth(Sdh, ref bandWidth);
            return bandWidth;
        }

        public SPK_RC Wait(uint Sdh, float wait_time)
        {
            return (SPK_RC)spk_wait(Sdh, wait_time);
        }

        public SPK_RC Delay(uint Sdh, float delay_time)
        {
            return (SPK_RC)spk_delay(Sdh, delay_time);
        }

        public SPK_RC ClearPortC(uint Sdh, uint mask)
        {
            return (SPK_RC)spk_clear_port_c(Sdh, mask);
        }

        /// <summary>
        /// The location is narrowed to float for the library call. On success, each column of the
        /// first three rows receives one library axis (X, Y, Z) and the fourth column is set to 0.
        /// The fourth row is not written here, and on failure jacobian is left unchanged.
        /// </summary>
        public SPK_RC GetJacobianXform(uint Sdh, ref Point3d location, ref Transformation jacobian)
        {
            var xform = new Xform_3d_type();
            var pos = new Point_3d_type { x = (float)location.X, y = (float)location.Y, z = (float)location.Z };
            uint rc = spk_get_jacobian_xform(Sdh, ref pos, ref xform);

            // Convert Xform_3d_type to Transformation format
            if (rc == 0)
            {
                jacobian.Matrix[0, 0] = xform.Xx; jacobian.Matrix[0, 1] = xform.Yx; jacobian.Matrix[0, 2] = xform.Zx; jacobian.Matrix[0, 3] = 0;
                jacobian.Matrix[1, 0] = xform.Xy; jacobian.Matrix[1, 1] = xform.Yy; jacobian.Matrix[1, 2] = xform.Zy; jacobian.Matrix[1, 3] = 0;
                jacobian.Matrix[2, 0] = xform.Xz; jacobian.Matrix[2, 1] = xform.Yz; jacobian.Matrix[2, 2] = xform.Zz; jacobian.Matrix[2, 3] = 0;
            }

            return (SPK_RC)rc;
        }

        internal uint GetFrameNumber(uint Sdh)
        {
            // Starts at uint.MaxValue and the return code is ignored, so MaxValue is returned when
            // the call does not write a frame number.
            uint frame = uint.MaxValue;
            spk_get_frame_number(Sdh, ref frame);
            return frame;
        }
    }
}
