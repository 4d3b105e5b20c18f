/*
 * The collision meshes entities are stopped by. BoxMove sweeps a box from a start to an end
 * position, stops it at the first triangle it meets and slides the rest of the move along it,
 * recording a CollisionEvent in Entity.collisionEvents_ for each contact.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Engine;

namespace Collision
{
    public class CollisionScene
    {
        // Distance kept between a stopped box and the surface it touches
        private const float skin = 0.001f;

        public List<CollisionMesh> meshes = new List<CollisionMesh>();

        /// <summary>
        /// Adds a collision model with the collision type of the Mesh that loaded it.
        /// </summary>
        public void AddMesh(CollisionMesh mesh)
        {
            foreach (Mesh owner in Mesh.CollisionMeshes)
            {
                if (owner.GetCollisionMesh() == mesh)
                    mesh.collisionType = owner.GetCollisionType();
            }
            meshes.Add(mesh);
        }

        /// <summary>
        /// Moves box (offsets from the position) from start towards end against the meshes of
        /// collisionType. At each contact (at most recurseLevel) the box stops, the rest of the
        /// move loses the part into the surface, the slide is cut by friction (0..1) and the box is
        /// pushed back off the surface by bump times the part into it.
        /// </summary>
        /// <returns>True if a contact changed the position.</returns>
        public bool BoxMove(CollisionBox box, Vector3 start, Vector3 end, float friction, float bump, uint recurseLevel, int collisionType, out Vector3 newPosition)
        {
            Vector3 half = (box.max - box.min) * 0.5f;
            Vector3 offset = (box.max + box.min) * 0.5f;
            Vector3 position = start;
            Vector3 move = end - start;
            bool changed = false;

            for (uint level = 0; level < recurseLevel && move != Vector3.Zero; level++)
            {
                Vector3 from = position + offset, to = from + move;
                CollisionBox sweep = new CollisionBox(Vector3.Min(from, to) - half - new Vector3(skin), Vector3.Max(from, to) + half + new Vector3(skin));

                float firstTime = float.MaxValue;
                Vector3 normal = Vector3.Zero, faceNormal = Vector3.Zero;
                List<CollisionTreeElem> elems = new List<CollisionTreeElem>();

                foreach (CollisionMesh mesh in meshes)
                {
                    if (mesh.collisionType != collisionType)
                        continue;

                    elems.Clear();
                    mesh.GetElements(sweep, elems);
                    foreach (CollisionFace face in elems)
                    {
                        float time;
                        Vector3 axis;
                        if (Sweep(face, from, half, move, out time, out axis) && time < firstTime)
                        {
                            firstTime = time;
                            normal = axis;
                            faceNormal = Vector3.Dot(face.normal, axis) < 0 ? -face.normal : face.normal;
                        }
                    }
                }

                if (firstTime == float.MaxValue)
                {
                    position += move;
                    move = Vector3.Zero;
                    break;
                }

                changed = true;
                position += move * firstTime + normal * skin;

                CollisionEvent collisionEvent = new CollisionEvent();
                collisionEvent.collisionPartner = collisionType;
                collisionEvent.position = position;
                collisionEvent.faceNormal = faceNormal;
                Entity.collisionEvents_.Add(collisionEvent);

                Vector3 rest = move * (1 - firstTime);
                float into = Vector3.Dot(rest, normal);
                move = (rest - normal * into) * (1 - friction) - normal * into * bump;
            }

            // Out of contacts to slide along: the box stays at the last one
            newPosition = position;
            return changed;
        }

        /// <summary>
        /// Separating-axis sweep of a box (center, half sizes) moving by move against a triangle.
        /// Gives the first time (0..1) they touch and the unit axis they touch along, pointing
        /// from the triangle to the box. A box already touching at the start is not stopped.
        /// </summary>
        private static bool Sweep(CollisionFace face, Vector3 center, Vector3 half, Vector3 move, out float time, out Vector3 normal)
        {
            Vector3[] v = face.vertices;
            Vector3[] edges = { v[1] - v[0], v[2] - v[1], v[0] - v[2] };
            Vector3[] boxAxes = { Vector3.UnitX, Vector3.UnitY, Vector3.UnitZ };

            List<Vector3> axes = new List<Vector3>(boxAxes);
            axes.Add(face.normal);
            foreach (Vector3 boxAxis in boxAxes)
                foreach (Vector3 edge in edges)
                    axes.Add(Vector3.Cross(boxAxis, edge));

            float enter = float.MinValue, exit = float.MaxValue;
            time = 0;
            normal = Vector3.Zero;

            foreach (Vector3 a in axes)
            {
                if (a.LengthSquared() < 1e-12f)
                    continue;
                Vector3 axis = Vector3.Normalize(a);

                float r = half.X * Math.Abs(axis.X) + half.Y * Math.Abs(axis.Y) + half.Z * Math.Abs(axis.Z);
                float p = Vector3.Dot(center, axis);
                float speed = Vector3.Dot(move, axis);
                float triMin = Math.Min(Vector3.Dot(v[0], axis), Math.Min(Vector3.Dot(v[1], axis), Vector3.Dot(v[2], axis)));
                float triMax = Math.Max(Vector3.Dot(v[0], axis), Math.Max(Vector3.Dot(v[1], axis), Vector3.Dot(v[2], axis)));

                if (Math.Abs(speed) < 1e-9f)
                {
                    if (p + r < triMin || p - r > triMax)
                        return false;
                    continue;
                }

                // Times at which the box's interval starts and stops overlapping the triangle's
                float t1 = (triMin - r - p) / speed, t2 = (triMax + r - p) / speed;
                if (speed < 0)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }

                if (t1 > enter)
                {
                    enter = t1;
                    normal = speed > 0 ? -axis : axis;
                }
                exit = Math.Min(exit, t2);
                if (enter > exit || enter > 1 || exit < 0)
                    return false;
            }

            if (enter < 0)
                return false;

            time = enter;
            return true;
        }
    }
}
