using BEPUutilities;
using Quaternion = BEPUutilities.Quaternion;
using BEPUutilities.ResourceManagement;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Entities;
using BEPUphysics.BroadPhaseEntries;
#if !WINDOWS
#else
#endif
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.UpdateableSystems.ForceFields;
using BEPUphysics.UpdateableSystems.ForceFields.ForceFieldShapes;
using TriangleCollidable = BEPUphysics.Collidables.MobileCollidables.TriangleCollidable;

namespace BEPUphysics.UpdateableSystems
{
    /// <summary>
    /// General class for systems which exist within the scope of a space.
    /// </summary>
    public abstract class Updateable : ISpaceUpdateable
    {
        private TriangleCollidable triangleCollidable;
    }
}
