using BEPUphysics.Collidables;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.EntityStateManagement;
using BEPUphysics.MathExtensions;
using BEPUphysics.Paths.PathFollowing;
using BEPUphysics.ResourceManagement;

namespace BEPUphysics.BroadPhaseSystems.Hierarchies
{
    /// <summary>
    /// Manages the broad phase using a hierarchical tree.
    /// </summary>
    public class DynamicHierarchyQueryAccelerator : IQueryAccelerator
    {
        private readonly StateReadBuffers stateBuffers = new StateReadBuffers();
    }
}
