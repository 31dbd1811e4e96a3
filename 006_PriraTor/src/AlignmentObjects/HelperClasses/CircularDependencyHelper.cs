/*
 * Detects a cycle among the enabled components linked to a given component. It first gathers every
 * enabled component reachable from the start by following inputs and outputs in either direction.
 * It then counts each one's enabled inputs. Finally it repeatedly removes components whose count
 * has fallen to zero, lowering the counts of their output users, as in Kahn's topological sort.
 * Any gathered component that is never removed had a count that never reached zero, which only
 * happens on or behind a cycle.
 */
using System.Collections.Generic;
using System.Linq;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.Components;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal class CircularDependencyHelper
    {
        /// <summary>
        /// Returns true when a cycle exists. Example: A feeds B, B feeds C and C feeds back into B;
        /// the counts are A 0, B 2, C 1, so only A is queued, B falls to 1, and the queue empties
        /// with 1 of 3 processed, giving true. A disabled start component yields an empty set, so 0
        /// equals 0 and the result is false.
        /// </summary>
        internal static bool CheckForCircularDependency(AlignmentComponent alignmentComponent)
        {
            int processedCount = 0;
            HashSet<AlignmentComponent> components = BuildSetOfComponents(alignmentComponent);
            Dictionary<AlignmentComponent, int> inDegree = BuildInputDegreeDictionary(components);
            // Seeds the queue with components that have no enabled inputs; without at least one
            // such root nothing is processed and any non-empty set reports a cycle.
            Queue<AlignmentComponent> componentProcessOrderQueue = new Queue<AlignmentComponent>(inDegree.Where(kvp => kvp.Value == 0).Select(kvp => kvp.Key));

            while (componentProcessOrderQueue.Count > 0)
            {
                AlignmentComponent current = componentProcessOrderQueue.Dequeue();
                processedCount++;

                foreach (AlignmentComponent dependent in current.OutputUsers)
                {
                    // Disabled output users were never gathered, so they have no entry, and
                    // decrementing a missing key through the indexer would throw
                    // KeyNotFoundException.
                    if (!inDegree.ContainsKey(dependent))
                    {
                        continue;
                    }
                    inDegree[dependent]--;
                    if (inDegree[dependent] == 0)
                    {
                        componentProcessOrderQueue.Enqueue(dependent);
                    }
                }
            }

            return !(processedCount == components.Count);
        }

        /// <summary>
        /// Counts only enabled inputs, so a disabled upstream component cannot hold a count above
        /// zero.
        /// </summary>
        private static Dictionary<AlignmentComponent, int> BuildInputDegreeDictionary
            (HashSet<AlignmentComponent> componentsSet)
        {
            Dictionary<AlignmentComponent, int> inDegree = new Dictionary<AlignmentComponent, int>(componentsSet.Count);
            foreach (AlignmentComponent component in componentsSet)
            {
                inDegree.Add(component, component.InputComponents.Count(x => x.IsEffectivelyEnabled));
            }
            return inDegree;
        }
        /// <summary>
        /// Depth-first walk with an explicit stack in both directions, so the set holds the whole
        /// connected group of enabled components, not only those downstream. visited.Add doubles as
        /// the seen check, so each component is expanded once even when it is reached many times.
        /// </summary>
        private static HashSet<AlignmentComponent> BuildSetOfComponents(AlignmentComponent alignmentComponent)
        {
            HashSet<AlignmentComponent> visited = new HashSet<AlignmentComponent>();
            Stack<AlignmentComponent> componentInspectStack = new Stack<AlignmentComponent>();
            componentInspectStack.Push(alignmentComponent);

            while (componentInspectStack.Count > 0)
            {
                AlignmentComponent current = componentInspectStack.Pop();
                if (current.IsEffectivelyEnabled && visited.Add(current)) // If we haven't seen it and it is enabled
                {
                    if (current.InputComponents != null)
                    {
                        // Push upstream (parents)
                        foreach (AlignmentComponent input in current.InputComponents)
                        {
                            if (input.IsEffectivelyEnabled)
                            {
                                componentInspectStack.Push(input);
                            }
                        }
                    }

                    if (current.OutputUsers != null)
                    {
                        // Push downstream (children)
                        foreach (AlignmentComponent output in current.OutputUsers)
                        {
                            if (output.IsEffectivelyEnabled)
                            {
                                componentInspectStack.Push(output);
                            }
                        }
                    }
                }
            }

            return visited;
        }

    }
}
