using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.UpdateableSystems.ForceFields;
using BEPUphysics.UpdateableSystems.ForceFields.ForceFieldShapes;
using BEPUutilities;
using BEPUutilities.DataStructures;
using Matrix3X3 = BEPUutilities.Matrix3X3;
using Quaternion = BEPUutilities.Quaternion;
using Vector3 = BEPUutilities.Vector3;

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
            get { return error; }
        }
    }
}
