/*
 * Declares what a detector result exposes: its pass/fail outcome, a PxToMmXform transform, the
 * parent results it came from (hidden from property grids), and a bitmap of the result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public interface IDetectorCognexComponentResults
    {
        DetectorResultEnum DetectorResults { get; }

        Xform_3d_type PxToMmXform { get; }

        [Browsable(false)]
        IReadOnlyList<AlignmentComponentResultsBase> ParentResults { get; }

        Bitmap GetResultsBitmap(Form parentForm = null);
    }
}
