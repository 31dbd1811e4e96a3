/*
 * Gathers diagnostic data about discovered controllers into a target directory and records each
 * file it writes or finds in one of four priority lists for later archiving.
 * SaveControllerEnvironment first discovers controllers into the shared controllers field. It then
 * starts eight concurrent tasks that read that field to write text reports, copy controller files,
 * ping controllers and dump fieldbus port values through the supplied sync domain handle. Most
 * additions to the shared lists are made under a lock on the list itself. Failures are logged per
 * controller or per task rather than thrown, so one failure leaves the rest of the output in
 * place.
 */
using NLog;
using ScanPackHelper;
using Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static Utilities.Extensions;

namespace ZenroFen.Model
{
	/// <summary>
	/// Each of the four lists pairs an on-disk path with the relative path it takes inside the
	/// archive, and the list an entry lands in sets its priority.
	/// </summary>
	public class EvrariaControllerEnvironment : IArchiveFileProvider
	{
		public List<ArchiveFile> EssentialFiles { get; set; } = new List<ArchiveFile>();
		public List<ArchiveFile> HighPriorityFiles { get; set; } = new List<ArchiveFile>();
		public List<ArchiveFile> MediumPriorityFiles { get; set; } = new List<ArchiveFile>();
		public List<ArchiveFile> LowPriorityFiles { get; set; } = new List<ArchiveFile>();

		/// <summary>
		/// Delegate shapes for the ScanPackLib getters used by CreateFieldbusInfo: they take the
		/// sync domain handle (and a location, which Dump passes as 0), fill the result by
		/// reference and return a code that is cast to SPK_RC.
		/// </summary>
		public delegate uint RefFunc(uint sdh, uint loc, ref uint result);
		public delegate uint RefFuncHardwareInfo(uint sdh, ref SCANNER_HW_INFO result);

		private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
		private const string fieldbusDataFileName = "FieldbusData.csv";
		private const string controllerInfoFileName = "VisibleControllers.txt";
		private const string disconnectedControllerInfoFileName = "DisconnectedControllers.txt";
		private const string networkDiagnosticsFileName = "NetworkDiagnostics.txt";

		/// <summary>
		/// Set by SaveControllerEnvironment before any worker task starts; the workers that loop
		/// over controllers read it, and each call replaces it with a fresh discovery.
		/// </summary>
		private Controllers controllers;

		/// <summary>
		/// Discovery runs synchronously first because every task below enumerates controllers. The
		/// tasks then run in parallel, and WaitAll blocks until all of them finish, so the lists
		/// are complete when this method returns. A faulted task makes WaitAll raise an
		/// AggregateException, which is logged here instead of propagating.
		/// </summary>
		public void SaveControllerEnvironment(string directory, uint existingSyncDomainHandle)
		{
			using (new Timekeeper(true, "SaveControllerEnvironment"))
				try
				{
					var tasks = new List<NameTaskPair>();
					controllers = new Controllers();

					using (new Timekeeper(true, "controllers.FindAllControllers"))
						controllers.FindAllControllers(directory);

					tasks.SafeAdd(new NameTaskPair(Task.Run(() => { WriteControllersFile(directory); }), "WriteControllersFile"), logger);
					tasks.SafeAdd(new NameTaskPair(Task.Run(() => { SaveEssentialControllerFiles(directory); }), "SaveEssentialControllerFiles"), logger);
					tasks.SafeAdd(new NameTaskPair(Task.Run(() => { SaveMediumPriorityControllerFiles(directory); }), "SaveMediumPriorityControllerFiles"), logger);
					tasks.SafeAdd(new NameTaskPair(Task.Run(() => { SaveControllerPcFiles(directory); }), "SaveControllerPcFiles"), logger);
					tasks.SafeAdd(new NameTaskPair(Task.Run(() => { ProcessDisconnectedControllers(directory); }), "ProcessDisconnectedControllers"), logger);
					tasks.SafeAdd(new NameTaskPair(Task.Run(() => { PingConnectedControllers(directory); }), "PingConnectedControllers"), logger);
					// The handle goes to both the network diagnostic and CreateFieldbusInfo; a
					// value of 0 makes the fieldbus file hold only a notice line.
					tasks.SafeAdd(new NameTaskPair(Task.Run(() => { PerformNetworkDiagnostics(directory, existingSyncDomainHandle); }), "PerformNetworkDiagnostics"), logger);
					// Uptime and emulation status share one task and run one after the other, and
					// both append to MediumPriorityFiles.
					tasks.SafeAdd(new NameTaskPair(Task.Run(() =>
					{
						SaveControllerUptime(directory);
						SaveEmulationStatus(directory);
					}), "SaveControllerUptime & SaveEmulationStatus"), logger);
					Task.WaitAll(tasks.Select(x => x.Task).ToArray());
				}
				catch (AggregateException e) { e.LogAggregateException(logger, null); }
				catch (Exception e) { logger.Error(e); }
		}

		/// <summary>
		/// Writes VisibleControllers.txt with one block per controller: software version table,
		/// lock state, package list and network status. If a block throws, that controller is
		/// logged and the loop moves on. The counter is bumped before writing, so a failed
		/// controller still counts toward the "none found" check.
		/// </summary>
		private void WriteControllersFile(string directory)
		{
			using (new Timekeeper(true, "WriteControllersFile"))
				try
				{
					var visibleControllerCount = 0;
					var fullFilename = directory + @"\" + controllerInfoFileName;
					using (var updateWriter = new StreamWriter(new FileStream(fullFilename, FileMode.Create)))
					{
						foreach (var controllerEnvironment in controllers.AllControllers)
							try
							{
								++visibleControllerCount;
								updateWriter.WriteLine("Controller: " + controllerEnvironment.LaserInfo.Id);
								updateWriter.WriteLine();
								updateWriter.WriteLine("Controller software versions:  ");

								// Column widths start at the header lengths (4, 7 and 11), and
								// each row's field lengths pass through AdjustColumnWidth before
								// anything is written, because padding needs the final widths.
								// Columns are separated by one space, and Description is last, so
								// it is not padded in data rows.
								int[] columnWidth = { "Part".Length, "Version".Length, "Description".Length };
								foreach (var versionPackage in controllerEnvironment.ControllerSoftwareVersions.VersionInfo)
								{
									columnWidth.AdjustColumnWidth(0, versionPackage.Part.Length);
									columnWidth.AdjustColumnWidth(1, versionPackage.Version.Length);
									columnWidth.AdjustColumnWidth(2, versionPackage.Description.Length);
								}

								updateWriter.Write("Part".PadRight(columnWidth[0], ' ') + " ");
								updateWriter.Write("Version".PadRight(columnWidth[1], ' ') + " ");
								updateWriter.Write("Description");
								updateWriter.WriteLine();
								updateWriter.Write("".PadRight(columnWidth[0], '=') + " ");
								updateWriter.Write("".PadRight(columnWidth[1], '=') + " ");
								updateWriter.Write("".PadRight(columnWidth[2], '=') + " ");
								updateWriter.WriteLine();
								foreach (var versionPackage in controllerEnvironment.ControllerSoftwareVersions.VersionInfo)
								{
									updateWriter.Write(versionPackage.Part.PadRight(columnWidth[0], ' ') + " ");
									updateWriter.Write(versionPackage.Version.PadRight(columnWidth[1], ' ') + " ");
									updateWriter.Write(versionPackage.Description);
									updateWriter.WriteLine();
								}
								updateWriter.WriteLine();

								updateWriter.WriteLine("Controller locked?: " + controllerEnvironment.LaserInfo.IsLocked);
								updateWriter.WriteLine();

								updateWriter.WriteLine("Controller packages:");
								foreach (var packageVersion in controllerEnvironment.ControllerPackages.PackageVersions)
									updateWriter.WriteLine(packageVersion);
								updateWriter.WriteLine();

								// For emulators the status text follows the label on the same
								// line; for real controllers it starts on the next line.
								if(controllerEnvironment.IsEmulator)
									updateWriter.Write("Network status: ");
								else
									updateWriter.WriteLine("Network status:");
								// Each "\n" in the status text is replaced with
								// Environment.NewLine before writing.
								updateWriter.Write(controllerEnvironment.NetworkStatus.Replace("\n", Environment.NewLine));
								updateWriter.WriteLine();
								updateWriter.WriteLine();
							}
							catch (Exception e) { logger.Error(e.ConstructExceptionDescription(controllerEnvironment.DeviceDescription())); }

						if (visibleControllerCount == 0)
							updateWriter.WriteLine("No Visible Controllers found.");
					}

					// The file is registered only after the writer is disposed, so the archived
					// file is complete. The lock is needed because other tasks add to
					// EssentialFiles at the same time.
					lock (EssentialFiles)
						EssentialFiles.Add(new ArchiveFile { FileName = fullFilename, ArchiveFileName = Path.GetFileName(fullFilename) });
				}
				catch (Exception e) { logger.Error(e); }
		}

		/// <summary>
		/// Handles controllers one after another, unlike the medium-priority pass, which runs one
		/// task per controller.
		/// </summary>
		private void SaveEssentialControllerFiles(string directory)
		{
			try
			{
				using (new Timekeeper(true, "SaveEssentialControllerFiles"))
					foreach (var controllerEnvironment in controllers.AllControllers)
						GetEssentialControllerFiles(controllerEnvironment, directory);
			}
			catch (Exception e) { logger.Error(e); }
		}
		/// <summary>
		/// Parallelize starts one task per controller, named by its Name, and because
		/// bypassProcessing is false it blocks until all of them have finished.
		/// </summary>
		private void SaveMediumPriorityControllerFiles(string directory)
		{
			try
			{
				using (new Timekeeper(true, "SaveMediumPriorityControllerFiles"))
					Parallelize(null, controllers.AllControllers, o => o?.Name, ce => GetMediumPriorityControllerFiles(ce, directory), bypassProcessing: false);
			}
			catch (Exception e) { logger.Error(e); }
		}

		/// <summary>
		/// Copies the controller's files into its root directory under directory, then registers
		/// each one as essential. Each FilesOnController entry is appended directly, with no
		/// separator added, to both the disk root and
		/// "VisibleControllers\&lt;Id&gt;\ControllerFiles", so one relative string maps the copy to
		/// its archive name.
		/// </summary>
		public void GetEssentialControllerFiles(ControllerEnvironment controllerEnvironment, string directory)
		{
			try
			{
				var controllerRootDirectory = controllerEnvironment.GenerateRootDirectory(directory);

				Directory.CreateDirectory(controllerRootDirectory);
				controllerEnvironment.CopyAllFiles(controllerRootDirectory);

				// The lock is taken per file, so entries from other tasks can fall between this
				// controller's entries.
				foreach (var file in controllerEnvironment.FilesOnController)
					lock (EssentialFiles)
						EssentialFiles.Add(new ArchiveFile
						{
							FileName = controllerRootDirectory + file,
							ArchiveFileName = @"VisibleControllers\" + controllerEnvironment.LaserInfo.Id + @"\ControllerFiles" + file
						});
			}
			catch (Exception e) { logger.Error(e.ConstructExceptionDescription(controllerEnvironment.DeviceDescription())); }
		}
		/// <summary>
		/// Same layout as the essential pass, but copies the medium set. Here the lock is held over
		/// the whole loop, so one controller's entries stay together in MediumPriorityFiles.
		/// </summary>
		public void GetMediumPriorityControllerFiles(ControllerEnvironment controllerEnvironment, string directory)
		{
			try
			{
				var controllerRootDirectory = controllerEnvironment.GenerateRootDirectory(directory);

				Directory.CreateDirectory(controllerRootDirectory);
				controllerEnvironment.CopyAllMediumFiles(controllerRootDirectory);
				lock (MediumPriorityFiles)
					foreach (var file in controllerEnvironment.MediumFilesOnController)
						MediumPriorityFiles.Add(new ArchiveFile
						{
							FileName = controllerRootDirectory + file,
							ArchiveFileName = @"VisibleControllers\" + controllerEnvironment.LaserInfo.Id + @"\ControllerFiles" + file
						});
			}
			catch (Exception e) { logger.Error(e.ConstructExceptionDescription(controllerEnvironment.DeviceDescription())); }
		}

		private void SaveControllerPcFiles(string directory)
		{
			try
			{
				using (new Timekeeper(true, "SaveControllerPcFiles"))
					foreach (var controllerEnvironment in controllers.AllControllers)
						GetControllerPcFiles(controllerEnvironment, directory);
			}
			catch (Exception e) { logger.Error(e); }
		}

		/// <summary>
		/// Nothing is copied, because these files already sit on the PC. Each path is registered as
		/// is and placed in the archive under "VisibleControllers\&lt;Id&gt;\FilesOnPC\", keeping
		/// only its file name.
		/// </summary>
		public void GetControllerPcFiles(ControllerEnvironment controllerEnvironment, string directory)
		{
			try
			{
				lock (EssentialFiles)
					foreach (var file in controllerEnvironment.ControllerFilesOnPc)
						EssentialFiles.Add(new ArchiveFile
						{
							FileName = file,
							ArchiveFileName = @"VisibleControllers\" + controllerEnvironment.LaserInfo.Id + @"\FilesOnPC\" + Path.GetFileName(file)
						});
			}
			catch (Exception e) { logger.Error(e.ConstructExceptionDescription(controllerEnvironment.DeviceDescription())); }
		}

		private void SaveControllerUptime(string directory)
		{
			using(new Timekeeper(true, "SaveControllerUptime"))
				SaveSingleVisibleControllerFile(directory, f => f.UpTime, "Uptime.txt");
		}
		private void SaveEmulationStatus(string directory)
		{
			using (new Timekeeper(true, "SaveEmulationStatus"))
				SaveSingleVisibleControllerFile(directory, f => f.IsEmulator.ToString(), "IsEmulator.txt");
		}

		/// <summary>
		/// Writes one text file per visible controller holding the string the plucker returns. For
		/// Id 12 and "Uptime.txt", the archive name is "VisibleControllers\12\Uptime.txt" and the
		/// disk path is directory combined with that name. An error for one controller is logged
		/// and the loop continues; a null plucker writes nothing.
		/// </summary>
		private void SaveSingleVisibleControllerFile(string directory, Func<ControllerEnvironment, string> controllerEnvironmentPlucker, string fileName)
		{

			if (controllerEnvironmentPlucker == null)
				return;

			try
			{
				foreach (var controllerEnvironment in controllers.AllControllers)
				{
					try
					{
						var dir = @"VisibleControllers\" + controllerEnvironment.LaserInfo.Id;
						var controllerDirectory = Path.Combine(directory, dir);
						var timeFileLocation = Path.Combine(dir, fileName);
						var timeFullDiskPath = Path.Combine(directory, timeFileLocation);
						if (!Directory.Exists(controllerDirectory))
							Directory.CreateDirectory(controllerDirectory);

						using (var uptimeWriter = new StreamWriter(new FileStream(timeFullDiskPath, FileMode.Create)))
						{
							// Each "\n" becomes Environment.NewLine, and a trailing newline ends
							// the file.
							uptimeWriter.Write(controllerEnvironmentPlucker(controllerEnvironment).Replace("\n", Environment.NewLine));
							uptimeWriter.WriteLine();
						}

						lock (MediumPriorityFiles)
							MediumPriorityFiles.Add(new ArchiveFile
							{
								FileName = timeFullDiskPath,
								ArchiveFileName = timeFileLocation
							});
					}
					catch (Exception e) { logger.Error(e.ConstructExceptionDescription(controllerEnvironment.DeviceDescription())); }
				}
			}
			catch (Exception e) { logger.Error(e); }
		}

		/// <summary>
		/// Registers each PC-side file of a disconnected controller as low priority under
		/// "DisconnectedControllers\&lt;Id&gt;\FilesOnPC\", keeping only the file name.
		/// </summary>
		public void GetDisconnectedControllerPcFiles(ControllerEnvironment controllerEnvironment, string directory)
		{
			try
			{
				foreach (var file in controllerEnvironment.ControllerFilesOnPc)
					LowPriorityFiles.Add(new ArchiveFile
					{
						FileName = file,
						ArchiveFileName = @"DisconnectedControllers\" + controllerEnvironment.LaserInfo.Id + @"\FilesOnPC\" + Path.GetFileName(file)
					});
			}
			catch (Exception e) { logger.Error(e.ConstructExceptionDescription(controllerEnvironment.DeviceDescription())); }
		}

		/// <summary>
		/// Discovers disconnected controllers, then gathers their PC files on a separate task while
		/// this thread writes DisconnectedControllers.txt with one Id per line.
		/// </summary>
		private void ProcessDisconnectedControllers(string directory)
		{
			try
			{
				using (new Timekeeper(true, "ProcessDisconnectedControllers"))
				{
					controllers.FindAllDisconnectedControllers();
					// This task must start after FindAllDisconnectedControllers, since
					// SaveDisconnectedControllerPcFiles enumerates the list that call fills.
					var essentialDisconnectedFileRetrieval = Task.Run(() => SaveDisconnectedControllerPcFiles(directory));

					Directory.CreateDirectory(directory);
					var fullFilename = directory + @"\" + disconnectedControllerInfoFileName;
					using (var updateWriter = new StreamWriter(new FileStream(fullFilename, FileMode.Create)))
					{
						foreach (var staleController in controllers.DisconnectedControllers)
							try
							{
								updateWriter.WriteLine("Disconnected controller:  " + staleController.LaserInfo.Id);
							}
							catch (Exception e) { logger.Error(e.ConstructExceptionDescription(staleController.DeviceDescription())); }
					}

					// Waiting first keeps the other task from adding to LowPriorityFiles during
					// the insert. Index 0 puts the summary file ahead of the PC files.
					essentialDisconnectedFileRetrieval.Wait();
					LowPriorityFiles.Insert(0, new ArchiveFile { FileName = fullFilename, ArchiveFileName = Path.GetFileName(fullFilename) });
				}
			}
			catch (Exception e) { logger.Error(e); }
		}
		private void SaveDisconnectedControllerPcFiles(string directory)
		{
			try
			{
				foreach (var controllerEnvironment in controllers.DisconnectedControllers)
					GetDisconnectedControllerPcFiles(controllerEnvironment, directory);
			}
			catch (Exception e) { logger.Error(e); }
		}

		/// <summary>
		/// Starts one Task.Run per item, names each via nameFetcher on the caller's thread, and
		/// appends them to inputList or to a new list. Unless bypassProcessing is true, the list is
		/// then drained through ProcessNamedTaskList, so the returned list is empty. With bypass
		/// set, the caller gets the running tasks to wait on itself. A null action yields tasks
		/// that do nothing.
		/// </summary>
		public static List<NameTaskPair> Parallelize<T>(List<NameTaskPair> inputList, IEnumerable<T> collection, Func<T, string> nameFetcher, Action<T> jackson, bool bypassProcessing = false)
		{
			var ret = inputList ?? new List<NameTaskPair>();
			foreach (var item in collection)
				ret.Add(new NameTaskPair(Task.Run(() => { jackson?.Invoke(item); }), nameFetcher(item)));
			if (!bypassProcessing)
				ProcessNamedTaskList(ret, null);
			return ret;
		}

		private void PingConnectedControllers(string directory)
		{
			try
			{
				using (new Timekeeper(true, "PingConnectedControllers"))
					Parallelize(null, controllers.AllControllers, o => o?.Name, ce => RunPingWithRouteInfo(ce, directory), bypassProcessing: false);
			}
			catch (Exception e) { logger.Error(e); }
		}
		/// <summary>
		/// Waits for the tasks one at a time. WaitAny returns the index of a finished task, any
		/// exception on that task is logged under its name, the entry is removed and the callback
		/// runs. The list is emptied in place, and a null or empty list returns at once. If WaitAny
		/// itself throws, i stays 0 and the first entry is removed, so the list still shrinks on
		/// every pass.
		/// </summary>
		public static void ProcessNamedTaskList(List<NameTaskPair> tlist, Action jackson)
		{
			while (tlist?.Count > 0)
			{
				var i = 0;
				try
				{
					i = Task.WaitAny(tlist.Select(x => x.Task).ToArray());
					tlist[i]?.Task?.Exception?.LogAggregateException(logger, tlist[i]?.Name);
				}
				catch (AggregateException e) { e.LogAggregateException(logger, null); }
				catch (Exception e) { logger.Error(e); }
				tlist.RemoveAt(i);
				jackson?.Invoke();
			}
		}

		/// <summary>
		/// Runs the network diagnostic over the discovered controllers with the given handle and
		/// writes its text to NetworkDiagnostics.txt.
		/// </summary>
		private void PerformNetworkDiagnostics(string directory, uint existingSyncDomainHandle)
		{
            try
            {
                using (new Timekeeper(true, "PerformNetworkDiagnostics"))
                {
                    var networkDiagnostic = new EvrariaNetworkDiagnostic(controllers);

                    networkDiagnostic.NetworkDiagnostic(existingSyncDomainHandle);

                    var fullFilename = directory + @"\" + networkDiagnosticsFileName;
                    using (var updateWriter = new StreamWriter(new FileStream(fullFilename, FileMode.Create)))
                        updateWriter.Write(networkDiagnostic.NetworkDiagnosticString);

                    lock (EssentialFiles)
                        EssentialFiles.Add(new ArchiveFile { FileName = fullFilename, ArchiveFileName = Path.GetFileName(fullFilename) });
                }
            }
            catch (Exception e) { logger.Error(e); }

            // This call sits outside the try, so the fieldbus file is still attempted when the
            // diagnostic fails. It runs after the diagnostic on the same task, not in parallel
            // with it.
            CreateFieldbusInfo(directory, existingSyncDomainHandle);
        }

        /// <summary>
        /// Runs the system ping with "-r 9" (record route for up to 9 hops) and "-S" set to the
        /// controller's outgoing interface address, so the echo leaves from that interface. The
        /// output is saved as pingwithrouteinfo.txt in the controller's folder and added as high
        /// priority, and the time the ping took is logged.
        /// </summary>
        private void RunPingWithRouteInfo(ControllerEnvironment controllerEnvironment, string directory)
        {
            try
            {
                var startTime = DateTime.Now;

                string pingRouteInfo;
                using (var pingProcess = new Process())
                {
                    var args = $"-r 9 -S {controllerEnvironment.LaserInfo.OutgoingInterfaceIPv4Address} " + controllerEnvironment.LaserInfo.IpAddressString;
                    var pingProcessStartInfo = new ProcessStartInfo("ping", args)
                    {
                        CreateNoWindow = true, UseShellExecute = false, RedirectStandardOutput = true
                    };
                    pingProcess.StartInfo = pingProcessStartInfo;
                    pingProcess.Start();
                    // Reading stdout to the end before WaitForExit keeps the child process from
                    // blocking on a full output pipe.
                    pingRouteInfo = pingProcess.StandardOutput.ReadToEnd();
                    pingProcess.WaitForExit();
                }

                var endTime = DateTime.Now;
                var duration = endTime - startTime;

                logger.Info(controllerEnvironment.DeviceDescription($"Pinging the controller took {duration}"));

                var outputDirectory = directory + @"\VisibleControllers\" + controllerEnvironment.LaserInfo.Id;
                var fullFilename = Path.Combine(outputDirectory, "pingwithrouteinfo.txt");
                Directory.CreateDirectory(outputDirectory);
                using (var updateWriter = new StreamWriter(new FileStream(fullFilename, FileMode.Create)))
                    updateWriter.Write(pingRouteInfo);
                lock (HighPriorityFiles)
                    HighPriorityFiles.Add(new ArchiveFile
                    {
                        FileName = fullFilename,
                        ArchiveFileName = @"VisibleControllers\" + controllerEnvironment.LaserInfo.Id + @"\" + "pingwithrouteinfo.txt"
                    });
            }
            catch (Exception e) { logger.Error(e.ConstructExceptionDescription(controllerEnvironment.DeviceDescription())); }
        }

        /// <summary>
        /// Calls one port getter with location 0 and always writes exactly one line. On success the
        /// line holds the title and the result in uppercase hex, so 255 gives "FF". A non-OK code
        /// writes the code name instead, and a thrown exception writes its message and is also
        /// logged.
        /// </summary>
        private void Dump(uint sdh, StreamWriter writer, string title, RefFunc dlg)
        {
            string sLine;
            try
            {
                uint result = 0;
                var prc = (SPK_RC)dlg(sdh, 0, ref result);
                sLine = prc == SPK_RC.SPK_OPERATION_OK
                    ? (title + ", " + result.ToString(@"X"))
                    : $"{title}, Error: {prc}";
            }
            catch (Exception e)
            {
                sLine = title + ", Exception Caught: " + e.Message + @" - See brulog.log for trace information";
                logger.Error("Dumping port info: " + e);
            }
            writer.WriteLine(sLine);
        }

        /// <summary>
        /// Same pattern for the scanner hardware info struct: Type and Revision are written in
        /// their default format, and the four reserved fields are written in hex.
        /// </summary>
        private void DumpHardwareInfo(uint sdh, StreamWriter writer, string title, RefFuncHardwareInfo dlg)
        {
            string sLine;
            try
            {
                SCANNER_HW_INFO result = new SCANNER_HW_INFO();
                var prc = (SPK_RC)dlg(sdh, ref result);
                sLine = prc == SPK_RC.SPK_OPERATION_OK
                    ? $"{title}, {result.Type},  {result.Revision}, {result.ResvA.ToString("X")}, {result.ResvB.ToString("X")}, {result.ResvC.ToString("X")}, {result.ResvD.ToString("X")}"
                    : $"{title}, Error: {prc}";
            }
            catch (Exception e)
            {
                sLine = title + ", Exception Caught: " + e.Message + @"  - See brulog.log for trace infomration";
                logger.Error("Dumping hardware port info: " + e);
            }
            writer.WriteLine(sLine);
        }

        /// <summary>
        /// Writes FieldbusData.csv. With a non-zero handle it writes one "title, value" line per
        /// port getter plus one for hardware info; with handle 0 it writes a single notice line.
        /// Each Dump catches its own errors, so a failing getter leaves one error line and the rest
        /// still run. The file is registered as essential in both cases.
        /// </summary>
        private void CreateFieldbusInfo(string directory, uint sdh)
        {
            try
            {
                // Set full path and file name for fieldbus info file
                var fullFilename = String.Concat(directory, @"\" + fieldbusDataFileName);

                // Write the fieldbus info to file
                using (var streamWriter = new StreamWriter(new FileStream(fullFilename, FileMode.Create)))
                {
                    if (sdh != 0)
                    {
                        Dump(sdh, streamWriter, "spk_get_port_s", ScanPackLib.spk_get_port_s)   ;   // S-Port
                        Dump(sdh, streamWriter, "spk_get_port_c", ScanPackLib.spk_get_port_c)   ;   // C-Port
                        Dump(sdh, streamWriter, "spk_get_port_h", ScanPackLib.spk_get_port_h)   ;   // H-Port
                        Dump(sdh, streamWriter, "spk_get_port_b", ScanPackLib.spk_get_port_b)   ;   // B-Port
                        Dump(sdh, streamWriter, "spk_get_port_e", ScanPackLib.spk_get_port_e)   ;   // E-Port
                        Dump(sdh, streamWriter, "spk_get_port_a", ScanPackLib.spk_get_port_a)   ;   // A-Port
                        Dump(sdh, streamWriter, "spk_get_port_x", ScanPackLib.spk_get_port_x)   ;   // X-Port
                        Dump(sdh, streamWriter, "spk_get_port_y", ScanPackLib.spk_get_port_y)   ;   // Y-Port
                        Dump(sdh, streamWriter, "spk_get_port_r", ScanPackLib.spk_get_port_r)   ;   // R-Port
                        DumpHardwareInfo(sdh, streamWriter, "spk_get_scanner_hw_info", ScanPackLib.spk_get_scanner_hw_info) ;   // Scanner HW Info
                    }
                    else
                    {
                        streamWriter.WriteLine("Scanner was not locked (no SDH was sent).");
                    }
                }

                // Save the file name
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile
                    {
                        FileName = fullFilename,
                        ArchiveFileName = Path.GetFileName(fullFilename)
                    });
                }
            }
            catch (Exception e) { logger.Error(e); }
        }
    }
}
