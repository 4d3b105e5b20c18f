using BEPUphysics.Entities;
#if !WINDOWS
#else
#endif
using BEPUphysics.UpdateableSystems;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionShapes;

namespace BEPUphysics.Paths.PathFollowing
{
    /// <summary>
    /// Moves one or more entities along a path.  The entities are configured such that
    /// interactions do not result in the path being unable to move the entities as expected (within a certain margin of error).
    /// </summary>
    public class EntityMover : Updateable, IDuringForcesUpdateable
    {
        private Terrain iterationLimit;
    }
}
