/*
 * Tests the shared content library, lights writing numbered effect parameters, and meshes drawing
 * with their own effects or the model's, mostly by reading pixels of a drawn scene. Meshes sit at
 * z = -10 in front of the first camera: one at the centre pixel, and a second at x = 3, read 170
 * pixels to the right. Lights, meshes and the library are static engine state, so each test
 * deletes what it made in finally, and the light test puts the ambient colour back.
 */
using System;
using System.Linq;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class ContentTests
    {
        const string TestEffect = "Test Shaders\\TestEffect";
        /// <summary>
        /// Index of column 640 in row 360 of a row-major pixel array 1280 pixels wide.
        /// </summary>
        const int Centre = 360 * 1280 + 640;
        /// <summary>
        /// Color.Green (0, 128, 0) plus the DarkSlateGray ambient (47, 79, 79) that the light test
        /// restores.
        /// </summary>
        static readonly Color Green = new Color(47, 207, 79);

        [Fact]
        public void LibraryLoadsByBackslashNameAndCountsAssetsNobodyAskedFor()
        {
            TestGame.Run(() =>
            {
                ContentLibrary kontent = Engine.Engine.Kontent;
                Effect effect = kontent.GetEffect(TestEffect);
                // A backslash name and a slash name give the same cached instance.
                Assert.Same(effect, kontent.GetEffect("Test Shaders/TestEffect"));
                kontent.GetModel("cube");
                kontent.getUnusedAssetCount();

                kontent.GetModel("cube");
                // Each count covers what was asked for since the previous count, once the count
                // above has set a baseline. With the cube asked for, the count is one lower than
                // with nothing asked for.
                int withCubeAsked = kontent.getUnusedAssetCount();
                int nothingAsked = kontent.getUnusedAssetCount();
                Assert.Equal(withCubeAsked + 1, nothingAsked);
                // A missing asset throws.
                Assert.ThrowsAny<Exception>(() => kontent.GetModel("no such asset"));
            });
        }

        [Fact]
        public void LightsFillTheirNumberedEffectParameters()
        {
            TestGame.Run(() =>
            {
                // The effect is cloned so that the parameters written here don't reach the
                // library's shared effect.
                Effect effect = Engine.Engine.Kontent.GetEffect(TestEffect).Clone();
                Light first = new Light(0, 10, 0);
                first.SetDiffuseColor(Color.Red);
                Light second = new Light(3, 0, 4);
                Light.SetAmbientColor(Color.Blue);
                Assert.True(Light.HasChanged);

                // Lights number in creation order (light1, light2). Each direction is the light's
                // position normalised, so (3, 0, 4) over its length of 5 gives (0.6, 0, 0.8).
                // Drawing clears HasChanged.
                Light.Draw(effect, Matrix.Identity);
                Assert.False(Light.HasChanged);
                Assert.Equal(Color.Red.ToVector4(), effect.Parameters["light1DiffuseColor"].GetValueVector4());
                Assert.Equal(new Vector3(0, 1, 0), effect.Parameters["light1Direction"].GetValueVector3());
                Assert.Equal(new Vector3(0.6f, 0, 0.8f), effect.Parameters["light2Direction"].GetValueVector3());
                Assert.Equal(Color.Blue.ToVector4(), effect.Parameters["ambientColor"].GetValueVector4());

                second.SetPower(2);
                Assert.True(Light.HasChanged);
                // DrawBasic writes the raw position rather than the direction.
                Light.DrawBasic(effect);
                Assert.Equal(new Vector3(0, 10, 0), effect.Parameters["light1Position"].GetValueVector3());

                first.Delete();
                Light third = new Light(0, 0, 8);
                // With the first light deleted, the numbering closes up and the second light
                // becomes light1. Its view-projection looks from (3, 0, 4) at (0, 5, 0) through a
                // 90 degree, 4:3, 0.5 to 100 projection, with an identity world.
                Light.Draw(effect, Matrix.Identity);
                Assert.Equal(new Vector3(0.6f, 0, 0.8f), effect.Parameters["light1Direction"].GetValueVector3());
                Matrix secondView = Matrix.CreateLookAt(new Vector3(3, 0, 4), new Vector3(0, 5, 0), Vector3.Up);
                Assert.Equal(secondView * Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 4f / 3f, 0.5f, 100f), effect.Parameters["light1WorldViewProjection"].GetValueMatrix());
                second.Delete();
                third.Delete();
                Light.SetAmbientColor(Color.DarkSlateGray);
            });
        }

        [Fact]
        public void MeshesDrawWithTheirEffectInRenderGroups()
        {
            TestGame.Run(() =>
            {
                Mesh mesh = new Mesh(TestGame.Game.Content);
                Mesh other = new Mesh(TestGame.Game.Content);
                try
                {
                    mesh.LoadModel(TestGame.Game.Content, "cube");
                    other.LoadModel(TestGame.Game.Content, "cube");
                    other.Position(0, 0, 20);
                    other.LoadEffect(TestGame.Game.Content, TestEffect, "test", true);
                    mesh.Position(0, 0, -10);
                    mesh.LoadEffect(TestGame.Game.Content, TestEffect, "test", true);
                    mesh.SetEffectTechnique("White");
                    // Here LoadEffect gives the mesh its own effect instance, not the library's.
                    Assert.NotSame(Engine.Engine.Kontent.GetEffect(TestEffect), mesh.Effect);

                    Assert.Equal(Color.White, TestGame.DrawScene()[Centre]);

                    mesh.SetEffectTechnique("Tinted");
                    // A white texel leaves the tint as the lit colour.
                    mesh.Texture = Solid(Color.White);
                    mesh.SetEffectParamater("Tint", Color.Green);
                    // Green plus the lights' ambient colour, which DrawFinalScene hands to the effect.
                    Assert.Equal(Green, TestGame.DrawScene()[Centre]);

                    mesh.AddToRenderGroup(other);
                    Assert.Single(Mesh.RenderGroups, group => group.Contains(other));
                    // Removing leaves other alone in a group of one, and adding again with 100
                    // puts both meshes in one group.
                    mesh.RemoveFromRenderGroup(other);
                    Assert.Single(Mesh.RenderGroups, group => group.Count == 1 && group[0] == other);
                    mesh.AddToRenderGroup(other, 100);
                    Assert.Single(Mesh.RenderGroups, group => group.Count == 2 && group.Contains(mesh) && group.Contains(other));
                }
                finally
                {
                    mesh.Delete();
                    other.Delete();
                }
            });
        }

        [Fact]
        public void MeshWithItsOwnEffectLeavesTheModelToMeshesWithout()
        {
            TestGame.Run(() =>
            {
                Mesh own = new Mesh(TestGame.Game.Content);
                Mesh plain = new Mesh(TestGame.Game.Content);
                try
                {
                    own.LoadModel(TestGame.Game.Content, "cube");
                    own.Position(0, 0, -10);
                    own.LoadEffect(TestGame.Game.Content, TestEffect, "test", true);
                    own.SetEffectTechnique("White");
                    plain.LoadModel(TestGame.Game.Content, "cube");
                    plain.Position(3, 0, -10);

                    Color[] pixels = TestGame.DrawScene();
                    Assert.Equal(Color.White, pixels[Centre]);
                    // plain has no effect of its own and still draws (not black), although both
                    // meshes load the same cube.
                    Assert.NotEqual(Color.Black, pixels[Centre + 170]);

                    TestGame.Device.Clear(Color.Black);
                    TestGame.Device.RasterizerState = RasterizerState.CullCounterClockwise;
                    // Drawn alone, with culling set by the test, own still comes out white. A full
                    // scene afterwards still draws plain, so own's effect has not replaced the
                    // cube model's.
                    own.Draw2(Camera.Cameras[0]);
                    Assert.Equal(Color.White, TestGame.BackBuffer()[Centre]);
                    Assert.NotEqual(Color.Black, TestGame.DrawScene()[Centre + 170]);
                }
                finally
                {
                    own.Delete();
                    plain.Delete();
                }
            });
        }

        [Fact]
        public void EffectOverrideDrawPutsBackEachPartsOwnEffect()
        {
            TestGame.Run(() =>
            {
                Mesh mesh = new Mesh(TestGame.Game.Content);
                try
                {
                    mesh.LoadModel(TestGame.Game.Content, "two-part");
                    ModelMesh model = Engine.Engine.Kontent.GetModel("two-part").Meshes[0];
                    // In the library's model, the two parts carry different effects.
                    Effect[] before = model.MeshParts.Select(p => p.Effect).ToArray();
                    Assert.Equal(2, before.Distinct().Count());

                    // Drawing with an override effect swaps out the parts' effects; afterwards
                    // each part must hold its own effect again, in the same order.
                    mesh.Draw(Camera.Cameras[0], Engine.Engine.Kontent.GetEffect(TestEffect).Clone(), "test");
                    Assert.Equal(before, model.MeshParts.Select(p => p.Effect));
                }
                finally
                {
                    mesh.Delete();
                }
            });
        }

        [Fact]
        public void CopyDrawsApartWithItsOwnHidingAndEffect()
        {
            TestGame.Run(() =>
            {
                Mesh mesh = new Mesh(TestGame.Game.Content);
                Mesh copy = null;
                try
                {
                    mesh.LoadModel(TestGame.Game.Content, "cube");
                    mesh.Position(0, 0, -10);
                    mesh.LoadEffect(TestGame.Game.Content, TestEffect, "test", true);
                    mesh.Texture = Solid(Color.White);
                    mesh.SetEffectParamater("Tint", Color.Green);
                    copy = Mesh.CopyMesh(mesh);
                    copy.Position(3, 0, -10);
                    // The copy's tint does not reach the original, so the copy has its own effect.
                    // Blue (0, 0, 255) plus the ambient (47, 79, 79) clips to (47, 79, 255).
                    copy.SetEffectParamater("Tint", Color.Blue);

                    Color[] pixels = TestGame.DrawScene();
                    Assert.Equal(Green, pixels[Centre]);
                    Assert.Equal(new Color(47, 79, 255), pixels[Centre + 170]);

                    // Hiding from the first camera drops only the copy from the scene.
                    copy.HideFromCamera(Camera.Cameras[0]);
                    pixels = TestGame.DrawScene();
                    Assert.Equal(Green, pixels[Centre]);
                    Assert.Equal(Color.Black, pixels[Centre + 170]);

                    // Deleting the copy leaves the original drawing.
                    copy.Delete();
                    Assert.Equal(Green, TestGame.DrawScene()[Centre]);
                }
                finally
                {
                    mesh.Delete();
                    if (copy != null) copy.Delete();
                }
            });
        }

        [Fact]
        public void DeleteMeshStopsItsDrawing()
        {
            TestGame.Run(() =>
            {
                Mesh mesh = new Mesh(TestGame.Game.Content);
                try
                {
                    mesh.LoadModel(TestGame.Game.Content, "cube");
                    mesh.Position(0, 0, -10);
                    Assert.NotEqual(Color.Black, TestGame.DrawScene()[Centre]);
                    // The static DeleteMesh stops the drawing, and Delete still runs in finally.
                    Mesh.DeleteMesh(mesh);
                    Assert.Equal(Color.Black, TestGame.DrawScene()[Centre]);
                }
                finally
                {
                    mesh.Delete();
                }
            });
        }


        /// <summary>
        /// A 1x1 texture of one colour, which gives that colour wherever it is sampled.
        /// </summary>
        internal static Texture2D Solid(Color color)
        {
            Texture2D texture = new Texture2D(TestGame.Device, 1, 1);
            texture.SetData(new[] { color });
            return texture;
        }
    }
}
