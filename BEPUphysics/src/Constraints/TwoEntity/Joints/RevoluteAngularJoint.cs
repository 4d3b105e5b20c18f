using BEPUphysics.DeactivationManagement;
using BEPUphysics.EntityStateManagement;

namespace BEPUphysics.Constraints.TwoEntity.Joints
{
    /// <summary>
    /// Constrains two bodies to have the same relative rotation along particular world axes.  The bodies can twist freely in other configurations.
    /// </summary>
    public partial class RevoluteAngularJoint : Joint, I2DImpulseConstraintWithError, I2DImpulseConstraint, I2DJacobianConstraint
    {
        /// <summary>
        /// Gets the world space relative velocity of the joint along the axes.
        /// </summary>
        public byte RelativeVelocity {
            get { return relativeVelocity; }
        }
    }
}
