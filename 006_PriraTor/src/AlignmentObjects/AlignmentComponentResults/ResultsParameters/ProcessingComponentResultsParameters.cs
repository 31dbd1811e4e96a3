/*
 * Abstract base for processing parameter sets that adds no values of its own. Its three
 * constructors only forward to AlignmentComponentResultsBaseParameters. They pass either nothing,
 * or the source component, parent results, error code and message, or all of those plus component
 * and process execution times. Subclasses supply the data specific to their result kind.
 */
using PriraTor.AlignmentObjects.Components;
using System.Collections.Generic;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters
{
    /// <summary>
    /// Parameters used to construct a <see cref="ProcessingComponentResults2d"/> object.
    /// </summary>
    internal abstract class ProcessingComponentResultsParameters : AlignmentComponentResultsBaseParameters
    {
        /// <summary>
        /// Relies on the parameterless base constructor, so values are expected to be filled
        /// through setters later.
        /// </summary>
        internal ProcessingComponentResultsParameters() : base() 
        { 

        }

        internal ProcessingComponentResultsParameters(AlignmentComponent sourceComponent,
                                                     IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                     VISION_ECR errorCode,
                                                     string errorMessage) : base(sourceComponent,
                                                                             parentResults,
                                                                             errorCode,
                                                                             errorMessage)
        {
        }

        /// <summary>
        /// Same as above plus the two execution times, handed straight to the base.
        /// </summary>
        internal ProcessingComponentResultsParameters(AlignmentComponent sourceComponent,
                                                     IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                     long componentExecutionTimeUs,
                                                     long processExecutionTimeUs,
                                                     VISION_ECR errorCode,
                                                     string errorMessage) : base(sourceComponent,
                                                                             parentResults,
                                                                             componentExecutionTimeUs,
                                                                             processExecutionTimeUs,
                                                                             errorCode,
                                                                             errorMessage)

        {
        }
    }
}
