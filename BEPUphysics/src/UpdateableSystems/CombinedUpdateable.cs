using BEPUphysics.Constraints;
using BEPUphysics.DeactivationManagement;
#if !WINDOWS
#else
#endif
using BEPUphysics.Collidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Entities;
using BEPUphysics.Collidables.MobileCollidables;
using TriangleCollidable = BEPUphysics.Collidables.MobileCollidables.TriangleCollidable;

namespace BEPUphysics.UpdateableSystems
{
    public abstract class CombinedUpdateable : EntitySolverUpdateable, ISpaceUpdateable
    {
        private TriangleCollidable triangleCollidable;
    }
}
