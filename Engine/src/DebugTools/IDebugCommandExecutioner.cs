/*
 * Runs a whole command line given as one string; the host stacks these with PushExecutioner and
 * PopExecutioner.
 */
namespace Engine.DebugTools
{
    public interface IDebugCommandExecutioner
    {
        /// <summary>
        /// Execute, and register the command.
        /// </summary>
        /// <param name="command">The command line the execute.</param>
        void ExecuteCommand(string command);
    }

}
