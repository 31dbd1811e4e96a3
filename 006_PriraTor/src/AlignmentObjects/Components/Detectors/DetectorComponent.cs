using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects.Components.Detectors;

/// <summary>
/// Base of the detectors: finds a feature in its input image and reports its pose, checked against
/// the pass threshold of the metric and the results limits.
/// </summary>
[Serializable]
public abstract class DetectorComponent : AlignmentComponent
{
    public DetectorComponent() : base() => Initialize();
    public DetectorComponent(string name) : base(name) => Initialize();
    public DetectorComponent(string name, Guid guid) : base(name, guid) => Initialize();
    private void Initialize() => ComponentType = AlignmentComponentTypes.Detector;

    /// <summary>
    /// The metric a result must reach to pass.
    /// </summary>
    [DisplayNameLocalizedML(typeof(Properties.Resources), "MetricPassThreshold")]
    [DescriptionLocalizedML(typeof(Properties.Resources), "DetectorComponentMetricPassThresholdDescription")]
    [VariantProperty]
    public virtual double MetricPassThreshold { get; set; }

    /// <summary>
    /// The limits of the result position and angle.
    /// </summary>
    [DisplayNameLocalizedML(typeof(Properties.Resources), "ResultsLimits")]
    [DescriptionLocalizedML(typeof(Properties.Resources), "DetectorComponentResultsLimitsDescription")]
    [VariantProperty]
    public ResultsLimits ResultsLimits { get; set; } = new ResultsLimits();

    /// <summary>
    /// The index of the reference offset transform this detector uses; none by default.
    /// </summary>
    internal virtual bool TryGetReferenceOffsetIndex(out int referenceOffsetIndex)
    {
        referenceOffsetIndex = -1;
        return false;
    }

    /// <summary>
    /// The image of the input at <paramref name="inputIndex"/>, when that input has run and gives one.
    /// </summary>
    internal BitmapInfo GetInputBitmapInfo(int inputIndex)
    {
        if (InputComponents == null || inputIndex < 0 || inputIndex >= InputComponents.Count)
        {
            return null;
        }
        return (InputComponents[inputIndex].ComponentResults as ProcessingComponentResults2D)?.BitmapInfo;
    }

    protected override void PreloadExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults,
                                                            CancellationToken cancellationToken)
    {
        // No preload actions
    }

    protected override bool ShouldRunPreload() => false;
}
