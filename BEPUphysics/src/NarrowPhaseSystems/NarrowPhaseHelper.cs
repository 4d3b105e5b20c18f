using BEPUphysics.BroadPhaseSystems;
using BEPUphysics.Entities;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.DeactivationManagement;


namespace BEPUphysics.NarrowPhaseSystems
{
    /// <summary>
    /// Helper class used for processing contacts and determining if they should be kept or deleted.
    /// Internally used to implement narrow phase helper behavior.
    /// </summary>
    public static class NarrowPhaseHelper
    {
        internal static Entity divisions;
    }
}
