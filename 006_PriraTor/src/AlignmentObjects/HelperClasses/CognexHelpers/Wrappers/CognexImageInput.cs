/*
 * Holds one runtime image input in one of two forms: a BitmapInfo, or an ICogImage with an
 * optional Xform_3d_type. It is built only through the three factory methods, and each of them
 * rejects a null source. In every case exactly one of BitmapInfo and CogImage is set, and
 * TransformSet tells whether Transform was supplied or left at its default.
 */
using System;
using Cognex.VisionPro;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers
{
    /// <summary>
    /// Represents Cognex runtime inputs produced by sensor or converted from bitmap input.
    /// </summary>
    public class CognexImageInput
    {
        internal ICogImage CogImage { get; }
        internal BitmapInfo BitmapInfo { get; }
        internal Xform_3d_type Transform { get; }
        /// <summary>
        /// Needed because Transform alone cannot show whether a value was passed in or left at
        /// default.
        /// </summary>
        internal bool TransformSet { get; }

        private CognexImageInput(BitmapInfo bitmapInfo, ICogImage cogImage, Xform_3d_type transform, bool transformSet)
        {
            BitmapInfo = bitmapInfo;
            CogImage = cogImage;
            Transform = transform;
            TransformSet = transformSet;
        }

        public static CognexImageInput FromBitmapInfo(BitmapInfo inputData)
        {
            if (inputData == null)
                throw new ArgumentNullException(nameof(inputData));

            return new CognexImageInput(inputData, null, default(Xform_3d_type), false);
        }

        public static CognexImageInput FromICogImage(ICogImage inputImage)
        {
            if (inputImage == null)
                throw new ArgumentNullException(nameof(inputImage));

            return new CognexImageInput(null, inputImage, default(Xform_3d_type), false);
        }

        public static CognexImageInput FromICogImageAndTransform(ICogImage inputImage, Xform_3d_type inputTransform)
        {
            if (inputImage == null)
                throw new ArgumentNullException(nameof(inputImage));

            return new CognexImageInput(null, inputImage, inputTransform, true);
        }
    }
}
