/*
 * Reads a scanner's version list through the ScanPackLib native call and turns each returned entry
 * into a ControllerVersionInfo. The internal overload does all the work, and the public one passes
 * no canQuery gate, so it never reports a skip. Each failure path ends in a null result: a null
 * lock, a return code other than OK, a zero count, or a caught exception. Unless quiet is set, a
 * warning or error is logged to the record when one is given and to the logging window otherwise.
 */
using ScanPackHelper;
using System;
using System.Collections.Generic;
using ViewModelLogEntries = FirmwareUpdate.ViewModels.LogEntries;
using FirmwareUpdateUtilities;
using System.Runtime.InteropServices;
using FirmwareUpdateUtilities.Interfaces;

namespace FirmwareUpdate.ViewModels
{
    public class VersionInfoHarvester
    {
        private ILoggingWindow loggingWindow;
        public const int GET_VERSION_INFO_RETRY_DELAY_MS = 2000;
        public const int GET_VERSION_INFO_RETRIES_EXCEEDED = 5;

        public VersionInfoHarvester(ILoggingWindow loggingWindow)
        {
            this.loggingWindow = loggingWindow;
        }

        /// <summary>
        /// Entry point without a query gate, so the skipped result is always false and is
        /// discarded.
        /// </summary>
        public List<ControllerVersionInfo> GetVersionInfo(ViewModelFirmwareRecord record, uint scannerHandle, object scanPackLock, bool quiet)
        {
            return GetVersionInfo(record, scannerHandle, scanPackLock, quiet, null, out var _);
        }

        /// <summary>
        /// Returns null with skipped set to true only when canQuery answers false, which lets a
        /// caller tell that case apart from the null returned on a failure.
        /// </summary>
        internal List<ControllerVersionInfo> GetVersionInfo(
            ViewModelFirmwareRecord record,
            uint scannerHandle,
            object scanPackLock,
            bool quiet,
            Func<bool> canQuery,
            out bool skipped)
        {
            skipped = false;
            try
            {
                if (scanPackLock == null)
                {
                    throw new Exception(Resources.ResourceSharedControls.ScanPackLockNullInternalSoftwareError);
                }
                SPK_RC sPK_RC;
                // 32 is handed to the native call as its size argument, and size_out comes back
                // and is then used as the number of bag.v_info entries to convert.
                uint size = 32;
                ScanPackLib.VersionInfoBag bag = default(ScanPackLib.VersionInfoBag);
                uint size_out = 0u;
                // The canQuery check runs under the same lock as the native call, so the check and
                // the query happen within one hold of scanPackLock.
                lock (scanPackLock)
                {
                    if (canQuery != null && !canQuery())
                    {
                        skipped = true;
                        return null;
                    }
                    try
                    {
                        sPK_RC = (SPK_RC)ScanPackLib.spk_get_version_information(scannerHandle, ref bag, size, ref size_out);
                    }
                    catch (Exception)
                    {
                        // The scanner intermittently fails to answer; report that as no response.
                        sPK_RC = SPK_RC.SPK_RC_E_NO_RESPONSE;
                    }
                }
                // Any code other than SPK_OPERATION_OK ends with null, including the no-response
                // code set by the catch above.
                if (sPK_RC != SPK_RC.SPK_OPERATION_OK)
                {
                    if (!quiet)
                    {
                        if (record != null)
                        {
                            record.LogMsg(new ViewModelLogEntries.ViewModelLogEntryWarning(record, loggingWindow.ScanPackFailedMessage(sPK_RC)));
                        }
                        else
                        {
                            loggingWindow.LogMsg(loggingWindow.ScanPackFailedMessage(sPK_RC), ThreeDScanning.EventsMsgType.Warning);
                        }
                    }
                    return null;
                }
                // A call that succeeds but reports no entries also yields null, with its own
                // warning.
                if (size_out == 0)
                {
                    if (!quiet)
                    {
                        if (record != null)
                        {
                            record.LogMsg(new ViewModelLogEntries.ViewModelLogEntryWarning(record, Resources.ResourceSharedControls.NoVersionInformationFound));
                        }
                        else
                        {
                            loggingWindow.LogMsg(string.Format(Resources.ResourceSharedControls.NoVersionInformationFound), ThreeDScanning.EventsMsgType.Warning);
                        }
                    }
                    return null;
                }
                List<ControllerVersionInfo> versionInformation = new List<ControllerVersionInfo>();
                // An entry whose conversion throws is dropped, so the list can be shorter than
                // size_out, and empty if every entry fails.
                for (int vni = 0; vni < (long)size_out; vni++)
                {
                    try
                    {
                        versionInformation.Add(new ControllerVersionInfo(bag.v_info[vni]));
                    }
                    catch
                    {
                        // continue
                    }
                }
                return versionInformation;
            }
            catch (Exception e)
            {
                // This catch also receives the exception thrown for a null lock and turns it into
                // a logged error and a null result.
                if (!quiet)
                {
                    if (record != null)
                    {
                        record.Error(e.Message);
                    }
                    else
                    {
                        loggingWindow.Error(e.Message);
                    }
                }
                return null;
            }
        }
    }
}
