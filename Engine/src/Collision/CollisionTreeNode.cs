/*
 * An octree over collision boxes: the constructor splits its box into eight children, level by
 * level, until the level count reaches zero, so only leaf nodes ever store elements. AddElement
 * pushes an element into every leaf its box overlaps and records each such leaf on the element.
 * GetElements visits overlapping nodes and uses the query's recurse id to report an element stored
 * in several leaves at most once.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Collision
{
	public class CollisionTreeNode
	{
		// Constructor
		public CollisionTreeNode(CollisionBox collisionBox, uint subdivLevel)
		{
			box = collisionBox;
			
			if (subdivLevel > 0)
			{
				// Each level down builds eight more nodes; for example, level 2 gives 1 + 8 + 64
				// nodes.
				subdivLevel -= 1;
				children = new CollisionTreeNode[8];

				CollisionBox[] childrenBox = box.GetChildren();
				
				for (uint i = 0; i < 8; i++)
					children[i] = new CollisionTreeNode(childrenBox[i], subdivLevel);
			}
		}

		// Add a Element into the tree
		public void AddElement(CollisionTreeElem e)
		{
			if (!e.box.BoxIntersect(box))
				return;

			if (children == null)
			{
				if (elems == null) elems = new List<CollisionTreeElem>();
				elems.Add(e);
				e.AddToNode(this);
			}
			else
			{
				foreach (CollisionTreeNode t in children)
					t.AddElement(e);
			}
		}

		// Remove an Element from the threw
		public void RemoveElement(CollisionTreeElem e)
		{
			// Removes from this node's own list only and does not descend into children.
			if (elems != null) elems.Remove(e);
		}

		// Get all the element in b.
		public void GetElements(CollisionBox b, List<CollisionTreeElem> e, uint recurseId)
		{
			if (!b.BoxIntersect(box))
				return;

			if (elems != null)
			{
				foreach (CollisionTreeElem i in elems)
				{
					// Stamping happens even when the element's box misses b, so callers must pass
					// a larger recurseId for each new query or elements will be skipped.
					if (i.lastRecurseId < recurseId)
					{
						if (i.box.BoxIntersect(b))
							e.Add(i);

						i.lastRecurseId = recurseId;
					}
				}
			}

			if (children != null)
			{
				foreach (CollisionTreeNode i in children)
					i.GetElements(b, e, recurseId);
			}
		}

		CollisionBox box;
		CollisionTreeNode[] children;
		List<CollisionTreeElem> elems;
	}
}
