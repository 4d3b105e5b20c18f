using BEPUphysics.DeactivationManagement;

namespace BEPUphysics.Constraints.TwoEntity.JointLimits
{
    /// <summary>
    /// Prevents the connected entities from rotating more than some predefined amount.
    /// </summary>
    /// <remarks>
    /// This constraint does not always tell the nearest way to the legal area.
    /// It will only solve for points satisfying the minimum angle limit (if the current configuration
    /// is invalid).
    /// </remarks>
    public partial class RevoluteLimit : JointLimit, I2DImpulseConstraintWithError, I2DImpulseConstraint, I2DJacobianConstraint
    {

        /// <summary>
        /// Gets the current relative velocity of the constraint in world space.
        /// </summary>
        public byte RelativeVelocity {
            get { return relativeVelocity; }
        }
    }
}
