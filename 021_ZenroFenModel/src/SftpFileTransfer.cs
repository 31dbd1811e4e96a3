/*
 * Connects to the device over SFTP with SSH.NET and reads files from it. Construction can open the
 * connection at once. LaserInfo.RsaKey is tried first and LaserInfo.RsaKeyLaser second, and the
 * outcome is kept in rsaKeyInUse, which GetFile checks and every log line reports. GetFile
 * downloads into a MemoryStream on its own thread and ListDirectory lists on a pool task; both
 * stop waiting after 30 seconds. Errors the client raises later are passed on as SftpError along
 * with the time since the connection attempts.
 */
using System;
using ZeroConfNetwork;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using NLog;

using ZenroFen.Properties;

using Renci.SshNet;
using Renci.SshNet.Sftp;
using Renci.SshNet.Common;
using System.Management;
using System.Text;

namespace ZenroFen.Model
{
    public class SftpFileTransfer : ControllerConfiguration
    {
        #region Member Variables
        /// <summary>
        /// This prefix appears in each log line that reports which key is in use.
        /// </summary>
        private const string RSAKeyIndicator = "RSA Key:";
        /// <summary>
        /// Stays NotInitialized until InitializeCommunications runs, which happens only in the
        /// constructor. Neither makes GetFile throw into its own catch and return null.
        /// </summary>
        private enum RSAKeyInUse { NotInitialized, IPGOS, Laser, Neither }

        private const int scanPackRetriesMax = 5;  // Max retries of 5 (5*500 = 2.5 seconds total retry time)
        private const int scanPackRetryDelayMs = 500;  // Default time delay between retries of ScanPack

        private const string DictionaryFullPathOnInterfaceBox = "/home/laser/dictionary.txt";
        private const string ProbeDefFilename = "ProbeDef.xml";
        private const string ProbeDefFolderOnInterfaceBox = "/home/laser/";

        // File Transfer Timeout
        private const int LIST_DIRECTORY_TIMEOUT_MILLISECONDS = 30000;
        /// <summary>
        /// Both waits give up after 30000 ms, but neither the download thread nor the listing task
        /// stops immediately because of that.
        /// </summary>
        private const int DOWNLOAD_FILE_TIMEOUT_MILLISECONDS = 30000;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Raised from ErrorOccurred. Exceptions thrown by subscribers are caught and logged there,
        /// so they do not propagate to the client.
        /// </summary>
        public event EventHandler<SftpErrorEventArgs> SftpError;

        /// <summary>
        /// Null until the first OpenSftpClient call. Each attempt disposes the previous client and
        /// replaces it.
        /// </summary>
        private SftpClient sftpc;
        private RSAKeyInUse rsaKeyInUse;
        /// <summary>
        /// Set once after both key attempts, whether or not they succeeded, and used only to
        /// compute the elapsed time in ErrorOccurred.
        /// </summary>
        private DateTime sftpOpenDateTime;
        private string rootDirectory;

        #endregion

        /// <summary>
        /// With initializeCommunications false, nothing connects and sftpc stays null. GetFile then
        /// gets past the Neither check and fails inside the download, returning null, while
        /// ListDirectory returns an empty list.
        /// </summary>
        public SftpFileTransfer(string rootDirectory, ZeroConfDeviceInfo zeroConfDeviceInfo, bool initializeCommunications = true) : base(zeroConfDeviceInfo)
        {
            rsaKeyInUse = RSAKeyInUse.NotInitialized;
            this.rootDirectory = rootDirectory;

            if (initializeCommunications)
            {
                InitializeCommunications();
            }
        }

        /// <summary>
        /// The second key is tried only if the first fails. The return value is true if either key
        /// connected.
        /// </summary>
        private bool InitializeCommunications()
        {
            bool opened;
            opened = OpenSftpClient(LaserInfo.RsaKey, RSAKeyInUse.IPGOS);
            if (opened)
            {
                rsaKeyInUse = RSAKeyInUse.IPGOS;
                logger.Info(PrependHostInfo($"SftpTransfer {RSAKeyIndicator} {RSAKeyInUse.IPGOS} Succeeded."));
            }
            else
            {
                logger.Info(PrependHostInfo($"SftpTransfer {RSAKeyIndicator} {RSAKeyInUse.IPGOS} Failed - trying {RSAKeyIndicator} {RSAKeyInUse.Laser}."));

                opened = OpenSftpClient(LaserInfo.RsaKeyLaser, RSAKeyInUse.Laser);
                logger.Info(PrependHostInfo($"SftpTransfer {RSAKeyIndicator} {RSAKeyInUse.Laser} {(opened ? "Succeeded" : "Failed")}"));

                rsaKeyInUse = opened ? RSAKeyInUse.Laser : RSAKeyInUse.Neither;
            }

            sftpOpenDateTime = DateTime.Now;   // Used for diagnostics, so we can tell how long the SftpClient
                                               // was open when errors occurred.

            return opened;
        }

        /// <summary>
        /// An empty key returns false before the current client is touched. Otherwise the key text
        /// is parsed as a private key file and a new client connects with a 1-second connect
        /// timeout, a 2-second operation timeout and a 30-second keep-alive. A parse or Connect
        /// exception is logged and gives false; after a failed Connect, sftpc still holds the
        /// unconnected client.
        /// </summary>
        private bool OpenSftpClient(string rsaKey, RSAKeyInUse rsaKeyDescription)
        {
            bool status = false;
            if (string.IsNullOrEmpty(rsaKey))
            {
                logger.Error(PrependHostInfo($"{RSAKeyIndicator} {rsaKeyDescription} RSA Key is Empty."));
                return false;
            }
            try
            {
                var keyFilesStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(rsaKey));
                var privKeyFile = new Renci.SshNet.PrivateKeyFile(keyFilesStream);

                // Not sure where the laser setting to "" is coming from, but this was preventing connection to the server
                // so set it to "laser" here -- the default we always use.
                if (LaserInfo.UserName != "laser")
                {
                    // This writes to LaserInfo, so the second key attempt already sees "laser" and
                    // shows no second dialog.
                    LaserInfo.UserName = "laser";
                    // Dispatcher.Invoke runs the action synchronously on the UI thread, so
                    // connecting waits until the message box is closed.
                    ShowUserNameSetToLaser();
                }

                var connectionInfo = new Renci.SshNet.ConnectionInfo(LaserInfo.IpAddressString,
                    LaserInfo.UserName,
                    new Renci.SshNet.AuthenticationMethod[] { new Renci.SshNet.PrivateKeyAuthenticationMethod(LaserInfo.UserName, privKeyFile) });

                connectionInfo.Timeout = new TimeSpan(0, 0, 1);
                // Disposing first means that a client left from a failed IPGOS attempt is released
                // before the Laser attempt builds its own.
                sftpc?.Dispose();
                sftpc = new SftpClient(connectionInfo);
                sftpc.HostKeyReceived += LocalHostKeyReceived;

                sftpc.OperationTimeout = new TimeSpan(0, 0, 2);

                sftpc.ErrorOccurred += ErrorOccurred;
                sftpc.KeepAliveInterval = new TimeSpan(0, 0, 30);
                sftpc.Connect();
                status = true;
            }
            catch (Exception exc)
            {
                logger.Error(PrependHostInfo(exc.ConstructExceptionDescription($"{RSAKeyIndicator} {rsaKeyDescription}", true)));
            }
            return status;
        }

        // Its own method: Dispatcher.Invoke(Action) is missing from Mono's WindowsBase, and OpenSftpClient must compile there.
        private void ShowUserNameSetToLaser()
        {
            CurrentApplication.Instance.Dispatcher.Invoke(new Action(() =>
            {
                MessageBox.Show("Username set to laser in ControllerFileTransfer.InitializeCommunications");
            }));
        }

        private void LocalHostKeyReceived(object sender, HostKeyEventArgs e)
        {
            try
            {
                var fingerPrint = e.FingerPrint;
                var hostKey = e.HostKey;
                var hostKeyName = e.HostKeyName;
                var keyLength = e.KeyLength;
                var canTrust = e.CanTrust;
            }
            catch (Exception exc)
            {
                logger.Error(PrependHostInfo(exc));
            }
        }

        /// <summary>
        /// The elapsed time is measured from sftpOpenDateTime. For example, an error 330 seconds
        /// after the key attempts finished reports TotalConnectionOpenTime as 00:05:30.
        /// </summary>
        private void ErrorOccurred(object sender, ExceptionEventArgs e)
        {
            try
            {
                TimeSpan totalConnectionOpenTime = DateTime.Now - sftpOpenDateTime;
                SftpError?.Invoke(this, new SftpErrorEventArgs { TotalConnectionOpenTime = totalConnectionOpenTime, Exception = e.Exception });
            }
            catch (Exception exc)
            {
                logger.Error(PrependHostInfo(exc));
            }
        }

        /// <summary>
        /// Returns true when there is no client or Disconnect succeeds, and false only when
        /// disconnecting throws. The client is not disposed, and its connection timeout is set to
        /// zero first.
        /// </summary>
        public bool CloseCommunications()
        {
            bool status = false;
            try
            {
                if (sftpc != null)
                {
                    sftpc.ConnectionInfo.Timeout = new TimeSpan(0);
                    sftpc.Disconnect();
                }
                status = true;
            }
            catch (Exception exc)
            {
                logger.Error(PrependHostInfo(exc));
            }
            return status;
        }

        /// <summary>
        /// Always names GetFile in the text. For example, ("a.xml", null) with the Laser key gives
        /// "GetFile(a.xml, RSA Key: Laser)"; a non-empty desc is inserted after the filename.
        /// </summary>
        private string FormulateMethodDescription(string filename, string desc)
        {
            if (string.IsNullOrEmpty(desc))
                return $"{nameof(GetFile)}({filename}, {RSAKeyIndicator} {rsaKeyInUse})";
            return $"{nameof(GetFile)}({filename}, {desc}, {RSAKeyIndicator} {rsaKeyInUse})";
        }
        /// <summary>
        /// Returns true only if DownloadFile finished without throwing within the timeout. The
        /// worker catches and logs its own exceptions, so Join never sees them, and the result
        /// comes back through the captured status variable.
        /// </summary>
        private bool DownloadFileWithTimeout(string filename, MemoryStream streamLocal, string desc, int timeoutMilliseconds)
        {
            bool status = false;
            Thread thread = new Thread(delegate ()
            {
                try
                {
                    sftpc.DownloadFile(filename, streamLocal);

                    status = true;
                }
                catch (Exception exc)
                {
                    status = false;
                    DumpException(filename, desc, exc);
                }
            });
            try
            {
                thread.Start();
                // On timeout the thread is aborted and any bytes already written stay in the
                // stream. GetFile discards that stream because this method returns false.
                if (!thread.Join(timeoutMilliseconds))
                {
                    status = false;
                    thread.Abort();
                    logger.Error(PrependHostInfo($"{FormulateMethodDescription(filename, desc)} Download timed out after {timeoutMilliseconds} milliseconds."));
                }
            }
            catch (AggregateException ae)
            {
                status = false;
                foreach (var e in ae.InnerExceptions)
                {
                    DumpException(filename, desc, e);
                }
            }
            catch (Exception exc)
            {
                status = false;
                DumpException(filename, desc, exc);
            }
            return status;
        }

        /// <summary>
        /// Every call here uses the default longOrShort, so only exc.Message is logged.
        /// </summary>
        private void DumpException(string filename, string desc, Exception exc, bool longOrShort = false)
        {
            logger.Error(PrependHostInfo($"{FormulateMethodDescription(filename, desc)} Exception: {(longOrShort ? exc.ToString() : exc.Message)}"));
        }


        /// <summary>
        /// Never throws. Returns the filled stream only when the download completed and delivered
        /// at least one byte, and null in every other case, including a missing client, the Neither
        /// key state, a timeout or an empty remote file.
        /// </summary>
        public MemoryStream GetFile(string filename, string desc = null)
        {
            MemoryStream streamLocal = new MemoryStream();
            string strMethodDescription = FormulateMethodDescription(filename, desc);

            try
            {
                bool downloaded = false;
                if (rsaKeyInUse == RSAKeyInUse.Neither)
                    throw new Exception(Resources.BothRSAKeysAreInoperative);

                downloaded = DownloadFileWithTimeout(filename, streamLocal, desc, DOWNLOAD_FILE_TIMEOUT_MILLISECONDS);
                // The length test runs first, so a download that finished but produced zero bytes
                // is also reported as not received and yields null.
                if ((streamLocal != null ? streamLocal.Length : 1) <= 0)
                {
                    logger.Info(PrependHostInfo($"{strMethodDescription} did not receive the file {filename} (StreamLength = {streamLocal.Length})."));
                    streamLocal = null;
                }
                else if (!downloaded)
                {
                    logger.Info(PrependHostInfo($"{strMethodDescription} Did not receive the whole file: {filename}."));
                    streamLocal = null;
                }
                else
                {
                    logger.Info(PrependHostInfo($"{strMethodDescription} OK."));
                }
            }
            catch (Exception exc)
            {
                // The "Empty" substitution affects only the log text.
                if (string.IsNullOrEmpty(filename))
                    filename = "Empty";

                strMethodDescription = FormulateMethodDescription(filename, desc);

                logger.Error(PrependHostInfo($"{strMethodDescription} Exception: {exc.Message}"));
                if ((streamLocal != null ? streamLocal.Length : 1) <= 0) streamLocal = null;
            }
            return streamLocal;
        }

        /// <summary>
        /// Returns the full paths of .xml, .vdf and .csv entries, never null. Timeouts, faults and
        /// a null client all give an empty list, after logging.
        /// </summary>
        public List<string> ListDirectory(string directoryName)
        {
            List<string> lstFiles = new List<string>();
            bool listDirectoryComplete = true;

            List<string> fileList = new List<string>();
            try
            {
                // this is nice in that we avoid hangs when the SFTP server goes away.
                Task task = Task.Run(() =>
                {
                    if (sftpc != null)
                    {
                        logger.Info(PrependHostInfo($"Listing Directory: {directoryName}"));
                        fileList = sftpc.ListDirectory(directoryName).Select(x => x.FullName).ToList();
                    }
                    else
                        logger.Error(PrependHostInfo($"Could not List Directory: {directoryName} due to null SFTP client."));
                });
                try
                {
                    // Wait returns false once the timeout passes, but the task is not cancelled
                    // and keeps running in the background.
                    listDirectoryComplete = task.Wait(LIST_DIRECTORY_TIMEOUT_MILLISECONDS);
                    if (!listDirectoryComplete)
                    {
                        logger.Error(PrependHostInfo($"{directoryName} ListDirectory timed out."));
                    }
                }
                catch (AggregateException ae)
                {
                    listDirectoryComplete = false;
                    foreach (var e in ae.InnerExceptions)
                    {
                        logger.Error(PrependHostInfo($"{directoryName} {e}"));
                    }
                }

                // A timed-out or faulted listing skips this branch and reaches the summary log
                // below with whatever fileList holds.
                if (listDirectoryComplete && fileList.Count == 0)
                {
                    logger.Info(PrependHostInfo($"{directoryName} ListDirectory returned no files."));
                }
                else
                {
                    foreach (var l in fileList)
                    {
                        // .xml and .vdf are matched case-sensitively and .csv is not, so "b.CSV"
                        // is kept and "a.XML" is dropped.
                        if (l.EndsWith(".xml")
                            || l.EndsWith(".vdf")
                            || l.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
                        {
                            lstFiles.Add(l);
                        }
                    }
                    // A null client is labelled "None - ScanPack not used." in the summary log
                    // line.
                    string typeOfTransfer = sftpc != null ? "SFTP" : "None - ScanPack not used.";
                    logger.Info(PrependHostInfo($"{typeOfTransfer} {RSAKeyIndicator} {rsaKeyInUse} found {lstFiles.Count} xml/vdf/csv files ({fileList?.Count ?? 0} files total) in directory {directoryName}."));
                }
            }
            catch (Exception exc)
            {
                logger.Error(PrependHostInfo($"{directoryName} {exc}"));
            }
            return lstFiles;
        }
    }
}
