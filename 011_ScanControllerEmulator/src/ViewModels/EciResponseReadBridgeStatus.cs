/*
 * Packs eleven bridge-status values into an 11-word payload, one fixed word per value. The base
 * class builds the header and does the sending.
 */
namespace ScanControllerEmulator.ViewModels
{
	public class EciResponseReadBridgeStatus : EciResponseBasic
	{
		public EciResponseReadBridgeStatus(EciResponseParameters parms, BridgeStatus bridgeStatus)
		: this(parms.ResponseHeader, parms.Status, bridgeStatus)
		{ }
		/// <summary>
		/// The base constructor writes payload length plus one into header bits 16–23. For 11 words
		/// that is 12, so after those bits are cleared the header is ORed with 0x000C0000.
		/// </summary>
		private EciResponseReadBridgeStatus(uint header, uint status, BridgeStatus bridgeStatus)
		: base(header, status, new uint[11])
		{
			OutByteCount = bridgeStatus.OutByteCount; OutObjectCount = bridgeStatus.OutObjectCount; OutStalled = bridgeStatus.OutStalled; EventStatus = bridgeStatus.EventStatus;
			WaitEventStatus = bridgeStatus.WaitEventStatus; JobID = bridgeStatus.JobID; ObjectID = bridgeStatus.ObjectID; FrameID = bridgeStatus.FrameID;
			OutFrameCount = bridgeStatus.OutFrameCount; OutJobCount = bridgeStatus.OutJobCount; Warning = bridgeStatus.Warning;
		}

		/// <summary>
		/// These properties only have setters, and each writes a fixed index from 0 to 10, so the
		/// order of the assignments above does not matter.
		/// </summary>
		public uint OutByteCount { set => data[0] = value; }
		public uint OutObjectCount { set => data[1] = value; }
		public uint OutStalled { set => data[2] = value; }
		public uint EventStatus { set => data[3] = value; }
		public uint WaitEventStatus { set => data[4] = value; }
		public uint JobID { set => data[5] = value; }
		public uint ObjectID { set => data[6] = value; }
		public uint FrameID { set => data[7] = value; }
		public uint OutFrameCount { set => data[8] = value; }
		public uint OutJobCount { set => data[9] = value; }
		public uint Warning { set => data[10] = value; }
	}
}
