/*
 * Draws primitives, skyboxes, mesh instance collections and a physics space's simulation islands
 * through Engine.DrawFinalScene and reads the pixels back.
 */
using System.Collections.Generic;
using System.Linq;
using BEPUphysics;
using Engine;
using Engine.Primitives3D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class SceneTests
    {

        static Color At(Color[] pixels, int x, int y)
        {
            // Row-major lookup assuming a 1280-wide buffer; for example (20, 20) is index 25620.
            return pixels[y * 1280 + x];
        }

        [Fact]
        public void PrimitiveShowsAndSkyboxFollowsTheCameraBehindIt()
        {
            TestGame.Run(() =>
            {
                Camera camera = Camera.Cameras[0];
                // A red square facing the camera (clockwise as seen), 5 units ahead of it.
                VertexPositionNormal[] vertices = new VertexPositionNormal[4];
                // Corners run top-left, top-right, bottom-right, bottom-left. Indices 0, 1, 2 and
                // 0, 2, 3 split the square into two triangles with that winding.
                Vector3[] corners = { new Vector3(-1, 1, 295), new Vector3(1, 1, 295), new Vector3(1, -1, 295), new Vector3(-1, -1, 295) };
                for (int i = 0; i < 4; i++)
                    vertices[i] = new VertexPositionNormal(corners[i], Vector3.Backward, Vector2.Zero);
                GeometricPrimitive primitive = new GeometricPrimitive(TestGame.Device, vertices, new ushort[] { 0, 1, 2, 0, 2, 3 });
                // With lighting off and a red diffuse colour, the square draws flat Color.Red, so
                // the centre can be compared exactly.
                primitive.Effect.LightingEnabled = false;
                primitive.Effect.DiffuseColor = Color.Red.ToVector3();
                Skybox sky = null;
                try
                {
                    camera.Position(0, 0, 300);
                    Color[] pixels = TestGame.DrawScene();
                    Assert.Equal(Color.Red, At(pixels, 640, 360));
                    // (20, 20) is outside the square and shows the clear colour before any sky
                    // exists.
                    Assert.Equal(Color.Black, At(pixels, 20, 20));

                    // Far from the origin, the sky must still surround the camera, and it must
                    // not cover the nearer primitive.
                    sky = new Skybox(Engine.Engine.Kontent.GetModel("cube"), 50);
                    // On this GL the first draw through a shader pair not used before ignores the
                    // depth already written, so let the sky's shader be used once first.
                    TestGame.DrawScene();
                    // A SpriteBatch drawn after the scene leaves depth writes off.
                    TestGame.Device.DepthStencilState = DepthStencilState.None;
                    pixels = TestGame.DrawScene();
                    // The centre stays red, so the sky is behind the square. The top-left and
                    // bottom-right corners are now covered by the sky, even with the camera 300
                    // units from the origin.
                    Assert.Equal(Color.Red, At(pixels, 640, 360));
                    Assert.NotEqual(Color.Black, At(pixels, 20, 20));
                    Assert.NotEqual(Color.Black, At(pixels, 1260, 700));
                }
                finally
                {
                    // The camera goes back to the origin and both objects leave their static
                    // lists, so later tests start from the scene they assume.
                    camera.Position(0, 0, 0);
                    GeometricPrimitive.GeometricPrimitives.Remove(primitive);
                    Skybox.skyBoxes.Remove(sky);
                }
            });
        }

        [Fact]
        public void CollectionDrawsTheModelAtEachTransform()
        {
            TestGame.Run(() =>
            {
                MeshInstanceCollection collection = new MeshInstanceCollection(Engine.Engine.Kontent.GetModel("cube"),
                    new List<Matrix> { Matrix.CreateTranslation(-3, 0, -10), Matrix.CreateTranslation(3, 0, -10) });
                try
                {
                    Color[] pixels = TestGame.DrawScene();
                    // 491 and 789 sit 149 pixels either side of the centre column, where the cubes
                    // at x = -3 and x = 3 are checked. The centre between them must stay black.
                    Assert.NotEqual(Color.Black, At(pixels, 491, 360));
                    Assert.NotEqual(Color.Black, At(pixels, 789, 360));
                    Assert.Equal(Color.Black, At(pixels, 640, 360));
                }
                finally
                {
                    MeshInstanceCollection.MeshInstanceCollections.Remove(collection);
                }
            });
        }

        [Fact]
        public void RenderToTargetDrawsTheInstanceCollections()
        {
            TestGame.Run(() =>
            {
                MeshInstanceCollection collection = new MeshInstanceCollection(Engine.Engine.Kontent.GetModel("cube"),
                    new List<Matrix> { Matrix.CreateTranslation(0, 0, -10) });
                using (RenderTarget2D target = Target())
                {
                    try
                    {
                        // RenderToTarget draws the scene into the off-screen target, whose pixels
                        // are then read with the same 1280-wide lookup.
                        Engine.Engine.RenderToTarget(Camera.Cameras[0], TestGame.Graphics, target, Color.Black);
                        Color[] pixels = new Color[1280 * 720];
                        target.GetData(pixels);
                        Assert.NotEqual(Color.Black, At(pixels, 640, 360));
                    }
                    finally
                    {
                        MeshInstanceCollection.MeshInstanceCollections.Remove(collection);
                    }
                }
            });
        }

        [Fact]
        public void CameraRendersComeFromEachCamerasViewport()
        {
            TestGame.Run(() =>
            {
                Camera left = Camera.Cameras[0];
                Camera right = new Camera(TestGame.Graphics);
                // The second camera's viewport is the right half of the 1280 by 720 screen,
                // starting at x 640.
                right.SetViewport(640, 0, 640, 720);
                Mesh mesh = new Mesh(TestGame.Game.Content);
                using (RenderTarget2D leftTarget = Target(), rightTarget = Target())
                {
                    try
                    {
                        mesh.LoadModel(TestGame.Game.Content, "cube");
                        mesh.Position(0, 0, -10);
                        // Each camera renders into its own target, and that render becomes the
                        // camera's render texture for DrawFinalCameraRenders to place.
                        left.SetRenderTexture(Engine.Engine.RenderToTarget(left, TestGame.Graphics, leftTarget, Color.Black));
                        right.SetRenderTexture(Engine.Engine.RenderToTarget(right, TestGame.Graphics, rightTarget, Color.Black));

                        Engine.Engine.DrawFinalCameraRenders(new SpriteBatch(TestGame.Device));
                        // (960, 360) is the centre of the right half, so a non-black pixel there
                        // shows the right camera's render was drawn within its own viewport.
                        Assert.NotEqual(Color.Black, At(TestGame.BackBuffer(), 960, 360));
                    }
                    finally
                    {
                        // The extra camera leaves the static Cameras list and the first camera's
                        // render texture is cleared, so later scenes draw as before.
                        Camera.Cameras.Remove(right);
                        left.SetRenderTexture(null);
                        mesh.Delete();
                    }
                }
            });
        }

        [Fact]
        public void FinalRendersDrawOverTheSceneInBothOverloads()
        {
            TestGame.Run(() =>
            {
                Texture2D texture = ContentTests.Solid(Color.Red);
                // The texture joins the engine's final renders, which are expected over the
                // finished scene.
                Engine.Engine.AddToFinalRender(texture);
                try
                {
                    // A red top-left pixel shows the final render covers the scene in the overload
                    // TestGame.DrawScene uses.
                    Assert.Equal(Color.Red, TestGame.DrawScene()[0]);
                    Engine.Engine.DrawFinalScene(TestGame.Graphics, Color.Black, new GameTime(), new Space());
                    // The overload taking a Space must draw the final render as well.
                    Assert.Equal(Color.Red, TestGame.BackBuffer()[0]);
                }
                finally
                {
                    // The engine keeps its final renders; a clear texture draws nothing.
                    texture.SetData(new[] { Color.Transparent });
                }
            });
        }

        static RenderTarget2D Target()
        {
            // The Depth24 depth buffer lets meshes drawn into the target hide one another.
            return new RenderTarget2D(TestGame.Device, 1280, 720, false, SurfaceFormat.Color, DepthFormat.Depth24);
        }

        [Fact]
        public void SpaceOverloadDrawsIslandBoxesInTheirColourAndCrowds()
        {
            TestGame.Run(() =>
            {
                Space space = new Space();
                BEPUphysics.Entities.Entity entity = new BEPUphysics.Entities.Entity();
                // A 2-unit BEPU entity 5 units down -Z is added, so the space has an island to
                // draw.
                entity.Position = new Vector3(0, 0, -5);
                entity.Size = new Vector3(2);
                space.Add(entity);
                CrowdInstancedMesh crowd = new CrowdInstancedMesh(Engine.Engine.Kontent.GetModel("cube"),
                    new List<Matrix> { Matrix.CreateTranslation(-8, 0, -20) });
                try
                {
                    // HasChanged is raised before drawing, and the draw must lower it.
                    Light.HasChanged = true;
                    Engine.Engine.DrawFinalScene(TestGame.Graphics, Color.Black, new GameTime(), space);
                    Color[] pixels = TestGame.BackBuffer();
                    // An active island's box is drawn as lines in its vertex colour, hollow inside.
                    Assert.True(pixels.Count(p => p == Color.DarkGoldenrod) > 100);
                    // The centre inside the box stays black. (442, 360) is where the crowd cube at
                    // (-8, 0, -20) is checked.
                    Assert.Equal(Color.Black, At(pixels, 640, 360));
                    Assert.NotEqual(Color.Black, At(pixels, 442, 360));
                    Assert.False(Light.HasChanged);
                }
                finally
                {
                    // The crowd is taken out of MeshInstanceCollection's static list, the same
                    // list the plain collections above are removed from.
                    MeshInstanceCollection.MeshInstanceCollections.Remove(crowd);
                }
            });
        }
    }
}
