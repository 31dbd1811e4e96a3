/*
 * Keeps, for each job guid, an ordered read-only list of the alignment components that job may
 * use, all held in one static dictionary shared by the whole process. AddComponent creates a job's
 * entry on first use and refuses detectors. RemoveComponent takes out a single entry, and
 * RemoveJob drops a job's whole list. GetAlignmentComponentsList returns the job's list, or a
 * shared empty list for an unknown job, so callers never receive null.
 */
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Detectors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// Static class to help manage the acceptable alignment components for each job
    /// </summary>
    class AvailableToJobCollection
    {
        /// <summary>
        /// Default (empty) list that we share
        /// </summary>
        private static readonly IReadOnlyList<AlignmentComponent> READONLY_LIST_DEFAULT =
            new List<AlignmentComponent>().AsReadOnly();

        /// <summary>
        /// Maps job guids to associated components list
        /// </summary>
        /// <remarks>
        /// Need to preserve the order the components added for the user, hence
        /// we have the OrderedSetReadOnlyCache as the COUNTERPART to
        /// the READONLY_LIST_DEFAULT.
        /// </remarks>
        private static readonly Dictionary<Guid, OrderedSetReadOnlyCache<AlignmentComponent>>
            componentsDictionary = new Dictionary<Guid, OrderedSetReadOnlyCache<AlignmentComponent>>();

        /// <summary>
        /// This method has to be used, performs extra checks and doesn't allow Detectors
        /// to be entered.
        /// </summary>
        /// <param name="alignmentComponent">the alignment component</param>
        internal static void AddComponent(Guid jobGuid, AlignmentComponent alignmentComponent)
        {
            // A null component throws before the dictionary is touched.
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);

            // Detectors are rejected with an ArgumentException. Since this is the only place that
            // adds entries, no job's list ever holds a DetectorComponent.
            if (alignmentComponent is DetectorComponent)
                throw new ArgumentException(Properties.Resources.AvailableToJobCollection_DetectorNotAllowed);

            if (componentsDictionary.ContainsKey(jobGuid))
            {
                componentsDictionary[jobGuid].Add(alignmentComponent);
            }
            else
            {
                // The first component for a job creates its cache and adds the component through
                // the collection initializer.
                componentsDictionary.Add(jobGuid,
                    new OrderedSetReadOnlyCache<AlignmentComponent>() { alignmentComponent });
            }
        }

        /// <summary>
        /// Removes a component from the list of the given job.
        /// </summary>
        /// <param name="alignmentComponent">the alignment component to remove</param>
        internal static bool RemoveComponent(Guid jobGuid, AlignmentComponent alignmentComponent)
        {
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);

            bool toRtn = false;

            // An unknown job returns false instead of throwing.
            if (componentsDictionary.ContainsKey(jobGuid))
            {
                toRtn = componentsDictionary[jobGuid].Remove(alignmentComponent);
            }

            return toRtn;
        }

        internal static bool RemoveJob(Guid jobGuid)
        {
            // Returns false when the job was never added or has already been removed.
            return componentsDictionary.Remove(jobGuid);
        }

        internal static IReadOnlyList<AlignmentComponent> GetAlignmentComponentsList(Guid jobGuid)
        {
            // for safety at first return an empty list
            var rtn = READONLY_LIST_DEFAULT;

            // if the collection contains the job...
            if (componentsDictionary.ContainsKey(jobGuid))
            {
                // the collection with "AddAlignmentComponents" methods
                rtn = componentsDictionary[jobGuid].ReadOnlyList;
            }

            // Unknown jobs get the shared empty list. It is a read-only wrapper, so callers cannot
            // add to it.
            return rtn;
        }
    }
}
