/*
 * Builds a status-only response: the payload is empty, the header length is 1, and Send skips the
 * data step.
 */
namespace ScanControllerEmulator.ViewModels
{
	public class EciResponseStatusOnly : EciResponseBasic
	{
		public EciResponseStatusOnly(EciResponseParameters parms)
		: base(parms.ResponseHeader, parms.Status, new uint[0])
		{ }
	}
}
