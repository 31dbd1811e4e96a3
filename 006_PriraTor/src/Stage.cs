/*
 * Drives a multi-axis stage on one scanner handle: it reads position and offset, initializes or
 * sets the count of selected axes, and makes absolute moves and tracking moves. Axes are chosen
 * with StageSelect flags, which are combined bitwise and passed as a uint mask. Initialize,
 * ClearCount, SetCount and SetPosition send their command and then block in WaitDone on an event
 * mask built from the selection. Move blocks with spk_wait_stage_done instead, Track blocks only
 * when BlockQueue is true, and TurnOff does not wait. Failures are rethrown as LibraryException
 * with a "Stage" prefix, so messages from WaitDone are prefixed twice.
 */
using System;

using ScanPackHelper;

namespace PriraTor
{
    public class Stage
    {
        /// <summary>
        /// The flags combine bitwise; for example, A | C is 5. ALL is 7, the union of all three
        /// bits and the same mask WaitDone keeps.
        /// </summary>
        [System.Flags]
        public enum StageSelect : uint
        {
            A = 1,
            B = 2,
            C = 4,
            ALL = 7,
        }

        /// <summary>
        /// Handle passed to every native call. Unlike the other classes, this one has no
        /// zero-handle check before the library is called.
        /// </summary>
        private uint sdh;

        public Stage( uint sdh )
        {
            this.sdh = sdh;
        }


        public Point Position
        {
            get
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Point_3d_type p = new Point_3d_type();

                    var rc = ScanPackLib.spk_get_stage_position( sdh, ref p );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )

                        throw new LibraryException( "Error calling ScanPackLib.spk_get_stage_position: " + ret );

                    // Copies the native x, y and z into a new Point, so changing the returned
                    // Point has no effect on the stage.
                    return new Point( p.x, p.y, p.z );
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "Stage error:\n" + e.Message );
                }
            }
        }


        public Point Offset
        {
            get
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Point_3d_type p = new Point_3d_type();

                    var rc = ScanPackLib.GetStageOffset( sdh, ref p );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )

                        throw new LibraryException( "Error calling ScanPackLib.GetStageOffset: " + ret );

                    return new Point( p.x, p.y, p.z );
                }
                catch ( Exception e )
                {
                    throw new LibraryException( "Stage error:\n" + e.Message );
                }
            }
            set
            {
                try
                {
                    var ret = (SPK_RC)0;
                    Point_3d_type p = new Point_3d_type();
                    // The Point is copied field by field into the native struct, which is then
                    // passed by ref.
                    p.x = value.X;
                    p.y = value.Y;
                    p.z = value.Z;

                    var rc = ScanPackLib.SetStageOffset( sdh, ref p );
                    ret = (SPK_RC)rc;
                    if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                        throw new LibraryException( "Error calling ScanPackLib.SetStageOffset: " + ret );

                }
                catch ( Exception e )
                {
                    throw new LibraryException( "Stage error:\n" + e.Message );
                }
            }
        }


        public void Initialize(StageSelect Stages)
        {
            try
            {
                var rc = ScanPackLib.spk_init_stage( sdh, (uint)Stages );
                var ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_init_stage: " + ret );

                // Initialization is followed by WaitDone on the same selection, so the method
                // returns only after that wait ends.
                WaitDone( Stages );
            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage error:\n" + e.Message );
            }
        }


        public void ClearCount( StageSelect Stages )
        {
            try
            {
                var rc = ScanPackLib.spk_clear_stage_count( sdh, (uint)Stages );
                var ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_clear_stage: " + ret );

                WaitDone( Stages );
            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage error:\n" + e.Message );
            }
        }


        public void SetCount( StageSelect Stages, int Count )
        {
            try
            {
                // One call carries the whole selection mask together with the single Count value.
                var rc = ScanPackLib.spk_set_stage_count( sdh, (uint)Stages, Count );
                var ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_set_stage_count: " + ret );

                WaitDone( Stages );
            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage error:\n" + e.Message );
            }
        }


        public void SetPosition( Point Position )
        {
            try
            {
                var ret = (SPK_RC)0;
                Point_3d_type p = new Point_3d_type();
                p.x = Position.X;
                p.y = Position.Y;
                p.z = Position.Z;

                var rc = ScanPackLib.spk_set_stage_position( sdh, ref p );
                ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_set_stage_position: " + ret );

                // The new position covers all three coordinates, so the wait uses ALL whichever
                // axes actually change.
                WaitDone( StageSelect.ALL );
            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage error:\n" + e.Message );
            }
        }


        public void TurnOff(StageSelect Stages)
        {
            try
            {
                var rc = ScanPackLib.spk_turn_off_stage( this.sdh, (uint)Stages );
                var ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_turn_off_stage: " + ret );

            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage error:\n" + e.Message );
            }
        }


        private void WaitDone(StageSelect Stages)
        {
            try
            {
                // Keeps the low three axis bits and shifts them into bits 24 to 26 of the event
                // mask. For example, A | C = 5 gives 0x05000000 and ALL gives 0x07000000. Any bits
                // above 7 in Stages are dropped.
                uint triggerMask = ((uint)Stages & 7) << 24;
                var rc = ScanPackLib.spk_set_wait_on_event( this.sdh, triggerMask );
                var ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_set_wait_on_event: " + ret );

                // spk_wait is called with 0 as its second argument, and only after the event mask
                // above has been set successfully.
                rc = ScanPackLib.spk_wait( sdh, 0 );
                ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.pk_wait: " + ret );

            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage error:\n" + e.Message );
            }
        }


        /// <summary>
        /// Velocity and Acceleration default to 0 and are passed through unchanged. The native call
        /// takes acceleration before velocity, the reverse of this method's parameter order.
        /// </summary>
        public void Move( Point Position, float Velocity = 0, float Acceleration = 0)
        {
            try
            {
                var ret = (SPK_RC)0;
                Point_3d_type p = new Point_3d_type();
                p.x = Position.X;
                p.y = Position.Y;
                p.z = Position.Z;

                var rc = ScanPackLib.spk_move_stage( sdh, Acceleration, Velocity, ref p );
                ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_move_stage: " + ret );


                // This waits with spk_wait_stage_done rather than WaitDone, so no event mask is
                // set for moves.
                rc = ScanPackLib.spk_wait_stage_done( sdh );
                ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_wait_stage_done: " + ret );


            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage Move error:\n" + e.Message );
            }
        }



        /// <summary>
        /// Sends the target through spk_track_stage. With BlockQueue true it then waits; otherwise
        /// it returns as soon as the command call reports OK.
        /// </summary>
        public void Track(Point Position, bool BlockQueue = true)
        {
            try
            {
                var ret = (SPK_RC)0;
                Point_3d_type p = new Point_3d_type();
                p.x = Position.X;
                p.y = Position.Y;
                p.z = Position.Z;

                var rc = ScanPackLib.spk_track_stage( this.sdh, ref p );
                ret = (SPK_RC)rc;
                if ( rc != (uint)SPK_RC.SPK_OPERATION_OK )
                    throw new LibraryException( "Error calling ScanPackLib.spk_track_stage: " + ret );

                if ( BlockQueue )
                {
                    // Passing 0 makes triggerMask 0, so spk_wait runs with an empty event mask
                    // that names no axis.
                    WaitDone( 0 );
                }

            }
            catch ( Exception e )
            {
                throw new LibraryException( "Stage error:\n" + e.Message );
            }
        }


    }
}
