/*
 * Compares two VisionPro images for equality by serializing each with the IPC payload serializer
 * and comparing the resulting bytes.
 */
using System.Linq;
using CognexIpc;
using Cognex.VisionPro;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Imaging
{
	internal static class CognexImageHelper
	{
		internal static bool ICogImagesEqual(ICogImage image1, ICogImage image2)
		{
			// Handle nulls
			if ((image1 == null) != (image2 == null))
				return false;
			// Reached only when both are null, because the check above returns when exactly one
			// is.
			if (image1 == null && image2 == null)
				return true;

			byte[] serializedImage1 = PayloadSerializer.SerializeVpObject(image1);
			byte[] serializedImage2 = PayloadSerializer.SerializeVpObject(image2);

			return serializedImage1.Length == serializedImage2.Length &&
				   Enumerable.SequenceEqual(serializedImage1, serializedImage2);
		}
	}
}
