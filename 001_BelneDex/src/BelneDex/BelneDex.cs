/*
 * Defines event-argument types that pair a scanner name with a lock handle and sync-domain info, a
 * ScanPack error code, or a copied particularities record, plus a background HTTP GET helper and
 * two status enums. WebClientAction checks its inputs on the calling thread, then a task performs
 * the request, fills IsSuccessful and Response, and passes the instance to the callback.
 */
using ScanPackHelper;
using System;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Net;
using System.IO;

namespace BelneDex
{
    public class EvrariaScannerLockedEventArgs : EventArgs
    {
        public string ScannerName { get; set; }
        public uint SyncDomainHandle { get; set; }
        public ScanPackHelper.ScanPackLib.SyncDomainInformation ScannerInfo { get; set; }
        public EvrariaScannerLockedEventArgs(string _name, uint _handle, ScanPackHelper.ScanPackLib.SyncDomainInformation _scannerInfo)
        {
            ScannerName = _name;
            SyncDomainHandle = _handle;
            ScannerInfo = _scannerInfo;
        }
    }

    public class EvrariaScannerUnLockedEventArgs : EventArgs
    {
        public string ScannerName { get; set; }
        public EvrariaScannerUnLockedEventArgs(string _name)
        {
            ScannerName = _name;
        }
    }

    public class EvrariaScannerSelectedEventArgs : EventArgs
    {
        public string ScannerName { get; set; }
        public ScannerParticularities Particularities { get; private set; }
        public EvrariaScannerSelectedEventArgs(string _name, ScannerParticularities particularities)
        {
            // Cloned so later changes to the caller's object do not alter what event handlers see;
            // MemberwiseClone is shallow, which copies fully here because the class holds only a
            // bool?. A null argument throws NullReferenceException.
            Particularities = particularities.Clone();
            ScannerName = _name;
        }
    }

    public class EvrariaScannerScanPackErrorEventArgs : EventArgs
    {
        public string ScannerName { get; set; }
        public uint ScanPackError { get; set; }
        public EvrariaScannerScanPackErrorEventArgs(string _name, uint _spkErr)
        {
            ScannerName = _name;
            ScanPackError = _spkErr;
        }
    }

    /// <summary>
    /// Scanner Particularities
    /// 
    /// A scanner can have certain particularities (aka: specialized settings or 
    /// features that are only used with some of our emulators).
    /// 
    /// </summary>
    public class ScannerParticularities
    {
        /// <summary>
        /// Null means not yet determined, as the parameterless constructor leaves it; true or false
        /// only through the other constructor or the setter.
        /// </summary>
        public bool? IsScannerEmulator { get; set; }

        public ScannerParticularities()
        {
            IsScannerEmulator = null;
        }

        public ScannerParticularities(bool isScannerEmulator)
        {
            IsScannerEmulator = isScannerEmulator;
        }

        public ScannerParticularities Clone()
        {
            return this.MemberwiseClone() as ScannerParticularities;
        }
    }

    public class WebClientAction
    {
        public bool IsSuccessful { get; private set; }
        public string Response { get; private set; }
        public WebClientAction(string ipAddressAsString, string requestUri, Action<WebClientAction> action)
        {
            // A null path becomes empty, so the request targets the root of the host.
            if (requestUri == null)
                requestUri = string.Empty;

            if (string.IsNullOrEmpty(ipAddressAsString))
            {
                throw new Exception("IP Address is empty!");
            }
            if (action == null)
            {
                throw new Exception("Please specify an Action<WebClientAction> for use with this method!!!");
            }

            // Parse accepts only literal addresses and throws FormatException for host names,
            // before any task starts.
            IPAddress address = IPAddress.Parse(ipAddressAsString);
            UriBuilder builder = new UriBuilder("http://", address.ToString(), -1, requestUri);

            // The constructor returns before the request finishes, so results are meaningful only
            // inside the callback.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    HttpWebRequest request = WebRequest.Create(builder.Uri) as HttpWebRequest;
                    request.Method = "GET";
                    using (HttpWebResponse httpResponse = request.GetResponse() as HttpWebResponse)
                    {
                        // Any other status leaves IsSuccessful false and Response null.
                        if (httpResponse.StatusCode == HttpStatusCode.OK)
                        {
                            IsSuccessful = true;
                            using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream(), Encoding.ASCII))
                            {
                                Response = reader.ReadToEnd();
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Failures, including error statuses that GetResponse raises as exceptions,
                    // are only traced, and execution falls through to the callback.
                    Trace.WriteLine("Exception: " + ex?.ToString());
                }
                // Runs on the task's thread after success or failure, so a callback touching
                // Windows Forms controls must marshal back to the UI thread.
                action(this);
            });
        }
    }

    public enum DiscoverMsgType
    {
        Info = 0,
        Warning,
        Fatal
    }

    public enum EvrariaLaserLANConnectionStatus
    {
        UNAVAILABLE,
        AVAILABLE,
        BUSY,
        READY
    }
}
