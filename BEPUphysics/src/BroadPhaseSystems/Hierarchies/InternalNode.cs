using BEPUphysics.DeactivationManagement;
#if EXTENSIONS
#endif

namespace BEPUphysics.BroadPhaseSystems.Hierarchies
{
    /// <summary>
    /// Hierarchy node that has more than one child.
    /// </summary>
    internal sealed partial class InternalNode : Node
    {

        #region SimulationIslandMember Members

        internal override SimulationIslandMember this[int index] {
            get { return index == 0 ? A : B; }
        }
        #endregion
    }
}
