using System;
using System.Linq;
using System.Runtime.CompilerServices;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.CollisionShapes.EntityCollidables;
using BEPUphysics.CollisionTests;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.MathExtensions;
using BEPUphysics.NarrowPhaseChecks;
using BEPUphysics.NarrowPhaseChecks.MPR;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUutilities;
using BEPUutilities.DataStructures;
using BEPUutilities.ResourceManagement;
using BoundingBox = BEPUutilities.BoundingBox;

namespace BEPUphysics.CollisionShapes
{
    ///<summary>
    /// Shape that provides efficient handling for collisions between a mesh and convexes.
    ///</summary>
    public partial class MobileMeshShape : EntityShape
    {
        /// <summary>
        /// Gets the contact data at a given position.
        /// </summary>
        /// <param name="p0">Index of the triangle to retrieve data from.</param>
        /// <returns>Contact data at a given position.</returns>
        [IndexerName("Transform")]
        public NarrowPhasePair this[ushort p0] {
            get {
                return solver.ContactManifolds[p0];
            }
        }
    }
}
