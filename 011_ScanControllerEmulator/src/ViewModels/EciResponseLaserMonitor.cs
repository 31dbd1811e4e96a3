/*
 * A response carrying exactly two data words: State reads and writes word 0, and Group word 1, of
 * the array given to the base response.
 */
namespace ScanControllerEmulator.ViewModels
{
    public class EciResponseLaserMonitor : EciResponseBasic
    {
        private const int STATE_INDEX = 0;
        private const int GROUP_INDEX = 1;

        public EciResponseLaserMonitor(EciResponseParameters parms) : base(parms.ResponseHeader, parms.Status, new uint[2])
        {
        }

        public uint State { get => data[STATE_INDEX]; set => data[STATE_INDEX] = value; }
        public uint Group { get => data[GROUP_INDEX]; set => data[GROUP_INDEX] = value; }
    }
}
