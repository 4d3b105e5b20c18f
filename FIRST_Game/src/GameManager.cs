/*
 * Declares a public class holding one private XNA PlayerIndex, which identifies a gamepad slot.
 */
using Engine;
using Microsoft.Win32;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FIRST_Game
{
    public class GameManager
    {
        PlayerIndex introManager;
    }
}
