/*
 * Runs VisionPro tool-editing and image-rendering commands in a separate worker process over a
 * named pipe. Each public Try method forwards to TryRunCommandWait, which runs TryRunCommand on a
 * background task while a modal waiting form blocks the caller, and closes the form when the task
 * ends. TryRunCommand creates a uniquely named server pipe, starts the worker with that name,
 * races connection against a timeout and process exit, then exchanges command, arguments and
 * result, with each step gated by an acknowledgement.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.PMAlign;

using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI;

using CognexIpc; // PipeTransport, PayloadSerializer

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Ipc
{
	/// <summary>
	/// Client-side IPC helper to query the CognexDesignTool
	/// 
	/// Responsibility:
	/// - Determine CognexDesignWorker.exe location
	/// - Create server pipe
	/// - Spawn worker process
	/// - Exchange commands and serialized data
	/// - Surface a clear error message on failure/timeout
	/// </summary>
	internal static class CognexDesignIpcClient
	{
		private const int PipeConnectTimeout = 5000; // ms
		private const string CognexDesignHostSubFolder = "CognexDesignWorker";

		/// <summary>
		/// Resolved once by the static constructor to the worker executable in a subfolder next to
		/// the executing assembly; nothing checks that the file exists, so a missing worker shows
		/// up as an exception caught in TryRunCommand.
		/// </summary>
		private static readonly string exePath;

		static CognexDesignIpcClient()
		{
			string thisAsmPath = Assembly.GetExecutingAssembly().Location;
			string thisAsmDir = Path.GetDirectoryName(thisAsmPath);

			exePath = Path.Combine(thisAsmDir, CognexDesignHostSubFolder, "CognexDesignWorker.exe");
		}

		public static bool TryEditPM(
			CogPMAlignTool tool,
			Form parentForm,
			out CogPMAlignTool updatedTool,
			out string error)
		{
			return TryRunCommandWait("EditPM", tool, parentForm, out updatedTool, out error);
		}

		public static bool TryEditCaliper(
			CogCaliperTool tool,
			Form parentForm,
			out CogCaliperTool updatedTool,
			out string error)
		{
			return TryRunCommandWait("EditCaliper", tool, parentForm, out updatedTool, out error);
		}

		public static bool TryEditBlob(
			CogBlobTool tool,
			Form parentForm,
			out CogBlobTool updatedTool,
			out string error)
		{
			return TryRunCommandWait("EditBlob", tool, parentForm, out updatedTool, out error);
		}

		public static bool TryEditFindLine(
			CogFindLineTool tool,
			Form parentForm,
			out CogFindLineTool updatedTool,
			out string error)
		{
			return TryRunCommandWait("EditFindLine", tool, parentForm, out updatedTool, out error);
		}

		public static bool TryEditFindCircle(
			CogFindCircleTool tool,
			Form parentForm,
			out CogFindCircleTool updatedTool,
			out string error)
		{
			return TryRunCommandWait("EditFindCircle", tool, parentForm, out updatedTool, out error);
		}

		public static bool TryEditFindEllipse(
			CogFindEllipseTool tool,
			Form parentForm,
			out CogFindEllipseTool updatedTool,
			out string error)
		{
			return TryRunCommandWait("EditFindEllipse", tool, parentForm, out updatedTool, out error);
		}

		public static bool TryGetResultBmp(
			ICogImage image,
			CogCompositeShape overlay,
			Form parentForm,
			out Bitmap bmp,
			out string error)
		{
			return TryRunCommandWait("GetResultBmp", image, overlay, parentForm, out bmp, out error);
		}

		public static bool TryGetTrainingBmp(
			ICogImage image,
			CogGraphicCollection overlay,
			Form parentForm,
			out Bitmap bmp,
			out string error)
		{
			return TryRunCommandWait("GetTrainingBmp", image, overlay, parentForm, out bmp, out error);
		}

		/// <summary>
		/// Single-argument form: passing a null object as the second argument makes T2 object,
		/// which TryRunCommand uses to skip sending a second payload.
		/// </summary>
		public static bool TryRunCommandWait<T1, TResult>(
			string command,
			T1 arg1,
			Form parent,
			out TResult result,
			out string error)
			where TResult : class =>
			TryRunCommandWait(command, arg1, (object)null, parent, out result, out error);

		public static bool TryRunCommandWait<T1, T2, TResult>(
			string command,
			T1 arg1,
			T2 arg2,
			Form parent,
			out TResult result,
			out string error)
			where TResult : class
		{
			bool success = false;
			TResult localResult = default(TResult);
			string localError = string.Empty;

			using (var waitForm = new CogexIpcWaitingForm())
			{
				bool ipcDone = false;

				Task ipcTask = Task.Run(() =>
				{
					success = TryRunCommand(command, arg1, arg2, out localResult, out localError);
				});

				// Handles a task that finishes before the dialog appears: the continuation may
				// then find no window handle and cannot close it, so Shown closes it instead.
				waitForm.Shown += (_, __) =>
				{
					if (ipcDone && !waitForm.IsDisposed)
						waitForm.DialogResult = DialogResult.OK;
				};

				// Runs on the caller's synchronization context, so this method must be called from
				// a thread that has one, such as the UI thread; setting DialogResult ends
				// ShowDialog.
				ipcTask.ContinueWith(_ =>
				{
					ipcDone = true;
					if (!waitForm.IsDisposed && waitForm.IsHandleCreated)
						waitForm.BeginInvoke((Action)(() => waitForm.DialogResult = DialogResult.OK));
				}, TaskScheduler.FromCurrentSynchronizationContext());

				if (parent == null)
					waitForm.ShowDialog();
				else
					waitForm.ShowDialog(parent);

				// Waits for the task and rethrows any exception it raised, so results are read
				// only after the worker exchange has ended.
				ipcTask.GetAwaiter().GetResult();
			}

			result = localResult;
			error = localError;
			return success;
		}

		private static bool TryRunCommand<T1, TResult>(string command, T1 arg1, out TResult result, out string error)
			where TResult : class =>
			TryRunCommand(command, arg1, (object)null, out result, out error);

		private static bool TryRunCommand<T1, T2, TResult>(string command, T1 arg1, T2 arg2, out TResult result, out string errorMessage)
			where TResult : class
		{
			string error = string.Empty;
			result = default(TResult);
			errorMessage = null;

			// A licensing failure returns before any pipe or process is created, with the
			// licensing message as the error.
			if (!CognexLicenseHelper.FullyLicensed(out errorMessage))
				return false;

			// Unique pipe name per invocation
			string pipeName = Guid.NewGuid().ToString("N");
			Process process = null;

			using (var timeoutCts = new CancellationTokenSource())
			{
				// The server pipe must exist before the worker starts, because its unique name is
				// the worker's only command-line argument.
				using (var serverPipe = PipeTransport.CreateServerPipe(pipeName))
				{
					try
					{
						// Start waiting for the client to connect FIRST,
						Task connectTask = serverPipe.WaitForConnectionAsync(timeoutCts.Token);

						var psi = new ProcessStartInfo
						{
							FileName = exePath,
							UseShellExecute = false,
							CreateNoWindow = true,
							Arguments = pipeName
						};

						process = Process.Start(psi);
						if (process == null || process.HasExited)
						{
							timeoutCts.Cancel();
							errorMessage = "Failed to start helper process.";
							return false;
						}

						// The worker gets five seconds to connect; the shared token also cancels
						// the delay, the exit wait and any pending connection wait once a branch
						// is chosen.
						Task delayTask = Task.Delay(PipeConnectTimeout, timeoutCts.Token);
						Task exitTask = process.WaitForExitAsync(timeoutCts.Token);

						// Race: connection vs timeout vs process exit
						Task completed = Task.WhenAny(connectTask, delayTask, exitTask).GetAwaiter().GetResult();

						if (completed == delayTask)
						{
							timeoutCts.Cancel();
							errorMessage = "Timed out waiting for helper process to connect.";
							return false;
						}

						if (completed == exitTask)
						{
							timeoutCts.Cancel();
							int exit = process.ExitCode;
							errorMessage = $"Helper process exited before connected (exit code {exit}).";
							return false;
						}

						// Connected in time

						PipeTransport.WriteStr(serverPipe, command);
						// Each step waits for an OK acknowledgement: command, then the first
						// argument, then the second argument when there is one, then the result
						// message.
						if (!TryReadAck(serverPipe, out error))
						{
							errorMessage = error;
							return false;
						}

						byte[] arg1Bytes = PayloadSerializer.SerializeVpObject(arg1);
						PipeTransport.WriteMessage(serverPipe, arg1Bytes);

						// A two-argument command takes its second argument even when it is null (the worker waits for it)
						if (typeof(T2) != typeof(object))
						{
							// For example, TryGetResultBmp sends the image, waits for an
							// acknowledgement and sends the overlay, while TryEditPM, with T2 as
							// object, goes straight to the final acknowledgement.
							if (!TryReadAck(serverPipe, out error))
							{
								errorMessage = error;
								return false;
							}

							byte[] arg2Bytes = PayloadSerializer.SerializeVpObject(arg2);
							PipeTransport.WriteMessage(serverPipe, arg2Bytes);
						}

						if (!TryReadAck(serverPipe, out error))
						{
							errorMessage = error;
							return false;
						}

						byte[] resultBytes = PipeTransport.ReadMessage(serverPipe);
						// Bitmap results use the bitmap deserializer; any other result type goes
						// through the VisionPro object deserializer.
						result = typeof(TResult) == typeof(Bitmap)
							? (TResult)(object)PayloadSerializer.DeserializeBitmap(resultBytes)
							: PayloadSerializer.DeserializeVpObject<TResult>(resultBytes);

						PipeTransport.SafeDrain(serverPipe);

						return true;
					}
					catch (Exception ex)
					{
						errorMessage = "Exception during '" + command + "': " + ex.Message;
						return false;
					}
					finally
					{
						// Cancelling runs the registration in WaitForExitAsync, which unhooks its
						// Exited handler; a worker still running then gets 1.5 seconds to exit
						// before it is killed.
						timeoutCts.Cancel();
						try
						{
							if (process != null && !process.HasExited)
							{
								if (!process.WaitForExit(1500))
								{
									try { process.Kill(); } catch { }
								}
							}
						}
						catch
						{
						}
						process?.Dispose();
					}
				}
			}
		}

		// Helper (async wait for exit, no blocking)
		private static Task WaitForExitAsync(this Process process, CancellationToken ct)
		{
			// Continuations run asynchronously rather than inline on the thread that raises Exited
			// or cancels the token.
			var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
			EventHandler handler = null;
			handler = (s, e) =>
			{
				process.Exited -= handler;
				tcs.TrySetResult(null);
			};
			process.EnableRaisingEvents = true;
			process.Exited += handler;
			// Checked after subscribing so an exit that happened before the handler was attached
			// still completes the task; the TrySet calls make a second completion harmless.
			if (process.HasExited)
			{
				process.Exited -= handler;
				tcs.TrySetResult(null);
			}
			ct.Register(() =>
			{
				process.Exited -= handler;
				tcs.TrySetCanceled();
			});
			return tcs.Task;
		}

		/// <summary>
		/// Always returns true; read or decode failures surface as exceptions that TryRunCommand
		/// catches.
		/// </summary>
		private static bool TryReadString(PipeStream pipe, out string value)
		{
			byte[] msg = PipeTransport.ReadMessage(pipe);
			value = PayloadSerializer.DeserializeString(msg);
			return true;
		}

		/// <summary>
		/// Any status other than OK is followed by a second message carrying the error text, which
		/// is read so it can be reported.
		/// </summary>
		private static bool TryReadAck(PipeStream pipe, out string errMsg)
		{
			errMsg = string.Empty;

			TryReadString(pipe, out string status);
			if (status != "OK")
			{
				TryReadString(pipe, out string msg);
				errMsg = $"Command error: {msg}";
				return false;
			}
			return true;
		}
	}
}
