/*
 * Sets the engine going: the graphics device, the engine's content and render state, one camera,
 * the debug components and the game's managers; each frame updates the engine and draws its scene.
 */
using Engine;
using Engine.DebugTools;
using FIRST_Game.Menu;
using Microsoft.Xna.Framework;

namespace FIRST_Game
{
    /// <summary>
    /// Creates the graphics device manager at the configured resolution. Initialize then gives the
    /// device and content to the engine, creates a camera, registers the debug components and a
    /// ThumbstickClick component with the game, and builds the game and menu managers. Each Update
    /// advances the engine before the base call updates the components, and each Draw renders the
    /// engine's final scene over cornflower blue before the components draw on top.
    /// </summary>
    public class FIRSTGame : Game
    {
        GraphicsDeviceManager graphics;
        GameManager gameManager;
        MenuManager menuManager;

        public FIRSTGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // The preferred size is read when the device is created, so it has to be set here in
            // the constructor rather than in Initialize.
            graphics.PreferredBackBufferWidth = (int)Config.OriginalResolution.X;
            graphics.PreferredBackBufferHeight = (int)Config.OriginalResolution.Y;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            Entity2D.Graphics = graphics;
            Engine.Engine.Initialize(GraphicsDevice, Content);
            new Camera(graphics);

            Engine.Engine.DebugManager = new DebugManager(this);
            Engine.Engine.DebugCommandUI = new DebugCommandUI(this);
            Engine.Engine.NetworkingDebugger = new DebugConsole(this);
            Components.Add(Engine.Engine.DebugManager);
            Components.Add(Engine.Engine.DebugCommandUI);
            Components.Add(Engine.Engine.NetworkingDebugger);
            Components.Add(new ThumbstickClick(this));

            gameManager = new GameManager();
            menuManager = new MenuManager();

            // The base call initializes every component in Components, so it has to come after the
            // Add calls above.
            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            Engine.Engine.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            Engine.Engine.DrawFinalScene(graphics, Color.CornflowerBlue, gameTime);
            base.Draw(gameTime);
        }
    }
}
