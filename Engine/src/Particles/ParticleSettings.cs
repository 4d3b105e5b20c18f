/*
 * Holds the tuning values for one kind of particle effect as public fields, each with a default.
 * An unchanged instance describes white particles of size 100 that last one second, take no speed
 * from the horizontal or vertical ranges, and do not spin. Most values come as Min and Max pairs.
 * The class has no logic, so each pair is stored exactly as given, with no check on order or sign.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Engine.Particles
{
    /// <summary>
    /// Every field except TextureName starts with a usable value; TextureName starts null and names
    /// no texture until it is set.
    /// </summary>
    public class ParticleSettings
    {
        /// <summary>
        /// Name of the texture used to render particles.
        /// </summary>
        public string TextureName = null;


        /// <summary>
        /// Maximum number of particles that will ever be displayed at
        /// the same time.
        /// </summary>
        public int MaxParticles = 100;


        /// <summary>
        /// How long these particles will last for.
        /// </summary>
        public TimeSpan Duration = TimeSpan.FromSeconds(1);


        /// <summary>
        /// If greater than zero, some particles will last a shorter time than others.
        /// </summary>
        public float DurationRandomness = 0;


        /// <summary>
        /// Controls how much particles are influenced by the velocity of the emitter.
        /// </summary>
        public float EmitterVelocitySensitivity = 1;


        /// <summary>
        /// Range of values controlling the particle velocity in the X
        /// direction. Values are chosen randomly, with the min and max
        /// specified by these parameters.
        /// </summary>
        public float MinHorizontalVelocity = 0;
        /// <summary>
        /// Both bounds default to 0, an empty range, so no sideways speed comes from here; bounds
        /// of 2 and 5 would give each particle an X speed from 2 to 5.
        /// </summary>
        public float MaxHorizontalVelocity = 0;


        /// <summary>
        /// Range of values controlling the particle velocity in the Y
        /// direction. Values are chosen randomly, with the min and max
        /// specified by these parameters.
        /// </summary>
        public float MinVerticalVelocity = 0;
        /// <summary>
        /// Defaults of 0 and 0 likewise give no vertical speed from this range; setting both bounds
        /// to the same value, say 3, gives every particle exactly that speed.
        /// </summary>
        public float MaxVerticalVelocity = 0;


        /// <summary>
        /// Constant acceleration used to simulate gravity.
        /// </summary>
        public Vector3 Gravity = Vector3.Zero;


        /// <summary>
        /// Controls how the particle velocity will change over the lifetime of the particle. For 
        /// values lower than 1 the particle will reduce in velocity over time. A value of 1 means that
        /// the particle will not change velocity over time. A value over 1 means that the particle will gain
        /// velocity overtime.
        /// </summary>
        public float EndVelocity = 1;


        /// <summary>
        /// Range of values controlling the particle color tint. Values are
        /// chosen randomly, with the min and max specified by these
        /// parameters. Color.White does not tint the particle at all.
        /// </summary>
        public Color MinColor = Color.White, MaxColor = Color.White;


        /// <summary>
        /// Range of values controlling how much the particle
        /// rotates as it flies around. Values are chosen randomly,
        /// with the min and max specified by these parameters.
        /// These rotation speeds are measured in radians.
        /// </summary>
        public float MinRotateSpeed = 0;
        /// <summary>
        /// Both default to 0, so particles do not spin; since the unit is radians, a value of about
        /// 6.28 is one full turn.
        /// </summary>
        public float MaxRotateSpeed = 0;


        /// <summary>
        /// Range of values controlling how fast the particles
        /// grow when they are first created. Values are chosen
        /// randomly, with the min and max specified by these
        /// parameters. A size of 100 is normal, while 200 is
        /// twice normal, etc.
        /// </summary>
        public float MinStartSize = 100, MaxStartSize = 100;


        /// <summary>
        /// Range of values controlling how quickly the particles
        /// shrink when they are near the end of their lives.
        /// Values are chosen randomly, with the min and max
        /// specified by these parameters. A size of 100 is normal,
        /// 50 is half size, 0 means the particle will completely
        /// disappear at the end of its life, etc.
        /// </summary>
        public float MinEndSize = 100, MaxEndSize = 100;


        /// <summary>
        /// Alpha blending settings.
        /// </summary>
        public BlendState BlendState = BlendState.NonPremultiplied;
    }
}
