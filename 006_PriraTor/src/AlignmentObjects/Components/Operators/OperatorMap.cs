/*
 * Image operator with one input that republishes that input's bitmap as its own 2D processing
 * result when the bitmap is valid. Construction sets the tool, the image sensor category and the
 * Manipulators operator category. Execution needs exactly one input component. With none, several,
 * or an invalid bitmap it publishes a null bitmap. The error code is -1 on every path, and a
 * default Pose and no error message are always passed.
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
/// Map operator.
/// </summary>
[Serializable]
public class OperatorMap : OperatorComponent
{

#region CONSTRUCTORS

    /// <summary>
    /// Create a default instance of the OperatorMap class.
    /// </summary>
    public OperatorMap() : base() => Initialize();

    /// <summary>
    /// Create a named instance of the OperatorMap class.
    /// </summary>
    /// <param name="name">The name.</param>
    public OperatorMap(string name) : base(name) => Initialize();

    /// <summary>
    /// Create a named instance of the OperatorMap class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="guid">The guid.</param>
    public OperatorMap(string name, Guid guid) : base(name, guid) => Initialize();

#endregion //CONSTRUCTORS

#region METHODS

    private void Initialize()
    {
        Tool = AlignmentComponentTools.OperatorMap;
        SensorCategory = SensorCategories.Image;
        OperatorCategory = OperatorCategories.Manipulators;
    }

    protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, 
                                                            CancellationToken cancellationToken)
    {
        BitmapInfo bitmapInformation = null;
        int ECR = -1;

        // InputComponents?.Count yields null for a missing list, and null == 1 is false, so a
        // missing list takes the null-bitmap path.
        if (InputComponents?.Count == 1)
        {
            // Get the input BitmapInfo object
            BitmapInfo bitmapInfoIn = (InputComponents[0].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
            // Expects the input's results to be ProcessingComponentResults2D; the validity check
            // decides whether the bitmap is passed on.
            if (bitmapInfoIn.IsValid)
            {
                byte[] inBitmap = bitmapInfoIn.BitmapByteArray;

                // The input's own BitmapInfo object goes into the result, and no new image is
                // built.
                bitmapInformation = bitmapInfoIn;
            }
        }

        ProcessingComponentResults2DParameters componentResultR1= 
            new(this, 
                inputResults.ToList(), 
                new Pose(), 
                bitmapInformation, 
                (VISION_ECR)ECR,
                null);
        // Assigned on every execution, replacing the previous result.
        ComponentResults = new ProcessingComponentResults2D(componentResultR1);
    }

    /// <summary>
    /// Repeats the tool assignment from Initialize.
    /// </summary>
    protected override void SetToolEnum()
    {
        Tool = AlignmentComponentTools.OperatorMap;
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
            // Index 0 is read only when an input exists; otherwise an empty string is shown, and
            // the setter ignores values.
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
#endregion //PROPERTIES
}
