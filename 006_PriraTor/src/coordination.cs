/*
 * Exposes a scanner's coordination settings (mode, flags and two wait values) as properties bound
 * to a ScanPackLib handle. Nothing is cached: every get calls spk_get_coordination_parameters and
 * returns one field of the filled record. Every set reads the whole record, replaces one field and
 * writes it back with spk_set_coordination_parameters, so the other settings keep their device
 * values. A zero handle or any non-zero return code raises a LibraryException, and each accessor's
 * catch re-wraps whatever was thrown with a "Coordination Parameter error" prefix, so callers
 * always see one exception type whose message nests the inner one.
 */
using System;

namespace PriraTor
{
    public class Coordination
    {

        //Coordination
        public enum CoordinationMode
        {
            /// <summary>
            /// Numbered 0 to 4 in declaration order; Mode casts these to and from the library's
            /// uint field, so reordering members changes the numbers sent to the library.
            /// </summary>
            Off = 0,
            StageTrack,
            RobotTrack,
            RobotStationary,
            StageAuto
        }

        /// <summary>
        /// Members are single bits combined with OR and sent as one uint; for example UseStageA |
        /// StageMaster is 1 + 16 = 17.
        /// </summary>
        [Flags]
        public enum CoordinationFlags
        {
            /// <summary>
            /// The wait bits sit above the low 16 bits, at bits 16, 17 and 18 and then 20, 21 and
            /// 22; no member uses 524288 (bit 19).
            /// </summary>
            WaitInViewX = 65536,
            WaitInViewY = 131072,
            WaitInViewZ = 262144,
            WaitEncodA = 1048576,
            WaitEncodB = 2097152,
            WaitEncodC = 4194304,
            /// <summary>
            /// Stage selection uses bits 0 to 2; bit 3 (value 8) has no member.
            /// </summary>
            UseStageA = 1,
            UseStageB = 2,
            UseStageC = 4,
            /// <summary>
            /// Option bits occupy bits 4 to 7.
            /// </summary>
            StageMaster = 16,
            ReturnToZero = 32,
            ReOrderExecution = 64,
            AutoResetTracking = 128
        }
        /// <summary>
        /// Library handle passed to every ScanPackLib call; zero is treated as "no scanner
        /// connected", and that check is made on each property access rather than here.
        /// </summary>
        private uint sdh;
        /// <summary>
        /// Accepts any handle, including zero; a zero handle only fails when a property is first
        /// read or written.
        /// </summary>
        public Coordination(uint sdh)
        {
            this.sdh = sdh;
        }
        /// <summary>
        /// Reads or writes the mode field of the device's coordination parameters; each access is a
        /// round trip to the library.
        /// </summary>
        public CoordinationMode Mode
        {
            get
            {
                try
                {
                    // Stays 0, meaning success, unless the library call below reports an error.
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();
                    // Checked before any native call, so a zero handle is never handed to the
                    // library.
                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    // The library fills the record through the ref parameter; any non-zero SPK_RC
                    // counts as failure and its value is put into the message.
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // The cast does not validate, so a number outside 0 to 4 comes back as an
                    // undefined CoordinationMode value.
                    return (CoordinationMode)coordination_params.Mode;
                }
                catch (Exception ex)
                {
                    // Also catches the LibraryExceptions thrown above, so a failure reads
                    // "Coordination Parameter error:", a newline, then the inner text; only the
                    // inner message is kept, not the inner exception or its stack trace.
                    throw new LibraryException(string.Format("Coordination Parameter error:\n{0}", ex.Message));
                }
            }
            // Read-modify-write: the current record is fetched first so that only Mode changes
            // when it is written back.
            set
            {
                try
                {
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();

                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    // Without this read, the write below would send the freshly constructed record
                    // and replace every other coordination setting with its initial values.
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // Any value of the enum type is accepted, including undefined numbers, and
                    // passed to the library as a uint.
                    coordination_params.Mode = (uint)value;
                    // The same record, with only Mode altered, is written back; a non-zero return
                    // code means the write failed and raises the exception below.
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_set_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_set_coordination_parameters: {0}", spk_rc));
                    }
                }
                catch (Exception ex)
                {
                    throw new LibraryException(string.Format("Coordination  Parameter error:\n{0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Works like Mode but on the Flags field, so all combined bits are read and written as one
        /// uint.
        /// </summary>
        public CoordinationFlags Flags
        {
            get
            {
                try
                {
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();
                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // Returns every set bit, including any that have no enum member; test a single
                    // flag with a bitwise AND or HasFlag.
                    return (CoordinationFlags)coordination_params.Flags;
                }
                catch (Exception ex)
                {
                    throw new LibraryException(string.Format("Coordination Parameter error:\n{0}", ex.Message));
                }
            }
            set
            {
                try
                {
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();

                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // Replaces the whole flag word; to change one flag, read Flags, OR or mask it,
                    // and assign the result, e.g. Flags = Flags | CoordinationFlags.ReturnToZero,
                    // which costs two library reads and one write.
                    coordination_params.Flags = (uint)value;
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_set_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_set_coordination_parameters: {0}", spk_rc));
                    }
                }
                catch (Exception ex)
                {
                    throw new LibraryException(string.Format("Coordination  Parameter error:\n{0}", ex.Message));
                }
            }
        }
        /// <summary>
        /// Same read-modify-write pattern applied to the WaitInvert field, typed as WaitEvent here
        /// and stored by the library as a uint.
        /// </summary>
        public WaitEvent WaitInvert
        {
            get
            {
                try
                {
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();
                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // Unvalidated cast from the library's uint, as in Mode.
                    return (WaitEvent)coordination_params.WaitInvert;
                }
                catch (Exception ex)
                {
                    throw new LibraryException(string.Format("Coordination Parameter error:\n{0}", ex.Message));
                }
            }
            set
            {
                try
                {
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();
                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // Only WaitInvert changes; every other field keeps the value the read above
                    // returned.
                    coordination_params.WaitInvert = (uint)value;
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_set_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_set_coordination_parameters: {0}", spk_rc));
                    }
                }
                catch (Exception ex)
                {
                    throw new LibraryException(string.Format("Coordination  Parameter error:\n{0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Same pattern again, applied to the WaitEdge field.
        /// </summary>
        public WaitEvent WaitEdge
        {
            get
            {
                try
                {
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();
                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // Unvalidated cast, so any uint the library holds is returned as a WaitEvent.
                    return (WaitEvent)coordination_params.WaitEdge;
                }
                catch (Exception ex)
                {
                    throw new LibraryException(string.Format("Coordination Parameter error:\n{0}", ex.Message));
                }
            }
            set
            {
                try
                {
                    ScanPackHelper.SPK_RC spk_rc = 0;
                    ScanPackHelper.ScanPackLib.Coordination_params_type coordination_params = new ScanPackHelper.ScanPackLib.Coordination_params_type();
                    if (sdh == 0)
                    {
                        throw new LibraryException(string.Format("no scanner connected"));
                    }
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_get_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_get_coordination_parameters: {0}", spk_rc));
                    }
                    // Only WaitEdge is replaced before the record is written back.
                    coordination_params.WaitEdge = (uint)value;
                    spk_rc = (ScanPackHelper.SPK_RC)ScanPackHelper.ScanPackLib.spk_set_coordination_parameters(sdh, ref coordination_params);
                    if (spk_rc != 0)
                    {
                        throw new LibraryException(string.Format("Error calling ScanPackLib.spk_set_coordination_parameters: {0}", spk_rc));
                    }
                }
                catch (Exception ex)
                {
                    // As in the other accessors, the caller receives only a LibraryException
                    // carrying the nested message text.
                    throw new LibraryException(string.Format("Coordination  Parameter error:\n{0}", ex.Message));
                }
            }
        }
    }
}
