/*
 * Produces a synthetic camera image of a filled rectangle instead of capturing one. Primary
 * execution first runs the base sensor logic and stops if a database override is active, so the
 * override result stands. Otherwise it sizes a one-byte-per-pixel buffer from the configured
 * camera pixel count, converts the box size from world units to pixels through a bitmap with a
 * camera transform, and has the native vision library draw into the buffer. The buffer and the
 * native return code become the component's 2D results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Dimensions;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon.DLLImports;
using DPoint = devDept.Geometry.Point;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    /// <summary>
    /// A sensor component that generates an image containing a rectangular filled box.
    /// </summary>
    [Serializable]
    public class SensorBox : SensorComponent
    {
        /// <summary>
        /// Basic constructor.
        /// </summary>
        public SensorBox() : base() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">name for the alignment component.</param>
        public SensorBox(string name)
            : base(name)
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name for the component</param>
        /// <param name="guid">guid for the component.</param>
        public SensorBox(string name, Guid guid)
            : base(name, guid)
        {
            // Only this constructor sets the tool, the default 10 by 10 size and the Image
            // category; the other two constructors leave these to the base class.
            Tool = AlignmentComponentTools.SensorBox;
            Size = new Size2d(10, 10);
            SensorCategory = SensorCategories.Image;
        }

        /// <summary>
        /// Gets or sets 2D size of box.
        /// </summary>
        [VariantProperty]
        [TypeConverter(typeof(CommonDataConverter))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorBoxSize))]
        [DescriptionLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorBoxSizeDescription))]
        public Size2d Size { get; set; }

        /// <summary>
        /// Chooses between the two supported color schemes; only BlackOnWhiteBackground is tested
        /// below, and any other value is passed to the native call as false.
        /// </summary>
        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorGeneratorColor))]
        [DescriptionLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorGeneratorColorDescription))]
        [TypeConverter(typeof(EnumDataConverter))]
        public SensorColors Color { get; set; }

        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, System.Threading.CancellationToken cancellationToken)
        {
            // The base call handles the database override case and may queue scanner commands; the
            // early return below keeps this generator from overwriting an override result.
            base.PrimaryExecutionVarientSpecific(inputResults, cancellationToken);

            if (DatabaseOverrideEnabled)
            {
                return;
            }

            VISION_ECR result = VISION_ECR.VISION_OK;

            // Uses the full configured pixel count with no binning division, unlike SensorCircle.
            int width = (int)Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Pixels.Width;
            int height = (int)Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Pixels.Height;
            // One byte per pixel, so a 1440 by 1080 camera gives a 1,555,200-byte buffer.
            byte[] buffer = new byte[width * height];
            BitmapInfo bitmapInfo = new BitmapInfo(buffer, width, height, BindableTransform.IDENTITY_TRANSFORM);
            // The camera transform must be set before WorldToPixANumber so the world-to-pixel
            // conversion uses this image's scale.
            bitmapInfo.SetCameraTransform(bitmapInfo.Width, bitmapInfo.Height, new Point3d(0, 0, 0));

            // The int casts truncate toward zero, so a size that converts to 12.9 pixels draws 12.
            int xPixels = (int)HelperMethods.WorldToPixANumber(bitmapInfo, (float)Size.Width);
            int yPixels = (int)HelperMethods.WorldToPixANumber(bitmapInfo, (float)Size.Height);

            // The native routine fills the buffer in place; its integer return code is cast to
            // VISION_ECR and carried into the results, so a drawing failure shows up there rather
            // than as an exception.
            result = (VISION_ECR)VisionDLLImports.generate_filled_rectangle(
                width, height,
                xPixels, yPixels,
                Color == SensorColors.BlackOnWhiteBackground,
                buffer);

            // A fresh BitmapInfo is built over the filled buffer and given the same zero-origin
            // transform; this is the one placed in the results.
            bitmapInfo = new BitmapInfo(buffer, width, height, BindableTransform.IDENTITY_TRANSFORM);
            bitmapInfo.SetCameraTransform(bitmapInfo.Width, bitmapInfo.Height, new Point3d(0, 0, 0));

            // Reports a zero pose and no error message; only the native return code signals
            // failure.
            ProcessingComponentResults2DParameters parameters = new ProcessingComponentResults2DParameters(
                this,
                inputResults.ToList(),
                new Pose(0, 0, 0, 0, 0, 0),
                bitmapInfo,
                result,
                errorMessage: null);

            ComponentResults = new ProcessingComponentResults2D(parameters);
        }
        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.SensorBox;
        }
    }
}
