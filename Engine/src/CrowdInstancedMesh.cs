/*
 * A mesh instance collection the engine names apart when it draws and updates lights; it draws
 * like any other collection.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public class CrowdInstancedMesh : MeshInstanceCollection
    {
        public CrowdInstancedMesh(Model model, List<Matrix> transforms)
            : base(model, transforms)
        {
        }
    }
}
