/*
 * Fills a numbered slot in a component list with a component that starts disabled and is named
 * after the slot's position. Its preload and primary execution steps do nothing, and it reports
 * that preload should not run.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.Properties;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PriraTor.AlignmentObjects.Components
{
    [Serializable]
    internal class AlignmentComponentPlaceholder : AlignmentComponent
    {
        internal AlignmentComponentPlaceholder
            (int placeholderLocationInList)
            : base()
        {
            // The position is zero-based while the name is one-based, so slot 0 is named "1" and
            // slot 4 is named "5".
            Name = (placeholderLocationInList + 1).ToString();
            SetEnabled(false);
        }

        public override string NameFormatString
        {
            get { return Resources.FormatPlaceholderName; }
        }
        protected override void PreloadExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken) { }
        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken) { }
        protected override void SetToolEnum() { }
        protected override bool ShouldRunPreload()
        {
            return false;
        }
    }
}
