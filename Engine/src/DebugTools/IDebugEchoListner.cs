/*
 * Gets each echoed text tagged with its DebugCommandMessage kind; the command host is one.
 */
namespace Engine.DebugTools
{
    /// <summary>
    /// Receives echoed messages.
    /// </summary>
    public interface IDebugEchoListner
    {
        void Echo(DebugCommandMessage messageType, string text);
    }
}
