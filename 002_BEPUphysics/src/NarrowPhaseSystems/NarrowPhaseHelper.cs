using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.BroadPhaseSystems;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Entities;
using BEPUphysics.Events;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.NarrowPhaseSystems.Pairs.SolverGroups;
using BEPUphysics.OtherSpaceStructures;
using BEPUphysics.SolverSystems;
using BEPUphysics.DeactivationManagement;
using BEPUutilities.DataStructures;
using BEPUutilities.Memory;
using BEPUutilities.ResourceManagement;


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
