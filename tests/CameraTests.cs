/*
 * Checks the engine Camera's view, projection and frustum after it is moved, rotated and given a
 * new clip range, and checks its field of view easing toward a goal over game time. Each test
 * removes its camera from the static Camera.Cameras list in finally, so later tests don't find it.
 */
using System;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    public class CameraTests
    {
        /// <summary>
        /// Total game time is the given milliseconds, and the elapsed step is a fixed 16 ms.
        /// </summary>
        static GameTime At(double milliseconds)
        {
            return new GameTime(TimeSpan.FromMilliseconds(milliseconds), TimeSpan.FromMilliseconds(16));
        }

        [Fact]
        public void CameraLooksAlongItsFacingFromWhereverItStands()
        {
            TestGame.Run(() =>
            {
                Camera camera = new Camera(TestGame.Graphics);
                try
                {
                    camera.Position(5, 0, 10);
                    camera.Update(TestGame.Device, At(0));
                    // The point 10 units down world -Z from (5, 0, 10) lands at view (0, 0, -10),
                    // straight ahead, so an unrotated camera faces -Z.
                    Vector3 ahead = Vector3.Transform(new Vector3(5, 0, 0), camera.view);
                    Assert.True(Vector3.Distance(new Vector3(0, 0, -10), ahead) < 0.001f, ahead.ToString());

                    camera.Rotate(0, 90, 0);
                    camera.Update(TestGame.Device, At(0));
                    // A 90 degree yaw turns the facing to -X, so the point 10 units down -X maps
                    // straight ahead, while (15, 0, 10), behind the camera, falls outside the
                    // frustum.
                    ahead = Vector3.Transform(new Vector3(-5, 0, 10), camera.view);
                    Assert.True(Vector3.Distance(new Vector3(0, 0, -10), ahead) < 0.001f, ahead.ToString());
                    Assert.True(camera.BoundingFrustum.Contains(new Vector3(-5, 0, 10)) == ContainmentType.Contains);
                    Assert.True(camera.BoundingFrustum.Contains(new Vector3(15, 0, 10)) == ContainmentType.Disjoint);

                    Matrix expected = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(72), TestGame.Device.Viewport.AspectRatio, 1, 100000);
                    Assert.Equal(expected, camera.project);
                    camera.setClipRange(2, 500);
                    camera.Update(TestGame.Device, At(0));
                    Assert.Equal(Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(72), TestGame.Device.Viewport.AspectRatio, 2, 500), camera.project);

                    // Rolled a quarter turn, the camera's up is world -X.
                    camera.Rotate(0, 0, 90);
                    camera.Update(TestGame.Device, At(0));
                    // Rotate sets the angles rather than adding to them, since the yaw is back to
                    // 0 here: the offset (-2, 0, -10) from the camera maps to (0, 2, -10), 10
                    // ahead and 2 up.
                    ahead = Vector3.Transform(new Vector3(3, 0, 0), camera.view);
                    Assert.True(Vector3.Distance(new Vector3(0, 2, -10), ahead) < 0.001f, ahead.ToString());
                }
                finally
                {
                    Camera.Cameras.Remove(camera);
                }
            });
        }

        [Fact]
        public void FieldOfViewMovesToItsGoalOverTimeAndTheProjectionFollows()
        {
            TestGame.Run(() =>
            {
                Camera camera = new Camera(TestGame.Graphics);
                try
                {
                    camera.Update(TestGame.Device, At(0));
                    camera.changeFieldOfView(90, TimeSpan.FromMilliseconds(1000), At(0));
                    camera.Update(TestGame.Device, At(250));
                    // The change runs linearly from the default 72 to 90 over 1000 ms, so at 250
                    // ms it is 72 + 0.25 * 18 = 76.5.
                    Assert.Equal(76.5f, camera.FOV, 3);
                    Matrix expected = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(76.5f), TestGame.Device.Viewport.AspectRatio, 1, 100000);
                    Assert.Equal(expected.M11, camera.project.M11, 4);

                    camera.Update(TestGame.Device, At(1500));
                    Assert.Equal(90, camera.FOV);

                    camera.changeFieldOfView(30, TimeSpan.FromMilliseconds(1000), At(2000));
                    // Setting FOV directly replaces the running change: at 2500 ms it is still 60.
                    camera.FOV = 60;
                    camera.Update(TestGame.Device, At(2500));
                    Assert.Equal(60, camera.FOV);
                }
                finally
                {
                    Camera.Cameras.Remove(camera);
                }
            });
        }
    }
}
