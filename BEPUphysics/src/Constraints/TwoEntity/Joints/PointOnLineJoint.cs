using BEPUphysics.DeactivationManagement;
using BEPUphysics.EntityStateManagement;

namespace BEPUphysics.Constraints.TwoEntity.Joints
{
    /// <summary>
    /// Constrains a world position of one entity to lie on an axis defined in the local space of another entity.
    /// </summary>
    public partial class PointOnLineJoint : Joint, I2DImpulseConstraintWithError, I2DImpulseConstraint, I2DJacobianConstraint
    {
        /// <summary>
        /// Gets the world space relative velocity of the joint along the axes.
        /// </summary>
        public byte RelativeVelocity {
            get { return relativeVelocity; }
        }
    }
}
