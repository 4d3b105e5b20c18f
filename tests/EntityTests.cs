/*
 * Checks the 3D Entity transform hierarchy without drawing anything. It covers parenting that
 * keeps world placement, world rotation read in degrees and radians, and Move along the facing
 * against Translate along world axes. It also covers BEPUphysics bodies and compound bodies
 * driving entities, movement smoothing over a set number of ticks, and quaternion-to-Euler
 * conversion near the pole. Positions are compared within 0.001 through Near, and angle pairs to
 * three decimal places. Passing true first to getYaw or getPitch gives the value that ToDegrees
 * turns into the degree reading.
 */
using System.Collections.Generic;
using BEPUphysics;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    public class EntityTests
    {
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void ChildKeepsItsPlaceWhenParentedAndFollowsTheParent()
        {
            Entity parent = new Entity();
            parent.Position(10, 0, 0);
            parent.Rotate(0, 90, 0);
            Entity child = new Entity();
            child.Position(10, 0, -5);

            child.setParent(parent);
            // Parenting leaves the child where it was in the world.
            Near(new Vector3(10, 0, -5), child.getPosition(true));

            parent.Position(20, 0, 0);
            parent.Rotate(0, 180, 0);
            // Going from yaw 90 to 180 turns the parent a quarter, which swings the child's offset
            // (0, 0, -5) to (-5, 0, 0). From the parent at (20, 0, 0), the child lands at (15, 0,
            // 0).
            Near(new Vector3(15, 0, 0), child.getPosition(true));
            // The child joined at parent yaw 90 with its own yaw 0, a relative -90, so under the
            // parent's 180 its world yaw is 90.
            Assert.Equal(90, child.getYaw(false, true), 3);
            Near(new Vector3(15, 0, 0), child.GetFullTransformation().Translation);

            child.setParent(null);
            // Unparenting keeps the world position as the new local one.
            Near(new Vector3(15, 0, 0), child.getPosition());
            // An entity cannot be its own parent. Exactly System.Exception is expected, as
            // Assert.Throws does not accept derived types.
            Assert.Throws<System.Exception>(() => parent.setParent(parent));

            parent.Rotate(30, 90, 0);
            child.setParent(parent);
            // Reparenting under a parent with pitch as well as yaw still keeps the child's world
            // position.
            Near(new Vector3(15, 0, 0), child.getPosition(true));
        }

        [Fact]
        public void WorldRotationInDegreesMatchesRadiansBelowAGrandparent()
        {
            Entity grandparent = new Entity();
            grandparent.Rotate(30, 90, 0);
            Entity parent = new Entity();
            parent.setParent(grandparent);
            Entity child = new Entity();
            child.setParent(parent);

            // Through two levels of parents, the radian and degree readings must agree to three
            // decimals.
            Assert.Equal(MathHelper.ToDegrees(child.getYaw(true, true)), child.getYaw(false, true), 3);
            Assert.Equal(MathHelper.ToDegrees(child.getPitch(true, true)), child.getPitch(false, true), 3);
        }

        [Fact]
        public void MoveFollowsFacingTranslateDoesNotAndTheTransformIsRebuilt()
        {
            Entity entity = new Entity();
            entity.Rotate(0, 90, 0);
            entity.Move(0, 0, -1);
            // Move goes along the facing: forward -Z, turned by 90 degrees of yaw, points to -X.
            Near(new Vector3(-1, 0, 0), entity.getPosition());
            entity.Translate(0, 0, -1);
            // Translate ignores the facing and moves along world -Z.
            Near(new Vector3(-1, 0, -1), entity.getPosition());

            Matrix first = entity.GetFullTransformation();
            // UnitX, turned by yaw 90 to (0, 0, -1), plus the translation (-1, 0, -1) gives (-1,
            // 0, -2).
            Near(new Vector3(-1, 0, -2), Vector3.Transform(Vector3.UnitX, first));
            entity.Position(4, 5, 6);
            // A new position is picked up by the next GetFullTransformation.
            Near(new Vector3(4, 5, 6), entity.GetFullTransformation().Translation);
        }

        [Fact]
        public void PhysicsBodiesDriveTheirEntities()
        {
            Space space = new Space();
            BEPUphysics.Entities.Entity body = new BEPUphysics.Entities.Entity();
            Entity entity = new Entity();
            entity.EnablePhysics(space, body, true, new Vector3(0, 1, 0));
            Assert.Contains(body, space.Entities);

            entity.Position(1, 2, 3);
            // Positioning the entity moves its body.
            Near(new Vector3(1, 2, 3), body.Position);
            body.Orientation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, MathHelper.PiOver2);
            // With the body at (1, 2, 3) turned 90 degrees about Z, the expected translation is
            // the body position plus (0, 1, 0) turned the same way, which is (-1, 0, 0).
            Near(new Vector3(0, 2, 3), entity.GetFullTransformation().Translation);

            Entity rider = new Entity();
            rider.Position(1, 2, 1);
            rider.setPhysicsParent(body);
            body.Position = new Vector3(5, 0, 0);
            // The rider starts (0, 0, -2) from the body, and a turn about Z leaves that offset
            // alone. So with the body at (5, 0, 0), the rider is at (5, 0, -2).
            Near(new Vector3(5, 0, -2), rider.getPosition(true));
            rider.Translate(new Vector3(0, 0, 1));
            rider.Translate(0, 0, 1);
            // Both Translate overloads move the physics child one unit along world Z, back to z =
            // 0.
            Near(new Vector3(5, 0, 0), rider.getPosition(true));
            body.Orientation = Quaternion.CreateFromAxisAngle(Vector3.UnitX, 0.5f);
            Assert.Equal(MathHelper.ToDegrees(rider.getPitch(true, true)), rider.getPitch(false, true), 3);

            CompoundBody compound = new CompoundBody(new List<CompoundShapeEntry> { new CompoundShapeEntry(new RigidTransform(new Vector3(1, 0, 0), Quaternion.Identity)) });
            compound.Position = new Vector3(0, 5, 0);
            compound.Orientation = Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.PiOver2);
            Entity part = new Entity();
            part.EnablePhysics(compound, 0);
            // The entry's local (1, 0, 0), turned 90 degrees about Up, becomes (0, 0, -1). With
            // the compound at (0, 5, 0), the part ends at (0, 5, -1).
            Near(new Vector3(0, 5, -1), part.GetFullTransformation().Translation);
        }

        /// <summary>
        /// Gives the entity a scale and four smoothing ticks, then asks it to go to (10, 0, 0), so
        /// the move is spread over the ticks.
        /// </summary>
        static Entity SmoothlyMoved(Vector3 scale)
        {
            Entity entity = new Entity();
            entity.setScale(scale);
            entity.SmoothMovementTicks = 4;
            entity.SmoothingMovement = true;
            entity.Position(10, 0, 0);
            return entity;
        }

        [Fact]
        public void SmoothingTakesTheTicksSetForIt()
        {
            Entity entity = SmoothlyMoved(Vector3.One);
            // Each GetFullTransformation call advances one tick here, and the first three land
            // strictly between start and target.
            for (int frame = 1; frame < 4; frame++)
                Assert.InRange(entity.GetFullTransformation().Translation.X, 0.01f, 9.99f);
            // The fourth call arrives exactly at (10, 0, 0) and turns smoothing off.
            Assert.Equal(new Vector3(10, 0, 0), entity.GetFullTransformation().Translation);
            Assert.False(entity.SmoothingMovement);
        }

        [Fact]
        public void ScaledEntityKeepsItsSizeWhileItSmooths()
        {
            Entity entity = SmoothlyMoved(new Vector3(2));
            Vector3 scale, position;
            Quaternion rotation;
            entity.GetFullTransformation().Decompose(out scale, out rotation, out position);
            Assert.InRange(position.X, 0.01f, 9.99f);
            // Part way through smoothing, the matrix still decomposes to a scale of 2 on every
            // axis.
            Near(new Vector3(2), scale);
        }

        [Fact]
        public void RollNearThePoleStaysInRoll()
        {
            foreach (float roll in new[] { 1.54f, -1.54f, 1.4f })
            {
                Quaternion q = Quaternion.CreateFromYawPitchRoll(0, 0, roll);
                // For ±1.54, the expected roll is ±π/2 (about 1.5708) rather than the input, while
                // 1.4 is expected back unchanged; yaw and pitch stay 0.
                Vector3 expected = new Vector3(0, 0, roll == 1.4f ? roll : System.Math.Sign(roll) * MathHelper.PiOver2);
                Near(expected, Entity.QuaternionToYawPitchRoll(q));
                // Both conversion functions are held to the same vector.
                Near(expected, Engine.Engine.QuaternionToPitchYawRoll(q));
            }
        }
    }
}
