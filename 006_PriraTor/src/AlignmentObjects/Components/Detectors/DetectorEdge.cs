using System;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    /// <summary>
    /// Finds the edge line across its area of interest, with the seam detection of <see cref="DetectorSeam"/>.
    /// </summary>
    [Serializable]
    public class DetectorEdge : DetectorSeam
    {
        public DetectorEdge()
        {
        }

        public DetectorEdge(string name)
            : base(name)
        {
        }

        public DetectorEdge(string name, Guid guid)
            : base(name, guid)
        {
            Tool = AlignmentComponentTools.DetectorEdge;
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorEdge;
        }
    }
}
