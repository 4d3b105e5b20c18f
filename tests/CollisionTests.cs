/*
 * Collision through the engine: a box entity stopped by and sliding along a wall mesh, collision
 * pairs, and the octree the meshes keep their triangles in.
 */
using System;
using System.Collections.Generic;
using Collision;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    public class CollisionTests
    {
        /// <summary>
        /// These are collision types; MoveIntoWall pairs Player with Wall, and Other is never
        /// paired.
        /// </summary>
        const int Player = 1, Wall = 2, Other = 3;

        // A player box (-0.5..0.5) at (-5, 0, 0), colliding with the cube (-1..1) as a wall of type
        // wallType, moved to target and updated once through the engine.
        static Entity MoveIntoWall(int wallType, Vector3 target, float friction, float bump, Action<Entity> beforeUpdate)
        {
            Mesh wall = new Mesh();
            Entity player = new Entity();
            try
            {
                wall.LoadCollisionModel(null, "cube", wallType);
                Engine.Engine.AddCollision(Player, Wall);
                player.Position(-5, 0, 0);
                player.HasCollision(Player, -0.5f, 0.5f, friction, bump);
                // Runs after set-up and before the move, so a test can change the pairing just
                // before the update.
                beforeUpdate?.Invoke(player);
                // From here the position is the goal; the update resolves the move from (-5, 0, 0)
                // to this goal against the wall.
                player.Position(target);
                Engine.Engine.Update(new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1)));
                return player;
            }
            finally
            {
                // The player's collision, the type pair and the wall all live in static engine
                // state. They are undone even when the update throws, so no wall is left behind
                // for later tests.
                player.RemoveCollision();
                Engine.Engine.RemoveCollision(Player, Wall);
                Mesh.CollisionMeshes.Remove(wall);
                Entity.CollScene.meshes.Remove(wall.GetCollisionMesh());
            }
        }

        static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void BoxMovingIntoWallStopsInFrontOfItAndReportsTheWall()
        {
            TestGame.Run(() =>
            {
                Entity player = MoveIntoWall(Wall, Vector3.Zero, 0, 0, null);
                // The cube's face is at x = -1 and the box reaches 0.5 from its centre, so it
                // stops with its centre at -1.5; the event's normal, -X, is the face it met.
                AssertNear(new Vector3(-1.5f, 0, 0), player.getPosition());
                Assert.True(player.EntitiesCollided(Wall));
                Assert.False(player.EntitiesCollided(Other));
                CollisionEvent hit = Assert.Single(player.GetCollisions());
                AssertNear(-Vector3.UnitX, hit.faceNormal);
                AssertNear(new Vector3(-1.5f, 0, 0), hit.position);
            });
        }

        [Fact]
        public void DiagonalMoveSlidesAlongWallWithFrictionAndBump()
        {
            // x runs from -5 to 0 while z runs from 0 to 1, so x = -1.5 is reached after 3.5 / 5 =
            // 70% of the move. In the second call the 0.3 slide halves to 0.15, giving z = 0.85,
            // and half of the 1.5 push comes back, giving x = -1.5 - 0.75 = -2.25.
            TestGame.Run(() =>
            {
                // Contact after 70% of the move at z = 0.7; the rest (1.5, 0, 0.3) slides along x = -1.5
                AssertNear(new Vector3(-1.5f, 0, 1), MoveIntoWall(Wall, new Vector3(0, 0, 1), 0, 0, null).getPosition());
                // Friction halves the slide, bump pushes back half of the 1.5 that went into the wall
                AssertNear(new Vector3(-2.25f, 0, 0.85f), MoveIntoWall(Wall, new Vector3(0, 0, 1), 0.5f, 0.5f, null).getPosition());
            });
        }

        [Fact]
        public void UnpairedOrRemovedCollisionTypesPassThrough()
        {
            TestGame.Run(() =>
            {
                // Other is unpaired, so the box reaches the target untouched and records no
                // collision.
                Entity player = MoveIntoWall(Other, Vector3.Zero, 0, 0, null);
                AssertNear(Vector3.Zero, player.getPosition());
                Assert.Empty(player.GetCollisions());

                // The hook unpairs the types just before the update and the box passes through, so
                // the removal takes effect at once.
                player = MoveIntoWall(Wall, Vector3.Zero, 0, 0, p => Engine.Engine.RemoveCollision(Player, Wall));
                AssertNear(Vector3.Zero, player.getPosition());
                Assert.False(player.EntitiesCollided(Wall));
            });
        }

        [Fact]
        public void OctreeReturnsMeetingElementsOnceAndDynamicElementsLeaveEveryNode()
        {
            // A root box of 0..4. wide covers most of it, while corner and far sit at opposite
            // corners.
            CollisionTreeNode root = new CollisionTreeNode(new CollisionBox(0, 4), 2);
            CollisionTreeElemDynamic wide = new CollisionTreeElemDynamic { box = new CollisionBox(new Vector3(0.5f), new Vector3(3.5f)) };
            CollisionTreeElemDynamic corner = new CollisionTreeElemDynamic { box = new CollisionBox(0, 0.5f) };
            CollisionTreeElemDynamic far = new CollisionTreeElemDynamic { box = new CollisionBox(3.5f, 4) };
            foreach (CollisionTreeElem e in new[] { wide, corner, far })
                root.AddElement(e);

            List<CollisionTreeElem> found = new List<CollisionTreeElem>();
            root.GetElements(new CollisionBox(0, 2), found, 1);
            // The 0..2 query meets wide and corner but not far (3.5..4). wide comes back once,
            // although RemoveFromNodes has to take it out of every node it sits in. The order
            // checked is the order in which the elements were added.
            Assert.Equal(new CollisionTreeElem[] { wide, corner }, found.ToArray());

            // After the removal, a query over the whole root finds only corner and far.
            wide.RemoveFromNodes();
            found.Clear();
            root.GetElements(new CollisionBox(0, 4), found, 2);
            Assert.Equal(new CollisionTreeElem[] { corner, far }, found.ToArray());
        }
    }
}
