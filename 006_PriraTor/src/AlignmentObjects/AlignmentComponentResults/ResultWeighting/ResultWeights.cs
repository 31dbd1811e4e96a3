/*
 * Holds per-axis position and rotation weights that are applied to a result during group
 * inspection. The weights are either given directly or built from a set of degree-of-freedom
 * flags, where each selected degree sets its axis to one. Either weight can later be replaced as a
 * whole through the two update methods.
 */
using ScanPackHelper;


namespace PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting
{
    [System.Serializable]
    public class ResultWeights
    {
        #region Data Members

        private Point_3d_type _positionWeight;

        private Point_3d_type _rotationWeight;

        #endregion Data Members

        #region Properties

        public Point_3d_type PositionWeight
        {
            get
            {
                return _positionWeight;
            }
        }
        
        public Point_3d_type RotationWeight
        {
            get
            {
                return _rotationWeight;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="degreesOfFreedom">Degrees of freedom that receive a weight of one.</param>
        internal ResultWeights(AlignmentResultDegreesOfFreedom degreesOfFreedom)
        {
            _positionWeight = new Point_3d_type();
            _rotationWeight = new Point_3d_type();
            // Starts from freshly constructed points, so only the axes named in the flags are
            // raised to one and the others keep the fresh point's values.
            UpdateWeights(degreesOfFreedom);
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="positionWeight">Position weight.</param>
        /// <param name="rotationWeight">Rotation weight.</param>
        internal ResultWeights(Point_3d_type positionWeight, Point_3d_type rotationWeight)
        {
            // Both points are stored as given, with no check of their values.
            _positionWeight = positionWeight;
            _rotationWeight = rotationWeight;
        }

        #endregion Constructor

        internal void UpdatePositionWeight(float updatedX, float updatedY, float updatedZ)
        {
            // Replaces all three components at once with a new point rather than editing a single
            // axis.
            _positionWeight = new Point_3d_type() { x = updatedX, y = updatedY, z = updatedZ };
        }

        internal void UpdateRotationWeight(float updatedX, float updatedY, float updatedZ)
        {
            _rotationWeight = new Point_3d_type() { x = updatedX, y = updatedY, z = updatedZ };
        }


        /// <summary>
        /// Walks single bits upward from 1 by doubling until the value passes RZ, so flag bits
        /// above RZ are ignored and any bit matching none of the six cases falls through the
        /// switch. Weights are only ever set to one here and never cleared. Example: X | RZ sets
        /// the position x weight and the rotation z weight to one and leaves the other four
        /// untouched.
        /// </summary>
        private void UpdateWeights(AlignmentResultDegreesOfFreedom degreesOfFreedom)
        {
            AlignmentResultDegreesOfFreedom maxDoF = AlignmentResultDegreesOfFreedom.RZ;
            for (int doF = 1; doF <= (int)maxDoF; doF <<= 1)
            {
                var dof = (AlignmentResultDegreesOfFreedom)doF;
                if ((degreesOfFreedom & dof) != 0)
                {
                    switch (dof)
                    {
                        case AlignmentResultDegreesOfFreedom.X:
                            _positionWeight.x = 1;
                            break;
                        case AlignmentResultDegreesOfFreedom.Y:
                            _positionWeight.y = 1;
                            break;
                        case AlignmentResultDegreesOfFreedom.Z:
                            _positionWeight.z = 1;
                            break;
                        case AlignmentResultDegreesOfFreedom.RX:
                            _rotationWeight.x = 1;
                            break;
                        case AlignmentResultDegreesOfFreedom.RY:
                            _rotationWeight.y = 1;
                            break;
                        case AlignmentResultDegreesOfFreedom.RZ:
                            _rotationWeight.z = 1;
                            break;
                    }
                }
            }
        }
    }
}
