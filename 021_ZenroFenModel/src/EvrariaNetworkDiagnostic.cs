/*
 * Builds a plain-text network report by appending to one shared string. It lists the local IPv4
 * adapters, then scanners gathered two ways: from the controllers' zeroconf info and from the
 * ScanPack library. NetworkDiagnostic runs the steps in a fixed order. Adapters are listed and
 * checked pairwise for shared subnets, and the conflicting ones go into a Conflicts set. Next,
 * scanner names and addresses are checked for duplicates. Last, each ScanPack scanner is matched
 * to an adapter subnet, and ConflictStatistics counts the other conflicted adapters on that subnet
 * by operational status. Most methods catch and log their own exceptions, so a failure cuts the
 * report short rather than reaching the caller.
 */
using System;
using ZeroConfNetwork;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text;
using System.Threading;

using NLog;

using ScanPackHelper;
using static ScanPackHelper.ScanPackUtilities;
using static ScanPackHelper.ScanPackLib;

namespace ZenroFen.Model
{
	/// <summary>
	/// The report text is reset only in the constructor, so a second call to NetworkDiagnostic
	/// appends a second report after the first.
	/// </summary>
	public class EvrariaNetworkDiagnostic
	{
		#region Private Members

		/// <summary>
		/// These two values are passed to RetryScanPack when reading a scanner's outgoing interface
		/// address.
		/// </summary>
		private const int ScanPackMaxRetries = 5;
		private const int ScanPackIntraRetryDelay_msec = 200;

		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Replaced by each CreateAdaptersList call and read by both subnet checks, so
		/// CreateAdaptersList has to run before them.
		/// </summary>
		private List<AdapterDetails> Adapters;
		/// <summary>
		/// Replaced by CreateScannersListScanpack only after ScanPack initialises; it feeds the
		/// name, address and adapter-subnet checks.
		/// </summary>
		private List<ScannerDetailsScanpack> ScannersScanpack { get; set; }
		/// <summary>
		/// Built from the controllers' zeroconf data; NetworkDiagnostic only checks this list for
		/// duplicate names.
		/// </summary>
		private List<ScannerDetailsScanpack> ScannersZeroconf { get; set; }

		#endregion

		#region Public Members

		/// <summary>
		/// Every step appends its section here; nothing in this class trims or clears it after
		/// construction.
		/// </summary>
		public string NetworkDiagnosticString { get; set; }
		public List<ControllerEnvironment> Controllers { get; set; }

		#endregion

		#region Construction
		/// <summary>
		/// Keeps the AllControllers list from the argument; CreateScannersListZeroconf walks it
		/// later.
		/// </summary>
		public EvrariaNetworkDiagnostic(Controllers controllers)
		{
			this.NetworkDiagnosticString = "";
			this.Controllers = controllers.AllControllers;
		}

		#endregion

		#region Methods

		/// <summary>
		/// existingSyncDomainHandle is passed on so the ScanPack step leaves the sync domain
		/// already in use open.
		/// </summary>
		public void NetworkDiagnostic(uint existingSyncDomainHandle)
		{
			try
			{
				DateTime start = DateTime.Now;

				// Shared by two steps: the adapter conflict check fills it, and the
				// scanner/adapter match reads it to count conflicts.
				Conflicts conflicts = new Conflicts();

				//for Bonjour network conflicts
				ServiceController service = new ServiceController("Bonjour Service");

				//For names & other network conflicts
				var properties = IPGlobalProperties.GetIPGlobalProperties();

				NetworkDiagnosticString += Environment.NewLine + "--------------------------------------------------" + Environment.NewLine;
				NetworkDiagnosticString += "Host:    " + properties.HostName + Environment.NewLine;
				NetworkDiagnosticString += "Domain:  " + properties.DomainName + Environment.NewLine;
				try
				{
					// If reading Status throws, the finally still disposes the controller, but the
					// outer catch then ends the run, so no adapter or scanner sections get
					// written.
					NetworkDiagnosticString += "Bonjour: " + service.Status.ToString() + Environment.NewLine;
				}
				finally
				{
					service.Dispose();
				}

				NetworkDiagnosticString += "--------------------------------------------------" + Environment.NewLine;

				// Must come before the two adapter checks because it rebuilds the Adapters list
				// they read.
				CreateAdaptersList();

				CheckForAdapterAddressConflicts(Adapters, conflicts);

				NetworkDiagnosticString += "--------------------------------------------------" + Environment.NewLine;

				CreateScannersListZeroconf();
				CheckForScannerNameConflicts(ScannersZeroconf);

				NetworkDiagnosticString += "--------------------------------------------------" + Environment.NewLine;

				// The handle lets the ScanPack step tell which sync domain it must not close.
				CreateScannersListScanpack(existingSyncDomainHandle);
				CheckForScannerNameConflicts(ScannersScanpack);
				CheckForScannerAddressConflicts(ScannersScanpack);

				NetworkDiagnosticString += "--------------------------------------------------" + Environment.NewLine;

				// Relies on conflicts already holding the adapters flagged by
				// CheckForAdapterAddressConflicts.
				CheckForScannerAdapterAddressMatch(ScannersScanpack, Adapters, conflicts);

				NetworkDiagnosticString += "--------------------------------------------------" + Environment.NewLine;

				// The elapsed time goes only to the log, not into the report.
				var timeTakenSpan = DateTime.Now - start;
				logger.Info("Network diagnostics took " + timeTakenSpan.ToString());
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		/// <summary>
		/// Keeps one entry per interface that is neither loopback nor tunnel, using only its first
		/// IPv4 unicast address. Interfaces with no IPv4 address are left out.
		/// </summary>
		public void CreateAdaptersList()
		{
			try
			{
				Adapters = new List<AdapterDetails>();

				var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

				// Count() is the LINQ extension over the array; indexing with a uint works because
				// array indexers accept it.
				for(uint loop = 0; loop < networkInterfaces.Count(); ++loop)
				{
					if((networkInterfaces[loop].NetworkInterfaceType != NetworkInterfaceType.Loopback) && 
						(networkInterfaces[loop].NetworkInterfaceType != NetworkInterfaceType.Tunnel))
					{
						var props = networkInterfaces[loop].GetIPProperties();

						foreach(var addr in props.UnicastAddresses)
						{
							if(addr.Address.AddressFamily == AddressFamily.InterNetwork)
							{
								Adapters.Add(new AdapterDetails(networkInterfaces[loop], addr));
								// Stops at the first IPv4 address, so extra addresses on the same
								// interface are never checked for conflicts.
								break;
							}
						}
					}
				}

				NetworkDiagnosticString += "Adapters count: " + Adapters.Count.ToString() + Environment.NewLine;

				for(int i = 0; i < Adapters.Count; ++i)
				{
					// The null-conditionals let a missing value print as "Unavailable" instead of
					// throwing out of the whole listing.
					var addrProps = Adapters[i].ni?.GetIPProperties()?.GetIPv4Properties();
					var isApipaEnabled = addrProps?.IsAutomaticPrivateAddressingEnabled;
					var isApipaActive = addrProps?.IsAutomaticPrivateAddressingActive;

					// A nullable bool prints as "True" or "False" when set; only a null value gets
					// the "Unavailable" label.
					String isApipaEnabledLbl = isApipaEnabled == null ? "Unavailable" : isApipaEnabled.ToString();
					String isApipaActiveLbl = isApipaActive == null ? "Unavailable" : isApipaActive.ToString();

					NetworkDiagnosticString += Environment.NewLine;
					NetworkDiagnosticString += "Name:           " + Adapters[i].ni.Name + Environment.NewLine;
					NetworkDiagnosticString += "Desc:           " + Adapters[i].ni.Description + Environment.NewLine;
					NetworkDiagnosticString += "Type:           " + Adapters[i].ni.NetworkInterfaceType.ToString() + Environment.NewLine;
					NetworkDiagnosticString += "Status:         " + Adapters[i].ni.OperationalStatus.ToString() + Environment.NewLine;
					NetworkDiagnosticString += "IsApipaEnabled: " + isApipaEnabledLbl + Environment.NewLine;
					NetworkDiagnosticString += "IsApipaActive:  " + isApipaActiveLbl + Environment.NewLine;
					NetworkDiagnosticString += "Speed:          " + Adapters[i].ni.Speed.ToString() + Environment.NewLine;
					NetworkDiagnosticString += "Address:        " + Adapters[i].address?.ToString() + Environment.NewLine;
					NetworkDiagnosticString += "Mask:           " + Adapters[i].mask?.ToString() + Environment.NewLine;
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		public void CheckForAdapterAddressConflicts(List<AdapterDetails> adapter_list, Conflicts conflicts)
		{
			try
			{
				NetworkDiagnosticString += Environment.NewLine + "Check for adapter subnet conflicts:" + Environment.NewLine;

				for(int i = 0; i < adapter_list.Count; ++i)
				{
					Boolean found = false;
					for(int j = 0; j < adapter_list.Count; ++j)
					{
						if(j != i)
						{
							//Check whether both adapters are on the same subnet
							if(AdaptersHaveSameSubnet(adapter_list[i], adapter_list[j]))
							{
								found = true;
								break;
							}
						}
					}
					if(found == false)
					{
						NetworkDiagnosticString += "Subnet is unique: " + adapter_list[i].address?.ToString() + ", " +
							adapter_list[i].mask?.ToString() + " (" + adapter_list[i].ni.Name + ")" + Environment.NewLine;
					}
				}

				//Overly complicated nested loops, but works to find duplicates
				if(adapter_list.Count > 1)
				{
					// Starting j at i+1 reports each pair once; Conflicts.Add drops repeats, so an
					// adapter in several pairs is stored once.
					for(int i = 0; i < adapter_list.Count - 1; ++i)
					{
						for(int j = i + 1; j < adapter_list.Count; ++j)
						{
							if(AdaptersHaveSameSubnet(adapter_list[i], adapter_list[j]))
							{
								NetworkDiagnosticString += "Subnet conflict between: " + adapter_list[i].Description + ", " +
									adapter_list[j].Description + Environment.NewLine;

								conflicts.Add(adapter_list[i]);
								conflicts.Add(adapter_list[j]);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		private bool AdaptersHaveSameSubnet(AdapterDetails adapter1, AdapterDetails adapter2)
		{
			bool rVal = false;
			try
			{
				var mask1Bytes = adapter1.mask.GetAddressBytes();
				var mask2Bytes = adapter2.mask.GetAddressBytes();
				var address1Bytes = adapter1.address.GetAddressBytes();
				var address2Bytes = adapter2.address.GetAddressBytes();

				//Zero out everything but subnet ID
				for(int i = 0; i < address1Bytes.Length; ++i)
				{
					// GetAddressBytes returns a new array, so this in-place AND leaves the
					// adapter's IPAddress unchanged.
					address1Bytes[i] &= mask1Bytes[i];
				}
				for(int i = 0; i < address2Bytes.Length; ++i)
				{
					address2Bytes[i] &= mask2Bytes[i];
				}

				//Compare them to see if they lie on the same subnet
				return UtilityMethods.IsArrayEqual(mask1Bytes, mask2Bytes) && UtilityMethods.IsArrayEqual(address1Bytes, address2Bytes);
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
			return rVal;
		}

		/// <summary>
		/// Adds one entry per controller. A controller whose LaserInfo cannot be converted, for
		/// example because its address string fails IPAddress.Parse, is logged and skipped.
		/// </summary>
		public void CreateScannersListZeroconf()
		{
			try
			{
				ScannersZeroconf = new List<ScannerDetailsScanpack>();

				foreach(var controller in this.Controllers)
				{
					try
					{
						ScannersZeroconf.Add(new ScannerDetailsScanpack(controller.LaserInfo));
					}
					catch(Exception ex) 
					{
						logger.Error(ex.ConstructExceptionDescription(controller.DeviceDescription(), true));
					}
				}

				// The count covers only the controllers that converted without error.
				NetworkDiagnosticString += "Scanners count (from Zeroconf): " + ScannersZeroconf.Count.ToString() + Environment.NewLine;

				foreach(var scanner in ScannersZeroconf)
				{
					try
					{
						// Each scanner has its own try, so one bad entry drops only its own lines
						// from the report.
						NetworkDiagnosticString += Environment.NewLine + "Scanner: " + scanner.name + Environment.NewLine;
						NetworkDiagnosticString += "Address: " + scanner.address?.ToString() + Environment.NewLine;
						NetworkDiagnosticString += "Outgoing Address: " + scanner.OutgoingIPv4Address?.ToString() + Environment.NewLine;
						NetworkDiagnosticString += "Outgoing Interface Index: " + scanner.OutgoingInterfaceIndex.ToString() + Environment.NewLine;
					}
					catch(Exception ex)
					{
						logger.Error(ex.ConstructExceptionDescription("Constructing Network Diagnostic output", true));
					}
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		/// <summary>
		/// Reports each distinct name once. A name with a later duplicate prints "Name conflict"
		/// and goes into foundList, so its later copies are skipped. Example: [a, b, a] prints a as
		/// a conflict and b as unique, and the second a is skipped. The string == comparison is
		/// ordinal and case-sensitive.
		/// </summary>
		public void CheckForScannerNameConflicts(List<ScannerDetailsScanpack> scanner_list)
		{
			try
			{
				List<String> foundList = new List<String>();

				NetworkDiagnosticString += Environment.NewLine + "Check for scanner name conflicts:" + Environment.NewLine;

				for(int i = 0; i < scanner_list.Count; ++i)
				{
					Boolean found = false;
					if(!foundList.Contains(scanner_list[i].name))
					{
						for(int j = i + 1; j < scanner_list.Count; ++j)
						{
							if(scanner_list[i].name == scanner_list[j].name)
							{
								NetworkDiagnosticString += "Name conflict: " + scanner_list[i].name + Environment.NewLine;
								found = true;
								foundList.Add(scanner_list[i].name);
								break;
							}
						}
						if(found == false)
						{
							NetworkDiagnosticString += "Name is unique: " + scanner_list[i].name + Environment.NewLine;
						}
					}
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		/// <summary>
		/// If ScanPack initialisation fails, the error code is reported and the method returns
		/// before ScannersScanpack is replaced.
		/// </summary>
		public void CreateScannersListScanpack(uint existingSyncDomainHandle)
		{
			try
			{
				SPK_RC rc = SPK_RC.SPK_OPERATION_OK;
				rc = (SPK_RC)(InitLaserLIB());
				if(rc != SPK_RC.SPK_OPERATION_OK)
				{
					NetworkDiagnosticString += Environment.NewLine + "ScanPack failed with error code: " + rc.ToString() + Environment.NewLine;
					return;
				}

				SyncDomainNamesBag sdlist = new SyncDomainNamesBag();
				uint actual = 0;
				uint size = 256;

				const int retryWaitIntervalMsec = 100;
				// Polls in 100 ms steps for up to 10000 ms, so at most 100 calls, until at least
				// one sync domain name appears. Any non-OK result ends the method without writing
				// a count.
				int totalWaitIntervalMsec = 10000;

				ScannersScanpack = new List<ScannerDetailsScanpack>();

				//No controllers found at first.  Need to wait some time to see if one is actually there:
				while(actual == 0 && totalWaitIntervalMsec > 0)
				{
					uint result = spk_get_sync_domain_names(ref sdlist, size, ref actual);
					rc = (SPK_RC)result;

					if(result != (uint)SPK_RC.SPK_OPERATION_OK)
						return;

					Thread.Sleep(retryWaitIntervalMsec);
					totalWaitIntervalMsec -= retryWaitIntervalMsec;
				}

				// Asks once more after the wait. If nothing appeared within the timeout, the count
				// written is 0.
				var result3 = spk_get_sync_domain_names(ref sdlist, size, ref actual);
				rc = (SPK_RC)result3;

				if(result3 != (uint)SPK_RC.SPK_OPERATION_OK)
					return;

				NetworkDiagnosticString += "Scanners Count (from ScanPack): " + actual.ToString() + Environment.NewLine;

				for(int i = 0; i < actual; ++i)
				{
					string name = string.Empty;
					try
					{
						SyncDomainInformation info = new SyncDomainInformation();
						uint scanner_sdhandle = 0;

						name = sdlist.sdn[i].name;
						// If the info lookup fails, the scanner is reported and skipped, so it is
						// never added to ScannersScanpack.
						rc = (SPK_RC)(spk_get_scanner_info(name, ref info));
						if(rc != SPK_RC.SPK_OPERATION_OK)
						{
							NetworkDiagnosticString += name + ": Error getting sync domain info" + Environment.NewLine;
							continue;
						}

						// The connection status in the bag is cast directly to CONNECTION_STATUS.
						var scanner = new ScannerDetailsScanpack(sdlist.sdn[i].name, info.m_LaserIpaddress, 
							(CONNECTION_STATUS)sdlist.sdn[i].ConnectionStatus);

						NetworkDiagnosticString += Environment.NewLine + "Scanner: " + scanner.name + Environment.NewLine;
						NetworkDiagnosticString += "Status:  " + scanner.status.ToString() + Environment.NewLine;
						NetworkDiagnosticString += "Address: " + scanner.address?.ToString() + Environment.NewLine;

						// Opening the sync domain is what sets sync_domain_was_created. That flag
						// later changes the wording of the not-on-local-subnet warning.
						rc = (SPK_RC)(spk_get_sync_domain(scanner.name, ref scanner_sdhandle));
						if(rc != SPK_RC.SPK_OPERATION_OK)
						{
							NetworkDiagnosticString += scanner.name + ": Error getting sync domain" + Environment.NewLine;
						}
						else
						{
							scanner.sync_domain_was_created = true;
							NetworkDiagnosticString += "Handle:  " + scanner_sdhandle.ToString() + Environment.NewLine;

							uint outgoingIPAddress = 0;

							// The lambda captures outgoingIPAddress, so the value written by the
							// last attempt is the one read afterwards.
							if(RetryScanPack(
								() => { return (SPK_RC)(spk_get_outgoing_interface_address(scanner_sdhandle, ref outgoingIPAddress)); },
								ScanPackMaxRetries, ScanPackIntraRetryDelay_msec) == SPK_RC.SPK_OPERATION_OK)
							{
							    string outgoingIpAddress = outgoingIPAddress.ToByteArray().ToDottedNotation();
							    NetworkDiagnosticString += "Outgoing IP Address:  " + outgoingIpAddress + Environment.NewLine;
							}
							else
							{
								NetworkDiagnosticString += "Outgoing IP Address:  was unable to be read from ScanPack." + Environment.NewLine;
							}

							//Do not close the sync domain if it is the sync domain in use currently:
							if(scanner_sdhandle != existingSyncDomainHandle)
							{
								// Handles opened only for this diagnostic are closed here; a close
								// failure is only reported and does not stop processing.
								rc = (SPK_RC)(spk_close_sync_domain(scanner_sdhandle));
								if(rc != SPK_RC.SPK_OPERATION_OK)
								{
									NetworkDiagnosticString += scanner.name + ": Error closing sync domain" + Environment.NewLine;
								}
							}
							else
								NetworkDiagnosticString += "Currently connected scan controller." + Environment.NewLine;
						}
						// Added whether or not the sync domain opened; only a failed info lookup
						// or an exception keeps a scanner out.
						ScannersScanpack.Add(scanner);
					}
					catch(Exception ex) { logger.Error(ex.ConstructExceptionDescription("Processing Scanner " + name, true)); }
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		public void CheckForScannerAddressConflicts(List<ScannerDetailsScanpack> scanner_list)
		{
			try
			{
				//Check for address conflicts (this should only occur with MX6 AP box scanners)
				NetworkDiagnosticString += Environment.NewLine + "Check for scanner address conflicts:" + Environment.NewLine;

				for(int i = 0; i < scanner_list.Count; ++i)
				{
					Boolean found = false;
					for(int j = i + 1; j < scanner_list.Count; ++j)
					{
						if(scanner_list[i].address.Equals(scanner_list[j].address))
						{
							NetworkDiagnosticString += "Address conflict: " + scanner_list[i].address?.ToString() + Environment.NewLine;
							found = true;
							break;
						}
					}
					if(found == false)
					{
						NetworkDiagnosticString += "Address is unique: " + scanner_list[i].address?.ToString() + " (" + scanner_list[i].name + ")" +
							Environment.NewLine;

					}
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		/// <summary>
		/// For each scanner, only the first adapter whose subnet contains it is examined. The
		/// wording for a subnet that several adapters share depends on the installed ScanPack
		/// version.
		/// </summary>
		public void CheckForScannerAdapterAddressMatch(List<ScannerDetailsScanpack> scanner_list, List<AdapterDetails> adapter_list, Conflicts conflicts)
		{
			try
			{
				//Check for scanners/adapters on the same subnet
				//  Scanpack 7102 and later fully supports additional adapters for scanner communications, so warnings should not be displayed if
				//  this version or later is used.
				Boolean scanpackWithFunctionalityForMultipleAdapters = false;
				// Takes the third comma-separated part of ProductVersion, up to its first space.
				// For example, "1,2,7105 x" gives 7105, which is at least 7102, so the flag is
				// set. A shorter or non-numeric string throws, and the outer catch skips the whole
				// section.
				if(int.Parse(FileVersionInfo.GetVersionInfo(ScanPackLib.ScanPackDllFilePath()).ProductVersion.ToString().Split(',')[2].Split(' ')[0]) >= 7102)
				{
					scanpackWithFunctionalityForMultipleAdapters = true;
				}
				else
				{
					scanpackWithFunctionalityForMultipleAdapters = false;
				}
				
				NetworkDiagnosticString += "Check for scanner/adapter subnet matches:" + Environment.NewLine;

				for(int i = 0; i < scanner_list.Count; ++i)
				{
					Boolean found = false;
					for(int j = 0; j < adapter_list.Count; ++j)
					{
						if(ScannerIsOnAdaptersSubnet(scanner_list[i], adapter_list[j]))
						{
							// Counts the other conflicted adapters on this adapter's subnet; an
							// adapter that never conflicted gives a total of 0.
							var conflictStats = AdaptersSubnetIsConflicted(adapter_list[j], conflicts);
							bool exceptionFound = !string.IsNullOrEmpty(conflictStats.ExceptionMessage);
							if(exceptionFound)
							{
							    NetworkDiagnosticString += "Exception caught processing: " + scanner_list[i].name +
							        " in method AdaptersSubnetIsConflicted please check the BRULOG.Log file for full details: " +
							        "Exception: " + conflictStats.ExceptionMessage + Environment.NewLine;
							}
							// A non-zero total, or an exception, falls through to one of the two
							// multiple-adapter messages.
							if(conflictStats.TotalConflicts == 0 && !exceptionFound)
							{
								NetworkDiagnosticString += "Match found: " + scanner_list[i].name + " and " + adapter_list[j].Description + Environment.NewLine;
							}
							else if(!scanpackWithFunctionalityForMultipleAdapters)
							{
								// The {1} placeholder uses ConflictStatistics.ToString, for
								// example "Total: 1, Up: 1, Down: 0".
								NetworkDiagnosticString += string.Format("{0}'s subnet matches multiple ({1}) adapters,", scanner_list[i].name, conflictStats) + Environment.NewLine +
                                    "upgrade scanpack to a newer version that supports socket binding" + Environment.NewLine;
							}
							else
							{
								NetworkDiagnosticString += "Warning: " + scanner_list[i].name + string.Format(" subnet matches multiple ({0}) adapters", conflictStats) + Environment.NewLine;
							}
							found = true;
							break;
						}
					}
					if(found == false)
					{
						// The flag is set only by the ScanPack step, so a scanner that was reached
						// gets the milder warning.
						if(scanner_list[i].sync_domain_was_created)
						{
							NetworkDiagnosticString += "Warning: " + scanner_list[i].name + " is not on a local subnet, however communication is working" + Environment.NewLine;
						}
						else
						{
							NetworkDiagnosticString += "WARNING: " + scanner_list[i].name + " is not on a local subnet" + Environment.NewLine;
						}
					}
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
		}

		public bool ScannerIsOnAdaptersSubnet(ScannerDetailsScanpack scanner, AdapterDetails adapter)
		{
			try
			{
				var maskBytes = adapter.mask.GetAddressBytes();
				var adapterddressBytes = adapter.address.GetAddressBytes();
				var scannderddressBytes = scanner.address.GetAddressBytes();

				//Zero out everything but subnet ID
				for(int i = 0; i < adapterddressBytes.Length; ++i)
				{
					adapterddressBytes[i] &= maskBytes[i];
				}
				// Both arrays are 4 bytes for IPv4, so the adapter array's length also bounds the
				// scanner array.
				for(int i = 0; i < adapterddressBytes.Length; ++i)
				{
					scannderddressBytes[i] &= maskBytes[i];
				}

				//Compare them to see if they lie on the same subnet
				return UtilityMethods.IsArrayEqual(adapterddressBytes, scannderddressBytes);
			}
			catch(Exception ex)
			{
				logger.Error(ex);
			}
			return false;
		}

		/// <summary>
		/// Skips the entry that Matches the given adapter, then counts every other conflicts entry
		/// with the same mask and subnet. Example: conflicts holds A and B, and B is Up. For A, the
		/// result is row 0 = 1 and the Up row = 1, which prints "Total: 1, Up: 1, Down: 0".
		/// </summary>
		public ConflictStatistics AdaptersSubnetIsConflicted(AdapterDetails adapter, Conflicts conflicts)
		{
			ConflictStatistics results = new ConflictStatistics();

			try
			{
				foreach(var item in conflicts.list)
				{
					if(!item.Matches(adapter))
					{
						var maskBytes1 = adapter.mask.GetAddressBytes();
						var maskBytes2 = item.mask.GetAddressBytes();	//two different masks are not valid as they are not on the same subnet
						var addressBytes1 = adapter.address.GetAddressBytes();
						var adderessBytes2 = item.address.GetAddressBytes();

						//Zero out everything but subnet ID
						for(int i = 0; i < addressBytes1.Length; ++i)
						{
							addressBytes1[i] &= maskBytes1[i];
						}
						for(int i = 0; i < adderessBytes2.Length; ++i)
						{
							adderessBytes2[i] &= maskBytes2[i];
						}

						//Compare them to see if they lie on the same subnet
						if(UtilityMethods.IsArrayEqual(maskBytes1, maskBytes2) && UtilityMethods.IsArrayEqual(addressBytes1, adderessBytes2))
						{
							// Row 0 takes every match and never the KM column. It stays apart from
							// the status rows because OperationalStatus.Up is 1.
							results.IncrementOperationalStateConflictCount(0, false);

							if(item.ni != null)
							{
								// The row index is the OperationalStatus value, 1 to 7, which fits
								// the 8-row table.
								results.IncrementOperationalStateConflictCount((int)item.ni.OperationalStatus, item.IsKMTestAdapter);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
				// Counts made before the exception are kept, and the message tells the caller to
				// report it.
				results.ExceptionMessage = ex.Message;
			}
			return results;
		}

		#endregion
	}

	/// <summary>
	/// An 8x2 table: row 0 holds the total, and rows 1 to 7 hold one OperationalStatus value each.
	/// Column 0 counts every conflict, and column 1 counts those from adapters whose description
	/// contains "KM-TEST".
	/// </summary>
	public class ConflictStatistics
	{
	    public string ExceptionMessage { get; set; }

	    /// <summary>
	    /// ToString folds these statuses into a single "Other" figure.
	    /// </summary>
	    private static List<OperationalStatus> UninsterestingNetworkOperationalStates = new List<OperationalStatus>()
	    	{OperationalStatus.Testing, OperationalStatus.Unknown, OperationalStatus.Dormant, OperationalStatus.NotPresent, OperationalStatus.LowerLayerDown};

		// First row is for everything, including initialization:
		private int[,] totalConflictsByOperationalState;

        public int TotalConflicts => totalConflictsByOperationalState[0, 0];

        public ConflictStatistics()
		{
            ExceptionMessage = string.Empty;
			totalConflictsByOperationalState = new int[8, 2];
		}

		/// <summary>
		/// An index outside 0-7 throws inside the try and is ignored, so no count changes.
		/// </summary>
		public void IncrementOperationalStateConflictCount(int index, bool isKMTest)
		{
			try
			{
				//First index of the column is including everything:
				totalConflictsByOperationalState[index, 0]++;

				//2nd index of the row is only conflict caused b/y KMTest:
				if(isKMTest)
				{
					totalConflictsByOperationalState[index, 1]++;
				}
				return;
			}
			catch(Exception)
			{}
			return;
		}

#pragma warning disable IDE0060
	    /// <summary>
	    /// Adds the KM Test note only if that status row's KM column is above zero.
	    /// </summary>
	    private void OptionallyAppendKMTestVerbiage(StringBuilder sb, OperationalStatus opStat)
	    {
	        if((sb != null) && (totalConflictsByOperationalState[(int)opStat, 1] > 0))
	        {
	            sb.Append(INCLUDING_KM_TEST);
	        }
	    }
#pragma warning restore IDE0060

	    private const string INCLUDING_KM_TEST = " (Including KM Test)";
	    
		/// <summary>
		/// Up and Down are always printed; Other appears only when non-zero. Example: total 3, Up 1
		/// from a KM-TEST adapter, Down 1, Unknown 1 gives "Total: 3, Up: 1 (Including KM Test),
		/// Down: 1, Other: 1".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			//Total conflicts is the 1st column/0th index only:
			sb.Append($"Total: {TotalConflicts}");

            //Up is the 1st column's row for OperationalStatus.Up:
            sb.Append($", Up: {totalConflictsByOperationalState[(int)OperationalStatus.Up, 0]}");
            OptionallyAppendKMTestVerbiage(sb, OperationalStatus.Up);

            //Down is the 1st column's row for OperationalStatus.Down:
            sb.Append($", Down: {totalConflictsByOperationalState[(int)OperationalStatus.Down, 0]}");
            OptionallyAppendKMTestVerbiage(sb, OperationalStatus.Down);

            //Report aggregate of 'uninteresting' ones:
			int uninterestingTotal = 0; //column 1, index 0
			int uninterestingKMTestSubset = 0; //column 2, index 0
			foreach(var opStat in UninsterestingNetworkOperationalStates)
			{
			    uninterestingTotal += totalConflictsByOperationalState[(int)opStat, 0];
			    uninterestingKMTestSubset += totalConflictsByOperationalState[(int)opStat, 1];
			}
			if(uninterestingTotal != 0)
			{
			    sb.Append($", Other: {uninterestingTotal}");
			    if(uninterestingKMTestSubset > 0)
			    {
			        sb.Append(INCLUDING_KM_TEST);
			    }
			}
			
			return sb.ToString();
		}
	}

	/// <summary>
	/// Pairs an interface with one of its IPv4 unicast addresses and that address's mask.
	/// </summary>
	public class AdapterDetails
	{
		public NetworkInterface ni { get; set; }
		public IPAddress address { get; set; }
		public IPAddress mask { get; set; }

		public AdapterDetails(NetworkInterface ni, UnicastIPAddressInformation uIPAddrInfo)
		{
			this.ni = ni;
			address = uIPAddrInfo.Address;
			mask = uIPAddrInfo.IPv4Mask;
		}
		/// <summary>
		/// This is a case-sensitive substring test on the interface description.
		/// </summary>
		public bool IsKMTestAdapter => !string.IsNullOrEmpty(ni?.Description) && ni.Description.Contains("KM-TEST");

		/// <summary>
		/// Two entries match when neither has an interface Id. When only one has an Id, they do not
		/// match; otherwise the Ids are compared ordinally, so "{A}" and "{a}" differ. A null
		/// argument matches only an entry without an Id.
		/// </summary>
		public bool Matches(AdapterDetails ad)
		{
			//Match by interface Id
			if( (ni?.Id == null) && (ad == null || ad.ni?.Id == null) )
			{
				return true;
			}
			if( (ni?.Id != null) && (ad == null || ad.ni?.Id == null) )
			{
				return false;
			}
			if( (ni?.Id == null && ad != null) && ad.ni?.Id != null )
			{
				return false;
			}

			return String.CompareOrdinal(ni.Id, ad.ni.Id) == 0;
		}

		/// <summary>
		/// Builds the text from ni plus the separators in Definitions; it throws if ni is null.
		/// </summary>
		public string Description
		{
			get
			{
				StringBuilder adapterAttributes = new StringBuilder(ni.Name);
				adapterAttributes.Append(Definitions.SpaceOpenParenthesis);
				adapterAttributes.Append(ni.Description);
				adapterAttributes.Append(Definitions.OpenBracketPrefixedSpace);
				adapterAttributes.Append(address).Append(Definitions.CommaSpace);
				adapterAttributes.Append(mask).Append(Definitions.CommaSpace);
				adapterAttributes.Append(ni.OperationalStatus).Append(Definitions.CloseBracket);
				adapterAttributes.Append(Definitions.CloseParenthesis);

				return adapterAttributes.ToString();
			}
		}
	}

	/// <summary>
	/// Works as a set of adapters keyed by interface Id, filled through Add.
	/// </summary>
	public class Conflicts
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		public List<AdapterDetails> list;

		public Conflicts()
		{
			list = new List<AdapterDetails>();

		}
		
		public void Add(AdapterDetails conflict)
		{
			try
			{
				// Entries without an interface Id are never stored, and a second entry that
				// Matches an existing one is ignored.
				if(!string.IsNullOrEmpty(conflict?.ni?.Id))
				{
					//Don't want to add duplicates
					foreach(var item in list)
					{
						if(conflict.Matches(item))
							return;
					}

					list.Add(conflict);
				}
			}
			catch(Exception ex) { logger.Error(ex); }
		}
	}

	public class ScannerDetailsScanpack
	{
	    /// <summary>
	    /// Sets a fixed SyncDomainEncrypting status, then replaces the outgoing defaults with the
	    /// zeroconf values.
	    /// </summary>
	    public ScannerDetailsScanpack(ZeroConfDeviceInfo laserInfo) :
	        this(laserInfo.IdWithDotLocalDotExtension, laserInfo.IpAddressString, ScanPackHelper.CONNECTION_STATUS.SyncDomainEncrypting)
		{
		    OutgoingIPv4Address = laserInfo.OutgoingInterfaceIPv4Address;
		    OutgoingInterfaceIndex = laserInfo.OutgoingInterfaceIndex;
		}

		public ScannerDetailsScanpack(string name, string ipAddressString, ScanPackHelper.CONNECTION_STATUS connectionStatus)
		{
			// IPAddress.Parse throws on a malformed or null string, so construction fails before
			// any field is set.
			address = IPAddress.Parse(ipAddressString);
			this.name = name;
			status = connectionStatus;
            // These defaults stay on entries made from ScanPack data, since only the zeroconf
            // constructor replaces them.
            OutgoingInterfaceIndex = -1;
		    OutgoingIPv4Address = IPAddress.Any;
		}

		public IPAddress OutgoingIPv4Address { get; private set; }

		public int OutgoingInterfaceIndex { get; private set; }

		public string name { get; private set; }

		public ScanPackHelper.CONNECTION_STATUS status { get; private set; }

		public IPAddress address { get; private set; }

		/// <summary>
		/// Set by CreateScannersListScanpack when a sync domain opens;
		/// CheckForScannerAdapterAddressMatch reads it.
		/// </summary>
		public bool sync_domain_was_created { get; set; }
	}
}
