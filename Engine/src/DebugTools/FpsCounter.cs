/*
 * The engine keeps a static field of this type for a debug tool; nothing calls a member of it.
 */
namespace Engine.DebugTools
{
    public class FpsCounter
    {
    }
}
