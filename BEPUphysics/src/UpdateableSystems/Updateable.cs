using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Entities;
#if !WINDOWS
#else
#endif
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
