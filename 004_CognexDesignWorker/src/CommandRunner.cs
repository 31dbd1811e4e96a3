using System;
using System.Drawing;
using System.IO.Pipes;
using CognexIpc;
using Cognex.VisionPro;

namespace CognexDesignWorker
{
    internal static class CommandRunner
    {
		/// <summary>
		/// Scaffolding: reads a single VisionPro object from the pipe, invokes the handler, and writes back
		/// the serialized result. Used by handlers that operate on one vp object ( tool editors ).
		/// </summary>
		public static void RunHandler<T1, TResult>(PipeStream server, Func<T1, TResult> handler) where T1 : class
		{
			if (!TryDeserializeVpObj(server, out T1 param1))
			{
				return;
			}

			TResult result;
			try
			{
				result = handler(param1);
			}
			catch (Exception ex)
			{
				PipeTransport.WriteErr(server);
				PipeTransport.WriteStr(server, $"Command failed: \"{ex.Message}\"");
				return;
			}

			try
			{
				byte[] serialized = SerializeResult(result);
				PipeTransport.WriteOk(server);
				PipeTransport.WriteMessage(server, serialized);
			}
			catch (Exception ex)
			{
				PipeTransport.WriteErr(server);
				PipeTransport.WriteStr(server, $"Failed to serialize result: \"{ex.Message}\"");
			}
		}

		/// <summary>
		/// Scaffolding: reads two VisionPro objects from the pipe, invokes the handler, and writes back
		/// the serialized result. Used by handlers that operate on two vp objects ( GetResultBmp, GetTrainingBmp ).
		/// </summary>
		public static void RunHandler<T1, T2, TResult>(PipeStream server, Func<T1, T2, TResult> handler) where T1 : class where T2 : class
		{
			if (!TryDeserializeVpObj(server, out T1 param1))
			{
				return;
			}

			PipeTransport.WriteOk(server);

			if (!TryDeserializeVpObj(server, out T2 param2))
			{
				return;
			}

			TResult result;
			try
			{
				result = handler(param1, param2);
			}
			catch (Exception ex)
			{
				PipeTransport.WriteErr(server);
				PipeTransport.WriteStr(server, $"Command failed: \"{ex.Message}\"");
				return;
			}

			try
			{
				byte[] serialized = SerializeResult(result);
				PipeTransport.WriteOk(server);
				PipeTransport.WriteMessage(server, serialized);
			}
			catch (Exception ex)
			{
				PipeTransport.WriteErr(server);
				PipeTransport.WriteStr(server, $"Failed to serialize result: \"{ex.Message}\"");
			}
		}

		/// <summary>
		/// Reads a message from the pipe and deserializes it into a pre-defined VisionPro object of type T.
		/// </summary>
		private static bool TryDeserializeVpObj<T>(PipeStream server, out T result) where T : class
		{
			result = default;
			try
			{
				byte[] payload = PipeTransport.ReadMessage(server);
				result = PayloadSerializer.DeserializeVpObject<T>(payload);
				return true;
			}
			catch (Exception ex)
			{
				PipeTransport.WriteErr(server);
				PipeTransport.WriteStr(server, $"Failed to deserialize {typeof(T).Name}. \"{ex.Message}\"");
				return false;
			}
		}

		/// <summary>
		/// Serializes the command result so it can be transmitted over the IPC pipe.
		/// Bitmaps are serialized as a raw BMP byte array; VisionPro objects( e.g. ICogImage, CogGraphicCollection ) are serialized as VPP blobs.
		/// </summary>
		private static byte[] SerializeResult(object result)
		{
			if (result is Bitmap bitmap)
			{
				return PayloadSerializer.SerializeBitmap(bitmap);
			}

			try
			{
				return PayloadSerializer.SerializeVpObject(result);
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException($"Failed to serialize VisionPro object of type {result?.GetType().FullName}: {ex.Message}", ex);
			}
		}
	}
}
