/*
 * Builds an error-info response with an 81-word payload, so the base header length becomes 82.
 * ErrorCode is word 0, and ErrorInfo is given the same payload array.
 */
namespace ScanControllerEmulator.ViewModels
{
	public class EciResponseErrorInfo : EciResponseBasic
	{
		private const int ERRORCODE_INDEX = 0;
		public EciResponseErrorInfoIndexer ErrorInfo;

		public EciResponseErrorInfo(EciResponseParameters parms)
		: base (parms.ResponseHeader, parms.Status, new uint[81])
		{
			ErrorInfo = new EciResponseErrorInfoIndexer(data);
		}

		public uint ErrorCode        { get => data[ERRORCODE_INDEX]; set => data[ERRORCODE_INDEX] = value; }
	}
}
