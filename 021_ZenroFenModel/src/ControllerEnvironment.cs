/*
 * Gathers diagnostic data from one networked controller described by its discovery record. It
 * opens a TCP connection to the message port to ask for two remote file paths, fetches those files
 * over SFTP within a time limit, and parses them into version and package data. It also lists
 * remote files, copies them into a local folder tree, and reads two text pages over HTTP.
 * GetAllFiles fills FilesOnController, which CopyAllFiles then walks, so the listing must run
 * before the bulk copy. The fetching and copying methods log failures rather than throwing them to
 * the caller.
 */
using System;
using ZeroConfNetwork;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace ZenroFen.Model
{
    /// <summary>
    /// Every call here uses the LaserInfo record handed to the base constructor for addresses,
    /// ports and the device Id.
    /// </summary>
    public class ControllerEnvironment : ZenroFen.Model.ControllerConfiguration
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Wall-clock limit on the background SFTP fetch and parse in GetVersionInfo; the TCP
        /// exchange before it is not covered.
        /// </summary>
        const int TIMEOUT_FETCH_VERSION_FILES_MILLISECONDS = 10_000;
        /// <summary>
        /// Applied as the TcpClient receive timeout, so each ns.Read inside ReadBytes gives up
        /// after one second with an IOException that ReadBytes counts as one attempt.
        /// </summary>
        const int STREAM_READ_TIMEOUT_MILLISECONDS = 1_000;
        const int STREAM_WRITE_TIMEOUT_MILLISECONDS = 5_000;
        const int INTER_READ_SLEEP_DELAY_MILLISECONDS = 250; // ms inter-read delay, max of 20 times = 5 seconds.
        const int MAX_READ_ATTEMPTS = 20;


        public VersionData ControllerSoftwareVersions { get; private set; }
        public RpmData ControllerPackages { get; private set; }
        /// <summary>
        /// Replaced, not appended to, by each GetAllFiles call, and read by CopyAllFiles.
        /// </summary>
        public List<string> FilesOnController { get; set; } = new List<string>();
        public List<string> MediumFilesOnController { get; set; } = new List<string>();
        public List<string> ControllerFilesOnPc { get; set; }
        /// <summary>
        /// Holds the same names as FilesOnController, each followed by a newline.
        /// </summary>
        public string FilesOnControllerString { get; set; } = string.Empty;
        public string ControllerFilesOnPcString { get; set; }
        public string LockStatus { get; set; } = null;
        public string UpTime { get; set; } = string.Empty;
        public string NetworkStatus { get; set; } = string.Empty;


        /// <summary>
        /// Both parsers are bound to the same device record that the base class received.
        /// </summary>
        public ControllerEnvironment(ZeroConfDeviceInfo laserInfo) : base(laserInfo)
        {
            ControllerSoftwareVersions = new VersionData(LaserInfo);
            ControllerPackages = new RpmData(LaserInfo);
        }

        /// <summary>
        /// Logs any write failure at Fatal and rethrows it, so the caller's outer catch ends the
        /// whole exchange.
        /// </summary>
        private void WriteBytes(NetworkStream ns, byte[] message, string invocationDescription)
        {
            try
            {
                ns.Write(message, 0, message.Length);
            }
            catch (Exception e)
            {
                // System.IO.IOException e are the normal hopefully
                // NotSupportedException: The network does not support writing.
                // InvalidOperationException: The NetworkStream is closed.
                // ObjectDisposedException: The NetworkStream is closed.
                logger.Log(LogLevel.Fatal, e, string.Format("Timed out: {0} Writing: ({1} bytes.) ", invocationDescription, message.Length));
                throw;
            }
        }

        const string controllerEnvironmentReadBytesPreamble = "ControllerEnvironment-ReadBytes: ";
        /// <summary>
        /// Loops until bytesToRead bytes have arrived, allowing short reads and read timeouts. Each
        /// pass is one attempt, and there is a sleep between attempts. With 20 attempts and a 250
        /// ms sleep there are at most 19 sleeps (4.75 s), plus up to 1 s of read timeout per
        /// attempt. Only IOException is absorbed; any other exception propagates.
        /// </summary>
        private void ReadBytes(NetworkStream ns, byte[] buffer, int bytesToRead, int interReadSleepDelayms, int maxReads, string invocationDescription)
        {
            int nReads = 0;
            int nTotalBytesRead = 0;
            int bytesRemaining = bytesToRead;
            // Guards the Read below from writing past the end of the buffer.
            if (buffer.Length < bytesToRead)
            {
                throw new Exception(controllerEnvironmentReadBytesPreamble + "Buffer provided is too small.");
            }

            while (true)
            {
                try
                {
                    // Reads at offset nTotalBytesRead so partial reads accumulate in order. A
                    // return of 0 (peer closed) adds nothing and just uses up an attempt.
                    nTotalBytesRead += ns.Read(buffer, nTotalBytesRead, bytesRemaining);
                }
                catch (System.IO.IOException e)
                {
                    // Only the final permitted attempt is logged at Fatal; earlier failures are
                    // warnings because another try follows.
                    LogLevel llog = (nReads + 1 >= maxReads ? LogLevel.Fatal : LogLevel.Warn);
                    logger.Log(llog, e, string.Format("{0} Read: {1} ({2} bytes of {3}) ", invocationDescription, nReads + 1, nTotalBytesRead, bytesToRead));
                }

                bytesRemaining = bytesToRead - nTotalBytesRead;
                if (bytesRemaining <= 0)
                {
                    logger.Log(NLog.LogLevel.Info, string.Format("SUCCESS: {0} Read: {1} ({2} bytes of {3}) ", invocationDescription, nReads + 1, nTotalBytesRead, bytesToRead));
                    return;
                }
                ++nReads;
                if (nReads >= maxReads)
                {
                    break;
                }
                Thread.Sleep(interReadSleepDelayms);
            }

            // Reached only after maxReads attempts without the full count; the message carries
            // only the description.
            throw new Exception(controllerEnvironmentReadBytesPreamble + invocationDescription);
        }

        public string Name
        {
            // Null when no device record is present.
            get { return LaserInfo?.Id; }
        }
        /// <summary>
        /// Connects to the message port, then sends two version requests. Each reply is a 4-byte
        /// header followed by a body whose length comes from header byte 2. Text starting at body
        /// offset 5 is taken as a remote path. Both paths are then fetched and parsed on a task
        /// with a 10 s limit. The result stays true on timeout or on a task exception, and
        /// otherwise is the OR of the two parse results.
        /// </summary>
        public bool GetVersionInfo(string directory)
        {
            TimeSpan callDuration;
            DateTime callStart;
            // Starts true, and any failure before the task finishes leaves it true.
            bool rv = true;
            string version2;
            string version3;
            try
            {
                // Binding the local endpoint to the interface's IPv4 address with port 0 (any free
                // port) makes the connection leave through the interface the device was discovered
                // on.
                using (TcpClient tcpClient = new TcpClient(new IPEndPoint(LaserInfo.OutgoingInterfaceIPv4Address, 0)))
                {
                    tcpClient.ReceiveTimeout = STREAM_READ_TIMEOUT_MILLISECONDS;
                    tcpClient.SendTimeout = STREAM_WRITE_TIMEOUT_MILLISECONDS;
                    // Try connecting in one second. If we can't connect, throw a timeout exception.
                    // A 1 second timeout is usually more than enough for the local subnet.
                    Int32 port = Convert.ToInt32(LaserInfo.MessageIpPort);
                    callStart = DateTime.Now;
                    logger.Info(PrependHostInfo("GetVersionInfo started."));
                    // Asynchronous connect plus WaitOne gives a one-second bound that a plain
                    // Connect call does not offer.
                    IAsyncResult result = tcpClient.BeginConnect(LaserInfo.MessageIpAddress, port, null, null);
                    WaitHandle wh = result.AsyncWaitHandle;
                    try
                    {
                        if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1), false))
                        {
                            // Closing the client abandons the pending connect. The
                            // TimeoutException is logged, rethrown and caught by the outer
                            // handler, so the method returns true.
                            tcpClient.Close();
                            throw new TimeoutException();
                        }
                        tcpClient.EndConnect(result);
                    }
                    catch (Exception x)
                    {
                        logger.Error(PrependHostInfo(x));
                        throw;
                    }
                    finally
                    {
                        // Releases the wait handle whether or not the connect succeeded.
                        wh.Close();
                    }
                    callDuration = DateTime.Now - callStart;
                    logger.Info(PrependHostInfo(string.Format("GetVersionInfo connect took {0}", callDuration.ToString())));

                    using (NetworkStream ns = tcpClient.GetStream())
                    {
                        callStart = DateTime.Now;
                        byte[] message;
                        Messages g = new Messages();
                        message = g.GetVersion(2);
                        WriteBytes(ns, message, PrependHostInfo("Requesting version (2)"));
                        byte[] buffer = new byte[4];
                        ReadBytes(ns, buffer, 4, INTER_READ_SLEEP_DELAY_MILLISECONDS, MAX_READ_ATTEMPTS, PrependHostInfo("Get version(2) header."));
                        // For example, header byte 2 equal to 3 means 12 body bytes are read next.
                        // Only one byte is used, so the body is at most 255 × 4 = 1020 bytes.
                        Int32 bytes = 4 * buffer[2];  // Word count in response header, message word[2] = 1, and the status word is not in the message word count, so 2 + 1 words in all = 3 words.
                        buffer = new byte[bytes];
                        ReadBytes(ns, buffer, bytes, INTER_READ_SLEEP_DELAY_MILLISECONDS, MAX_READ_ATTEMPTS, PrependHostInfo("Get version(2) status and payload."));
                        version2 = string.Empty;
                        try
                        {
                            // Skips the first 5 body bytes and strips trailing NULs. A 12-byte
                            // body yields up to 7 characters. A body shorter than 5 bytes makes
                            // GetString throw, which leaves the string empty.
                            version2 = System.Text.Encoding.ASCII.GetString(buffer, 5, buffer.Length - 5).TrimEnd('\0');
                        }
                        catch
                        {

                        }
                        if (version2 == null)
                        {
                            version2 = string.Empty;
                        }

                        message = g.GetVersion(3);
                        WriteBytes(ns, message, PrependHostInfo("Requesting version (3)"));
                        buffer = new byte[4];
                        ReadBytes(ns, buffer, 4, INTER_READ_SLEEP_DELAY_MILLISECONDS, MAX_READ_ATTEMPTS, PrependHostInfo("Get version(3) header."));
                        bytes = 4 * buffer[2];  // Word count in response header, message word[2] = 1, and the status word is not in the message word count, so 2 + 1 words in all = 3 words.
                        buffer = new byte[bytes];
                        ReadBytes(ns, buffer, bytes, INTER_READ_SLEEP_DELAY_MILLISECONDS, MAX_READ_ATTEMPTS, PrependHostInfo("Get version(3) status and payload."));
                        // Length minus 5, clamped at zero, so a body of 5 or fewer bytes gives an
                        // empty string without an exception.
                        int dictEntries = buffer?.Length - 5 ?? 0;
                        if (dictEntries <= 0) { dictEntries = 0; }
                        version3 = string.Empty;
                        try
                        {
                            version3 = (dictEntries > 0) ? System.Text.Encoding.ASCII.GetString(buffer, 5, dictEntries).TrimEnd('\0') : string.Empty;
                        }
                        catch
                        {
                        }
                        if (version3 == null)
                        {
                            version3 = string.Empty;
                        }

                        logger.Info(PrependHostInfo("GetVersionInfo read version strings " + version2 + ", " + version3 + "."));


                        callDuration = DateTime.Now - callStart;
                        logger.Info(PrependHostInfo(string.Format("Message commands took {0}", callDuration.ToString())));
                        callStart = DateTime.Now;

                        // Each file fetch has its own try, so a failure on the first path still
                        // lets the second be attempted. A failed fetch leaves its stream null, and
                        // that null is handed to the parser.
                        Task copyVersionInfoTask = Task.Run(() =>
                        {
                            SftpFileTransfer sftp = null;
                            MemoryStream msVersion2 = null;
                            MemoryStream msVersion3 = null;
                            string rootDirectory = string.Empty;
                            try
                            {
                                rootDirectory = GenerateRootDirectory(directory);
                                sftp = new SftpFileTransfer(rootDirectory, LaserInfo, true);
                                string xferInfoText = "Version 2";
                                string xferInfoText3 = "Version 3";
                                try
                                {
                                    msVersion2 = sftp.GetFile(version2, xferInfoText);
                                }
                                catch (Exception ex)
                                {
                                    LogRootDirectoryString(rootDirectory, ex, xferInfoText);
                                }
                                try
                                {
                                    msVersion3 = sftp.GetFile(version3, xferInfoText3);
                                }
                                catch (Exception ex)
                                {
                                    LogRootDirectoryString(rootDirectory, ex, xferInfoText3);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogRootDirectoryString(rootDirectory, ex);
                            }
                            finally
                            {
                                // sftp is null here if its constructor threw, so nothing is closed
                                // in that case.
                                sftp?.CloseCommunications();
                            }

                            callDuration = DateTime.Now - callStart;
                            logger.Info(PrependHostInfo(string.Format("Copying VersionInfo files took {0}", callDuration.ToString())));

                            // The result is the version parse OR'ed with the package parse, so
                            // success of either gives true.
                            rv = ControllerSoftwareVersions.ParseVersionData(msVersion2);
                            rv |= ControllerPackages.ParseRpmData(msVersion3);
                        });

                        bool isWaitSuccesful = false;
                        try
                        {
                            // Returns false after 10 s. An exception thrown inside the task
                            // surfaces here as an AggregateException.
                            isWaitSuccesful = copyVersionInfoTask.Wait(TIMEOUT_FETCH_VERSION_FILES_MILLISECONDS);
                            if (!isWaitSuccesful)
                            {
                                rv = true;
                                logger.Error(PrependHostInfo($"{directory}: Timeout! GetVersionInfo couldn't get version info in {TIMEOUT_FETCH_VERSION_FILES_MILLISECONDS} ms."));
                            }
                        }
                        catch (AggregateException ex)
                        {
                            isWaitSuccesful = false;
                            // Always evaluates to true, since the flag was just set to false.
                            rv = !isWaitSuccesful;
                            foreach (var x in ex.InnerExceptions)
                            {
                                logger.Error(PrependHostInfo($"{directory} GetVersionInfo Exception: {x}"));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Connect, write and read failures all land here, and the method returns rv
                // unchanged.
                logger.Error(PrependHostInfo(e));
            }

            return rv;
        }


        /// <summary>
        /// Adds a trailing space to a non-null label so the message reads "...information Version 2
        /// files from..."; with no label it reads "...information files from...".
        /// </summary>
        void LogRootDirectoryString(string rootDirectory, Exception x, string versionString = null)
        {
            if (versionString == null)
            {
                versionString = string.Empty;
            }
            else
            {
                versionString += " ";
            }
            logger.Info(PrependHostInfo("Exception caught while transferring version information " + versionString + "files from " + rootDirectory + ": " + x.Message));
        }

        /// <summary>
        /// Lists the remote home folder over SFTP and republishes the names in both list and string
        /// form. A fixed dictionary path is always appended.
        /// </summary>
        public void GetAllFiles(string directory)
        {
            try
            {
                DateTime callStart = DateTime.Now;
                logger.Info(PrependHostInfo("Getting controller file names starting."));
                SftpFileTransfer sftp = null;
                List<string> allFileNames = new List<string>();
                try
                {
                    string rootDirectory = GenerateRootDirectory(directory);
                    sftp = new SftpFileTransfer(rootDirectory, LaserInfo, true);
                    // Path.Combine with a single argument returns it unchanged.
                    allFileNames = sftp.ListDirectory(System.IO.Path.Combine("/home/laser"));
                }
                catch (Exception e)
                {
                    logger.Info(PrependHostInfo($"Exception caught trying to list the /home/laser folder on the controller: {e.Message}"));
                }
                finally
                {
                    // Runs in finally, so the dictionary path is listed even when the directory
                    // listing threw and allFileNames is still the empty initial list.
                    allFileNames?.Add("/home/laser/dictionary.txt");
                    sftp?.CloseCommunications();
                }

                TimeSpan callDuration = DateTime.Now - callStart;
                logger.Info(PrependHostInfo(string.Format("Getting controller file names took {0}", callDuration.ToString())));

                // Both outputs are rebuilt from scratch, so names from earlier calls do not
                // persist.
                FilesOnController = new List<string>();
                FilesOnControllerString = string.Empty;
                if (allFileNames != null)
                {
                    foreach (string f in allFileNames)
                    {
                        FilesOnController.Add(f);
                        FilesOnControllerString += (f + Environment.NewLine);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(PrependHostInfo(e));
            }
        }

        /// <summary>
        /// Copies each name in FilesOnController to the matching relative path under rootDirectory,
        /// creating parent folders as needed. A failure on one file is logged and the loop
        /// continues with the next.
        /// </summary>
        public void CopyAllFiles(string rootDirectory)
        {
            DateTime callStart = DateTime.Now;
            SftpFileTransfer sftp = null;
            try
            {
                logger.Info(PrependHostInfo("Copying all files from the controller started."));
                sftp = new SftpFileTransfer(rootDirectory, LaserInfo, true);
                foreach (string xfer in FilesOnController)
                {
                    // A null stream means nothing came back for that name, and the file is
                    // skipped.
                    MemoryStream ms = sftp.GetFile(xfer, "All");
                    if (ms != null)
                    {
                        string newFilePath = string.Empty;
                        try
                        {
                            newFilePath = System.IO.Path.Combine(rootDirectory, xfer.Windowsified().RemoveInitialBackslashIfAny());
                            // Rejects names that resolve outside rootDirectory, for example ones
                            // containing ".." segments. The IOException goes to the per-file
                            // catch, so only that file is skipped.
                            if (!IsInsideFolder(rootDirectory, newFilePath))
                            {
                                throw new IOException(string.Format("Path is outside of {0}: {1}", rootDirectory, xfer));
                            }
                            string parentFolder = Path.GetDirectoryName(newFilePath);
                            if (!Directory.Exists(parentFolder))
                            {
                                Directory.CreateDirectory(parentFolder);
                            }

                            ms.Position = 0;
                            // FileMode.Create overwrites any existing local copy.
                            using (FileStream file = new FileStream(newFilePath, FileMode.Create))
                            {
                                ms.WriteTo(file);
                            }
                        }
                        catch (Exception e)
                        {
                            logger.Error(PrependHostInfo(e.ConstructExceptionDescription(string.Format("File: {0}", newFilePath), true)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(PrependHostInfo(e));
            }
            finally
            {
                sftp?.CloseCommunications();
                TimeSpan callDuration = DateTime.Now - callStart;
                logger.Info(PrependHostInfo(string.Format("Copying All files from the controller took {0}", callDuration.ToString())));
            }
        }

        /// <summary>
        /// Normalises both paths and does a case-insensitive prefix test. Example: base "C:\out"
        /// becomes "C:\out\". Then "C:\out\..\x" resolves to "C:\x" and fails, and "C:\out2\f" also
        /// fails thanks to the added separator. An empty base means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string candidatePath)
        {
            string basePath = string.IsNullOrEmpty(baseFolder) ? Directory.GetCurrentDirectory() : Path.GetFullPath(baseFolder);
            basePath = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(candidatePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same copy loop as CopyAllFiles but over a fixed list of system paths, and without the
        /// containment check.
        /// </summary>
        public void CopyAllMediumFiles(string rootDirectory)
        {
            DateTime callStart = DateTime.Now;
            SftpFileTransfer sftp = null;
            try
            {
                logger.Info(PrependHostInfo("Copying medium priority files from the controller."));
                sftp = new SftpFileTransfer(rootDirectory, LaserInfo, true);
                // Rebuilt on each call, so the fixed entries do not accumulate.
                MediumFilesOnController = new List<string>();

                MediumFilesOnController.Add("/var/db/installed-packages.log");
                MediumFilesOnController.Add("/var/db/total-upgrade-progress");
                MediumFilesOnController.Add("/var/db/total-upgrade.log.1");
                MediumFilesOnController.Add("/var/db/total-upgrade.log.2");
                MediumFilesOnController.Add("/var/db/total-upgrade.log.3");
                MediumFilesOnController.Add("/var/db/total-upgrade.log.4");
                MediumFilesOnController.Add("/var/log/messages");
                MediumFilesOnController.Add("/var/log/access.log");
                MediumFilesOnController.Add("/var/log/applogs");
                MediumFilesOnController.Add("/var/log/boot");
                MediumFilesOnController.Add("/var/log/dmesg");
                MediumFilesOnController.Add("/var/log/lastlog");
                MediumFilesOnController.Add("/var/log/lighttpd.error.log");
                MediumFilesOnController.Add("/tmp/probes.xml");
                MediumFilesOnController.Add("/tmp/evraria-part-record.xml");
                MediumFilesOnController.Add("/tmp/rpm-output.txt");

                foreach (string xfer in MediumFilesOnController)
                {
                    MemoryStream ms = sftp.GetFile(xfer, "Medium");
                    if (ms != null)
                    {
                        try
                        {
                            string newFilePath = System.IO.Path.Combine(rootDirectory, xfer.Windowsified().RemoveInitialBackslashIfAny());
                            string parentFolder = Path.GetDirectoryName(newFilePath);
                            if (!Directory.Exists(parentFolder))
                            {
                                Directory.CreateDirectory(parentFolder);
                            }

                            ms.Position = 0;
                            using (FileStream file = new FileStream(newFilePath, FileMode.Create))
                            {
                                ms.WriteTo(file);
                            }
                        }
                        catch (Exception e)
                        {
                            logger.Error(PrependHostInfo(e.ConstructExceptionDescription(string.Format("Copying: {0}", xfer), true)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(PrependHostInfo(e));
            }
            finally
            {
                sftp?.CloseCommunications();
                TimeSpan callDuration = DateTime.Now - callStart;
                logger.Info(PrependHostInfo(string.Format("Copying medium priority files from the controller took: {0}", callDuration.ToString())));
            }
        }

        /// <summary>
        /// Lists only the top level of a fixed ProgramData folder named after the device Id with a
        /// ".local" suffix. Only names ending in .xml or .txt are kept. If the folder is missing,
        /// the exception is logged and both outputs stay empty.
        /// </summary>
        public void GetAllLaserFilesOnPc()
        {
            try
            {
                ControllerFilesOnPc = new List<string>();
                ControllerFilesOnPcString = string.Empty;
                foreach (string xfer in System.IO.Directory.GetFiles(@"C:\ProgramData\ZALMETO\ScanPack\" + LaserInfo.Id + ".local").Where(x => x.EndsWith(".xml") || x.EndsWith(".txt")).ToList())
                {
                    ControllerFilesOnPc.Add(xfer);
                    ControllerFilesOnPcString += (xfer + Environment.NewLine);
                }
            }
            catch (Exception e)
            {
                logger.Error(PrependHostInfo(e));
            }
        }

        public void GetWebPageInfo()
        {
            UpTime = PerformWebRequestForString("/cgi-bin/uptime.sh", 10000u, "Getting uptime took ", "Getting uptime");
            // When IsEmulator is true, a fixed message replaces the HTTP request.
            NetworkStatus = IsEmulator ? "Please see the ipConfigAllInfo.txt file for interface information.\n" : PerformWebRequestForString("/cgi-bin/ifconfig.sh", 10000u, "Getting Network Status took ", "Getting ifconfig");
        }

        /// <summary>
        /// Blocks on the async calls and returns the response body whatever the HTTP status is, or
        /// null if the request throws. It uses the interface-bound HttpClient attached during
        /// discovery.
        /// </summary>
        private string PerformWebRequestForString(string requestPostamble, uint requestTimeoutMs, string timingMessagePreamble, string exceptionText)
        {
            string rv = null;
            var client = LaserInfo.HttpClient;
            try
            {
                DateTime callStart = DateTime.Now;
                rv = client.GetAsync("http://" + LaserInfo.IpAddressString + requestPostamble).Result.Content.ReadAsStringAsync().Result;
                TimeSpan callDuration = DateTime.Now - callStart;
                logger.Info(PrependHostInfo(timingMessagePreamble + callDuration.ToString()));
            }
            catch (Exception e)
            {
                logger.Error(PrependHostInfo(e.ConstructExceptionDescription(exceptionText, true)));
            }

            return rv;
        }

        /// <summary>
        /// For example, "D:\logs" with Id "A1" gives
        /// "D:\logs\VisibleControllers\A1\ControllerFiles".
        /// </summary>
        public string GenerateRootDirectory(string directory)
        {
            return directory + "\\VisibleControllers\\" + LaserInfo.Id + "\\ControllerFiles";
        }
    }
}
