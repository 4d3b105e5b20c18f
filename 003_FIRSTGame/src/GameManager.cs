using Engine;
using Engine.Graphics;
using Engine.ProfilerLib;
using Engine.Serialization;
using Engine.UISystem;
using Game;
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
