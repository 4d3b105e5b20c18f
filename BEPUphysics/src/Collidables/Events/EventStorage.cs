/*
 * Declares five internal structs, one per collision event kind, that share an identical layout:
 * each holds only an UnsafeResourcePool of LeafNode and has no methods or other state, so they
 * differ only by type name.
 */
using BEPUphysics.BroadPhaseSystems.Hierarchies;
using BEPUphysics.ResourceManagement;

namespace BEPUphysics.Collidables.Events
{
    internal struct EventStorageCollisionEnded
    {
        internal UnsafeResourcePool<LeafNode> leafNodePool;
    }

    internal struct EventStorageContactCreated
    {
        internal UnsafeResourcePool<LeafNode> leafNodePool;
    }

    internal struct EventStorageContactRemoved
    {
        internal UnsafeResourcePool<LeafNode> leafNodePool;
    }

    internal struct EventStorageInitialCollisionDetected
    {
        internal UnsafeResourcePool<LeafNode> leafNodePool;
    }

    internal struct EventStoragePairTouched
    {
        internal UnsafeResourcePool<LeafNode> leafNodePool;
    }
}
