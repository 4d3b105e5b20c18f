using Microsoft.Xna.Framework;

namespace Engine.DebugTools
{
    public class DebugCommandUI : DrawableGameComponent
    {
        public DebugCommandUI(Game game) : base(game) { }
    }
}
