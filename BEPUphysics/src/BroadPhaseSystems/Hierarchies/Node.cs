using System.Runtime.CompilerServices;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.EntityStateManagement;


namespace BEPUphysics.BroadPhaseSystems.Hierarchies
{
    /// <summary>
    /// Backing unit of the hierarchical broad phase system.  There are two implementations:
    /// InternalNodes and LeafNodes.
    /// </summary>
    public abstract class Node
    {

        internal abstract MotionState Finishing(float value);

        [IndexerName("_BackingField")]
        internal abstract SimulationIslandMember this[int index] { get; }
    }
}
