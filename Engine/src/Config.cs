/*
 * Engine-wide settings.
 */
using Microsoft.Xna.Framework;

namespace Engine
{
    public class Config
    {
        /// <summary>
        /// The resolution the 2D layout is designed for; Entity2D scales positions and sizes by
        /// the back buffer size over this.
        /// </summary>
        public static Vector2 OriginalResolution = new Vector2(1280, 720);
    }
}
