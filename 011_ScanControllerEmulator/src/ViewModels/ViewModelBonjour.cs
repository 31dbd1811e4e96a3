/*
 * Polls the local network through Zeroconf for two service types and merges the two answers by
 * device name. It tracks whether the local host name is advertised exactly once. The constructor
 * starts a background loop that calls CheckBonjourCorrectness repeatedly. Each pass resolves both
 * types at once, builds device records from the first type, then enriches and filters them with
 * the second. Each pass overwrites the shared result fields, and ZeroConfDevices exposes the
 * latest merged list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Utilities;
using Utilities.OutputArea;
using Zeroconf;
using DisplayMessage = Utilities.OutputArea.DisplayMessage;

namespace ScanControllerEmulator.ViewModels
{
	public class ViewModelBonjour : ViewModelBaseDispatcher
	{
		public enum BonjourControllerState
		{
			SeekingAtLeastOneController,
			SeekingOnlyOneController,
			Done,
		}

		private const string IPGOS_TCP_lOCAL = "_ipgos._tcp.local.";
		private const string IPGLASER_TCP_lOCAL = "_ipglaser._tcp.local.";
		private List<ZeroConfDeviceInfo> tempDevices;
		private List<ZeroConfDeviceInfo> tempDevicesLaser;
		private List<ZeroConfDeviceInfo> tempDevicesEvrariaOs;

		public List<ZeroConfDeviceInfo> ZeroConfDevices
		{
			get
			{
				return tempDevices;
			}
		}

		private const int MAXIMUM_BONJOUR_READS = 8;
		private const int POLLING_DELAY_SECONDS = 2;
		private string hostName;
		private IReadOnlyList<IZeroconfHost> evrariaLaserResults;
		private IReadOnlyList<IZeroconfHost> evrariaOsResults;
		private int numberOfBonjourReads;
		private ViewModelMain parent;
		private BonjourControllerState bonjourControllerState;

		public ViewModelBonjour(ViewModelMain parent)
		{
			this.parent = parent;
			this.hostName = this.parent.HostNameProper;
			this.bonjourControllerState = BonjourControllerState.SeekingAtLeastOneController;
			Task t = Task.Run(() =>
			{
				// The delay applies only before the first pass. Later passes run back to back,
				// paced only by how long the resolves take.
				System.Threading.Thread.Sleep(POLLING_DELAY_SECONDS*1000);
				do
				{
					CheckBonjourCorrectness();
				}
				while (!(bonjourControllerState == BonjourControllerState.Done || numberOfBonjourReads >= MAXIMUM_BONJOUR_READS));
			});
		}
		public void CheckBonjourCorrectness()
		{
			try
			{
				var laserTask = ProbeForEVRARIALasers();
				var commandTask = ProbeForEVRARIACommandPorts();
				Task.WaitAll(laserTask, commandTask);
				// Counted right after both resolves return and before processing, so a pass whose
				// processing fails still counts toward the limit of eight.
				++numberOfBonjourReads;
				ProcessEvrariaLaserResults();
				ProcessEvrariaOsResults();
				// Counts merged devices whose name matches the host name exactly (ordinal,
				// case-sensitive). If no result has arrived yet, tempDevices is still null, so
				// this throws into the silent catch.
				int number = tempDevices.Where(x => string.CompareOrdinal(x.Id, hostName) == 0).Count();
				// Example: one match on passes 1–4 keeps the first state, a fifth pass with one
				// match moves on, and a sixth pass with one match gives Done. Two matches on pass
				// 1 move on at once.
				switch (bonjourControllerState)
				{
					case BonjourControllerState.SeekingAtLeastOneController:
						if (number > 1 || 
						    (number == 1 && numberOfBonjourReads >= 5)
						   )
						{
							bonjourControllerState = BonjourControllerState.SeekingOnlyOneController;
						}
						break;
					case BonjourControllerState.SeekingOnlyOneController:
						if (number == 1)
						{
							bonjourControllerState = BonjourControllerState.Done;
						}
						break;
				}
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Each probe logs its own failure and keeps the previous answer, so WaitAll still
		/// completes. A failed resolve then reuses the older result, or null on the first pass.
		/// </summary>
		private async Task ProbeForEVRARIALasers()
		{
			try
			{
				var laserTask = await ZeroconfResolver.ResolveAsync(IPGOS_TCP_lOCAL);
				evrariaLaserResults = laserTask;
			}
			catch (Exception ex) { (parent.OutputAreaError as OutputArea).Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Application, "Exception from ProbeForEVRARIALasers; Exception caught: " + ex.Message, DisplayMessage.MessageSource.ScanControllerEmulator)); }
		}

		private async Task ProbeForEVRARIACommandPorts()
		{
			try
			{
				var commandTask = await ZeroconfResolver.ResolveAsync(IPGLASER_TCP_lOCAL);
				evrariaOsResults = commandTask;
			}
			catch (Exception ex) { (parent.OutputAreaError as OutputArea).Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Application, "Exception from ProbeForEVRARIACommandPorts; Exception caught: " + ex.Message, DisplayMessage.MessageSource.ScanControllerEmulator)); }
		}
		/// <summary>
		/// Builds one record per host from the first service type, taking the Id, address, probe
		/// port and key text. The new list and tempDevicesLaser hold the same objects.
		/// </summary>
		private void ProcessEvrariaLaserResults()
		{
			try
			{
				var devices = new List<ZeroConfDeviceInfo>();
				tempDevicesLaser = new List<ZeroConfDeviceInfo>();
				foreach (var result in evrariaLaserResults)
				{
					ZeroConfDeviceInfo zeroConfDeviceInfo = new ZeroConfDeviceInfo
					{
						Id = result.DisplayName,
						IpAddressString = result.IPAddress,
					};
					IService service = null;
					// If the service is not found, the device is still added, with an empty port
					// and a null RsaKey.
					string testString = zeroConfDeviceInfo.Id + "._ipgos._tcp.local.";
					if (result.Services.TryGetValue(testString, out service))
					{
						// Only the first property set is read. An empty set throws, which aborts
						// the pass and leaves tempDevices at its previous list.
						IReadOnlyDictionary<string, string> dict = service.Properties[0];
						zeroConfDeviceInfo.IpPortString = dict.ContainsKey("probe-port") ? dict["probe-port"] : string.Empty;
						string entireKey = string.Empty;
						int keyNumber = 0;
						// Joins KEY1, KEY2 and so on up to the first missing number, each ending
						// in a newline: "ab" and "cd\n" give "ab\ncd\n". A gap at KEY2 drops KEY3
						// onward.
						while (true)
						{
							string keyString = "KEY" + (keyNumber + 1).ToString();
							if(dict.ContainsKey(keyString) == false)
							{
								break;
							}
							else
							{
								entireKey += this.AppendLFIfNecessary(dict[keyString]);
							}
							++keyNumber;
						}
						zeroConfDeviceInfo.RsaKey = entireKey;
					}
					else
					{
						(parent.OutputAreaError as OutputArea).Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Application, "Second Exc Couldn't find ipgos.tcp.local...", DisplayMessage.MessageSource.Bonjour));
						Trace.WriteLine("Second Exc Couldn't find ipgos.tcp.local...");
					}
					zeroConfDeviceInfo.SupportsBonjour = true;
					devices.Add(zeroConfDeviceInfo);
					this.tempDevicesLaser.Add(zeroConfDeviceInfo);
				}
				this.tempDevices = devices;
			}
			catch(Exception ex) { (parent.OutputAreaError as OutputArea).Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Application, "Error from ProcessEvrariaLaserResults; Exception caught: " + ex.Message, DisplayMessage.MessageSource.ScanControllerEmulator)); }
		}

		/// <summary>
		/// Returns an empty string for a null dictionary or a missing key, so the fields end up
		/// empty rather than null.
		/// </summary>
		private string FetchFromDict(IReadOnlyDictionary<string, string> dict, string key)
			{
				if (dict == null || !dict.ContainsKey(key))
				{
					return string.Empty;
				}
				return dict[key];
			}
		/// <summary>
		/// Adds a newline only when the text is non-empty and does not already end with one.
		/// </summary>
		private string AppendLFIfNecessary(string dictEntry)
		{
			string fixup = dictEntry;
			int lastIndex = dictEntry.Length;
			if (lastIndex > 0)
			{
				char ch = dictEntry.Substring(lastIndex - 1)[0];
				if ('\n' != ch)
				{
					fixup += "\n";
				}
			}
			return fixup;
		}
		/// <summary>
		/// Reads the ports, user name, configuration path, lock flag and the lower-case key parts
		/// for each host. It copies them onto the first-pass record with the same Id, then keeps
		/// only those matched records, so a device seen under only one service type drops out.
		/// </summary>
		private void ProcessEvrariaOsResults()
		{
			try
			{
				var devices = new List<ZeroConfDeviceInfo>();
				tempDevicesEvrariaOs = new List<ZeroConfDeviceInfo>();

				foreach (var result in evrariaOsResults)
				{
					ZeroConfDeviceInfo dev = new ZeroConfDeviceInfo
					{
						Id = result.DisplayName,
						CommandIpAddress = result.IPAddress,
						MessageIpAddress = result.IPAddress
					};
					var testString = dev.Id + "._ipglaser._tcp.local.";
					IService service = null;
					if (result.Services.TryGetValue(testString, out service))
					{
						// A host whose entry is null or has no properties is skipped entirely: it
						// is neither listed nor merged.
						if(service == null || service.Properties.Count == 0)
						{
							continue;
						}
						IReadOnlyDictionary<string, string> dict = service.Properties[0];
						dev.CommandIpPort = FetchFromDict(dict, "cmd_port");
						dev.MessageIpPort = FetchFromDict(dict, "msg_port");
						dev.UserName = FetchFromDict(dict, "username");
						dev.ConfigurationPath = FetchFromDict(dict, "configuration_path");
						dev.IsLocked = FetchFromDict(dict, "ISLOCKED");
						int keyNumber = 0;
						string entireKey = string.Empty;
						while (true)
						{
							string keyString = "key" + (keyNumber + 1).ToString();
							if (dict.ContainsKey(keyString) == false)
							{
								break;
							}
							else
							{
								entireKey += AppendLFIfNecessary(dict[keyString]);
							}
							++keyNumber;
						}
						dev.RsaKeyLaser = entireKey;
					}
					dev.SupportsBonjour = true;

					tempDevicesEvrariaOs.Add(dev);
			// -----------------------        After both ipgos and ipglaser, update device        -----------------------
					var incompleteDevice = tempDevices.Find(x => x.Id == dev.Id);
					// Find takes the first record with this Id and changes it in place, so
					// tempDevicesLaser sees the new fields too.
					if (incompleteDevice != null)
					{
						incompleteDevice.CommandIpAddress = dev.CommandIpAddress;
						incompleteDevice.CommandIpPort = dev.CommandIpPort;
						incompleteDevice.MessageIpAddress = dev.MessageIpAddress;
						incompleteDevice.MessageIpPort = dev.MessageIpPort;
						incompleteDevice.UserName = dev.UserName;
						incompleteDevice.ConfigurationPath = dev.ConfigurationPath;
						incompleteDevice.RsaKeyLaser = dev.RsaKeyLaser;
						incompleteDevice.IsLocked = dev.IsLocked;
						devices.Add(incompleteDevice);
					}
				}
				tempDevices = devices;
			}
			catch(Exception ex) { (parent.OutputAreaError as OutputArea).Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Application, "Error from ProcessEvrariaOsResults; Exception caught: " + ex.Message, DisplayMessage.MessageSource.ScanControllerEmulator)); }
		}

		/// <summary>
		/// Returns true only when nine fields are non-empty. The command address, command port and
		/// lock flag are not among them.
		/// </summary>
		private bool IsAllInfoPresent(ZeroConfDeviceInfo zeroConfDeviceInfo)
		{
			bool retVal = false;
			if(!string.IsNullOrEmpty(zeroConfDeviceInfo.IpAddressString) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.IpPortString) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.Id) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.RsaKey) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.MessageIpAddress) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.MessageIpPort) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.UserName) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.RsaKeyLaser) &&
			   !string.IsNullOrEmpty(zeroConfDeviceInfo.ConfigurationPath)
			  )
			{
				retVal = true;
			}
			return retVal;
		}
	}
}
