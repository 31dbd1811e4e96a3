/*
 * Combines two equally sized image results through the native op_add routine and publishes the
 * output as this component's 2D processing result. The base constructors mark the component as an
 * operator, and Initialize then sets its tool and categories. On execution the two inputs are read
 * from InputComponents[0] and [1], and the output keeps the first input's size and transform. A
 * result object is always assigned. It holds a null bitmap and error code -1 when the inputs are
 * missing or invalid. Input1 and Input2 show the connected input names in the property editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Threading;

using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.UIControls.Inputs;
using PriraTor.EVRARIACommon.DLLImports;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.Components.Operators;

/// <summary>
/// Add operator.
/// </summary>
[Serializable]
public class OperatorAdd : OperatorComponent
{
#region FIELDS
    private Bitmap inputImage1, inputImage2;
#endregion //FIELDS
#region CONSTRUCTORS

    /// <summary>
    /// Create a default instance of the OperatorAdd class.
    /// </summary>
    public OperatorAdd()
        : base()
    {
        Initialize();
    }

    /// <summary>
    /// Create a named instance of the OperatorAdd class.
    /// </summary>
    /// <param name="name">The name.</param>
    public OperatorAdd(string name)
        : base(name)
    {
        Initialize();
    }

    /// <summary>
    /// Create a named instance of the OperatorAdd class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="guid">The guid.</param>
    public OperatorAdd(string name, Guid guid)
        : base(name, guid)
    {
        Initialize();
    }

#endregion //CONSTRUCTORS
#region METHODS

    private void Initialize()
    {
        Tool = AlignmentComponentTools.OperatorAdd;
        SensorCategory = SensorCategories.Image;
        OperatorCategory = OperatorCategories.Manipulators;
    }

    /// <summary>
    /// Builds the output from the input components' stored results rather than from inputResults,
    /// which is only recorded in the result parameters.
    /// </summary>
    protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults,
                                                            CancellationToken cancellationToken)
    {
        BitmapInfo bitmapInformation = null;
        // Stays -1 unless the native call runs, and is cast to VISION_ECR for the result.
        int ECR = -1;

        // Require that there are exactly two input components.
        if (InputComponents?.Count == 2)
        {
            // Get the input BitmapInfo object
            BitmapInfo bitmapInfoIn1 = (InputComponents[0].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
            BitmapInfo bitmapInfoIn2 = (InputComponents[1].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
            // Both bitmaps must be valid; otherwise no native call is made and the result carries
            // a null bitmap.
            if (bitmapInfoIn1.IsValid && bitmapInfoIn2.IsValid)
            {
                byte[] inBitmap1 = bitmapInfoIn1.BitmapByteArray;
                byte[] inBitmap2 = bitmapInfoIn2.BitmapByteArray;
                int inWidth1  = bitmapInfoIn1.Width;
                int inHeight1 = bitmapInfoIn1.Height;
                int inWidth2  = bitmapInfoIn2.Width;
                int inHeight2 = bitmapInfoIn2.Height;

                // A size mismatch throws instead of producing an error result, e.g. 640x480
                // against 640x479.
                if ((inWidth1 != inWidth2)  ||
                    (inHeight1 != inHeight2))
                {
                    throw new InvalidOperationException();
                }
              
                // create the output image
                byte[] opImage = new byte[inWidth1 * inHeight1 ];

                // Run the DLL function
                ECR = VisionDLLImports.op_add(inWidth1, inHeight1, inBitmap1, inBitmap2, opImage);

                // Wraps the buffer filled by op_add, which holds one byte per pixel (640x480 gives
                // 307200 bytes), together with the first input's size and transform.
                if (opImage != null)
                {
                    // Create a valid ProcessingComponentResults2D bitmap info
                    bitmapInformation = new(opImage, inWidth1, inHeight1, bitmapInfoIn1.Transform);
                }
            }
        }

        // Built on every path, so downstream components always find a
        // ProcessingComponentResults2D, with a default Pose and no error message.
        ProcessingComponentResults2DParameters componentResultR1 = new(this, 
                                                                       inputResults.ToList(), 
                                                                       new Pose(), 
                                                                       bitmapInformation, 
                                                                       (VISION_ECR)ECR,
                                                                       null);
        // Other operators read this through InputComponents[i].ComponentResults and cast it to
        // ProcessingComponentResults2D.
        ComponentResults = new ProcessingComponentResults2D(componentResultR1);
    }

    protected override void SetToolEnum()
    {
        Tool = AlignmentComponentTools.OperatorAdd;
    }

#endregion // METHODS
#region PROPERTIES
    /// <summary>
    /// Input1.
    /// </summary>
    [VariantProperty]
    [Editor(typeof(InputSelectorEditor), typeof(UITypeEditor))]
    [DisplayNameLocalizedML(typeof(Resources), "Input1")]
    [CategoryLocalizedML(typeof(Resources), "Inputs")]
    public string Input1
    {
        get
        {
            // The count check keeps index 0 in range; with no inputs the property shows an empty
            // string.
            if (InputComponents.Count > 0)
            {
                return InputComponents[0].Name;
            }

            return "";
        }
        // Assigning has no effect, because the value is always derived from the connected input
        // components.
        set
        {
        }
    }

    /// <summary>
    /// Input2.
    /// </summary>
    [VariantProperty]
    [Editor(typeof(InputSelectorEditor), typeof(UITypeEditor))]
    [DisplayNameLocalizedML(typeof(Resources), "Input2")]
    [CategoryLocalizedML(typeof(Resources), "Inputs")]
    public string Input2
    {
        get
        {
            // Index 1 needs a second input; with fewer inputs an empty string is returned.
            if (InputComponents.Count > 1)
            {
                return InputComponents[1].Name;
            }
            return "";
        }
        set
        {
        }
    }


#endregion //PROPERTIES
}
