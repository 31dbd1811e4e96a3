/*
 * Listener of the signal-monitor port: each accepted socket gets a ViewModelProcessorTCPSignalMonitor.
 */
using System.Net.Sockets;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
    public class ViewModelTCPListenerSignalMonitor : ViewModelTCPListener
    {
        public ViewModelTCPListenerSignalMonitor(ViewModelMain root, DisplayMessage.MessageOrigin messageOriginator, string name, int port, DisplayMessage.MessageSource incomingMessageSource)
            : base(root, messageOriginator, name, port, incomingMessageSource)
        {
        }

        protected override ViewModelProcessorRoot CreateProcessor(Socket socket) => new ViewModelProcessorTCPSignalMonitor(Root, this, socket);
    }
}
