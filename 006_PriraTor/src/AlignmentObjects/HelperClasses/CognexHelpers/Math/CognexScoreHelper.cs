using System;
using System.Collections;
using Cognex.VisionPro.Caliper;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math
{
    /// <summary>
    /// Shared helper methods for calculating overall scores from collections of results.
    /// </summary>
    internal static class CognexScoreHelper
    {
        /// <summary>
        /// Calculates the average score from a collection of caliper results.
        /// </summary>
        /// <typeparam name="TResults">The results collection type (must be a class and non-null).</typeparam>
        /// <typeparam name="TResult">The individual result object type.</typeparam>
        /// <param name="results">The collection of results to score.</param>
        /// <param name="isFoundResult">Predicate to determine if a result was found.</param>
        /// <param name="getCaliperResults">Function to get CogCaliperResults from a result object.</param>
        /// <returns>A value between 0 and 1 selected from the most favorable caliper result score for each found item in the collection.</returns>
        public static double GetAverageCaliperScore<TResults, TResult>(
            TResults results,
            Func<TResult, bool> isFoundResult,
            Func<TResult, CogCaliperResults> getCaliperResults)
            where TResults : class, System.Collections.ICollection
            where TResult : class
        {
            if (results == null || results.Count == 0)
                return 0.0;

            double totalScore = 0;
            int totalCount = 0;

            foreach (object item in results)
            {
                totalCount++;

                if (!(item is TResult res))
                    continue;

                if (!isFoundResult(res))
                    continue;

                CogCaliperResults calRes = getCaliperResults(res);
                CogCaliperResult bestCalResult = SortCaliperResultsByScore(calRes);

                if (bestCalResult == null)
                    continue;

                double tempScore = bestCalResult.Score;

                // Normalize score to 0-1 range
                if (double.IsNaN(tempScore) || double.IsInfinity(tempScore) || tempScore < 0)
                    tempScore = 0;
                else if (tempScore > 1)
                    tempScore = 1;

                totalScore += tempScore;
            }

            return (totalCount > 0) ? (totalScore / totalCount) : 0.0;
        }

        /// <summary>
        /// Finds the caliper result with the highest score.
        /// </summary>
        /// <param name="calResults">The collection of caliper results to search.</param>
        /// <returns>The caliper result with the highest score, or null if collection is empty.</returns>
        public static CogCaliperResult SortCaliperResultsByScore(CogCaliperResults calResults)
        {
            CogCaliperResult bestCaliperResult = null;
            double hiScore = 0;

            if (calResults == null)
                return null;

            for (int resultIndex = 0; resultIndex < calResults.Count; resultIndex++)
            {
                CogCaliperResult result = calResults[resultIndex];
                if (result == null)
                    continue;

                if (result.Score > hiScore)
                {
                    bestCaliperResult = result;
                    hiScore = result.Score;
                }
            }

            return bestCaliperResult;
        }
    }
}
