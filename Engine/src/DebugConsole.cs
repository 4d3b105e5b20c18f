#region File Description
//-----------------------------------------------------------------------------
// DebugConsole.cs
//
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Engine
{
    /// <summary>
    /// DebugConsole for debugging networking amongst other things
    /// </summary>
    public class DebugConsole : DrawableGameComponent
    {
        /// <summary>
        /// Created in LoadContent and used in Draw, so Draw only works once LoadContent has run.
        /// </summary>
        SpriteBatch spriteBatch;
        SpriteFont debugConsoleFont;
        bool hidden;
        /// <summary>
        /// Grows by a fixed 16 on each Update call, whatever the elapsed game time is, so how often
        /// it refreshes depends on how many updates run.
        /// </summary>
        int updateTimer = 0;

        /// <summary>
        /// Stays null until the first timed refresh, so until then Draw shows the "Unused asset
        /// count: " label with no value after it.
        /// </summary>
        string unusedAssetCount;
        string networkBytesSent;
        string networkBytesRecieved;

        string localRobotAuthority;
        string remoteRobotAuthority;

        public DebugConsole(Game game)
            : base(game)
        {
          
        }

        protected override void LoadContent()
        {
            // Hide the console
            hidden = true;
            // Load spritebatch
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Load font
            debugConsoleFont = Engine.Kontent.GetFont("TimerFont");
        }

        public override void Update(GameTime gameTime)
        {
            updateTimer += 16;

            // The first refresh comes on the 626th Update call, because 625 × 16 is exactly 10000
            // and does not pass the test but 626 × 16 = 10016 does. The reset to 0 restarts the
            // wait.
            if (updateTimer > 10000)
            {
                unusedAssetCount = Engine.Kontent.getUnusedAssetCount().ToString();
                updateTimer = 0;
            }

            // The network byte counters and the two authority values are refreshed on every Update
            // call, unlike the asset count.
            networkBytesSent = Engine.NetworkingBytesSent.ToString();
            networkBytesRecieved = Engine.NetworkingBytesRecieved.ToString();

            localRobotAuthority = Engine.LocalRobotAuthority.ToString();
            remoteRobotAuthority = Engine.RemoteRobotAuthority.ToString();
        }

        public override void Draw(GameTime gameTime)
        {
            // Draws five labelled lines at fixed pixel positions in a column 10 pixels from the
            // left edge. They show the strings cached by the last Update.
            spriteBatch.Begin();
            spriteBatch.DrawString(debugConsoleFont, "Unused asset count: " + unusedAssetCount, new Vector2(10, 100), Color.White);

            spriteBatch.DrawString(debugConsoleFont, "Bytes sent: " + networkBytesSent, new Vector2(10, 150), Color.White);
            spriteBatch.DrawString(debugConsoleFont, "Bytes recieved: " + networkBytesRecieved, new Vector2(10, 175), Color.White);

            spriteBatch.DrawString(debugConsoleFont, "Local Robot Authority: " + localRobotAuthority, new Vector2(10, 210), Color.White);
            spriteBatch.DrawString(debugConsoleFont, "Remote Robot Authority: " + remoteRobotAuthority, new Vector2(10, 235), Color.White);

            spriteBatch.End();
        }
    }
}
