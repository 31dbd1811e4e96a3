/*
 * Cuts an axis-aligned rectangle, given by the area of interest Aoi, out of a single image input
 * using the native op_crop routine. Execution maps the Aoi center and size through the inverse of
 * the input bitmap's transform. It then shifts the center by half the image size, derives integer
 * pixel bounds and sizes an output buffer from them. The cropped bitmap keeps the input's
 * transform and is published as a ProcessingComponentResults2D. Without exactly one valid input,
 * the result holds a null bitmap and error code -1. Each instance starts with a default Aoi
 * created in Initialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Threading;

using devDept.Geometry;

using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;
using PriraTor.AlignmentObjects.UIControls.Inputs;
using PriraTor.EVRARIACommon.DLLImports;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.Components.Operators;

/// <summary>
/// Crop operator.
/// </summary>
[Serializable]
public class OperatorCrop : OperatorComponent, Interfaces.IAoiComponent
{

#region FIELDS

    private SpatialRegion2d _aoi;
#endregion //FIELDS
#region CONSTRUCTORS

    /// <summary>
    /// Create a default instance of the OperatorCrop class.
    /// </summary>
    public OperatorCrop()
        : base()
    {
        Initialize();
    }

    /// <summary>
    /// Create a named instance of the OperatorCrop class.
    /// </summary>
    /// <param name="name">The name.</param>
    public OperatorCrop(string name)
        : base(name)
    {
        Initialize();
    }

    /// <summary>
    /// Create a named instance of the OperatorCrop class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="guid">The guid.</param>
    public OperatorCrop(string name, Guid guid)
        : base(name, guid)
    {
        Initialize();
    }

#endregion //CONSTRUCTORS
#region METHODS

    private void Initialize()
    {
        Tool = AlignmentComponentTools.OperatorCrop;
        SensorCategory = SensorCategories.Image;
        OperatorCategory = OperatorCategories.Editors;

        _aoi = AoiComponentHelper.CreateDefaultAoi(false);
    }

    protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults,
                                                            CancellationToken cancellationToken)
    {
        // Stay null and -1 when the input checks fail, and are published as they are; a missing
        // InputComponents list gives null for Count, and null == 1 is false.
        BitmapInfo bitmapInformation = null;
        int ECR = -1;

        // Require that there is exactly one input component.
        if (InputComponents?.Count == 1)
        {
            // Expects the input's results to be ProcessingComponentResults2D.
            BitmapInfo bitmapInfo = (InputComponents[0].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
            if (bitmapInfo.IsValid)
            {
                byte[] bitmap = bitmapInfo.BitmapByteArray;

                int width = bitmapInfo.Width;
                int height = bitmapInfo.Height;

                // Inverting the bitmap's transform lets the Aoi, given in the frame that transform
                // maps into, be expressed in the bitmap's own frame.
                devDept.Geometry.Transformation originalXformMatrix = 
                    new(HelperMethods.Xform_3d_type_To_Transformation(bitmapInfo.Transform).Matrix);
                originalXformMatrix.Invert();
                
                var adjustedAoiCenter = 
                    HelperMethods.TransformPoint(inputPoint: Aoi.CenterLocation.EffectivePoint, 
                                                 Xform: originalXformMatrix);
                // Only the size is mapped here, and rotation in the transform is kept out of the
                // width and height.
                var adjustedSize = 
                    HelperMethods.TransformSizeWithoutRotation(inputSize: new SizeF((float)Aoi.Size.Width, (float)Aoi.Size.Height),
                                                               Xform: originalXformMatrix,
                                                               true);

                // Adding half the image size moves the center from an origin at the image middle
                // to one at the corner. Integer division drops the half pixel, e.g. width 641 adds
                // 320. Angle 0 keeps the rectangle axis-aligned.
                var points = HelperMethods.
                    GetRotatedRectanglePoints(center: new Point2d { X = adjustedAoiCenter.X + bitmapInfo.Width / 2,
                                                                         Y = adjustedAoiCenter.Y + bitmapInfo.Height / 2 },
                                              width: adjustedSize.Width,
                                              height: adjustedSize.Height,
                                              angleRad: 0);
                
                // Bounds are read from fixed corner indices of the returned rectangle and
                // truncated toward zero by the int casts, e.g. 12.9 becomes 12.
                int left = (int)points[3].X;
                int right = (int)points[2].X;
                int bottom = (int)points[0].Y;
                int top = (int)points[3].Y;

                // Bounds are inclusive, hence the +1: left 10 and right 19 give 10 columns.
                int outYSize = top - bottom + 1;
                int outXSize = right - left + 1;

                // One byte per pixel, sized from the crop rather than from the source image.
                byte[] opImage = new byte[outXSize * outYSize];

                // Passes the full source image with its size and the four bounds; the returned
                // code becomes the result's error code.
                ECR = VisionDLLImports.op_crop(width, height, bitmap, left, bottom, right, top, opImage);
                if (opImage != null)
                {
                    // The cropped bitmap reuses the input's transform unchanged.
                    bitmapInformation = new BitmapInfo(opImage, outXSize, outYSize, bitmapInfo.Transform);
                }
            }
        }

        // Assigned on every path, with a default Pose and no error message.
        ProcessingComponentResults2DParameters componentResultR1 =
            new(this,
                inputResults.ToList(),
                new Pose(),
                bitmapInformation,
                (VISION_ECR)ECR,
                errorMessage: null);
        ComponentResults = new ProcessingComponentResults2D(componentResultR1);
    }

    protected override void SetToolEnum()
    {
        Tool = AlignmentComponentTools.OperatorCrop;
    }

#endregion // METHODS
#region PROPERTIES
    /// <summary>
    /// Input1.
    /// </summary>
    [VariantProperty]
    [Editor(typeof(InputSelectorEditor), typeof(UITypeEditor))]
    [DisplayNameLocalizedML(typeof(Resources), "Input")]
    [CategoryLocalizedML(typeof(Resources), "Inputs")]
    public string Input
    {
        get
        {
            // Returns the first input's name, or an empty string when none is connected; the
            // setter discards values.
            if (InputComponents.Count > 0)
            {
                return InputComponents[0].Name;
            }

            return "";
        }
        set
        {
        }
    }

    #region AoiComponent

    [VariantProperty]
    [TypeConverter(typeof(CommonDataConverter))]
    [DisplayNameLocalizedML(typeof(Resources), "OperatorWithAoiAOIDisplayName")]
    [DescriptionLocalizedML(typeof(Resources), "OperatorWithAoiAOIDescription")]
    public SpatialRegion2d Aoi
    {
        get => _aoi;
        set
        {
            // Stores the value only when it differs, and nothing else follows the assignment.
            if (_aoi != value)
            {
                _aoi = value;
            }
        }
    }

    internal event EventHandler CenterChanged; 
    internal event EventHandler WidthChanged; 
    internal event EventHandler HeightChanged; 

#endregion //AoiComponent

#endregion //PROPERTIES
}
