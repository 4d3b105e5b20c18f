using System.Linq;

namespace Engine.DebugTools
{
    /// <summary>
    /// A service for registering commands and displaying messages.
    /// </summary>
    public interface IDebugCommandHost: IDebugEchoListner, IDebugCommandExecutioner
    {
        /// <summary>
        /// Adds a command to the command list.
        /// </summary>
        /// <param name="command">The name of the command.</param>
        /// <param name="description">Description of the command.</param>
        /// <param name="callback">Method to execute.</param>
        void RegisterCommand(string command, string description, DebugCommandExecute callback);

        /// <summary>
        /// Removes a command from the command list.
        /// </summary>
        /// <param name="command">The name of the command.</param>
        void UnregisterCommand(string command);

        /// <summary>
        /// Outputs a message that has no special handling.
        /// </summary>
        /// <param name="text">The text to output.</param>
        void Echo(string text);

        /// <summary>
        /// Outputs a warning message.
        /// </summary>
        /// <param name="text">The text to output.</param>
        void EchoWarning(string text);

        /// <summary>
        /// Outputs an error message.
        /// </summary>
        /// <param name="text">The text to output.</param>
        void EchoError(string text);

        /// <summary>
        /// Register an output listener.
        /// </summary>
        /// <param name="listner">Output listener to register.</param>
        void RegisterEchoListner(IDebugEchoListner listner);

        /// <summary>
        /// Unregister an output listener.
        /// </summary>
        /// <param name="listner">Output listener to unregister.</param>
        void UnregisterEchoListner(IDebugEchoListner listner);

        /// <summary>
        /// Push a command executioner.
        /// </summary>
        /// <param name="executioner">The command executioner to push.</param>
        void PushExecutioner(IDebugCommandExecutioner executioner);

        /// <summary>
        /// Pop a command executioner.
        /// </summary>
        void PopExecutioner();
    }

}
