/*
 * Listener of the web server port: each accepted socket gets a ViewModelProcessorWeb.
 */
using System.Net.Sockets;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
    public class ViewModelTCPListenerWebServer : ViewModelTCPListener
    {
        public ViewModelTCPListenerWebServer(ViewModelMain root, DisplayMessage.MessageOrigin messageOriginator, string name, int port, DisplayMessage.MessageSource incomingMessageSource)
            : base(root, messageOriginator, name, port, incomingMessageSource)
        {
        }

        protected override ViewModelProcessorRoot CreateProcessor(Socket socket) => new ViewModelProcessorWeb(Root, this, socket);
    }
}
