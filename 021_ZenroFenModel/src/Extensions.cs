using System;
using ZeroConfNetwork;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Text;
using System.Threading.Tasks;
using Utilities;

namespace ZenroFen.Model
{
    public static class Extensions
    {
        /// <summary>
        /// Constructs a string that represents a description followed 
        /// by contents of the exception.
        /// </summary>
        /// <param name="except">The exception representing a problem.</param>
        /// <param name="description">The string to be appended at the beginning of the
        /// description.</param>
        /// <param name="shortForm">True if the to-be-appended description 
        /// should be the ToString() of the exception, false if the short form
        /// the Message property of the exception should be used instead.</param>
        /// <returns>A string consisting of a concatenation of the description
        /// and either the long or short form of the exception description.
        /// </returns>
        public static string ConstructExceptionDescription(this Exception except, string description, bool shortForm = true)
        {
            StringBuilder sb = new StringBuilder();
            if (!String.IsNullOrEmpty(description))
            {
                sb.Append(description).Append(Definitions.ColonSpace); 
            }
            sb.Append(shortForm ? except.Message : except.ToString());
            return sb.ToString(); 
        }

        /// <summary>
        /// Appends the message of an exception and of its inner exceptions, one a line, down to a
        /// given number of levels.
        /// </summary>
        public static StringBuilder AppendException(this StringBuilder sb, Exception except, int maxLevels)
        {
            for (int level = 0; except != null && level < maxLevels; ++level, except = except.InnerException)
            {
                sb.AppendLine(except.Message);
            }
            return sb;
        }

        public static string Windowsified(this string input)
        {
            return input.Replace(Definitions.ForwardSlashAsCharacter, Definitions.BackslashAsCharacter);
        }

        public static string RemoveInitialBackslashIfAny(this string input)
        {
            string rc = input;
            if (!String.IsNullOrEmpty(rc) && rc[0] == Definitions.BackslashAsCharacter)
            {
                rc = rc.Substring(1);
            }
            return rc;
        }

        public static string DeviceDescription(this ControllerEnvironment env, string containedString = null, bool excludeTitle = false)
        {
            if (env?.LaserInfo == null)
            {
                return String.IsNullOrEmpty(containedString) ? string.Empty : containedString; 
            }
            return env.LaserInfo.DeviceDescription(containedString, excludeTitle); 
        }

        public static string DeviceDescription(this ZeroConfDeviceInfo laserInfo, string containedString = null, bool excludeTitle = false)
        {
            if (!excludeTitle)
            {
                return UtilityMethods.ConstructDeviceDescriptionWithTitle(laserInfo, containedString);
            }
            else
            {
                return UtilityMethods.ConstructDeviceDescription(laserInfo, containedString);
            }
        }

        /// <summary>
        /// Tells whether an archive name is already taken in a list of file pairs (names compared ignoring case).
        /// </summary>
        internal static bool Holds(this List<FilePair> filePairs, string archiveFileName)
        {
            return filePairs.Any(x => string.Equals(x.ArchiveFileName, archiveFileName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Adjusts the display width of a column as necessary, e.g. if the value to be printed
        /// in that column exceeds the current maximum width.
        /// </summary>
        /// <param name="columnWidths">Reference to the widths of each column (which
        /// will be updated appropriately).</param>
        /// <param name="index">The index of the element in the cells array
        /// (in any row).</param>
        /// <param name="length">The length of the value to be printed in this
        /// column, e.g. including any prefix, but not including any postfix.</param>
        public static void AdjustColumnWidth(this int[] columnWidths, int index, int length)
        {
            if (columnWidths != null && index < columnWidths.Length)
            {
                if (columnWidths[index] < length)
                {
                    columnWidths[index] = length; 
                }
            }
        }

        public static bool FilteredInterface(this System.Net.NetworkInformation.NetworkInterface iface)
        {
            if (iface == null)
            {
                return true;
            }
            try
            {
                //Filter out all non-multicasting interfaces (like VMnet, VPN etc.)
                if (!iface.SupportsMulticast)
                {
                    return true;
                }
                //Filter out all interfaces that are down...
                if (System.Net.NetworkInformation.OperationalStatus.Up != iface.OperationalStatus)
                {
                    return true;
                }
                //Filter away localhost...
                if (System.Net.NetworkInformation.NetworkInterfaceType.Loopback == iface.NetworkInterfaceType)
                {
                    return true;
                }
                var properties = iface.GetIPProperties().GetIPv4Properties();
                if (properties == null)
                {
                    return true;
                }
                if (iface.GetIPProperties().UnicastAddresses.
                    FirstOrDefault(ua => ua.Address.AddressFamily ==
                                         System.Net.Sockets.AddressFamily.InterNetwork)
                    ?.Address == null)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filtering for network interfaces like zeroconf does.
        /// </summary>
        /// <param name="networkInterfaces">A raw array of network interfaces.</param>
        /// <returns>Very likely, a subset of network interfaces.</returns>
        public static System.Collections.Generic.List<System.Net.NetworkInformation.NetworkInterface> FilteredAsZeroConfDoes(
            this System.Net.NetworkInformation.NetworkInterface[] networkInterfaces)
        {
            List<System.Net.NetworkInformation.NetworkInterface> rc =
                new System.Collections.Generic.List<System.Net.NetworkInformation.NetworkInterface>();
            if (networkInterfaces != null)
            {
                foreach (System.Net.NetworkInformation.NetworkInterface iface in networkInterfaces)
                {
                    if (iface.FilteredInterface() == false)
                    {
                        rc.Add(iface);
                    }
                }
            }
            return rc;
        }

        public static bool FEOF(this BinaryReader reader, long length)
        {
            return FEOF(reader.BaseStream, length);
        }

        public static bool FEOF(this Stream stream, long length)
        {
            return (stream.Position >= length);
        }

        /// <summary>
        /// Converts a uint representing an IP address to a
        /// little-endian ordered, array of bytes.
        /// </summary>
        /// <param name="ipAddressAsUInt32">The uint representing the IP address.</param>
        /// <returns>The array of bytes.</returns>
        public static byte[] ToByteArray(this uint ipAddressAsUInt32)
        {
            byte[] bytes = new byte[]
            {
                //LSB...
                (byte)(ipAddressAsUInt32 & 0xFF),
                (byte)((ipAddressAsUInt32 >> 8) & 0xFF),
                (byte)((ipAddressAsUInt32 >> 16) & 0xFF),
                //MSB
                (byte)((ipAddressAsUInt32 >> 24) & 0xFF)
            };
            return bytes;
        }

        public static string ToDottedNotation(this byte[] ipAddress)
        {
            StringBuilder sb = new StringBuilder();
            if (ipAddress != null && ipAddress.Length > 0)
            {
                bool bFirst = true;
                for (int i = 0; i < ipAddress.Length; ++i)
                {
                    if (bFirst == false)
                    {
                        sb.Append(Definitions.PeriodAsCharacter);
                    }
                    bFirst = false;
                    sb.Append(ipAddress[i]);
                }
            }
            return sb.ToString();
        }



        /// <summary>
        /// Adds the supplied named task to the given task list if that named task is
        /// valid. 
        /// </summary>
        /// <param name="tlist">The task list which will have the
        /// given named task added if valid.</param>
        /// <param name="namedTask">The named task which will be added to the list if
        /// valid.</param>
        /// <param name="logger">Logger which to be used to record any problems encountered
        /// when adding a task. The logger is assumed to be valid and will not be checked.</param>
        public static void SafeAdd(this List<NameTaskPair> tlist, NameTaskPair namedTask, NLog.Logger logger)
        {
            if (namedTask?.Task != null)
            {
                tlist.Add(namedTask);
            }
            else
            {
                logger.Error($"Error adding task {namedTask?.SafeName()} to the task list."); 
            }
        }

        /// <summary>
        /// A safe, unified way of extracting a name representing a named task. 
        /// </summary>
        /// <param name="namedTask">A pair representing a name and the task by that name.</param>
        /// <param name="replacementText">The text to substitute should any problems arrise extracting
        /// the otherwise valid name from the named task. If the replacement text is null or an
        /// empty string, the string "unknown" will be used as the replacement.</param>
        /// <returns>The name of the task if it's available and non-empty, the replacement text
        /// otherwise.</returns>
        public static string SafeName(this NameTaskPair namedTask, string replacementText = null)
        {
            if (String.IsNullOrWhiteSpace(replacementText))
            {
                replacementText = "unknown"; 
            }
            return SafeName(namedTask?.Name, replacementText);
        }

        /// <summary>
        /// A safe, unified way of extracting a non-empty string. 
        /// </summary>
        /// <param name="name">The name if null or empty.</param>
        /// <param name="replacementText">The text to substitute should any problems arrise.</param>
        /// <returns>The name if the name is non-empty, the replacement text otherwise. If the
        /// replacement text is null or empty, the string "unknown" will be used as the replacement.
        /// </returns>
        public static string SafeName(this string name, string replacementText)
        {
            if (String.IsNullOrWhiteSpace(replacementText))
            {
                replacementText = "unknown";
            }
            if (String.IsNullOrWhiteSpace(name))
            {
                return replacementText;
            }
            return name; 
        }

        /// <summary>
        /// Iterates through a list of potentially faulted tasks and writes a message 
        /// for each faulted task encountered, including the aggregated exception. 
        /// </summary>
        /// <param name="tlist">The List of task-pairs which may have aggregated exceptions.</param>
        /// <param name="logger">The NLog logger to be used for logging.</param>
        /// <param name="callerMemberName">The caller of this method (filled in 
        /// automatically).</param>
        public static void ProcessPotentiallyFaultedTasks(this List<NameTaskPair> tlist,
            NLog.Logger logger,
            [CallerMemberName] string callerMemberName = null)
        {
            string safeCallerMemberName = callerMemberName.SafeName("unknown caller"); 
            if (tlist != null)
            {
                foreach (var faultedTask in tlist)
                {
                    if (faultedTask is null)
                    {
                        logger?.Error($"Tried to process a faulted task from {safeCallerMemberName}, but the NamedTaskPair is null.");
                        continue;
                    }
                    if (faultedTask.Task is null)
                    {
                        logger?.Error($"Task { faultedTask.SafeName() } from {safeCallerMemberName} is not processable because it is null."); 
                        continue;
                    }
                    if (faultedTask.Task.IsFaulted == true)
                    {
                        LogAggregateException(faultedTask.Task.Exception, 
                           logger, 
                           faultedTask?.Name,  /* faultedTask's existence was checked above so 
                                                 *  no additional null checking is required. */
                           safeCallerMemberName); 
                    }
                }
            }
            else
            {
                logger?.Error($"Unable to process a null list of tasks from {safeCallerMemberName}."); 
            }
        }

        /// <summary>
        /// Log a single aggregated exception. 
        /// </summary>
        /// <param name="aggregate">The aggregated exception.</param>
        /// <param name="logger">The NLog logger to be used for logging.</param>
        /// <param name="taskName">The name of the task the exception was caught from.</param>
        /// <param name="callerMemberName">The caller of this method (filled in 
        /// automatically).</param>
        public static void LogAggregateException(this AggregateException aggregate,
            NLog.Logger logger,
            string taskName,
            [CallerMemberName] string callerMemberName = null /* The caller is not 
                                      the method where this occurred. */

            )
        {
            string effectiveCallerMemberName = callerMemberName.SafeName("unknown");
            string effectiveTaskName = taskName.SafeName("unknown"); 
            if (aggregate != null)
            {
                // Note 0X is really 0x in the format but to work with the printf %X the x needs to be
                //  uppercase.
                int hash = aggregate.GetHashCode();
                string singleString = String.Format("Aggregate Exception [0X{0:X8}]", hash);
                logger.Error(singleString + " caught from task: " + effectiveTaskName +
                    " in method: " + effectiveCallerMemberName + "...");
                foreach (var ex in aggregate.InnerExceptions)
                {
                    logger.Error(String.Format("{0} InnerException: {1}", singleString, ex));
                }
            }
            else
            {
                logger.Error("There's been an attempt to log a null AggregateException caught from task: " + effectiveTaskName +
                    " in method: " + effectiveCallerMemberName + "...");
            }
        }


        /// <summary>
        /// Determines whether a given string contains a given substring
        /// and includes a way to determine the requisite string comparison
        /// type (NOTE: a string can always be null).
        /// </summary>
        /// <param name="source">The string in which the comparison is to be done.
        /// </param>
        /// <param name="toCheck">The string which determines whether the source
        /// string contains this string.</param>
        /// <param name="comp">Describes the nature of the comparison to be done.
        /// </param>
        /// <returns>True if the toCheck string is contained within the string provided,
        /// false otherwise.</returns>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return (source?.IndexOf(toCheck, comp) ?? -1) >= 0;
        }

        /// <summary>
        /// Converts between Utilities.Logging.EventsMsgType and their closest equivalents in
        /// NLog terms. 
        /// </summary>
        /// <param name="msgType">The Utilities.Logging message type.</param>
        /// <returns>The closest equivalent type in NLog terms.</returns>
        public static NLog.LogLevel ToNLogLevel(this Utilities.Logging.EventsMsgType msgType)
        {
            switch (msgType)
            {
                case Utilities.Logging.EventsMsgType.General:
                case Utilities.Logging.EventsMsgType.Information:
                    return NLog.LogLevel.Info;
                case Utilities.Logging.EventsMsgType.Warning:
                    return NLog.LogLevel.Warn;
                case Utilities.Logging.EventsMsgType.Fatal:
                    return NLog.LogLevel.Fatal;
                case Utilities.Logging.EventsMsgType.Debug:
                    return NLog.LogLevel.Debug;
                case Utilities.Logging.EventsMsgType.CoreFileProcessing:
                case Utilities.Logging.EventsMsgType.DataTrace:
                    return NLog.LogLevel.Trace;
                case Utilities.Logging.EventsMsgType.Error:
                    return NLog.LogLevel.Error;
                case Utilities.Logging.EventsMsgType.UnexpectedDebuggingOutput:
                    return NLog.LogLevel.Debug;
                default: return NLog.LogLevel.Info;
            }
        }
    }
}
