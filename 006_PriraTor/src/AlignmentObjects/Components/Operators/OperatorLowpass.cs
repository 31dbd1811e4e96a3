/*
 * Image operator that takes the first input component's 2D processing result and, when its bitmap
 * is valid, republishes that bitmap unchanged as its own result. Construction sets the tool and
 * the image sensor category, but the operator category is not set here. Each execution assigns a
 * new ProcessingComponentResults2D with a default Pose and error code -1. When the input bitmap is
 * invalid, that result holds a null bitmap.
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
/// Lowpass operator.
/// </summary>
[Serializable]
public class OperatorLowpass : OperatorComponent
{

#region CONSTRUCTORS

    /// <summary>
    /// Create a default instance of the OperatorLowpass class.
    /// </summary>
    public OperatorLowpass()
        : base()
    {
        Initialize();
    }

    /// <summary>
    /// Create a named instance of the OperatorLowpass class.
    /// </summary>
    /// <param name="name">The name.</param>
    public OperatorLowpass(string name)
        : base(name)
    {
        Initialize();
    }

    /// <summary>
    /// Create a named instance of the OperatorLowpass class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="guid">The guid.</param>
    public OperatorLowpass(string name, Guid guid)
        : base(name, guid)
    {
        Initialize();
    }

#endregion //CONSTRUCTORS

#region METHODS

    private void Initialize()
    {
        Tool = AlignmentComponentTools.OperatorLowPass;
        SensorCategory = SensorCategories.Image;
    }

    /// <summary>
    /// Reads InputComponents[0] without a count check, so at least one input must be connected and
    /// its results must be ProcessingComponentResults2D.
    /// </summary>
    protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults,
                                                            CancellationToken cancellationToken)
    {
        BitmapInfo bitmapInformation = null;
        // No native call is made, so the code stays -1 on every path.
        int ECR = -1;

        BitmapInfo bitmapInfo = (InputComponents[0].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
        if (bitmapInfo.IsValid)
        {
            // The input's own BitmapInfo object is handed to the result parameters.
            bitmapInformation = bitmapInfo;
        }

        ProcessingComponentResults2DParameters componentResultR1 = new(this, 
                                                                       inputResults.ToList(), 
                                                                       new Pose(), 
                                                                       bitmapInformation, 
                                                                       (VISION_ECR)ECR,
                                                                       null);
        // Replaces any earlier result; downstream operators read it from ComponentResults.
        ComponentResults = new ProcessingComponentResults2D(componentResultR1);
    }

    /// <summary>
    /// Sets the same tool value as Initialize.
    /// </summary>
    protected override void SetToolEnum()
    {
        Tool = AlignmentComponentTools.OperatorLowPass;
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
        // Guards index 0; with no inputs the editor shows an empty string, and values assigned
        // through the setter are discarded.
        get
        {
            // In Operators the number of inputs must be greater than zero to be valid.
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
