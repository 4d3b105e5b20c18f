using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Particles
{
    public abstract class ParticleSystem
    {
        public static List<ParticleSystem> ParticleSystems = new List<ParticleSystem>();
        public abstract void InitializeSettings(ParticleSettings settings);
        public void AddParticle(Vector3 position, Vector3 velocity) { }
        public void Update(GameTime gameTime) { }
        public void Draw(Camera camera, GraphicsDevice device, GameTime gameTime) { }
    }
}
