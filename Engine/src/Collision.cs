/*
 * Two plain value-type records: CollisionEvent keeps an int for the partner with the contact
 * position and surface normal, while Collisions pairs two entity ints. Neither holds logic, so
 * copies are independent.
 */
using Microsoft.Xna.Framework;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.EntityStateManagement;
using BEPUphysics;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.NarrowPhaseSystems;

namespace Engine
{
    public struct CollisionEvent
    {
        public int collisionPartner;
        public Vector3 position;
        public Vector3 faceNormal;
    }
    public struct Collisions
    {
        public int Entity1;
        public int Entity2;
    }
}
