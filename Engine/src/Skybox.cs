/*
 * Draws a model, scaled up and centred on the camera, behind everything already drawn: it is
 * tested against the depth buffer but does not write to it, unlit and seen from the inside.
 * Every skybox joins the static list the engine draws from.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public class Skybox
    {
        public static List<Skybox> skyBoxes = new List<Skybox>();

        private Model model;
        private Matrix[] transforms;
        private float scale;

        /// <summary>
        /// The scale must put the model's faces beyond the camera's near clip and behind the scene.
        /// </summary>
        public Skybox(Model model, float scale)
        {
            this.model = model;
            this.scale = scale;
            transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            skyBoxes.Add(this);
        }

        public void Draw(Camera camera)
        {
            GraphicsDevice device = model.Meshes[0].MeshParts[0].VertexBuffer.GraphicsDevice;
            DepthStencilState depthStencilState = device.DepthStencilState;
            RasterizerState rasterizerState = device.RasterizerState;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;

            Matrix aroundCamera = Matrix.CreateScale(scale) * Matrix.CreateTranslation(camera.getPosition(true));

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.LightingEnabled = false;
                    effect.World = camera.world * transforms[mesh.ParentBone.Index] * aroundCamera;
                    effect.View = camera.view;
                    effect.Projection = camera.project;
                }
                mesh.Draw();
            }

            device.DepthStencilState = depthStencilState;
            device.RasterizerState = rasterizerState;
        }
    }
}
