/*
 * Sets up shared drawing resources for debug tools and registers itself in Game.Services under its
 * own type so other code can look it up. It has its own ContentManager rooted at "Content".
 * LoadContent creates a SpriteBatch, loads "DebugFont" and builds a one-pixel white texture. These
 * are exposed through read-only properties and are null until LoadContent has run. The component
 * starts disabled and invisible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Engine.DebugTools
{
    public class DebugManager : DrawableGameComponent
    {
        private ContentManager content;
        private SpriteBatch spriteBatch;
        private Texture2D whiteTexture;
        private SpriteFont debugFont;

        public ContentManager Content
        {
            get => content;
            private set => content = value;
        }

        public SpriteBatch SpriteBatch
        {
            get => spriteBatch;
            private set => spriteBatch = value;
        }

        public Texture2D WhiteTexture
        {
            get => whiteTexture;
            private set => whiteTexture = value;
        }
        public SpriteFont DebugFont
        {
            get => debugFont;
            private set => debugFont = value;
        }

        public DebugManager(Game game)
            : base(game)
        {
            // Registration happens in the constructor, so the service can be found before
            // LoadContent runs. GameServiceContainer.AddService throws if a DebugManager is
            // already registered, so a second instance for the same Game fails here.
            Game.Services.AddService(typeof(DebugManager), this);
            Content = new ContentManager(game.Services);
            Content.RootDirectory = "Content";

            // With both flags false the game does not call this component's Update or Draw until
            // other code turns them on.
            Enabled = false;
            Visible = false;

        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            DebugFont = Content.Load<SpriteFont>("DebugFont");
            // A 1×1 texture filled with white, so it can be stretched over any destination
            // rectangle and tinted when drawn.
            WhiteTexture = new Texture2D(GraphicsDevice, 1, 1);
            Color[] data = { Color.White };
            WhiteTexture.SetData(data);


            // Called last, after this component's own resources have been created.
            base.LoadContent();
        }





    }


}
