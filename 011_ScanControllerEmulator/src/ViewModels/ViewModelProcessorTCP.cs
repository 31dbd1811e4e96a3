/*
 * Runs the receive and send sides of one TCP connection. The constructor numbers the processor and
 * creates an output ThreadQueue whose handler calls each response's Send with this processor. It
 * then starts a task that loops while ContinueProcessing is true, reading up to four bytes at a
 * time into an input byte queue. The loop alternates between command mode, where derived classes
 * build and handle a command from the queued bytes, and payload mode, where it waits until the
 * command's payload size is queued and then calls ProcessQueue. Outgoing words go through Send,
 * which splits each into four bytes, and then SendBytes, which logs a short hex dump and writes to
 * the socket. However the loop ends, it shuts the output queue, closes the socket and sets
 * IsShutDown.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Utilities;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
  /// <summary>
  /// Abstract; subclasses decide how queued bytes become commands through ConstructCommand,
  /// ProcessCommand and ProcessQueue.
  /// </summary>
  public abstract class ViewModelProcessorTCP : ViewModelProcessorRoot
  {
    //---------------------------------------------------------------------------
    #region Constants
    //---------------------------------------------------------------------------
    public const int MaximumDataWordsToDump = 10;
    /// <summary>
    /// Caps the hex dump in SendBytes: a 40-byte send logs its length and only its first 10 bytes.
    /// </summary>
    public const int MaximumSentBytesToDump = 10;
    #endregion Constants

    //---------------------------------------------------------------------------
    #region Instance data
    //---------------------------------------------------------------------------
    private bool             autoStatusModeEnabled;
    
    private Task             processingTask;
    /// <summary>
    /// Starts true, so the first bytes received are read as a command; it is false only while a
    /// command's payload is being collected.
    /// </summary>
    private bool             isInCommandMode;
    /// <summary>
    /// Filled only by the receive task; derived classes reach it through InputQueue in
    /// ConstructCommand and ProcessQueue.
    /// </summary>
    private Queue<byte>      inputQueue;
    private ThreadQueue<EciResponseBasic> outputQueue;

    private  Byte[]          bufferRead;
    /// <summary>
    /// One byte larger than the four-byte reads, so the zero written after the received bytes lands
    /// at most at index 4 and stays in range.
    /// </summary>
    private const int        readBufferSize      = 5;

    private string           outputThreadQueueName;

    // TCP connection (data input and output) processor number.
    static int TCPProcessorNumberStatic = 0;

    private EciResponseParameters responseParameters;
    #endregion Instance data


    // The TCP connection (data input and output) processor number.
    public int TCPProcessorNumber { get; private set; } 

    //---------------------------------------------------------------------------
    #region Constructors
    //---------------------------------------------------------------------------
    public ViewModelProcessorTCP
    (
      ViewModelMain root,
      ViewModelTCPListener parent,
      Socket socketReceiving
    )
      : base(root, parent, socketReceiving)
    {
      // Interlocked.Increment gives each processor a distinct number even when connections are
      // created on different threads; the first processor gets 1, and its queue is named "TCP
      // Processor Output Queue 1".
      TCPProcessorNumber = Interlocked.Increment(ref TCPProcessorNumberStatic);

      this.outputThreadQueueName = string.Format("TCP Processor Output Queue {0}", TCPProcessorNumber);
      // Responses added with EnqueueResponse reach this delegate, which sends each one through
      // this processor and so through SendBytes.
      this.outputQueue = new ThreadQueue<EciResponseBasic>((EciResponseBasic response) =>
      {
        response.Send(this);
      }, outputThreadQueueName, ThreadPriority.AboveNormal);

      this.inputQueue = new Queue<byte>();
      this.bufferRead = new Byte[readBufferSize];

      this.isInCommandMode = true;


      // The receive loop runs as a task, so the constructor returns at once while the task owns
      // the receive side of the socket.
      processingTask = Task.Run(() =>
      {
        NotifyConnected();

        ViewModelCommand command = null;
        bool foundException = false;

        try
        {
          // Each pass blocks in Receive for up to four bytes, so a longer message spans several
          // passes and is rebuilt in the input queue.
          while (ContinueProcessing)
          {
            // Wait for data to come in.
            var receivedByteCount = SocketReceiving.Receive(bufferRead, 4, SocketFlags.None);

            // A zero count means the peer closed the connection, so the socket is released and the
            // loop ends.
            if (receivedByteCount == 0)
            {
              DisconnectAndDispose();
              break;
            }

            Root?.IncrementReceivedCount();

            // Writes a zero after the received bytes; the loop below reads only the first
            // receivedByteCount of them.
            bufferRead[receivedByteCount] = 0;

            for (int offset = 0; offset < receivedByteCount; offset++)
            {
              var bufferValue = bufferRead[offset];
              inputQueue.Enqueue(bufferValue);

              // Each byte is queued before the checks, so a command is attempted once four bytes
              // are waiting, and again after each further byte while ConstructCommand returns
              // null.
              if (isInCommandMode && inputQueue.Count >= 4)
              {
                command = ConstructCommand();

                if (command != null)
                {
                  // Logging needs main output to be on and the settings flag; missing settings
                  // count as enabled because of the ?? true.
                  if (Root?.IsMainScreenOutputEnabled ?? false)
                  {
                    if (Root.ViewModelEmulatorSettings?.OutputCommandStatements ?? true)
                    {
                      Root.OutputAreaMain.Write(new DisplayMessage(ForeignPort, Parent.MessageOriginator, command.ToString(), Parent.IncomingMessageSource));
                    }
                  }

                  // The command sets the next mode: if it stays in command mode it is handled at
                  // once, otherwise the following bytes are collected as its payload.
                  isInCommandMode = command.IsInCommandMode;

                  if (isInCommandMode)
                  {
                    ProcessCommand(command);
                  }
                }
              }

              // Uses the command built last; with a PayloadSizeBytes of 8, ProcessQueue runs once
              // eight bytes are queued. The check also runs right after the mode switch, so a
              // zero-size payload is processed at once.
              if (!isInCommandMode && inputQueue.Count >= command.PayloadSizeBytes)
              {
                foundException = false;
                try
                {
                  ProcessQueue(command);
                }
                catch (Exception exc)
                {
                  // Locking the error area's message queue keeps the header and the exception text
                  // together when several processors report at the same time.
                  lock (Root.OutputAreaError.MessageQueue)
                  {
                    Root.OutputAreaError.Write(new DisplayMessageWithCRLF(ForeignPort, Parent.MessageOriginator, "Exception Caught Processing Queue:", DisplayMessage.MessageSource.ErrorTextProper));
                    Root.OutputAreaError.Write(new DisplayMessage(ForeignPort, Parent.MessageOriginator, exc.ToString(), DisplayMessage.MessageSource.ErrorTextProper));
                  }

                  foundException = true;
                  // Rethrowing ends the receive loop; foundException tells the outer catch that
                  // this error is already logged.
                  throw;
                }

                // After a payload is processed, the next bytes are read as a command again.
                isInCommandMode = true;
              }
            }

            // Signals a Shutdown call waiting on the event that this pass is finished; the next
            // ContinueProcessing check then ends the loop.
            ShutdownARE?.Set();

            // Go back and wait for more data.
          }
        }
        catch (Exception exc)
        {
          // A SocketException, such as a reset connection, is first reported in the main area as a
          // disconnection and then logged as an error.
          if (exc is SocketException)
          {
            var str = "Disconnected... (Via Exception)\r\n";
            Root.OutputAreaMain.Write(new DisplayMessage(ForeignPort, Parent.MessageOriginator, str, DisplayMessage.MessageSource.Connection));
          }
          if (!foundException)
          {
            lock (Root.OutputAreaError.MessageQueue)
            {
              Root.OutputAreaError.Write(new DisplayMessageWithCRLF(ForeignPort, Parent.MessageOriginator, "Exception Caught Listening:", DisplayMessage.MessageSource.ErrorTextProper));
              Root.OutputAreaError.Write(new DisplayMessage(ForeignPort, Parent.MessageOriginator, exc.ToString(), DisplayMessage.MessageSource.ErrorTextProper));
            }
          }
        }
        finally
        {
          try
          {
            ShutdownARE?.Dispose();
          }
          catch (Exception) { }

          // This cleanup runs on every exit path, so the output queue stops and the socket closes
          // even after an exception.
          this.outputQueue?.Shutdown();

          try
          {
            SocketReceiving?.Close();
          }
          catch (Exception) { }

          // A later Shutdown call finds isShutDown already set and returns without further work.
          IsShutDown = true;
        }
      });
    }
    #endregion Constructors

    //---------------------------------------------------------------------------
    #region Properties
    //---------------------------------------------------------------------------
    protected Queue<byte> InputQueue
    {
      get
      {
        return inputQueue;
      }
      set
      {
        if (inputQueue != value)
        {
          inputQueue = value;
          OnPropertyChanged("InputQueue");
        }
      }
    }
    #endregion Properties

    //---------------------------------------------------------------------------
    #region Abstract methods
    //---------------------------------------------------------------------------
    protected abstract void  ProcessCommand(ViewModelCommand command);
    protected abstract ViewModelCommand ConstructCommand();
    protected abstract void  ProcessQueue(ViewModelCommand command);
    #endregion Abstract methods

    //---------------------------------------------------------------------------
    #region Send methods
    //---------------------------------------------------------------------------
    public void Send(uint DWORD)
    {
      uint[] responses = new[] { DWORD };
      Send(responses);
    }
    
    public void Send(uint[] DWORDs)
    {
      // Each word takes four bytes; an empty array gives an empty buffer, which SendBytes reports
      // as not connected.
      byte[] buffer = new byte[4 * DWORDs.Length];

      // Convert to bytes and reverse bytes.

      for (int i = 0; i < DWORDs.Length; i++)
      {
        var index = 4 * i;
        var dword = DWORDs[i];
        // Each word is split by masking and shifting with header constants: the byte masked by
        // 0xFF goes first and the byte masked by 0xFF000000 goes last, an order SendBytes logs as
        // little-endian.
        buffer[index + 3] = (byte)dword.MaskAndSHift((EciHeader)0xFF000000u, EciHeader.ECI_HEADER_FLAGS_SHIFT );
        buffer[index + 2] = (byte)dword.MaskAndSHift(EciHeader.ECI_HEADER_LENGTH_MASK, EciHeader.ECI_HEADER_LENGTH_SHIFT);
        buffer[index + 1] = (byte)dword.MaskAndSHift(EciHeader.ECI_HEADER_SUB_MASK, EciHeader.ECI_HEADER_SUB_SHIFT);
        buffer[index + 0] = (byte)dword.MaskAndSHift((EciHeader)0xFFu, EciHeader.ECI_HEADER_COMMAND_SHIFT);
      }

      SendBytes(buffer);
    }
    #endregion Send methods

    //---------------------------------------------------------------------------
    #region Misc methods
    //---------------------------------------------------------------------------
    public void SetAutoStatusMode(EciResponseParameters parms, bool autoStatusModeEnabled)
    {
      // Parameters are stored only when enabling; disabling leaves the earlier parameters in
      // place.
      if(autoStatusModeEnabled)
        ResponseParameters = parms;

      AutoStatusModeEnabled = autoStatusModeEnabled;
    }
    #endregion Misc methods

    //---------------------------------------------------------------------------
    #region Properties (the rest)
    //---------------------------------------------------------------------------
    public EciResponseParameters ResponseParameters
    {
      get
      {
        return responseParameters;
      }

      set
      {
        if (responseParameters != value)
        {
          responseParameters = value;
          OnPropertyChanged("ResponseParameters");
        }
      }
    }

    public bool AutoStatusModeEnabled
    {
      get
      {
        return autoStatusModeEnabled;
      }
      set
      {
        if (autoStatusModeEnabled != value)
        {
          autoStatusModeEnabled = value;
          OnPropertyChanged("AutoStatusModeEnabled");
        }
      }
    }

    public bool IsConnected
    {
      get
      {
        return SocketReceiving != null && SocketReceiving.Connected;
      }
    }
    #endregion Properties (the rest)

    //---------------------------------------------------------------------------
    #region Connection methods
    //---------------------------------------------------------------------------
    public void SendBytes(byte[] bytesToSend)
    {
      // Sends only when the socket exists and is connected and the array holds at least one byte;
      // every other case, including a null or empty array, falls through to the error below.
      if (SocketReceiving != null && SocketReceiving.Connected)
      {
        if ((bytesToSend?.Length ?? 0) > 0)
        {
          try
          {
            var builder = new StringBuilder();

            // ToString("X") writes no leading zero, so the bytes 0x0A and 0xFF appear as " A FF".
            for (int i = Math.Min(bytesToSend.Length, MaximumSentBytesToDump), j = 0; j < i; j++)
            {
              builder.Append(" ").Append(bytesToSend[j].ToString("X"));
            }

            if (Root?.IsMainScreenOutputEnabled ?? false)
            {
              if (Root.ViewModelEmulatorSettings?.OutputSendingBytesStatements ?? true)
              {
                Root.OutputAreaMain.Write(new DisplayMessage(ForeignPort, Parent.MessageOriginator, string.Format("Sending {0} little-endian bytes{1}", bytesToSend.Length, builder.ToString()), DisplayMessage.MessageSource.Outgoing));
              }
            }
            // The sent count is updated only after Send returns; a failure skips the count and is
            // logged rather than rethrown.
            SocketReceiving.Send(bytesToSend);
            Root?.IncrementSentCount();
          }
          catch (Exception exc)
          {
            if (exc is SocketException)
            {
              var str = "Disconnected... (Via Exception)\r\n";
              Root.OutputAreaMain.Write(new DisplayMessage(ForeignPort, Parent.MessageOriginator, str, DisplayMessage.MessageSource.Connection));
            }
            lock(Root.OutputAreaError.MessageQueue)
            {
              Root.OutputAreaError.Write(new DisplayMessageWithCRLF(ForeignPort, Parent.MessageOriginator, "Exception Caught Sending:", DisplayMessage.MessageSource.ErrorTextProper));
              Root.OutputAreaError.Write(new DisplayMessage(ForeignPort, Parent.MessageOriginator, exc.ToString(), DisplayMessage.MessageSource.ErrorTextProper));
            }
          }
          return;
        }
      }
      // Written to the error area without checking whether main output is enabled, followed by a
      // change notification for OutputAreaError.
      Root.OutputAreaError.Write(new DisplayMessageWithCRLF(ForeignPort, Parent.MessageOriginator, "The system is not connected.", DisplayMessage.MessageSource.ErrorTextProper));

      OnPropertyChanged("OutputAreaError");
    }
    #endregion Connection methods

    //---------------------------------------------------------------------------
    #region Response methods
    //---------------------------------------------------------------------------
    protected override void OnShutdown()
    {
      // Called from Shutdown before the socket is closed; the receive task's cleanup also shuts
      // this queue down.
      this.outputQueue?.Shutdown();
    }

    /// <summary>
    /// Adds the response to the output queue, whose handler later sends it through this processor.
    /// </summary>
    public void EnqueueResponse(EciResponseBasic response)
    {
      this.outputQueue.AddItem(response);
    }

    /// <summary>
    /// False here; ViewModelProcessorTCPCommands overrides it to report its connection state.
    /// </summary>
    public virtual bool IsConnectedCommands
    {
      get
      {
        return false;
      }
    }
    #endregion Response methods
  }
}
