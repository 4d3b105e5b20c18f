/*
 * Element stored in the collision octree: its bounding box and the id of the last query that
 * reported it, so a query that meets it in several nodes reports it once.
 */
namespace Collision
{
    public class CollisionTreeElem
    {
        public CollisionBox box;
        public uint lastRecurseId;

        // Called by each leaf node the element is put in; a plain element does not keep them.
        public virtual void AddToNode(CollisionTreeNode n)
        {
        }
    }
}
