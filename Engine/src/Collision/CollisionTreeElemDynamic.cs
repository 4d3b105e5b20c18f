/*
 * Collision-tree element that remembers each node it is placed in, so it can detach from all of
 * them at once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Collision
{
    public class CollisionTreeElemDynamic: CollisionTreeElem
    {
        private List<CollisionTreeNode> nodes = new List<CollisionTreeNode>();
        public CollisionTreeElemDynamic() { }

        public override void AddToNode(CollisionTreeNode n)
        {
            nodes.Add(n);
        }

        /// <summary>
        /// Asks each recorded node to drop this element, then clears the list; a node that was
        /// added twice is asked twice.
        /// </summary>
        public void RemoveFromNodes()
        {
            foreach (CollisionTreeNode node in nodes)
            {
                node.RemoveElement(this);
            }
            nodes.Clear();
        }
    }
}
