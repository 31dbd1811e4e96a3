/*
 * Acts as the main view model of a scan controller emulator, holding emulated registers, output
 * areas, listeners and an SSH/SFTP file server built with Rebex. The constructor builds settings,
 * the logger, the output areas, the registers and the commands, then starts the file server.
 * Initialize then finds the host name and usable network interfaces and builds the window title
 * and the list of addresses the file server accepts. It waits for an APIPA interface, selects one,
 * and reads the key file into two dictionaries handed to the laser and operating-system service
 * view models. ConstructTheListeners and DisconnectTheListeners start and tear down four TCP
 * listeners. A timer polls bridge status for each processor registered through SetAutoStatusMode,
 * and that registry is shared with the timer under a lock on the dictionary.
 */
using EmulatorUtilities;
using Rebex.Net;
using Rebex.Net.Servers;
using ScanControllerEmulator.Exceptions;
using ScanControllerEmulator.Extensions;
using ScanControllerEmulator.Interfaces;
using ScanControllerEmulator.ServiceInfrastructure;
using Utilities;
using Utilities.OutputArea;
using Utilities.OutputArea.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace ScanControllerEmulator.ViewModels
{
	public class ViewModelMain : ViewModelBaseDispatcher
	{
		#region Instantiation

		[DllImport("wininet.dll")]
		public extern static bool InternetGetConnectedState(out int description, int reservedValue);

		/// <summary>
		/// Native entry points marshal strings as UTF-16 and turn best-fit mapping off, so
		/// characters with no ANSI equivalent are not silently swapped for lookalikes.
		/// </summary>
		[DllImport("RegisterDnsServer.dll", CharSet = CharSet.Unicode, BestFitMapping=false)]
		public static extern void AddKeyValuePair(uint isLaser, string key, string keyValue);

		[DllImport("RegisterDnsServer.dll", CharSet = CharSet.Unicode, BestFitMapping = false)]
		public static extern void ClearKeyValuePairs(uint isLaser);
		#endregion

		#region public properties

		public ICommand CommandBridgeSlow { get; private set; }
		public ICommand CommandBridgeFast { get; private set; }
		public ICommand CommandCloseSettings { get; private set; }
		public ICommand CommandClearOutputAreaMain { get; private set; }
		public ICommand CommandClearOutputAreaError { get; private set; }
		public ICommand IncreaseFontSize { get; private set; }
		public ICommand DecreaseFontSize { get; private set; }
		public ICommand StartEmulatorService { get; private set; }
		public ICommand StopEmulatorService { get; private set; }

		/// <summary>
		/// Rebuilds the polling timer from scratch, so a mode or interval change takes effect at
		/// once. The old timer is unhooked before it is stopped and disposed, so it cannot fire the
		/// handler again.
		/// </summary>
		private void InitializeBridgeStatusTimer()
		{
			if (bridgeStatusTimer != null)
			{
				bridgeStatusTimer.Elapsed -= BridgeStatusTimer_Elapsed;
				bridgeStatusTimer.Stop();
				bridgeStatusTimer.Dispose();
			}

			// Slow mode uses BridgeDelayms (1000 by default, giving 1000.5 ms), and fast mode uses
			// the configured interval. The extra 0.5 ms keeps the interval above zero even when
			// the setting is 0, which the Timer constructor would reject.
			bridgeStatusTimer = (isBridgeSlow ?
				new System.Timers.Timer(0.5 + BridgeDelayms) :
				new System.Timers.Timer(0.5 + viewModelEmulatorSettings.BridgeStatusIntervalMilliseconds));

			bridgeStatusTimer.Elapsed += BridgeStatusTimer_Elapsed;
			bridgeStatusTimer.AutoReset = true;
			// The new timer only runs if some registered processor already has auto-status mode
			// on. Otherwise it stays idle until SetAutoStatusMode enables it.
			bridgeStatusTimer.Enabled = IsBridgeStatusTimerEnabled;
		}

		public void ClearTheBridgeStatusGenerators()
		{
			lock (bridgeStatusGenerators)
			{ bridgeStatusGenerators.Clear(); }
		}

		/// <summary>
		/// True when at least one registered processor has AutoStatusModeEnabled set.
		/// SetAutoStatusMode and InitializeBridgeStatusTimer use it to switch the timer on or off.
		/// </summary>
		private bool IsBridgeStatusTimerEnabled
		{
			get 
			{ 
				lock (bridgeStatusGenerators)
				{ return bridgeStatusGenerators.Keys.FirstOrDefault(x=>x.AutoStatusModeEnabled) != null; }
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread at each timer tick and queues a fresh bridge status
		/// response on every processor in auto-status mode. The dictionary lock is held for the
		/// whole pass, and the per-key try keeps one failing processor from skipping the rest.
		/// </summary>
		private void BridgeStatusTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			lock (bridgeStatusGenerators)
			{
				try
				{
					// The keys are copied with ToList because SetAutoStatusMode may remove entries
					// during the loop. Enumerating the live key collection would then throw.
					foreach
					(
						var key in bridgeStatusGenerators
							.Keys
							.Where(x => x.AutoStatusModeEnabled)
							.ToList()
					)
					{
						try
						{
							EciResponseReadBridgeStatus bridgeStatusResponse = null;
							// A disconnected processor, or one whose status cannot be built, has
							// auto-status mode turned off. This removes it from the dictionary,
							// and because C# locks are reentrant the nested lock in
							// SetAutoStatusMode does not deadlock.
							if (key.IsConnected)
							{
								try	{ bridgeStatusResponse = bridgeStatus.GetBridgeStatusResponse(key.ResponseParameters); }
								catch(Exception) { SetAutoStatusMode(key.ResponseParameters, false); }
							}
							else { SetAutoStatusMode(key.ResponseParameters, false); }
							if (bridgeStatusResponse != null) { key.EnqueueResponse(bridgeStatusResponse); }
						}
						catch (Exception)
						{
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Restores the saved window placement only when settings exist and hold a non-zero height.
		/// Otherwise all four values come from the Unset* properties. For example, a saved height
		/// of 600 takes height, width, top and left from settings even if some of those are 0. Each
		/// assignment also writes back into settings through the property setters.
		/// </summary>
		public void InitializeWindow()
		{
			bool useSavedSize = (ViewModelEmulatorSettings?.WindowHeight ?? 0) != 0;
			WindowHeight = useSavedSize ? ViewModelEmulatorSettings.WindowHeight : UnsetWindowHeight;
			WindowWidth = useSavedSize ? ViewModelEmulatorSettings.WindowWidth : UnsetWindowWidth;
			WindowLeft = useSavedSize ? ViewModelEmulatorSettings.WindowLeft : UnsetWindowLeft;
			WindowTop = useSavedSize ? ViewModelEmulatorSettings.WindowTop : UnsetWindowTop;
		}

		/// <summary>
		/// Starts the SFTP/shell server and logs before and after. A failure is only logged and not
		/// rethrown, so construction continues with no file server running.
		/// </summary>
		public void StartTheServers()
		{
			try
			{
				Rebex.Licensing.Key = "YOUR_REBEX_LICENSE_KEY";

				emulatorService.WriteEntry(new EventLogItem(System.Diagnostics.EventLogEntryType.Information, "Starting the SFTP Server"));

				StartTheSFTPServer(false);

				emulatorService.WriteEntry(new EventLogItem(System.Diagnostics.EventLogEntryType.Information, "The SFTP Server Started"));
			}
			catch (Exception ex)
			{
				emulatorService?.WriteEntry(new EventLogItem(System.Diagnostics.EventLogEntryType.Error, "Exception caught starting the SFTP Server: " + ex.Message));
			}
		}

		/// <summary>
		/// Runs the network start-up steps in order, and any step that fails throws into the
		/// catches at the end. Those catches record the error in LocallyGeneratedException and
		/// write it to the error area, and IsStarted stays false. Only a complete pass sets
		/// IsStarted to true.
		/// </summary>
		public void Initialize()
		{
			try
			{
				// The bridge status builder and the polling timer are created here, so
				// SetAutoStatusMode depends on Initialize having run first.
				bridgeStatus = new BridgeStatus(this);
				InitializeBridgeStatusTimer();
				acceptableIPAddresses = new List<IPAddress>();
				interfaceIds = new ObservableCollection<int>();
				locallyGeneratedException = null;
				// The displayed host name gets ".local" appended, for example "PC1" becomes
				// "PC1.local". The raw name is kept separately in hostNameProper.
				hostNameProper = Dns.GetHostName();
				hostName = "Could not obtain host name.";
				if (!string.IsNullOrEmpty(hostNameProper))
				{ hostName = hostNameProper + ".local"; }
				else
				{
					throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.HostNameNotAvailable);
				}

				// The locking host starts out as this machine's own ".local" name.
				LockingHostName = HostName;

				if (!NetworkInterface.GetIsNetworkAvailable())
				{
					throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.NetworkIsNotAvailable);
				}

				NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
				if (networkInterfaces.Length == 0)
				{
					throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.NoInterfacesAvailable);
				}

				// Keeps interfaces that are up, are not loopback, have IPv4 properties and whose
				// names do not contain "WSL". Every later step, including the address list and
				// interface selection, works only on this filtered list.
				var operationalNetworkInterfaces =
					networkInterfaces
					.Where
					(
						x => x.OperationalStatus == OperationalStatus.Up
							&& !x.Name.Contains("WSL") 
							&& x.GetIPProperties()?.GetIPv4Properties() != null
							&& x.NetworkInterfaceType != NetworkInterfaceType.Loopback
					)
					.ToList();

				if (operationalNetworkInterfaces.Count == 0)
				{
					throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.NoOperationalInterfacesAvailable);
				}

				StringBuilder titleStringBuilder = new StringBuilder("Scan Controller Emulator: ");

				try
				{
					bool first = true;
					foreach (AddressFamily addressFamily in supportedFamilies)
					{
						var needsIndex = (addressFamily == AddressFamily.InterNetwork);
						foreach (NetworkInterface NIC in operationalNetworkInterfaces)
						{
							if (first == false)
							{ titleStringBuilder.Append(", "); }

							first = false;

							foreach (var addr in NIC.GetIPProperties().UnicastAddresses)
							{
								if (addr.Address.AddressFamily == addressFamily)
								{
									acceptableIPAddresses.Add(addr.Address);
									titleStringBuilder.Append(addr.Address.ToString());
									try
									{
										var ipProperties = NIC.GetIPProperties();
										// IPv4 addresses show the IPv4 interface index and IPv6
										// addresses the IPv6 index. The index falls back to 0 when
										// the properties are missing.
										var index = (needsIndex ? ipProperties?.GetIPv4Properties()?.Index : ipProperties?.GetIPv6Properties()?.Index) ?? 0;
										titleStringBuilder.Append(" (").Append(index).Append(")");
									}
									catch(Exception)
									{ /* Only occurs when it is the unsupported OS (Windows XP) scenario. */ }
								}
							}
						}
					}
				}
				catch(Exception ex)
				{
					string msg = @"Exception caught setting window title: " + ex.Message;
					emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Warning,msg));
					OutputAreaError.Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Main, msg, DisplayMessage.MessageSource.ExceptionText));
				}

				WindowTitle = titleStringBuilder.ToString();

				// Retry is given a 5000 ms wait and 12 tries, and its predicate x => x accepts
				// only a true result. If no filtered interface ever reports APIPA addressing
				// active, a false result comes back and start-up fails with a max-tries error.
				int maxTries = 12;
				if (!UtilityMethods.Retry<bool>(5000, maxTries, ()=>
				{
					bool returnValue = false;
					foreach (NetworkInterface NIC in operationalNetworkInterfaces)
					{
						// The loop stops at the first interface with APIPA active. Without the
						// break, a later interface would overwrite a true result with false.
						returnValue = NIC.GetIPProperties().GetIPv4Properties().IsAutomaticPrivateAddressingActive;
						if (returnValue) { break; }
					}

					emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Information, $"Apipa try {returnValue}..."));
					return returnValue;
				}, x=>x)
				)
				{
					throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.NoAPIPAInterfacesAvailableMaxTriesExceeded, $"Interface location MaxTries ({maxTries}) exceeded.");
				}

				int maxWaitTries = 12;
				int millisecondsToWait = 100;
				// First choice is an APIPA-active interface whose description contains "KM-TEST".
				// This lookup is retried with 100 ms waits and 12 tries.
				selectedNetworkInterface = UtilityMethods.Retry<NetworkInterface>(millisecondsToWait, maxWaitTries, () =>
				{
					NetworkInterface selectedNI = operationalNetworkInterfaces.Where
					(
						x =>
							x.GetIPProperties().GetIPv4Properties().IsAutomaticPrivateAddressingActive
							&& x.Description.Contains("KM-TEST")
					)
					.FirstOrDefault();

					emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Information, $"SelectedNetInterface (KM-TEST) Loopback try {(selectedNI != null)}"));
					return selectedNI;
				}, x => x != null);

				// If no interface matches the description, the first APIPA-active interface of any
				// description is taken, using the same retry limits.
				if (selectedNetworkInterface == null)
				{
					selectedNetworkInterface = UtilityMethods.Retry<NetworkInterface>(millisecondsToWait, maxWaitTries, () =>
					{
						NetworkInterface selectedNI = operationalNetworkInterfaces.Where
						(
							x =>
								x.GetIPProperties().GetIPv4Properties().IsAutomaticPrivateAddressingActive
						)
						.FirstOrDefault();

						emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Information, $"SelectedNetInterface ANY try {(selectedNI != null)}"));
						return selectedNI;
					}, x => x != null);
				}

				// With no interface selected, start-up fails, and the count of operational
				// adapters is added to the message.
				if (selectedNetworkInterface == null)
				{
					int adaptercount = operationalNetworkInterfaces?.Count ?? 0;
					throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.FirstAdapterNotFound, $"Operational Adapter Count: {adaptercount}");
				}

				IPInterfaceProperties p = selectedNetworkInterface.GetIPProperties();
				IPv4InterfaceProperties v4Properties = p.GetIPv4Properties();

				selectedInterfaceInfo = string.Empty;
				StringBuilder selInterfaceInfo = 
					new StringBuilder(selectedNetworkInterface.Name)
					.Append(" ");
				selInterfaceInfo
					.Append(@"(")
					.Append(@"Index: ")
					.Append(v4Properties.Index)
					.Append(@"), ");
				selInterfaceInfo
					.Append(selectedNetworkInterface.Description)
					.Append(@", ");

				bool firstTime = true;
				foreach (UnicastIPAddressInformation ipInfo in p.UnicastAddresses)
				{
					if (!firstTime)
					{ selInterfaceInfo.Append(@", "); }
					firstTime = false;
					selInterfaceInfo.Append(ipInfo.Address);
				}
				selectedInterfaceInfo = selInterfaceInfo.ToString();

				emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Information, $"Is this service running as a service?: {IsRunningAsAService}"));
				emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Information, $"Selected Interface: {selectedInterfaceInfo}"));

				// The IPv4 interface index becomes the selected interface id; the cast to uint
				// assumes the index is not negative.
				selectedInterfaceId = (uint)v4Properties.Index;

				var dict = new Dictionary<string,string>();
				var dictKEY = new Dictionary<string, string>();

				// Reads keys.ppk from the data root folder, the same file the SFTP server loads as
				// its host key. Each line becomes an entry named keyN in one dictionary and KEYN
				// in the other, with N counting from 1 and the value ending in "\n". For example,
				// a three-line file yields key1 to key3 and KEY1 to KEY3. An empty file yields two
				// empty dictionaries, and a missing file ends Initialize through the general
				// catch.
				string keyFilePath = Path.Combine(viewModelEmulatorSettings.DataRootFolder, "keys.ppk");

				int keyCounter = 1;
				using (StreamReader sr = new StreamReader(keyFilePath))
				{
					while (!sr.EndOfStream)
					{
						var fileLine = sr.ReadLine();
						dict.Add($"key{keyCounter}", fileLine + "\n");
						dictKEY.Add($"KEY{keyCounter}", fileLine + "\n");
						keyCounter++;
					}
				}

				// Both service view models get their dictionaries before SendKeyValuePairs is
				// called on each. The Bonjour view model is created only after that.
				serviceLaser = new ViewModelServiceLaser(dict);
				serviceOperatingSystem = new ViewModelServiceOperatingSystem(dictKEY);

				serviceLaser.SendKeyValuePairs();
				serviceOperatingSystem.SendKeyValuePairs();
				ViewModelBonjour = new ViewModelBonjour(this);
				IsStarted = true;
			}
			catch (ExceptionLocallyGenerated ex)
			{
				var msg = $@"Exception caught: {ex.LocallyGeneratedErrorcode}: {ex.Message}";
				emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Error, msg));
				OutputAreaError.Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Main, msg, DisplayMessage.MessageSource.ExceptionText));
				LocallyGeneratedException = ex;
			}
			catch (Exception ex)
			{
				string msg = $@"Exception caught: " + ex.Message;
				emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Error, msg));
				OutputAreaError.Write(new DisplayMessage(-1, DisplayMessage.MessageOrigin.Main, msg, DisplayMessage.MessageSource.ExceptionText));
				LocallyGeneratedException = new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.ExceptionCaught, null, ex);
			}
		}

		private void LogMessageProcessor(EventLogItem item)
		{
			emulatorService.WriteEntry(item);
		}

		#endregion

		#region locals

		#region locals for server
		/// <summary>
		/// IPv4 comes first, so the window title and acceptableIPAddresses list IPv4 addresses
		/// before IPv6 ones.
		/// </summary>
		private AddressFamily[] supportedFamilies = new[] { AddressFamily.InterNetwork, AddressFamily.InterNetworkV6 };

		#endregion

		#endregion

		#region Instantiation

		/// <summary>
		/// Builds everything except the network state that Initialize sets up, and ends by starting
		/// the file server. Settings are created before the logger and the server because both read
		/// DataRootFolder and WriteLogEntries from them. Any failure is only logged, which leaves
		/// the object partly built.
		/// </summary>
		public ViewModelMain(Dispatcher dispatcher, EmulatorService emulatorService)
			: base(dispatcher)
		{
			try
			{
				// 1000 ms is the default interval used by bridge slow mode.
				this.bridgeDelayms = 1000;
				this.bridgeStatusGenerators = new Dictionary<ViewModelProcessorTCP, EciResponseParameters>();
				this.emulatorService = emulatorService;

				// Session 0 is the non-interactive session that Windows services run in, so a
				// session id of 0 marks the process as a service.
				sessionId = Process.GetCurrentProcess().SessionId;
				isRunningAsAService = (sessionId == 0 ? true : false);
				const bool disableCountDisplay = true;
				const bool disableMainScreenOutput = true;
				const bool disableMainScreenProcessingCommandOutput = true;

				// Each display flag is on only when the process is not a service and the matching
				// disable constant is false. Because all three constants are true, every flag ends
				// up false here.
				this.isCountDisplayEnabled = !(this.IsRunningAsAService || disableCountDisplay);
				this.isMainScreenOutputEnabled = !(this.IsRunningAsAService || disableMainScreenOutput);
				this.isMainScreenProcessingCommandOutputEnabled = !(this.IsRunningAsAService || disableMainScreenProcessingCommandOutput);

				isMainWindowVisible = true;

				this.windowTitle = string.Empty;

				// The start time is stored in UTC, so UpTime expects its argument in UTC as well.
				dateTimeStartupUniversal = DateTime.Now.ToUniversalTime();

				// All four emulated registers are 32 bits wide and start at 0.
				portA = new ViewModelBindableRegisterGroupSelectionAndStrobe("Group Selection and Strobe", "Port A:", REGISTERSIZEBITS, 0);
				portB = new ViewModelBindableRegister("Port B:", REGISTERSIZEBITS, 0);
				portC = new ViewModelBindableRegister("Port C:", REGISTERSIZEBITS, 0);
				laserOut = new ViewModelBindableRegister("Laser Out:", REGISTERSIZEBITS, 0);

				viewModelEmulatorSettings = new ViewModelEmulatorSettings(this);
				viewModelEmulatorSettings.PropertyChanged += EmulatorSettings_PropertyChanged;
				viewModelEmulatorSettings.ChangesApplied += EmulatorSettings_ChangesApplied;
				string logFolder = Path.Combine(this.ViewModelEmulatorSettings.DataRootFolder, @"Logs");
				outputAreaLogger =
					new OutputAreaLogger
					(
						logFolder
						, ScanControllerEmulator.Extensions.Extensions.ToLogFileName(DateTime.Now, @"{0} ScanControllerEmulator.Log")
						, "Output Area Logger"
						, this.ViewModelEmulatorSettings.WriteLogEntries
					);

				outputAreaMain = new OutputAreaMain(outputAreaLogger, viewModelEmulatorSettings, 100);
				outputAreaError = new OutputAreaError(outputAreaLogger, viewModelEmulatorSettings, 50);

				outputAreaMain.PropertyChanged += OutputAreas_PropertyChanged;
				outputAreaError.PropertyChanged += OutputAreas_PropertyChanged;

				// The bridge speed commands set the mode and then rebuild the timer. Setting
				// IsBridgeSlow alone would not change the interval of the running timer.
				this.CommandBridgeFast = new Command
				(
					this
					, (o) =>
					{
						IsBridgeSlow = false;
						InitializeBridgeStatusTimer();
					}
				);

				this.CommandBridgeSlow = new Command
				(
					this
					, (o) =>
					{
						IsBridgeSlow = true;
						InitializeBridgeStatusTimer();
					}
				);

				// Closing the settings panel applies any pending changes, the same as pressing
				// Apply.
				this.CommandCloseSettings = new Command
				(
					this
					, (o) =>
					{
						ExpandSettingsPanel = false;
						if (viewModelEmulatorSettings.ChangesMade && viewModelEmulatorSettings.CommandApply != null)
						{ viewModelEmulatorSettings.CommandApply.Execute(null); }
					}
				);

				// Clearing is queued on the dispatcher at Normal priority. The command can run
				// only while the area holds content.
				CommandClearOutputAreaMain = new Command
				(
					this
					, (o) =>
					{
						BeginInvoke(() => { outputAreaMain.Clear(); }, DispatcherPriority.Normal);
					}
					, (o) => !outputAreaMain.IsClear
				);

				CommandClearOutputAreaError = new Command
				(
					this
					, (o) =>
					{
						BeginInvoke(() => { outputAreaError.Clear(); }, DispatcherPriority.Normal);
					}
					, (o) => !outputAreaError.IsClear
				);

				this.IncreaseFontSize = new Command
				(
					this
					, (o) =>
					{
						viewModelEmulatorSettings.FontSize++;
					}
				);

				// The font is shrunk only while its size is above 2.0. For example, 2.5 goes to
				// 1.5 and then stays there, while 2.0 is never reduced.
				this.DecreaseFontSize = new Command
				(
					this
					, (o) =>
					{
						if(viewModelEmulatorSettings.FontSize > 2.0)
						{ viewModelEmulatorSettings.FontSize--; }
					}
				);

				this.StartEmulatorService = new Command
				(
					this
					, (o) =>
					{
						emulatorService?.CallOnStart();
					}
				);

				this.StopEmulatorService = new Command
				(
					this
					, (o) =>
					{
						emulatorService?.CallOnStop();
					}
				);

				this.viewModelConfiguration = new ViewModelConfiguration(this, @"C:\ProgramData\ZALMETO\ScanPack\Default\");

				// The file server starts at the end of construction, before Initialize fills
				// acceptableIPAddresses, which the server's authentication check reads.
				StartTheServers();
			}
			catch (Exception ex)
			{
				emulatorService?.WriteEntry(new EventLogItem(EventLogEntryType.Error, "Exception caught constructing the main view model: " + ex.Message));
			}
		}

		public void StopTheEmulatorService()
		{
			emulatorService?.CallOnStop();
		}

		private bool isBridgeSlow;
		/// <summary>
		/// Changing this value only notifies bindings. The bridge commands rebuild the timer
		/// afterwards so the new interval is used.
		/// </summary>
		public bool IsBridgeSlow
		{
			get { return isBridgeSlow; }
			set
			{
				if (isBridgeSlow != value)
				{
					isBridgeSlow = value;
					OnPropertyChanged(nameof(IsBridgeSlow));
				}
			}
		}

		/// <summary>
		/// These flags are fixed in the constructor and have no setters.
		/// </summary>
		private bool isMainScreenOutputEnabled;
		public bool IsMainScreenOutputEnabled => isMainScreenOutputEnabled;
		private bool isMainScreenProcessingCommandOutputEnabled;
		public bool IsMainScreenProcessingCommandOutputEnabled => isMainScreenProcessingCommandOutputEnabled;
		private bool isCountDisplayEnabled;

		/// <summary>
		/// Set from the session id in the constructor: session 0 means the process runs as a
		/// service.
		/// </summary>
		private bool isRunningAsAService;
		public bool IsRunningAsAService
		{
			get { return isRunningAsAService; }
			set
			{
				if (isRunningAsAService != value)
				{
					isRunningAsAService = value;
					OnPropertyChanged(nameof(IsRunningAsAService));
				}
			}
		}

		private int sessionId;
		public int SessionId
		{
			get { return sessionId; }
			set
			{
				if (sessionId != value)
				{
					sessionId = value;
					OnPropertyChanged(nameof(SessionId));
				}
			}
		}

		private bool isStarted;
		public bool IsStarted
		{
			get { return isStarted; }
			set
			{
				if (isStarted != value)
				{
					isStarted = value;
					OnPropertyChanged(nameof(IsStarted));
				}
			}
		}

		private bool isMainWindowVisible;
		public bool IsMainWindowVisible
		{
			get { return isMainWindowVisible; }
			set
			{
				if (isMainWindowVisible != value)
				{
					isMainWindowVisible = value;
					OnPropertyChanged(nameof(IsMainWindowVisible));
				}
			}
		}

		/// <summary>
		/// Returns the <see cref="ViewModelBonjour"/> instance specific to this <see cref="ViewModelMain"/> instance.
		/// </summary>
		private ViewModelBonjour viewModelBonjour;
		public ViewModelBonjour ViewModelBonjour
		{
			get { return viewModelBonjour; }
			private set
			{
				if (viewModelBonjour != value)
				{
					viewModelBonjour = value;
					OnPropertyChanged(nameof(ViewModelBonjour));
				}
			}
		}

		private ViewModelBindableRegister portA;
		public ViewModelBindableRegister PortA
		{
			get { return portA; }
			private set
			{
				if (portA != value)
				{
					portA = value;
					OnPropertyChanged(nameof(PortA));
				}
			}
		}

		private ViewModelBindableRegister portB;
		public ViewModelBindableRegister PortB
		{
			get { return portB; }
			private set
			{
				if (portB != value)
				{
					portB = value;
					OnPropertyChanged(nameof(PortB));
				}
			}
		}

		private ViewModelBindableRegister portC;
		public ViewModelBindableRegister PortC
		{
			get { return portC; }
			private set
			{
				if (portC != value)
				{
					portC = value;
					OnPropertyChanged(nameof(PortC));
				}
			}
		}

		private ViewModelBindableRegister laserOut;
		public ViewModelBindableRegister LaserOut
		{
			get { return laserOut; }
			private set
			{
				if (laserOut != value)
				{
					laserOut = value;
					OnPropertyChanged(nameof(LaserOut));
				}
			}
		}

		private ViewModelConfiguration viewModelConfiguration;
		private BridgeStatus bridgeStatus;
		public BridgeStatus BridgeStatus
		{
			get { return bridgeStatus; }
			private set
			{
				if (bridgeStatus != value)
				{
					bridgeStatus = value;
					OnPropertyChanged(nameof(BridgeStatus));
				}
			}
		}

		private DateTime dateTimeStartupUniversal;
		private string hostName;
		private string hostNameProper;
		/// <summary>
		/// Holds "&lt;machine name&gt;.local" after a successful Initialize; if the machine name is
		/// empty, Initialize throws right after setting the fallback text.
		/// </summary>
		public string HostName
		{
			get { return hostName; }
			private set
			{
				if (hostName != value)
				{
					hostName = value;
					OnPropertyChanged(nameof(HostName));
				}
			}
		}

		/// <summary>
		/// The machine name as Dns.GetHostName returned it, without the ".local" suffix.
		/// </summary>
		public string HostNameProper
		{
			get { return hostNameProper; }
			private set
			{
				if (hostNameProper != value)
				{
					hostNameProper = value;
					OnPropertyChanged(nameof(HostNameProper));
				}
			}
		}

		private bool isLocked;
		public bool IsLocked
		{
			get { return isLocked; }
			private set
			{
				if (isLocked != value)
				{
					isLocked = value;
					OnPropertyChanged(nameof(IsLocked));
				}
			}
		}

		private String lockingHostName;
		/// <summary>
		/// Returns the <see cref="String"/> conainting the host name of the host which is currently socket locked to execute Scans.
		/// </summary>
		public string LockingHostName
		{
			get { return lockingHostName; }
			private set
			{
				if (lockingHostName != value)
				{
					lockingHostName = value;
					OnPropertyChanged(nameof(LockingHostName));
				}
			}
		}

		private NetworkInterface selectedNetworkInterface;
		public NetworkInterface SelectedNetworkInterface
		{
			get { return selectedNetworkInterface; }
			set
			{
				if (selectedNetworkInterface != value)
				{
					selectedNetworkInterface = value;
					OnPropertyChanged(nameof(SelectedNetworkInterface));
				}
			}
		}

		private string selectedInterfaceInfo;
		public string SelectedInterfaceInfo
		{
			get { return selectedInterfaceInfo; }
			set
			{
				if (selectedInterfaceInfo != value)
				{
					selectedInterfaceInfo = value;
					OnPropertyChanged(nameof(SelectedInterfaceInfo));
				}
			}
		}

		private uint selectedInterfaceId;
		public uint SelectedInterfaceId
		{
			get { return selectedInterfaceId; }
			set
			{
				if (selectedInterfaceId != value)
				{
					selectedInterfaceId = value;
					OnPropertyChanged(nameof(SelectedInterfaceId));
				}
			}
		}

		private bool expandSettingsPanel;
		public bool ExpandSettingsPanel
		{
			get { return expandSettingsPanel; }
			set
			{
				if (expandSettingsPanel != value)
				{
					expandSettingsPanel = value;
					OnPropertyChanged(nameof(ExpandSettingsPanel));
				}
			}
		}

		private uint bridgeDelayms;
		public uint BridgeDelayms
		{
			get { return bridgeDelayms; }
			set
			{
				if (bridgeDelayms != value)
				{
					bridgeDelayms = value;
					OnPropertyChanged(nameof(BridgeDelayms));
				}
			}
		}

		private string windowTitle;
		public string WindowTitle
		{
			get { return windowTitle; }
			set
			{
				if (windowTitle != value)
				{
					windowTitle = value;
					OnPropertyChanged(nameof(WindowTitle));
				}
			}
		}

		private ObservableCollection<int> interfaceIds;
		public ObservableCollection<int> InterfaceIds => interfaceIds;

		private ExceptionLocallyGenerated locallyGeneratedException;
		public ExceptionLocallyGenerated LocallyGeneratedException
		{
			get { return locallyGeneratedException; }
			private set
			{
				if (locallyGeneratedException != value)
				{
					locallyGeneratedException = value;
					OnPropertyChanged(nameof(LocallyGeneratedException));
				}
			}
		}

		#region Window Properties
		/// <summary>
		/// Runs the write-back only when settings exist. This matters because the window setters
		/// can run before or without a settings object.
		/// </summary>
		private void UpdateEmulatorSettings(Action act)
		{
			if (viewModelEmulatorSettings != null && act != null)
			{ act(); }
		}
		/// <summary>
		/// Fallback placement values that InitializeWindow uses when no window size was saved.
		/// </summary>
		private double unsetWindowHeight;
		public double UnsetWindowHeight
		{
			get { return unsetWindowHeight; }
			set { if (unsetWindowHeight != value) { unsetWindowHeight = value; OnPropertyChanged(nameof(UnsetWindowHeight)); } }
		}

		private double unsetWindowWidth;
		public double UnsetWindowWidth
		{
			get { return unsetWindowWidth; }
			set { if (unsetWindowWidth != value) { unsetWindowWidth = value; OnPropertyChanged(nameof(UnsetWindowWidth)); } }
		}

		private double unsetWindowTop;
		public double UnsetWindowTop
		{
			get { return unsetWindowTop; }
			set { if (unsetWindowTop != value) { unsetWindowTop = value; OnPropertyChanged(nameof(UnsetWindowTop)); } }
		}

		private double unsetWindowLeft;
		public double UnsetWindowLeft
		{
			get { return unsetWindowLeft; }
			set { if (unsetWindowLeft != value) { unsetWindowLeft = value; OnPropertyChanged(nameof(UnsetWindowLeft)); } }
		}

		/// <summary>
		/// Each window setter also copies the new value into settings, so Shutdown's Save keeps the
		/// last placement. A changed value is also passed into the lambda, so settings gets the new
		/// value and not a stale field.
		/// </summary>
		private double windowHeight;
		public double WindowHeight
		{
			get { return windowHeight; }
			set
			{
				if (windowHeight != value)
				{
					windowHeight = value;
					OnPropertyChanged(nameof(WindowHeight));
					UpdateEmulatorSettings(()=> { viewModelEmulatorSettings.WindowHeight = value; });
				}
			}
		}

		private double windowWidth;
		public double WindowWidth
		{
			get { return windowWidth; }
			set
			{
				if (windowWidth != value)
				{
					windowWidth = value;
					OnPropertyChanged(nameof(WindowWidth));
					UpdateEmulatorSettings(()=> { viewModelEmulatorSettings.WindowWidth = value; });
				}
			}
		}

		private double windowTop;
		public double WindowTop
		{
			get { return windowTop; }
			set
			{
				if (windowTop != value)
				{
					windowTop = value;
					OnPropertyChanged(nameof(WindowTop));
					UpdateEmulatorSettings(() => { viewModelEmulatorSettings.WindowTop = value; });
				}
			}
		}

		private double windowLeft;
		public double WindowLeft
		{
			get { return windowLeft; }
			set
			{
				if (windowLeft != value)
				{
					windowLeft = value;
					OnPropertyChanged(nameof(WindowLeft));
					UpdateEmulatorSettings(()=> { viewModelEmulatorSettings.WindowLeft = value; });
				}
			}
		}
		#endregion

		private string inputText;
		public string InputText
		{
			get { return inputText; }
			set
			{
				if (inputText != value)
				{
					inputText = value;
					OnPropertyChanged(nameof(InputText));
				}
			}
		}

		public OutputAreaMain OutputAreaMain => outputAreaMain;
		public OutputAreaError OutputAreaError => outputAreaError;
		#endregion

		#region public methods

		/// <summary>
		/// Shuts a listener down and then disposes it, swallowing failures at each step so the
		/// second step still runs. The field is then set to null through the ref argument, which
		/// bypasses the property setter, so the caller must raise the change notifications itself.
		/// </summary>
		private void ShutdownAndDispose(ref ViewModelTCPListener tcpListener)
		{
			if (tcpListener is IShutdown Shutdownable)
			{
				try
				{ Shutdownable.Shutdown(); }
				catch (Exception)
				{ }
			}
			if (tcpListener is IDisposable Disposable)
			{
				try
				{ Disposable?.Dispose(); }
				catch(Exception)
				{ }
			}
			tcpListener = null;
		}

		public void WriteWindowClosing()
		{
			emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Information, "Main Window Closing."));
		}

		/// <summary>
		/// Tears down in a fixed order: flush the logger, save settings (including window
		/// placement), stop the bridge timer, stop the service, then dispose the file server. Each
		/// step except the service stop has its own catch, so one failure does not skip the later
		/// steps.
		/// </summary>
		public void Shutdown()
		{
			try
			{ outputAreaLogger?.Shutdown(); }
			catch (Exception)
			{ }

			try
			{ viewModelEmulatorSettings?.Save(); }
			catch (Exception)
			{ }

			try
			{
				if (bridgeStatusTimer != null)
				{
					bridgeStatusTimer.Elapsed -= BridgeStatusTimer_Elapsed;
					bridgeStatusTimer.Stop();
					bridgeStatusTimer.Dispose();
				}
			}
			catch (Exception)
			{ }

			StopTheEmulatorService();

			try { rebexFileServer?.Dispose(); }
			catch (Exception)
			{}

			base.Dispose();
		}

		#region public methods

		/// <summary>
		/// Creates and starts each listener only if it does not exist yet, so repeated calls only
		/// fill in the missing ones. A failure in the commands, messages or signal monitor listener
		/// is rethrown with its own error code, and the listeners after it are not created. A web
		/// server failure is only logged as a warning.
		/// </summary>
		public void ConstructTheListeners()
		{
			if (this.ViewModelTCPListenerCommands == null)
			{
				try
				{
					this.ViewModelTCPListenerCommands = new ViewModelTCPListenerCommands(this, DisplayMessage.MessageOrigin.Commands, "Command Listener", viewModelEmulatorSettings.ListeningPortCommands, DisplayMessage.MessageSource.IncomingCommands);
					ViewModelTCPListenerCommands.StartListening();
				}
				catch (Exception ex)
				{ throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.CommandPortListenerStartup, null, ex); }
			}

			if (this.ViewModelTCPListenerMessages == null)
			{
				try
				{
					this.ViewModelTCPListenerMessages = new ViewModelTCPListenerMessages(this, DisplayMessage.MessageOrigin.Messages, "Message Listener", viewModelEmulatorSettings.ListeningPortMessages, DisplayMessage.MessageSource.IncomingMessages);
					ViewModelTCPListenerMessages.StartListening();
				}
				catch (Exception ex)
				{ throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.MessagePortListenerStartup, null, ex); }
			}

			if (this.ViewModelTCPListenerSignalMonitor == null)
			{
				try
				{
					this.ViewModelTCPListenerSignalMonitor = new ViewModelTCPListenerSignalMonitor(this, DisplayMessage.MessageOrigin.SignalMonitor, "Message Listener", viewModelEmulatorSettings.ListeningPortSignalMonitor, DisplayMessage.MessageSource.IncomingSignalMonitor);
					ViewModelTCPListenerSignalMonitor.StartListening();
				}
				catch (Exception ex)
				{ throw new ExceptionLocallyGenerated(LocallyGeneratedErrorcodes.SignalMonitorPortListenerStartup, null, ex); }
			}

			if (this.ViewModelTCPListenerWebServer == null)
			{
				try
				{
					this.ViewModelTCPListenerWebServer = new ViewModelTCPListenerWebServer(this, DisplayMessage.MessageOrigin.WebServer, "Web Server", viewModelEmulatorSettings.ListeningPortWebServer, DisplayMessage.MessageSource.WebServer);
					ViewModelTCPListenerWebServer.StartListening();
				}
				catch (Exception ex)
				{
					emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Warning, $"Exception caught while instantiating our web service: Warning: {ex}"));
				}
			}
		}

		/// <summary>
		/// The four listeners are torn down through their fields, so bindings are notified
		/// explicitly. Clearing the generators afterwards stops the timer from producing status for
		/// the processors that were just disconnected.
		/// </summary>
		public void DisconnectTheListeners()
		{
			emulatorService.WriteEntry(new EventLogItem(EventLogEntryType.Information, "Shutting down listening ports."));
			ShutdownAndDispose(ref viewModelTCPListenerCommands);
			ShutdownAndDispose(ref viewModelTCPListenerMessages);
			ShutdownAndDispose(ref viewModelTCPListenerWebServer);
			ShutdownAndDispose(ref viewModelTCPListenerSignalMonitor);
			OnPropertyChanged(nameof(ViewModelTCPListenerCommands));
			OnPropertyChanged(nameof(ViewModelTCPListenerMessages));
			OnPropertyChanged(nameof(ViewModelTCPListenerWebServer));
			OnPropertyChanged(nameof(ViewModelTCPListenerSignalMonitor));

			ClearTheBridgeStatusGenerators();
		}

		public ViewModelEmulatorSettings ViewModelEmulatorSettings => viewModelEmulatorSettings;

		/// <summary>
		/// A font size change is handed to both output areas on the dispatcher, since settings can
		/// change from a thread other than the UI thread.
		/// </summary>
		private void EmulatorSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ViewModelEmulatorSettings.FontSize))
			{
				BeginInvoke(() =>
				{
					outputAreaMain.AdjustFontSize();
					outputAreaError.AdjustFontSize();
				}, DispatcherPriority.Normal);
			}
		}

		/// <summary>
		/// Applied listening-port changes take effect only after a restart, so only a notice is
		/// written. The logging switch takes effect at once, and a new status interval rebuilds the
		/// timer.
		/// </summary>
		private void EmulatorSettings_ChangesApplied(object sender, ScanControllerEmulator.Events.EventArgsSettingsApplied e)
		{
			foreach (var item in e.PropertiesChanged)
			{
				switch (item)
				{
					case nameof(ViewModelEmulatorSettings.ListeningPortCommands):
						OutputAreaError.Write(new DisplayMessageWithCRLF(-1, DisplayMessage.MessageOrigin.Main, "Please exit and restart the program to listen to the new port.", DisplayMessage.MessageSource.WriteLine));
						break;
					case nameof(ViewModelEmulatorSettings.ListeningPortMessages):
						OutputAreaError.Write(new DisplayMessageWithCRLF(-1, DisplayMessage.MessageOrigin.Main, "Please exit and restart the program to listen to the new port.", DisplayMessage.MessageSource.WriteLine));
						break;
					case nameof(ViewModelEmulatorSettings.ListeningPortSignalMonitor):
						OutputAreaError.Write(new DisplayMessageWithCRLF(-1, DisplayMessage.MessageOrigin.Main, "Please exit and restart the program to listen to the new port.", DisplayMessage.MessageSource.WriteLine));
						break;
					case nameof(ViewModelEmulatorSettings.WriteLogEntries):
						outputAreaLogger.IsEnabled = viewModelEmulatorSettings.WriteLogEntries;
						break;
					case nameof(ViewModelEmulatorSettings.BridgeStatusIntervalMilliseconds):
						InitializeBridgeStatusTimer();
						break;
				}
			}
		}
		#endregion

		#region public properties

		private long sentCount;
		public long SentCount
		{
			get { return sentCount; }
			set
			{
				if (value != sentCount)
				{
					sentCount = value;
					OnPropertyChanged(nameof(SentCount));
				}
			}
		}

		private long receivedCount;
		public long ReceivedCount
		{
			get { return receivedCount; }
			set
			{
				if (value != receivedCount)
				{
					receivedCount = value;
					OnPropertyChanged(nameof(ReceivedCount));
				}
			}
		}

		public DateTime DateTimeStartupUniversal => dateTimeStartupUniversal;

		/// <summary>
		/// Returns elapsed time since start-up; currentTime must be UTC to match the stored start
		/// time.
		/// </summary>
		public TimeSpan UpTime(DateTime currentTime)
		{
			return currentTime - DateTimeStartupUniversal;
		}

		public int Users => 0;


		/// <summary>
		/// Any property change in either output area is raised as a single "OutputAreas"
		/// notification.
		/// </summary>
		private void OutputAreas_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged("OutputAreas");
		}

		/// <summary>
		/// Returns the <see cref="ViewModelConfiguration"/> instance specific to this <see cref="ViewModelMain"/> instance.
		/// </summary>
		public ViewModelConfiguration ViewModelConfiguration
		{
			get { return viewModelConfiguration; }
			private set
			{
				if (viewModelConfiguration != value)
				{
					viewModelConfiguration = value;
					OnPropertyChanged(nameof(ViewModelConfiguration));
				}
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Changes the counter only while count display is enabled. Passing true resets it to zero
		/// instead of incrementing it.
		/// </summary>
		public void IncrementSentCount(bool actuallyNoClearIt = false)
		{
			if (this.isCountDisplayEnabled)
			{ IncrementReference(actuallyNoClearIt, ref sentCount, nameof(this.SentCount)); }
		}

		public void IncrementReceivedCount(bool actuallyNoClearIt = false)
		{
			if (this.isCountDisplayEnabled)
			{ IncrementReference(actuallyNoClearIt, ref receivedCount, nameof(this.ReceivedCount)); }
		}

		/// <summary>
		/// Updates the backing field atomically with Interlocked, because calls can come from
		/// several threads at once, and then raises the change for the named property. For example,
		/// 41 becomes 42 when actuallyNoClearIt is false and 0 when it is true.
		/// </summary>
		private void IncrementReference(bool actuallyNoClearIt, ref long propertyBackingVariable, string propertyName)
		{
			if (!actuallyNoClearIt)
			{ System.Threading.Interlocked.Increment(ref propertyBackingVariable); }
			else
			{ System.Threading.Interlocked.Exchange(ref propertyBackingVariable, 0); }

			OnPropertyChanged(propertyName);
		}
		#endregion
		#endregion

		#region locals for server

		/// <summary>
		/// The only user name the authentication handler accepts.
		/// </summary>
		private const string SFTPUserName = "laser";
		private FileServer rebexFileServer;
		/// <summary>
		/// Configures and starts a Rebex file server that allows public-key logins only and serves
		/// both shell and SFTP on port 22. Its host key comes from keys.ppk with an empty
		/// passphrase, and the user's root is the data root folder. The share mode lets other
		/// processes read, write and delete files the server has open. A login is accepted only
		/// when the user name, the client key (compared to keys.pub.ppk) and the client address
		/// (found in acceptableIPAddresses) all match; anything else is rejected.
		/// </summary>
		private void StartTheSFTPServer(bool generateKeys = false)
		{
			// Create a server instance
			rebexFileServer = new FileServer();

			// We only accept public key authentication
			rebexFileServer.Settings.AllowedAuthenticationMethods = AuthenticationMethods.PublicKey;

			// Enable events for failed transfers
			rebexFileServer.Settings.EnableEventsForFailedTransfers = true;

			rebexFileServer.Settings.FileShareMode = FileShare.Read | FileShare.Write |FileShare.Delete;
			var shellVersion = rebexFileServer.Settings.ShellSystemVersion;
			var shellType = rebexFileServer.Settings.ShellSystemType;

			// Bind SFTP server to local network interface
			rebexFileServer.Bind(22, FileServerProtocol.Shell);
			rebexFileServer.Bind(22, FileServerProtocol.Sftp);

			var sshHostKey = new SshPrivateKey(Path.Combine(viewModelEmulatorSettings.DataRootFolder, @"keys.ppk"), string.Empty);
			rebexFileServer.Keys.Add(sshHostKey);

			rebexFileServer.Users.Add(SFTPUserName, string.Empty, viewModelEmulatorSettings.DataRootFolder, ShellType.ShellProcess);

			var publicKey = new SshPublicKey(Path.Combine(viewModelEmulatorSettings.DataRootFolder, @"keys.pub.ppk"));


			rebexFileServer.ErrorOccurred += Server_ErrorOccurred;

			rebexFileServer.FileDownloaded += new EventHandler<FileTransferredEventArgs>(Server_FileDownloaded);
			rebexFileServer.FileUploaded += new EventHandler<FileTransferredEventArgs>(Server_FileUploaded);

			// The client address is checked against the list filled by Initialize, so logins are
			// limited to addresses of this machine's operational interfaces.
			EventHandler<AuthenticationEventArgs> authListener = delegate (object sender, AuthenticationEventArgs e)
			{
				// Accept connection
				if
				(
					e.UserName == SFTPUserName
					&& e.Key != null
					&& e.Key.Equals(publicKey)
					&& acceptableIPAddresses.Contains(e.ClientAddress)
				)
				{
					e.Accept(new FileServerUser(e.UserName, null, viewModelEmulatorSettings.DataRootFolder));
					return;
				}

				// Deny connection
				e.Reject();
			};
			rebexFileServer.Authentication += authListener;
			rebexFileServer.ShellCommand += Server_ShellCommand;
			// Start the server
			rebexFileServer.Start();
		}

		/// <summary>
		/// Copies one file, first deleting any existing destination and creating the destination
		/// folder if needed. It then stamps the copy's creation time with the local time. Empty
		/// paths do nothing, and any failure is dropped without a report.
		/// </summary>
		private void PerformCopy(string sourcePath, string destPathWithFilename)
		{
			try
			{
				if (!String.IsNullOrEmpty(sourcePath) && !String.IsNullOrEmpty(destPathWithFilename))
				{
					if (File.Exists(destPathWithFilename))
					{ File.Delete(destPathWithFilename); }

					var destinationDirectory = new FileInfo(destPathWithFilename).Directory.FullName;
					if (!Directory.Exists(destinationDirectory))
					{ Directory.CreateDirectory(destinationDirectory); }

					File.Copy(sourcePath, destPathWithFilename);
					File.SetCreationTime(destPathWithFilename, DateTime.Now);
				}
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Removes one trailing backslash so a folder path joins cleanly. For example, "C:\Data\"
		/// becomes "C:\Data"; a null or empty path is returned unchanged.
		/// </summary>
		private string TerminalBackslashRemoved(string path)
		{
			var returnValue = path;
			if (!string.IsNullOrEmpty(returnValue))
			{
				var length = returnValue.Length;
				if (returnValue[length - 1] == '\\')
				{
					returnValue = returnValue.Substring(0, length - 1);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Removes one leading backslash. This is needed because Path.Combine returns the second
		/// path alone when it starts with a backslash, which would drop the data root folder.
		/// </summary>
		private string InitialBackslashRemoved(string path)
		{
			var returnValue = path;
			if (!string.IsNullOrEmpty(returnValue) && returnValue[0] == '\\')
			{
				returnValue = returnValue.Substring(1);
			}
			return returnValue;
		}

		/// <summary>
		/// Emulates scp copies between the data root folder and the host's scanpack folder, and
		/// ignores every other shell command. The raw arguments are split on single quotes with
		/// empty pieces dropped: the first piece holds the options and the second the remote path.
		/// Without a quoted path there are fewer than two pieces and nothing happens.
		/// </summary>
		private void Server_ShellCommand(object sender, ShellCommandEventArgs e)
		{
			if (string.Compare(@"scp", e.Command, StringComparison.OrdinalIgnoreCase) == 0)
			{
				var split = e.RawArguments.Split(new[] { @"'" }, StringSplitOptions.RemoveEmptyEntries);
				if (split.Length >= 2)
				{
					var direction = split[0].Trim();
					if (!string.IsNullOrEmpty(direction) && direction.Contains('-'))
					{
						// Any 'f' in the option piece means the file goes from the data root to
						// the host. Otherwise it goes from the host to the data root.
						var fromLaser = direction.Contains(@"f");

						// Example: options "-f" and path "/data/scan.bin" give "\data\scan.bin"
						// and then "data\scan.bin". The data-root path becomes root\data\scan.bin,
						// and the host path becomes installFolder\PC1.local\scan.bin. The host
						// side uses only the file name plus the ".local" host name.
						var fixedSlashes = split[1].Replace('/', '\\');
						var rawPath = InitialBackslashRemoved(fixedSlashes);
						var laserFilepath = Path.Combine(TerminalBackslashRemoved(viewModelEmulatorSettings.DataRootFolder), rawPath);
						var fileInfo = new FileInfo(fixedSlashes);
						var filename = fileInfo.Name;

						var hostFolder = TerminalBackslashRemoved(viewModelEmulatorSettings.ScanpackInstallationFolder);
						var hostPath = Path.Combine(hostFolder, hostName, filename);
						var sourcePath = fromLaser ? laserFilepath : hostPath;
						var destPathWithFilename = fromLaser ? hostPath : laserFilepath;

						PerformCopy(sourcePath, destPathWithFilename);
					}
				}
			}
		}


		private void Server_ErrorOccurred(object sender, Rebex.Net.Servers.ErrorEventArgs e)
		{
		}

		/// <summary>
		/// Uploads are only traced, including whether the transfer failed.
		/// </summary>
		private void Server_FileUploaded(object sender, FileTransferredEventArgs e)
		{
			Trace.WriteLine($"File Uploaded: {e.Path} Failed: {e.HasFailed}");
		}

		private void Server_FileDownloaded(object sender, FileTransferredEventArgs e)
		{
		}


		#endregion

		#region locals and sub-view models (as well as respective setters and getters)
		/// <summary>
		/// Filled by Initialize from the operational interfaces and read by the file server's
		/// authentication handler.
		/// </summary>
		private List<IPAddress> acceptableIPAddresses;
		private const int REGISTERSIZEBITS = 32;
		private const string lineTerminator = "\n";
		private readonly OutputAreaMain outputAreaMain;
		private readonly OutputAreaError outputAreaError;
		private Utilities.OutputArea.OutputAreaLogger outputAreaLogger;
		private readonly ViewModelEmulatorSettings viewModelEmulatorSettings;
		private EmulatorService emulatorService;

		private System.Timers.Timer bridgeStatusTimer;
		/// <summary>
		/// Maps each processor to its latest response parameters, and the dictionary object itself
		/// is the lock shared by the timer handler and SetAutoStatusMode.
		/// </summary>
		private Dictionary<ViewModelProcessorTCP, EciResponseParameters> bridgeStatusGenerators;
		/// <summary>
		/// Enabling adds the processor or replaces its parameters, and disabling removes it if
		/// present. The processor is then told its new mode, and the timer is switched on only
		/// while some processor still has the mode on. Any exception, including one from the
		/// processor, is swallowed.
		/// </summary>
		public void SetAutoStatusMode(EciResponseParameters parms, bool autoStatusModeEnabled)
		{
			try
			{
				EciResponseParameters item;
				var key = parms.ViewModelProcessor;
				lock (bridgeStatusGenerators)
				{
					var wasPresent = bridgeStatusGenerators.TryGetValue(key, out item);
					if (autoStatusModeEnabled)
					{
						if (wasPresent)
						{ bridgeStatusGenerators[key] = parms; }
						else
						{ bridgeStatusGenerators.Add(key, parms); }
					}
					else if (wasPresent)
					{ bridgeStatusGenerators.Remove(key); }

					parms.ViewModelProcessor.SetAutoStatusMode(parms, autoStatusModeEnabled);

					bridgeStatusTimer.Enabled = IsBridgeStatusTimerEnabled;
				}
			}
			catch(Exception)
			{ }
		}

		public uint ReadPortA()
		{ return portA.Register; }

		public uint GetPortB()
		{ return portB.Register; }

		public uint ReadPortC()
		{ return portC.Register; }

		public void Reset()
		{
		}

		/// <summary>
		/// The set and clear methods change only the masked bits. For example, with Register
		/// 0b0101, SetPortC(0b0010) gives 0b0111, and ClearPortC(0b0100) then gives 0b0011.
		/// </summary>
		public void SetPortC(uint mask)
		{ portC.Register = portC.Register | mask; }

		public void ClearPortC(uint mask)
		{ portC.Register = portC.Register & ~mask; }

		public void SetLaserOutControl(uint mask)
		{ laserOut.Register = laserOut.Register | mask; }

		public void ClearLaserOutControl(uint mask)
		{ laserOut.Register = laserOut.Register & ~mask; }

		public void SetDelay(uint mask)
		{  }

		/// <summary>
		/// The listener setters have no equality check, so every assignment raises a change
		/// notification.
		/// </summary>
		private ViewModelTCPListener viewModelTCPListenerCommands;
		public ViewModelTCPListener ViewModelTCPListenerCommands
		{
			get { return viewModelTCPListenerCommands; }
			set
			{
				viewModelTCPListenerCommands = value;
				OnPropertyChanged("ViewModelTCPListenerCommands");
			}
		}

		private ViewModelTCPListener viewModelTCPListenerMessages;
		public ViewModelTCPListener ViewModelTCPListenerMessages
		{
			get { return viewModelTCPListenerMessages; }
			set
			{
				viewModelTCPListenerMessages = value;
				OnPropertyChanged("ViewModelTCPListenerMessages");
			}
		}

		private ViewModelTCPListener viewModelTCPListenerSignalMonitor;
		public ViewModelTCPListener ViewModelTCPListenerSignalMonitor
		{
			get { return viewModelTCPListenerSignalMonitor; }
			set
			{
				viewModelTCPListenerSignalMonitor = value;
				OnPropertyChanged("ViewModelTCPListenerSignalMonitor");
			}
		}

		private ViewModelTCPListener viewModelTCPListenerWebServer;
		public ViewModelTCPListener ViewModelTCPListenerWebServer
		{
			get { return viewModelTCPListenerWebServer; }
			set
			{
				viewModelTCPListenerWebServer = value;
				OnPropertyChanged("ViewModelTCPListenerWebServer");
			}
		}

		private ViewModelServiceLaser serviceLaser;
		private ViewModelServiceOperatingSystem serviceOperatingSystem;

		#endregion
	}
}
