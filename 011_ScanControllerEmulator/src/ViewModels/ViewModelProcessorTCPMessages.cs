/*
 * Emulates the command side of a scan controller over TCP. It turns 32-bit headers and payload
 * bytes from the base class's input queue into commands, finds a handler for each, logs it to the
 * main output area and queues a reply. Handlers sit in static sub-command lists that are grouped
 * by header command and nested under a per-instance list of top-level operations. The constructor
 * indexes those operations by key. Lookup tries the sub-command first and falls back to the parent
 * operation. When no handler body exists, a default reply is built from the command's response
 * header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
	public class ViewModelProcessorTCPMessages : ViewModelProcessorTCP
	{
		/// <summary>
		/// Sets pcd to the command's data words, or null when parms or its command is null, and
		/// reports whether at least limit words are present; handlers index pcd only after this
		/// returns true.
		/// </summary>
		private static bool DataLengthParmsGE(EciResponseParameters parms, uint limit, out uint[] pcd)
		{
			pcd = parms?.Command?.Data;

			return pcd != null && pcd.Length >= limit;
		}
		/// <summary>
		/// Shared handler for sub-commands that are accepted but do nothing: it only echoes a basic
		/// response built from the parameters.
		/// </summary>
		private static Func<EciResponseParameters, EciResponseBasic> nullResponse = (parms) => new EciResponseBasic(parms);

		#region Supported Commands
		/// <summary>
		/// Laser sub-commands: the read entries put the port value from ViewModelMain into the
		/// reply, and the set/clear/wait entries apply the first data word.
		/// </summary>
		private static List<CommandOperationSub> laserSubCommands = new List<CommandOperationSub>
		{
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.READ_PORT_A, "(Read Port A)",
				(parms) =>
				{
					uint port = 0;
					port = parms.ViewModelMain.ReadPortA();
					EciResponseBasic response = new EciResponseBasic(parms);
					// Places the read port value at index 0 of the reply data, so the client sees
					// it as the first returned word.
					response.SetData(0, port);
					return response;
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.RESET, "(Reset)",
				(parms) =>
				{
					parms.ViewModelMain.Reset();
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.READ_PORT_B, "(Read Port B)",
				(parms) =>
				{
					uint port = 0;
					port = parms.ViewModelMain.GetPortB();
					EciResponseBasic response = new EciResponseBasic(parms);
					response.SetData(0, port);
					return response;
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.READ_PORT_C, "(Read Port C)",
				(parms) =>
				{
					uint port = 0;
					port = parms.ViewModelMain.ReadPortC();
					EciResponseBasic response = new EciResponseBasic(parms);
					response.SetData(0, port);
					return response;
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.SET_PORT_C, "(Set Port C)",
				(parms) =>
				{
					// With no data word the port is left unchanged, but the command is still
					// acknowledged with a basic response.
					if (DataLengthParmsGE(parms, 1, out uint[] pcd))
					{
						parms.ViewModelMain.SetPortC(pcd[0]);
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.CLEAR_PORT_C, "(Clear Port C)",
				(parms) =>
				{
					if (DataLengthParmsGE(parms, 1, out uint[] pcd))
					{
						parms.ViewModelMain.ClearPortC(pcd[0]);
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.SET_LASER_OUT, "(Set Laser Out)",
				(parms) =>
				{
					if (DataLengthParmsGE(parms, 1, out uint[] pcd))
					{
						parms.ViewModelMain.SetLaserOutControl(pcd[0]);
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.CLEAR_LASER_OUT, "(Clear Laser Out)",
				(parms) =>
				{
					if (DataLengthParmsGE(parms, 1, out uint[] pcd))
					{
						parms.ViewModelMain.ClearLaserOutControl(pcd[0]);
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER, (uint)CommandSub.WAIT, "(Wait)",
				(parms) =>
				{
					if (DataLengthParmsGE(parms, 1, out uint[] pcd))
					{
						parms.ViewModelMain.SetDelay(pcd[0]);
					}
					return new EciResponseBasic(parms);
				}
			),
		};
		/// <summary>
		/// Flow sub-commands: the end-of markers update the bridge status counters, and every other
		/// flow sub-command is acknowledged without any effect.
		/// </summary>
		private static List<CommandOperationSub> flowSubCommands = new List<CommandOperationSub>()
		{
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_EOJ, "(FLOW_EOJ)",
				(parms) =>
				{
					// Needs three words, passed in order to the job, object and frame setter;
					// shorter payloads are acknowledged and ignored.
					if (DataLengthParmsGE(parms, 3, out uint[] pcd))
					{
						parms.ViewModelMain.BridgeStatus.SetJobObjectAndFrame(pcd[0], pcd[1], pcd[2]);
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_EOO, "(FLOW_EOO)",
				(parms) =>
				{
					if (DataLengthParmsGE(parms, 2, out uint[] pcd))
					{
						parms.ViewModelMain.BridgeStatus.SetObjectAndFrame(pcd[0], pcd[1]);
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_EOF, "(FLOW_EOF)",
				(parms) =>
				{
					if (DataLengthParmsGE(parms, 1, out uint[] pcd))
					{
						parms.ViewModelMain.BridgeStatus.SetFrame(pcd[0]);
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_CONTROL_SET, "(FLOW_CONTROL_SET)",
				(parms) =>
				{
					// Clears the FIFO only when bit 8 (0x100) of the first word is set; for
					// example 0x101 clears it and 0x001 does not.
					if (DataLengthParmsGE(parms, 1, out uint[] pcd) && (pcd[0] & 256u) != 0)
					{
						parms.ViewModelMain.BridgeStatus.ClearFIFO();
					}
					return new EciResponseBasic(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_CONTROL_CLR, "(FLOW_CONTROL_CLR)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_FTHRESH, "(FLOW_FTHRESH)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_WAIT, "(FLOW_WAIT)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_WAIT_EDGE, "(FLOW_WAIT_EDGE)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_WAIT_INV, "(FLOW_WAIT_INV)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_WAIT_STAT, "(FLOW_WAIT_STAT)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_JOB_COUNT, "(FLOW_JOB_COUNT)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_OBJ_COUNT, "(FLOW_OBJ_COUNT)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_FRAME_COUNT, "(FLOW_FRAME_COUNT)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_BYTE_COUNT, "(FLOW_BYTE_COUNT)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_STAT_LOW, "(FLOW_STAT_LOW)",nullResponse),
			new CommandOperationSub((uint)CommandCommand.FLOW, (uint)CommandSub.FLOW_STAT_HIGH, "(FLOW_STAT_HIGH)",nullResponse),
		};
		/// <summary>
		/// The bridge status object builds the whole status reply itself from the request
		/// parameters.
		/// </summary>
		private static List<CommandOperationSub> readBridgeSubCommands = new List<CommandOperationSub>()
		{
			new CommandOperationSub((uint)CommandCommand.READ_BRIDGE, (uint)CommandSub.STATUS, "(Status)",
				(parms) =>
				{
					return parms.ViewModelMain.BridgeStatus.GetBridgeStatusResponse(parms);
				}
			),
		};
		/// <summary>
		/// Only ON changes state, by switching auto-status mode on; the two period entries just
		/// return a status-only reply.
		/// </summary>
		private static List<CommandOperationSub> autoStatusSubCommands = new List<CommandOperationSub>()
		{
			new CommandOperationSub((uint)CommandCommand.AUTO_STATUS, (uint)CommandSub.ON, "(On)",
				(parms) =>
				{
					parms.ViewModelMain.SetAutoStatusMode(parms, true);
					return new EciResponseStatusOnly(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.AUTO_STATUS, (uint)CommandSub.MAX_PERIOD, "(MinPeriod)",
				(parms) =>
				{
					return new EciResponseStatusOnly(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.AUTO_STATUS, (uint)CommandSub.MIN_PERIOD, "(MaxPeriod)",
				(parms) =>
				{
					return new EciResponseStatusOnly(parms);
				}
			),
		};
		/// <summary>
		/// These entries have null handlers. Because FetchOperation returns the matching child,
		/// ProcessCommand falls back to a default reply from the response header rather than
		/// running the MISCO parent handler. The parent handler runs only for sub values not listed
		/// here.
		/// </summary>
		private static List<CommandOperationSub> miscoSubCommands = new List<CommandOperationSub>
		{
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.CAMERA_MOVEV, "Camera MoveV", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.SERIAL_HARDWARE, "Serial Hardware", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.GUIDE_POWER, "Guide Power", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.FOCUS_POWER, "Focus Power", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.PHOTO_A, "Photo A", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.PHOTO_B, "Photo B", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.PHOTO_C, "Photo C", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.PHOTO_D, "Photo D", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.THERMA_A, "Therm A", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.THERMA_B, "Therm B", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.HEAD_INFO, "Head Info", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.CAMERA_HOLDV, "Camera Hold V", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.CAMERA_TIME, "Camera Time", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.REFLEX_MIRROR_MOVEV, "Reflex Mirror Move V", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.REFLEX_MIRROR_HOLDV, "Reflex Mirror Hold V", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.REFLEX_MIRROR_TIME, "Reflex Mirror Time", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.X_OFF, "X Off", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.Y_OFF, "Y Off", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.ROTATE, "Rotate", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.SERIAL_CONTROL, "Serial Control", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.SERIAL_STAT, "Serial Stat", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.SERIAL_STAT_SET, "Serial Stat Set", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.SERIAL_STAT_CLR, "Serial Stat Clear", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.SERIAL_HW_MASK, "Serial HW Mask", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.SERIAL_LSTAT_CONFIG, "Serial LStat Config", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.VOLTAGE_A, "Voltage A", null),
			new CommandOperationSub((uint)CommandCommand.MISCO, (uint)CommandSub.VOLTAGE_B, "Voltage B", null),
		};
		/// <summary>
		/// Both laser-status entries return the same laser-monitor response type; any difference
		/// between get and set is handled inside that response class.
		/// </summary>
		private static List<CommandOperationSub> laserMonitorSubCommands = new List<CommandOperationSub>
		{
			new CommandOperationSub((uint)CommandCommand.LASER_MONITOR, (uint)CommandSub.GET_LASER_STATUS, "GetLaserStatus",
				(parms) =>
				{
					return new EciResponseLaserMonitor(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER_MONITOR, (uint)CommandSub.SET_LASER_STATUS, "SetLaserStatus",
				(parms) =>
				{
					return new EciResponseLaserMonitor(parms);
				}
			),
			new CommandOperationSub((uint)CommandCommand.LASER_MONITOR, (uint)CommandSub.GET_ERROR_INFO, "LaserGetErrorInfo",
				(parms) =>
				{
					return new EciResponseErrorInfo(parms);
				}
			),
		};
		private static List<CommandOperationSub> versionRetrievalSubCommands = new List<CommandOperationSub>
		{
			new CommandOperationSub((uint)CommandCommand.VERSION_RETRIEVAL, (uint)CommandSub.GET_MAJOR_XML, "(MajorXML)",
				(parms) =>
				{
					// Replies carry a fixed file path string, given to the response constructor in
					// place of data words.
					return new EciResponseBasic(parms, @"/tmp/evraria-part-record.xml");
				}
			),
			new CommandOperationSub((uint)CommandCommand.VERSION_RETRIEVAL, (uint)CommandSub.GET_RPMs, "(RPMs)",
				(parms) =>
				{
					return new EciResponseBasic(parms, @"/tmp/rpm-output.txt");
				}
			),
		};
		#endregion // Supported Commands

		/// <summary>
		/// Field initializers have already filled supportedCommands before this body runs, so the
		/// dictionary can be built here; an instance cannot resolve commands until the dictionary
		/// exists.
		/// </summary>
		public ViewModelProcessorTCPMessages(ViewModelMain root, ViewModelTCPListener parent, Socket socketReceiving) : base(root, parent, socketReceiving)
		{
			BuildOperationsDictionary();
		}

		#region Commands
		/// <summary>
		/// Maps CommandKey() to its top-level operation, and FetchOperation looks up each incoming
		/// header command here.
		/// </summary>
		private Dictionary<int, CommandOperation> supportedCommandsDictionary = new Dictionary<int, CommandOperation>();
		/// <summary>
		/// Top-level operations. Entries with a null handler and no sub-list still get a
		/// description for logging, but are answered with the default response-header reply.
		/// </summary>
		private List<CommandOperation> supportedCommands = new List<CommandOperation>
		{
			new CommandOperation((uint)CommandCommand.SW_SYS_STATUS, "SW_SYS_STATUS", (parms)=>
			{
				// The host name is reported only once the processor reports connected commands;
				// otherwise the reply carries the fixed text "System Not Locked".
				string hostName = parms.ViewModelProcessor.IsConnectedCommands ? parms.ViewModelMain.HostName : "System Not Locked";
				return new EciResponseBasic(parms, hostName);
			}
			),
			new CommandOperation((uint)CommandCommand.VERSION_RETRIEVAL, "VersionRetrieval", null, versionRetrievalSubCommands),

			new CommandOperation((uint)CommandCommand.READ_BRIDGE, "ReadBridge",
				(parms) =>
				{
					return new EciResponseBasic(parms);
				},
				readBridgeSubCommands
			),
			new CommandOperation((uint)CommandCommand.MISCO, "MISCO",
				(parms) =>
				{
					return new EciResponseBasic(parms);
				},
				miscoSubCommands
			),
			new CommandOperation((uint)CommandCommand.AXIS, "Axis", null, null),
			new CommandOperation((uint)CommandCommand.LASER, "Laser", null, laserSubCommands),
			new CommandOperation((uint)CommandCommand.TIME, "Time", null, null),
			new CommandOperation((uint)CommandCommand.STAGE, "Stage", null, null),
			new CommandOperation((uint)CommandCommand.EVENT, "Event", null, null),
			new CommandOperation((uint)CommandCommand.AUTO_STATUS, "AutoStatus", null, autoStatusSubCommands),
			new CommandOperation((uint)CommandCommand.STATUS_CHANGE, "StatusChange", null, null),
			new CommandOperation((uint)CommandCommand.INTERNAL_REPLY, "Internal Reply", null, null),
			new CommandOperation((uint)CommandCommand.PROBE, "Probe", null, null),
			new CommandOperation((uint)CommandCommand.FLOW, "Flow", null, flowSubCommands),
			new CommandOperation((uint)CommandCommand.LASER_MONITOR, "Laser Monitor", null, laserMonitorSubCommands),
		};
		#endregion // Commands

		/// <summary>
		/// Dictionary.Add throws on a repeated key, so two operations with the same CommandKey()
		/// make the constructor fail.
		/// </summary>
		private void BuildOperationsDictionary() => supportedCommands.ForEach(action: i => supportedCommandsDictionary.Add(i.CommandKey(), i));

		#region Base Overrides
		public override bool IsTCPMessages { get { return true; } }

		/// <summary>
		/// Consumes exactly four bytes, so the queue must hold at least four; the first byte
		/// received is the least significant.
		/// </summary>
		protected override ViewModelCommand ConstructCommand()
		{
			byte command1 = this.InputQueue.Dequeue();
			byte command2 = this.InputQueue.Dequeue();
			byte command3 = this.InputQueue.Dequeue();
			byte command4 = this.InputQueue.Dequeue();
			// Little-endian assembly: bytes 0x01, 0x02, 0x03, 0x04 received in that order give
			// 0x04030201.
			uint hl = ((((((uint)command4) << 8) + command3) << 8) + command2) << 8 | command1;
			return new ViewModelCommand(hl);
		}
		
		/// <summary>
		/// Returns null for a null command or an unknown header command. If the parent has no
		/// sub-command dictionary, or the sub value is not in it, the parent itself is returned.
		/// </summary>
		private CommandOperation FetchOperation(ViewModelCommand command)
		{
			CommandOperation retVal = null;
			if (command != null)
			{
				if (supportedCommandsDictionary.TryGetValue((int)command.HeaderCommand, out CommandOperation parent))
				{
					retVal = parent;
					if (parent?.SubCommandsDictonary != null)
					{
						if (parent.SubCommandsDictonary.TryGetValue((int)command.HeaderSub, out CommandOperationSub child))
						{
							retVal = child;
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Logs the command, runs its handler and queues the reply; a reply is built even when none
		/// is requested, so handler side effects always happen.
		/// </summary>
		protected override void ProcessCommand(ViewModelCommand command)
		{
			StringBuilder sb = new StringBuilder();
			// Shows at most the first ten data words in the log line, which keeps long payloads
			// from flooding the output.
			int n = (int)Math.Min(command.HeaderLength, 10);
			bool first = true;
			bool any = false;
			for (int i = 0; i < n; ++i)
			{
				// Builds a hex list such as " (1 A FF)" for three words 0x1, 0xA, 0xFF; the
				// opening parenthesis goes only before the first word.
				sb.Append(first ? " (" : " ").Append(((uint)command.Data[i]).ToString("X"));
				first = false;
				any = true;
			}
			// With zero words nothing was appended, so no closing parenthesis is added either.
			if (any)
			{
				sb.Append(")");
			}
			command.AppendFlags(sb);
			CommandOperation operation = FetchOperation(command);
			Func<EciResponseParameters, EciResponseBasic> response = operation?.Operation;
			// A sub-command shows its own description. A parent operation shows its description
			// plus the sub value in hex, for example "Axis 3". With no operation or an empty
			// description, both header fields are shown in hex.
			string operationDescription = (operation != null && !string.IsNullOrEmpty(operation.Description)) ? (operation is CommandOperationSub ? operation.Description : operation.Description + " " + command.HeaderSub.ToString("X")) : command.HeaderCommand.ToString("X") + " " + command.HeaderSub.ToString("X");
			if (this.Root.IsMainScreenProcessingCommandOutputEnabled)
			{
				this.Root.OutputAreaMain.Write(new DisplayMessage(this.ForeignPort, this.Parent.MessageOriginator, "Processing Command: " + operationDescription + sb.ToString(), this.Parent.IncomingMessageSource));
			}

			// Handlers get the root view model, this processor and the command. With no handler,
			// the reply is built only from the command's response header.
			EciResponseBasic retrn = response != null ? response(new EciResponseParameters(this.Root, this, command)) : new EciResponseBasic(command.ResponseHeader);
			if (command.IsResponseRequested)
			{
				EnqueueResponse(retrn);
			}
		}

		/// <summary>
		/// Reads PayloadSizeBytes bytes from the queue and appends each to the command in
		/// little-endian order before dispatching, so the queue must already hold the whole
		/// payload.
		/// </summary>
		protected override void ProcessQueue(ViewModelCommand command)
		{
			for (int i = 0; i < command.PayloadSizeBytes; ++i)
			{
				command.AppendDataByteLittleEndian(InputQueue.Dequeue());
			}
			ProcessCommand(command);
		}
		#endregion // Base Overrides
	}

}
