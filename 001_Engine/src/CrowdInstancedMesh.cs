namespace Engine
{
    public class CrowdInstancedMesh : MeshInstanceCollection
    {
    }
}
