/*
 * Particle systems as a game uses them: an entity emitting fire through Engine.Update and
 * DrawFinalScene, and the ring of MaxParticles particles that drops what does not fit.
 */
using System;
using Engine;
using Engine.Particles;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    public class ParticleTests
    {
        /// <summary>
        /// Every update advances game time by this 50 ms step.
        /// </summary>
        static readonly TimeSpan Frame = TimeSpan.FromMilliseconds(50);

        /// <summary>
        /// A minimal system of at most three particles, all of size 1, using the fire texture, so
        /// the ring's slots can be traced one by one.
        /// </summary>
        class WhiteDots : ParticleSystem
        {
            public override void InitializeSettings(ParticleSettings settings)
            {
                settings.TextureName = "fire";
                settings.MaxParticles = 3;
                settings.MinStartSize = settings.MaxStartSize = settings.MinEndSize = settings.MaxEndSize = 1;
            }
        }

        static void UpdateUntil(ref TimeSpan total, double seconds)
        {
            // Steps until total is within one tick below the target. From zero, 0.45 s takes 9
            // frames and ends at 450 ms. A target already reached runs no frame, and total carries
            // across calls through ref.
            while (total < TimeSpan.FromSeconds(seconds) - TimeSpan.FromTicks(1))
            {
                total += Frame;
                Engine.Engine.Update(new GameTime(total, Frame));
            }
        }

        /// <summary>
        /// Draws the scene and returns the red of the brightest pixel within radius of where the
        /// camera sees position.
        /// </summary>
        static int DrawAndReadNear(Vector3 position, int radius, TimeSpan total)
        {
            Engine.Engine.DrawFinalScene(TestGame.Graphics, Color.Black, new GameTime(total, Frame));
            Camera camera = Camera.Cameras[0];
            // Positions are projected with an identity world matrix, straight from world position
            // to pixel.
            Vector3 screen = camera.GetViewport().Project(position, camera.project, camera.view, Matrix.Identity);
            Color[] pixels = TestGame.BackBuffer();
            int brightest = 0;
            // Scans a square of 2 * radius + 1 pixels a side on a 1280-wide buffer, so radius 0
            // reads one pixel. The square must lie inside the buffer.
            for (int y = (int)screen.Y - radius; y <= (int)screen.Y + radius; y++)
                for (int x = (int)screen.X - radius; x <= (int)screen.X + radius; x++)
                    brightest = Math.Max(brightest, pixels[y * 1280 + x].R);
            return brightest;
        }

        [Fact]
        public void EmittingEntityShowsFireWhileItsLifetimeLastsAndNothingOnceTheDurationIsOver()
        {
            TestGame.Run(() =>
            {
                FireParticleSystem fire = new FireParticleSystem();
                Entity emitter = new Entity();
                try
                {
                    // Constructing the system is enough to put it in the static ParticleSystems
                    // list.
                    Assert.Contains(fire, ParticleSystem.ParticleSystems);
                    Vector3 position = new Vector3(0, -5, -30);
                    emitter.Position(position);
                    TimeSpan total = TimeSpan.Zero;
                    // The emitter fires for 0.5 s of game time, starting at total, here zero.
                    emitter.Emit(fire, TimeSpan.FromSeconds(0.5), total);

                    UpdateUntil(ref total, 0.45);
                    Assert.Contains(emitter, Entity.ParticleEmitters);
                    // Still inside the emission time, some red appears within 30 pixels of the
                    // emitter's projected position.
                    Assert.True(DrawAndReadNear(position, 30, total) > 0);

                    UpdateUntil(ref total, 0.5);
                    // Once 0.5 s has been reached, the emitter is dropped from the static emitter
                    // list.
                    Assert.DoesNotContain(emitter, Entity.ParticleEmitters);

                    // The last particles came at 0.45 s and last at most the fire's 2 seconds.
                    UpdateUntil(ref total, 2.5);
                    Engine.Engine.DrawFinalScene(TestGame.Graphics, Color.Black, new GameTime(total, Frame));
                    // Every pixel of the back buffer must be black, so no particle is left on
                    // screen.
                    Assert.All(TestGame.BackBuffer(), pixel => Assert.Equal(Color.Black, pixel));
                }
                finally
                {
                    ParticleSystem.ParticleSystems.Remove(fire);
                    // Both static lists are cleaned whatever the outcome, since later tests draw
                    // through the same engine.
                    Entity.ParticleEmitters.Remove(emitter);
                }
            });
        }

        [Fact]
        public void FullRingDropsNewParticlesAndReusesRetiredSlotsAcrossItsEnd()
        {
            TestGame.Run(() =>
            {
                WhiteDots dots = new WhiteDots();
                try
                {
                    Vector3 a = new Vector3(-6, 0, -10), b = new Vector3(-3, 0, -10), c = new Vector3(0, 0, -10);
                    Vector3 d = new Vector3(3, 0, -10), e = new Vector3(6, 0, -10), f = new Vector3(0, 4, -10);
                    TimeSpan total = TimeSpan.Zero;
                    dots.AddParticle(a, Vector3.Zero);
                    dots.AddParticle(b, Vector3.Zero);
                    // Twelve frames bring total to 0.6 s, so a and b are 0.6 s old when c arrives.
                    UpdateUntil(ref total, 0.6);
                    dots.AddParticle(c, Vector3.Zero);
                    // a and b are over a second old and retire; c takes the last slot, d and e the first
                    // two, and f finds the ring full.
                    UpdateUntil(ref total, 1.2);
                    dots.AddParticle(d, Vector3.Zero);
                    dots.AddParticle(e, Vector3.Zero);
                    dots.AddParticle(f, Vector3.Zero);

                    // Each check reads the single pixel under one particle. c, 0.6 s old, only has
                    // to pass 50, while the fresh d and e must pass 200.
                    Assert.True(DrawAndReadNear(c, 0, total) > 50);
                    Assert.True(DrawAndReadNear(d, 0, total) > 200);
                    Assert.True(DrawAndReadNear(e, 0, total) > 200);
                    // Neither f, added to a full ring, nor a, retired, leaves any red.
                    Assert.Equal(0, DrawAndReadNear(f, 0, total));
                    Assert.Equal(0, DrawAndReadNear(a, 0, total));
                }
                finally
                {
                    // Removing the test system keeps it out of later engine updates and draws.
                    ParticleSystem.ParticleSystems.Remove(dots);
                }
            });
        }
    }
}
