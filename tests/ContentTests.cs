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

        [Fact]
        public void LibraryLoadsByBackslashNameAndCountsAssetsNobodyAskedFor()
        {
            TestGame.Run(() =>
            {
                ContentLibrary kontent = Engine.Engine.Kontent;
                Effect effect = kontent.GetEffect(TestEffect);
                Assert.Same(effect, kontent.GetEffect("Test Shaders/TestEffect"));
                kontent.GetModel("cube");
                kontent.getUnusedAssetCount();

                kontent.GetModel("cube");
                int withCubeAsked = kontent.getUnusedAssetCount();
                int nothingAsked = kontent.getUnusedAssetCount();
                Assert.Equal(withCubeAsked + 1, nothingAsked);
                Assert.ThrowsAny<Exception>(() => kontent.GetModel("no such asset"));
            });
        }

        [Fact]
        public void LightsFillTheirNumberedEffectParameters()
        {
            TestGame.Run(() =>
            {
                Effect effect = Engine.Engine.Kontent.GetEffect(TestEffect).Clone();
                Light first = new Light(0, 10, 0);
                first.SetDiffuseColor(Color.Red);
                Light second = new Light(3, 0, 4);
                Light.SetAmbientColor(Color.Blue);
                Assert.True(Light.HasChanged);

                Light.Draw(effect, Matrix.Identity);
                Assert.False(Light.HasChanged);
                Assert.Equal(Color.Red.ToVector4(), effect.Parameters["light1DiffuseColor"].GetValueVector4());
                Assert.Equal(new Vector3(0, 1, 0), effect.Parameters["light1Direction"].GetValueVector3());
                Assert.Equal(new Vector3(0.6f, 0, 0.8f), effect.Parameters["light2Direction"].GetValueVector3());
                Assert.Equal(Color.Blue.ToVector4(), effect.Parameters["ambientColor"].GetValueVector4());

                second.SetPower(2);
                Assert.True(Light.HasChanged);
                Light.DrawBasic(effect);
                Assert.Equal(new Vector3(0, 10, 0), effect.Parameters["light1Position"].GetValueVector3());
                Light.SetAmbientColor(Color.DarkSlateGray);
            });
        }

        [Fact]
        public void MeshesDrawWithTheirEffectInRenderGroups()
        {
            TestGame.Run(() =>
            {
                // A mesh with its own effect puts it on the shared model's parts; put theirs back after.
                ModelMeshPart[] parts = Engine.Engine.Kontent.GetModel("cube").Meshes.SelectMany(m => m.MeshParts).ToArray();
                Effect[] partEffects = parts.Select(p => p.Effect).ToArray();
                Mesh mesh = new Mesh(TestGame.Game.Content);
                Mesh other = new Mesh(TestGame.Game.Content);
                Mesh copy = null;
                try
                {
                    mesh.LoadModel(TestGame.Game.Content, "cube");
                    other.LoadModel(TestGame.Game.Content, "cube");
                    other.Position(0, 0, 20);
                    other.LoadEffect(TestGame.Game.Content, TestEffect, "test", true);
                    mesh.Position(0, 0, -10);
                    mesh.LoadEffect(TestGame.Game.Content, TestEffect, "test", true);
                    mesh.SetEffectTechnique("White");
                    Assert.NotSame(Engine.Engine.Kontent.GetEffect(TestEffect), mesh.Effect);

                    Assert.Equal(Color.White, Draw()[360 * 1280 + 640]);

                    mesh.SetEffectTechnique("Tinted");
                    mesh.Texture = Solid(Color.White);
                    mesh.SetEffectParamater("Tint", Color.Green);
                    // Green plus the lights' ambient colour, which DrawFinalScene hands to the effect.
                    Assert.Equal(new Color(47, 207, 79), Draw()[360 * 1280 + 640]);

                    mesh.AddToRenderGroup(other);
                    Assert.Single(Mesh.RenderGroups, group => group.Contains(other));
                    mesh.RemoveFromRenderGroup(other);
                    Assert.Single(Mesh.RenderGroups, group => group.Count == 1 && group[0] == other);

                    copy = Mesh.CopyMesh(mesh);
                    copy.Position(3, 0, -10);
                    Assert.Equal(new Color(47, 207, 79), Draw()[360 * 1280 + 640 + 170]);
                    copy.Delete();
                    Assert.Equal(new Color(47, 207, 79), Draw()[360 * 1280 + 640]);
                }
                finally
                {
                    mesh.Delete();
                    other.Delete();
                    if (copy != null) copy.Delete();
                    for (int i = 0; i < parts.Length; i++) parts[i].Effect = partEffects[i];
                }
            });
        }

        static Color[] Draw()
        {
            Engine.Engine.DrawFinalScene(TestGame.Graphics, Color.Black, new GameTime());
            return TestGame.BackBuffer();
        }

        static Texture2D Solid(Color color)
        {
            Texture2D texture = new Texture2D(TestGame.Device, 1, 1);
            texture.SetData(new[] { color });
            return texture;
        }
    }
}
