/*
 * Listener of the command port: each accepted socket gets a ViewModelProcessorTCPCommands.
 */
using System.Net.Sockets;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
    public class ViewModelTCPListenerCommands : ViewModelTCPListener
    {
        public ViewModelTCPListenerCommands(ViewModelMain root, DisplayMessage.MessageOrigin messageOriginator, string name, int port, DisplayMessage.MessageSource incomingMessageSource)
            : base(root, messageOriginator, name, port, incomingMessageSource)
        {
        }

        protected override ViewModelProcessorRoot CreateProcessor(Socket socket) => new ViewModelProcessorTCPCommands(Root, this, socket);
    }
}
