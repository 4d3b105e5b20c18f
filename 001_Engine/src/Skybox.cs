using System.Collections.Generic;

namespace Engine
{
    public class Skybox
    {
        public static List<Skybox> skyBoxes = new List<Skybox>();
        public void Draw(Camera camera) { }
    }
}
