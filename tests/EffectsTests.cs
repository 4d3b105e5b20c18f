/*
 * Draws through the engine's effects (Quad Effect, PointSpriteEffect and the depth map) and reads
 * the rendered pixels back.
 */
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class EffectsTests
    {
        /// <summary>
        /// All three points lie 10 units down -Z, 2 apart along X. The quad and point-sprite tests
        /// draw at Left and Right and expect Middle, between them, to stay unpainted.
        /// </summary>
        static readonly Vector3 Left = new Vector3(-2, 0, -10), Middle = new Vector3(0, 0, -10), Right = new Vector3(2, 0, -10);

        /// <summary>
        /// The colour drawn where a world point lands on screen through the camera.
        /// </summary>
        static Color PixelAt(Color[] pixels, Camera cam, Vector3 point)
        {
            // Project turns the world point into viewport pixels using the camera's own
            // projection, view and world matrices, so the lookup follows whatever the camera
            // currently holds.
            Vector3 screen = cam.GetViewport().Project(point, cam.project, cam.view, cam.world);
            // The back buffer is read row by row, so the index is row times width plus column. For
            // a point landing at (640.7, 360.2) on a 1280-wide buffer that is 360 * 1280 + 640 =
            // 461440, with the casts dropping the fractions. The point must project inside the
            // buffer, or the index falls outside the array.
            return pixels[(int)screen.Y * TestGame.Device.PresentationParameters.BackBufferWidth + (int)screen.X];
        }

        static bool IsRed(Color color)
        {
            // Thresholds rather than an exact Color.Red let softened edge pixels still count as
            // red, while black, grey or other colours do not.
            return color.R > 200 && color.G < 60 && color.B < 60;
        }

        [Fact]
        public void QuadsOfBothFormsDrawAndASwappedQuadIsSent()
        {
            TestGame.Run(() =>
            {
                Quad quad = new Quad();
                try
                {
                    // Every quad added below is tested for red, which relies on this set being
                    // loaded with the "red" content.
                    quad.Load(TestGame.Device, TestGame.Game.Content, "red");
                    quad.AddQuad(Left, 0.5f);
                    // The overload with a direction, Vector3.Backward, is the one the "world-space
                    // quad" message checks; the overload without it is checked as the
                    // camera-facing quad.
                    quad.AddQuad(Right, Vector3.Backward, 0.5f);
                    Camera cam = Camera.Cameras[0];

                    Color[] pixels = TestGame.DrawScene();
                    Assert.True(IsRed(PixelAt(pixels, cam, Left)), "camera-facing quad");
                    Assert.True(IsRed(PixelAt(pixels, cam, Right)), "world-space quad");
                    // Middle sits 2 units from each quad's centre, so red there would mean a quad
                    // was drawn far too large or in the wrong place.
                    Assert.False(IsRed(PixelAt(pixels, cam, Middle)), "between the quads");

                    // One out and one in keeps the vertex count of the last upload.
                    quad.Remove(0);
                    // With index 0 (the Left quad) removed and this one added, the count is
                    // unchanged. The asserts then show the new contents reach the screen all the
                    // same.
                    quad.AddQuad(Middle, 0.5f);
                    pixels = TestGame.DrawScene();
                    Assert.False(IsRed(PixelAt(pixels, cam, Left)), "removed quad");
                    Assert.True(IsRed(PixelAt(pixels, cam, Right)), "kept quad");
                    Assert.True(IsRed(PixelAt(pixels, cam, Middle)), "added quad");

                    // Past 16384 quads the vertex numbers no longer fit in 16 bits.
                    for (int i = 0; i < 16383; i++) quad.AddQuad(new Vector3(0, 0, 10));
                    // With two quads already in the set, the 16383 fillers bring it to 16385, so
                    // this Left quad is the 16386th, as its message says. The fillers sit at z =
                    // 10, opposite the z = -10 test points, so they do not cover Left.
                    quad.AddQuad(Left, 0.5f);
                    Assert.True(IsRed(PixelAt(TestGame.DrawScene(), cam, Left)), "quad 16386");
                    // The vertex struct's byte size and its declaration's stride must agree, or
                    // every vertex after the first would be read at a shifted offset.
                    Assert.Equal(QuadVertex.SizeInBytes, QuadVertex.VertexDeclaration.VertexStride);
                }
                finally
                {
                    // Delete runs even when an assert fails, so the large quad set does not carry
                    // into the next test.
                    quad.Delete();
                }
            });
        }

        [Fact]
        public void DeletingOneQuadSetLeavesTheSharedEffectAndTextureToTheOthers()
        {
            TestGame.Run(() =>
            {
                Quad deleted = new Quad();
                Quad kept = new Quad();
                try
                {
                    deleted.Load(TestGame.Device, TestGame.Game.Content, "red");
                    deleted.AddQuad(Left, 0.5f);
                    kept.Load(TestGame.Device, TestGame.Game.Content, "red");
                    kept.AddQuad(Right, 0.5f);
                    // The set is deleted before anything is drawn, while the kept set, loaded from
                    // the same "red" content, still has to draw.
                    deleted.Delete();

                    Color[] pixels = TestGame.DrawScene();
                    Assert.False(IsRed(PixelAt(pixels, Camera.Cameras[0], Left)), "deleted quad");
                    Assert.True(IsRed(PixelAt(pixels, Camera.Cameras[0], Right)), "other quad");
                }
                finally
                {
                    // Quad.Quads is a static list shared by every test, so the deleted set is
                    // taken out of it directly here whether or not the asserts above were reached.
                    // The kept set goes through Delete.
                    Quad.Quads.Remove(deleted);
                    kept.Delete();
                }
            });
        }

        [Fact]
        public void BillboardQuadIsSquareInTheViewport()
        {
            TestGame.Run(() =>
            {
                Quad quad = new Quad();
                try
                {
                    quad.Load(TestGame.Device, TestGame.Game.Content, "red");
                    quad.AddQuad(Middle, 1);
                    Color[] pixels = TestGame.DrawScene();

                    int width = 0, height = 0;
                    // The loops assume a 1280 by 720 back buffer and count red pixels along the
                    // centre row 360 and the centre column 640.
                    for (int x = 0; x < 1280; x++) if (IsRed(pixels[360 * 1280 + x])) width++;
                    for (int y = 0; y < 720; y++) if (IsRed(pixels[y * 1280 + 640])) height++;
                    // More than 20 red pixels down the column shows the quad was drawn at a usable
                    // size before its shape is judged.
                    Assert.True(height > 20, "drawn");
                    // A width within 2 pixels of the height, for example 84 against 85, means the
                    // quad stays square on screen despite the 16:9 buffer.
                    Assert.InRange(width, height - 2, height + 2);
                }
                finally
                {
                    quad.Delete();
                }
            });
        }

        [Fact]
        public void PointSpriteDrawsEveryPointOfACollection()
        {
            TestGame.Run(() =>
            {
                GraphicsDevice device = TestGame.Device;
                // The sprites are set up with the device and content first. The collection is then
                // added to the static pointSpriteCollections list, so PointSprite.Draw below can
                // find it there.
                PointSprite.Initialize(device, TestGame.Game.Content);
                PointSpriteCollection points = new PointSpriteCollection(device, Engine.Engine.Kontent.GetTexture2D("red"), VertexBufferQuality.Good, 4);
                points.AddPoint(Left, 0.5f);
                points.AddPoint(Right, 0.5f);
                PointSprite.pointSpriteCollections.Add(points);
                try
                {
                    Camera cam = Camera.Cameras[0];
                    // Draw is called directly instead of through TestGame.DrawScene. So the
                    // camera's matrices are updated and the device viewport is set to the
                    // camera's, which makes PixelAt's projection line up with the pixels. Depth
                    // testing is restored to default and the buffer is cleared before drawing.
                    cam.Update(device);
                    device.Viewport = cam.GetViewport();
                    device.DepthStencilState = DepthStencilState.Default;
                    device.Clear(Color.Black);

                    PointSprite.Draw(device, cam);
                    Color[] pixels = TestGame.BackBuffer();
                    Assert.True(IsRed(PixelAt(pixels, cam, Left)), "first point");
                    Assert.True(IsRed(PixelAt(pixels, cam, Right)), "second point");
                    Assert.False(IsRed(PixelAt(pixels, cam, Middle)), "between the points");
                }
                finally
                {
                    // Taking the collection out of the static list keeps it out of other tests'
                    // draws.
                    PointSprite.pointSpriteCollections.Remove(points);
                }
            });
        }

        /// <summary>
        /// Reads the whole depth map back to the CPU and returns the value where the point lands.
        /// PixelAt indexes rows by the back buffer width, so this relies on the depth map having
        /// that width. The assert requires the pixel to differ from the top-left one, treated as
        /// background, so a mesh was written there.
        /// </summary>
        static Color DepthAt(Camera cam, Vector3 point)
        {
            Texture2D depthMap = Engine.Engine.DepthMap;
            Color[] depth = new Color[depthMap.Width * depthMap.Height];
            depthMap.GetData(depth);
            Assert.NotEqual(depth[0], PixelAt(depth, cam, point));
            return PixelAt(depth, cam, point);
        }

        [Fact]
        public void AdvancedShadowSceneFillsTheDepthMapWithTheNearestMesh()
        {
            TestGame.Run(() =>
            {
                Mesh near = new Mesh(TestGame.Game.Content);
                Mesh far = new Mesh(TestGame.Game.Content);
                try
                {
                    near.LoadModel(TestGame.Game.Content, "cube");
                    // The near cube at z = -6 stands in front of the far cube at Middle (z = -10)
                    // on the line the test samples.
                    near.Position(0, 0, -6);
                    far.LoadModel(TestGame.Game.Content, "cube");
                    far.Position(Middle);
                    Camera cam = Camera.Cameras[0];

                    far.Hide();
                    Engine.Engine.DrawAdvancedShadowScene(TestGame.Graphics, new GameTime());
                    Color nearOnly = DepthAt(cam, Middle);
                    // Equal red, green and blue above zero shows the depth was written as a grey
                    // level, not left black.
                    Assert.True(nearOnly.R > 0 && nearOnly.R == nearOnly.G && nearOnly.R == nearOnly.B, "grey depth " + nearOnly);

                    // The far mesh is drawn after the near one, and a SpriteBatch left depth testing off.
                    far.Unhide();
                    TestGame.Device.DepthStencilState = DepthStencilState.None;
                    Engine.Engine.DrawAdvancedShadowScene(TestGame.Graphics, new GameTime());
                    // The depth at Middle must match the near-only pass exactly. If the later far
                    // cube had overwritten it, the grey would change, which would mean the pass
                    // drew under the device's DepthStencilState.None.
                    Assert.Equal(nearOnly, DepthAt(cam, Middle));
                }
                finally
                {
                    near.Delete();
                    far.Delete();
                }
            });
        }

        [Fact]
        public void GetFromTargetReturnsTheTargetItDrewInto()
        {
            TestGame.Run(() =>
            {
                using (RenderTarget2D target = new RenderTarget2D(TestGame.Device, 64, 64))
                {
                    Effect depthEffect = Engine.Engine.Kontent.GetEffect("Special Shaders\\Depth Map");
                    // Only identity is checked: GetFromTarget must hand back the very target
                    // object passed in.
                    Assert.Same(target, Engine.Engine.GetFromTarget(depthEffect, "Depth Map", Camera.Cameras[0], TestGame.Device, target, new GameTime()));
                }
            });
        }

        [Fact]
        public void AdvancedShadowScenePushesChangedLightsIntoMeshEffects()
        {
            TestGame.Run(() =>
            {
                Mesh mesh = new Mesh(TestGame.Game.Content);
                try
                {
                    mesh.LoadModel(TestGame.Game.Content, "cube");
                    mesh.Position(Middle);
                    // The test effect gets a plain white texture and a Green tint. The ambient
                    // light is changed just before drawing, so the draw has a changed light to
                    // push.
                    mesh.LoadEffect(TestGame.Game.Content, "Test Shaders\\TestEffect", "test", true);
                    mesh.Texture = ContentTests.Solid(Color.White);
                    mesh.SetEffectParamater("Tint", Color.Green);
                    Light.SetAmbientColor(new Color(0, 200, 200));

                    Engine.Engine.DrawAdvancedShadowScene(TestGame.Graphics, new GameTime());
                    // The expected colour matches Color.Green (0, 128, 0) added to the new ambient
                    // (0, 200, 200), with green capped at 255. So the ambient change must have
                    // reached the mesh's effect in this draw.
                    Assert.Equal(new Color(0, 255, 200), PixelAt(TestGame.BackBuffer(), Camera.Cameras[0], Middle));
                }
                finally
                {
                    mesh.Delete();
                    // Puts the ambient back to DarkSlateGray, so other tests do not draw under the
                    // cyan set here.
                    Light.SetAmbientColor(Color.DarkSlateGray);
                }
            });
        }
    }
}
