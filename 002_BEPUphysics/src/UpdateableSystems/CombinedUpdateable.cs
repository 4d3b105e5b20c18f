using BEPUutilities;
using Quaternion = BEPUutilities.Quaternion;
using BEPUphysics.Constraints;
using BEPUphysics.DeactivationManagement;
#if !WINDOWS
#else
#endif
using BEPUutilities.ResourceManagement;
using BEPUphysics.Collidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Entities;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.UpdateableSystems.ForceFields;
using BEPUphysics.UpdateableSystems.ForceFields.ForceFieldShapes;
using TriangleCollidable = BEPUphysics.Collidables.MobileCollidables.TriangleCollidable;

namespace BEPUphysics.UpdateableSystems
{
    public abstract class CombinedUpdateable : EntitySolverUpdateable, ISpaceUpdateable
    {
        private TriangleCollidable triangleCollidable;
    }
}
