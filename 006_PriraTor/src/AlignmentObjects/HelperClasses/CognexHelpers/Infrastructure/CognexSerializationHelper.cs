using System;
using System.IO;
using Cognex.VisionPro;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure
{
	/// <summary>
	/// Helper object for marshalling and unmarshalling CogSerializable objects to and from
	/// byte arrays.
	/// </summary>
	internal static class CognexSerializationHelper
	{
		/// <summary>
		/// Serialize a Cognex object.
		/// </summary>
		/// <exception cref="System.ArgumentNullException"/>
		/// <exception cref="LibraryException"/>
		internal static byte[] Serialize(object cogObject)
		{
			// The return object
			byte[] returnValue = null;

			// Validate caller args
			if (cogObject == null)
			{
				throw new ArgumentNullException(nameof(cogObject));
			}

			CognexLicenseHelper.ThrowIfUnlicensed();

			try
			{
				// Serialize the tool
				using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
				{
					Cognex.VisionPro.CogSerializer.SaveObjectToStream(cogObject, stream);
					returnValue = stream.ToArray();
				}

				// Return the array
				return returnValue;
			}
			catch (Exception ex)
			{
				throw new LibraryException("Exception during serialization. See inner exception.", ex);
			}
		}

		/// <summary>
		/// Attempt to deserialize a Cognex object.
		/// </summary>
		/// <typeparam name="T">The expected type of the object to deserialize.</typeparam>
		/// <param name="bytes">The serialized byte array.</param>
		/// <param name="cogObject">The reconstructed Cognex object, or default on failure.</param>
		/// <param name="error">Error message describing why the operation failed, if unsuccessful.</param>
		/// <returns>True if the object was successfully deserialized and cast to type T; otherwise false.</returns>
		internal static bool TryDeserialize<T>(byte[] bytes, out T cogObject, out string error) where T : class
		{
			cogObject = default;
			error = null;

			if (bytes == null || bytes.Length == 0)
			{
				error = "No data available for deserialization.";
				return false;
			}

			try
			{
				CognexLicenseHelper.ThrowIfUnlicensed();

				object deserializedObject;

				using (MemoryStream stream = new MemoryStream(bytes))
				{
					deserializedObject = CogSerializer.LoadObjectFromStream(stream);
				}

				if (!(deserializedObject is T typedObject))
				{
					error = $"Deserialized object is not of expected type {typeof(T).Name} (actual type: {deserializedObject?.GetType().Name ?? "null"}).";
					return false;
				}

				cogObject = typedObject;
				return true;
			}
			catch (Exception ex)
			{
				error = ex.Message;
				return false;
			}
		}
	}
}
