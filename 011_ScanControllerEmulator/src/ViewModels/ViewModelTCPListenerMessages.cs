/*
 * Listener of the message port: each accepted socket gets a ViewModelProcessorTCPMessages.
 */
using System.Net.Sockets;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
    public class ViewModelTCPListenerMessages : ViewModelTCPListener
    {
        public ViewModelTCPListenerMessages(ViewModelMain root, DisplayMessage.MessageOrigin messageOriginator, string name, int port, DisplayMessage.MessageSource incomingMessageSource)
            : base(root, messageOriginator, name, port, incomingMessageSource)
        {
        }

        protected override ViewModelProcessorRoot CreateProcessor(Socket socket) => new ViewModelProcessorTCPMessages(Root, this, socket);
    }
}
