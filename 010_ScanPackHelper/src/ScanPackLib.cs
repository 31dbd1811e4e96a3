/*
 * Declares managed bindings for two native libraries, LaserLIB.dll and ScanPack.dll, plus a few
 * Kernel32 and version.dll calls, together with the structs and flag enums those calls exchange.
 * The static constructor points the DLL search path at a bin folder named by an environment
 * variable, and it completes before the first native call loads either library. Structs marshal
 * their fields in declaration order, with fixed-size inline strings and arrays; the Bag structs
 * are fixed-capacity buffers whose Size is passed beside them. A few managed helpers convert flat
 * float arrays, repackage the laser specification and report which ScanPack.dll file was loaded.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ScanPackHelper
{
    public static class ScanPackLib
    {
        /// <summary>
        /// Floats per segment in the flat vector layout: LineSegment.NumPoints points times
        /// Point_3D.Dimension coordinates each. It is computed once when the type initializes,
        /// before the static constructor body runs. MakeFloatArray strides by this field but sizes
        /// its buffer from the same two constants directly. The field is public and writable, so
        /// the stride and the buffer size agree only while it keeps this value.
        /// </summary>
        public static int VALUES_PER_VECTOR = LineSegment.NumPoints * Point_3D.Dimension;

        /// <summary>
        /// Runs once, immediately before the first use of any static member of this class, and that
        /// includes the first call to any extern below. Libraries bound by name load on that first
        /// call, so the search directory set here is already in effect for LaserLIB.dll and
        /// ScanPack.dll.
        /// </summary>
        static ScanPackLib()
        {
            // 64-bit processes read SPK_X64_DIR and 32-bit processes read SPK_ROOT_DIR, so each
            // bitness can point at its own set of native libraries. An unset or empty variable
            // skips the whole setup and leaves the default Windows DLL search order.
            string root = Environment.GetEnvironmentVariable(Environment.Is64BitProcess ? "SPK_X64_DIR" : "SPK_ROOT_DIR");
            if (!string.IsNullOrEmpty(root))
            {
                // The libraries are looked for in a bin subfolder of that root; for a root of spk
                // the folder becomes spk\bin.
                string binDir = Path.Combine(root, "bin");
                // A missing folder is skipped rather than registered, so the process keeps the
                // default search order and any load problem only shows up later, at the first
                // native call.
                if (Directory.Exists(binDir))
                {
                    // SetDllDirectory holds a single directory for the whole process and replaces
                    // any directory set before. It therefore also affects other native libraries
                    // loaded later by name from anywhere in the process.
                    SetDllDirectory(binDir);
                }
            }
        }

        #region Dll Imports

        /// <summary>
        /// SetLastError is on, so after a false return Marshal.GetLastWin32Error holds the Windows
        /// error code. CharSet.Unicode sends the path as a UTF-16 string.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetDllDirectory([MarshalAs(UnmanagedType.LPWStr)] string lpPathName);

        #region Functions LaserLib.dll

        /// <summary>
        /// Each LaserLIB.dll import is bound by name and resolved on its first call, by which time
        /// the static constructor has set the search directory. The uint results are handed back to
        /// callers unchanged. CharSet.Ansi only changes how string parameters and ByValTStr fields
        /// are marshalled, as single-byte characters.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint InitLaserLIB();
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetUnits(ref uint u);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetUnits(uint u);

        //Endurance Functions
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetFifoSizeProportional(uint sdh, uint fifoSizeDivisor);

        //Laser Functions
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint EnableLaser(uint sdh, LASER_SELECT Laser);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint DisableLaser(uint sdh);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint TurnOnLaser(uint sdh, LASER_SELECT Laser);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetCalibrationTable(uint sdh, LASER_SELECT Laser);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint TurnOffLaser(uint sdh);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint InitScanner(uint sdh);
        /// <summary>
        /// Kept private because Laser_specification_type is private. Callers reach it through
        /// GetLaserDescription and GetLaserType(uint) below, which copy fields out of the struct.
        /// The struct holds inline strings, so it is copied to native memory and back rather than
        /// pinned.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        private static extern uint GetLaserType(uint sdh, ref Laser_specification_type laserSpec);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetFocusOffset(uint sdh, float offset);
        /// <summary>
        /// Laser_Status_Record carries an inline 80-byte message, so the record is copied out and
        /// back on each call; Message reads up to the first null and holds at most 79 characters.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetLaserStatus(uint sdh, ref Laser_Status_Record status);
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SoftwareReset();

        //Configuration functions

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigVectors(uint sdh, Marker_Config MConfig, ref Config_Data Data, ref Config_Status Report);

        /// <summary>
        /// Same entry point as the overload above, but Report is a raw pointer. A caller can pass
        /// IntPtr.Zero or its own unmanaged buffer instead of having a Config_Status marshalled.
        /// The typed overload copies that struct's whole 1024-byte message block in both
        /// directions.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigVectors(uint sdh, Marker_Config MConfig, ref Config_Data Data, IntPtr Report);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetVectorConfig(uint sdh, ref Config_Data Data, ref Config_Status Report);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigRaster(uint sdh, ref Raster_Config RasterConfig);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigPoints(uint sdh, Marker_Config MConfig, ref Config_Data Data, ref Config_Status Report);

        /// <summary>
        /// As with ConfigVectors, this overload takes Report as a raw pointer such as IntPtr.Zero,
        /// while the typed overload above copies a Config_Status in and out.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigPoints(uint sdh, Marker_Config MConfig, ref Config_Data Data, IntPtr Report);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetPointConfig(uint sdh, ref Config_Data Data, ref Config_Status Report);

        //Focus check position
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetFocusCheckPosition(uint sdh, ref Point_3d_type p);

        // Create sync domain event interest
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetJobEventHandle(uint syncDomain, ref uint h);

        #region 910530 welding functions

        /// <summary>
        /// Weld_Config_Data holds only 4-byte floats and one uint, so it is blittable and the
        /// native code works on the managed struct in place. Its declaration order has to match the
        /// native layout field for field, and the slot-range comments inside the struct help check
        /// that.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigVectWeld(uint syncdomain, ref Weld_Config_Data data);

        /// <summary>
        /// ConfigPointWeld and ConfigPointMeasurement take the same Weld_Point_Config_Data, so a
        /// layout change to that struct affects both calls.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigPointWeld(uint syncdomain, ref Weld_Point_Config_Data data);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigPointMeasurement(uint syncdomain, ref Weld_Point_Config_Data data);

        /// <summary>
        /// ConfigVectorsMark and ConfigPointsMark take Marker_Config by reference, while
        /// ConfigVectors and ConfigPoints take it by value. A struct passed by value and a pointer
        /// to it are different native argument forms, so each declaration has to match its own
        /// native signature.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigVectorsMark(uint sdh, ref Marker_Config MConfig);

        #endregion

        #region 910531 Scanning functions

        //Wobble waveform and scanning functions
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigVectorsScan(uint syncdomain, ref Scan_Vectors_Config_Data data,
                                                            Laser_Table_Entry[] laser_table_in, int laser_table_in_count,
                                                            ref Laser_Table_Entry_Bag laser_table_out, uint laser_table_out_size, ref uint laser_table_out_count);

        /// <summary>
        /// Scan_Points_Config_Data is twelve 4-byte fields, with PulseCount the only int, so it is
        /// passed as a pointer to the managed struct itself.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigPointsScan(uint syncdomain, ref Scan_Points_Config_Data data);

        #endregion

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint ConfigPointsMark(uint sdh, ref Marker_Config MConfig);

        /// <summary>
        /// Get, Set and Save all exchange the same Rotary_Config_type by reference.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetRotaryConfig(uint syncdomain, ref Rotary_Config_type data);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetRotaryConfig(uint syncdomain, ref Rotary_Config_type data);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SaveRotaryConfig(uint syncdomain, ref Rotary_Config_type data);

        /// <summary>
        /// Three overloads bind one entry point. The two below swap either the transform or the
        /// rotary config for an IntPtr, so a caller can pass IntPtr.Zero or its own buffer for one
        /// argument while the other is marshalled from a struct. None of the overloads takes raw
        /// pointers for both.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SaveStageTransform(uint syncdomain, ref Xform_3d_type T, ref Rotary_Config_type R);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SaveStageTransform(uint syncdomain, IntPtr T, ref Rotary_Config_type R);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SaveStageTransform(uint syncdomain, ref Xform_3d_type T, IntPtr R);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SaveCoordination(uint syncdomain, ref Coordination_params_type Coord);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint HomeOrclearStages(uint syncdomain, uint stages);

        /// <summary>
        /// LaserLIB.dll's stage-to-world pair. ScanPack.dll exports spk_get_stage_2_world_xform and
        /// spk_set_stage_2_world_xform with the same parameter shape, and each binding loads from
        /// its own DLL.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetStage2WorldXform(uint syncDomain, ref Xform_3d_type xForm);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetStage2WorldXform(uint syncDomain, ref Xform_3d_type xForm);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetStageOffset(uint syncDomain, ref Point_3d_type offset);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetStageOffset(uint syncDomain, ref Point_3d_type offset);


        //Align 2d adapter
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetAdapter2D(uint sdh, ref float xoff, ref float yoff, ref float xscale, ref float yscale, ref float angle);

        /// <summary>
        /// Five floats by reference in the same order as SetAdapter2D: x offset, y offset, x scale,
        /// y scale, angle.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetAdapter2D(uint sdh, ref float xoff, ref float yoff, ref float xscale, ref float yscale, ref float angle);

        /// <summary>
        /// Matrix form of the adapter setting, passed as one Xform_3d_type rather than five
        /// scalars.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetAdapterMatrix(uint sdh, ref Xform_3d_type xform);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetAdapterMatrix(uint sdh, ref Xform_3d_type xform);

        #endregion

        #region Functions ScanPack.dll

        // Scanner control functions

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_pulse(uint syncDomain, int select, float frequency, float pulseWidth, uint pulseCount);

        /// <summary>
        /// ScanPack.dll imports are resolved on their first call, independently of LaserLIB.dll.
        /// ScanPackDllFilePath reports which ScanPack.dll file the process actually loaded.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_workspace_position(uint syncDomain, ref Point_3d_type workspace_pos);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_encoder_count(uint syncDomain, ref Point_3d_type pEncoderPosition);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_stage_position(uint syncDomain, ref Point_3d_type stage_pt);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_stage_position(uint syncDomain, ref Point_3d_type stage_pt);


        //Common Stage functions
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_stage_parameters(uint syncDomain, uint stageId, ref Stage_params_type pValue);

        /// <summary>
        /// Takes a single stageId, while spk_init_stage and spk_turn_off_stage take a uint mask.
        /// Stage_params_type is sixteen 4-byte fields passed by pointer.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_stage_parameters(uint syncDomain, uint stageId, ref Stage_params_type pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_track_stage(uint syncDomain, ref Point_3d_type stage_pt);

        /// <summary>
        /// In the STAGES enum, STAGE_A to STAGE_D are single bits that combine into one mask value
        /// with |; STAGE_A | STAGE_C gives 5.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_init_stage(uint syncDomain, uint stageSelectMask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_turn_off_stage(uint syncDomain, uint stageSelectMask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_wait_stage_done(uint syncDomain);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_stage_2_world_xform(uint syncDomain, ref Xform_3d_type pXform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_stage_2_world_xform(uint syncDomain, ref Xform_3d_type pXform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_stage_status(uint syncDomain, uint stageId, ref Stage_status_type status);


        //Coordination functions
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_coordination_parameters(uint syncDomain, ref Coordination_params_type pCoordination);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_coordination_parameters(uint syncDomain, ref Coordination_params_type pCoordination);



        //Stage view
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_in_view(uint syncDomain, ref Linesegment_type pView);

        /// <summary>
        /// The in-view window, its hysteresis and the field size are each a get/set pair that
        /// exchanges one Linesegment_type by reference.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_in_view(uint syncDomain, ref Linesegment_type pView);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_in_view_hysteresis(uint syncDomain, ref Linesegment_type pView);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_in_view_hysteresis(uint syncDomain, ref Linesegment_type pView);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_field_size(uint syncDomain, ref Linesegment_type pView);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_field_size(uint syncDomain, ref Linesegment_type pView);



        //Stage action commands
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_stage_count(uint syncDomain, uint stageSelectMask);

        /// <summary>
        /// Unlike spk_clear_stage_count, this takes the count as a signed int, so negative counts
        /// can be passed.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_stage_count(uint syncDomain, uint stageSelectMask, int count);

        /// <summary>
        /// Jog takes a velocity vector in world coordinates plus one acceleration. spk_move_stage
        /// below takes scalar acceleration and velocity and a target point.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_jog_stage(uint syncDomain, float accel, ref Point_3d_type pVelocity_in_world_coord);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_move_stage(uint syncDomain, float accel, float velocity, ref Point_3d_type stage_pt);

        /// <summary>
        /// Sits among the ScanPack functions but binds to LaserLIB.dll, so it loads from that
        /// library. It takes only a target point, without the accel and velocity that
        /// spk_move_stage passes.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint MoveStage(uint sdh, ref Point_3d_type stage_pt);

        /// <summary>
        /// Position is a signed int for a single stageId here, while spk_move_stage takes a
        /// Point_3d_type target.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_move_axis(uint syncDomain, uint stageId, float accel, float velocity, int Position);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_jog_axis(uint syncDomain, uint stageId, float accel, float velocity);


        //Polygon parameters
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_polygon_parameters(uint syncDomain, ref Polygon_params_type polygon_params);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_polygon_parameters(uint syncDomain, ref Polygon_params_type polygon_params);

        //Raster method
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_raster_parameters(uint syncDomain, ref Raster_params_type raster_params);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_raster_parameters(uint syncDomain, ref Raster_params_type raster_params);

        //Interprocessor communications
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_job_id(uint syncDomain, uint id);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_sequence_id(uint syncDomain, uint id);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_auto_id(uint syncDomain, uint value);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_end_of_job(uint syncDomain);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_object_id(uint syncDomain, uint id);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_object_id(uint syncDomain, ref uint id);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_ldd_object_id(uint syncDomain, uint id);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_ldd_object_id(uint syncDomain, ref uint id);

        //Laser power control
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_focus_power(uint syncDomain, uint power);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_guide_power(uint syncDomain, uint power);

        //Transform path
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_work_2_world_xform_trajectory(uint syncDomain);

        /// <summary>
        /// Trajectory times are doubles here, while spk_wait, spk_delay and spk_strobe_image take
        /// their times as floats. flags goes in by value when adding and comes back by reference
        /// from the get call below.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_add_work_2_world_xform_trajectory_point(uint syncDomain, ref Xform_3d_type xform, double time, uint flags);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_work_2_world_xform_trajectory_xform(uint syncDomain, ref Xform_3d_type xform, double time, ref uint flags);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_work_2_world_xform(uint syncDomain, ref Xform_3d_type xform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_work_2_world_xform(uint syncDomain, ref Xform_3d_type xform);

        //Special commands
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetSpecialMode(ref uint u);

        /// <summary>
        /// Special mode is a LaserLIB.dll setting; GetSpecialMode reads it back into a uint by
        /// reference.
        /// </summary>
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint SetSpecialMode(uint u);

        /// <summary>
        /// v_info is an inline array of VersionInfoBag.Size entries of 320 bytes each.
        /// vi_array_length tells the native side the capacity, and p_num_items comes back with a
        /// count, so callers read the first p_num_items entries.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_version_information(uint syncDomain, ref VersionInfoBag v_info, uint vi_array_length, ref uint p_num_items);

        //Velocity Loop PID settings
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_servo_parameters(uint syncDomain, uint ServoID, IntPtr pServoParams);

        /// <summary>
        /// Get takes a typed ref, but spk_set_servo_parameters takes an IntPtr. To set values a
        /// caller has to put a Servo_params_type into unmanaged memory itself, for example with
        /// Marshal.AllocHGlobal and Marshal.StructureToPtr, and free it after the call.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_servo_parameters(uint syncDomain, uint ServoID, ref Servo_params_type pServoParams);

        //System initialize/close
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_open();

        /// <summary>
        /// Strings go out as null-terminated ANSI copies, so characters outside the system ANSI
        /// code page are replaced during marshalling.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_copy_file(uint syncDomain, string filename, string local_path, string remote_path, CopyDirection direction);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_outgoing_interface_address(uint syncDomain, ref uint ipAddress);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_copy_file_signature_update(uint syncDomain, string filename, string local_path, string remote_path, CopyDirection direction, uint signature_update);

        /// <summary>
        /// SyncDomainInformation holds seven inline 40-byte strings, each read back up to its first
        /// null and capped at 39 characters.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_sync_domain_info(uint syncDomain, ref SyncDomainInformation info);

        // Check for scanner communication status
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_scanner_info(string name, ref SyncDomainInformation info);

        /// <summary>
        /// Checks status by handle. spk_check_scanner takes a scanner name instead, and
        /// LaserLIB.dll's CheckScanner has the same name-and-status shape as spk_check_scanner.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_check_sync_domain(uint syncDomain, ref uint status);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_check_scanner(string name, ref uint status);

        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint CheckScanner(string name, ref uint status);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_close();

        /// <summary>
        /// Looks up a sync domain by name, sent as an ANSI string, and writes the handle into
        /// pSyncDomain.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_sync_domain(string pName, ref uint pSyncDomain);

        /// <summary>
        /// The two declarations of spk_get_sync_domain_descriptor bind the same export name with
        /// different argument lists: one takes a name and a uint by reference, the next takes a
        /// SyncDomainDescriptor.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_sync_domain_descriptor(uint syncDomain, string pName, ref uint pSyncDomain);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_sync_domain_descriptor(uint syncDomain, ref SyncDomainDescriptor xxx);

        /// <summary>
        /// sdds is an inline array of SyncDomainDescriptorBag.Size descriptors. sdds_length gives
        /// the capacity, and p_num_sdds comes back with a count.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_sync_domains(ref SyncDomainDescriptorBag sdds, uint sdds_length, ref uint p_num_sdds);

        //Vector method functions
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_finish_vectors(uint syncDomain);

        /// <summary>
        /// vectors goes as a pointer to its first float and vectorCount is sent separately, so the
        /// marshaller does not check one against the other. MakeFloatArray returns a float array in
        /// start-then-end order per segment.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_output_vectors(uint syncDomain, float[] vectors, int vectorCount);

        /// <summary>
        /// raster_data is a uint array passed as a pointer to its first element, with
        /// rasterWordCount sent separately; the marshaller does not compare the two.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_output_raster(uint syncDomain, ref Point_3d_type praster_location, uint rasterWordCount, uint[] raster_data);

        //Point method functions
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_output_points(uint syncDomain, Point_3d_type[] points, int pointCount);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_exit_output(uint syncDomain);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_abort_output(uint syncDomain);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_exit(uint syncDomain);

        //Empty vector functions for strobing stages
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_park(uint syncDomain, float Rate, float[] points);

        /// <summary>
        /// Second overload of spk_park. It takes the point as a Point_3d_type by reference instead
        /// of a float array; both reach the native side as a pointer.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_park(uint syncDomain, float Rate, ref Point_3d_type park_pt);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_wait(uint syncDomain, float wait_time);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_delay(uint syncDomain, float wait_time);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_strobe_image(uint syncDomain, float Rate, ref Point_3d_type location, float SettleTC, float StrobeTime, float MinPeriod);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_reset_tracking(uint syncDomain);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_reset_tracking_no_wait_for_start(uint syncDomain);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_sw_wait(uint syncDomain);

        // Check status of robot server
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_sync_domain_status(uint syncDomain, ref Bridge_status_t bridgeStatus);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_reset_bridge(uint syncDomain);

        // File copy options
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_sync_domain_names(ref SyncDomainNamesBag sync_domains, uint sync_domains_length, ref uint p_num_sync_domains);

        /// <summary>
        /// Closes one sync domain handle, whereas spk_close takes no arguments at all.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_close_sync_domain(uint sdh);

        /// <summary>
        /// Lock and unlock take the same handle; spk_get_lock_owner, further down, reports the
        /// owner into a MessageBag.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_lock_sync_domain(uint sdh);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_unlock_sync_domain(uint sdh);

        /* Force buffered outgoing packets to be sent immediately */
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_flush(uint sdh);

        /*
         * ! checks if file exists on the scanner
         * @param sdh - Input - sync domain handle
         * @param file_name - Input - file name of the file
         * @param exists - Output - valid on success, 1 if file exists, 0 if it doesn't
         * @return -
         */

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_scanner_file_exists(uint sdh, string file_name, ref int exists);

        /*
        ! list all files on the scanner
        * @param sdh - Input - sync domain handle
        * @param files - Output - Array of information about scanner file.
        ! * @param files_length - Input - length of array
        ! * @param p_num_files - Output - number of files in the array
        ! * @return -
        */

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_scanner_file_list(uint sdh, ref ScannerFileBag files, uint files_length, ref uint p_num_files);

        /*
        ! list all files on the scanner with a path
        * @param sdh - Input - sync domain handle
        * @param path_name - Input - path name to use in the scanner
        * @param files - Output - Array of information about scanner file.
        ! * @param files_length - Input - length of array
        ! * @param p_num_files - Output - number of files in the array
        ! * @return -
        */

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_scanner_file_list_with_path(uint sdh, string path_name, ref ScannerFileBag files, uint files_length, ref uint p_num_files);

        /*
        ! removes a file from the scanner
        * @param sdh - Input - sync domain handle
        * @param file_name - Input - file name of the file
        * @return -
        */

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_scanner_file_remove(uint sdh, string file_name);

        // Query canvas dimensions
        //Return min and max x,y,z dimension in pSize
        //
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_canvas_size(uint sdh, ref Linesegment_type pSize);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_head_hw_info(uint sdh, ref HEAD_HW_INFO pInfo);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_scanner_hw_info(uint sdh, ref SCANNER_HW_INFO pInfo);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_scanner_space(uint sdh, ref SCANNER_SPACE pSpace);

        /// <summary>
        /// The port readers share one shape: a Location selector goes in and a 32-bit value comes
        /// back through pvalue. spk_get_hw_value takes a cmd and subCmd pair in place of Location.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_a(uint sdh, uint Location, ref uint pvalue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_b(uint sdh, uint Location, ref uint pvalue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_laser_cmd(uint sdh, uint Location, ref uint pvalue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_hw_value(uint sdh, uint cmd, uint subCmd, ref uint pvalue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_c(uint sdh, uint Location, ref uint pvalue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_f(uint sdh, uint Location, ref uint pvalue);

        /// <summary>
        /// Here pvalue goes in by value, unlike the readers above, which take it by reference.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_write_port_b(uint sdh, uint Location, uint pvalue);

        /// <summary>
        /// Ports C and F each have set, clear, set_msg and clear_msg calls that take a bit Mask.
        /// Port S below has only clear, set_msg and clear_msg.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_port_c(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_port_c(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_port_c_msg(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_port_c_msg(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_port_f(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_port_f(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_port_f_msg(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_port_f_msg(uint sdh, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_wait_on_event(uint sdh, uint Event);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_z_src(uint syncDomain, uint registerID);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_z_dest(uint syncDomain, uint registerID);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_object_xform(uint sdh, ref Xform_3d_type pXform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_object_xform(uint sdh, ref Xform_3d_type pXform);

        /// <summary>
        /// spk_get_temp, spk_get_photo, spk_get_voltage and the four monitor calls return int
        /// rather than uint, so their codes compare as signed values.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern int spk_get_temp(uint sdh, uint Select, ref float pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern int spk_get_photo(uint sdh, uint Select, ref float pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern int spk_get_voltage(uint sdh, uint Select, ref float pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern int spk_set_monitor_groupid(uint sdh, uint groupId);

        /// <summary>
        /// jobName is marshalled as a null-terminated ANSI string; monitorState and groupId go in
        /// by value.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern int spk_set_monitor_state(uint sdh, uint monitorState, uint groupId, string jobName);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern int spk_get_monitor_state(uint sdh, ref uint monitorState, ref uint groupId);

        /// <summary>
        /// Monitor_Error_Info carries a 320-byte inline string after errorCode, so the struct is
        /// copied out and back.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern int spk_get_monitor_error_info(uint sdh, ref Monitor_Error_Info errorInfo);

        #endregion

        #region Kernel32 imports

        /// <summary>
        /// Returns the handle of a module already loaded into the process, or IntPtr.Zero when it
        /// is not loaded. It neither loads the module nor adds a reference, which is why
        /// ScanPackDllFilePath forces the load first.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr GetModuleHandleW(string module_name);

        /// <summary>
        /// Writes the module path into the caller's char buffer and returns the number of
        /// characters written, without the terminating null. A path longer than maxPath is cut to
        /// fit. ScanPackDllFilePath reads the result back from this same array.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetModuleFileNameW(IntPtr handle, char[] fileName, uint maxPath);

        /// <summary>
        /// Returns the size in bytes of a file's version resource, or zero when there is none.
        /// GetFileVersionInfoW then fills a buffer of that size.
        /// </summary>
        [DllImport("version.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetFileVersionInfoSizeW(string filePath, ref uint fpandle);

        /// <summary>
        /// VersionInfo is a uint array but Size is in bytes, so the array needs Size / 4 elements
        /// rounded up. A 1000-byte resource needs 250 elements, and 1002 bytes need 251. [Out]
        /// copies the filled data back into the managed array.
        /// </summary>
        [DllImport("version.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetFileVersionInfoW(string filePath, uint fpandle, uint Size, [Out] uint[] VersionInfo);
        #endregion
        #endregion

        //138
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_gen_rotate_xform_x(float RotationX, ref Xform_3d_type pXform);

        /// <summary>
        /// The rotate, scale and translate generators, spk_mult_xform, spk_inv_xform and
        /// spk_pinv_xform take no sync domain handle. They take only floats and transforms by
        /// reference.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_gen_rotate_xform_y(float RotationY, ref Xform_3d_type pXform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_gen_rotate_xform_z(float RotationZ, ref Xform_3d_type pXform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_gen_scale_xform(float X, float Y, float Z, ref Xform_3d_type pXform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_gen_translate_xform(float TranslationX, float TranslationY, float TranslationZ, ref Xform_3d_type pXform);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_mult_xform(ref Xform_3d_type pXformA, ref Xform_3d_type pXformB, ref Xform_3d_type pXformC);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_inv_xform(ref Xform_3d_type pXform, ref Xform_3d_type pXformInv);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_pinv_xform(ref Xform_3d_type pXform, ref Xform_3d_type pXformInv);

        //144
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_eul_2_xform_zyx(float RotationZ, float RotationY, float RotationX, ref Xform_3d_type pXform);

        /// <summary>
        /// Angles come back by reference in Z, Y, X order, the same order spk_eul_2_xform_zyx takes
        /// them, so the same three variables can go through both calls.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_xform_2_eul_zyx(ref float RotationZ, ref float RotationY, ref float RotationX, ref Xform_3d_type pXform);

        //145
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_generate_affine_transform_3d(Linesegment_type[] MeasData, uint MeasPointCount, ref Xform_3d_type pXform);

        //147
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_jacobian_xform(uint sdh, ref Point_3d_type WorkSpacePoint, ref Xform_3d_type pXform);

        /// <summary>
        /// slerp is spherical linear interpolation. t is conventionally 0 at xform0 and 1 at
        /// xform1, and is passed as a double.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_slerp(ref Xform_3d_type xform0, ref Xform_3d_type xform1, double t, ref Xform_3d_type xformT);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_stream_enable(uint sdh, uint Enable);

        /// <summary>
        /// Robot time, trajectory time and trajectory start time come back as doubles, matching the
        /// double time used when adding trajectory points.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_robot_time(uint sdh, ref double pTime);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_trajectory_time(uint sdh, ref double pTime);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_trajectory_start_time(uint sdh, ref double pTime);

        //154
        //New functions added for the endurance system
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_jobdef_start(uint sdh);

        /// <summary>
        /// Start, pause and stop of the job definition each take only the handle.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_jobdef_pause(uint sdh);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_jobdef_stop(uint sdh);

        /// <summary>
        /// These two state CallingConvention.StdCall and no CharSet, where the other imports rely
        /// on the DllImport defaults. The default Winapi convention is StdCall on 32-bit Windows,
        /// and 64-bit Windows has a single convention, so they bind the same way. The default
        /// CharSet is Ansi as elsewhere.
        /// </summary>
        [DllImport("ScanPack.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern uint spk_get_wobble_parameters(uint sdh, ref Wobble_params_type Params);

        //Library Function: spk_set_wobble_parameters
        [DllImport("ScanPack.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern uint spk_set_wobble_parameters(uint sdh, ref Wobble_params_type Params);

        /// <summary>
        /// max_length is the capacity of bag.Message. MessageBag.Size is 1024, so the owner text
        /// read back is at most 1023 characters.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_lock_owner(uint sdh, ref MessageBag bag, uint max_length);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_vector_parameters(uint sdh, ref Vector_params_type VectorParams);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_vector_parameters(uint sdh, ref Vector_params_type VectorParams);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_xy_3db_bandwidth(uint sdh, ref float bandwidth);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_point_parameters(uint sdh, ref Point_params_type PointParams);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_point_parameters(uint sdh, ref Point_params_type PointParams);

        /// <summary>
        /// The vector laser table and the pulse table each have a clear call and an add call that
        /// passes one entry by reference.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_vector_laser_table(uint sdh);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_add_vector_laser_table_entry(uint sdh, ref Vector_laser_entry_type VectorLaserEntry);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_pulse_table(uint sdh);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_add_pulse_table_entry(uint sdh, ref Pulse_laser_entry_type PulseLaserEntry);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_laser_off_parameters(uint sdh, ref Laser_setting_type LaserOffParams);

        // Get global system dynamic information structure SystemParams.
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]

        public static extern uint spk_get_system_parameters(uint sdh, ref SystemParams dt);

        // Does not apply to version 1.0 and 1.1 scanner firmware
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]

        public static extern uint spk_get_frame_number(uint sdh, ref uint FrameNumber);

        /// <summary>
        /// Reads back, by reference, the sequence id that spk_set_sequence_id takes by value.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]

        public static extern uint spk_get_sequence_id(uint sdh, ref uint id);

        /// <summary>
        /// PointArray is a blittable float array marked In and Out, so the native code works on the
        /// pinned managed array and transformed values are visible in it after the call.
        /// PointCount, StartPoint and PointStride are plain uints and pointArraylength a plain int.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_xform_point_field(ref Xform_3d_type pXform, uint PointCount, uint StartPoint, uint PointStride, [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] float[] PointArray, int pointArraylength);

        //Dump files for post processing

        //Open file which saves vectors
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_open_vector_dump_file(uint sdh, char[] FileName);

        /// <summary>
        /// Two overloads open the vector dump. The string one sends a null-terminated ANSI copy of
        /// the name. The char[] one sends the array's characters converted to ANSI, and array
        /// marshalling adds no terminator. The point dump openers take only a string.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_open_vector_dump_file(uint sdh, string FileName);

        //Close vector dump
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_close_vector_dump_file(uint sdh);

        //Open file which saves points
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_open_point_dump_file(uint sdh, string FileName);

        //Close point dump
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_close_point_dump_file(uint sdh);

        //Open file which saves points
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_open_point_dump_file_bin(uint sdh, string FileName);

        //Close point dump
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_close_point_dump_file_bin(uint sdh);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_current_position(uint syncDomain, ref Point_3d_type park_pt);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_work_2_actuator_xform(uint syncDomain, ref Xform_3d_type pXform);

        //Configuring laser codes

        //HEAD CONFIGURATION FUNCTIONS
        [DllImport("LaserLIB.dll", CharSet = CharSet.Ansi)]
        public static extern uint GetHeadConfig(uint syncdomain, ref Head_Config_type head);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_trigger(uint syncdomain, uint Immediate);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_x(uint syncDomain, uint Loc, ref uint pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_y(uint syncDomain, uint Loc, ref uint pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_r(uint syncDomain, uint Loc, ref uint pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_h(uint syncDomain, uint Loc, ref uint pValue);

        /// <summary>
        /// The H error mask is written through a ref uint, unlike spk_write_port_b, which takes its
        /// value by value; it has the same shape as the reader below.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_write_port_h_error_mask(uint syncDomain, uint Loc, ref uint pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_h_error_mask(uint syncDomain, uint Loc, ref uint pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_port_e(uint syncDomain, uint Loc, ref uint pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]

        public static extern uint spk_get_port_s(uint syncDomain, uint Loc, ref uint pValue);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_clear_port_s_msg(uint syncDomain, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_port_s_msg(uint syncDomain, uint Mask);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]

        public static extern uint spk_clear_port_s(uint syncDomain, uint Mask);

        //Compute registration from measured points
        //Xform is transform mapping Valid meas control points from stage to world coord
        //PosReference is one measurement point converted into world coordinates
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_meas_2_xform(ref uint pControl, uint MeasPointCount,
                            Xform_3d_type[] measOrientation, Point_3d_type[] measPosWeight, Point_3d_type[] measPosData,
                            Point_3d_type[] measRotWeight, Point_3d_type[] measRotData,
                            ref Xform_3d_type pXformOut, ref Point_3d_type pPosReference);

        /// <summary>
        /// Same argument list as spk_meas_2_xform: a control word by reference, the point count,
        /// five arrays passed as pointers to their first elements, and two results by reference.
        /// </summary>
        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_meas_2_xform_gn_2d(ref uint pControl, uint MeasPointCount,
                            Xform_3d_type[] measOrientation, Point_3d_type[] measPosWeight, Point_3d_type[] measPosData,
                            Point_3d_type[] measRotWeight, Point_3d_type[] measRotData,
                            ref Xform_3d_type pXformOut, ref Point_3d_type pPosReference);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_work_max_xy_accel(uint synchDomain, ref float pmaxAccel);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_set_laser_parameters(uint sdh, ref Laser_params_type Params);

        [DllImport("ScanPack.dll", CharSet = CharSet.Ansi)]
        public static extern uint spk_get_laser_parameters(uint sdh, ref Laser_params_type Params);

        /// <summary>
        /// Reads the full laser specification through the private GetLaserType, then copies nine of
        /// its fields into a LaserDescription. The native status code is returned unchanged, and
        /// lDescr is assigned whatever the call left in spec.
        /// </summary>
        public static uint GetLaserDescription(uint sdh, out LaserDescription lDescr)
        {
            // A new struct starts with numeric fields at zero and strings at null, so any field
            // the native call does not write keeps those defaults in the description.
            Laser_specification_type spec = new Laser_specification_type();
            uint result = GetLaserType(sdh, ref spec);
            LaserDescription descr = new LaserDescription();
            descr.Model = spec.Model;
            descr.SN = spec.SN;
            // Frequencies are copied from the KHz fields without conversion. Type, PulseWidthNs,
            // Guide and the other remaining specification fields are not carried over.
            descr.MaxFreq = spec.MaxFreqKHz;
            descr.MinFreq = spec.MinFreqKHz;
            // A plain int-to-enum cast: a Control value with no matching ControlType member still
            // converts, giving an unnamed enum value rather than an exception.
            descr.Control = (ControlType)spec.Control;
            descr.MaxPower = spec.MaxPowerW;
            descr.MinPower = spec.MinPowerW;
            // The Alt power limits of the specification become the Ring power limits of the
            // description.
            descr.MaxRingPower = spec.MaxPowerAltW;
            descr.MinRingPower = spec.MinPowerAltW;
            lDescr = descr;
            return result;
        }

        /// <summary>
        /// Returns only spec.Type and drops the native status code. If the call writes nothing, the
        /// result is 0, the default of a new struct.
        /// </summary>
        public static int GetLaserType(uint sdh)
        {
            Laser_specification_type spec = new Laser_specification_type();
            GetLaserType(sdh, ref spec);
            return spec.Type;
        }

        /// <summary>
        /// Turns a flat x, y, z float array into points, one point per three consecutive floats.
        /// For {1, 2, 3, 4, 5, 6} it returns (1, 2, 3) and (4, 5, 6).
        /// </summary>
        public static Point_3d_type[] FloatArray2Point3d(float[] values)
        {
            // Integer division sets the point count, so six floats give two points. An empty array
            // gives an empty result without entering the loop.
            Point_3d_type[] buffer = new Point_3d_type[values.Length / 3];
            int i = 0;
            while(i < values.Length)
            {
                // Computed before i advances, so it names the point the next three reads fill. At
                // i = 6, p is 2, and the three increments leave i at 9 for the next pass.
                int p = i / 3;
                buffer[p].x = values[i++];
                buffer[p].y = values[i++];
                buffer[p].z = values[i++];
            }
            return buffer;
        }

        /// <summary>
        /// Flattens segments into a float array with three coordinates per point, start point
        /// first, then end point. An empty input gives an empty array.
        /// </summary>
        public static float[] MakeFloatArray(LineSegment[] LineSegments)
        {
            // Length is the segment count times Point_3D.Dimension times LineSegment.NumPoints,
            // the same product VALUES_PER_VECTOR holds after type initialization.
            float[] buffer = new float[LineSegments.Length * Point_3D.Dimension * LineSegment.NumPoints];
            for (int i = 0; i < LineSegments.Length; i++)
            {
                // Each segment starts VALUES_PER_VECTOR floats after the previous one; if that
                // product is six, segment 2 fills slots 12 to 17.
                int offset = i * VALUES_PER_VECTOR;
                // The first three slots of a segment take the start point's X, Y and Z, and the
                // next three take the end point in the same order.
                buffer[offset] = LineSegments[i].Start.X;
                buffer[offset + 1] = LineSegments[i].Start.Y;
                buffer[offset + 2] = LineSegments[i].Start.Z;

                buffer[offset + 3] = LineSegments[i].End.X;
                buffer[offset + 4] = LineSegments[i].End.Y;
                buffer[offset + 5] = LineSegments[i].End.Z;
            }
            return buffer;
        }

        /// <summary>
        /// Returns the full path of the ScanPack.dll module in this process, loading it first if no
        /// ScanPack call has run yet. The directory set by the static constructor affects which
        /// file that is.
        /// </summary>
        public static string ScanPackDllFilePath()
        {
            // Looks up an already loaded module by file name; zero means ScanPack.dll is not
            // loaded in the process yet.
            IntPtr handle = GetModuleHandleW("ScanPack.dll");
            if (handle == IntPtr.Zero)
            {
                // Marshal.Prelink sets up the spk_open binding, which loads ScanPack.dll through
                // the DllImport search without calling any native function. There is a single
                // spk_open in this class, so GetMethod finds it by name without ambiguity.
                Marshal.Prelink(typeof(ScanPackLib).GetMethod("spk_open"));
                handle = GetModuleHandleW("ScanPack.dll");
            }
            // 260 is the Windows MAX_PATH length; a longer module path comes back cut to fit this
            // buffer.
            uint maxPath = 260;
            char[] fileName = new char[maxPath];
            uint length = GetModuleFileNameW(handle, fileName, maxPath);
            // The returned length leaves out the terminating null, so the string is built from
            // exactly that many characters rather than from the whole 260-character buffer.
            return new string(fileName, 0, (int)length);
        }

        //WOBBLE CONFIGURATION
        public struct Weld_Config_Data
        {
            //0 - 3
            public float KeyHoleTime;
            public float KeyHoleDelay;
            public float KeyHoleLaserPower;
            public float KeyHolePulseWidth;

            //4 - 7
            public float KeyHolePulseFreq;
            public float WeldVelocity;
            public float WeldLaserPower;
            public float WeldPulseFreq;

            //8 - 11
            public float WeldPulseWidth;
            /// <summary>
            /// WobbleType is the one integer among the floats. It still fills a single 4-byte slot,
            /// so the slot ranges noted in this struct stay aligned.
            /// </summary>
            public uint WobbleType;
            public float WobbleFreq;
            public float WobbleAmplitude;

            //12 - 15
            public float WobbleTimeDelay;
            public float WeldLaserPowerAlt;
            public float WobbleOffset;
            public float WeldMinLaserPower;

            //16 - 19
            public float WeldMinLaserPowerAlt;
            public float WeldLaserTerminalPower;
            public float WeldLaserTerminalPowerAlt;
            public float WobbleAmplitudeY;
            //20 -23
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;


            /// <summary>
            /// Builds a multi-line dump with one name = value pair per line, starting with a
            /// newline. Values use the current culture's number format, and the four Resv fields
            /// are left out. WeldLaserPowerAlt appears under the label WeldLaserPowerRing.
            /// </summary>
            public override string ToString()
            {
                return "\nKeyHoleTime = " + KeyHoleTime.ToString() +
                " \nKeyHoleDelay = " + KeyHoleDelay.ToString() +
                " \nKeyHoleLaserPower = " + KeyHoleLaserPower.ToString() +
                " \nKeyHolePulseWidth = " + KeyHolePulseWidth.ToString() +
                " \nKeyHolePulseFreq = " + KeyHolePulseFreq.ToString() +
                " \nWeldVelocity = " + WeldVelocity.ToString() +
                " \nWeldLaserPower = " + WeldLaserPower.ToString() +
                " \nWeldLaserPowerRing = " + WeldLaserPowerAlt.ToString() +
                " \nWeldPulseFreq = " + WeldPulseFreq.ToString() +
                " \nWeldPulseWidth = " + WeldPulseWidth.ToString() +

                " \nWobbleType = " + WobbleType.ToString() +
                " \nWobbleFreq = " + WobbleFreq.ToString() +
                " \nWobbleAmplitude = " + WobbleAmplitude.ToString() +
                " \nWobbleTimeDelay = " + WobbleTimeDelay.ToString() +
                " \nWobbleOffset = " + WobbleOffset.ToString() +


                " \nWeldMinLaserPower = " + WeldMinLaserPower.ToString() +
                " \nWeldMinLaserPowerAlt = " + WeldMinLaserPowerAlt.ToString() +
                " \nWeldLaserTerminalPower = " + WeldLaserTerminalPower.ToString() +
                " \nWeldLaserTerminalPowerAlt = " + WeldLaserTerminalPowerAlt.ToString() +
                " \nWobbleAmplitudeY = " + WobbleAmplitudeY.ToString() +
                " \n";
            }
        }

        //WOBBLE CONFIGURATION
        public struct Weld_Point_Config_Data
        {
            //0 - 3
            public float WeldTime;
            public float WeldLaserPower;
            public float WeldPulseFreq;
            public float WeldPulseWidth;

            //4 - 7
            public uint WobbleType;
            public float WobbleFreq;
            public float WobbleAmplitude;
            public float WobbleTimeDelay;

            //8 - 10
            public float WeldLaserPowerAlt;
            public float WobbleOffset;
            public float WobbleAmplitudeY;

            //11 - 14
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;

            /// <summary>
            /// Same one-pair-per-line format as Weld_Config_Data.ToString: it starts with a
            /// newline, formats numbers with the current culture and leaves out the Resv fields.
            /// </summary>
            public override string ToString()
            {
                return "\nWeldTime = " + WeldTime.ToString() +
                " \nWeldLaserPower = " + WeldLaserPower.ToString() +
                " \nWeldLaserPowerRing = " + WeldLaserPowerAlt.ToString() +
                " \nWeldPulseFreq = " + WeldPulseFreq.ToString() +
                " \nWeldPulseWidth = " + WeldPulseWidth.ToString() +

                " \nWobbleType = " + WobbleType.ToString() +
                " \nWobbleFreq = " + WobbleFreq.ToString() +
                " \nWobbleAmplitude = " + WobbleAmplitude.ToString() +
                " \nWobbleTimeDelay = " + WobbleTimeDelay.ToString() +

                " \nWeldLaserPowerAlt = " + WeldLaserPowerAlt.ToString() +
                " \nWobbleOffset = " + WobbleOffset.ToString() +
                " \nWobbleAmplitudeY = " + WobbleAmplitudeY.ToString() +
                " \n";

            }
        };

        /// <summary>
        /// Passed by reference to ConfigVectorsScan. Its eleven fields are all 4-byte floats, so
        /// the native side works on the managed struct directly.
        /// </summary>
        public struct Scan_Vectors_Config_Data
        {
            //0 - 3
            public float VelocityInitial;
            public float VelocityMaximum;
            public float Acceleration;
            public float LinkRate;

            //4 - 7
            public float LinkSettle;
            public float LaserOnAdjust;
            public float LaserOffAdjust;
            public float ResvA;

            //8 - 10
            public float ResvB;
            public float ResvC;
            public float ResvD;


            /// <summary>
            /// Lists the seven named fields one per line in declaration order, leaving out ResvA to
            /// ResvD.
            /// </summary>
            public override string ToString()
            {
                return "\nVelocityInitial = " + VelocityInitial.ToString() +
                " \nVelocityMaximum = " + VelocityMaximum.ToString() +
                " \nAcceleration = " + Acceleration.ToString() +
                " \nLinkRate = " + LinkRate.ToString() +
                " \nLinkSettle = " + LinkSettle.ToString() +
                " \nLaserOnAdjust = " + LaserOnAdjust.ToString() +
                " \nLaserOffAdjust = " + LaserOffAdjust.ToString() +
                " \n";
            }
        };

        /// <summary>
        /// Passed by reference to ConfigPointsScan. PulseCount is the one signed int among its
        /// twelve 4-byte fields.
        /// </summary>
        public struct Scan_Points_Config_Data
        {
            public float Velocity;
            public float LinkRate;
            public float LinkSettleTc;
            public float LaserOnAdj;

            public float LaserPower;
            public float PulseFreq;
            public float PulseWidth;
            public int PulseCount;

            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;


            /// <summary>
            /// Prints the eight named fields one per line in declaration order, without the Resv
            /// fields.
            /// </summary>
            public override string ToString()
            {
                return "\nVelocity = " + Velocity.ToString() +
                " \nLinkRate = " + LinkRate.ToString() +
                " \nLinkSettleTc = " + LinkSettleTc.ToString() +
                " \nLaserOnAdj = " + LaserOnAdj.ToString() +
                " \nLaserPower = " + LaserPower.ToString() +
                " \nPulseFreq = " + PulseFreq.ToString() +
                " \nPulseWidth = " + PulseWidth.ToString() +
                " \nPulseCount = " + PulseCount.ToString() +
                " \n";
            }
        };

        //Robot transfer status
        public struct Bridge_status_t
        {
            /// <summary>
            /// Filled through spk_get_sync_domain_status. It holds twelve uints followed by four
            /// float reserves, all 4 bytes wide, so field order alone defines the native layout.
            /// </summary>
            public uint OutObjectCount;
            public uint OutStalled;
            public uint OutByteCount;
            public uint EventStatus;
            public uint WaitEventStatus;
            public uint Warning;
            public uint OutJobCount;

            public uint JobID;
            public uint ObjectID;
            public uint FrameID;
            public uint IssuedObjectID;
            public uint OutFrameCount;
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        /// <summary>
        /// Flag bits that combine with |: the coordination flags sit in the low byte and the wait
        /// flags start at bit 16. For example, USE_STAGE_A | USE_STAGE_B | STAGE_MASTER is 0x13,
        /// and adding WAIT_INVIEW_X gives 0x10013. The members are int-valued, so they need a cast
        /// to be stored in a uint.
        /// </summary>
        public enum COORDINATI0N_FLAGS
        {
            //Coordination wait flags
            WAIT_INVIEW_X = 0x00010000,
            WAIT_INVIEW_Y = 0x00020000,
            WAIT_INVIEW_Z = 0x00040000,
            /// <summary>
            /// The three WAIT_POS_RESET bits have the same values as WAIT_EVENT_TYPES.ENC_RESET_A
            /// to ENC_RESET_C, and the three WAIT_INVIEW bits above equal IN_VIEW_X to IN_VIEW_Z.
            /// </summary>
            WAIT_POS_RESET_A = 0x00100000,
            WAIT_POS_RESET_B = 0x00200000,
            WAIT_POS_RESET_C = 0x00400000,

            //Coordination flags
            USE_STAGE_A = 0x00000001,
            USE_STAGE_B = 0x00000002,
            USE_STAGE_C = 0x00000004,
            /// <summary>
            /// STAGE_MASTER jumps to 0x10; no member of this enum uses 0x8.
            /// </summary>
            STAGE_MASTER = 0x00000010,
            RETURN_TO_ZERO = 0x00000020,
            REORDER_EXECUTION = 0x00000040,
            AUTO_RESET_TRACK = 0x00000080
        };

        /// <summary>
        /// Consecutive values from 0 to 4, not single bits, so they do not combine with |.
        /// </summary>
        public enum COORDINATI0N_MODE
        {
            COORDINATION_OFF = 0,
            STAGE_TRACKING = 1,
            ROBOT_TRACKING = 2,
            ROBOT_STATIONARY = 3,
            STAGE_AUTO = 4
        }

        //Config_Data
        public struct Config_Data
        {
            // 0 - 3.
            public float PeakVelocity;
            /// <summary>
            /// Units is the one uint among these eleven 4-byte slots. ConfigVectors, ConfigPoints,
            /// GetVectorConfig and GetPointConfig all exchange this struct by reference.
            /// </summary>
            public float PeakFrequency;
            public float PeakPower;
            public uint Units;

            // 4 - 7
            public float RelSpeed;
            public float Energy;
            public float Pitch;
            public float ResvA;

            // 8 -10
             public float ResvB;
             public float ResvC;
             public float ResvD;
        }

        //Config status struct
        public struct Config_Status
        {
            //0 - 7
            public float Max_Speed;
            public float RelStartPt;
            public float Kqual;
            public float Emin;
            public float Emax;
            public float Pmax;
            public float V0;
            public float V1;

            //8 - 15
            public float MidVelocity;
            public float EndVelocity;
            public float Acceleration;
            public float MaxRadialError;
            public int Mode;
            /// <summary>
            /// Message is an inline 1024-byte ANSI buffer after Mode, read back up to its first
            /// null and at most 1023 characters long. It makes Config_Status non-blittable, so each
            /// typed call copies the whole struct in and out.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string Message;
        };

        /// <summary>
        /// Read and written by spk_get_coordination_parameters and spk_set_coordination_parameters,
        /// and saved by SaveCoordination. It holds four uints and then four float reserves. The
        /// COORDINATI0N_MODE and COORDINATI0N_FLAGS members are int enums and need a cast to uint
        /// to be stored in these fields.
        /// </summary>
        public struct Coordination_params_type
        {
            // 0 - 3
            public uint Mode;
            public uint Flags;
            public uint WaitInvert;
            public uint WaitEdge;

            // 4 - 7
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        // Flow control messages
        public enum EciFlowControl
        {
            /// <summary>
            /// Single-bit values that combine with |. 0x8 is unused, so READY, ACTIVE and ERROR
            /// together make 0x7, and HW_ENAB starts the next nibble at 0x10.
            /// </summary>
            ECI_FLOW_CNTRL_READY_SIG   =     0x1,
            ECI_FLOW_CNTRL_ACTIVE_SIG  =     0x2,
            ECI_FLOW_CNTRL_ERROR_SIG   =     0x4,
            ECI_FLOW_CNTRL_HW_ENAB     =     0x10,
            ECI_FLOW_CNTRL_STOP_ERR    =     0x20,
            ECI_FLOW_CNTRL_FIFO_EXIT   =     0x40,
            ECI_FLOW_CNTRL_FIFO_RELEASE =    0x80,
            ECI_FLOW_CNTRL_FIFO_RESET =      0x100,
        };

        //Laser ID codes
        public enum LASER_SELECT
        {
            /// <summary>
            /// Consecutive selectors from 0 to 7, not bits, passed by value to EnableLaser,
            /// TurnOnLaser and SetCalibrationTable. As an int-based enum it marshals as a 4-byte
            /// integer.
            /// </summary>
            MAIN = 0,
            GUIDE = 1, FOCUS = 2, FOCUS_WITHOUT_GUIDE = 3, GUIDE_WITHOUT_FOCUS = 4,
            TRACE = 5, LDD = 6,
            NONE = 7
        }

        //Laser states
        public enum LASER_STATUS
        {
            //Sustained conditions
            TEMPERATURE_ALARM = 0, OK = 1, BACK_REFLECTION = 2,
            /// <summary>
            /// Consecutive codes from 0 to 5. OK is 1, not 0, so a zero value cast to this enum
            /// reads as TEMPERATURE_ALARM.
            /// </summary>
            SYSTEM_ALARM = 3, POWER_SUPPLY_ALARM = 4, LASER_NOT_READY = 5
        }

        //Report laser status
        public struct Laser_Status_Record
        {
            /// <summary>
            /// Filled by GetLaserStatus. Status and InterlockOpen are uints, and Message is an
            /// inline 80-byte string of at most 79 characters.
            /// </summary>
            public uint Status;
            public float Power;
            public uint InterlockOpen;

            //80 character array
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string Message;
        }

        /// <summary>
        /// Four floats, 16 bytes. ConfigVectorsScan takes an input array of these with a separate
        /// count and fills a Laser_Table_Entry_Bag. laser_table_out_size gives that bag's capacity,
        /// and laser_table_out_count comes back by reference.
        /// </summary>
        public struct Laser_Table_Entry
        {
            public float Velocity;
            public float Frequency;
            public float Power;
            public float PulseWidth;
        };

        public struct Laser_Table_Entry_Bag
        {
            /// <summary>
            /// Capacity of the inline entry array. The laser_table_out_size passed with this bag
            /// should not exceed it, since the native buffer only has room for Size entries.
            /// </summary>
            public const int Size = 8;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
            public Laser_Table_Entry[] laser_table_entries;
        };

        //Laser type codes
        private struct Laser_specification_type
        {
            //80 character array
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string Model;

            //80 character array
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string SN;

            /// <summary>
            /// Type reaches callers only through GetLaserType(uint), and Control is cast to
            /// ControlType in GetLaserDescription. The struct is private, which keeps its extern
            /// private too. Its two leading 80-byte strings make it non-blittable, so it is copied
            /// in and out on each call.
            /// </summary>
            public int Type;
            public float MaxFreqKHz;
            public float MinFreqKHz;
            public float PulseWidthNs;
            public int Control;
            public uint Guide;
            public float MaxPowerW;
            public float MinPowerW;
            public float MaxPulseEnergyJ;
            public float M2;
            public float WavelengthNm;
            public uint Interface;
            public float MaxDuty;
            public float ChargeTime;

            //Secondary settings
            public float MaxPowerAltW;
            public float MinPowerAltW;

            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        /// <summary>
        /// Seven floats, 28 bytes. ConfigVectors and ConfigPoints pass it by value, while
        /// ConfigVectorsMark and ConfigPointsMark pass it by reference.
        /// </summary>
        public struct Marker_Config
        {
            public float RelSpeed;
            public float Energy;
            public float Pitch;
            public float Frequency;
            public float PulseWidth;
            public float ResvA;
            public float ResvB;
        };

        public struct MessageBag
        {
            /// <summary>
            /// Capacity of the inline message buffer. spk_get_lock_owner's max_length should be at
            /// most this, and the text read back holds at most 1023 characters.
            /// </summary>
            public const int Size = 1024;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Size)]
            public string Message;
        };

        public struct Monitor_Error_Info
        {
            /// <summary>
            /// errorCode is followed by a 320-byte inline ANSI string; spk_get_monitor_error_info
            /// fills both.
            /// </summary>
            public uint errorCode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 320)]
            public string errorString;
        }

        //POLYGON SETUP PARAMETERS
        public struct Polygon_params_type
        {
            // 0 - 3
            public int FacetCount;
            public int FacetSelect;   // GP1/GP0 polygon facet select value
            public int EncoderCount;  // # encoder counts per mirror facet
            public int EncoderPrescale;  // divider used to derive Min encoder freq
            //4 - 7
            public float EncoderTimeDelay;    // encoder to mirror time delay.
            public int EncoderOffset;  //  value to produce offset before begining laser output
            public float VelocityMaxRPM; // Maximum polygon rotation speed to handle
            public float VelocityMinRPM; // Minimim polygon consideral, below forces off
            //8-11
            public float DefaultRPM;     // Normal operational speed set to limit retrace time
            public float VelocityPGain;  // polygon motor velocity setting
            public float VelocityIGain;  // polygon motor velocity integral setting
            public float CurrentPgain;   // polygon current setting
            //12 -15
            public float CurrentIgain;   // polygon current integral setting
            public float CurrentMax;     // polygon maximum current allowed
            public float VoltageMax;     // polygon maximum voltage allowed
            public float PLLIntegBW;     // PLL base width of integrator
            //16 - 19
            public float PLLPropBW;      // PLL base width of proportional
            public float PLLSlewRateMax; // PLL maximum speed change allowed
            public int PLLSettleRevs;    // number of revs to wait to consider settled after command
            public int AutoCalGain;      // enable auto velocity gain estimation at speed
            //20 -23
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        /// <summary>
        /// Bit values that combine with |. 0x2 and 0x8 are not used, and the two ROTARY_SEL bits
        /// sit at 0x10 and 0x20.
        /// </summary>
        public enum ROTARY_CONFIG
        {
            DIS_STAGE_A = 0x00000001, DIS_STAGE_C = 0x00000004,
            ROTARY_SEL_GP0 = 0x00000010, ROTARY_SEL_GP1 = 0x00000020,
        }

        //167
        public struct Raster_Config
        {
            //0 - 3
            public float Pitch;
            /// <summary>
            /// Twelve 4-byte slots passed by reference to ConfigRaster. PixelCount and Replication
            /// are the signed ints among the floats.
            /// </summary>
            public float Frequency;
            public int PixelCount;
            public int Replication;

            //4 - 7
            public float PulseEnergy;
            public float Power;
            public float PowerAlt;
            public float PulseWidth;

            // 8 - 11
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        //RASTER SETUP PARAMETERS
        public struct Raster_params_type
        {
            // 0 - 3
            public int Mode;          // override default for high speed marking
            public float PixelPitch;  // distance between laser pulses
            public float PixelFreq;   // frequency the laser should pulse through the marking
            public int PixelCount;    // Number of pixels per scan line
            //4 - 7
            public int Replication;   // Number of pulses per pixel
            public float LinkRate;    // Maximum velocity between scan lines
            public float LinkSettleTC;    // Time constant used to determine when scanner has settled between scan lines.
            public float PulseWidth;  // in micro seconds; 0 for system default

            // 8 - 11
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        /// <summary>
        /// Mixes counts and bit masks in one enum: NUM_STAGES is 4 and NUM_DIM is 3, while STAGE_A
        /// to STAGE_D are 0x1, 0x2, 0x4 and 0x8. NUM_STAGES and STAGE_C share the value 4, so
        /// ToString or Enum.GetName on 4 may return either name.
        /// </summary>
        public enum STAGES : int { NUM_STAGES = 4, NUM_DIM = 3, STAGE_A = 0x01, STAGE_B = 0x02, STAGE_C = 0x04, STAGE_D = 0x08 }

        //Stage configuration bits
        public enum STAGE_CONFIG
        {
            /// <summary>
            /// Bits that combine with |. The low byte holds eight bits, from HOME_POLARITY to
            /// AUTO_WRAP, and five more start at 0x10000. Stage_params_type.Config is a uint, so
            /// storing these there needs a cast.
            /// </summary>
            HOME_POLARITY = 0x00000001, HOME_SINGE_ENDED = 0x00000002, DIRECTION = 0x00000004, OUTPUT_EN = 0x00000008,
            PULSE_DIR = 0x00000010, CC_CCW = 0x00000020, CLEAR_EN = 0x40,
            AUTO_WRAP = 0x80, AUTO_INIT_STAGES = 0x10000, AUTO_CLR_STAGES = 0x20000, FORCE_INIT_STAGES = 0x40000,
            FIRST_INIT_STAGES = 0x80000, SIMULATE_ENCOD = 0x100000
        };

        /// <summary>
        /// One 104-byte entry: an 80-byte inline name, a 64-bit size, then four uint reserves. 80
        /// is a multiple of 8, so FileSizeBytes needs no padding before it.
        /// </summary>
        public struct ScannerFile
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string name;

            public ulong FileSizeBytes;

            public uint ResvA;
            public uint ResvB;
            public uint ResvC;
            public uint ResvD;
        };

        /// <summary>
        /// Room for 256 ScannerFile entries inline, about 26 KB, copied in and out on each
        /// spk_scanner_file_list or spk_scanner_file_list_with_path call. files_length should not
        /// exceed Size.
        /// </summary>
        public struct ScannerFileBag
        {
            public const int Size = 256;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
            public ScannerFile[] scanner_file;
        };

        //SERVO PARAMETERS (Stages, Polygons, Cameras)
        public struct Servo_params_type
        {
            //0 - 3
            public float CommandGain;
            public float BandWidthHz;      // Bandwidth in Hz
            public float Damping;          // Damping value 0=No damping
            public float IntegratorBandWidthHz;// Intergrator bandwidth

            //4 - 7
            public float PositionFF;       // Position feed forward gain
            public float VelocityFF;       // Velocity feed forward gain
            public float AccelFF;          // Acceleration feed forward gain
            public float FilterTimeSec;

            //8 - 9
            public float MaxVelocity;      // Maximum Velocity
            public float MaxAccel;        //Maximum acceleration

            // 10 - 13
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        //Stage parameters
        public struct Stage_params_type
        {
            //0 - 3
            public uint Config;
            /// <summary>
            /// Config is a uint that takes STAGE_CONFIG bits after a cast. CountMin, CountMax and
            /// IndexOffset are signed, while CountWrap is unsigned.
            /// </summary>
            public float PulseWidthUsec;
            public int CountMin;
            public int CountMax;

            //4 - 7
            public uint CountWrap;
            public float VelocityMax;
            public float VelocityHome;
            public float VelocityTrack;

            //8 - 11
            public float BandWidthTrack;
            public float AccelMax;
            public float AccelTrack;
            public int IndexOffset;

            //12 - 15
            public float ResvA;
            public float ResvB;
            public float ResvC;
            public float ResvD;
        };

        /// <summary>
        /// A handle and two 80-byte inline names, 164 bytes in all. spk_get_sync_domain_descriptor
        /// fills one, and SyncDomainDescriptorBag holds 256 for spk_get_sync_domains.
        /// </summary>
        public struct SyncDomainDescriptor
        {
            public uint handle;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string name;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string shortname;
        };

        public struct SyncDomainDescriptorBag
        {
            /// <summary>
            /// The capacity passed as sdds_length. 256 descriptors of 164 bytes are about 41 KB,
            /// copied each way on every call.
            /// </summary>
            public const int Size = 256;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
            public SyncDomainDescriptor[] sdds;
        };

        /// <summary>
        /// Seven 40-byte inline strings, 280 bytes, filled by spk_get_sync_domain_info by handle or
        /// by spk_get_scanner_info by name.
        /// </summary>
        public struct SyncDomainInformation
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string m_LaserIpaddress;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string m_LaserFileHostname;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string m_LaserFileIpaddress;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string m_LaserPathConfiguration;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string m_LaserPathHome;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string m_LaserPathVersion;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string m_LaserUsername;
        };

        /// <summary>
        /// An 80-byte name followed by five uints, 100 bytes; SyncDomainNamesBag holds 256 of them
        /// for spk_get_sync_domain_names.
        /// </summary>
        public struct SyncDomainNames
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string name;
            public uint    ConnectionStatus;
            public uint    ResvA;
            public uint    ResvB;
            public uint    ResvC;
            public uint    ResvD;
        };

        public struct SyncDomainNamesBag
        {
            public const int Size = 256;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
            public SyncDomainNames[] sdn;
        }

        /// <summary>
        /// 32 VersionInformation entries of 320 bytes each, 10240 bytes, exchanged by
        /// spk_get_version_information.
        /// </summary>
        public struct VersionInfoBag
        {
            public const int Size = 32;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
            public VersionInformation[] v_info;
        };

        /// <summary>
        /// Four 80-byte inline strings, each at most 79 characters when read back.
        /// </summary>
        public struct VersionInformation
        {
            //80 character array
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string description;

            //80 character array
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string part_number;

            //80 character array
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string version_number;

            //80 character array
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string board_type;
        }

        /// <summary>
        /// Bit flags that combine with |. The low 16 bits hold the base events, and most of the
        /// members above them reuse those bits shifted left by 16.
        /// </summary>
        public enum WAIT_EVENT_TYPES
        {
            XY_POSITION = 0x0001,
            TIMER = 0x0002,
            START = 0x0004,
            STOP_ = 0x0008,
            LASER_RDY = 0x0010,
            INTERLK_OK = 0x0020,
            WAIT_SOFT = 0x0040,
            WAIT_GROUP = 0x0080,

            GPI0 = 0x0100,
            GPI1 = 0x0200,
            GPI2 = 0x0400,
            GPI3 = 0x0800,

            READY0 = 0x1000,
            READY1 = 0x2000,
            READY2 = 0x4000,
            READY3 = 0x8000,

            /// <summary>
            /// Shifting by 16 moves a low bit into the upper half: IN_VIEW_X is 0x1 &lt;&lt; 16 =
            /// 0x10000, ENC_RESET_C is 0x40 &lt;&lt; 16 = 0x400000 and MOVE_DONE_C is 0x400
            /// &lt;&lt; 16 = 0x4000000. These never overlap the low events.
            /// </summary>
            IN_VIEW_X = (XY_POSITION << 16),
            IN_VIEW_Y = (TIMER << 16),
            IN_VIEW_Z = (START << 16),

            COORD_DONE = (STOP_ << 16),

            ENC_RESET_A = (LASER_RDY << 16),
            ENC_RESET_B = (INTERLK_OK << 16),
            ENC_RESET_C = (WAIT_SOFT << 16),

            MOVE_DONE_A = (GPI0 << 16),
            MOVE_DONE_B = (GPI1 << 16),
            MOVE_DONE_C = (GPI2 << 16),
            /// <summary>
            /// These three take bits 28, 29 and 30 directly rather than through a shift.
            /// POLYGON_ATSPEED at 0x40000000 is the highest bit any member of this int enum uses,
            /// so no value sets the sign bit.
            /// </summary>
            RASTER_DONE = 0x10000000,
            POLYGON_LOCKED = 0x20000000,
            POLYGON_ATSPEED = 0x40000000
        };
    }
}
