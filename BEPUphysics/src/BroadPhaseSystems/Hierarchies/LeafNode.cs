using System.Runtime.CompilerServices;
using BEPUphysics.DeactivationManagement;

namespace BEPUphysics.BroadPhaseSystems.Hierarchies
{
    /// <summary>
    /// Hierarchy node that represents a single bounding box.  Used to house actual collidable objects.
    /// </summary>
    public sealed partial class LeafNode : Node
    {

        #region SimulationIslandMember Members

        internal override SimulationIslandMember this[int index] { get { return backingBox; } }
        #endregion
    }
}
