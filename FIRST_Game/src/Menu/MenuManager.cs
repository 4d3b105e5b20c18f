/*
 * Declares a public class exposing one public, writable boolean flag.
 */
using Engine;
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
