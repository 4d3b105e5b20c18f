/*
 * Draws every registered point-sprite collection with one shared shader effect. Initialize must
 * run before any drawing, because it loads the static effect that the drawing methods use. Each
 * draw call sets the camera matrices and the viewport height once. Then, for each collection that
 * holds points, it binds that collection's vertex and index buffers, its named technique and its
 * texture, and runs every pass.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine
{
   public class PointSprite
    {
        /// <summary>
        /// Shared by all callers; EffectDraw walks this list in order every frame, so a collection
        /// added here is drawn until it is removed.
        /// </summary>
        public static List<PointSpriteCollection> pointSpriteCollections = new List<PointSpriteCollection>();
        static Effect effect;

        public static void Initialize(GraphicsDevice device, ContentManager content)
        {
            effect = Engine.Kontent.GetEffect("Special Shaders\\PointSpriteEffect");
            // This is only a starting technique; EffectDraw replaces it with each collection's own
            // technique before drawing.
            effect.CurrentTechnique = effect.Techniques["OkAlphaBlend"];
        }

        public static void Draw(GraphicsDevice device,Camera cam)
        {
            EffectDraw(device,cam);
        }

        public static void BasicEffectDraw(GraphicsDevice device, Camera cam)
        {

        }

        public static void EffectDraw(GraphicsDevice device, Camera cam)
        {
            // Set an effect parameter describing the viewport size. This is
            // needed to convert particle sizes into screenspace point sizes.
            effect.Parameters["World"].SetValue(cam.world);
            effect.Parameters["View"].SetValue(cam.view);
            effect.Parameters["Projection"].SetValue(cam.project);
            effect.Parameters["ViewportHeight"].SetValue(device.Viewport.Height);

            effect.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            // The camera, viewport and blend state set above hold for every collection in this
            // loop.
            foreach (PointSpriteCollection pSC in pointSpriteCollections)
            {
                //if the we are going to draw something from this vertex
                //buffer
                if (pSC.GetNumberOfPoints() > 0)
                {
                    // Buffers are bound per collection because each collection owns its own vertex
                    // and index buffers; the vertex range drawn covers four vertices per point.
                    device.SetVertexBuffer(pSC.GetVertexBuffer());
                    device.Indices = pSC.GetIndexBuffer();
                    effect.CurrentTechnique = effect.Techniques[pSC.GetBufferTechnique()];
                    effect.Parameters["ColorMap"].SetValue(
                      pSC.GetTexture());

                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        // Activate the pass.
                        pass.Apply();

                        //Draw the contents of the vertex buffer using the
                        //currently activated pass.
                        device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, pSC.GetNumberOfPoints() * 4, 0, pSC.GetNumberOfPoints() * 2);
                    }
                }
            }
        }
    }
}
