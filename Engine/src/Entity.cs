using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Collision;
using Engine.Particles;
using BEPUphysics;

namespace Engine
{
    /// <summary>
    /// Class for Entities that can be handled by an ECS.
    /// </summary>
    public class Entity
    {
        private Vector3 lastPosition;

        private Vector3 previousTranslation = Vector3.Zero;
        private Vector3 previousRotation = Vector3.Zero;
        private Vector3 previousScale = Vector3.Zero;

        private Matrix worldTransform = new Matrix(777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f);
        private Matrix defaultWorldTransform = new Matrix(777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f, 777f);

        public Vector3 physicsPositionOffset = Vector3.Zero;

        /// <summary>
        /// List that containes all Entities registered for collision.
        /// </summary>
        public static List<Entity> CollisionEntities = new List<Entity>();

        public static CollisionScene CollScene = new CollisionScene();

        public static List<Entity> ParticleEmitters = new List<Entity>();

        public ParticleSystem ParticleSystem
        {
            get { return particleSystem; }
            set { particleSystem = value; }
        }

        public TimeSpan TimeBetweenParticles
        {
            get { return timeBetweenParticles; }
            set { timeBetweenParticles = value; }
        }

        public Collision.CollisionBox box;
        private List<CollisionEvent> collisionEvents = new List<CollisionEvent>();

        private float friction, bump;
        protected int collisionType;

        Vector3 position, rotation, scale;
        Vector3 parentOffsetPos, parentOffsetRot, parentOrigonalScl;

        Entity parent = null;
        BEPUphysics.Entities.Entity physicsParent = null;

        Matrix previousTranslationMatrix, previousRotationMatrix, previousScaleMatrix;

        bool isPhysicsEnabled = false;
        bool isPhysicsShape = false;
        BEPUphysics.Entities.Entity physicsEntity;
        BEPUphysics.Entities.Prefabs.CompoundBody physicsCompoundBody;
        int physicsShapeIndex = -1;
        

        public bool SmoothingMovement
        {
            get { return smoothingMovement; }
            set
            {
                if (smoothingMovement == false && value == true)
                {
                    startSmoothMatrix = GetFullTransformation();
                    smoothMovementCount = 0;
                }

                smoothingMovement = value;
            }
        }

        public int SmoothMovementTicks
        {
            get { return smoothMovementTicks; }
            set { smoothMovementTicks = value; }
        }

        private ParticleSystem particleSystem = null;
        private TimeSpan timeBetweenParticles;
        private float timeLeftOver = 0.0f;
        private TimeSpan emitingStarted;
        private TimeSpan particleLifeTime;
        private bool smoothingMovement = false;
        

        Matrix startSmoothMatrix = Matrix.Identity;

        int smoothMovementTicks = 10;
        int smoothMovementCount = 0;

        public void Emit(ParticleSystem particleSystem, TimeSpan lifeTime, TimeSpan gameTime)
        {
            ParticleSystem = particleSystem;
            particleLifeTime = lifeTime;
            emitingStarted = gameTime;
            if (!ParticleEmitters.Contains(this)) ParticleEmitters.Add(this);
        }

        public Entity()
        {
            position = Vector3.Zero;
            rotation = Vector3.Zero;
            scale = Vector3.One;
        }


        /// <summary>
        /// Set the parent entity for this entity. If set to null, the entity is detached
        /// from its parent.
        /// </summary>
        /// <param name="parent_">The new parent entity.</param>
        public void setParent(Entity parent_)
        {
            Vector3 tmp, tmpRot, tmpScl;

            if (parent_ != null)
            {
                if (!checkParent(parent_))
                {
                    throw new Exception("Entity cannot be parented to itself!");
                }

                tmp = getPosition(true);
                tmpRot = getRotation(false, true);
                tmpScl = getScale();

                parent = parent_;

                Position(tmp);
                Rotate(tmpRot);
                setScale(tmpScl);

                parentOrigonalScl = parent.getScale();

                float pitch, yaw, roll;
                pitch = parent.getPitch(true, true);
                yaw = parent.getYaw(true, true);
                roll = parent.getRoll(true, true);

                Matrix inverseParentWorld = Matrix.Invert(Matrix.CreateFromYawPitchRoll(yaw, pitch, roll));

                parentOffsetRot = rotation - parent.getRotation(true, true);

                parentOffsetPos = (position - parent.getPosition(true)) / parent.getScale();
                parentOffsetPos = Vector3.Transform(parentOffsetPos, inverseParentWorld);


            }
            else
            {
                tmpRot = getRotation(false, true);
                tmp = getPosition(true);
                tmpScl = getScale();

                parentOffsetPos = Vector3.Zero;
                parentOffsetRot = Vector3.Zero;
                parentOrigonalScl = Vector3.Zero;

                parent = parent_;

                Position(tmp);
                Rotate(tmpRot);
                setScale(tmpScl);
            }
        }

        /// <summary>
        /// Set the physics body as parent for this entity.
        /// </summary>
        /// <param name="parent_">The new parent physics entity.</param>
        public void setPhysicsParent(BEPUphysics.Entities.Entity parent_)
        {
            Vector3 tmp, tmpRot, tmpScl;

            tmp = getPosition(true);
            tmpRot = getRotation(false, true);
            tmpScl = getScale();

            physicsParent = parent_;

            Position(tmp);
            Rotate(tmpRot);
            setScale(tmpScl);

            parentOrigonalScl = Vector3.One;

            Vector3 scale, pos;
            Quaternion quat;
            parent_.WorldTransform.Decompose(out scale, out quat, out pos);

            Vector3 euler = QuaternionToEuler(quat);
            euler = new Vector3(euler.Z, euler.X, euler.Y);

            quat = new Quaternion(-quat.X, -quat.Y, -quat.Z, quat.W);
           
            parentOffsetRot = rotation - euler;
            Matrix rotMat = Matrix.CreateFromQuaternion(quat);


            parentOffsetPos = position - pos;
            parentOffsetPos = Vector3.Transform(parentOffsetPos, rotMat);
        }

        /// <summary>
        /// Set the compound body as parent for this entity.
        /// </summary>
        /// <param name="parent_">The new parent compound body.</param>
        public void setPhysicsParent(BEPUphysics.Entities.Prefabs.CompoundBody parent_)
        {
            Vector3 tmp, tmpRot, tmpScl;

            tmp = getPosition(true);
            tmpRot = getRotation(false, true);
            tmpScl = getScale();

            physicsParent = parent_;

            Position(tmp);
            Rotate(tmpRot);
            setScale(tmpScl);

            parentOrigonalScl = Vector3.One;

            Vector3 scale, pos;
            Quaternion quat;
            parent_.WorldTransform.Decompose(out scale, out quat, out pos);

            Vector3 euler = QuaternionToEuler(quat);
            euler = new Vector3(euler.Z, euler.X, euler.Y);

            quat = new Quaternion(-quat.X, -quat.Y, -quat.Z, quat.W);

            parentOffsetRot = rotation - euler;
            Matrix rotMat = Matrix.CreateFromQuaternion(quat);


            parentOffsetPos = position - pos;
            parentOffsetPos = Vector3.Transform(parentOffsetPos, rotMat);
        }

        public void RemovePhysicsParent()
        {
            Vector3 tmpRot, tmp, tmpScl;

            tmpRot = getRotation(false, true);
            tmp = getPosition(true);
            tmpScl = getScale();

            parentOffsetPos = Vector3.Zero;
            parentOffsetRot = Vector3.Zero;
            parentOrigonalScl = Vector3.Zero;

            physicsParent = null;

            Position(tmp);
            Rotate(tmpRot);
            setScale(tmpScl);
        }

        /// <summary>
        /// Checks the hierarchy of parent entities. There should be no loop.
        /// </summary>
        /// <param name="parent_">The entity to check for parent loops</param>
        /// <returns></returns>
        private bool checkParent(Entity parent_)
        {
            while (parent_ != null)
            {
                if (parent_ == this)
                {
                    return false;
                }

                parent_ = parent_.parent;
            }

            return true;
        }

        /// <summary>
        /// Get the parent entity.
        /// </summary>
        /// <returns>The parent entity.</returns>
        public Entity getParent()
        {
            return parent;
        }

        /// <summary>
        /// Get the physics parent entity.
        /// </summary>
        /// <returns>The physics parent entity.</returns>
        public BEPUphysics.Entities.Entity GetPhysicsParent()
        {
            return physicsParent;
        }

        /// <summary>
        /// Set the position for the entity.
        /// </summary>
        /// <param name="position_">The 3D-Vector of the position.</param>
        public void Position(Vector3 position_)
        {
            if (!isPhysicsEnabled)
            {
                if (parent != null || physicsParent != null)
                {
                    parentOffsetPos = position_;
                }

                position = position_;
            }
            else
            {
                if(!isPhysicsShape)
                    physicsEntity.Position = position_;
                else
                    physicsCompoundBody.Position = position_;
            }
        }

        /// <summary>
        /// Set the position for the entity.
        /// </summary>
        /// <param name="X">X - Position.</param>
        /// <param name="Y">Y - Position.</param>
        /// <param name="Z">Z - Position.</param>
        public void Position(float X, float Y, float Z)
        {
            Vector3 position_ = new Vector3(X, Y, Z);

            Position(position_);
        }

        /// <summary>
        /// Move entitiy by offset.
        /// </summary>
        /// <param name="move_">3D-Vector containig the offset.</param>
        public void Move(Vector3 move_)
        {
            Matrix rMat = Matrix.CreateFromYawPitchRoll(getYaw(true, true), getPitch(true, true), getRoll(true, true));

            if (physicsParent == null)
                move_ = Vector3.Transform(move_, rMat);

            if (parent != null || physicsParent != null)
                parentOffsetPos += move_;

            position += move_;
        }

        /// <summary>
        /// Move entity by offset.
        /// </summary>
        /// <param name="X">Move the X-Axis.</param>
        /// <param name="Y">Move the Y-Axis.</param>
        /// <param name="Z">Move the Z-Axis.</param>
        public void Move(float X, float Y, float Z)
        {
            Vector3 move_ = new Vector3(X, Y, Z);

            Move(move_);
        }

        /// <summary>
        /// Move entitiy in the absolute axis.
        /// </summary>
        /// <param name="translation_">3D-Vector containing the translation.</param>
        public void Translate(Vector3 translation_)
        {
            if (parent != null || physicsParent != null)
                parentOffsetPos += translation_;

            position += translation_;
        }

        /// <summary>
        /// Move entity in the absolute axis.
        /// </summary>
        /// <param name="X">Move the X-Axis.</param>
        /// <param name="Y">Move the Y-Axis.</param>
        /// <param name="Z">Move the Z-Axis.</param>
        public void Translate(float X, float Y, float Z)
        {
            Vector3 translation_ = new Vector3(X, Y, Z);

            if (parent != null || physicsParent != null)
                parentOffsetPos += translation_;

            position += translation_;
        }

        /// <summary>
        /// Get the current position.
        /// </summary>
        /// <returns>3D-Vector with the current position.</returns>
        public Vector3 getPosition()
        {
            if (!isPhysicsEnabled)
            {
                if (parent != null || physicsParent != null)
                {
                    return parentOffsetPos;
                }
                return position;
            }
            else
            {
                if(!isPhysicsShape)
                    return physicsEntity.Position;
                return physicsCompoundBody.Position;
            }
        }

        /// <summary>
        /// Get the current position.
        /// </summary>
        /// <param name="world">Get a world relevant position (true) or just the last settet position (false).</param>
        /// <returns>3D-Vector with the current position.</returns>
        public Vector3 getPosition(bool world)
        {
            if (world)
            {
                Matrix rot;
                if (physicsParent == null)
                {
                    if (parent != null)
                    {

                        rot = Matrix.CreateFromYawPitchRoll(parent.getYaw(true, true), parent.getPitch(true, true), parent.getRoll(true, true));

                        return parent.getPosition(true) + Vector3.Transform(parentOffsetPos * parent.getScale(),rot);
                    }

                    return position;
                }
                else
                {
                    Vector3 scale, pos;
                    Quaternion quat;

                    physicsParent.WorldTransform.Decompose(out scale, out quat, out pos);
                    rot = Matrix.CreateFromQuaternion(quat);

                    return pos + Vector3.Transform(parentOffsetPos, rot);
                }
            }
            else
            {
                return getPosition();
            }
        }

        /// <summary>
        /// Get the current position.
        /// </summary>
        /// <param name="world">Get a world relevant position (true) or just the last settet position (false).</param>
        /// <param name="ignoreScale">Ignore the parent's scale for the world position (true). </param>
        /// <returns>3D-Vector with the current position.</returns>
        public Vector3 getPosition(bool world, bool ignoreScale)
        {
            if (ignoreScale)
            {
                if (world)
                {
                    Matrix rot;
                    if (physicsParent == null)
                    {
                        if (parent != null)
                        {

                            rot = Matrix.CreateFromYawPitchRoll(parent.getYaw(true, true), parent.getPitch(true, true), parent.getRoll(true, true));

                            return parent.getPosition(true) + Vector3.Transform(parentOffsetPos, rot);
                        }

                        return position;
                    }
                    else
                    {
                        Vector3 scale, pos;
                        Quaternion quat;

                        physicsParent.WorldTransform.Decompose(out scale, out quat, out pos);
                        rot = Matrix.CreateFromQuaternion(quat);

                        return pos + Vector3.Transform(parentOffsetPos, rot);
                    }
                }
                else
                {
                    if (parent != null)
                    {
                        return parentOffsetPos;
                    }

                    return position;
                }
            }
            else
            {
                return getPosition(world);
            }
        }

        /// <summary>
        /// Set the rotation for this entity. This takes the angles in degrees.
        /// </summary>
        /// <param name="rotation_">3D-Vector with the rotation for the entity.</param>
        public void Rotate(Vector3 rotation_)
        {
            if (parent != null || physicsParent != null)
            {
                parentOffsetRot.X = MathHelper.ToRadians(rotation_.X);
                parentOffsetRot.Y = MathHelper.ToRadians(rotation_.Y);
                parentOffsetRot.Z = MathHelper.ToRadians(rotation_.Z);
            }

            rotation.X = MathHelper.ToRadians(rotation_.X);
            rotation.Y = MathHelper.ToRadians(rotation_.Y);
            rotation.Z = MathHelper.ToRadians(rotation_.Z);
        }

        /// <summary>
        /// Set the rotation for this entity. This takes the angles in degrees.
        /// </summary>
        /// <param name="X">Rotation for the X-Axis.</param>
        /// <param name="Y">Rotation for the Y-Axis.</param>
        /// <param name="Z">Rotation for the Z-Axis.</param>
        public void Rotate(float X, float Y, float Z)
        {
            if (parent != null || physicsParent != null)
            {
                parentOffsetRot.X = MathHelper.ToRadians(X);
                parentOffsetRot.Y = MathHelper.ToRadians(Y);
                parentOffsetRot.Z = MathHelper.ToRadians(Z);
            }

            rotation.X = MathHelper.ToRadians(X);
            rotation.Y = MathHelper.ToRadians(Y);
            rotation.Z = MathHelper.ToRadians(Z);
        }

        /// <summary>
        /// Set the rotation for this entity with an additive rotation.
        /// </summary>
        /// <param name="rotation_">A 3D-Vector with the additive rotations.</param>
        public void Turn(Vector3 rotation_)
        {
            if (parent != null || physicsParent != null)
            {
                parentOffsetRot.X += MathHelper.ToRadians(rotation_.X);
                parentOffsetRot.Y += MathHelper.ToRadians(rotation_.Y);
                parentOffsetRot.Z += MathHelper.ToRadians(rotation_.Z);
            }

            rotation.X += MathHelper.ToRadians(rotation_.X);
            rotation.Y += MathHelper.ToRadians(rotation_.Y);
            rotation.Z += MathHelper.ToRadians(rotation_.Z);
        }

        /// <summary>
        /// Turn this entity with an additive rotation.
        /// </summary>
        /// <param name="X">Rotation for the X-Axis.</param>
        /// <param name="Y">Rotation for the Y-Axis.</param>
        /// <param name="Z">Rotation for the Z-Axis.</param>
        public void Turn(float X, float Y, float Z)
        {
            if (parent != null || physicsParent != null)
            {
                parentOffsetRot.X += MathHelper.ToRadians(X);
                parentOffsetRot.Y += MathHelper.ToRadians(Y);
                parentOffsetRot.Z += MathHelper.ToRadians(Z);
            }

            rotation.X += MathHelper.ToRadians(X);
            rotation.Y += MathHelper.ToRadians(Y);
            rotation.Z += MathHelper.ToRadians(Z);
        }

        /// <summary>
        /// Get the rotation for this entity as degrees.
        /// </summary>
        /// <returns>The current rotation for the entity as a 3D-Vector.</returns>
        public Vector3 getRotation()
        {
            return new Vector3(getPitch(), getYaw(), getRoll());
        }

        /// <summary>
        /// Get the rotation for this entity.
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <returns>The current rotation for the entity as a 3D-Vector.</returns>
        public Vector3 getRotation(bool radians)
        {
            return new Vector3(getPitch(radians), getYaw(radians), getRoll(radians));
        }

        /// <summary>
        /// Get the rotation for this entity.
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <param name="world">The relevant world rotation, this works parent-aware.</param>
        /// <returns>The current rotation for the entity as a 3D-Vector.</returns>
        public Vector3 getRotation(bool radians, bool world)
        {
            return new Vector3(getPitch(radians, world), getYaw(radians, world), getRoll(radians, world));
        }

        /// <summary>
        /// Get the pitch rotation for this entity.
        /// </summary>
        /// <returns>The current pitch angle as degrees.</returns>
        public float getPitch()
        {
            if (parent != null)
            {
                return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.X));
            }

            return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.X));
        }

        /// <summary>
        /// Get the pitch rotation for this entity.
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <returns>The current pitch angle.</returns>
        public float getPitch(bool radians)
        {
            if (radians)
            {
                if (parent != null)
                {
                    return MathHelper.WrapAngle(parentOffsetRot.X);
                }

                return MathHelper.WrapAngle(rotation.X);
            }
            else
            {
                if (parent != null)
                {
                    return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.X));
                }

                return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.X));
            }
        }

        /// <summary>
        /// Get the pitch rotation for this entity.
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <param name="world">The relevant world rotation, this works parent-aware.</param>
        /// <returns>The current pitch angle.</returns>
        public float getPitch(bool radians, bool world)
        {
            if (radians)
            {
                if (physicsParent == null)
                {
                    if (parent != null)
                    {
                        if (world)
                        {
                            return MathHelper.WrapAngle(parentOffsetRot.X + parent.getRotation(true, true).X);
                        }

                        return MathHelper.WrapAngle(parentOffsetRot.X);
                    }

                    return MathHelper.WrapAngle(rotation.X);
                }
                else
                {
                    Vector3 tmpScl, tmpPos;
                    Quaternion q;
                    physicsParent.WorldTransform.Decompose(out tmpScl, out q, out tmpPos);
                    return MathHelper.WrapAngle(parentOffsetRot.X + QuaternionToEuler(q).Z);
                }
            }
            else
            {
                if (physicsParent == null)
                {
                    if (parent != null)
                    {
                        if (world)
                        {
                            return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.X + parent.getRotation(true, true).X));
                        }

                        return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.X));
                    }

                    return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.X));
                }
                else
                {
                    Vector3 tmpScl, tmpPos;
                    Quaternion q;
                    physicsParent.WorldTransform.Decompose(out tmpScl, out q, out tmpPos);
                    return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.X + QuaternionToEuler(q).Z));
                }
            }
        }

        /// <summary>
        /// Get the yaw rotation for this entity.
        /// </summary>
        /// <returns>The current yaw angle.</returns>
        public float getYaw()
        {
            if (parent != null)
            {
                return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Y));
            }

            return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.Y));
        }

        /// <summary>
        /// Get the yaw rotation for this entity.
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <returns>The current yaw angle.</returns>
        public float getYaw(bool radians)
        {
            if (radians)
            {
                if (parent != null)
                {
                    return MathHelper.WrapAngle(parentOffsetRot.Y);
                }

                return MathHelper.WrapAngle(rotation.Y);
            }
            else
            {
                if (parent != null)
                {
                    return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Y));
                }

                return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.Y));
            }
        }

        /// <summary>
        /// Get the yaw rotation for this entity.
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <param name="world">The relevant world rotation, this works parent-aware.</param>
        /// <returns>The current yaw angle.</returns>
        public float getYaw(bool radians, bool world)
        {
            if (radians)
            {
                if (physicsParent == null)
                {
                    if (parent != null)
                    {
                        if (world)
                        {
                            return MathHelper.WrapAngle(parentOffsetRot.Y + parent.getRotation(true, true).Y);
                        }

                        return MathHelper.WrapAngle(parentOffsetRot.Y);
                    }

                    return MathHelper.WrapAngle(rotation.Y);
                }
                else
                {
                    Vector3 tmpScl, tmpPos;
                    Quaternion q;
                    physicsParent.WorldTransform.Decompose(out tmpScl, out q, out tmpPos);
                    return MathHelper.WrapAngle(parentOffsetRot.Y + QuaternionToEuler(q).X);
                }
            }
            else
            {
                if (physicsParent == null)
                {
                    if (parent != null)
                    {
                        if (world)
                        {
                            return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Y + parent.getRotation(true, true).Y));
                        }

                        return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Y));
                    }

                    return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.Y));
                }
                else
                {
                    Vector3 tmpScl, tmpPos;
                    Quaternion q;
                    physicsParent.WorldTransform.Decompose(out tmpScl, out q, out tmpPos);
                    return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Y + QuaternionToEuler(q).X));
                }
            }
        }

        /// <summary>
        /// Get the roll rotation for this entity.
        /// </summary>
        /// <returns>The current roll angle.</returns>
        public float getRoll()
        {
            if (parent != null)
            {
                return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Z));
            }

            return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.Z));
        }

        /// <summary>
        /// Get the roll rotation for this entity
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <returns>The current roll angle.</returns>
        public float getRoll(bool radians)
        {
            if (radians)
            {
                if (parent != null)
                {
                    return MathHelper.WrapAngle(parentOffsetRot.Z);
                }

                return MathHelper.WrapAngle(rotation.Z);
            }
            else
            {
                if (parent != null)
                {
                    return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Z));
                }

                return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.Z));
            }
        }

        /// <summary>
        /// Get the roll rotation for this entity.
        /// </summary>
        /// <param name="radians">If true, it will return the rotation as radians, otherwise as degrees.</param>
        /// <param name="world">The relevant world rotation, this works parent-aware.</param>
        /// <returns>The current roll angle.</returns>
        public float getRoll(bool radians, bool world)
        {
            if (radians)
            {
                if (physicsParent == null)
                {
                    if (parent != null)
                    {
                        if (world)
                        {
                            return MathHelper.WrapAngle(parentOffsetRot.Z + parent.getRotation(true, true).Z);
                        }

                        return MathHelper.WrapAngle(parentOffsetRot.Z);
                    }

                    return MathHelper.WrapAngle(rotation.Z);
                }
                else
                {
                    Vector3 tmpScl, tmpPos;
                    Quaternion q;
                    physicsParent.WorldTransform.Decompose(out tmpScl, out q, out tmpPos);
                    return MathHelper.WrapAngle(parentOffsetRot.Z + QuaternionToEuler(q).Y);
                }
            }
            else
            {
                if (physicsParent == null)
                {
                    if (parent != null)
                    {
                        if (world)
                        {
                            return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Z + parent.getRotation(true, true).Z));
                        }

                        return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Z));
                    }

                    return MathHelper.ToDegrees(MathHelper.WrapAngle(rotation.Z));
                }
                else
                {
                    Vector3 tmpScl, tmpPos;
                    Quaternion q;
                    physicsParent.WorldTransform.Decompose(out tmpScl, out q, out tmpPos);
                    return MathHelper.ToDegrees(MathHelper.WrapAngle(parentOffsetRot.Z + QuaternionToEuler(q).Y));
                }
            }
        }

        /// <summary>
        /// Return the 4x4 Rotation Matrix for this Entity.
        /// </summary>
        /// <returns>A 4x4 Rotation Matrix.</returns>
        public Matrix getRotationMatrix()
        {
            if (physicsEntity == null || !isPhysicsEnabled)
            {
                return Matrix.CreateFromYawPitchRoll(getYaw(true, true), getPitch(true, true), getRoll(true, true));
            }
            else
            {
                Quaternion q;
                Vector3 pos, scl;
                physicsEntity.WorldTransform.Decompose(out scl, out q, out pos);
                return Matrix.CreateFromQuaternion(q);
            }
        }

        /// <summary>
        /// Set the scale of the entity. This is relative to its parent entity.
        /// </summary>
        /// <param name="scale_">The 3D-Vector with the new scales.</param>
        public void setScale(Vector3 scale_)
        {
            scale = scale_;
        }

        /// <summary>
        /// Set the scale of the entity. This is relative to its parent entity.
        /// </summary>
        /// <param name="X">The scale for the X-Axis.</param>
        /// <param name="Y">The scale for the Y-Axis.</param>
        /// <param name="Z">The scale for the Z-Axis.</param>
        public void setScale(float X, float Y, float Z)
        {
            scale = new Vector3(X, Y, Z);
        }

        /// <summary>
        /// Get the scaling of the entity. Parent-aware.
        /// </summary>
        /// <returns>3D-Vector with the scale.</returns>
        public Vector3 getScale()
        {
            if (parent != null)
            {
                return scale * (parent.getScale() / parentOrigonalScl);
            }

            return scale;
        }

        /// <summary>
        /// Returns the Full Transformation of this Entity.
        /// </summary>
        /// <returns>A transformation Matrix.</returns>
        public Matrix GetFullTransformation()
        {
            Matrix tmpRet = Matrix.Identity;

            if (!isPhysicsEnabled)
            {
                if (parent != null)
                {
                    Matrix parentMatrix = Matrix.CreateFromYawPitchRoll(parent.getYaw(true, true), parent.getPitch(true, true), parent.getRoll(true, true));

                    tmpRet = CreateCustomScale(getScale()) * Matrix.CreateFromAxisAngle(Vector3.Up, parent.getYaw(true, true) + getYaw(true, false)) * Matrix.CreateFromAxisAngle(parentMatrix.Right, parent.getPitch(true, true) + getPitch(true, false)) * Matrix.CreateFromAxisAngle(parentMatrix.Backward, parent.getRoll(true, true) + getRoll(true, false)) * Matrix.CreateTranslation(getPosition(true));
                }
                else
                {
                    // If nothing changed, return prev calc
                    bool anythingChanged = false;

                    // Recalculate only if changed
                    Vector3 scl = getScale();
                    if (worldTransform == defaultWorldTransform ||
                        scl != previousScale)
                    {
                        previousScale = scl;
                        previousScaleMatrix = CreateCustomScale(scl);

                        anythingChanged = true;
                    }

                    Vector3 rot = new Vector3(getPitch(true, true), getYaw(true, true), getRoll(true, true));
                    if (worldTransform == defaultWorldTransform ||
                        rot != previousRotation)
                    {
                        previousRotation = rot;
                        previousRotationMatrix = Matrix.CreateFromYawPitchRoll(rot.Y, rot.X, rot.Z);

                        anythingChanged = true;
                    }

                    Vector3 trans = getPosition(true);
                    if (worldTransform == defaultWorldTransform ||
                        trans != previousTranslation)
                    {
                        previousTranslation = trans;
                        previousTranslationMatrix = Matrix.CreateTranslation(trans);

                        anythingChanged = true;
                    }

                    if (worldTransform == defaultWorldTransform ||
                        anythingChanged)
                    {
                        // World = (Scl * Rot) * Pos
                        worldTransform = previousScaleMatrix * previousRotationMatrix * previousTranslationMatrix;
                    }

                    tmpRet = worldTransform;
                }
            }
            else
            {
                Vector3 scale, pos;
                Quaternion quat;

                if(!isPhysicsShape)
                {
                    physicsEntity.WorldTransform.Decompose(out scale, out quat, out pos);
                    pos += Vector3.Transform(physicsPositionOffset, quat);

                    tmpRet = Matrix.CreateScale(scale) * Matrix.CreateFromQuaternion(quat) * Matrix.CreateTranslation(pos);
                }
                else
                {
                    BEPUphysics.CollisionShapes.CompoundShapeEntry entry = physicsCompoundBody.Shapes[physicsShapeIndex];

                    pos = BEPUphysics.MathExtensions.Matrix3X3.Transform(entry.LocalTransform.Position, physicsCompoundBody.BufferedStates.InterpolatedStates.OrientationMatrix);

                    tmpRet = entry.LocalTransform.OrientationMatrix * physicsCompoundBody.WorldTransform * Matrix.CreateTranslation(pos);
                }
            }

            if (smoothingMovement)
                tmpRet = UpdateSmoothing(tmpRet);

            return tmpRet;
        }

        protected Matrix CreateCustomScale(Vector3 scale_)
        {
            Matrix tmpRet = Matrix.Identity;

            tmpRet.M11 = scale_.X;
            tmpRet.M22 = scale_.Z;
            tmpRet.M33 = scale_.Y;

            return tmpRet;
        }

        /// <summary>
        /// Update the particle emitters and collisions. Has to be called for every Entity if using particle emitters or collisions.
        /// </summary>
        /// <param name="gameTime">Passes GameTime</param>
        public static void Update(GameTime gameTime)
        {
            UpdateEmitters(gameTime);
            UpdateCollisions();
        }

        /// <summary>
        /// Updates all ParticleEmitters.
        /// </summary>
        /// <param name="gameTime"></param>
        public static void UpdateEmitters(GameTime gameTime)
        {
            for (int i = 0; i < ParticleEmitters.Count; i++)
            {
                if (gameTime.TotalGameTime - ParticleEmitters[i].emitingStarted < ParticleEmitters[i].particleLifeTime)
                {
                    for (int a = 0; a < 2; a++)
                    {
                        ParticleEmitters[i].ParticleSystem.AddParticle(ParticleEmitters[i].getPosition(true), Vector3.Zero);
                    }
                }
                else
                {
                    ParticleEmitters.Remove(ParticleEmitters[i]);
                    i--;
                }
            }
        }

        private Matrix UpdateSmoothing(Matrix currentMatrix)
        {
            if (SmoothingMovement)
            {
                smoothMovementCount++;

                if (smoothMovementCount < smoothMovementTicks)
                {
                    float tick = (float)smoothMovementCount / smoothMovementTicks;

                    Quaternion rot, endRot, tmpQuat;
                    Vector3 pos, endPos, tmpScl;

                    startSmoothMatrix.Decompose(out tmpScl, out rot, out pos);

                    Vector3 scl;
                    currentMatrix.Decompose(out scl, out endRot, out endPos);

                    Vector3 mixedPosition = Vector3.SmoothStep(pos, endPos, tick);
                    

                    tmpQuat = Quaternion.Slerp(rot, endRot, tick);

                    startSmoothMatrix = Matrix.CreateScale(Vector3.SmoothStep(tmpScl, scl, tick)) * Matrix.CreateFromQuaternion(tmpQuat) * Matrix.CreateTranslation(mixedPosition);

                    return startSmoothMatrix;
                }
            }

            SmoothingMovement = false;
            return currentMatrix;
        }

        /// <summary>
        /// Adds this entity to the collision engine with specific collision types.
        /// </summary>
        /// <param name="collisionType_">The collision type of this entity.</param>
        /// <param name="minBox">The length from the origin to the MinPoint of the CollisionBox.</param>
        /// <param name="maxBox">The length from the origin to the MaxPoiint of the CollisionBox.</param>
        public void HasCollision(int collisionType_, float minBox, float maxBox)
        {
            box = new Collision.CollisionBox(minBox, maxBox);
            collisionType = collisionType_;
            lastPosition = getPosition(true);

            CollisionEntities.Add(this);
        }

        /// <summary>
        /// Adds this entity to the collision engine with specific friction and colliison types.
        /// </summary>
        /// <param name="collisionType_">The collision type of this entity.</param>
        /// <param name="minBox">The length from the origin to the MinPoint of the CollisionBox.</param>
        /// <param name="maxBox">The length from the origin to the MaxPoiint of the CollisionBox.</param>
        /// <param name="friction_">The friction value of this entity.</param>
        /// <param name="bump_">The bump value of this entity.</param>
        public void HasCollision(int collisionType_, float minBox, float maxBox, float friction_, float bump_)
        {
            box = new Collision.CollisionBox(minBox, maxBox);
            collisionType = collisionType_;
            lastPosition = getPosition(true);
            friction = friction_;
            bump = bump_;

            CollisionEntities.Add(this);
        }

        /// <summary>
        /// Adds this entity to the collision engine with specific collision types.
        /// </summary>
        /// <param name="collisionType_">The collision type of this entity.</param>
        /// <param name="minBox">The length from the origin to the MinPoint of the CollisionBox.</param>
        /// <param name="maxBox">The length from the origin to the MaxPoiint of the CollisionBox.</param>
        public void HasCollision(int collisionType_, Vector3 minBox, Vector3 maxBox)
        {
            box = new Collision.CollisionBox(minBox, maxBox);
            collisionType = collisionType_;

            lastPosition = getPosition(true);

            CollisionEntities.Add(this);
        }

        /// <summary>
        /// Adds this entity to the collision engine with specific friction and colliison types.
        /// </summary>
        /// <param name="collisionType_">The collision type of this entity.</param>
        /// <param name="minBox">The length from the origin to the MinPoint of the CollisionBox.</param>
        /// <param name="maxBox">The length from the origin to the MaxPoiint of the CollisionBox.</param>
        /// <param name="friction_">The friction value of this entity.</param>
        /// <param name="bump_">The bump value of this entity.</param>
        public void HasCollision(int collisionType_, Vector3 minBox, Vector3 maxBox, float friction_, float bump_)
        {
            box = new Collision.CollisionBox(minBox, maxBox);
            collisionType = collisionType_;
            lastPosition = getPosition(true);
            friction = friction_;
            bump = bump_;

            CollisionEntities.Add(this);
        }

        /// <summary>
        /// Removes this entity from the collision engine.
        /// </summary>
        public void RemoveCollision()
        {
            box = null;

            CollisionEntities.Remove(this);

            lastPosition = Vector3.Zero;
        }

        /// <summary>
        /// Updates every Entity for their collision and let them slide against the meshes in the current collision engine.
        /// </summary>
        public static void UpdateCollisions()
        {
            foreach (Entity selectedEntity in CollisionEntities)
            {
                selectedEntity.collisionEvents.Clear();

                foreach (Collisions selectedCollison in Engine.AllCollisions)
                {
                    if (selectedCollison.Entity1 == selectedEntity.collisionType ||
                        selectedCollison.Entity2 == selectedEntity.collisionType)
                    {
                        foreach (Mesh selectedMesh in Mesh.CollisionMeshes)
                        {
                            if (selectedCollison.Entity1 == selectedMesh.collisionType ||
                        selectedCollison.Entity2 == selectedMesh.collisionType)
                            {
                                Vector3 newPosition;
                                if (CollScene.BoxMove(selectedEntity.box, selectedEntity.lastPosition, selectedEntity.getPosition(true), selectedEntity.friction, selectedEntity.bump, 3, selectedMesh.collisionType, out newPosition))
                                {
                                    selectedEntity.Position(newPosition);
                                }

                                for (int i = 0; i < collisionEvents_.Count; i++)
                                {
                                    selectedEntity.collisionEvents.Add(collisionEvents_[i]);
                                }
                                collisionEvents_.Clear(); 
                            }
                        }
                    }
                }
                selectedEntity.lastPosition = selectedEntity.getPosition(true);
            }
        }

        /// <summary>
        /// Sets the collisiontype for this entity. 
        /// </summary>
        /// <param name="collisionType_">Contains the collision type.</param>
        public void SetCollisionType(int collisionType_)
        {
            collisionType = collisionType_;
        }


        /// <summary>
        /// Gets the collision type for this entity.
        /// </summary>
        /// <returns>Returns the current collision type for this entity.</returns>
        public int GetCollisionType()
        {
            return collisionType;
        }

        /// <summary>
        /// Gets the collisions for this entity.
        /// </summary>
        /// <returns>Returns a list that containes every CollisionEvent for this entity.</returns>
        public List<CollisionEvent> GetCollisions()
        {
            return this.collisionEvents;
        }

        /// <summary>
        /// Checks for a collison between this entity and a specific other.
        /// </summary>
        /// <param name="Entity2">Contains the collision type of the other entity.</param>
        /// <returns>Returns true, if the CollisionEvent of this entity containes a CollisionEvent for both entities.</returns>
        public bool EntitiesCollided(int Entity2)
        {
            foreach (CollisionEvent selectedEvent in collisionEvents)
            {
                if (selectedEvent.collisionPartner == Entity2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Debug draw for Collision Boxes.
        /// </summary>
        /// <param name="gd">The GraphicsDevice.</param>
        public void DrawBox(GraphicsDevice gd)
        {
        }

        public void EnablePhysics()
        {
            isPhysicsEnabled = true;
        }
        public void EnablePhysics(BEPUphysics.Space space, BEPUphysics.Entities.Entity physicsObject)
        {
            isPhysicsEnabled = true;
            physicsEntity = physicsObject;
            space.Add(physicsEntity);
        }

        public void EnablePhysics(BEPUphysics.Space space, BEPUphysics.Entities.Entity physicsObject, bool addToSpace)
        {
            isPhysicsEnabled = true;
            physicsEntity = physicsObject;

            if (addToSpace)
                space.Add(physicsEntity);
        }

        public void EnablePhysics(BEPUphysics.Space space, BEPUphysics.Entities.Entity physicsObject, bool addToSpace, Vector3 positionOffset)
        {
            isPhysicsEnabled = true;
            physicsEntity = physicsObject;

            if (addToSpace)
                space.Add(physicsEntity);

            physicsPositionOffset = positionOffset;
        }

        public void EnablePhysics(BEPUphysics.Entities.Prefabs.CompoundBody compoundBody, int shapeIndex)
        {
            isPhysicsEnabled = true;
            isPhysicsShape = true;
            physicsCompoundBody = compoundBody;
            physicsShapeIndex = shapeIndex;
        }

        public void DisablePhysics()
        {
            Matrix world = GetFullTransformation();

            isPhysicsEnabled = false;

            Position(world.Translation);
        }

        public BEPUphysics.Entities.Entity PhysicsEntity
        {
            get { return physicsEntity; }
            set { physicsEntity = value; }
        }

        public Vector3 QuaternionToEuler(Quaternion q)
        {
            Vector3 v;

            v.X = (float)Math.Atan2(2f * ((q.Y * q.W) - (q.X * q.Z)), 1 - (2 * Math.Pow(q.Y, 2)) - (2 * Math.Pow(q.Z, 2)));
            v.Y = (float)Math.Asin(2f * ((q.X * q.Y) + (q.Z * q.W)));
            v.Z = (float)Math.Atan2(2f * ((q.X * q.W) - (q.Y * q.Z)), 1 - (2 * Math.Pow(q.X, 2)) - (2 * Math.Pow(q.Z, 2)));

            if ((q.X * q.Y) + (q.Z * q.W) == 0.5)
            {
                v.X = (float)(2 * Math.Atan2(q.X, q.W));
                v.Z = 0;
            }

            else if ((q.X * q.Y) + (q.Z * q.W) == -0.5)
            {
                v.X = (float)(-2 * Math.Atan2(q.X, q.W));
                v.Z = 0;
            }

            return v;
        }

        public static Vector3 QuaternionToYawPitchRoll(Quaternion q)
        {
            float yaw, pitch, roll;
            float unit = q.X * q.Y + q.Z * q.W;
            if (unit < -0.49902344f || unit > 0.49902344f) //  North Pole: 0.5000f; South Pole: -0.5000f
            {
                var sign = (float)Math.Sign(unit);
                yaw = sign * 2 * (float)Math.Atan2(q.X, q.W);
                pitch = 0;
                roll = sign * MathHelper.PiOver2;
            }
            else
            {
                float sqx = q.X * q.X;
                float xz = q.X * q.Z;
                float xw = q.X * q.W;
                float sqy = q.Y * q.Y;
                float yw = q.Y * q.W;
                float yz = q.Y * q.Z;
                float sqz = q.Z * q.Z;

                yaw = (float)Math.Atan2(2 * yw - 2 * xz, 1 - 2 * sqy - 2 * sqz);
                pitch = (float)Math.Atan2(2 * xw - 2 * yz, 1 - 2 * sqx - 2 * sqz);
                roll = (float)Math.Asin(2 * unit);
            }

            return new Vector3(yaw, pitch, roll);
        }

        public static List<CollisionEvent> collisionEvents_ = new List<CollisionEvent>();
    }
}
