/*
 * Base of every particle effect: keeps up to MaxParticles particles in a ring, each as four corner
 * vertices holding its start position, velocity, random values and the time it was added. The
 * particle effect moves and sizes them on the GPU from that data and the current time; Update
 * advances the time and retires particles older than Duration, Draw uploads the new ones.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Engine.Particles
{
    public abstract class ParticleSystem
    {
        /// <summary>
        /// Every particle system joins this list when it is created; Engine updates and draws them.
        /// </summary>
        public static List<ParticleSystem> ParticleSystems = new List<ParticleSystem>();

        static Random random = new Random();

        ParticleSettings settings = new ParticleSettings();
        ParticleVertex[] particles;

        Effect particleEffect;
        Texture2D texture;
        DynamicVertexBuffer vertexBuffer;
        IndexBuffer indexBuffer;

        // The active particles are the activeCount slots from firstActive on, wrapping around; the
        // last newCount of them are not yet in the vertex buffer.
        int firstActive = 0;
        int activeCount = 0;
        int newCount = 0;

        // Seconds of game time this system has been updated for.
        float currentTime = 0;

        protected ParticleSystem()
        {
            InitializeSettings(settings);

            particles = new ParticleVertex[settings.MaxParticles * 4];
            for (int i = 0; i < settings.MaxParticles; i++)
            {
                particles[i * 4 + 0].Corner = new Short2(-1, -1);
                particles[i * 4 + 1].Corner = new Short2(1, -1);
                particles[i * 4 + 2].Corner = new Short2(1, 1);
                particles[i * 4 + 3].Corner = new Short2(-1, 1);
            }

            ParticleSystems.Add(this);
        }

        /// <summary>
        /// Fills the settings of this kind of particle effect; called once when the system is created.
        /// </summary>
        public abstract void InitializeSettings(ParticleSettings settings);

        /// <summary>
        /// Adds a particle at position, moving with the emitter's velocity scaled by
        /// EmitterVelocitySensitivity plus random speeds from the settings. Does nothing when all
        /// MaxParticles are in use.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (activeCount == settings.MaxParticles)
                return;

            velocity *= settings.EmitterVelocitySensitivity;

            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;
            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            Color randomValues = new Color((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256));

            int slot = (firstActive + activeCount) % settings.MaxParticles;
            for (int i = 0; i < 4; i++)
            {
                particles[slot * 4 + i].Position = position;
                particles[slot * 4 + i].Velocity = velocity;
                particles[slot * 4 + i].Random = randomValues;
                particles[slot * 4 + i].Time = currentTime;
            }

            activeCount++;
            newCount++;
        }

        /// <summary>
        /// Advances the particles' time and retires those older than Duration.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            float duration = (float)settings.Duration.TotalSeconds;
            while (activeCount > 0 && currentTime - particles[firstActive * 4].Time >= duration)
            {
                firstActive = (firstActive + 1) % settings.MaxParticles;
                activeCount--;
            }
            newCount = Math.Min(newCount, activeCount);
        }

        /// <summary>
        /// Draws the particles for camera; the first call loads the effect and texture and creates
        /// the buffers.
        /// </summary>
        public void Draw(Camera camera, GraphicsDevice device, GameTime gameTime)
        {
            if (particleEffect == null)
            {
                particleEffect = Engine.Kontent.GetEffect("Special Shaders\\ParticleEffect");
                texture = Engine.Kontent.GetTexture2D(settings.TextureName);

                vertexBuffer = new DynamicVertexBuffer(device, ParticleVertex.VertexDeclaration, settings.MaxParticles * 4, BufferUsage.WriteOnly);

                ushort[] indices = new ushort[settings.MaxParticles * 6];
                for (int i = 0; i < settings.MaxParticles; i++)
                {
                    indices[i * 6 + 0] = (ushort)(i * 4 + 0);
                    indices[i * 6 + 1] = (ushort)(i * 4 + 1);
                    indices[i * 6 + 2] = (ushort)(i * 4 + 2);
                    indices[i * 6 + 3] = (ushort)(i * 4 + 0);
                    indices[i * 6 + 4] = (ushort)(i * 4 + 2);
                    indices[i * 6 + 5] = (ushort)(i * 4 + 3);
                }
                indexBuffer = new IndexBuffer(device, IndexElementSize.SixteenBits, indices.Length, BufferUsage.WriteOnly);
                indexBuffer.SetData(indices);

                // Every particle is new to a buffer that was just created.
                newCount = activeCount;
            }

            if (newCount > 0)
            {
                int firstNew = (firstActive + activeCount - newCount) % settings.MaxParticles;
                int untilEnd = Math.Min(newCount, settings.MaxParticles - firstNew);
                vertexBuffer.SetData(firstNew * 4 * ParticleVertex.SizeInBytes, particles, firstNew * 4, untilEnd * 4, ParticleVertex.SizeInBytes, SetDataOptions.NoOverwrite);
                if (untilEnd < newCount)
                    vertexBuffer.SetData(0, particles, 0, (newCount - untilEnd) * 4, ParticleVertex.SizeInBytes, SetDataOptions.NoOverwrite);
                newCount = 0;
            }

            if (activeCount == 0)
                return;

            BlendState previousBlendState = device.BlendState;
            DepthStencilState previousDepthStencilState = device.DepthStencilState;
            RasterizerState previousRasterizerState = device.RasterizerState;
            device.BlendState = settings.BlendState;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;
            device.SamplerStates[0] = SamplerState.LinearClamp;

            // The effect may be shared with other particle systems, so every parameter is set each draw.
            particleEffect.Parameters["View"].SetValue(camera.view);
            particleEffect.Parameters["Projection"].SetValue(camera.project);
            particleEffect.Parameters["CurrentTime"].SetValue(currentTime);
            particleEffect.Parameters["Duration"].SetValue((float)settings.Duration.TotalSeconds);
            particleEffect.Parameters["DurationRandomness"].SetValue(settings.DurationRandomness);
            particleEffect.Parameters["Gravity"].SetValue(settings.Gravity);
            particleEffect.Parameters["EndVelocity"].SetValue(settings.EndVelocity);
            particleEffect.Parameters["MinColor"].SetValue(settings.MinColor.ToVector4());
            particleEffect.Parameters["MaxColor"].SetValue(settings.MaxColor.ToVector4());
            particleEffect.Parameters["RotateSpeed"].SetValue(new Vector2(settings.MinRotateSpeed, settings.MaxRotateSpeed));
            particleEffect.Parameters["StartSize"].SetValue(new Vector2(settings.MinStartSize, settings.MaxStartSize));
            particleEffect.Parameters["EndSize"].SetValue(new Vector2(settings.MinEndSize, settings.MaxEndSize));
            particleEffect.Parameters["Texture"].SetValue(texture);

            device.SetVertexBuffer(vertexBuffer);
            device.Indices = indexBuffer;

            foreach (EffectPass pass in particleEffect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // The active slots may wrap around the end of the ring into a second range.
                int untilEnd = Math.Min(activeCount, settings.MaxParticles - firstActive);
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, firstActive * 6, untilEnd * 2);
                if (untilEnd < activeCount)
                    device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, (activeCount - untilEnd) * 2);
            }

            device.BlendState = previousBlendState;
            device.DepthStencilState = previousDepthStencilState;
            device.RasterizerState = previousRasterizerState;
        }
    }
}
