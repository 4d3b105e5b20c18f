using Engine;
using Game;
using Engine.Graphics;
using Engine.MathEx;
using Engine.UISystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FIRST_Game.Menu
{
    public class MenuManager
    {
        public bool extrasMenu;
    }
}
