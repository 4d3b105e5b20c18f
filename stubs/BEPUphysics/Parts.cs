// Stand-in for BEPUphysics (not served by any registry): the other halves and base types of the
// few library files in BEPUphysics/src, holding only what those files name. Nothing here
// simulates anything.
using System.Collections.Generic;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.EntityStateManagement;
using BEPUphysics.NarrowPhaseSystems.Pairs;

namespace BEPUphysics.ResourceManagement
{
    /// <summary>
    /// Empty in this stub, whereas the BEPUphysics pool hands out instances with Take and gets them
    /// back with GiveBack.
    /// </summary>
    public class UnsafeResourcePool<T>
    {
    }
}

namespace BEPUphysics.BroadPhaseSystems
{
    public interface IQueryAccelerator
    {
    }
}

namespace BEPUphysics.EntityStateManagement
{
    public class StateReadBuffers
    {
    }
}

namespace BEPUphysics.BroadPhaseSystems.Hierarchies
{
    internal sealed partial class InternalNode
    {
        internal SimulationIslandMember A, B;
        internal MotionState state;

        internal override MotionState Finishing(float value)
        {
            return state;
        }
    }

    public sealed partial class LeafNode
    {
        internal SimulationIslandMember backingBox;
        internal MotionState state;

        internal override MotionState Finishing(float value)
        {
            return state;
        }
    }
}

namespace BEPUphysics.NarrowPhaseSystems.Pairs
{
    public class NarrowPhasePair
    {
    }

    public class NarrowPhaseSolver
    {
        public List<NarrowPhasePair> ContactManifolds = new List<NarrowPhasePair>();
    }
}

namespace BEPUphysics.CollisionShapes
{
    public abstract class EntityShape
    {
    }

    public partial class MobileMeshShape
    {
        internal NarrowPhaseSolver solver = new NarrowPhaseSolver();
    }
}

namespace BEPUphysics.UpdateableSystems
{
    public interface ISpaceUpdateable
    {
    }

    public interface IDuringForcesUpdateable
    {
    }

    public abstract class EntitySolverUpdateable
    {
    }
}

namespace BEPUphysics.Constraints
{
    public interface I2DJacobianConstraint
    {
    }
}

namespace BEPUphysics.Constraints.TwoEntity.Joints
{
    public abstract class Joint
    {
        protected byte error, totalImpulse, relativeVelocity;

        public byte Error { get { return error; } }
        public byte TotalImpulse { get { return totalImpulse; } }
    }
}

namespace BEPUphysics.Constraints.TwoEntity.JointLimits
{
    public abstract class JointLimit
    {
        protected byte error, totalImpulse, relativeVelocity;

        public byte Error { get { return error; } }
        public byte TotalImpulse { get { return totalImpulse; } }
    }
}
