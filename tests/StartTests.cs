/*
 * Runs on the shared game thread after one frame and checks that startup set Kontent, added a
 * camera at the original width, registered the networking debugger and left screen sizing at one.
 */
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartSetsUpEngineCameraAndDebugConsole()
        {
            TestGame.Run(() =>
            {
                Assert.NotNull(Engine.Engine.Kontent);
                Assert.Contains(Camera.Cameras, c => c.GetViewport().Width == (int)Config.OriginalResolution.X);
                Assert.Contains(Engine.Engine.NetworkingDebugger, TestGame.Game.Components);
                Assert.Equal(Vector2.One, Entity2D.SizeForScreen);
            });
        }
    }
}
