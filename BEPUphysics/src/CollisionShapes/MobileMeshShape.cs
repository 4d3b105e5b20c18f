using System;
using System.Linq;
using System.Runtime.CompilerServices;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.MathExtensions;
using BEPUphysics.NarrowPhaseSystems.Pairs;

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
