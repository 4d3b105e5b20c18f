/*
 * Lists the three kinds of scene light, visible only inside this assembly.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Engine
{
    internal enum LightType
    {
        Directional,
        Spot,
        Omni,
    }
}
