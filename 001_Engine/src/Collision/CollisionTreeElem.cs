namespace Collision
{
    public class CollisionTreeElem
    {
        public CollisionBox box;
        public uint lastRecurseId;
        public virtual void AddToNode(CollisionTreeNode n) { }
    }
}
