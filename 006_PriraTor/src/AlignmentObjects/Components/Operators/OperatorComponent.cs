/*
 * Abstract base for operator components: each constructor forwards to the matching
 * AlignmentComponent constructor and then sets ComponentType to Operator. Operators do no preload
 * work, since the preload hook is empty and ShouldRunPreload returns false.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects.Components.Operators;

[Serializable]
public abstract class OperatorComponent : AlignmentComponent, IInputEntity
{
    public OperatorComponent() : base() => Initialize();
    public OperatorComponent(string name) : base(name) => Initialize();
    public OperatorComponent(string name, Guid guid) : base(name, guid) => Initialize();
    /// <summary>
    /// Private to this class, so each subclass's own Initialize runs after this one, in the
    /// subclass constructor body.
    /// </summary>
    private void Initialize() => ComponentType = AlignmentComponentTypes.Operator;

    /// <summary>
    /// Operator type.
    /// </summary>
    [DisplayNameLocalizedML(typeof(Properties.Resources), "ComponentOperatorCategoryDisplayName")]
    [DescriptionLocalizedML(typeof(Properties.Resources), "ComponentOperatorCategoryDescription")]
    [BaseProperty]
    public OperatorCategories OperatorCategory { get; set; }

    protected override void PreloadExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults,
                                                            CancellationToken cancellationToken)
    {
        // No preload actions
    }

    /// <summary>
    /// Reports that operators need no preload step.
    /// </summary>
    protected override bool ShouldRunPreload() => false;
}
