/*
 * Two quality levels; Ok is 0, so it is the default value.
 */
namespace Engine
{
    public enum VertexBufferQuality
    {
        Ok = 0,
        Good = 1,
    }
}
