/*
 * Two extension helpers: one tells whether a ScanPack return code is a reboot case, and the other
 * picks a resource string or falls back to a default.
 */
using System.Windows.Forms;

namespace FirmwareUpdate.Extensions
{
    public static class Extensions
    {
        public static bool IsRebootDetected(this ScanPackHelper.SPK_RC rc)
        {
            var resultIsRebootDetected = false;
            // True for the reboot-required code or for any code in the inclusive range from
            // path-unchanged to version-invalid, so the result depends on those enum members'
            // numeric order.
            if (rc == ScanPackHelper.SPK_RC.SPK_RC_MODIFY_COMPLETE_REBOOT_REQUIRED ||
                (rc >= ScanPackHelper.SPK_RC.SPK_RC_MODIFY_COMPONENT_PATH_UNCHANGED && rc <= ScanPackHelper.SPK_RC.SPK_RC_MODIFY_COMPONENT_VERSION_INVALID))
            {
                resultIsRebootDetected = true;
            }
            return resultIsRebootDetected;
        }

        public static string UseDefaultStringIfNecessary(this string resourceString, string defaultString)
        {
            var result = defaultString;
            // A null or empty resource string falls back, so null with "Cancel" returns "Cancel".
            if (!string.IsNullOrEmpty(resourceString))
            {
                result = resourceString;
            }
            return result;
        }
    }
}
