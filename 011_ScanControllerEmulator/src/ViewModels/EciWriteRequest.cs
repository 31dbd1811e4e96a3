/*
 * Holds one write request header and its data words, keeping the caller's array rather than a
 * copy.
 */
namespace ScanControllerEmulator.ViewModels
{
    public class EciWriteRequest
    {
        private uint header;
        private uint[] data;

        public EciWriteRequest(uint header, uint [] data)
        {
            this.header = header;
            this.data = data;
        }
    }
}
