/*
 * Produces a synthetic camera image of a filled circle, scaled for camera binning. Unlike the base
 * sensor, it opts into preload: preload passes the first input component's image through as both
 * current and preload results, or null when that image is missing or invalid. Primary execution
 * runs the base sensor logic first and stops if a database override is active; otherwise it
 * divides the configured pixel count by binning, converts the radius from world units to pixels
 * and has the native vision library draw the circle into a one-byte-per-pixel buffer, which
 * becomes the 2D result.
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
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon.DLLImports;
using DPoint = devDept.Geometry.Point;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    /// <summary>
    /// A sensor component that generates an image containing a filled circle.
    /// </summary>
    [Serializable]
    public class SensorCircle : SensorComponent
    {
        /// <summary>
        /// Basic constructor.
        /// </summary>
        public SensorCircle() : base() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">name for the alignment component.</param>
        public SensorCircle(string name)
            : base(name)
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name for the component</param>
        /// <param name="guid">guid for the component.</param>
        public SensorCircle(string name, Guid guid)
            : base(name, guid)
        {
            // Only this constructor sets the tool, the default radius of 5 world units and the
            // Image category.
            Tool = AlignmentComponentTools.SensorCircle;
            Radius = 5;
            SensorCategory = SensorCategories.Image;
        }

        /// <summary>
        /// Radius in world units; it is converted to whole pixels at execution time using the
        /// binned image scale.
        /// </summary>
        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorCircleRadius))]
        [DescriptionLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorCircleRadiusDescription))]
        public float Radius { get; set; }

        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorGeneratorColor))]
        [DescriptionLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorGeneratorColorDescription))]
        [TypeConverter(typeof(EnumDataConverter))]
        public SensorColors Color { get; set; }

        protected override bool ShouldRunPreload()
        {
            // Returning true makes this sensor take part in the preload pass, which the base class
            // turns off.
            return true;
        }

        protected override void PreloadExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, System.Threading.CancellationToken cancellationToken)
        {
            // Requires at least one input component; the as cast yields null when that input's
            // results are not 2D processing results.
            ProcessingComponentResults2D inputComponentResults = InputComponents[0].ComponentResults as ProcessingComponentResults2D;
            // A missing, null or invalid input bitmap collapses to null, so the preload results
            // then carry no image.
            BitmapInfo inputBitmapInfo = inputComponentResults?.BitmapInfo?.IsValid == true ? inputComponentResults?.BitmapInfo : null;

            // Sets the transform on the input component's own BitmapInfo object, not a copy, and
            // is skipped when the bitmap is null.
            inputBitmapInfo?.SetCameraTransform(inputBitmapInfo.Width, inputBitmapInfo.Height, new Point3d(0, 0, 0));

            ProcessingComponentResults2DParameters parameters = new ProcessingComponentResults2DParameters(
                this,
                inputResults.ToList(),
                new Pose(0, 0, 0, 0, 0, 0),
                inputBitmapInfo,
                VISION_ECR.VISION_OK,
                errorMessage: null);

            // The same parameters object backs two separate result instances, one current and one
            // kept as the preload result.
            ComponentResults = new ProcessingComponentResults2D(parameters);
            PreloadResults = new ProcessingComponentResults2D(parameters);
        }

        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, System.Threading.CancellationToken cancellationToken)
        {
            // The base call handles the database override case; the early return keeps this
            // generator from replacing that result.
            base.PrimaryExecutionVarientSpecific(inputResults, cancellationToken);

            if (DatabaseOverrideEnabled)
            {
                return;
            }

            VISION_ECR result = VISION_ECR.VISION_OK;

            // A binning of zero or less is treated as 1, which avoids dividing by zero below.
            int binning = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Binning;
            if (binning <= 0)
            {
                binning = 1;
            }

            // Integer division truncates: a 1441-pixel width with binning 2 gives 720.
            int width = (int)Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Pixels.Width / binning;
            int height = (int)Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Pixels.Height / binning;
            byte[] buffer = new byte[width * height];
            BitmapInfo bitmapInfo = new BitmapInfo(buffer, width, height, BindableTransform.IDENTITY_TRANSFORM);
            // The transform is set before the radius conversion so WorldToPixANumber uses the
            // binned image's scale.
            bitmapInfo.SetCameraTransform(width, height, new Point3d(0, 0, 0));

            // Truncates toward zero, so a radius that converts to 7.8 pixels draws 7.
            int radiusPixels = (int)HelperMethods.WorldToPixANumber(bitmapInfo, Radius);

            // The native routine fills the buffer in place; its return code is carried into the
            // results rather than thrown.
            result = (VISION_ECR)VisionDLLImports.generate_filled_circle(
                width, height,
                radiusPixels,
                Color == SensorColors.BlackOnWhiteBackground,
                buffer);

            // A fresh BitmapInfo over the filled buffer, with the same transform, is the one
            // reported in the results.
            bitmapInfo = new BitmapInfo(buffer, width, height, BindableTransform.IDENTITY_TRANSFORM);
            bitmapInfo.SetCameraTransform(width, height, new Point3d(0, 0, 0));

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
            Tool = AlignmentComponentTools.SensorCircle;
        }
    }
}
