/*
 * Wraps one scanner driven through the ScanPackLib native library in a disposable object. One
 * constructor finds a scanner by name and opens its sync-domain handle; the other adopts a handle
 * that is already open. Both then build the parameter, port and axis helper objects on that same
 * handle. Nearly every member is a thin native call whose nonzero return code becomes a
 * LibraryException, and each public member rewraps errors under its own label, so a deep failure
 * reaches the caller as a stack of labelled lines. Jobs are sent by choosing a mode with a Config
 * overload and then calling Output, which may block on spk_wait. File recording, Close and Dispose
 * first park the beam at the origin and poll IsDone before touching the dump file or the handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ScanPackHelper;

namespace PriraTor
{
	using size_t = UInt32;

	/// <summary>Main Class to controll the scanner.</summary>
	public class Scanner : Support, IDisposable
	{
		/// <summary>
		/// Native sync-domain handle shared with every helper object built in the constructors.
		/// Zero means no scanner: most members check for it before any native call, and close sets
		/// it back to zero once the domain is released.
		/// </summary>
		uint sdh;

		/// <summary>
		/// Set by FileOpen and FileOpenData only after the dump file opens, and cleared by
		/// FileClose and FileCloseData. It does not record which kind of dump file is open.
		/// </summary>
		bool m_OutToFile;

		/// <summary>
		/// Cached copy of the units last accepted by SetUnits. The Units getter returns this value
		/// without asking the library.
		/// </summary>
		Units m_units;

		/// <summary>
		/// Scanner name, taken from the constructor argument or from the sync-domain descriptor.
		/// The file methods use it, with trailing dots trimmed, as a folder under the data
		/// directory.
		/// </summary>
		string m_name;


		/// <summary>Parameter group for defining vectors.</summary>
		public VectorParameters VectorParameters;

		/// <summary>Parameter group for defining points.</summary>
		public PointParameters PointParameters;

		/// <summary>Parameter group for defining raster scan.</summary>
		public RasterParameters RasterParameters;

		/// <summary>Parameter group for defining wobble.</summary>
		public WobbleParameters WobbleParameters;

		/// <summary>User Port C</summary>
		public PortC PortC;

		/// <summary>Motor controller Port A</summary>
		public PortA PortA;

		/// <summary>Motor controller Port B</summary>
		public PortB PortB;

		/// <summary>User Port F</summary>
		public PortF PortF;

		/// <summary>Rotary axis interface</summary>
		public Rotary Rotary;

		/// <summary>Stage interface</summary>
		public Stage Stage;

		/// <summary>Coordination interface</summary>
		public Coordination Coordination;

		/// <summary>Spinning mirror interface</summary>
		public Polygon Polygon;

		/// <summary>Pulse-picker interface</summary>
		public LaserInfo LaserInfo;

		/// <summary>Current waiting events to be used in pair with Wait</summary>
		const WaitEvent WaitEventMask = WaitEvent.StartBit | WaitEvent.GPI0 | WaitEvent.GPI1 | WaitEvent.GPI2 | WaitEvent.GPI3
												   | WaitEvent.InViewX | WaitEvent.InViewY | WaitEvent.InViewZ
												   | WaitEvent.EncodResetA | WaitEvent.EncodResetB | WaitEvent.EncodResetC
												   | WaitEvent.MoveDoneA | WaitEvent.MoveDoneB | WaitEvent.MoveDoneC | WaitEvent.CoordinateDone
												   | WaitEvent.PolygonAtSpeed | WaitEvent.PolygonPllLocked
												   | WaitEvent.RasterDone;

		/// <summary>
		/// Enum Specifair che se lo scanner sta scrivendo o meno in un file
		/// </summary>
		public bool OutputToFile
		{
			get
			{
				return m_OutToFile;
			}
		}

		/// <summary>
		/// Enum Specifair il nome dello scanner
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
		}

		/// <summary>
		/// Enum Specifies laser pulse period.
		/// </summary>
		public float TimePeriod
		{
			get
			{
				// Reads the whole system-parameter block on every call and returns only its
				// timePeriod field. Any failure, including a nonzero return code, is rethrown
				// under the TimePeriod label.
				try
				{
					SPK_RC rc;

					SystemParams sys_params = new SystemParams();
					size_t stat = ScanPackLib.spk_get_system_parameters(
						sdh, ref sys_params);
					rc = (SPK_RC)stat;
					if (stat != 0)
					{
						throw new LibraryException(
							string.Format("Error calling ScanPackLib.spk_get_system_parameters ({1}), Handle: {0}.",
							/* 			*/ sdh, rc));
					}
					return sys_params.timePeriod;
				}
				catch (Exception e)
				{
					throw new LibraryException(
						string.Format("TimePeriod error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Get the Scanner's device handle
		/// </summary>
		public UInt32 Handle
		{
			get
			{
				return sdh;
			}
		}


		/// <summary>
		/// Last position the beam was sent to, as far as this class knows. Park sets it to the
		/// target, and the list overloads of Output without properties set it to the last point or
		/// the end of the last vector. The property-based Output overloads, Preview and the raster
		/// calls leave it unchanged.
		/// </summary>
		Point m_pos = new Point(0, 0, 0);

		/// <summary>
		/// Scanner class constructor
		/// </summary>
		/// <param name="name">Driver name</param>
		/// <param name="lock_on_creation">True to lock the EVRARIA Scan library to this user</param>
		/// <param name="units">Specifies whether the units are to be MM or INCHES</param>
		public Scanner(
		/* 			*/string name,
		/* 			*/bool lock_on_creation,
		/* 			*/Units units)
		{
			// The order matters. The library is initialised and the scanner found before sdh holds
			// a handle, so the helper objects, Lock and InitScanner all act on a live domain, and
			// units are applied before InitScanner runs.
			try
			{
				UInt32 rc = ScanPackLib.InitLaserLIB();
				{
					SPK_RC spk_rc = (SPK_RC)rc;
					if (rc != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.InitLaserLIB: {0}", spk_rc));
				}

				//	Find Scanner

				Int32 t = 500;
				// Polls spk_check_scanner every 500 ms. Checks run at elapsed 0, 500, up to 5000
				// ms; when elapsed reaches 5500 it exceeds 500 * 10 and the constructor throws
				// "<name> not found", so a scanner that never appears costs about 5.5 s. A nonzero
				// return code aborts at once instead of retrying.
				Int32 elapsed = 0;
				while (true)
				{
					if (elapsed > t * 10)
					{
						throw new LibraryException(string.Format(
						/* 			*/ "{0} not found", name));
					}

					// found is reset to zero on every pass, so only the current check can end the
					// loop.
					UInt32 found = 0;
					UInt32 stat = ScanPackLib.spk_check_scanner(name, ref found);
					{
						SPK_RC spk_rc = (SPK_RC)stat;
						if (stat != 0)
							throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.spk_check_scanner ({1}): {0}.",
							/* 			*/spk_rc, name));
					}
					if (found > 0) break;
					Thread.Sleep(t);
					elapsed += t;
				}

				// Fills sdh with the handle for the named scanner. From here on the catch block
				// has a handle to release if any later step fails.
				UInt32 stat2 = ScanPackLib.spk_get_sync_domain(name, ref sdh);
				{
					SPK_RC spk_rc = (SPK_RC)stat2;
					if (stat2 != 0)
						throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.spk_get_sync_domain ({1}): {0}.",
							/* 			*/spk_rc, name));
				}
				m_name = name;

				// Every helper group receives the same handle value, so they all address the same
				// scanner as this object.
				VectorParameters = new VectorParameters(sdh);
				PointParameters = new PointParameters(sdh);
				WobbleParameters = new WobbleParameters(sdh);
				RasterParameters = new RasterParameters(sdh);
				PortA = new PortA(sdh);
				PortB = new PortB(sdh);
				PortC = new PortC(sdh);
				PortF = new PortF(sdh);
				Rotary = new Rotary(sdh);
				Stage = new Stage(sdh);
				Polygon = new Polygon(sdh);
				LaserInfo = new LaserInfo(sdh);
				Coordination = new Coordination(sdh);

				// Locking needs the handle, which is why it comes after spk_get_sync_domain. If
				// the lock times out, the exception reaches the catch, which closes the domain.
				if (lock_on_creation)
					Lock();

				//	Setup scanner

				Units = units;

				// InitScanner is the final setup step and runs after the units have been applied.
				size_t stat4 = ScanPackLib.InitScanner(sdh);
				{
					SPK_RC spk_rc = (SPK_RC)stat4;
					if (stat4 != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.InitScanner: {0}", spk_rc));
				}
			}
			catch (Exception e)
			{
				// Cleanup on any failure. If a handle was obtained it is closed and sdh is zeroed,
				// so a half-built Scanner holds no open domain. If closing also fails, both
				// messages are combined into one exception; otherwise the original message is
				// rethrown under the "Scanner error" label.
				if (sdh != 0)
				{
					size_t stat = ScanPackLib.spk_close_sync_domain(sdh);
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
					{
						sdh = 0;
						throw new LibraryException(string.Format(
						/* 			*/ "Scanner error:\n{0}\n"
						/* 				*/ + "Error calling ScanPackLib.spk_close_sync_domain: {1}", e.Message, spk_rc));
					}
					sdh = 0;
				}
				throw new LibraryException(string.Format("Scanner error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Scanner class constructor
		/// </summary>
		/// <param name="Sdh">Driver handle</param>
		public Scanner(UInt32 Sdh)
		{
			// Adopts a handle opened elsewhere. The handle is validated, its descriptor is read
			// for the name, and only then is it stored in sdh and shared with the helper objects.
			try
			{
				SPK_RC spk_rc;

				UInt32 flags = 0;
				// Used here as a validity test: only the return code is examined, and flags is not
				// read afterwards.
				UInt32 stat1 = ScanPackLib.spk_check_sync_domain(Sdh, ref flags);
				{
					spk_rc = (SPK_RC)stat1;
					if (stat1 != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_check_sync_domain({1}): {0}.",
						/* 			*/spk_rc, Sdh));
				}

				ScanPackLib.SyncDomainDescriptor s = new ScanPackLib.SyncDomainDescriptor();
				// The descriptor supplies the scanner name, since this constructor receives no
				// name of its own.
				UInt32 stat2 = ScanPackLib.spk_get_sync_domain_descriptor(Sdh, ref s);
				{
					spk_rc = (SPK_RC)stat2;
					if (stat2 != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_get_sync_domain_descriptor({1}): {0}.",
						/* 			*/spk_rc, Sdh));
				}
				m_name = s.name;


				// sdh is assigned only after both checks succeed, so the catch block never closes
				// a handle that failed validation. A failure after this point, such as in
				// GetUnits, does close the handle the caller passed in.
				sdh = Sdh;

				VectorParameters = new VectorParameters(sdh);
				PointParameters = new PointParameters(sdh);
				WobbleParameters = new WobbleParameters(sdh);
				RasterParameters = new RasterParameters(sdh);
				PortA = new PortA(sdh);
				PortB = new PortB(sdh);
				PortC = new PortC(sdh);
				PortF = new PortF(sdh);
				Rotary = new Rotary(sdh);
				Polygon = new Polygon(sdh);
				LaserInfo = new LaserInfo(sdh);
				Stage = new Stage(sdh);
				Coordination = new Coordination(sdh);

				// Units are read back from the library rather than passed in. Assigning them
				// through the Units setter calls SetUnits again with the same value and fills
				// m_units.
				UInt32 u = 0;
				UInt32 stat = ScanPackLib.GetUnits(ref u);
				{
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.GetUnits()"));
				}
				Units = (Units)u;
			}
			catch (Exception e)
			{
				// Same cleanup as the name-based constructor: release the domain if sdh was set,
				// zero it, and report either both failures or the original one.
				if (sdh != 0)
				{
					size_t stat = ScanPackLib.spk_close_sync_domain(sdh);
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
					{
						sdh = 0;
						throw new LibraryException(string.Format(
						/* 			*/ "Scanner error:\n{0}\n"
						/* 				*/ + "Error calling ScanPackLib.spk_close_sync_domain: {1}", e.Message, spk_rc));
					}
					sdh = 0;
				}
				throw new LibraryException(string.Format("Scanner error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Disposes the scanner class
		/// </summary>
		~Scanner()
		{
			// The finalizer calls Dispose, which closes without throwing. A Scanner that was never
			// closed therefore still tries to park, unlock and release its domain when collected.
			Dispose();
		}

		/// <summary>
		/// Gets the size of the scanner's physical electronic canvas
		/// </summary>
		public Vector CanvasSize
		{
			get
			{
				try
				{
					// The canvas comes back as a line segment. Its start and end X and Y become
					// the two corners of the returned Vector; the Z values are not used.
					Linesegment_type canvas = new Linesegment_type();
					ScanPackLib.spk_get_canvas_size(sdh, ref canvas);
					return new Vector(canvas.Start.x, canvas.Start.y, canvas.End.x, canvas.End.y);
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("CanvasSize error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Reads the current status of the scanner
		/// </summary>
		ScanPackLib.Bridge_status_t ReadBridgeStatus(string caller)
		{
			// Shared by every status property. Each call makes one native status read, so reading
			// OutByteCount and then OutFrameCount gives two separate snapshots that may disagree
			// while a job is running. The caller string only labels the error message.
			SPK_RC spk_rc;
			ScanPackLib.Bridge_status_t status = new ScanPackLib.Bridge_status_t();

			// The handle check lives here, so the status properties that go through this method
			// need no check of their own.
			if (sdh == 0)
				throw new LibraryException(string.Format(
				/* 			*/"No scanner connected"));
			UInt32 stat = ScanPackLib.spk_get_sync_domain_status(sdh, ref status);
			{
				spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_get_sync_domain_status ({0}): {1}", caller,
					/* 			*/spk_rc));
			}
			return status;
		}

		/// <summary>
		/// Gets detailed error status from the scanner
		/// </summary>
		public ErrorBits Error
		{
			get
			{
				try
				{
					// Keeps only the six error flags named here from the Warning word and drops
					// every other bit. A Warning word with only other bits set therefore reads as
					// no error.
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("Error");
					ErrorBits eb = 0;
					eb = ErrorBits.Cmd | ErrorBits.FifoUnderrun | ErrorBits.FifoOverrun
					/* 	 */ | ErrorBits.XServo | ErrorBits.YServo | ErrorBits.ZServo;
					return (ErrorBits)(status.Warning & (UInt32)eb);
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("ErrorGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets the number of characters that are in the current command waiting to e executed
		/// </summary>
		public UInt32 OutByteCount
		{
			get
			{
				try
				{
					// IsDone depends on this same field: the scanner counts as done when it reads
					// zero.
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("OutByteCount");
					return status.OutByteCount;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutByteCountGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets the number of vectors or points that are in the current command waiting to e executed
		/// </summary>
		public UInt32 OutFrameCount
		{
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("OutFrameCount");
					return status.OutFrameCount;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutFrameCountGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets the ID of the current <see cref="Frame"/> being executed
		/// </summary>
		public UInt32 OutFrameID
		{
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("OutFrameID");
					return status.FrameID;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutFrameIDGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets laser port status
		/// </summary>
		public LaserStatusBits LaserStatus
		{
			get
			{
				// Takes bits 8 to 11 of the Port A value; for example, a value of 0x0A00 gives
				// 0x0A. There is no try/catch here, so an exception from PortA passes through
				// without a label from this class.
				return (LaserStatusBits)((PortA.Value >> 8) & 0x0F);
			}
		}

		/// <summary>
		/// Gets and sets the object ID that is used to filter out a range of LabelDesign commands
		/// </summary>
		public UInt32 MonitorObjectID
		{
			// Get and set go straight to the native object-ID calls and nothing is cached. A read
			// returns what the scanner reports, not what was last written here.
			get
			{
				try
				{
					SPK_RC spk_rc;
					UInt32 id = 0;

					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					size_t stat = ScanPackLib.spk_get_ldd_object_id(sdh, ref id);
					{
						spk_rc = (SPK_RC)stat;
						if (stat != 0)
							throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.spk_get_ldd_object_id: {0}", spk_rc));
					}
					return id;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("MonitorObjectIDGet error:\n{0}", e.Message));
				}
			}

			set
			{
				try
				{
					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					size_t stat = ScanPackLib.spk_set_ldd_object_id(sdh, value);
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_set_ldd_object_id: {0}", spk_rc));
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("MonitorObjectIDSet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets and sets the sequence ID that is used to coordinated scanning events with motion commands
		/// </summary>
		public UInt32 MonitorSequenceID
		{
			// Same pattern as MonitorObjectID: a handle check, one native call, and a nonzero
			// status becomes an exception. The value is not cached.
			get
			{
				try
				{
					SPK_RC spk_rc;
					UInt32 id = 0;

					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					size_t stat = ScanPackLib.spk_get_sequence_id(sdh, ref id);
					{
						spk_rc = (SPK_RC)stat;
						if (stat != 0)
							throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.spk_get_sequence_id: {0}", spk_rc));
					}
					return id;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("MonitorSequenceIDGet error:\n{0}", e.Message));
				}
			}
			set
			{
				try
				{
					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					size_t stat = ScanPackLib.spk_set_sequence_id(sdh, value);
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_set_sequence_id: {0}", spk_rc));
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("MonitorSequenceIDSet error:\n{0}", e.Message));
				}
			}
		}


		/// <summary>
		/// Gets The object id of the current <see cref="LabelDesign"/> being executed
		/// </summary>
		public UInt32 OutObjectID
		{
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("OutObjectID");
					return status.ObjectID;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutObjectIDGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets the number of <see cref="LabelDesign"/> commands in the current job
		/// </summary>
		public UInt32 OutObjectCount
		{
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("OutObjectCount");
					return status.OutObjectCount;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutObjectCountGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets or sets the current job number
		/// </summary>
		public UInt32 OutJobID
		{
			// The getter takes JobID from a bridge status snapshot, while the setter calls
			// spk_set_job_id. The two sides use different native paths.
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("OutJobID");
					return status.JobID;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutJobIdGet error:\n{0}", e.Message));
				}
			}
			set
			{
				try
				{
					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					size_t stat = ScanPackLib.spk_set_job_id(sdh, value);
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_set_job_i: {0}", spk_rc));
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutJobIdSet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets the total number of pixels in the current job
		/// </summary>
		public UInt32 OutJobCount
		{
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("OutJobCount");
					return status.OutJobCount;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("OutJobCountGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets or sets the current units being used by the scanner
		/// </summary>
		public Units Units
		{
			get
			{
				return m_units;
			}
			// SetUnits is called without the handle. m_units changes only after the call returns
			// zero, so a failed set leaves the getter reporting the old units.
			set
			{
				try
				{
					size_t stat = ScanPackLib.SetUnits((UInt32)value);
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.SetUnits: {0}", spk_rc));
					m_units = value;
				}
				catch (Exception e)
				{
					throw new LibraryException(
						string.Format("Units error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Tracks the guide-laser state set through Guide. Laser() clears it, and it is never read
		/// back from the hardware.
		/// </summary>
		bool m_guide;

		/// <summary>
		/// Gets or sets the state of the guide laser
		/// </summary>
		public bool Guide
		{
			get
			{
				return m_guide;
			}
			// True calls TurnOnLaser with LASER_SELECT.GUIDE, and false calls TurnOffLaser.
			// m_guide is updated only when the native call succeeds, so after a failure it keeps
			// its previous state.
			set
			{
				try
				{
					SPK_RC spk_rc;
					if (value)
					{
						size_t stat = ScanPackLib.TurnOnLaser(sdh, ScanPackLib.LASER_SELECT.GUIDE);
						spk_rc = (SPK_RC)stat;
						if (stat != 0)
							throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.TurnOnLaser: {0}", spk_rc));
					}
					else
					{
						size_t stat = ScanPackLib.TurnOffLaser(sdh);
						spk_rc = (SPK_RC)stat;
						if (stat != 0)
							throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.TurnOffLaser: {0}", spk_rc));
					}
					m_guide = value;
				}
				catch (Exception e)
				{
					throw new LibraryException(
						string.Format("Guide error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Initialise the scanner.
		/// </summary>
		public void Initialize()
		{
			// Repeats the InitScanner step that the name-based constructor performs last. The
			// handle-based constructor does not run InitScanner itself.
			try
			{
				size_t stat = ScanPackLib.InitScanner(sdh);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.InitScanner: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(
					string.Format("Initialize error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Flushetet the scanner
		/// </summary>
		public void Flush()
		{
			// Passes straight to spk_flush and wraps a nonzero status. No handle check is made
			// before the call.
			try
			{
				size_t stat = ScanPackLib.spk_flush(sdh);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_flush: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Flush error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Specifies where and what file the scanner should output data to.
		/// </summary>
		/// <param name="FileName">Output file name.</param>
		public void FileOpen(string FileName)
		{
			// Parks at the origin, then polls IsDone every 100 ms for up to 10 s (100 polls) so
			// queued output can finish before recording starts. If the scanner is still busy after
			// 10 s, the method carries on anyway.
			try
			{
				// A failure here surfaces as "FileOpen error:\nScanner.Park error:\nNo scanner
				// connected", because each layer wraps the inner message under its own label.
				Park(new Point(0, 0));
				SPK_RC spk_rc;

				Int32 t1 = 10000;
				Int32 t2 = 100;
				while (!IsDone() && t1 > 0)
				{
					Thread.Sleep(t2);
					t1 -= t2;
				}

				// The default path is SPK_DATA_DIR, then the scanner name with trailing dots
				// trimmed, then FileName plus ".vdf". With name "Head." and FileName "job" this
				// gives %SPK_DATA_DIR%\Head\job.vdf. If FileName carries a directory that exists,
				// FileName is used exactly as given, with no extension added.
				String fn = Environment.GetEnvironmentVariable("SPK_DATA_DIR") + "\\"
				/* 	*/+ m_name.TrimEnd('.') + "\\" + FileName + ".vdf";
				if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(FileName)))
					fn = FileName;
				size_t stat = ScanPackLib.spk_open_vector_dump_file(sdh, fn);
				{
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error Opening File: {0} {1}", fn, spk_rc));
				}
				// Set only after the native open succeeds, so a failed open leaves the previous
				// state.
				m_OutToFile = true;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("FileOpen error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Closes the current output data file.
		/// </summary>
		public void FileClose()
		{
			try
			{
				// Runs the same park-and-wait step as FileOpen before the vector dump file is
				// closed.
				Park(new Point(0, 0));
				SPK_RC spk_rc;

				Int32 t1 = 10000;
				Int32 t2 = 100;
				while (!IsDone() && t1 > 0)
				{
					Thread.Sleep(t2);
					t1 -= t2;
				}

				size_t stat = ScanPackLib.spk_close_vector_dump_file(sdh);
				{
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error closing File: {0}", spk_rc));
				}
				m_OutToFile = false;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("FileClose error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Specifies where and what file the scanner should output data to.
		/// </summary>
		/// <param name="FileName">Output file name.</param>
		public void FileOpenData(string FileName)
		{
			try
			{
				Park(new Point(0, 0));
				SPK_RC spk_rc;

				Int32 t1 = 10000;
				Int32 t2 = 100;
				while (!IsDone() && t1 > 0)
				{
					Thread.Sleep(t2);
					t1 -= t2;
				}

				// Missing parts of the name get defaults. ".csv" has no base name and becomes
				// Data.csv; "run" has no extension and becomes run.xyz. Both are placed under
				// %SPK_DATA_DIR%\<scanner name>.
				String fn1 = System.IO.Path.GetFileNameWithoutExtension(FileName);
				if (fn1 == "") fn1 = "Data";
				String fn2 = System.IO.Path.GetExtension(FileName);
				if (fn2 == "") fn2 = ".xyz";

				String fn = Environment.GetEnvironmentVariable("SPK_DATA_DIR") + "\\"
				/* 	*/+ m_name.TrimEnd('.') + "\\" + fn1 + fn2;
				// As in FileOpen, a FileName whose directory exists is used verbatim, so the
				// defaults above apply only to the data-directory path.
				if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(FileName)))
					fn = FileName;
				size_t stat = ScanPackLib.spk_open_point_dump_file(sdh, fn);
				{
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error Opening File: {0} {1}", fn, spk_rc));
				}
				m_OutToFile = true;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("FileOpenData error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Closes the current output data file.
		/// </summary>
		public void FileCloseData()
		{
			try
			{
				// Park and wait as in FileOpenData, then close the point dump file and clear
				// m_OutToFile.
				Park(new Point(0, 0));
				SPK_RC spk_rc;

				Int32 t1 = 10000;
				Int32 t2 = 100;
				while (!IsDone() && t1 > 0)
				{
					Thread.Sleep(t2);
					t1 -= t2;
				}

				size_t stat = ScanPackLib.spk_close_point_dump_file(sdh);
				{
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error closing File: {0}", spk_rc));
				}
				m_OutToFile = false;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("FileCloseData error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Rasters the scanner.
		/// </summary>
		/// <param name="FileName">Raster file name.</param>
		public void SendFile(string FileName)
		{
			// Splits FileName into its directory and file name, and asks the library to copy that
			// file toward the scanner into a fixed directory. It does not check the handle, park,
			// or wait for the scanner.
			try
			{
				SPK_RC spk_rc;
				String dir = "/home/laser/";

				String SourceDir = System.IO.Path.GetDirectoryName(FileName);
				String SourceFileName = System.IO.Path.GetFileName(FileName);


				size_t stat = ScanPackLib.spk_copy_file(sdh, SourceFileName, SourceDir, dir, CopyDirection.TO_LASER);
				{
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error Sending File to Scanner: {0} {1}", SourceFileName, spk_rc));
				}
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Send File Error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of vectors
		/// </summary>
		/// <param name="vectors">Vectors that are to be exceuted</param>
		public void Preview(VectorList vectors)
		{
			// Unlike Output, Preview first enables the laser with LASER_SELECT.GUIDE. It always
			// waits with spk_wait after sending and does not update m_pos.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat1 = ScanPackLib.EnableLaser(sdh, ScanPackLib.LASER_SELECT.GUIDE);
				SPK_RC spk_rc = (SPK_RC)stat1;
				if (stat1 != 0)
					throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.EnableLaser: {0}", spk_rc));

				size_t stat2 = ScanPackLib.spk_output_vectors(sdh, vectors.ToArrayOfFloats(), vectors.Count);
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_vectors: {0}", spk_rc));

				size_t stat3 = ScanPackLib.spk_wait(sdh, 0);
				spk_rc = (SPK_RC)stat3;
				if (stat3 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Preview error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of points
		/// </summary>
		/// <param name="points">Points to be exeuted</param>
		public void Preview(PointList points)
		{
			// Same steps as the vector Preview: enable LASER_SELECT.GUIDE, send the points
			// converted by ToArrayOfPoint_3d_type, then wait.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat1 = ScanPackLib.EnableLaser(sdh, ScanPackLib.LASER_SELECT.GUIDE);
				SPK_RC spk_rc = (SPK_RC)stat1;
				if (stat1 != 0)
					throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.EnableLaser: {0}", spk_rc));

				size_t stat2 = ScanPackLib.spk_output_points(sdh, points.ToArrayOfPoint_3d_type(), points.Count);
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_vectors: {0}", spk_rc));

				size_t stat3 = ScanPackLib.spk_wait(sdh, 0);
				spk_rc = (SPK_RC)stat3;
				if (stat3 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Preview error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of vectors
		/// </summary>
		/// <param name="vectors">Vectors that are to be exceuted</param>
		/// <param name="terminate">if true the scanner will wait until the vector command is done before moving on, used if the program only has a single vector command or only wants to wait when all vector commands are completed</param>
		public void Output(VectorList vectors, bool terminate = true)
		{
			// Sends the vectors under whatever marking configuration is already active and does
			// not enable the laser. With terminate false it returns as soon as the vectors are
			// queued, so several calls can be chained before one final wait.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat2 = ScanPackLib.spk_output_vectors(sdh, vectors.ToArrayOfFloats(), vectors.Count);
				SPK_RC spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_vectors: {0}", spk_rc));

				if (terminate)
				{
					size_t stat1 = ScanPackLib.spk_wait(sdh, 0);
					spk_rc = (SPK_RC)stat1;
					if (stat1 != 0)
						throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
				}
				// An empty list leaves m_pos as it was. Otherwise m_pos becomes the end of the
				// last vector, recorded after any wait.
				if (vectors.Count > 0)
					m_pos = vectors.Element(vectors.Count - 1).End;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Output(VectorList) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of points
		/// </summary>
		/// <param name="points">Points that are to be exeuted</param>
		/// <param name="terminate">if true the scanner will wait until the vector command is done before moving on, used if the program only has a single vector command or only wants to wait when all vector commands are completed</param>
		public void Output(PointList points, bool terminate = true)
		{
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat1 = ScanPackLib.spk_output_points(sdh, points.ToArrayOfPoint_3d_type(), points.Count);
				SPK_RC spk_rc = (SPK_RC)stat1;
				if (stat1 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_points: {0}", spk_rc));

				if (terminate)
				{
					size_t stat = ScanPackLib.spk_wait(sdh, 0);
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
				}
				// An empty list leaves m_pos unchanged. Otherwise m_pos becomes the last point of
				// the list.
				if (points.Count > 0)
					m_pos = points.Element(points.Count - 1);
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Output(PointList) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of points
		/// </summary>
		/// <param name="points">Points that are to be exeuted</param>
		/// <param name="properties">properties used by the points command</param>
		public void Output(PointList points, OutputPointsProperties properties)
		{
			try
			{
				// The pitch passed to Config comes from the list itself,
				// MinimumSpacingBetweenAdjacentPoints, not from the properties. The handle check
				// happens inside Config, before anything is sent.
				Config(properties, points.MinimumSpacingBetweenAdjacentPoints);

				size_t stat1 = ScanPackLib.spk_output_points(sdh, points.ToArrayOfPoint_3d_type(), points.Count);
				SPK_RC spk_rc = (SPK_RC)stat1;
				if (stat1 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_points: {0}", spk_rc));

				size_t stat2 = ScanPackLib.spk_wait(sdh, 0);
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Output(PointList) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of vectors
		/// </summary>
		/// <param name="vectors">Vectors that are to be exceuted</param>
		/// <param name="properties">properties used by the vectors command</param>
		public void Output(VectorList vectors, OutputVectorsProperties properties)
		{
			try
			{
				// Config switches to vector marking with these properties first. This overload
				// always waits and leaves m_pos unchanged.
				Config(properties);

				size_t stat1 = ScanPackLib.spk_output_vectors(sdh, vectors.ToArrayOfFloats(), vectors.Count);
				SPK_RC spk_rc = (SPK_RC)stat1;
				if (stat1 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_vectors: {0}", spk_rc));

				size_t stat2 = ScanPackLib.spk_wait(sdh, 0);
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Output(VectorList) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of points
		/// </summary>
		/// <param name="points">Points that are to be exeuted</param>
		/// <param name="properties">properties used by the points command</param>
		public void Output(PointList points, WeldPointsProperties properties)
		{
			try
			{
				// Configures point welding, sends the points, then always waits. m_pos is not
				// updated.
				Config(properties);

				size_t stat1 = ScanPackLib.spk_output_points(sdh, points.ToArrayOfPoint_3d_type(), points.Count);
				SPK_RC spk_rc = (SPK_RC)stat1;
				if (stat1 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_points: {0}", spk_rc));

				size_t stat2 = ScanPackLib.spk_wait(sdh, 0);
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Output(PointList) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of vectors
		/// </summary>
		/// <param name="vectors">Vectors that are to be exceuted</param>
		/// <param name="properties">properties used by the vectors command</param>
		public void Output(VectorList vectors, WeldVectorsProperties properties)
		{
			try
			{
				// Configures vector welding once for the whole list. The energy-offset overloads
				// below reconfigure once per run instead.
				Config(properties);

				size_t stat1 = ScanPackLib.spk_output_vectors(sdh, vectors.ToArrayOfFloats(), vectors.Count);
				SPK_RC spk_rc = (SPK_RC)stat1;
				if (stat1 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_vectors: {0}", spk_rc));

				size_t stat2 = ScanPackLib.spk_wait(sdh, 0);
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Output(VectorList) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of vectors
		/// </summary>
		/// <param name="vectors">Vectors that are to be exceuted</param>
		/// <param name="properties">properties used by the vectors command</param>
		/// <param name="energy_offset">energy level for each vector as a percentage where 0 is the nominal value</param>
		public void Output(VectorList vectors, WeldVectorsProperties properties,
		/* 		 */ float[] energy_offset)
		{
			// Supplies a zero-filled alternate offset array of the same length, so the alternate
			// power stays nominal: a * (100 + 0) / 100 = a.
			float[] energy_offset_alt = new float[vectors.Count];
			Output(vectors, properties, energy_offset, /* 			 */energy_offset_alt);
		}

		/// <summary>
		/// Outputs the selected list of vectors
		/// </summary>
		/// <param name="vectors">Vectors that are to be exceuted</param>
		/// <param name="properties">properties used by the vectors command</param>
		/// <param name="energy_offset">energy level for each vector as a percentage where 0 is the nominal value</param>
		/// <param name="energy_offset_alt">alt energy level for each vector as a percentage where 0 is the nominal value</param>
		public void Output(VectorList vectors, WeldVectorsProperties properties,
		/* 		 */ float[] energy_offset, float[] energy_offset_alt)
		{
			try
			{
				// Stride of each vector in vecs2. The copy loops below fill six consecutive slots
				// per vector: start X, Y, Z, then end X, Y, Z.
				Int32 pts = Point.Dimensions * Vector.PointsPerVector;
				vectors.ToArrayOfFloats();

				SPK_RC spk_rc;
				// e and a are the bases the percentage offsets are applied to. e0 and a0 hold the
				// same values for restoring properties afterwards.
				float e = properties.LaserPower;
				float a = properties.LaserPowerAlt;
				float e0 = properties.LaserPower;
				float a0 = properties.LaserPowerAlt;

				// energy_offset and energy_offset_alt must have one entry per vector; otherwise nothing is configured or
				// sent.
				if (vectors.vectors.Count != energy_offset.Count() || vectors.vectors.Count != energy_offset_alt.Count())
				{
					throw new LibraryException(string.Format(
					/* 			*/ "Error: vectors and energy_offset must have the same number of elements"));
				}

				// count marks the first vector of the current run. prev_offset and prev_offset_alt
				// hold that run's offsets and start from index 0.
				Int32 count = 0;
				float prev_offset = energy_offset[count];
				float prev_offset_alt = energy_offset_alt[count];
				for (int i = 0; i < vectors.vectors.Count(); i++)
				{
					// A run ends at the first index whose offset or alternate offset differs from
					// the run's. Example with LaserPower 50 and offsets 0, 0, 10, 10, 10: at i =
					// 2, vectors 0 and 1 go out at 50 * (100 + 0) / 100 = 50, count becomes 2 and
					// prev_offset becomes 10. At i = 4 the last-element branch sends vectors 2 to
					// 4 at 50 * 110 / 100 = 55.
					if (energy_offset[i] != prev_offset || energy_offset_alt[i] != prev_offset_alt)
					{
						Int32 num_vecs = i - count;
						float[] vecs2 = new float[num_vecs * pts];
						for (int j = count; j < count + num_vecs; j++)
						{
							vecs2[(j - count) * pts] = vectors.vectors.ElementAt(j).Start.X;
							vecs2[(j - count) * pts + 1] = vectors.vectors.ElementAt(j).Start.Y;
							vecs2[(j - count) * pts + 2] = vectors.vectors.ElementAt(j).Start.Z;
							vecs2[(j - count) * pts + 3] = vectors.vectors.ElementAt(j).End.X;
							vecs2[(j - count) * pts + 4] = vectors.vectors.ElementAt(j).End.Y;
							vecs2[(j - count) * pts + 5] = vectors.vectors.ElementAt(j).End.Z;
						}
						// Each run is configured with its own scaled power just before its vectors
						// are sent, so ConfigVectWeld is called once per run. The offset is a
						// percentage: -20 gives 80 % of nominal.
						properties.LaserPower = e * (100f + prev_offset) / 100f;
						properties.LaserPowerAlt = a * (100f + prev_offset_alt) / 100f;
						Config(properties);

						size_t stat1 = ScanPackLib.spk_output_vectors(sdh, vecs2, num_vecs);
						spk_rc = (SPK_RC)stat1;
						if (stat1 != 0)
						{
							// On a native failure the nominal powers are restored before throwing,
							// so properties does not keep a scaled value.
							properties.LaserPower = e0;
							properties.LaserPowerAlt = a0;
							throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.spk_output_vectors: {0}", spk_rc));
						}
						count = i;
						prev_offset = energy_offset[count];
						prev_offset_alt = energy_offset_alt[count];
					}
					// The last index always closes the final run, including a run that was only
					// just started above. A one-vector list goes out here on its own.
					if (i == vectors.vectors.Count() - 1)
					{
						Int32 num_vecs = i - count + 1;
						float[] vecs2 = new float[num_vecs * pts];
						for (int j = count; j < count + num_vecs; j++)
						{
							vecs2[(j - count) * pts] = vectors.vectors.ElementAt(j).Start.X;
							vecs2[(j - count) * pts + 1] = vectors.vectors.ElementAt(j).Start.Y;
							vecs2[(j - count) * pts + 2] = vectors.vectors.ElementAt(j).Start.Z;
							vecs2[(j - count) * pts + 3] = vectors.vectors.ElementAt(j).End.X;
							vecs2[(j - count) * pts + 4] = vectors.vectors.ElementAt(j).End.Y;
							vecs2[(j - count) * pts + 5] = vectors.vectors.ElementAt(j).End.Z;
						}
						properties.LaserPower = e * (100f + prev_offset) / 100f;
						properties.LaserPowerAlt = a * (100f + prev_offset_alt) / 100f;
						Config(properties);

						size_t stat1 = ScanPackLib.spk_output_vectors(sdh, vecs2, num_vecs);
						spk_rc = (SPK_RC)stat1;
						if (stat1 != 0)
						{
							properties.LaserPower = e0;
							properties.LaserPowerAlt = a0;
							throw new LibraryException(string.Format(
							/* 			*/ "Error calling ScanPackLib.spk_output_vectors: {0}", spk_rc));
						}
					}
				}
				// The nominal powers are restored, then one spk_wait covers all the runs that were
				// sent.
				properties.LaserPower = e0;
				properties.LaserPowerAlt = a0;
				size_t stat2 = ScanPackLib.spk_wait(sdh, 0);
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Output(VectorList) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Outputs the selected list of rasters
		/// </summary>
		/// <param name="rasters">Rasters that are to be exeuted</param>
		/// <param name="rasterProperties">Raster Properties used by the rasters</param>
		/// <param name="terminate">if true the scanner will wait until the raster execution is done before moving on, used if the program only has a single raster command or only wants to wait when all raster commands are completed</param>
		public void Output(RasterList rasters, RasterProperties rasterProperties, bool terminate = true)
		{
			// Configures raster mode once, then sends every raster through the shared list loop.
			Config(rasterProperties);
			Output(rasters, terminate);
		}

		/// <summary>
		/// Outputs the selected raster
		/// </summary>
		/// <param name="raster">raster that is to be exeuted</param>
		public void Output(Raster raster)
		{
			// Reads the current PixelCount and writes it back only when this raster's NPixels
			// differs, so consecutive rasters of the same width do not reconfigure it. Example:
			// with PixelCount 512 and a raster of 256 pixels, it is set to 256 before sending.
			int size = RasterParameters.PixelCount;
			if (sdh == 0)
				throw new LibraryException(string.Format(
				/* 			*/"No scanner connected"));

			SPK_RC spk_rc;

			// The raster is positioned by its centre point, copied field by field into the native
			// point struct.
			Point_3d_type mid = new Point_3d_type();
			mid.x = raster.Center.X;
			mid.y = raster.Center.Y;
			mid.z = raster.Center.Z;

			if (size != raster.NPixels)
			{
				size = (int)raster.NPixels;
				RasterParameters.PixelCount = size;
			}

			// NWords and PixelArray are passed as they are. This overload never waits or parks and
			// does not update m_pos.
			UInt32 nwords = raster.NWords;
			size_t[] img = raster.PixelArray;
			size_t stat2 = ScanPackLib.spk_output_raster(sdh, ref mid
			/* 			*/, nwords, img);
			{
				spk_rc = (SPK_RC)stat2;
				if (stat2 != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_output_raster: {0}", spk_rc));
			}
		}
		/// <summary>
		/// Outputs the selected list of rasters
		/// </summary>
		/// <param name="rasters">Rasters that are to be exeuted</param>
		/// <param name="terminate">if true the scanner will wait until the raster execution is done before moving on, used if the program only has a single raster command or only wants to wait when all raster commands are completed</param>
		public void Output(RasterList rasters, bool terminate = true)
		{
			// Rasters are sent in list order. An exception from any of them ends the loop, so
			// later rasters are not sent and no park follows.
			for (int i = 0; i < rasters.Count; i++)
			{
				Output(rasters.m_rasters[i]);
			}
			// With terminate true, the head is parked at the origin through spk_park, passing 1
			// and a zero point. No raster path here calls spk_wait.
			Point_3d_type pos = new Point_3d_type();
			pos.x = 0;
			pos.y = 0;
			pos.z = 0;
			if (terminate)
			{
				size_t stat = ScanPackLib.spk_park(sdh, 1, ref pos);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_park: {0}", spk_rc));
			}
		}

		/// <summary>
		/// Configures the points for output
		/// </summary>
		/// <param name="properties">Output point properties</param>
		/// <param name="pitch">Spacing between adjacent points</param>
		public void Config(OutputPointsProperties properties, float pitch)
		{
			// Marking configuration for points. Energy, pitch and relative speed come from the
			// caller, and Frequency and PulseWidth are always zero. The struct is filled before
			// the handle check, so a missing scanner is reported without any native call.
			try
			{
				SPK_RC spk_rc;

				ScanPackLib.Marker_Config mc = new ScanPackLib.Marker_Config();
				mc.Energy = properties.PulseEnergy;
				mc.Pitch = pitch;
				mc.RelSpeed = RelativeSpeed(properties.Opt);    //	Percentage (%)
				mc.Frequency = 0;
				mc.PulseWidth = 0;
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat = ScanPackLib.ConfigPointsMark(sdh, ref mc);
				spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.ConfigPoints: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Config(OutputPointsProperties) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Configures the vectors for output
		/// </summary>
		/// <param name="properties">Output vector properties</param>
		public void Config(OutputVectorsProperties properties)
		{
			// Uses the same Marker_Config as for points, but pitch, frequency and pulse width all
			// come from the properties, and the call is ConfigVectorsMark.
			try
			{
				SPK_RC spk_rc;

				ScanPackLib.Marker_Config mc = new ScanPackLib.Marker_Config();
				mc.Energy = properties.PulseEnergy;
				mc.Pitch = properties.Pitch;
				mc.RelSpeed = RelativeSpeed(properties.Opt);    //	Percentage (%)
				mc.Frequency = properties.Frequency;
				mc.PulseWidth = properties.PulseWidth;
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat = ScanPackLib.ConfigVectorsMark(sdh, ref mc);
				spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.ConfigVectors: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Config(OutputVectorsProperties) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Configures the vectors for output
		/// </summary>
		/// <param name="properties">Output vector properties</param>
		public void Config(WeldVectorsProperties properties)
		{
			// Copies the keyhole, main weld and wobble groups field by field; the wobble type enum
			// is passed as its underlying number. This is the call the energy-offset Output
			// repeats for each run with scaled powers.
			try
			{
				SPK_RC spk_rc;

				ScanPackLib.Weld_Config_Data mc = new ScanPackLib.Weld_Config_Data();
				mc.KeyHoleTime = properties.Keyhole.Time;
				mc.KeyHoleDelay = properties.Keyhole.Delay;
				mc.KeyHoleLaserPower = properties.Keyhole.LaserPower;
				mc.KeyHolePulseWidth = properties.Keyhole.PulseWidth;
				mc.KeyHolePulseFreq = properties.Keyhole.PulseFrequency;
				mc.WeldVelocity = properties.Velocity;
				mc.WeldLaserPower = properties.LaserPower;
				mc.WeldLaserPowerAlt = properties.LaserPowerAlt;
				mc.WeldPulseFreq = properties.PulseFrequency;
				mc.WeldPulseWidth = properties.PulseWidth;
				mc.WobbleType = (UInt32)properties.Wobble.Type;
				mc.WobbleFreq = properties.Wobble.Frequency;
				mc.WobbleAmplitude = properties.Wobble.Amplitude;
				mc.WobbleTimeDelay = properties.Wobble.TimeDelay;
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat = ScanPackLib.ConfigVectWeld(sdh, ref mc);
				spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.ConfigVectWeld: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Config(WeldVectorsProperties) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Configures the points for output
		/// </summary>
		/// <param name="properties">Output points properties</param>
		public void Config(WeldPointsProperties properties)
		{
			// Point welding has a weld time instead of a velocity and no keyhole group. The wobble
			// settings are copied the same way as for vectors.
			try
			{
				SPK_RC spk_rc;

				ScanPackLib.Weld_Point_Config_Data mc = new ScanPackLib.Weld_Point_Config_Data();
				mc.WeldTime = properties.Time;
				mc.WeldLaserPower = properties.LaserPower;
				mc.WeldLaserPowerAlt = properties.LaserPowerAlt;
				mc.WeldPulseFreq = properties.PulseFrequency;
				mc.WeldPulseWidth = properties.PulseWidth;
				mc.WobbleType = (UInt32)properties.Wobble.Type;
				mc.WobbleFreq = properties.Wobble.Frequency;
				mc.WobbleAmplitude = properties.Wobble.Amplitude;
				mc.WobbleTimeDelay = properties.Wobble.TimeDelay;
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat = ScanPackLib.ConfigPointWeld(sdh, ref mc);
				spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.ConfigPointWeld: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Config(WeldPointsProperties) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Configures the rasters for output
		/// </summary>
		/// <param name="properties">Output raster properties</param>
		public void Config(RasterProperties properties)
		{
			// Fills Raster_Config from the properties, casting PixelCount and Replication to int.
			// Nothing is read back; the ref overload below does that.
			try
			{
				ScanPackLib.Raster_Config rc = new ScanPackLib.Raster_Config();
				rc.Pitch = properties.Pitch;
				rc.Frequency = properties.Frequency;
				rc.PixelCount = (int)(properties.PixelCount);
				rc.Replication = (int)(properties.Replication);
				rc.PulseEnergy = properties.PulseEnergy;
				rc.Power = properties.Power;
				rc.PowerAlt = properties.PowerAlt;
				rc.PulseWidth = properties.PulseWidth;
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				ScanPackLib.ConfigRaster(sdh, ref rc);

			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Config(RasterProperties) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Configures the rasters for output and reads back the values applied by the scanner
		/// </summary>
		/// <param name="properties">Output raster properties</param>
		public SPK_RC Config(ref RasterProperties properties)
		{
			// Unlike the other Config calls, a native failure is returned as an SPK_RC instead of
			// thrown; only the handle check and other exceptions throw. Frequency, PulseEnergy,
			// Power, Pitch and PulseWidth are copied back after the call. PixelCount, Replication
			// and PowerAlt stay as sent.
			try
			{
				ScanPackLib.Raster_Config rc = new ScanPackLib.Raster_Config();
				rc.Pitch = properties.Pitch;
				rc.Frequency = properties.Frequency;
				rc.PixelCount = (int)(properties.PixelCount);
				rc.Replication = (int)(properties.Replication);
				rc.PulseEnergy = properties.PulseEnergy;
				rc.Power = properties.Power;
				rc.PowerAlt = properties.PowerAlt;
				rc.PulseWidth = properties.PulseWidth;
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				UInt32 stat = ScanPackLib.ConfigRaster(sdh, ref rc);
				properties.Frequency = rc.Frequency;
				properties.PulseEnergy = rc.PulseEnergy;
				properties.Power = rc.Power;
				properties.Pitch = rc.Pitch;
				properties.PulseWidth = rc.PulseWidth;
				return (SPK_RC)stat;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Config(RasterProperties) error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Disables the scanner hardware and releases communication with the scanner
		/// </summary>
		public void Close()
		{
			// Throwing variant of the shared shutdown. Dispose and the finalizer use the silent
			// one.
			close(true);
		}


		/// <summary>
		/// Shutdown order: park at the origin, wait up to 10 s for IsDone, unlock, then close the
		/// sync domain and zero sdh. The first two steps each have their own try, so in silent mode
		/// a failed park still lets the wait, unlock and close run.
		/// </summary>
		void close(bool ThrowExceptions)
		{
			try
			{
				if (sdh == 0 & ThrowExceptions)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));

				try
				{
					Park(new Point(0, 0));
				}
				catch (Exception e)
				{
					if (ThrowExceptions)
						throw new LibraryException(e.Message);
				}

				try
				{
					Int32 t1 = 10000;
					Int32 t2 = 100;
					while (!IsDone() && t1 > 0)
					{
						Thread.Sleep(t2);
						t1 -= t2;
					}
				}
				catch (Exception e)
				{
					if (ThrowExceptions)
						throw new LibraryException(e.Message);
				}

				// unlock receives the same flag, so in silent mode an unlock failure is ignored
				// and the domain is still closed.
				unlock(ThrowExceptions);

				size_t stat = ScanPackLib.spk_close_sync_domain(sdh);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0 & ThrowExceptions)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_close_sync_domain: {0}", spk_rc));

				// In silent mode this is reached even when spk_close_sync_domain fails, because
				// that failure throws only when ThrowExceptions is true. In throwing mode a failed
				// close leaves sdh set.
				sdh = 0;
			}
			catch (Exception e)
			{
				if (ThrowExceptions)
					throw new LibraryException(string.Format("Close error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Locks the scanner preventing other users from having access
		/// </summary>
		public void Lock()
		{
			// Reads the lock owner text, then locks the domain only when that text is exactly
			// "System Not Locked".
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				SPK_RC spk_rc;

				ScanPackLib.MessageBag msg = new ScanPackLib.MessageBag();
				size_t stat1 = ScanPackLib.spk_get_lock_owner(sdh, ref msg, ScanPackLib.MessageBag.Size);
				{
					spk_rc = (SPK_RC)stat1;
					if (stat1 != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_get_lock_owner: {0}", spk_rc));
				}

				// When the owner text differs, the loop sleeps in 1 s steps. twait drops from
				// 20000 to 0 over 20 sleeps, and the next pass throws a timeout naming the owner
				// text, about 20 s after the first check. A failing spk_lock_sync_domain throws at
				// once rather than retrying.
				Int32 twait = 20000;
				Int32 t = 1000;
				while (true)
				{
					if (msg.Message == "System Not Locked")
					{
						size_t stat = ScanPackLib.spk_lock_sync_domain(sdh);

						spk_rc = (SPK_RC)stat;
						if (stat == 0)
							break;

						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_lock_sync_domain: {0}", spk_rc));
					}

					if (twait <= 0)
					{
						throw new LibraryException(string.Format(
						/* 			*/ "Scanner.Lock timed out. Lock Owner: {0}", msg.Message));
					}
					twait -= t;
					Thread.Sleep(t);
				}
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Lock error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Unlocks the scanner allowing other users to have access
		/// </summary>
		public void Unlock()
		{
			// Throwing variant; close uses the silent one so that shutdown continues past an
			// unlock failure.
			unlock(true);
		}

		/// <summary>
		/// With sdh zero it either throws or, in silent mode, returns without any native call.
		/// Otherwise it unlocks and reports a nonzero status only when ThrowException is true.
		/// </summary>
		void unlock(bool ThrowException)
		{
			try
			{
				if (sdh == 0)
				{
					if (ThrowException)
						throw new LibraryException(string.Format(
						/* 				*/"No scanner connected"));
					return;
				}
				size_t stat = ScanPackLib.spk_unlock_sync_domain(sdh);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0 & ThrowException)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_unlock_sync_domain: {0}", spk_rc));
			}
			catch (Exception e)
			{
				if (ThrowException)
					throw new LibraryException(string.Format("Unlock error:\n{0}", e.Message));
			}
		}

		/// <returns>True if the scanner is done, False if the scanner is busy.</returns>
		public bool IsDone()
		{
			// Done means OutByteCount in a fresh status snapshot is zero. The close and file
			// methods poll this every 100 ms.
			try
			{
				ScanPackLib.Bridge_status_t status = ReadBridgeStatus("IsDone");
				return status.OutByteCount == 0;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("IsDone error:\n{0}", e.Message));
			}
		}

		/// <returns>True iif any events are waiting to be serviced</returns>
		public bool IsWaitingEvent()
		{
			// True when any bit of WaitEventStatus is set. Unlike WaitStatus, no mask is applied
			// first.
			try
			{
				ScanPackLib.Bridge_status_t status = ReadBridgeStatus("IsWaitingEvent");
				return status.WaitEventStatus != 0;
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("IsWaitingEvent error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Turns the laser on or off
		/// </summary>
		/// <param name="action">turns the laser on if Guide else beams the laser</param>
		public void Laser(LaserAction action)
		{
			// m_guide is cleared before either native call, even if that call then fails. Disable
			// calls DisableLaser; every other action enables LASER_SELECT.MAIN, while Preview
			// enables GUIDE.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				m_guide = false;
				SPK_RC spk_rc;
				if (action == LaserAction.Disable)
				{
					size_t stat = ScanPackLib.DisableLaser(sdh);
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.DisableLaser: {0}", spk_rc));
				}
				else
				{
					size_t stat = ScanPackLib.EnableLaser(sdh, ScanPackLib.LASER_SELECT.MAIN);
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.EnableLaser: {0}", spk_rc));
				}
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Laser error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Sets the current calibration lens to f100 (100mm) or f163 (163mm)
		/// </summary>
		public CalibrationType LensCalibration
		{
			// Write-only. Laser (the f100 lens) passes LASER_SELECT value 0 to SetCalibrationTable and every other
			// CalibrationType passes value 1. There is no getter, so the chosen lens is not
			// tracked here.
			set
			{
				try
				{
					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					SPK_RC spk_rc;
					ScanPackLib.LASER_SELECT t = (ScanPackLib.LASER_SELECT)(1);
					if (value == CalibrationType.Laser)
						t = (ScanPackLib.LASER_SELECT)(0);
					size_t stat = ScanPackLib.SetCalibrationTable(sdh, t);
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.SetCalibrationTable: {0}", spk_rc));
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("LensCalibration error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Exits from output mode
		/// </summary>
		public void Exit()
		{
			// Handle check, then spk_exit_output, with a nonzero status wrapped under the Exit
			// label.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				size_t stat = ScanPackLib.spk_exit_output(sdh);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_exit_output: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Exit error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// When in on-the-fly mode, resets the current position tracking to the same as the actual axis position.
		/// </summary>
		public void TrackingReset()
		{
			// Handle check, then spk_reset_tracking; no local position state such as m_pos is
			// changed.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"no scanner connected"));
				size_t stat = ScanPackLib.spk_reset_tracking(sdh);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_reset_tracking: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("TrackingReset error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Releases or clear a previous call to wait with a time period of -1.
		/// </summary>
		public void SoftRelease()
		{
			// Handle check, then spk_clear_sw_wait, with a nonzero status wrapped under the
			// SoftRelease label.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"no scanner connected"));
				size_t stat = ScanPackLib.spk_clear_sw_wait(sdh);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_clear_sw_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(
					string.Format("SoftRelease Error\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Moves the scanner to the specified position in XYZ current units
		/// </summary>
		/// <param name="point">Location to move to</param>
		public void Park(Point point)
		{
			// m_pos is set before the native call, so it holds the target even when spk_park then
			// fails. The point is sent as a three-float array in the current units, together with
			// the fixed value 0.5 passed through unchanged.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"No scanner connected"));
				m_pos = point;
				SPK_RC spk_rc;
				float[] pos = new float[] { point.X, point.Y, point.Z };
				size_t stat = ScanPackLib.spk_park(sdh, 0.5f, pos);
				spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_park: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Scanner.Park error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Holds the scanner for the specified time duration (this call does not wait for the scanner to be ready again)
		/// </summary>
		/// <param name="seconds">Time in seconds</param>
		public void Wait(float seconds)
		{
			// Output and Preview call this same spk_wait with 0 seconds after sending their data.
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"no scanner connected"));
				size_t stat = ScanPackLib.spk_wait(sdh, seconds);
				SPK_RC spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_wait: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Wait error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Waits for an event of a combination of events
		/// </summary>
		/// <param name="eventt">eventt to wait for</param>
		public void Wait(WaitEvent eventt)
		{
			try
			{
				if (sdh == 0)
					throw new LibraryException(string.Format(
					/* 			*/"no scanner connected"));
				SPK_RC spk_rc;
				UInt32 i = 0;
				// Only single events have a case. Any other WaitEvent, including a combination
				// such as StartBit | GPI0, falls to the default and sends 0 to
				// spk_set_wait_on_event.
				switch (eventt)
				{
					case WaitEvent.StartBit: i = 0x4; break;
					case WaitEvent.GPI0: i = 0x100; break;
					case WaitEvent.GPI1: i = 0x200; break;
					case WaitEvent.GPI2: i = 0x400; break;
					case WaitEvent.GPI3: i = 0x800; break;
					case WaitEvent.SOFT: i = 0x40; break;
					default: i = 0; break;
				}
				size_t stat = ScanPackLib.spk_set_wait_on_event(sdh, i);
				spk_rc = (SPK_RC)stat;
				if (stat != 0)
					throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_set_wait_on_event: {0}", spk_rc));
			}
			catch (Exception e)
			{
				throw new LibraryException(string.Format("Wait error:\n{0}", e.Message));
			}
		}

		/// <summary>
		/// Retrieves the status of the wait on events as an enum flags
		/// </summary>
		public WaitEvent WaitStatus
		{
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("WaitStatus");
					// WaitEventStatus is masked with a fixed constant before the cast, so bits
					// outside that mask never appear in the returned flags.
					return (WaitEvent)(status.WaitEventStatus & 0x777F0F04);
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("WaitStatusGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Retrieves the status of the captured GPI event as an enum flags
		/// </summary>
		public WaitEvent EventStatus
		{
			get
			{
				try
				{
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("EventStatus");
					// Same fixed mask as WaitStatus, applied to EventStatus instead. InputSignals
					// reads this same word through its own mask.
					return (WaitEvent)(status.EventStatus & 0x777F0F04);
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("EventStatusGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Retrieves the photo sensor reading of the scanner window
		/// </summary>
		public float WindowPhoto
		{
			get
			{
				try
				{
					SPK_RC spk_rc;
					float f = 0;

					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					// The reading is returned as reported. The return code is a signed Int32 here,
					// unlike the UInt32 codes elsewhere, and any nonzero value throws.
					Int32 stat = ScanPackLib.spk_get_photo(sdh, 0, ref f);
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
					{
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_get_photo: {0}", spk_rc));
					}
					return f;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("WindowGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Adds an offset Z in Z Axix
		/// </summary>
		public float FocusOffset
		{
			set
			{
				try
				{
					// Write-only. The offset goes to SetFocusOffset without a handle check and is
					// not cached, so it cannot be read back from this class.
					size_t stat = ScanPackLib.SetFocusOffset(sdh, value);
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.SetStageOffset: {0}", spk_rc));
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("Stage error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Retrieves the status of the temperature of the sensitive components of the control unit hardware
		/// </summary>
		public float Temperature
		{
			get
			{
				try
				{
					SPK_RC spk_rc;
					float f = 0;

					if (sdh == 0)
						throw new LibraryException(string.Format(
						/* 			*/"No scanner connected"));
					// Signed return code as in WindowPhoto. The temperature is returned as the
					// library reports it, with no conversion.
					Int32 stat = ScanPackLib.spk_get_temp(sdh, 0, ref f);
					spk_rc = (SPK_RC)stat;
					if (stat != 0)
					{
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_get_temp: {0}", spk_rc));
					}
					return f;
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("TemperatureGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Retrieves the capture status of the GPI/output, Enable, and start bits
		/// </summary>
		public InputSignalBits InputSignals
		{
			get
			{
				try
				{
					// Masks EventStatus with the six input flags StartBit, EnableBit and GPI0 to
					// GPI3, so any other captured event bits are dropped.
					ScanPackLib.Bridge_status_t status = ReadBridgeStatus("InputSignals");
					InputSignalBits v = (InputSignalBits)0;
					v = InputSignalBits.StartBit | InputSignalBits.EnableBit
					/* 	   */| InputSignalBits.GPI0 | InputSignalBits.GPI1 | InputSignalBits.GPI2
					/* 		*/ | InputSignalBits.GPI3;
					return (InputSignalBits)(status.EventStatus & (UInt32)v);
				}
				catch (Exception e)
				{
					throw new LibraryException(string.Format("SignalGet error:\n{0}", e.Message));
				}
			}
		}

		/// <summary>
		/// Gets a list of the 4 Output Signals
		/// </summary>
		public OutputSignalBits OutputSignals
		{
			get
			{
				// Comes from Port F rather than from the bridge status, and errors are not
				// rewrapped here.
				return PortF.OutputSignals;
			}
		}

		/// <summary>
		/// Get the list of a Scanner's available
		/// </summary>
		public static List<ScannerInfo> Scanners()
		{
			// Static and handle-free. It initialises the library itself, so it can run before any
			// Scanner exists.
			List<ScannerInfo> Ret = new List<ScannerInfo>();

			ScanPackLib.SyncDomainNamesBag sdn = new ScanPackLib.SyncDomainNamesBag();
			// sdn_count is what the loops below test and iterate over.
			UInt32 sdn_count = 0;


			UInt32 rc = ScanPackLib.InitLaserLIB();
			{
				SPK_RC spk_rc = (SPK_RC)rc;
				if (rc != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.InitLaserLIB: {0}", spk_rc));
			}

			//	Find The Scanner (wait up to 10 seconds)

			Int32 t = 10000;
			// Polls every 100 ms for up to 10 s until at least one name appears. With no scanner
			// present, the loop ends after 100 polls and an empty list is returned.
			Int32 t2 = 100;
			while (sdn_count == 0 && t > 0)
			{
				UInt32 stat = ScanPackLib.spk_get_sync_domain_names(ref sdn, ScanPackLib.SyncDomainNamesBag.Size, ref sdn_count);
				{
					SPK_RC spk_rc = (SPK_RC)stat;
					if (stat != 0)
						throw new LibraryException(string.Format(
						/* 			*/ "Error calling ScanPackLib.spk_get_sync_domain_names: {0}",
						/* 			*/ spk_rc));
				}
				Thread.Sleep(t2);
				t -= t2;
			}
			// One more call after the loop supplies the names and count used below.
			UInt32 stat_get_names = ScanPackLib.spk_get_sync_domain_names(ref sdn, ScanPackLib.SyncDomainNamesBag.Size, ref sdn_count);
			{
				SPK_RC spk_rc = (SPK_RC)stat_get_names;
				if (stat_get_names != 0)
					throw new LibraryException(string.Format(
					/* 			*/ "Error calling ScanPackLib.spk_get_sync_domain_names: {0}",
					/* 			*/ spk_rc));
			}

			// Each entry's name and connection status are copied into a ScannerInfo, with the
			// status cast to ConnectionStatus.
			for (int i = 0; i < sdn_count; i++)
			{
				ScannerInfo s = new ScannerInfo();
				s.name = sdn.sdn[i].name.ToString();
				s.ConnectionStatus =
					(ConnectionStatus)sdn.sdn[i].ConnectionStatus;
				Ret.Add(s);
			}
			return Ret;
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes of the Scanner. Note: Scanner can never be re-Opened.
		/// </summary>
		public void Dispose()
		{
			// Silent close: errors inside close are swallowed, so Dispose does not surface
			// LibraryException failures. Later calls that check the handle report "No scanner
			// connected".
			close(false);
		}

		#endregion
	}
}
