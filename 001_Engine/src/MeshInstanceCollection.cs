using System.Collections.Generic;

namespace Engine
{
    public class MeshInstanceCollection
    {
        public static List<MeshInstanceCollection> MeshInstanceCollections = new List<MeshInstanceCollection>();
        public void Draw(Camera camera) { }
        public void UpdateLights() { }
    }
}
