// Stand-in for Rebex.Net.Servers.FileServer and the types the emulator calls with it: it keeps the
// settings, bindings, host keys, users and event handlers it is given. Start refuses: the Rebex
// licence is never valid here, so no SFTP/shell server runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Rebex.Net;

namespace Rebex.Net.Servers
{
    [Flags]
    public enum AuthenticationMethods { None = 0, Password = 1, PublicKey = 2 }

    public enum FileServerProtocol { Sftp, Scp, Shell }

    public enum ShellType { Empty, Scp, ShellProcess }

    public class FileServerSettings
    {
        public AuthenticationMethods AllowedAuthenticationMethods { get; set; } = AuthenticationMethods.Password | AuthenticationMethods.PublicKey;
        public bool EnableEventsForFailedTransfers { get; set; }
        public FileShare FileShareMode { get; set; } = FileShare.Read;
        public string ShellSystemVersion { get; set; } = string.Empty;
        public string ShellSystemType { get; set; } = string.Empty;
    }

    public class FileServerUser
    {
        public FileServerUser(string userName, string password, string rootPath, ShellType shellType = ShellType.Empty)
        {
            UserName = userName;
            Password = password;
            RootPath = rootPath;
            ShellType = shellType;
        }

        public string UserName { get; }
        public string Password { get; }
        public string RootPath { get; }
        public ShellType ShellType { get; }
    }

    public class FileServerUserCollection : List<FileServerUser>
    {
        public void Add(string userName, string password, string rootPath, ShellType shellType) => Add(new FileServerUser(userName, password, rootPath, shellType));
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception error) { Error = error; }
        public Exception Error { get; }
    }

    public class FileTransferredEventArgs : EventArgs
    {
        public FileTransferredEventArgs(string path, bool hasFailed) { Path = path; HasFailed = hasFailed; }
        public string Path { get; }
        public bool HasFailed { get; }
    }

    public class ShellCommandEventArgs : EventArgs
    {
        public ShellCommandEventArgs(string command, string rawArguments) { Command = command; RawArguments = rawArguments; }
        public string Command { get; }
        public string RawArguments { get; }
    }

    public class AuthenticationEventArgs : EventArgs
    {
        public AuthenticationEventArgs(string userName, SshPublicKey key, IPAddress clientAddress)
        {
            UserName = userName;
            Key = key;
            ClientAddress = clientAddress;
        }

        public string UserName { get; }
        public SshPublicKey Key { get; }
        public IPAddress ClientAddress { get; }
        public FileServerUser AcceptedUser { get; private set; }
        public bool IsRejected { get; private set; }

        public void Accept(FileServerUser user) => AcceptedUser = user;
        public void Reject() => IsRejected = true;
    }

    public class FileServer : IDisposable
    {
        public FileServerSettings Settings { get; } = new FileServerSettings();
        public List<SshPrivateKey> Keys { get; } = new List<SshPrivateKey>();
        public FileServerUserCollection Users { get; } = new FileServerUserCollection();
        public List<KeyValuePair<int, FileServerProtocol>> Bindings { get; } = new List<KeyValuePair<int, FileServerProtocol>>();
        public bool IsRunning { get; private set; }

        public event EventHandler<ErrorEventArgs> ErrorOccurred;
        public event EventHandler<FileTransferredEventArgs> FileDownloaded;
        public event EventHandler<FileTransferredEventArgs> FileUploaded;
        public event EventHandler<AuthenticationEventArgs> Authentication;
        public event EventHandler<ShellCommandEventArgs> ShellCommand;

        public void Bind(int port, FileServerProtocol protocol) => Bindings.Add(new KeyValuePair<int, FileServerProtocol>(port, protocol));

        public void Start()
        {
            if (!Licensing.IsValid)
            {
                throw new InvalidOperationException("The file server needs a valid Rebex licence key.");
            }
            IsRunning = true;
        }

        public void Dispose() => IsRunning = false;
    }
}
