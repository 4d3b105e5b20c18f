/*
 * One model drawn once for each transform in a list. Every collection joins the static list the
 * engine draws from and hands the model's effects to Light when the lights change.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public class MeshInstanceCollection
    {
        public static List<MeshInstanceCollection> MeshInstanceCollections = new List<MeshInstanceCollection>();

        /// <summary>
        /// The world transform of each instance.
        /// </summary>
        public List<Matrix> Transforms;

        protected Model model;
        protected Matrix[] boneTransforms;

        public MeshInstanceCollection(Model model, List<Matrix> transforms)
        {
            this.model = model;
            Transforms = transforms;
            boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            MeshInstanceCollections.Add(this);
        }

        public void Draw(Camera camera)
        {
            foreach (Matrix transform in Transforms)
            {
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.World = camera.world * boneTransforms[mesh.ParentBone.Index] * transform;
                        effect.View = camera.view;
                        effect.Projection = camera.project;
                    }
                    mesh.Draw();
                }
            }
        }

        public void UpdateLights()
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    Light.DrawBasic(effect);
                }
            }
        }
    }
}
