#if !WINDOWS
#else
#endif
using System.Runtime.CompilerServices;
using BEPUphysics.BroadPhaseSystems.Hierarchies;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using BEPUphysics.ResourceManagement;

namespace BEPUphysics.Vehicle
{
    /// <summary>
    /// Collision and vehicle response unit that defines much of the behavior of vehicles.
    /// Each wheel calculates forces based on its hit location, hit normal, hit penetration depth,
    /// the 'brake' state, the 'engine force' state, the 'steering angle' state, and the ray
    /// used to look for collisions.
    /// The interactions implemented in the wheel are:
    /// Collision response:
    /// <para>-Suspension spring</para>
    /// <para>-Damping</para>
    /// <para>-Lateral friction against the contact normal (prevents sideways slipping)</para>
    /// Vehicle response:
    /// <para>-Drive engine</para>
    /// <para>-Brake</para>
    /// <para>-Handbrake</para>
    /// <para>-Steering</para>
    /// <para>-Passive roll resistance</para>
    /// </summary>
    public class Wheel
    {
        internal UnsafeResourcePool<LeafNode> leafNodePool;
    }
}
