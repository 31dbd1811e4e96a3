/*
 * Listens on one TCP port of the emulator and hands every accepted socket to a new processor
 * (made by the derived listener: commands, messages, signal monitor or web server). Messages of
 * the listener and its processors are shown with its origin and source. Shutdown stops listening
 * and shuts the open processors down.
 */
using ScanControllerEmulator.Interfaces;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Utilities;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
    public abstract class ViewModelTCPListener : ViewModelBaseDispatcher, IShutdown
    {
        private readonly ViewModelMain root;
        private readonly string name;
        private readonly int port;
        private readonly List<ViewModelProcessorRoot> processors = new List<ViewModelProcessorRoot>();
        private TcpListener tcpListener;
        private Task listeningTask;
        private bool isShutDown;

        protected ViewModelTCPListener(ViewModelMain root, DisplayMessage.MessageOrigin messageOriginator, string name, int port, DisplayMessage.MessageSource incomingMessageSource)
        {
            this.root = root;
            this.name = name;
            this.port = port;
            MessageOriginator = messageOriginator;
            IncomingMessageSource = incomingMessageSource;
        }

        public DisplayMessage.MessageOrigin MessageOriginator { get; private set; }

        public DisplayMessage.MessageSource IncomingMessageSource { get; private set; }

        public string Name => name;

        public int Port => port;

        protected ViewModelMain Root => root;

        protected abstract ViewModelProcessorRoot CreateProcessor(Socket socket);

        public void StartListening()
        {
            tcpListener = new TcpListener(IPAddress.Any, port);
            tcpListener.Start();
            root.OutputAreaMain.Write(new DisplayMessageWithCRLF(DisplayMessage.UnspecifiedForeignPort, MessageOriginator, $"{name} listening on port {port}", IncomingMessageSource));

            listeningTask = Task.Run(() =>
            {
                try
                {
                    while (!isShutDown)
                    {
                        Socket socket = tcpListener.AcceptSocket();
                        lock (processors)
                        {
                            processors.RemoveAll(x => x.IsShutDown);
                            processors.Add(CreateProcessor(socket));
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!isShutDown)
                    {
                        root.OutputAreaError.Write(new DisplayMessageWithCRLF(DisplayMessage.UnspecifiedForeignPort, MessageOriginator, $"{name} stopped listening: {ex.Message}", DisplayMessage.MessageSource.ErrorTextProper));
                    }
                }
            });
        }

        public void Shutdown()
        {
            isShutDown = true;
            tcpListener?.Stop();
            lock (processors)
            {
                foreach (var processor in processors)
                {
                    processor.Shutdown(false);
                }
                processors.Clear();
            }
        }
    }
}
