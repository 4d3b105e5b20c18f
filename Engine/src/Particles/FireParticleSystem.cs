/*
 * Fills the settings for a flame effect: the fire texture, up to 2400 particles that live for
 * about two seconds, upward gravity, and additive blending.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Engine.Particles
{
    /// <summary>
    /// Custom particle system for creating a flame effect.
    /// </summary>
    public class FireParticleSystem : ParticleSystem
    {
        public FireParticleSystem()
        {

        }

        /// <summary>
        /// Sets up the particle system's settings.
        /// </summary>
        public override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "fire";
            settings.MaxParticles = 2400;
            settings.Duration = TimeSpan.FromSeconds(2);
            settings.DurationRandomness = 1;
            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 1.0f;
            settings.MinVerticalVelocity = -0.2f;
            settings.MaxVerticalVelocity = 0.2f;
            // Positive Y gravity speeds the particles upward, so flames rise instead of falling.
            settings.Gravity = new Vector3(0, 15, 0);
            
            // An alpha of 10 to 40 keeps each particle faint; additive blending makes particles
            // brighter where they overlap.
            settings.MinColor = new Color(255, 255, 255, 10);
            settings.MaxColor = new Color(255, 255, 255, 40);

            settings.MinStartSize = 1;
            settings.MaxStartSize = 2;

            // End sizes of 10 to 40, against start sizes of 1 to 2, make each particle swell
            // several times over as it ages.
            settings.MinEndSize = 10;
            settings.MaxEndSize = 40;

            // Use additive blending.
            settings.BlendState = BlendState.Additive;
        }
    }
}
